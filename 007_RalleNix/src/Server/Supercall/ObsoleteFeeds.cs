using System;
using System.Text;
using System.Collections.Generic;
using RalleNix.Debug;
using RalleNix.Miscellaneous;
using RalleNix.Data;

namespace RalleNix.Server.Supercall
{
	/// <summary>
	/// This class implements the support for the Dear Abby news story.
	/// </summary>
	public class SupercallDearAbby : RalleNix.Interfaces.ISupportSupercall
    {

        #region Data Members

        /// <summary>
        /// The three feed classes here share the same delimiter, product and feed IDs, so
        /// GetCommand returns the same value for each of them.
        /// </summary>
        public string ChannelTitle = "Dear Abby";
        protected string Delimiter = "!@~";
        protected string ProductID = "UCL";
        protected string FeedID = "n_ucl";

        #endregion Data Members

        #region Interface Implementation

        protected void ConstructP1(StringBuilder sbURL)
        {
            // The three appended values follow the numbered elements 1, 2 and 3 in ConstructURL,
            // so changing their order changes what the server receives.
            sbURL.Append("s");                      // Get Dear Abby's Helpers
        }

        protected void ConstructP2(StringBuilder sbURL)
        {
            sbURL.Append("DEARABBY");				// State
        }

        protected void ConstructP3(StringBuilder sbURL)
        {
            sbURL.Append(10);                       // Max stories shown for Dear Abby Helpers
        }

        /// <summary>
        /// This method called to get the description of this feed.
        /// </summary>
        /// <returns></returns>
        public string GetDesc()
        {
            return "DearAbby";
        }

        /// <summary>
        /// This method called to get the feed serial number.
        /// </summary>
        /// <returns></returns>
        public string GetCommand()
        {
            return string.Format("{0}_{1}", ProductID, FeedID);
        }

        /// <summary>
        /// This method called to create the queryable component of the URL used to access the feed.
        /// </summary>
        /// <param name="id">The ID of the feed.</param>
        /// <param name="sbURL"></param>
        public void ConstructURL(int id, StringBuilder sbURL)
        {
            // Each SupercallURLElement call is followed by its own value. Element numbers must
            // stay 1, 2, 3 in step with ConstructP1..P3.
            SupercallProxyServer.SupercallURLElement(ProductID, id, 1, sbURL);
            ConstructP1(sbURL);

            SupercallProxyServer.SupercallURLElement(ProductID, id, 2, sbURL);
            ConstructP2(sbURL);

            SupercallProxyServer.SupercallURLElement(ProductID, id, 3, sbURL);
            ConstructP3(sbURL);
        }

        public bool ProcessResponse(string data, ProxyServerBase psBase)
        {
            // The delimiter must be set before SplitOnDelimiter, since the split depends on it.
            psBase.delimiter = Delimiter;
            string command;
            string[] items = psBase.SplitOnDelimiter(data);

            // An error reply returns false before the stored stories are touched, so the old list
            // stays intact.
            if (items[0].IndexOf("error") >= 0)
            {
                Utility.HandleInvalidLogin(items[0], psBase);
                return false;
            }

            // This is a copy of the current stories taken before they are cleared, used afterwards
            // to match new items against old ones.
            List<NewsItem> storiesOld = new List<NewsItem> { };

            int i;
            for (i = 0; i < DearAbbySettings.Instance.ProxyUClick.Stories.Count; ++i)
            {
                storiesOld.Add(DearAbbySettings.Instance.ProxyUClick.Stories[i]);
            }
            int index = 0;

            // Clear the existing list of stories.
            DearAbbySettings.Instance.ProxyUClick.Stories.Clear();

            // The leading "start" token is optional, and the header fields are read from whichever
            // index follows it.
            command = items[index];
            if (command.IndexOf("start") >= 0)
                index++;

            string category = items[index++];
            // The story count comes from the reply, not from the 10 requested in the URL. Any
            // count larger than the fields present runs off the end of the array.
            int maxstories = Utility.ParseInteger(items[index++]);
            string timestamp = items[index++];

            // Each story takes eight fields in a fixed order: feed id (skipped), title, story,
            // number, image flag, video flag and timestamp. For example, two stories use 16 fields
            // after the three header fields.
            for (int loop = 0; loop < maxstories; loop++)
            {
                NewsItem item = new NewsItem();

                index++;  // skip feedid

                item.Category = category;
                item.Title = items[index++];
                item.Story = items[index++];
                item.Number = items[index++];
                item.Summary = true;

                command = items[index++];
                // An empty flag field leaves HasImage at its default, and only the first character
                // is kept.
                if (command.Length > 0)
                    item.HasImage = command[0];

                command = items[index++];
                if (command.Length > 0)
                    item.HasVideo = command[0];

                item.Timestamp = items[index++];

                DearAbbySettings.Instance.ProxyUClick.Stories.Add(item);
            }

            // The current list of stories exists.  Look for stories where the timestamp may have changed.
            if(storiesOld.Count > 0)
            {
                // Look for stories where the story may have changed.
                for(int k = 0; k < DearAbbySettings.Instance.ProxyUClick.Stories.Count; ++k)
                {
                    // Each new item is compared against the old ones, and the search stops at the
                    // first old item whose CopyOnEqual returns true.
                    NewsItem n = DearAbbySettings.Instance.ProxyUClick.Stories[k];
                    for(int ndx = 0; ndx < storiesOld.Count; ++ndx)
                    {
                        NewsItem o = storiesOld[ndx];
                        if(o.CopyOnEqual(n))
                            break;
                    }

                }
                storiesOld.Clear();
                storiesOld = null;
            }
            return true;
        }
        #endregion Interface Implementation
    }
    /// <summary>
    /// This class implements the support for the News of the Weird news story.
    /// </summary>
    public class SupercallWeirdNews : RalleNix.Interfaces.ISupportSupercall
    {

        #region Data Members

        public string ChannelTitle = "News of the Weird";
        protected string Delimiter = "!@~";
        protected string ProductID = "UCL";
        protected string FeedID = "n_ucl";

        #endregion Data Members

        #region Interface Implementation

        protected void ConstructP1(StringBuilder sbURL)
        {
            sbURL.Append("s");                    // Get Weird News' Helpers
        }

        protected void ConstructP2(StringBuilder sbURL)
        {
            sbURL.Append("NEWSOFWEIRD");				// State
        }

        protected void ConstructP3(StringBuilder sbURL)
        {
            sbURL.Append(10);                       // Max stories
        }

        /// <summary>
        /// This method called to get the description of this feed.
        /// </summary>
        /// <returns></returns>
        public string GetDesc()
        {
            return "Weird News";
        }

        /// <summary>
        /// This method called to get the feed serial number.
        /// </summary>
        /// <returns></returns>
        public string GetCommand()
        {
            return string.Format("{0}_{1}", ProductID, FeedID);
        }

        /// <summary>
        /// This method called to create the queryable component of the URL used to access the feed.
        /// </summary>
        /// <param name="id">The ID of the feed.</param>
        /// <param name="sbURL"></param>
        public void ConstructURL(int id, StringBuilder sbURL)
        {
            SupercallProxyServer.SupercallURLElement(ProductID, id, 1, sbURL);
            ConstructP1(sbURL);

            SupercallProxyServer.SupercallURLElement(ProductID, id, 2, sbURL);
            ConstructP2(sbURL);

            SupercallProxyServer.SupercallURLElement(ProductID, id, 3, sbURL);
            ConstructP3(sbURL);
        }

        public bool ProcessResponse(string data, ProxyServerBase psBase)
        {
            // The delimiter must be set before the split, because SplitOnDelimiter uses it.
            psBase.delimiter = Delimiter;
            string command;
            string[] items = psBase.SplitOnDelimiter(data);

            // An error reply returns false before the stored stories are cleared.
            if (items[0].IndexOf("error") >= 0)
            {
                Utility.HandleInvalidLogin(items[0], psBase);
                return false;
            }

            // This copy of the previous stories is taken before the clear below, so it can be
            // compared after the new list is built.
            List<NewsItem> storiesOld = new List<NewsItem> { };

            int i;
            for (i = 0; i < WeirdNewsSettings.Instance.ProxyUClick.Stories.Count; ++i)
            {
                storiesOld.Add(WeirdNewsSettings.Instance.ProxyUClick.Stories[i]);
            }
            int index = 0;

            // Clear the existing list of stories.
            WeirdNewsSettings.Instance.ProxyUClick.Stories.Clear();

            command = items[index];
            if (command.IndexOf("start") >= 0)
                index++;

            string category = items[index++];
            // The count is taken from the reply, and each story then takes eight consecutive
            // fields.
            int maxstories = Utility.ParseInteger(items[index++]);
            string timestamp = items[index++];

            for (int loop = 0; loop < maxstories; loop++)
            {
                NewsItem item = new NewsItem();

                // The eight fields per story are feed id, title, story, number, image flag, video
                // flag and timestamp.
                index++;  // skip feedid

                item.Category = category;
                item.Title = items[index++];
                item.Story = items[index++];
                item.Number = items[index++];
                item.Summary = true;

                command = items[index++];
                if (command.Length > 0)
                    item.HasImage = command[0];

                command = items[index++];
                if (command.Length > 0)
                    item.HasVideo = command[0];

                item.Timestamp = items[index++];

                WeirdNewsSettings.Instance.ProxyUClick.Stories.Add(item);
            }

            // The current list of stories exists.  Look for stories where the timestamp may have changed.
            if (storiesOld.Count > 0)
            {
                // Look for stories where the story may have changed.
                for (int k = 0; k < WeirdNewsSettings.Instance.ProxyUClick.Stories.Count; ++k)
                {
                    NewsItem n = WeirdNewsSettings.Instance.ProxyUClick.Stories[k];
                    for (int ndx = 0; ndx < storiesOld.Count; ++ndx)
                    {
                        NewsItem o = storiesOld[ndx];
                        // Unlike the Dear Abby parser, CopyOnEqual is called only when the
                        // timestamps already match.
                        if (o.Timestamp == n.Timestamp && o.CopyOnEqual(n))
                            break;
                    }
                }
                storiesOld.Clear();
                storiesOld = null;
            }

            return true;
        }
        #endregion Interface Implementation
    }
    /// <summary>
    /// This class implements the support for the Astrology info.
    /// </summary>
    public class SupercallAstrology : RalleNix.Interfaces.ISupportSupercall
    {

        #region Data Members

        public string ChannelTitle = "Astrology";
        protected string Delimiter = "!@~";
        protected string ProductID = "UCL";
        protected string FeedID = "n_ucl";

        #endregion Data Members

        #region Interface Implementation

        protected void ConstructP1(StringBuilder sbURL)
        {
            sbURL.Append("s");						// product state
        }

        protected void ConstructP2(StringBuilder sbURL)
        {
            sbURL.Append("ASTROLOGY");				// Astrology
        }

        protected void ConstructP3(StringBuilder sbURL)
        {
            sbURL.Append("1");						// Case #1
        }

        /// <summary>
        /// This method called to get the description of this feed.
        /// </summary>
        /// <returns></returns>
        public string GetDesc()
        {
            return "Astrology";
        }

        /// <summary>
        /// This method called to get the feed serial number.
        /// </summary>
        /// <returns></returns>
        public string GetCommand()
        {
            return string.Format("{0}_{1}", ProductID, FeedID);
        }

        /// <summary>
        /// This method called to create the queryable component of the URL used to access the feed.
        /// </summary>
        /// <param name="id">The ID of the feed.</param>
        /// <param name="sbURL"></param>
        public void ConstructURL(int id, StringBuilder sbURL)
        {
            SupercallProxyServer.SupercallURLElement(ProductID, id, 1, sbURL);
            ConstructP1(sbURL);

            SupercallProxyServer.SupercallURLElement(ProductID, id, 2, sbURL);
            ConstructP2(sbURL);

            SupercallProxyServer.SupercallURLElement(ProductID, id, 3, sbURL);
            ConstructP3(sbURL);
        }

        /// <summary>
        /// Convert the given string to an Astrology item.
        /// </summary>
        /// <param name="strText"></param>
        /// <returns></returns>
        protected AstrologyItem ConstructAstrologyItem(string strText, string strStars)
        {
            // The text is expected as "Name (dates): text". If there is no '(' or no ':', IndexOf
            // returns -1 and Substring throws.
            int indexStart = strText.IndexOf('(');
            int indexEnd = strText.IndexOf(':');

            AstrologyItem item = new AstrologyItem();
                item.Name = strText.Substring(0, indexStart).Trim();
                // The date keeps its opening parenthesis, because the substring starts at '(' and
                // stops before ':'.
                item.Date = strText.Substring(indexStart, indexEnd - indexStart).Trim();
                item.Text = strText.Substring(indexEnd+1).Trim();
                item.Stars = Utility.ParseInteger(strStars);

            return item;
        }

        public bool ProcessResponse(string data, ProxyServerBase psBase)
        {
            psBase.delimiter = Delimiter;
            string command;
            string[] items = psBase.SplitOnDelimiter(data);

            if (items[0].IndexOf("error") >= 0)
            {
                Utility.HandleInvalidLogin(items[0], psBase);
                return false;
            }

            int index = 0;

            command = items[index];
            if (command.IndexOf("start") >= 0)
                index++;

            // Settings are reset before the header is validated, so a rejected reply still leaves
            // them emptied.
            AstrologySettings.Instance.Initialize();

            // The header must read "ASTROLOGY", then a nonzero number, then "Astrology", then
            // another nonzero number. Any mismatch returns false.
            if (!items[index].Equals("ASTROLOGY"))
                return false;
            index++;

            if (Utility.ParseInteger(items[index]) == 0)
                return false;
            index++;

            if (!items[index].Equals("Astrology"))
                return false;
            index++;

            if (Utility.ParseInteger(items[index]) == 0)
                return false;
            index++;

            // This field is skipped without being read.
            index++;
            AstrologySettings.Instance.CelebrityBirthdayHeader = items[index++];
            // The celebrity list is counted by the field before it. A count of zero adds no names
            // but still reads both birthday fields.
            int nCelebs = Utility.ParseInteger(items[index++]);
            for(int ndx = 0; ndx < nCelebs; ++ndx)
                AstrologySettings.Instance.CelebrityBirthdays.Add(items[index++]);
            AstrologySettings.Instance.HappyBirthdayHeader = items[index++];
            AstrologySettings.Instance.HappyBirthdayMessage = items[index++];

            // There are always exactly twelve sign entries, each made of a text field followed by
            // a stars field.
            for (int loop = 0; loop < 12; loop++)
            {
                command = items[index++];
                string strStars = items[index++];

                AstrologyItem item = ConstructAstrologyItem(command, strStars);

                AstrologySettings.Instance.Items.Add(item);
            }

            // The timestamp is set only after all twelve items parse.
            AstrologySettings.DateLastUpdated = DateTime.Now;

            return true;
        }
        #endregion Interface Implementation
    }
}
