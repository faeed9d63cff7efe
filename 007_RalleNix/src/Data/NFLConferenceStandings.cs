/*
 * Loads NFL conference and wildcard standings from a token array into static lists shared across
 * instances, plus timestamps and an out-of-season message. After the "start" and out-season checks
 * on data[0] and data[1], it clears both lists and takes the timestamp from data[2] and data[3]
 * and the conference count from data[4]. It then parses that many conference groups from data[5]
 * on. Any tokens left after that may begin a wildcard section.
 */
using System;
using System.Collections.Generic;
using RalleNix.Miscellaneous;

namespace RalleNix.Data
{
	public class NFLConferenceStandings
	{
		public static List<ConferenceStandings> ConferenceStandings_ = new List<ConferenceStandings>();
		public static string NFLConferenceStandingsTimeStamp = string.Empty;
		
		public static string ErrorString = string.Empty;

		public static List<ConferenceStandings> WildCardStandings = new List<ConferenceStandings>();
		public static string NFLWildCardStandingsTimeStamp = string.Empty;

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
			WildCardStandings.Clear();

			// Cleared only after the header checks pass, so a rejected payload keeps the old
			// timestamps.
			NFLConferenceStandingsTimeStamp = NFLWildCardStandingsTimeStamp = string.Empty;
			SportsCache.Instance.SetDirty("NFL");

			NFLConferenceStandingsTimeStamp = string.Format("{0} {1}", data[2], data[3]);

			// No "confs-" prefix check here; the count is whatever follows the first hyphen.
			string confs = data[4];
			int idxConfs = confs.IndexOf("-");
			short numConfs = Utility.ParseShort(confs.Substring(idxConfs + 1));

			int offset = 5; // skip to AFC - no placeholders

			// Conferences
			byte confCount = 0;
			for (confCount = 0; confCount < numConfs; ++confCount)
			{
				ConferenceStandings conferenceStanding = new ConferenceStandings(SportsConstants.Sport.NFL, SportsConstants.StandingType.CONFERENCE, data, ref offset);
				ConferenceStandings_.Add(conferenceStanding);
			}

			// WILDCARDS

			if (data.Length > offset)// not all sports have a wildcard standings section
			{
				// One token is consumed whether or not it matches. A match is followed by two
				// timestamp tokens, a count token and that many wildcard groups.
				if (string.Compare(data[offset++], "wildcards", true) == 0)
				{
					//wildcards until Mon, Jun 30, 2008 09:46:10 AM
					NFLWildCardStandingsTimeStamp = string.Format("{0} {1}", data[offset], data[offset + 1]);
				
					offset += 2;
					confs = data[offset++];       //confs-xx

					int idx = confs.IndexOf("-");
					short numConfsA = Utility.ParseShort(confs.Substring(idx + 1));

					for (confCount = 0; confCount < numConfsA; ++confCount)
					{
						ConferenceStandings conferenceStanding = new ConferenceStandings(SportsConstants.Sport.NFL, SportsConstants.StandingType.WILDCARD, data, ref offset);

						WildCardStandings.Add(conferenceStanding);
					}
				}
			}
		}
	}
}
