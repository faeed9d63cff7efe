/*
 * Holds one conference's standings for a sport, either its division standings or its wildcard
 * rows, parsed from a flat token array or restored from a binary stream. The parsing constructor
 * picks a Parse method from the sport and standing type. Each Parse method reads a skipped index,
 * the group name and a count token, then passes the shared offset to that many nested standing
 * objects, so each one moves the cursor past its own tokens. Serialize writes the name, the
 * divisions and the wildcard rows with counts, and Deserialize reads them back in the same order,
 * relying on Sport having been set first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Data
{
	/// <summary>
	/// One group in a sport's standings. The per-sport loaders build several of these back to back
	/// from one token array and keep them in static lists.
	/// </summary>
	public class ConferenceStandings : ISerializable
	{
		/// <summary>
		/// Picks the parser in the constructor, and in Deserialize it picks the sport for each
		/// DivisionStandings and for CreateWildCardStanding. Serialize does not write it, so it
		/// must be set by a constructor before Deserialize runs.
		/// </summary>
		public SportsConstants.Sport Sport;
		public string Name = string.Empty;
		/// <summary>
		/// Set only by the parsing constructor and never serialized, so after Deserialize it keeps
		/// the enum's default value.
		/// </summary>
		public SportsConstants.StandingType Type_;

		/// <summary>
		/// Filled by the conference parsers. It stays empty for a wildcard group.
		/// </summary>
		public List<DivisionStandings> DivisionStandingList = new List<DivisionStandings>();

		//Conference wildcards
		public List<StandingBase> WildCardStandingList = new List<StandingBase>();

		/// <summary>
		/// Builds an empty instance for Deserialize. Sport must be supplied here because the stream
		/// does not carry it.
		/// </summary>
		public ConferenceStandings(SportsConstants.Sport sport)
		{
			Sport = sport;
		}

		/// <summary>
		/// Parses one group starting at data[offset] and leaves offset just past its last token, so
		/// the next group can be read from the same array.
		/// </summary>
		public ConferenceStandings(SportsConstants.Sport sport, SportsConstants.StandingType type, string[] data, ref int offset)
		{
			Sport = sport;
			Type_ = type;

			// A combination with no branch, such as WILDCARD for any NCAA sport or a sport not
			// listed here, parses nothing and leaves offset and both lists untouched.
			switch (sport)
			{
				case SportsConstants.Sport.MLB:
					if (type == SportsConstants.StandingType.CONFERENCE)
						ParseMLBConferenceStandings(data, ref offset);
					else if (type == SportsConstants.StandingType.WILDCARD)
						ParseMLBWildCardStandings(data, ref offset);
					break;
				case SportsConstants.Sport.NBA:
					if (type == SportsConstants.StandingType.CONFERENCE)
						ParseNBAConferenceStandings(data, ref offset);
					else if (type == SportsConstants.StandingType.WILDCARD)
						ParseNBAWildCardStandings(data, ref offset);
					break;
				case SportsConstants.Sport.NFL:
					if (type == SportsConstants.StandingType.CONFERENCE)
						ParseNFLConferenceStandings(data, ref offset);
					else if (type == SportsConstants.StandingType.WILDCARD)
						ParseNFLWildCardStandings(data, ref offset);
					break;
				case SportsConstants.Sport.NHL:
					if (type == SportsConstants.StandingType.CONFERENCE)
						ParseNHLConferenceStandings(data, ref offset);
					else if (type == SportsConstants.StandingType.WILDCARD)
						ParseNHLWildCardStandings(data, ref offset);
					break;
				case SportsConstants.Sport.NCAAF: // conference
					if (type == SportsConstants.StandingType.CONFERENCE)
						ParseNCAAFConferenceStandings(data, ref offset);
					break;
				case SportsConstants.Sport.NCAAB: // conference
					if (type == SportsConstants.StandingType.CONFERENCE)
						ParseNCAABConferenceStandings(data, ref offset);
					break;
				case SportsConstants.Sport.NCAAW:
					if (type == SportsConstants.StandingType.CONFERENCE)
						ParseNCAAWConferenceStandings(data, ref offset);
					break;
			}
		}

		/// <summary>
		/// Expects the tokens index, name, "divs-N" and then N division blocks. For example,
		/// "divs-5" gives IndexOf("-") = 4 and Substring(5) = "5", so five DivisionStandings are
		/// built, each moving offset past its own tokens.
		/// </summary>
		private void ParseMLBConferenceStandings(string[] data, ref int offset)
		{
			++offset; // skip the index of the group
			Name = data[offset++]; // name of group (Conference|Division)

			string divs = data[offset++];       //divs-5
			short numDivs = Utility.ParseShort(divs.Substring(divs.IndexOf("-") + 1));

			for (short i = 0; i < numDivs; ++i)
			{
				DivisionStandings divStanding = new DivisionStandings(SportsConstants.Sport.MLB, data, ref offset);
				DivisionStandingList.Add(divStanding);
			}
		}

		/// <summary>
		/// Same header as the conference form, but here the count token gives the number of
		/// wildcard rows that follow. Each row is created and then loaded with the same offset.
		/// </summary>
		private void ParseMLBWildCardStandings(string[] data, ref int offset)
		{
			++offset; // skip the index of the group
			Name = data[offset++]; // name of group (Conference|Division)

			// The text after the first hyphen is the row count, read the same way as the "divs-N"
			// token.
			string groups = data[offset++];       
			short numGroups = Utility.ParseShort(groups.Substring(groups.IndexOf("-") + 1));

			for (short i = 0; i < numGroups; ++i)
			{
				// The constructor only sets the team lookup and reads nothing from data; Load
				// parses the row and advances offset past it.
				MLBWildCardStanding wildCardStanding = new MLBWildCardStanding(data, ref offset);

				wildCardStanding.Load(data, ref offset);

				WildCardStandingList.Add(wildCardStanding);
			}
		}

		/// <summary>
		/// Same layout as the MLB conference parser; only the sport handed to DivisionStandings
		/// differs.
		/// </summary>
		private void ParseNBAConferenceStandings(string[] data, ref int offset)
		{
			++offset; // skip the index of the group
			Name = data[offset++]; // name of group (Conference|Division)

			string divs = data[offset++];       //divs-6
			short numDivs = Utility.ParseShort(divs.Substring(divs.IndexOf("-") + 1));

			for (short i = 0; i < numDivs; ++i)
			{
				DivisionStandings divStanding = new DivisionStandings(SportsConstants.Sport.NBA, data, ref offset);
				DivisionStandingList.Add(divStanding);
			}
		}

		/// <summary>
		/// Mirrors the MLB wildcard parser, using NBAWildCardStanding rows and the same
		/// create-then-Load order.
		/// </summary>
		private void ParseNBAWildCardStandings(string[] data, ref int offset)
		{
			++offset; // skip the index of the group
			Name = data[offset++]; // name of group (Conference|Division)

			string groups = data[offset++];       
			short numGroups = Utility.ParseShort(groups.Substring(groups.IndexOf("-") + 1));

			for (short i = 0; i < numGroups; ++i)
			{
				NBAWildCardStanding wildCardStanding = new NBAWildCardStanding(data, ref offset);

				wildCardStanding.Load(data, ref offset);

				WildCardStandingList.Add(wildCardStanding);
			}
		}

		/// <summary>
		/// Same header and division loop as the other conference parsers, with NFL passed to each
		/// division.
		/// </summary>
		private void ParseNFLConferenceStandings(string[] data, ref int offset)
		{
			++offset; // skip the index of the group
			Name = data[offset++]; // name of group (Conference|Division)

			string divs = data[offset++];       //divs-4
			short numDivs = Utility.ParseShort(divs.Substring(divs.IndexOf("-") + 1));

			for (short i = 0; i < numDivs; ++i)
			{
				DivisionStandings divStanding = new DivisionStandings(SportsConstants.Sport.NFL, data, ref offset);
				DivisionStandingList.Add(divStanding);
			}
		}

		private void ParseNFLWildCardStandings(string[] data, ref int offset)
		{
			++offset; // skip the index of the group
			Name = data[offset++]; // name of group (Conference|Division)

			string groups = data[offset++];       
			short numGroups = Utility.ParseShort(groups.Substring(groups.IndexOf("-") + 1));

			for (short i = 0; i < numGroups; ++i)
			{
				NFLWildCardStanding wildCardStanding = new NFLWildCardStanding(data, ref offset);

				wildCardStanding.Load(data, ref offset);

				WildCardStandingList.Add(wildCardStanding);
			}
		}

		/// <summary>
		/// Same header and division loop as the other conference parsers, with NHL passed to each
		/// division.
		/// </summary>
		private void ParseNHLConferenceStandings(string[] data, ref int offset)
		{
			++offset; // skip the index of the group
			Name = data[offset++]; // name of group (Conference|Division)

			string divs = data[offset++];       //divs-6
			short numDivs = Utility.ParseShort(divs.Substring(divs.IndexOf("-") + 1));

			for (short i = 0; i < numDivs; ++i)
			{
				DivisionStandings divStanding = new DivisionStandings(SportsConstants.Sport.NHL, data, ref offset);
				DivisionStandingList.Add(divStanding);
			}
		}

		private void ParseNHLWildCardStandings(string[] data, ref int offset)
		{
			++offset; // skip the index of the group
			Name = data[offset++]; // name of group (Conference|Division)

			string groups = data[offset++];       
			short numGroups = Utility.ParseShort(groups.Substring(groups.IndexOf("-") + 1));

			for (short i = 0; i < numGroups; ++i)
			{
				NHLWildCardStanding wildCardStanding = new NHLWildCardStanding(data, ref offset);

				wildCardStanding.Load(data, ref offset);

				WildCardStandingList.Add(wildCardStanding);
			}
		}

		/// <summary>
		/// NCAAF, NCAAB and NCAAW have only these conference parsers; the constructor has no
		/// wildcard branch for them.
		/// </summary>
		private void ParseNCAAFConferenceStandings(string[] data, ref int offset)
		{
			++offset; // skip the index of the group
			Name = data[offset++]; // name of group (Conference|Division)

			string divs = data[offset++];       //divs-3
			short numDivs = Utility.ParseShort(divs.Substring(divs.IndexOf("-") + 1));

			for (short i = 0; i < numDivs; ++i)
			{
				DivisionStandings divStanding = new DivisionStandings(SportsConstants.Sport.NCAAF, data, ref offset);
				DivisionStandingList.Add(divStanding);
			}
		}

		private void ParseNCAABConferenceStandings(string[] data, ref int offset)
		{
			++offset; // skip the index of the group
			Name = data[offset++]; // name of group (Conference|Division)

			string groups = data[offset++];       //divs-1
			short numGroups = Utility.ParseShort(groups.Substring(groups.IndexOf("-") + 1));

			for (short i = 0; i < numGroups; ++i)
			{
				DivisionStandings divStanding = new DivisionStandings(SportsConstants.Sport.NCAAB, data, ref offset);
				DivisionStandingList.Add(divStanding);
			}
		}

		private void ParseNCAAWConferenceStandings(string[] data, ref int offset)
		{
			++offset; // skip the index of the group
			Name = data[offset++]; // name of group (Conference|Division)

			string groups = data[offset++];       //divs-1
			short numGroups = Utility.ParseShort(groups.Substring(groups.IndexOf("-") + 1));

			for (short i = 0; i < numGroups; ++i)
			{
				DivisionStandings divStanding = new DivisionStandings(SportsConstants.Sport.NCAAW, data, ref offset);
				DivisionStandingList.Add(divStanding);
			}
		}

		#region ISerializable Members

		/// <summary>
		/// Writes Name, then the division count and each division, then the wildcard count and each
		/// row. Deserialize must read in exactly this order. Always returns true.
		/// </summary>
		public bool Serialize(BinaryWriter writer)
		{
			writer.Write(Name);

			writer.Write(DivisionStandingList.Count);
			foreach (DivisionStandings divStanding in DivisionStandingList)
				divStanding.Serialize(writer);

			writer.Write(WildCardStandingList.Count);
			foreach (StandingBase wildCardStanding in WildCardStandingList)
				wildCardStanding.Serialize(writer);

			return true;
		}

		/// <summary>
		/// Appends to the existing lists instead of replacing them, so it expects a freshly built
		/// instance from the one-argument constructor.
		/// </summary>
		public bool Deserialize(BinaryReader reader, string version)
		{
			Name = reader.ReadString();

			int count = reader.ReadInt32();
			for (int i = 0; i < count; ++i)
			{
				DivisionStandings divStanding = new DivisionStandings(Sport, reader, version);
				DivisionStandingList.Add(divStanding);
			}
			
			count = reader.ReadInt32();
			for (int i = 0; i < count; ++i)
			{
				StandingBase wildCardStanding;

				// The stream stores no per-row type, so the row class comes from Sport alone.
				// Sport must therefore be the same sport the data was written for.
				wildCardStanding = StandingBase.CreateWildCardStanding(Sport);
				wildCardStanding.Load(reader);

				WildCardStandingList.Add(wildCardStanding);
			}

			return true;
		}

		#endregion
	}
}
