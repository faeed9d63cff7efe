/*
 * Builds the request for one Formula race's results and stores them in SportsCache. The race name
 * goes into the second URL slot, after "results", and the third slot is left empty. The race code
 * is not sent but is kept for the result object. ProcessResponse splits the reply on '~'. An error
 * reply goes to Utility.HandleInvalidLogin and the method returns false; otherwise it builds a
 * FormulaRaceResult from the name and code, loads it from the fields and caches it.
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
	/// Summary description for SuperCallSportsFormulaRaceResults.
	/// </summary>
	public class SuperCallSportsFormulaRaceResults : ISupportSupercall
	{
        private string Delimiter = "~"; //when using the mobile protocol
        private string ProductID = "SPO";
        private string FeedID = "bs_f1";

        /// <summary>
        /// The constructor sets both fields. The name is sent in the URL, and both values label the
        /// cached result.
        /// </summary>
        private string _RaceName = string.Empty;
        private string _RaceCode = string.Empty;

        /// <summary>standard supercall constructor</summary>
		public SuperCallSportsFormulaRaceResults( string raceName, string raceCode )
		{
            _RaceCode = raceCode;
            _RaceName = raceName;
		}


        /// <summary>builders for the supercall URL parameters</summary>
        /// <param name="sbURL"></param>
        protected void ConstructP1(StringBuilder sbURL)
        {
            sbURL.Append("results");
        }

        protected void ConstructP2(StringBuilder sbURL)
        {
            // The name is appended as given, and a null name appends nothing.
            sbURL.Append(_RaceName);
        }

        /// <summary>
        /// Appends nothing, so slot 3 carries only its marker.
        /// </summary>
        protected void ConstructP3(StringBuilder sbURL)
        {
        }

        public string GetDesc()
        {
            return "Sports Formula Race Results";
        }
        
        public string GetCommand()
        {
            // Gives "SPO_bs_f1", the same command as the other Formula requests.
            return String.Format("{0}_{1}", ProductID, FeedID);
        }


        public void ConstructURL(int id, StringBuilder sbURL)
        {
            SupercallProxyServer.SupercallURLElement(this.ProductID, id, 1, sbURL);
            ConstructP1(sbURL);

            SupercallProxyServer.SupercallURLElement(this.ProductID, id, 2, sbURL);
            ConstructP2(sbURL);

            SupercallProxyServer.SupercallURLElement(this.ProductID, id, 3, sbURL);
            ConstructP3(sbURL);
        }

        public bool ProcessResponse(string data, ProxyServerBase psBase)
        {
            // The delimiter is set before the split, so the fields are cut on '~'.
            psBase.delimiter = Delimiter;

            psBase.delimiter = this.Delimiter;
            string[] split = psBase.SplitOnDelimiter(data);

            //check for error message
            if (split[0].IndexOf("error") >= 0)
            {
                // An error reply returns false before any result is built or cached.
                Utility.HandleInvalidLogin(split[0], psBase);
                return (false);
            }

            int p = 0;
            // Each response gets a new result object, which is filled from field 0 onward and then
            // handed to the cache.
            FormulaRaceResult raceResults = new FormulaRaceResult (_RaceName, _RaceCode);
            raceResults.LoadResults(split, ref p);
            SportsCache.CacheFormulaRaceResult(raceResults);

            SportsSettings.DateLastUpdated = DateTime.Now;
            return (true);
        }
	}
}
