using System;
using System.IO;

namespace Scan2Evernote2
{
    /// <summary>
    /// Appends one timestamped line per call to Scan2Evernote2.log in the temp folder. The lock
    /// keeps lines whole when the UI thread and the worker threads write at once.
    /// </summary>
    public static class WriteLog
    {
        private static readonly object syncLog = new object();

        public static void Log(string format, params object[] args)
        {
            string line = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff") + " " + string.Format(format, args) + Environment.NewLine;
            lock (syncLog)
            {
                File.AppendAllText(Path.Combine(Path.GetTempPath(), "Scan2Evernote2.log"), line);
            }
        }
    }
}
