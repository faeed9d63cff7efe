/*
 * Builds a four-element movie search request and parses the reply into a list of theaters and a
 * dictionary of movies shared across those theaters. The filter can name the user's saved theaters
 * from ShowbizSettings, a theater name, or a location, and the movie text goes in element 3.
 * ProcessResponse walks nested counted sections, each holding fixed-length records: theaters, the
 * movies at each theater, and the showdates of each movie. Showdates are stored on the theater
 * they were listed under.
 */
using System;
using System.Collections.Generic;
using System.Text;

using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;

namespace RalleNix.Server.Supercall
{
    public class SupercallShowbizMovieSearch : ISupportSupercall
    {
        /// <summary>
        /// When true, the filter begins with the IDs of every saved theater.
        /// </summary>
        public bool UseMyTheaters;

        public string ChannelTitle = "Express Entertain";

        protected string Delimiter = "|";
        protected string ProductID = "MOV";
        protected string FeedID = "m_sl";

        public string Movie = string.Empty;
        public string Theater = string.Empty;
        public string City = string.Empty;
        public string State = string.Empty;
        public string ZIP = string.Empty;
        /// <summary>
        /// Keyed by movie ID, so a movie listed under several theaters is held once.
        /// </summary>
        public Dictionary<string, ShowbizMovie> Movies = new Dictionary<string, ShowbizMovie>();
        public List<ShowbizTheater> Theaters = new List<ShowbizTheater>();

        protected void ConstructP1(StringBuilder sbURL)
        {
            sbURL.Append("ta");
        }
        protected void ConstructP2(StringBuilder sbURL)
        {
            bool filter = false;
            // The IDs are joined with commas, for example "t=4,7:". With no saved theaters this
            // gives "t=:", or "t=" after the trailing colon is removed.
            if (this.UseMyTheaters == true)
            {
                sbURL.Append("t=");
                bool moreThan1 = false;
                foreach (ShowbizTheater showbizTheater in ShowbizSettings.Instance.MyTheaters.Values)
                {
                    if (moreThan1)
                        sbURL.Append(",");
                    sbURL.Append(showbizTheater.ID);
                    moreThan1 = true;
                }
                sbURL.Append(":");
                filter = true;
            }
            if (Theater.Length > 0)
            {
                sbURL.Append("n=");
                sbURL.Append(this.Theater);
                sbURL.Append(":");
                filter = true;
            }
            if (City.Length > 0)
            {
                sbURL.Append("c=");
                sbURL.Append(this.City);
                sbURL.Append(":");
                filter = true;
            }
            if (State.Length > 0)
            {
                sbURL.Append("s=");
                sbURL.Append(this.State);
                sbURL.Append(":");
                filter = true;
            }
            if (ZIP.Length > 0)
            {
                sbURL.Append("z=");
                sbURL.Append(this.ZIP);
                sbURL.Append(":");
                filter = true;
            }
            // Every pair ends in a colon, so the final one is removed; for example, ZIP "90210"
            // alone gives "z=90210".
            if (filter == true)
            {
                sbURL.Remove(sbURL.Length - 1, 1);
            }
        }
        protected void ConstructP3(StringBuilder sbURL)
        {
            // The movie text is appended as given, with no escaping.
            sbURL.Append(Movie);
        }
        protected void ConstructP4(StringBuilder sbURL)
        {
            sbURL.Append("fr");
        }

        #region ISupportSupercall Members

        public string GetDesc()
        {
            return ("Entertain Movie Search");
        }
        public string GetCommand()
        {
            return String.Format("{0}_{1}", this.ProductID, this.FeedID);
        }
        /// <summary>
        /// Element headers are numbered 1 to 4, each followed by its value.
        /// </summary>
        public void ConstructURL(int id, StringBuilder sbURL)
        {
            SupercallProxyServer.SupercallURLElement(this.ProductID, id, 1, sbURL);
            this.ConstructP1(sbURL);
            SupercallProxyServer.SupercallURLElement(this.ProductID, id, 2, sbURL);
            this.ConstructP2(sbURL);
            SupercallProxyServer.SupercallURLElement(this.ProductID, id, 3, sbURL);
            this.ConstructP3(sbURL);
            SupercallProxyServer.SupercallURLElement(this.ProductID, id, 4, sbURL);
            this.ConstructP4(sbURL);
        }
        public bool ProcessResponse(string data, ProxyServerBase psBase)
        {
            psBase.delimiter = Delimiter;
            string[] strParsed = psBase.SplitOnDelimiter(data);

            int itemCount = 0;
            if (strParsed[0].IndexOf("error") >= 0)
            {
                Utility.HandleInvalidLogin(strParsed[0], psBase);
                return (false);
            }
            // Anything before the first element containing "start" is skipped; with no such
            // element the reply is rejected.
            while (itemCount < strParsed.Length && strParsed[itemCount].IndexOf("start") < 0)
            {
                itemCount++;
            }
            if (itemCount >= strParsed.Length)
            {
                return (false);
            }

            itemCount++;
            if (strParsed[itemCount].IndexOf("theaters-") >= 0)
            {
                // The count follows the 9-character "theaters-" prefix; the element after the
                // count is skipped.
                int iTheaters = Utility.ParseInteger(strParsed[itemCount].Substring(9, strParsed[itemCount].Length - 9));
                itemCount++;
                // Earlier results are cleared only when a theater section is present; otherwise
                // they stay and the method still returns true.
                Theaters.Clear();
                Movies.Clear();

                for (int i = 0; i < iTheaters; i++)
                {
                    // Each theater record begins with one element that is skipped, followed by 19
                    // fields.
                    itemCount++;
                    ShowbizTheater showbiztheater = new ShowbizTheater();
                    string TheaterID = strParsed[itemCount++];
                    showbiztheater.ID = TheaterID;
                    showbiztheater.Name = strParsed[itemCount++];
                    showbiztheater.Location = strParsed[itemCount++];
                    showbiztheater.City = strParsed[itemCount++];
                    showbiztheater.State = strParsed[itemCount++];
                    showbiztheater.ZIP = strParsed[itemCount++];
                    showbiztheater.County = strParsed[itemCount++];
                    showbiztheater.Market = strParsed[itemCount++];
                    showbiztheater.MovieLine = strParsed[itemCount++];
                    showbiztheater.Listening = strParsed[itemCount++];
                    showbiztheater.Disabled = strParsed[itemCount++];
                    showbiztheater.Seating = strParsed[itemCount++];
                    showbiztheater.Closed = strParsed[itemCount++];
                    showbiztheater.Adult = strParsed[itemCount++];
                    showbiztheater.Senior = strParsed[itemCount++];
                    showbiztheater.Child = strParsed[itemCount++];
                    showbiztheater.Address = strParsed[itemCount++];
                    showbiztheater.NumScreens = strParsed[itemCount++];
                    showbiztheater.Ticketing = strParsed[itemCount++];
                    this.Theaters.Add(showbiztheater);

                    // The movie count comes right after the theater fields, following a
                    // 7-character prefix; one element after it is skipped.
                    int iMovies = Utility.ParseInteger(strParsed[itemCount].Substring(7, strParsed[itemCount].Length - 7));
                    itemCount++;
                    for (int j = 0; j < iMovies; j++)
                    {
                        // Each movie record begins with one skipped element, followed by 32 fields
                        // starting with the movie ID.
                        itemCount++;

                        string MovieID = strParsed[itemCount++];
                        ShowbizMovie movie = null;
                        // A movie already seen under an earlier theater is reused and its fields
                        // are overwritten. Its genres are cleared first, so the two added below do
                        // not pile up.
                        if (this.Movies.ContainsKey(MovieID) == true)
                        {
                            movie = this.Movies[MovieID];
                            movie.Genres.Clear();
                        }
                        else
                        {
                            movie = new ShowbizMovie();
                            movie.ID = MovieID;
                            this.Movies.Add(MovieID, movie);
                        }
                        movie.Name = strParsed[itemCount++];
                        movie.Runtime = strParsed[itemCount++];
                        // Both genre fields are added even when empty, so every movie ends up with
                        // exactly two genre entries.
                        movie.Genres.Add(strParsed[itemCount++]);
                        movie.Genres.Add(strParsed[itemCount++]);
                        movie.Rating = strParsed[itemCount++];
                        movie.Advisory = strParsed[itemCount++];
                        movie.URL = strParsed[itemCount++];
                        // Actors are rebuilt from five slots, keeping only the non-empty ones.
                        movie.Actors.Clear();
                        if (strParsed[itemCount].Length > 0) movie.Actors.Add(strParsed[itemCount]);
                        itemCount++;
                        if (strParsed[itemCount].Length > 0) movie.Actors.Add(strParsed[itemCount]);
                        itemCount++;
                        if (strParsed[itemCount].Length > 0) movie.Actors.Add(strParsed[itemCount]);
                        itemCount++;
                        if (strParsed[itemCount].Length > 0) movie.Actors.Add(strParsed[itemCount]);
                        itemCount++;
                        if (strParsed[itemCount].Length > 0) movie.Actors.Add(strParsed[itemCount]);
                        itemCount++;
                        movie.Director = strParsed[itemCount++];
                        movie.Writer = strParsed[itemCount++];
                        movie.Producer = strParsed[itemCount++];
                        movie.Distributor = strParsed[itemCount++];
                        movie.Release = strParsed[itemCount++];
                        movie.Stars = strParsed[itemCount++];
                        movie.Review = strParsed[itemCount++];
                        movie.Photo = strParsed[itemCount++];
                        movie.Video = strParsed[itemCount++];
                        movie.DVDRelease = strParsed[itemCount++];
                        movie.VideoRelease = strParsed[itemCount++];
                        movie.ASF56 = strParsed[itemCount++];
                        movie.ASF100 = strParsed[itemCount++];
                        movie.ASF300 = strParsed[itemCount++];
                        movie.ASF700 = strParsed[itemCount++];
                        movie.RM56 = strParsed[itemCount++];
                        movie.RM100 = strParsed[itemCount++];
                        movie.RM300 = strParsed[itemCount++];
                        movie.RM700 = strParsed[itemCount++];

                        // The showdate count follows a 10-character prefix; one element after it
                        // is skipped.
                        int iShowdates = Utility.ParseInteger(strParsed[itemCount].Substring(10, strParsed[itemCount].Length - 10));
                        itemCount++;
                        for (int k = 0; k < iShowdates; k++)
                        {
                            // Each showdate record begins with one skipped element, followed by
                            // six fields.
                            itemCount++;
                            ShowbizMovieShowdate showbizmovieShowdate = new ShowbizMovieShowdate();
                            showbizmovieShowdate.ID = movie.ID;
                            showbizmovieShowdate.Date = strParsed[itemCount++];
                            showbizmovieShowdate.Time = strParsed[itemCount++];
                            showbizmovieShowdate.AllowPass = strParsed[itemCount++];
                            showbizmovieShowdate.Sound = strParsed[itemCount++];
                            showbizmovieShowdate.Comments = strParsed[itemCount++];
                            showbizmovieShowdate.Screen = strParsed[itemCount++];
                            // The key is the movie ID followed directly by the date, so a later
                            // showing of the same movie on the same date at this theater is
                            // dropped.
                            if (showbiztheater.ShowDates.ContainsKey(showbizmovieShowdate.ID + showbizmovieShowdate.Date) == false)
                            {
                                showbiztheater.ShowDates.Add(showbizmovieShowdate.ID + showbizmovieShowdate.Date, showbizmovieShowdate);
                            }
                        }
                    }
                }
            }
            return (true);
        }
        #endregion
    }
}
