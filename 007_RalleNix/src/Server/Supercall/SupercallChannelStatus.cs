/*
 * Requests the status of all channels (command PRMS_status) and writes trial or purchase
 * expirations into the matching ChannelItem objects. Nodes are parsed even when the status is not
 * success; each node then only supplies an error message. After parsing,
 * HomeSettings.CheckChannelStatus and ChannelManagement.SaveToCache run whether or not the status
 * was success. The return value is true only for a success status, and any error text is left in
 * ErrorMsg.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Text;
using RalleNix.Interfaces;
using RalleNix.Data;
using RalleNix.Debug;
using RalleNix.Miscellaneous;

namespace RalleNix.Server.Supercall
{
    public class SupercallChannelStatus : ISupportSupercall
    {
        protected string Delimiter = "!@~";
        protected string ProductID = "PRMS";
        protected string FeedID = "status";
        /// <summary>
        /// Holds the first value of the last node in an error reply, or Unspecified Error for an
        /// empty node; it stays empty on success or when the count is 0.
        /// </summary>
        public string ErrorMsg = string.Empty;

        #region ISupportSupercall Members

        public string GetDesc()
        {
            return "Channel Status";
        }

        public string GetCommand()
        {
            return string.Format("{0}_{1}", ProductID, FeedID);
        }

        public void ConstructURL(int id, StringBuilder sbURL)
        {
            // get full list of channel info, not just statuses
            SupercallProxyServer.AccountMgmtURLElement(id, GetCommand(), 1, sbURL);
            sbURL.Append("ALL");
        }

        public bool ProcessResponse(string data, ProxyServerBase psBase)
        {
            // Cleared each call so a previous error does not survive a later success.
            ErrorMsg = string.Empty;

            psBase.delimiter = Delimiter;
            string[] fields = psBase.SplitOnDelimiter(data);
            int index = 0;
            bool error = true;
            string[] tagValue;

            tagValue = Regex.Split(fields[index++], ":=");
            if (tagValue[1] == "success")
            {
                error = false;
            }

            // The count is read whatever the status, since error replies also carry nodes.
            tagValue = Regex.Split(fields[index++], ":=");
            int count = Utility.ParseInteger(tagValue[1]);

            for (int n = 0; n < count; n++)
            {
                index++;   // skip label

                Dictionary<string, string> itemDictionary = new Dictionary<string, string>();
                while (fields[index].ToLower() != "nodestart")
                {
                    if (index >= fields.Length - 1)
                        break;
                    tagValue = Regex.Split(fields[index++], ":=");
                    itemDictionary.Add(tagValue[0].ToLower(), tagValue[1]);
                }

                if (error)
                {
                    if (itemDictionary.Values.Count > 0)
                    {
                        // Takes one value from the node and stops; for a single-tag error node
                        // that is simply its value.
                        foreach (string error_msg in itemDictionary.Values)
                        {
                            ErrorMsg = error_msg; break;
                        }
                    }
                    else
                    {
                        ErrorMsg = "Unspecified Error";
                    }
                }
                else
                {
                    ChannelItem ci = null;

                    // Nodes with no productalias, or with an alias for which GetChannel returns
                    // null, are skipped.
                    if (itemDictionary.ContainsKey("productalias"))
                    {
                        ci = ChannelManagement.Instance.GetChannel(itemDictionary["productalias"]);
                    }

                    if (ci != null)
                    {
                        bool bIsTrial = false;
                        bool bIsPurchased = false;

                        if (itemDictionary.ContainsKey("currentstatus"))
                        {
                            // Only the exact, case-sensitive values Trial and Purchase set an
                            // expiration; any other status leaves the channel unchanged.
                            switch (itemDictionary["currentstatus"])
                            {
                                case "Trial":
                                    bIsTrial = true;
                                    break;
                                case "Purchase":
                                    bIsPurchased = true;
                                    break;
                            }
                        }

                        if (bIsTrial || bIsPurchased)
                        {
                            if (itemDictionary.ContainsKey("expdate"))
                            {
                                try
                                {
                                    if (bIsPurchased)
                                        ci.PurchaseExpiration = DateTime.Parse(itemDictionary["expdate"]).Ticks;
                                    else
                                        ci.TrialExpiration = DateTime.Parse(itemDictionary["expdate"]).Ticks;
                                }
                                catch { }
                            }
                        }
                    }
                }
            }

            // apply changes to homesettings array immediately
            HomeSettings.CheckChannelStatus();
            // Runs after all nodes, so both calls see every expiration written above.
            ChannelManagement.SaveToCache();

            return !error;
        }

        #endregion
    }
}
