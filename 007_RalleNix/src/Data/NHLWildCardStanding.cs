/*
 * Wild-card standing row using the NHL team lookup, adding ties and standing points to wins and
 * losses. Each override runs the base step first, then the four short counts in one fixed order.
 */
using RalleNix.Miscellaneous;
using System.IO;

namespace RalleNix.Data
{
	public class NHLWildCardStanding : StandingBase
	{
		public short Ties;
		public short StandingPoints;

		public NHLWildCardStanding(string[] data, ref int offset)
			: base(SportsCache.NHLTeamLookup_)
		{
		}

		public NHLWildCardStanding()
			: base(SportsCache.NHLTeamLookup_)
		{
		}
		
		/// <summary>
		/// Consumes four tokens after the base ones. Load and Save handle the same four values as
		/// Int16, in this order.
		/// </summary>
		protected override void ParseStanding(string[] data, ref int offset)
		{
			base.ParseStanding(data, ref offset);
			
			Wins = Utility.ParseShort(data[offset++]);
			Losses = Utility.ParseShort(data[offset++]);
			Ties = Utility.ParseShort(data[offset++]);
			StandingPoints = Utility.ParseShort(data[offset++]);
		}

		protected override void LoadStanding(BinaryReader reader)
		{
			base.LoadStanding(reader);
			Wins = reader.ReadInt16();
			Losses = reader.ReadInt16();
			Ties = reader.ReadInt16();
			StandingPoints = reader.ReadInt16();
		}

		protected override void SaveStanding(BinaryWriter writer)
		{
			base.SaveStanding(writer);
			writer.Write(Wins);
			writer.Write(Losses);
			writer.Write(Ties);
			writer.Write(StandingPoints);
		}
	}
}
