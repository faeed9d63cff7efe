/*
 * Requests the full NCAAF schedule for the teams picked in SportsSettings and loads it into
 * SportsCache. The request carries three elements after SupercallProxyServer headers for product
 * "SPO": "super_schedule", "null", and the picked teams separated by commas. The reply is split on
 * "~". A first field containing "error" is passed to Utility's invalid-login handler and the
 * method returns false. Any other reply is loaded into the NCAAF schedules, NCAAF is marked dirty
 * when loading returns true, and the update time is stamped.
 */
using System;
using System.Text;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Server.Supercall
{
	public class SupercallSportsNcaafFullSchedule : ISupportSupercall
	{
		#region ISupportSupercall Members

        private string Delimiter = "~";
        private string ProductID = "SPO";
        private string FeedID = "bs_ncaaf";

        protected void ConstructP1(StringBuilder sbURL)
        {
            sbURL.Append("super_schedule");
        }

        protected void ConstructP2(StringBuilder sbURL)
        {
            sbURL.Append("null");
        }

        /// <summary>
        /// With teams A and B the element reads "A,B"; with no teams nothing is appended after the
        /// header.
        /// </summary>
        protected void ConstructP3(StringBuilder sbURL)
        {
            // The int counter covers a list of any length.
            for (int i = 0; i < SportsSettings.NCAAFSelectedTeamList.Count; i++)
            {
                sbURL.Append(SportsSettings.NCAAFSelectedTeamList[i]);
                if (i < SportsSettings.NCAAFSelectedTeamList.Count - 1)
                {
                    sbURL.Append(",");
                }
            }
        }

		public string GetDesc()
		{
			return "Sports NCAAF Full Schedule";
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

            if (SportsCache.NCAAFTeamSchedules_.LoadSchedules(dataBuffer))
            {
                SportsCache.Instance.SetDirty("NCAAF");
            }

            // The update time is stamped regardless of LoadSchedules' result.
            SportsSettings.DateLastUpdated = DateTime.Now;
            return true;
        }

		#endregion
    }
}
