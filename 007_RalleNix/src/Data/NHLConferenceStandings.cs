/*
 * Loads NHL conference and wildcard standings from a token array into static lists shared across
 * instances, plus timestamps and an out-of-season message. The header checks and timestamp tokens
 * follow the NFL loader, but the conference section is parsed only when data[4] starts with
 * "confs-".
 */
using System;
using System.Collections.Generic;
using RalleNix.Miscellaneous;

namespace RalleNix.Data
{
	public class NHLConferenceStandings
	{
		public static List<ConferenceStandings> ConferenceStandings_ = new List<ConferenceStandings>();
		public static string NHLConferenceStandingsTimeStamp = string.Empty;
		
		public static string ErrorString = string.Empty;

		public static List<ConferenceStandings> WildCardStandings = new List<ConferenceStandings>();
		public static string NHLWildCardStandingsTimeStamp = string.Empty;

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

			// Cleared only after the header checks pass, so a rejected or out-of-season payload
			// keeps the previous timestamps.
			NHLConferenceStandingsTimeStamp = NHLWildCardStandingsTimeStamp = string.Empty;
			SportsCache.Instance.SetDirty("NHL");

			NHLConferenceStandingsTimeStamp = string.Format("{0} {1}", data[2], data[3]);

			string confs = data[4];

			int offset;
			if (confs.IndexOf("confs-") == 0)
			{
					int idxConfs = confs.IndexOf("-");
					short numConfs = Utility.ParseShort(confs.Substring(idxConfs + 1));

					offset = 5; // skip to Eastern - no placeholders (FORMAT A)

					// Conferences
					byte confCount = 0;
					for (confCount = 0; confCount < numConfs; ++confCount)
					{
						ConferenceStandings conferenceStanding = new ConferenceStandings(SportsConstants.Sport.NHL, SportsConstants.StandingType.CONFERENCE, data, ref offset);
						ConferenceStandings_.Add(conferenceStanding);
					}
			}
			else
			{
				// Even with no conference section, offset moves to 5, so the wildcard check looks
				// at the token after data[4].
				offset = 5;
			}

			// WILDCARDS

			if (data.Length > offset)// not all sports have a wildcard standings section
			{
				// A matching token is followed by two tokens joined into the wildcard timestamp.
				// Then comes a count token, whose text after the first hyphen gives the number of
				// wildcard groups.
				if (string.Compare(data[offset++], "wildcards", true) == 0)
				{
					//wildcards until Mon, Jun 30, 2008 09:46:10 AM
					NHLWildCardStandingsTimeStamp = string.Format("{0} {1}", data[offset], data[offset + 1]);
				
					offset += 2;
					confs = data[offset++];       //confs- xx

					int idx = confs.IndexOf("-");
					short numConfsA = Utility.ParseShort(confs.Substring(idx + 1));

					for (byte confCount = 0; confCount < numConfsA; ++confCount)
					{
						ConferenceStandings conferenceStanding = new ConferenceStandings(SportsConstants.Sport.NHL, SportsConstants.StandingType.WILDCARD, data, ref offset);

						WildCardStandings.Add(conferenceStanding);
					}
				}
			}
		}
	}
}
