/*
 * Runs a hotel search through the proxy. The search is anchored on an airport, an address or a
 * location, depending on Mode. ConstructURL always sends the mode code, the anchor value and the
 * paging values, and adds address parts and optional filters only when they apply. ProcessResponse
 * then reads the positional token reply from dataStream into a list of HotelItem. Fields must be
 * set before the URL is built, and the response must be read in the server's token order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RalleNix.Data;
using RalleNix.Miscellaneous;

namespace RalleNix.Server
{
    public class HotelSearchProxyServer : ProxyServerBase
    {
        public enum SearchMode
        {
            ByAirport,
            ByAddress,
            ByLocation
        }

        public SearchMode Mode = SearchMode.ByAddress;
        public string Location = string.Empty;
        public string Airport = string.Empty;
        public string Address = string.Empty;
        public string City = string.Empty;
        public string State = string.Empty;
        public string Country = string.Empty;
        public string PostalCode = string.Empty;
        /// <summary>
        /// Offset and Limit are always sent, with defaults of 0 and 100.
        /// </summary>
        public int Offset = 0;
        public int Limit = 100;
        /// <summary>
        /// A Radius of 0 means no p12 parameter is sent.
        /// </summary>
        public int Radius = 0;
        public string HotelName = string.Empty;
        public string Price = string.Empty;
        public string Rating = string.Empty;
        public string Amenities = string.Empty;

        public HotelSearchProxyServer()
        {
            delimiter = "!@~";
            BaseURL = "/jexpress/express/";
            BasePage = "hotels?";
        }

        protected override string ConstructURL()
        {
            StringBuilder url = new StringBuilder(base.ConstructURL() + ConstructCommonURLComponents("ht_s"));

            url.Append("&p1=");
            url.Append(ConstructP1());

            url.Append("&p2=");
            url.Append(ConstructP2());

            // City, state and country are sent only for address searches. In other modes they are
            // ignored even if set.
            if (Mode == SearchMode.ByAddress)
            {
                url.Append("&p3=");
                url.Append(ConstructP3());

                url.Append("&p4=");
                url.Append(ConstructP4());

                url.Append("&p5=");
                url.Append(ConstructP5());
            }

            // Each filter is sent only when it differs from string.Empty. A null value is not
            // equal to string.Empty, so it still adds the key with an empty value.
            if (HotelName != string.Empty)
            {
                url.Append("&p6=");
                url.Append(ConstructP6());
            }

            if (Rating != string.Empty)
            {
                url.Append("&p7=");
                url.Append(ConstructP7());
            }

            if (Price != string.Empty)
            {
                url.Append("&p8=");
                url.Append(ConstructP8());
            }

            if (Amenities != string.Empty)
            {
                url.Append("&p9=");
                url.Append(ConstructP9());
            }

            // There is no p10. Postal code goes in p11, and only for address searches.
            if (PostalCode != string.Empty && Mode == SearchMode.ByAddress)
            {
                url.Append("&p11=");
                url.Append(ConstructP11());
            }

            if (Radius != 0)
            {
                url.Append("&p12=");
                url.Append(ConstructP12());
            }

            // Example: ByAirport with Airport "X", Radius 5 and all filters empty appends
            // "&p1=AIR&p2=X&p12=5&offset=0&limit=100".
            url.Append("&offset=");
            url.Append(Offset);

            url.Append("&limit=");
            url.Append(Limit);

            return url.ToString();
        }

        protected string ConstructP1()
        {
            switch (Mode)
            {
                case SearchMode.ByAirport:
                    return "AIR";
                case SearchMode.ByAddress:
                    return "ADR";
                case SearchMode.ByLocation:
                    return "LBS";
            }
            return string.Empty;
        }

        protected string ConstructP2()
        {
            switch (Mode)
            {
                case SearchMode.ByAirport:
                    // Airport and address text passes through Utility.EncodeURL. The location
                    // value and the other parameters are appended as stored.
                    return Utility.EncodeURL(Airport);
                case SearchMode.ByAddress:
                    return Utility.EncodeURL(Address);
                case SearchMode.ByLocation:
                    return Location;
            }
            return string.Empty;
        }

        protected string ConstructP3()
        {
            return City;
        }

        protected string ConstructP4()
        {
            return State;
        }

        protected string ConstructP5()
        {
            return Country;
        }

        protected string ConstructP6()
        {
            return HotelName;
        }

        protected string ConstructP7()
        {
            return Rating;
        }

        protected string ConstructP8()
        {
            return Price;
        }

        protected string ConstructP9()
        {
            return Amenities;
        }

        protected string ConstructP11()
        {
            return PostalCode;
        }

        protected string ConstructP12()
        {
            return Radius.ToString();
        }

        /// <summary>
        /// Unlike the flight search, Data is cleared only after the start marker is accepted. On an
        /// error token, a missing marker or no data, the caller's list keeps its previous contents.
        /// </summary>
        public bool ProcessResponse(ref List<HotelItem> Data)
        {
            if (dataStream == null)
                return false;

            try
            {
                string token = ParseToken(dataStream);
                if (token.StartsWith("error:"))
                {
                    LastError = token.Substring(6);
                    return false;
                }
                if (token.IndexOf("start") < 0)
                    return false;

                Data.Clear();

                // The index and total tokens must be read to reach the item count, but their
                // values are not copied into Data.
                token = ParseToken(dataStream);
                int index = Utility.ParseInteger(token);

                token = ParseToken(dataStream);
                int total = Utility.ParseInteger(token);

                token = ParseToken(dataStream);
                int count = Utility.ParseInteger(token);
                // Each hotel takes 17 tokens in fixed order. If an exception occurs partway, Data
                // keeps the hotels already added and the method returns false.
                for (int i = 0; i < count; ++i)
                {
                    HotelItem item = new HotelItem();
                    item.ID = ParseToken(dataStream);
                    item.Name = ParseToken(dataStream);
                    token = ParseToken(dataStream);
                    // Only an exact "Y" marks the hotel as preferred. Any other token, including
                    // lowercase "y" or an empty string, yields false.
                    item.Preferred = (token == "Y");
                    item.AirportCode = ParseToken(dataStream);
                    item.Address1 = ParseToken(dataStream);
                    item.Address2 = ParseToken(dataStream);
                    item.Address3 = ParseToken(dataStream);
                    item.City = ParseToken(dataStream);
                    item.State = ParseToken(dataStream);
                    item.CountryCode = ParseToken(dataStream);
                    item.PostalCode = ParseToken(dataStream);
                    item.PhoneNumber = ParseToken(dataStream);
                    item.Latitude = ParseToken(dataStream);
                    item.Longitude = ParseToken(dataStream);
                    token = ParseToken(dataStream);
                    item.StarRating = Utility.ParseFloat(token);
                    item.Rate = ParseToken(dataStream);
                    token = ParseToken(dataStream);
                    item.Distance = Utility.ParseFloat(token);
                    Data.Add(item);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
    }

}
