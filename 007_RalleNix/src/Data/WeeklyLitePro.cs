using System;
using System.Collections.Generic;
using System.IO;

using static RalleNix.Data.SportsConstants;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Data
{
	public class WeeklyLitePro : RalleNix.Interfaces.ISerializable
	{
		private ISupportTeamLookup _iTeamLookup;
		public List<WeeklyLiteDayPrevious> WeeklyPreviousList = new List<WeeklyLiteDayPrevious>();
		public List<WeeklyLiteDayCurrentFuture> WeeklyCurrentFutureList = new List<WeeklyLiteDayCurrentFuture>();

		#region Lifetime
		public WeeklyLitePro(ISupportTeamLookup iTeamLookup)
		{
			_iTeamLookup = iTeamLookup;
		}
		#endregion	// Lifetime

		public bool LoadWeekLite(string[] data)
		{
			// Check for empty results
			if (string.Compare(data[3], "no-week-schedule", true) == 0)
				return false;

			int i = 4;
			WeeklyPreviousList.Clear();
			WeeklyCurrentFutureList.Clear();

			while (i < data.Length)
			{
				string item = data[i++];
				// "pday" is tested before "fday", so a line containing both starts a previous day.
				if (item.IndexOf("pday") >= 0)
				{
					// Was a previous day
					WeeklyLiteDayPrevious day = new WeeklyLiteDayPrevious(_iTeamLookup, data, ref i);
					WeeklyPreviousList.Add(day);
				}
				else if (item.IndexOf("fday") >= 0)
				{
					// Was a future day
					WeeklyLiteDayCurrentFuture day = new WeeklyLiteDayCurrentFuture(_iTeamLookup, data, ref i);
					WeeklyCurrentFutureList.Add(day);
				}
			}
			return true;
		}

		#region ISerializable
		public bool Serialize(BinaryWriter writer)
		{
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
			// Clearing first makes a reload replace the content instead of adding to it.
			WeeklyPreviousList.Clear();
			WeeklyCurrentFutureList.Clear();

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
