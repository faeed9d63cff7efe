/*
 * Runs the AutoUpdate program's non-public Main by reflection against an in-process content server
 * and checks what one pass leaves behind. The constructor prepares the run. It creates the
 * registry key, starts the server and points configuration at it, then creates an account through
 * a Supercall request and saves preferences with a four-hour interval. Each test then runs Main
 * once. It reads the last line of runappattime.txt that is not a cancellation to learn when the
 * next run was scheduled. Dispose puts back the network state that the offline test changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;
using Microsoft.WindowsMobile.Status;
using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Server;
using RalleNix.Server.Supercall;
using Xunit;

namespace Express.Tests
{
    /// <summary>
    /// AutoUpdate.Program.Main as the scheduled run starts it, on an install folder (the test output) that holds
    /// an account made by the program's own account creation against the in-process replacement.
    /// </summary>
    [Collection("ContentServer")]
    public class AutoUpdateTests : IDisposable
    {
        readonly ContentServer.Server server = new ContentServer.Server(null);

        public AutoUpdateTests()
        {
            // the device install creates the program's registry key
            Registry.LocalMachine.CreateSubKey(Utility.REG_WIRELESSEXPRESS).Close();
            // The server is started before configuration is set because the serverhost value comes
            // from its BaseUrl.
            server.Start(0);
            Configuration.InitializeProperties(new Dictionary<string, string> {
                { "serverhost", server.BaseUrl }, { "autoupdateexact", "1" } });

            ExpressSettings settings = ExpressSettings.Instance;
            ExpressSettings.ZIP = "98101";
            SupercallProxyServer proxy = new SupercallProxyServer(true);
            proxy.Items.Add(new SupercallAccountCreation());
            proxy.Process(false);
            // Because of &&, ProcessResponse runs only when the request itself succeeded, and both
            // must hold before any test runs.
            Assert.True(proxy.Success && proxy.ProcessResponse());
            ExpressSettings.AutoUpdateType = ExpressSettings.AutoUpdateTypes.Every4Hours;
            // The settings instance taken earlier is saved here, so the preferences file holds the
            // new account and the Every4Hours interval that the first test's four-hour window
            // relies on.
            new CacheFileTool(CacheFileTool.CalcPreferencesFileName("express")).Save(settings);
        }

        public void Dispose()
        {
            // Restores one connection and no phone radio, which undoes the offline setup so later
            // tests see a network again.
            SystemState.ConnectionsCount = 1;
            SystemState.PhoneRadioPresent = false;
            server.Stop();
        }

        [Fact]
        public void UpdatePassSavesTheChannelCachesAndSchedulesTheNextRun()
        {
            // The news cache, the stories and the alerts are emptied first, so anything found
            // after the run was written by the run.
            File.Delete(CacheFileTool.CalcCacheFileName("news"));
            NewsSettings.proxy.Stories.Clear();
            AlertSettings.Instance.Items.Clear();
            AlertSettings.Instance.SaveToCache();
            DateTime start = DateTime.Now;

            RunAutoUpdate();

            NewsProxyServer news = new NewsProxyServer();
            Assert.True(news.LoadFromCache());
            Assert.NotEmpty(news.Stories);
            // Unload drops the alerts in memory, so the Instance read next has to come back from
            // the saved cache.
            AlertSettings.Unload();
            Assert.NotEmpty(AlertSettings.Instance.Items);

            DateTime next = LastScheduledRun();
            Assert.InRange(next, start, start.AddHours(4).AddSeconds(1));
            Assert.Equal(next.ToString(), Registry.LocalMachine.OpenSubKey(Utility.REG_WIRELESSEXPRESS).GetValue("NextAutoUpdate"));
        }

        [Fact]
        public void WithoutNetworkNothingIsFetchedAndTheRunMovesFiveMinutesAhead()
        {
            File.Delete(CacheFileTool.CalcCacheFileName("news"));
            SystemState.ConnectionsCount = 0;
            SystemState.PhoneRadioPresent = true;   // a phone with no number: no way out
            DateTime start = DateTime.Now;

            RunAutoUpdate();

            Assert.False(File.Exists(CacheFileTool.CalcCacheFileName("news")));
            DateTime next = LastScheduledRun();
            // The lower bound uses the start time and the upper bound the time after the run, so
            // the five-minute retry passes whenever during the run it was computed, with a second
            // of slack on each side.
            Assert.InRange(next, start.AddMinutes(5).AddSeconds(-1), DateTime.Now.AddMinutes(5).AddSeconds(1));
        }

        static void RunAutoUpdate()
        {
            MethodInfo main = Assembly.Load("AutoUpdate").GetType("AutoUpdate.Program")
                .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            main.Invoke(null, new object[] { new string[0] });
        }

        /// <summary>The last time the native stand-in was asked to start AutoUpdate.exe at.</summary>
        static DateTime LastScheduledRun()
        {
            // Each line is tab-separated, with the program path first and a yyyy-MM-dd HH:mm:ss
            // time second. Lines ending in a cancelled field are skipped, and Last throws if no
            // other line exists.
            string[] fields = File.ReadAllLines(Path.Combine(Utility.GetInstallLocation(), "runappattime.txt"))
                .Last(l => !l.EndsWith("\tcancelled")).Split('\t');
            Assert.EndsWith("AutoUpdate.exe", fields[0]);
            return DateTime.ParseExact(fields[1], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }
}
