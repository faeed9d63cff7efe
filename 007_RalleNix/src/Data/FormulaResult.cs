/*
 * Holds one race's result rows, parsed from a flat text array or read from a binary stream.
 * FormulaRaceResult keeps a race name and code, set by its constructor or by Deserialize. It fills
 * Results by passing a shared ref offset to the FormulaResult constructor once per row. In binary
 * form the race name and code come first, then a row count, then 15 strings per row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RalleNix.Interfaces;
using RalleNix.Controls;

namespace RalleNix.Data
{
    public class FormulaRaceResult : ISerializable
    {
        #region Private variables

        /// <summary>
        /// Set only by the two-argument constructor or by Deserialize. LoadResults leaves them as
        /// they are, so a default-constructed instance keeps them empty after a text load.
        /// </summary>
        public string _RaceName = string.Empty;
        public string _RaceCode = string.Empty;

        #endregion

        public List<FormulaResult> Results = new List<FormulaResult>();

        public FormulaRaceResult(string RaceName, string RaceCode)
        {
            _RaceName = RaceName;
            _RaceCode = RaceCode;
        }

        public FormulaRaceResult()
        {
        }


        #region Helper functions

        /// <summary>
        /// Replaces Results with rows from data. It skips two entries, reads the count entry, then
        /// takes 16 entries per row. Example: offset 5 and a count of 4 leave offset at 8 after the
        /// header and 8 + 64 = 72 on return. No cache mark is set here.
        /// </summary>
        public void LoadResults(string[] data, ref int offset)
        {
            Results.Clear();

            // Skip Variable String Announcement
            offset+=2;

            // Get number of records            
            string Temp = data[offset++];
            // The count is the text after the first '-', or the whole entry when it has none. A
            // non-numeric value throws FormatException, and above 32767 throws OverflowException.
            Int16 cRecords = Convert.ToInt16(Temp.Substring(Temp.IndexOf("-") + 1));
            for (Int16 i = 0; i < cRecords; i++)
            {                
                // Each constructor call advances offset by 16, which positions the next row.
                FormulaResult Result = new FormulaResult(data, ref offset);
                Results.Add(Result);
            }
        }

        #endregion

        #region ISerializable Members

        /// <summary>
        /// Writes name, code and row count before the rows, and Deserialize must read them in that
        /// order. A null name or code throws ArgumentNullException.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {       
            writer.Write(_RaceName);
            writer.Write(_RaceCode);
            writer.Write(Results.Count);            
            foreach (FormulaResult a in Results)
            {
                a.Serialize(writer);
            }
            return true;
        }

        /// <summary>
        /// Overwrites name and code but appends rows to whatever Results already holds. A short
        /// stream throws EndOfStreamException part-way through.
        /// </summary>
        public bool Deserialize(BinaryReader reader, string version)
        {
            _RaceName = reader.ReadString();
            _RaceCode = reader.ReadString();
            int cnt = reader.ReadInt32();
            for (int i = 0; i < cnt; i++)
            {
                FormulaResult Result = new FormulaResult();
                Result.Deserialize(reader, version);
                Results.Add(Result);
            }           
            return true;
        }

        #endregion
    }

    public class FormulaResult : ISerializable
    {
        public string EventId           = string.Empty;
        public string RaceCode          = string.Empty;
        public string Id                = string.Empty;
        public string FirstName         = string.Empty;
        public string LastName          = string.Empty;
        public string QualSpeed         = string.Empty;
        public string StartPos          = string.Empty;
        public string Place             = string.Empty;
        public string Led               = string.Empty;
        public string Completed         = string.Empty;
        public string Make              = string.Empty;
        public string Number            = string.Empty;
        public string Status            = string.Empty;
        public string GrandPrixPoints   = string.Empty;
        public string Bonus             = string.Empty;


        public FormulaResult(){}

        /// <summary>
        /// One skipped entry, then 15 fields in declaration order; every field's position in data
        /// depends on all the ones before it.
        /// </summary>
        public FormulaResult(string[] data, ref int offset)
        {
            offset++; // Skip Variable Info Announcement

            EventId = data[offset++];
            RaceCode = data[offset++];
            Id = data[offset++];
            FirstName = data[offset++];
            LastName = data[offset++];
            QualSpeed = data[offset++];
            StartPos = data[offset++];
            Place = data[offset++];
            Led = data[offset++];
            Completed = data[offset++];
            Make = data[offset++];
            Number = data[offset++];
            Status = data[offset++];
            GrandPrixPoints = data[offset++];
            Bonus = data[offset++];

        }

        #region ISerializable Members

        /// <summary>
        /// Field order here defines the binary layout shared with Deserialize.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            writer.Write(EventId);
            writer.Write(RaceCode);
            writer.Write(Id);
            writer.Write(FirstName);
            writer.Write(LastName);
            writer.Write(QualSpeed);
            writer.Write(StartPos);
            writer.Write(Place);
            writer.Write(Led);
            writer.Write(Completed);
            writer.Write(Make);
            writer.Write(Number);
            writer.Write(Status);
            writer.Write(GrandPrixPoints);
            writer.Write(Bonus);

            return true;
        }

        /// <summary>
        /// Reads strictly in Serialize's order. version is not used here, so older streams with a
        /// different field set would misread.
        /// </summary>
        public bool Deserialize(BinaryReader reader, string version)
        {
            EventId = reader.ReadString();
            RaceCode = reader.ReadString();
            Id = reader.ReadString();
            FirstName = reader.ReadString();
            LastName = reader.ReadString();
            QualSpeed = reader.ReadString();
            StartPos = reader.ReadString();
            Place = reader.ReadString();
            Led = reader.ReadString();
            Completed = reader.ReadString();
            Make = reader.ReadString();
            Number = reader.ReadString();
            Status = reader.ReadString();
            GrandPrixPoints = reader.ReadString();
            Bonus = reader.ReadString();
            
            return true;
        }

        #endregion
    }
}
