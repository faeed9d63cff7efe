/*
 * Handles the subscriber authorization server command. It splits the response on its own delimiter
 * and updates the global AccountAuthorized flag. Any failure sets LastError and throws.
 */
using System;
using System.Text;

using System.Windows.Forms;

using RalleNix.Interfaces;
using RalleNix.Data;
using RalleNix.Server;

namespace RalleNix.Server.Supercall
{
    public class SupercallSubscriberAuthorization : ISupportSupercall
    {
        protected string Delimiter = "!@~";

        protected string ProductID = "SAU";
        protected string FeedID = "sa_au";

        public SupercallSubscriberAuthorization()
        {
            // Creating an instance sets the flag to authorized, and only a failed ProcessResponse
            // sets it back to false.
            ExpressSettings.AccountAuthorized = true;
        }

        #region ISupportSupercall Members

        public string GetDesc()
        {
            return "Subscriber Authorization";
        }

        public string GetCommand()
        {
            // Gives the command "SAU_sa_au".
            return String.Format("{0}_{1}", ProductID, FeedID);
        }

        /// <summary>
        /// Adds nothing to the URL.
        /// </summary>
        public void ConstructURL(int id, StringBuilder sbURL)
        {
        }

        public bool ProcessResponse(string data, ProxyServerBase psBase)
        {
            // The delimiter is set on psBase before splitting, so the split below uses "!@~".
            psBase.delimiter = this.Delimiter;
            string[] values = psBase.SplitOnDelimiter(data);
            bool returnVal = false;
            
            // If the split gives ["start","true"], the result is success. With
            // ["start","false","msg"], "msg" becomes LastError. If the first value has no "start",
            // that value itself becomes LastError.
            if (values[0].IndexOf("start") >= 0)
            {
                if (values[1].Equals("true"))
                {
                    returnVal = true;
                }
                else if (values[1].Equals("false"))
                {
                    ProxyServerBase.LastError = values[2];
                }
            }
            else
            {
                ProxyServerBase.LastError = values[0];
            }

            if (!returnVal)
            {
                ExpressSettings.AccountAuthorized = false;
                // Every failed case throws here, so the method never returns false.
                throw new AuthorizationException();
            }

            return returnVal;
        }

        #endregion
    }
}
