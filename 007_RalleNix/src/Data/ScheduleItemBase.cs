using System;
using System.IO;

namespace RalleNix.Data
{
	/// <summary>
	/// base class to contain individual schedule data item
	/// </summary>
	public class ScheduleItemBase : RalleNix.Interfaces.ISerializable
	{
		#region Data
		protected string _Date = string.Empty;
		protected Team _Opponent;
		protected bool _HomeGame;
		private Interfaces.ISupportTeamLookup _iTeamLookup;
		#endregion	// Data

		#region Interface
		public string Date
		{
			get { return _Date; }
			set { _Date = value; }
		}
		public Team Opponent
		{
			get { return _Opponent; }
			set { _Opponent = value; }
		}
		public bool HomeGame
		{
			get { return _HomeGame; }
			set { _HomeGame = value; }
		}
		#endregion	// Interface

		#region Lifetime
		public ScheduleItemBase(Interfaces.ISupportTeamLookup iTeamLookup)
		{
			_iTeamLookup = iTeamLookup;
		}
		#endregion	// Lifetime

		#region Internal processing
		/// <summary>
		/// An opponent starting with "AT " is an away game, and the rest is trimmed, so "AT BOS"
		/// gives an away game against BOS. Anything else is taken as a home game against the whole
		/// string.
		/// </summary>
		protected void ParseOpponent(string opponent)
		{
			if (opponent.StartsWith("AT "))
			{
				_HomeGame = false;
				opponent = opponent.Substring(opponent.IndexOf("AT")+2).Trim();
			}
			else
			{
				_HomeGame = true;
			}
			_Opponent = _iTeamLookup.GetTeam(opponent);
		}
		#endregion	// Internal processing

		#region Load and Save
		/// <summary>
		/// The opponent must be non-null when saving, since only its TeamID is stored; Load looks
		/// the opponent up again by that ID.
		/// </summary>
		protected virtual void Save(BinaryWriter writer)
		{
			writer.Write(_Date);
			writer.Write(_Opponent.TeamID);
			writer.Write(_HomeGame);
		}
		protected virtual void Load(BinaryReader reader, string version)
		{
			_Date = reader.ReadString();
			_Opponent = _iTeamLookup.GetTeam(reader.ReadString());
			_HomeGame = reader.ReadBoolean();
		}
		#endregion	// Load and Save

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
	}
}
