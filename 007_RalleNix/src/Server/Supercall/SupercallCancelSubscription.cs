/*
 * Handles the "PUR_cancel" supercall. The URL is the shared account-management element followed by
 * SubscriptionID, and the reply is a result code, a node count, and nodes of key:=value attribute
 * lines. On "success" the purchased-items cache is cleared and refilled from the nodes; on any
 * other result code ErrorMsg takes an attribute value from the nodes instead. ProcessResponse
 * returns true only for a success reply with at least one node.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;
using System.Text.RegularExpressions;

namespace RalleNix.Server.Supercall
{
    public class SupercallCancelSubscription : 
        ISupportSupercall
    {
        #region Properties
        /// <summary>
        /// Cleared at the start of each ProcessResponse. On a failed reply it is overwritten once
        /// per node, so the value from the last node remains, or "Unspecified Error" if that node
        /// had no attributes.
        /// </summary>
        public string ErrorMsg = string.Empty;
        public string SubscriptionID = string.Empty;

        protected string Delimiter = "!@~";
        protected string ProductID = "PUR";
        protected string FeedID = "cancel";
        #endregion

        #region ISupportSupercall Members
        public string GetDesc()
        {
            return "Cancel Subscription";
        }

        public string GetCommand()
        {
            return string.Format("{0}_{1}", this.ProductID, this.FeedID);
        }

        /// <summary>
        /// SubscriptionID is appended raw, straight after the common element, with no parameter
        /// name or encoding added here.
        /// </summary>
        public void ConstructURL(int id, StringBuilder sbURL)
        {
            // Common URL processing
            SupercallProxyServer.AccountMgmtURLElement(id, GetCommand(), 1, sbURL);

            // Subscription ID
            sbURL.Append(this.SubscriptionID);
        }

        public bool ProcessResponse(string data, ProxyServerBase psBase)
        {
            ErrorMsg = string.Empty;
            psBase.delimiter = Delimiter;

            string[] lines = psBase.SplitOnDelimiter(data);

            int ndx = 0;
            // result stays true while the reply counts as failed. The success branch sets it to
            // false, and the method returns its negation.
            bool result = true;

            // Process our response code
            string[] resultcode = Regex.Split(lines[ndx++], ":=");
            if (resultcode[1] == "success")
            {
                PurchasedItemsCache.Instance.ClearCache();
                result = false;
            }

            // Process our return message
            string[] num_bits = Regex.Split(lines[ndx++], ":=");
            int num_items = Miscellaneous.Utility.ParseInteger(num_bits[1]);

            // The node count comes from the second line's value. A count of zero returns false
            // even after "success", and by then the cache has already been emptied.
            if (num_items == 0)
                return false;

            for (int w = 0; w < num_items; w++)
            {
                // Move past NodeStart
                ndx++;

                // Get to the next NodeStart or the end of our items array
                Dictionary<string, string> attribs = new Dictionary<string, string>();
                // Reads attribute lines until the next "NodeStart", or until ndx reaches the last
                // line, which is not read. "subid:=12" gives key "subid" and value "12". Keys are
                // lowercased and values are kept as sent. Dictionary.Add throws if one node
                // repeats a key.
                while (!lines[ndx].ToLower().Equals("nodestart"))
                {
                    if (ndx >= lines.Length - 1)
                        break;

                    string[] bits = Regex.Split(lines[ndx++], ":=");
                    attribs.Add(bits[0].ToLower(), bits[1]);
                }

                // If we were not successful, get the error message -- otherwise, save this to our purchases
                if (result)
                {
                    // Only one value is taken from the dictionary, whichever its enumeration
                    // yields first.
                    if (attribs.Values.Count > 0)
                    {
                        foreach (string s in attribs.Values)
                        {
                            this.ErrorMsg = s;
                            break;
                        }
                    }
                    else
                        this.ErrorMsg = "Unspecified Error";
                }
                else
                {
                    // Only the attributes present are copied; a missing key leaves that
                    // PurchasedItem member at its default.
                    PurchasedItem p = new PurchasedItem();
                    if (attribs.ContainsKey("subid"))
                        p.SubscriptionID = attribs["subid"];
                    if (attribs.ContainsKey("id"))
                        p.ID = attribs["id"];
                    if (attribs.ContainsKey("name"))
                        p.Name = attribs["name"];
                    if (attribs.ContainsKey("price"))
                        p.Price = attribs["price"];
                    if (attribs.ContainsKey("expdate"))
                        p.ExpDate = attribs["expdate"];
                    if (attribs.ContainsKey("autobill"))
                        p.AutoBill = attribs["autobill"];
                    if (attribs.ContainsKey("dlink"))
                        p.DownloadLink = attribs["dlink"];

                    PurchasedItemsCache.Instance.AddItem(p);
                }
            }

            return !result;
        }
        #endregion
    }
}
