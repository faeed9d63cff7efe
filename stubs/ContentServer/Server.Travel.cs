// STAND-IN (content server replacement): the travel channel. The pages /jexpress/express/flightdata
// (fs_s route and flight searches, fs_d flight status) and /jexpress/express/hotels (ht_s hotel search,
// ht_d hotel details with photos), and the live travel list (<7_TRAV>) that the system data's TRAV
// section carries. Layouts follow FlightSearchProxyServer, FlightStatusProxyServer,
// HotelSearchProxyServer, HotelDetailsProxyServer and SupercallSystemData field by field.
// Data: travel/airports.txt, travel/flights.txt, travel/hotels.txt (+ travel/photos/), travel/places.txt,
// travel/livetravel.txt, and airlines.txt (the carriers' names, shared with STD_data_updt FDS).
// Travel news (NEWS_n_apf REDTRAVEL) is news/REDTRAVEL.txt; phone numbers and currency rates are the
// TRAV and CCV sections of STD_data_updt (travel_numbers.txt, currencies.txt).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace ContentServer
{
    public partial class Server
    {
        const string TravelDelimiter = "!@~";
        const string TravelTimeFormat = "yyyy-MM-ddTHH:mm:ss";
        static readonly CultureInfo TravelCulture = CultureInfo.InvariantCulture;

        class TravelAirport
        {
            public string Code, Name, City, State, Country;
            public double Latitude, Longitude;
            /// <summary>Hours from UTC of the airport's local time.</summary>
            public double Utc;
        }

        /// <summary>One line of the schedule.</summary>
        class ScheduleLeg
        {
            public string Carrier, Number, From, To, Days, Equipment;
            public string DepartTerminal, DepartGate, ArrivalTerminal, ArrivalGate, Baggage;
            public TimeSpan Departs;
            /// <summary>Minutes late; -1 = cancelled.</summary>
            public int Delay;
        }

        /// <summary>A schedule leg flown on one day, with its local and UTC times.</summary>
        class FlownLeg
        {
            public ScheduleLeg Leg;
            public TravelAirport From, To;
            public DateTime DepartLocal, ArriveLocal, DepartUtc, ArriveUtc;
        }

        List<TravelAirport> TravelAirports()
        {
            List<TravelAirport> airports = new List<TravelAirport>();
            foreach (string[] row in ReadTable(Path.Combine("travel", "airports.txt")))
            {
                TravelAirport a = new TravelAirport();
                a.Code = row[0];
                a.Name = row[1];
                a.City = row[2];
                a.State = row[3];
                a.Country = row[4];
                a.Latitude = double.Parse(row[5], TravelCulture);
                a.Longitude = double.Parse(row[6], TravelCulture);
                a.Utc = double.Parse(row[7], TravelCulture);
                airports.Add(a);
            }
            return airports;
        }

        List<ScheduleLeg> FlightSchedule()
        {
            List<ScheduleLeg> legs = new List<ScheduleLeg>();
            foreach (string[] row in ReadTable(Path.Combine("travel", "flights.txt")))
            {
                ScheduleLeg l = new ScheduleLeg();
                l.Carrier = row[0];
                l.Number = row[1];
                l.From = row[2];
                l.To = row[3];
                l.Departs = TimeSpan.ParseExact(row[4], @"hh\:mm", TravelCulture);
                l.Days = row[5];
                l.Equipment = row[6];
                l.DepartTerminal = row[7];
                l.DepartGate = row[8];
                l.ArrivalTerminal = row[9];
                l.ArrivalGate = row[10];
                l.Baggage = row[11];
                l.Delay = int.Parse(row[12], TravelCulture);
                legs.Add(l);
            }
            return legs;
        }

        /// <summary>Great-circle distance in statute miles.</summary>
        static double TravelMiles(double lat1, double lon1, double lat2, double lon2)
        {
            return Distance(lat1, lon1, lat2, lon2) * 3958.8 / 6371;
        }

        /// <summary>Block time of a leg: 30 minutes plus the distance at 500 mph, to the next 5 minutes.</summary>
        static int FlightMinutes(TravelAirport from, TravelAirport to)
        {
            double minutes = 30 + TravelMiles(from.Latitude, from.Longitude, to.Latitude, to.Longitude) / 500 * 60;
            return (int)Math.Ceiling(minutes / 5) * 5;
        }

        /// <summary>Whether the flight operates on this day of the week (Days holds 1 = Monday ... 7 = Sunday).</summary>
        static bool Operates(ScheduleLeg leg, DateTime date)
        {
            int day = date.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)date.DayOfWeek;
            return leg.Days.IndexOf((char)('0' + day)) >= 0;
        }

        /// <summary>The leg flown from its local departure on this day.</summary>
        static FlownLeg Fly(ScheduleLeg leg, Dictionary<string, TravelAirport> airports, DateTime date)
        {
            FlownLeg f = new FlownLeg();
            f.Leg = leg;
            f.From = airports[leg.From];
            f.To = airports[leg.To];
            f.DepartLocal = date.Date + leg.Departs;
            f.DepartUtc = f.DepartLocal.AddHours(-f.From.Utc);
            f.ArriveUtc = f.DepartUtc.AddMinutes(FlightMinutes(f.From, f.To));
            f.ArriveLocal = f.ArriveUtc.AddHours(f.To.Utc);
            return f;
        }

        /// <summary>
        /// The through flights of the schedule: the legs of one carrier and number in file order, each
        /// flown on the day the first leg departs (a leg that would leave before the previous one lands
        /// leaves a day later).
        /// </summary>
        static List<List<FlownLeg>> ThroughFlights(List<ScheduleLeg> schedule, Dictionary<string, TravelAirport> airports, DateTime date)
        {
            List<List<FlownLeg>> flights = new List<List<FlownLeg>>();
            Dictionary<string, List<FlownLeg>> byNumber = new Dictionary<string, List<FlownLeg>>();
            foreach (ScheduleLeg leg in schedule)
            {
                string key = leg.Carrier + " " + int.Parse(leg.Number, TravelCulture);
                List<FlownLeg> flight;
                if (!byNumber.TryGetValue(key, out flight))
                {
                    // a flight that does not operate that day is kept as null, so its later legs are skipped too
                    flight = Operates(leg, date) ? new List<FlownLeg>() : null;
                    byNumber.Add(key, flight);
                    if (flight != null)
                    {
                        flights.Add(flight);
                        flight.Add(Fly(leg, airports, date));
                    }
                    continue;
                }
                if (flight == null)
                    continue;
                FlownLeg previous = flight[flight.Count - 1];
                FlownLeg next = Fly(leg, airports, previous.DepartLocal.Date);
                while (next.DepartUtc < previous.ArriveUtc)
                    next = Fly(leg, airports, next.DepartLocal.Date.AddDays(1));
                flight.Add(next);
            }
            return flights;
        }

        /// <summary>
        /// The airports a search field stands for: the airport with that code, else the airports of that
        /// city, else those whose name or city contains the text.
        /// </summary>
        static List<TravelAirport> ResolveAirports(List<TravelAirport> airports, string text)
        {
            text = text.Trim();
            List<TravelAirport> found = airports.FindAll(a => a.Code.Equals(text, StringComparison.OrdinalIgnoreCase));
            if (found.Count == 0)
                found = airports.FindAll(a => a.City.Equals(text, StringComparison.OrdinalIgnoreCase));
            if (found.Count == 0 && text.Length > 0)
                found = airports.FindAll(a => a.Name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0 ||
                    a.City.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
            return found;
        }

        static string AirlineName(List<string[]> airlines, string code)
        {
            string[] airline = airlines.Find(r => r[0].Equals(code, StringComparison.OrdinalIgnoreCase));
            return airline != null ? airline[1] : code;
        }

        /// <summary>Whether a local departure time falls in the part of the day asked for ("" = any).</summary>
        static bool InPartOfDay(TimeSpan time, string part)
        {
            switch (part.Trim().ToLowerInvariant())
            {
                case "morning": return time < new TimeSpan(11, 0, 0);
                case "noon": return time >= new TimeSpan(11, 0, 0) && time < new TimeSpan(14, 0, 0);
                case "afternoon": return time >= new TimeSpan(14, 0, 0) && time < new TimeSpan(18, 0, 0);
                case "evening": return time >= new TimeSpan(18, 0, 0);
            }
            return true;
        }

        static string TravelTime(DateTime time)
        {
            return time.ToString(TravelTimeFormat, TravelCulture);
        }

        [Page("flightdata")]
        Payload FlightData(Request request)
        {
            switch (request["c"])
            {
                case "fs_s":
                    return FlightSearch(request);
                case "fs_d":
                    return FlightStatus(request);
            }
            return Payload.Error("unknown command " + request["c"]);
        }

        /// <summary>
        /// fs_s. Route (p1 route): p2 airline code or "", p3 "yyyy-MM-dd" with an optional ",morning" (noon,
        /// afternoon, evening), p4 from, p5 to (codes or city names), p8=1 direct flights only. Flight
        /// (p1 flight): p2 airline, p3 flight number, p4 date. A from or to that stands for several
        /// airports is answered with "ambig" and the candidates of each ambiguous field (count 0 for the
        /// other); else start, "flights", the count and per itinerary its fields and legs.
        /// </summary>
        Payload FlightSearch(Request request)
        {
            List<TravelAirport> airportList = TravelAirports();
            Dictionary<string, TravelAirport> airports = new Dictionary<string, TravelAirport>();
            foreach (TravelAirport a in airportList)
                airports[a.Code] = a;
            List<ScheduleLeg> schedule = FlightSchedule();
            string airline = request["p2"].Trim();

            if (request["p1"] == "flight")
            {
                DateTime day;
                if (!DateTime.TryParseExact(request["p4"], "yyyy-MM-dd", TravelCulture, DateTimeStyles.None, out day))
                    return Payload.Error("Please enter a valid date");
                int number;
                int.TryParse(request["p3"].Trim(), NumberStyles.Integer, TravelCulture, out number);

                List<FlownLeg> flight = ThroughFlights(schedule, airports, day).Find(f =>
                    f[0].Leg.Carrier.Equals(airline, StringComparison.OrdinalIgnoreCase) &&
                    int.Parse(f[0].Leg.Number, TravelCulture) == number);
                if (flight == null)
                {
                    bool exists = schedule.Exists(l => l.Carrier.Equals(airline, StringComparison.OrdinalIgnoreCase) &&
                        int.Parse(l.Number, TravelCulture) == number);
                    if (exists)
                        return Payload.Error(string.Format("Flight {0} {1} does not operate on {2:d}", airline.ToUpperInvariant(), number, day));
                    return Payload.Error(string.Format("Flight {0} {1} was not found", airline.ToUpperInvariant(), number));
                }
                return Itineraries(new List<List<FlownLeg>> { flight });
            }

            string[] dateAndPart = request["p3"].Split(new char[] { ',' }, 2);
            DateTime date;
            if (!DateTime.TryParseExact(dateAndPart[0].Trim(), "yyyy-MM-dd", TravelCulture, DateTimeStyles.None, out date))
                return Payload.Error("Please enter a valid date");
            string partOfDay = dateAndPart.Length > 1 ? dateAndPart[1] : string.Empty;

            List<TravelAirport> from = ResolveAirports(airportList, request["p4"]);
            List<TravelAirport> to = ResolveAirports(airportList, request["p5"]);
            if (from.Count == 0)
                return Payload.Error(string.Format("No airport matches \"{0}\"", request["p4"]));
            if (to.Count == 0)
                return Payload.Error(string.Format("No airport matches \"{0}\"", request["p5"]));
            if (from.Count > 1 || to.Count > 1)
            {
                Payload ambiguous = new Payload(TravelDelimiter).Field("start").Field("ambig");
                foreach (List<TravelAirport> candidates in new List<TravelAirport>[] { from, to })
                {
                    int count = candidates.Count > 1 ? candidates.Count : 0;
                    ambiguous.Field(count);
                    for (int i = 0; i < count; i++)
                        ambiguous.Field(candidates[i].Code).Field(candidates[i].Name);
                }
                return ambiguous;
            }
            string origin = from[0].Code;
            string destination = to[0].Code;
            if (origin == destination)
                return Payload.Error("Departure and arrival airports are the same");

            // Segments: the legs i..j of one through flight. An itinerary is one segment from origin to
            // destination, or (unless direct only) two of one carrier with 45 minutes to 6 hours between.
            List<List<FlownLeg>> segments = new List<List<FlownLeg>>();
            foreach (List<FlownLeg> flight in ThroughFlights(schedule, airports, date))
                for (int i = 0; i < flight.Count; i++)
                    for (int j = i; j < flight.Count; j++)
                        segments.Add(flight.GetRange(i, j - i + 1));

            List<List<FlownLeg>> itineraries = new List<List<FlownLeg>>();
            foreach (List<FlownLeg> first in segments)
            {
                if (first[0].Leg.From != origin || first[0].DepartLocal.Date != date)
                    continue;
                if (airline.Length > 0 && !first[0].Leg.Carrier.Equals(airline, StringComparison.OrdinalIgnoreCase))
                    continue;
                if (!InPartOfDay(first[0].Leg.Departs, partOfDay))
                    continue;

                FlownLeg last = first[first.Count - 1];
                if (last.Leg.To == destination)
                {
                    itineraries.Add(first);
                    continue;
                }
                if (request["p8"] == "1" || first.Exists(l => l.Leg.To == destination))
                    continue;
                foreach (List<FlownLeg> second in segments)
                {
                    FlownLeg connection = second[0];
                    TimeSpan layover = connection.DepartUtc - last.ArriveUtc;
                    if (connection.Leg.From == last.Leg.To && second[second.Count - 1].Leg.To == destination &&
                        connection.Leg.Carrier == first[0].Leg.Carrier &&
                        layover >= TimeSpan.FromMinutes(45) && layover <= TimeSpan.FromHours(6))
                    {
                        List<FlownLeg> itinerary = new List<FlownLeg>(first);
                        itinerary.AddRange(second);
                        itineraries.Add(itinerary);
                    }
                }
            }
            itineraries.Sort((a, b) => a[0].DepartUtc.CompareTo(b[0].DepartUtc));
            return Itineraries(itineraries);
        }

        /// <summary>
        /// start, "flights", count, then per itinerary: airport codes, departure and its local form,
        /// arrival and its local form, minutes, carrier name, carrier code, flight number, stops, leg
        /// count, and per leg: date and its local form, carrier code, flight number, from, to, carrier
        /// name, departure and its local form, departure city, arrival and its local form, arrival city,
        /// minutes, equipment.
        /// </summary>
        Payload Itineraries(List<List<FlownLeg>> itineraries)
        {
            List<string[]> airlines = ReadTable("airlines.txt");
            Payload p = new Payload(TravelDelimiter).Field("start").Field("flights").Field(itineraries.Count);
            foreach (List<FlownLeg> legs in itineraries)
            {
                FlownLeg first = legs[0];
                FlownLeg last = legs[legs.Count - 1];
                List<string> codes = new List<string>();
                List<string> numbers = new List<string>();
                codes.Add(first.Leg.From);
                foreach (FlownLeg leg in legs)
                {
                    codes.Add(leg.Leg.To);
                    if (!numbers.Contains(leg.Leg.Number))
                        numbers.Add(leg.Leg.Number);
                }

                p.Field(string.Join("-", codes.ToArray()))
                    .Field(TravelTime(first.DepartLocal)).Field(TravelTime(first.DepartLocal))
                    .Field(TravelTime(last.ArriveLocal)).Field(TravelTime(last.ArriveLocal))
                    .Field((int)(last.ArriveUtc - first.DepartUtc).TotalMinutes)
                    .Field(AirlineName(airlines, first.Leg.Carrier)).Field(first.Leg.Carrier)
                    .Field(string.Join("/", numbers.ToArray()))
                    .Field(legs.Count - 1)
                    .Field(legs.Count);
                foreach (FlownLeg leg in legs)
                {
                    p.Field(TravelTime(leg.DepartLocal.Date)).Field(TravelTime(leg.DepartLocal.Date))
                        .Field(leg.Leg.Carrier).Field(leg.Leg.Number)
                        .Field(leg.Leg.From).Field(leg.Leg.To)
                        .Field(AirlineName(airlines, leg.Leg.Carrier))
                        .Field(TravelTime(leg.DepartLocal)).Field(TravelTime(leg.DepartLocal))
                        .Field(leg.From.City)
                        .Field(TravelTime(leg.ArriveLocal)).Field(TravelTime(leg.ArriveLocal))
                        .Field(leg.To.City)
                        .Field((int)(leg.ArriveUtc - leg.DepartUtc).TotalMinutes)
                        .Field(leg.Leg.Equipment);
                }
            }
            return p;
        }

        /// <summary>
        /// fs_d: p1 the leg's local departure date, p2 carrier, p3 flight number, p4 from, p5 to. The
        /// status is worked out from the schedule's delay and the airports' local time now: a leg whose
        /// (delayed) departure or arrival time has passed has an actual time.
        /// </summary>
        Payload FlightStatus(Request request)
        {
            Dictionary<string, TravelAirport> airports = new Dictionary<string, TravelAirport>();
            foreach (TravelAirport a in TravelAirports())
                airports[a.Code] = a;

            DateTime date;
            if (!DateTime.TryParseExact(request["p1"], "yyyy-MM-dd", TravelCulture, DateTimeStyles.None, out date))
                return Payload.Error("Please enter a valid date");
            int number;
            int.TryParse(request["p3"].Trim(), NumberStyles.Integer, TravelCulture, out number);

            ScheduleLeg leg = FlightSchedule().Find(l => l.Carrier.Equals(request["p2"], StringComparison.OrdinalIgnoreCase) &&
                int.Parse(l.Number, TravelCulture) == number && l.From == request["p4"] && l.To == request["p5"]);
            if (leg == null)
                return Payload.Error(string.Format("No status for flight {0} {1}", request["p2"], request["p3"]));

            FlownLeg flown = Fly(leg, airports, date);
            bool cancelled = leg.Delay < 0;
            int delay = Math.Max(leg.Delay, 0);
            DateTime departed = flown.DepartLocal.AddMinutes(delay);
            DateTime landed = flown.ArriveLocal.AddMinutes(delay);
            bool hasDeparted = !cancelled && DateTime.UtcNow.AddHours(flown.From.Utc) >= departed;
            bool hasLanded = !cancelled && DateTime.UtcNow.AddHours(flown.To.Utc) >= landed;

            string statusCode = cancelled ? "CX" : delay > 0 ? "DL" : "OT";
            string statusMsg = cancelled ? "Cancelled" : delay > 0 ? "Delayed" : "On Time";

            Payload p = new Payload(TravelDelimiter).Field("start")
                .Field(leg.Equipment).Field(leg.DepartTerminal).Field(leg.DepartGate)
                .Field(TravelTime(flown.DepartLocal)).Field(TravelTime(flown.DepartLocal))
                .Field(hasDeparted ? TravelTime(departed) : string.Empty).Field(hasDeparted ? TravelTime(departed) : string.Empty)
                .Field(statusCode).Field(statusMsg)
                .Field(cancelled ? "CX" : hasDeparted ? "DP" : "SC")
                .Field(cancelled ? "Flight cancelled" : hasDeparted ? "Departed" : "Scheduled")
                .Field(leg.ArrivalTerminal).Field(leg.ArrivalGate)
                .Field(TravelTime(flown.ArriveLocal)).Field(TravelTime(flown.ArriveLocal))
                .Field(hasLanded ? TravelTime(landed) : string.Empty).Field(hasLanded ? TravelTime(landed) : string.Empty)
                .Field(statusCode).Field(statusMsg)
                .Field(cancelled ? "CX" : hasLanded ? "LD" : hasDeparted ? "EN" : "SC")
                .Field(cancelled ? "Flight cancelled" : hasLanded ? "Landed" : hasDeparted ? "En route" : "Scheduled")
                .Field(cancelled ? string.Empty : leg.Baggage);
            return p;
        }

        /// <summary>The detail flags of HotelDetailItem, in the order HotelDetailsProxyServer reads them.</summary>
        static readonly string[] HotelFeatures = {
            "ValetParking", "ContinentalBreakfast", "InRoomMovies", "Sauna", "Whirlpool", "VoiceMail",
            "24HourSecurity", "ParkingGarage", "ElectronicRoomKeys", "CoffeeTeaMaker", "Safe", "VideoCheckOut",
            "RestrictedAccess", "InteriorRoomEntrance", "ExteriorRoomEntrance", "Combination", "FitnessFacility",
            "GameRoom", "TennisCourt", "GolfCourse", "InHouseDining", "InHouseBar", "HandicapAccessible",
            "ChildrenAllowed", "PetsAllowed", "TVInRoom", "DataPorts", "MeetingRooms", "BusinessCenter",
            "DryCleaning", "IndoorPool", "OutdoorPool", "NonSmokingRooms", "AirportTransportation",
            "AirConditioning", "ClothingIron", "WakeUpService", "MiniBarInRoom", "RoomService", "HairDryer",
            "CarRentDesk", "FamilyRooms", "Kitchen" };

        /// <summary>The search amenities 1..6 (business center, fitness, internet, kitchen, pool, restaurant) as detail flags.</summary>
        static readonly string[][] HotelAmenities = {
            new string[] { "BusinessCenter" }, new string[] { "FitnessFacility" }, new string[] { "DataPorts" },
            new string[] { "Kitchen" }, new string[] { "IndoorPool", "OutdoorPool" }, new string[] { "InHouseDining" } };

        static bool HasFeature(Record hotel, string feature)
        {
            return Array.IndexOf(hotel["features"].Split(','), feature) >= 0;
        }

        static string HotelRate(Record hotel)
        {
            return hotel["rate"].Length > 0 ? "$" + hotel["rate"] : "Unknown";
        }

        [Page("hotels")]
        Payload Hotels(Request request)
        {
            switch (request["c"])
            {
                case "ht_s":
                    return HotelSearch(request);
                case "ht_d":
                    return HotelDetails(request);
            }
            return Payload.Error("unknown command " + request["c"]);
        }

        /// <summary>
        /// ht_s: p1 AIR (p2 airport code) or ADR (p2 address, p3 city, p4 state, p5 country, p11 zip);
        /// filters p6 name, p7 stars, p8 price "low,high" (either may be empty), p9 amenities "1,3,...",
        /// p12 radius in miles (default 20); offset and limit page the hotels, nearest first. Reply:
        /// start, offset, total, count, then per hotel its fields and its distance in miles.
        /// </summary>
        Payload HotelSearch(Request request)
        {
            double latitude, longitude;
            string p1 = request["p1"];
            if (p1 == "AIR")
            {
                TravelAirport airport = TravelAirports().Find(a => a.Code.Equals(request["p2"].Trim(), StringComparison.OrdinalIgnoreCase));
                if (airport == null)
                    return Payload.Error(string.Format("Unknown airport code \"{0}\"", request["p2"]));
                latitude = airport.Latitude;
                longitude = airport.Longitude;
            }
            else if (p1 == "ADR")
            {
                // The place of the postal code (a place, else a hotel with that code), else the place of
                // the city in that state (code or name) and country.
                string zip = request["p11"].Trim();
                string city = request["p3"].Trim();
                string state = request["p4"].Trim();
                string country = request["p5"].Trim();
                List<string[]> places = ReadTable(Path.Combine("travel", "places.txt"));
                string[] place = null;
                if (zip.Length > 0)
                {
                    place = places.Find(r => r[4].Equals(zip, StringComparison.OrdinalIgnoreCase));
                    Record hotel = ReadRecords(Path.Combine("travel", "hotels.txt")).Find(h => h["zip"].Equals(zip, StringComparison.OrdinalIgnoreCase));
                    if (place == null && hotel != null)
                        place = new string[] { hotel["city"], hotel["state"], string.Empty, hotel["country"], zip, hotel["lat"], hotel["lon"] };
                }
                if (place == null)
                    place = places.Find(r => r[0].Equals(city, StringComparison.OrdinalIgnoreCase) &&
                        (state.Length == 0 || r[1].Equals(state, StringComparison.OrdinalIgnoreCase) || r[2].Equals(state, StringComparison.OrdinalIgnoreCase)) &&
                        (country.Length == 0 || r[3].Equals(country, StringComparison.OrdinalIgnoreCase)));
                if (place == null)
                    return Payload.Error("The location could not be found. Please check the city, state and ZIP code.");
                latitude = double.Parse(place[5], TravelCulture);
                longitude = double.Parse(place[6], TravelCulture);
            }
            else
                return Payload.Error("unknown hotel search " + p1);

            double radius = 20;
            if (request["p12"].Length > 0)
                radius = double.Parse(request["p12"], TravelCulture);

            string name = request["p6"].Trim();
            double stars = request["p7"].Length > 0 ? double.Parse(request["p7"], TravelCulture) : 0;
            string[] price = request["p8"].Split(',');
            double lowest = price[0].Length > 0 ? double.Parse(price[0], TravelCulture) : 0;
            double highest = price.Length > 1 && price[1].Length > 0 ? double.Parse(price[1], TravelCulture) : double.MaxValue;
            List<int> amenities = new List<int>();
            foreach (string code in request["p9"].Split(','))
                if (code.Trim().Length > 0)
                    amenities.Add(int.Parse(code, TravelCulture));

            List<KeyValuePair<double, Record>> found = new List<KeyValuePair<double, Record>>();
            foreach (Record hotel in ReadRecords(Path.Combine("travel", "hotels.txt")))
            {
                double miles = TravelMiles(latitude, longitude, double.Parse(hotel["lat"], TravelCulture), double.Parse(hotel["lon"], TravelCulture));
                if (miles > radius)
                    continue;
                if (name.Length > 0 && hotel["name"].IndexOf(name, StringComparison.OrdinalIgnoreCase) < 0)
                    continue;
                // A star filter asks for that class: 4 takes 4 and 4.5 stars.
                double hotelStars = double.Parse(hotel["stars"], TravelCulture);
                if (stars > 0 && (hotelStars < stars || hotelStars >= stars + 1))
                    continue;
                if (request["p8"].Length > 0)
                {
                    if (hotel["rate"].Length == 0)
                        continue;
                    double rate = double.Parse(hotel["rate"], TravelCulture);
                    if (rate < lowest || rate > highest)
                        continue;
                }
                if (!amenities.TrueForAll(a => a >= 1 && a <= HotelAmenities.Length &&
                        Array.Exists(HotelAmenities[a - 1], f => HasFeature(hotel, f))))
                    continue;
                found.Add(new KeyValuePair<double, Record>(miles, hotel));
            }
            found.Sort((a, b) => a.Key.CompareTo(b.Key));

            int offset = request["offset"].Length > 0 ? int.Parse(request["offset"], TravelCulture) : 0;
            int limit = request["limit"].Length > 0 ? int.Parse(request["limit"], TravelCulture) : found.Count;
            offset = Math.Min(Math.Max(offset, 0), found.Count);
            int count = Math.Min(Math.Max(limit, 0), found.Count - offset);

            Payload p = new Payload(TravelDelimiter).Field("start").Field(offset).Field(found.Count).Field(count);
            for (int i = offset; i < offset + count; i++)
            {
                HotelFields(p, found[i].Value);
                p.Field(found[i].Key.ToString("0.0", TravelCulture));
            }
            return p;
        }

        /// <summary>id, name, preferred, airport, address 1-3, city, state, country, zip, phone, latitude, longitude, stars, rate.</summary>
        static void HotelFields(Payload p, Record hotel)
        {
            p.Field(hotel["id"]).Field(hotel["name"]).Field(hotel["preferred"] == "Y" ? "Y" : "N").Field(hotel["airport"])
                .Field(hotel["address"]).Field(string.Empty).Field(string.Empty)
                .Field(hotel["city"]).Field(hotel["state"]).Field(hotel["country"]).Field(hotel["zip"])
                .Field(hotel["phone"]).Field(hotel["lat"]).Field(hotel["lon"])
                .Field(hotel["stars"]).Field(HotelRate(hotel));
        }

        /// <summary>
        /// ht_d: p1 the hotel id (ims size and imf format of the photos are the client's wish; the photos
        /// are sent as they are stored). Reply: start, the hotel's fields, description, rooms, suites,
        /// floors, check-in, check-out, the 43 detail flags Y/N, the photo count, then per photo its
        /// length, its bytes and the delimiter.
        /// </summary>
        Payload HotelDetails(Request request)
        {
            Record hotel = ReadRecords(Path.Combine("travel", "hotels.txt")).Find(h => h["id"] == request["p1"].Trim());
            if (hotel == null)
                return Payload.Error("No details for this hotel");

            Payload p = new Payload(TravelDelimiter).Field("start");
            HotelFields(p, hotel);
            p.Field(hotel["description"]).Field(hotel["rooms"]).Field(hotel["suites"]).Field(hotel["floors"])
                .Field(hotel["checkin"]).Field(hotel["checkout"]);
            foreach (string feature in HotelFeatures)
                p.Field(HasFeature(hotel, feature) ? "Y" : "N");

            List<string> photos = new List<string>();
            foreach (string photo in hotel["photos"].Split(','))
                if (photo.Trim().Length > 0)
                    photos.Add(photo.Trim());
            p.Field(photos.Count);
            foreach (string photo in photos)
            {
                byte[] bytes = File.ReadAllBytes(DataFile(Path.Combine(Path.Combine("travel", "photos"), photo)));
                p.Field(bytes.Length).Bytes(bytes);
            }
            return p;
        }

        /// <summary>
        /// The live travel offers as the system data's &lt;7_TRAV&gt; element (SupercallSystemData.Process7_TRAV):
        /// status:=success, count:=N, then per offer: index, order, id, title, subtitle, expiry ("None"),
        /// type, short text, long text, image flag N, detail image flag N. Expired offers are left out.
        /// </summary>
        Payload LiveTravel()
        {
            List<Record> offers = ReadRecords(Path.Combine("travel", "livetravel.txt")).FindAll(r => !IsExpired(r["expdate"]));
            Payload p = new Payload(TravelDelimiter).Field("status", "success").Field("count", offers.Count);
            for (int i = 0; i < offers.Count; i++)
            {
                Record offer = offers[i];
                p.Field(i + 1).Field(offer["order"]).Field(offer["id"]).Field(offer["title"]).Field(offer["subtitle"])
                    .Field(offer["expdate"].Length > 0 ? offer["expdate"] : "None")
                    .Field(offer["type"]).Field(offer["shortdesc"]).Field(offer["longdesc"])
                    .Field("N").Field("N");
            }
            return new Payload(string.Empty).Text("<7_TRAV>").Append(p).Text("</7_TRAV>");
        }
    }
}
