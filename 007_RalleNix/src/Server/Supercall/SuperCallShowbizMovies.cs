/*
 * Refreshes the movies and showtimes for the user's saved theaters held in ShowbizSettings.
 * ConstructURL sends a fixed code and the comma-separated saved theater IDs, plus an empty third
 * element. ProcessResponse clears the shared movie dictionary and updates each saved theater in
 * place. It then rebuilds each theater's showdates from nested counted sections of theaters,
 * movies and showdates.
 */
using System;
using System.Text;

using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;

namespace RalleNix.Server.Supercall
{
    public class SupercallShowbizMovies : ISupportSupercall
    {
        public string ChannelTitle = "Express Entertain";

        protected string Delimiter = "|";
        protected string ProductID = "MOV";
        protected string FeedID = "m_sl";

        protected void ConstructP1(StringBuilder sbURL)
        {
            sbURL.Append("tm");
        }
        /// <summary>
        /// The IDs are joined with commas and no trailing separator, for example "t=4,7"; with no
        /// saved theaters only "t=" is sent.
        /// </summary>
        protected void ConstructP2(StringBuilder sbURL)
        {
            sbURL.Append("t=");
            bool moreThan1 = false;
            foreach (ShowbizTheater showbizTheater in ShowbizSettings.Instance.MyTheaters.Values)
            {
                if (moreThan1)
                    sbURL.Append(",");
                else
                    moreThan1 = true;
                sbURL.Append(showbizTheater.ID);
            }
        }
        /// <summary>
        /// Appends nothing, so element 3 carries only its header.
        /// </summary>
        protected void ConstructP3(StringBuilder sbURL)
        {
        }

        #region ISupportSupercall Members

        public string GetDesc()
        {
            return("Entertain Movies");
        }
        public string GetCommand()
        {
            return String.Format("{0}_{1}", this.ProductID, this.FeedID);
        }
        public void ConstructURL(int id, StringBuilder sbURL)
        {
            SupercallProxyServer.SupercallURLElement(this.ProductID, id, 1, sbURL);
            this.ConstructP1(sbURL);
            SupercallProxyServer.SupercallURLElement(this.ProductID, id, 2, sbURL);
            this.ConstructP2(sbURL);
            SupercallProxyServer.SupercallURLElement(this.ProductID, id, 3, sbURL);
            this.ConstructP3(sbURL);
        }
        /// <summary>
        /// Temp holds genre fields so that empty genres can be skipped.
        /// </summary>
        public bool ProcessResponse(string data, ProxyServerBase psBase)
        {
            string Temp = String.Empty;
            psBase.delimiter = Delimiter;
            string[] strParsed = psBase.SplitOnDelimiter(data);

            int itemCount = 0;
            if (strParsed[0].IndexOf("error") >= 0)
            {
                Utility.HandleInvalidLogin(strParsed[0], psBase);
                return (false);
            }
            // Anything before the first element containing "start" is skipped; with no such
            // element the reply is rejected and the stored data is left as it was.
            while (itemCount < strParsed.Length && strParsed[itemCount].IndexOf("start") < 0)
            {
                itemCount++;
            }
            if (itemCount >= strParsed.Length)
            {
                return (false);
            }

            // The timestamp is set and the movie list cleared as soon as a start marker is found,
            // before the theater section is checked. A reply without that section therefore leaves
            // no movies.
            ShowbizSettings.DateLastUpdated = DateTime.Now;
            ShowbizSettings.Instance.Movies.Clear();
            itemCount++;
            if (strParsed[itemCount].IndexOf("theaters-") >= 0)
            {
                int iTheaters = Utility.ParseInteger(strParsed[itemCount].Substring(9, strParsed[itemCount].Length - 9));
                itemCount++;

                for (int i = 0; i < iTheaters; i++)
                {
                    // Each theater record begins with one skipped element. Its ID must already be
                    // a key in MyTheaters, because the stored theater object is updated rather
                    // than a new one created.
                    itemCount++;
                    string MyTheaterID = strParsed[itemCount++];
                    ShowbizTheater showbiztheater = ShowbizSettings.Instance.MyTheaters[MyTheaterID];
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
                    // Showdates are rebuilt from this reply; previous ones are discarded.
                    showbiztheater.ShowDates.Clear();

                    // The movie count follows a 7-character prefix; one element after it is
                    // skipped.
                    int iMovies = Utility.ParseInteger(strParsed[itemCount].Substring(7, strParsed[itemCount].Length - 7));
                    itemCount++;
                    for (int j = 0; j < iMovies; j++)
                    {
                        // Each movie record here is short: a skipped element, then ID, name,
                        // runtime, two genres and rating.
                        itemCount++;

                        string MovieID = strParsed[itemCount++];
                        bool bAdded = false;
                        ShowbizMovie movie;
                        // The dictionary was cleared above, so an existing entry can only come
                        // from an earlier theater in this same reply.
                        if (ShowbizSettings.Instance.Movies.ContainsKey(MovieID) == true)
                        {
                            movie = ShowbizSettings.Instance.Movies[MovieID];
                            movie.Genres.Clear();
                        }
                        else
                        {
                            movie = new ShowbizMovie();
                            movie.ID = MovieID;
                            bAdded = true;
                        }
                        movie.Name = strParsed[itemCount++];
                        movie.Runtime = strParsed[itemCount++];
                        Temp = strParsed[itemCount++];
                        if (Temp.Length > 0)
                            movie.Genres.Add(Temp);
                        Temp = strParsed[itemCount++];
                        if (Temp.Length > 0)
                            movie.Genres.Add(Temp);
                        movie.Rating = strParsed[itemCount++];
                        // A newly created movie is added once, after its fields are filled.
                        if (bAdded == true && ShowbizSettings.Instance.Movies.ContainsKey(movie.ID) == false)
                        {
                            ShowbizSettings.Instance.Movies.Add(movie.ID, movie);
                        }

                        // The showdate count follows a 10-character prefix; one element after it
                        // is skipped.
                        int iShowdates = Utility.ParseInteger(strParsed[itemCount].Substring(10, strParsed[itemCount].Length - 10));
                        itemCount++;
                        for (int k = 0; k < iShowdates; k++)
                        {
                            itemCount++;
                            ShowbizMovieShowdate showbizmovieShowdate = new ShowbizMovieShowdate();
                            showbizmovieShowdate.ID = movie.ID;
                            showbizmovieShowdate.Date = strParsed[itemCount++];
                            showbizmovieShowdate.Time = strParsed[itemCount++];
                            showbizmovieShowdate.AllowPass = strParsed[itemCount++];
                            showbizmovieShowdate.Sound = strParsed[itemCount++];
                            showbizmovieShowdate.Comments = strParsed[itemCount++];
                            showbizmovieShowdate.Screen = strParsed[itemCount++];
                            // Keyed by movie ID followed by date, so only the first showing of a
                            // movie on a given date at this theater is kept.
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
