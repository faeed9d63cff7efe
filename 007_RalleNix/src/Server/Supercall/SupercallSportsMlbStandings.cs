/*
 * Builds the request for MLB standings and loads the reply into the sports cache. ConstructURL
 * writes three numbered parameters for product "SPO" through
 * SupercallProxyServer.SupercallURLElement, each followed by its value: "super_schedule",
 * "standings" and "null". ProcessResponse splits the reply on "~" and returns false when the first
 * field contains "error". Otherwise it passes all fields to the MLB standings loader and stamps
 * the update time.
 */
using System;
using System.Text;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Server.Supercall
{
	/// <summary>
	/// Summary description for SupercallSportsMlbStandings.
	/// </summary>
	public class SupercallSportsMlbStandings : ISupportSupercall
	{
		#region Private Member Variables
		private string Delimiter = "~";
		private string ProductID = "SPO";
		private string FeedID = "bs_mlb";
		#endregion

		#region ISupportSupercall
		protected void ConstructP1(StringBuilder sbURL)
		{
			sbURL.Append("super_schedule");
		}

		protected void ConstructP2(StringBuilder sbURL)
		{
			sbURL.Append("standings");
		}

		protected void ConstructP3(StringBuilder sbURL)
		{
			sbURL.Append("null");
		}

		public string GetDesc()
		{
			return "Sports MLB Standings";
		}

		public string GetCommand()
		{
			// Yields "SPO_bs_mlb".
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
			string[] rsp = psBase.SplitOnDelimiter(data);

			// An error reply goes to the invalid-login handler and leaves the cached standings
			// untouched.
			if (rsp[0].IndexOf("error") >= 0)
			{
				Miscellaneous.Utility.HandleInvalidLogin(rsp[0], psBase);
				return false;
			}

			SportsCache.MLBConferenceStandings_.LoadStandings(rsp);

			SportsSettings.DateLastUpdated = DateTime.Now;

			return true;
		}
		#endregion
    }
}
