/*
 * Handles the "ACC_create" supercall. The request URL gets the encoded ZIP setting and, for Wi-Fi
 * accounts, the device ID. The "!@~"-delimited reply is then parsed: a "success" reply carries
 * groups of channel preferences, which are passed to ChannelManagement one alias at a time, and an
 * "error" reply has its text shown in a warning box. ProcessResponse returns true only for a
 * success reply whose parsing throws nothing.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;

namespace RalleNix.Server.Supercall
{
    public class SupercallAccountCreation :
        ISupportSupercall
    {
        protected string Delimiter = "!@~";
        protected string ProductID = "ACC";
        protected string FeedID = "create";

        public SupercallAccountCreation()
        {
        }

        #region ISupportSupercall Members
        public string GetDesc()
        {
            return "Account Creation";
        }

        public string GetCommand()
        {
            // Joins ProductID and FeedID with an underscore, giving "ACC_create" with the field
            // defaults.
            return string.Format("{0}_{1}", this.ProductID, this.FeedID);
        }

        /// <summary>
        /// Only the ZIP and the optional Wi-Fi parameters are appended; the id argument is not read
        /// here.
        /// </summary>
        public void ConstructURL(int id, StringBuilder sbURL)
        {
            sbURL.Append("&zip=");
            sbURL.Append(Utility.EncodeURL(ExpressSettings.ZIP));

            // Submit our ID for validation?
            if (ExpressSettings.IsWiFiAccount)
            {
                sbURL.Append("&wifi=y&sn=");
                sbURL.Append(Configuration.ID);
            }
        }

        public bool ProcessResponse(string data, ProxyServerBase psBase)
        {
            // The delimiter must be set on psBase before SplitOnDelimiter runs, because the split
            // uses it.
            psBase.delimiter = Delimiter;

            string[] lines = psBase.SplitOnDelimiter(data);
            int ndx = 0;

            // Process our response code
            string[] resultcode = Regex.Split(lines[ndx++], ":=");
            // Each line is a key and a value joined by ":=". For example, "x:=success" splits into
            // ["x", "success"], so index 1 holds the value.
            if (resultcode[1] == "success")
            {
                try
                {
                    List<string> list = new List<string>();
                    string alias = string.Empty;

                    // Get the number of channel preferences
                    string[] num_items_bits = Regex.Split(lines[ndx++], ":=");
                    int num_items = Utility.ParseInteger(num_items_bits[1]);

                    // Fill the list of preferences--timestamps are still valid!
                    // Clients should test to see if they already have the channel in their list and then determine age
                    for (int max = lines.GetUpperBound(0), h = ndx; h < max; h++)
                    {
                        // A "NodeStart" line ends the current group, and the line after it
                        // supplies the next alias. For "NodeStart", "a:=news", "p1", "p2", the
                        // list ["p1","p2"] is sent under "news" when the next marker arrives or
                        // the loop ends.
                        if (lines[h] == "NodeStart")
                        {
                            if (list.Count > 0)
                            {
                                ChannelManagement.UpdateChannelPreferences(alias, list);
                                list.Clear();
                            }

                            // Get the alias
                            h++;
                            string[] alias_bits = Regex.Split(lines[h], ":=");
                            alias = alias_bits[1];
                            continue;
                        }

                        list.Add(lines[h]);
                    }

                    if (list.Count > 0)
                    {
                        ChannelManagement.UpdateChannelPreferences(alias, list);
                    }
                }
                catch
                {
                    // Any exception while reading the groups gives false. Groups already passed to
                    // ChannelManagement stay applied.
                    return false;
                }
            }
            else if (resultcode[1] == "error")
            {
                // Skips the two lines that follow the result code; the error text is on the line
                // after them.
                ndx += 2;

                // Get our error text
                string[] error_text_bits = Regex.Split(lines[ndx++], ":=");
                string error_text = string.Empty;
                // A message box appears only when that line has a value after ":=".
                if (error_text_bits.GetUpperBound(0) > 0)
                    error_text = error_text_bits[1];

                // Notify the user
                if (error_text != string.Empty)
                {
                    MessageBox.Show(error_text,
                        string.Empty, MessageBoxButtons.OK,
                        MessageBoxIcon.Warning,
                        MessageBoxDefaultButton.Button1);
                }

                return false;
            }
            else
            {
                // Something bad happened
                return false;
            }

            return true;
        }
        #endregion
    }
}
