/*
 * Keeps a snapshot of the Dictionary page's search state so the page can step back and forward
 * through earlier searches. LoadFromSettings copies the state shown on screen out of the static
 * DictionarySettings into this item. CopyToSettings writes it back into DictionarySettings.
 * Serialize and Deserialize store the same fields with a BinaryWriter and BinaryReader, and both
 * must handle the fields in the same order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace Answers.Data {
    /// <summary>
    /// Caches the results of a dictionary search for use with the back/forward button funtionality
    /// of the Dictionary page.
    /// </summary>
    public class HistoryItem : ISerializable
    {
        public List<DictionaryIndexEntry> ItemsBefore = new List<DictionaryIndexEntry>();
        public List<DictionaryIndexEntry> ItemsAfter = new List<DictionaryIndexEntry>();

        public string SearchWord = string.Empty;
        /// <summary>
        /// These start as entries built from -1 and empty strings, so a newly constructed item can
        /// be copied or serialized without null checks on these fields.
        /// </summary>
        public DictionaryDefinitionEntry ClosestWord = new DictionaryDefinitionEntry(-1, string.Empty, string.Empty);
        public DictionaryDefinitionEntry NOADWord = new DictionaryDefinitionEntry(-1, string.Empty, string.Empty);
        public DictionaryDefinitionEntry AWTWord = new DictionaryDefinitionEntry(-1, string.Empty, string.Empty);

        /// <summary>
        /// Copies the cached values to the global values used on screen
        /// </summary>
        public void CopyToSettings()
        {
            // The settings lists are emptied first so that the cached entries replace the
            // on-screen ones instead of being appended to them.
            DictionarySettings.ItemsBefore.Clear();
            DictionarySettings.ItemsAfter.Clear();

            DictionaryIndexEntry tmp;

            foreach (DictionaryIndexEntry e in this.ItemsBefore)
            {
                // Each entry is rebuilt from its ID and Word, so only those two values carry over
                // to the settings list.
                tmp = new DictionaryIndexEntry(e.ID, e.Word);
                DictionarySettings.ItemsBefore.Add(tmp);
            }

            foreach (DictionaryIndexEntry e in this.ItemsAfter)
            {
                tmp = new DictionaryIndexEntry(e.ID, e.Word);
                DictionarySettings.ItemsAfter.Add(tmp);
            }

            DictionarySettings.SearchWord = this.SearchWord;

            // The values are written field by field into the entry that DictionarySettings already
            // holds, rather than assigning this item's entry object to it.
            DictionarySettings.ClosestWord.ID = this.ClosestWord.ID;
            DictionarySettings.ClosestWord.Word = this.ClosestWord.Word;
            DictionarySettings.ClosestWord.Definition = this.ClosestWord.Definition;

            DictionarySettings.NOADWord.ID = this.NOADWord.ID;
            DictionarySettings.NOADWord.Word = this.NOADWord.Word;
            DictionarySettings.NOADWord.Definition = this.NOADWord.Definition;

            DictionarySettings.AWTWord.ID = this.AWTWord.ID;
            DictionarySettings.AWTWord.Word = this.AWTWord.Word;
            DictionarySettings.AWTWord.Definition = this.AWTWord.Definition;

        }

        /// <summary>
        /// Copies the global values used on screen to the cache
        /// </summary>
        public void LoadFromSettings()
        {
            // The cache lists are cleared before refilling, so calling this repeatedly on one item
            // keeps only the latest on-screen lists.
            this.ItemsBefore.Clear();
            this.ItemsAfter.Clear();

            DictionaryIndexEntry tmp;

            foreach (DictionaryIndexEntry e in DictionarySettings.ItemsBefore)
            {
                tmp = new DictionaryIndexEntry(e.ID, e.Word);
                this.ItemsBefore.Add(tmp);
            }

            foreach (DictionaryIndexEntry e in DictionarySettings.ItemsAfter)
            {
                tmp = new DictionaryIndexEntry(e.ID, e.Word);
                this.ItemsAfter.Add(tmp);
            }

            this.SearchWord = DictionarySettings.SearchWord;

            // An empty search word falls back to the Word of NOADWord as this item holds it at
            // this point, because NOADWord is only refreshed from the settings further down.
            if (this.SearchWord.Length == 0) this.SearchWord = this.NOADWord.Word;

            this.ClosestWord.ID = DictionarySettings.ClosestWord.ID;
            this.ClosestWord.Word = DictionarySettings.ClosestWord.Word;
            this.ClosestWord.Definition = DictionarySettings.ClosestWord.Definition;
  
            this.NOADWord.ID = DictionarySettings.NOADWord.ID;
            this.NOADWord.Word = DictionarySettings.NOADWord.Word;
            this.NOADWord.Definition = DictionarySettings.NOADWord.Definition;

            this.AWTWord.ID = DictionarySettings.AWTWord.ID;
            this.AWTWord.Word = DictionarySettings.AWTWord.Word;
            this.AWTWord.Definition = DictionarySettings.AWTWord.Definition;
        }

        /// <summary>
        /// Serializes the cached items to the provided binary writer.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            // before items..
            writer.Write(this.ItemsBefore.Count);

            foreach (DictionaryIndexEntry e in this.ItemsBefore)
            {
                e.Serialize(writer);
            }

            // after items..
            writer.Write(this.ItemsAfter.Count);

            foreach (DictionaryIndexEntry e in this.ItemsAfter)
            {
                e.Serialize(writer);
            }

            // Written after the two lists. BinaryWriter.Write(string) stores a length prefix,
            // which ReadString in Deserialize relies on to read the text back.
            writer.Write(this.SearchWord);
            this.ClosestWord.Serialize(writer);
            this.NOADWord.Serialize(writer);
            this.AWTWord.Serialize(writer);

            // Every path through this method returns true.
            return true;
        }

        /// <summary>
        /// Deserializes the cache contents from the provided binary reader.
        /// The version string is passed on to the individual entries.
        /// </summary>
        public bool Deserialize(BinaryReader reader, string version)
        {
            // Reads the layout that Serialize writes: an Int32 count and that many index entries
            // for the before list, the same for the after list, then the search word and the
            // Closest, NOAD and AWT entries. For example, a cache with 2 before items and 0 after
            // items reads 2, two entries, 0, then the string and the three definition entries.
            int count = reader.ReadInt32();
            // before items.

            for (int i = 0; i < count; ++i)
            {
                DictionaryIndexEntry e = new DictionaryIndexEntry();
                e.Deserialize(reader, version);
                // Entries are appended to the existing list, which is empty on a newly constructed
                // item.
                this.ItemsBefore.Add(e);
            }


            // after items.
            count = reader.ReadInt32();

            for (int i = 0; i < count; ++i)
            {
                DictionaryIndexEntry e = new DictionaryIndexEntry();
                e.Deserialize(reader, version);
                this.ItemsAfter.Add(e);
            }

            this.SearchWord = reader.ReadString();
            // These three entries must be read in the same order Serialize wrote them. Reading
            // them in a different order would put the stored values into the wrong fields.
            this.ClosestWord.Deserialize(reader, version);
            this.NOADWord.Deserialize(reader, version);
            this.AWTWord.Deserialize(reader, version);

            return true;
        }
    }
}
