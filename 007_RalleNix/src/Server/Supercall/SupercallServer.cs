/*
 * Builds requests for several news, movie and stock feeds and parses their replies. Each class
 * implements ISupportSupercall. In each class, ConstructURL fills a shared StringBuilder with
 * numbered parts: before each ConstructPn appends its value, it calls
 * SupercallProxyServer.SupercallURLElement with the product id, the request id and the part
 * number. GetCommand joins ProductID and FeedID with an underscore. ProcessResponse sets the
 * class's delimiter on the passed ProxyServerBase, splits the reply into fields and returns false
 * when the first field contains "error"; otherwise it walks the fields with a running index, skips
 * fixed positions and copies the rest into ShowbizSettings, MoneySettings or the class's own
 * objects. Before each fixed-width record a bounds check ensures enough fields remain, so a short
 * reply ends the record loop instead of reading past the end.
 */
using System;
using System.Collections.Generic;
using System.Text;

using RalleNix;
using RalleNix.Miscellaneous;
using RalleNix.Data;
using RalleNix.Interfaces;

namespace RalleNix.Server.Supercall
{
    /// <summary>
    /// Fills the caller-supplied Movie from the detail feed. Movie must be assigned before
    /// ConstructURL, which reads Movie.ID, and before ProcessResponse, which writes into it.
    /// </summary>
    public class SupercallShowbizMovieDetails : ISupportSupercall
    {
        #region Variables

        public String ChannelTitle = "Express Entertain";

        public ShowbizMovie Movie = null;

        /// <summary>
        /// Assigned to psBase.delimiter at the start of ProcessResponse, because SplitOnDelimiter
        /// splits on whatever delimiter the shared ProxyServerBase holds at that moment.
        /// </summary>
        protected String Delimiter = "|";

        /// <summary>
        /// With FeedID this forms the command "MOV_m_sl". The box office and Hollywood news classes
        /// use the same pair, so the three showbiz requests differ only in the parts their
        /// ConstructPn methods append.
        /// </summary>
        protected String ProductID = "MOV";
        protected String FeedID = "m_sl";

        #endregion

        #region Construct URL

        #region Supercall URL Function Definitions

        protected void ConstructP1(StringBuilder sbURL)
        {
            sbURL.Append("mi");
        }

        /// <summary>
        /// Part 2 carries the movie identifier as "id=" followed by Movie.ID, e.g. "id=42" when ID
        /// is 42.
        /// </summary>
        protected void ConstructP2(StringBuilder sbURL)
        {
            sbURL.Append("id=");
            sbURL.Append(Movie.ID);
        }

        protected void ConstructP3(StringBuilder sbURL)
        {
            sbURL.Append("fr");
        }

        #endregion
        
        public String GetDesc()
        {
            return "Entertain Movie Details";
        }

        public String GetCommand()
        {
            return string.Format("{0}_{1}", ProductID, FeedID);
        }

        /// <summary>
        /// Each part's text is appended right after the SupercallURLElement call for its number, so
        /// the two calls of each pair must stay together and in this order.
        /// </summary>
        public void ConstructURL(Int32 id, StringBuilder sbURL)
        {
            SupercallProxyServer.SupercallURLElement(ProductID, id, 1, sbURL);
            ConstructP1(sbURL);

            SupercallProxyServer.SupercallURLElement(ProductID, id, 2, sbURL);
            ConstructP2(sbURL);

            SupercallProxyServer.SupercallURLElement(ProductID, id, 3, sbURL);
            ConstructP3(sbURL);
        }

        #endregion

        #region Process Response

        public bool ProcessResponse(String data, ProxyServerBase psBase)
        {
            // Local alias for Movie; every field write below goes to that same shared object.
            ShowbizMovie _showbizMovie = Movie;

            psBase.delimiter = Delimiter;
            String[] dataArray = psBase.SplitOnDelimiter(data);
            Int32 index = 0;
            // An error reply is recognised by "error" anywhere in the first field. The message
            // goes to Utility.HandleInvalidLogin and Movie is left unchanged.
            if (dataArray[0].IndexOf("error") >= 0)
            {
                Utility.HandleInvalidLogin(dataArray[0], psBase);
                return false;
            }
                
            while ((index < dataArray.Length) && (dataArray[index].IndexOf("start") < 0)) { index++; };
            // The loop above skips every field until one containing "start". If none is found, or
            // "start" is the last field, the reply is rejected with false.
            if (index >= dataArray.Length) return false;
            index++;
            if (index >= dataArray.Length) return false;
            // The field after "start" must contain "movies-", and the count follows the
            // 7-character prefix, so "movies-1" gives 1. Without that header the method still
            // returns true and Movie stays untouched.
            if (dataArray[index].IndexOf("movies-") >= 0)
            {
                int nbmovies = Utility.ParseInteger(dataArray[index].Substring(7, dataArray[index].Length - 7));
                index++;
                for (int j = 0; j < nbmovies; j++)
                {
                    // Each movie record is 34 fields, skipped ones included, so this check
                    // guarantees fields index..index+33 exist. A truncated final record is dropped
                    // instead of partially read.
                    if (index + 34 > dataArray.Length) break;
                    // These two fields, and the two before Rating, are skipped unread.
                    index++;
                    index++;
                    // With several records, each one overwrites the same Movie, so only the last
                    // complete record remains.
                    _showbizMovie.Name = dataArray[index++];
                    _showbizMovie.Runtime = dataArray[index++];
                    index++;
                    index++;
                    _showbizMovie.Rating = dataArray[index++];
                    _showbizMovie.Advisory = dataArray[index++];
                    _showbizMovie.URL = dataArray[index++];

                    // Five actor slots follow URL. Empty slots are skipped, so Actors ends with
                    // zero to five names in feed order, none left over from a previous record.
                    _showbizMovie.Actors.Clear();
                    if (dataArray[index].Length > 0)
                        _showbizMovie.Actors.Add(dataArray[index]);
                    index++;

                    if (dataArray[index].Length > 0)
                        _showbizMovie.Actors.Add(dataArray[index]);
                    index++;

                    if (dataArray[index].Length > 0)
                        _showbizMovie.Actors.Add(dataArray[index]);
                    index++;

                    if (dataArray[index].Length > 0)
                        _showbizMovie.Actors.Add(dataArray[index]);
                    index++;

                    if (dataArray[index].Length > 0)
                        _showbizMovie.Actors.Add(dataArray[index]);
                    index++;

                    // Twenty fields follow in fixed order, ending with FullReview; moving any read
                    // here shifts every later field.
                    _showbizMovie.Director = dataArray[index++];
                    _showbizMovie.Writer = dataArray[index++];
                    _showbizMovie.Producer = dataArray[index++];
                    _showbizMovie.Distributor = dataArray[index++];
                    _showbizMovie.Release = dataArray[index++];
                    _showbizMovie.Stars = dataArray[index++];
                    _showbizMovie.Review = dataArray[index++];
                    _showbizMovie.Photo = dataArray[index++];
                    _showbizMovie.Video = dataArray[index++];
                    _showbizMovie.DVDRelease = dataArray[index++];
                    _showbizMovie.VideoRelease = dataArray[index++];
                    _showbizMovie.ASF56 = dataArray[index++];
                    _showbizMovie.ASF100 = dataArray[index++];
                    _showbizMovie.ASF300 = dataArray[index++];
                    _showbizMovie.ASF700 = dataArray[index++];
                    _showbizMovie.RM56 = dataArray[index++];
                    _showbizMovie.RM100 = dataArray[index++];
                    _showbizMovie.RM300 = dataArray[index++];
                    _showbizMovie.RM700 = dataArray[index++];
                    _showbizMovie.FullReview = dataArray[index++];
                    // An empty full review is replaced by fixed text, so a parsed record never
                    // leaves FullReview empty.
                    if (_showbizMovie.FullReview.Length == 0)
                        _showbizMovie.FullReview = "Review not available";
                }

            }
            // Returns true whenever the "start" marker and a following field exist, even if no
            // record was read.
            return true;
        }

        #endregion
    }

    /// <summary>
    /// Rebuilds ShowbizSettings.Instance.BoxOfficeItems from a ranked list; its request parts are
    /// "box" followed by two literal "null" texts.
    /// </summary>
    public class SupercallShowbizBoxOffice : ISupportSupercall
    {
        #region Variables

        public String ChannelTitle = "Express Entertain";

        protected String Delimiter = "|";

        protected String ProductID = "MOV";
        protected String FeedID = "m_sl";

        #endregion

        #region Construct URL

        #region Supercall URL Function Definitions

        protected void ConstructP1(StringBuilder sbURL)
        {
            sbURL.Append("box");
        }

        /// <summary>
        /// Parts 2 and 3 are the literal four-letter text "null", not empty parts.
        /// </summary>
        protected void ConstructP2(StringBuilder sbURL)
        {
            sbURL.Append("null");
        }

        protected void ConstructP3(StringBuilder sbURL)
        {
            sbURL.Append("null");
        }

        #endregion

        public String GetDesc()
        {
            return "Entertain Boxoffice";
        }

        public String GetCommand()
        {
            return string.Format("{0}_{1}", ProductID, FeedID);
        }

        public void ConstructURL(Int32 id, StringBuilder sbURL)
        {
            SupercallProxyServer.SupercallURLElement(ProductID, id, 1, sbURL);
            ConstructP1(sbURL);

            SupercallProxyServer.SupercallURLElement(ProductID, id, 2, sbURL);
            ConstructP2(sbURL);

            SupercallProxyServer.SupercallURLElement(ProductID, id, 3, sbURL);
            ConstructP3(sbURL);
        }

        #endregion

        #region Process Response

        public bool ProcessResponse(String data, ProxyServerBase psBase)
        {
            psBase.delimiter = Delimiter;
            String[] dataArray = psBase.SplitOnDelimiter(data);
            Int32 index = 0;
            if (dataArray[0].IndexOf("error") >= 0)
            {
                Utility.HandleInvalidLogin(dataArray[0], psBase);
                return false;
            }

            // The timestamp is set right after the error check and before the "start" search, so
            // it advances even when the method later returns false.
            ShowbizSettings.DateLastUpdated = DateTime.Now;
            
            while ((index < dataArray.Length) && (dataArray[index].IndexOf("start") < 0)) { index++; };
            if (index >= dataArray.Length) return false;
            index++;
            if (index >= dataArray.Length) return false;
            // Only a "ranks-" header clears BoxOfficeItems. The count follows the 6-character
            // prefix, so "ranks-10" gives 10. Without the header the old list stays intact.
            if (dataArray[index].IndexOf("ranks-") >= 0)
            {
                ShowbizSettings.Instance.BoxOfficeItems.Clear();
                int nbEntries = Utility.ParseInteger(dataArray[index].Substring(6, dataArray[index].Length - 6));
                index++;
                for (int j = 0; j < nbEntries; j++)
                {
                    // Each entry is 11 fields: a skipped lead field, MovieID, Name, a skipped
                    // field, Gross and six trailing skipped fields.
                    if (index + 11 > dataArray.Length) break;
                    index++;
                    // A fresh item per entry is appended, so BoxOfficeItems keeps the order in
                    // which ranks arrive.
                    ShowbizBoxOfficeItem moi = new ShowbizBoxOfficeItem();
                    moi.MovieID = dataArray[index++];
                    moi.Name = dataArray[index++];
                    index++;
                    moi.Gross = dataArray[index++];
                    index++;
                    index++;
                    index++;
                    index++;
                    index++;
                    index++;
                    ShowbizSettings.Instance.BoxOfficeItems.Add(moi);
                }
            }
            return true;
        }

        #endregion
    }

    /// <summary>
    /// Replaces ShowbizSettings.Instance.HollywoodNewsItems with the stories in the reply, then
    /// pairs each new story with the old ones through CopyOnEqual.
    /// </summary>
    public class SupercallShowbizHollywoodNews : ISupportSupercall
    {
        #region Variables

        public String ChannelTitle = "Express Enertain";

        protected String Delimiter = "|";

        protected String ProductID = "MOV";
        protected String FeedID = "m_sl";

        #endregion

        #region Construct URL

        #region Supercall URL Function Definitions

        protected void ConstructP1(StringBuilder sbURL)
        {
            sbURL.Append("news");
        }

        protected void ConstructP2(StringBuilder sbURL)
        {
            sbURL.Append("null");
        }

        protected void ConstructP3(StringBuilder sbURL)
        {
            sbURL.Append("null");
        }

        #endregion

        public String GetDesc()
        {
            return "Entertain Hollywood News";
        }

        public String GetCommand()
        {
            return string.Format("{0}_{1}", ProductID, FeedID);
        }

        public void ConstructURL(Int32 id, StringBuilder sbURL)
        {
            SupercallProxyServer.SupercallURLElement(ProductID, id, 1, sbURL);
            ConstructP1(sbURL);

            SupercallProxyServer.SupercallURLElement(ProductID, id, 2, sbURL);
            ConstructP2(sbURL);

            SupercallProxyServer.SupercallURLElement(ProductID, id, 3, sbURL);
            ConstructP3(sbURL);
        }

        #endregion

        #region Process Response

        public bool ProcessResponse(String data, ProxyServerBase psBase)
        {
            psBase.delimiter = Delimiter;
            String[] dataArray = psBase.SplitOnDelimiter(data);
            Int32 index = 0;
            if (dataArray[0].IndexOf("error") >= 0)
            {
                Utility.HandleInvalidLogin(dataArray[0], psBase);
                return false;
            }

            ShowbizSettings.DateLastUpdated = DateTime.Now;
            // Copies references to the current stories before the list is cleared, so the old
            // items can still be compared with the new ones afterwards.
            List<NewsItem> storiesToDelete = new List<NewsItem>();
            for (int i = 0; i < ShowbizSettings.Instance.HollywoodNewsItems.Count; i++)
                storiesToDelete.Add(ShowbizSettings.Instance.HollywoodNewsItems[i]);

            while ((index < dataArray.Length) && (dataArray[index].IndexOf("start") < 0)) { index++; };
            if (index >= dataArray.Length) return false;
            index++;
            if (index >= dataArray.Length) return false;
            // Only an "items-" header clears the list; "items-5" yields 5 after the 6-character
            // prefix.
            if (dataArray[index].IndexOf("items-") >= 0)
            {
                ShowbizSettings.Instance.HollywoodNewsItems.Clear();
                int nbEntries = Utility.ParseInteger(dataArray[index].Substring(6, dataArray[index].Length - 6));
                index++;
                for (int j = 0; j < nbEntries; j++)
                {
                    // Each story spans 10 fields: a skipped lead, Number, Title, six skipped
                    // fields and Story.
                    if (index + 10 > dataArray.Length) break;
                    index++;
                    NewsItem o = new NewsItem();
                    o.Number = dataArray[index++];
                    o.Title = dataArray[index++];
                    index++;
                    index++;
                    index++;
                    index++;
                    index++;
                    index++;
                    // Paragraph-closing tags become blank lines, so "A</P>B" is stored as "A", two
                    // newlines, "B". Every story from this feed gets HasImage 'N' and Summary
                    // false.
                    o.Story = dataArray[index++].Replace("</P>", "\n\n");
                    o.HasImage = 'N';
                    o.Summary = false;
                    ShowbizSettings.Instance.HollywoodNewsItems.Add(o);
                }
            }
            // For each new story, old stories are tried in order, and the scan stops at the first
            // whose CopyOnEqual returns true; what gets copied is up to CopyOnEqual. If the header
            // was missing, the unchanged items are compared against their own snapshot.
            if (storiesToDelete.Count > 0)
            {
                for (int i = 0; i < ShowbizSettings.Instance.HollywoodNewsItems.Count; i++)
                {
                    NewsItem o = ShowbizSettings.Instance.HollywoodNewsItems[i];
                    for (int j = 0; j < storiesToDelete.Count; j++)
                    {
                        NewsItem x = storiesToDelete[j];
                        if (x.CopyOnEqual(o)) break;
                    }
                }

                storiesToDelete.Clear();
                storiesToDelete = null;
            }
            return true;
        }

        #endregion
    }

    /// <summary>
    /// Fetches news for the one symbol given to the constructor. Unlike the other money classes, it
    /// sends four parts and keeps its results in its own Stories list as well as passing each to
    /// MoneySettings.Instance.AddCompanyNewsStory.
    /// </summary>
    public class SupercallMoneyCompanyNews : ISupportSupercall
    {
        /// <summary>
        /// Appended verbatim as part 2; the constructor replaces the empty default.
        /// </summary>
        protected string Symbol = string.Empty;

        public String ChannelTitle = "Express Money";

        protected String Delimiter = "!@~";

        protected String ProductID = "NEWS";
        protected String FeedID = "n_apf";

        public List<NewsItem> Stories = new List<NewsItem>();

        public SupercallMoneyCompanyNews(string symbol)
        {
            Symbol = symbol;
        }

        public String GetDesc()
        {
            return "Money Company News";
        }

        public String GetCommand()
        {
            return string.Format("{0}_{1}", ProductID, FeedID);
        }

        protected void ConstructP1(StringBuilder sbURL)
        {
            sbURL.Append("s");
        }

        protected void ConstructP2(StringBuilder sbURL)
        {
            sbURL.Append(Symbol);
        }

        protected void ConstructP3(StringBuilder sbURL)
        {
            sbURL.Append("10");
        }

        protected void ConstructP4(StringBuilder sbURL)
        {
            sbURL.Append("stock_news");
        }

        /// <summary>
        /// Same pattern as the other classes, plus a fourth part numbered 4.
        /// </summary>
        public void ConstructURL(Int32 id, StringBuilder sbURL)
        {
            SupercallProxyServer.SupercallURLElement(ProductID, id, 1, sbURL);
            ConstructP1(sbURL);

            SupercallProxyServer.SupercallURLElement(ProductID, id, 2, sbURL);
            ConstructP2(sbURL);

            SupercallProxyServer.SupercallURLElement(ProductID, id, 3, sbURL);
            ConstructP3(sbURL);

            SupercallProxyServer.SupercallURLElement(ProductID, id, 4, sbURL);
            ConstructP4(sbURL);
        }

        #region Process Response

        public bool ProcessResponse(String data, ProxyServerBase psBase)
        {
            psBase.delimiter = Delimiter;
            String[] dataArray = psBase.SplitOnDelimiter(data);
            Int32 index = 0;
            if (dataArray[0].IndexOf("error") >= 0)
            {
                Utility.HandleInvalidLogin(dataArray[0], psBase);
                return false;
            }
            int i = 0;
            int loopCount = 1;
            // Here the "start" marker is optional and checked only in the first field; if it is
            // absent, parsing begins at field 0.
            string value = dataArray[index];
            if (value.IndexOf("start") >= 0)
                index++;

            // Stories is cleared before any block is read, so a reply without a complete block
            // leaves it empty.
            Stories.Clear();

            // A loopCount of 1 reads one category block. Its header is a category name, an entry
            // count and one more field that is read and not used.
            for (; i < loopCount; i++)
            {
                if (index + 3 > dataArray.Length) break;
                string category = dataArray[index++];
                int nbEntries = Utility.ParseInteger(dataArray[index++]); ;
                value = dataArray[index++];
                for (int j = 0; j < nbEntries; j++)
                {
                    // Each entry is 7 fields: a skipped lead, Title, Story, Number, an image flag,
                    // a video flag and Timestamp.
                    if (index + 7 > dataArray.Length) break;
                    NewsItem o = new NewsItem();
                    index++;
                    o.Category = category;
                    o.Title = dataArray[index++];
                    o.Story = dataArray[index++];
                    o.Number = dataArray[index++];
                    o.Summary = true;
                    value = dataArray[index++];
                    // HasImage and HasVideo keep only the first character of their field, so "Y"
                    // and "Yes" both give 'Y'; an empty field leaves the NewsItem default.
                    if (value.Length > 0)
                        o.HasImage = value[0];
                    value = dataArray[index++];
                    if (value.Length > 0)
                        o.HasVideo = value[0];
                    o.Timestamp = dataArray[index++];
                    // The same NewsItem object goes into both MoneySettings and Stories.
                    MoneySettings.Instance.AddCompanyNewsStory(Symbol, o);
                    Stories.Add(o);
                }
            }
            return true;
        }

        #endregion
    }

    /// <summary>
    /// Refreshes MoneySettings.Instance.ProxyAP.Stories. Part 2 names two comma-separated
    /// categories, and parsing reads up to two category blocks.
    /// </summary>
    public class SupercallMoneyAPNews : ISupportSupercall
    {
        #region Variables

        public String ChannelTitle = "Express Money";

        protected String Delimiter = "!@~";

        protected String ProductID = "NEWS";
        protected String FeedID = "n_apf";

        #endregion

        #region Construct URL

        #region Supercall URL Function Definitions

        protected void ConstructP1(StringBuilder sbURL)
        {
            sbURL.Append("s");
        }

        protected void ConstructP2(StringBuilder sbURL)
        {
            sbURL.Append("MARKETS,BUSINESS");
        }

        protected void ConstructP3(StringBuilder sbURL)
        {
            sbURL.Append("10");
        }

        #endregion

        public String GetDesc()
        {
            return "Money AP News";
        }

        public String GetCommand()
        {
            return string.Format("{0}_{1}", ProductID, FeedID);
        }

        public void ConstructURL(Int32 id, StringBuilder sbURL)
        {
            SupercallProxyServer.SupercallURLElement(ProductID, id, 1, sbURL);
            ConstructP1(sbURL);

            SupercallProxyServer.SupercallURLElement(ProductID, id, 2, sbURL);
            ConstructP2(sbURL);

            SupercallProxyServer.SupercallURLElement(ProductID, id, 3, sbURL);
            ConstructP3(sbURL);
        }

        #endregion

        #region Process Response

        public bool ProcessResponse(String data, ProxyServerBase psBase)
        {
            psBase.delimiter = Delimiter;
            String[] dataArray = psBase.SplitOnDelimiter(data);
            Int32 index = 0;
            if (dataArray[0].IndexOf("error") >= 0)
            {
                Utility.HandleInvalidLogin(dataArray[0], psBase);
                return false;
            }
            // Snapshot of the current stories, taken before the clear below, for the CopyOnEqual
            // pass at the end.
            List<NewsItem> storiesToDelete = new List<NewsItem>();
            for (int i = 0; i < MoneySettings.Instance.ProxyAP.Stories.Count; i++)
                storiesToDelete.Add(MoneySettings.Instance.ProxyAP.Stories[i]);

            MoneySettings.Instance.ProxyAP.Stories.Clear();
            int l = 0;
            // Blocks are read back to back. Starting at field 1 after "start", a block with count
            // 3 uses fields 1 to 3 for its header and 4 to 24 for its entries, so the second block
            // begins at field 25. Stories from both blocks go into one list, each with its own
            // Category.
            int loopCount = 2;
            string value = dataArray[index];
            if (value.IndexOf("start") >= 0)
                index++;

            MoneySettings.Instance.DateLastUpdated = DateTime.Now;
            for (; l < loopCount; l++)
            {
                // A block header needs three fields. If fewer remain, the remaining blocks are
                // skipped and the method still returns true.
                if (index + 3 > dataArray.Length) break;
                string category = dataArray[index++];
                int nbEntries = Utility.ParseInteger(dataArray[index++]); ;
                value = dataArray[index++];
                for (int j = 0; j < nbEntries; j++)
                {
                    if (index + 7 > dataArray.Length) break;
                    NewsItem o = new NewsItem();
                    index++;
                    o.Category = category;
                    o.Title = dataArray[index++];
                    o.Story = dataArray[index++];
                    o.Number = dataArray[index++];
                    o.Summary = true;
                    value = dataArray[index++];
                    if (value.Length > 0)
                        o.HasImage = value[0];
                    value = dataArray[index++];
                    if (value.Length > 0)
                        o.HasVideo = value[0];
                    o.Timestamp = dataArray[index++];
                    MoneySettings.Instance.ProxyAP.Stories.Add(o);
                }
            }

            // Each new story is compared with old ones until CopyOnEqual returns true, as in the
            // Hollywood news parser.
            if (storiesToDelete.Count > 0)
            {
                for (int i = 0; i < MoneySettings.Instance.ProxyAP.Stories.Count; i++)
                {
                    NewsItem o = MoneySettings.Instance.ProxyAP.Stories[i];
                    for (int j = 0; j < storiesToDelete.Count; j++)
                    {
                        NewsItem x = storiesToDelete[j];
                        if (x.CopyOnEqual(o)) break;
                    }
                }

                storiesToDelete.Clear();
                storiesToDelete = null;
            }
            return true;
        }

        #endregion
    }

    /// <summary>
    /// Refreshes MoneySettings.Instance.ProxyHotStocks.Stories from one category block. Unlike the
    /// AP and UClick parsers, it keeps no snapshot, never calls CopyOnEqual and leaves
    /// DateLastUpdated alone.
    /// </summary>
    public class SupercallMoneyHotStocks : ISupportSupercall
    {
        #region Variables

        public String ChannelTitle = "Express Money";

        protected String Delimiter = "!@~";

        public SupercallMoneyHotStocks()
        {
        }

        protected String ProductID = "NEWS";
        protected String FeedID = "n_apf";

        #endregion

        #region Construct URL

        #region Supercall URL Function Definitions

        protected void ConstructP1(StringBuilder sbURL)
        {
            sbURL.Append("a");
        }

        protected void ConstructP2(StringBuilder sbURL)
        {
            sbURL.Append("HS");
        }

        protected void ConstructP3(StringBuilder sbURL)
        {
            sbURL.Append("10");
        }

        #endregion

        public String GetDesc()
        {
            return "Money Hot Stocks";
        }

        public String GetCommand()
        {
            return string.Format("{0}_{1}", ProductID, FeedID);
        }

        public void ConstructURL(Int32 id, StringBuilder sbURL)
        {
            SupercallProxyServer.SupercallURLElement(ProductID, id, 1, sbURL);
            ConstructP1(sbURL);

            SupercallProxyServer.SupercallURLElement(ProductID, id, 2, sbURL);
            ConstructP2(sbURL);

            SupercallProxyServer.SupercallURLElement(ProductID, id, 3, sbURL);
            ConstructP3(sbURL);
        }

        #endregion

        #region Process Response

        #region SCMoneyStocks Service

        public bool ProcessResponse(String data, ProxyServerBase psBase)
        {
            psBase.delimiter = Delimiter;
            String[] dataArray = psBase.SplitOnDelimiter(data);
            Int32 index = 0;
            if (dataArray[0].IndexOf("error") >= 0)
            {
                Utility.HandleInvalidLogin(dataArray[0], psBase);
                return false;
            }

            // Cleared right after the error check, so any reply that passes it replaces the
            // previous hot stock stories.
            MoneySettings.Instance.ProxyHotStocks.Stories.Clear();
            int i = 0;
            int loopCount = 1;
            string value = dataArray[index];
            if (value.IndexOf("start") >= 0)
                index++;

            for (; i < loopCount; i++)
            {
                if (index + 3 > dataArray.Length) break;
                string category = dataArray[index++];
                int nbEntries = Utility.ParseInteger(dataArray[index++]); ;
                value = dataArray[index++];
                for (int j = 0; j < nbEntries; j++)
                {
                    if (index + 7 > dataArray.Length) break;
                    NewsItem o = new NewsItem();
                    index++;
                    o.Category = category;
                    o.Title = dataArray[index++];
                    o.Story = dataArray[index++];
                    o.Number = dataArray[index++];
                    // Stories from this feed get Summary false, whereas the AP, UClick and company
                    // news parsers set true.
                    o.Summary = false;
                    value = dataArray[index++];
                    if (value.Length > 0)
                        o.HasImage = value[0];
                    value = dataArray[index++];
                    if (value.Length > 0)
                        o.HasVideo = value[0];
                    o.Timestamp = dataArray[index++];
                    MoneySettings.Instance.ProxyHotStocks.Stories.Add(o);
                }
            }
            return true;
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Follows the same steps as SupercallMoneyAPNews, but with its own product and feed ids, one
    /// category block and ProxyUClick.Stories as the target list.
    /// </summary>
    public class SupercallMoneyUClickNews : ISupportSupercall
    {
        #region Variables

        public String ChannelTitle = "Express Money";

        protected String Delimiter = "!@~";

        public SupercallMoneyUClickNews()
        {
        }

        protected String ProductID = "UCL";
        protected String FeedID = "n_ucl";

        #endregion

        #region Construct URL

        #region Supercall URL Function Definitions

        protected void ConstructP1(StringBuilder sbURL)
        {
            sbURL.Append("s");
        }

        protected void ConstructP2(StringBuilder sbURL)
        {
            sbURL.Append("BURNS");
        }

        protected void ConstructP3(StringBuilder sbURL)
        {
            sbURL.Append("10");
        }

        #endregion

        public String GetDesc()
        {
            return "Money UClick News";
        }

        public String GetCommand()
        {
            return string.Format("{0}_{1}", ProductID, FeedID);
        }

        public void ConstructURL(Int32 id, StringBuilder sbURL)
        {
            SupercallProxyServer.SupercallURLElement(ProductID, id, 1, sbURL);
            ConstructP1(sbURL);

            SupercallProxyServer.SupercallURLElement(ProductID, id, 2, sbURL);
            ConstructP2(sbURL);

            SupercallProxyServer.SupercallURLElement(ProductID, id, 3, sbURL);
            ConstructP3(sbURL);
        }

        #endregion

        #region Process Response

        public bool ProcessResponse(String data, ProxyServerBase psBase)
        {
            psBase.delimiter = Delimiter;
            String[] dataArray = psBase.SplitOnDelimiter(data);
            Int32 index = 0;
            if (dataArray[0].IndexOf("error") >= 0)
            {
                Utility.HandleInvalidLogin(dataArray[0], psBase);
                return false;
            }
            List<NewsItem> storiesToDelete = new List<NewsItem>();
            for (int i = 0; i < MoneySettings.Instance.ProxyUClick.Stories.Count; i++)
                storiesToDelete.Add(MoneySettings.Instance.ProxyUClick.Stories[i]);

            MoneySettings.Instance.ProxyUClick.Stories.Clear();
            int l = 0;
            int loopCount = 1;
            string value = dataArray[index];
            if (value.IndexOf("start") >= 0)
                index++;

            // Set before the block is read, so it advances even when the reply has no complete
            // block.
            MoneySettings.Instance.DateLastUpdated = DateTime.Now;
            for (; l < loopCount; l++)
            {
                if (index + 3 > dataArray.Length) break;
                string category = dataArray[index++];
                int nbEntries = Utility.ParseInteger(dataArray[index++]); ;
                value = dataArray[index++];
                for (int j = 0; j < nbEntries; j++)
                {
                    if (index + 7 > dataArray.Length) break;
                    NewsItem o = new NewsItem();
                    index++;
                    o.Category = category;
                    o.Title = dataArray[index++];
                    o.Story = dataArray[index++];
                    o.Number = dataArray[index++];
                    o.Summary = true;
                    value = dataArray[index++];
                    if (value.Length > 0)
                        o.HasImage = value[0];
                    value = dataArray[index++];
                    if (value.Length > 0)
                        o.HasVideo = value[0];
                    o.Timestamp = dataArray[index++];
                    MoneySettings.Instance.ProxyUClick.Stories.Add(o);
                }
            }

            // Pairs new stories with the snapshot through CopyOnEqual, stopping per story at the
            // first true result.
            if (storiesToDelete.Count > 0)
            {
                for (int i = 0; i < MoneySettings.Instance.ProxyUClick.Stories.Count; i++)
                {
                    NewsItem o = MoneySettings.Instance.ProxyUClick.Stories[i];
                    for (int j = 0; j < storiesToDelete.Count; j++)
                    {
                        NewsItem x = storiesToDelete[j];
                        if (x.CopyOnEqual(o)) break;
                    }
                }

                storiesToDelete.Clear();
                storiesToDelete = null;
            }
            return true;
        }

        #endregion
    }

    /// <summary>
    /// Keeps quotes for three market indices and the stored symbol list in MoneySettings.Instance,
    /// in one of two modes chosen at construction.
    /// </summary>
    public class SupercallMoneyStocks : ISupportSupercall
    {
        #region Constructors

        public String ChannelTitle = "Express Stocks";

        protected String Delimiter = "~";

        /// <summary>
        /// Field initializers run before this body, so when ChannelManagement.CanUpdate("MONEY")
        /// returns false the "STI"/"s_i" pair replaces the "MON"/"s_bl" defaults. The mode then
        /// decides GetCommand, the content of part 1 and whether ProcessResponse clears and adds to
        /// Items.
        /// </summary>
        public SupercallMoneyStocks()
        {
            bool canUpdateMoney = true;
               
            canUpdateMoney = ChannelManagement.CanUpdate("MONEY");
                
            if (!canUpdateMoney)
            {
                ProductID = "STI";
                FeedID = "s_i";
            }
        }

        #region Supercall Contents

        /// <summary>
        /// ConstructP1 and ProcessResponse compare ProductID with "MON" to tell the two modes
        /// apart.
        /// </summary>
        protected String ProductID = "MON";
        protected String FeedID = "s_bl";

        #endregion

        #endregion

        #region Construct URL

        #region Supercall URL Function Definitions

        /// <summary>
        /// In "MON" mode the part lists the three index symbols and then every symbol in Items,
        /// comma-separated: with Items holding A and B it becomes ".DJI,.IXIC,.SPX,A,B". In the
        /// other mode it is "null".
        /// </summary>
        protected void ConstructP1(StringBuilder sbURL)
        {
            if (ProductID.Equals("MON")) // Set up full list
            {
                sbURL.Append("."); // DJIA
                sbURL.Append("DJI");
                sbURL.Append(",");
                sbURL.Append("."); // NASDAQ
                sbURL.Append("IXIC");
                sbURL.Append(",");
                sbURL.Append("."); // S&P
                sbURL.Append("SPX");

                // Items is read when the URL is built, so symbols added later are only requested
                // on the next call.
                int stocksCount = MoneySettings.Instance.Items.Count;
                for (int i = 0; i < stocksCount; i++)
                {
                    StockItem si = MoneySettings.Instance.Items[i];
                    sbURL.Append(",");
                    sbURL.Append(si.Symbol);
                }
                return;
            }
            // Set up empty list
            sbURL.Append("null");
        }

        protected void ConstructP2(StringBuilder sbURL)
        {
            sbURL.Append("null");
        }

        protected void ConstructP3(StringBuilder sbURL)
        {
            sbURL.Append("null");
        }

        #endregion

        public String GetDesc()
        {
            return "Money Stocks";
        }

        public String GetCommand()
        {
            return string.Format("{0}_{1}", ProductID, FeedID);
        }

        public void ConstructURL(Int32 id, StringBuilder sbURL)
        {
            SupercallProxyServer.SupercallURLElement(ProductID, id, 1, sbURL);
            ConstructP1(sbURL);

            SupercallProxyServer.SupercallURLElement(ProductID, id, 2, sbURL);
            ConstructP2(sbURL);

            SupercallProxyServer.SupercallURLElement(ProductID, id, 3, sbURL);
            ConstructP3(sbURL);
        }

        #endregion

        #region Process Response

        public bool ProcessResponse(String data, ProxyServerBase psBase)
        {
            psBase.delimiter = Delimiter;
            String[] dataArray = psBase.SplitOnDelimiter(data);
            Int32 index = 0;
            if (dataArray[0].IndexOf("error") >= 0)
            {
                Utility.HandleInvalidLogin(dataArray[0], psBase);
                return false;
            }

            // "start" is optional and checked only in field 0; if it is the only field, the method
            // returns false.
            string value = dataArray[index];
            if (value.IndexOf("start") >= 0)
                index++;
            if (index >= dataArray.Length) return false;

            MoneySettings.Instance.DateLastUpdated = DateTime.Now;

            int nbStocks = 0;
            // The header must begin the field. "symbols-" is 8 characters and "indicies-" 9, so
            // "symbols-4" and "indicies-4" both give 4. Any other field leaves nbStocks at 0, and
            // the method returns true without touching the quotes.
            if (dataArray[index].IndexOf("symbols-") == 0) // Could be "indicies-"
            {
                if (ProductID.Equals("MON"))
                {
                    // Only "MON" mode clears the list, so the reply fully replaces Items; in the
                    // other mode existing items are kept and only updated.
                    MoneySettings.Instance.Items.Clear();
                }
                nbStocks = Utility.ParseInteger(dataArray[index].Substring(8, dataArray[index].Length - 8));
                index++;
            }
            else if (dataArray[index].IndexOf("indicies-") == 0) // Could be "symbols-"
            {
                if (ProductID.Equals("MON"))
                {
                    MoneySettings.Instance.Items.Clear();
                }
                nbStocks = Utility.ParseInteger(dataArray[index].Substring(9, dataArray[index].Length - 9));
                index++;
            }

            for (int j = 0; j < nbStocks; j++)
            {
                // One field before each record is skipped. The StockItem constructor then reads
                // its own fields and moves index forward through the ref parameter, so it decides
                // how long a record is.
                index++;
                if (index >= dataArray.Length) break;
                StockItem si = new StockItem(dataArray, ref index);
                // Index symbols go into the dedicated DJ, NASDAQ and SP slots and are never added
                // to Items.
                if (si.Symbol == ".DJI")
                    MoneySettings.Instance.DJ = si;
                else if (si.Symbol == ".IXIC")
                    MoneySettings.Instance.NASDAQ = si;
                else if (si.Symbol == ".SPX")
                    MoneySettings.Instance.SP = si;
                else
                {
                    // Existing entries are updated in place through Copy, keeping the same object.
                    // In "MON" mode Items was just cleared, so a match only happens when the
                    // symbol appeared earlier in this same reply.
                    if (MoneySettings.Instance.StockItemExists(si.Symbol))
                    {
                        StockItem si2 = MoneySettings.Instance.GetStockItem(si.Symbol);
                        si2.Copy(si);
                    }
                    else
                    {
                        // New symbols are added only in "MON" mode; in the other mode a quote for
                        // a symbol not already in Items is dropped.
                        if (ProductID.Equals("MON"))
                            MoneySettings.Instance.Items.Add(si);
                    }
                }
            }
            // Returns true even when the loop ended early because the fields ran out.
            return true;
        }

        #endregion
    }
}
