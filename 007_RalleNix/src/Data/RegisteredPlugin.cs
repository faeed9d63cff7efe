using System;
using System.IO;

using RalleNix.Interfaces;

namespace RalleNix.Data
{
    /// <summary>
    /// One channel registered with Express: its alias, the texts and images of its tile, whether
    /// Update all fetches it, and where its cache file lives. Only the user's choices (Update and
    /// CacheLoc) are kept in the preferences file; the rest comes from the registration in
    /// ExpressSettings.
    /// </summary>
    public class RegisteredPlugin : ISerializable
    {
        /// <summary>
        /// Stored as an int in the preferences file, so existing members keep their values.
        /// </summary>
        public enum CacheLocationEnum
        {
            MainMemory = 0,
            StorageCard
        }

        public string Alias = string.Empty;
        public string Shortdesc = string.Empty;
        public string Longdesc1 = string.Empty;
        public string Longdesc2 = string.Empty;
        public string SmallImage = string.Empty;
        public string LargeImage = string.Empty;
        /// <summary>
        /// Whether the channel has content to fetch at all, as registered.
        /// </summary>
        public readonly bool Updatable;
        /// <summary>
        /// Whether Update all and the background update fetch this channel.
        /// </summary>
        public bool Update;
        public CacheLocationEnum CacheLoc = CacheLocationEnum.MainMemory;

        public RegisteredPlugin()
        {
        }

        public RegisteredPlugin(string alias, string shortdesc, string longdesc1, string longdesc2,
            string smallImage, string largeImage, bool update, bool updatable)
        {
            Alias = alias;
            Shortdesc = shortdesc;
            Longdesc1 = longdesc1;
            Longdesc2 = longdesc2;
            SmallImage = smallImage;
            LargeImage = largeImage;
            Update = update;
            Updatable = updatable;
        }

        #region ISerializable Members
        /// <summary>
        /// Alias first, so the reader can find the registered plugin the choices belong to.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            writer.Write(Alias);
            writer.Write(Update);
            writer.Write((int)CacheLoc);
            return true;
        }

        public bool Deserialize(BinaryReader reader, string version)
        {
            Alias = reader.ReadString();
            Update = reader.ReadBoolean();
            CacheLoc = (CacheLocationEnum)reader.ReadInt32();
            return true;
        }
        #endregion
    }
}
