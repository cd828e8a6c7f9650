/*
 * Asks the user what to do with files that failed to send. The constructor keeps the count of
 * files left, and the Load handler fills every text in the current locale, using that count in the
 * message. Each button then sets one public flag and closes the form. Closing the form any other
 * way leaves all three flags false.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TORVIDEX.UI;

namespace Scan2Evernote2
{
    /// <summary>
    /// Send error dialog. It tells how many files are not sent yet and records the user's choice
    /// in isRetry, isSave or isCancelSendError. Save first asks for a folder, left in
    /// strPathSendError.
    /// </summary>
    public partial class SendError : TorvidexBaseForm
    {
        public bool isRetry;
        public bool isSave;
        public bool isCancelSendError;
        public string strPathSendError = string.Empty;
        private int intRestNumPagesSE;

        public SendError(int intRestNumPages)
        {
            InitializeComponent();
            intRestNumPagesSE = intRestNumPages;
            // Layout direction is set here with false, and again in SendError_Load with true once
            // the texts are filled.
            SetR2LOrL2R(TorvidexLoc.Instance.Locale, false);
        }

        private void SendError_Load(object sender, EventArgs e)
        {
            this.Font = new Font(TorvidexLoc.Instance.FontStyle, TorvidexLoc.Instance.FontSize);
            this.Text = TorvidexLoc.Instance.Loc("Sending error");
            // With 3 files left, the English text reads "3 file(s) could not be sent. Retry, save
            // them to a folder, or cancel."
            label_Message.Text = string.Format(TorvidexLoc.Instance.Loc("{0} file(s) could not be sent. Retry, save them to a folder, or cancel."), intRestNumPagesSE);
            button_Retry.Text = TorvidexLoc.Instance.Loc("&Retry");
            button_Save.Text = TorvidexLoc.Instance.Loc("&Save...");
            button_Cancel.Text = TorvidexLoc.Instance.Loc("Cancel");
            folderBrowserDialog_Save.Description = TorvidexLoc.Instance.Loc("Select the folder to save the files in.");
            SetR2LOrL2R(TorvidexLoc.Instance.Locale, true);
        }

        private void button_Retry_Click(object sender, EventArgs e)
        {
            isRetry = true;
            this.Close();
        }

        private void button_Save_Click(object sender, EventArgs e)
        {
            // If the folder browser is cancelled, no flag is set and the form stays open for
            // another choice.
            if (folderBrowserDialog_Save.ShowDialog(this) == DialogResult.OK)
            {
                strPathSendError = folderBrowserDialog_Save.SelectedPath;
                isSave = true;
                this.Close();
            }
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            isCancelSendError = true;
            this.Close();
        }
    }
}
