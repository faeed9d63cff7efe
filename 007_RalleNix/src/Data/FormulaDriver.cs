/*
 * Builds a list of driver records from a flat array of text entries, and writes that list to or
 * reads it from a binary stream. FormulaDrivers.LoadDrivers moves through the shared array with a
 * ref offset and reads a record count. It then passes the same offset to the FormulaDriver
 * constructor once per record, so each record moves the cursor on for the next one. Serialize
 * writes a count and then each driver's 28 strings, and Deserialize reads them back in that exact
 * order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RalleNix.Interfaces;
using RalleNix.Controls;

namespace RalleNix.Data
{
    public class FormulaDrivers : ISerializable
    {
        public List<FormulaDriver> Drivers = new List<FormulaDriver>();
        
        #region Helper functions
        /// <summary>
        /// Reads data from offset onward and leaves offset just past the last record, so the caller
        /// can keep parsing. It consumes two skipped entries, one count entry, then 29 entries per
        /// driver. Example: starting at 0 with a count of 3, offset is 3 after the header and 3 + 3
        /// × 29 = 90 on return. Running past the end of data throws IndexOutOfRangeException,
        /// leaving Drivers cleared and partly filled.
        /// </summary>
        public void LoadDrivers(string[] data, ref int offset)
        {
            Drivers.Clear();

            // Skip Variable String Announcement
            offset += 2;

            // Get number of records            
            string Temp = data[offset++];
            // The count is the text after the first '-', so an entry like "X-12" gives 12. With no
            // '-', IndexOf returns -1, the start becomes 0 and the whole entry is parsed.
            // Non-numeric text throws FormatException, above 32767 throws OverflowException, and a
            // negative count runs the loop zero times.
            Int16 cRecords = Convert.ToInt16(Temp.Substring(Temp.IndexOf("-") + 1));
            for (Int16 i = 0; i < cRecords; i++)
            {
                // The constructor advances the shared offset itself. Nothing here may change
                // offset between records, or the next driver would start misaligned.
                FormulaDriver Driver = new FormulaDriver(data, ref offset);
                Drivers.Add(Driver);
            }

            // Reached only after every record has parsed, so an exception above skips this cache
            // mark.
            SportsCache.Instance.SetDirty("AUTO");
        }
        #endregion


        #region ISerializable Members

        /// <summary>
        /// Stream layout is a 32-bit count, then each driver's strings in field order.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            writer.Write(Drivers.Count);

            foreach (FormulaDriver a in Drivers)
            {
                a.Serialize(writer);
            }
            return true;
        }

        /// <summary>
        /// Appends to Drivers without clearing it, so reading into a filled instance keeps the old
        /// entries. A short stream throws EndOfStreamException part-way through, leaving the
        /// drivers already read in the list.
        /// </summary>
        public bool Deserialize(BinaryReader reader, string version)
        {
            int cnt = reader.ReadInt32();
            for (int i = 0; i < cnt; i++)
            {
                FormulaDriver Driver = new FormulaDriver();
                Driver.Deserialize(reader, version);
                Drivers.Add(Driver);
            }
            return true;
        }

        #endregion
    }
    public class FormulaDriver : ISerializable
    {
        public string DriverId          = string.Empty;
        public string FirstName         = string.Empty;
        public string LastName          = string.Empty;
        public string Birthday          = string.Empty;
        public string City              = string.Empty;
        public string State             = string.Empty;
        public string Country           = string.Empty;
        public string RookieYear        = string.Empty;
        public string LastYear          = string.Empty;
        public string Inches            = string.Empty;
        public string Pounds            = string.Empty;
        public string Number            = string.Empty;
        public string Make              = string.Empty;
        public string Starts            = string.Empty;
        public string Top5              = string.Empty;
        public string Top10             = string.Empty;
        public string Top15             = string.Empty;
        public string Top20             = string.Empty;
        public string DidNotFinish      = string.Empty;
        public string LapsLed           = string.Empty;
        public string LapsCompleted     = string.Empty;
        public string GrandPrixPoints   = string.Empty;
        public string Bonus             = string.Empty;
        public string Rank              = string.Empty;
        public string PrevRank          = string.Empty;
        public string Wins              = string.Empty;
        public string Poles             = string.Empty;
        public string PointsBack        = string.Empty;

        public FormulaDriver(){}

        /// <summary>
        /// Skips one leading entry, then takes the next 28 entries in declaration order. Changing,
        /// adding or removing a line shifts every later field and every later record sharing
        /// offset.
        /// </summary>
        public FormulaDriver(string[] data, ref int offset)
        {
            offset++; // Skip Variable Info Announcement

            DriverId = data[offset++];
            FirstName = data[offset++];
            LastName = data[offset++];
            Birthday = data[offset++];
            City = data[offset++];
            State = data[offset++];
            Country = data[offset++];
            RookieYear = data[offset++];
            LastYear = data[offset++];
            Inches = data[offset++];
            Pounds = data[offset++];
            Number = data[offset++];
            Make = data[offset++];
            Starts = data[offset++];
            Top5 = data[offset++];
            Top10 = data[offset++];
            Top15 = data[offset++];
            Top20 = data[offset++];
            DidNotFinish = data[offset++];
            LapsLed = data[offset++];
            LapsCompleted = data[offset++];
            GrandPrixPoints = data[offset++];
            Bonus = data[offset++];
            Rank = data[offset++];
            PrevRank = data[offset++];
            Wins = data[offset++];
            Poles = data[offset++];
            PointsBack = data[offset++];
        }

        #region ISerializable Members

        /// <summary>
        /// BinaryWriter length-prefixes each string. The fields start as string.Empty, but they are
        /// public, so one set to null makes Write throw ArgumentNullException.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            writer.Write(DriverId);
            writer.Write(FirstName);
            writer.Write(LastName);
            writer.Write(Birthday);
            writer.Write(City);
            writer.Write(State);
            writer.Write(Country);
            writer.Write(RookieYear);
            writer.Write(LastYear);
            writer.Write(Inches);
            writer.Write(Pounds);
            writer.Write(Number);
            writer.Write(Make);
            writer.Write(Starts);
            writer.Write(Top5);
            writer.Write(Top10);
            writer.Write(Top15);
            writer.Write(Top20);
            writer.Write(DidNotFinish);
            writer.Write(LapsLed);
            writer.Write(LapsCompleted);
            writer.Write(GrandPrixPoints);
            writer.Write(Bonus);
            writer.Write(Rank);
            writer.Write(PrevRank);
            writer.Write(Wins);
            writer.Write(Poles);
            writer.Write(PointsBack);
            return true;
        }

        /// <summary>
        /// Must mirror Serialize line for line, because the stream carries no field names. A change
        /// to one method without the other makes later fields and records read the wrong bytes.
        /// version is not read here.
        /// </summary>
        public bool Deserialize(BinaryReader reader, string version)
        {
            DriverId = reader.ReadString();
            FirstName = reader.ReadString();
            LastName = reader.ReadString();
            Birthday = reader.ReadString();
            City = reader.ReadString();
            State = reader.ReadString();
            Country = reader.ReadString();
            RookieYear = reader.ReadString();
            LastYear = reader.ReadString();
            Inches = reader.ReadString();
            Pounds = reader.ReadString();
            Number = reader.ReadString();
            Make = reader.ReadString();
            Starts = reader.ReadString();
            Top5 = reader.ReadString();
            Top10 = reader.ReadString();
            Top15 = reader.ReadString();
            Top20 = reader.ReadString();
            DidNotFinish = reader.ReadString();
            LapsLed = reader.ReadString();
            LapsCompleted = reader.ReadString();
            GrandPrixPoints = reader.ReadString();
            Bonus = reader.ReadString();
            Rank = reader.ReadString();
            PrevRank = reader.ReadString();
            Wins = reader.ReadString();
            Poles = reader.ReadString();
            PointsBack = reader.ReadString();
            return true;
        }

        #endregion
    }
}
