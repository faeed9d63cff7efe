/*
 * Fetches one NCAAF game, named by away team, home team and date, and caches the parsed game.
 * ConstructURL writes three headed elements for product "SPO": "game_info", the date with each "/"
 * turned into "-", and "away-home". ProcessResponse splits the reply on "~" and routes an "error"
 * first field to the invalid-login handler. It then builds an NCAAFGame from the fields and stores
 * it in GameCache under the unaltered date. Any exception in that step shows a message box and
 * returns false.
 */
using System;
using System.Text;
using System.Windows.Forms;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Server.Supercall
{
	public class SuperCallSportsNCAAFGameInfo : ISupportSupercall
	{
		#region ISupportSupercall Members

        private string Delimiter = "~";
        private string ProductID = "SPO";
        private string FeedID = "bs_ncaaf";

        private string AwayTeamId = string.Empty;
        private string HomeTeamId = string.Empty;
        private string Date = string.Empty;

        /// <summary>
        /// The date keeps its slashes here; only the URL element rewrites them.
        /// </summary>
        public SuperCallSportsNCAAFGameInfo(string AwayTeamID, string HomeTeamID, string Dt)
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
            // A date written "a/b/c" is sent as "a-b-c".
            sbURL.Append(this.Date.Replace("/", "-"));
        }

        protected void ConstructP3(StringBuilder sbURL)
        {
            // Away team first, then home team, joined by a hyphen: away A and home H give "A-H".
            sbURL.Append(this.AwayTeamId);
            sbURL.Append("-");
            sbURL.Append(this.HomeTeamId);
        }

		public string GetDesc()
		{
			return "Sports NCAAF Game Info";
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

            int index = 0;
            try
            {
                // index starts at 0 and is passed by reference, so the constructor reads from the
                // first field onward.
                NCAAFGame ng = new NCAAFGame(dataBuffer, ref index);
                GameCache.CacheGame(SportsConstants.Sport.NCAAF, ng, this.Date);
            }
            catch
            {
                string msg = "No scores available for this game.";
                System.Windows.Forms.MessageBox.Show(msg);
                return false;
            }
            
            SportsSettings.DateLastUpdated = DateTime.Now;
            return true;
        }

		#endregion
	}
}
