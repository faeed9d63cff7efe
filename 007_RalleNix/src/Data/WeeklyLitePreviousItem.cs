/*
 * A finished game that adds a score to the base game fields. The text constructor skips four
 * lines, then reads away, home, time and score, so each item uses eight lines. In binary form the
 * score is written after the base fields.
 */
using System.IO;

using static RalleNix.Data.SportsConstants;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Data
{
	public class WeeklyLitePreviousItem : WeeklyLiteItemBase
	{
		#region Data
		public string Score
		{
			get { return _Score; }
		}
		private string _Score = string.Empty;
		#endregion	// Data
		#region Lifetime
		public WeeklyLitePreviousItem(ISupportTeamLookup iTeamLookup, string[] data, ref int offset)
		{
			offset++;
			offset++;
			offset++;
			offset++;

			_iTeamLookup = iTeamLookup;
			string abbrev;
			abbrev = data[offset++];
			this._AwayTeam = iTeamLookup.GetTeam(abbrev);

			abbrev = data[offset++];
			this._HomeTeam = iTeamLookup.GetTeam(abbrev);

			this._Time = data[offset++];
			this._Score = data[offset++];
		}
		public WeeklyLitePreviousItem(ISupportTeamLookup iTeamLookup) :
			base(iTeamLookup)
		{
		}
		#endregion	// Lifetime
		#region Load and save
		protected override void Load(BinaryReader reader, string version)
		{
			// The base fields come first, matching the order in which Save writes them.
			base.Load(reader, version);
			this._Score = reader.ReadString();
		}
		protected override void Save(BinaryWriter writer)
		{
			base.Save(writer);
			writer.Write(_Score);
		}
		#endregion	// Load and save
	}
}
