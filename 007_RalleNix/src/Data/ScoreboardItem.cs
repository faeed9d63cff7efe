/*
 * Holds one scoreboard entry as plain public fields and converts it to and from binary. The layout
 * is DayType and sport as Int16 values, then Date, StartTime and Status. After that, the sport
 * picks a branch: NASCAR and FORMULA1 write five race fields, and every other sport writes six
 * team and score fields. Deserialize reads in the same order and chooses the branch from the sport
 * it has just read, so the fields of the other branch keep their defaults.
 */
using System;
using System.IO;

using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

using static RalleNix.Data.SportsConstants;


namespace RalleNix.Data
{
	public class ScoreboardItem : ISerializable
	{
		#region Enums
		/// <summary>
		/// These values are stored as their numbers (UNINITIALIZED 0, PREVIOUS 1, CURRENT 2, FUTURE
		/// 3), so reordering them would change the meaning of saved data.
		/// </summary>
		public enum DayTypes
		{
			UNINITIALIZED = 0,
			PREVIOUS,
			CURRENT,
			FUTURE
		}
		#endregion	// Enums

		#region Data
		public DayTypes DayType = DayTypes.UNINITIALIZED;
		
		public SportsConstants.Sport SportCategory = SportsConstants.Sport.UNINITIALIZED;
		public string Date = String.Empty;
		public string StartTime = String.Empty;
		public string Status = string.Empty;

		// NASCAR-F1 data
		public string EventId = string.Empty;
		public string RaceName = string.Empty;
		public string Track = string.Empty;
		public string TotalLaps = string.Empty;
		public string Winner = string.Empty;

		// Non-NASCAR data
		public string AwayTeamCode = String.Empty;
		public string HomeTeamCode = string.Empty;
		public string Score = string.Empty;
		public string Results = string.Empty;
		public string Period = string.Empty;
		public string TimeRemaining = string.Empty;
		#endregion	// Data

		public ScoreboardItem()
		{
		}

		#region ISerializable
		public bool Serialize(BinaryWriter writer)
		{
			writer.Write((short)DayType);
			
			writer.Write((short)SportCategory);
			writer.Write(Date);
			writer.Write(StartTime);
			writer.Write(Status);

			// The reader must make this same choice, because the two branches write different
			// numbers of strings: five for races and six otherwise.
			switch (SportCategory)
			{
				case Sport.NASCAR:
				case Sport.FORMULA1:
					writer.Write(EventId);
					writer.Write(RaceName);
					writer.Write(Track);
					writer.Write(TotalLaps);
					writer.Write(Winner);
					break;
				default:
					writer.Write(AwayTeamCode);
					writer.Write(HomeTeamCode);
					writer.Write(Score);		
					writer.Write(Results);		
					writer.Write(Period);
					writer.Write(TimeRemaining);
					break;
			}
			return true;
		}

		public bool Deserialize(BinaryReader reader, string version)
		{
			bool r = true;

			try
			{
				short dayType = reader.ReadInt16();
				// The cast is unchecked, so a stored number outside DayTypes becomes an undefined
				// enum value rather than an error. A sport value that is neither NASCAR nor
				// FORMULA1 falls to the six-field branch.
				this.DayType = (DayTypes)dayType;

				short sport = reader.ReadInt16(); 
				this.SportCategory = (Sport)sport;
				this.Date = reader.ReadString();
				this.StartTime = reader.ReadString();
				this.Status = reader.ReadString();

				switch (SportCategory)
				{
					case Sport.NASCAR:
					case Sport.FORMULA1:
						this.EventId = reader.ReadString();
						this.RaceName = reader.ReadString();
						this.Track = reader.ReadString();
						this.TotalLaps = reader.ReadString();
						this.Winner = reader.ReadString();
						break;
					default:
						this.AwayTeamCode = reader.ReadString();
						this.HomeTeamCode = reader.ReadString();
						this.Score = reader.ReadString();		
						this.Results = reader.ReadString();		
						this.Period = reader.ReadString();
						this.TimeRemaining = reader.ReadString();
						break;
				}
			}
			catch
			{
				// Any exception, such as running off the end of the stream, ends the read with
				// false. The fields read before the failure keep their new values.
				r = false;
			}
			return r;
		}
		#endregion	//ISerializable
	}
}
