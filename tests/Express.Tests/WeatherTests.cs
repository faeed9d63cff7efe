/*
 * Drives the weather main form through account setup, updates, navigation and cache persistence.
 * Each test starts its own content server, points serverhost at it, sets English units, and clears
 * both the weather cache file and LocationListHandler's static state, so locations come only from
 * preferences that the test sets up through supercall requests. Open shows a form with an optional
 * initial location; keys go through Ui.Key, command bar items are clicked by their text, and
 * server work is awaited on the form's ProxyControl. Place, Select, Listed and Items read the
 * static list and each location's caches. Restart clears only in-memory state and leaves the cache
 * file in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using RalleNix.Controls;
using RalleNix.Data;
using RalleNix.Forms;
using RalleNix.Handler_Support;
using RalleNix.Miscellaneous;
using RalleNix.Server;
using RalleNix.Server.Supercall;
using Xunit;

namespace Express.Tests
{
    /// <summary>
    /// The Weather channel as PageOne opens it (Weather.Forms.MainForm), with the locations a new
    /// account's preferences give, driven through the form's keys, commands and dialogs against the
    /// in-process replacement.
    /// </summary>
    [Collection("ContentServer")]
    public class WeatherTests : IDisposable
    {
        /// <summary>
        /// Static is included because Restart clears LocationListHandler's static fields with the
        /// same flags that read the form's instance fields.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        readonly ContentServer.Server server = new ContentServer.Server(null);
        readonly DialogWatch dialogWatch = new DialogWatch();
        /// <summary>
        /// Null whenever no form is open: CloseWeather sets it so, and Dispose checks it.
        /// </summary>
        Weather.Forms.MainForm form;

        public WeatherTests()
        {
            server.Start(0);
            Configuration.InitializeProperties(new Dictionary<string, string> { { "serverhost", server.BaseUrl } });
            // the account's daily batch has run today
            ExpressSettings.DailyLastUpdated = DateTime.Now;
            // Units are fixed before anything is fetched; MetricUnitsAreAskedForAndShown changes
            // them, and Dispose sets English back.
            ExpressSettings.DefaultUnits = "English";
            // Clears the cache file and the in-memory list so locations from an earlier test or
            // run can't show up.
            StartProcessAfresh();
        }

        public void Dispose()
        {
            dialogWatch.Dispose();
            // A test that already closed its form leaves nothing to close here.
            if (form != null)
                CloseWeather();
            ExpressSettings.DefaultUnits = "English";
            server.Stop();
            // State is cleared again after the server stops, so the next test starts without this
            // test's locations or cache file.
            StartProcessAfresh();
        }

        /// <summary>
        /// The ZIP is set before the account-creation supercall, and the test expects it as
        /// Denver's postal code. A new account lists Boston, the ski place shown as Park, CO, and
        /// Denver in that order, with no update run first.
        /// </summary>
        [Fact]
        public void NewAccountListsTheDefaultPlacesTheSkiLocationAndItsZip()
        {
            ExpressSettings.ZIP = "80202";
            SupercallProxyServer ps = new SupercallProxyServer(true);
            ps.Items.Add(new SupercallAccountCreation());
            Run(ps);

            // A null initial location opens on the saved-location list.
            Open(null);
            Assert.Equal(Weather.Forms.MainForm.ViewTypes.Locations, form.ViewType);
            Assert.Equal(new[] { "Boston, MA", "Park, CO", "Denver, CO" }, Listed());
            Assert.Equal(LocationItem.LocationTypeEnum.SkiReport, Place("Park, CO").LocType);
            Assert.Equal("80202", Place("Denver, CO").PostalCode);
        }

        /// <summary>
        /// CloseWeather disposes the form but keeps LocationListHandler's list, so Place returns
        /// the same LocationItem object. The second form gets it as InitialLocation, and its
        /// forecast control must hold that very object. Back from a forecast opened this way hides
        /// the form instead of showing the list.
        /// </summary>
        [Fact]
        public void TileOpensTheListAndAHomeScreenLocationOpensOnItsForecast()
        {
            DefaultPreferences();
            Open(null);
            Assert.Equal(Weather.Forms.MainForm.ViewTypes.Locations, form.ViewType);
            Command(SharedStrings.Update);
            WaitForServer();
            CloseWeather();

            LocationItem boston = Place("Boston, MA");
            Open(boston);
            Assert.Equal(Weather.Forms.MainForm.ViewTypes.Forecast, form.ViewType);
            Assert.Same(boston, Field<Weather.Controls.ForecastControl>("Forecast").LocationItem);
            // Back from a forecast opened this way leaves the channel
            form.Close();
            Ui.Pump();
            Assert.False(form.Visible);
        }

        /// <summary>
        /// One update fills each resolved place's caches. Boston gets three stations, seven
        /// forecast days dated from today in MM/dd/yy, and eight detail items. Its forecast cache
        /// also holds other item types, which is why the days are filtered. Boston's forecast then
        /// offers Back, Update, Radar and Marine, in that order.
        /// </summary>
        [Fact]
        public void UpdateBringsEachPlacesForecastAndOpensIt()
        {
            DefaultPreferences();
            Open(null);
            Command(SharedStrings.Update);
            WaitForServer();

            LocationItem boston = Place("Boston, MA");
            Assert.Equal(new[] { "Boston Logan Intl Airport", "Norwood Memorial Airport", "Bedford Hanscom Field" },
                Names(boston, LocationItem.CacheTypeEnum.CurrentLocCache));
            List<object> days = Items(boston, LocationItem.CacheTypeEnum.ForecastItemsCache).FindAll(o => o is WeaForecastItem);
            Assert.Equal(7, days.Count);
            WeaForecastItem today = (WeaForecastItem)days[0];
            Assert.Equal(DateTime.Today.DayOfWeek.ToString(), today.DayOfWeek);
            Assert.Equal(DateTime.Today.ToString("MM/dd/yy", System.Globalization.CultureInfo.InvariantCulture), today.Date);
            Assert.Equal("44", today.HighTemp);
            Assert.Equal(8, Items(boston, LocationItem.CacheTypeEnum.DetailItemsCache).Count);
            // the ski location's name is no resort's exact name: it has no report yet
            Assert.False(Place("Park, CO").CacheAvailable);

            Select(boston);
            Key(Keys.Return);
            Assert.Equal(Weather.Forms.MainForm.ViewTypes.Forecast, form.ViewType);
            Assert.Equal(new[] { SharedStrings.Back, SharedStrings.Update, Weather.Data.Strings.Radar, Weather.Data.Strings.Marine }, Commands());
        }

        /// <summary>
        /// Metric comes from DefaultUnits, set before the update. The expected strings are the
        /// English readings converted and rounded: (41 − 32) × 5 ⁄ 9 = 5, 14 × 1.609 ≈ 22.5 → 23,
        /// 30.12 × 2.54 ≈ 76.50, 10 × 1.609 ≈ 16.1 → 16.
        /// </summary>
        [Fact]
        public void MetricUnitsAreAskedForAndShown()
        {
            ExpressSettings.DefaultUnits = "Metric";
            DefaultPreferences();
            Open(null);
            Command(SharedStrings.Update);
            WaitForServer();

            WeaCurrentLocation logan = (WeaCurrentLocation)Items(Place("Boston, MA"), LocationItem.CacheTypeEnum.CurrentLocCache)[0];
            Assert.True(logan.UsesMetric);
            // 41 F, 14 mph, 30.12 in, 10 mi
            Assert.Equal(new[] { "5", "23", "76.50", "16" }, new[] { logan.Temperature, logan.WindSpeed, logan.BarometricPressure, logan.Visibility });
        }

        /// <summary>
        /// On the forecast, the selection starts on the current conditions (Return alone opens the
        /// stations), Left reaches the alert banner, and each Right moves one day. One Right is
        /// today, so three Rights land on Today.AddDays(2).
        /// </summary>
        [Fact]
        public void ADayWithoutDetailsOpensItsDetail()
        {
            OpenBostonForecast();
            Key(Keys.Right);
            Key(Keys.Right);
            Key(Keys.Right);
            Key(Keys.Return);

            Assert.Equal(Weather.Forms.MainForm.ViewTypes.Detail, form.ViewType);
            WeaForecastItem day = Field<WeaForecastItem>("DetailItem");
            Assert.Equal(DateTime.Today.AddDays(2).DayOfWeek.ToString(), day.DayOfWeek);
            Assert.Equal("Wintry Mix", day.Description);
            // the wind row reads speed, unit, direction, as every other wind row does
            IList lines = (IList)typeof(Weather.Controls.WeaItemDetailControl).GetField("allLines", Any).GetValue(Field<Weather.Controls.WeaItemDetailControl>("ItemDetail"));
            // allLines is private to the detail control, and each entry exposes a public text
            // field; the expected row is WindFormat filled with speed, the unit mph and direction,
            // in that argument order.
            string wind = string.Format(Weather.Data.Strings.WindFormat, day.WindSpeed, "mph", day.WindDirection);
            Assert.Contains(lines.Cast<object>(), l => (string)l.GetType().GetField("text").GetValue(l) == wind);
        }

        /// <summary>
        /// One Right selects today, and Return opens the two-day list with its handler's selection
        /// on today's morning segment.
        /// </summary>
        [Fact]
        public void TodayOpensTheTwoDayListOnItsFirstSegment()
        {
            OpenBostonForecast();
            Key(Keys.Right);
            Key(Keys.Return);

            Assert.Equal(Weather.Forms.MainForm.ViewTypes.TwoDayDetailed, form.ViewType);
            WeaForecastItem segment = (WeaForecastItem)Field<Weather.Handler_Support.TwoDayDetailedHandler>("TwoDayHandler").GetSelectedItem();
            Assert.Equal(DateTime.Today.DayOfWeek.ToString(), segment.DayOfWeek);
            Assert.Equal("Morning", segment.DaySegment);
        }

        /// <summary>
        /// Left moves from the current conditions to the alert banner. The first watch in Boston's
        /// cache is checked, and the watch control's private location field must be that same
        /// Boston item.
        /// </summary>
        [Fact]
        public void AlertBannerOpensTheWatchesAndWarnings()
        {
            OpenBostonForecast();
            Key(Keys.Left);
            Key(Keys.Return);

            Assert.Equal(Weather.Forms.MainForm.ViewTypes.Alerts, form.ViewType);
            WeaWatchItem watch = (WeaWatchItem)Items(Place("Boston, MA"), LocationItem.CacheTypeEnum.WatchItemsCache)[0];
            Assert.Equal("WINTER STORM WATCH", watch.Title);
            Assert.Equal("NATIONAL WEATHER SERVICE IN BOSTON/NORTON MA", watch.IssuingOffice);
            Assert.Same(Place("Boston, MA"), typeof(Weather.Controls.WeatherWatchControl).GetField("location", Any)
                .GetValue(Field<Weather.Controls.WeatherWatchControl>("Watches")));
        }

        /// <summary>
        /// The Marine command opens Boston's marine segments; one Right selects the second, the
        /// night, and Return opens it as DetailItem. Find returns the first marine item in the
        /// forecast cache, the segment before the night, whose weaker wind gives med where the
        /// night's gives large.
        /// </summary>
        [Fact]
        public void MarineDaysOnlyWhereThePlaceHasThem()
        {
            OpenBostonForecast();
            Command(Weather.Data.Strings.Marine);
            Assert.Equal(Weather.Forms.MainForm.ViewTypes.Marine, form.ViewType);
            Key(Keys.Right);
            Key(Keys.Return);

            WeaMarineForecastItem night = Field<WeaMarineForecastItem>("DetailItem");
            Assert.Equal("Night", night.DaySegment);
            Assert.Equal("Rough", night.SeaState);
            // the night: 6 ft waves and an 18 mph wind; the day before it: a 14 mph wind
            Assert.Equal("large", night.WaveImage);
            Assert.Equal("large", night.WindImage);
            Assert.Equal("med", ((WeaMarineForecastItem)Items(Place("Boston, MA"), LocationItem.CacheTypeEnum.ForecastItemsCache)
                .Find(o => o is WeaMarineForecastItem)).WindImage);

            // Denver has no coast
            form.Close();
            // Three Backs step out of the detail, marine and forecast views; Denver, then selected
            // and opened with Return, gets a forecast whose commands lack Marine.
            form.Close();
            form.Close();
            Select(Place("Denver, CO"));
            Key(Keys.Return);
            Assert.Equal(Weather.Forms.MainForm.ViewTypes.Forecast, form.ViewType);
            Assert.DoesNotContain(Weather.Data.Strings.Marine, Commands());
        }

        /// <summary>
        /// Return on the forecast's starting selection opens the stations near Boston: three, the
        /// same number the update listed.
        /// </summary>
        [Fact]
        public void CurrentConditionsOpenTheStationsNearby()
        {
            OpenBostonForecast();
            Key(Keys.Return);

            Assert.Equal(Weather.Forms.MainForm.ViewTypes.Airport, form.ViewType);
            Assert.Equal(3, Field<Weather.Handler_Support.AirportLocationHandler>("AirportHandler").GetNumItems());
        }

        /// <summary>A tap off the banner and every day keeps the forecast and its selection: Return then opens the current conditions' stations.</summary>
        [Fact]
        public void TapOffTheBannerAndTheDaysKeepsTheForecastAndItsSelection()
        {
            OpenBostonForecast();
            Ui.Tap(Field<Weather.Controls.ForecastControl>("Forecast"), 100, 100);
            Assert.Equal(Weather.Forms.MainForm.ViewTypes.Forecast, form.ViewType);

            // The selection must still be on the current conditions for Return to open the
            // stations.
            Key(Keys.Return);
            Assert.Equal(Weather.Forms.MainForm.ViewTypes.Airport, form.ViewType);
        }

        /// <summary>
        /// Deleting the ski place removes it from the list, and Paris appears with its postal code
        /// and country. CloseWeather saves the list, Restart drops the in-memory list but keeps the
        /// cache file, and the new form reads the list back with no preferences set up again.
        /// </summary>
        [Fact]
        public void DeletedLocationStaysDeleted()
        {
            DefaultPreferences();
            Open(null);
            Select(Place("Park, CO"));
            Command(SharedStrings.Delete);
            Assert.Equal(new[] { "Boston, MA", "Denver, CO", "Paris 75001, FR" }, Listed());
            CloseWeather();

            Restart();
            Open(null);
            Assert.Equal(new[] { "Boston, MA", "Denver, CO", "Paris 75001, FR" }, Listed());
        }

        /// <summary>
        /// Return on the ski place fetches resorts, Winter Park then Park City; Down picks Park
        /// City, whose report renames the place Park City, UT. After Back, every cache of the place
        /// is cleared, so the report checked last can only come from the new update.
        /// </summary>
        [Fact]
        public void SkiLocationPicksAResortAndShowsItsReport()
        {
            DefaultPreferences();
            Open(null);
            LocationItem ski = Place("Park, CO");
            Select(ski);
            Key(Keys.Return);
            WaitForServer();

            Assert.Equal(Weather.Forms.MainForm.ViewTypes.Resorts, form.ViewType);
            Assert.Equal(new[] { "Winter Park", "Park City" },
                Field<Weather.Handler_Support.ResortListHandler>("ResortHandler").Items.ConvertAll(r => r.Name).ToArray());
            Key(Keys.Down);
            Key(Keys.Return);
            WaitForServer();

            Assert.Equal(Weather.Forms.MainForm.ViewTypes.SkiReport, form.ViewType);
            Assert.Equal("Park City, UT", ski.LocationDesc);
            string report = form.GetStoryText();
            Assert.Contains("Surface: PDR\n", report);
            Assert.Contains("New snow: 8-12 in\n", report);
            Assert.Contains("Lifts open: 38\n", report);

            // Back goes to the list; the next update asks for the picked resort by its name
            form.Close();
            Assert.Equal(Weather.Forms.MainForm.ViewTypes.Locations, form.ViewType);
            ski.ClearCache((int)LocationItem.CacheTypeEnum.AllItemCaches);
            Command(SharedStrings.Update);
            WaitForServer();
            Assert.Equal("UT01", ((WeaSkiReportItem)Items(ski, LocationItem.CacheTypeEnum.ForecastItemsCache)[0]).ResortCode);
        }

        /// <summary>
        /// The watcher's one-time answer for ImageViewerForm records the image and caption, then
        /// closes the viewer so the Radar command returns. A single Back from Boston's forecast,
        /// opened from the list, returns to it; Paris's forecast has no Radar command.
        /// </summary>
        [Fact]
        public void RadarShowsAnImageOfTheAskedSizeWherePlacesHaveRadar()
        {
            Image shown = null;
            string caption = null;
            dialogWatch.Answers["ImageViewerForm"] = viewer =>
            {
                shown = ((ImageViewerForm)viewer).Image;
                caption = ((ImageViewerForm)viewer).Caption;
                viewer.Close();
            };
            OpenBostonForecast();
            Command(Weather.Data.Strings.Radar);
            WaitForServer();
            Assert.Equal(new Size(300, 300), shown.Size);
            Assert.Equal("Boston, MA", caption);

            // Paris has none
            form.Close();
            Select(Place("Paris 75001, FR"));
            Key(Keys.Return);
            Assert.Equal(Weather.Forms.MainForm.ViewTypes.Forecast, form.ViewType);
            Assert.DoesNotContain(Weather.Data.Strings.Radar, Commands());
        }

        /// <summary>
        /// The preferences update adds Anchorage as location 1 with ZIP 99501. During the update,
        /// one message box naming that postal code and country is captured and closed through a
        /// one-time answer. Anchorage stays without a cache, while Boston's cache is still filled.
        /// </summary>
        [Fact]
        public void UpdateReportsAPostalCodeTheServerDoesNotKnow()
        {
            DefaultPreferences();
            ChannelManagement.UpdateChannelPreferences("WEATHER", new List<string> {
                "loc:=1", "type:=wea", "city:=Anchorage", "state:=AK", "country:=US", "zip:=99501" });
            string message = null;
            dialogWatch.Answers["MessageBoxForm"] = box =>
            {
                message = Ui.MessageText(box);
                box.Close();
            };
            Open(null);
            Command(SharedStrings.Update);
            WaitForServer();

            Assert.Equal("No weather is available for 99501,US.", message);
            Assert.False(Place("Anchorage, AK").CacheAvailable);
            Assert.True(Place("Boston, MA").CacheAvailable);
        }

        /// <summary>A new process on a device with no weather cache.</summary>
        static void StartProcessAfresh()
        {
            // Removes the weather cache file, then clears the in-memory state as Restart does.
            File.Delete(CacheFileTool.CalcCacheFileName("weather"));
            Restart();
        }

        /// <summary>What a new process holds before it reads the weather cache.</summary>
        static void Restart()
        {
            // Resets the static fields read at startup: no list instance, the cache marked as not
            // yet loaded, and DateLastUpdated at MinValue.
            typeof(LocationListHandler).GetField("_Instance", Any).SetValue(null, null);
            typeof(LocationListHandler).GetField("LoadedFromCache", Any).SetValue(null, false);
            LocationListHandler.DateLastUpdated = DateTime.MinValue;
        }

        /// <summary>
        /// The weather preferences a new account gets (PREF_get), plus Denver and Paris as more
        /// saved places.
        /// </summary>
        void DefaultPreferences()
        {
            // Runs the default-preferences supercall for WEATHER, then adds Denver and Paris as
            // locations 1 and 2, with Paris's state left empty.
            SupercallProxyServer ps = new SupercallProxyServer(true);
            ps.Items.Add(new SupercallDefaultPreferences("WEATHER", false));
            Run(ps);
            ChannelManagement.UpdateChannelPreferences("WEATHER", new List<string> {
                "loc:=1", "type:=wea", "city:=Denver", "state:=CO", "country:=US", "zip:=80202",
                "loc:=2", "type:=wea", "city:=Paris", "state:=", "country:=FR", "zip:=75001" });
        }

        static void Run(SupercallProxyServer ps)
        {
            // ProcessResponse must return true, so a failed setup call stops the test before any
            // form opens.
            ps.Process(false);
            Assert.True(ps.ProcessResponse());
        }

        void OpenBostonForecast()
        {
            // The update runs first so that Boston has cached days, alerts and marine items before
            // its forecast opens.
            DefaultPreferences();
            Open(null);
            Command(SharedStrings.Update);
            WaitForServer();
            Select(Place("Boston, MA"));
            Key(Keys.Return);
            Assert.Equal(Weather.Forms.MainForm.ViewTypes.Forecast, form.ViewType);
        }

        void Open(LocationItem initial)
        {
            // InitialLocation is set before Show: null opens the list, and a location opens
            // straight on its forecast.
            form = new Weather.Forms.MainForm();
            form.InitialLocation = initial;
            form.Show();
            Ui.Pump();
        }

        /// <summary>The PageOne command: the form closes and saves the locations.</summary>
        void CloseWeather()
        {
            // A form already hidden by Back is only disposed; otherwise the view is set to PageOne
            // first, then Close runs.
            if (form.Visible)
            {
                form.ViewType = Weather.Forms.MainForm.ViewTypes.PageOne;
                form.Close();
            }
            form.Dispose();
            form = null;
            Ui.Pump();
        }

        void Key(Keys key) => Ui.Key(form, key);

        /// <summary>Clicks the command bar item with this text.</summary>
        void Command(string text)
        {
            // Finds the item by its displayed text. NotNull fails the test when the current view
            // lacks that command, and the click is raised through the bar's own handler.
            TuxedoCommandBar bar = Field<TuxedoCommandBar>("CommandBar");
            TuxedoCommandBarItem item = bar.CmdBarItems.Find(i => i.Text == text);
            Assert.NotNull(item);
            bar.OnCommandBarItemClicked(new TuxedoCommandBarEventArgs(item));
            Ui.Pump();
        }

        /// <summary>
        /// The texts are returned in the bar's order, which the forecast test compares exactly.
        /// </summary>
        string[] Commands()
        {
            return Field<TuxedoCommandBar>("CommandBar").CmdBarItems.ConvertAll(i => i.Text).ToArray();
        }

        /// <summary>
        /// Looks the field up on the form's runtime type, with static fields also reachable through
        /// Any.
        /// </summary>
        T Field<T>(string name)
        {
            return (T)form.GetType().GetField(name, Any).GetValue(form);
        }

        void WaitForServer() => Ui.WaitForServer(form);

        /// <summary>The saved location shown as desc, and its row selected in the list.</summary>
        static LocationItem Place(string desc)
        {
            // Scans the rows for the first item whose LocationDesc equals desc, skipping null
            // rows, and returns null when none matches, so a property read on the result then
            // throws.
            LocationListHandler list = LocationListHandler.Instance;
            for (int row = 0; row < list.GetNumItems(); row++)
            {
                LocationItem item = list.GetItem(row);
                if (item != null && item.LocationDesc == desc)
                    return item;
            }
            return null;
        }

        static void Select(LocationItem item)
        {
            // Sets the selection on each row holding this exact object; if the item isn't listed,
            // the selection stays as it was.
            LocationListHandler list = LocationListHandler.Instance;
            for (int row = 0; row < list.GetNumItems(); row++)
            {
                if (list.GetItem(row) == item)
                    list.SetSelectedIndex(row);
            }
        }

        static string[] Listed()
        {
            // Descriptions in row order, with null rows left out, for comparison with expected
            // arrays.
            List<string> shown = new List<string>();
            LocationListHandler list = LocationListHandler.Instance;
            for (int row = 0; row < list.GetNumItems(); row++)
            {
                LocationItem item = list.GetItem(row);
                if (item != null)
                    shown.Add(item.LocationDesc);
            }
            return shown.ToArray();
        }

        static List<object> Items(LocationItem location, LocationItem.CacheTypeEnum cache)
        {
            // Copies a cache's enumerator into a list so Find, FindAll and indexing work; an empty
            // cache gives an empty list.
            List<object> items = new List<object>();
            IEnumerator e = location.GetEnumerator(cache);
            while (e.MoveNext())
                items.Add(e.Current);
            return items;
        }

        static string[] Names(LocationItem location, LocationItem.CacheTypeEnum cache)
        {
            // Each item in the cache is cast to WeaCurrentLocation; any other type there throws
            // InvalidCastException.
            return Items(location, cache).ConvertAll(o => ((WeaCurrentLocation)o).Name).ToArray();
        }
    }
}
