/*
 * Requests the details of one hotel from the server and parses the reply into the Hotel object
 * supplied by the caller. The caller sets Hotel, ImageSize and ImageFormat first, and ConstructURL
 * turns them into query parameters on the base request URL. ProcessResponse reads the reply as a
 * fixed sequence of delimited tokens: a status token, the hotel's summary fields, a new detail
 * item with its text fields and yes/no amenity flags, and finally an image count followed by that
 * many length-prefixed images. Any exception while parsing makes it return false, leaving whatever
 * fields had already been assigned.
 */
using System;
using System.Text;
using System.IO;
using System.Drawing;
using RalleNix.Data;
using RalleNix.Miscellaneous;


namespace RalleNix.Server
{
	public class HotelDetailsProxyServer : ProxyServerBase
	{
		/// <summary>
		/// The name's ToString is sent as the imf parameter, so png yields "png".
		/// </summary>
		public enum Format { png, jpeg, jpg }

		public HotelItem Hotel;
		public Size ImageSize;
		public Format ImageFormat;

		/// <summary>
		/// Sets the token separator and the server path used by the base class; the image loop also
		/// uses the separator's length to step over the characters that follow each image.
		/// </summary>
		public HotelDetailsProxyServer() : base()
		{
			delimiter = "!@~";
			BaseURL = "/jexpress/express/";
			BasePage = "hotels?";
		}

		protected override string ConstructURL()
		{
			
			// Example: Hotel.ID "123", ImageSize 100 by 80 and Format.jpeg append
			// "&p1=123&ims=100x80&imf=jpeg" after the base URL and the common parameters built for
			// "ht_d".
			StringBuilder URL = new StringBuilder(base.ConstructURL() + ConstructCommonURLComponents("ht_d"));

			URL.Append("&p1="); URL.Append(this.ConstructP1());
			URL.Append("&ims="); URL.Append(this.ConstructIMS());
			URL.Append("&imf="); URL.Append(this.ConstructIMF());

			return URL.ToString();
		}


		protected string ConstructP1()
		{
			// Hotel must be set before the request URL is built.
			return this.Hotel.ID;
		}

		protected string ConstructIMS()
		{
			return string.Format("{0}x{1}", ImageSize.Width, ImageSize.Height);
		}

		protected string ConstructIMF()
		{
			return this.ImageFormat.ToString();
		}
		         
      
		/// <summary>
		/// Returns false when there is no data stream, when the first token is an error or lacks
		/// "start", or when anything throws while parsing; returns true only after every field and
		/// every image has been read.
		/// </summary>
		public bool ProcessResponse()
		{
			if(this.dataStream == null)
				return false;
			
			try
			{
				string tempstr = ParseToken(dataStream);
						
				// The "error:" prefix is six characters long, so "error:timeout" stores "timeout"
				// as LastError.
				if(tempstr.StartsWith("error:"))
				{
					ProxyServerBase.LastError = tempstr.Substring(6);
					return false;
				}
				// Any first token that contains "start" is accepted, not only one exactly equal to
				// it.
				if(tempstr.IndexOf("start") < 0)
				{
					return false;

				}
				// Fields are read strictly in server order; adding or reordering one shifts every
				// later value, including the image count.
				Hotel.ID				= ParseToken(this.dataStream);
				Hotel.Name				= ParseToken(this.dataStream);
				// Only an exact "Y" gives true, here and in every flag below; "y", "N" or an empty
				// token all give false.
				Hotel.Preferred			= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.AirportCode		= ParseToken(this.dataStream);
				Hotel.Address1			= ParseToken(this.dataStream);
				Hotel.Address2			= ParseToken(this.dataStream);
				Hotel.Address3			= ParseToken(this.dataStream);
				Hotel.City				= ParseToken(this.dataStream);
				Hotel.State				= ParseToken(this.dataStream);
				Hotel.CountryCode		= ParseToken(this.dataStream);
				Hotel.PostalCode		= ParseToken(this.dataStream);
				Hotel.PhoneNumber		= ParseToken(this.dataStream);
				Hotel.Latitude			= ParseToken(this.dataStream);
				Hotel.Longitude			= ParseToken(this.dataStream);
				tempstr					= ParseToken(this.dataStream);
				Hotel.StarRating		= Utility.ParseFloat(tempstr);
				Hotel.Rate				= ParseToken(this.dataStream);
				// A fresh detail item replaces any earlier one on this Hotel, so repeated calls do
				// not mix old and new details.
				Hotel.Details			= new HotelDetailItem();

				Hotel.Details.Description				= ParseToken(this.dataStream);
				Hotel.Details.NumberOfRooms				= ParseToken(this.dataStream);
				Hotel.Details.NumberOfSuites			= ParseToken(this.dataStream);
				Hotel.Details.NumberOfFloors			= ParseToken(this.dataStream);
				Hotel.Details.CheckInTime				= ParseToken(this.dataStream);
				Hotel.Details.CheckOutTime				= ParseToken(this.dataStream);
				Hotel.Details.HasValetParking			= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasContinentalBreakfast	= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasInRoomMovies			= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasSauna					= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasWhirlpool				= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasVoiceMail				= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.Has24HourSecurity			= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasParkingGarage			= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasElectronicRoomKeys		= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasCoffeeTeaMaker			= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasSafe					= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasVideoCheckOut			= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasRestrictedAccess		= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasInteriorRoomEntrance	= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasExteriorRoomEntrance	= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasCombination			= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasFitnessFacility		= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasGameRoom				= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasTennisCourt			= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasGolfCourse				= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasInHouseDining			= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasInHouseBar				= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasHandicapAccessible		= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasChildrenAllowed		= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasPetsAllowed			= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasTVInRoom				= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasDataPorts				= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasMeetingRooms			= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasBusinessCenter			= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasDryCleaning			= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasIndoorPool				= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasOutdoorPool			= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasNonSmokingRooms		= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasAirportTransportation	= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasAirConditioning		= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasClothingIron			= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasWakeUpService			= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasMiniBarInRoom			= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasRoomService			= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasHairDryer				= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasCarRentDesk			= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasFamilyRooms			= ParseToken(this.dataStream) == "Y" ? true : false;
				Hotel.Details.HasKitchen				= ParseToken(this.dataStream) == "Y" ? true : false;

                tempstr = ParseToken(this.dataStream);
				int imageCount = Utility.ParseInteger(tempstr);
				// Reserves list space for the announced number of images before reading them.
				Hotel.Details.Images.Capacity = imageCount;

				for(int i = 0; i < imageCount; i++)
				{
					tempstr = ParseToken(this.dataStream);
					// Each image is a length token followed by that many raw bytes.
					int imageLength = Utility.ParseInteger(tempstr);
													
					try
					{						
						// Reads imageLength bytes from buffer, starting at the data stream's
						// current position.
						Stream mimage = new MemoryStream(this.buffer, (int)this.dataStream.Position, imageLength);
						if(mimage != null)
						{
							// A decode failure falls into the empty catch, so that image is left
							// out while the loop continues.
							Bitmap image = new Bitmap(mimage);
							mimage.Close();

							Hotel.Details.Images.Add(image);
						}
					}
					catch
					{
					}

					// Moves past the image bytes and the separator after them whether or not
					// decoding worked; a 2048-byte image with the three-character separator
					// advances the position by 2051.
					this.dataStream.Position += imageLength+delimiter.Length;
				}
			}
			catch
			{
				// Hotel keeps the fields that were assigned before the failure.
				return false;
			}

			return true;
		}
	}
}
