/*
 * Parses an MLB team list reply; SupercallSportsTeamListBase builds the request for feed "bs_mlb"
 * and supplies the "~"-split fields.
 */
using System;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Server.Supercall
{
	/// <summary>
	/// Summary description for SupercallSportsMlbTeamList.
	/// </summary>
	public class SupercallSportsMlbTeamList : SupercallSportsTeamListBase
	{
		public SupercallSportsMlbTeamList() : base("bs_mlb")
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

				SportsCache.MLBTeamList.Clear();
				for (short ndx = 0; ndx < numItems; ndx++)
				{
					// Team k starts at field k * Team.NumberDataFields + 2, after the two header
					// fields.
					Team team = new Team(SportsConstants.Sport.MLB, items, ndx * Team.NumberDataFields + 2);
					SportsCache.MLBTeamList.Add(team);
				}

				SportsCache.Instance.SetDirty("MLB");
			}
		}
	}
}
