/*
 * Checks that SetLanguageID switches both the settings summary and the settings form's texts and
 * reading direction. It also checks that the link button hands the help file to the viewer named
 * by MONO_HELP_VIEWER. Each test changes process-wide state, the plug-in's language or an
 * environment variable, and restores it in finally so later tests see English and the usual
 * viewer.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Scan2Evernote2.Tests
{
    /// <summary>
    /// The language the host sets, and the help behind the link button.
    /// </summary>
    public class LanguageTests
    {
        [Fact]
        public void LanguageIdChoosesTheTextsAndTheLayout()
        {
            ICOTPlugin2 plugin = Helpers.Plugin();
            Guid id = Helpers.SignIn(plugin, Helpers.FirstNotebook, "a");
            Syousai ss = Helpers.Settings(plugin, id);
            // The function joins the summary, the form title, the Cancel text, the tag group title
            // and RightToLeft with "|". It cancels the form, so no setting changes between calls.
            Func<ushort, string> shown = lcid =>
            {
                Assert.Equal(COTPluginException.S_OK, plugin.SetLanguageID(lcid));
                string text = null;
                plugin.SettingsSummary(id, ref text);
                using (var ui = new Ui().On<Notebook_Form>(nf =>
                {
                    text = string.Join("|", text, nf.Text, Ui.Find<Button>(nf, "button_Cancel").Text,
                        Ui.Find<GroupBox>(nf, "groupBox_Tag").Text, nf.RightToLeft);
                    Ui.Click(nf, "button_Cancel");
                }))
                {
                    plugin.ShowSetting(id, IntPtr.Zero);
                }
                return text;
            };
            try
            {
                string nl = Environment.NewLine;
                Assert.Equal("ユーザー名: " + ss.strUserIdValue + nl + "選択したノートブックに送信 (" + ss.strNotebookNameValue + ")" + nl + "タグ: a"
                    + "|カスタム設定|キャンセル|タグの設定(&T)|No", shown(1041));
                Assert.Equal("User name: " + ss.strUserIdValue + nl + "Send to the selected notebook (" + ss.strNotebookNameValue + ")" + nl + "Tags: a"
                    + "|Custom settings|Cancel|&Tag settings|No", shown(1033));
                // For this id only the right-to-left layout is checked; the texts are not
                // compared.
                Assert.EndsWith("|Yes", shown(1025));
            }
            finally
            {
                plugin.SetLanguageID(1033);
            }
        }

        [Fact]
        public void LinkOpensTheHelpFileInTheViewer()
        {
            ICOTPlugin2 plugin = Helpers.Plugin();
            Guid id = Guid.Empty;
            plugin.CreateID(ref id);
            string dir = Helpers.TempDir();
            string viewer = Path.Combine(dir, "viewer.sh"), opened = Path.Combine(dir, "opened");
            // The script writes its first argument to a .part file and then renames it, so the
            // test never reads a half-written file.
            File.WriteAllText(viewer, "#!/bin/sh\nprintf '%s' \"$1\" > " + opened + ".part && mv " + opened + ".part " + opened + "\n");
            Process.Start("chmod", "+x " + viewer).WaitForExit();
            string before = Environment.GetEnvironmentVariable("MONO_HELP_VIEWER");
            Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", viewer);
            try
            {
                string label = null;
                bool show = false;
                Assert.Equal(COTPluginException.S_OK, plugin.ShowLinkButton(id, ref show));
                Assert.Equal(COTPluginException.S_OK, plugin.LinkLabel(id, ref label));
                Assert.True(show);
                Assert.Equal("Help", label);
                Assert.Equal(COTPluginException.S_OK, plugin.ClickedLinkButton(id));
                // Waits up to 100 × 100 ms, about 10 s, for the viewer to run; after that
                // ReadAllText throws and the test fails.
                for (int i = 0; i < 100 && !File.Exists(opened); i++)
                {
                    Thread.Sleep(100);
                }
                string help = File.ReadAllText(opened);
                Assert.EndsWith("Scan2Evernote1033.chm", help);
                // The viewer must be given the path of a help file that exists, not just its name.
                Assert.True(File.Exists(help));
            }
            finally
            {
                Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", before);
            }
        }
    }
}
