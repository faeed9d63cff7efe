/*
 * Builds a three-element request for theater listings and parses the pipe-delimited reply into
 * ShowbizTheater objects. ConstructURL writes each element header through SupercallProxyServer and
 * follows it with that element's value: a fixed code, a filter built from the non-empty search
 * fields, and a fixed literal. ProcessResponse checks for an error token, finds the start marker,
 * reads a theater count, and appends one theater for each fixed-length record.
 */
using System;
using System.Collections.Generic;
using System.Text;

using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;

namespace RalleNix.Server.Supercall
{
    public class SupercallShowbizFavoriteTheaters : ISupportSupercall
    {
        public string ChannelTitle = "Express Entertain";

        protected string Delimiter = "|";
        protected string ProductID = "MOV";
        protected string FeedID = "m_sl";

        public string ID = String.Empty;
        public string Name = String.Empty;
        public string City = String.Empty;
        public string State = String.Empty;
        public string ZIP = String.Empty;
        public List<ShowbizTheater> Theaters = new List<ShowbizTheater>();

        protected void ConstructP1(StringBuilder sbURL)
        {
            sbURL.Append("ti");

        }
        /// <summary>
        /// Each non-empty field adds a key=value pair ending in a colon, and the final colon is
        /// then removed. Example: ID "12" and ZIP "90210" give "t=12:z=90210". When every field is
        /// empty, nothing is appended.
        /// </summary>
        protected void ConstructP2(StringBuilder sbURL)
        {
            bool filter = false;
            if (ID.Length > 0)
            {
                sbURL.Append("t=");
                sbURL.Append(this.ID);
                sbURL.Append(":");
                filter = true;
            }
            if (Name.Length > 0)
            {
                sbURL.Append("n=");
                sbURL.Append(this.Name);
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
            if (filter == true)
            {
                sbURL.Remove(sbURL.Length - 1, 1);
            }
        }
        protected void ConstructP3(StringBuilder sbURL)
        {
            sbURL.Append("null");
        }

        #region ISupportSupercall Members

        public string GetDesc()
        {
            return ("Entertain Favorite Theaters");
        }
        public string GetCommand()
        {
            // Joins the product and feed with an underscore, giving "MOV_m_sl".
            return String.Format("{0}_{1}", this.ProductID, this.FeedID);
        }
        /// <summary>
        /// Element headers are numbered 1 to 3, and each header is written before its value.
        /// </summary>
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
            psBase.delimiter = Delimiter;
            string[] strParsed = psBase.SplitOnDelimiter(data);

            int itemCount = 0;
            // Only the first element is checked for an error; when one is present, it is passed to
            // HandleInvalidLogin and the method reports failure.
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
            // If the element after the start marker is not a theater count, the method still
            // returns true with nothing added.
            if (strParsed[itemCount].IndexOf("theaters-") >= 0)
            {
                // The count follows the 9-character prefix "theaters-"; the element after the
                // count is skipped.
                int iTheaters = Utility.ParseInteger(strParsed[itemCount].Substring(9, strParsed[itemCount].Length - 9));
                itemCount++;

                for (int i = 0; i < iTheaters; i++)
                {
                    // Each record begins with one element that is skipped, followed by 19 theater
                    // fields in this fixed order.
                    itemCount++;
                    ShowbizTheater showbiztheater = new ShowbizTheater();
                    showbiztheater.ID = strParsed[itemCount++];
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
                    // Theaters is not cleared, so parsing a second reply appends to the earlier
                    // results.
                    Theaters.Add(showbiztheater);
                }
            }
            return (true);
        }
        #endregion
    }
}
