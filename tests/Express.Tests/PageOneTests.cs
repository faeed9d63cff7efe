/*
 * Drives PageOne's screens against an in-process content server: first run, Update all, the inbox,
 * Call Now, Share and the check for upgrades, plus one progress-control case. Every request the
 * server handles is written into a synchronized StringWriter, so tests can assert which requests
 * were made. The constructor creates the program's registry key, starts the server and points the
 * serverhost setting at it. It also installs a fallback that closes any dialog left open for over
 * 30 seconds. Tests call private handlers through Ui.Call or reflection and answer dialogs with
 * callbacks keyed by form class name. They read results from static settings singletons, the
 * request log and outbox.txt. Dispose puts back the captured Utility.CommonService and stops the
 * server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using PageOne.Forms;
using RalleNix.Controls;
using RalleNix.Controls.DataEntry;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;
using RalleNix.Server.Supercall;
using Xunit;

namespace Express.Tests
{
    /// <summary>
    /// PageOne: the first run, Update all, and the Inbox, Call Now and Share screens, driven through the forms'
    /// own menus, keys and dialogs against the in-process replacement.
    /// </summary>
    [Collection("ContentServer")]
    public class PageOneTests : IDisposable
    {
        /// <summary>
        /// Instance members of either visibility; static fields are looked up elsewhere with their
        /// own flags.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        readonly ContentServer.Server server = new ContentServer.Server(null);
        /// <summary>
        /// Wrapped in TextWriter.Synchronized before being handed to the server, so writes from the
        /// server's threads and the test's reads of it are serialized.
        /// </summary>
        readonly StringWriter requests = new StringWriter();
        readonly DialogWatch dialogWatch = new DialogWatch();
        /// <summary>
        /// The time each open form was first seen by the fallback. Forms are keys, so a reopened
        /// dialog, which is a new instance, starts its own 30-second clock.
        /// </summary>
        readonly Dictionary<Form, DateTime> dialogsSeen = new Dictionary<Form, DateTime>();
        /// <summary>
        /// Captured when the test instance is built, before the test body runs, so Dispose can
        /// restore it.
        /// </summary>
        readonly IProvideCommonService commonService = Utility.CommonService;

        public PageOneTests()
        {
            // the device install creates the program's registry key
            Registry.LocalMachine.CreateSubKey(Utility.REG_WIRELESSEXPRESS).Close();
            server.Log = TextWriter.Synchronized(requests);
            server.Start(0);
            Configuration.InitializeProperties(new Dictionary<string, string> { { "serverhost", server.BaseUrl } });

            // a form left open for 30 seconds is closed, so a broken step fails the test instead of hanging it
            dialogWatch.Otherwise = open =>
            {
                // A form seen for the first time only has its time recorded. The callback returns
                // true only when it has closed the form itself.
                if (!dialogsSeen.ContainsKey(open))
                    dialogsSeen[open] = DateTime.Now;
                else if (DateTime.Now > dialogsSeen[open].AddSeconds(30))
                {
                    open.Close();
                    return true;
                }
                return false;
            };
        }

        public void Dispose()
        {
            dialogWatch.Dispose();
            Utility.CommonService = commonService;
            server.Stop();
        }

        [Fact]
        public void FirstRunSetsUpTheAccountAndTheNextStartGoesStraightToTheGrid()
        {
            // an empty install
            File.Delete(CacheFileTool.CalcPreferencesFileName("express"));
            File.Delete(CacheFileTool.CalcPreferencesFileName("home"));
            ExpressSettings.ZIP = string.Empty;

            // Kept in a variable because the same answer is registered again for the second
            // account setup below.
            Action<Form> newAccount = account =>
            {
                // the e-mail row is open for typing; then the postal code row
                RenderedControl rc = (RenderedControl)account.GetType().GetField("rcNewAccount", Any).GetValue(account);
                // Text is set on the edit control and the edit is ended to commit the e-mail,
                // before the postal code row is selected and opened for editing.
                rc.control.Text = "ann@example.com";
                rc.EndEditMode();
                rc.SelectedNdx = 1;
                rc.BeginEditMode(0);
                rc.control.Text = "02108";
                Ui.Call(account, "menuOK_Click");
            };
            dialogWatch.Answers["NewAccountForm"] = newAccount;
            dialogWatch.Answers["ShellPluginForm"] = home =>
            {
                // Done on the home screen choice, and Yes to the daily update it may ask for next
                Ui.Call(home, "menuLeft_Click");
                // After the first Left, the view is checked by its enum name. A second Left is
                // sent only when the form has moved on to AutoUpdate.
                if (home.GetType().GetField("ViewType", Any).GetValue(home).ToString() == "AutoUpdate")
                    Ui.Call(home, "menuLeft_Click");
            };

            // The asserts expect 1 from this run, which sets up the account, and 0 from the next
            // start, which asks nothing.
            Assert.Equal(1, Utility.InitializeExpress(false));

            // The account creation request must appear in the server's request log.
            Assert.Contains("c=1_ACC_create", requests.ToString());
            Assert.Equal("02108", ExpressSettings.ZIP);
            Assert.Equal("ann@example.com", ExpressSettings.EMail);
            // the channels the account's preferences register fill the grid
            Assert.NotNull(ExpressSettings.Instance.GetPlugin("NEWS"));
            Assert.NotNull(ExpressSettings.Instance.GetPlugin("WEATHER"));
            Assert.True(File.Exists(CacheFileTool.CalcPreferencesFileName("express")));

            // the next start asks nothing
            dialogWatch.Answers["NewAccountForm"] = account => account.Close();
            dialogWatch.Answers["ShellPluginForm"] = home => home.Close();
            Assert.Equal(0, Utility.InitializeExpress(false));
            // Both answers are still registered, which the test reads as neither dialog having
            // been shown on this start.
            Assert.Equal(2, dialogWatch.Answers.Count);

            // settings saved on another device are reset and the account set up again, each channel registered once
            int plugins = ExpressSettings.Plugins.Count;
            typeof(ExpressSettings).GetField("CachedDeviceId", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, "another device");
            new CacheFileTool(CacheFileTool.CalcPreferencesFileName("express")).Save(ExpressSettings.Instance);
            dialogWatch.Answers["NewAccountForm"] = newAccount;
            Assert.Equal(1, Utility.InitializeExpress(false));
            Assert.Equal(plugins, ExpressSettings.Plugins.Count);
        }

        [Fact]
        public void UpdateAllFetchesEveryChannelSavesTheCachesAndFillsTheTicker()
        {
            // a new install: its weather locations are the account's
            File.Delete(CacheFileTool.CalcCacheFileName("weather"));
            // The location handler's private singleton and cache flag are reset by reflection, so
            // the weather locations are built again after the weather cache is deleted.
            typeof(RalleNix.Handler_Support.LocationListHandler).GetField("_Instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            typeof(RalleNix.Handler_Support.LocationListHandler).GetField("LoadedFromCache", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
            CreateAccount();
            File.Delete(CacheFileTool.CalcCacheFileName("news"));
            // The news settings reload from the deleted cache, and the proxy's stories are
            // cleared, so any TOP stories afterwards come from this update.
            NewsSettings.Instance.LoadFromCache();
            NewsSettings.proxy.Stories.Clear();

            List<string> shown = new List<string>();
            using (MainForm form = new MainForm())
            {
                // Reading Handle creates the window without showing the form.
                IntPtr handle = form.Handle;
                AnswerMessageBox(shown);
                Ui.Call(form, "menuItemUpdate_Click");
                Ui.WaitForServer(form);
                // No message box was recorded, so Update all reported nothing to the user.
                Assert.Empty(shown);

                string log = requests.ToString();
                // Each request code must appear in the server log after the update.
                foreach (string feed in new[] { "NEWS_n_apf", "WEA_w_wf", "STI_s_i", "UCL_n_ucl", "SPO_bs_nfl" })
                    Assert.Contains(feed, log);

                List<NewsItem> top = NewsSettings.proxy.GetItemsForCategory("TOP");
                Assert.NotEmpty(top);
                // the ticker: a heading, then the top stories
                List<object> ticker = TickerItems(form);
                // The ticker holds a heading followed by the TOP stories: with 5 stories it
                // carries 6 items, and item 1 must be the same object as TOP's first story.
                Assert.Equal(top.Count + 1, ticker.Count);
                Assert.Same(top[0], ticker[1]);

                // the caches are saved in the background
                DateTime end = DateTime.Now.AddSeconds(10);
                while (!File.Exists(CacheFileTool.CalcCacheFileName("news")) && DateTime.Now < end)
                    Thread.Sleep(50);
                Assert.True(File.Exists(CacheFileTool.CalcCacheFileName("news")));
            }
        }

        [Fact]
        public void InboxShowsAnAlertMarksItReadAndOpensItsChannel()
        {
            CreateAccount();
            // Cleared so the two alerts asserted next are the ones the server returns.
            AlertSettings.Instance.Items.Clear();
            // A MainForm is created because the channel to open is read from its private
            // ChannelAlias field after the inbox closes.
            using (MainForm main = new MainForm())
            using (AlertsForm form = new AlertsForm())
            {
                form.Show();
                Ui.Pump();
                Ui.Call(form, "menuItemUpdate_Click");
                Ui.WaitForServer(form);
                Assert.Equal(new[] { "Welcome to Express", "Currency converter" },
                    AlertSettings.Instance.Items.ConvertAll(a => a.Title).ToArray());

                // Return opens the first alert, which must then be marked read; its command bar's
                // first item offers its channel.
                Ui.Key(form, Keys.Return);
                Assert.Equal(AlertsForm.ViewTypes.Alert, form.ViewType);
                AlertItem shown = form.ctrlAlertsViewer.Item;
                Assert.Equal("Welcome to Express", shown.Title);
                Assert.True(shown.Read);
                TuxedoCommandBar bar = (TuxedoCommandBar)form.GetType().GetField("CommandBar", Any).GetValue(form);
                Assert.Equal("Open News", bar.CmdBarItems[0].Text);

                // the channel opens once the inbox has closed
                Ui.Call(form, "CommandBar_CommandBarItemClicked", new TuxedoCommandBarEventArgs(bar.CmdBarItems[0]));
                // Pumping lets the channel open, which the test expects only after the inbox has
                // closed.
                Ui.Pump();
                Assert.False(form.Visible);
                Assert.Equal("NEWS", typeof(MainForm).GetField("ChannelAlias", Any).GetValue(main));
            }
        }

        [Fact]
        public void CallNowShowsTheDetailsAndDialsTheNumber()
        {
            // the refresh the cache starts by itself on first use is let finish first
            CallNowCache.Unload();
            File.Delete(CacheFileTool.CalcCacheFileName("callnow"));
            CallNowCache cache = CallNowCache.Instance;
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!File.Exists(CacheFileTool.CalcCacheFileName("callnow")) && DateTime.Now < end)
                Thread.Sleep(50);

            using (CallNowForm form = new CallNowForm())
            {
                form.Show();
                Ui.Pump();
                Ui.Call(form, "menuItemUpdate_Click");
                Ui.WaitForServer(form);
                // the expired entry is not offered
                Assert.Equal(new[] { "101", "102", "103", "104", "105" }, cache.Items.ConvertAll(i => i.ListID).ToArray());

                Ui.Key(form, Keys.Return);
                Assert.Equal(CallNowForm.ViewTypes.CallNowItem, form.ViewType);
                CallNowItem item = cache.Items[0];
                Assert.Equal(new System.Drawing.Size(120, 60), item.Detail.Image.Size);
                Ui.Call(form, "menuItemMoreInfo_Click");
                Assert.Equal(CallNowForm.ViewTypes.CallNowInfo, form.ViewType);
                Assert.StartsWith("Roadside Assistance covers towing", item.Detail.LongDesc);

                // Only what Call appends to outbox.txt is checked; the dialled number is sent with
                // digits only.
                int before = Outbox().Length;
                Ui.Call(form, "menuItemCall_Click");
                Assert.Contains("Call dialled\nNumber: 18005550142\n", Outbox().Substring(before));
            }
        }

        [Fact]
        public void ShareAsksForANumberThenTextsTheInvitation()
        {
            List<string> shown = new List<string>();
            using (ShareForm form = new ShareForm())
            {
                form.Show();
                Ui.Pump();
                // The first Share is pressed with no number entered; the box it shows is recorded.
                AnswerMessageBox(shown);
                Ui.Call(form, "menuItemShare_Click");
                Assert.Equal(new[] { PageOne.Data.Strings.PhoneNumeberMsg }, shown.ToArray());

                // the number row is open for typing again; the sender's name below it
                form.ctrlShareFENBENIX.rfData.control.Text = "617-555-0123";
                form.ctrlShareFENBENIX.rfFrom.StrFieldValue = "Ann";
                int before = Outbox().Length;
                // Registered again before the second Share, so its confirmation lands at shown[1].
                AnswerMessageBox(shown);
                Ui.Call(form, "menuItemShare_Click");

                string sent = Outbox().Substring(before);
                // The typed number 617-555-0123 is sent as 6175550123, while the confirmation
                // repeats it as typed. Afterwards the phone number row is cleared.
                Assert.Contains("SMS sent\nTo: 6175550123\n", sent);
                Assert.Contains("Ann has given you " + SharedStrings.AppName + " news & sports.", sent);
                Assert.Equal(PageOne.Data.Strings.MessageSentTo + "617-555-0123", shown[1]);
                Assert.Equal(string.Empty, form.ctrlShareFENBENIX.rfPhoneNumber.StrFieldValue);
            }
        }

        [Fact]
        public void CheckForUpgradesDownloadsTheNewVersionAndOpensItsInstaller()
        {
            CreateAccount();
            // The version is set on the server, and the last check moved to MinValue so that a
            // check runs now.
            server.UpgradeVersion = "99.0.0";
            ExpressSettings.UpgradeLastChecked = DateTime.MinValue;
            string upgrades = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "upgrades");
            // Deleted so the wait loop below can only succeed on a file written by this run.
            File.Delete(Path.Combine(upgrades, "installs.txt"));

            List<string> shown = new List<string>();
            using (MainForm form = new MainForm())
            {
                IntPtr handle = form.Handle;
                // Yes to the offer, then OK to "download complete"
                dialogWatch.Answers["MessageBoxForm"] = offer =>
                {
                    offer.DialogResult = DialogResult.Yes;
                    AnswerMessageBox(shown);
                };
                Ui.Call(form, "menuItemUpgradeCheck_Click");
                Ui.WaitForServer(form);
                Assert.Equal(new[] { PageOne.Data.Strings.DownloadCompleteMsg + "PageOne.cab" }, shown.ToArray());
            }

            // the installer (stand-in) was opened on the download, and the offer is cleared
            string installs = Path.Combine(upgrades, "installs.txt");
            // Polls for up to 20 seconds for the installer's record, which must hold the path
            // CalcUpgradeFilePathName gives for the cab.
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!File.Exists(installs) && DateTime.Now < end)
                Thread.Sleep(50);
            Assert.Equal(PageOne.Upgrades.UpgradeManager.CalcUpgradeFilePathName("PageOne.cab"), File.ReadAllText(installs).Trim());
            Assert.Equal(string.Empty, ExpressSettings.UpgradeURL);
        }

        /// <summary>Exit during a check for upgrades, answered Yes to stop it: PageOne closes once the check has ended.</summary>
        [Fact]
        public void ExitDuringACheckForUpgradesClosesOnceTheCheckEnds()
        {
            CreateAccount();
            // Replaces the request log for this test. The test waits on Reached for up to 10
            // seconds before closing the form, and calls Release in finally so the held request
            // always goes on, even when an assert throws.
            HeldRequestLog log = new HeldRequestLog("UPG_check");
            server.Log = log;
            using (MainForm form = new MainForm())
            {
                IntPtr handle = form.Handle;
                // Yes to "an update is running, stop it?"
                dialogWatch.Answers["MessageBoxForm"] = box => box.DialogResult = DialogResult.Yes;
                try
                {
                    Ui.Call(form, "menuItemUpgradeCheck_Click");
                    Assert.True(log.Reached.WaitOne(10000));
                    // Close comes while the check is still running, and its message box must take
                    // the Yes answer before Close returns.
                    form.Close();
                    Assert.False(dialogWatch.Answers.ContainsKey("MessageBoxForm"));
                }
                finally
                {
                    log.Release();
                }
                // Once the check has ended, the form must have closed and been disposed.
                Ui.WaitForServer(form);
                Assert.True(form.IsDisposed);
            }
        }

        /// <summary>A progress bar closed with its screen before its request ends: the request's thread ends quietly.</summary>
        [Fact]
        public void ARequestWhoseProgressBarIsClosedEndsQuietly()
        {
            RalleNix.Server.ProxyServerProgressControl progress = new RalleNix.Server.ProxyServerProgressControl(
                new SupercallProxyServer(), false, RalleNix.Server.ProxyServerProgressControl.ProxyTypes.DownloadFile);
            // Handle creates the control's window, and the control is then disposed before Process
            // runs.
            IntPtr handle = progress.Handle;
            progress.Dispose();

            Exception thrown = null;
            // Process runs on its own thread, as a request would. Reflection wraps any exception
            // in TargetInvocationException, so the inner one is kept, and the join must finish
            // within 10 seconds.
            Thread worker = new Thread(() =>
            {
                try { progress.GetType().GetMethod("Process", Any).Invoke(progress, null); }
                catch (TargetInvocationException e) { thrown = e.InnerException; }
            });
            worker.Start();
            Assert.True(worker.Join(10000));
            Assert.Null(thrown);
        }

        /// <summary>An account made by the program's own account creation, as AutoUpdate's tests make it.</summary>
        static void CreateAccount()
        {
            // Instance is read first so the settings singleton exists before ZIP is set.
            ExpressSettings settings = ExpressSettings.Instance;
            ExpressSettings.ZIP = "02108";
            SupercallProxyServer proxy = new SupercallProxyServer(true);
            proxy.Items.Add(new SupercallAccountCreation());
            proxy.Process(false);
            // && evaluates ProcessResponse only after Success is true.
            Assert.True(proxy.Success && proxy.ProcessResponse());
            // the account's daily batch has run today
            ExpressSettings.DailyLastUpdated = DateTime.Now;
        }

        void AnswerMessageBox(List<string> shown)
        {
            // Records the box's text and answers OK, so a test can assert on every message shown.
            dialogWatch.Answers["MessageBoxForm"] = box =>
            {
                shown.Add(Ui.MessageText(box));
                box.DialogResult = DialogResult.OK;
            };
        }

        /// <summary>What the news ticker carries: the stories handed to it, or the messages it has split them into.</summary>
        static List<object> TickerItems(MainForm form)
        {
            // Reads the ticker's private fields. A non-null SourceMessageList means the stories
            // have not yet been split into messages, and it is returned as is.
            VerticalTickerControl ticker = (VerticalTickerControl)typeof(MainForm).GetField("NewsTicker", Any).GetValue(form);
            List<object> items = new List<object>();
            List<ISupportGetTickerText> pending = (List<ISupportGetTickerText>)typeof(VerticalTickerControl)
                .GetField("SourceMessageList", Any).GetValue(ticker);
            if (pending != null)
            {
                items.AddRange(pending);
                return items;
            }
            // Otherwise each message's objKey is collected, dropping a key equal by reference to
            // the previous one. Keys A, A, B give A, B: one entry per source item.
            foreach (object message in (System.Collections.IEnumerable)typeof(VerticalTickerControl).GetField("listMessages", Any).GetValue(ticker))
            {
                object key = message.GetType().GetField("objKey").GetValue(message);
                if (items.Count == 0 || items[items.Count - 1] != key)
                    items.Add(key);
            }
            return items;
        }

        static string Outbox()
        {
            string outbox = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "outbox.txt");
            // No file yields an empty string, so a before-length of 0 still works.
            return File.Exists(outbox) ? File.ReadAllText(outbox) : string.Empty;
        }
    }
}
