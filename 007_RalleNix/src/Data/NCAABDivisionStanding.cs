/*
 * Division standing row resolved through the NCAAB team lookup, adding conference wins, losses and
 * percentage to the base fields. Parse, load and save each run the base step first, then handle
 * rank and the overall and conference records in one fixed order.
 */
using RalleNix.Miscellaneous;
using System.IO;

namespace RalleNix.Data
{
	public class NCAABDivisionStanding : StandingBase
	{

		public short ConferenceWins;
		public short ConferenceLosses;
		public string ConferencePercentage = string.Empty;

		public NCAABDivisionStanding()
			: base(SportsCache.NCAABTeamLookup_)
		{
		}

		/// <summary>
		/// Consumes seven tokens after the base ones: rank, wins, losses, conference wins and
		/// losses, then both percentages as raw text.
		/// </summary>
		protected override void ParseStanding(string[] data, ref int offset)
		{
			base.ParseStanding(data, ref offset);

			Rank = data[offset++];
			Wins = Utility.ParseShort(data[offset++]);
			Losses = Utility.ParseShort(data[offset++]);
			ConferenceWins = Utility.ParseShort(data[offset++]);
			ConferenceLosses = Utility.ParseShort(data[offset++]);
			Percentage = data[offset++];
			ConferencePercentage = data[offset++];

		}

		/// <summary>
		/// Must mirror SaveStanding: a rank string, four Int16 counts, then two strings.
		/// </summary>
		protected override void LoadStanding(BinaryReader reader)
		{
			base.LoadStanding(reader);
			Rank = reader.ReadString();
			Wins = reader.ReadInt16();
			Losses = reader.ReadInt16();
			ConferenceWins = reader.ReadInt16();
			ConferenceLosses = reader.ReadInt16();
			Percentage = reader.ReadString();
			ConferencePercentage = reader.ReadString();
		}

		protected override void SaveStanding(BinaryWriter writer)
		{
			base.SaveStanding(writer);
			writer.Write(Rank);
			writer.Write(Wins);
			writer.Write(Losses);
			writer.Write(ConferenceWins);
			writer.Write(ConferenceLosses);
			writer.Write(Percentage);
			writer.Write(ConferencePercentage);
		}
	}
}
