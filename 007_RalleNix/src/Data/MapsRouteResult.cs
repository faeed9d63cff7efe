/*
 * Holds a route result of totals, street side, units and a list of legs, and writes it to and
 * reads it back from a binary stream. Deserialize must read fields in exactly the order Serialize
 * writes them, and each leg handles its own fields.
 */
using System;
using System.Collections.Generic;

using System.IO;

using RalleNix.Interfaces;

namespace RalleNix.Data
{
    public class MapsRouteResult : ISerializable
    {
        public string TotalLength = String.Empty;
        public string TotalDuration = String.Empty;
        public string StreetSide = String.Empty;
        public string Units = String.Empty;

        public List<MapsRouteResultLeg> Legs = new List<MapsRouteResultLeg>();

        #region ISerializable Members

        /// <summary>
        /// Always returns true.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            writer.Write(this.TotalLength);
            writer.Write(this.TotalDuration);
            writer.Write(this.StreetSide);
            writer.Write(this.Units);

            // The leg count goes before the legs so that Deserialize knows how many to read back.
            writer.Write(this.Legs.Count);
            for (int i = 0; i < this.Legs.Count; i++)
            {
                (this.Legs[i]).Serialize(writer);
            }

            return true;
        }

        public bool Deserialize(BinaryReader reader, string version)
        {
            bool retVal = true;

            try
            {
                this.TotalLength = reader.ReadString();
                this.TotalDuration = reader.ReadString();
                this.StreetSide = reader.ReadString();
                this.Units = reader.ReadString();
                int size = reader.ReadInt32();
                // A negative count makes this throw, and the catch below turns that into a false
                // result.
                this.Legs.Capacity = size;
                // Reading stops after the first leg that reports failure, but that leg has already
                // been added to Legs.
                for (int i = 0; i < size && retVal != false; i++)
                {
                    MapsRouteResultLeg leg = new MapsRouteResultLeg();
                    if (leg != null)
                    {
                        retVal = leg.Deserialize(reader, version);
                        Legs.Add(leg);
                    }
                }
            }
            catch
            {
                // Any exception, such as the stream ending early, gives false, and fields read
                // before the failure keep their new values.
                retVal = false;
            }

            return retVal;
        }

        #endregion
    }
}
