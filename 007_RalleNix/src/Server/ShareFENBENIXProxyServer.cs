/*
 * Builds a request to a referral-sending proxy page and turns its delimited reply into a message
 * for the user. The constructor sets the tilde delimiter and the base page that the base class
 * uses. ConstructURL adds the recipient, the owner's phone number, a fixed key and an optional
 * sender name. ProcessResults parses the inherited dataStream.
 */
using System;
using System.Text;

using Microsoft.WindowsMobile.Status;

namespace RalleNix.Server
{
    public class ShareFENBENIXProxyServer : ProxyServerBase
    {
        public string ChannelTitle = "Express PageOne";
        public string PhoneTo = String.Empty;
        public string PhoneFrom = String.Empty;
        public string NameFrom = String.Empty;

        public ShareFENBENIXProxyServer()
        {
            delimiter = "~";
            BasePage = "http://test.dranerel.com/proxy/send_to_friend.php?";
        }

        protected override string ConstructURL()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(BasePage);
            sb.Append("&t=" + PhoneTo);
            sb.Append("&f=" + SystemState.OwnerPhoneNumber);
            sb.Append("&k=FENBENIX");
            // The name is appended only when it is not blank; the trim is used only for the test,
            // so the value that is sent keeps its spaces.
            if (NameFrom.Trim().Length > 0)
            {
                sb.Append("&n=" + NameFrom);
            }
            return sb.ToString();
        }

        public string ProcessResults()
        {
            string sResults = ConvertStreamToString(dataStream, true);
            string[] cols = SplitOnDelimiter(sResults);
            bool bFoundToken =  false;
            bool bOKValue = false;
            int tokenLocation = 0;

            // Stops at the first column that contains "start" or "error", in any case;
            // tokenLocation then points to the column right after it, so columns a, START, Sent
            // give tokenLocation 2 and return "Sent".
            for (int i = 0; i < cols.Length; ++i)
            {
                string col = cols[i].ToLower();
                if (col.IndexOf("start") >= 0)
                {
                    bFoundToken = true;
                    bOKValue = true;
                }
                else if (col.IndexOf("error") >= 0)
                {
                    bFoundToken = true;
                    bOKValue = false;
                }

                ++tokenLocation;
                if (bFoundToken) break;
            }

            string resultsToReturn = String.Empty;
            if (bFoundToken && tokenLocation < cols.Length) resultsToReturn = cols[tokenLocation].Trim();

            // A fixed message is used only when the column after the token is missing or blank, or
            // when no token was found.
            if (resultsToReturn.Length == 0)
            {
                if (bFoundToken)
                {
                    if (bOKValue)
                    {
                        resultsToReturn = "Your referral has been sent!";
                    }
                    else
                    {
                        resultsToReturn = "Failed to send message to recipient.";
                    }
                }
                else
                {
                    resultsToReturn = "Unable to interpret server response.";
                }
            }

            return resultsToReturn;
        }
    }
}
