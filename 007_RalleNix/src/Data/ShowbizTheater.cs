/*
 * Stores a theater's descriptive strings and its showdates keyed by showdate ID plus date, and
 * writes them to or reads them from a binary stream. Serialize writes 19 strings, a count, and
 * then each showdate. Deserialize reads them back and rebuilds the dictionary keys from each
 * showdate's own ID and Date. IsMoviePlaying searches the showdates for a given ID whose date is
 * today or later.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RalleNix.Interfaces;
using RalleNix.Controls;

namespace RalleNix.Data
{
	public class ShowbizTheater : ISerializable
	{
		public string ID;
		public string Name;
		public string Location;
		public string City;
		public string State;
		public string ZIP;
		public string County;
		public string Market;
		public string MovieLine;
		public string Listening;
		public string Disabled;
		public string Seating;
		public string Closed;
		public string Adult;
		public string Senior;
		public string Child;
		public string Address;
		public string NumScreens;
		public string Ticketing;		
		/// <summary>
		/// Deserialize keys each entry as ID immediately followed by Date. Keys used before a round
		/// trip are not stored, so after reading they always follow that form.
		/// </summary>
		public Dictionary<string, ShowbizMovieShowdate> ShowDates = new Dictionary<string, ShowbizMovieShowdate>();

		public ShowbizTheater()
		{
			ID = string.Empty;
			Name = string.Empty;
			Location = string.Empty;
			City = string.Empty;
			State = string.Empty;
			ZIP = string.Empty;
			County = string.Empty;
			Market = string.Empty;
			MovieLine = string.Empty;
			Listening = string.Empty;
			Disabled = string.Empty;
			Seating = string.Empty;
			Closed = string.Empty;
			Adult = string.Empty;
			Senior = string.Empty;
			Child = string.Empty;
			Address = string.Empty;
			NumScreens = string.Empty;
			Ticketing = string.Empty;
		}

		/// <summary>
		/// Parameter ID hides the theater's ID field, so the comparison below tests each showdate
		/// against the argument, not this theater. Dates must match "MM/dd/yyyy" exactly under
		/// en-US.
		/// </summary>
		public bool IsMoviePlaying(string ID)
		{
			System.IFormatProvider format = new System.Globalization.CultureInfo("en-US");

			DateTime CurDate = DateTime.Today;
			bool ret = false;
			foreach (ShowbizMovieShowdate s in ShowDates.Values)
			{
				if (s.ID == ID)
				{
					// check date
					DateTime date = DateTime.MinValue;
					try
					{
						date = DateTime.ParseExact(s.Date, "MM/dd/yyyy", format);
					}
					catch
					{
						// A matching entry whose date fails to parse ends the whole search with
						// false, even if entries not yet visited would qualify. Dictionary
						// iteration order decides which entries come before it.
						break;
					}
					// ParseExact yields midnight and DateTime.Today is local midnight, so a
					// showdate for today counts as playing.
					if (date >= CurDate)
					{
						ret = true;
						break;
					}					
				}
			}

			return ret;
		}

		#region ISerializable Members

		/// <summary>
		/// A null string field throws ArgumentNullException, which is why the constructor sets
		/// every field to string.Empty.
		/// </summary>
		public bool Serialize(BinaryWriter writer)
		{
			writer.Write(ID);
			writer.Write(Name);
			writer.Write(Location);
			writer.Write(City);
			writer.Write(State);
			writer.Write(ZIP);
			writer.Write(County);
			writer.Write(Market);
			writer.Write(MovieLine);
			writer.Write(Listening);
			writer.Write(Disabled);
			writer.Write(Seating);
			writer.Write(Closed);
			writer.Write(Adult);
			writer.Write(Senior);
			writer.Write(Child);
			writer.Write(Address);
			writer.Write(NumScreens);
			writer.Write(Ticketing);
			
			// Only the values are written; the dictionary keys are recomputed on reading.
			writer.Write(ShowDates.Count);
			foreach (ShowbizMovieShowdate s in ShowDates.Values)
			{
				s.Serialize(writer);
			}
			return true;
		}

		public bool Deserialize(BinaryReader reader, string version)
		{
			ID = reader.ReadString();
			Name = reader.ReadString();
			Location = reader.ReadString();
			City = reader.ReadString();
			State = reader.ReadString();
			ZIP = reader.ReadString();
			County = reader.ReadString();
			Market = reader.ReadString();
			MovieLine = reader.ReadString();
			Listening = reader.ReadString();
			Disabled = reader.ReadString();
			Seating = reader.ReadString();
			Closed = reader.ReadString();
			Adult = reader.ReadString();
			Senior = reader.ReadString();
			Child = reader.ReadString();
			Address = reader.ReadString();
			NumScreens = reader.ReadString();
			Ticketing = reader.ReadString();

			int cnt = reader.ReadInt32();
			for (int i = 0; i < cnt; i++)
			{
				ShowbizMovieShowdate s = new ShowbizMovieShowdate();
				s.Deserialize(reader, version);
				// Dictionary.Add throws ArgumentException when two showdates share both ID and
				// Date, or when the key is already present from an earlier read.
				ShowDates.Add(s.ID + s.Date, s);
			}
			return true;
		}

		#endregion
	}
}
