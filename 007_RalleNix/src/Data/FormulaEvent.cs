/*
 * Loads race event records from a flat text array and stores them in binary form, in the same way
 * as the driver list. FormulaEvents.LoadEvents reads a count and passes a shared ref offset to the
 * FormulaEvent constructor for each record. Each constructor call moves the offset 18 entries.
 * Serialize and Deserialize pass a count followed by 17 strings per event, in one fixed order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RalleNix.Interfaces;
using RalleNix.Controls;

namespace RalleNix.Data
{
    public class FormulaEvents : ISerializable
    {
        public List<FormulaEvent> Events = new List<FormulaEvent>();

        #region Helper functions

        /// <summary>
        /// Consumes two skipped entries, one count entry, then 18 entries per event. Offset is left
        /// just past the last one. Example: starting at 10 with a count of 2, offset is 13 after
        /// the header and 13 + 36 = 49 on return.
        /// </summary>
        public void LoadEvents(string[] data, ref int offset)
        {
            Events.Clear();

            // Skip Variable String Announcement
            offset += 2;

            // Get number of records            
            string Temp = data[offset++];
            // Takes the digits after the first '-', or the whole entry when there is none.
            // Non-numeric text throws FormatException, and zero or a negative count leaves Events
            // empty.
            Int16 cRecords = Convert.ToInt16(Temp.Substring(Temp.IndexOf("-") + 1));
            for (Int16 i = 0; i < cRecords; i++)
            {
                FormulaEvent Event = new FormulaEvent(data, ref offset);
                Events.Add(Event);
            }

            // Runs only when every event parsed, so a failed load leaves the cache mark unset.
            SportsCache.Instance.SetDirty("AUTO");
        }

        #endregion

        #region ISerializable Members        

        public bool Serialize(BinaryWriter writer)
        {
            writer.Write(Events.Count);
            foreach (FormulaEvent a in Events)
            {
                a.Serialize(writer);
            }
            return true;
        }

        /// <summary>
        /// Adds to the existing list rather than replacing it. A truncated stream throws
        /// EndOfStreamException with the events read so far already added.
        /// </summary>
        public bool Deserialize(BinaryReader reader, string version)
        {
            int cnt = reader.ReadInt32();
            for (int i = 0; i < cnt; i++)
            {
                FormulaEvent Event = new FormulaEvent();
                Event.Deserialize(reader, version);
                Events.Add(Event);
            }
            return true;
        }

        #endregion
    }

    public class FormulaEvent : ISerializable
    {
        public string EventId           = string.Empty;
        public string RaceCode          = string.Empty;
        public string RaceName          = string.Empty;
        public string TrackName         = string.Empty;
        public string Date              = string.Empty;
        public string StartTime         = string.Empty;
        public string Laps              = string.Empty;
        public string Miles             = string.Empty;
        public string GrandPrixPoints   = string.Empty;
        public string Status            = string.Empty;
        public string PrevWinnerFirstName  = string.Empty;
        public string PrevWinnerLastName  = string.Empty;
        public string TV                = string.Empty;
        public string FastestSpeed      = string.Empty;
        public string PoleSpeed         = string.Empty;
        public string FastestTime       = string.Empty;
        public string PollTime          = string.Empty;

        public FormulaEvent()
        {
        }

        /// <summary>
        /// Skips one entry, then reads 17 fields in declaration order. Their positions in data are
        /// fixed, so inserting a field shifts all later ones and every following event.
        /// </summary>
        public FormulaEvent(string[] data, ref int offset)
        {
            offset++; // Skip Variable Info Announcement

            EventId = data[offset++];
            RaceCode = data[offset++];
            RaceName = data[offset++];
            TrackName = data[offset++];
            Date = data[offset++];
            StartTime = data[offset++];
            Laps = data[offset++];
            Miles = data[offset++];
            GrandPrixPoints = data[offset++];
            Status = data[offset++];
            PrevWinnerFirstName = data[offset++];
            PrevWinnerLastName = data[offset++];
            TV = data[offset++];
            FastestSpeed = data[offset++];
            PoleSpeed = data[offset++];
            FastestTime = data[offset++];
            PollTime = data[offset++];
        }

        #region ISerializable Members

        /// <summary>
        /// The order here is the stream format. Deserialize reads the same 17 strings back in this
        /// sequence, and a null field makes Write throw ArgumentNullException.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            writer.Write(EventId);
            writer.Write(RaceCode);
            writer.Write(RaceName);
            writer.Write(TrackName);
            writer.Write(Date);
            writer.Write(StartTime);
            writer.Write(Laps);
            writer.Write(Miles);
            writer.Write(GrandPrixPoints);
            writer.Write(Status);
            writer.Write(PrevWinnerFirstName);
            writer.Write(PrevWinnerLastName);
            writer.Write(TV);
            writer.Write(FastestSpeed);
            writer.Write(PoleSpeed);
            writer.Write(FastestTime);
            writer.Write(PollTime);

            return true;
        }

        /// <summary>
        /// The read order must match Serialize exactly; no markers let a mismatch be detected.
        /// version is accepted but unused here.
        /// </summary>
        public bool Deserialize(BinaryReader reader, string version)
        {
            EventId = reader.ReadString();
            RaceCode = reader.ReadString();
            RaceName = reader.ReadString();
            TrackName = reader.ReadString();
            Date = reader.ReadString();
            StartTime = reader.ReadString();
            Laps = reader.ReadString();
            Miles = reader.ReadString();
            GrandPrixPoints = reader.ReadString();
            Status = reader.ReadString();
            PrevWinnerFirstName = reader.ReadString();
            PrevWinnerLastName = reader.ReadString();
            TV = reader.ReadString();
            FastestSpeed = reader.ReadString();
            PoleSpeed = reader.ReadString();
            FastestTime = reader.ReadString();
            PollTime = reader.ReadString();


            return true;
        }

        #endregion
    }
}
