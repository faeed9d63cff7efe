/*
 * Activates a trial for one channel alias (command TRI_activate) and records the server's
 * expiration and channel preferences through ChannelManagement. ConstructURL sends the alias plus
 * a zip parameter as element 1 and Constants.SN as element 2. ProcessResponse uses fixed
 * positions: on success it skips two fields, parses the expiry date, skips one more, and treats
 * every remaining field as a preference. On error it shows the value at index 3 in a message box.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Text;
using System.Windows.Forms;
using RalleNix.Interfaces;
using RalleNix.Data;
using RalleNix.Debug;
using RalleNix.Miscellaneous;

namespace RalleNix.Server.Supercall
{
    public class SupercallTrialActivation : ISupportSupercall
    {
        protected string Alias = string.Empty;
        protected string Delimiter = "!@~";
        protected string ProductID = "TRI";
        protected string FeedID = "activate";

        public SupercallTrialActivation(string alias)
        {
            Alias = alias;
        }

        #region ISupportSupercall Members

        public string GetDesc()
        {
            return "Trial Activation";
        }

        public string GetCommand()
        {
            return string.Format("{0}_{1}", ProductID, FeedID);
        }

        public void ConstructURL(int id, StringBuilder sbURL)
        {
            SupercallProxyServer.AccountMgmtURLElement(id, GetCommand(), 1, sbURL);
            sbURL.Append(Alias);
            sbURL.Append("&zip=");
            sbURL.Append(ExpressSettings.ZIP);
            SupercallProxyServer.AccountMgmtURLElement(id, GetCommand(), 2, sbURL);
            sbURL.Append(RalleNix.Miscellaneous.Constants.SN);
        }

        public bool ProcessResponse(string data, ProxyServerBase psBase)
        {
            psBase.delimiter = Delimiter;
            string[] fields = psBase.SplitOnDelimiter(data);
            int index = 0;
            string[] tagValue;

            tagValue = Regex.Split(fields[index++], ":=");
            if (tagValue[1] == "success")
            {
                // Status:=success
                // Count:=0
                index += 2;

                tagValue = Regex.Split(fields[index++], ":=");
                // ExpDate:=1/1
                DateTime dtExpDate = DateTime.MinValue;
                try
                {
                    // If the date does not parse, DateTime.MinValue remains, and its Ticks value,
                    // 0, is stored as the expiration.
                    dtExpDate = DateTime.Parse(tagValue[1]);
                }
                catch { }

                // NodeDone
                index++;

                int pCount = fields.GetUpperBound(0);
                List<string> lstChannelPreferences = new List<string>();
                // Every field from index 5 through the last one is taken verbatim as a preference,
                // with no := splitting; for a 7-field reply that is fields 5 and 6.
                for (int p = index; p <= pCount; p++)
                {
                    lstChannelPreferences.Add(fields[p]);
                }

                // save info to ChannelManagement cache
                // persist to cache file also
                ChannelManagement.UpdateChannelTrialExpiration(Alias, dtExpDate.Ticks);
                if (lstChannelPreferences.Count > 0)
                {
                    // Preferences are updated only when at least one was sent; the expiration is
                    // written either way.
                    ChannelManagement.UpdateChannelPreferences(Alias, lstChannelPreferences);
                }

                return true;
            }
            else if (tagValue[1] == "error")
            {
                index += 2;

                tagValue = Regex.Split(fields[index++], ":=");
                // The modal dialog blocks until closed and the caller gets only false; a status
                // other than success or error returns false with no message.
                MessageBox.Show(tagValue[1], string.Empty, MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);

                return false;
            }
            return false;
        }

        #endregion
    }
}
