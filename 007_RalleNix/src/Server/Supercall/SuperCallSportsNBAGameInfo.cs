/*
 * Requests the game-info record for one NBA game, identified by the date and the away and home
 * team ids given to the constructor, and stores the parsed game in GameCache. ConstructURL sends
 * three numbered parameters. ProcessResponse splits the reply on "~", rejects a reply whose first
 * field holds an error, and otherwise hands all fields to NBAGame.
 */
using System;                   
using System.Windows.Forms;
using System.Text;
using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;
using RalleNix.Server;
using RalleNix.Controls;

namespace RalleNix.Server.Supercall
{
    public class SuperCallSportsNBAGameInfo:ISupportSupercall
    {
        private string Delimiter = "~";

        private string ProductID = "SPO";
        private string FeedID = "bs_nba";

        private string AwayTeamId=String.Empty;
        private string HomeTeamId=String.Empty;
        private string Date = String.Empty;
	

	    public SuperCallSportsNBAGameInfo(string AwayTeamID,string HomeTeamID,string Dt)
        {
            AwayTeamId = AwayTeamID;
            HomeTeamId = HomeTeamID;
            Date = Dt;
        }

        #region ISupportSupercall Members
        protected void ConstructP1(StringBuilder sbURL)
        {
            // game_info
            sbURL.Append("game_info");
        }

        protected void ConstructP2(StringBuilder sbURL)
        {
            // Slashes in the date become dashes for the request, so "a/b/c" is sent as "a-b-c";
            // the cache key in ProcessResponse still uses the unaltered date.
            sbURL.Append(Date.Replace("/","-"));
        }

        protected void ConstructP3(StringBuilder sbURL)
        {
            // The away id always comes before the dash and the home id after it.
            sbURL.Append(AwayTeamId);
            sbURL.Append("-");
            sbURL.Append(HomeTeamId);
        }

        public string GetDesc()
        {
            return "Sports NBA Game Info";
        }
        public string GetCommand()
        {
            return string.Format("{0}_{1}", ProductID, FeedID);
        }

        public void ConstructURL(int id, StringBuilder sbURL)
        {
            SupercallProxyServer.SupercallURLElement(ProductID, id, 1, sbURL);
            ConstructP1(sbURL);
            SupercallProxyServer.SupercallURLElement(ProductID, id, 2, sbURL);
            ConstructP2(sbURL);
            SupercallProxyServer.SupercallURLElement(ProductID, id, 3, sbURL);
            ConstructP3(sbURL);          
        }

        public bool ProcessResponse(string data, ProxyServerBase psBase)
        {
            psBase.delimiter = Delimiter;
            string[] items = psBase.SplitOnDelimiter(data);

            if (items[0].IndexOf("error") >= 0)
            {
                // On an error, the cache and DateLastUpdated are left as they were and false is
                // returned.
                Utility.HandleInvalidLogin(items[0], psBase);
                return false;
            }
            int iIndex = 0;
            // No "start" marker is skipped here. NBAGame receives every field, with iIndex passed
            // by reference and starting at 0.
            NBAGame nbaGame = new NBAGame(items, ref iIndex);
            GameCache.CacheGame(SportsConstants.Sport.NBA, nbaGame, Date);
                       
            SportsSettings.DateLastUpdated = DateTime.Now;

            return true;
        }

        #endregion
    }
}
