/*
 * Defines two schedule entry kinds built on ScheduleItemBase: a played game with result, score and
 * record, and an upcoming game with time, doubleheader flag and note. Each can be parsed from a
 * token array through a shared ref offset. Each overrides Save and Load to write and read its own
 * fields after the base fields, so the binary layout is base data followed by the subclass data.
 */
using System.IO;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Data
{
	public class ScheduleItemPast : ScheduleItemBase, ISerializable
	{
		private string _Score = string.Empty;
		public string Score
		{
			get { return _Score; }
			set { _Score = value; }
		}

		private string _WL = string.Empty;
		public string WL
		{
			get { return _WL; }
			set { _WL = value; }
		}

		private string _Record = string.Empty;
		public string Record
		{
			get { return _Record; }
			set { _Record = value; }
		}

		public ScheduleItemPast(ISupportTeamLookup iTeamLookup) : base(iTeamLookup)
		{
		}
		
		/// <summary>
		/// Reads six tokens in order: a skipped index, the date, the opponent (handed to
		/// ParseOpponent), the W/L result, the score and the record. offset ends just past the
		/// record.
		/// </summary>
		public ScheduleItemPast(ISupportTeamLookup iTeamLookup, string[] data, ref int offset) : base(iTeamLookup)
		{
			++offset; // skip past schedule items index
			
			_Date = data[offset++];
			
			string opponent = data[offset++];
			ParseOpponent(opponent);

			_WL = data[offset++];
			_Score = data[offset++];
			_Record = data[offset++];
		}

		protected override void Save(BinaryWriter writer)
		{
			base.Save(writer);
			// The binary order is Score, WL, Record, which differs from the text order, and Load
			// must mirror it.
			writer.Write(_Score);
			writer.Write(_WL);
			writer.Write(_Record);
		}
		
		protected override void Load(BinaryReader reader, string version)
		{
			base.Load(reader, version);
			_Score = reader.ReadString();
			_WL = reader.ReadString();
			_Record = reader.ReadString();
		}
	}

	public class ScheduleItemFuture : ScheduleItemBase
	{
		private string _Time = string.Empty;
		public string Time
		{
			get { return _Time; }
			set { _Time = value; }
		}

		private bool _DoubleHeader = false;
		public bool DoubleHeader
		{
			get { return _DoubleHeader; }
			set { _DoubleHeader = value; }
		}

		private string _NoteOrLocInfo = string.Empty;
		public string NoteOrLocInfo
		{
			get { return _NoteOrLocInfo; }
			set { _NoteOrLocInfo = value; }
		}

		public ScheduleItemFuture(ISupportTeamLookup iTeamLookup) : base(iTeamLookup)
		{
		}

		/// <summary>
		/// Reads six tokens in order: a skipped index, the date, the time, the opponent, the
		/// doubleheader flag and the note.
		/// </summary>
		public ScheduleItemFuture(ISupportTeamLookup iTeamLookup, string[] data, ref int offset) : base(iTeamLookup)
		{
			++offset; // skip future schedule items index
			
			_Date = data[offset++];
			_Time = data[offset++];
			
			string opponent = data[offset++];
			ParseOpponent(opponent);

			// Only "Y", in any case, counts as a doubleheader; "N", an empty token or anything
			// else gives false.
			_DoubleHeader = (string.Compare("Y", data[offset++], true) == 0);
			_NoteOrLocInfo = data[offset++];
		}

		protected override void Save(BinaryWriter writer)
		{
			base.Save(writer);
			writer.Write(_Time);
			// Written as a bool, so Load must use ReadBoolean at the same position.
			writer.Write(_DoubleHeader);
			writer.Write(_NoteOrLocInfo);
		}

		protected override void Load(BinaryReader reader, string version)
		{
			base.Load(reader, version);
			_Time = reader.ReadString();
			_DoubleHeader = reader.ReadBoolean();
			_NoteOrLocInfo = reader.ReadString();
		}
	}
}
