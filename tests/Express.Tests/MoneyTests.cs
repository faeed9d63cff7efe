/*
 * Drives the money main form, shown modeless, against an in-process content server. The
 * constructor clears the money cache and reloads settings, then seeds a two-stock portfolio with
 * all news on and portfolio auto update off. Tests open the form through Open, with an optional
 * stock to start on. They act through keys, private menu handlers called by name and DialogWatch
 * answers, waiting on the server where a request runs. UpdateMoney fetches quotes and news through
 * the settings alone, without the form. Dispose leaves the form through its PageOne handler, then
 * restores the settings and stops the server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using RalleNix.Controls;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;
using RalleNix.Server.Supercall;
using Xunit;

namespace Express.Tests
{
    /// <summary>
    /// The Money channel as PageOne opens it (Money.Forms.MainForm), for a user with the default
    /// portfolio MSFT and IBM and no quotes yet, driven through the form's own keys, menus and dialogs
    /// against the in-process replacement. The MONEY channel is bought through the billing stand-in
    /// (Premium.Buy) unless a test says otherwise, so ChannelManagement lets it launch and update.
    /// </summary>
    [Collection("ContentServer")]
    public class MoneyTests : IDisposable
    {
        /// <summary>
        /// Reflection flags for calling the settings form's private handlers and reading its list
        /// control.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        readonly ContentServer.Server server = new ContentServer.Server(null);
        readonly DialogWatch dialogWatch = new DialogWatch();
        readonly ChannelItem money;
        /// <summary>
        /// Set by Open; null means no form was opened, so Dispose has nothing to close.
        /// </summary>
        Money.Forms.MainForm form;

        public MoneyTests()
        {
            server.Start(0);
            Configuration.InitializeProperties(new Dictionary<string, string> { { "serverhost", server.BaseUrl } });
            // the account's daily batch has run today
            ExpressSettings settings = ExpressSettings.Instance;
            ExpressSettings.DailyLastUpdated = DateTime.Now;

            money = ChannelManagement.Instance.GetChannel("MONEY");
            money.PurchaseExpiration = 0;
            // After the reset to 0 the purchase is made afresh. Tests that zero PurchaseExpiration
            // again run without the channel.
            Premium.Buy(server, "MONEY");

            // Unloading drops the loaded settings and the cache file is deleted, so nothing from
            // an earlier test is read back.
            MoneySettings.Unload();
            string cache = CacheFileTool.CalcCacheFileName("money");
            if (File.Exists(cache))
                File.Delete(cache);
            // All three news rows are on, so the entry list starts as stocks, market, business,
            // Burns.
            MoneySettings.MarketNews = MoneySettings.BusinessNews = MoneySettings.BurnsNews = true;
            MoneySettings.AutoUpdatePortfolio = false;
            MoneySettings.Instance.Items.Add(new StockItem("MSFT"));
            // MSFT comes first and IBM second, the order the Symbols assertions expect.
            MoneySettings.Instance.Items.Add(new StockItem("IBM"));
        }

        public void Dispose()
        {
            dialogWatch.Dispose();
            if (form != null)
            {
                // Leaves through the PageOne handler before disposing; Pump lets the messages that
                // leaving posted run.
                Menu("menuPageOne_Click");
                form.Dispose();
                Ui.Pump();
            }
            money.PurchaseExpiration = 0;
            // Settings tests switch news off; the flags are restored before the settings are
            // unloaded.
            MoneySettings.MarketNews = MoneySettings.BusinessNews = MoneySettings.BurnsNews = true;
            MoneySettings.Unload();
            server.Stop();
        }

        [Fact]
        public void UpdateBringsQuotesWithTheirChangeAndTheMoneyNews()
        {
            Open(null);
            // The Update menu handler starts the request and WaitForServer waits until it is done.
            Menu("menuUpdate_Click");
            WaitForServer();

            MoneySettings settings = MoneySettings.Instance;
            Assert.Equal(new[] { "MSFT", "IBM" }, Symbols());
            // change = last trade - previous close
            Assert.Equal(28.50, settings.Items[0].Trade);
            // Change is last trade minus previous close: 28.50 - 28.12 = 0.38.
            Assert.Equal(0.38, settings.Items[0].Change, 6);
            // a gain's percent is of the previous close
            Assert.Equal(0.38 / 28.12, settings.Items[0].PercentChange, 6);
            Assert.Equal(-1.20, settings.Items[1].Change, 6);
            Assert.Equal("International Business Machines", settings.Items[1].Company);
            Assert.Equal(10234.50, settings.DJ.Trade);
            Assert.Equal(-13.28, settings.NASDAQ.Change, 6);
            Assert.Equal(1187.44, settings.SP.Trade);

            // Each news category of the reply carries three items.
            Assert.Equal(3, settings.ProxyAP.GetItemsForCategory("MARKETS").Count);
            Assert.Equal(3, settings.ProxyAP.GetItemsForCategory("BUSINESS").Count);
            Assert.Equal(3, settings.ProxyUClick.GetItemsForCategory("BURNS").Count);
            Assert.Equal("Apple gains on strong holiday orders", settings.ProxyHotStocks.Stories[0].Title);
        }

        [Fact]
        public void WithoutTheMoneyChannelOnlyTheIndicesAreQuoted()
        {
            // Undoes the constructor's purchase, so the update runs as for a user without the
            // channel.
            money.PurchaseExpiration = 0;
            UpdateMoney();

            Assert.Equal(10234.50, MoneySettings.Instance.DJ.Trade);
            Assert.True(MoneySettings.Instance.SP.HasData());
            Assert.Equal(new[] { "MSFT", "IBM" }, Symbols());
            // The indices have data but the portfolio stocks do not, although they stay in the
            // list.
            Assert.False(MoneySettings.Instance.Items[0].HasData());
        }

        /// <summary>Without the Money channel, a stored stock that the quote reply carries is refreshed in place, its ask too.</summary>
        [Fact]
        public void WithoutTheMoneyChannelAStoredStockInTheQuotesIsRefreshedWhole()
        {
            money.PurchaseExpiration = 0;
            StockItem ibm = MoneySettings.Instance.Items[1];
            // the free quotes (STI_s_i) carrying IBM as money/quotes.txt has it
            Assert.True(new SupercallMoneyStocks().ProcessResponse("<STI_s_i>start~indicies-1~IBM~IBM~84.10~12/11/2026~4:00pm~-1.20~" +
                "83.90~85.42~85.30~7421900~84.08~84.12~71.85 - 99.10~85.25~International Business Machines~IBM.N~</STI_s_i>", new SupercallProxyServer()));
            Open(ibm);

            Assert.Equal(Money.Forms.MainForm.ViewTypes.STOCK_DETAIL, form.ViewType);
            ISupportStoryViewer detail = Shown<StoryViewerControl>().SupportStoryViewer;
            // The detail shows bid and ask lines from that reply, each ended by CR.
            Assert.Contains("Bid: $84.08\r", detail.GetStoryText());
            Assert.Contains("Ask: $84.12\r", detail.GetStoryText());
        }

        [Fact]
        public void TileOpensAnEmptyPortfolioUpdatedWithTheIndexTicker()
        {
            // An empty portfolio: the ticker is not shown until Return opens the portfolio and its
            // update runs.
            MoneySettings.Instance.Items.Clear();
            Open(null);
            Assert.Null(Shown<TickerControl>());

            Key(Keys.Return);
            WaitForServer();

            Assert.Equal(Money.Forms.MainForm.ViewTypes.STOCK_MAIN, form.ViewType);
            Assert.NotNull(Shown<TickerControl>());
            Assert.Equal(10234.50, MoneySettings.Instance.DJ.Trade);
            // The update brings the indices to the ticker but adds no stock to the empty
            // portfolio.
            Assert.Empty(MoneySettings.Instance.Items);
        }

        [Fact]
        public void InitialStockOpensOnItsDetail()
        {
            // Quotes are fetched first, so the stock has data and the form opens straight on its
            // detail.
            UpdateMoney();
            Open(MoneySettings.Instance.Items[1]);

            Assert.Equal(Money.Forms.MainForm.ViewTypes.STOCK_DETAIL, form.ViewType);
            ISupportStoryViewer detail = Shown<StoryViewerControl>().SupportStoryViewer;
            Assert.Equal("IBM International Business Machines", detail.GetStoryTitle());
            Assert.Contains("Last: $84.10\r", detail.GetStoryText());
            // -1.20 against a previous close of 84.10 + 1.20 = 85.30 gives -1.41%.
            Assert.Contains("Change: -1.20 (-1.41%)\r", detail.GetStoryText());
        }

        [Fact]
        public void StockWithoutDataIsUpdatedOnRequestThenShown()
        {
            string question = null;
            // The question is answered Yes, so the missing quote is fetched and the detail then
            // shown.
            dialogWatch.Answers["MessageBoxForm"] = box =>
            {
                question = MessageText(box);
                box.DialogResult = DialogResult.Yes;
            };
            Open(null);
            // Return opens the portfolio, Down selects IBM, Return opens the stock without data.
            Key(Keys.Return);
            Key(Keys.Down);
            Key(Keys.Return);
            WaitForServer();

            Assert.Equal("There is no cached data for IBM. Would you like to update it now?", question);
            Assert.Equal(Money.Forms.MainForm.ViewTypes.STOCK_DETAIL, form.ViewType);
            Assert.StartsWith("IBM ", Shown<StoryViewerControl>().SupportStoryViewer.GetStoryTitle());

            // Close on the detail steps back to the portfolio instead of closing the form.
            form.Close();
            Assert.Equal(Money.Forms.MainForm.ViewTypes.STOCK_MAIN, form.ViewType);
        }

        [Fact]
        public void SymbolsAreAddedFromACommaListWithAnUnknownAndAnEmptyEntry()
        {
            OpenPortfolio();
            Menu("menuAddSymbol_Click");
            Assert.Equal(Money.Forms.MainForm.ViewTypes.ADD_EDIT_STOCK, form.ViewType);
            // The entry is split on commas: the blank entry is dropped, the rest are upper-cased
            // and appended in order.
            Type("aapl, ,zzzz");
            Menu("menuSave_Click");
            WaitForServer();

            Assert.Equal(Money.Forms.MainForm.ViewTypes.STOCK_MAIN, form.ViewType);
            Assert.Equal(new[] { "MSFT", "IBM", "AAPL", "ZZZZ" }, Symbols());
            Assert.Equal(71.89, MoneySettings.Instance.Items[2].Trade);
            // The unknown symbol is kept, but the quote reply brings no data for it.
            Assert.False(MoneySettings.Instance.Items[3].HasData());
        }

        [Fact]
        public void EditReplacesTheSelectedSymbol()
        {
            OpenPortfolio();
            // Down selects the second row, IBM, which the edit then replaces in place.
            Key(Keys.Down);
            Menu("menuEditSymbol_Click");
            Type("ge");
            Menu("menuSave_Click");
            WaitForServer();

            Assert.Equal(new[] { "MSFT", "GE" }, Symbols());
            Assert.Equal(36.02, MoneySettings.Instance.Items[1].Trade);
        }

        [Fact]
        public void DeleteRemovesTheSelectedSymbolOnceConfirmed()
        {
            string question = null;
            dialogWatch.Answers["MessageBoxForm"] = box =>
            {
                question = MessageText(box);
                box.DialogResult = DialogResult.Yes;
            };
            OpenPortfolio();
            Key(Keys.Down);
            Menu("menuDeleteSymbol_Click");

            // Yes confirms the removal, which leaves only MSFT.
            Assert.Equal("Remove IBM?", question);
            Assert.Equal(new[] { "MSFT" }, Symbols());
        }

        [Fact]
        public void TheThreeNewsListsOpenTheirStories()
        {
            UpdateMoney();
            Open(null);

            // From the first row, Down then Return opens market news, the second row.
            Key(Keys.Down);
            Key(Keys.Return);
            Assert.Equal(Money.Forms.MainForm.ViewTypes.MKT_NEWS, form.ViewType);
            Assert.Equal(3, Shown<RenderedListControl>().SupportRenderedListHandler.GetNumItems());
            Key(Keys.Down);
            Key(Keys.Return);
            Assert.Equal(Money.Forms.MainForm.ViewTypes.STORY, form.ViewType);
            ISupportStoryViewer story = Shown<StoryViewerControl>().SupportStoryViewer;
            Assert.Equal("Oil prices slip on rising inventories", story.GetStoryTitle());
            Assert.StartsWith("Dec 11, 2026 2:10 PM ET\rCrude futures fell", story.GetStoryText());

            // Two Close calls step back from the story to the list, then to the entry list, where
            // Down moves on to the next row.
            form.Close();
            form.Close();
            Key(Keys.Down);
            Key(Keys.Return);
            Assert.Equal(Money.Forms.MainForm.ViewTypes.BUSINESS_NEWS, form.ViewType);
            Assert.Equal("Retailers report strong start to holiday season", FirstStoryTitle());

            form.Close();
            Key(Keys.Down);
            Key(Keys.Return);
            Assert.Equal(Money.Forms.MainForm.ViewTypes.SCOTT_BURNS, form.ViewType);
            Assert.Equal("How much cash should you keep on hand?", FirstStoryTitle());
        }

        [Fact]
        public void SettingsHideMarketNewsAndTheEntryRowsFollow()
        {
            dialogWatch.Answers["MoneySettingsForm"] = settings =>
            {
                // the first row, Market news, off; then Save
                settings.GetType().GetMethod("MoneySettingsForm_KeyDown", Any).Invoke(settings, new object[] { settings, new KeyEventArgs(Keys.Return) });
                // The private Save handler is called directly, which stores the flags and closes
                // the settings form.
                settings.GetType().GetMethod("menuItemSave_Click", Any).Invoke(settings, new object[] { settings, EventArgs.Empty });
            };
            Open(null);
            Menu("menuSettings_Click");
            Assert.False(MoneySettings.MarketNews);
            Assert.True(MoneySettings.BusinessNews);
            // With market news off, its row is gone and the rows below move up.
            Assert.Equal(new[] { "STOCKS", "BUSINESS", "BURNS" }, EntryRows());

            // the second row is now Business news
            Key(Keys.Down);
            Key(Keys.Return);
            Assert.Equal(Money.Forms.MainForm.ViewTypes.BUSINESS_NEWS, form.ViewType);
        }

        [Fact]
        public void ATapSelectsACheckRowAndATapOnTheSelectedRowTogglesIt()
        {
            dialogWatch.Answers["MoneySettingsForm"] = settings =>
            {
                // two taps on the second row, Business news: the first selects it, the second unticks it; then Save
                Control list = (Control)settings.GetType().GetField("renderedListControl1", Any).GetValue(settings);
                // The point lies in the second row: the first tap selects it, the second, on the
                // now selected row, unticks it.
                Ui.Tap(list, 20, 36);
                Ui.Tap(list, 20, 36);
                settings.GetType().GetMethod("menuItemSave_Click", Any).Invoke(settings, new object[] { settings, EventArgs.Empty });
            };
            Open(null);
            Menu("menuSettings_Click");
            Assert.True(MoneySettings.MarketNews);
            Assert.Equal(new[] { "STOCKS", "MARKET", "BURNS" }, EntryRows());
        }

        [Fact]
        public void AfterARestartTheEntryRowsFollowTheSavedSettings()
        {
            dialogWatch.Answers["MoneySettingsForm"] = settings =>
            {
                // the second row, Business news, off; then Save
                settings.GetType().GetMethod("MoneySettingsForm_KeyDown", Any).Invoke(settings, new object[] { settings, new KeyEventArgs(Keys.Down) });
                settings.GetType().GetMethod("MoneySettingsForm_KeyDown", Any).Invoke(settings, new object[] { settings, new KeyEventArgs(Keys.Return) });
                settings.GetType().GetMethod("menuItemSave_Click", Any).Invoke(settings, new object[] { settings, EventArgs.Empty });
            };
            Open(null);
            Menu("menuSettings_Click");
            Menu("menuPageOne_Click");
            // The form is disposed here, so Dispose later only leaves and disposes the second form
            // opened below.
            form.Dispose();

            // a new process: the settings' defaults until the cache is read
            MoneySettings.Unload();
            MoneySettings.BusinessNews = true;
            Open(null);
            // Business news stays off, read back from the cache, so the third row is Burns.
            Assert.Equal(new[] { "STOCKS", "MARKET", "BURNS" }, EntryRows());
            Key(Keys.Down);
            Key(Keys.Down);
            Key(Keys.Return);
            Assert.Equal(Money.Forms.MainForm.ViewTypes.SCOTT_BURNS, form.ViewType);
        }

        /// <summary>Quotes and news through the program's own update (MoneySettings.UpdateAll), without the form.</summary>
        static void UpdateMoney()
        {
            SupercallProxyServer ps = new SupercallProxyServer();
            MoneySettings.Instance.UpdateAll(ps);
            // Process runs the queued requests and ProcessResponse must return true for the
            // replies to be applied.
            ps.Process();
            Assert.True(ps.ProcessResponse());
        }

        void Open(StockItem initialStock)
        {
            form = new Money.Forms.MainForm();
            form.InitialStock = initialStock;
            // Shown modeless, so the test goes on at once; Pump lets the form finish loading and
            // show its first view.
            form.Show();
            Ui.Pump();
        }

        /// <summary>The portfolio row of the entry list (the portfolio is not empty: no update).</summary>
        void OpenPortfolio()
        {
            Open(null);
            Key(Keys.Return);
            Assert.Equal(Money.Forms.MainForm.ViewTypes.STOCK_MAIN, form.ViewType);
        }

        /// <summary>Typing into the symbol field: the first key opens its editor.</summary>
        void Type(string text)
        {
            // The first key opens the field's editor. Its text is then set directly, which
            // replaces the typed letter.
            Key(Keys.A);
            Money.UserControls.AddEditStock entry = Shown<Money.UserControls.AddEditStock>();
            entry.rcEditStock.control.Text = text;
        }

        void Key(Keys key) => Ui.Key(form, key);

        void Menu(string handler) => Ui.Call(form, handler);

        void WaitForServer() => Ui.WaitForServer(form);

        /// <summary>The view of this type the form shows now, or null.</summary>
        T Shown<T>() where T : Control
        {
            foreach (Control c in form.Controls)
            {
                if (c is T && c.Visible)
                    return (T)c;
            }
            return null;
        }

        /// <summary>The category keys of the entry list's rows, top to bottom.</summary>
        List<string> EntryRows()
        {
            // The entry list is the RenderedListControl inside the visible entry control.
            ISupportRenderedList list = null;
            foreach (Control c in Shown<Money.UserControls.EntryControl>().Controls)
            {
                if (c is RenderedListControl)
                    list = ((RenderedListControl)c).SupportRenderedListHandler;
            }
            // The selection is remembered, since reading every row moves it.
            int selected = list.GetSelectedIndex();
            // Moves to the top, then reads each row while moving down until MoveDown returns
            // false.
            while (list.MoveUp())
            {
            }
            List<string> rows = new List<string>();
            do
            {
                rows.Add((string)list.GetSelectedItem());
            } while (list.MoveDown());
            // Moves back up to the remembered index, leaving the list as it was found.
            while (list.GetSelectedIndex() > selected)
                list.MoveUp();
            return rows;
        }

        string FirstStoryTitle()
        {
            ISupportRenderedList list = Shown<RenderedListControl>().SupportRenderedListHandler;
            // Moves to the top, since the list may already have a lower row selected.
            while (list.MoveUp())
            {
            }
            return ((NewsItem)list.GetSelectedItem()).Title;
        }

        static string[] Symbols()
        {
            return MoneySettings.Instance.Items.ConvertAll(i => i.Symbol).ToArray();
        }

        static string MessageText(Form box)
        {
            return Ui.MessageText(box);
        }
    }
}
