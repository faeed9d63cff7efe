using System;
using System.IO;

using RalleNix.Interfaces;

namespace RalleNix.Data
{
    /// <summary>
    /// One slot of the custom auto-update schedule: a time of day and the weekdays it runs on,
    /// indexed by System.DayOfWeek (Sunday at 0). A new slot runs on no day.
    /// </summary>
    public class AutoUpdateCustom : ISerializable
    {
        public TimeSpan StartTime = TimeSpan.Zero;
        public bool[] DayOfWeek = new bool[7];

        #region ISerializable Members
        /// <summary>
        /// StartTime as text (as ExpressSettings stores BeginTime), then the seven day flags.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            writer.Write(StartTime.ToString());
            for (int i = 0; i < 7; i++)
            {
                writer.Write(DayOfWeek[i]);
            }
            return true;
        }

        public bool Deserialize(BinaryReader reader, string version)
        {
            StartTime = TimeSpan.Parse(reader.ReadString());
            for (int i = 0; i < 7; i++)
            {
                DayOfWeek[i] = reader.ReadBoolean();
            }
            return true;
        }
        #endregion
    }
}
