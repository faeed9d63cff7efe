/*
 * One day of current or future games. The text constructor lets the base read the date line, then
 * reads a count line and builds that many items. Each item consumes four lines, so a day with two
 * games spans 1 + 1 + 8 = 10 lines. In binary form, the date is followed by an Int32 count and the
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
	public class WeeklyLiteDayCurrentFuture : WeeklyLiteDayBase
	{
		#region Data
		public List<WeeklyLiteCurrentFutureItem> WeeklyLiteCurrentFutureItems = new List<WeeklyLiteCurrentFutureItem>();
		#endregion	// Data

		#region Lifetime
		public WeeklyLiteDayCurrentFuture(ISupportTeamLookup iTeamLookup, string[] data, ref int offset) :
			base(iTeamLookup, data, ref offset)
		{
			WeeklyLiteCurrentFutureItems.Clear();
			string temp = data[offset++];
			int ii= 0, ss=0, count;
			ss = temp.LastIndexOf("-");
			// The number after the last '-' is the item count; for example, "x-2" gives 2. A line
			// with no '-' makes LastIndexOf return -1, so the whole line is parsed.
			count = Utility.ParseShort(temp.Substring(ss+1));
			for (ii=0; ii<count; ii++)
			{
				WeeklyLiteCurrentFutureItem item = new WeeklyLiteCurrentFutureItem(iTeamLookup, data, ref offset);
				WeeklyLiteCurrentFutureItems.Add(item);
			}
		}
		public WeeklyLiteDayCurrentFuture(ISupportTeamLookup iTeamLookup) :
			base(iTeamLookup)
		{
		}
		#endregion

		#region ISerializable
		/// <summary>
		/// Clearing first keeps a second load from appending to old items. base.Load must run
		/// before the count is read, because Save writes the date first.
		/// </summary>
		protected override void Load(BinaryReader reader, string version)
		{
			WeeklyLiteCurrentFutureItems.Clear();
			base.Load(reader, version);
			int count = reader.ReadInt32();
			for (int ii=0; ii<count; ii++)
			{
				WeeklyLiteCurrentFutureItem item = new WeeklyLiteCurrentFutureItem(_iTeamLookup);
				item.Deserialize(reader, version);
				WeeklyLiteCurrentFutureItems.Add(item);
			}
		}
		
		protected override void Save(BinaryWriter writer)
		{
			base.Save(writer);
			writer.Write(WeeklyLiteCurrentFutureItems.Count);
			foreach (WeeklyLiteCurrentFutureItem item in WeeklyLiteCurrentFutureItems)
			{
				item.Serialize(writer);
			}
		}
		#endregion	// ISerializable
	}
}
