using System;
using System.Text;
using RalleNix.Interfaces;
using RalleNix.Data;
using RalleNix.Debug;
using RalleNix.Miscellaneous;

namespace RalleNix.Server.Supercall
{
    public class SupercallBehavioralTracking : ISupportSupercall
    {
        protected bool bLog;
        protected string Delimiter = "!@~";
        protected string ProductID = "TRACK";
        protected string FeedID = "tr_aut";

        public SupercallBehavioralTracking()
        {
            bLog = Configuration.GetProperty("logusertracking").Equals("1");
        }

        #region ISupportSupercall Members

        public string GetDesc()
        {
            return "Reply Data";
        }

        public string GetCommand()
        {
            return string.Format("{0}_{1}", ProductID, FeedID);
        }

        public void ConstructURL(int id, StringBuilder sbURL)
        {
            // determine how many unique days of tracking data we are going to send
            int adCacheDays = AdvertisingCache.DaysInCache;
            int chlCacheDays = ChannelManagement.DaysInCache;
            int trackingDays = Math.Max(adCacheDays, chlCacheDays);

            DateTime dt = DateTime.Now.Date.AddDays(-trackingDays);

            // send #
            SupercallProxyServer.AccountMgmtURLElement(id, GetCommand(), 1, sbURL);
            sbURL.Append(trackingDays);

            for (int n = 0; n < trackingDays; n++)
            {
                dt = dt.AddDays(1);

                // get ad and channel data for the specified day
                string adData = AdvertisingCache.GetTrackingData(dt);
                string chlData = ChannelManagement.GetTrackingData(dt);
                string strDay = string.Format("{0,2:00}/{1,2:00}/{2}", dt.Month, dt.Day, dt.Year);

                if (bLog)
                {
                    Logging.Log(string.Format("TRACKING(DAY): {0}", strDay));
                    Logging.Log(string.Format("TRACKING(ADS): {0}", adData));
                    Logging.Log(string.Format("TRACKING(CHL): {0}", chlData));
                }

                // send date,<ad data>,<chl data>
                sbURL.Append(Delimiter);
                sbURL.Append(strDay);
                sbURL.Append(Delimiter);
                sbURL.Append(adData);

                // this data might be blank now depending on whether we migrated data to the
                // config file or not -- so dont put a trailing delimiter if none of the
                // channel items have data
                if (!chlData.Equals(string.Empty))
                {
                    sbURL.Append(Delimiter);
                    sbURL.Append(chlData);
                }
            }
        }

        public bool ProcessResponse(string data, ProxyServerBase psBase)
        {
            string[] fields;
            psBase.delimiter = Delimiter;
            fields = psBase.SplitOnDelimiter(data);

            // if error, log the error and exit
            if (fields[0].IndexOf("error") >= 0)
            {
                if (bLog)
                {
                    Logging.Log(fields[0]);
                }
                return false;
            }
            
            // if server received our tracking data OK, we clear out the tracking caches
            AdvertisingCache.ResetTrackingData();
            ChannelManagement.ResetTrackingData();

            return true;
        }

        #endregion
    }
}
