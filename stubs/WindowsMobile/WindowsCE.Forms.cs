// Stand-in for Microsoft.WindowsCE.Forms: Message, MessageWindow and MobileDevice, only the members
// the Express code calls. There is no Windows CE message queue here: MessageWindow.PostMessage hands a
// message to the MessageWindows of this process it is addressed to (all of them for HWND_BROADCAST),
// on the thread that created each window; a message for any other window has no receiver.
// MobileDevice.Hibernate is never raised: this machine does not ask programs to free memory.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Microsoft.WindowsCE.Forms
{
    public struct Message
    {
        public IntPtr HWnd;
        public int Msg;
        public IntPtr WParam;
        public IntPtr LParam;

        public static Message Create(IntPtr hWnd, int msg, IntPtr wparam, IntPtr lparam)
        {
            Message m = new Message();
            m.HWnd = hWnd;
            m.Msg = msg;
            m.WParam = wparam;
            m.LParam = lparam;
            return m;
        }
    }

    public class MessageWindow
    {
        private const int HWND_BROADCAST = 0xffff;
        private static readonly List<MessageWindow> windows = new List<MessageWindow>();
        private static int lastHandle = 0x10000;

        private readonly IntPtr hwnd;
        private readonly SynchronizationContext context;

        public MessageWindow()
        {
            hwnd = new IntPtr(Interlocked.Increment(ref lastHandle));
            context = SynchronizationContext.Current;
            lock (windows)
            {
                windows.Add(this);
            }
        }

        public string Text { get; set; }

        protected virtual void WndProc(ref Message m)
        {
        }

        public static void PostMessage(ref Message m)
        {
            Message posted = m;
            List<MessageWindow> targets;
            lock (windows)
            {
                targets = windows.FindAll(delegate(MessageWindow w)
                {
                    return posted.HWnd.ToInt64() == HWND_BROADCAST || posted.HWnd == w.hwnd;
                });
            }

            foreach (MessageWindow w in targets)
            {
                MessageWindow target = w;
                if (target.context != null)
                {
                    target.context.Post(delegate { Message copy = posted; target.WndProc(ref copy); }, null);
                }
                else
                {
                    Message copy = posted;
                    target.WndProc(ref copy);
                }
            }
        }
    }

    public static class MobileDevice
    {
        public static event EventHandler Hibernate;
    }
}
