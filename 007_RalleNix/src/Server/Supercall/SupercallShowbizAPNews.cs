/*
 * Requests news stories for three categories and replaces the shared story list in ShowbizSettings
 * with the reply. The reply uses a multi-character delimiter and holds one block for each
 * category: a name, a story count, a further value, then the story records. After parsing, each
 * new story is compared with the stories that were held before the refresh through CopyOnEqual.
 */
using System;
using System.Collections.Generic;
using System.Text;

using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;

namespace RalleNix.Server.Supercall
{
    public class SupercallShowbizAPNews : ISupportSupercall
    {
        /// <summary>
        /// Exactly three category blocks are read, matching the three names sent in element 2.
        /// </summary>
        private int categoriesToProcess = 3;

        public string ChannelTitle = "Express Entertain";

        protected string Delimiter = "!@~";
        protected string ProductID = "NEWS";
        protected string FeedID = "n_apf";

        protected void ConstructP1(StringBuilder sbURL)
        {
            sbURL.Append("s");
        }
        protected void ConstructP2(StringBuilder sbURL)
        {
            sbURL.Append("TV,MUSIC,MOVIES");
        }
        protected void ConstructP3(StringBuilder sbURL)
        {
            // Appends the integer 10 as text.
            sbURL.Append(10);
        }

        #region ISupportSupercall Members

        public string GetDesc()
        {
            return ("Entertain AP News");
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
        public bool ProcessResponse(string data, ProxyServerBase psBase)
        {
            string Temp;
            psBase.delimiter = Delimiter;
            string[] strParsed = psBase.SplitOnDelimiter(data);

            if (strParsed[0].IndexOf("error") >= 0)
            {
                Utility.HandleInvalidLogin(strParsed[0], psBase);
                return (false);
            }
            else
            {
                int iItem = 0;

                // Before the list is cleared, the current stories are copied so that they can be
                // compared with the new ones.
                List<NewsItem> previousList = new List<NewsItem>();
                for (int i = 0; i < ShowbizSettings.Instance.ProxyAP.Stories.Count; i++)
                {
                    previousList.Add(ShowbizSettings.Instance.ProxyAP.Stories[i]);
                }
                ShowbizSettings.DateLastUpdated = DateTime.Now;
                ShowbizSettings.Instance.ProxyAP.Stories.Clear();

                int categoryIndex = 0;
                Temp = strParsed[iItem];
                // A leading start marker is optional and is skipped only when it is the first
                // element.
                if (Temp.IndexOf("start") >= 0)
                    iItem++;

                while (categoryIndex < this.categoriesToProcess)
                {
                    // Each category block holds its name, a count and a further value; that third
                    // value is read but not used.
                    string category = strParsed[iItem++];
                    int inewsNum = Utility.ParseInteger(strParsed[iItem++]);
                    string maxID = strParsed[iItem++];
                    for (int i = 0; i < inewsNum; i++)
                    {
                        NewsItem newsItem = new NewsItem();
                        // Each story record begins with one skipped element, followed by six
                        // fields.
                        iItem++;
                        newsItem.Category = category;
                        newsItem.Title = strParsed[iItem++];
                        newsItem.Story = strParsed[iItem++];
                        newsItem.Number = strParsed[iItem++];
                        newsItem.Summary = true;

                        Temp = strParsed[iItem++];
                        // Only the first character of each media field is kept; an empty field
                        // leaves the flag at its default.
                        if (Temp.Length > 0)
                            newsItem.HasImage = Temp[0];

                        Temp = strParsed[iItem++];
                        if (Temp.Length > 0)
                            newsItem.HasVideo = Temp[0];

                        newsItem.Timestamp = strParsed[iItem++];
                        ShowbizSettings.Instance.ProxyAP.Stories.Add(newsItem);
                    }
                    categoryIndex++;
                }
                if (previousList.Count > 0)
                {
                    // For each new story, the earlier stories are tried in order, and the search
                    // stops at the first one whose CopyOnEqual returns true.
                    for (int i = 0; i < ShowbizSettings.Instance.ProxyAP.Stories.Count; i++)
                    {
                        NewsItem newsItem = ShowbizSettings.Instance.ProxyAP.Stories[i];
                        for (int j = 0; j < previousList.Count; j++)
                        {
                            NewsItem previous = previousList[j];
                            if (previous.CopyOnEqual(newsItem))
                            {
                                break;
                            }
                        }
                    }
                    previousList.Clear();
                    previousList = null;
                }
                return (true);
            }
        }
        #endregion
    }
}
