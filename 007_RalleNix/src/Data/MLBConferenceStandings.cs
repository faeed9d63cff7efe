/*
 * Loads MLB conference and wildcard standings from a token array into static lists shared by every
 * instance, along with their timestamps and an out-of-season message. A payload is accepted only
 * if data[0] contains "start". If data[1] starts with "out-season", data[2] becomes ErrorString
 * and the lists keep their previous contents. Otherwise both lists are cleared and rebuilt by
 * ConferenceStandings, which advances a shared offset through the array.
 */
using System;
using System.Collections.Generic;
using RalleNix.Miscellaneous;

namespace RalleNix.Data
{
	public class MLBConferenceStandings
	{
		public static List<ConferenceStandings> ConferenceStandings_ = new List<ConferenceStandings>();
		public static string MLBConferenceStandingsTimeStamp = string.Empty;

		public static string ErrorString = string.Empty;

		public static List<ConferenceStandings> WildCardStandings = new List<ConferenceStandings>();
		public static string MLBWildCardStandingsTimeStamp = string.Empty;

		public void LoadStandings(string[] data)
		{
			int count = 0;
			// Timestamps are cleared before the header checks, so a rejected or out-of-season
			// payload leaves them empty while the lists keep their old data.
			MLBConferenceStandingsTimeStamp = MLBWildCardStandingsTimeStamp = string.Empty;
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

			MLBConferenceStandingsTimeStamp = string.Format("{0} {1}", data[2], data[3]);
			SportsCache.Instance.SetDirty("MLB");

			// index to go through data
			int offset = 0;

			// Conferences //
			byte totalConfs = 0;
			int indexConfs = 0;

			string confs = data[4];
			
			// Without a "confs-" token, offset stays 0. The wildcard check below then reads
			// data[0], which contains "start" and so never equals "wildcards", and no section is
			// parsed.
			if (confs.IndexOf("confs-") == 0)
			{
				indexConfs = confs.IndexOf("-");
				short numConfs = Utility.ParseShort(confs.Substring(indexConfs + 1));

				offset = 5; // skip to Est

				for (totalConfs = 0; totalConfs < numConfs; ++totalConfs)
				{
					ConferenceStandings conferenceStandings = new ConferenceStandings(SportsConstants.Sport.MLB, SportsConstants.StandingType.CONFERENCE, data, ref offset);
					ConferenceStandings_.Add(conferenceStandings);
				}
			}

			// WILDCARDS

			if (data.Length > offset)// not all sports have a wildcard standings section
			{
				// The token is consumed even when it does not match. After "wildcards" come two
				// timestamp tokens and a "confs-N" count.
				if (string.Compare(data[offset++], "wildcards", true) == 0)
				{
					//wildcards until Mon, Jun 30, 2008 09:46:10 AM
					MLBWildCardStandingsTimeStamp = string.Format("{0} {1}", data[offset], data[offset + 1]);
					offset += 2;
					confs = data[offset++];       //confs-xx

					int separator = confs.IndexOf("-");
					short numConfs = Utility.ParseShort(confs.Substring(separator + 1));

					for (totalConfs = 0; totalConfs < numConfs; ++totalConfs)
					{
						ConferenceStandings conferenceStandings = new ConferenceStandings(SportsConstants.Sport.MLB, SportsConstants.StandingType.WILDCARD, data, ref offset);

						WildCardStandings.Add(conferenceStandings);
					}
				}
			}
		}
	}
}
