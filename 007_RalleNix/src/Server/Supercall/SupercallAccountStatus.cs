/*
 * Requests the account record for command PUR_account and copies it into the static
 * AccountSettings fields. ConstructURL calls SupercallProxyServer.AccountMgmtURLElement for
 * element 1 and appends ALL after it. ProcessResponse reads the reply by fixed position: a status
 * field, a count field, one skipped field, then eighteen tag:=value fields in a set order.
 * AccountSettings is written only when the status is success and the count is exactly 1; any other
 * reply returns false and leaves AccountSettings unchanged.
 */
using System;
using System.Text.RegularExpressions;
using System.Text;
using RalleNix.Interfaces;
using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Debug;

namespace RalleNix.Server.Supercall
{
    public class SupercallAccountStatus : ISupportSupercall
    {
        protected string Delimiter = "!@~";
        protected string ProductID = "PUR";
        protected string FeedID = "account";

        #region ISupportSupercall Members

        public string GetDesc()
        {
            return "Account Status";
        }

        /// <summary>
        /// Joins product and feed with an underscore, giving PUR_account.
        /// </summary>
        public string GetCommand()
        {
            return string.Format("{0}_{1}", ProductID, FeedID);
        }

        public void ConstructURL(int id, StringBuilder sbURL)
        {
            SupercallProxyServer.AccountMgmtURLElement(id, GetCommand(), 1, sbURL);
            sbURL.Append("ALL");
        }

        public bool ProcessResponse(string data, ProxyServerBase psBase)
        {
            psBase.delimiter = Delimiter;
            string[] fields = psBase.SplitOnDelimiter(data);
            int index = 0;
            string[] tagValue;

            // Each field is tag:=value, so index 1 of the split is the value; a field without :=
            // gives a one-element array, and reading [1] then throws.
            tagValue = Regex.Split(fields[index++], ":=");
            if (tagValue[1] == "success")
            {
                tagValue = Regex.Split(fields[index++], ":=");
                int count = Utility.ParseInteger(tagValue[1]);
                // Only a single account record is accepted; a count of 0 or 2 returns false before
                // any data field is read or stored.
                if (count != 1) return false;

                // Skips the field between the count and the first data tag.
                index++;

                // Tags are matched by position, not by name, so a field added or removed by the
                // server shifts every value after it.
                string[] email = Regex.Split(fields[index++], ":=");
                string[] fname = Regex.Split(fields[index++], ":=");
                string[] lname = Regex.Split(fields[index++], ":=");
                string[] pass = Regex.Split(fields[index++], ":=");
                // spare01 and spare02 are read only to advance the index and are never stored.
                string[] spare01 = Regex.Split(fields[index++], ":=");
                string[] zip = Regex.Split(fields[index++], ":=");
                string[] vref = Regex.Split(fields[index++], ":=");
                string[] spare02 = Regex.Split(fields[index++], ":=");
                string[] actype = Regex.Split(fields[index++], ":=");
                string[] last4 = Regex.Split(fields[index++], ":=");
                string[] mmexp = Regex.Split(fields[index++], ":=");
                string[] yyexp = Regex.Split(fields[index++], ":=");
                string[] ship_addr1 = Regex.Split(fields[index++], ":=");
                string[] ship_addr2 = Regex.Split(fields[index++], ":=");
                string[] ship_city = Regex.Split(fields[index++], ":=");
                string[] ship_state = Regex.Split(fields[index++], ":=");
                string[] ship_zip = Regex.Split(fields[index++], ":=");
                string[] ship_phone = Regex.Split(fields[index++], ":=");

                // save info to the shared cache
                AccountSettings.Email = email[1];
                // LastRead is the local time of this update, not a value from the reply.
                AccountSettings.LastRead = DateTime.Now;
                AccountSettings.FirstName = fname[1];
                AccountSettings.LastName = lname[1];
                AccountSettings.Password = pass[1];
                AccountSettings.Zip = zip[1];
                AccountSettings.Vref = vref[1];
                AccountSettings.Type = actype[1];
                AccountSettings.Last4 = last4[1];
                AccountSettings.MM = mmexp[1];
                AccountSettings.YY = yyexp[1];
                
                AccountSettings.ShipAddress1 = ship_addr1[1];
                AccountSettings.ShipAddress2 = ship_addr2[1];
                AccountSettings.ShipCity = ship_city[1];
                AccountSettings.ShipState = ship_state[1];
                AccountSettings.ShipZip = ship_zip[1];
                AccountSettings.ShipPhone = ship_phone[1];

                return true;
            }

            return false;
        }

        #endregion
    }
}
