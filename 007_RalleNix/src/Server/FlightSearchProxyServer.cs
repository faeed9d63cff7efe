/*
 * Runs a flight search through the proxy. It builds a query URL from the search fields and then
 * parses the delimiter-separated token response that comes back. The query form depends on Mode: a
 * route search sends airline, date and both endpoints, while a flight search sends airline, flight
 * number and date. The response either lists candidate departure and arrival airports, when the
 * request was ambiguous, or lists matching flights with their legs. Every value is read
 * positionally with ParseToken from the shared dataStream, so parsing must follow the server's
 * token order exactly.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RalleNix.Data;
using RalleNix.Miscellaneous;

namespace RalleNix.Server
{
    public class FlightSearchProxyServer : ProxyServerBase
    {
        public enum SearchMode
        {
            ByFlight,
            ByRoute
        }

        /// <summary>
        /// Chooses both the meaning of p3 and p4 and whether p5 is sent.
        /// </summary>
        public SearchMode Mode = SearchMode.ByRoute;
        public string Airline = string.Empty;
        public string Date = string.Empty;
        public string FlightNum = string.Empty;
        public string From = string.Empty;
        public string To = string.Empty;
        public bool DirectOnly;

        public FlightSearchProxyServer()
        {
            // The "!@~" separator is assigned to the base's delimiter field, which ParseToken
            // reads when it reads the response.
            delimiter = "!@~";
            BaseURL = "/jexpress/express/";
            BasePage = "flightdata?";
        }

        protected override string ConstructURL()
        {
            // The "fs_s" argument goes to ConstructCommonURLComponents, and the search-specific
            // parameters are appended after the base and common parts.
            StringBuilder url = new StringBuilder(base.ConstructURL() + ConstructCommonURLComponents("fs_s"));

            url.Append("&p1=");
            url.Append(ConstructP1());

            url.Append("&p2=");
            url.Append(ConstructP2());

            url.Append("&p3=");
            url.Append(ConstructP3());

            url.Append("&p4=");
            url.Append(ConstructP4());

            // Example: ByRoute appends "&p1=route&p2=<Airline>&p3=<Date>&p4=<From>&p5=<To>", while
            // ByFlight appends "&p1=flight&p2=<Airline>&p3=<FlightNum>&p4=<Date>" with no p5.
            // DirectOnly adds "&p8=1" in either mode.
            if (Mode == SearchMode.ByRoute)
            {
                url.Append("&p5=");
                url.Append(ConstructP5());
            }

            if (DirectOnly)
                url.Append("&p8=1");

            return url.ToString();
        }

        protected string ConstructP1()
        {
            switch (Mode)
            {
                case SearchMode.ByRoute:
                    return "route";
                case SearchMode.ByFlight:
                    return "flight";
            }
            return string.Empty;
        }

        protected string ConstructP2()
        {
            return Airline;
        }

        protected string ConstructP3()
        {
            switch (Mode)
            {
                case SearchMode.ByRoute:
                    return Date;
                case SearchMode.ByFlight:
                    return FlightNum;
            }
            return string.Empty;
        }

        protected string ConstructP4()
        {
            switch (Mode)
            {
                case SearchMode.ByRoute:
                    return From;
                case SearchMode.ByFlight:
                    return Date;
            }
            return string.Empty;
        }

        protected string ConstructP5()
        {
            return To;
        }

        /// <summary>
        /// Inside this method and ProcessAirports, From and To refer to the list parameters, not to
        /// the string fields of the same names. All three lists are cleared first, so they start
        /// empty on every call. At most one group is filled: the airport lists or Data.
        /// </summary>
        public bool ProcessResponse(ref List<AirportItem> From, ref List<AirportItem> To, ref List<FlightItem> Data)
        {
            From.Clear();
            To.Clear();
            Data.Clear();

            if (dataStream == null)
                return false;

            try
            {
                string token = ParseToken(dataStream);
                // "error:" is six characters, so Substring(6) keeps only the message. For example,
                // "error:no match" sets LastError to "no match".
                if (token.StartsWith("error:"))
                {
                    LastError = token.Substring(6);
                    return false;
                }
                // The start marker may appear anywhere in the first token, because IndexOf is used
                // rather than an exact match.
                if (token.IndexOf("start") < 0)
                    return false;

                // This second token is consumed in both branches. ProcessResults therefore starts
                // at the flight count, not at this marker.
                token = ParseToken(dataStream);
                if (token.Equals("ambig"))                   
                    return ProcessAirports(ref From, ref To);
                else
                    return ProcessResults(ref Data);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Reads a count followed by that many code/name token pairs for departure airports, then
        /// the same layout again for arrival airports. Setting Capacity to a negative count throws,
        /// because a cleared list has Count 0, and ProcessResponse then returns false.
        /// </summary>
        protected bool ProcessAirports(ref List<AirportItem> From, ref List<AirportItem> To)
        {
            string token = ParseToken(dataStream);
            int count = Utility.ParseInteger(token);
            From.Capacity = count;
            for (int i = 0; i < count; ++i)
            {
                AirportItem item = new AirportItem();
                item.Code = ParseToken(dataStream);
                item.Name = ParseToken(dataStream);
                From.Add(item);
            }

            token = ParseToken(dataStream);
            count = Utility.ParseInteger(token);
            To.Capacity = count;
            for (int i = 0; i < count; ++i)
            {
                AirportItem item = new AirportItem();
                item.Code = ParseToken(dataStream);
                item.Name = ParseToken(dataStream);
                To.Add(item);
            }
            return true;
        }

        /// <summary>
        /// Each flight takes 11 tokens, the last being its leg count, plus 15 tokens per leg. For
        /// example, a two-leg flight uses 11 + 30 = 41 tokens. Each localized date/time token fills
        /// two out fields, a date and a time. Durations arrive as whole minutes: "95" becomes a
        /// TimeSpan of 1 hour 35 minutes.
        /// </summary>
        protected bool ProcessResults(ref List<FlightItem> Data)
        {
            string token = ParseToken(dataStream);
            int count = Utility.ParseInteger(token);
            for (int i = 0; i < count; ++i)
            {
                FlightItem item = new FlightItem();
                item.AirportCodes = ParseToken(dataStream);
                item.DepartureDateTime = ParseDateTime(ParseToken(dataStream));
                ParseLocalizedDateTime(ParseToken(dataStream), out item.DepartureDateLoc, out item.DepartureTimeLoc);
                item.ArrivalDateTime = ParseDateTime(ParseToken(dataStream));
                ParseLocalizedDateTime(ParseToken(dataStream), out item.ArrivalDateLoc, out item.ArrivalTimeLoc);
                token = ParseToken(dataStream);
                int min = Utility.ParseInteger(token);
                item.Duration = TimeSpan.FromMinutes(min);
                item.CarrierName = ParseToken(dataStream);
                item.CarrierCode = ParseToken(dataStream);
                item.FlightNumber = ParseToken(dataStream);
                item.StopCount = ParseToken(dataStream);

                token = ParseToken(dataStream);
                int legs = Utility.ParseInteger(token);
                for (int j = 0; j < legs; ++j)
                {
                    FlightLeg leg = new FlightLeg();
                    token = ParseToken(dataStream);
                    leg.Date = ParseDateTime(token);
                    ParseLocalizedDateTime(ParseToken(dataStream), out leg.DateLoc, out leg.TimeLoc);
                    leg.CarrierCode = ParseToken(dataStream);
                    leg.FlightNumber = ParseToken(dataStream);
                    leg.DepartureAirportCode = ParseToken(dataStream);
                    leg.ArrivalAirportCode = ParseToken(dataStream);
                    leg.CarrierName = ParseToken(dataStream);
                    leg.DepartureDateTime = ParseDateTime(ParseToken(dataStream));
                    ParseLocalizedDateTime(ParseToken(dataStream), out leg.DepartureDateLoc, out leg.DepartureTimeLoc);
                    leg.DepartureCity = ParseToken(dataStream);
                    leg.ArrivalDateTime = ParseDateTime(ParseToken(dataStream));
                    ParseLocalizedDateTime(ParseToken(dataStream), out leg.ArrivalDateLoc, out leg.ArrivalTimeLoc);
                    leg.ArrivalCity = ParseToken(dataStream);
                    token = ParseToken(dataStream);
                    min = Utility.ParseInteger(token);
                    leg.Duration = TimeSpan.FromMinutes(min);
                    leg.EquipmentType = ParseToken(dataStream);
                    item.Legs.Add(leg);
                }
                // The flight is added only after all its legs parse. A failure inside the leg loop
                // leaves earlier flights in Data, and the method does not return normally.
                Data.Add(item);
            }
            return true;
        }
    }
}
