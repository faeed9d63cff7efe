/*
 * Wild-card standing row for MLB, built on the shared standing base with the MLB team lookup. Each
 * override runs the base step first, then handles wins, losses, games behind, percentage and
 * streak.
 */
using System.IO;
using RalleNix.Miscellaneous;

namespace RalleNix.Data
{
	public class MLBWildCardStanding : StandingBase
	{
		public MLBWildCardStanding(string[] data,ref int offset)
			: base(SportsCache.MLBTeamLookup_)
		{
		}
		
		public MLBWildCardStanding()
			: base(SportsCache.MLBTeamLookup_)
		{
		}
		
		/// <summary>
		/// Wins and losses go through the short parser, and the other three stay as raw text. The
		/// offset ends five tokens past where the base left it.
		/// </summary>
		protected override void ParseStanding(string[] data, ref int offset)
		{
			base.ParseStanding(data, ref offset);
			
			Wins = Utility.ParseShort(data[offset++]);
			Losses = Utility.ParseShort(data[offset++]);
			GamesBehind = data[offset++];
			Percentage = data[offset++];
			Streak = data[offset++];
		}

		/// <summary>
		/// Must mirror SaveStanding: two Int16 counts, then three strings.
		/// </summary>
		protected override void LoadStanding(BinaryReader reader)
		{
			base.LoadStanding(reader);
			Wins = reader.ReadInt16();
			Losses = reader.ReadInt16();
			GamesBehind = reader.ReadString();
			Percentage = reader.ReadString();
			Streak = reader.ReadString();
		}

		protected override void SaveStanding(BinaryWriter writer)
		{
			base.SaveStanding(writer);
			writer.Write(Wins);
			writer.Write(Losses);
			writer.Write(GamesBehind);
			writer.Write(Percentage);
			writer.Write(Streak);
		}
	}
}
