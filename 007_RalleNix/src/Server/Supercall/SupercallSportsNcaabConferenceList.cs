/*
 * Parses an NCAAB conference list reply for feed "bs_ncaab", replacing
 * SportsCache.NCAABConferenceList and marking the NCAAB cache dirty.
 */
using System;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Server.Supercall
{
	/// <summary>
	/// Summary description for SupercallSportsNcaabConferenceList.
	/// </summary>
	public class SupercallSportsNcaabConferenceList : SupercallSportsConferenceListBase
	{
		public SupercallSportsNcaabConferenceList() : base("bs_ncaab")
		{
		}

		protected override void ProcessData(string[] items)
		{
			string sItem1 = items[1];
			// Field 1 must start with "confs-", e.g. "confs-12" gives 12 conferences, each read in
			// a block of Conference.NumberDataFields from field 2; any other header changes
			// nothing.
			if (sItem1.IndexOf("confs-") == 0)
			{
				int nTeamIndex = sItem1.IndexOf("-");
				short numItems = Convert.ToInt16(sItem1.Substring(nTeamIndex+1));

				SportsCache.NCAABConferenceList.Clear();
				for (short ndx=0; ndx < numItems; ndx++)
				{
					Conference conference = new Conference(items, ndx * Conference.NumberDataFields + 2);
					SportsCache.NCAABConferenceList.Add(conference);
				}

				SportsCache.Instance.SetDirty("NCAAB");
			}
		}
	}
}
