/*
 * Holds one team's schedule as lists of past and future games, built from a token array or a
 * binary stream. The team is stored by ID and resolved through the ISupportTeamLookup given at
 * construction, and that lookup is also passed to every schedule item. Text and binary share one
 * layout: the team ID first, then a counted run of past items, then a counted run of future items.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Data
{
	public class TeamSchedule : ISerializable
	{
		private Team _Team = null;
		public Team Team_
		{
			get { return _Team; }
			set { _Team = value; }
		}
		private List<ScheduleItemPast> _ScheduleItemsPast = new List<ScheduleItemPast>();
		public List<ScheduleItemPast> ScheduleItemsPast
		{
			get { return _ScheduleItemsPast; }
			set { _ScheduleItemsPast = value; }
		}
		
		private List<ScheduleItemFuture> _ScheduleItemsFuture = new List<ScheduleItemFuture>();
		public List<ScheduleItemFuture> ScheduleItemsFuture
		{
			get { return _ScheduleItemsFuture; }
			set { _ScheduleItemsFuture = value; }
		}

		private ISupportTeamLookup _iTeamLookup;

		public TeamSchedule(ISupportTeamLookup iTeamLookup)
		{
			_iTeamLookup = iTeamLookup;
		}

		/// <summary>
		/// Expects data[offset] to be the team ID, followed by a count token, that many past rows,
		/// a second count token and that many future rows. offset ends past the last future row.
		/// </summary>
		public TeamSchedule(ISupportTeamLookup iTeamLookup, string[] data, ref int offset)
		{
			_iTeamLookup = iTeamLookup;

			// Team Id (foreign key)
			string teamId = data[offset++];
			_Team = iTeamLookup.GetTeam(teamId);
			
			// Past schedule items
			string schedItems = data[offset++];
			// LastIndexOf means only the text after the final hyphen is parsed as the count; for
			// example, "a-b-3" yields "3".
			int index = schedItems.LastIndexOf("-");
			short schedItemsPast = Utility.ParseShort(schedItems.Substring(index + 1));
			for (int i = 0; i < schedItemsPast; ++i)
			{
				ScheduleItemPast schedItemPast = new ScheduleItemPast(iTeamLookup, data, ref offset);
				_ScheduleItemsPast.Add(schedItemPast);
			}

			// Future schedule items

			schedItems = data[offset++];
			index = schedItems.LastIndexOf("-");
			short schedItemsFuture = Utility.ParseShort(schedItems.Substring(index + 1));
			for (int i = 0; i < schedItemsFuture; ++i)
			{
				ScheduleItemFuture schedItemFuture = new ScheduleItemFuture(iTeamLookup, data, ref offset);
				_ScheduleItemsFuture.Add(schedItemFuture);
			}
		}

		#region ISerializable Members

		/// <summary>
		/// Team_ must be set because its TeamID is written first. Deserialize reads the fields back
		/// in this same order.
		/// </summary>
		public bool Serialize(BinaryWriter writer)
		{
			writer.Write(Team_.TeamID);
			
			writer.Write(_ScheduleItemsPast.Count);
			foreach (ScheduleItemPast item in _ScheduleItemsPast)
				item.Serialize(writer);

			writer.Write(_ScheduleItemsFuture.Count);
			foreach (ScheduleItemFuture item in _ScheduleItemsFuture)
				item.Serialize(writer);

			return true;
		}

		/// <summary>
		/// Appends to the current lists, so it expects a fresh instance from the one-argument
		/// constructor, whose lookup resolves the stored team ID.
		/// </summary>
		public bool Deserialize(BinaryReader reader, string version)
		{
			// Team
			string teamId = reader.ReadString();
			_Team = _iTeamLookup.GetTeam(teamId);

			// Past schedule items
			int count = reader.ReadInt32();
			for (int i = 0; i < count; ++i)
			{
				ScheduleItemPast schedItem = new ScheduleItemPast(_iTeamLookup);
				schedItem.Deserialize(reader, version);
				_ScheduleItemsPast.Add(schedItem);
			}

			// Future schedule items
			count = reader.ReadInt32();
			for (int i = 0; i < count; ++i)
			{
				ScheduleItemFuture schedItem = new ScheduleItemFuture(_iTeamLookup);
				schedItem.Deserialize(reader, version);
				_ScheduleItemsFuture.Add(schedItem);
			}

			return true;
		}

		#endregion
	}
}
