using System;

namespace Scan2Evernote2
{
    public class HelpView
    {
        public static string HelpPath
        {
            get
            {
                System.IO.FileInfo fn = new System.IO.FileInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string path = String.Format("{0}\\Scan2Evernote{1}.chm", fn.Directory, TorvidexLoc.Instance.Locale.ToString());
                WriteLog.Log("strHelpPath : {0}", new object[] { path });
                if (System.IO.File.Exists(path) == false)
                {
                    WriteLog.Log("{0} is not exist", new object[] { path });
                    path = String.Format("{0}\\Scan2Evernote1033.chm", fn.Directory);
                }
                WriteLog.Log("HelpPath returns {0}", new object[] { path });

                return path;
            }
        }

        public static void ShowHelp(System.Windows.Forms.Form parent)
        {
            System.Windows.Forms.Help.ShowHelp(parent, HelpPath);
        }
    }
}
