/*
 * Holds one hotel's listing data and writes it to, or reads it from, a binary stream field by
 * field. An optional nested HotelDetailItem follows a presence flag. Serialize and Deserialize
 * must visit the fields in the same order and with the same types, because the stream carries no
 * field names. CanMap only checks CountryCode.
 */
using System;

using System.IO;
using RalleNix.Interfaces;

namespace RalleNix.Data
{
	public class HotelItem: ISerializable
	{
		#region Data Members

		public string ID								= string.Empty;
		public string Name							= string.Empty;
		public bool Preferred						= false;
		public string AirportCode						= string.Empty;
		public string Address1						= string.Empty;
		public string Address2						= string.Empty;
		public string Address3						= string.Empty;
		public string City							= string.Empty;
		public string State							= string.Empty;
		public string CountryCode						= string.Empty;
		public string PostalCode						= string.Empty;
		public string PhoneNumber						= string.Empty;
		public string Latitude						= string.Empty;
		public string Longitude						= string.Empty;
		public float StarRating						= 5;
		public string Rate							= string.Empty;
		public float Distance							= 0;
		public HotelDetailItem Details				= null;

		#endregion

		#region Interface Methods

		/// <summary>
		/// Exact, case-sensitive match: "US" and "CA" return true, while "us" or "USA" return
		/// false. A null CountryCode throws here rather than returning false.
		/// </summary>
		public bool CanMap()
		{
			if(CountryCode.Equals("US") || CountryCode.Equals("CA")) return true;
			return false;
		}

		public bool Serialize(BinaryWriter writer)
		{
			try
			{
				writer.Write(ID);
				writer.Write(Name);
				writer.Write(Preferred);
				writer.Write(AirportCode);
				writer.Write(Address1);
				writer.Write(Address2);
				writer.Write(Address3);
				writer.Write(City);
				writer.Write(State);
				writer.Write(CountryCode);
				writer.Write(PostalCode);
				writer.Write(PhoneNumber);
				writer.Write(Latitude);
				writer.Write(Longitude);
				writer.Write(StarRating);
				writer.Write(Rate);
				writer.Write(Distance);
				// A boolean flag goes before the details so Deserialize knows whether a
				// HotelDetailItem follows. Without it the reader could not tell details from
				// whatever comes next in the stream.
				bool hasDetails = !(Details == null);
				writer.Write(hasDetails);
				if(hasDetails)
				{
					Details.Serialize(writer);
				}
			}
			catch
			{
				// Any exception ends in false, including one from a null string field, which
				// BinaryWriter rejects. Bytes already written stay in the stream.
				return false;
			}
			return true;
		}

		public bool Deserialize(BinaryReader reader, string version)
		{
			try
			{
				ID = reader.ReadString();
				Name = reader.ReadString();
				Preferred = reader.ReadBoolean();
				AirportCode = reader.ReadString();
				Address1 = reader.ReadString();
				Address2 = reader.ReadString();
				Address3 = reader.ReadString();
				City = reader.ReadString();
				State = reader.ReadString();
				CountryCode = reader.ReadString();
				PostalCode = reader.ReadString();
				PhoneNumber = reader.ReadString();
				Latitude = reader.ReadString();
				Longitude = reader.ReadString();
				StarRating = reader.ReadSingle();
				Rate = reader.ReadString();
				Distance = reader.ReadSingle();
				bool hasDetails = reader.ReadBoolean();
				if(hasDetails)
				{
					// A new detail object is built on each read, and the version string is passed
					// on to it.
					Details = new HotelDetailItem();
					Details.Deserialize(reader, version);
				}
				else
				{
					Details = null;
				}
			}
			catch
			{
				return false;
			}
			return true;
		}

		#endregion
	}
}
