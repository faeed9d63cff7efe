/*
 * One day of finished games with scores. The text constructor lets the base read the date, then
 * reads a count line and builds that many items, each eight lines long. A day with one game
 * therefore spans 1 + 1 + 8 = 10 lines. Binary records hold the date, an Int32 count and the
 * items.
 */
using System;
using System.Collections.Generic;
using System.IO;

using static RalleNix.Data.SportsConstants;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Data
{
	public class WeeklyLiteDayPrevious : WeeklyLiteDayBase
	{
		#region Data
		public List<WeeklyLitePreviousItem> WeeklyLitePreviousItems = new List<WeeklyLitePreviousItem>();
		#endregion	// Data

		#region Lifetime
		public WeeklyLiteDayPrevious(ISupportTeamLookup iTeamLookup, string[] data, ref int offset) :
			base(iTeamLookup, data, ref offset)
		{
			WeeklyLitePreviousItems.Clear();
			string temp = data[offset++];
			int ii= 0, ss=0, count;
			ss = temp.LastIndexOf("-");
			// Count parsing works the same as in the current/future day: the text after the last
			// '-' gives the number of items.
			count = Utility.ParseShort(temp.Substring(ss+1));
			for (ii=0; ii<count; ii++)
			{
				WeeklyLitePreviousItem item = new WeeklyLitePreviousItem(iTeamLookup, data, ref offset);
				WeeklyLitePreviousItems.Add(item);
			}
		}
		public WeeklyLiteDayPrevious(ISupportTeamLookup iTeamLookup) :
			base(iTeamLookup)
		{
		}
		#endregion

		#region Load and Save
		/// <summary>
		/// Clears old items before reading, then follows Save's order: the date from the base, then
		/// the count, then each item.
		/// </summary>
		protected override void Load(BinaryReader reader, string version)
		{
			WeeklyLitePreviousItems.Clear();
			base.Load(reader, version);
			int count = reader.ReadInt32();
			for (int ii=0; ii<count; ii++)
			{
				WeeklyLitePreviousItem item = new WeeklyLitePreviousItem(_iTeamLookup);
				item.Deserialize(reader, version);
				WeeklyLitePreviousItems.Add(item);
			}
		}
		
		protected override void Save(BinaryWriter writer)
		{
			base.Save(writer);
			writer.Write(WeeklyLitePreviousItems.Count);
			foreach (WeeklyLitePreviousItem item in WeeklyLitePreviousItems)
			{
				item.Serialize(writer);
			}
		}
		#endregion	// Load and Save
	}
}
