/*
 * Keeps one shared cache of keyed objects stored in the "anything" cache file through
 * CacheFileTool. Each value is written as its type name and ToString text. On load, string values
 * come back directly, while others stay as raw text until Retrieve is given the name of a parser
 * registered with AddDataFormat. The single instance loads the file on first access, and
 * SaveToCache must be called to write it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;

namespace RalleNix.Data
{
    /// <summary>
    /// Holds either live data or, after loading, the raw text and type name waiting to be parsed.
    /// </summary>
    class AnythingCacheItem : Interfaces.ISerializable
    {
        public string key = string.Empty;
        public object data = null;
        public string raw = string.Empty;
        public string datatype = string.Empty;

        /// <summary>
        /// Layout is key, type name, text. An unparsed entry writes back its stored type and raw
        /// text, so it survives a save unchanged.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            writer.Write(key);
            if (data == null)
            {
                writer.Write(datatype);
                writer.Write(raw);
            }
            else
            {
                writer.Write(data.GetType().Name);
                writer.Write(data.ToString());
            }
            return true;
        }

        /// <summary>
        /// Reads the same three strings; only "string" or "String" values become data at once, and
        /// Type.Name of System.String is "String".
        /// </summary>
        public bool Deserialize(BinaryReader reader, string version)
        {
            key = reader.ReadString();
            datatype = reader.ReadString();
            raw = reader.ReadString();
            switch (datatype)
            {
                case "string":
                case "String":
                    data = raw;
                    raw = string.Empty;
                    break;
            }
            return true;
        }
    }

    public class AnythingCache : Interfaces.ISerializable
    {
        private static AnythingCache _SingleInstance = null;
        /// <summary>
        /// The first get creates the instance and loads the file; later gets return that same
        /// object.
        /// </summary>
        public static AnythingCache Instance
        {
            get
            {
                if (_SingleInstance == null)
                {
                    _SingleInstance = new AnythingCache();
                    _SingleInstance.LoadFromCache();
                }

                return _SingleInstance;
            }
        }

        Dictionary<string, AnythingCacheItem> Items = new Dictionary<string, AnythingCacheItem>();
        Dictionary<string, Interfaces.IDeserializeAnything> Formats = new Dictionary<string, Interfaces.IDeserializeAnything>();

        protected AnythingCache()
        {
        }

        protected void LoadFromCache()
        {
            CacheFileTool ch = new CacheFileTool(CacheFileTool.CalcCacheFileName("anything"));
            ch.Load(this);
        }

        public void SaveToCache()
        {
            CacheFileTool ch = new CacheFileTool(CacheFileTool.CalcCacheFileName("anything"));
            ch.Save(this);
        }

        /// <summary>
        /// Objects that do not implement IDeserializeAnything are ignored. The key is the parser
        /// object's own class name, so a parser of class FooParser is used by Retrieve(key,
        /// "FooParser"); registering another of the same class replaces it.
        /// </summary>
        public void AddDataFormat(object format)
        {
            RalleNix.Interfaces.IDeserializeAnything desAnything = format as RalleNix.Interfaces.IDeserializeAnything;
            if( desAnything != null )
            {
                string typename = format.GetType().Name;
                Formats[typename] = desAnything;
            }
        }

        /// <summary>
        /// An existing entry keeps its old type name and only swaps its data. A new entry calls
        /// GetType on data, so data must not be null.
        /// </summary>
        public void Replace(string key, object data)
        {
            AnythingCacheItem aci;
            if (Items.ContainsKey(key))
            {
                aci = Items[key];
                aci.data = data;
            }
            else
            {
                aci = new AnythingCacheItem();
                aci.key = key;
                aci.datatype = data.GetType().Name;
                aci.data = data;
                Items[key] = aci;
            }
        }

        /// <param name="typedesc">If the data was not serialized and deserialized,
        /// you can pass an empty string for this argument.</param>
        public object Retrieve(string key, string typedesc)
        {
            // Returns null for an unknown key. If the entry is unparsed and typedesc names no
            // registered parser, null is returned and the raw text is kept, so a later call with
            // the right name can still parse it.
            if (Items.ContainsKey(key))
            {
                AnythingCacheItem aci = Items[key];
                if (aci.data == null && Formats.ContainsKey(typedesc))
                {
                    // We need to deserialize it.
                    aci.data = Formats[typedesc].DeserializeThis(aci.raw);
                    aci.raw = string.Empty;
                }
                return aci.data;
            }
            return null;
        }

        #region ISerializable
        public bool Serialize(BinaryWriter writer)
        {
            // Writes the entry count followed by each entry in the layout of
            // AnythingCacheItem.Serialize.
            writer.Write(Items.Count);
            foreach( AnythingCacheItem aci in this.Items.Values )
            {
                aci.Serialize(writer);
            }
            return true;
        }

        /// <summary>
        /// Adds to the existing entries instead of replacing them; a key read twice keeps its last
        /// entry.
        /// </summary>
        public bool Deserialize(BinaryReader reader, string version)
        {
            int cnt = reader.ReadInt32();
            for( int r=0; r<cnt; r++ )
            {
                AnythingCacheItem aci = new AnythingCacheItem();
                aci.Deserialize(reader, version);
                Items[aci.key] = aci;
            }
            return true;
        }
        #endregion
    }
}
