using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Scan2Evernote2.Tests
{
    /// <summary>
    /// Answers the plug-in's dialogs as a user would. Each step waits, on a timer of the test's
    /// thread, until the dialog on top matches, then acts on it on that dialog's own thread.
    /// </summary>
    internal sealed class Ui : IDisposable
    {
        private readonly Queue<KeyValuePair<Func<Form, bool>, Action<Form>>> steps = new Queue<KeyValuePair<Func<Form, bool>, Action<Form>>>();
        private readonly Timer timer = new Timer { Interval = 50 };
        private DateTime lastStep = DateTime.Now;
        private bool busy;
        /// <summary>The texts of the message boxes answered, in order.</summary>
        public readonly List<string> Messages = new List<string>();

        public Ui()
        {
            timer.Tick += Tick;
            timer.Start();
        }

        /// <summary>
        /// Acts on the next dialog of type T, once it shows what when asks for: a dialog under
        /// one that is closing is on top before the code that opened the other has gone on.
        /// </summary>
        public Ui On<T>(Action<T> act, Func<T, bool> when = null) where T : Form
        {
            steps.Enqueue(new KeyValuePair<Func<Form, bool>, Action<Form>>(f => f is T && (when == null || when((T)f)), f => act((T)f)));
            return this;
        }

        /// <summary>Answers the next message box with the button of that text, keeping its text.</summary>
        public Ui Message(string button)
        {
            steps.Enqueue(new KeyValuePair<Func<Form, bool>, Action<Form>>(f => f.GetType().Name == "MessageBoxForm", f =>
            {
                Messages.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                f.BeginInvoke(new Action(f.Controls.OfType<Button>().First(b => b.Text == button).PerformClick));
            }));
            return this;
        }

        /// <summary>
        /// Answers the send error dialog with Save, then accepts this folder in the folder dialog.
        /// </summary>
        public Ui SaveTo(string folder)
        {
            On<SendError>(se =>
            {
                se.folderBrowserDialog_Save.SelectedPath = folder;
                Click(se, "button_Save");
            });
            steps.Enqueue(new KeyValuePair<Func<Form, bool>, Action<Form>>(f => f.GetType().Name == "DialogForm",
                f => f.BeginInvoke(new Action(f.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick))));
            return this;
        }

        public bool Done
        {
            get { return steps.Count == 0; }
        }

        /// <summary>
        /// Clicks a button after the step ends, so that a dialog the click opens can be answered
        /// by the next step.
        /// </summary>
        public static void Click(Form form, string name)
        {
            form.BeginInvoke(new Action(Find<Button>(form, name).PerformClick));
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        /// <summary>Chooses a radio button as a click on it does.</summary>
        public static void Choose(Form form, string name)
        {
            RadioButton radio = Find<RadioButton>(form, name);
            radio.Select();
            radio.Checked = true;
        }

        private void Tick(object sender, EventArgs e)
        {
            if (busy || steps.Count == 0)
            {
                return;
            }
            if ((DateTime.Now - lastStep).TotalSeconds > 60)
            {
                Fail("no expected dialog for 60 s");
            }
            // Only the dialog on top, the last one opened, can be answered.
            Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
            if (form != null && steps.Peek().Key(form))
            {
                Action<Form> act = steps.Dequeue().Value;
                busy = true;
                form.BeginInvoke(new Action(() =>
                {
                    try { act(form); }
                    catch (Exception ex) { Fail(ex.ToString()); }
                    finally { busy = false; lastStep = DateTime.Now; }
                }));
            }
        }

        /// <summary>
        /// A dialog left open would hang the run, so a step that fails ends it.
        /// </summary>
        private static void Fail(string why)
        {
            Console.Error.WriteLine("Ui: " + why + "; open: " +
                string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + (f.Visible ? "(visible)" : ""))));
            Environment.Exit(1);
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
