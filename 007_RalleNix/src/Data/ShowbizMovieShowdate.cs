/*
 * Holds one showing's seven string fields and writes and reads them through a binary stream in the
 * same fixed order.
 */
using System;

using System.IO;

using RalleNix.Interfaces;

namespace RalleNix.Data
{
	public class ShowbizMovieShowdate: ISerializable
	{
		#region Data Members

		public string ID				= String.Empty;
		public string AllowPass		= String.Empty;
		public string Sound			= String.Empty;
		public string Comments		= String.Empty;
		public string Screen			= String.Empty;
		public string Date			= String.Empty;
		public string Time			= String.Empty;

		#endregion

		#region ISerializable Methods

		/// <summary>
		/// Always returns true; an exception, such as one from a null field, propagates to the
		/// caller.
		/// </summary>
		public bool Serialize(BinaryWriter writer)
		{
			writer.Write(ID);
			writer.Write(AllowPass);
			writer.Write(Sound);
			writer.Write(Comments);
			writer.Write(Screen);
			writer.Write(Date);
			writer.Write(Time);
			return true;
		}

		/// <summary>
		/// Reads in the order Serialize writes and ignores version.
		/// </summary>
		public bool Deserialize(System.IO.BinaryReader reader, string version)
		{
			ID = reader.ReadString();
			AllowPass = reader.ReadString();
			Sound = reader.ReadString();
			Comments = reader.ReadString();
			Screen = reader.ReadString();
			Date = reader.ReadString();
			Time = reader.ReadString();
			return true;
		}

		#endregion
	}
}
