/*
 * Checks rules the plug-in's jobs rest on that can run without the Evernote service: text and font
 * lookup from a .lng file, the OAuth encoding and Unix-time helpers, tag validation and the
 * remaining-capacity label in the settings dialog, and right-to-left mirroring of layouts.
 * SettingsDialog builds the dialog offline by filling its fields directly, so the tag and capacity
 * tests can show it without signing in.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Evernote.EDAM.NoteStore;
using Evernote.EDAM.Type;
using Xunit;

namespace Scan2Evernote2.Tests
{
    /// <summary>
    /// The rules the jobs rest on that need no Evernote service.
    /// </summary>
    public class RulesTests
    {
        /// <summary>
        /// The .lng file starts with lines mapping language IDs to column names, followed by blocks
        /// separated by blank lines, each keyed by its English= line; a line starting with : is
        /// skipped.
        /// </summary>
        [Fact]
        public void LocFindsTheBlockOfTheLocaleHeader()
        {
            string file = Path.Combine(Helpers.TempDir(), "test.lng");
            File.WriteAllText(file, "1041=JP\n1036=FR\n\nEnglish=Cancel\n:a comment line\nFR=Annuler\nJP=取消\n\n"
                + "English=Open~2\nJP=開く~2\n\nEnglish=Only French\nFR=Seulement\n\nEnglish=MS Sans Serif/8\nJP=MS UI Gothic/9\n");
            TorvidexLoc loc = TorvidexLoc.Instance;
            try
            {
                loc.ClearLocalizeSrc();
                loc.AddLocalizeSrc(file);
                loc.Locale = 1041;
                Assert.Equal("取消", loc.Loc("Cancel"));
                // A key with a ~ suffix matches its block, and the translation comes back without
                // the suffix.
                Assert.Equal("開く", loc.Loc("Open~2"));
                // A block with no line for the current locale falls back to the English text.
                Assert.Equal("Only French", loc.Loc("Only French"));
                // A key found in no block comes back as itself, minus its ~ suffix.
                Assert.Equal("Save", loc.Loc("Save~1"));
                // The font block splits at / into the face name and the point size for the locale.
                Assert.Equal("MS UI Gothic", loc.FontStyle);
                Assert.Equal(9, loc.FontSize);
                loc.Locale = 1036;
                Assert.Equal("Annuler", loc.Loc("Cancel"));
                // 1031 has no header line, so both the texts and the font are the English ones.
                loc.Locale = 1031;
                Assert.Equal("Cancel", loc.Loc("Cancel"));
                Assert.Equal("MS Sans Serif", loc.FontStyle);
                Assert.Equal(8, loc.FontSize);
            }
            finally
            {
                // The finally block empties the sources and sets locale 0 on Instance even when an
                // assertion fails.
                loc.ClearLocalizeSrc();
                loc.Locale = 0;
            }
        }

        [Fact]
        public void OAuthHelpersEncodeAsRfc3986AndCountWholeSeconds()
        {
            // A space becomes %20, and !*'()/=& are escaped, while ~ stays as is, following the
            // RFC 3986 unreserved set.
            Assert.Equal("a%20b%21%2A%27%28%29~%2F%3D%26", Scan2Evernote2.Utility.UrlEncode("a b!*'()~/=&"));
            // One day after the epoch plus 900 ms yields 86400, so partial seconds are dropped,
            // not rounded.
            Assert.Equal(86400, Scan2Evernote2.Utility.ToUnixTime(new DateTime(1970, 1, 2, 0, 0, 0, 900, DateTimeKind.Utc)));
        }

        /// <summary>
        /// Builds the settings dialog with no service: one default notebook named Inbox, saved tags
        /// old and method 0, with the sync fields set by hand; limit and uploaded are the byte
        /// counts behind the capacity label.
        /// </summary>
        private static Notebook_Form SettingsDialog(long limit, long uploaded)
        {
            var book = new EvernoteNotebook { notebook = new Notebook { Guid = "g", Name = "Inbox", DefaultNotebook = true }, notes = new List<Note>() };
            var nf = new Notebook_Form(new List<EvernoteNotebook> { book }, new Syousai(true, "id", "t", "s", "dave", null, null, "old", 0, "www.evernote.com"));
            nf.eofNotebookForm = new EvernoteOperationForm { nbDefaultNotebookEOF = book.notebook };
            nf.syousaiInfoOfNotebookForm = new Syousai();
            nf.syncstateCircleNF = new SyncState { Uploaded = uploaded };
            nf.int64CircleTotalNF = limit;
            return nf;
        }

        [Fact]
        public void TagRulesBehindOk()
        {
            // A 1 GiB limit with nothing uploaded keeps the capacity check out of the way.
            Notebook_Form nf = SettingsDialog(1 << 30, 0);
            var seen = new List<string>();
            // Each try first records whether the dialog was accepted and what tags are stored,
            // then types new tags and clicks OK.
            Action<Notebook_Form, string> ok = (f, tags) =>
            {
                seen.Add(f.isOKNF + " " + f.syousaiInfo.strTagValue);
                Ui.Find<TextBox>(f, "textBox_Tag").Text = tags;
                Ui.Click(f, "button_OK");
            };
            using (var ui = new Ui()
                .On<Notebook_Form>(f => ok(f, string.Join(",", Enumerable.Range(0, 101).Select(n => "t" + n))))
                .Message("OK")
                .On<Notebook_Form>(f => ok(f, "short," + new string('x', 101)))
                .Message("OK")
                .On<Notebook_Form>(f => ok(f, " Scan, scan ,,Work,SCAN ")))
            {
                nf.ShowDialog();
                Assert.Equal(new[] { "More than 100 tags are entered.", "One or more tags are longer than 100." }, ui.Messages);
            }
            // Each refusal left the dialog unaccepted and the stored tags at old.
            Assert.Equal(new[] { "False old", "False old", "False old" }, seen);
            Assert.True(nf.isOKNF);
            Assert.Equal("Scan,Work", nf.syousaiInfo.strTagValue);
        }

        [Fact]
        public void RemainingCapacityIsShownInKbMbOrGb()
        {
            Func<long, long, string> shown = (limit, uploaded) =>
            {
                using (Notebook_Form nf = SettingsDialog(limit, uploaded))
                {
                    nf.Show();
                    string text = Ui.Find<Label>(nf, "label_circle2").Text;
                    nf.Close();
                    return text;
                }
            };
            // The label shows limit minus uploaded: 60 MiB minus 10 MiB leaves 52428800 bytes,
            // shown as 50.0MB.
            Assert.Equal("50.0MB", shown(62914560, 10485760));
            // 3 GiB minus 1 GiB leaves 2 GiB, shown as 2.0GB.
            Assert.Equal("2.0GB", shown(3L << 30, 1L << 30));
            // 1 MiB minus 512 KiB leaves 524288 bytes, shown as 512.0KB.
            Assert.Equal("512.0KB", shown(1 << 20, 1 << 19));
        }

        [Fact]
        public void RightToLeftLocalesMirrorTheLayout()
        {
            // Arabic, Hebrew, Persian and Urdu; Japanese is left to right.
            Assert.All(new[] { 1025, 14337, 1037, 1065, 1056 }, lcid => Assert.True(TORVIDEX.UI.Util.Utility.isLayoutRightToLeftEnv(lcid)));
            Assert.False(TORVIDEX.UI.Util.Utility.isLayoutRightToLeftEnv(1041));

            var button = new Button { Location = new Point(20, 7), Size = new Size(100, 20), Anchor = AnchorStyles.Top | AnchorStyles.Left };
            var stretched = new TextBox { Location = new Point(0, 40), Size = new Size(300, 20), Anchor = AnchorStyles.Left | AnchorStyles.Right };
            var group = new GroupBox { Size = new Size(300, 100) };
            // A control inside a user control in the group is mirrored within the user control.
            var inner = new Button { Location = new Point(20, 0), Size = new Size(100, 20) };
            var user = new UserControl { Location = new Point(10, 65), Size = new Size(200, 30) };
            user.Controls.Add(inner);
            group.Controls.Add(button);
            group.Controls.Add(stretched);
            group.Controls.Add(user);
            var form = new Form();
            form.Controls.Add(group);
            // Mirroring sets RightToLeft and moves each child so that its distance from the right
            // edge of its container equals its former distance from the left edge.
            TORVIDEX.UI.Util.Utility.SetR2LChildContainers(form, true);
            Assert.Equal(RightToLeft.Yes, button.RightToLeft);
            // The button's 20-pixel left margin becomes its right margin within the group's client
            // area.
            Assert.Equal(group.ClientSize.Width - 100 - 20, button.Left);
            Assert.Equal(group.ClientSize.Width - 200 - 10, user.Left);
            // Inside the 200-pixel user control, the inner button lands at 200 - 100 - 20 = 80.
            Assert.Equal(200 - 100 - 20, inner.Left);
            // A Left anchor becomes Right, while a control anchored to both sides keeps both
            // anchors.
            Assert.Equal(AnchorStyles.Top | AnchorStyles.Right, button.Anchor);
            Assert.Equal(AnchorStyles.Left | AnchorStyles.Right, stretched.Anchor);
        }
    }
}
