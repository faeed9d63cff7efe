/*
 * Loads NASCAR race events and driver records from a flat string array, and saves or restores them
 * as binary strings. NASCAREvents and NASCARDrivers each skip two leading entries, read a
 * dash-counted header, then build that many items, each of which advances the same ref offset
 * field by field. After a text load, each list is replaced and
 * SportsCache.Instance.SetDirty("AUTO") is called. Binary Deserialize instead appends and sets no
 * flag. Every value is stored as text, and the binary form writes a count followed by each item's
 * strings in declaration order.
 */
using System;
using System.Collections.Generic;

namespace RalleNix.Data
{
    public class NASCAREvents : RalleNix.Interfaces.ISerializable
    {
        /// <summary>
        /// Consumes 3 + 29 × count entries: two skipped entries, the header, then 29 per event. A
        /// header of "events-3" reads three events and moves offset forward by 90.
        /// </summary>
        public void LoadEvents(string[] data, ref int offset)
        {
            Events.Clear();

            offset += 2;
            string header = data[offset++];
            // Convert.ToInt16 throws FormatException if the text after the first dash is not a
            // number, and OverflowException if it lies outside -32768 to 32767. A negative count
            // reads no events.
            short count = Convert.ToInt16(header.Substring(header.IndexOf("-") + 1));
            for (short i = 0; i < count; i++)
            {
                NASCAREvent item = new NASCAREvent(data, ref offset);
                Events.Add(item);
            }

            // Reached only after every event has parsed. If a constructor throws partway, Events
            // keeps the items added so far and the flag is not set.
            SportsCache.Instance.SetDirty("AUTO");
        }

        #region ISerializable Members

        public bool Serialize(System.IO.BinaryWriter writer)
        {
            // The count is written as an Int32 even though the text header was read as a short,
            // and Deserialize reads it back with ReadInt32.
            writer.Write(this.Events.Count);
            foreach (NASCAREvent item in this.Events)
            {
                item.Serialize(writer);
            }

            return true;
        }

        public bool Deserialize(System.IO.BinaryReader reader, string version)
        {
            // Events are appended, not replaced, so any list already held stays in front of the
            // restored ones.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                NASCAREvent item = new NASCAREvent();
                item.Deserialize(reader, version);
                Events.Add(item);
            }

            return true;
        }

        #endregion

        public List<NASCAREvent> Events = new List<NASCAREvent>();
    }
    
    /// <summary>
    /// One race with 28 text fields. The text constructor, Serialize and Deserialize all walk the
    /// fields in the same order, and that shared order is the only link between the feed, the
    /// stream and the fields.
    /// </summary>
    public class NASCAREvent : RalleNix.Interfaces.ISerializable
    {
        public string EventId = String.Empty;
        public string RaceCode = String.Empty;
        public string RaceName = String.Empty;
        public string TrackName = String.Empty;
        public string Date = String.Empty;
        public string StartTime = String.Empty;
        public string Laps = String.Empty;
        public string Miles = String.Empty;
        public string CupPoints = String.Empty;
        public string Purse = String.Empty;
        public string Status = String.Empty;
        public string PrevWinnerFirstName = String.Empty;
        public string PrevWinnerLastName = String.Empty;
        public string TV = String.Empty;
        public string RunTime = String.Empty;
        public string VictoryMargin = String.Empty;
        public string AvgSpeed = String.Empty;
        public string FastestSpeed = String.Empty;
        public string PoleSpeed = String.Empty;
        public string FastestTime = String.Empty;
        public string PollTime = String.Empty;
        public string CautionNumber = String.Empty;
        public string CautionLaps = String.Empty;
        public string RedFlags = String.Empty;
        public string VictoryUnderCaution = String.Empty;
        public string LeadChanges = String.Empty;
        public string LeadChangesDrivers = String.Empty;
        public string UnderCaution = String.Empty;

        public NASCAREvent()
        {
        }

        /// <summary>
        /// Skips one entry, then reads 28 in field order. Starting at offset 0, EventId comes from
        /// index 1 and UnderCaution from index 28, leaving offset at 29. An array shorter than that
        /// throws IndexOutOfRangeException.
        /// </summary>
        public NASCAREvent(string[] data, ref int offset)
        {
            offset++;
            EventId = data[offset++];
            RaceCode = data[offset++];
            RaceName = data[offset++];
            TrackName = data[offset++];
            Date = data[offset++];
            StartTime = data[offset++];
            Laps = data[offset++];
            Miles = data[offset++];
            CupPoints = data[offset++];
            Purse = data[offset++];
            Status = data[offset++];
            PrevWinnerFirstName = data[offset++];
            PrevWinnerLastName = data[offset++];
            TV = data[offset++];
            RunTime = data[offset++];
            VictoryMargin = data[offset++];
            AvgSpeed = data[offset++];
            FastestSpeed = data[offset++];
            PoleSpeed = data[offset++];
            FastestTime = data[offset++];
            PollTime = data[offset++];
            CautionNumber = data[offset++];
            CautionLaps = data[offset++];
            RedFlags = data[offset++];
            VictoryUnderCaution = data[offset++];
            LeadChanges = data[offset++];
            LeadChangesDrivers = data[offset++];
            UnderCaution = data[offset++];
        }

        #region ISerializable Members

        /// <summary>
        /// Each Write(string) puts a length prefix before the text, which is how ReadString in
        /// Deserialize finds where each field ends. Reordering either side shifts every later field
        /// into the wrong member.
        /// </summary>
        public bool Serialize(System.IO.BinaryWriter writer)
        {
            writer.Write(this.EventId);
            writer.Write(this.RaceCode);
            writer.Write(this.RaceName);
            writer.Write(this.TrackName);
            writer.Write(this.Date);
            writer.Write(this.StartTime);
            writer.Write(this.Laps);
            writer.Write(this.Miles);
            writer.Write(this.CupPoints);
            writer.Write(this.Purse);
            writer.Write(this.Status);
            writer.Write(this.PrevWinnerFirstName);
            writer.Write(this.PrevWinnerLastName);
            writer.Write(this.TV);
            writer.Write(this.RunTime);
            writer.Write(this.VictoryMargin);
            writer.Write(this.AvgSpeed);
            writer.Write(this.FastestSpeed);
            writer.Write(this.PoleSpeed);
            writer.Write(this.FastestTime);
            writer.Write(this.PollTime);
            writer.Write(this.CautionNumber);
            writer.Write(this.CautionLaps);
            writer.Write(this.RedFlags);
            writer.Write(this.VictoryUnderCaution);
            writer.Write(this.LeadChanges);
            writer.Write(this.LeadChangesDrivers);
            writer.Write(this.UnderCaution);

            return true;
        }

        /// <summary>
        /// Reads the strings back in Serialize order. The version argument is not consulted, so
        /// there is only one event layout.
        /// </summary>
        public bool Deserialize(System.IO.BinaryReader reader, string version)
        {
            this.EventId = reader.ReadString();
            this.RaceCode = reader.ReadString();
            this.RaceName = reader.ReadString();
            this.TrackName = reader.ReadString();
            this.Date = reader.ReadString();
            this.StartTime = reader.ReadString();
            this.Laps = reader.ReadString();
            this.Miles = reader.ReadString();
            this.CupPoints = reader.ReadString();
            this.Purse = reader.ReadString();
            this.Status = reader.ReadString();
            this.PrevWinnerFirstName = reader.ReadString();
            this.PrevWinnerLastName = reader.ReadString();
            this.TV = reader.ReadString();
            this.RunTime = reader.ReadString();
            this.VictoryMargin = reader.ReadString();
            this.AvgSpeed = reader.ReadString();
            this.FastestSpeed = reader.ReadString();
            this.PoleSpeed = reader.ReadString();
            this.FastestTime = reader.ReadString();
            this.PollTime = reader.ReadString();
            this.CautionNumber = reader.ReadString();
            this.CautionLaps = reader.ReadString();
            this.RedFlags = reader.ReadString();
            this.VictoryUnderCaution = reader.ReadString();
            this.LeadChanges = reader.ReadString();
            this.LeadChangesDrivers = reader.ReadString();
            this.UnderCaution = reader.ReadString();

            return true;
        }

        #endregion
    }

    public class NASCARDrivers : RalleNix.Interfaces.ISerializable
    {
        /// <summary>
        /// Same shape as LoadEvents: two skipped entries, a dash-counted header, then 33 entries
        /// per driver. With "drivers-2", offset advances by 3 + 66 = 69. The list is replaced
        /// before SetDirty is called.
        /// </summary>
        public void LoadDrivers(string[] data, ref int offset)
        {
            Drivers.Clear();

            offset += 2;
            string header = data[offset++];
            // Convert.ToInt16 throws on non-numeric or out-of-range text, which leaves Drivers
            // holding only the items added before the failure.
            short count = Convert.ToInt16(header.Substring(header.IndexOf("-") + 1));
            for (short i = 0; i < count; i++)
            {
                Driver item = new Driver(data, ref offset);
                Drivers.Add(item);
            }

            SportsCache.Instance.SetDirty("AUTO");
        }

        #region ISerializable Members

        public bool Serialize(System.IO.BinaryWriter writer)
        {
            writer.Write(this.Drivers.Count);
            foreach (Driver item in this.Drivers)
            {
                item.Serialize(writer);
            }

            return true;
        }

        public bool Deserialize(System.IO.BinaryReader reader, string version)
        {
            // Drivers are appended to the existing list, and no dirty flag is raised here.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                Driver item = new Driver();
                item.Deserialize(reader, version);
                Drivers.Add(item);
            }

            return true;
        }

        #endregion

        public List<Driver> Drivers = new List<Driver>();
    }

    /// <summary>
    /// Holds 33 text fields, but the text constructor fills only 32. Owner is never set from the
    /// feed, so a driver parsed from text keeps Owner empty, while Serialize and Deserialize still
    /// carry it as the 30th string.
    /// </summary>
    public class Driver : RalleNix.Interfaces.ISerializable
    {
        public string DriverId = String.Empty;
        public string FirstName = String.Empty;
        public string LastName = String.Empty;
        public string Birthday = String.Empty;
        public string City = String.Empty;
        public string State = String.Empty;
        public string Country = String.Empty;
        public string RookieYear = String.Empty;
        public string LastYear = String.Empty;
        public string Inches = String.Empty;
        public string Pounds = String.Empty;
        public string Number = String.Empty;
        public string Make = String.Empty;
        public string Starts = String.Empty;
        public string Top5 = String.Empty;
        public string Top10 = String.Empty;
        public string Top15 = String.Empty;
        public string Top20 = String.Empty;
        public string DidNotFinish = String.Empty;
        public string LapsLed = String.Empty;
        public string LapsCompleted = String.Empty;
        public string Dollars = String.Empty;
        public string CupPoints = String.Empty;
        public string Bonus = String.Empty;
        public string PointsPenalized = String.Empty;
        public string Rank = String.Empty;
        public string PrevRank = String.Empty;
        public string Wins = String.Empty;
        public string OwnerName = String.Empty;
        public string Owner = String.Empty;
        public string OwnerId = String.Empty;
        public string Poles = String.Empty;
        public string PointsBack = String.Empty;

        public Driver() { }

        /// <summary>
        /// Skips one entry and reads 32. In the feed, OwnerName is followed directly by OwnerId,
        /// unlike the binary layout, where Owner sits between them.
        /// </summary>
        public Driver(string[] data, ref int offset)
        {
            offset++;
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
            Dollars = data[offset++];
            CupPoints = data[offset++];
            Bonus = data[offset++];
            PointsPenalized = data[offset++];
            Rank = data[offset++];
            PrevRank = data[offset++];
            Wins = data[offset++];
            OwnerName = data[offset++];
            OwnerId = data[offset++];
            Poles = data[offset++];
            PointsBack = data[offset++];
        }

        /// <summary>
        /// Formats first name, last name and car number: FirstName "A", LastName "B" and Number "7"
        /// give "A B #7". Empty fields keep their spaces, so a new Driver shows "  #".
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0} {1} #{2}", FirstName, LastName, Number);
        }

        #region ISerializable Members

        /// <summary>
        /// Writes 33 strings, Owner included, in declaration order; Deserialize must match it one
        /// for one.
        /// </summary>
        public bool Serialize(System.IO.BinaryWriter writer)
        {
            writer.Write(this.DriverId);
            writer.Write(this.FirstName);
            writer.Write(this.LastName);
            writer.Write(this.Birthday);
            writer.Write(this.City);
            writer.Write(this.State);
            writer.Write(this.Country);
            writer.Write(this.RookieYear);
            writer.Write(this.LastYear);
            writer.Write(this.Inches);
            writer.Write(this.Pounds);
            writer.Write(this.Number);
            writer.Write(this.Make);
            writer.Write(this.Starts);
            writer.Write(this.Top5);
            writer.Write(this.Top10);
            writer.Write(this.Top15);
            writer.Write(this.Top20);
            writer.Write(this.DidNotFinish);
            writer.Write(this.LapsLed);
            writer.Write(this.LapsCompleted);
            writer.Write(this.Dollars);
            writer.Write(this.CupPoints);
            writer.Write(this.Bonus);
            writer.Write(this.PointsPenalized);
            writer.Write(this.Rank);
            writer.Write(this.PrevRank);
            writer.Write(this.Wins);
            writer.Write(this.OwnerName);
            writer.Write(this.Owner);
            writer.Write(this.OwnerId);
            writer.Write(this.Poles);
            writer.Write(this.PointsBack);

            return true;
        }

        /// <summary>
        /// The version argument is ignored, so every stream must hold exactly 33 strings per
        /// driver, in Serialize order.
        /// </summary>
        public bool Deserialize(System.IO.BinaryReader reader, string version)
        {
            this.DriverId = reader.ReadString();
            this.FirstName = reader.ReadString();
            this.LastName = reader.ReadString();
            this.Birthday = reader.ReadString();
            this.City = reader.ReadString();
            this.State = reader.ReadString();
            this.Country = reader.ReadString();
            this.RookieYear = reader.ReadString();
            this.LastYear = reader.ReadString();
            this.Inches = reader.ReadString();
            this.Pounds = reader.ReadString();
            this.Number = reader.ReadString();
            this.Make = reader.ReadString();
            this.Starts = reader.ReadString();
            this.Top5 = reader.ReadString();
            this.Top10 = reader.ReadString();
            this.Top15 = reader.ReadString();
            this.Top20 = reader.ReadString();
            this.DidNotFinish = reader.ReadString();
            this.LapsLed = reader.ReadString();
            this.LapsCompleted = reader.ReadString();
            this.Dollars = reader.ReadString();
            this.CupPoints = reader.ReadString();
            this.Bonus = reader.ReadString();
            this.PointsPenalized = reader.ReadString();
            this.Rank = reader.ReadString();
            this.PrevRank = reader.ReadString();
            this.Wins = reader.ReadString();
            this.OwnerName = reader.ReadString();
            this.Owner = reader.ReadString();
            this.OwnerId = reader.ReadString();
            this.Poles = reader.ReadString();
            this.PointsBack = reader.ReadString();

            return true;
        }

        #endregion
    }
}
