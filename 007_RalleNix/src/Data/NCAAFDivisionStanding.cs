/*
 * Division standing row resolved through the NCAAF team lookup, adding conference record and
 * points scored and allowed, both overall and in conference. Parse, load and save each run the
 * base step first, then rank followed by eight short counts in one shared order.
 */
using System.IO;
using RalleNix.Miscellaneous;

namespace RalleNix.Data
{
	public class NCAAFDivisionStanding : StandingBase
	{
		/// <summary>
		/// All counts here, point totals included, are shorts to match the Int16 reads and writes
		/// below.
		/// </summary>
		public short ConferenceWins;
		public short ConferenceLosses;		
		public short PointsFor;
		public short PointsAgainst;
		public short ConferencePointsFor;
		public short ConferencePointsAgainst;

		public NCAAFDivisionStanding()
			: base(SportsCache.NCAAFTeamLookup_)
		{
		}

		/// <summary>
		/// Consumes nine tokens after the base ones. Every one except rank goes through the short
		/// parser.
		/// </summary>
		protected override void ParseStanding(string[] data, ref int offset)
		{
			base.ParseStanding(data, ref offset);

			Rank = data[offset++];
			Wins = Utility.ParseShort(data[offset++]);
			Losses = Utility.ParseShort(data[offset++]);
			ConferenceWins = Utility.ParseShort(data[offset++]);
			ConferenceLosses = Utility.ParseShort(data[offset++]);
			PointsFor = Utility.ParseShort(data[offset++]);
			PointsAgainst = Utility.ParseShort(data[offset++]);
			ConferencePointsFor = Utility.ParseShort(data[offset++]);
			ConferencePointsAgainst = Utility.ParseShort(data[offset++]);
		}

		/// <summary>
		/// Reads a rank string and then eight Int16 values, exactly as SaveStanding writes them.
		/// </summary>
		protected override void LoadStanding(BinaryReader reader)
		{
			base.LoadStanding(reader);
			Rank = reader.ReadString();
			Wins = reader.ReadInt16();
			Losses = reader.ReadInt16();
			ConferenceWins = reader.ReadInt16();
			ConferenceLosses = reader.ReadInt16();
			PointsFor = reader.ReadInt16();
			PointsAgainst = reader.ReadInt16();
			ConferencePointsFor = reader.ReadInt16();
			ConferencePointsAgainst = reader.ReadInt16();
		}

		protected override void SaveStanding(BinaryWriter writer)
		{
			base.SaveStanding(writer);
			writer.Write(Rank);
			writer.Write(Wins);
			writer.Write(Losses);
			writer.Write(ConferenceWins);
			writer.Write(ConferenceLosses);
			writer.Write(PointsFor);
			writer.Write(PointsAgainst);
			writer.Write(ConferencePointsFor);
			writer.Write(ConferencePointsAgainst);
		}
	}
}
