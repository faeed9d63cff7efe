/*
 * Parses an NHL team list reply; SupercallSportsTeamListBase builds the request for feed "bs_nhl"
 * and supplies the "~"-split fields.
 */
using System;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Server.Supercall
{
	/// <summary>
	/// Summary description for SupercallSportsNhlTeamList.
	/// </summary>
	public class SupercallSportsNhlTeamList : SupercallSportsTeamListBase
	{
		public SupercallSportsNhlTeamList() : base("bs_nhl")
		{
		}

		public override void ProcessData(string[] items)
		{
			string item1 = items[1];
			// Field 1 must read "teams-" plus a count, e.g. "teams-32" gives 32; otherwise the
			// cached list stays as it is.
			if (item1.IndexOf("teams-") == 0)
			{
				int nTeamIndex = item1.IndexOf("-");
				short numItems = Convert.ToInt16(item1.Substring(nTeamIndex+1));

				SportsCache.NHLTeamList.Clear();
				for (short ndx = 0; ndx < numItems; ndx++)
				{
					// Team k starts at field k * Team.NumberDataFields + 2, after the two header
					// fields.
					Team team = new Team(SportsConstants.Sport.NHL, items, ndx * Team.NumberDataFields + 2);
					SportsCache.NHLTeamList.Add(team);
				}

				SportsCache.Instance.SetDirty("NHL");
			}
		}
	}
}
