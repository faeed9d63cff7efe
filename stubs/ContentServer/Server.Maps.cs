// STAND-IN (content server replacement): the maps. The standalone page express30_maps.php, command
// map_gm, as MapsProxyServer builds the request and reads the reply field by field:
//   request  ims=<width>x<height> (the map image size), p1 addr | latlong | route, p2 the fields of p1
//            joined by ':' (addr "freeform=<text>:flag=1[:zoom=N]"; latlong "X=<lat>:Y=<lon>:x1=<lat>:
//            y1=<lon>:zoom=N:flag=1[:icons=id=<id>]"; route "fr_freeform=<text>:to_freeform=<text>"),
//            p3=metric, map_country (addr), fr_map_country and to_map_country (route).
//   reply    start~ then, when there is something to tell, mapmessage~<text>~ (the client shows it), then
//            data~ and
//   addr     addr~street~city~state~zip~latitude~longitude~zoom~radius~maptype~popout~<image length>~<image>
//            or, for no place or several, multiples-N~<text asked>~ then N x (number~place text)
//   latlong  latlong~latitude~longitude~zoom~radius~maptype~popout~<image length>~<image>
//   route    route~ origin (street~city~state~zip~latitude~longitude~), destination (the same), total
//            length~total duration~street side~legs-N~ N x (duration~length~text~)
//            zoom~radius~maptype~popout~<image length>~<image>; when an end names no one place, none~
// The image runs to the end of the reply (the client hands the rest of the buffer to Bitmap): a blank
// PNG of the size asked, the map art being a renderer's work that can't be had. Lengths are miles (km
// when metric), durations minutes. Zoom runs 0 (closest) to 10; the radius, in degrees, is
// 0.002 x 2^zoom (2 gives the client's own default 0.008), and the client pans by one radius.
// Data: maps/addresses.txt (the file says its columns).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace ContentServer
{
    public partial class Server
    {
        [Page("express30_maps.php")]
        Payload Maps(Request request)
        {
            return MapsPage.Reply(this, request);
        }

        static class MapsPage
        {
            const string Delimiter = "~";
            const int StreetZoom = 1, CityZoom = 4, MaxZoom = 10;
            /// <summary>Degrees of longitude between two house numbers along a street.</summary>
            const double HouseNumberStep = 0.00001;
            const double MilesPerDegree = 69.0, KmPerMile = 1.609344;

            static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
            static readonly Regex HouseNumber = new Regex(@"^\d+(-\d+)?$");
            static readonly string[] FieldNames = { "freeform", "flag", "zoom", "X", "Y", "x1", "y1", "icons", "fr_freeform", "to_freeform" };
            static readonly Dictionary<string, string> Abbreviations = new Dictionary<string, string> {
                { "street", "st" }, { "avenue", "ave" }, { "road", "rd" }, { "drive", "dr" }, { "boulevard", "blvd" },
                { "place", "pl" }, { "lane", "ln" }, { "court", "ct" }, { "north", "n" }, { "south", "s" },
                { "east", "e" }, { "west", "w" } };

            /// <summary>One row of maps/addresses.txt, or a place found from one.</summary>
            class Place
            {
                public string Street, City, State, Zip, Country;
                public double Latitude, Longitude;

                public bool IsCity { get { return Street.Length == 0; } }

                /// <summary>The street without its house number ("Beacon St").</summary>
                public string StreetName { get { return HouseNumberOf(Street) < 0 || Street.IndexOf(' ') < 0 ? Street : Street.Substring(Street.IndexOf(' ') + 1); } }

                public string Text
                {
                    get
                    {
                        string place = City + ", " + (State + " " + Zip).Trim();
                        return IsCity ? place : Street + ", " + place;
                    }
                }
            }

            public static Payload Reply(Server server, Request request)
            {
                Dictionary<string, string> fields = Fields(request["p2"]);
                Size size = ImageSize(request["ims"], new Size(240, 320));
                Payload p = new Payload(Delimiter).Field("start");

                switch (request["p1"])
                {
                    case "addr":
                        Address(server, p, Value(fields, "freeform"), request["map_country"], Value(fields, "zoom"), size);
                        break;
                    case "latlong":
                        Pan(p, fields, size);
                        break;
                    case "route":
                        Route(server, p, Value(fields, "fr_freeform"), request["fr_map_country"],
                              Value(fields, "to_freeform"), request["to_map_country"], request["p3"] == "metric", size);
                        break;
                    default:
                        return Payload.Error("unknown map request " + request["p1"]);
                }
                return p;
            }

            static void Address(Server server, Payload p, string asked, string country, string zoomAsked, Size size)
            {
                List<Place> found = Find(server, asked, country);
                // none or several: the data part still comes, so the client drops its last map
                if (found.Count != 1)
                {
                    p.Field("mapmessage").Field(found.Count == 0 ? "No place was found for \"" + asked + "\"."
                        : "Several places match \"" + asked + "\". Pick one from the Location list.");
                    p.Field("data").Field("multiples-" + found.Count).Field(asked);
                    for (int i = 0; i < found.Count; i++)
                        p.Field(i + 1).Field(found[i].Text);
                    return;
                }

                Place place = found[0];
                int zoom = zoomAsked.Length > 0 ? Clamp(int.Parse(zoomAsked, Invariant)) : place.IsCity ? CityZoom : StreetZoom;
                p.Field("data").Field("addr");
                PlaceFields(p, place);
                MapFields(p, zoom, size);
            }

            static void Pan(Payload p, Dictionary<string, string> fields, Size size)
            {
                double latitude = Math.Max(-85, Math.Min(85, Number(Value(fields, "X"))));
                double longitude = Number(Value(fields, "Y"));
                longitude = longitude > 180 ? longitude - 360 : longitude < -180 ? longitude + 360 : longitude;
                int zoom = Clamp((int)Number(Value(fields, "zoom")));

                p.Field("data").Field("latlong").Field(Degrees(latitude)).Field(Degrees(longitude));
                MapFields(p, zoom, size);
            }

            static void Route(Server server, Payload p, string fromAsked, string fromCountry, string toAsked, string toCountry,
                              bool metric, Size size)
            {
                Place from = RouteEnd(server, p, fromAsked, fromCountry);
                Place to = from == null ? null : RouteEnd(server, p, toAsked, toCountry);
                if (to == null)
                {
                    // a data part without a route, so the client drops its last route
                    p.Field("data").Field("none");
                    return;
                }

                // Along the origin's street north or south to the destination's latitude, then east
                // or west along the destination's street.
                double midLatitude = (from.Latitude + to.Latitude) / 2 * Math.PI / 180;
                double northMiles = (to.Latitude - from.Latitude) * MilesPerDegree;
                double eastMiles = (to.Longitude - from.Longitude) * MilesPerDegree * Math.Cos(midLatitude);
                string fromStreet = from.IsCity ? "local roads" : from.StreetName;
                string toStreet = to.IsCity ? "local roads" : to.StreetName;

                List<KeyValuePair<double, string>> legs = new List<KeyValuePair<double, string>>();  // miles, text
                string east = eastMiles >= 0 ? "east" : "west";
                if (Math.Abs(northMiles) >= 0.05)
                {
                    legs.Add(new KeyValuePair<double, string>(Math.Abs(northMiles),
                        "Start out going " + (northMiles >= 0 ? "north" : "south") + " on " + fromStreet));
                    if (Math.Abs(eastMiles) >= 0.05)
                    {
                        bool right = (northMiles >= 0) == (eastMiles >= 0);
                        legs.Add(new KeyValuePair<double, string>(Math.Abs(eastMiles),
                            "Turn " + (right ? "right" : "left") + " onto " + toStreet + " going " + east));
                    }
                }
                else if (Math.Abs(eastMiles) >= 0.05)
                {
                    legs.Add(new KeyValuePair<double, string>(Math.Abs(eastMiles), "Start out going " + east + " on " + fromStreet));
                }
                legs.Add(new KeyValuePair<double, string>(0, "Arrive at " + to.Text));

                // leg lengths and durations with one decimal; the totals add them up as shown
                double totalLength = 0, totalMinutes = 0;
                Payload legFields = new Payload(Delimiter);
                foreach (KeyValuePair<double, string> leg in legs)
                {
                    double length = Math.Round(metric ? leg.Key * KmPerMile : leg.Key, 1);
                    double minutes = Math.Round(leg.Key / (leg.Key < 10 ? 30 : 60) * 60, 1);
                    totalLength += length;
                    totalMinutes += minutes;
                    legFields.Field(minutes.ToString("0.0", Invariant)).Field(length.ToString("0.0", Invariant)).Field(leg.Value);
                }

                // even house numbers on the right
                int number = HouseNumberOf(to.Street);
                string side = number < 0 ? string.Empty : number % 2 == 0 ? "Right" : "Left";

                double span = Math.Max(Math.Abs(to.Latitude - from.Latitude), Math.Abs(to.Longitude - from.Longitude)) / 2;
                int zoom = 0;
                while (zoom < MaxZoom && Radius(zoom) < span)
                    zoom++;

                p.Field("data").Field("route");
                PlaceFields(p, from);
                PlaceFields(p, to);
                p.Field(totalLength.ToString("0.0", Invariant)).Field(totalMinutes.ToString("0.0", Invariant)).Field(side)
                    .Field("legs-" + legs.Count).Append(legFields);
                MapFields(p, zoom, size);
            }

            /// <summary>The one place a route end names; else a message and null.</summary>
            static Place RouteEnd(Server server, Payload p, string asked, string country)
            {
                List<Place> found = Find(server, asked, country);
                if (found.Count == 1)
                    return found[0];

                if (found.Count == 0)
                    p.Field("mapmessage").Field("No place was found for \"" + asked + "\".");
                else
                    p.Field("mapmessage").Field("Several places match \"" + asked + "\": "
                                                + string.Join("; ", found.ConvertAll(f => f.Text).ToArray()) + ".");
                return null;
            }

            /// <summary>
            /// The places a free-form text names: the rows holding every word of it (a leading house
            /// number aside), in the country asked (any when empty). Cities win over their streets; the
            /// rows of one street in one city give one place, at the house number asked.
            /// </summary>
            static List<Place> Find(Server server, string asked, string country)
            {
                List<string> words = Words(asked);
                int number = -1;
                if (words.Count > 1 && HouseNumber.IsMatch(words[0]))
                {
                    number = HouseNumberOf(words[0]);
                    words.RemoveAt(0);
                }

                List<Place> matches = new List<Place>();
                foreach (string[] row in server.ReadTable("maps/addresses.txt"))
                {
                    Place place = new Place {
                        Street = row[0], City = row[1], State = row[2], Zip = row[3], Country = row[4],
                        Latitude = double.Parse(row[5], Invariant), Longitude = double.Parse(row[6], Invariant) };
                    if (country.Length > 0 && !place.Country.Equals(country, StringComparison.OrdinalIgnoreCase))
                        continue;
                    if (words.Count == 0 || (number >= 0 && place.IsCity))
                        continue;

                    List<string> known = Words(place.StreetName + " " + place.City + " " + place.State + " " + place.Zip);
                    if (words.TrueForAll(w => known.Contains(w)))
                        matches.Add(place);
                }

                if (matches.Exists(m => m.IsCity))
                    return matches.FindAll(m => m.IsCity);

                List<Place> places = new List<Place>();
                foreach (Place m in matches)
                {
                    Place same = places.Find(s => s.StreetName == m.StreetName && s.City == m.City && s.State == m.State);
                    if (same == null)
                        places.Add(m);
                    else if (number >= 0 && Math.Abs(HouseNumberOf(m.Street) - number) < Math.Abs(HouseNumberOf(same.Street) - number))
                        places[places.IndexOf(same)] = m;
                }
                if (number >= 0)
                {
                    for (int i = 0; i < places.Count; i++)
                    {
                        Place nearest = places[i];
                        int from = Math.Max(0, HouseNumberOf(nearest.Street));
                        places[i] = new Place {
                            Street = number + " " + nearest.StreetName, City = nearest.City, State = nearest.State,
                            Zip = nearest.Zip, Country = nearest.Country, Latitude = nearest.Latitude,
                            Longitude = nearest.Longitude + (number - from) * HouseNumberStep };
                    }
                }
                return places;
            }

            /// <summary>Lower-case words, punctuation dropped, street kinds and directions abbreviated.</summary>
            static List<string> Words(string text)
            {
                List<string> words = new List<string>();
                foreach (string w in text.ToLowerInvariant().Split(new char[] { ' ', ',', '.', '#', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string abbreviation;
                    words.Add(Abbreviations.TryGetValue(w, out abbreviation) ? abbreviation : w);
                }
                return words;
            }

            /// <summary>The leading house number of a street ("144-02 135th Ave": 144); -1 when none.</summary>
            static int HouseNumberOf(string street)
            {
                string first = street.Split(' ')[0];
                return HouseNumber.IsMatch(first) ? int.Parse(first.Split('-')[0], Invariant) : -1;
            }

            static void PlaceFields(Payload p, Place place)
            {
                p.Field(place.Street).Field(place.City).Field(place.State).Field(place.Zip)
                    .Field(Degrees(place.Latitude)).Field(Degrees(place.Longitude));
            }

            /// <summary>zoom~radius~maptype~popout~length~ and the map image to the end of the reply.</summary>
            static void MapFields(Payload p, int zoom, Size size)
            {
                byte[] image = BlankImage(size, ImageFormat.Png);
                p.Field(zoom).Field(Degrees(Radius(zoom))).Field("road").Field("0").Field(image.Length);
                // no delimiter after the image: the client reads it to the end of the buffer
                p.Text(Latin1.GetString(image));
            }

            /// <summary>
            /// The fields of p2: "key=value" parts joined by ':'. The client encodes the whole of p2 at
            /// once, so a ':' of the address text comes back like a separator: a part that doesn't start
            /// with a field name belongs to the value before it.
            /// </summary>
            static Dictionary<string, string> Fields(string p2)
            {
                Dictionary<string, string> fields = new Dictionary<string, string>();
                string last = null;
                foreach (string part in p2.Split(':'))
                {
                    int eq = part.IndexOf('=');
                    string key = eq > 0 ? part.Substring(0, eq) : null;
                    if (key != null && Array.IndexOf(FieldNames, key) >= 0 && !fields.ContainsKey(key))
                    {
                        fields[key] = part.Substring(eq + 1);
                        last = key;
                    }
                    else if (last != null)
                    {
                        fields[last] += ":" + part;
                    }
                }
                return fields;
            }

            static string Value(Dictionary<string, string> fields, string key)
            {
                string value;
                return fields.TryGetValue(key, out value) ? value.Trim() : string.Empty;
            }

            /// <summary>A number the client wrote (its own culture's digits; '.' or ',' decimals).</summary>
            static double Number(string text)
            {
                return double.Parse(text.Replace(',', '.'), NumberStyles.Float, Invariant);
            }

            static int Clamp(int zoom)
            {
                return Math.Max(0, Math.Min(MaxZoom, zoom));
            }

            static double Radius(int zoom)
            {
                return 0.002 * Math.Pow(2, zoom);
            }

            static string Degrees(double value)
            {
                return value.ToString("0.######", Invariant);
            }
        }
    }
}
