/*
 * Loads NCAAF conference standings from a token array into a static list shared across instances,
 * with no wildcard section. After the "start" check on data[0] and the out-season check on
 * data[1], it clears the list, joins data[3] and data[4] into the timestamp and reads the
 * conference count from data[5].
 */
using System;
using System.Collections.Generic;
using RalleNix.Miscellaneous;

namespace RalleNix.Data
{
	public class NCAAFConferenceStandings
	{
		public static List<ConferenceStandings> ConferenceStandings_ = new List<ConferenceStandings>();
		public static string NCAAFConferenceStandingsTimeStamp = string.Empty;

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

			NCAAFConferenceStandingsTimeStamp = string.Empty;
			SportsCache.Instance.SetDirty("NCAAF");

			NCAAFConferenceStandingsTimeStamp = string.Format("{0} {1}", data[3], data[4]);

			string confs = data[5];
			if (confs.IndexOf("confs-") == 0)
			{
				int idxConfs = confs.IndexOf("-");
				short numConfs = Utility.ParseShort(confs.Substring(idxConfs + 1));

				// Conference groups begin at data[6], right after the count token, and each
				// ConferenceStandings moves offset past its own tokens.
				int offset = 6; // skip to Atlantic

				// Conferences
				for (byte confCount = 0; confCount < numConfs; ++confCount)
				{
					ConferenceStandings conferenceStanding = new ConferenceStandings(SportsConstants.Sport.NCAAF, SportsConstants.StandingType.CONFERENCE, data, ref offset);

					ConferenceStandings_.Add(conferenceStanding);
				}
			}

			// Note that we have never had WILDCARD sections for College Football.
		}
	}
}
