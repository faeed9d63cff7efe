/*
 * Fetches one NCAAW game, identified by away team, home team and date, and stores the parsed game
 * in GameCache. After the "SPO" headers, the three request elements are "game_info", the date with
 * slashes replaced by hyphens, and the away and home IDs joined by "-". A reply whose first
 * "~"-separated field contains "error" goes to the invalid-login handler and returns false.
 * Otherwise the fields are parsed into an NCAAWGame from index 0 and cached under the original
 * date, and the update time is recorded.
 */
using System;
using System.Text;
using System.Windows.Forms;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Server.Supercall
{
	public class SuperCallSportsNCAAWGameInfo : ISupportSupercall
	{
		#region ISupportSupercall Members

        private string Delimiter = "~";
        private string ProductID = "SPO";
        private string FeedID = "bs_ncaaw";

        private string AwayTeamId = string.Empty;
        private string HomeTeamId = string.Empty;
        private string Date = string.Empty;

        public SuperCallSportsNCAAWGameInfo(string AwayTeamID, string HomeTeamID, string Dt)
        {
            this.AwayTeamId = AwayTeamID;
            this.HomeTeamId = HomeTeamID;
            this.Date = Dt;
        }

        protected void ConstructP1(StringBuilder sbURL)
        {
            sbURL.Append("game_info");
        }

        protected void ConstructP2(StringBuilder sbURL)
        {
            // For a date "a/b/c" this element is "a-b-c", while the cache key in ProcessResponse
            // keeps "a/b/c".
            sbURL.Append(this.Date.Replace("/", "-"));
        }

        protected void ConstructP3(StringBuilder sbURL)
        {
            sbURL.Append(this.AwayTeamId);
            sbURL.Append("-");
            sbURL.Append(this.HomeTeamId);
        }

		public string GetDesc()
		{
			return "Sports NCAAW Game Info";
		}

		public string GetCommand()
		{
            return string.Format("{0}_{1}", ProductID, FeedID);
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
            psBase.delimiter = this.Delimiter;
            string[] dataBuffer = psBase.SplitOnDelimiter(data);

            if (dataBuffer[0].IndexOf("error") >= 0)
            {
                Utility.HandleInvalidLogin(dataBuffer[0], psBase);
                return false;
            }

            // No try block surrounds parsing and caching, so an exception from either propagates
            // out of ProcessResponse and the update time is not set.
            int index = 0;
            NCAAWGame ng = new NCAAWGame(dataBuffer, ref index);
            GameCache.CacheGame(SportsConstants.Sport.NCAAW, ng, this.Date);
            SportsSettings.DateLastUpdated = DateTime.Now;
            return true;
        }

		#endregion
	}
}
