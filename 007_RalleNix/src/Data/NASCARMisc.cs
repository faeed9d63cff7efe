/*
 * Holds NASCAR race results with the same structure as the formula race results. A race object
 * keeps a name and code and loads its rows from a flat text array through a shared ref offset.
 * Each NASCARResult row carries 18 strings. Beyond the formula row, it adds AvgSpeed after
 * QualSpeed and MoneyWon, CupPoints and PointsPenalized, and it has CupPoints in place of
 * GrandPrixPoints. The two result types therefore consume different numbers of entries and produce
 * binary streams that cannot be swapped for each other.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RalleNix.Interfaces;
using RalleNix.Controls;

namespace RalleNix.Data
{
    #region NASCAR Results

    public class NASCARRaceResult : ISerializable
    {
        #region Private variables

        /// <summary>
        /// Filled by the two-argument constructor or Deserialize only; LoadResults never touches
        /// them.
        /// </summary>
        public string _RaceName = string.Empty;
        public string _RaceCode = string.Empty;

        #endregion

        public List<NASCARResult> Results = new List<NASCARResult>();

        public NASCARRaceResult(string RaceName, string RaceCode)
        {
            _RaceName = RaceName;
            _RaceCode = RaceCode;
        }

        public NASCARRaceResult()
        {
        }


        #region Helper functions

        /// <summary>
        /// Clears Results and refills it from data. The text consumed is two skipped entries, a
        /// count entry, and then 19 entries per row. Example: offset 0 with a count of 2 gives
        /// offset 3 after the header and 3 + 38 = 41 on return, which is where the caller resumes.
        /// </summary>
        public void LoadResults(string[] data, ref int offset)
        {
            Results.Clear();

            // Skip Variable String Announcement
            offset+=2;

            // Get number of records            
            string Temp = data[offset++];
            // Parses the text after the first '-', or the whole entry when no '-' exists.
            // Non-numeric input throws FormatException, and zero or a negative count yields an
            // empty list.
            Int16 cRecords = Convert.ToInt16(Temp.Substring(Temp.IndexOf("-") + 1));
            for (Int16 i = 0; i < cRecords; i++)
            {                
                // Offset is shared by reference, so each row starts exactly where the previous
                // constructor stopped.
                NASCARResult Result = new NASCARResult(data, ref offset);
                Results.Add(Result);
            }
        }

        #endregion

        #region ISerializable Members

        /// <summary>
        /// The header is name, code and a 32-bit row count, followed by the rows. A null name or
        /// code makes Write throw ArgumentNullException.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {       
            writer.Write(_RaceName);
            writer.Write(_RaceCode);
            writer.Write(Results.Count);            
            foreach (NASCARResult a in Results)
            {
                a.Serialize(writer);
            }
            return true;
        }

        /// <summary>
        /// Replaces name and code but appends rows without clearing, so reading twice into one
        /// instance doubles the list. End of stream mid-row throws EndOfStreamException.
        /// </summary>
        public bool Deserialize(BinaryReader reader, string version)
        {
            _RaceName = reader.ReadString();
            _RaceCode = reader.ReadString();
            int cnt = reader.ReadInt32();
            for (int i = 0; i < cnt; i++)
            {
                NASCARResult Result = new NASCARResult();
                Result.Deserialize(reader, version);
                Results.Add(Result);
            }           
            return true;
        }

        #endregion
    }

    public class NASCARResult : ISerializable
    {
        public string EventId           = string.Empty;
        public string RaceCode          = string.Empty;
        public string Id                = string.Empty;
        public string FirstName         = string.Empty;
        public string LastName          = string.Empty;
        public string QualSpeed         = string.Empty;
        public string AvgSpeed          = string.Empty;
        public string StartPos          = string.Empty;
        public string Place             = string.Empty;
        public string Led               = string.Empty;
        public string Completed         = string.Empty;
        public string Make              = string.Empty;
        public string Number            = string.Empty;
        public string Status            = string.Empty;
        public string MoneyWon          = string.Empty;
        public string CupPoints         = string.Empty;
        public string Bonus             = string.Empty;
        public string PointsPenalized   = string.Empty;

        public NASCARResult(){}

        /// <summary>
        /// Skips one entry, then reads 18 fields in declaration order. AvgSpeed and the three extra
        /// fields change the positions of later fields compared with the formula row.
        /// </summary>
        public NASCARResult(string[] data, ref int offset)
        {
            offset++; // Skip Variable Info Announcement

            EventId = data[offset++];
            RaceCode = data[offset++];
            Id = data[offset++];
            FirstName = data[offset++];
            LastName = data[offset++];
            QualSpeed = data[offset++];
            AvgSpeed = data[offset++];
            StartPos = data[offset++];
            Place = data[offset++];
            Led = data[offset++];
            Completed = data[offset++];
            Make = data[offset++];
            Number = data[offset++];
            Status = data[offset++];
            MoneyWon = data[offset++];
            CupPoints = data[offset++];
            Bonus = data[offset++];
            PointsPenalized = data[offset++];
        }

        #region ISerializable Members

        /// <summary>
        /// The write order is the binary format and is paired with Deserialize below.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            writer.Write(EventId);
            writer.Write(RaceCode);
            writer.Write(Id);
            writer.Write(FirstName);
            writer.Write(LastName);
            writer.Write(QualSpeed);
            writer.Write(AvgSpeed);
            writer.Write(StartPos);
            writer.Write(Place);
            writer.Write(Led);
            writer.Write(Completed);
            writer.Write(Make);
            writer.Write(Number);
            writer.Write(Status);
            writer.Write(MoneyWon);
            writer.Write(CupPoints);
            writer.Write(Bonus);
            writer.Write(PointsPenalized);

            return true;
        }

        /// <summary>
        /// Must read the same 18 strings in the same order as Serialize. version is passed in but
        /// not consulted.
        /// </summary>
        public bool Deserialize(BinaryReader reader, string version)
        {
            EventId = reader.ReadString();
            RaceCode = reader.ReadString();
            Id = reader.ReadString();
            FirstName = reader.ReadString();
            LastName = reader.ReadString();
            QualSpeed = reader.ReadString();
            AvgSpeed = reader.ReadString();
            StartPos = reader.ReadString();
            Place = reader.ReadString();
            Led = reader.ReadString();
            Completed = reader.ReadString();
            Make = reader.ReadString();
            Number = reader.ReadString();
            Status = reader.ReadString();
            MoneyWon = reader.ReadString();
            CupPoints = reader.ReadString();
            Bonus = reader.ReadString();
            PointsPenalized = reader.ReadString();
            
            return true;
        }

        #endregion
    }

    #endregion
}
