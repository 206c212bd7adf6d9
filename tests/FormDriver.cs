using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using StandIn;

namespace aFrameEdit.Tests
{
    // Drives the real MainForm the way a user does (shown window, clicks, list picks), with a
    // fresh stand-in instrument behind the port for every test.
    public class FormDriver
    {
        protected MainForm form;
        protected Instrument instrument;
        protected List<string> messages = new List<string>();
        Queue<DialogResult> answers = new Queue<DialogResult>();
        System.Windows.Forms.Timer answerTimer;

        [SetUp]
        public void OpenMainForm()
        {
            messages.Clear();
            answers.Clear();
            // Must come before new MainForm(): the stub port list and SerialPort.Open read
            // Instrument.Current when they are called.
            instrument = Instrument.Current = new Instrument();
            form = new MainForm();
            form.Show();
            answerTimer = new System.Windows.Forms.Timer();
            answerTimer.Interval = 20;
            answerTimer.Tick += AnswerMessageBox;
            answerTimer.Start();
        }

        [TearDown]
        public void CloseMainForm()
        {
            answerTimer.Dispose();
            // ToList copies the list first, because disposing a form removes it from OpenForms
            // while it is being enumerated; Reverse disposes the newest forms first.
            foreach (Form open in Application.OpenForms.Cast<Form>().Reverse().ToList())
                open.Dispose();
            Assert.IsEmpty(answers, "message boxes expected but not shown");
        }

        // Each message box shown from now on is answered with the next of these buttons.
        protected void Answer(params DialogResult[] buttons)
        {
            foreach (DialogResult button in buttons)
                answers.Enqueue(button);
        }

        /// <summary>
        /// Runs every 20 ms and handles at most one visible box per tick. It finds the box by its
        /// type name and reads its private msgbox_text and buttons fields.
        /// </summary>
        void AnswerMessageBox(object sender, EventArgs e)
        {
            foreach (Form open in Application.OpenForms)
            {
                if (open.GetType().Name != "MessageBoxForm" || !open.Visible)
                    continue;
                messages.Add(Get<string>(open, "msgbox_text"));
                // DialogResult names such as "OK" or "Yes" are matched against the button texts.
                // With nothing queued it wants "Cancel", but the loop clicks the first button
                // whose text is the wanted one or "OK", whichever comes first in the array.
                string button = answers.Count > 0 ? answers.Dequeue().ToString() : "Cancel";
                foreach (Button b in Get<Button[]>(open, "buttons"))
                    if (b != null && (b.Text == button || b.Text == "OK"))
                    {
                        b.PerformClick();
                        break;
                    }
                return;
            }
        }

        protected static void WaitFor(Func<bool> condition)
        {
            // Ten-second limit. DoEvents lets the form's timers and the DataReceived work reach
            // the UI thread between checks.
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!condition())
            {
                Assert.Less(DateTime.Now, end, "timed out");
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        protected void Connect()
        {
            ToolStripButton con = Get<ToolStripButton>("toolStripButton_Con");
            // The button is enabled only after the form's port search succeeds (see LinkTests), so
            // a click before that would do nothing.
            WaitFor(() => con.Enabled);
            con.PerformClick();
        }

        protected void Click(string button)
        {
            Get<Button>(button).PerformClick();
        }

        // A user's pick from a list: the item is selected and the pick committed.
        protected static void Pick(ComboBox box, int index)
        {
            box.SelectedIndex = index;
            // Setting SelectedIndex from code does not raise SelectionChangeCommitted in WinForms,
            // so the protected raiser is invoked to run the form's handler as a user pick would.
            Call(box, "OnSelectionChangeCommitted", EventArgs.Empty);
        }

        // A user's typed entry in a text list: the text, selected, and the entry committed.
        protected static void Type(ComboBox box, string text)
        {
            box.Text = text;
            box.SelectAll();
            Call(box, "OnSelectionChangeCommitted", EventArgs.Empty);
        }

        protected static T Get<T>(object owner, string name)
        {
            // Looks only at fields declared on the runtime type. A wrong name gives a null
            // FieldInfo, and GetValue then throws NullReferenceException.
            FieldInfo info = owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            return (T)info.GetValue(owner);
        }

        protected static object Call(object owner, string name, params object[] args)
        {
            // GetMethod by name alone throws AmbiguousMatchException if the method is overloaded.
            return owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(owner, args);
        }

        protected T Get<T>(string name)
        {
            return Get<T>(form, name);
        }
    }
}
