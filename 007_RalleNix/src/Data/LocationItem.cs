/*
 * Describes one saved weather location, given by type, postal code, city, state, country or ski
 * resort, together with four lists of cached weather data, and writes it all to a binary stream.
 * Callers fill the lists with AddItem, empty them with ClearCache using CacheTypeEnum bit flags,
 * and read them through GetEnumerator. Compare matches locations by resort, by city and state, or
 * by postal code. Copy clears this item's lists and adds the other item's entry objects
 * themselves, not copies. Deserialize sends version 3.2 and older streams to Deserialize_320,
 * which has no radar flag and no detail list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Data {

    public class LocationItem : ISerializable {
        /// <summary>
        /// Serialize writes the value as an Int32, so existing numbers must keep their values for
        /// stored files to read back as the same type.
        /// </summary>
        public enum LocationTypeEnum {
            SevenDayForecast = 0,
            TwoDayDetailed =1,
            MarineForecast=2,
            SkiReport=3,
            WeatherForecast=4,
            // Older names that callers still use for a weather forecast location (LocationListHandler
            // turns every older kind into WeatherForecast on load). Satellite has a value of its own.
            City = WeatherForecast,
            WeatherStation = WeatherForecast,
            Current = WeatherForecast,
            Satellite=5
        };

        /// <summary>
        /// Values are bit flags, so ClearCache can take several at once: 0x01|0x04 clears the
        /// forecast and watch lists, and AllItemCaches (0xff) clears all four.
        /// </summary>
        public enum CacheTypeEnum {
            ForecastItemsCache      =0x01,
            CurrentLocCache         =0x02,
            WatchItemsCache         =0x04,
            DetailItemsCache        =0x08,
            AllItemCaches           =0xff,
            // Older names that the Weather handlers still use for the same lists. LocalDoppler is a
            // Satellite location's list, which is not kept here (GetEnumerator gives null for it).
            Detailed                =DetailItemsCache,
            WEAFORECAST_CACHE       =ForecastItemsCache,
            WEALOCAL_CACHE          =CurrentLocCache,
            WEAWATCH_CACHE          =WatchItemsCache,
            LocalDoppler            =0x10
        };

        // ------------- items --------
        LocationTypeEnum locType = LocationTypeEnum.WeatherForecast;
        string locPostalCode = String.Empty;
        string locCity = String.Empty;
        string locState = String.Empty;
        string locCountry = String.Empty;
        string locResort = String.Empty;
        /// <summary>
        /// Tick 0 until set; the Timestamp property sets it from a tick-count string and shows it
        /// as month/day and a 12-hour time.
        /// </summary>
        DateTime locTS = new DateTime(0);
        bool bUseCityState = false;
        /// <summary>
        /// Read by RadarImageAvailable only for WeatherForecast locations; other non-ski types
        /// derive radar availability from the country.
        /// </summary>
        bool bRadarImageAvailable = false;
        Image image=null;
        /// <summary>
        /// Forecast list: may mix WeaForecastItem, WeaMarineForecastItem and WeaSkiReportItem
        /// entries, which is why Serialize tags each entry with a type number.
        /// </summary>
        List<object> CacheItems = new List<object>();
        /// <summary>
        /// Detail list, read by HasForecastDetails; it is absent from streams of version 3.2 or
        /// older.
        /// </summary>
        List<object> DetailItems = new List<object>();
        List<object> CurLocItems = new List<object>();
        List<object> WatchItems = new List<object>();
        // ------------- items --------


        public LocationTypeEnum LocType {
            get { return locType; }
            set {
                locType = value;
            }
        }
        public string LocTypeString {
            get {
                // Every type other than SkiReport, including MarineForecast and Satellite, is
                // labelled a weather forecast.
                if (locType == LocationTypeEnum.SkiReport)
                    return "Ski Report";
                else
                    return "Weather Forecast";
            }
        }
        public string LocationDesc {
            get {
                string loc;
                // Ski reports show "resort, state" whatever city or postal code is set.
                if (locType == LocationTypeEnum.SkiReport)
                    loc = String.Format("{0}, {1}", locResort, locState);
                else {
                    // City "Austin" and State "TX" give "Austin, TX". State "--" counts as no
                    // state, so City "Lyon", postal "69001", Country "FR" give "Lyon 69001, FR".
                    if ((City.Length > 0) && (State.Length > 0) && (State != "--"))
                        loc = String.Format("{0}, {1}", locCity, locState);
                    else if (City.Length > 0)
                        loc = String.Format("{0} {1}, {2}", locCity, locPostalCode, locCountry);
                    else if (State.Length > 0)
                        loc = String.Format("{0} {1}, {2}", locState, locPostalCode, locCountry);
                    else
                        loc = String.Format("{0}, {1}", locPostalCode, locCountry);
                }
                return loc;
            }
        }
        public bool UseCityState {
            get { return bUseCityState; }
            set {
                bUseCityState = value;
            }
        }
        public bool CacheAvailable {
            get {
                // Looks only at the forecast list; current-location, watch and detail entries do
                // not count.
                return CacheItems.Count > 0;
            }
        }
        public bool MarineAvailable {
            get {
                bool bFound = false;
                // True as soon as any forecast entry is a WeaMarineForecastItem, whatever the
                // location type.
                foreach (object o in CacheItems) {
                    WeaMarineForecastItem item = o as WeaMarineForecastItem;
                    if (item != null) {
                        bFound = true;
                        break;
                    }
                }
                return bFound;
            }
        }
        public bool AlertsAvailable {
            get {
                return WatchItems.Count > 0;
            }
        }
    
        public string PostalCode {
            get { return locPostalCode; }
            set {
                locPostalCode = value;
            }
        }
        public string City {
            get { return locCity; }
            set {
                locCity = value;
            }
        }
        public string State {
            get { return locState; }
            set {
                locState = value;
            }
        }
        public string Country {
            get { return locCountry; }
            set {
                locCountry = value;
            }
        }
        public string Resort {
            get { return locResort; }
            set {
                locResort = value;
            }
        }
        public Image RadarImage {
            get { return image; }
            set {
                image = value;
            }
        }
        public bool RadarImageAvailable {
            get {
                // Only WeatherForecast uses the stored flag; City, WeatherStation and Current
                // share that value, so they do too. Other non-ski types report true only for
                // country "US" or "CA", compared case-sensitively. The setter always stores the
                // flag, even where the getter ignores it.
                if (locType == LocationTypeEnum.SkiReport)
                    return false;
                else if (locType == LocationTypeEnum.WeatherForecast)
                    return bRadarImageAvailable;
                else
                    return (Country.Equals("US") || Country.Equals("CA"));
            }
            set {
                bRadarImageAvailable = value;
            }
        }
    
        public string Timestamp {
            get {
                // Hours 0–23 become 12-hour form: 0 gives 12 am, 12 stays 12 pm, 13 gives 1 pm.
                // Month 3, day 7 at 14:05 gives "3/7 02:05 pm", with month and day unpadded.
                bool bPM = (locTS.Hour > 11);
                int nHour = locTS.Hour;

                if (bPM && (nHour != 12)) nHour -= 12;
                else if (nHour == 0) nHour = 12;

                string s = String.Format("{0}/{1} {2,2:00}:{3,2:00} {4}",
                    locTS.Month, locTS.Day, nHour, locTS.Minute, (bPM)?"pm":"am");
                return s;
            }
                
            set {
                try {
                    // Expects a tick count as a decimal string. A value that does not parse, or is
                    // out of DateTime's range, is ignored and the old timestamp kept.
                    long l = long.Parse(value);
                    locTS = new DateTime(l);
                }
                catch {
                }   // nothing useful to do with error really
            }
        }

        public LocationItem() {
        }
        public LocationItem(LocationItem item) {
            // Runs Copy, so the new item's lists hold the same entry objects as item's lists.
            Copy(item);
        }
        /// <summary>
        /// A place given by its fields. LocationItem keeps no coordinates, so latitude and
        /// longitude are not stored.
        /// </summary>
        public LocationItem(LocationTypeEnum type, string city, string country, string latitude, string longitude, string postalCode) {
            // State, resort and timestamp keep their defaults: empty strings and tick 0.
            locType = type;
            locCity = city;
            locCountry = country;
            locPostalCode = postalCode;
        }

        public void ClearCache(int whichCaches) {
            // Each flag bit is tested on its own; bits with no list here, such as LocalDoppler
            // (0x10), are ignored.
            if ((whichCaches & (int)CacheTypeEnum.CurrentLocCache) > 0) CurLocItems.Clear();
            if ((whichCaches & (int)CacheTypeEnum.ForecastItemsCache) > 0) CacheItems.Clear();
            if ((whichCaches & (int)CacheTypeEnum.WatchItemsCache) > 0) WatchItems.Clear();
            if ((whichCaches & (int)CacheTypeEnum.DetailItemsCache) > 0) DetailItems.Clear();
        }
        public void AddItem(object item, CacheTypeEnum whichlist) {
            // Takes a single list flag only: combined flags, AllItemCaches or LocalDoppler match
            // no case, and the item is not added.
            switch (whichlist) {
                case CacheTypeEnum.CurrentLocCache:
                    CurLocItems.Add(item);
                    break;
                case CacheTypeEnum.ForecastItemsCache:
                    CacheItems.Add(item);
                    break;
                case CacheTypeEnum.WatchItemsCache:
                    WatchItems.Add(item);
                    break;
                case CacheTypeEnum.DetailItemsCache:
                    DetailItems.Add(item);
                    break;
            }
        }

        public bool Compare(LocationItem item) {

            // Locations of different types never match; ski reports match on resort name alone.
            if (locType == item.LocType) {
                if (locType == LocationTypeEnum.SkiReport) {
                    if (locResort == item.locResort)
                        return true;
                }
                else {
                    bool bCompareCityState = bUseCityState;

                    // An empty postal code forces city/state matching even when UseCityState is
                    // false. The choice follows this item's settings only, not those of item.
                    if (locPostalCode.Equals(String.Empty))
                        bCompareCityState = true;

                    if (bCompareCityState) {
                        // City and state compare exactly and case-sensitively: "Springfield"/"IL"
                        // does not match "springfield"/"IL".
                        if (locCity == item.locCity && locState == item.locState)
                            return true;
                    }
                    else {
                        // Postal codes compare as exact strings: "12345" matches "12345" but not
                        // "12345 " with a trailing space.
                        if (item.locPostalCode.Length>0 && locPostalCode == item.locPostalCode)
                            return true;
                    }
                }
            }

            return false;
        }

        public void Copy(LocationItem item) {
            // Clearing first makes copying into an existing item replace its lists rather than add
            // to them.
            ClearCache((int)LocationItem.CacheTypeEnum.AllItemCaches);

            locType = item.locType;
            locPostalCode = item.locPostalCode;
            locCity = item.locCity;
            locState = item.locState;
            locCountry = item.locCountry;
            locResort = item.locResort;
            locTS = item.locTS;
            bUseCityState = item.bUseCityState;
            bRadarImageAvailable = item.bRadarImageAvailable;

            // Each list is walked through GetEnumerator and its entry objects are added, so both
            // items then share cached entries while the list objects stay separate.
            System.Collections.IEnumerator curloc_iterator = item.GetEnumerator(LocationItem.CacheTypeEnum.CurrentLocCache);
            while (curloc_iterator.MoveNext()) CurLocItems.Add(curloc_iterator.Current);

            System.Collections.IEnumerator cache_iterator = item.GetEnumerator(LocationItem.CacheTypeEnum.ForecastItemsCache);
            while (cache_iterator.MoveNext()) CacheItems.Add(cache_iterator.Current);

            System.Collections.IEnumerator watch_iterator = item.GetEnumerator(LocationItem.CacheTypeEnum.WatchItemsCache);
            while (watch_iterator.MoveNext()) WatchItems.Add(watch_iterator.Current);

            System.Collections.IEnumerator detail_iterator = item.GetEnumerator(LocationItem.CacheTypeEnum.DetailItemsCache);
            while (detail_iterator.MoveNext()) DetailItems.Add(detail_iterator.Current);
        }    

        public bool HasForecastDetails(DateTime dt) {
            bool bHasDetails = false;
            // Only WeaForecastItem entries are checked. Date strings are parsed with the current
            // culture's rules. An empty or unparsable Date becomes MinValue, which matches only a
            // dt on MinValue's own day.
            foreach (object o in DetailItems) {
                WeaForecastItem item = o as WeaForecastItem;
                if (item != null) {
                    DateTime cur_dt = DateTime.MinValue;
                    if (item.Date != string.Empty) {
                        try {
                            cur_dt = DateTime.Parse(item.Date);
                        }
                        catch {}    // cannot convert, nothing we can do about
                    }

                    // Compares calendar days only: an entry for 18:00 matches a dt at 08:00 on the
                    // same day.
                    if (cur_dt.Date.Equals(dt.Date)) {
                        bHasDetails = true;
                        break;
                    }
                }
            }

            return bHasDetails;
        }
    
 
        #region ISerializable Members

        /// <summary>
        /// Explicit interface implementation, so callers must go through ISerializable to reach it.
        /// </summary>
        bool ISerializable.Serialize(BinaryWriter writer) {
            bool bReturn = true;
            try {
                // Layout: type as Int32, timestamp ticks, five strings, two booleans, the four
                // list counts, then each list's entries in the order CurLoc, forecast, watch,
                // detail. Deserialize reads fields back in this order.
                writer.Write((Int32)locType);
                writer.Write(locTS.Ticks);
                writer.Write(locPostalCode);
                writer.Write(locCity);
                writer.Write(locState);
                writer.Write(locCountry);
                writer.Write(locResort);

                writer.Write(bUseCityState);
                writer.Write(bRadarImageAvailable);

                // All four counts come before any entries, so the reader knows how many entries of
                // each list to read.
                writer.Write(CurLocItems.Count);
                writer.Write(CacheItems.Count);
                writer.Write(WatchItems.Count);
                writer.Write(DetailItems.Count);

                for (int i = 0; i < CurLocItems.Count; i++) {
                    ISerializable s = CurLocItems[i] as ISerializable;
                    if (s != null)
                        s.Serialize(writer);
                }
                for (int i = 0; i < CacheItems.Count; i++) {
                    ISerializable s = null;
                    int iType = -1;

                    // The type tag follows the entry's class: 0 standard forecast, 1 marine, 2 ski
                    // report. The checks run in order, so if an entry matched more than one, the
                    // later check wins.
                    WeaForecastItem item0 = CacheItems[i] as WeaForecastItem;
                    if (item0 != null) {
                        s = item0;
                        iType = 0;  // standard
                    }
                    WeaMarineForecastItem item1 = CacheItems[i] as WeaMarineForecastItem;
                    if (item1 != null) {
                        s = item1;
                        iType = 1;  // marine
                    }
                    WeaSkiReportItem item2 = CacheItems[i] as WeaSkiReportItem;
                    if (item2 != null) {
                        s = item2;
                        iType = 2;  // ski report
                    }

                    if (s != null) {
                        // The tag goes before each forecast entry; the other lists need no tag
                        // because their entry class is fixed.
                        writer.Write(iType);
                        s.Serialize(writer);
                    }
                }
                for (int i = 0; i < WatchItems.Count; i++) {
                    ISerializable s = WatchItems[i] as ISerializable;
                    if (s != null)
                        s.Serialize(writer);
                }
                for (int i = 0; i < DetailItems.Count; i++) {
                    ISerializable s = DetailItems[i] as ISerializable;
                    if (s != null)
                        s.Serialize(writer);
                }
            }
            catch {
                // Any exception while writing gives false; bytes already written stay in the
                // stream.
                bReturn = false;
            }
            return bReturn;
        }
        bool ISerializable.Deserialize(BinaryReader reader, string version) {
            // The version string is parsed with the invariant culture, so '.' is the decimal
            // separator on every device.
            double fVersion =double.Parse(version, CultureInfo.InvariantCulture);
            bool bReturn = true;
            // Versions up to and including 3.2 use the older layout: "3.2" goes to
            // Deserialize_320, while "3.21" or "4.0" use the layout below.
            if (fVersion <= 3.2)
                return Deserialize_320(reader, version);

            try {
                // Fields are read in exactly the order Serialize writes them. The type number is
                // cast without a range check, so a value outside the enum is kept as it is.
                Int32 nType = reader.ReadInt32();
                locType = (LocationTypeEnum)nType;
                long ts = reader.ReadInt64();
                locTS = new DateTime(ts);
                locPostalCode = reader.ReadString();
                locCity = reader.ReadString();
                locState = reader.ReadString();
                locCountry = reader.ReadString();
                locResort = reader.ReadString();

                bUseCityState = reader.ReadBoolean();
                bRadarImageAvailable = reader.ReadBoolean();

                Int32 nCurLocCount = reader.ReadInt32();
                Int32 nCacheCount = reader.ReadInt32();
                Int32 nWatchCount = reader.ReadInt32();
                Int32 nDetailCount = reader.ReadInt32();

                // Lists are added to, not cleared first, so reading into an item that already has
                // entries adds to them.
                for (int i = 0; i < nCurLocCount; i++) {
                    WeaCurrentLocation item = new WeaCurrentLocation();
                    if (item != null) {
                        ISerializable s = item;
                        if (s != null) {
                            // An entry whose Deserialize returns false throws into the catch
                            // below, so the whole location reports failure; entries read before it
                            // stay in the lists.
                            if (s.Deserialize(reader, version))
                                CurLocItems.Add(item);
                            else
                                throw new Exception();
                        }
                    }
                }
                for (int i = 0; i < nCacheCount; i++) {
                    object item=null;
                    // Tags 0, 1 and 2 pick the forecast class; any other tag builds no entry and
                    // reads nothing further for it.
                    int iType = reader.ReadInt32();
                    switch (iType) {
                        case 0: item = new WeaForecastItem(); break;
                        case 1: item = new WeaMarineForecastItem(); break;
                        case 2: item = new WeaSkiReportItem(); break;
                    }
                    if (item != null) {
                        ISerializable s = item as ISerializable;
                        if (s != null) {
                            if (s.Deserialize(reader, version))
                                CacheItems.Add(item);
                            else
                                throw new Exception();
                        }
                    }
                }
                for (int i = 0; i < nWatchCount; i++) {
                    WeaWatchItem item = new WeaWatchItem();
                    if (item != null) {
                        ISerializable s = item;
                        if (s != null) {
                            if (s.Deserialize(reader, version))
                                WatchItems.Add(item);
                            else
                                throw new Exception();
                        }
                    }
                }
                for (int i = 0; i < nDetailCount; i++) {
                    WeaForecastItem item = new WeaForecastItem();
                    if (item != null) {
                        ISerializable s = item;
                        if (s != null) {
                            if (s.Deserialize(reader, version))
                                DetailItems.Add(item);
                            else
                                throw new Exception();
                        }
                    }
                }
            }
            catch {
                // Any read error, including a stream that ends early, gives false; fields and
                // entries already read keep their new values.
                bReturn = false;
            }
            return bReturn;
        }

        /// <summary>
        /// Reads the 3.2-and-older layout: the same header without the radar flag, three counts
        /// with no detail list, and forecast entries without a type tag.
        /// </summary>
        bool Deserialize_320(BinaryReader reader, string version) {
            bool bReturn = true;
            try {
                Int32 nType = reader.ReadInt32();
                locType = (LocationTypeEnum)nType;
                long ts = reader.ReadInt64();
                locTS = new DateTime(ts);
                locPostalCode = reader.ReadString();
                locCity = reader.ReadString();
                locState = reader.ReadString();
                locCountry = reader.ReadString();
                locResort = reader.ReadString();

                // This layout has no radar flag, so bRadarImageAvailable keeps whatever value the
                // item already had.
                bUseCityState = reader.ReadBoolean();

                Int32 nCurLocCount = reader.ReadInt32();
                Int32 nCacheCount = reader.ReadInt32();
                Int32 nWatchCount = reader.ReadInt32();

                for (int i = 0; i < nCurLocCount; i++) {
                    WeaCurrentLocation item = new WeaCurrentLocation();
                    if (item != null) {
                        ISerializable s = item;
                        if (s != null) {
                            if (s.Deserialize(reader, version))
                                CurLocItems.Add(item);
                            else
                                throw new Exception();
                        }
                    }
                }
                for (int i = 0; i < nCacheCount; i++) {
                    object item=null;
                    // With no per-entry tag, the forecast class follows the location type:
                    // SevenDayForecast and TwoDayDetailed give WeaForecastItem, MarineForecast the
                    // marine class, SkiReport the ski class. For WeatherForecast (4) or Satellite
                    // (5) no class is chosen and no entry is read.
                    switch (locType) {
                        case LocationTypeEnum.SevenDayForecast:	
                        case LocationTypeEnum.TwoDayDetailed: item = new WeaForecastItem(); break;
                        case LocationTypeEnum.MarineForecast: item = new WeaMarineForecastItem(); break;
                        case LocationTypeEnum.SkiReport: item = new WeaSkiReportItem(); break;
                    }
                    if (item != null) {
                        ISerializable s = item as ISerializable;
                        if (s != null) {
                            if (s.Deserialize(reader, version))
                                CacheItems.Add(item);
                            else
                                throw new Exception();
                        }
                    }
                }
                for (int i = 0; i < nWatchCount; i++) {
                    WeaWatchItem item = new WeaWatchItem();
                    if (item != null) {
                        ISerializable s = item;
                        if (s != null) {
                            if (s.Deserialize(reader, version))
                                WatchItems.Add(item);
                            else
                                throw new Exception();
                        }
                    }
                }
            }
            catch {
                bReturn = false;
            }
            return bReturn;
        }
        #endregion
        /// <summary>
        /// Walks a List&lt;object&gt; by index without copying it, so it sees later changes to that
        /// list; callers get it only as the non-generic IEnumerator.
        /// </summary>
        class ItemsEnumerator : System.Collections.IEnumerator {
            protected List<object> Items;
            int Index = -1;

            public ItemsEnumerator(List<object> list) {
                Items = list;
            }

            #region IEnumerator Members

            object System.Collections.IEnumerator.Current {
                get {
                    // Before the first MoveNext (Index -1), and for an empty list, Current gives
                    // null instead of throwing. After the end it keeps returning the last entry.
                    if (Index != -1)
                        return Items[Index];
                    else
                        return null;
                }
            }

            bool System.Collections.IEnumerator.MoveNext()
            {
                // Advances only while another entry exists, so Index never passes Count-1: with 3
                // entries it returns true three times, then false.
                if (Index+1 < Items.Count) {
                    Index++;
                    return true;
                }
                 return false;

            }

            void System.Collections.IEnumerator.Reset() {
                Index = -1;
            }
            #endregion
        }
        /// <summary>
        /// Any value other than the four list flags, including AllItemCaches and LocalDoppler,
        /// gives null, so callers must check the result before calling MoveNext.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator(CacheTypeEnum cachetype) {
            ItemsEnumerator iter = null;
            switch (cachetype) {
                case CacheTypeEnum.CurrentLocCache:
                    iter = new ItemsEnumerator(CurLocItems);
                    break;
                case CacheTypeEnum.ForecastItemsCache:
                    iter = new ItemsEnumerator(CacheItems);
                    break;
                case CacheTypeEnum.WatchItemsCache:
                    iter = new ItemsEnumerator(WatchItems);
                    break;
                case CacheTypeEnum.DetailItemsCache:
                    iter = new ItemsEnumerator(DetailItems);
                    break;
            }
            if (iter != null) return iter;
            return null;
        }
    }
}
