/*
 * Holds one schedule per team. The list is built either from an array of text lines by
 * LoadSchedules or from a binary stream, and GetTeamSchedule finds an entry by team ID. Serialize
 * writes the count and then each schedule. Deserialize reads the same layout and appends to
 * whatever the list already holds.
 */
using System;
using System.IO;
using System.Collections.Generic;

using static RalleNix.Data.SportsConstants;
using RalleNix.Miscellaneous;

namespace RalleNix.Data
{
	public class TeamSchedules : RalleNix.Interfaces.ISerializable
	{
		#region Data
		private RalleNix.Interfaces.ISupportTeamLookup _iTeamLookup;
		public List<TeamSchedule> TeamSchedulesList = new List<TeamSchedule>();
		#endregion	// Data

		#region Lifetime
		public TeamSchedules(RalleNix.Interfaces.ISupportTeamLookup iTl)
		{
			_iTeamLookup = iTl;
		}
		#endregion	// Lifetime

		public bool LoadSchedules(string[] data)
		{
			int i = 0;

			// If cannot find expected stanza, not a valid file
			if (data[i++].IndexOf("start") == -1)
			{
				return false;
			}

			//Check for out of season
			if (data[i++].IndexOf("out-season") == 0)
			{
				return false;
			}

			TeamSchedulesList.Clear();
			i = 4;
			string stanza = data[i++];

			if (stanza.IndexOf("teams-") == 0)
			{
				int index = stanza.LastIndexOf("-");
				short numTeams = Utility.ParseShort(stanza.Substring(index + 1));

				for (short ii=0; ii<numTeams; ii++)
				{
					// A team ID line comes before each schedule. The TeamSchedule constructor then
					// moves i past the lines it consumes, so the next schedule starts where that
					// one ended.
					i++;	// skip Team ID
					TeamSchedule inst = new TeamSchedule(_iTeamLookup, data, ref i);
					TeamSchedulesList.Add(inst);
				}
			}
			return true;
		}

		/// <summary>
		/// Linear scan that returns the first schedule whose team has this ID, or null if none
		/// does.
		/// </summary>
		public TeamSchedule GetTeamSchedule(string teamID)
		{
			foreach(TeamSchedule sched in TeamSchedulesList)
			{
				if (sched.Team_.TeamID == teamID)
					return sched;
			}
			return null;
		}

		#region ISerializable
		public bool Serialize(BinaryWriter writer)
		{
			writer.Write(TeamSchedulesList.Count);
			foreach (TeamSchedule team in TeamSchedulesList)
			{
				team.Serialize(writer);
			}
			return true;
		}

		public bool Deserialize(BinaryReader reader, string version)
		{
			int count = reader.ReadInt32();
			for (int ii=0; ii<count; ii++)
			{
				TeamSchedule inst = new TeamSchedule(_iTeamLookup);
				inst.Deserialize(reader, version);
				TeamSchedulesList.Add(inst);
			}
			return true;
		}
		#endregion	// ISerializable
	}
}
