/*
 * Builds the request for all Formula events and loads the reply into SportsCache.FormulaEvents_.
 * ConstructURL writes three slots in order, each a SupercallURLElement marker followed by a fixed
 * value: "events", "all" and the text "null". ProcessResponse splits the reply on '~'. An error
 * reply goes to Utility.HandleInvalidLogin and the method returns false; otherwise it loads the
 * events and records the update time.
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
	/// Summary description for SuperCallSportsFormulaEvents.
	/// </summary>
	public class SuperCallSportsFormulaEvents : ISupportSupercall
	{
        private string Delimiter = "~"; //when using the mobile protocol
        private string ProductID = "SPO";
        private string FeedID = "bs_f1";
        
		public SuperCallSportsFormulaEvents()
		{
		}

        /// <summary>builders for the supercall URL parameters</summary>
        /// <param name="sbURL"></param>
        protected void ConstructP1(StringBuilder sbURL)
        {
            sbURL.Append("events");
        }

        protected void ConstructP2(StringBuilder sbURL)
        {
            sbURL.Append("all");
        }

        protected void ConstructP3(StringBuilder sbURL)
        {
            // Appends the literal four-letter text, not an empty value.
            sbURL.Append("null");
        }

        public string GetDesc()
        {
            return "Sports Formula Events";
        }

        public string GetCommand()
        {
            // Gives "SPO_bs_f1", the same command as the other Formula requests.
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
            // The delimiter is set on psBase before the split, so the reply is cut on '~'.
            psBase.delimiter = Delimiter;

            psBase.delimiter = this.Delimiter;
            string[] split = psBase.SplitOnDelimiter(data);

            //check for error message
            if (split[0].IndexOf("error") >= 0)
            {
                // An error in the first field stops processing here: nothing is loaded and
                // DateLastUpdated keeps its old value.
                Utility.HandleInvalidLogin(split[0], psBase);
                return (false);
            }

            // Sets the read position for the loader, starting at field 0 and passed by reference.
            int p = 0;
            SportsCache.FormulaEvents_.LoadEvents(split, ref p);

            SportsSettings.DateLastUpdated = DateTime.Now;
            return (true);
        }
    }
}
