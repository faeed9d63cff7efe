// STAND-IN (content server replacement): the movie feed MOV_m_sl of Showbiz. Its p1 names the request:
// tm (my theaters with their movies and showdates, SupercallShowbizMovies), box (box office by gross,
// SupercallShowbizBoxOffice), news (Hollywood news, SupercallShowbizHollywoodNews), mi (one movie's
// details and full review, SupercallShowbizMovieDetails), ta (movie search by name and location,
// SupercallShowbizMovieSearch) and ti (theater search, SupercallShowbizFavoriteTheaters). Layouts follow
// those parsers (007_RalleNix/src/Server/Supercall) field by field; delimiter '|'.
// Data: showbiz/theaters.txt, showbiz/movies.txt, showbiz/showtimes.txt, showbiz/hollywood_news.txt
// (each file says its layout). Show dates are computed from today: a showtimes row names the days
// (0 = today) it plays.
// Also the astrology feed of Showbiz, UCL_n_ucl with p2 ASTROLOGY (SupercallAstrology): the day's
// horoscopes of showbiz/astrology.txt and the day's birthdays of showbiz/birthdays.txt. (The TV, music
// and film news, Dear Abby and News of the Weird are news categories: data/news/*.txt.)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace ContentServer
{
    public partial class Server
    {
        const string MovieDelimiter = "|";

        /// <summary>One showing: a movie at a theater on a date (MM/dd/yyyy) at its times.</summary>
        class Showing
        {
            public string Theater;
            public string Movie;
            public string Date;
            public string Times;
            public string AllowPass;
            public string Sound;
            public string Comments;
            public string Screen;
        }

        [Command("MOV_m_sl")]
        Payload Movies(Call call)
        {
            switch (call.P(1))
            {
                case "tm": return MyTheaters(call);
                case "box": return BoxOffice();
                case "news": return HollywoodNews();
                case "mi": return MovieInfo(call);
                case "ta": return MovieSearch(call);
                case "ti": return TheaterSearch(call);
            }
            return Payload.Error("unknown movie request " + call.P(1));
        }

        /// <summary>p2 "t=ID,ID,...": the asked theaters in that order, each with its movies.</summary>
        Payload MyTheaters(Call call)
        {
            Dictionary<string, string> filter = MovieFilter(call.P(2));
            List<string> ids = new List<string>();
            if (filter.ContainsKey("t"))
                ids.AddRange(filter["t"].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));

            List<string[]> all = ReadTable(Path.Combine("showbiz", "theaters.txt"));
            List<string[]> theaters = new List<string[]>();
            foreach (string id in ids)
            {
                foreach (string[] theater in all)
                {
                    if (theater[0] == id.Trim())
                    {
                        theaters.Add(theater);
                        break;
                    }
                }
            }

            Payload p = new Payload(MovieDelimiter).Field("start").Field("theaters-" + theaters.Count);
            WriteTheatersWithMovies(p, theaters, null, false);
            return p;
        }

        /// <summary>
        /// p2 the filters t=, n=, c=, s=, z= (':' between them), p3 part of a movie's name (empty:
        /// every movie). The theaters that match and show a matching movie from today on, each with
        /// those movies in full and their showdates.
        /// </summary>
        Payload MovieSearch(Call call)
        {
            Dictionary<string, string> filter = MovieFilter(call.P(2));
            string name = call.P(3).Trim();

            Dictionary<string, Record> movies = new Dictionary<string, Record>();
            foreach (Record movie in ReadRecords(Path.Combine("showbiz", "movies.txt")))
            {
                if (name.Length == 0 || movie["name"].IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0)
                    movies[movie["id"]] = movie;
            }

            List<Showing> showings = Showings();
            List<string[]> theaters = new List<string[]>();
            foreach (string[] theater in ReadTable(Path.Combine("showbiz", "theaters.txt")))
            {
                if (!TheaterMatches(theater, filter))
                    continue;
                foreach (Showing showing in showings)
                {
                    if (showing.Theater == theater[0] && movies.ContainsKey(showing.Movie))
                    {
                        theaters.Add(theater);
                        break;
                    }
                }
            }

            Payload p = new Payload(MovieDelimiter).Field("start").Field("theaters-" + theaters.Count);
            WriteTheatersWithMovies(p, theaters, movies, true);
            return p;
        }

        /// <summary>p2 the filters t=, n=, c=, s=, z=: the matching theaters, without movies.</summary>
        Payload TheaterSearch(Call call)
        {
            Dictionary<string, string> filter = MovieFilter(call.P(2));
            List<string[]> theaters = new List<string[]>();
            foreach (string[] theater in ReadTable(Path.Combine("showbiz", "theaters.txt")))
            {
                if (TheaterMatches(theater, filter))
                    theaters.Add(theater);
            }

            Payload p = new Payload(MovieDelimiter).Field("start").Field("theaters-" + theaters.Count);
            foreach (string[] theater in theaters)
                WriteTheater(p, theater);
            return p;
        }

        /// <summary>p2 "id=&lt;movie&gt;": movies-1 and the movie's record with its full review (movies-0 when unknown).</summary>
        Payload MovieInfo(Call call)
        {
            Dictionary<string, string> filter = MovieFilter(call.P(2));
            string id = filter.ContainsKey("id") ? filter["id"] : string.Empty;

            Record found = null;
            foreach (Record movie in ReadRecords(Path.Combine("showbiz", "movies.txt")))
            {
                if (movie["id"] == id)
                    found = movie;
            }

            Payload p = new Payload(MovieDelimiter).Field("start");
            if (found == null)
                return p.Field("movies-0");

            p.Field("movies-1").Field("movie");
            WriteMovieDetails(p, found);
            return p.Field(found["fullreview"]);
        }

        /// <summary>
        /// The movies with a gross, highest first: rank, movie, name, distributor, gross, then total
        /// gross, weeks, theaters, average per theater, change and weekend (skipped by the client).
        /// </summary>
        Payload BoxOffice()
        {
            List<Record> movies = new List<Record>();
            foreach (Record movie in ReadRecords(Path.Combine("showbiz", "movies.txt")))
            {
                if (movie["gross"].Length > 0)
                    movies.Add(movie);
            }
            movies.Sort(delegate(Record a, Record b) { return long.Parse(b["gross"]).CompareTo(long.Parse(a["gross"])); });

            string weekend = LastSunday().ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
            Payload p = new Payload(MovieDelimiter).Field("start").Field("ranks-" + movies.Count);
            for (int i = 0; i < movies.Count; i++)
            {
                Record movie = movies[i];
                long gross = long.Parse(movie["gross"]);
                long theaters = long.Parse(movie["theaters"]);
                p.Field(i + 1).Field(movie["id"]).Field(movie["name"]).Field(movie["distributor"]).Field(gross)
                    .Field(movie["totalgross"]).Field(movie["weeks"]).Field(theaters)
                    .Field(theaters > 0 ? gross / theaters : 0).Field(movie["change"]).Field(weekend);
            }
            return p;
        }

        /// <summary>
        /// items-N, then per story: a marker, number, title, date, time, byline, source, category and
        /// image flag (skipped by the client), and the text with its paragraphs ended by &lt;/P&gt;.
        /// </summary>
        Payload HollywoodNews()
        {
            List<Record> stories = ReadRecords(Path.Combine("showbiz", "hollywood_news.txt"));
            Payload p = new Payload(MovieDelimiter).Field("start").Field("items-" + stories.Count);
            foreach (Record story in stories)
            {
                List<string> paragraphs = new List<string>();
                foreach (KeyValuePair<string, string> kv in story)
                {
                    if (kv.Key == "story")
                        paragraphs.Add(kv.Value + "</P>");
                }
                p.Field("item").Field(story["number"]).Field(story["title"]).Field(story["date"]).Field(story["time"])
                    .Field(story["byline"]).Field(story["source"]).Field("MOVIES").Field("N")
                    .Field(string.Concat(paragraphs.ToArray()));
            }
            return p;
        }

        /// <summary>
        /// start, the feed (ASTROLOGY) and its section count, the section (Astrology) and its sign
        /// count, the date, the birthday header, the count and names of today's birthdays, the
        /// birthday horoscope's header and text, then each of the twelve signs as
        /// "Sign (dates): text" and its stars. The texts are the day's (day of the year mod their count).
        /// </summary>
        [Command("UCL_n_ucl/ASTROLOGY")]
        Payload Astrology(Call call)
        {
            List<Record> records = ReadRecords(Path.Combine("showbiz", "astrology.txt"));
            Record headers = records[0];
            List<Record> signs = records.GetRange(1, records.Count - 1);
            int day = DateTime.Today.DayOfYear;

            List<string> birthdays = new List<string>();
            string today = DateTime.Today.ToString("MM-dd", CultureInfo.InvariantCulture);
            foreach (string[] row in ReadTable(Path.Combine("showbiz", "birthdays.txt")))
            {
                if (row[0] != today)
                    continue;
                for (int i = 1; i < row.Length; i++)
                    birthdays.Add(row[i]);
            }

            Payload p = new Payload(NewsDelimiter).Field("start").Field("ASTROLOGY").Field(1).Field("Astrology").Field(signs.Count)
                .Field(DateTime.Today.ToString("MMMM d, yyyy", CultureInfo.InvariantCulture))
                .Field(headers["birthdayheader"]).Field(birthdays.Count);
            foreach (string birthday in birthdays)
                p.Field(birthday);

            List<string> happy = AllValues(headers, "happy");
            p.Field(headers["happyheader"]).Field(happy.Count > 0 ? happy[day % happy.Count] : string.Empty);

            foreach (Record sign in signs)
            {
                List<string> texts = AllValues(sign, "text");
                string[] stars = sign["stars"].Split(',');
                int n = day % texts.Count;
                p.Field(string.Format("{0} ({1}): {2}", sign["sign"], sign["dates"], texts[n]))
                    .Field(stars[n % stars.Length].Trim());
            }
            return p;
        }

        /// <summary>The last Sunday up to today: the weekend a box office list belongs to.</summary>
        static DateTime LastSunday()
        {
            DateTime day = DateTime.Today;
            while (day.DayOfWeek != DayOfWeek.Sunday)
                day = day.AddDays(-1);
            return day;
        }

        /// <summary>"t=1,2:n=Name:z=98101" (or "id=M1", "null", "") as key/value pairs.</summary>
        static Dictionary<string, string> MovieFilter(string text)
        {
            Dictionary<string, string> filter = new Dictionary<string, string>();
            foreach (string part in text.Split(':'))
            {
                int eq = part.IndexOf('=');
                if (eq > 0)
                    filter[part.Substring(0, eq).Trim()] = part.Substring(eq + 1).Trim();
            }
            return filter;
        }

        /// <summary>
        /// Every filter given must match: t one of the IDs, n part of the name, c the city, s the state
        /// (its abbreviation or name), z a postal code in the same area (first three characters).
        /// </summary>
        static bool TheaterMatches(string[] theater, Dictionary<string, string> filter)
        {
            string value;
            if (filter.TryGetValue("t", out value) && Array.IndexOf(value.Split(','), theater[0]) < 0)
                return false;
            if (filter.TryGetValue("n", out value) && value.Length > 0 &&
                theater[1].IndexOf(value, StringComparison.OrdinalIgnoreCase) < 0)
                return false;
            if (filter.TryGetValue("c", out value) && value.Length > 0 &&
                !string.Equals(theater[3], value, StringComparison.OrdinalIgnoreCase))
                return false;
            if (filter.TryGetValue("s", out value) && value.Length > 0 &&
                !string.Equals(theater[4], value, StringComparison.OrdinalIgnoreCase) &&
                !string.Equals(theater[19], value, StringComparison.OrdinalIgnoreCase))
                return false;
            if (filter.TryGetValue("z", out value) && value.Length > 0 &&
                !(value.Length >= 3 && theater[5].StartsWith(value.Substring(0, 3), StringComparison.OrdinalIgnoreCase)))
                return false;
            return true;
        }

        /// <summary>
        /// The showings of showtimes.txt from today on: one per day a row plays, dated from today.
        /// </summary>
        List<Showing> Showings()
        {
            List<Showing> showings = new List<Showing>();
            foreach (string[] row in ReadTable(Path.Combine("showbiz", "showtimes.txt")))
            {
                foreach (int day in Days(row[2]))
                {
                    Showing showing = new Showing();
                    showing.Theater = row[0];
                    showing.Movie = row[1];
                    showing.Date = DateTime.Today.AddDays(day).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                    showing.Times = row[3];
                    showing.AllowPass = row[4];
                    showing.Sound = row[5];
                    showing.Comments = row[6];
                    showing.Screen = row[7];
                    showings.Add(showing);
                }
            }
            return showings;
        }

        /// <summary>"0-6", "1,3,5" or a mix: the days from today.</summary>
        static List<int> Days(string text)
        {
            List<int> days = new List<int>();
            foreach (string part in text.Split(','))
            {
                string[] range = part.Trim().Split('-');
                int first = int.Parse(range[0]);
                int last = range.Length > 1 ? int.Parse(range[1]) : first;
                for (int day = first; day <= last; day++)
                    days.Add(day);
            }
            return days;
        }

        /// <summary>A marker, then the nineteen theater fields in the parsers' order.</summary>
        static void WriteTheater(Payload p, string[] theater)
        {
            p.Field("theater");
            for (int i = 0; i < 19; i++)
                p.Field(theater[i]);
        }

        /// <summary>
        /// Each theater, then movies-N and its movies (those of only when given) that it shows,
        /// each followed by showdates-N and its showdates. A movie is written short (id, name,
        /// running time, two genres, rating) or in full (the details of the search).
        /// </summary>
        void WriteTheatersWithMovies(Payload p, List<string[]> theaters, Dictionary<string, Record> only, bool full)
        {
            Dictionary<string, Record> movies = new Dictionary<string, Record>();
            foreach (Record movie in ReadRecords(Path.Combine("showbiz", "movies.txt")))
                movies[movie["id"]] = movie;
            List<Showing> showings = Showings();

            foreach (string[] theater in theaters)
            {
                WriteTheater(p, theater);

                List<string> ids = new List<string>();
                foreach (Showing showing in showings)
                {
                    if (showing.Theater == theater[0] && movies.ContainsKey(showing.Movie) && !ids.Contains(showing.Movie) &&
                        (only == null || only.ContainsKey(showing.Movie)))
                        ids.Add(showing.Movie);
                }

                p.Field("movies-" + ids.Count);
                foreach (string id in ids)
                {
                    Record movie = movies[id];
                    p.Field("movie");
                    if (full)
                    {
                        WriteMovieDetails(p, movie);
                    }
                    else
                    {
                        List<string> genres = Values(movie, "genre", 2);
                        p.Field(movie["id"]).Field(movie["name"]).Field(movie["runtime"]).Field(genres[0]).Field(genres[1])
                            .Field(movie["rating"]);
                    }

                    List<Showing> dates = new List<Showing>();
                    foreach (Showing showing in showings)
                    {
                        if (showing.Theater == theater[0] && showing.Movie == id)
                            dates.Add(showing);
                    }
                    p.Field("showdates-" + dates.Count);
                    foreach (Showing showing in dates)
                    {
                        p.Field("showdate").Field(showing.Date).Field(showing.Times).Field(showing.AllowPass)
                            .Field(showing.Sound).Field(showing.Comments).Field(showing.Screen);
                    }
                }
            }
        }

        /// <summary>
        /// id, name, running time, two genres, rating, advisory, url, five actors, director, writer,
        /// producer, distributor, release, stars, review, photo, video, DVD and video release, and
        /// the eight streaming links (none here).
        /// </summary>
        static void WriteMovieDetails(Payload p, Record movie)
        {
            List<string> genres = Values(movie, "genre", 2);
            List<string> actors = Values(movie, "actor", 5);
            p.Field(movie["id"]).Field(movie["name"]).Field(movie["runtime"]).Field(genres[0]).Field(genres[1])
                .Field(movie["rating"]).Field(movie["advisory"]).Field(movie["url"]);
            foreach (string actor in actors)
                p.Field(actor);
            p.Field(movie["director"]).Field(movie["writer"]).Field(movie["producer"]).Field(movie["distributor"])
                .Field(movie["release"]).Field(movie["stars"]).Field(movie["review"]).Field(movie["photo"])
                .Field(movie["video"]).Field(movie["dvdrelease"]).Field(movie["videorelease"]);
            for (int i = 0; i < 8; i++)
                p.Field(string.Empty);
        }

        /// <summary>The record's first count values of key, padded with empty ones to count.</summary>
        static List<string> Values(Record record, string key, int count)
        {
            List<string> values = AllValues(record, key);
            if (values.Count > count)
                values.RemoveRange(count, values.Count - count);
            while (values.Count < count)
                values.Add(string.Empty);
            return values;
        }

        /// <summary>Every value of key in the record, in file order.</summary>
        static List<string> AllValues(Record record, string key)
        {
            List<string> values = new List<string>();
            foreach (KeyValuePair<string, string> kv in record)
            {
                if (kv.Key == key)
                    values.Add(kv.Value);
            }
            return values;
        }
    }
}
