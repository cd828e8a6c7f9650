/*
 * Each test drives one failure through the plug-in's public interface and checks three things. It
 * checks what the user is told (the message texts Ui captures), what the call returns or throws,
 * and what is left behind: files on disk, notes on the service, or saved settings. Three tests
 * replace WebRequest.DefaultWebProxy, which is process-wide and which HttpWebRequest, used by the
 * SDK stub, takes by default. They restore it in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Evernote.EDAM.Type;
using Xunit;

namespace Scan2Evernote2.Tests
{
    /// <summary>
    /// The error paths the jobs rest on, each once.
    /// </summary>
    public class PluginErrorTests
    {
        [Fact]
        public void UnknownIdIsGuidNotFoundInEveryMember()
        {
            ICOTPlugin2 plugin = Helpers.Plugin();
            // id is fresh and never given to the plug-in, so every member must reject it.
            Guid id = Guid.NewGuid(), copy = Guid.Empty;
            string text = null;
            bool flag = false;
            Assert.Throws<COT_GuidNotFoundException>(() => plugin.DeleteID(id));
            Assert.Throws<COT_GuidNotFoundException>(() => plugin.CopyID(id, ref copy));
            Assert.Throws<COT_GuidNotFoundException>(() => plugin.ShowSetting(id, IntPtr.Zero));
            Assert.Throws<COT_GuidNotFoundException>(() => plugin.Execute(id, Helpers.Files(1)[0], true, IntPtr.Zero));
            Assert.Throws<COT_GuidNotFoundException>(() => plugin.SettingsSummary(id, ref text));
            Assert.Throws<COT_GuidNotFoundException>(() => plugin.ShowLinkButton(id, ref flag));
            Assert.Throws<COT_GuidNotFoundException>(() => plugin.LinkLabel(id, ref text));
            var e = Assert.Throws<COT_GuidNotFoundException>(() => plugin.ClickedLinkButton(id));
            Assert.Equal(COTPluginException.PLUGIN_ERROR_GUIDNOTFOUND, e.HResult);
        }

        [Fact]
        public void QuotaReachedThenCancelKeepsTheFiles()
        {
            ICOTPlugin2 plugin = Helpers.Plugin();
            Guid id = Helpers.SignIn(plugin);
            // The stand-in runs with a monthly upload limit of 1 MB.
            string[] files = Helpers.Files(1, ".png", 2 * 1024 * 1024);
            // Cancelling the SendError dialog is what makes Execute end by throwing rather than
            // retrying or saving.
            using (var ui = new Ui().Message("OK").On<SendError>(se => Ui.Click(se, "button_Cancel")))
            {
                var e = Assert.Throws<COT_ExecuteException>(() => plugin.Execute(id, files[0], true, IntPtr.Zero));
                Assert.Equal(COTPluginException.PLUGIN_ERROR_EXECUTE, e.HResult);
                Assert.Equal(new[] { "Cannot send the file. The capacity for this month may not be sufficient." }, ui.Messages);
            }
            // The source file stays in place, and no note with its name reaches the service.
            Assert.True(File.Exists(files[0]));
            Assert.Empty(Helpers.Notes(Helpers.Settings(plugin, id), files));
        }

        [Fact]
        public void AbortThenSaveCopiesTheFilesNotSent()
        {
            ICOTPlugin2 plugin = Helpers.Plugin();
            Guid id = Helpers.SignIn(plugin);
            // The test does not fix how many files are sent before the interruption. It only
            // requires that sent and saved together are every file, each once.
            string[] files = Helpers.Files(30);
            string folder = Helpers.TempDir();
            // Because the folder already holds the last file's name, the equality check below
            // requires that file to be saved, not sent. The byte check then requires the older
            // copy to be replaced.
            File.WriteAllText(Path.Combine(folder, Path.GetFileName(files[29])), "older");
            using (var ui = new Ui()
                .On<EvernoteOperationForm>(progress => Ui.Click(progress, "button_interruption"))
                .SaveTo(folder)
                .Message("Yes"))
            {
                Assert.Throws<COT_ExecuteException>(() => plugin.Execute(id, string.Join("|", files), true, IntPtr.Zero));
            }
            var sent = Helpers.Notes(Helpers.Settings(plugin, id), files).Select(n => n.Title).ToList();
            var saved = Directory.GetFiles(folder).Select(Path.GetFileName).ToList();
            Assert.Equal(files.Select(Path.GetFileName).OrderBy(f => f), sent.Concat(saved).OrderBy(f => f));
            Assert.Equal(File.ReadAllBytes(files[29]), File.ReadAllBytes(Path.Combine(folder, Path.GetFileName(files[29]))));
            // Saving copies: every source file still exists afterwards.
            Assert.All(files, f => Assert.True(File.Exists(f)));
        }

        [Fact]
        public void FirstFileNotOpenedThenSaveCopiesEveryFile()
        {
            ICOTPlugin2 plugin = Helpers.Plugin();
            Guid id = Helpers.SignIn(plugin);
            string[] files = Helpers.Files(2);
            string folder = Helpers.TempDir();
            // Open here, the first file cannot be opened for sending, but can still be read.
            using (File.Open(files[0], FileMode.Open, FileAccess.Read, FileShare.Read))
            using (var ui = new Ui().SaveTo(folder))
            {
                Assert.Throws<COT_ExecuteException>(() => plugin.Execute(id, string.Join("|", files), true, IntPtr.Zero));
            }
            // Both files land in the folder, though only the first could not be opened, and no
            // note is sent.
            Assert.Equal(files.Select(Path.GetFileName), Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f));
            Assert.Empty(Helpers.Notes(Helpers.Settings(plugin, id), files));
        }

        [Fact]
        public void UploadDialogEndsWithOkUnlessCancelled()
        {
            ICOTPlugin2 plugin = Helpers.Plugin();
            Syousai ss = Helpers.Settings(plugin, Helpers.SignIn(plugin));
            // Each call builds a new upload form over count fresh files and runs it modally; only
            // its DialogResult is checked.
            Func<int, DialogResult> upload = count => new EvernoteOperationForm { intNoEOF = 4, syousaiSSEOF = ss, strFilePaths = Helpers.Files(count) }.ShowDialog();
            Assert.Equal(DialogResult.OK, upload(1));
            using (var ui = new Ui()
                .On<EvernoteOperationForm>(progress => Ui.Click(progress, "button_interruption"))
                .On<SendError>(se => Ui.Click(se, "button_Cancel")))
            {
                // Interrupting and then cancelling the SendError dialog gives Cancel, where one
                // uninterrupted file gave OK.
                Assert.Equal(DialogResult.Cancel, upload(30));
            }
        }

        [Fact]
        public void NotebookDeletedOnTheServiceIsNamedThenCancel()
        {
            ICOTPlugin2 plugin = Helpers.Plugin();
            Syousai ss = Helpers.Settings(plugin, Helpers.SignIn(plugin));
            // A random GUID names a notebook the service does not have; the name "Gone" is what
            // the message quotes.
            Helpers.SendTo(plugin, ss, Guid.NewGuid().ToString(), "Gone");
            using (var ui = new Ui().Message("OK").On<SendError>(se => Ui.Click(se, "button_Cancel")))
            {
                Assert.Throws<COT_ExecuteException>(() => plugin.Execute(new Guid(ss.strGuidIdValue), Helpers.Files(1)[0], false, IntPtr.Zero));
                Assert.Equal(new[] { "Notebook Gone does not exist." }, ui.Messages);
            }
        }

        [Fact]
        public void NoServiceReachableTellsSoAndOpensNothing()
        {
            ICOTPlugin2 plugin = Helpers.Plugin();
            Guid id = Guid.Empty;
            plugin.CreateID(ref id);
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:9");
            try
            {
                using (var ui = new Ui().Message("OK"))
                {
                    Assert.Equal(COTPluginException.S_OK, plugin.ShowSetting(id, IntPtr.Zero));
                    Assert.Equal(new[] { "Not connected to the network. Check the network status." }, ui.Messages);
                }
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
            }
            // The button keeps an empty token, since the failed sign-in stored none.
            Assert.Equal(string.Empty, Helpers.Settings(plugin, id).strOauthTokenValue);
        }

        [Fact]
        public void RefusedTokenIsToldThenSignsInAgain()
        {
            ICOTPlugin2 plugin = Helpers.Plugin();
            // An imported button with a made-up token, which the service refuses at first contact,
            // as the messages below show.
            var ss = new Syousai(true, Guid.NewGuid().ToString(), "S=s1:U=1:E=0:H=00", "", "scanuser", null, null, "", 0, "www.evernote.com");
            Helpers.Import(plugin, ss);
            Guid id = new Guid(ss.strGuidIdValue);
            // The network lost after signing in again is told, and nothing opens.
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            // Wraps the usual proxy so only requests made after the sign-in page fail.
            WebRequest.DefaultWebProxy = new LostAfterSignIn { Proxy = proxy };
            try
            {
                // Two boxes are answered: one for the refused token, one for the error once the
                // network is lost.
                using (var ui = new Ui().Message("OK").Message("OK"))
                {
                    Assert.Equal(COTPluginException.S_OK, plugin.ShowSetting(id, IntPtr.Zero));
                    Assert.Equal(new[] { "Invalid account. Check the account status.", "Error occurred." }, ui.Messages);
                }
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
            }
            // The token is still the old one, so it is refused again, but this time sign-in
            // succeeds and the settings form is answered.
            using (var ui = new Ui().Message("OK").On<Notebook_Form>(nf => Helpers.Answer(nf, null, "again")))
            {
                Assert.Equal(COTPluginException.S_OK, plugin.ShowSetting(id, IntPtr.Zero));
                Assert.Equal(new[] { "Invalid account. Check the account status." }, ui.Messages);
            }
            Syousai after = Helpers.Settings(plugin, id);
            // A new token is stored, and it works against the note store.
            Assert.NotEqual(ss.strOauthTokenValue, after.strOauthTokenValue);
            Assert.NotEmpty(Helpers.NoteStore(after).listNotebooks(after.strOauthTokenValue));
        }

        /// <summary>Reaches the service until the sign-in page is asked for, then no longer.</summary>
        private sealed class LostAfterSignIn : IWebProxy
        {
            public IWebProxy Proxy;
            private bool lost;

            public ICredentials Credentials { get; set; }

            public Uri GetProxy(Uri destination)
            {
                // lost latches: once /OAuth.action is requested, it stays true for this proxy's
                // life.
                lost |= destination.AbsolutePath == "/OAuth.action";
                // After that only /edam/user requests go to the dead address; the OAuth pages and
                // all other paths still use the wrapped proxy.
                return lost && destination.AbsolutePath == "/edam/user" ? new Uri("http://127.0.0.1:9") : Proxy.GetProxy(destination);
            }

            public bool IsBypassed(Uri host)
            {
                // No host bypasses it, so every request passes through GetProxy.
                return false;
            }
        }

        [Fact]
        public void MoreThanOneHundredNotesAreAllListed()
        {
            ICOTPlugin2 plugin = Helpers.Plugin();
            Guid id = Helpers.SignIn(plugin);
            Syousai ss = Helpers.Settings(plugin, id);
            Notebook notebook = Helpers.CreateNotebook(ss);
            Helpers.SendTo(plugin, ss, notebook.Guid, notebook.Name);
            // 101 files of 8 bytes, one more than one hundred, all sent to the new notebook.
            Assert.Equal(COTPluginException.S_OK, plugin.Execute(id, string.Join("|", Helpers.Files(101, ".bmp", 8)), true, IntPtr.Zero));
            int listed = 0;
            using (var ui = new Ui().On<Notebook_Form>(nf =>
            {
                Helpers.Select(nf, notebook.Name);
                // The notebook is new, so its list holds exactly the notes just sent.
                listed = Ui.Find<ListView>(nf, "listView_Note").Items.Count;
                Ui.Click(nf, "button_Cancel");
            }))
            {
                plugin.ShowSetting(id, IntPtr.Zero);
            }
            Assert.Equal(101, listed);
        }

        [Fact]
        public void EmptyFileListIsToldAndFails()
        {
            ICOTPlugin2 plugin = Helpers.Plugin();
            Guid id = Helpers.SignIn(plugin);
            using (var ui = new Ui().Message("OK"))
            {
                // An empty path string counts as no files.
                Assert.Throws<COT_ExecuteException>(() => plugin.Execute(id, "", true, IntPtr.Zero));
                Assert.Equal(new[] { "No image file exists." }, ui.Messages);
            }
        }
    }
}
