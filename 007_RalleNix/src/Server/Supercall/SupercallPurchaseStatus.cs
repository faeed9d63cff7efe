/*
 * Reads the list of purchased items (command PUR_status) into PurchasedItemsCache.Instance.
 * ConstructURL appends nothing to the URL. A success status first clears the cache, then each node
 * becomes a PurchasedItem; in an error reply the nodes only supply ErrorMsg. The result is true
 * only for success with at least one node.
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
    public class SupercallPurchaseStatus : ISupportSupercall
    {
        protected string Delimiter = "!@~";
        protected string ProductID = "PUR";
        protected string FeedID = "status";
        public string ErrorMsg = string.Empty;

        #region ISupportSupercall Members

        public string GetDesc()
        {
            return "Purchase Status";
        }

        public string GetCommand()
        {
            return string.Format("{0}_{1}", ProductID, FeedID);
        }

        public void ConstructURL(int id, StringBuilder sbURL)
        {
        }

        public bool ProcessResponse(string data, ProxyServerBase psBase)
        {
            ErrorMsg = string.Empty;

            psBase.delimiter = Delimiter;
            string[] fields = psBase.SplitOnDelimiter(data);
            int index = 0;
            bool error = true;
            string[] tagValue;

            // The cache is cleared as soon as success is seen, before the count check, so a
            // successful reply with Count:=0 leaves it empty and still returns false.
            tagValue = Regex.Split(fields[index++], ":=");
            if (tagValue[1] == "success")
            {
                // clear cache so a fresh copy will be requested
                PurchasedItemsCache.Instance.ClearCache();
                error = false;
            }

            tagValue = Regex.Split(fields[index++], ":=");
            int count = Utility.ParseInteger(tagValue[1]);

            // A zero count returns false even for a success reply, so false can mean either an
            // error or no purchases.
            if (count == 0)
            {
                return false;
            }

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
                    // Each recognized tag is copied as a string; tags missing from the node leave
                    // the PurchasedItem's defaults, and unknown tags are ignored.
                    PurchasedItem pi = new PurchasedItem();

                    if (itemDictionary.ContainsKey("subid"))
                        pi.SubscriptionID = itemDictionary["subid"];

                    if (itemDictionary.ContainsKey("id"))
                        pi.ID = itemDictionary["id"];

                    if (itemDictionary.ContainsKey("name"))
                        pi.Name = itemDictionary["name"];

                    if (itemDictionary.ContainsKey("price"))
                        pi.Price = itemDictionary["price"];

                    if (itemDictionary.ContainsKey("expdate"))
                        pi.ExpDate = itemDictionary["expdate"];

                    if (itemDictionary.ContainsKey("autobill"))
                        pi.AutoBill = itemDictionary["autobill"];

                    if (itemDictionary.ContainsKey("dlink"))
                        pi.DownloadLink = itemDictionary["dlink"];

                    // Each node's item is passed to AddItem in reply order.
                    PurchasedItemsCache.Instance.AddItem(pi);
                }
            }
            // A non-success reply with nodes returns false with ErrorMsg set, and nothing is added
            // to the cache.
            return !error;
        }

        #endregion
    }
}
