/*
 * Builds the request for the full NASCAR driver roster and loads the reply into
 * SportsCache.NASCARDriversRoster_. ConstructURL writes three slots in order, each a
 * SupercallURLElement marker followed by a value: "roster", "all" and nothing for the third slot.
 * ProcessResponse splits the reply on '~'. An error reply goes to Utility.HandleInvalidLogin and
 * the method returns false; otherwise it loads the drivers and records the update time.
 */
using System;
using System.Text;
using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;
using RalleNix.Server;

namespace RalleNix.Server.Supercall
{
	/// <summary>
	/// Summary description for SuperCallSportsNASCARDriverRoster.
	/// </summary>
	public class SuperCallSportsNASCARDriverRoster : ISupportSupercall
	{
        private string Delimiter = "~"; //when using the mobile protocol
        private string ProductID = "SPO";
        private string FeedID = "bs_nascar";


		public SuperCallSportsNASCARDriverRoster()
		{
		}

        /// <summary>builders for the supercall URL parameters</summary>
        /// <param name="sbURL"></param>
        protected void ConstructP1(StringBuilder sbURL)
        {
            sbURL.Append("roster");
        }

        protected void ConstructP2(StringBuilder sbURL)
        {
            sbURL.Append("all");
        }

        /// <summary>
        /// Appends nothing, so slot 3 carries only its marker.
        /// </summary>
        protected void ConstructP3(StringBuilder sbURL)
        {
        }

        public string GetDesc()
        {
            return "Sports NASCAR Driver Roster";
        }

        public string GetCommand()
        {
            // Gives "SPO_bs_nascar", the same command as the other NASCAR requests.
            return String.Format("{0}_{1}", ProductID, FeedID);
        }


        public void ConstructURL(int id, StringBuilder sbURL)
        {
            // Each marker comes before its value, with slots 1 to 3 in order.
            SupercallProxyServer.SupercallURLElement(this.ProductID, id, 1, sbURL);
            ConstructP1(sbURL);

            SupercallProxyServer.SupercallURLElement(this.ProductID, id, 2, sbURL);
            ConstructP2(sbURL);

            SupercallProxyServer.SupercallURLElement(this.ProductID, id, 3, sbURL);
            ConstructP3(sbURL);
        }

        public bool ProcessResponse(string data, ProxyServerBase psBase)
        {
            // The delimiter is set before the split, so the reply is cut on '~'.
            psBase.delimiter = Delimiter;

            psBase.delimiter = this.Delimiter;
            string[] split = psBase.SplitOnDelimiter(data);

            //check for error message
            if (split[0].IndexOf("error") >= 0)
            {
                // An error reply stops processing here: the roster is not loaded and
                // DateLastUpdated keeps its old value.
                Utility.HandleInvalidLogin(split[0], psBase);
                return (false);
            }

            // Sets the read position for the loader, starting at field 0 and passed by reference.
            int p = 0;
            SportsCache.NASCARDriversRoster_.LoadDrivers(split, ref p);

            SportsSettings.DateLastUpdated = DateTime.Now;
            return (true);
        }
	}
}
