/*
 * Builds the request for a ranked list of Formula driver standings and loads the reply into
 * SportsCache. ConstructURL writes three parameter slots, each as a SupercallURLElement marker
 * followed by its value: "standings", "rank" and the requested count. ProcessResponse splits the
 * reply on '~'. An error reply goes to Utility.HandleInvalidLogin and the method returns false;
 * otherwise it fills SportsCache.FormulaDriversRank_ and records the update time.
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
	/// Summary description for SuperCallSportsFormulaDriverRankings.
	/// </summary>
	public class SuperCallSportsFormulaDriverRankings : ISupportSupercall
	{
        private string Delimiter = "~"; //when using the mobile protocol
        private string ProductID = "SPO";
        private string FeedID = "bs_f1";


        /// <summary>
        /// The constructor always replaces this default, and a null count appends nothing to the
        /// third slot.
        /// </summary>
        private string _numberToReturn = "20";

		public SuperCallSportsFormulaDriverRankings( string numberToReturn )
		{
            _numberToReturn = numberToReturn;
		}

        /// <summary>builders for the supercall URL parameters</summary>
        /// <param name="sbURL"></param>
        protected void ConstructP1(StringBuilder sbURL)
        {
            sbURL.Append("standings");
        }

        protected void ConstructP2(StringBuilder sbURL)
        {
            sbURL.Append("rank");
        }

        /// <summary>number to retrieve</summary>
        protected void ConstructP3(StringBuilder sbURL)
        {
            sbURL.Append(_numberToReturn);
        }

        public string GetDesc()
        {
            return "Sports Formula Driver Rankings";
        }

        public string GetCommand()
        {
            // Gives "SPO_bs_f1", the same command as the other Formula requests; only their
            // parameters differ.
            return String.Format("{0}_{1}", ProductID, FeedID);
        }


        public void ConstructURL(int id, StringBuilder sbURL)
        {
            // Each slot's marker is appended before its value, in slot order 1 to 3.
            SupercallProxyServer.SupercallURLElement(this.ProductID, id, 1, sbURL);
            ConstructP1(sbURL);

            SupercallProxyServer.SupercallURLElement(this.ProductID, id, 2, sbURL);
            ConstructP2(sbURL);

            SupercallProxyServer.SupercallURLElement(this.ProductID, id, 3, sbURL);
            ConstructP3(sbURL);
        }

        public bool ProcessResponse(string data, ProxyServerBase psBase)
        {
            // The delimiter is set on psBase before the split, so SplitOnDelimiter cuts the reply
            // on '~'.
            psBase.delimiter = Delimiter;

            psBase.delimiter = this.Delimiter;
            string[] split = psBase.SplitOnDelimiter(data);

            //check for error message
            if (split[0].IndexOf("error") >= 0)
            {
                // A first field that contains "error" anywhere, matched case-sensitively, counts
                // as a failed reply: nothing is loaded and the update time keeps its old value.
                Utility.HandleInvalidLogin(split[0], psBase);
                return (false);
            }

            // p is the read position; it starts at the first field and is passed to the loader by
            // reference.
            int p = 0;
            SportsCache.FormulaDriversRank_.LoadDrivers(split, ref p);

            // Records the local time of the last successful load, and is set only after the loader
            // returns.
            SportsSettings.DateLastUpdated = DateTime.Now;
            return (true);
        }
	}
}
