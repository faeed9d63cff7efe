/*
 * Builds the news request and rebuilds the story list from its reply. ConstructURL writes three
 * parameters, each after the element that SupercallURLElement appends for its position: summary or
 * full, the selected category IDs and the story count. ProcessResponse splits the reply on
 * Delimiter and stops on an error field. Otherwise it reads one header block per selected
 * category, with that category's entries, into NewsSettings.proxy.Stories. The previous stories
 * are set aside before the list is cleared, and each new story is then offered to them through
 * CopyOnEqual.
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
    /// Fetches the news categories selected in NewsSettings, summaries or full stories as set
    /// there, and replaces the stories held by NewsSettings.proxy.
    /// </summary>
    public class SupercallNews : ISupportSupercall
    {
        #region Variables

        public String ChannelTitle = "Express News";

        /// <summary>
        /// ProcessResponse sets this on psBase before SplitOnDelimiter runs, so the reply is cut at
        /// each "!@~".
        /// </summary>
        protected String Delimiter = "!@~";

        protected String ProductID = "NEWS";
        protected String FeedID = "n_apf";

        #endregion

        #region Construct URL

        #region Supercall URL Function Definitions

        protected void ConstructP1(StringBuilder sbURL)
        {
            // "s" when only summaries are wanted and "a" otherwise; ProcessResponse sets each
            // story's Summary from the same setting.
            sbURL.Append(NewsSettings.SummaryOnly ? "s" : "a");
        }

        protected void ConstructP2(StringBuilder sbURL)
        {
            // The selected category IDs, comma separated, e.g. "TOP,US,INTL".
            List<CategoryItem> selectedItems = NewsSettings.GetSelectedItems();
            // With nothing selected the parameter stays empty, and ProcessResponse then reads no
            // block.
            for (int i = 0; i < selectedItems.Count; i++)
            {
                if (i > 0)
                    sbURL.Append(",");
                sbURL.Append(selectedItems[i].CategoryID);
            }
        }

        protected void ConstructP3(StringBuilder sbURL)
        {
            sbURL.Append(NewsSettings.NumStories);
        }

        #endregion

        public String GetDesc()
        {
            return "News";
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
            // An error anywhere in the first field ends processing before the stories are touched,
            // so a failed reply leaves the old list in place.
            if (dataArray[0].IndexOf("error") >= 0)
            {
                Utility.HandleInvalidLogin(dataArray[0], psBase);
                return false;
            }
            // References to the old stories, kept for the CopyOnEqual pass after the list is
            // rebuilt.
            List<NewsItem> storiesToDelete = new List<NewsItem>();
            for (int i = 0; i < NewsSettings.proxy.Stories.Count; i++)
                storiesToDelete.Add(NewsSettings.proxy.Stories[i]);

            NewsSettings.proxy.Stories.Clear();
            int l = 0;
            // One category block per category asked for in ConstructP2.
            int loopCount = NewsSettings.GetSelectedItems().Count;
            string value = dataArray[index];
            // A leading field containing "start" is skipped; without it the first category header
            // is field 0.
            if (value.IndexOf("start") >= 0)
                index++;

            // Set as soon as the reply is accepted, even if its blocks turn out short.
            NewsSettings.DateLastUpdated = DateTime.Now;
            // Each block has a header of three fields (category ID, entry count, title), then
            // seven fields per entry. With the start marker at field 0, a block of two entries
            // takes fields 1 to 3 for its header and 4 to 10 and 11 to 17 for its entries, and the
            // next header starts at 18.
            for (; l < loopCount; l++)
            {
                // With fewer than three fields left, reading stops; the stories read so far are
                // kept.
                if (index + 3 > dataArray.Length) break;
                string category = dataArray[index++];
                int nbEntries = Utility.ParseInteger(dataArray[index++]);
                // The third header field is the category title; the featured and red categories
                // show it as their label.
                string title = dataArray[index++];
                if (title.Length > 0)
                {
                    if (category.Equals("FEATURES"))
                        NewsSettings.FeaturedNewsTitle = title;
                    else if (category.Equals("REDNEWS"))
                        NewsSettings.FeaturedRedsTitle = title;
                }
                for (int j = 0; j < nbEntries; j++)
                {
                    // With fewer than seven fields left, this category's entries end early.
                    if (index + 7 > dataArray.Length) break;
                    NewsItem o = new NewsItem();
                    // The first field of each entry is skipped.
                    index++;
                    o.Category = category;
                    o.Title = dataArray[index++];
                    o.Story = dataArray[index++];
                    o.Number = dataArray[index++];
                    o.Summary = NewsSettings.SummaryOnly;
                    // HasImage and HasVideo keep only the first character of their fields; an
                    // empty field leaves the NewsItem's own value.
                    value = dataArray[index++];
                    if (value.Length > 0)
                        o.HasImage = value[0];
                    value = dataArray[index++];
                    if (value.Length > 0)
                        o.HasVideo = value[0];
                    o.Timestamp = dataArray[index++];
                    NewsSettings.proxy.Stories.Add(o);
                }
            }

            // Each new story is compared with the old ones in order, stopping at the first old
            // story for which CopyOnEqual returns true; with no old stories the pass is skipped.
            if (storiesToDelete.Count > 0)
            {
                for (int i = 0; i < NewsSettings.proxy.Stories.Count; i++)
                {
                    NewsItem o = NewsSettings.proxy.Stories[i];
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
}
