/*
 * Offers each profile of a BootstrapInfo under its name, added in list order, so the combo index
 * equals the profile's index in Profiles. OK copies that index to comboxSelectedIndex and closes
 * the dialog. The font and texts are set at Load, and the layout direction is applied once in the
 * constructor and again at Load.
 */
using System;
using System.Drawing;
using TORVIDEX.UI;

namespace Scan2Evernote2
{
    /// <summary>
    /// Lets the user choose the service region among the profiles of a BootstrapInfo. OK leaves
    /// the chosen index in comboxSelectedIndex.
    /// </summary>
    public partial class MainlandChinaLocal : TorvidexBaseForm
    {
        /// <summary>
        /// Stays at its default of 0 unless OK is clicked.
        /// </summary>
        public int comboxSelectedIndex;

        public MainlandChinaLocal(Evernote.EDAM.UserStore.BootstrapInfo bootstrapInfo)
        {
            InitializeComponent();
            foreach (Evernote.EDAM.UserStore.BootstrapProfile profile in bootstrapInfo.Profiles)
            {
                comboBox_Local.Items.Add(profile.Name);
            }
            // An empty Profiles list makes this throw ArgumentOutOfRangeException. Otherwise the
            // first profile is preselected, so OK always has an index to return.
            comboBox_Local.SelectedIndex = 0;
            SetR2LOrL2R(TorvidexLoc.Instance.Locale, false);
        }

        private void MainlandChinaLocal_Load(object sender, EventArgs e)
        {
            this.Font = new Font(TorvidexLoc.Instance.FontStyle, TorvidexLoc.Instance.FontSize);
            this.Text = TorvidexLoc.Instance.Loc("Select the service");
            label_Local.Text = TorvidexLoc.Instance.Loc("Select the service to connect to.");
            button_OK.Text = TorvidexLoc.Instance.Loc("OK");
            SetR2LOrL2R(TorvidexLoc.Instance.Locale, true);
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            comboxSelectedIndex = comboBox_Local.SelectedIndex;
            this.Close();
        }
    }
}
