/*
 * Extends an index entry with definition text, which is written to and read from a binary stream
 * after the base fields.
 */
using System.IO;

using RalleNix.Interfaces;

namespace Answers.Data
{
	// ==============================================================================
	// PocketExpress dictionary definition entry.
	public class DictionaryDefinitionEntry : DictionaryIndexEntry, ISerializable
	{
		#region Public Fields

		public string					Definition = string.Empty;

		#endregion
	
		// ==========================================================================
		// Constructor
		public DictionaryDefinitionEntry( int id, string word, string definition )
			:
			base( id, word )
		{
			Definition = definition;
		}

		#region ISerializable Members

        // Serialize the object into a stream
        public override bool Serialize(BinaryWriter writer)
		{
			// The base entry's fields go first and Deserialize reads them first. Both sides must
			// keep the same order, or every later read is misaligned.
			base.Serialize( writer );

			writer.Write( Definition );

			return true;
		}

		// Deserialize from the stream
		public override bool Deserialize(BinaryReader reader, string version)
		{
			base.Deserialize( reader, version );

			Definition = reader.ReadString();

			return true;
		}

		#endregion
	}
}
