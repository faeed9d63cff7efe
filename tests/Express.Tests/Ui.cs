using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Express.Tests
{
    /// <summary>What the screen tests share: letting the message loop run, as the device would between keys, and
    /// driving a form's own key, menu and server-progress handlers.</summary>
    static class Ui
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static void Pump()
        {
            for (int i = 0; i < 5; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>A key press: the form's own &lt;type name&gt;_KeyDown handler.</summary>
        public static void Key(Form form, Keys key)
        {
            Call(form, form.GetType().Name + "_KeyDown", new KeyEventArgs(key));
        }

        /// <summary>A tap on a control at (x, y): a press and a release there, through its own mouse handlers.</summary>
        public static void Tap(Control control, int x, int y)
        {
            MouseEventArgs tap = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
            control.GetType().GetMethod("OnMouseDown", Any).Invoke(control, new object[] { tap });
            control.GetType().GetMethod("OnMouseUp", Any).Invoke(control, new object[] { tap });
            Pump();
        }

        /// <summary>A menu or button click: the form's handler of that name.</summary>
        public static void Call(Form form, string handler, EventArgs e = null)
        {
            form.GetType().GetMethod(handler, Any).Invoke(form, new object[] { form, e ?? EventArgs.Empty });
            Pump();
        }

        /// <summary>Runs the message loop until the form's server progress control (ProxyControl) is gone.</summary>
        public static void WaitForServer(Form form)
        {
            FieldInfo progress = form.GetType().GetField("ProxyControl", Any);
            DateTime end = DateTime.Now.AddSeconds(30);
            while (progress.GetValue(form) != null && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.Null(progress.GetValue(form));
            Pump();
        }

        /// <summary>The text of a message box.</summary>
        public static string MessageText(Form box)
        {
            return (string)box.GetType().GetField("msgbox_text", Any).GetValue(box);
        }
    }

    /// <summary>
    /// Answers the modal dialogs the forms open: they run their own message loop, in which this timer hands the
    /// first open form that Answers names (by type name) to its answer, once; any other open form is shown to
    /// Otherwise, if set, which returns true once it has dealt with one.
    /// </summary>
    sealed class DialogWatch : IDisposable
    {
        readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        public readonly Dictionary<string, Action<Form>> Answers = new Dictionary<string, Action<Form>>();
        public Func<Form, bool> Otherwise;

        public DialogWatch()
        {
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form open in Application.OpenForms)
                {
                    Action<Form> answer;
                    if (Answers.TryGetValue(open.GetType().Name, out answer))
                    {
                        Answers.Remove(open.GetType().Name);
                        answer(open);
                        return;
                    }
                    if (Otherwise != null && Otherwise(open))
                        return;
                }
            };
            timer.Start();
        }

        /// <summary>Every other message box is read into messages and answered OK.</summary>
        public void AnswerMessagesOk(List<string> messages)
        {
            Otherwise = open =>
            {
                if (open.GetType().Name != "MessageBoxForm")
                    return false;
                messages.Add(Ui.MessageText(open));
                open.DialogResult = DialogResult.OK;
                return true;
            };
        }

        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
        }
    }

    /// <summary>
    /// The content server's request log, which holds the server on the first request whose log line contains
    /// the text given until Release: that request stays open for as long as the test needs it to.
    /// </summary>
    sealed class HeldRequestLog : StringWriter
    {
        readonly string held;
        public readonly ManualResetEvent Reached = new ManualResetEvent(false);
        readonly ManualResetEvent released = new ManualResetEvent(false);

        public HeldRequestLog(string held)
        {
            this.held = held;
        }

        public override void WriteLine(string line)
        {
            lock (this)
                base.WriteLine(line);
            if (line != null && line.Contains(held) && !Reached.WaitOne(0))
            {
                Reached.Set();
                released.WaitOne();
            }
        }

        public void Release()
        {
            released.Set();
        }
    }
}
