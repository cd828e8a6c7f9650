using System;
using System.Collections.Generic;
using System.Drawing;
using TORVIDEX.UI;

namespace Scan2Evernote2
{
    /// <summary>
    /// Asks for the name of a new notebook. OK leaves the trimmed name in strFolderNameText;
    /// Cancel leaves it empty.
    /// </summary>
    public partial class FolderName : TorvidexBaseForm
    {
        public string strFolderNameText = string.Empty;
        /// <summary>
        /// The account's notebooks. A name one of them already has is refused, ignoring case as
        /// Evernote does.
        /// </summary>
        public List<EvernoteNotebook> listEvernoteNotebook_fn = new List<EvernoteNotebook>();

        public FolderName()
        {
            InitializeComponent();
            SetR2LOrL2R(TorvidexLoc.Instance.Locale, false);
        }

        private void FolderName_Load(object sender, EventArgs e)
        {
            this.Font = new Font(TorvidexLoc.Instance.FontStyle, TorvidexLoc.Instance.FontSize);
            this.Text = TorvidexLoc.Instance.Loc("Create new notebook");
            label_FolderName.Text = TorvidexLoc.Instance.Loc("Notebook name:");
            button_OK.Text = TorvidexLoc.Instance.Loc("OK");
            button_Cancel.Text = TorvidexLoc.Instance.Loc("Cancel");
            SetR2LOrL2R(TorvidexLoc.Instance.Locale, true);
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            string strName = textBox_FolderName.Text.Trim();
            foreach (EvernoteNotebook en in listEvernoteNotebook_fn)
            {
                if (string.Equals(en.notebook.Name, strName, StringComparison.OrdinalIgnoreCase))
                {
                    TorvidexMessageBox.Show(TorvidexLoc.Instance.Loc("A notebook with the same name already exists."), TorvidexLoc.Instance.Locale);
                    return;
                }
            }
            strFolderNameText = strName;
            this.Close();
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
