/*
 * Requests a summary news feed for four sports categories and rebuilds the shared
 * SportsSettings.ProxyAP story list from the reply. ConstructURL writes three numbered parameters
 * through SupercallProxyServer.SupercallURLElement. ProcessResponse splits the reply on this
 * class's delimiter and walks the fields with a running position. Before the story list is
 * cleared, its old contents are kept so that per-story state can be carried onto matching new
 * stories. DateLastUpdated is stamped only when the reply carries no error marker.
 */
using System;                   
using System.Windows.Forms;
using System.Text;
using System.Collections.Generic;

using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;
using RalleNix.Server;

namespace RalleNix.Server.Supercall
{
    public class SupercallSportsAPNews : ISupportSupercall
    {
        private string Delimiter = "!@~";

        private string ProductID = "NEWS";
        private string FeedID = "n_apf";

        public SupercallSportsAPNews() { }

        protected void ConstructP1(StringBuilder sbURL)
        {
            // summary
            sbURL.Append("s");
        }

        /// <summary>
        /// ProcessResponse reads a fixed four category blocks, one for each code listed here, so
        /// the list and its loop bound n must change together.
        /// </summary>
        protected void ConstructP2(StringBuilder sbURL)
        {
            // p2=SPORTS,FEATURESSPORTS,AUTORACING,REDSPORTS
            sbURL.Append("SPORTS,FEATURESSPORTS,AUTORACING,REDSPORTS");
        }

        protected void ConstructP3(StringBuilder sbURL)
        {
            // p3=10
            sbURL.Append(10);
        }


        #region ISupportSupercall Members

        public string GetDesc()
        {
            return "Sports AP News";
        }
        public string GetCommand()
        {
            return string.Format("{0}_{1}", ProductID, FeedID);
        }

        /// <summary>
        /// Each SupercallURLElement call takes parameter number 1, 2 or 3, and that parameter's
        /// value is appended right after it, so this pairing and order must be kept.
        /// </summary>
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
            psBase.delimiter = Delimiter;
            psBase.delimiter = Delimiter;
            string[] items = psBase.SplitOnDelimiter(data);

            // An error text in the first field goes to Utility.HandleInvalidLogin, and false is
            // returned before the story list is touched, so the existing stories stay in place.
            if (items[0].IndexOf("error") >= 0)
            {
                Utility.HandleInvalidLogin(items[0], psBase);
                return false;
            }

            // The old stories are snapshotted before Clear so that they can be matched against the
            // new stories afterwards.
            List<NewsItem> OldList = new List<NewsItem>();
            for (int i = 0; i < SportsSettings.ProxyAP.Stories.Count; i++)
            {
                OldList.Add(SportsSettings.ProxyAP.Stories[i]);
            }

            int Pos = 0;
            SportsSettings.ProxyAP.Stories.Clear();

            int idx = 0;
            int n = 4;
            // A leading "start" field is optional; when it is present, parsing begins at index 1.
            // Each category block takes 3 header fields and 7 fields per story, so a block with
            // count 2 that starts at index 1 ends at index 17, and the next block starts at 18.
            if (items[Pos].IndexOf("start") >= 0)
            {
                Pos = Pos + 1;
            }

            while(idx < n)
            {
                // get the category
                string category = items[Pos++];

                // number of stories
                int count = Utility.ParseInteger(items[Pos++]);

                // category title
                string title = items[Pos++];

                // Only these two category codes set a display title. An empty title falls back to
                // a fixed default, and any other code leaves both titles unchanged.
                if (string.Compare(category, "FEATURESSPORTS", true) == 0)
                {
                    if (title.Equals(string.Empty) == false)
                        SportsSettings.FeaturedNewsTitle = title;
                    else
                        SportsSettings.FeaturedNewsTitle = "Featured Category";
                }
                else if (string.Compare(category, "REDSPORTS", true) == 0)
                {
                    if (title.Equals(string.Empty) == false)
                        SportsSettings.FeaturedRedsTitle = title;
                    else
                        SportsSettings.FeaturedRedsTitle = "Red";
                }

                for (int i = 0; i < count; i++)
                {
                    NewsItem story = new NewsItem();
                    // One field before each story's title is skipped unread.
                    Pos = Pos + 1;

                    story.Category = category;
                    story.Title = items[Pos++];
                    story.Story = items[Pos++];
                    story.Number = items[Pos++];
                    story.Summary = true;

                    string temp = items[Pos++];
                    // An empty flag field leaves HasImage, and below it HasVideo, at NewsItem's
                    // own value; otherwise only the first character is kept.
                    if (temp.Length > 0)
                        story.HasImage = temp[0];

                    temp = items[Pos++];
                    if (temp.Length > 0)
                        story.HasVideo = temp[0];

                    story.Timestamp = items[Pos++];

                    SportsSettings.ProxyAP.Stories.Add(story);
                }

                idx = idx + 1;
            }

            // Only copy old story state when refreshing an existing list
            if (OldList.Count > 0)
            {
                for (int i = 0; i < SportsSettings.ProxyAP.Stories.Count; i++)
                {
                    NewsItem current_item = SportsSettings.ProxyAP.Stories[i];

                    for (int j = 0; j < OldList.Count; j++)
                    {
                        NewsItem previous_item = OldList[j];

                        // For each new story, CopyOnEqual is tried on the old stories in order,
                        // and the search stops at the first one that returns true, so each new
                        // story matches at most one old story.
                        if (previous_item.CopyOnEqual(current_item) == true)
                        {
                            break;
                        }
                    }
                }

                OldList.Clear();
                OldList = null;
            }

            SportsSettings.DateLastUpdated = DateTime.Now;

            return true;
        }

        #endregion
    }
}
