/*
 * Loads NCAAW conference standings from a token array into a static list shared across instances.
 * It uses the same header layout as the other college loaders: "start" in data[0], an optional
 * out-season flag in data[1], the timestamp in data[3] and data[4], and the count in data[5].
 */
using System;
using System.Collections.Generic;
using RalleNix.Miscellaneous;

namespace RalleNix.Data
{
	public class NCAAWConferenceStandings
	{
		public static List<ConferenceStandings> ConferenceStandings_ = new List<ConferenceStandings>();
		public static string NCAAWConferenceStandingsTimeStamp = string.Empty;
		
		public static string ErrorString = string.Empty;

		public void LoadStandings(string[] data)
		{
			int count = 0;
			ErrorString = string.Empty;

			if (data[count++].IndexOf("start") == -1)
				return;

			if (data[count++].IndexOf("out-season") == 0) // "out-season" indicator
			{
				ErrorString = data[count];
				return;
			}

			ConferenceStandings_.Clear();

			NCAAWConferenceStandingsTimeStamp = string.Empty;
			SportsCache.Instance.SetDirty("NCAAW");
			
			NCAAWConferenceStandingsTimeStamp = string.Format("{0} {1}", data[3], data[4]);

			string confs = data[5];
			// Without a "confs-" prefix, no conferences are parsed and the list stays cleared,
			// although the timestamp is already set.
			if (confs.IndexOf("confs-") == 0)
			{
				int idxConfs = confs.IndexOf("-");
				short numConfs = Utility.ParseShort(confs.Substring(idxConfs + 1));

				int offset = 6; // skip to Atlantic

				// Conferences
				byte confCount;
				for (confCount = 0; confCount < numConfs; ++confCount)
				{
					ConferenceStandings conferenceStanding = new ConferenceStandings(SportsConstants.Sport.NCAAW, SportsConstants.StandingType.CONFERENCE, data, ref offset);

					ConferenceStandings_.Add(conferenceStanding);
				}
			}
		}
	}
}
