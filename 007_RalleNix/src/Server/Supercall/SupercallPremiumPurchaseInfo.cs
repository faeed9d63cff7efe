/*
 * Loads the premium catalogue (command CAT_premium, element 1 set to m) into
 * PremiumSettings.Instance.Items. On a success status the list is cleared and rebuilt from the
 * reply's nodes, one PremiumItem per node filled through ProcessServerResults. On any other status
 * the existing list is kept and false is returned.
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
    public class SupercallPremiumPurchaseInfo : ISupportSupercall
    {
        protected string Delimiter = "!@~";
        protected string ProductID = "CAT";
        protected string FeedID = "premium";

        #region ISupportSupercall Members

        public string GetDesc()
        {
            return "Premium Purchase Info";
        }

        public string GetCommand()
        {
            return string.Format("{0}_{1}", ProductID, FeedID);
        }

        public void ConstructURL(int id, StringBuilder sbURL)
        {
            SupercallProxyServer.AccountMgmtURLElement(id, GetCommand(), 1, sbURL);
            sbURL.Append("m");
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
                // Clearing happens only after success is confirmed, so a failed call keeps the
                // previous catalogue, while a successful reply with Count:=0 leaves the list
                // empty.
                PremiumSettings.Instance.Items.Clear();
                tagValue = Regex.Split(fields[index++], ":=");
                int count = Utility.ParseInteger(tagValue[1]);

                for (int n = 0; n < count; n++)
                {
                    index++;
                    
                    Dictionary<string, string> itemDictionary = new Dictionary<string, string>();
                    while (fields[index].ToLower() != "nodestart")
                    {
                        if (index >= fields.Length - 1)
                            break;
                        tagValue = Regex.Split(fields[index++], ":=");
                        // Tag names are lower-cased before PremiumItem reads them; a tag repeated
                        // within one node makes Dictionary.Add throw.
                        itemDictionary.Add(tagValue[0].ToLower(), tagValue[1]);
                    }

                    PremiumItem pi = new PremiumItem();
                    pi.ProcessServerResults(itemDictionary);
                    PremiumSettings.Instance.Items.Add(pi);
                }

                return true;
            }

            return false;
        }

        #endregion
    }
}
