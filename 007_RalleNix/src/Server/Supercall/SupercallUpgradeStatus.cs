/*
 * Asks the server whether a newer version is available (command UPG_check, element 1 set to
 * PAGEONE followed by the version) and stores the answer in ExpressSettings. On success it checks
 * for a node at index 2 and reads five fixed tag:=value fields. Only if the alias equals PAGEONE,
 * ignoring case, does it set the upgrade URL, one of three upgrade flags and the message. A
 * success status returns true even when no node is present.
 */
using System;
using System.Text.RegularExpressions;
using System.Text;
using RalleNix.Interfaces;
using RalleNix.Data;
using RalleNix.Debug;
using RalleNix.Miscellaneous;

namespace RalleNix.Server.Supercall
{
    public class SupercallUpgradeStatus : ISupportSupercall
    {
        protected bool bLogging;
        protected string Delimiter = "!@~";
        protected string ProductID = "UPG";
        protected string FeedID = "check";

        public SupercallUpgradeStatus()
        {
            bLogging = Configuration.GetProperty("logacctmgmt").Equals("1");
        }

        #region ISupportSupercall Members

        public string GetDesc()
        {
            return "Upgrade Status";
        }

        public string GetCommand()
        {
            return string.Format("{0}_{1}", ProductID, FeedID);
        }

        public void ConstructURL(int id, StringBuilder sbURL)
        {
            SupercallProxyServer.AccountMgmtURLElement(id, GetCommand(), 1, sbURL);
            // The element value is PAGEONE, a comma, then Utility.Version.
            sbURL.Append("PAGEONE,");
            sbURL.Append(Utility.Version);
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
                // The count field is read but not used; whether a node exists is decided by the
                // NodeStart test below, which is case-sensitive.
                tagValue = Regex.Split(fields[index++], ":=");

                if (fields[index].Equals("NodeStart"))
                {
                    index++; // skip NodeStart tag

                    string[] alias = Regex.Split(fields[index++], ":=");
                    string[] version = Regex.Split(fields[index++], ":=");
                    string[] url = Regex.Split(fields[index++], ":=");
                    string[] upgStatus = Regex.Split(fields[index++], ":=");
                    string[] upgMsg = Regex.Split(fields[index++], ":=");

                    if (bLogging)
                    {
                        Logging.Log(string.Format("\talias ----- {0}:={1}", alias[0], alias[1]));
                        Logging.Log(string.Format("\tversion --- {0}:={1}", version[0], version[1]));
                        Logging.Log(string.Format("\turl ------- {0}:={1}", url[0], url[1]));
                        Logging.Log(string.Format("\tupgstatus - {0}:={1}", upgStatus[0], upgStatus[1]));
                        Logging.Log(string.Format("\tupgmsg ---- {0}:={1}", upgMsg[0], upgMsg[1]));
                    }

                    if (string.Compare(alias[1], "PAGEONE", true) == 0)
                    {
                        // store for later retrieval
                        ExpressSettings.UpgradeURL = url[1];

                        // Any status other than CRITICAL or OPTIONAL, including an unknown or
                        // empty one, sets UpgradeRequired. These flags are only set to true here,
                        // never cleared.
                        if (upgStatus[1].Equals("CRITICAL"))
                            ExpressSettings.UpgradeCritical = true;
                        else if (upgStatus[1].Equals("OPTIONAL"))
                            ExpressSettings.UpgradeOptional = true;
                        else
                            ExpressSettings.UpgradeRequired = true;

                        try
                        {
                            // The try covers only this assignment; an exception from reading
                            // upgMsg[1] is swallowed and UpgradeMessage keeps its previous value.
                            ExpressSettings.UpgradeMessage = upgMsg[1];
                        }
                        catch { }
                    }
                }
                return true;
            }
            else
            {
                // Non-success replies are only logged, when logacctmgmt is 1, and leave
                // ExpressSettings untouched.
                if (bLogging)
                {
                    Logging.Log("SupercallUpgradeStatus.ProcessResponse returned an error.");
                }
            }

            return false;
        }

        #endregion
    }
}
