/*
 * Holds one conference's games for the week, split into previous days and current/future days. The
 * text constructor reads from a shared offset and leaves it just past everything it consumed, so
 * the caller can carry on with the next conference. Serialize writes the conference name, then a
 * count and the items for each of the two lists, and Deserialize reads them back in that order.
 */
using System;
using System.Collections.Generic;
using System.IO;

using static RalleNix.Data.SportsConstants;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Data
{
	public class WeeklyLiteCollegeConference : RalleNix.Interfaces.ISerializable
	{
		private ISupportTeamLookup _iTeamLookup;
		public string Conference = string.Empty;
		public List<WeeklyLiteDayPrevious> WeeklyPreviousList = new List<WeeklyLiteDayPrevious>();
		public List<WeeklyLiteDayCurrentFuture> WeeklyCurrentFutureList = new List<WeeklyLiteDayCurrentFuture>();

		#region Lifetime
		/// <summary>
		/// Layout: a division line, which is skipped, then the conference name, then either
		/// "no-week-schedule" or a run of day blocks. The loop stops at the end of the data or at a
		/// line containing "week_lite-" or "team", which starts the next block. A line containing
		/// "pday" is tested first, then "fday". Any other line is skipped one at a time.
		/// </summary>
		public WeeklyLiteCollegeConference(ISupportTeamLookup iTeamLookup, string[] data, ref int offset)
		{
			WeeklyPreviousList.Clear();
			WeeklyCurrentFutureList.Clear();

			_iTeamLookup = iTeamLookup;
			offset++;	// skip division stanza
			Conference = data[offset++];

			// Check for empty results
			if (string.Compare(data[offset], "no-week-schedule", true) == 0)
			{
				offset++;
				return;
			}

			while (offset < data.Length && data[offset].IndexOf("week_lite-") < 0 && data[offset].IndexOf("team") < 0)
			{
				string item = data[offset++];
				if (item.IndexOf("pday") >= 0)
				{
					// Was a previous day
					WeeklyLiteDayPrevious day = new WeeklyLiteDayPrevious(iTeamLookup, data, ref offset);
					WeeklyPreviousList.Add(day);
				}
				else if (item.IndexOf("fday") >= 0)
				{
					// Was a future day
					WeeklyLiteDayCurrentFuture day = new WeeklyLiteDayCurrentFuture(iTeamLookup, data, ref offset);
					WeeklyCurrentFutureList.Add(day);
				}
			}
		}
		/// <summary>
		/// Leaves the lists empty. Deserialize is expected to fill them using the stored lookup.
		/// </summary>
		public WeeklyLiteCollegeConference(ISupportTeamLookup iTeamLookup)
		{
			_iTeamLookup = iTeamLookup;
		}
		#endregion	// Lifetime

		#region ISerializable
		public bool Serialize(BinaryWriter writer)
		{
			writer.Write(Conference);

			writer.Write(WeeklyPreviousList.Count);
			foreach (WeeklyLiteDayPrevious item in WeeklyPreviousList)
			{
				item.Serialize(writer);
			}
			writer.Write(WeeklyCurrentFutureList.Count);
			foreach (WeeklyLiteDayCurrentFuture item in WeeklyCurrentFutureList)
			{
				item.Serialize(writer);
			}
			return true;
		}

		public bool Deserialize(BinaryReader reader, string version)
		{
			WeeklyPreviousList.Clear();
			WeeklyCurrentFutureList.Clear();
			Conference = reader.ReadString();

			int count = reader.ReadInt32();
			int ii;
			for (ii=0; ii<count; ii++)
			{
				WeeklyLiteDayPrevious item = new WeeklyLiteDayPrevious(_iTeamLookup);
				item.Deserialize(reader, version);
				WeeklyPreviousList.Add(item);
			}

			count = reader.ReadInt32();
			for (ii=0; ii<count; ii++)
			{
				WeeklyLiteDayCurrentFuture item = new WeeklyLiteDayCurrentFuture(_iTeamLookup);
				item.Deserialize(reader, version);
				WeeklyCurrentFutureList.Add(item);
			}
			return true;
		}
		#endregion	// ISerializable
	}
}
