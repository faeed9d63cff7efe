/*
 * Builds the request for NCAAW standings of the user's selected conferences and loads the reply
 * into the sports cache. ConstructURL writes three numbered parameters for product "SPO":
 * "super_schedule", then "standings:" with the selected conferences, then "null". ProcessResponse
 * splits the reply on "~" and returns false when the first field contains "error". Otherwise it
 * passes all fields to the NCAAW standings loader and stamps the update time.
 */
using System;
using System.Text;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Server.Supercall
{
	/// <summary>
	/// Summary description for SupercallSportsNcaawStandings.
	/// </summary>
	public class SupercallSportsNcaawStandings : ISupportSupercall
	{
		#region Private Member Variables
		private string Delimiter = "~";
		private string ProductID = "SPO";
		private string FeedID = "bs_ncaaw";
		#endregion

		#region ISupportSupercall
		protected void ConstructP1(StringBuilder sbURL)
		{
			sbURL.Append("super_schedule");
		}

		protected void ConstructP2(StringBuilder sbURL)
		{
			sbURL.Append("standings:");
			// Conferences are comma-joined with no trailing comma, e.g. selections A, B and C give
			// "standings:A,B,C"; no selections give "standings:".
			for (short ndx=0; ndx < SportsSettings.NCAAWSelectedConferenceList.Count; ndx++)
			{
				string conf = SportsSettings.NCAAWSelectedConferenceList[ndx];
				sbURL.Append(conf);
				if (ndx < SportsSettings.NCAAWSelectedConferenceList.Count - 1)
				{
					sbURL.Append(",");
				}
			}
		}

		protected void ConstructP3(StringBuilder sbURL)
		{
			sbURL.Append("null");
		}

		public string GetDesc()
		{
			return "Sports NCAAW Standings";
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
			string[] rsp = psBase.SplitOnDelimiter(data);

			// An error reply goes to the invalid-login handler and leaves the cached standings
			// untouched.
			if (rsp[0].IndexOf("error") >= 0)
			{
				Miscellaneous.Utility.HandleInvalidLogin(rsp[0], psBase);
				return false;
			}

			SportsCache.NCAAWConferenceStandings_.LoadStandings(rsp);

			SportsSettings.DateLastUpdated = DateTime.Now;

			return true;
		}
		#endregion
	}
}
