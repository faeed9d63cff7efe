/*
 * Parses an NCAAB team list reply; SupercallSportsTeamListBase builds the request for feed
 * "bs_ncaab" and supplies the "~"-split fields.
 */
using System;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Server.Supercall
{
	/// <summary>
	/// Summary description for SupercallSportsNcaabTeamList.
	/// </summary>
	public class SupercallSportsNcaabTeamList : SupercallSportsTeamListBase
	{
		public SupercallSportsNcaabTeamList() : base("bs_ncaab")
		{
		}

		public override void ProcessData(string[] items)
		{
			string item1 = items[1];
			// Field 1 must read "teams-" plus a count, e.g. "teams-30" gives 30; otherwise the
			// cached list stays as it is.
			if (item1.IndexOf("teams-") == 0)
			{
				int nTeamIndex = item1.IndexOf("-");
				short numItems = Convert.ToInt16(item1.Substring(nTeamIndex+1));

				SportsCache.NCAABTeamList.Clear();
				for (short ndx = 0; ndx < numItems; ndx++)
				{
					// Team k starts at field k * Team.NumberDataFields + 2, after the two header
					// fields.
					Team team = new Team(SportsConstants.Sport.NCAAB, items, ndx * Team.NumberDataFields + 2);
					SportsCache.NCAABTeamList.Add(team);
				}

				SportsCache.Instance.SetDirty("NCAAB");
			}
		}
	}
}
