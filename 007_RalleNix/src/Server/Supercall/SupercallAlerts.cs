/*
 * Fetches alerts for command ALRT_alerts and appends each one, as an AlertItem, to the shared
 * AlertSettings.Instance.Items list. The URL part adds only the program version. ProcessResponse
 * reads a status field and a count, then count nodes, each a label field followed by tag:=value
 * fields up to the next NodeStart. Existing items are not cleared first, so repeated calls add to
 * the list.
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
    public class SupercallAlerts : ISupportSupercall
    {
        protected string Delimiter = "!@~";
        protected string ProductID = "ALRT";
        protected string FeedID = "alerts";

        #region ISupportSupercall Members

        public string GetDesc()
        {
            return "Alerts";
        }

        public string GetCommand()
        {
            return string.Format("{0}_{1}", ProductID, FeedID);
        }

        /// <summary>
        /// This function should append URL data common to all feeds.
        /// It should not append the feed name etc.
        /// </summary>
        /// <param name="sbURL">URL will be appended to this passed in string</param>
        public void ConstructURL(int id, StringBuilder sbURL)
        {
            // Only pg_ver is added; no AccountMgmtURLElement call is made and the id is not used.
            sbURL.Append("&pg_ver=");
            sbURL.Append(Utility.Version);
        }

        /// <summary>
        /// This function will process the response from the supercall server.
        /// </summary>
        public bool ProcessResponse(string data, ProxyServerBase psBase)
        {
            psBase.delimiter = Delimiter;
            string[] fields = psBase.SplitOnDelimiter(data);
            int index = 0;
            string[] tagValue;

            tagValue = Regex.Split(fields[index++], ":=");
            if (tagValue[1] == "success")
            {
                tagValue = Regex.Split(fields[index++], ":=");
                int count = Utility.ParseInteger(tagValue[1]);

                // Trace for Count:=2 with fields Status, Count, NodeStart, a:=1, NodeStart, b:=2,
                // NodeDone: node 1 skips index 2 and reads a; node 2 skips index 4, reads b at 5,
                // then stops at index 6 because it is the last field, which is never read.
                for (int n = 0; n < count; n++)
                {
                    index++;
                    
                    Dictionary<string, string> itemDictionary = new Dictionary<string, string>();
                    while (fields[index].ToLower() != "nodestart")
                    {
                        if (index >= fields.Length - 1)
                            break;
                        tagValue = Regex.Split(fields[index++], ":=");
                        // Keys are lower-cased, so AlertItem sees tag names in lower case; a tag
                        // repeated within one node makes Dictionary.Add throw.
                        itemDictionary.Add(tagValue[0].ToLower(), tagValue[1]);
                    }

                    AlertItem ai = new AlertItem();
                    ai.ProcessServerResults(itemDictionary);
                    AlertSettings.Instance.Items.Add(ai);
                }

                return true;
            }

            return false;
        }

        #endregion
    }
}
