/*
 * One game entry with away team, home team and start time. The text constructor reads four lines:
 * a skipped marker, the away abbreviation, the home abbreviation and the time. Binary load and
 * save come from WeeklyLiteItemBase.
 */
using static RalleNix.Data.SportsConstants;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Data
{
	public class WeeklyLiteCurrentFutureItem : WeeklyLiteItemBase
	{
		#region Lifetime
		/// <summary>
		/// This constructor chains to the parameterless base constructor, so it sets _iTeamLookup
		/// itself.
		/// </summary>
		public WeeklyLiteCurrentFutureItem(ISupportTeamLookup iTeamLookup, string[] data, ref int offset)
		{
			offset++;

			_iTeamLookup = iTeamLookup;
			string abbrev;
			abbrev = data[offset++];
			this._AwayTeam = iTeamLookup.GetTeam(abbrev);

			abbrev = data[offset++];
			this._HomeTeam = iTeamLookup.GetTeam(abbrev);

			this._Time = data[offset++];
		}
		public WeeklyLiteCurrentFutureItem(ISupportTeamLookup iTeamLookup) :
			base(iTeamLookup)
		{
		}
		#endregion	// Lifetime
	}
}
