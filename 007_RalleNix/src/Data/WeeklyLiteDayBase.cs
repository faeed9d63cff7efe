/*
 * Base for one day of weekly games; it holds the date and the team lookup that subclasses use.
 * Serialize and Deserialize only call the virtual Save and Load. Subclasses override those to add
 * their item lists after the date, calling the base version first. The text constructor takes the
 * date from the current line and advances the offset.
 */
using System.IO;

using static RalleNix.Data.SportsConstants;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;


namespace RalleNix.Data
{
	public class WeeklyLiteDayBase : ISerializable
	{
		#region Data
		protected ISupportTeamLookup _iTeamLookup;
		public string Date
		{
			get { return _Date; }
		}

		private string _Date = string.Empty;
		#endregion	//Data

		#region Lifetime
		public WeeklyLiteDayBase(ISupportTeamLookup iTeamLookup, string[] data, ref int offset)
		{
			_iTeamLookup = iTeamLookup;
			_Date = data[offset++];
		}
		public WeeklyLiteDayBase(ISupportTeamLookup iTeamLookup)
		{
			_iTeamLookup = iTeamLookup;
		}
		#endregion	// Lifetime

		#region ISerializable
		public bool Serialize(BinaryWriter writer)
		{
			Save(writer);
			return true;
		}

		public bool Deserialize(BinaryReader reader, string version)
		{
			Load(reader, version);
			return true;
		}
		#endregion	// ISerializable

		#region Virtual load and save methods
		/// <summary>
		/// Writes only the date. Overrides call this first, so the date always leads each day
		/// record, and Load reads it back in the same position.
		/// </summary>
		protected virtual void Save(BinaryWriter writer)
		{
			writer.Write(_Date);
		}
		protected virtual void Load(BinaryReader reader, string version)
		{
			_Date = reader.ReadString();
		}
		#endregion	// Virtual load and save methods
	}
}
