/*
 * Sends the subscriber authorization command as a GET request with NoErrorMsg set, and reads a
 * true or false answer from the reply.
 */
using System;
using System.Windows.Forms;
using System.Text;

using RalleNix.Interfaces;
using RalleNix.Data;
using RalleNix.Miscellaneous;

namespace RalleNix.Server
{
    public class SubscriberAuthorizationProxyServer : ProxyServerBase
    {
        private string Command = "sa_au";
        
        public SubscriberAuthorizationProxyServer()
        {
            delimiter = "!@~";
            BasePage = "express30_syrafen_auth.php?";
            SupportsPostMethod = false;
            NoErrorMsg = true;
        }

        protected override string ConstructURL()
        {
            StringBuilder sb = new StringBuilder(base.ConstructURL() + base.ConstructCommonURLComponents(Command));
            
            return sb.ToString();
        }

        /// <summary>
        /// Returns true only for a "true" token. After "false", the next token is stored as the
        /// error text. Any other token is stored itself in the static LastError, which all proxy
        /// instances share. If SkipToStart fails, the method returns false and leaves LastError
        /// unchanged.
        /// </summary>
        public bool ProcessResponse()
        {
            // Skip over response header information.
            if (SkipToStart())
            {
                string token = ParseToken(dataStream);
                if (token.Equals("true"))
                {
                    return true;
                }
                else if (token.Equals("false"))
                {
                    token = ParseToken(dataStream);
                }
                ProxyServerBase.LastError = token;
            }
            return false;
        }
    }
}
