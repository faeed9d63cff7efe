/*
 * Wild-card standing row using the NFL team lookup. Each override runs the base step first, then
 * wins, losses and percentage.
 */
using RalleNix.Miscellaneous;
using System.IO;

namespace RalleNix.Data
{
	public class NFLWildCardStanding : StandingBase
	{
		public NFLWildCardStanding(string[] data, ref int offset)
			: base(SportsCache.NFLTeamLookup_)
		{
		}
		
		public NFLWildCardStanding()
			: base(SportsCache.NFLTeamLookup_)
		{
		}
		
		/// <summary>
		/// Consumes three tokens after the base ones. Load and Save keep the same order: two Int16
		/// counts, then the percentage string.
		/// </summary>
		protected override void ParseStanding(string[] data, ref int offset)
		{
			base.ParseStanding(data, ref offset);
			
			Wins = Utility.ParseShort(data[offset++]);
			Losses = Utility.ParseShort(data[offset++]);
			Percentage = data[offset++];
		}

		protected override void LoadStanding(BinaryReader reader)
		{
			base.LoadStanding(reader);
			Wins = reader.ReadInt16();
			Losses = reader.ReadInt16();
			Percentage = reader.ReadString();
		}

		protected override void SaveStanding(BinaryWriter writer)
		{
			base.SaveStanding(writer);
			writer.Write(Wins);
			writer.Write(Losses);
			writer.Write(Percentage);
		}
	}
}
