/*
 * Abstract base for a supercall request that fetches a conference list for a feed ID given by its
 * subclass. ConstructURL writes three elements into the caller's StringBuilder, each introduced by
 * SupercallProxyServer.SupercallURLElement with product "SPO", the request id and element number 1
 * to 3, and followed by "team_list", "conf" and "null". ProcessResponse splits the reply on "~"
 * and either reports an invalid login or hands every field to the subclass's ProcessData.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Server.Supercall
{
	public abstract class SupercallSportsConferenceListBase : ISupportSupercall
	{
		#region ISupportSupercall Members

        protected abstract void ProcessData(string[] data);

        private string Delimiter = "~";
        private string ProductID = "SPO";
        private string FeedID = string.Empty;

        /// <summary>
        /// The feed ID completes GetCommand, so "bs_ncaab" would give "SPO_bs_ncaab".
        /// </summary>
        public SupercallSportsConferenceListBase(string feedID)
        {
            this.FeedID = feedID;
        }

        protected void ConstructP1(StringBuilder sbURL)
        {
            sbURL.Append("team_list");
        }

        protected void ConstructP2(StringBuilder sbURL)
        {
            sbURL.Append("conf");
        }

        protected void ConstructP3(StringBuilder sbURL)
        {
            sbURL.Append("null");
        }

		public string GetDesc()
		{
			return "Sports Conference List";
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

            // Only the first field is checked, and "error" anywhere in it stops processing before
            // ProcessData runs.
            if (dataBuffer[0].IndexOf("error") >= 0)
            {
                Utility.HandleInvalidLogin(dataBuffer[0], psBase);
                return false;
            }

            ProcessData(dataBuffer);
            return true;
        }

		#endregion
	}
}
