/*
 * Checks the daily account batch against a content server that serves a private copy of its
 * default data. Files for alerts, currencies and an upgrade are written into that copy. Each test
 * instance copies the data to a unique temp folder and starts the server on it, and Dispose
 * deletes the folder. A test can therefore rewrite upgrade.txt without affecting others.
 * RunDailyUpdate resets the affected settings, marks the daily update as never run and sends one
 * silent request, so the batch goes out ahead of it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Server.Supercall;
using Xunit;

namespace Express.Tests
{
    /// <summary>
    /// The daily account batch that ProxyServerBase.Process sends before the first request of the day,
    /// against the content server replacement started in-process on its own copy of the data.
    /// </summary>
    [Collection("ContentServer")]
    public class DailyUpdateTests : IDisposable
    {
        readonly string dataDir;
        readonly ContentServer.Server server;

        public DailyUpdateTests()
        {
            // The "N" format gives 32 hex digits with no dashes, so each test instance gets a
            // folder of its own.
            dataDir = Path.Combine(Path.GetTempPath(), "dailyupdate-" + Guid.NewGuid().ToString("N"));
            CopyDirectory(new ContentServer.Server(null).DataDir, dataDir);
            // Alerts are key=value blocks separated by blank lines: one with no expiry, one
            // expired in 2001 and one expiring in 2099. The first test expects only the first and
            // third, so the expired alert is dropped.
            File.WriteAllLines(Path.Combine(dataDir, "alerts.txt"), new string[] {
                "title=Storm warning", "body=Flights may be late.", "url=TRAVEL", "urltype=Channel", "urllabel=Open", "expdate=",
                "",
                "title=Old promotion", "body=Over.", "url=NEWS", "urltype=Channel", "urllabel=Open", "expdate=2001-01-01T00:00:00",
                "",
                "title=New channel", "body=Try it.", "url=MONEY", "urltype=Channel", "urllabel=Open", "expdate=2099-01-01T00:00:00" });
            // Each line is split on pipes. The key comes first and the rate fourth, so EUR must
            // read back with a rate of 1.25.
            File.WriteAllLines(Path.Combine(dataDir, "currencies.txt"), new string[] {
                "USD|$|US Dollar|1.0|1", "EUR|E|Euro|1.25|1", "JPY|Y|Japanese Yen|0.01|2" });
            // Offering the version that is already running means the first test sees no upgrade
            // flag and an empty URL.
            WriteUpgrade(Utility.Version, "OPTIONAL");

            server = new ContentServer.Server(dataDir);
            server.Start(0);
            Configuration.InitializeProperties(new Dictionary<string, string> { { "serverhost", server.BaseUrl } });
        }

        public void Dispose()
        {
            server.Stop();
            Directory.Delete(dataDir, true);
        }

        [Fact]
        public void DailyUpdateBringsAlertsAndCurrenciesAndNoUpgrade()
        {
            RunDailyUpdate();

            List<string> titles = AlertSettings.Instance.Items.ConvertAll(a => a.Title);
            Assert.Equal(new string[] { "Storm warning", "New channel" }, titles.ToArray());

            List<CurrencyItem> currencies = TravelSettings.Instance.Currencies;
            Assert.Equal(new string[] { "USD", "EUR", "JPY" }, currencies.ConvertAll(c => c.Key).ToArray());
            Assert.Equal(1.25f, currencies[1].Rate);

            Assert.Equal(string.Empty, ExpressSettings.UpgradeURL);
            Assert.False(ExpressSettings.UpgradeRequired || ExpressSettings.UpgradeOptional || ExpressSettings.UpgradeCritical);
        }

        [Fact]
        public void NewerVersionOnTheServerIsReportedAsUpgrade()
        {
            // Overwrites the default upgrade file with a different version marked CRITICAL. Only
            // the critical flag must be set, and the URL must be the server's base joined to the
            // relative path.
            WriteUpgrade("4.21.0", "CRITICAL");

            RunDailyUpdate();

            Assert.True(ExpressSettings.UpgradeCritical);
            Assert.False(ExpressSettings.UpgradeOptional || ExpressSettings.UpgradeRequired);
            Assert.Equal(server.BaseUrl + "/downloads/PageOne.cab", ExpressSettings.UpgradeURL);
            Assert.Equal("Get the new version now.", ExpressSettings.UpgradeMessage);
        }

        /// <summary>
        /// A first run as the program knows it (never updated), then any request: the daily batch goes
        /// out first. The settings are loaded before their lists are cleared, so a cache left by an
        /// earlier run can't refill them during the update.
        /// </summary>
        void RunDailyUpdate()
        {
            ExpressSettings settings = ExpressSettings.Instance;
            AlertSettings.Instance.Items.Clear();
            TravelSettings.Instance.Currencies.Clear();
            ExpressSettings.DailyLastUpdated = DateTime.MinValue;
            ExpressSettings.UpgradeURL = string.Empty;
            ExpressSettings.UpgradeRequired = ExpressSettings.UpgradeOptional = ExpressSettings.UpgradeCritical = false;

            SupercallProxyServer proxy = new SupercallProxyServer();
            proxy.Silent = true;
            // Both flags are set before Process, so the request runs silently and as an automatic
            // update.
            proxy.AutoUpdate = true;
            proxy.Process();
        }

        void WriteUpgrade(string version, string status)
        {
            File.WriteAllLines(Path.Combine(dataDir, "upgrade.txt"), new string[] {
                "alias=PAGEONE", "version=" + version, "url=/downloads/PageOne.cab", "upgstatus=" + status,
                "upgmsg=Get the new version now." });
        }

        static void CopyDirectory(string from, string to)
        {
            // The target tree is built depth first. The destination is always a fresh folder, so
            // File.Copy never meets an existing file.
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string dir in Directory.GetDirectories(from))
                CopyDirectory(dir, Path.Combine(to, Path.GetFileName(dir)));
        }
    }
}
