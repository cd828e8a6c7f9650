/*
 * Gives tests a connected plug-in, signed-in link buttons and fresh files, and reads results back
 * two ways. One way is the settings file the plug-in's Export and Import handle; the other is
 * direct NoteStore calls to the host with the token that a button's settings hold. A typical test
 * signs a button in, reads its settings for host and token, then asks the service for its notes.
 * Notes picks notes by file name, which works because every call to Files makes names no other
 * call repeats.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Evernote.EDAM.NoteStore;
using Evernote.EDAM.Type;
using Thrift.Protocol;
using Thrift.Transport;
using Xunit;

namespace Scan2Evernote2.Tests
{
    /// <summary>
    /// Drives the plug-in as the host does, and reads back what the Evernote service stand-in
    /// holds. The stand-in runs while the tests run, with http_proxy pointing at it.
    /// </summary>
    internal static class Helpers
    {
        public const string AnyNotebook = "*";
        /// <summary>
        /// The empty string makes Select take the first listed notebook, whatever its name.
        /// </summary>
        public const string FirstNotebook = "";

        public static ICOTPlugin2 Plugin()
        {
            ICOTPlugin2 plugin = new COTPlugin();
            Assert.Equal(COTPluginException.S_OK, plugin.Connect());
            return plugin;
        }

        public static string TempDir()
        {
            // The "N" format gives 32 hex digits without hyphens, so each call makes a new folder.
            string dir = Path.Combine(Path.GetTempPath(), "s2e-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string[] Files(int count, string extension = ".pdf", int size = 64)
        {
            string dir = TempDir();
            string name = Path.GetFileName(dir);
            return Enumerable.Range(1, count).Select(n =>
            {
                // Paths look like s2e-<32 hex digits>-1.pdf, so the file names used as note titles
                // differ from those of any other call.
                string path = Path.Combine(dir, name + "-" + n + extension);
                // Byte b of file n holds b + n cast to byte, wrapping past 255, so files of one
                // call differ in content too; file 2 starts 2, 3, 4.
                File.WriteAllBytes(path, Enumerable.Range(0, size).Select(b => (byte)(b + n)).ToArray());
                return path;
            }).ToArray();
        }

        /// <summary>
        /// Answers the settings dialog: notebook null sends to the default notebook, AnyNotebook
        /// chooses at every sending, FirstNotebook or a name selects that notebook.
        /// </summary>
        public static void Answer(Notebook_Form nf, string notebook, string tags)
        {
            if (notebook == null)
            {
                Ui.Choose(nf, "radioButton_Default");
            }
            else if (notebook == AnyNotebook)
            {
                Ui.Choose(nf, "radioButton_AfterScan");
            }
            else
            {
                Ui.Choose(nf, "radioButton_Select");
                Select(nf, notebook);
            }
            Ui.Find<TextBox>(nf, "textBox_Tag").Text = tags;
            Ui.Click(nf, "button_OK");
        }

        public static bool Lists(Notebook_Form nf, string notebook)
        {
            return Ui.Find<ListView>(nf, "listView_Notebook").Items.Cast<ListViewItem>().Any(i => i.Text == notebook);
        }

        public static void Select(Notebook_Form nf, string notebook)
        {
            // As a click does, the new selection replaces the old one.
            ListView list = Ui.Find<ListView>(nf, "listView_Notebook");
            // Clearing first leaves exactly one selected item even if the list allows several.
            list.SelectedItems.Clear();
            // First throws if no item matches, so a notebook name not listed fails the test here.
            list.Items.Cast<ListViewItem>().First(i => notebook == FirstNotebook || i.Text == notebook).Selected = true;
        }

        /// <summary>A new link button, signed in, with these settings.</summary>
        public static Guid SignIn(ICOTPlugin2 plugin, string notebook = null, string tags = "")
        {
            Guid id = Guid.Empty;
            // CreateID fills id through the ref with the new button's Guid.
            plugin.CreateID(ref id);
            // The handler answers the settings form that ShowSetting opens. Done is asserted only
            // after ShowSetting has returned.
            using (var ui = new Ui().On<Notebook_Form>(nf => Answer(nf, notebook, tags)))
            {
                Assert.Equal(COTPluginException.S_OK, plugin.ShowSetting(id, IntPtr.Zero));
                Assert.True(ui.Done);
            }
            return id;
        }

        /// <summary>The button's settings, as Export writes them.</summary>
        public static Syousai Settings(ICOTPlugin2 plugin, Guid id)
        {
            string dir = TempDir();
            plugin.Export(dir);
            using (FileStream fs = File.OpenRead(Path.Combine(dir, COTPlugin.strSettingsFileName)))
            {
                // Single throws if the export holds no entry, or more than one, for this id.
                return ((List<Syousai>)new XmlSerializer(typeof(List<Syousai>)).Deserialize(fs)).Single(s => s.strGuidIdValue == id.ToString());
            }
        }

        /// <summary>Gives the plug-in exactly these buttons, through Import.</summary>
        public static void Import(ICOTPlugin2 plugin, params Syousai[] buttons)
        {
            string dir = TempDir();
            using (FileStream fs = File.Create(Path.Combine(dir, COTPlugin.strSettingsFileName)))
            {
                // The file holds a List<Syousai>, the same type Settings reads back, so Import and
                // Export use one format.
                new XmlSerializer(typeof(List<Syousai>)).Serialize(fs, buttons.ToList());
            }
            Assert.Equal(COTPluginException.S_OK, plugin.Import(dir));
        }

        /// <summary>Sets the button to send to this notebook, through Import.</summary>
        public static void SendTo(ICOTPlugin2 plugin, Syousai ss, string notebookGuid, string notebookName)
        {
            // Changes ss itself, so the caller's object also shows the new notebook afterwards.
            ss.intSendingMethod = 2;
            ss.strNotebookGuidValue = notebookGuid;
            ss.strNotebookNameValue = notebookName;
            Import(plugin, ss);
        }

        public static NoteStore.Client NoteStore(Syousai ss)
        {
            return new NoteStore.Client(new TBinaryProtocol(new THttpClient(new Uri("https://" + ss.strServiceHostUrlValue + "/shard/s1/notestore"))));
        }

        public static Notebook CreateNotebook(Syousai ss)
        {
            return NoteStore(ss).createNotebook(ss.strOauthTokenValue, new Notebook { Name = "Book " + Guid.NewGuid().ToString("N").Substring(0, 8) });
        }

        /// <summary>The notes the service holds with one of these titles.</summary>
        public static List<NoteMetadata> Notes(Syousai ss, IEnumerable<string> files)
        {
            var spec = new NotesMetadataResultSpec { IncludeTitle = true, IncludeNotebookGuid = true, IncludeTagGuids = true };
            var titles = new HashSet<string>(files.Select(Path.GetFileName));
            var notes = new List<NoteMetadata>();
            NotesMetadataList page;
            do
            {
                // Each page asks for up to 100 notes, at an offset equal to the notes already
                // gathered. With 230 notes, offsets 0, 100 and 200 are asked, and the loop stops
                // once 230 are held.
                page = NoteStore(ss).findNotesMetadata(ss.strOauthTokenValue, new NoteFilter(), notes.Count, 100, spec);
                notes.AddRange(page.Notes);
            } while (notes.Count < page.TotalNotes);
            // Titles are matched only after every page is fetched, since the filter sent carries
            // no criteria.
            return notes.Where(n => titles.Contains(n.Title)).ToList();
        }
    }
}
