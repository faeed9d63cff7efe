// STAND-IN (content server replacement): the weather. The batch items WEA_w_wf (a place's current
// conditions, seven-day forecast, detailed forecast, watches and warnings, marine forecast and radar
// flag) and WEA_w_ski (ski reports), and the standalone pages of WeatherProxyServer:
// express30_weather.php (w_radar: a blank radar image of the asked size) and
// express30_ski_reports.php (w_ski: one resort's report, or the resorts matching a name). Layouts
// follow SupercallWeather and WeatherProxyServer field by field. Figures are kept in English units
// and converted when the request asks for metric.
// Data: weather/locations.txt, stations.txt, forecast.txt, details.txt, marine.txt, alerts.txt,
// resorts.txt (each file says its columns).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;

namespace ContentServer
{
    public partial class Server
    {
        const string WeatherDelimiter = "~";

        /// <summary>Stations this close to a place (km) report its current conditions.</summary>
        const double StationRadius = 50;

        /// <summary>One row of weather/locations.txt.</summary>
        class Place
        {
            public string Zip, City, State, Country;
            public double Latitude, Longitude;

            public Place(string[] row)
            {
                Zip = row[0];
                City = row[1];
                State = row[2];
                Country = row[3];
                Latitude = double.Parse(row[4], CultureInfo.InvariantCulture);
                Longitude = double.Parse(row[5], CultureInfo.InvariantCulture);
            }

            public bool HasRadar
            {
                get { return Country == "US" || Country == "CA"; }
            }
        }

        /// <summary>
        /// The place a request names: "zip,CC", "city,ST,CC", "city,ST" or "city,CC"; null when none
        /// matches.
        /// </summary>
        Place FindPlace(string name)
        {
            string[] parts = name.Split(',');
            string first = parts[0].Trim();
            foreach (string[] row in ReadTable("weather/locations.txt"))
            {
                Place place = new Place(row);
                if (!Same(first, place.Zip) && !Same(first, place.City))
                    continue;

                bool matches = true;
                for (int i = 1; i < parts.Length; i++)
                    matches &= Same(parts[i].Trim(), place.State) || Same(parts[i].Trim(), place.Country);
                if (matches)
                    return place;
            }
            return null;
        }

        static bool Same(string a, string b)
        {
            return b.Length > 0 && string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The rows of a weather table that belong to a place, in file order.</summary>
        List<string[]> RowsOf(string file, Place place)
        {
            return ReadTable("weather/" + file).FindAll(r => r[0] == place.Zip);
        }

        #region WEA_w_wf

        /// <summary>
        /// p1 the place, p2 "metric" or empty. start, City, State, Zip, Country, then the sections
        /// w_cf, w_df, w_ww, w_dm and w_radar, each "no-" + name when the place has none. An unknown
        /// place is an error (the client shows its text).
        /// </summary>
        [Command("WEA_w_wf")]
        Payload WeatherForecast(Call call)
        {
            Place place = FindPlace(call.P(1));
            if (place == null)
                return Payload.Error("No weather is available for " + call.P(1) + ".");

            bool metric = call.P(2) == "metric";
            Payload p = new Payload(WeatherDelimiter);
            p.Field("start").Field(place.City).Field(place.State).Field(place.Zip).Field(place.Country);
            CurrentAndForecast(p, place, metric);
            Details(p, place, metric);
            WatchesAndWarnings(p, place);
            Marine(p, place, metric);
            if (place.HasRadar)
                p.Field("w_radar").Field("image-available");
            else
                p.Field("no-w_radar");
            return p;
        }

        /// <summary>City, State and the report time: the head of each forecast section.</summary>
        static void SectionHead(Payload p, string section, Place place)
        {
            p.Field(section).Field(place.City).Field(place.State).Field(DateTime.Now.ToString("yyyyMMddHHmm", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// w_cf: the count of current-conditions records (the stations near the place, nearest
        /// first), each a number and 12 fields; then 7 forecast days, each a number and 16 fields
        /// (the date as MMddyy).
        /// </summary>
        void CurrentAndForecast(Payload p, Place place, bool metric)
        {
            List<string[]> days = RowsOf("forecast.txt", place);
            if (days.Count != 7)
            {
                p.Field("no-w_cf");
                return;
            }

            List<KeyValuePair<double, string[]>> near = new List<KeyValuePair<double, string[]>>();
            foreach (string[] s in ReadTable("weather/stations.txt"))
            {
                double km = Distance(place.Latitude, place.Longitude,
                    double.Parse(s[2], CultureInfo.InvariantCulture), double.Parse(s[3], CultureInfo.InvariantCulture));
                if (km <= StationRadius)
                    near.Add(new KeyValuePair<double, string[]>(km, s));
            }
            near.Sort((a, b) => a.Key.CompareTo(b.Key));

            SectionHead(p, "w_cf", place);
            p.Field(near.Count);
            for (int i = 0; i < near.Count; i++)
            {
                string[] s = near[i].Value;
                p.Field(i + 1).Field(s[1]).Field(s[4])
                    .Field(Temperature(s[5], metric)).Field(s[6]).Field(Temperature(s[7], metric))
                    .Field(Scaled(s[8], 1.609344, 0, metric)).Field(s[9])
                    .Field(Scaled(s[10], 2.54, 2, metric)).Field(s[11])
                    .Field(Temperature(s[12], metric)).Field(Scaled(s[13], 1.609344, 0, metric))
                    .Field(s[14]);
            }

            for (int i = 0; i < days.Count; i++)
            {
                string[] d = days[i];
                DateTime date = DateTime.Today.AddDays(int.Parse(d[1]));
                p.Field(i + 1).Field(date.ToString("MMddyy", CultureInfo.InvariantCulture)).Field(date.DayOfWeek)
                    .Field(d[2]).Field(Temperature(d[3], metric)).Field(Temperature(d[4], metric)).Field(d[5])
                    .Field(Temperature(d[6], metric)).Field(Scaled(d[7], 1.609344, 0, metric)).Field(d[8])
                    .Field(Temperature(d[9], metric)).Field(d[10]).Field(d[11])
                    .Field(Scaled(d[12], 2.54, 1, metric)).Field(Scaled(d[13], 2.54, 1, metric)).Field(d[14])
                    .Field(d[15]);
            }
        }

        /// <summary>w_df: 8 segments of today and tomorrow, each a number and 14 fields.</summary>
        void Details(Payload p, Place place, bool metric)
        {
            List<string[]> segments = RowsOf("details.txt", place);
            if (segments.Count != 8)
            {
                p.Field("no-w_df");
                return;
            }

            SectionHead(p, "w_df", place);
            for (int i = 0; i < segments.Count; i++)
            {
                string[] d = segments[i];
                p.Field(i + 1).Field(d[2]).Field(DateTime.Today.AddDays(int.Parse(d[1])).DayOfWeek)
                    .Field(d[3]).Field(Temperature(d[4], metric)).Field(d[5]).Field(Temperature(d[6], metric))
                    .Field(Scaled(d[7], 1.609344, 0, metric)).Field(d[8]).Field(Temperature(d[9], metric))
                    .Field(Scaled(d[10], 1.609344, 0, metric))
                    .Field(Scaled(d[11], 2.54, 1, metric)).Field(Scaled(d[12], 2.54, 1, metric)).Field(d[13])
                    .Field(d[14]);
            }
        }

        /// <summary>
        /// w_ww: a "watch" block and a "warning" block (each the word, the count, and per alert a
        /// number and 5 fields), only those that have unexpired alerts.
        /// </summary>
        void WatchesAndWarnings(Payload p, Place place)
        {
            List<string[]> alerts = RowsOf("alerts.txt", place).FindAll(a => double.Parse(a[5], CultureInfo.InvariantCulture) > 0);
            if (alerts.Count == 0)
            {
                p.Field("no-w_ww");
                return;
            }

            p.Field("w_ww");
            foreach (string kind in new string[] { "watch", "warning" })
            {
                List<string[]> block = alerts.FindAll(a => a[1] == kind);
                if (block.Count == 0)
                    continue;
                p.Field(kind).Field(block.Count);
                for (int i = 0; i < block.Count; i++)
                {
                    string[] a = block[i];
                    p.Field(i + 1).Field(a[2]).Field(a[3]).Field(AlertTime(a[4])).Field(AlertTime(a[5])).Field(a[6]);
                }
            }
        }

        static string AlertTime(string hoursFromNow)
        {
            DateTime time = DateTime.Now.AddHours(double.Parse(hoursFromNow, CultureInfo.InvariantCulture));
            return time.ToString("h:mm tt ddd MMM d yyyy", CultureInfo.InvariantCulture).ToUpperInvariant();
        }

        /// <summary>
        /// w_dm: City, State, the report time, then 8 segments, each a number and 18 fields; the last
        /// two are the wave and wind pictures (cw_marine_*, cw_wind_*).
        /// </summary>
        void Marine(Payload p, Place place, bool metric)
        {
            List<string[]> segments = RowsOf("marine.txt", place);
            if (segments.Count != 8)
            {
                p.Field("no-w_dm");
                return;
            }

            SectionHead(p, "w_dm", place);
            for (int i = 0; i < segments.Count; i++)
            {
                string[] m = segments[i];
                double waveFeet = double.Parse(m[9], CultureInfo.InvariantCulture);
                double windMph = double.Parse(m[7], CultureInfo.InvariantCulture);
                p.Field(i + 1).Field(m[2]).Field(DateTime.Today.AddDays(int.Parse(m[1])).DayOfWeek)
                    .Field(m[3]).Field(m[4]).Field(m[5]).Field(m[6])
                    .Field(Scaled(m[7], 1.609344, 0, metric)).Field(m[8]).Field(Scaled(m[9], 0.3048, 1, metric))
                    .Field(m[10]).Field(m[11]).Field(m[12]).Field(m[13]).Field(m[14]).Field(m[15])
                    .Field(Temperature(m[16], metric))
                    .Field("cw_marine_" + Grade(waveFeet, 2, 5, 9))
                    .Field("cw_wind_" + Grade(windMph, 8, 16, 25));
            }
        }

        /// <summary>calm, med, large or huge: the first limit the value stays under.</summary>
        static string Grade(double value, double calm, double med, double large)
        {
            if (value < calm) return "calm";
            if (value < med) return "med";
            if (value < large) return "large";
            return "huge";
        }

        #endregion

        #region units

        /// <summary>A Fahrenheit figure, in Celsius when metric; "*" and empty stay as they are.</summary>
        static string Temperature(string fahrenheit, bool metric)
        {
            double f;
            if (!metric || !double.TryParse(fahrenheit, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
                return fahrenheit;
            return Math.Round((f - 32) * 5 / 9).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>An English figure times factor (to its metric unit) when metric.</summary>
        static string Scaled(string value, double factor, int decimals, bool metric)
        {
            double v;
            if (!metric || !double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                return value;
            return Math.Round(v * factor, decimals).ToString("F" + decimals, CultureInfo.InvariantCulture);
        }

        #endregion

        #region ski reports

        /// <summary>The 23 report fields of a resorts.txt row, the surface abbreviated when asked.</summary>
        static void SkiReport(Payload p, string[] r, bool surfaceAbbreviated)
        {
            p.Field(r[0]).Field(r[1]).Field(r[2]).Field(r[3]).Field(r[4]).Field(surfaceAbbreviated ? r[5] : r[6]);
            for (int i = 7; i < r.Length; i++)
                p.Field(r[i]);
        }

        /// <summary>
        /// p1 "reports", p2 "resort" or "resort,ST", p4 options. start, reports-N, p1, p2 and p4 as
        /// sent, then the N reports of the resorts of exactly that name (and state).
        /// </summary>
        [Command("WEA_w_ski")]
        Payload SkiReports(Call call)
        {
            string[] asked = call.P(2).Split(',');
            string state = asked.Length > 1 ? asked[1].Trim() : string.Empty;
            List<string[]> resorts = ReadTable("weather/resorts.txt").FindAll(r =>
                string.Equals(r[1], asked[0].Trim(), StringComparison.OrdinalIgnoreCase) &&
                (state.Length == 0 || string.Equals(r[2], state, StringComparison.OrdinalIgnoreCase)));

            Payload p = new Payload(WeatherDelimiter);
            p.Field("start").Field("reports-" + resorts.Count).Field(call.P(1)).Field(call.P(2)).Field(call.P(4));
            foreach (string[] r in resorts)
                SkiReport(p, r, call.P(4).Contains("surfaceabbr"));
            return p;
        }

        /// <summary>
        /// WeatherProxyServer(SkiLocations): p2 a resort name, p4 options ("exactoff": any resort whose
        /// name holds p2). start, p1, p2, p4, then "match" and the report when one resort answers,
        /// else "mismatch", hits-N and per resort a number, its code, name and state.
        /// </summary>
        [Page("express30_ski_reports.php")]
        Payload SkiLocations(Request request)
        {
            string name = request["p2"].Trim();
            string options = request["p4"];
            bool exact = !options.Contains("exactoff");
            List<string[]> resorts = ReadTable("weather/resorts.txt").FindAll(r => exact
                ? string.Equals(r[1], name, StringComparison.OrdinalIgnoreCase)
                : r[1].IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0);

            Payload p = new Payload(WeatherDelimiter);
            p.Field("start").Field(request["p1"]).Field(request["p2"]).Field(options);
            if (resorts.Count == 1)
            {
                p.Field("match");
                SkiReport(p, resorts[0], options.Contains("surfaceabbr"));
                return p;
            }

            p.Field("mismatch").Field("hits-" + resorts.Count);
            for (int i = 0; i < resorts.Count; i++)
                p.Field(i + 1).Field(resorts[i][0]).Field(resorts[i][1]).Field(resorts[i][2]);
            return p;
        }

        #endregion

        /// <summary>
        /// WeatherProxyServer(Radar): p1 the place, p2 the resolution (the image's width and height,
        /// 300 when empty). A blank PNG of that size for a place with radar, else a text the client
        /// shows.
        /// </summary>
        [Page("express30_weather.php")]
        Payload Radar(Request request)
        {
            Place place = FindPlace(request["p1"]);
            if (place == null || !place.HasRadar)
                return new Payload(string.Empty).Text("No radar image is available for this location.");

            int size = request["p2"].Length > 0 ? int.Parse(request["p2"]) : 300;
            return new Payload(string.Empty).Bytes(BlankImage(new Size(size, size), ImageFormat.Png));
        }
    }
}
