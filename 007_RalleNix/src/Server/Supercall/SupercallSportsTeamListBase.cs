/*
 * Handles the request and reply shared by the sport team-list calls; each subclass passes its feed
 * id and parses the fields in ProcessData. ConstructURL writes parameters 1 to 3 for product "SPO"
 * with the values "team_list", "team" and "null". GetCommand joins product and feed, e.g.
 * "SPO_bs_nfl". ProcessResponse splits the reply on "~" and returns false if the first field
 * contains "error"; otherwise it passes every field to ProcessData.
 */
using System;
using System.Text;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Server.Supercall
{
	/// <summary>
	/// Summary description for SupercallSportsTeamListBase.
	/// </summary>
	public abstract class SupercallSportsTeamListBase : ISupportSupercall
	{
		#region Private Member Variables
		private string Delimiter = "~";
		private string ProductID = "SPO";
		private string FeedID = string.Empty;
		#endregion

		#region Constructor(s) / Destructor
		public SupercallSportsTeamListBase(string feedID)
		{
			FeedID = feedID;
		}
		#endregion

		#region ISupportSupercall
		protected void ConstructP1(StringBuilder sbURL)
		{
			sbURL.Append("team_list");
		}

		protected void ConstructP2(StringBuilder sbURL)
		{
			sbURL.Append("team");
		}

		protected void ConstructP3(StringBuilder sbURL)
		{
			sbURL.Append("null");
		}

		public string GetDesc()
		{
			return "Sports Team List";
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
		/// <summary>
		/// Receives every split field, with index 0 included, so subclasses read their header from
		/// index 1.
		/// </summary>
		public abstract void ProcessData(string[] data);

		public bool ProcessResponse(string data, ProxyServerBase psBase)
		{
			psBase.delimiter = Delimiter;
			string[] rsp = psBase.SplitOnDelimiter(data);

			if (rsp[0].IndexOf("error") >= 0)
			{
				Miscellaneous.Utility.HandleInvalidLogin(rsp[0], psBase);
				return false;
			}

			// Unlike the standings calls, a successful team list does not update
			// SportsSettings.DateLastUpdated.
			ProcessData(rsp);

			return true;
		}
		#endregion
	}
}
