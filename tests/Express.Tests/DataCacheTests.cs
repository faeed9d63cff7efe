/*
 * Round-trips program caches through CacheFileTool files: ads with images, sections, expiry and
 * view counts, and alerts with read and expiry state. Alerts, polls and settings are also saved
 * under a French culture. The ad and culture tests use temp files that are deleted in finally. The
 * alerts test uses the program's own alerts cache file and calls Unload to force each reload from
 * it. No server is started here, and the class is not in the ContentServer collection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using RalleNix.Data;
using RalleNix.Miscellaneous;
using Xunit;

namespace Express.Tests
{
    /// <summary>
    /// The ads and alerts caches, saved and read back the way the program keeps them between runs.
    /// </summary>
    public class DataCacheTests
    {
        [Fact]
        public void AdsSurviveSaveAndLoadWithTheirSectionsExpiryAndViews()
        {
            AdvertisingItem live = new AdvertisingItem();
            live.adID = "17";
            // A comma-separated section list. After reload NEWS must be supported and SPORTS must
            // not.
            live.adType = "BANNER,NEWS";
            live.adText = "Flowers delivered today";
            live.adTarget = AdvertisingItem.TargetType.Url;
            live.adUrl = "http://flowers.example/";
            // Three days ahead against one day back, so after reload "17" is live and "18" is
            // expired, which shows the expiry date survives the file.
            live.ExpDate = DateTime.Now.AddDays(3);
            live.ImageFlag = "Y";
            live.Image = new Bitmap(6, 4);
            // Two impressions are counted today. Today's tracking string must carry them after
            // reload, and the string for yesterday must be empty.
            live.Impression();
            live.Impression();

            AdvertisingItem stale = new AdvertisingItem();
            stale.adID = "18";
            stale.adType = "NEWS";
            stale.ExpDate = DateTime.Now.AddDays(-1);

            AdvertisingCache cache = new AdvertisingCache();
            cache.AddItem(live);
            cache.AddItem(stale);

            string path = Path.GetTempFileName();
            try
            {
                Assert.True(new CacheFileTool(path).Save(cache));
                AdvertisingCache loaded = new AdvertisingCache();
                Assert.True(new CacheFileTool(path).Load(loaded));

                AdvertisingItem ad = loaded.FindAd("17");
                Assert.Equal("Flowers delivered today", ad.adText);
                Assert.Equal(AdvertisingItem.TargetType.Url, ad.adTarget);
                Assert.Equal(new Size(6, 4), ad.Image.Size);
                Assert.True(ad.IsAdSupported(AdvertisingItem.AdType.NEWS));
                Assert.False(ad.IsAdSupported(AdvertisingItem.AdType.SPORTS));
                Assert.False(ad.IsExpired());
                // Views are reported for the day they were counted only.
                Assert.Equal("17!@~2!@~0!@~", ad.GetTrackingData(DateTime.Now));
                Assert.Equal(string.Empty, ad.GetTrackingData(DateTime.Now.AddDays(-1)));

                Assert.True(loaded.FindAd("18").IsExpired());
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ExpiredAndReadAlertsDoNotCountAsUnreadAfterReload()
        {
            // The instance is unloaded and its file deleted, so the first Instance use starts with
            // no alerts.
            AlertSettings.Unload();
            string path = CacheFileTool.CalcCacheFileName("alerts");
            if (File.Exists(path))
                File.Delete(path);

            AlertItem read = ServerAlert("Welcome", string.Empty);
            read.Read = true;
            AlertSettings.Instance.Items.Add(read);
            // An unread alert that expired in 2001 must not count as unread.
            AlertSettings.Instance.Items.Add(ServerAlert("Old offer", "2001-01-01"));
            Assert.True(AlertSettings.Instance.SaveToCache());

            AlertSettings.Unload();
            Assert.Equal(2, AlertSettings.Instance.Items.Count);
            // After reload one alert is read and one is expired, so UnreadAlertsExist is false.
            Assert.False(AlertSettings.UnreadAlertsExist);

            // The new alert is added without SaveToCache. A count of three after Unload shows that
            // Unload does not lose it, and its future expiry makes it count as unread.
            AlertSettings.Instance.Items.Add(ServerAlert("New offer", DateTime.Now.AddDays(2).ToString("yyyy-MM-dd")));
            AlertSettings.Unload();
            Assert.Equal(3, AlertSettings.Instance.Items.Count);
            Assert.True(AlertSettings.UnreadAlertsExist);

            // Leaves no loaded instance and no alerts file behind for other tests.
            AlertSettings.Unload();
            File.Delete(path);
        }

        /// <summary>Under French settings (decimal comma, space between thousands) the caches' version "4.20" still reads.</summary>
        [Fact]
        public void CachesSavedUnderADecimalCommaCultureLoadBack()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            string path = Path.GetTempFileName();
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");

                AlertSettings alerts = new AlertSettings();
                alerts.Items.Add(ServerAlert("Welcome", string.Empty));
                Assert.True(new CacheFileTool(path).Save(alerts));
                AlertSettings alertsLoaded = new AlertSettings();
                Assert.True(new CacheFileTool(path).Load(alertsLoaded));
                Assert.Equal("Welcome", alertsLoaded.Items[0].Title);

                NCAABWPolls polls = new NCAABWPolls(SportsCache.NCAABTeamLookup_);
                int offset = 0;
                // The poll is loaded from tokens split on tildes, with offset passed by reference.
                // After a save and load under fr-FR, the rank still reads "3".
                Assert.True(polls.LoadNCAABWPolls("start~polls-1~poll~11/20/2008~10:00 AM~AP Top 25~teams-1~rank-3~DUKE~5-0~1625~4".Split('~'), ref offset));
                Assert.True(new CacheFileTool(path).Save(polls));
                NCAABWPolls pollsLoaded = new NCAABWPolls(SportsCache.NCAABTeamLookup_);
                Assert.True(new CacheFileTool(path).Load(pollsLoaded));
                Assert.Equal("3", pollsLoaded.PollItems[0].PollItems[0].Rank);

                // The settings singleton must also save and load under the decimal-comma culture.
                Assert.True(new CacheFileTool(path).Save(ExpressSettings.Instance));
                Assert.True(new CacheFileTool(path).Load(ExpressSettings.Instance));
            }
            finally
            {
                // Restored in finally so other tests on this thread run under the original
                // culture.
                Thread.CurrentThread.CurrentCulture = culture;
                File.Delete(path);
            }
        }

        /// <summary>
        /// An alert filled the way SupercallAlerts fills one from the server's key/value pairs.
        /// </summary>
        private static AlertItem ServerAlert(string title, string expdate)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            values["title"] = title;
            // The body reuses the title, because only the title, expiry and read state matter to
            // these tests.
            values["body"] = title;
            values["expdate"] = expdate;
            AlertItem item = new AlertItem();
            Assert.True(item.ProcessServerResults(values));
            return item;
        }
    }
}
