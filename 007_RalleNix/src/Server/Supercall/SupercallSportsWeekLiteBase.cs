/*
 * Abstract base for week-lite requests, where subclasses give the feed ID, may add a conference
 * filter, and load the reply. ConstructURL writes three elements after SupercallProxyServer
 * headers for product "SPO": "super_schedule", "week_lite" with an optional conference suffix, and
 * "null". ProcessResponse splits the reply on "~" and sends an "error" first field to the
 * invalid-login handler, returning false. Otherwise it calls ProcessWeeklyLite and records the
 * update time.
 */
using System;
using System.Text;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;


namespace RalleNix.Server.Supercall
{
	public abstract class SupercallSportsWeekLiteBase : ISupportSupercall
	{
		#region ISupportSupercall Members

        private string Delimiter = "~";
        private string ProductID = "SPO";
        private string FeedID = string.Empty;

        public SupercallSportsWeekLiteBase(string feedID)
        {
            this.FeedID = feedID;
        }

        protected void ConstructP1(StringBuilder sbURL)
        {
            sbURL.Append("super_schedule");
        }

        /// <summary>
        /// With no conferences the element is just "week_lite"; with X and Y selected it becomes
        /// "week_lite:X,Y".
        /// </summary>
        protected void ConstructP2(StringBuilder sbURL)
        {
            sbURL.Append("week_lite");

            string selected = this.GetSelectedConferences();
            // The colon is written only together with a non-empty suffix, so a bare "week_lite:"
            // is never sent.
            if (selected != string.Empty)
            {
                sbURL.Append(":");
                sbURL.Append(selected);
            }
        }

        protected void ConstructP3(StringBuilder sbURL)
        {
            sbURL.Append("null");
        }

		public string GetDesc()
		{
			return "Sports Week Lite";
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

            ProcessWeeklyLite(dataBuffer);
            
            // Set after ProcessWeeklyLite whatever its load result was; only an "error" reply
            // skips it.
            SportsSettings.DateLastUpdated = DateTime.Now;
            return true;
        }

		#endregion

        protected abstract void ProcessWeeklyLite(string[] data);
        /// <summary>
        /// Returns empty by default, which keeps the second element as plain "week_lite" for
        /// subclasses that do not override it.
        /// </summary>
        protected virtual string GetSelectedConferences()
        {
            return string.Empty;
        }
	}
}
