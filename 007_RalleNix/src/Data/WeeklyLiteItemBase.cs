/*
 * Base for one game: the away and home teams are resolved through the team lookup, and the time is
 * kept as a string. The binary layout is the away TeamID, the home TeamID and then the time. Load
 * turns the IDs back into teams through _iTeamLookup, so an instance to be loaded needs the
 * constructor that takes the lookup. Subclasses append their own fields after calling the base
 * methods.
 */
using System.IO;

using static RalleNix.Data.SportsConstants;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Data
{
	public class WeeklyLiteItemBase : RalleNix.Interfaces.ISerializable
	{
		#region Data
		protected Team _AwayTeam;
		protected Team _HomeTeam;
		public RalleNix.Data.Team AwayTeam
		{
			get { return _AwayTeam; }
		}
		public RalleNix.Data.Team HomeTeam
		{
			get { return _HomeTeam; }
		}
		public string Time
		{
			get { return _Time; }
		}

		protected string _Time = string.Empty;
		public string Date = string.Empty;

		protected ISupportTeamLookup _iTeamLookup;
		#endregion	// Data

		#region Lifetime
		/// <summary>
		/// Leaves _iTeamLookup null. Subclass text constructors that chain here assign it
		/// themselves.
		/// </summary>
		public WeeklyLiteItemBase()
		{
		}
		public WeeklyLiteItemBase(ISupportTeamLookup iTeamLookup)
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

		#region Virtual load and save functions
		protected virtual void Load(BinaryReader reader, string version)
		{
			string abbrev;
			abbrev = reader.ReadString();
			this._AwayTeam = _iTeamLookup.GetTeam(abbrev);

			abbrev = reader.ReadString();
			this._HomeTeam = _iTeamLookup.GetTeam(abbrev);

			this._Time = reader.ReadString();
		}

		/// <summary>
		/// Both teams must be set, because their TeamID values are read here. The field order must
		/// match Load.
		/// </summary>
		protected virtual void Save(BinaryWriter writer)
		{
			writer.Write(_AwayTeam.TeamID);
			writer.Write(_HomeTeam.TeamID);
			writer.Write(_Time);
		}
		#endregion	// Virtual load and save functions
	}
}
