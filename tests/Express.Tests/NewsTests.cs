/*
 * Drives the News channel's main form end to end through xUnit against an in-process content
 * server. xUnit builds a new instance for each test, so the constructor runs for every test. It
 * starts the server and points the serverhost setting at it. It then deletes the news preferences
 * and cache files, resets the static NewsSettings to first-start values and opens the form. Tests
 * act only through the form's private key, menu and dialog handlers, reached by reflection or the
 * Ui helper. They read results from the static NewsSettings.proxy and from the form's private
 * handler fields. Dialogs are answered by callbacks in dialogWatch.Answers, keyed by the dialog's
 * class name and registered before the step that opens them. Dispose closes the form through its
 * PageOne handler and then stops the server.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using RalleNix.Data;
using RalleNix.Forms;
using RalleNix.Handler_Support;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;
using RalleNix.Server;
using Xunit;

namespace Express.Tests
{
    /// <summary>
    /// The News channel as PageOne opens it (News.Forms.MainForm), for a new user with no stories yet,
    /// driven through the form's own keys, menus and dialogs against the in-process replacement.
    /// </summary>
    [Collection("ContentServer")]
    public class NewsTests : IDisposable
    {
        /// <summary>
        /// Matches instance members of either visibility, so GetField and GetMethod reach the
        /// forms' private handlers and fields; static members are not matched by these flags.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Each test instance owns its own server, so no test sees another test's server state.
        /// </summary>
        readonly ContentServer.Server server = new ContentServer.Server(null);
        readonly DialogWatch dialogWatch = new DialogWatch();
        /// <summary>
        /// Not readonly: the settings test closes this form and opens a new one to imitate a
        /// restart.
        /// </summary>
        News.Forms.MainForm form;

        public NewsTests()
        {
            // Start is called before InitializeProperties because the configured host is read back
            // from BaseUrl, which carries the address the server actually started on.
            server.Start(0);
            Configuration.InitializeProperties(new Dictionary<string, string> { { "serverhost", server.BaseUrl } });
            // the account's daily batch has run today
            ExpressSettings.DailyLastUpdated = DateTime.Now;

            // Order matters: the loaded settings are dropped and both news files deleted before
            // the statics are reset and the form opens, so the form starts as a new user with no
            // stored preferences or stories.
            NewsSettings.Unload();
            File.Delete(CacheFileTool.CalcPreferencesFileName("news"));
            File.Delete(CacheFileTool.CalcCacheFileName("news"));
            StartProcessAfresh();


            form = OpenNews();
        }

        public void Dispose()
        {
            // Teardown runs in order: the watch first, then the form (whose PageOne handler
            // saves), then the server the form has been talking to.
            dialogWatch.Dispose();
            CloseNews();
            server.Stop();
        }

        [Fact]
        public void EmptyCategoryOffersUpdateThenCategoriesAndStoriesAreReadInTurn()
        {
            // Captures the text of the box the first Return brings up; answering Yes makes that
            // box start the update.
            string offer = null;
            dialogWatch.Answers["MessageBoxForm"] = box =>
            {
                offer = Ui.MessageText(box);
                box.DialogResult = DialogResult.Yes;
            };
            // The category list is still empty here, so Return brings up the update offer instead
            // of opening a category.
            Key(Keys.Return);
            WaitForServer();
            Assert.Equal(News.Data.Strings.UpdateNowMsg, offer);
            Assert.Equal(News.Forms.MainForm.ViewTypes.Categories, form.ViewType);
            Assert.Equal(new[] { "TOP", "US", "INTL", "REDNEWS", "FEATURES", "POLITICS", "TECHNOLOGY", "STRANGE", "HEALTH", "SCIENCE" },
                CategoriesShown());
            // five stories asked per category: Top News holds six
            Assert.Equal(new[] { 5, 5 }, UnreadAndTotal("TOP"));

            // The first Return opens the selected row, TOP, and the second opens its first story.
            // Opening a story marks it read, so TOP goes from 5 unread of 5 to 4 of 5.
            Key(Keys.Return);
            Assert.Equal(News.Forms.MainForm.ViewTypes.Category, form.ViewType);
            Key(Keys.Return);
            Assert.Equal(News.Forms.MainForm.ViewTypes.Story, form.ViewType);
            Assert.Equal("Storm system brings heavy rain to the Gulf Coast", StoryShown().Title);
            Assert.Equal(new[] { 4, 5 }, UnreadAndTotal("TOP"));

            // Back, the next story, Back, the previous one
            form.Close();
            // Close in the story view goes back to the category's list. Here it reaches the second
            // story (unread 3), and then the first again, which was already read, so the count
            // stays at 3 of 5.
            Key(Keys.Down);
            Key(Keys.Return);
            Assert.Equal("Airlines add winter flights as holiday travel picks up", StoryShown().Title);
            form.Close();
            Key(Keys.Up);
            Key(Keys.Return);
            Assert.Equal("Storm system brings heavy rain to the Gulf Coast", StoryShown().Title);
            Assert.Equal(new[] { 3, 5 }, UnreadAndTotal("TOP"));

            // Mark all read: in a category that category, in the category list every one
            form.Close();
            // In the category view, Mark all read clears only TOP (0 of 5), and US keeps its 3 of
            // 3. From the category list the same handler also clears US.
            Menu("menuMarkAllRead_Click");
            Assert.Equal(new[] { 0, 5 }, UnreadAndTotal("TOP"));
            Assert.Equal(new[] { 3, 3 }, UnreadAndTotal("US"));
            form.Close();
            Assert.Equal(News.Forms.MainForm.ViewTypes.Categories, form.ViewType);
            Menu("menuMarkAllRead_Click");
            Assert.Equal(new[] { 0, 3 }, UnreadAndTotal("US"));
        }

        [Fact]
        public void SummaryGetsItsFullStoryAndImage()
        {
            // The update is started from the menu, so no offer box appears and no answer is
            // needed.
            Menu("menuUpdate_Click");
            WaitForServer();
            Key(Keys.Return);
            Key(Keys.Return);
            // The same NewsItem reference is checked again after Full story, so the test requires
            // the download to fill in this item rather than replace it.
            NewsItem story = StoryShown();
            Assert.True(story.Summary);
            Assert.DoesNotContain("Forecasters", story.Story);

            Menu("menuFullStory_Click");
            WaitForServer();
            Assert.False(story.Summary);
            Assert.Contains("Forecasters said the system would drift east", story.Story);

            Image shown = null;
            string credit = null;
            // The viewer's image and credit are read before it closes; the asserts run after
            // WaitForServer.
            dialogWatch.Answers["ImageViewerForm"] = viewer =>
            {
                shown = ((ImageViewerForm)viewer).Image;
                credit = ((ImageViewerForm)viewer).Credit;
                viewer.Close();
            };
            Menu("menuNewsImage_Click");
            WaitForServer();
            Assert.Equal(new Size(320, 240), shown.Size);
            Assert.Equal("AP Photo/Dana Whitfield", credit);
        }

        [Fact]
        public void FullStoryShowsItsOwnCommandBarAndATapDoesWhatItShows()
        {
            Menu("menuUpdate_Click");
            WaitForServer();
            // Return, Down, Return opens TOP's second story, the one the bar comment below
            // describes.
            Key(Keys.Return);
            Key(Keys.Down);
            Key(Keys.Return);
            // a summary without image (Back Full Mail PageOne), then its full story: Back Mail PageOne
            Menu("menuFullStory_Click");
            WaitForServer();

            // a tap in the middle of the bar: Mail
            bool mailed = false;
            dialogWatch.Answers["OutlookEMailForm"] = mail =>
            {
                mailed = true;
                mail.Close();
            };
            // A tap is sent as OnMouseDown followed by OnMouseUp at the bar's centre; for a
            // 240-pixel bar x is 120. With the three items Back, Mail and PageOne, the centre
            // falls on Mail, which opens the mail dialog.
            Control bar = (Control)form.GetType().GetField("CommandBar", Any).GetValue(form);
            MouseEventArgs middle = new MouseEventArgs(MouseButtons.Left, 1, bar.Width / 2, bar.Height / 2, 0);
            bar.GetType().GetMethod("OnMouseDown", Any).Invoke(bar, new object[] { middle });
            bar.GetType().GetMethod("OnMouseUp", Any).Invoke(bar, new object[] { middle });
            Assert.True(mailed);
        }

        [Fact]
        public void StoryIsMailedThroughTheDeviceAccount()
        {
            Menu("menuUpdate_Click");
            WaitForServer();
            Key(Keys.Return);
            Key(Keys.Down);
            Key(Keys.Return);
            NewsItem story = StoryShown();

            // outbox.txt can already hold earlier tests' output, so only the text past its length
            // before this step is checked.
            string outbox = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "outbox.txt");
            int before = File.Exists(outbox) ? File.ReadAllText(outbox).Length : 0;
            dialogWatch.Answers["OutlookEMailForm"] = mail =>
            {
                ((OutlookEMailForm)mail).rfTo.StrFieldValue = "reader@example.com";
                // Send is invoked directly on the mail dialog's handler once the recipient is
                // filled in, while the dialog is open during the menu call.
                mail.GetType().GetMethod("menuSend_Click", Any).Invoke(mail, new object[] { mail, EventArgs.Empty });
            };
            Menu("menuEMailStory_Click");

            // The mail is sent before Menu returns, so the appended text can be read straight
            // away.
            string sent = File.ReadAllText(outbox).Substring(before);
            Assert.Contains("To: reader@example.com\n", sent);
            Assert.Contains("Subject: Airlines add winter flights as holiday travel picks up\n", sent);
            Assert.Contains(story.Story, sent);
        }

        [Fact]
        public void SettingsAreKeptAfterRestartAndAskedForByTheNextUpdate()
        {
            dialogWatch.Answers["NewsSettingsForm"] = settings =>
            {
                // General page: 3 stories per category, full stories
                SettingsKey(settings, Keys.Return);
                SettingsCombo(settings).SelectedIndex = 0;
                SettingsKey(settings, Keys.Down);
                SettingsKey(settings, Keys.Return);
                SettingsCombo(settings).SelectedIndex = 0;
                // Categories page, from the tab's menu: Science off
                SettingsKey(settings, Keys.Up);
                SettingsKey(settings, Keys.Up);
                SettingsKey(settings, Keys.Return);
                SettingsKey(settings, Keys.Down);
                SettingsKey(settings, Keys.Return);
                // Nine Downs move from TOP, the first of the ten categories, to SCIENCE, the
                // tenth; Return there turns it off.
                for (int i = 0; i < 9; i++)
                    SettingsKey(settings, Keys.Down);
                SettingsKey(settings, Keys.Return);
                settings.GetType().GetMethod("menuSave_Click", Any).Invoke(settings, new object[] { settings, EventArgs.Empty });
            };
            Menu("menuNewsSettings_Click");
            Assert.DoesNotContain("SCIENCE", CategoriesShown());

            // Imitates a restart. Closing saves, Unload drops the loaded settings, and
            // StartProcessAfresh restores defaults (every category on, 5 stories, summaries). The
            // state asserted next can then come only from the saved preferences.
            CloseNews();
            NewsSettings.Unload();
            StartProcessAfresh();
            form = OpenNews();

            Assert.Equal(new[] { "TOP", "US", "INTL", "REDNEWS", "FEATURES", "POLITICS", "TECHNOLOGY", "STRANGE", "HEALTH" },
                CategoriesShown());
            Menu("menuUpdate_Click");
            WaitForServer();
            // 3 of 3 follows from the saved NumStories of 3; every story is new, so all are
            // unread.
            Assert.Equal(new[] { 3, 3 }, UnreadAndTotal("TOP"));
            // SCIENCE being empty shows the update did not fetch the category that was turned off.
            Assert.Empty(NewsSettings.proxy.GetItemsForCategory("SCIENCE"));
            NewsItem first = NewsSettings.proxy.GetItemsForCategory("TOP")[0];
            Assert.False(first.Summary);
            Assert.Contains("Forecasters said the system would drift east", first.Story);
        }

        /// <summary>What a new process holds before it reads the news preferences and cache.</summary>
        static void StartProcessAfresh()
        {
            // The defaults of a new install: every category on, five stories per category and
            // summaries only. DateLastUpdated is MinValue, so nothing counts as updated yet.
            NewsSettings.TopNews = NewsSettings.USNews = NewsSettings.WorldNews = NewsSettings.ReadRed = true;
            NewsSettings.FeatureStories = NewsSettings.Politics = NewsSettings.Technology = true;
            NewsSettings.StrangeNews = NewsSettings.HealthAndWellness = NewsSettings.Science = true;
            NewsSettings.NumStories = 5;
            NewsSettings.SummaryOnly = true;
            NewsSettings.DateLastUpdated = DateTime.MinValue;
            // A new proxy, so no stories from a previous test remain in memory.
            NewsSettings.proxy = new NewsProxyServer();
        }

        static News.Forms.MainForm OpenNews()
        {
            News.Forms.MainForm news = new News.Forms.MainForm();
            news.Show();
            // The message pump runs so the form's load work completes before the test sends keys.
            Ui.Pump();
            return news;
        }

        /// <summary>The PageOne button: the form closes and saves the settings and stories.</summary>
        void CloseNews()
        {
            // The PageOne handler saves, and then the form is disposed explicitly and pending
            // messages are pumped.
            Menu("menuPageOne_Click");
            form.Dispose();
            Ui.Pump();
        }

        void Key(Keys key) => Ui.Key(form, key);

        void Menu(string handler) => Ui.Call(form, handler);

        static void SettingsKey(Form settings, Keys key)
        {
            // Calls the settings form's KeyDown handler directly, so keys reach it without the
            // form having focus.
            settings.GetType().GetMethod("NewsSettingsForm_KeyDown", Any).Invoke(settings, new object[] { settings, new KeyEventArgs(key) });
        }

        /// <summary>The combo box the General page opens on its selected field.</summary>
        static ComboBox SettingsCombo(Form settings)
        {
            // Returns the first ComboBox among the page's child controls, or null when no row is
            // open for editing.
            Control page = (Control)settings.GetType().GetField("rcNewsSettings", Any).GetValue(settings);
            foreach (Control c in page.Controls)
            {
                if (c is ComboBox)
                    return (ComboBox)c;
            }
            return null;
        }

        void WaitForServer() => Ui.WaitForServer(form);

        /// <summary>The category IDs of the rows of the category list, top to bottom (the ad row has none).</summary>
        List<string> CategoriesShown()
        {
            // Walks the rendered list by moving the selection. It goes up to the top, then down
            // row by row, collecting IDs from CategoryItem rows only.
            ISupportRenderedList list = (ISupportRenderedList)form.GetType().GetField("CategoryListHandler", Any).GetValue(form);
            int selected = list.GetSelectedIndex();
            while (list.MoveUp())
            {
            }
            List<string> ids = new List<string>();
            do
            {
                CategoryItem item = list.GetSelectedItem() as CategoryItem;
                if (item != null)
                    ids.Add(item.CategoryID);
            } while (list.MoveDown());
            // After the walk the selection sits on the last row, and it is moved back up to where
            // it started. Tests press Return after calling this helper, for example to open TOP.
            while (list.GetSelectedIndex() > selected)
                list.MoveUp();
            return ids;
        }

        /// <summary>What a category's row shows: (unread/total).</summary>
        static int[] UnreadAndTotal(string category)
        {
            int unread = 0;
            // The proxy fills unread through the ref argument, and total is the length of the
            // returned list.
            int total = NewsSettings.proxy.GetItemsForCategory(category, ref unread).Count;
            return new[] { unread, total };
        }

        NewsItem StoryShown()
        {
            return ((StoryHandler)form.GetType().GetField("StoryViewerHandler", Any).GetValue(form)).Story;
        }
    }
}
