/*
 * Four Supercall requests for the travel views. SupercallTravelNews sends the news command with
 * fixed parameters. It reads a single category block into TravelSettings.Instance.Stories in the
 * same field layout SupercallNews uses, and offers the new stories to the previous ones through
 * CopyOnEqual. SupercallTravelPhoneNumbers and SupercallCurencyConversion each send the STD
 * command with one section name. Once the reply's first field shows no error, they hand the whole
 * reply to a new SupercallSystemData to read.
 */
using System;
using System.Collections.Generic;
using System.Text;

using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;

namespace RalleNix.Server.Supercall
{
    /// <summary>
    /// Fetches the red travel stories into TravelSettings.Stories; the category title becomes
    /// TravelSettings.FeaturedNewsTitle.
    /// </summary>
    public class SupercallTravelNews : ISupportSupercall
    {
        #region Variables

        public String ChannelTitle = "Express Travel";

        protected String Delimiter = "!@~";

        protected String ProductID = "NEWS";
        protected String FeedID = "n_apf";

        #endregion

        #region Construct URL

        #region Supercall URL Function Definitions

        /// <summary>
        /// Always "s", so every travel story is stored with Summary set.
        /// </summary>
        protected void ConstructP1(StringBuilder sbURL)
        {
            sbURL.Append("s");
        }

        protected void ConstructP2(StringBuilder sbURL)
        {
            // The only category asked for; ProcessResponse reads one block to match it.
            sbURL.Append("REDTRAVEL");
        }

        protected void ConstructP3(StringBuilder sbURL)
        {
            // Fills the slot that SupercallNews fills from NumStories.
            sbURL.Append("10");
        }

        #endregion

        public String GetDesc()
        {
            return "Travel News";
        }

        public String GetCommand()
        {
            // Gives "NEWS_n_apf", the same command as SupercallNews; the two requests differ only
            // in their parameters.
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
            // An error in the first field returns false before the old stories are cleared, so the
            // list stays as it was.
            if (dataArray[0].IndexOf("error") >= 0)
            {
                Utility.HandleInvalidLogin(dataArray[0], psBase);
                return false;
            }
            List<NewsItem> storiesToDelete = new List<NewsItem>();
            for (int i = 0; i < TravelSettings.Instance.Stories.Count; i++)
                storiesToDelete.Add(TravelSettings.Instance.Stories[i]);

            TravelSettings.Instance.Stories.Clear();
            int l = 0;
            // One block, matching the single category sent in ConstructP2.
            int loopCount = 1;
            string value = dataArray[index];
            if (value.IndexOf("start") >= 0)
                index++;

            // DateLastUpdated is reached on the type, while the stories live on
            // TravelSettings.Instance.
            TravelSettings.DateLastUpdated = DateTime.Now;
            for (; l < loopCount; l++)
            {
                // The header holds the category ID, entry count and title, followed by seven
                // fields per entry with the first one skipped. With the "start" marker skipped,
                // three entries span fields 4 to 24.
                if (index + 3 > dataArray.Length) break;
                string category = dataArray[index++];
                int nbEntries = Utility.ParseInteger(dataArray[index++]);
                string title = dataArray[index++];
                // Any non-empty title replaces FeaturedNewsTitle, whatever the category ID.
                if (title.Length > 0)
                    TravelSettings.Instance.FeaturedNewsTitle = title;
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
                    TravelSettings.Instance.Stories.Add(o);
                }
            }

            // Each new story is offered to the old ones in order until CopyOnEqual returns true;
            // with no old stories the pass is skipped.
            if (storiesToDelete.Count > 0)
            {
                for (int i = 0; i < TravelSettings.Instance.Stories.Count; i++)
                {
                    NewsItem o = TravelSettings.Instance.Stories[i];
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
    /// Fetches the travel phone numbers (the TRAV section of the system data) into
    /// TravelSettings.TravelLinkCatagories.
    /// </summary>
    public class SupercallTravelPhoneNumbers : ISupportSupercall
    {
        #region Variables

        public String ChannelTitle = "Express Travel";

        protected String Delimiter = "!@~";

        /// <summary>
        /// Together with FeedID this gives the command "STD_data_updt", which
        /// SupercallCurencyConversion shares; the section name in ConstructP1 tells the two apart.
        /// </summary>
        protected String ProductID = "STD";
        protected String FeedID = "data_updt";

        #endregion

        #region Construct URL

        protected void ConstructP1(StringBuilder sbURL)
        {
            // The only parameter; SupercallCurencyConversion sends "CCV" in the same place.
            sbURL.Append("TRAV");
        }

        public String GetDesc()
        {
            return "Travel Phone Numbers";
        }

        public String GetCommand()
        {
            return string.Format("{0}_{1}", ProductID, FeedID);
        }

        public void ConstructURL(Int32 id, StringBuilder sbURL)
        {
            // A single element at position 1, with no second or third parameter.
            SupercallProxyServer.SupercallURLElement(ProductID, id, 1, sbURL);
            ConstructP1(sbURL);
        }

        #endregion

        #region Process Response

        /// <summary>
        /// The reply holds the tagged &lt;TRAV&gt; section, read as the system data reads it.
        /// </summary>
        public bool ProcessResponse(String data, ProxyServerBase psBase)
        {
            psBase.delimiter = Delimiter;
            // The split is used only for the error check; SupercallSystemData is given the raw
            // data string, not this array.
            String[] dataArray = psBase.SplitOnDelimiter(data);
            if (dataArray[0].IndexOf("error") >= 0)
            {
                Utility.HandleInvalidLogin(dataArray[0], psBase);
                return false;
            }
            // A new SupercallSystemData is made for every reply, and its result becomes this
            // request's result.
            return new SupercallSystemData(false).ProcessResponse(data, psBase);
        }

        #endregion
    }

    /// <summary>
    /// Fetches the currency rates (the CCV section of the system data) into
    /// TravelSettings.Currencies.
    /// </summary>
    public class SupercallCurencyConversion : ISupportSupercall
    {
        #region Variables

        public String ChannelTitle = "Express Travel";

        protected String Delimiter = "!@~";

        protected String ProductID = "STD";
        protected String FeedID = "data_updt";

        #endregion

        #region Construct URL

        protected void ConstructP1(StringBuilder sbURL)
        {
            // The only parameter, in the same slot that carries "TRAV" in
            // SupercallTravelPhoneNumbers.
            sbURL.Append("CCV");
        }

        public String GetDesc()
        {
            return "Travel Currency Conversion";
        }

        public String GetCommand()
        {
            return string.Format("{0}_{1}", ProductID, FeedID);
        }

        public void ConstructURL(Int32 id, StringBuilder sbURL)
        {
            SupercallProxyServer.SupercallURLElement(ProductID, id, 1, sbURL);
            ConstructP1(sbURL);
        }

        #endregion

        #region Process Response

        /// <summary>
        /// The reply holds the tagged &lt;CCV&gt; section, read as the system data reads it.
        /// </summary>
        public bool ProcessResponse(String data, ProxyServerBase psBase)
        {
            psBase.delimiter = Delimiter;
            // The split serves only the error check below.
            String[] dataArray = psBase.SplitOnDelimiter(data);
            if (dataArray[0].IndexOf("error") >= 0)
            {
                Utility.HandleInvalidLogin(dataArray[0], psBase);
                return false;
            }
            // The raw reply goes to a fresh SupercallSystemData, whose result is returned.
            return new SupercallSystemData(false).ProcessResponse(data, psBase);
        }

        #endregion
    }
}
