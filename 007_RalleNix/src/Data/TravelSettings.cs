/*
 * Keeps the travel channel's reference lists (airlines, currencies, link categories, countries,
 * call-now entries), recently viewed hotels and news stories in one lazily created shared
 * instance. That instance loads from the "travel" cache file on first access and is written back
 * by Unload. AddHotel keeps recent hotels most-recent-first and capped at RecentHotelMax, and the
 * lookup methods turn a currency symbol or country code into a list index. Serialize and
 * Deserialize, here and in each item class below, define the cache layout; every Deserialize must
 * read exactly what its Serialize wrote, in order, or the stream falls out of alignment.
 */
using System;
using System.Collections.Generic;
using RalleNix.Interfaces;
using System.IO;
using RalleNix.Miscellaneous;
using RalleNix.Server.Supercall;
using RalleNix.Data;

namespace RalleNix.Data
{
    public class TravelSettings : ISerializable
    {
        /// <summary>
        /// Set on the first load attempt and cleared by Unload; SaveToCache writes only while it is
        /// true.
        /// </summary>
        private static bool LoadedFromCache = false;
        public static DateTime DateLastUpdated = DateTime.MinValue;

        /// <summary>
        /// Upper bound on RecentHotels, kept by both AddHotel and Deserialize.
        /// </summary>
        public const int RecentHotelMax = 10;
        public List<AirlineItem> Airlines = new List<AirlineItem>();
        public List<CurrencyItem> Currencies = new List<CurrencyItem>();
        public List<TravelLinkCatagoryItem> TravelLinkCatagories = new List<TravelLinkCatagoryItem>();
        public List<CountryItem> Countries = new List<CountryItem>();
        public List<CallNowItem> LiveTravel = new List<CallNowItem>();
        public List<HotelItem> RecentHotels = new List<HotelItem>();
        public List<NewsItem> Stories = new List<NewsItem>();
        public string FeaturedNewsTitle = "Red";


        /// <summary>
        /// The private constructor leaves Instance as the only way to get an object.
        /// </summary>
        private TravelSettings() { } // Singleton

        private static TravelSettings _SingleInstance = null;
        public static TravelSettings Instance
        {
            get
            {
                if (_SingleInstance == null)
                {
                    _SingleInstance = new TravelSettings();
                    _SingleInstance.LoadFromCache();
                }
                return _SingleInstance;
            }
        }

        public static void Unload()
        {
            if (_SingleInstance != null)
            {
                // Saves before dropping the instance; clearing LoadedFromCache afterwards lets the
                // next Instance access load the file again.
                _SingleInstance.SaveToCache();
                _SingleInstance = null;
                LoadedFromCache = false;
            }
        }

        //
        // We really should be using a dictionary for these two methods, but since the number at present is no more than 
        // a dozen, we'll use this more CPU-intensive but easier to code method of linearly stepping through the list.
        // Also, these methods aren't expected to get called very often at all.
        //
        public int GetCurrencyIndex(string symbol)
        {
            // Case-insensitive ordinal match. No match returns 0, the same index as the first
            // entry, so to the caller a miss looks like a match on the first currency.
            for (int c = 0; c < Currencies.Count; c++)
                if (symbol.Equals(Currencies[c].Symbol, StringComparison.OrdinalIgnoreCase))
                    return c;
            return 0;
        }

        public int GetCountryIndex(string code)
        {
            // Same rule as GetCurrencyIndex: a case-insensitive match on Code, and 0 when nothing
            // matches.
            for(int c = 0; c < Countries.Count; c++)
                if (code.Equals(Countries[c].Code,StringComparison.OrdinalIgnoreCase))
                    return c;
            return 0;
        }
        
        // Duplicates are found using HotelItem.ID, and the list is limited to RecentHotelMax entries.
        public void AddHotel(HotelItem hotel)
        {
            // Any older entry with the same ID is removed first. The break is needed because the
            // foreach would throw if it kept going after the list changed.
            foreach (HotelItem h in RecentHotels)
            {
                if (h.ID == hotel.ID)
                {
                    RecentHotels.Remove(h);
                    break;
                }
            }
            // Trims from the end, where the oldest entries are, until there is room. With ten
            // hotels and a new ID, the tenth is dropped and the new one goes in at 0, leaving ten.
            // If the ID was already listed it is removed, nine remain, nothing is trimmed, and the
            // hotel moves to the front.
            while (RecentHotels.Count >= RecentHotelMax)
                RecentHotels.RemoveAt(RecentHotels.Count - 1);
            RecentHotels.Insert(0, hotel);
        }


        public void UpdateAll(RalleNix.Server.Supercall.SupercallProxyServer ps)
        {
            // Loads the cache first so the instance holds data before the travel news request is
            // queued.
            LoadFromCache();
            ps.Items.Add(new SupercallTravelNews());
        }

        public bool LoadFromCache()
        {
            bool fRet = true;
            if (!LoadedFromCache)
            {
                // The flag is set before loading, so a failed load is not retried until Unload.
                // When the cache is already loaded this returns true.
                LoadedFromCache = true;
                CacheFileTool cache = new CacheFileTool(CacheFileTool.CalcCacheFileName("travel"));
                fRet = cache.Load(this);
            }
            return fRet;
        }

        public bool SaveToCache()
        {
            // Returns false and writes nothing when no load happened, so an instance that never
            // loaded cannot replace the cache file.
            bool bResult = false;
            if (LoadedFromCache)
            {
                CacheFileTool cache = new CacheFileTool(CacheFileTool.CalcCacheFileName("travel"));
                bResult = cache.Save(this);
            }
            return bResult;
        }

        /// <summary>
        /// Get all of the NewsItem objects in 'Stories' that match your criteria.
        /// </summary>
        public List<NewsItem> GetItemsForCategory(string category)
        {
            // Same filter, with the unread count thrown away.
            int unread = 0;
            return GetItemsForCategory(category, ref unread);
        }

        /// <summary>
        /// Get all of the NewsItem objects in 'Stories' that match your criteria.
        /// </summary>
        public List<NewsItem> GetItemsForCategory(string category, ref int unread)
        {
            // unread is reset, then counts only matching stories whose ReadStory is false.
            // Category matching uses Equals, which is exact and case-sensitive.
            unread = 0;
            List<NewsItem> list = new List<NewsItem>();
            for (int c = 0; c < Stories.Count; c++)
            {
                NewsItem item = Stories[c];
                if (item.Category.Equals(category))
                {
                    list.Add(item);
                    if (!item.ReadStory)
                        unread++;
                }
            }

            return list;
        }

        #region Serialization

        /// <summary>
        /// Each list is written as an Int32 count followed by its items; this order is the file
        /// format that Deserialize follows.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            try
            {
                // Airlines
                writer.Write(Airlines.Count);
                foreach (AirlineItem i in Airlines)
                    i.Serialize(writer);

                // Currencies
                writer.Write(Currencies.Count);
                foreach (CurrencyItem i in Currencies)
                    i.Serialize(writer);


                writer.Write(TravelLinkCatagories.Count);
                foreach (TravelLinkCatagoryItem i in TravelLinkCatagories)
                    i.Serialize(writer);

                writer.Write(Countries.Count);
                foreach (CountryItem i in Countries)
                    i.Serialize(writer);

                writer.Write(LiveTravel.Count);
                foreach (CallNowItem i in LiveTravel)
                    i.Serialize(writer);

                writer.Write(RecentHotels.Count);
                foreach (HotelItem i in RecentHotels)
                {
                    // Nulling Details changes the live hotel objects too, so after a save the
                    // in-memory entries no longer carry them.
                    i.Details = null; // Really, you can get these details later on without having to re-cache them
                    i.Serialize(writer);
                }

                // The title, the update ticks and the stories follow the lists, in the order
                // Deserialize reads them.
                writer.Write(FeaturedNewsTitle);
                writer.Write(DateLastUpdated.Ticks);
                writer.Write(Stories.Count);
                for (int c = 0; c < Stories.Count; c++)
                    Stories[c].Serialize(writer);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// version is not checked here; it is only passed on to the items' Deserialize calls.
        /// </summary>
        public bool Deserialize(BinaryReader reader, string version)
        {
            try
            {
                // Each list is cleared before reading, so a reload replaces rather than merges. A
                // negative stored count makes Capacity throw, and the catch returns false.
                Airlines.Clear();
                int c; int count = reader.ReadInt32();
                Airlines.Capacity = count;
                for (c = 0; c < count; c++)
                {
                    AirlineItem a = new AirlineItem();
                    a.Deserialize(reader, version);
                    Airlines.Add(a);
                }

                Currencies.Clear();
                count = reader.ReadInt32();
                Currencies.Capacity = count;
                for (c = 0; c < count; c++)
                {
                    CurrencyItem a = new CurrencyItem();
                    a.Deserialize(reader, version);
                    Currencies.Add(a);
                }

                TravelLinkCatagories.Clear();
                count = reader.ReadInt32();
                TravelLinkCatagories.Capacity = count;
                for (c = 0; c < count; c++)
                {
                    TravelLinkCatagoryItem a = new TravelLinkCatagoryItem();
                    a.Deserialize(reader, version);
                    TravelLinkCatagories.Add(a);
                }


                Countries.Clear();
                count = reader.ReadInt32();
                Countries.Capacity = count;
                for (c = 0; c < count; c++)
                {
                    CountryItem a = new CountryItem();
                    a.Deserialize(reader, version);
                    Countries.Add(a);
                }

                LiveTravel.Clear();
                count = reader.ReadInt32();
                LiveTravel.Capacity = count;
                for (c = 0; c < count; c++)
                {
                    CallNowItem cn = new CallNowItem();
                    cn.Deserialize(reader, version);
                    LiveTravel.Add(cn);
                }

                RecentHotels.Clear();
                count = reader.ReadInt32();
                // Every stored hotel is read to keep the stream aligned, but only the first
                // RecentHotelMax are kept: with 12 stored, 12 are read and 10 kept.
                RecentHotels.Capacity = RecentHotelMax;
                for (c = 0; c < count; c++)
                {
                    HotelItem hotel = new HotelItem();
                    hotel.Deserialize(reader, version);
                    if (c < RecentHotelMax)
                        RecentHotels.Add(hotel);
                }

                FeaturedNewsTitle = reader.ReadString();
                DateLastUpdated = new DateTime(reader.ReadInt64());
                count = reader.ReadInt32();
                // Stories is not cleared, so loaded stories are appended. Unlike the other lists,
                // a failing story Deserialize stops loading and returns false.
                for (c = 0; c < count; c++)
                {
                    NewsItem item = new NewsItem();
                    if (!item.Deserialize(reader, version))
                        return false;
                    Stories.Add(item);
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

    /// <summary>
    /// Airline entry stored as Code then Name; any write or read exception becomes false.
    /// </summary>
    public class AirlineItem : ISerializable
    {
        public string Code = string.Empty;
        public string Name = string.Empty;

        public bool Serialize(BinaryWriter writer)
        {
            try
            {
                writer.Write(Code);
                writer.Write(Name);
            }
            catch { return false; }

            return true;
        }

        public bool Deserialize(BinaryReader reader, string version)
        {
            try
            {
                Code = reader.ReadString();
                Name = reader.ReadString();
            }
            catch { return false; }

            return true;
        }
    }

    /// <summary>
    /// Currency entry: Rate is written as a 4-byte float and Priority as an Int32. The defaults 1.0
    /// and 1 hold until a load or an assignment changes them.
    /// </summary>
    public class CurrencyItem : ISerializable
    {
        public string Key = string.Empty;
        public string Symbol = string.Empty;
        public string Name = string.Empty;
        public float Rate = 1.0f;
        public Int32 Priority = 1;

        public bool Serialize(BinaryWriter writer)
        {
            try
            {
                writer.Write(Key);
                writer.Write(Symbol);
                writer.Write(Name);
                writer.Write(Rate);
                writer.Write(Priority);
            }
            catch { return false; }

            return true;
        }

        public bool Deserialize(BinaryReader reader, string version)
        {
            try
            {
                Key = reader.ReadString();
                Symbol = reader.ReadString();
                Name = reader.ReadString();
                Rate = reader.ReadSingle();
                Priority = reader.ReadInt32();
            }
            catch { return false; }

            return true;
        }
    }

    /// <summary>
    /// A category name followed by a count-prefixed nested list of TravelLinkItem, so one
    /// category's bytes include all of its items.
    /// </summary>
    public class TravelLinkCatagoryItem : ISerializable
    {
        public string Catagory = string.Empty;
        public List<TravelLinkItem> Items = new List<TravelLinkItem>();

        public bool Serialize(BinaryWriter writer)
        {
            try
            {
                writer.Write(Catagory);
                writer.Write(Items.Count);
                foreach (TravelLinkItem i in Items)
                    i.Serialize(writer);
            }
            catch { return false; }

            return true;
        }

        public bool Deserialize(BinaryReader reader, string version)
        {
            try
            {
                Catagory = reader.ReadString();
                Int32 count = reader.ReadInt32();
                // Items is not cleared before reading, so deserializing into a used object
                // appends.
                Items.Capacity = count;
                for (Int32 c = 0; c < count; c++)
                {
                    TravelLinkItem item = new TravelLinkItem();
                    item.Deserialize(reader, version);
                    Items.Add(item);
                }
            }
            catch { return false; }

            return true;
        }
    }

    /// <summary>
    /// Four strings, written and read in the same order.
    /// </summary>
    public class TravelLinkItem : ISerializable
    {
        public string CompanyID = string.Empty;
        public string Company = string.Empty;
        public string PhoneNumberID = string.Empty;
        public string PhoneNumber = string.Empty;

        public bool Serialize(BinaryWriter writer)
        {
            try
            {
                writer.Write(CompanyID);
                writer.Write(Company);
                writer.Write(PhoneNumberID);
                writer.Write(PhoneNumber);
            }
            catch { return false; }

            return true;
        }

        public bool Deserialize(BinaryReader reader, string version)
        {
            try
            {
                CompanyID = reader.ReadString();
                Company = reader.ReadString();
                PhoneNumberID = reader.ReadString();
                PhoneNumber = reader.ReadString();
            }
            catch { return false; }

            return true;
        }
    }

    /// <summary>
    /// Country entry stored as Name then Code; GetCountryIndex matches on Code.
    /// </summary>
    public class CountryItem : ISerializable
    {
        public string Name = string.Empty;
        public string Code = string.Empty;

        public bool Serialize(BinaryWriter writer)
        {
            try
            {
                writer.Write(Name);
                writer.Write(Code);
            }
            catch { return false; }

            return true;
        }

        public bool Deserialize(BinaryReader reader, string version)
        {
            try
            {
                Name = reader.ReadString();
                Code = reader.ReadString();
            }
            catch { return false; }

            return true;
        }

    }
}
