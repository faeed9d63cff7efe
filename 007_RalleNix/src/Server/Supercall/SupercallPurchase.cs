/*
 * Submits a purchase for one item and collects the order's totals, download link and messages into
 * public string fields for the caller to read afterwards. The constructor picks the feed:
 * PUR_purchase, or PUR_purchase_carrierbill when billing goes through the carrier, and that choice
 * also decides whether the password is sent. ConstructURL writes element 1 as the purchase id,
 * element 2 as the card data and, for the non-carrier feed, element 3 as the password.
 * ProcessResponse expects exactly one node and fills either ErrorMsg or the result fields from it.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Text;
using RalleNix.Interfaces;
using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Debug;

namespace RalleNix.Server.Supercall
{
    public class SupercallPurchase : ISupportSupercall
    {
        /// <summary>
        /// Set from the logpurchasing configuration property; only the exact string 1 turns on
        /// logging of each parsed value.
        /// </summary>
        protected bool bLog;
        protected string Delimiter = "!@~";
        protected string ProductID = "PUR";
        protected string FeedID = "purchase";
        protected string CCData = string.Empty;
        protected string IDPurchase = string.Empty;

        /// <summary>
        /// ErrorMsg is reset on each ProcessResponse call; the other result fields are not, so
        /// values from an earlier response stay unless the new node supplies them.
        /// </summary>
        public string ErrorMsg = string.Empty;
        public string Order = string.Empty;
        public string SubTotal = string.Empty;
        public string Tax = string.Empty;
        public string Total = string.Empty;
        public string Response = string.Empty;
        public string Warning = string.Empty;
        public string DLink = string.Empty;
        public string DSize = string.Empty;
        public string Password = string.Empty;

        /// <summary>
        /// Feed, card data, purchase id and password are set only here and are read later by
        /// ConstructURL.
        /// </summary>
        public SupercallPurchase(string ccData, string idPurchase, string password, bool bBillCarrier)
        {
            // if being billed via carrier, must use corresponding api feed
            if (bBillCarrier)
            {
                FeedID = "purchase_carrierbill";
            }
            else
            {
                FeedID = "purchase";
            }

            bLog = Configuration.GetProperty("logpurchasing").Equals("1");
            CCData = ccData;
            IDPurchase = idPurchase;
            Password = password;
        }

        #region ISupportSupercall Members

        public string GetDesc()
        {
            return "Purchase";
        }

        public string GetCommand()
        {
            return string.Format("{0}_{1}", ProductID, FeedID);
        }

        public void ConstructURL(int id, StringBuilder sbURL)
        {
            SupercallProxyServer.AccountMgmtURLElement(id, GetCommand(), 1, sbURL);
            sbURL.Append(IDPurchase);
            SupercallProxyServer.AccountMgmtURLElement(id, GetCommand(), 2, sbURL);
            sbURL.Append(CCData);
            // dont append password when purchasing directly from carrier
            if (!FeedID.Equals("purchase_carrierbill"))
            {
                SupercallProxyServer.AccountMgmtURLElement(id, GetCommand(), 3, sbURL);
                sbURL.Append(Password);
            }

            // add special parameter if this is a qa-only referrer, this causes CC feedback to validate only
            // instead of doing a full purchase
            if (Miscellaneous.Constants.Ref_Id.Equals("ex_qaonly", StringComparison.OrdinalIgnoreCase))
            {
                sbURL.Append("&test=y");
            }
        }

        public bool ProcessResponse(string data, ProxyServerBase psBase)
        {
            ErrorMsg = string.Empty;

            psBase.delimiter = Delimiter;
            string[] fields = psBase.SplitOnDelimiter(data);
            string val = string.Empty;
            int index = 0;
            bool error = true;
            string[] tagValue;

            // Anything other than the exact value success marks the reply as an error, but the
            // node is still parsed for its message.
            tagValue = Regex.Split(fields[index++], ":=");
            if (tagValue[1] == "success")
            {
                error = false;
            }

            tagValue = Regex.Split(fields[index++], ":=");
            int count = Utility.ParseInteger(tagValue[1]);

            // Exactly one node is required; for any other count false is returned with ErrorMsg
            // left empty and no result field changed.
            if (count != 1)
            {
                if (bLog)
                {
                    Logging.Log("\tcount!=1, returning false");
                }
                return false;
            }

            for (int n = 0; n < count; n++)
            {
                index++;   // skip nodestart

                Dictionary<string, string> itemDictionary = new Dictionary<string, string>();
                while (fields[index].ToLower() != "nodestart")
                {
                    if (index >= fields.Length - 1)
                        break;
                    tagValue = Regex.Split(fields[index++], ":=");
                    itemDictionary.Add(tagValue[0].ToLower(), tagValue[1]);
                }

                // In an error reply the node's first enumerated value becomes ErrorMsg, or
                // Unspecified Error if the node had no tags.
                if (error)
                {
                    if (itemDictionary.Values.Count > 0)
                    {
                        foreach (string error_msg in itemDictionary.Values)
                        {
                            ErrorMsg = error_msg; break;
                        }
                    }
                    else
                    {
                        ErrorMsg = "Unspecified Error";
                    }

                    if (bLog)
                    {
                        Logging.Log(string.Format("\tErrorMsg = {0}", ErrorMsg));
                    }
                }
                else
                {
                    // Each result tag is optional: a missing tag leaves the matching public field
                    // unchanged. Amounts are kept as the server's strings, with no numeric
                    // parsing.
                    if (itemDictionary.ContainsKey("subtotal"))
                    {
                        val = itemDictionary["subtotal"];

                        if (bLog)
                        {
                            Logging.Log(string.Format("\tsubtotal = {0}", val));
                        }

                        SubTotal = val;
                    }

                    if (itemDictionary.ContainsKey("tax"))
                    {
                        val = itemDictionary["tax"];

                        if (bLog)
                        {
                            Logging.Log(string.Format("\ttax = {0}", val));
                        }

                        Tax = val;
                    }

                    if (itemDictionary.ContainsKey("total"))
                    {
                        val = itemDictionary["total"];

                        if (bLog)
                        {
                            Logging.Log(string.Format("\ttotal = {0}", val));
                        }

                        Total = val;
                    }

                    if (itemDictionary.ContainsKey("dlink"))
                    {
                        val = itemDictionary["dlink"];

                        if (bLog)
                        {
                            Logging.Log(string.Format("\tdlink = {0}", val));
                        }

                        DLink = val;
                    }

                    if (itemDictionary.ContainsKey("order"))
                    {
                        val = itemDictionary["order"];

                        if (bLog)
                        {
                            Logging.Log(string.Format("\torder = {0}", val));
                        }

                        Order = val;
                    }

                    if (itemDictionary.ContainsKey("warning"))
                    {
                        val = itemDictionary["warning"];

                        if (bLog)
                        {
                            Logging.Log(string.Format("\twarning = {0}", val));
                        }

                        Warning = val;
                    }

                    if (itemDictionary.ContainsKey("dsize"))
                    {
                        val = itemDictionary["dsize"];

                        if (bLog)
                        {
                            Logging.Log(string.Format("\tdsize = {0}", val));
                        }

                        DSize = val;
                    }
                }
            }

            // When false is returned after the count check passed, ErrorMsg holds the server's
            // message.
            return !error;
        }

        #endregion
    }
}
