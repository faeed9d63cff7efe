using System;
using System.IO;

namespace Answers.Data
{
    /// <summary>
    /// Contains the ID of the Word used to look up the definition,
    /// and the Word itself.
    /// </summary>
    public class DictionaryIndexEntry : RalleNix.Interfaces.ISerializable
    {
        /// <summary>
        /// The ID of the Word used to look up the Definition entry
        /// </summary>
        public int ID = -1;

        /// <summary>
        /// The word itself
        /// </summary>
        public string Word
        {
            get
            {
                return _word;
            }
            set
            {
                // Strips every middle-dot syllable separator, so "ab·so·lute" is stored as
                // "absolute". A null value throws here, because Replace is called on it.
                _word = value.Replace('·'.ToString(),string.Empty);
            }
        }
        protected string _word = string.Empty;

        /// <summary>
        /// Creates an empty
        /// </summary>
        public DictionaryIndexEntry()
        {
            ID = -1;
            Word = string.Empty;
        }
        /// <summary>
        /// Creates a DictionaryIndexEntry with the given ID and word
        /// </summary>
        public DictionaryIndexEntry(int id, string word)
        {
            ID = id;
            Word = word;
        }
        /// <summary>
        /// Gets the Word
        /// </summary>
        /// <returns>The Word itself</returns>
        public override string ToString()
        {
            return Word;
        }
        /// <summary>
        /// Serializes the entry
        /// </summary>
        public virtual bool Serialize(BinaryWriter writer)
        {
            // Writes a 4-byte ID, then the length-prefixed word. Deserialize reads them back in
            // this same order.
            writer.Write(ID);
            writer.Write(Word);
            return true;
        }
        /// <summary>
        /// Deserializes the entry
        /// </summary>
        public virtual bool Deserialize(BinaryReader reader, string version)
        {
            ID = reader.ReadInt32();
            // Goes through the Word setter, so any separator dots in the stream are stripped
            // again.
            Word = reader.ReadString();
            return true;
        }
    }
}
