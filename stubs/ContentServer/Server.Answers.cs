// STAND-IN (content server replacement): the 411 directories of Answers, page express30_411.php,
// command p_sl (002_Answers/src/Server/Four11ProxyServer.cs). The reply layout follows
// Four11ProxyServer.ProcessResults / ProcessSearchResults / ProcessMapAllData field by field.
// Data: answers/listings.txt, one listing a row (see its header). The places the searches name (city,
// state, ZIP) are the places of the listings; a place's position is the mean of its listings'.
//
// Request: p1 = "type=<t>:<key>=<value>:..." (sent with ':' as %3A), p3=metric (km, else miles),
// ims=<width>x<height> (the map image size).
//   type=r person: f first name (fk EQ exactly / B begins with), l last name (lk), addr, c, s, z
//   type=b business: b name (bk), addr, c, s, z;  yellow pages (type=b with kw): kw, str, c, s, z
//   type=n neighbor: addr (the street is searched), c, s, z;  type=a reverse address: addr, c, s, z
//   type=p reverse phone: p
// Reply (delimiter '~'):
//   start~<block>                                   white pages
//   start~RECOMMENDED~<block>ADDITIONAL~<block>      yellow pages (flag recommended=Y of the data)
//   start~error~<message>~                          nothing found / nothing to search for
//   start~mismatches-N~(<n>~<city>~<state>~<country>~)xN   a city not known as typed: the known
//                                                   cities it could be (CityMismatchForm)
// <block> = <map id>~results-N~ then per listing <id>~business~first~last~housenum~street~city~state~
//   country~zip~distance~phone~, then MAP~start~data~1.0~lat~lon~zoom~radius~road~0~<length>~<png>~
//   (a blank map of ims; a block with no listings: MAP~error~<message>~).
//   distance: from the place the request names (the nearest of them; from the listing at addr/str
//   when there is one), "Unknown" when the request names no place. The map id, "411-<id>.<id>...",
//   lists the listings on the map.
// EXPIRED: the server keeps no 411 channel state of its own (PRMS_status grants nothing), so the
// channel is never reported expired here; the client's own trial and expiry rules decide.
//
// The dictionary of Answers, page express30_oxford.php, command noad_sc
// (002_Answers/src/Server/DictionaryProxyServer.cs, ProcessResults field by field).
// Data: answers/dictionary.txt, one record per headword (word, noad, awt); the ids are the places of the
// words in sorted order (dots left out).
// Request: p1 "word" (p2 the word typed) or "id" (p2 an id of the index), p3 how many index entries on
// each side (20), p4 "next" (the client sends nothing else).
// Reply (delimiter '!@~', characters beyond ASCII as &#n; entities, which SGMLParser.DecodeString reads):
//   <id>!@~<word>!@~<dictionary SGML>!@~<thesaurus id>!@~<word>!@~<thesaurus SGML>!@~<closest id>!@~
//   <closest word>!@~before-N!@~(<id>!@~<word>!@~)xN after-M!@~(<id>!@~<word>!@~)xM
//   An unknown word: empty id, word and entry; the closest word is the one sharing the longest start
//   with it (the first such in sorted order), and the index runs from it (after) and before it.
//   A word without thesaurus entry: empty thesaurus id, word and entry. Nothing typed: error:<message>.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;

namespace ContentServer
{
    public partial class Server
    {
        [Page("express30_411.php")]
        Payload Four11(Request request)
        {
            return Four11Search.Reply(this, request);
        }

        [Page("express30_oxford.php")]
        Payload Dictionary(Request request)
        {
            return DictionaryLookup.Reply(this, request);
        }

        /// <summary>The dictionary look-ups over answers/dictionary.txt.</summary>
        static class DictionaryLookup
        {
            const string Delimiter = "!@~";

            public static Payload Reply(Server server, Request request)
            {
                if (request["c"] != "noad_sc")
                    return Payload.Error("unknown command " + request["c"]);

                List<Record> words = server.ReadRecords(Path.Combine("answers", "dictionary.txt"));
                words.Sort((a, b) => string.Compare(Plain(a["word"]), Plain(b["word"]), StringComparison.OrdinalIgnoreCase));

                string term = request["p2"].Trim();
                int count;
                if (!int.TryParse(request["p3"], out count) || count < 0)
                    count = 20;

                // the place of the word asked for, or of the closest one
                int place = -1, closest = -1;
                if (request["p1"] == "id")
                {
                    int id;
                    if (!int.TryParse(term, out id) || id < 1 || id > words.Count)
                        return Payload.Error("There is no entry " + term + ".");
                    place = closest = id - 1;
                }
                else
                {
                    if (term.Length == 0)
                        return Payload.Error("Please enter a word.");
                    place = words.FindIndex(r => string.Equals(Plain(r["word"]), term, StringComparison.OrdinalIgnoreCase));
                    closest = place >= 0 ? place : Closest(words, term);
                }

                Payload p = new Payload(Delimiter);
                if (place >= 0)
                {
                    Record entry = words[place];
                    p.Field(place + 1).Field(Entities(entry["word"])).Field(Entities(entry["noad"]));
                    if (entry["awt"].Length > 0)
                        p.Field(place + 1).Field(Entities(entry["word"])).Field(Entities(entry["awt"]));
                    else
                        p.Field(string.Empty).Field(string.Empty).Field(string.Empty);
                }
                else
                {
                    p.Field(string.Empty).Field(string.Empty).Field(string.Empty)
                        .Field(string.Empty).Field(string.Empty).Field(string.Empty);
                }
                p.Field(closest + 1).Field(Entities(words[closest]["word"]));

                // a word found stands between its neighbours; for a word not found the index runs
                // on from the closest one
                int first = Math.Max(0, closest - count);
                int afterStart = place >= 0 ? place + 1 : closest;
                int afterEnd = Math.Min(words.Count, afterStart + count);
                p.Field("before-" + (closest - first));
                for (int i = first; i < closest; i++)
                    p.Field(i + 1).Field(Entities(words[i]["word"]));
                p.Field("after-" + (afterEnd - afterStart));
                for (int i = afterStart; i < afterEnd; i++)
                    p.Field(i + 1).Field(Entities(words[i]["word"]));
                return p;
            }

            /// <summary>The headword without its syllable dots.</summary>
            static string Plain(string word)
            {
                return word.Replace("\u00B7", string.Empty);
            }

            /// <summary>
            /// The word sharing the longest start with the term; of several, the one nearest the
            /// term's place in sorted order.
            /// </summary>
            static int Closest(List<Record> words, string term)
            {
                int insert = words.FindIndex(r => string.Compare(Plain(r["word"]), term, StringComparison.OrdinalIgnoreCase) >= 0);
                if (insert < 0)
                    insert = words.Count - 1;

                int best = 0, bestLength = -1;
                for (int i = 0; i < words.Count; i++)
                {
                    string word = Plain(words[i]["word"]);
                    int n = 0;
                    while (n < word.Length && n < term.Length && char.ToLowerInvariant(word[n]) == char.ToLowerInvariant(term[n]))
                        n++;
                    if (n > bestLength || (n == bestLength && Math.Abs(i - insert) < Math.Abs(best - insert)))
                    {
                        best = i;
                        bestLength = n;
                    }
                }
                return best;
            }

            /// <summary>Characters beyond ASCII as &amp;#n; (the page goes out as Latin-1 bytes).</summary>
            static string Entities(string text)
            {
                StringBuilder sb = new StringBuilder();
                foreach (char ch in text)
                {
                    if (ch > 127)
                        sb.Append("&#").Append((int)ch).Append(';');
                    else
                        sb.Append(ch);
                }
                return sb.ToString();
            }
        }

        /// <summary>The 411 searches over answers/listings.txt.</summary>
        static class Four11Search
        {
            const string Delimiter = "~";

            /// <summary>One row of answers/listings.txt.</summary>
            class Listing
            {
                public string ID, Kind, Business, First, Last, HouseNum, Street, City, State, Zip, Country, Phone;
                public double Lat, Lon;
                public string[] Categories;
                public bool Recommended;

                public string Address { get { return (HouseNum + " " + Street).Trim(); } }
            }

            /// <summary>A place a request names, with the position of its listings.</summary>
            class Place
            {
                public string City, State, Country;
                public double Lat, Lon;
            }

            static List<Listing> ReadListings(Server server)
            {
                List<Listing> listings = new List<Listing>();
                foreach (string[] row in server.ReadTable(Path.Combine("answers", "listings.txt")))
                {
                    Listing l = new Listing();
                    l.ID = row[0].Trim();
                    l.Kind = row[1].Trim();
                    l.Business = row[2].Trim();
                    l.First = row[3].Trim();
                    l.Last = row[4].Trim();
                    l.HouseNum = row[5].Trim();
                    l.Street = row[6].Trim();
                    l.City = row[7].Trim();
                    l.State = row[8].Trim();
                    l.Zip = row[9].Trim();
                    l.Country = row[10].Trim();
                    l.Phone = row[11].Trim();
                    l.Lat = double.Parse(row[12], CultureInfo.InvariantCulture);
                    l.Lon = double.Parse(row[13], CultureInfo.InvariantCulture);
                    l.Categories = row[14].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    l.Recommended = row[15].Trim() == "Y";
                    listings.Add(l);
                }
                return listings;
            }

            /// <summary>The key=value pairs of p1 ("type=r:l=Smith:lk=EQ").</summary>
            static Dictionary<string, string> Four11Filters(string p1)
            {
                Dictionary<string, string> filters = new Dictionary<string, string>();
                foreach (string part in p1.Split(':'))
                {
                    int eq = part.IndexOf('=');
                    if (eq > 0 && !filters.ContainsKey(part.Substring(0, eq)))
                        filters.Add(part.Substring(0, eq), part.Substring(eq + 1).Trim());
                }
                return filters;
            }

            static string Filter(Dictionary<string, string> filters, string key)
            {
                string value;
                return filters.TryGetValue(key, out value) ? value : string.Empty;
            }

            static bool Same(string a, string b)
            {
                return string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);
            }

            /// <summary>"EQ": the whole value; "B" (or anything else): the value begins with the text.</summary>
            static bool NameMatches(string value, string wanted, string kind)
            {
                if (wanted.Length == 0)
                    return true;
                if (kind == "EQ")
                    return Same(value, wanted);
                return value.StartsWith(wanted, StringComparison.OrdinalIgnoreCase);
            }

            /// <summary>An address compared without case, periods and repeated blanks.</summary>
            static string NormalAddress(string address)
            {
                return string.Join(" ", address.Replace(".", " ").ToLowerInvariant()
                    .Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries));
            }

            static string Digits(string text)
            {
                StringBuilder sb = new StringBuilder();
                foreach (char ch in text)
                    if (char.IsDigit(ch))
                        sb.Append(ch);
                string digits = sb.ToString();
                return digits.Length > 10 ? digits.Substring(digits.Length - 10) : digits;
            }

            /// <summary>Splits "120 Main St" into 120 and "main st" (house number -1 when there is none).</summary>
            static void SplitAddress(string address, out int number, out string street)
            {
                string normal = NormalAddress(address);
                int space = normal.IndexOf(' ');
                if (space > 0 && int.TryParse(normal.Substring(0, space), out number))
                {
                    street = normal.Substring(space + 1);
                    return;
                }
                number = -1;
                street = normal;
            }

            /// <summary>The listing is in the area the request names (ZIP, else city, and state).</summary>
            static bool InArea(Listing l, string city, string state, string zip)
            {
                if (zip.Length > 0)
                    return l.Zip == zip;
                if (city.Length > 0 && !Same(l.City, city))
                    return false;
                if (state.Length > 0 && !Same(l.State, state))
                    return false;
                return true;
            }

            public static Payload Reply(Server server, Request request)
            {
                if (request["c"] != "p_sl")
                    return Payload.Error("unknown command " + request["c"]);

                Dictionary<string, string> filters = Four11Filters(request["p1"]);
                string type = Filter(filters, "type");
                bool yellowPages = type == "b" && filters.ContainsKey("kw");
                string city = Filter(filters, "c"), state = Filter(filters, "s"), zip = Filter(filters, "z");
                string near = yellowPages ? Filter(filters, "str") : Filter(filters, "addr");

                List<Listing> all = ReadListings(server);
                Payload p = new Payload(Delimiter).Field("start");

                // A city nobody lists as typed: offer the known cities it could be.
                if (zip.Length == 0 && city.Length > 0 && type != "p")
                {
                    bool known = all.Exists(l => Same(l.City, city) && (state.Length == 0 || Same(l.State, state)));
                    if (!known)
                    {
                        List<Place> candidates = CityCandidates(all, city, state);
                        if (candidates.Count == 0)
                            return p.Field("error").Field("City not found: " + city + (state.Length > 0 ? ", " + state : ""));

                        if (yellowPages)
                            p.Field("RECOMMENDED");
                        p.Field("mismatches-" + candidates.Count);
                        for (int i = 0; i < candidates.Count; i++)
                            p.Field(i + 1).Field(candidates[i].City).Field(candidates[i].State).Field(candidates[i].Country);
                        return p;
                    }
                }

                List<Listing> found = new List<Listing>();
                string missing = null;
                switch (type)
                {
                    case "r":
                        if (Filter(filters, "l").Length == 0)
                            missing = "Please enter a last name.";
                        else
                            found = all.FindAll(l => l.Kind == "R" && InArea(l, city, state, zip)
                                && NameMatches(l.Last, Filter(filters, "l"), Filter(filters, "lk"))
                                && NameMatches(l.First, Filter(filters, "f"), Filter(filters, "fk")));
                        break;
                    case "b":
                        if (yellowPages)
                        {
                            string keyword = Filter(filters, "kw");
                            if (keyword.Length == 0)
                                missing = "Please enter what to find.";
                            else
                                found = all.FindAll(l => l.Kind == "B" && InArea(l, city, state, zip) && OffersKeyword(l, keyword));
                        }
                        else if (Filter(filters, "b").Length == 0)
                            missing = "Please enter a name.";
                        else
                            found = all.FindAll(l => l.Kind == "B" && InArea(l, city, state, zip)
                                && NameMatches(l.Business, Filter(filters, "b"), Filter(filters, "bk")));
                        break;
                    case "n":
                    case "a":
                        if (near.Length == 0)
                        {
                            missing = "Please enter an address.";
                            break;
                        }
                        int number;
                        string street;
                        SplitAddress(near, out number, out street);
                        if (type == "a")
                        {
                            found = all.FindAll(l => InArea(l, city, state, zip) && NormalAddress(l.Address) == NormalAddress(near));
                        }
                        else
                        {
                            // the people on the same street, the nearest house numbers first
                            found = all.FindAll(l => l.Kind == "R" && InArea(l, city, state, zip)
                                && NormalAddress(l.Street) == street && NormalAddress(l.Address) != NormalAddress(near));
                            found.Sort((a, b) => Math.Abs(HouseNumber(a) - number).CompareTo(Math.Abs(HouseNumber(b) - number)));
                        }
                        break;
                    case "p":
                        string phone = Digits(Filter(filters, "p"));
                        if (phone.Length < 10)
                            missing = "Please enter at least 10 digits, area code included.";
                        else
                            found = all.FindAll(l => Digits(l.Phone) == phone);
                        break;
                    default:
                        missing = "Unknown search type " + type;
                        break;
                }

                if (missing != null)
                    return p.Field("error").Field(missing);
                if (found.Count == 0)
                    return p.Field("error").Field("No listings found.");

                // the places the request names, to measure the distances from
                List<Place> centers = new List<Place>();
                Listing atAddress = near.Length > 0 && type != "n" && type != "a"
                    ? all.Find(l => InArea(l, city, state, zip) && NormalAddress(l.Address) == NormalAddress(near)) : null;
                if (atAddress != null)
                    centers.Add(PlaceOf(new List<Listing> { atAddress }));
                else if (type == "n" || type == "a")
                    centers.AddRange(RequestPlaces(all, city, state, zip, near));
                else
                    centers.AddRange(RequestPlaces(all, city, state, zip, null));

                bool metric = request["p3"] == "metric";
                Size mapSize = ImageSize(request["ims"], new Size(240, 290));

                if (type != "n")
                    found.Sort((a, b) => Distance(a, centers, metric).CompareTo(Distance(b, centers, metric)));

                if (yellowPages)
                {
                    p.Field("RECOMMENDED");
                    Four11Block(p, found.FindAll(l => l.Recommended), centers, metric, mapSize);
                    p.Field("ADDITIONAL");
                    Four11Block(p, found.FindAll(l => !l.Recommended), centers, metric, mapSize);
                }
                else
                {
                    Four11Block(p, found, centers, metric, mapSize);
                }
                return p;
            }

            static int HouseNumber(Listing l)
            {
                int n;
                return int.TryParse(l.HouseNum, out n) ? n : 0;
            }

            /// <summary>A category begins with the keyword, or a word of the business name does.</summary>
            static bool OffersKeyword(Listing l, string keyword)
            {
                foreach (string category in l.Categories)
                    if (category.Trim().StartsWith(keyword, StringComparison.OrdinalIgnoreCase))
                        return true;
                foreach (string word in l.Business.Split(' '))
                    if (word.StartsWith(keyword, StringComparison.OrdinalIgnoreCase))
                        return true;
                return false;
            }

            /// <summary>
            /// The known cities (in the state, if one is given) the typed city could be: those it begins,
            /// else those sharing its first three letters; sorted by name.
            /// </summary>
            static List<Place> CityCandidates(List<Listing> all, string city, string state)
            {
                List<Place> places = new List<Place>();
                string prefix = city.Length > 3 ? city.Substring(0, 3) : city;
                foreach (bool loose in new bool[] { false, true })
                {
                    foreach (Listing l in all)
                    {
                        if (state.Length > 0 && !Same(l.State, state))
                            continue;
                        if (!l.City.StartsWith(loose ? prefix : city, StringComparison.OrdinalIgnoreCase))
                            continue;
                        if (!places.Exists(pl => Same(pl.City, l.City) && Same(pl.State, l.State)))
                            places.Add(PlaceOf(all.FindAll(o => Same(o.City, l.City) && Same(o.State, l.State))));
                    }
                    if (places.Count > 0)
                        break;
                }
                places.Sort((a, b) => string.Compare(a.City + a.State, b.City + b.State, StringComparison.OrdinalIgnoreCase));
                return places;
            }

            /// <summary>
            /// The places the request names: its ZIP, else each city/state it matches; for a street
            /// search (near), the listings on that street.
            /// </summary>
            static List<Place> RequestPlaces(List<Listing> all, string city, string state, string zip, string near)
            {
                List<Place> places = new List<Place>();
                if (zip.Length == 0 && city.Length == 0 && state.Length == 0)
                    return places;

                List<Listing> area = all.FindAll(l => InArea(l, city, state, zip));
                if (near != null)
                {
                    int number;
                    string street;
                    SplitAddress(near, out number, out street);
                    List<Listing> onStreet = area.FindAll(l => NormalAddress(l.Street) == street);
                    if (onStreet.Count > 0)
                        area = onStreet;
                }

                if (zip.Length > 0 || near != null)
                {
                    if (area.Count > 0)
                        places.Add(PlaceOf(area));
                    return places;
                }

                foreach (Listing l in area)
                {
                    if (!places.Exists(pl => Same(pl.City, l.City) && Same(pl.State, l.State)))
                        places.Add(PlaceOf(area.FindAll(o => Same(o.City, l.City) && Same(o.State, l.State))));
                }
                return places;
            }

            static Place PlaceOf(List<Listing> listings)
            {
                Place place = new Place();
                place.City = listings[0].City;
                place.State = listings[0].State;
                place.Country = listings[0].Country;
                foreach (Listing l in listings)
                {
                    place.Lat += l.Lat / listings.Count;
                    place.Lon += l.Lon / listings.Count;
                }
                return place;
            }

            /// <summary>Great-circle distance to the nearest center; -1 when there is none.</summary>
            static double Distance(Listing l, List<Place> centers, bool metric)
            {
                double best = -1;
                foreach (Place c in centers)
                {
                    double d = GreatCircle(l.Lat, l.Lon, c.Lat, c.Lon, metric);
                    if (best < 0 || d < best)
                        best = d;
                }
                return best;
            }

            static double GreatCircle(double lat1, double lon1, double lat2, double lon2, bool metric)
            {
                return Server.Distance(lat1, lon1, lat2, lon2) * (metric ? 1 : 3958.8 / 6371.0);
            }

            /// <summary>The map id, the listings and the map-all block of one result block.</summary>
            static void Four11Block(Payload p, List<Listing> listings, List<Place> centers, bool metric, Size mapSize)
            {
                List<string> ids = listings.ConvertAll(l => l.ID);
                p.Field("411-" + string.Join(".", ids.ToArray())).Field("results-" + listings.Count);

                foreach (Listing l in listings)
                {
                    double d = Distance(l, centers, metric);
                    p.Field(l.ID).Field(l.Business).Field(l.First).Field(l.Last).Field(l.HouseNum).Field(l.Street)
                        .Field(l.City).Field(l.State).Field(l.Country).Field(l.Zip)
                        .Field(d < 0 ? "Unknown" : d.ToString("0.0", CultureInfo.InvariantCulture))
                        .Field(l.Phone);
                }

                p.Field("MAP");
                if (listings.Count == 0)
                {
                    p.Field("error").Field("No listings to map.");
                    return;
                }

                // centred on the listings; the radius reaches the farthest of them
                Place middle = PlaceOf(listings);
                double radius = 0;
                foreach (Listing l in listings)
                    radius = Math.Max(radius, GreatCircle(l.Lat, l.Lon, middle.Lat, middle.Lon, false));
                int zoom = radius < 1 ? 14 : radius < 5 ? 12 : radius < 20 ? 10 : radius < 100 ? 8 : 5;

                byte[] image = BlankImage(mapSize, ImageFormat.Png);
                p.Field("start").Field("data").Field("1.0")
                    .Field(middle.Lat.ToString("0.00000", CultureInfo.InvariantCulture))
                    .Field(middle.Lon.ToString("0.00000", CultureInfo.InvariantCulture))
                    .Field(zoom).Field(radius.ToString("0.00", CultureInfo.InvariantCulture))
                    .Field("road").Field("0").Field(image.Length).Bytes(image);
            }
        }
    }
}
