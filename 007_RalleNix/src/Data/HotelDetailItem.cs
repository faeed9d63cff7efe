/*
 * Holds the descriptive details of one hotel, meaning six text fields, a list of images and a long
 * run of yes/no amenity flags, and converts them to and from a binary stream. Serialize and
 * Deserialize walk the fields in exactly the same order with no field names or markers in between,
 * so the stream is only readable when both sides agree on that order. Images go last, as a count
 * followed by that many bitmaps, and are encoded through Utility's bitmap helpers. Both methods
 * report failure by returning false rather than throwing.
 */
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using RalleNix.Miscellaneous;

namespace RalleNix.Data
{
    public class HotelDetailItem : RalleNix.Interfaces.ISerializable
    {
        /// <summary>
        /// These six strings start empty rather than null. BinaryWriter.Write throws on a null
        /// string, and Serialize would then return false.
        /// </summary>
        public string Description = string.Empty;
        public string NumberOfRooms = string.Empty;
        public string NumberOfSuites = string.Empty;
        public string NumberOfFloors = string.Empty;
        public string CheckInTime = string.Empty;
        public string CheckOutTime = string.Empty;
        /// <summary>
        /// Only Bitmap instances in this list survive a Serialize/Deserialize round trip.
        /// </summary>
        public List<Image> Images = new List<Image>();
        /// <summary>
        /// Each flag is written as one byte by BinaryWriter.Write(bool). Its position in the
        /// stream, not its name, identifies it.
        /// </summary>
        public bool HasValetParking;
        public bool HasContinentalBreakfast;
        public bool HasInRoomMovies;
        public bool HasSauna;
        public bool HasWhirlpool;
        public bool HasVoiceMail;
        public bool Has24HourSecurity;
        public bool HasParkingGarage;
        public bool HasElectronicRoomKeys;
        public bool HasCoffeeTeaMaker;
        public bool HasSafe;
        public bool HasVideoCheckOut;
        public bool HasRestrictedAccess;
        public bool HasInteriorRoomEntrance;
        public bool HasExteriorRoomEntrance;
        public bool HasCombination;
        public bool HasFitnessFacility;
        public bool HasGameRoom;
        public bool HasTennisCourt;
        public bool HasGolfCourse;
        public bool HasInHouseDining;
        public bool HasInHouseBar;
        public bool HasHandicapAccessible;
        public bool HasChildrenAllowed;
        public bool HasPetsAllowed;
        public bool HasTVInRoom;
        public bool HasDataPorts;
        public bool HasMeetingRooms;
        public bool HasBusinessCenter;
        public bool HasDryCleaning;
        public bool HasIndoorPool;
        public bool HasOutdoorPool;
        public bool HasNonSmokingRooms;
        public bool HasAirportTransportation;
        public bool HasAirConditioning;
        public bool HasClothingIron;
        public bool HasWakeUpService;
        public bool HasMiniBarInRoom;
        public bool HasRoomService;
        public bool HasHairDryer;
        public bool HasCarRentDesk;
        public bool HasFamilyRooms;
        public bool HasKitchen;


        /// <summary>
        /// Returns true only if every write completed. Any exception is swallowed and reported as
        /// false, and by then the writer may already hold a partly written record.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            try
            {
                // The string fields go out in this order, each length-prefixed by BinaryWriter.
                // Deserialize reads them back in the same order.
                writer.Write(Description);
                writer.Write(NumberOfRooms);
                writer.Write(NumberOfSuites);
                writer.Write(NumberOfFloors);
                writer.Write(CheckInTime);
                writer.Write(CheckOutTime);
                
                // The flag order here must match the read order in Deserialize one for one.
                // Inserting, removing or swapping a single flag shifts every later value, images
                // included.
                writer.Write(HasValetParking);
                writer.Write(HasContinentalBreakfast);
                writer.Write(HasInRoomMovies);
                writer.Write(HasSauna);
                writer.Write(HasWhirlpool);
                writer.Write(HasVoiceMail);
                writer.Write(Has24HourSecurity);
                writer.Write(HasParkingGarage);
                writer.Write(HasElectronicRoomKeys);
                writer.Write(HasCoffeeTeaMaker);
                writer.Write(HasSafe);
                writer.Write(HasVideoCheckOut);
                writer.Write(HasRestrictedAccess);
                writer.Write(HasInteriorRoomEntrance);
                writer.Write(HasExteriorRoomEntrance);
                writer.Write(HasCombination);
                writer.Write(HasFitnessFacility);
                writer.Write(HasGameRoom);
                writer.Write(HasTennisCourt);
                writer.Write(HasGolfCourse);
                writer.Write(HasInHouseDining);
                writer.Write(HasInHouseBar);
                writer.Write(HasHandicapAccessible);
                writer.Write(HasChildrenAllowed);
                writer.Write(HasPetsAllowed);
                writer.Write(HasTVInRoom);
                writer.Write(HasDataPorts);
                writer.Write(HasMeetingRooms);
                writer.Write(HasBusinessCenter);
                writer.Write(HasDryCleaning);
                writer.Write(HasIndoorPool);
                writer.Write(HasOutdoorPool);
                writer.Write(HasNonSmokingRooms);
                writer.Write(HasAirportTransportation);
                writer.Write(HasAirConditioning);
                writer.Write(HasClothingIron);
                writer.Write(HasWakeUpService);
                writer.Write(HasMiniBarInRoom);
                writer.Write(HasRoomService);
                writer.Write(HasHairDryer);
                writer.Write(HasCarRentDesk);
                writer.Write(HasFamilyRooms);
                writer.Write(HasKitchen);

                // Only Bitmap entries are written below, so the count written here covers just
                // those entries in Images.
                int count = 0;
                foreach (Image entry in Images)
                    if (entry is Bitmap)
                        ++count;
                writer.Write(count);
                // Example: with two Bitmaps and one non-Bitmap image in the list, count is written
                // as 2 and only the two bitmaps follow. Reading back therefore yields two images.
                for (int i = 0; i < Images.Count; ++i)
                {
                    // The as cast yields null for non-Bitmap images, and those are skipped to
                    // match the count written above.
                    Bitmap image = Images[i] as Bitmap;
                    if (image != null)
                        Utility.SerializeBitmap(writer, image);
                }
            }
            catch
            {
                // Any failure, such as a null string field or a stream error, ends up here.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads fields in the order Serialize wrote them. On an exception it returns false, but
        /// fields assigned before the failure keep their new values.
        /// </summary>
        public bool Deserialize(BinaryReader reader, string version)
        {
            try
            {
                Description = reader.ReadString();
                NumberOfRooms = reader.ReadString();
                NumberOfSuites = reader.ReadString();
                NumberOfFloors = reader.ReadString();
                CheckInTime = reader.ReadString();
                CheckOutTime = reader.ReadString();

                // The flags are read back positionally, one byte each, in the same order as the
                // writes in Serialize.
                HasValetParking = reader.ReadBoolean();
                HasContinentalBreakfast = reader.ReadBoolean();
                HasInRoomMovies = reader.ReadBoolean();
                HasSauna = reader.ReadBoolean();
                HasWhirlpool = reader.ReadBoolean();
                HasVoiceMail = reader.ReadBoolean();
                Has24HourSecurity = reader.ReadBoolean();
                HasParkingGarage = reader.ReadBoolean();
                HasElectronicRoomKeys = reader.ReadBoolean();
                HasCoffeeTeaMaker = reader.ReadBoolean();
                HasSafe = reader.ReadBoolean();
                HasVideoCheckOut = reader.ReadBoolean();
                HasRestrictedAccess = reader.ReadBoolean();
                HasInteriorRoomEntrance = reader.ReadBoolean();
                HasExteriorRoomEntrance = reader.ReadBoolean();
                HasCombination = reader.ReadBoolean();
                HasFitnessFacility = reader.ReadBoolean();
                HasGameRoom = reader.ReadBoolean();
                HasTennisCourt = reader.ReadBoolean();
                HasGolfCourse = reader.ReadBoolean();
                HasInHouseDining = reader.ReadBoolean();
                HasInHouseBar = reader.ReadBoolean();
                HasHandicapAccessible = reader.ReadBoolean();
                HasChildrenAllowed = reader.ReadBoolean();
                HasPetsAllowed = reader.ReadBoolean();
                HasTVInRoom = reader.ReadBoolean();
                HasDataPorts = reader.ReadBoolean();
                HasMeetingRooms = reader.ReadBoolean();
                HasBusinessCenter = reader.ReadBoolean();
                HasDryCleaning = reader.ReadBoolean();
                HasIndoorPool = reader.ReadBoolean();
                HasOutdoorPool = reader.ReadBoolean();
                HasNonSmokingRooms = reader.ReadBoolean();
                HasAirportTransportation = reader.ReadBoolean();
                HasAirConditioning = reader.ReadBoolean();
                HasClothingIron = reader.ReadBoolean();
                HasWakeUpService = reader.ReadBoolean();
                HasMiniBarInRoom = reader.ReadBoolean();
                HasRoomService = reader.ReadBoolean();
                HasHairDryer = reader.ReadBoolean();
                HasCarRentDesk = reader.ReadBoolean();
                HasFamilyRooms = reader.ReadBoolean();
                HasKitchen = reader.ReadBoolean();

                // This count is the number of bitmaps Serialize wrote, so it covers only Bitmap
                // entries.
                int count = reader.ReadInt32();
                for (int i = 0; i < count; ++i)
                {
                    Image image = Utility.DeserializeBitmap(reader);
                    // Images are appended to whatever the list already holds. Calling this on an
                    // object that already has images leaves those images in place ahead of the new
                    // ones.
                    Images.Add(image);
                }
            }
            catch
            {
                // A truncated stream or a bitmap that cannot be decoded ends up here, possibly
                // after some images were already added.
                return false;
            }
            return true;
        }
    }
}
