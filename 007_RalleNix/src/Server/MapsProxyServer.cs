/*
 * Requests map images from the proxy server for one of three searches: a free-form address, a
 * latitude/longitude pair, or a route between two addresses. It parses the server's token
 * responses into images, coordinates, zoom and radius. ConstructURL joins the base class's URL
 * with the screen size, the search kind as p1, the encoded p2 parameters and country codes. Each
 * Load...Response method then reads dataStream and buffer from the base class. State carries
 * across calls: an exact address match turns on sending the zoom, the last server message is kept
 * so it appears once, and Multiples collects candidates when no single match is found. The object,
 * images included, can be written to and read back from a cache file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Drawing;
using System.Globalization;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;
using System.Threading;
using RalleNix.Data;
using System.Windows.Forms;

namespace RalleNix.Server
{
    public class MapsProxyServer : ProxyServerBase, ISerializable
    {
        /// <summary>
        /// Command name passed to ConstructCommonURLComponents when the request URL is built.
        /// </summary>
        public const string Command = "map_gm";

        /// <summary>
        /// Map* properties read and write the address used for single-location searches; Orig* and
        /// Dest* below do the same for the two ends of a route.
        /// </summary>
        public string MapFreeform { get { return mapAddress.Freeform; } set { mapAddress.Freeform = value; } }
        public string MapCountry { get { return mapAddress.Country; } set { mapAddress.Country = value; } }
        public double MapLongitude { get { return mapAddress.Longitude; } set { mapAddress.Longitude = value; } }
        public double MapLatitude { get { return mapAddress.Latitude; } set { mapAddress.Latitude = value; } }

        //***********************************************************
        public string OrigFreeform { get { return origAddr.Freeform; } set { origAddr.Freeform = value; } }
        public string OrigCountry { get { return origAddr.Country; } set { origAddr.Country = value; } }
        public double OrigLongitude { get { return origAddr.Longitude; } set { origAddr.Longitude = value; } }
        public double OrigLatitude { get { return origAddr.Latitude; } set { origAddr.Latitude = value; } }

        public string DestFreeform { get { return destAddr.Freeform; } set { destAddr.Freeform = value; } }
        public string DestCountry { get { return destAddr.Country; } set { destAddr.Country = value; } }
        public double DestLongitude { get { return destAddr.Longitude; } set { destAddr.Longitude = value; } }
        public double DestLatitude { get { return destAddr.Latitude; } set { destAddr.Latitude = value; } }
        //***********************************************************

        public SearchTypes SearchType = SearchTypes.Address;

        /// <summary>
        /// Candidate address lines from an address search without an exact match; ConstructURL
        /// empties it and LoadAddressResponse fills it.
        /// </summary>
        public List<string> Multiples = new List<string>();

        public Image RouteImage;
        public Image MapImage;
        /// <summary>
        /// Zoom, Latitude, Longitude and Radius describe the shown map. Latitude and Longitude are
        /// the centre, sent as X and Y, while mapAddress holds the pinned point. Responses
        /// overwrite them, and ResetParameters restores zoom 2 and radius 0.008.
        /// </summary>
        public int Zoom = 2;
        public double Latitude;
        public double Longitude;
        public double Radius = 0.008;
        /// <summary>
        /// When not empty, latlong requests add it as the icons id.
        /// </summary>
        public string MapAppID = string.Empty;
        public MapsRouteResult RouteResult = new MapsRouteResult();
        

        private MapAddressItem mapAddress = new MapAddressItem();

        private MapAddressItem origAddr = new MapAddressItem();
        private MapAddressItem destAddr = new MapAddressItem();

        /// <summary>
        /// Set once a cache load succeeds, so later LoadFromCache calls do not read the file again.
        /// </summary>
        private bool CachedLoaded = false;
        /// <summary>
        /// lastMessage holds the last mapmessage shown, so repeated text is not shown again.
        /// lastRequest holds the last address free-form text, and a new text clears lastMessage.
        /// </summary>
        private string lastMessage = string.Empty;
        private string lastRequest = string.Empty;
        /// <summary>
        /// Turned on by an exact address match so following address queries include the zoom the
        /// server chose; ResetParameters turns it off.
        /// </summary>
        private bool SendZoom = false;

        public MapsProxyServer()
        {
            // BasePage comes from the base class; here it is set to the maps page.
            BasePage = "express30_maps.php?";
        }

        /// <summary>
        /// Returns zoom and radius to their defaults and stops sending zoom, so the next search
        /// starts fresh.
        /// </summary>
        public void ResetParameters()
        {
            ResetRadius();
            ResetZoom();
            SendZoom = false;
        }

        protected void ResetRadius()
        {
            Radius = .008;
        }

        protected void ResetZoom()
        {
            Zoom = 2;
        }

        /// <summary>
        /// Tries the cache file only until one load has worked. The method returns true either way;
        /// CachedLoaded is what records whether a load succeeded.
        /// </summary>
        public bool LoadFromCache()
        {
            bool result = true;

            if (!CachedLoaded)
            {
                CacheFileTool cft = new CacheFileTool(CacheFileTool.CalcCacheFileName("maps"));
                CachedLoaded = cft.Load(this);
            }

            return result;
        }

        /// <summary>
        /// Returns true as soon as the writer thread has started, not when the file has been
        /// written.
        /// </summary>
        public bool SaveToCache()
        {
            // save maps cache in thread so actuall displaying of map is not delayed
            Thread tid = new Thread(new ThreadStart(SaveToCacheProc));
            if (tid != null)
            {
                tid.Start();
                return true;
            }

            // shouldnt get here, but if we got here, save sync...
            CacheFileTool cft = new CacheFileTool(CacheFileTool.CalcCacheFileName("maps"));
            return cft.Save(this);
        }

        private void SaveToCacheProc()
        {
            CacheFileTool cft = new CacheFileTool(CacheFileTool.CalcCacheFileName("maps"));
            cft.Save(this);
        }


        /// <summary>
        /// Clears Multiples first so candidates from an earlier search do not remain. The image
        /// size is the primary screen's full bounds, e.g. 480 by 640 gives &amp;ims=480x640.
        /// p3=metric is added only when DefaultUnits is exactly "Metric".
        /// </summary>
        protected override string ConstructURL()
        {
            StringBuilder sb = new StringBuilder(base.ConstructURL() + base.ConstructCommonURLComponents(Command));

            Multiples.Clear();

            sb.Append("&ims=");
            sb.Append(Screen.PrimaryScreen.Bounds.Width);
            sb.Append("x");
            sb.Append(Screen.PrimaryScreen.Bounds.Height);

            sb.Append("&p1=");
            sb.Append(ConstructP1());
            sb.Append("&p2=");
            sb.Append(ConstructP2());

            // specifying metric units
            if (ExpressSettings.DefaultUnits == "Metric")
                sb.Append("&p3=metric");

            sb.Append(ConstructCountryCode());

            return sb.ToString();
        }

        /// <summary>
        /// Address searches send the map address country, routes send both the destination and
        /// origin countries, and latlong or any other value sends nothing.
        /// </summary>
        public string ConstructCountryCode()
        {
            switch (SearchType)
            {
                case SearchTypes.Address: return "&map_country=" + mapAddress.Country;
                case SearchTypes.Route: return "&to_map_country=" + destAddr.Country
                            + "&fr_map_country=" + origAddr.Country;
                case SearchTypes.LatLong:
                default: return string.Empty;
            }
        }

        /*
         * To invoke the maps server you need to construct the query something like this:
         * http://maps.example:8080/Data/maps.php?angi_method=1&cmd=map_gm&vs=E2.0.0&ims=480x480
         *      &phn=... &dn=... &sn=... &p1=latlong &p2=X=33.98911:Y=-118.4502:
         *       x1=33.98911:y1=-118.4502:zoom=1:flag=1:icons=id=0
         * There are 3 different possible combinations for p1 and p2.  
         *    1. p1=addr &p2=freeform=100 sample street, springfield, st, 00000|flag=1
         *    2. p1=latlong &p2=X=33.98911:Y=-118.4502:x1=33.98911:y1=-118.4502:zoom=1:flag=1:icons=id=0
         *    3. p1=route &p2=fr_freeform=100 sample street, springfield, st, 00000:to_freeform=200 example avenue, springfield, st
         * 
         * For p2 in scenario #2, the X and Y is where the map should be centered, x1 and y1 is the latlon 
         * of the map icon that needs to appear.
         * 
         * Currently the flag value is always 1.
         */
        public string ConstructP1()
        {
            switch (SearchType)
            {
                case SearchTypes.LatLong: return "latlong";
                case SearchTypes.Route: return "route";
                case SearchTypes.Address:
                default: return "addr";
            }
        }

        /// <summary>
        /// Builds the search-specific parameters, joined by ':' and URL-encoded as one value.
        /// Coordinates use the invariant culture, so decimals are written with '.', for example
        /// 33.98911, whatever the device locale.
        /// </summary>
        public string ConstructP2()
        {
            StringBuilder sb = new StringBuilder();

            switch (SearchType)
            {
                case SearchTypes.Address:
                    sb.Append("freeform=");
                    sb.Append(mapAddress.Freeform);
                    sb.Append(":flag=1");
                    // Only after an exact match, where LoadAddressResponse sets SendZoom, does an
                    // address query carry the zoom.
                    if (SendZoom)
                    {
                        sb.Append(":zoom=");
                        sb.Append(Zoom);
                    }
                    // A new free-form text clears lastMessage, so a server message already shown
                    // for an earlier address can be shown again.
                    if (lastRequest != mapAddress.Freeform)
                    {
                        lastRequest = mapAddress.Freeform;
                        lastMessage = string.Empty;
                    }
                    break;
                case SearchTypes.LatLong:
                    sb.Append("X=");        // map X - where to center the map
                    sb.Append(Latitude.ToString(CultureInfo.InvariantCulture));
                    sb.Append(":Y=");
                    sb.Append(Longitude.ToString(CultureInfo.InvariantCulture));
                    sb.Append(":x1=");      // location of pinpoint on the map
                    sb.Append(mapAddress.Latitude.ToString(CultureInfo.InvariantCulture));
                    sb.Append(":y1=");
                    sb.Append(mapAddress.Longitude.ToString(CultureInfo.InvariantCulture));
                    sb.Append(":zoom=");
                    sb.Append(Zoom);
                    sb.Append(":flag=1");
                    if (MapAppID != string.Empty)
                    {
                        sb.Append(":icons=id=");
                        sb.Append(MapAppID);
                    }
                    break;
                // Route requests send only the two free-form texts; zoom and flag are not
                // included.
                case SearchTypes.Route:
                    sb.Append("fr_freeform=");
                    sb.Append(origAddr.Freeform);
                    sb.Append(":to_freeform=");
                    sb.Append(destAddr.Freeform);
                    break;
            }

            return Utility.EncodeURL(sb);
        }

        /// <summary>
        /// Reads an optional mapmessage token, then a data block. The block holds one ignored
        /// token, the centre latitude, longitude, zoom and radius, and three skipped tokens. The
        /// rest of buffer from the stream's position is the image. Any parse or image failure is
        /// swallowed: values parsed so far stay and MapImage stays null, since it is cleared first.
        /// </summary>
        public void LoadLatLongResponse()
        {
            string token = string.Empty;
            // If the start marker is not found, token stays empty and neither branch below runs.
            if (SkipToStart(dataStream))
                token = this.ParseToken(dataStream);
            if (token.Equals("mapmessage"))
            {
                string msg = ParseToken(dataStream);
                // The same message text arriving again is not shown a second time.
                if (lastMessage != msg)
                {
                    MessageBox.Show(msg);
                    lastMessage = msg;
                }
                token = ParseToken(dataStream);
            }

            if (token.Equals("data"))
            {
                try
                {
                    MapImage = null;
                    token = this.ParseToken(dataStream);
                    Latitude = double.Parse(this.ParseToken(dataStream), CultureInfo.InvariantCulture);
                    Longitude = double.Parse(this.ParseToken(dataStream), CultureInfo.InvariantCulture);
                    Zoom = Utility.ParseInteger(this.ParseToken(dataStream));
                    Radius = double.Parse(this.ParseToken(dataStream), CultureInfo.InvariantCulture);
                    this.ParseToken(dataStream);
                    this.ParseToken(dataStream);
                    this.ParseToken(dataStream);

                    // The image bytes start at the stream's current position inside buffer, so
                    // every token before them must have been read for the bitmap to begin at the
                    // right byte.
                    MemoryStream ms = new MemoryStream(buffer, (int)dataStream.Position, (int)(dataStream.Length - dataStream.Position));
                    if (ms != null)
                    {
                        MapImage = new Bitmap(ms);
                        ms.Close();
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Message handling matches LoadLatLongResponse. An addr token means an exact match:
        /// street, city, state, zip, coordinates, zoom and radius, three skipped tokens, then the
        /// image. The map is then centred on the matched point and SendZoom is turned on. A token
        /// starting "multiples-" gives a candidate count instead.
        /// </summary>
        public void LoadAddressResponse()
        {
            string token = string.Empty;
            if (SkipToStart(dataStream))
                token = this.ParseToken(dataStream);
            if (token.Equals("mapmessage"))
            {
                string msg = ParseToken(dataStream);
                if (lastMessage != msg)
                {
                    MessageBox.Show(msg);
                    lastMessage = msg;
                }
                token = ParseToken(dataStream);
            }

            if (token.Equals("data"))
            {
                try
                {
                    MapImage = null;
                    token = this.ParseToken(dataStream);

                    // found an exact match
                    if (token.Equals("addr"))
                    {
                        mapAddress.Street = this.ParseToken(dataStream);
                        mapAddress.City = this.ParseToken(dataStream);
                        mapAddress.State = this.ParseToken(dataStream);
                        mapAddress.Zip = this.ParseToken(dataStream);
                        mapAddress.Latitude = double.Parse(this.ParseToken(dataStream), CultureInfo.InvariantCulture);
                        mapAddress.Longitude = double.Parse(this.ParseToken(dataStream), CultureInfo.InvariantCulture);
                        Zoom = Utility.ParseInteger(this.ParseToken(dataStream));
                        Radius = double.Parse(this.ParseToken(dataStream), CultureInfo.InvariantCulture);
                        this.ParseToken(dataStream);
                        this.ParseToken(dataStream);
                        this.ParseToken(dataStream);
                        Latitude = mapAddress.Latitude;
                        Longitude = mapAddress.Longitude;
                        SendZoom = true;

                        MemoryStream ms = new MemoryStream(buffer, (int)dataStream.Position, (int)(dataStream.Length - dataStream.Position));
                        if (ms != null)
                        {
                            MapImage = new Bitmap(ms);
                            ms.Close();
                        }
                    }
                    // didnt find an exact match
                    else if (token.IndexOf("multiples-") == 0)
                    {
                        // Drops the 10-character "multiples-" prefix, so "multiples-3" leaves "3"
                        // and three candidates are read.
                        token = token.Substring(10);
                        int num = Utility.ParseInteger(token);
                        // One token after the count is read and not used before the candidate
                        // pairs start.
                        token = this.ParseToken(dataStream);
                        for (int i = 0; i < num; i++)
                        {
                            // Each candidate takes two tokens, and only the second goes into
                            // Multiples.
                            token = this.ParseToken(dataStream);
                            token = this.ParseToken(dataStream);
                            Multiples.Add(token);
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Unlike the other two loaders, all parsing sits inside the SkipToStart check. The data
        /// block lists origin, then destination, each as street, city, state, zip, latitude and
        /// longitude. Then come total length, duration, street side, a leg-count token, three
        /// tokens per leg, zoom, radius, three skipped tokens and the route image. Legs and
        /// RouteImage are cleared first, so a failure part-way leaves only what was parsed before
        /// it.
        /// </summary>
        public void LoadRouteResponse()
        {
            string token = string.Empty;
            if (SkipToStart(dataStream))
            {
                token = this.ParseToken(dataStream);

                if (token.Equals("mapmessage"))
                {
                    string msg = ParseToken(dataStream);
                    if (lastMessage != msg)
                    {
                        MessageBox.Show(msg);
                        lastMessage = msg;
                    }
                    token = ParseToken(dataStream);
                }


                if (token.Equals("data"))
                {
                    try
                    {
                        RouteImage = null;
                        RouteResult.Legs.Clear();
                        token = this.ParseToken(dataStream);

                        // 6 lines for origin
                        origAddr.Street = this.ParseToken(dataStream);
                        origAddr.City = this.ParseToken(dataStream);
                        origAddr.State = this.ParseToken(dataStream);
                        origAddr.Zip = this.ParseToken(dataStream);
                        origAddr.Latitude = double.Parse(this.ParseToken(dataStream), CultureInfo.InvariantCulture);
                        origAddr.Longitude = double.Parse(this.ParseToken(dataStream), CultureInfo.InvariantCulture);

                        // 6 lines for destination
                        destAddr.Street = this.ParseToken(dataStream);
                        destAddr.City = this.ParseToken(dataStream);
                        destAddr.State = this.ParseToken(dataStream);
                        destAddr.Zip = this.ParseToken(dataStream);
                        destAddr.Latitude = double.Parse(this.ParseToken(dataStream), CultureInfo.InvariantCulture);
                        destAddr.Longitude = double.Parse(this.ParseToken(dataStream), CultureInfo.InvariantCulture);

                        // total length
                        RouteResult.TotalLength = this.ParseToken(dataStream);
                        // total duration
                        RouteResult.TotalDuration = this.ParseToken(dataStream);
                        // street side
                        RouteResult.StreetSide = this.ParseToken(dataStream);
                        // Units come from the current setting, the same one ConstructURL reads for
                        // p3, not from the response.
                        RouteResult.Units = ExpressSettings.DefaultUnits;
                        // multiple legs
                        token = this.ParseToken(dataStream);
                        // The count is the part after the first '-', e.g. a token "n-4" gives 4
                        // legs; a token without '-' throws, and the catch below absorbs it.
                        string[] s = token.Split('-');
                        int numlegs = Utility.ParseInteger(s[1]);
                        for (int i = 0; i < numlegs; i++)
                        {
                            MapsRouteResultLeg leg = new MapsRouteResultLeg();
                            if (leg != null)
                            {
                                // Each leg arrives as duration, length and text, in that order.
                                leg.Duration = this.ParseToken(dataStream);
                                leg.Length = this.ParseToken(dataStream);
                                leg.Text = this.ParseToken(dataStream);
                                RouteResult.Legs.Add(leg);
                            }
                        }

                        //the zoom level
                        Zoom = Utility.ParseInteger(this.ParseToken(dataStream));
                        Radius = double.Parse(this.ParseToken(dataStream), CultureInfo.InvariantCulture);
                        this.ParseToken(dataStream);
                        this.ParseToken(dataStream);
                        this.ParseToken(dataStream);

                        MemoryStream ms = new MemoryStream(buffer, (int)dataStream.Position, (int)(dataStream.Length - dataStream.Position));
                        if (ms != null)
                        {
                            RouteImage = new Bitmap(ms);
                            ms.Close();
                        }
                    }
                    catch { }
                }
            }
        }

        #region ISerializeable Members

        /// <summary>
        /// Writes the three addresses, the route result, one flag for each image saying whether it
        /// exists, then the images. Each part is written only if the one before returned true.
        /// Deserialize reads in exactly this order.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            bool ok = mapAddress.Serialize(writer);
            if (ok)
                ok = origAddr.Serialize(writer);
            if (ok)
                ok = destAddr.Serialize(writer);
            if (ok)
                ok = RouteResult.Serialize(writer);
            if (ok)
            {
                bool haveMap = MapImage != null;
                bool haveRte = RouteImage != null;
                writer.Write(haveMap);
                writer.Write(haveRte);
                if (haveMap && (MapImage as Bitmap != null))
                    Utility.SerializeBitmap(writer, MapImage as Bitmap);
                if (haveRte && (RouteImage as Bitmap != null))
                    Utility.SerializeBitmap(writer, RouteImage as Bitmap);
            }

            return ok;
        }

        /// <summary>
        /// Reads the parts in Serialize's order and centres the map on the cached address, because
        /// Latitude and Longitude themselves are not stored. Any exception, e.g. a truncated file,
        /// becomes false, and fields read before it keep their new values.
        /// </summary>
        public bool Deserialize(BinaryReader reader, string version)
        {
            bool ok = true;

            try
            {
                ok = mapAddress.Deserialize(reader, version);
                if (ok)
                    ok = origAddr.Deserialize(reader, version);
                if (ok)
                    ok = destAddr.Deserialize(reader, version);
                if (ok)
                    ok = RouteResult.Deserialize(reader, version);
                if (ok)
                {
                    bool haveMap = reader.ReadBoolean();
                    bool haveRte = reader.ReadBoolean();
                    Longitude = mapAddress.Longitude;
                    Latitude = mapAddress.Latitude;
                    if (haveMap)
                        MapImage = Utility.DeserializeBitmap(reader);
                    if (haveRte)
                        RouteImage = Utility.DeserializeBitmap(reader);
                }
            }
            catch
            {
                ok = false;
            }
            return ok;
        }

        #endregion

        /// <summary>
        /// Chooses the p1 value, the p2 layout, the country parameters and which address fields a
        /// request uses.
        /// </summary>
        public enum SearchTypes
        {
            Address,
            LatLong,
            Route,
        }
    }

    /// <summary>
    /// One address as sent to and parsed from the maps server, with its layout in the cache file.
    /// </summary>
    public class MapAddressItem : ISerializable
    {
        public string Freeform = string.Empty;
        public string Street = string.Empty;
        public string City = string.Empty;
        public string State = string.Empty;
        public string Zip = string.Empty;
        public string Country = string.Empty;
        public double Latitude;
        public double Longitude;

        #region ISerializeable Members

        /// <summary>
        /// Field order must match Deserialize, which reads Freeform, the last field, only for cache
        /// version 4.0 or later.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            writer.Write(this.Street);
            writer.Write(this.City);
            writer.Write(this.State);
            writer.Write(this.Zip);
            writer.Write(this.Country);
            writer.Write(this.Latitude);
            writer.Write(this.Longitude);
            writer.Write(this.Freeform);

            return true;
        }

        public bool Deserialize(BinaryReader reader, string version)
        {
            // Parsed with the invariant culture, so "4.0" means 4 on any locale; a version that is
            // not a number throws here rather than returning false.
            float ver = float.Parse(version, CultureInfo.InvariantCulture);

            bool ok = true;
            try
            {
                this.Street = reader.ReadString();
                this.City = reader.ReadString();
                this.State = reader.ReadString();
                this.Zip = reader.ReadString();
                this.Country = reader.ReadString();
                this.Latitude = reader.ReadDouble();
                this.Longitude = reader.ReadDouble();
                // Older cache files end the address after Longitude, so for them Freeform keeps
                // its current value.
                if(ver >= 4.0d)
                    this.Freeform = reader.ReadString();
            }
            catch
            {
                ok = false;
            }
            return ok;
        }

        #endregion

    }
}
