/*
 * Drives the catalog, purchase wizard, trial and settings screens against an in-process content
 * server, calling private handlers and reading private fields by reflection. The constructor
 * starts the server, points configuration at it and marks today's daily update as done. Every
 * message box is captured into messages and answered OK, so tests assert on the text a user would
 * have seen. Tab fakes a settings tab change and Next fakes the wizard's Continue. Both then pump
 * the UI queue so the handlers finish before any assertion runs.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using RalleNix.Controls;
using RalleNix.Controls.DataEntry;
using RalleNix.Data;
using RalleNix.Forms;
using RalleNix.Miscellaneous;
using Xunit;

namespace Express.Tests
{
    /// <summary>
    /// The catalog, purchase, trial and settings screens of RalleNix as PageOne and ChannelItem open
    /// them, against the in-process replacement (billing refuses unless a test's call sets it).
    /// </summary>
    [Collection("ContentServer")]
    public class CatalogTests : IDisposable
    {
        /// <summary>
        /// Covers public and non-public instance members, so the private handlers and fields named
        /// by string can be reached.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        readonly ContentServer.Server server = new ContentServer.Server(null);
        readonly DialogWatch dialogWatch = new DialogWatch();
        readonly List<string> messages = new List<string>();

        public CatalogTests()
        {
            server.Start(0);
            Configuration.InitializeProperties(new Dictionary<string, string> { { "serverhost", server.BaseUrl } });
            ExpressSettings.DailyLastUpdated = DateTime.Now;

            // message boxes are read and answered OK
            dialogWatch.AnswerMessagesOk(messages);
        }

        public void Dispose()
        {
            dialogWatch.Dispose();
            server.Stop();
        }

        [Fact]
        public void GamesTileFetchesTheCatalogThenCategoryProductAndImage()
        {
            // Both lists are cleared so that the counts and IDs checked below can only come from
            // what the form fetched.
            CatalogSettings.Instance.Categories.Clear();
            CatalogSettings.Instance.Items.Clear();
            CatalogForm form = new CatalogForm(CatalogForm.ViewTypes.Tile1);
            form.Show();
            Ui.WaitForServer(form);

            // The expected values come from the server's default data: four categories in this
            // order, five items, items 2001 and 2003 featured, and the fifth item free.
            Assert.Equal(new[] { "1", "2", "9", "17" }, CatalogSettings.Instance.Categories.ConvertAll(c => c.ID).ToArray());
            Assert.Equal(5, CatalogSettings.Instance.Items.Count);
            Assert.Equal(new[] { "2001", "2003" }, CatalogSettings.Instance.GetFeaturedItems().ConvertAll(i => i.ID).ToArray());
            Assert.True(CatalogSettings.Instance.Items[4].IsFree);

            // The first Return moves from the tile view to the catalog and the second opens the
            // selected item, which is expected to be "Block Drop".
            Ui.Key(form, Keys.Return);
            Assert.Equal(CatalogForm.ViewTypes.Catalog, form.ViewType);
            Ui.Key(form, Keys.Return);
            Assert.Equal(CatalogForm.ViewTypes.Detail, form.ViewType);
            Assert.Equal("Block Drop", Field<CatalogItemViewerControl>(form, "viewerDetail").Item.Name);

            // The image click starts another request, so a second wait is needed before the view
            // becomes Image.
            Ui.Call(form, "menuImage_Click");
            Ui.WaitForServer(form);
            Assert.Equal(CatalogForm.ViewTypes.Image, form.ViewType);
            Assert.Equal(176, Field<CatalogImageViewer>(form, "viewerImage").Image.Width);
            form.Dispose();
        }

        /// <summary>Back on an item opened on its own, while its image is fetched, keeps the form open until the image shows.</summary>
        [Fact]
        public void BackWhileTheImageOfAnItemOpenedOnItsOwnIsFetchedWaitsForIt()
        {
            // UpdateNow fills the catalog first, so that GetItemByID("2001") finds the item
            // without the form having fetched anything.
            CatalogSettings.Instance.UpdateNow();
            // The log watches requests containing "c=image". Reached is awaited for up to ten
            // seconds so that Back is pressed while the image request is still open. Release sits
            // in finally so the request is let go even when an assertion fails.
            HeldRequestLog log = new HeldRequestLog("c=image");
            server.Log = log;
            CatalogForm form = new CatalogForm(CatalogForm.ViewTypes.Detail, CatalogSettings.Instance.GetItemByID("2001"));
            form.Show();
            Ui.Pump();
            try
            {
                Ui.Call(form, "menuImage_Click");
                Assert.True(log.Reached.WaitOne(10000));
                Ui.Call(form, "menuBack_Click");
                // Back during the pending fetch must leave the form alive instead of disposing it.
                Assert.False(form.IsDisposed);
            }
            finally
            {
                log.Release();
            }
            // Once released, the held response arrives and the form ends in the Image view.
            Ui.WaitForServer(form);
            Assert.Equal(CatalogForm.ViewTypes.Image, form.ViewType);
            form.Dispose();
        }

        [Fact]
        public void PurchaseWizardChecksTheFieldsAndEndsAtTheUnpaidAnswer()
        {
            // Blank account fields make the wizard open at BasicInfo with nothing prefilled.
            AccountSettings.LastName = string.Empty;
            AccountSettings.Vref = string.Empty;
            PurchaseForm form = new PurchaseForm();
            form.Alias = "FLIGHT";
            form.Show();
            Ui.Pump();
            Assert.Equal(PurchaseForm.ViewTypes.BasicInfo, Field<PurchaseForm.ViewTypes>(form, "ViewType"));

            // the user leaves the open edit box, then fills the fields: the last name stays empty
            Field<RenderedControl>(form, "rcPurchaseForm").EndEditMode();
            Field<RenderedField>(form, "rfFirst").StrFieldValue = "Pat";
            Field<RenderedField>(form, "rfZip").StrFieldValue = "60601";
            Field<RenderedField>(form, "rfPassword").StrFieldValue = "secret";
            // Continue with the last name still empty leads to MissingInfo. Answering No there
            // returns to entry, where the edit box is ended again before the last name is filled.
            Next(form);
            Assert.Equal(PurchaseForm.ViewTypes.MissingInfo, Field<PurchaseForm.ViewTypes>(form, "ViewType"));
            Ui.Call(form, "menuItem_No_Click");
            Field<RenderedControl>(form, "rcPurchaseForm").EndEditMode();
            Field<RenderedField>(form, "rfLast").StrFieldValue = "Lee";
            Next(form);
            Assert.Equal(PurchaseForm.ViewTypes.InfoCorrect, Field<PurchaseForm.ViewTypes>(form, "ViewType"));
            Next(form);
            Assert.Equal(PurchaseForm.ViewTypes.CreditCardEntry, Field<PurchaseForm.ViewTypes>(form, "ViewType"));

            Field<RenderedField>(form, "rfCCType").IntFieldValue = 0;
            Field<RenderedField>(form, "rfCCNumber").StrFieldValue = "4111111111111111";
            Field<RenderedField>(form, "rfCCSecurityCode").StrFieldValue = "123";
            Field<RenderedField>(form, "rfCCExpirationMonth").IntFieldValue = 0;
            Field<RenderedField>(form, "rfCCExpirationYear").IntFieldValue = 2;
            Next(form);
            Assert.Equal(PurchaseForm.ViewTypes.Review, Field<PurchaseForm.ViewTypes>(form, "ViewType"));
            // The final Continue submits the payment. The server refuses it, so the error message
            // is shown, the wizard stays on Review and FLIGHT stays locked.
            Next(form);
            Assert.Contains("Your payment could not be processed.", messages);
            Assert.Equal(PurchaseForm.ViewTypes.Review, Field<PurchaseForm.ViewTypes>(form, "ViewType"));
            Assert.False(ChannelManagement.Instance.GetChannel("FLIGHT").CanUpdate());
            form.Dispose();
        }

        [Fact]
        public void TrialStartIsRefused()
        {
            ChannelItem money = ChannelManagement.Instance.GetChannel("MONEY");
            Assert.Equal(0, money.TrialExpiration);

            // The server refuses the trial, so the refusal message is shown and the expiration
            // stays 0.
            money.StartTrial();

            Assert.Contains("A trial of MONEY is not available.", messages);
            Assert.Equal(0, money.TrialExpiration);
            Assert.False(money.CanUpdate());
        }

        [Fact]
        public void PurchasesTabIsEmptyThenCancelsABoughtSubscription()
        {
            ExpressSettingsForm form = new ExpressSettingsForm();
            form.Show();
            // Tab 6 is the purchases tab. With nothing bought, the no-purchase message is the only
            // one shown.
            Tab(form, 6);
            Assert.Equal(0, PurchasedItemsCache.Instance.GetNumItems());
            Assert.Equal(new[] { SharedStrings.NoPurchaseMsg }, messages.ToArray());

            // The purchase is made on the server. Switching to tab 0 and back reloads the
            // purchases tab so that it shows one item.
            Premium.Buy(server, "MONEY");
            Tab(form, 0);
            Tab(form, 6);
            Assert.Equal(1, PurchasedItemsCache.Instance.GetNumItems());
            Ui.Call(form, "menuCancelSubscription_Click");
            Assert.Equal(0, PurchasedItemsCache.Instance.GetNumItems());
            form.Dispose();

            // Resets MONEY so that other tests see it unbought.
            ChannelManagement.Instance.GetChannel("MONEY").PurchaseExpiration = 0;
        }

        [Fact]
        public void SettingsTabsSaveWhatTheUserChanged()
        {
            bool toolbar = ExpressSettings.ShowToolbar;
            ExpressSettingsForm form = new ExpressSettingsForm();
            form.Show();
            Tab(form, 3);
            Field<RenderedField>(form, "rfDefaultEMail").StrFieldValue = "pat@example.com";
            Tab(form, 5);
            // Writing 1 when the toolbar is shown, and 0 when hidden, flips ShowToolbar. For
            // example, a shown toolbar gets 1 and reads back false after saving.
            Field<RenderedField>(form, "rfToolbar").IntFieldValue = toolbar ? 1 : 0;

            // Save, then Close and Pump, so that the closing handlers run before the static
            // settings are read.
            Ui.Call(form, "menuSave_Click");
            form.Close();
            Ui.Pump();

            Assert.Equal("pat@example.com", ExpressSettings.DefaultEMail);
            Assert.Equal(!toolbar, ExpressSettings.ShowToolbar);
            // Restores the toolbar setting so the flipped value does not leak into other tests.
            ExpressSettings.ShowToolbar = toolbar;
            form.Dispose();
        }

        [Fact]
        public void AutoUpdateTimesOfTwelveKeepTheirHalfOfTheDay()
        {
            ExpressSettingsForm form = new ExpressSettingsForm();
            form.Show();
            Tab(form, 4);
            // "12:00 AM" must read as midnight (TimeSpan.Zero) and "12:30 PM" as 12:30, not as
            // 00:30 or 24:30.
            Field<RenderedField>(form, "rfBeginTime").StrFieldValue = "12:00 AM";
            Field<RenderedField>(form, "rfDaysTime").StrFieldValue = "12:30 PM";

            Ui.Call(form, "menuSave_Click");
            form.Close();
            Ui.Pump();

            Assert.Equal(TimeSpan.Zero, ExpressSettings.BeginTime);
            Assert.Equal(new TimeSpan(12, 30, 0), ExpressSettings.CustomAutoUpdates[0].StartTime);
            form.Dispose();
        }

        void Tab(ExpressSettingsForm form, int index)
        {
            // Calls the private tab-change handler as the tab control would, with the form as the
            // sender and the index in the event arguments.
            typeof(ExpressSettingsForm).GetMethod("settingsTab_SettingsTabChanged", Any)
                .Invoke(form, new object[] { form, new SettingsTabEventArgs(index) });
            Ui.Pump();
        }

        /// <summary>The wizard's Continue: DialogResult OK, and the Closing step that moves on.</summary>
        void Next(PurchaseForm form)
        {
            Ui.Call(form, "menuItem_Continue_Click");
            // The view moves on only when the form closes, so Close and Pump have to follow the
            // click.
            form.Close();
            Ui.Pump();
        }

        static T Field<T>(object owner, string name)
        {
            // GetField returns null for a misspelled name, so the call fails with a
            // NullReferenceException. A field of another type fails the cast.
            return (T)owner.GetType().GetField(name, Any).GetValue(owner);
        }
    }
}
