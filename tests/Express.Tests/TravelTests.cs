/*
 * Drives the travel main form end to end as a user would. Each test starts its own content server,
 * points the serverhost setting at it, empties the shared travel settings lists and the cached
 * search fields, then opens the form and waits for its first server exchange. Tests press keys and
 * call menu handlers by name through Ui, wait while the form's ProxyControl field is non-null, and
 * read private fields by reflection to check the view type and the loaded data. Message boxes are
 * answered OK by the DialogWatch timer, and their texts are collected for assertions. Dispose
 * stops the watcher, leaves through the PageOne handler, stops the server and resets the flight
 * channel's purchase expiration.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using RalleNix.Controls;
using RalleNix.Controls.DataEntry;
using RalleNix.Data;
using RalleNix.Handler_Support;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;
using Travel.Forms;
using Xunit;

namespace Express.Tests
{
    /// <summary>
    /// The Travel channel as PageOne opens it (Travel.Forms.MainForm) for a user without travel data
    /// yet, driven through the form's keys and menu handlers against the in-process replacement.
    /// </summary>
    [Collection("ContentServer")]
    public class TravelTests : IDisposable
    {
        /// <summary>
        /// Lets GetField and GetMethod reach the form's private instance members; Static is absent
        /// because every field read here belongs to the form instance.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// xUnit builds a new instance of this class for every test, so each test gets its own
        /// server, watcher and form; the shared collection keeps these tests from running in
        /// parallel with other tests that start a server and change the same process-wide settings.
        /// </summary>
        readonly ContentServer.Server server = new ContentServer.Server(null);
        readonly DialogWatch dialogWatch = new DialogWatch();
        /// <summary>
        /// Texts of the message boxes the watcher answered, in order; tests compare the whole
        /// array, so an extra or a missing box fails the assertion.
        /// </summary>
        readonly List<string> messages = new List<string>();
        readonly string outbox = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "outbox.txt");
        /// <summary>
        /// Outbox length before the test; assertions read only the text after it, so numbers called
        /// by earlier tests can't satisfy them.
        /// </summary>
        readonly int outboxBefore;
        MainForm form;

        public TravelTests()
        {
            // The configuration is initialised only after Start, so serverhost receives the
            // running server's BaseUrl.
            server.Start(0);
            Configuration.InitializeProperties(new Dictionary<string, string> { { "serverhost", server.BaseUrl } });
            // the account's daily batch has run today
            ExpressSettings.DailyLastUpdated = DateTime.Now;

            // TravelSettings.Instance lives on across tests in the process; emptying its lists
            // keeps data loaded by a previous test from being reused by this form.
            TravelSettings travel = TravelSettings.Instance;
            travel.Airlines.Clear();
            travel.Currencies.Clear();
            travel.Countries.Clear();
            travel.TravelLinkCatagories.Clear();
            travel.LiveTravel.Clear();
            travel.Stories.Clear();
            travel.RecentHotels.Clear();
            // Measured before the form opens, so anything written during its first opening is
            // counted as this test's output too.
            outboxBefore = File.Exists(outbox) ? File.ReadAllText(outbox).Length : 0;
            // the search fields start empty, not with what an earlier run left in them
            File.Delete(CacheFileTool.CalcCacheFileName("controlscache"));

            // message boxes are read and closed
            dialogWatch.AnswerMessagesOk(messages);

            // the first opening fetches the airlines, countries, currencies and phone numbers
            form = new MainForm();
            // WaitForServer pumps the message loop until the form's ProxyControl field is null and
            // fails the test after 30 seconds, so every test begins with the opening fetch
            // finished.
            form.Show();
            WaitForServer();
        }

        public void Dispose()
        {
            // The watcher's timer is stopped first, and the PageOne handler then leaves the
            // channel before the form is disposed.
            dialogWatch.Dispose();
            Menu("menuPageOne_Click");
            form.Dispose();
            server.Stop();
            // the next test begins behind the purchase gate again
            ChannelManagement.Instance.GetChannel("FLIGHT").PurchaseExpiration = 0;
        }

        /// <summary>
        /// Down then Return opens the channel's second entry. An empty search shows
        /// EnterLocationMsg alone; searching from Chicago lists two airports, ORD before MDW, and
        /// Return takes the first, so all results depart ORD. Two Downs select the third result,
        /// ORD-DFW-LAX, whose legs are flights 1500 and 2500, with Dallas as the first leg's
        /// arrival.
        /// </summary>
        [Fact]
        public void FlightSchedulesWithAnAmbiguousCityAndFlightStatusWithRefresh()
        {
            Key(Keys.Down);
            Key(Keys.Return);
            Assert.Equal(MainForm.ViewTypes.FlightScheduleSearch, form.ViewType);
            Menu("menuSearch_Click");
            Assert.Equal(new[] { Travel.Data.Strings.EnterLocationMsg }, messages.ToArray());

            Field<RenderedFieldList>("rfFlightSearchFrom").StrFieldValue = "Chicago";
            Field<RenderedFieldList>("rfFlightSearchTo").StrFieldValue = "lax";
            Menu("menuSearch_Click");
            WaitForServer();
            Assert.Equal(MainForm.ViewTypes.FlightAirport, form.ViewType);
            Assert.Equal(new[] { "ORD", "MDW" }, Field<List<AirportItem>>("FlightFromAirports").ConvertAll(a => a.Code).ToArray());

            Key(Keys.Return);
            WaitForServer();
            Assert.Equal(MainForm.ViewTypes.FlightResults, form.ViewType);
            // sorted by duration: the two nonstops, then the connections through Dallas and Denver
            Assert.Equal(new[] { "ORD-LAX", "ORD-LAX", "ORD-DFW-LAX", "ORD-DEN-LAX" },
                Field<List<FlightItem>>("FlightSearchResults").ConvertAll(f => f.AirportCodes).ToArray());
            Key(Keys.Down);
            Key(Keys.Down);
            Key(Keys.Return);
            Assert.Equal(MainForm.ViewTypes.FlightInfo, form.ViewType);
            FlightItem connection = Field<Travel.Controls.FlightInfoControl>("ctlFlightInfo").Flight;
            Assert.Equal(new[] { "1500", "2500" }, connection.Legs.ConvertAll(l => l.FlightNumber).ToArray());
            Assert.Equal("Dallas", connection.Legs[0].ArrivalCity);

            // flight status by airline and number, then its refresh after the channel is bought
            form.Close();
            // Close works as Back: three calls step back out of the views this search opened while
            // the form stays open, and Return then reaches the view holding the flight status
            // number field.
            form.Close();
            form.Close();
            Key(Keys.Return);
            // The airline code and the flight number go into the field as one string.
            Field<RenderedFieldList>("rfFlightStatusNum").StrFieldValue = "aa181";
            Menu("menuSearch_Click");
            WaitForServer();
            Travel.Controls.FlightInfoControl info = Field<Travel.Controls.FlightInfoControl>("ctlFlightInfo");
            Assert.Equal(MainForm.ViewTypes.FlightInfo, form.ViewType);
            Assert.True(info.ShowStatus);
            Assert.Equal("JFK-LAX", info.Flight.AirportCodes);

            // The refresh is checked after FLIGHT is bought on the server; Dispose sets its
            // PurchaseExpiration back to 0 for the next test.
            Premium.Buy(server, "FLIGHT");
            Menu("menuUpdate_Click");
            // The refresh's progress is watched on the info control's own ProxyControl field,
            // while Ui.WaitForServer reads only the form's field; this loop gives up after 30
            // seconds without asserting, and the status checks below then fail instead.
            FieldInfo progress = info.GetType().GetField("ProxyControl", Any);
            DateTime end = DateTime.Now.AddSeconds(30);
            while (progress.GetValue(info) != null && DateTime.Now < end)
                Ui.Pump();
            FlightStatus status = info.Flight.Legs[0].Status;
            Assert.Equal("B6", status.DepartGate);
            Assert.Equal("Delayed", status.DepartStatusMsg);
            // The refreshed status carries the same scheduled departure as the leg it belongs to.
            Assert.Equal(info.Flight.Legs[0].DepartureDateTime, status.DepartScheduled);
            Assert.Equal("47A", status.ArrivalGate);
        }

        /// <summary>
        /// Two Downs then Return open the hotel search. With no address, Search shows
        /// HotelSearchMsg; with an address, the first Search only moves to HotelOptions and the
        /// second sends the request. Return on the first result opens its details, and because the
        /// constructor emptied RecentHotels, index 0 holds the hotel just opened.
        /// </summary>
        [Fact]
        public void HotelsByAirportAndByAddressWithDetailsRecentCallAndContact()
        {
            Key(Keys.Down);
            Key(Keys.Down);
            Key(Keys.Return);
            Assert.Equal(MainForm.ViewTypes.HotelSearch, form.ViewType);
            Menu("menuSearch_Click");
            Assert.Equal(new[] { Travel.Data.Strings.HotelSearchMsg }, messages.ToArray());

            Field<RenderedFieldList>("rfHotelSearchAddress").StrFieldValue = "ORD";
            Menu("menuSearch_Click");
            Assert.Equal(MainForm.ViewTypes.HotelOptions, form.ViewType);
            Menu("menuSearch_Click");
            WaitForServer();
            Assert.Equal(MainForm.ViewTypes.HotelResults, form.ViewType);
            List<HotelItem> hotels = Field<List<HotelItem>>("HotelSearchResults");
            Assert.Equal(new[] { "O'Hare Airport Lodge", "Runway Express Hotel" }, hotels.GetRange(0, 2).ConvertAll(h => h.Name).ToArray());
            Assert.Equal(5, hotels.Count);
            Assert.Equal(1.7f, hotels[0].Distance);

            Key(Keys.Return);
            WaitForServer();
            Assert.Equal(MainForm.ViewTypes.HotelInfo, form.ViewType);
            HotelItem hotel = TravelSettings.Instance.RecentHotels[0];
            Assert.Equal("10004", hotel.ID);
            Assert.Equal(3, hotel.Details.Images.Count);
            Assert.True(hotel.Details.HasAirportTransportation);
            Assert.False(hotel.Details.HasSauna);

            Menu("menuCall_Click");
            Menu("menuSaveToContacts_Click");
            // Call appends a "Number:" line to the outbox. Saving writes the hotel to contacts.txt
            // in the base directory, which is read whole.
            Assert.Contains("Number: 8006156361\n", File.ReadAllText(outbox).Substring(outboxBefore));
            Assert.Contains("O'Hare Airport Lodge", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "contacts.txt")));

            // back to the location: a search by address and ZIP code
            form.Close();
            // Three Backs undo the info, results and options steps, leaving the search fields for
            // the address and ZIP search, which again needs two Search calls.
            form.Close();
            form.Close();
            Field<RenderedFieldList>("rfHotelSearchAddress").StrFieldValue = "1500 Pike St";
            Field<RenderedField>("rfHotelSearchZip").StrFieldValue = "98101";
            Menu("menuSearch_Click");
            Menu("menuSearch_Click");
            WaitForServer();
            Assert.Equal(new[] { "Pike Place Harbor Hotel", "SeaTac Airport Suites" },
                Field<List<HotelItem>>("HotelSearchResults").ConvertAll(h => h.Name).ToArray());
        }

        /// <summary>
        /// Three Downs open the fourth entry. Its five categories come from the server during this
        /// opening, since the constructor emptied the list. Two Downs pick the third category,
        /// which also becomes the form's title; in the company list, Down then Return places the
        /// call directly, with no menu step. Going Back to the top view keeps that category
        /// selected in LinksHandler.
        /// </summary>
        [Fact]
        public void TravelNumbersCategoryThenCompanyThenCall()
        {
            for (int i = 0; i < 3; i++)
                Key(Keys.Down);
            Key(Keys.Return);
            Assert.Equal(MainForm.ViewTypes.TravelLinksTop, form.ViewType);
            Assert.Equal(new[] { "Airlines", "Hotels", "Rental Car Companies", "Travel Services/Agencies", "Cruise Lines" },
                TravelSettings.Instance.TravelLinkCatagories.ConvertAll(c => c.Catagory).ToArray());

            Key(Keys.Down);
            Key(Keys.Down);
            Key(Keys.Return);
            Assert.Equal(MainForm.ViewTypes.TravelLinksList, form.ViewType);
            Assert.Equal("Rental Car Companies", form.Text);
            Key(Keys.Down);
            Key(Keys.Return);
            Assert.Contains("Number: 1-800-555-0142\n", File.ReadAllText(outbox).Substring(outboxBefore));

            form.Close();
            Assert.Equal(MainForm.ViewTypes.TravelLinksTop, form.ViewType);
            Assert.Equal("Rental Car Companies", ((TravelLinkCatagoryItem)Field<ISupportRenderedList>("LinksHandler").GetSelectedItem()).Catagory);
        }

        /// <summary>
        /// Four Downs open the converter. Both texts agree with one rate of 1.08 USD per EUR: 250 ×
        /// 1.08 = 270.0000 and 250 ÷ 1.08 ≈ 231.4815, each shown to four decimals.
        /// </summary>
        [Fact]
        public void CurrencyConverterUsesTheServersRates()
        {
            for (int i = 0; i < 4; i++)
                Key(Keys.Down);
            Key(Keys.Return);
            Assert.Equal(MainForm.ViewTypes.CurrencyConverter, form.ViewType);

            Field<RenderedField>("rfCurrencyAmount").StrFieldValue = "250";
            Menu("menuConvert_Click");
            Assert.Equal("250 USD = 231.4815 EUR", Field<RenderedStatic>("rsCurrencyValue1").StrText);
            Assert.Equal("250 EUR = 270.0000 USD", Field<RenderedStatic>("rsCurrencyValue2").StrText);
        }

        /// <summary>
        /// The opening fetch has no live travel or stories, so the update runs before either entry
        /// is opened. Five Downs open LiveAssist; More Info, then Call, writes its number to the
        /// outbox. Two Backs return, six Downs open the story list, where REDTRAVEL holds three
        /// stories, and Return opens the first. The full story is fetched later into the same
        /// NewsItem that StoryViewerHandler holds, which is why story is read after the wait.
        /// </summary>
        [Fact]
        public void UpdateBringsLiveTravelAndTravelNewsStories()
        {
            Menu("menuUpdate_Click");
            WaitForServer();
            for (int i = 0; i < 5; i++)
                Key(Keys.Down);
            Key(Keys.Return);
            Assert.Equal(MainForm.ViewTypes.LiveAssist, form.ViewType);
            Assert.StartsWith("Missed a connection", Field<AdInfoControl>("ctlLiveAssist").Item.ShortDesc);
            Menu("menuItemMoreInfo_Click");
            Assert.Equal(MainForm.ViewTypes.LiveAssistInfo, form.ViewType);
            Menu("menuCall_Click");
            Assert.Contains("Number: 18005550190\n", File.ReadAllText(outbox).Substring(outboxBefore));

            form.Close();
            form.Close();
            for (int i = 0; i < 6; i++)
                Key(Keys.Down);
            Key(Keys.Return);
            Assert.Equal(MainForm.ViewTypes.StoryList, form.ViewType);
            Assert.Equal(3, TravelSettings.Instance.GetItemsForCategory("REDTRAVEL").Count);
            Key(Keys.Return);
            NewsItem story = Field<StoryHandler>("StoryViewerHandler").Story;
            Assert.Equal("Holiday travelers urged to arrive early at major airports", story.Title);
            Menu("menuFullStory_Click");
            WaitForServer();
            Assert.Contains("The busiest days are expected", story.Story);
        }

        /// <summary>
        /// Reads a form field by name through reflection; a misspelt name makes GetField return
        /// null, so GetValue throws NullReferenceException, and a wrong T throws
        /// InvalidCastException.
        /// </summary>
        T Field<T>(string name)
        {
            return (T)typeof(MainForm).GetField(name, Any).GetValue(form);
        }

        /// <summary>
        /// Ui.Key invokes MainForm_KeyDown, the handler named after the form's type.
        /// </summary>
        void Key(Keys key) => Ui.Key(form, key);

        /// <summary>
        /// Invokes the named handler with the form as sender and EventArgs.Empty, then pumps the
        /// message loop so the view change is done before the next assertion.
        /// </summary>
        void Menu(string handler) => Ui.Call(form, handler);

        void WaitForServer() => Ui.WaitForServer(form);
    }
}
