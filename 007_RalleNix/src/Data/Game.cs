/*
 * Holds one game, read either from a flat token array or from a binary stream. A static factory
 * picks the sport-specific subclass for a sport value. The parsing constructor walks the shared
 * array from an offset the caller owns, and the stored team lookup turns team identifiers into
 * Team objects both there and in Load. Save and Load handle the same six fields in the same order,
 * and Serialize and Deserialize just wrap them.
 */
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;
using System.IO;

namespace RalleNix.Data
{
	public class Game : ISerializable
	{
		/// <summary>
		/// Any sport value without a case falls through to null, so callers must check the result.
		/// </summary>
		public static Game CreateGameFromType(SportsConstants.Sport sport)
		{
			switch (sport)
			{
				case SportsConstants.Sport.MLB:
					return new MLBGame();
				case SportsConstants.Sport.NBA:
					return new NBAGame();
				case SportsConstants.Sport.NHL:
					return new NHLGame();
				case SportsConstants.Sport.NFL:
					return new NFLGame();
				case SportsConstants.Sport.NCAAB:
					return new NCAABGame();
				case SportsConstants.Sport.NCAAW:
					return new NCAAWGame();
				case SportsConstants.Sport.NCAAF:
					return new NCAAFGame();
				default:
					return null;
			}
		}

		public Team HomeTeam;
		public Team AwayTeam;
		public string Time = string.Empty;
		public string EventStatus = string.Empty;
		public string Score = string.Empty;
    public string GameText = string.Empty;
    public string SportType = string.Empty;
		/// <summary>
		/// Kept so that Load can resolve team identifiers after the lookup-only constructor.
		/// </summary>
		ISupportTeamLookup _iTeamLookup;

		/// <summary>
		/// Consumes ten tokens: three skipped, away team, home team, time, status, score, one
		/// skipped, then game text. An offset of 0 ends at 10.
		/// </summary>
		public Game(ISupportTeamLookup iTeamLookup, string[] data, ref int offset)
		{
			_iTeamLookup = iTeamLookup;
			offset++;
			offset++;
			offset++;
			
			AwayTeam = iTeamLookup.GetTeam(data[offset++]);
			HomeTeam = iTeamLookup.GetTeam(data[offset++]);

			Time = data[offset++];
			EventStatus = data[offset++];
			Score = data[offset++];
			offset++;
			GameText = data[offset++];
		}

		public Game(ISupportTeamLookup iTeamLookup)
		{
			_iTeamLookup = iTeamLookup;
		}

		/// <summary>
		/// Field order must stay identical to Load, or every later field is read out of alignment.
		/// </summary>
		protected virtual void Save(BinaryWriter writer)
		{
			writer.Write(AwayTeam.TeamID);
			writer.Write(HomeTeam.TeamID);
			writer.Write(Time);
			writer.Write(EventStatus);
			writer.Write(Score);
			writer.Write(GameText);
		}

		protected virtual void Load(BinaryReader reader, string version)
		{
			AwayTeam = _iTeamLookup.GetTeam(reader.ReadString());
			HomeTeam = _iTeamLookup.GetTeam(reader.ReadString());
			Time = reader.ReadString();
			EventStatus = reader.ReadString();
			Score = reader.ReadString();
			GameText = reader.ReadString();
		}

		/// <summary>
		/// Always returns true; any exception from the writer propagates to the caller.
		/// </summary>
		public bool Serialize(BinaryWriter writer)
		{
			Save(writer);
			return true;
		}

		public bool Deserialize(BinaryReader reader, string version)
		{
			Load(reader, version);
			return true;
		}
	}
}
