/*
 * Builds and parses the "PREF_get" or "PREF_save" supercall for a comma-separated list of channel
 * aliases. In get mode the alias string is sent unchanged as P1, and a success reply is parsed
 * into per-alias preference groups stored through ChannelManagement. In save mode each alias's
 * current preferences are read from ChannelManagement and sent joined by the delimiter, and a
 * success code alone gives true. An "error" reply is shown to the user and gives false.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;

namespace RalleNix.Server.Supercall
{
    public class SupercallDefaultPreferences : 
        ISupportSupercall
    {
        protected string Delimiter = "!@~";
        protected string ProductID = "PREF";
        protected string FeedID = "get";

        /// <summary>
        /// The same input is kept two ways: as the raw string, sent unchanged for get, and as
        /// AliasList, walked for save.
        /// </summary>
        protected string ChannelAliases = string.Empty;
        protected List<string> AliasList = new List<string>();

        public SupercallDefaultPreferences(string aliases, bool bSave)
        {
            // Comma separated list of channel aliases
            this.ChannelAliases = aliases;

            // FeedID selects the command name, the P1 format and the response branch, so these
            // three always agree for one instance.
            if (bSave)
                this.FeedID = "save";
            else
                this.FeedID = "get";

            // Separate our list of channel aliases into a List<string>
            if(aliases != string.Empty)
            {
                // "news,sports" gives AliasList ["news","sports"]. Items are not trimmed, so
                // "news, sports" keeps the leading space in " sports". An empty string leaves the
                // list empty, so save sends no preferences.
                string[] aliases_split = aliases.Split(',');
                foreach (string a in aliases_split)
                {
                    this.AliasList.Add(a);
                }
            }
        }

        #region ISupportSupercall Members
        public string GetDesc()
        {
            return "Default Preferences";
        }

        public string GetCommand()
        {
            return string.Format("{0}_{1}", this.ProductID, this.FeedID);
        }

        protected void ConstructP1(StringBuilder sbURL)
        {
            // Send the list of channels we want preferences for
            if (FeedID == "get")
            {
                // The Channel Management API also allows "all" and "mo"
                sbURL.Append(ChannelAliases);
                return;
            }

            // Send a list of preferences
            foreach (string a in AliasList)
            {
                // Aliases whose preference list is null or empty add nothing. Every preference
                // sent is followed by the delimiter, so preferences p and q produce "p!@~q!@~".
                List<string> prefs = ChannelManagement.GetChannelPreferences(a);
                if (prefs != null && prefs.Count > 0)
                {
                    foreach (string s in prefs)
                    {
                        sbURL.Append(s);
                        sbURL.Append(Delimiter);
                    }
                }
            }
        }

        /// <summary>
        /// The common element is appended first, and P1 follows it directly with nothing in
        /// between.
        /// </summary>
        public void ConstructURL(int id, StringBuilder sbURL)
        {
            // Common URL processing
            SupercallProxyServer.AccountMgmtURLElement(id, this.GetCommand(), 1, sbURL);

            // Construct P1 for our specific command
            this.ConstructP1(sbURL);
        }

        public bool ProcessResponse(string data, ProxyServerBase psBase)
        {
            bool result = false;
            psBase.delimiter = Delimiter;

            string[] lines = psBase.SplitOnDelimiter(data);

            int ndx = 0;

            // Process our response code
            string[] resultcode = Regex.Split(lines[ndx++], ":=");
            // A result value other than "success" or "error" leaves result false and shows no
            // message.
            if (resultcode[1] == "success")
            {
                if (FeedID == "get")
                    result = ProcessResponseList(lines, ndx);
                else
                    result = true;
            }
            else if (resultcode[1] == "error")
            {
                // The index is 1 after the result code, so skipping two lines reads the error text
                // from index 3.
                ndx += 2;

                // Get our error text
                string[] error_text_bits = Regex.Split(lines[ndx++], ":=");

                MessageBox.Show(error_text_bits[1],
                    string.Empty, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1);
            }

            return result;
        }

        /// <summary>
        /// Starts at the line after the result code. From there, each "NodeStart" marker is
        /// followed by an alias line of the form key:=alias and then preference lines up to the
        /// next marker. The collected group is sent to ChannelManagement whenever a marker arrives
        /// and once more when the loop ends.
        /// </summary>
        protected bool ProcessResponseList(string[] items, int ndx)
        {
            bool result = true;

            try
            {
                List<string> list = new List<string>();
                string alias = string.Empty;

                // Get the number of channel preferences
                string[] num_items_bits = Regex.Split(items[ndx++], ":=");
                int num_items = Utility.ParseInteger(num_items_bits[1]);

                // Fill the list of preferences--timestamps are still valid!
                // Clients should test to see if they already have the channel in their list and then determine age
                for (int max = items.GetUpperBound(0), h = ndx; h < max; h++)
                {
                    if (items[h] == "NodeStart")
                    {
                        if (list.Count > 0)
                        {
                            ChannelManagement.UpdateChannelPreferences(alias, list);
                            list.Clear();
                        }

                        // Get the alias
                        h++;
                        string[] alias_bits = Regex.Split(items[h], ":=");
                        alias = alias_bits[1];
                        continue;
                    }

                    list.Add(items[h]);
                }

                if (list.Count > 0)
                {
                    ChannelManagement.UpdateChannelPreferences(alias, list);
                }
            }
            catch
            {
                // Any exception, such as an alias line without ":=", gives false. Groups stored
                // before the failure remain.
                result = false;
            }

            return result;
        }
        #endregion
    }
}
