/*
 * Holds one week of college games, grouped into conferences, and fills it either from text lines
 * or from a binary stream. Serialize writes the conference count and each conference, then two
 * zero counts. Deserialize reads those two counts and reads and discards that many previous-day
 * and current/future-day records. This keeps the stream aligned when the data carries those
 * sections.
 */
using System;
using System.Collections.Generic;
using System.IO;

using static RalleNix.Data.SportsConstants;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Data
{
	public class WeeklyLiteCollege : RalleNix.Interfaces.ISerializable
	{
		private ISupportTeamLookup _iTeamLookup;
		public List<WeeklyLiteCollegeConference> WeeklyConferenceList = new List<WeeklyLiteCollegeConference>();

		#region Lifetime
		public WeeklyLiteCollege(ISupportTeamLookup iTeamLookup)
		{
			_iTeamLookup = iTeamLookup;
		}
		#endregion	// Lifetime

		public bool LoadWeekLite(string[] data)
		{
			int i = 0;

			// If cannot find expected stanza, not a valid file
			if (data[i++].IndexOf("start") == -1)
			{
				return false;
			}

			//Check for out of season
			if (data[i++].IndexOf("out-season") == 0)
			{
				return false;
			}

			// Look for empty results
			if (string.Compare(data[3], "no-week-schedule", true) == 0 || string.Compare(data[4], "week_lites-0", true) == 0)
				return false;

			WeeklyConferenceList.Clear();
			i = 4;
			string stanza = data[i++];
			int index = stanza.LastIndexOf("-");
			short numConferences = Utility.ParseShort(stanza.Substring(index + 1));
			for (short ii=0; ii<numConferences; ii++)
			{
				WeeklyLiteCollegeConference inst = new WeeklyLiteCollegeConference(_iTeamLookup, data, ref i);
				WeeklyConferenceList.Add(inst);
			}
			return true;
		}

		#region ISerializable
		public bool Serialize(BinaryWriter writer)
		{
			writer.Write(WeeklyConferenceList.Count);
			foreach (WeeklyLiteCollegeConference item in WeeklyConferenceList)
			{
				item.Serialize(writer);
			}
			// Write out empty lists for any bowl games for backwards compatability
			writer.Write(0);
			writer.Write(0);
			return true;
		}

		public bool Deserialize(BinaryReader reader, string version)
		{
			WeeklyConferenceList.Clear();

			int count = reader.ReadInt32();
			int ii;
			for (ii=0; ii<count; ii++)
			{
				WeeklyLiteCollegeConference item = new WeeklyLiteCollegeConference(_iTeamLookup);
				item.Deserialize(reader, version);
				WeeklyConferenceList.Add(item);
			}

			// Read past bowl games for backwards compatability
			count = reader.ReadInt32();
			for (ii=0; ii<count; ii++)
			{
				WeeklyLiteDayPrevious item = new WeeklyLiteDayPrevious(_iTeamLookup);
				item.Deserialize(reader, version);
			}

			// Read past bowl games for backwards compatability
			count = reader.ReadInt32();
			for (ii=0; ii<count; ii++)
			{
				WeeklyLiteDayCurrentFuture item = new WeeklyLiteDayCurrentFuture(_iTeamLookup);
				item.Deserialize(reader, version);
			}

			return true;
		}
		#endregion	// ISerializable
	}
}
