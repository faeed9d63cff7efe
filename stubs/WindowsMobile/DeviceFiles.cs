// Stand-in helper (not a device API): where the device stand-ins keep what they are handed.
// Files live in the application folder (AppDomain base, i.e. bin/ for PageOne.exe and AutoUpdate.exe):
//   outbox.txt   - e-mail and SMS sent and numbers dialled, appended in the order they happen
//   contacts.txt - the Pocket Outlook contact store (contacts added through ContactCollection.AddNew)
using System;
using System.IO;
using System.Text;

namespace Microsoft.WindowsMobile
{
    internal static class DeviceFiles
    {
        private static readonly object sync = new object();

        /// <summary>
        /// UTF-8 without a byte order mark, so the files read as plain text.
        /// </summary>
        public static readonly Encoding Text = new UTF8Encoding(false);

        public static string PathOf(string fileName)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
        }

        /// <summary>
        /// Appends one entry to outbox.txt: a time-stamped title line, the given lines, then a blank line.
        /// </summary>
        public static void Record(string title, params string[] lines)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")).Append(' ').Append(title).Append('\n');
            foreach (string line in lines)
            {
                sb.Append(line).Append('\n');
            }
            sb.Append('\n');

            lock (sync)
            {
                File.AppendAllText(PathOf("outbox.txt"), sb.ToString(), Text);
            }
        }
    }
}
