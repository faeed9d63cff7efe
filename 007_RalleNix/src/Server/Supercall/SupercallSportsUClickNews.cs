/*
 * Requests a summary news feed for one category and rebuilds the shared SportsSettings.ProxyUCL
 * story list from the reply. ConstructURL writes three numbered parameters through
 * SupercallProxyServer.SupercallURLElement. ProcessResponse splits the reply on this class's
 * delimiter and walks the fields with a running position. Old stories are snapshotted before the
 * list is cleared so that their state can be carried onto matching new stories. DateLastUpdated is
 * stamped only when the reply carries no error marker.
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
    public class SupercallSportsUClickNews : ISupportSupercall
    {
        private string Delimiter = "!@~";

        private string ProductID = "UCL";
        private string FeedID = "n_ucl";

        public SupercallSportsUClickNews() { }

        protected void ConstructP1(StringBuilder sbURL)
        {
            // summary
            sbURL.Append("s");
        }

        /// <summary>
        /// ProcessResponse reads exactly one category block, which matches the single code
        /// requested here.
        /// </summary>
        protected void ConstructP2(StringBuilder sbURL)
        {
            // p2=NASCARINSIDER
            sbURL.Append("NASCARINSIDER");
        }

        protected void ConstructP3(StringBuilder sbURL)
        {
            // p3=10
            sbURL.Append(10);
        }


        #region ISupportSupercall Members

        public string GetDesc()
        {
            return "Sports UClick News";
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

            if (items[0].IndexOf("error") >= 0)
            {
                // An error text goes to Utility.HandleInvalidLogin, and false is returned before
                // the story list is cleared, so the existing stories remain.
                Utility.HandleInvalidLogin(items[0], psBase);
                return false;
            }

            List<NewsItem> OldList = new List<NewsItem>();
            for (int i = 0; i < SportsSettings.ProxyUCL.Stories.Count; i++)
            {
                OldList.Add(SportsSettings.ProxyUCL.Stories[i]);
            }

            int Pos = 0;
            SportsSettings.ProxyUCL.Stories.Clear();

            int idx = 0;
            int n = 1;
            // A leading "start" field is optional. The block then takes 3 header fields and 7
            // fields per story, so with "start" present and a count of 2, the block spans indexes
            // 1 through 17.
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

                    SportsSettings.ProxyUCL.Stories.Add(story);
                }

                idx = idx + 1;
            }

            // Only copy old story state when refreshing an existing list
            if (OldList.Count > 0)
            {
                for (int i = 0; i < SportsSettings.ProxyUCL.Stories.Count; i++)
                {
                    NewsItem current_item = SportsSettings.ProxyUCL.Stories[i];

                    for (int j = 0; j < OldList.Count; j++)
                    {
                        NewsItem previous_item = OldList[j];

                        // For each new story, CopyOnEqual is tried on the old stories in order,
                        // and the search stops at the first one that returns true.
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
