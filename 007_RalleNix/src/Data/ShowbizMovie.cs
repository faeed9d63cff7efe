/*
 * Holds one movie's descriptive data and round-trips part of it through a binary stream. The two
 * lists are written as an Int32 count followed by that many strings, and every other written field
 * is a single string, so Deserialize must read in exactly the order Serialize writes. The
 * streaming URL fields ASF56 through RM700 are neither written nor read, so after a round trip
 * they keep whatever value the receiving object already had.
 */
using System;
using System.Collections.Generic;

using System.IO;
using RalleNix.Interfaces;

namespace RalleNix.Data
{
	public class ShowbizMovie: ISerializable
	{
		#region Data Members

		public string ID					= String.Empty;
		public string Name				= String.Empty;
		public string Runtime				= String.Empty;
		public List<string> Genres			= new List<string>();
		public string Rating				= String.Empty;
		public string Advisory			= String.Empty;
		public string URL					= String.Empty;
		public List<string> Actors			= new List<string>();
		public string Director			= String.Empty;
		public string Writer				= String.Empty;
		public string Producer			= String.Empty;
		public string Distributor			= String.Empty;
		public string Release				= String.Empty;
		public string Stars				= String.Empty;
		public string Review				= String.Empty;

		public string Photo				= String.Empty;
		public string Video				= String.Empty;

		// DVD and Video releases
		public string DVDRelease			= String.Empty;
		public string VideoRelease		= String.Empty;

		// Various streaming URLs
		public string ASF56				= String.Empty;
		public string ASF100				= String.Empty;
		public string ASF300				= String.Empty;
		public string ASF700				= String.Empty;
		public string RM56					= String.Empty;
		public string RM100				= String.Empty;
		public string RM300				= String.Empty;
		public string RM700				= String.Empty;
		public string FullReview			= String.Empty;

		#endregion

		#region Type Accessors

		/// <summary>
		/// Returns Name, so any control or string conversion that calls ToString shows the Name
		/// field.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}

		#endregion

		#region ISerializable Methods

		/// <summary>
		/// There is no try block here, so a null field throws out of the method instead of
		/// returning false. For Genres of "Drama" and "Comedy", the stream gets the Int32 2
		/// followed by the two strings.
		/// </summary>
		public bool Serialize(BinaryWriter writer)
		{
			writer.Write(ID);
			writer.Write(Name);
			writer.Write(Runtime);
			writer.Write(Genres.Count);
			for(int i = 0; i < Genres.Count; i++)
			{
				writer.Write(Genres[i]);
			}
			writer.Write(Rating);
			writer.Write(Advisory);
			writer.Write(URL);
			writer.Write(Actors.Count);
			for(int i = 0; i < Actors.Count; i++)
			{
				writer.Write(Actors[i]);
			}
			writer.Write(Director);
			writer.Write(Writer);
			writer.Write(Producer);
			writer.Write(Distributor);
			writer.Write(Release);
			writer.Write(Stars);
			writer.Write(Review);
			writer.Write(Photo);
			writer.Write(Video);
			writer.Write(DVDRelease);
			writer.Write(VideoRelease);
			writer.Write(FullReview);
			return true;
		}

		/// <summary>
		/// Items are appended with Add, so reading into an object whose lists already hold entries
		/// keeps the old entries ahead of the new ones. The version string is not used.
		/// </summary>
		public bool Deserialize(System.IO.BinaryReader reader, string version)
		{
			ID = reader.ReadString();
			Name = reader.ReadString();
			Runtime = reader.ReadString();
			int count = reader.ReadInt32();
			// Capacity is preset from the count just read; a negative count from a damaged stream
			// throws here.
			Genres.Capacity = count;
			for(int i = 0; i < count; i++)
			{
				Genres.Add( reader.ReadString() );
			}
			Rating = reader.ReadString();
			Advisory = reader.ReadString();
			URL = reader.ReadString();
			count = reader.ReadInt32();
			Actors.Capacity = count;
			for(int i = 0; i < count; i++)
			{
				Actors.Add( reader.ReadString() );
			}
			Director = reader.ReadString();
			Writer = reader.ReadString();
			Producer = reader.ReadString();
			Distributor = reader.ReadString();
			Release = reader.ReadString();
			Stars = reader.ReadString();
			Review = reader.ReadString();
			Photo = reader.ReadString();
			Video = reader.ReadString();
			DVDRelease = reader.ReadString();
			VideoRelease = reader.ReadString();
			FullReview = reader.ReadString();
			return true;
		}

		#endregion
	}
}
