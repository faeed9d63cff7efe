/*
 * Abstract base for college poll requests, with the feed ID given by each subclass. ConstructURL
 * writes three elements, each after a SupercallProxyServer header for product "SPO":
 * "super_schedule", "polls" and "null". ProcessResponse splits the reply on "~". If the first
 * field contains "error", it sends that field to the invalid-login handler and returns false.
 * Otherwise it hands all fields to the subclass's ProcessPolls and then stamps the last-update
 * time.
 */
using System;
using System.Text;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Server.Supercall
{
	public abstract class SupercallSportsCollegePollBase : ISupportSupercall
	{
		#region ISupportSupercall Members

        private string Delimiter = "~";
        private string ProductID = "SPO";
        private string FeedID = string.Empty;

        /// <summary>
        /// GetCommand joins "SPO" and this ID with an underscore, for example "SPO_bs_ncaaw".
        /// </summary>
        public SupercallSportsCollegePollBase(string feedID)
        {
            this.FeedID = feedID;
        }

        protected void ConstructP1(StringBuilder sbURL)
        {
            sbURL.Append("super_schedule");
        }

        protected void ConstructP2(StringBuilder sbURL)
        {
            sbURL.Append("polls");
        }

        protected void ConstructP3(StringBuilder sbURL)
        {
            sbURL.Append("null");
        }


		public string GetDesc()
		{
			return "Sports College Poll";
		}

		public string GetCommand()
		{
            return string.Format("{0}_{1}", ProductID, FeedID);
		}

		public void ConstructURL(int id, StringBuilder sbURL)
		{
            SupercallProxyServer.SupercallURLElement(this.ProductID, id, 1, sbURL);
            ConstructP1(sbURL);

            SupercallProxyServer.SupercallURLElement(this.ProductID, id, 2, sbURL);
            ConstructP2(sbURL);

            SupercallProxyServer.SupercallURLElement(this.ProductID, id, 3, sbURL);
            ConstructP3(sbURL);
        }

		public bool ProcessResponse(string data, ProxyServerBase psBase)
		{
            psBase.delimiter = this.Delimiter;
            string[] dataBuffer = psBase.SplitOnDelimiter(data);

            if (dataBuffer[0].IndexOf("error") >= 0)
            {
                Utility.HandleInvalidLogin(dataBuffer[0], psBase);
                return false;
            }

            ProcessPolls(dataBuffer);
            
            SportsSettings.DateLastUpdated = DateTime.Now;
            return true;
        }

		#endregion

        /// <summary>
        /// Receives every split field, including the first, once the error check has passed.
        /// </summary>
        protected abstract void ProcessPolls(string[] data);
	}
}
