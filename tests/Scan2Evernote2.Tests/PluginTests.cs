/*
 * Drives each job of the plug-in through the ICOTPlugin2 interface and checks the results in the
 * settings the plug-in stores and, where a job reaches the service, in the Evernote account. Each
 * test gets a plug-in from Helpers.Plugin and an ID from CreateID or Helpers.SignIn. It then calls
 * ShowSetting or Execute while a Ui object answers, in queued order, the dialogs that call opens.
 * The Ui is built before the call because its timer answers the dialogs while the call is still
 * running. Afterwards Helpers.Settings reads the stored Syousai back, and Helpers.NoteStore
 * queries the account with the stored token.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Evernote.EDAM.Type;
using Xunit;

namespace Scan2Evernote2.Tests
{
    /// <summary>
    /// Each job of the plug-in, through ICOTPlugin2, against the Evernote service stand-in.
    /// </summary>
    public class PluginTests
    {
        /// <summary>
        /// Signing in from a fresh ID takes two passes over the same dialog: OK with the Select
        /// option but no notebook is refused with a message, then a notebook and tags are given and
        /// saved.
        /// </summary>
        [Fact]
        public void SignInSavesTheSelectedNotebookAndTags()
        {
            ICOTPlugin2 plugin = Helpers.Plugin();
            Guid id = Guid.Empty;
            // CreateID hands the new ID back through the ref argument; Guid.Empty is only the
            // starting value.
            plugin.CreateID(ref id);
            string chosen = null;
            // The log's length before the call is kept so that the later check searches only text
            // this test appended; a log that does not exist yet counts as length 0.
            string log = Path.Combine(Path.GetTempPath(), "Scan2Evernote2.log");
            int logged = File.Exists(log) ? (int)new FileInfo(log).Length : 0;
            // The steps run in order: the refused OK, the message box answered with OK, then the
            // same dialog again once it is back on top.
            using (var ui = new Ui()
                .On<Notebook_Form>(nf =>
                {
                    // Nothing is selected yet: OK asks for a notebook.
                    Ui.Choose(nf, "radioButton_Select");
                    Ui.Click(nf, "button_OK");
                })
                .Message("OK")
                .On<Notebook_Form>(nf =>
                {
                    // The first listed notebook is taken as the choice, so the test needs no known
                    // notebook name.
                    chosen = Ui.Find<ListView>(nf, "listView_Notebook").Items[0].Text;
                    // The tags carry spaces and a repeat that differs only in case; they are saved
                    // as Scan,work, trimmed, with the later scan dropped.
                    Helpers.Answer(nf, chosen, " Scan, work ,scan");
                }))
            {
                // ShowSetting returns only after the dialog closes, so Messages is complete here
                // and holds the one refusal.
                Assert.Equal(COTPluginException.S_OK, plugin.ShowSetting(id, IntPtr.Zero));
                Assert.Equal(new[] { "Select a notebook." }, ui.Messages);
            }
            // The log keeps no part of the signed request.
            byte[] bytes = File.ReadAllBytes(log);
            // Only the bytes from the earlier length onward are decoded, so lines from older runs
            // cannot decide this check.
            Assert.DoesNotContain("oauth_verifier", System.Text.Encoding.UTF8.GetString(bytes, logged, bytes.Length - logged));
            Syousai ss = Helpers.Settings(plugin, id);
            // 2 is the sending method that the summary shows as sending to the selected notebook,
            // which the Select option picks.
            Assert.Equal(2, ss.intSendingMethod);
            Assert.Equal(chosen, ss.strNotebookNameValue);
            Assert.Equal("Scan,work", ss.strTagValue);
            Assert.Equal("www.evernote.com", ss.strServiceHostUrlValue);
            Assert.Equal(1, ss.intIsAccountValue);
            // The stored token is one the service accepts.
            Assert.Contains(Helpers.NoteStore(ss).listNotebooks(ss.strOauthTokenValue), n => n.Guid == ss.strNotebookGuidValue);
        }

        /// <summary>
        /// Cancel must leave the stored tags as they were, even after the tag box was edited.
        /// </summary>
        [Fact]
        public void CancelKeepsTheSavedSettings()
        {
            ICOTPlugin2 plugin = Helpers.Plugin();
            Guid id = Helpers.SignIn(plugin, null, "kept");
            using (var ui = new Ui().On<Notebook_Form>(nf =>
            {
                // The edit reaches only the dialog's text box; Ui.Click posts the Cancel click, so
                // it runs after this step ends.
                Ui.Find<TextBox>(nf, "textBox_Tag").Text = "dropped";
                Ui.Click(nf, "button_Cancel");
            }))
            {
                plugin.ShowSetting(id, IntPtr.Zero);
            }
            Assert.Equal("kept", Helpers.Settings(plugin, id).strTagValue);
        }

        /// <summary>
        /// Confirming Log out with Yes keeps the ID but clears the token and user and sets the
        /// sending method to -1, the same values a fresh ID from CreateID has.
        /// </summary>
        [Fact]
        public void LogOutClearsTheAccount()
        {
            ICOTPlugin2 plugin = Helpers.Plugin();
            Guid id = Helpers.SignIn(plugin, null, "tag");
            // The Yes step answers the confirmation message that Log out opens.
            using (var ui = new Ui().On<Notebook_Form>(nf => Ui.Click(nf, "button_LogOut")).Message("Yes"))
            {
                plugin.ShowSetting(id, IntPtr.Zero);
            }
            Syousai ss = Helpers.Settings(plugin, id);
            Assert.Equal(id.ToString(), ss.strGuidIdValue);
            Assert.Equal(string.Empty, ss.strOauthTokenValue);
            Assert.Equal(string.Empty, ss.strUserIdValue);
            Assert.Equal(-1, ss.intSendingMethod);
        }

        /// <summary>
        /// A notebook is created through the name dialog: a name equal to an existing one up to
        /// case is refused, then a padded new name is created trimmed and becomes the saved choice.
        /// </summary>
        [Fact]
        public void CreateNotebookRefusesATakenNameThenSelectsTheNewOne()
        {
            ICOTPlugin2 plugin = Helpers.Plugin();
            Guid id = Helpers.SignIn(plugin, Helpers.FirstNotebook);
            // Eight hex digits of a new GUID keep the name unused in the account across runs.
            string name = "Scans " + Guid.NewGuid().ToString("N").Substring(0, 8);
            Syousai before = Helpers.Settings(plugin, id);
            using (var ui = new Ui()
                .On<Notebook_Form>(nf => Ui.Click(nf, "button_NewNotebook"))
                .On<FolderName>(fn =>
                {
                    // The existing notebook's name in upper case is refused, so the duplicate
                    // check ignores case.
                    Ui.Find<TextBox>(fn, "textBox_FolderName").Text = before.strNotebookNameValue.ToUpperInvariant();
                    Ui.Click(fn, "button_OK");
                })
                .Message("OK")
                .On<FolderName>(fn =>
                {
                    // Leading and trailing spaces are trimmed: both the stored name and the
                    // created notebook's name are the bare one.
                    Ui.Find<TextBox>(fn, "textBox_FolderName").Text = "  " + name + " ";
                    Ui.Click(fn, "button_OK");
                })
                .On<Notebook_Form>(nf => Ui.Click(nf, "button_OK"), nf => Helpers.Lists(nf, name)))
            {
                plugin.ShowSetting(id, IntPtr.Zero);
                Assert.Equal(new[] { "A notebook with the same name already exists." }, ui.Messages);
            }
            Syousai ss = Helpers.Settings(plugin, id);
            Assert.Equal(name, ss.strNotebookNameValue);
            // Single proves that the notebook was created once and that the saved GUID is that
            // notebook's.
            Assert.Single(Helpers.NoteStore(ss).listNotebooks(ss.strOauthTokenValue), n => n.Name == name && n.Guid == ss.strNotebookGuidValue);
        }

        /// <summary>
        /// Update (button_Renew) reloads the notebook list from the account, so a notebook made
        /// while the dialog is open can then be chosen.
        /// </summary>
        [Fact]
        public void UpdateNotebookListShowsANotebookMadeMeanwhile()
        {
            ICOTPlugin2 plugin = Helpers.Plugin();
            Guid id = Guid.Empty;
            plugin.CreateID(ref id);
            Notebook made = null;
            ListViewItem selected = null;
            using (var ui = new Ui()
                .On<Notebook_Form>(nf =>
                {
                    // At the first sign-in no notebook is selected yet.
                    Ui.Choose(nf, "radioButton_Select");
                    // The notebook is created directly through the service with the dialog's own
                    // settings, outside the dialog.
                    made = Helpers.CreateNotebook(nf.syousaiInfo);
                    Ui.Click(nf, "button_Renew");
                })
                .On<Notebook_Form>(nf =>
                {
                    // The selection after the update is recorded before this step changes it; it
                    // is null when nothing is selected, which would make the later .Text read
                    // fail.
                    selected = Ui.Find<ListView>(nf, "listView_Notebook").SelectedItems.Cast<ListViewItem>().SingleOrDefault();
                    Helpers.Select(nf, made.Name);
                    Ui.Click(nf, "button_OK");
                }, nf => Helpers.Lists(nf, made.Name)))
            {
                plugin.ShowSetting(id, IntPtr.Zero);
            }
            Syousai ss = Helpers.Settings(plugin, id);
            // The update selects the account's default notebook when none was chosen.
            Assert.Equal(Helpers.NoteStore(ss).listNotebooks(ss.strOauthTokenValue).Single(n => n.DefaultNotebook).Name, selected.Text);
            // The saved GUID is that of the notebook made during the dialog.
            Assert.Equal(made.Guid, ss.strNotebookGuidValue);
        }

        /// <summary>
        /// With the Chinese language set, ShowSetting first asks for a region, and the region
        /// chosen decides the stored service host.
        /// </summary>
        [Fact]
        public void ChineseLocaleChoosesTheRegion()
        {
            ICOTPlugin2 plugin = Helpers.Plugin();
            // 2052 is the language ID this test treats as Chinese; it makes the region dialog
            // appear before the settings dialog.
            plugin.SetLanguageID(2052);
            try
            {
                Guid id = Guid.Empty;
                plugin.CreateID(ref id);
                using (var ui = new Ui()
                    .On<MainlandChinaLocal>(ml =>
                    {
                        // Index 0 is the entry that leads to the app.yinxiang.com host checked
                        // below.
                        Ui.Find<ComboBox>(ml, "comboBox_Local").SelectedIndex = 0;
                        Ui.Click(ml, "button_OK");
                    })
                    .On<Notebook_Form>(nf => Helpers.Answer(nf, null, "")))
                {
                    plugin.ShowSetting(id, IntPtr.Zero);
                }
                Assert.Equal("app.yinxiang.com", Helpers.Settings(plugin, id).strServiceHostUrlValue);
            }
            finally
            {
                // The finally block sets the language back to 1033 even when an assertion fails.
                plugin.SetLanguageID(1033);
            }
        }

        /// <summary>
        /// The summary has three lines: user, destination and tags. The destination line follows
        /// the sending method: 0 is the default notebook, 1 is select at every sending, and 2 is
        /// the selected notebook, with its name in brackets.
        /// </summary>
        [Fact]
        public void SummaryTellsUserDestinationAndTags()
        {
            ICOTPlugin2 plugin = Helpers.Plugin();
            Func<int, string> summary = mode =>
            {
                // The settings are built directly and imported, so no sign-in is needed; mode is
                // the sending method, and a new GUID per call keeps the three imports apart.
                var ss = new Syousai(true, Guid.NewGuid().ToString(), "t", "s", "alice", "Work", "g", "a,b", mode, "www.evernote.com");
                Helpers.Import(plugin, ss);
                string text = null;
                Assert.Equal(COTPluginException.S_OK, plugin.SettingsSummary(new Guid(ss.strGuidIdValue), ref text));
                return text;
            };
            // The plug-in joins the lines with Environment.NewLine, so the expected text uses it
            // too.
            string nl = Environment.NewLine;
            Assert.Equal("User name: alice" + nl + "Send to the default notebook" + nl + "Tags: a,b", summary(0));
            Assert.Equal("User name: alice" + nl + "Select at every sending" + nl + "Tags: a,b", summary(1));
            Assert.Equal("User name: alice" + nl + "Send to the selected notebook (Work)" + nl + "Tags: a,b", summary(2));
        }

        /// <summary>
        /// IsSupportedFileType sets the flag both ways, and it matches only lower-case extensions
        /// with a leading dot.
        /// </summary>
        [Fact]
        public void FileTypesAreTheOnesNotesGetAMimeTypeFor()
        {
            ICOTPlugin2 plugin = Helpers.Plugin();
            Func<string, bool, bool> supported = (ext, before) =>
            {
                // The flag starts opposite to the expected answer, so a call that left it
                // untouched would fail.
                bool enable = before;
                Assert.Equal(COTPluginException.S_OK, plugin.IsSupportedFileType(ext, ref enable));
                return enable;
            };
            Assert.All(new[] { ".pdf", ".bmp", ".jpg", ".jpeg", ".tif", ".tiff", ".ppt", ".pptx", ".png" }, e => Assert.True(supported(e, false)));
            // Upper case, a missing dot, an unlisted type and the empty string are all refused.
            Assert.All(new[] { ".PDF", "pdf", ".txt", "" }, e => Assert.False(supported(e, true)));
        }

        /// <summary>
        /// Sending with the delete flag set reuses an account tag that differs only in case and
        /// merges tags repeated in another case. It sends each file as a note to the default
        /// notebook and then removes the files.
        /// </summary>
        [Fact]
        public void SendToTheDefaultNotebookWithNewAndExistingTagsThenDelete()
        {
            ICOTPlugin2 plugin = Helpers.Plugin();
            string suffix = Guid.NewGuid().ToString("N").Substring(0, 8);
            // Once case is ignored, the three tags name only two distinct tags.
            Guid id = Helpers.SignIn(plugin, null, "Existing-" + suffix + ",Fresh-" + suffix + ",FRESH-" + suffix);
            Syousai ss = Helpers.Settings(plugin, id);
            // A lower-case tag already in the account, which the send must reuse rather than
            // create again.
            Tag existing = Helpers.NoteStore(ss).createTag(ss.strOauthTokenValue, new Tag { Name = "existing-" + suffix });
            string[] files = Helpers.Files(2);
            // The files are passed as one string joined by |, and true asks for them to be deleted
            // after sending.
            Assert.Equal(COTPluginException.S_OK, plugin.Execute(id, string.Join("|", files), true, IntPtr.Zero));
            var tags = Helpers.NoteStore(ss).listTags(ss.strOauthTokenValue).Where(t => t.Name.EndsWith(suffix)).ToList();
            // Only two suffixed tags exist after sending: the existing one and a single one for
            // Fresh and FRESH.
            Assert.Equal(2, tags.Count);
            string defaultGuid = Helpers.NoteStore(ss).listNotebooks(ss.strOauthTokenValue).Single(n => n.DefaultNotebook).Guid;
            var notes = Helpers.Notes(ss, files);
            Assert.Equal(2, notes.Count);
            Assert.All(notes, n =>
            {
                Assert.Equal(defaultGuid, n.NotebookGuid);
                // The order of tag GUIDs is not fixed, so both sides are sorted before comparing.
                Assert.Equal(tags.Select(t => t.Guid).OrderBy(g => g), n.TagGuids.OrderBy(g => g));
            });
            Assert.Contains(existing.Guid, notes[0].TagGuids);
            // The delete flag removed every sent file.
            Assert.All(files, f => Assert.False(File.Exists(f)));
        }

        /// <summary>
        /// With the flag false, the file stays on disk after being sent to the chosen notebook.
        /// </summary>
        [Fact]
        public void SendToTheSelectedNotebookKeepsTheFiles()
        {
            ICOTPlugin2 plugin = Helpers.Plugin();
            Syousai ss = Helpers.Settings(plugin, Helpers.SignIn(plugin));
            Notebook notebook = Helpers.CreateNotebook(ss);
            // Helpers.SendTo stores this notebook as the ID's destination.
            Helpers.SendTo(plugin, ss, notebook.Guid, notebook.Name);
            string[] files = Helpers.Files(1, ".jpg");
            Assert.Equal(COTPluginException.S_OK, plugin.Execute(new Guid(ss.strGuidIdValue), files[0], false, IntPtr.Zero));
            Assert.Equal(notebook.Guid, Helpers.Notes(ss, files).Single().NotebookGuid);
            Assert.True(File.Exists(files[0]));
        }

        /// <summary>
        /// When the sending method is select at every sending, Execute opens the settings dialog
        /// titled Sending settings. Cancel there opens the send error dialog, and Retry opens the
        /// choice again.
        /// </summary>
        [Fact]
        public void ChooseAtSendingCancelRetryThenSendWhereChosen()
        {
            ICOTPlugin2 plugin = Helpers.Plugin();
            // The ID is signed in with sending method 1 and the tag saved, as the checks at the
            // end confirm.
            Guid id = Helpers.SignIn(plugin, Helpers.AnyNotebook, "saved");
            Syousai ss = Helpers.Settings(plugin, id);
            Notebook notebook = Helpers.CreateNotebook(ss);
            string[] files = Helpers.Files(1);
            string title = null;
            using (var ui = new Ui()
                .On<Notebook_Form>(nf => Ui.Click(nf, "button_Cancel"))
                .On<SendError>(se => Ui.Click(se, "button_Retry"))
                .On<Notebook_Form>(nf =>
                {
                    title = nf.Text;
                    // The notebook and tag given here apply to this sending only.
                    Helpers.Answer(nf, notebook.Name, "once");
                }))
            {
                Assert.Equal(COTPluginException.S_OK, plugin.Execute(id, files[0], false, IntPtr.Zero));
            }
            Assert.Equal("Sending settings", title);
            var note = Helpers.Notes(ss, files).Single();
            Assert.Equal(notebook.Guid, note.NotebookGuid);
            // The note has exactly one tag, named once, and not the saved tag.
            Assert.Equal("once", Helpers.NoteStore(ss).listTags(ss.strOauthTokenValue).Single(t => t.Guid == note.TagGuids.Single()).Name);
            // The choice held for this sending only.
            Syousai after = Helpers.Settings(plugin, id);
            // The per-sending choice leaves the stored method and tags untouched.
            Assert.Equal(1, after.intSendingMethod);
            Assert.Equal("saved", after.strTagValue);
        }

        /// <summary>
        /// Cancel, then Save in the send error dialog, copies the files to the chosen folder, makes
        /// Execute throw COT_ExecuteException, and sends nothing.
        /// </summary>
        [Fact]
        public void ChooseAtSendingCancelThenSaveCopiesTheFiles()
        {
            ICOTPlugin2 plugin = Helpers.Plugin();
            Guid id = Helpers.SignIn(plugin, Helpers.AnyNotebook);
            string[] files = Helpers.Files(2);
            string folder = Helpers.TempDir();
            using (var ui = new Ui()
                .On<Notebook_Form>(nf => Ui.Click(nf, "button_Cancel"))
                .SaveTo(folder))
            {
                // Execute throws after the copy, and despite the delete flag the originals remain.
                Assert.Throws<COT_ExecuteException>(() => plugin.Execute(id, string.Join("|", files), true, IntPtr.Zero));
            }
            Assert.All(files, f => Assert.True(File.Exists(Path.Combine(folder, Path.GetFileName(f)))));
            Assert.All(files, f => Assert.True(File.Exists(f)));
            Assert.Empty(Helpers.Notes(Helpers.Settings(plugin, id), files));
        }

        /// <summary>
        /// Export writes the settings of every ID to a folder; a second plug-in that imports it
        /// gives the same summaries for both a filled ID and an untouched one.
        /// </summary>
        [Fact]
        public void ExportThenImportRestoresEveryButton()
        {
            ICOTPlugin2 first = Helpers.Plugin();
            var ss = new Syousai(true, Guid.NewGuid().ToString(), "t", "s", "bob", "Work", "g", "x", 2, "www.evernote.com");
            Helpers.Import(first, ss);
            Guid plain = Guid.Empty;
            first.CreateID(ref plain);
            string folder = Helpers.TempDir();
            Assert.Equal(COTPluginException.S_OK, first.Export(folder));

            ICOTPlugin2 second = Helpers.Plugin();
            // Importing an empty folder still returns S_OK.
            Assert.Equal(COTPluginException.S_OK, second.Import(Helpers.TempDir()));
            Assert.Equal(COTPluginException.S_OK, second.Import(folder));
            // The plain ID checks that an ID with no account also survives the round trip.
            foreach (Guid id in new[] { new Guid(ss.strGuidIdValue), plain })
            {
                string expected = null, actual = null;
                first.SettingsSummary(id, ref expected);
                second.SettingsSummary(id, ref actual);
                Assert.Equal(expected, actual);
            }
            Assert.Equal("Work", Helpers.Settings(second, new Guid(ss.strGuidIdValue)).strNotebookNameValue);
        }

        /// <summary>
        /// A new ID starts with method -1 and no token. CopyID copies every public field except the
        /// ID, and DeleteID removes only the copy.
        /// </summary>
        [Fact]
        public void CreateCopyAndDeleteIds()
        {
            ICOTPlugin2 plugin = Helpers.Plugin();
            Guid created = Guid.Empty;
            Assert.Equal(COTPluginException.S_OK, plugin.CreateID(ref created));
            Syousai fresh = Helpers.Settings(plugin, created);
            Assert.Equal(-1, fresh.intSendingMethod);
            Assert.Equal(string.Empty, fresh.strOauthTokenValue);

            var ss = new Syousai(true, Guid.NewGuid().ToString(), "t", "s", "carol", "Work", "g", "x", 2, "app.yinxiang.com");
            Helpers.Import(plugin, ss);
            Guid copy = Guid.Empty;
            // CopyID writes the new ID through the ref argument.
            Assert.Equal(COTPluginException.S_OK, plugin.CopyID(new Guid(ss.strGuidIdValue), ref copy));
            Syousai copied = Helpers.Settings(plugin, copy);
            Assert.Equal(copy.ToString(), copied.strGuidIdValue);
            // The copy's own ID is set back to the source's, so the reflection loop can compare
            // every field with a single equality check.
            copied.strGuidIdValue = ss.strGuidIdValue;
            foreach (var field in typeof(Syousai).GetFields())
            {
                Assert.Equal(field.GetValue(ss), field.GetValue(copied));
            }

            Assert.Equal(COTPluginException.S_OK, plugin.DeleteID(copy));
            string text = null;
            // A summary for a deleted ID throws COT_GuidNotFoundException rather than returning an
            // error code.
            Assert.Throws<COT_GuidNotFoundException>(() => plugin.SettingsSummary(copy, ref text));
            Assert.Equal(COTPluginException.S_OK, plugin.SettingsSummary(new Guid(ss.strGuidIdValue), ref text));
        }
    }
}
