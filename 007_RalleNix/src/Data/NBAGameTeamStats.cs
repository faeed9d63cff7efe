/*
 * Team box-score totals for one NBA game, plus the per-player lines beneath them. The parsing
 * constructor reads twenty-five fixed tokens from the shared array, then a count token, then hands
 * the same offset to each player's own parser in turn. Serialize and Deserialize mirror each other
 * field for field. Counts are written as Int16, percentages and minutes as strings, and the player
 * list as an Int32 count followed by each player's own record.
 */
using System;
using System.Collections.Generic;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;
using System.IO;
namespace RalleNix.Data
{
	public class NBAGameTeamStats : ISerializable
	{
		public short Assists; //ASSISTS
		public short Blocks;//BLOCKS
		public short FGA;//FIELD GOAL ATTEMPTS
		public short FGM;//FIELD GOALS MADE
		/// <summary>
		/// Percentages are kept as the raw token text rather than parsed into numbers.
		/// </summary>
		public string FGPercent = string.Empty;
		public short FTA;//FREE THROWS ATTEMPTS
		public short FTM; //FREE THROWS MADE
		public string FTPercent = string.Empty;
		public short IllegalDefenses;
		public short PersonalFouls;
		public short PointsInPaint;
		public short PointsOffTurnovers;
		public short PointsOnFastBreak;
		public short PointsSecondChance;
		public short DefRebounds; //DEFENSIVE REBOUNDS
		public short OffRebounds;//OFFENSIVE REBOUNDS
		public short TotRebounds;//TOTAL REBOUNDS
		public short Steals;
		public short TeamRebounds;
		public short TeamTurnovers;
		public short ThreePtAttempts;//3 POINT ATTEMPTS
		public short ThreePtMade;//3POINT MADE
		public string ThreePtPercent = string.Empty;
		public string MinutesPlayed = string.Empty;
		public short Turnovers;
		/// <summary>
		/// Created up front so that both the parsing constructor and Deserialize can append players
		/// without a null check.
		/// </summary>
		public List<NBAPlayerStats> PlayerStats = new List<NBAPlayerStats>();

		public NBAGameTeamStats()
		{
		}

		public NBAGameTeamStats(string[] data, ref int offset)
		{
			// Each count is parsed as an int and narrowed to short, the width that Serialize
			// writes and Deserialize reads back.
			Assists = (short)Utility.ParseInteger(data[offset++]);
			Blocks = (short)Utility.ParseInteger(data[offset++]);
			FGA = (short)Utility.ParseInteger(data[offset++]);
			FGM = (short)Utility.ParseInteger(data[offset++]);
			FGPercent = data[offset++];
			FTA = (short)Utility.ParseInteger(data[offset++]);
			FTM = (short)Utility.ParseInteger(data[offset++]);
			FTPercent = data[offset++];
			IllegalDefenses = (short)Utility.ParseInteger(data[offset++]);
			PersonalFouls = (short)Utility.ParseInteger(data[offset++]);
			PointsInPaint = (short)Utility.ParseInteger(data[offset++]);
			PointsOffTurnovers = (short)Utility.ParseInteger(data[offset++]);
			PointsOnFastBreak = (short)Utility.ParseInteger(data[offset++]);
			PointsSecondChance = (short)Utility.ParseInteger(data[offset++]);
			DefRebounds = (short)Utility.ParseInteger(data[offset++]);
			OffRebounds = (short)Utility.ParseInteger(data[offset++]);
			TotRebounds = (short)Utility.ParseInteger(data[offset++]);
			Steals = (short)Utility.ParseInteger(data[offset++]);
			TeamRebounds = (short)Utility.ParseInteger(data[offset++]);
			TeamTurnovers = (short)Utility.ParseInteger(data[offset++]);
			ThreePtAttempts = (short)Utility.ParseInteger(data[offset++]);
			ThreePtMade = (short)Utility.ParseInteger(data[offset++]);
			ThreePtPercent = data[offset++];
			MinutesPlayed = data[offset++];
			Turnovers = (short)Utility.ParseInteger(data[offset++]);

			//Player Stats
			string key = data[offset++];
			// The player count is the text after the last hyphen, so a token of X-3 yields 3. With
			// no hyphen, LastIndexOf returns -1 and the whole token is parsed. Non-numeric text
			// makes short.Parse throw.
			int numPlayers = short.Parse(key.Substring(key.LastIndexOf("-") + 1));
			for (short i = 0; i < numPlayers; i++)
			{
				// Each player parser advances the shared offset past its own tokens, so players
				// must be read one after another in array order.
				NBAPlayerStats ps = new NBAPlayerStats(data, ref offset);
				PlayerStats.Add(ps);
			}

		}

		public bool Serialize(BinaryWriter writer)
		{
			writer.Write(Assists);
			writer.Write(Blocks);
			writer.Write(FGA);
			writer.Write(FGM);
			writer.Write(FGPercent);
			writer.Write(FTA);
			writer.Write(FTM);
			writer.Write(FTPercent);
			writer.Write(IllegalDefenses);
			writer.Write(PersonalFouls);
			writer.Write(PointsInPaint);
			writer.Write(PointsOffTurnovers);
			writer.Write(PointsOnFastBreak);
			writer.Write(PointsSecondChance);
			writer.Write(DefRebounds);
			writer.Write(OffRebounds);
			writer.Write(TotRebounds);
			writer.Write(Steals);
			writer.Write(TeamRebounds);
			writer.Write(TeamTurnovers);
			writer.Write(ThreePtAttempts);
			writer.Write(ThreePtMade);
			writer.Write(ThreePtPercent);
			writer.Write(MinutesPlayed);
			writer.Write(Turnovers);
			// Count is an int and is written as four bytes, matching the ReadInt32 in Deserialize.
			writer.Write(PlayerStats.Count);
			foreach (NBAPlayerStats s in PlayerStats)
			{
				s.Serialize(writer);
			}
			
			return true;
		}

		/// <summary>
		/// Reads in exactly the order Serialize writes. Players are appended to the existing list,
		/// so calling this on a populated object also keeps the old players.
		/// </summary>
		public bool Deserialize(BinaryReader reader, string version)
		{
			Assists = reader.ReadInt16();
			Blocks = reader.ReadInt16();
			FGA = reader.ReadInt16();
			FGM = reader.ReadInt16();
			FGPercent = reader.ReadString();
			FTA = reader.ReadInt16();
			FTM = reader.ReadInt16();
			FTPercent = reader.ReadString();
			IllegalDefenses = reader.ReadInt16();
			PersonalFouls = reader.ReadInt16();
			PointsInPaint = reader.ReadInt16();
			PointsOffTurnovers = reader.ReadInt16();
			PointsOnFastBreak = reader.ReadInt16();
			PointsSecondChance = reader.ReadInt16();
			DefRebounds = reader.ReadInt16();
			OffRebounds = reader.ReadInt16();
			TotRebounds = reader.ReadInt16();
			Steals = reader.ReadInt16();
			TeamRebounds = reader.ReadInt16();
			TeamTurnovers = reader.ReadInt16();
			ThreePtAttempts = reader.ReadInt16();
			ThreePtMade = reader.ReadInt16();
			ThreePtPercent = reader.ReadString();
			MinutesPlayed = reader.ReadString();
			Turnovers = reader.ReadInt16();
			
			int numPlayers = reader.ReadInt32();
			for (int i = 0; i < numPlayers; i++)
			{
				NBAPlayerStats ps = new NBAPlayerStats();
				ps.Deserialize(reader, version);
				PlayerStats.Add(ps);
			}
			return true;
		}
	}
}
