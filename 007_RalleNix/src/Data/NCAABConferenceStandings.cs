/*
 * Loads NCAAB conference standings from a token array into a static list shared across instances;
 * this sport has no wildcard section. The header is one token longer than in the pro loaders.
 * data[0] must contain "start", and data[1] may flag out-season with the message in data[2]. On
 * the normal path, the timestamp comes from data[3] and data[4] and the "confs-N" count from
 * data[5].
 */
using System;
using System.Collections.Generic;
using RalleNix.Miscellaneous;

namespace RalleNix.Data
{
	public class NCAABConferenceStandings
	{
		public static List<ConferenceStandings> ConferenceStandings_ = new List<ConferenceStandings>();
		public static string NCAABConferenceStandingsTimeStamp = string.Empty;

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

			NCAABConferenceStandingsTimeStamp = string.Empty;
			SportsCache.Instance.SetDirty("NCAAB");
			
			NCAABConferenceStandingsTimeStamp = string.Format("{0} {1}", data[3], data[4]);

			string confs = data[5];
			// If data[5] lacks the prefix, the list stays empty even though the timestamp has
			// already been set.
			if (confs.IndexOf("confs-") == 0)
			{
				int idxConfs = confs.IndexOf("-");
				short numConfs = Utility.ParseShort(confs.Substring(idxConfs + 1));

				int offset = 6; // skip to Atlantic

				// Conferences
				byte confCount;
				for (confCount = 0; confCount < numConfs; ++confCount)
				{
					ConferenceStandings conferenceStanding = new ConferenceStandings(SportsConstants.Sport.NCAAB, SportsConstants.StandingType.CONFERENCE, data, ref offset);

					ConferenceStandings_.Add(conferenceStanding);
				}
			}

			// Note that we have never had WILDCARD sections for College Basketball.
		}
	}
}
