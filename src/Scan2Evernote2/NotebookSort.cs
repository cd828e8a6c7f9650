using System;
using System.Collections;

namespace Scan2Evernote2
{
    /// <summary>
    /// Used for untyped sorts; any item that is not an EvernoteNotebook makes the cast throw.
    /// </summary>
    class NotebookSort : IComparer
    {
        public int Compare(Object x, Object y)
        {
            EvernoteNotebook EN1 = (EvernoteNotebook)x;
            EvernoteNotebook EN2 = (EvernoteNotebook)y;
            // Names are compared in the current culture, case-sensitively; a null name sorts
            // first.
            return String.Compare(EN1.notebook.Name, EN2.notebook.Name);
        }
    }
}
