/*
 * Loads NBA conference and wildcard standings from a token array into static lists shared across
 * instances, with timestamps and an out-of-season message. The header matches the MLB loader:
 * data[0] must contain "start", and data[1] may flag out-season with the message in data[2]. On
 * the normal path, data[2] and data[3] form the timestamp and data[4] holds the conference count.
 */
using System;
using System.Collections.Generic;
using RalleNix.Miscellaneous;

namespace RalleNix.Data
{
	public class NBAConferenceStandings
	{
		public static List<ConferenceStandings> ConferenceStandings_ = new List<ConferenceStandings>();
		public static string NBAConferenceStandingsTimeStamp = string.Empty;
		
		public static string ErrorString = string.Empty;

		public static List<ConferenceStandings> WildCardStandings = new List<ConferenceStandings>();
		public static string NBAWildCardStandingsTimeStamp = string.Empty;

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

			// Unlike the MLB loader, timestamps are cleared only after the header checks pass, so
			// a rejected or out-of-season payload keeps the previous timestamps.
			NBAConferenceStandingsTimeStamp = NBAWildCardStandingsTimeStamp = string.Empty;
			SportsCache.Instance.SetDirty("NBA");

			NBAConferenceStandingsTimeStamp = string.Format("{0} {1}", data[2], data[3]);

			// data[4] is not checked for a "confs-" prefix; the text after its first hyphen is
			// parsed as the count, whatever the prefix is.
			string divs = data[4];
			int idxDivs = divs.IndexOf("-");
			short numDivs = Utility.ParseShort(divs.Substring(idxDivs + 1));

			int offset = 5; // skip while there is no placeholder on ScorestripNBA.txt (FORMAT B)

			// Conferences
			byte divCount = 0;
			for (divCount = 0; divCount < numDivs; ++divCount)
			{
				ConferenceStandings conferenceStanding = new ConferenceStandings(SportsConstants.Sport.NBA, SportsConstants.StandingType.CONFERENCE, data, ref offset);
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
					NBAWildCardStandingsTimeStamp = string.Format("{0} {1}", data[offset], data[offset + 1]);
				
					offset += 2;
					divs = data[offset++];       //confs- xx

					int idx = divs.IndexOf("-");
					short numDivsA = Utility.ParseShort(divs.Substring(idx + 1));

					for (divCount = 0; divCount < numDivsA; ++divCount)
					{
						ConferenceStandings conferenceStanding = new ConferenceStandings(SportsConstants.Sport.NBA, SportsConstants.StandingType.WILDCARD, data, ref offset);

						WildCardStandings.Add(conferenceStanding);
					}
				}
			}
		}
	}
}
