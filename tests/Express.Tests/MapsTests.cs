/*
 * Drives the maps form end to end against an in-process content server. The server's request log
 * is kept so tests can count map requests. Each test goes through Open, which checks the channel
 * gate and opens the form modally through an entry delegate. Once the form is shown, Open queues
 * the user's script on the form's message loop, and any failure is captured there and rethrown
 * after the dialog returns. Helpers find menu items by text, pump the loop until no progress
 * control is visible, and read the form's private fields by reflection. A DialogWatch fallback
 * records and closes message boxes, and once the giveUp deadline passes it closes every open form
 * so a stuck dialog ends the test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Maps.Data;
using Microsoft.WindowsMobile.PocketOutlook;
using RalleNix.Controls;
using RalleNix.Controls.DataEntry;
using RalleNix.Data;
using RalleNix.Forms;
using RalleNix.Miscellaneous;
using RalleNix.Server;
using Xunit;

namespace Express.Tests
{
    /// <summary>
    /// The maps channel (RalleNix.Forms.MapRouteForm) as PageOne opens it: behind
    /// ChannelManagement.CanLaunch("MAPS"), then shown as a dialog from the MAPS tile or through one of
    /// its entry points (MapAddress, RouteAddress, MapAll: what Answers and Travel reach through
    /// Utility.CommonService). Each test plays a user inside that dialog, through the form's menus,
    /// fields and dialogs, against the in-process replacement. The MAPS channel is bought through the
    /// billing stand-in (Premium.Buy).
    /// </summary>
    [Collection("ContentServer")]
    public class MapsTests : IDisposable
    {
        /// <summary>
        /// Reflection flags for reading non-public instance fields such as ps, rfLocation and the
        /// route view's drawing buffer.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        /// <summary>
        /// The server's data places the first address at 42.3577, -71.063 and the second at
        /// latitude 42.3491, as the assertions below expect.
        /// </summary>
        const string Beacon = "12 Beacon St, Boston, MA", Newbury = "250 Newbury St, Boston, MA";

        /// <summary>
        /// Each test instance gets its own server, started in the constructor and stopped in
        /// Dispose.
        /// </summary>
        readonly ContentServer.Server server = new ContentServer.Server(null);
        /// <summary>
        /// Receives the server's log; MapRequests counts the map calls in it, so tests can tell
        /// whether an action went to the server.
        /// </summary>
        readonly StringWriter requests = new StringWriter();
        /// <summary>
        /// Dialogs are answered by form type name through Answers; the Otherwise callback set in
        /// the constructor handles the rest.
        /// </summary>
        readonly DialogWatch dialogWatch = new DialogWatch();
        /// <summary>
        /// Text of every message box the fallback closed; Open clears it, so tests assert on just
        /// their own dialog.
        /// </summary>
        readonly List<string> messages = new List<string>();
        readonly ChannelItem maps;
        /// <summary>
        /// DateTime.MaxValue means no deadline; Open sets 90 seconds ahead while the dialog is up
        /// and restores MaxValue once it returns.
        /// </summary>
        DateTime giveUp = DateTime.MaxValue;

        public MapsTests()
        {
            // The synchronized wrapper serializes the server's writes; MapRequests reads the
            // underlying StringWriter.
            server.Log = TextWriter.Synchronized(requests);
            server.Start(0);
            // Points the program's requests at this server through the serverhost property.
            Configuration.InitializeProperties(new Dictionary<string, string> { { "serverhost", server.BaseUrl } });
            // the account's daily batch has run today
            ExpressSettings settings = ExpressSettings.Instance;
            ExpressSettings.DailyLastUpdated = DateTime.Now;
            // English units are the baseline the distance assertions use; one test switches to
            // Metric and Dispose puts English back.
            ExpressSettings.DefaultUnits = "English";

            maps = ChannelManagement.Instance.GetChannel("MAPS");
            // Cleared before the purchase so the channel is bought afresh for this test; Dispose
            // clears it again.
            maps.PurchaseExpiration = 0;
            Premium.Buy(server, "MAPS");

            // message boxes are read and closed
            dialogWatch.Otherwise = shown =>
            {
                // Past the deadline set by Open, the fallback closes every form instead of reading
                // a message.
                if (DateTime.Now > giveUp)
                {
                    // a dialog nobody answers: everything closes, so the test fails instead of hanging
                    List<Form> all = new List<Form>();
                    // Inserting at the front reverses Application.OpenForms, so the forms on top
                    // are closed before the forms beneath them.
                    foreach (Form open in Application.OpenForms)
                        all.Insert(0, open);
                    foreach (Form open in all)
                    {
                        // Setting PageOne first makes Close leave the maps form rather than step
                        // back one view.
                        if (open is MapRouteForm)
                            ((MapRouteForm)open).ViewType = MapRouteForm.ViewTypes.PageOne;
                        open.Close();
                    }
                    return true;
                }
                // Any other dialog is left to its own handler.
                if (shown.GetType().Name != "MessageBoxForm")
                    return false;
                // The text is kept before closing so assertions can compare it.
                messages.Add(Ui.MessageText(shown));
                shown.Close();
                return true;
            };
        }

        public void Dispose()
        {
            dialogWatch.Dispose();
            maps.PurchaseExpiration = 0;
            ExpressSettings.DefaultUnits = "English";
            server.Stop();
        }

        /// <summary>Map an address; an empty one is refused before any request.</summary>
        [Fact]
        public void AnAddressIsMappedAtTheScreenSize()
        {
            // The entry shows the form as a modal dialog, the way the MAPS tile opens it.
            Open(f => { f.ShowDialog(); return f.ViewType; }, f =>
            {
                // An empty location: Map must raise the error box and send no request, so
                // MapRequests stays at 0.
                Click(f, SharedStrings.ClearEntries);
                Click(f, SharedStrings.Map);
                Assert.Equal(new[] { Strings.ErrorMsg }, messages.ToArray());
                Assert.Equal(0, MapRequests());

                MapAddress(f, Beacon);
                // The map image is requested at the size of the primary screen.
                Assert.Equal(Screen.PrimaryScreen.Bounds.Size, Viewer(f).Image.Size);
                Assert.Equal(42.3577, Proxy(f).Latitude);
                Assert.Equal(-71.063, Proxy(f).Longitude);
                Leave(f);
            });
        }

        /// <summary>An address that matches several places; one is picked from the location's list.</summary>
        [Fact]
        public void OneOfSeveralMatchesIsPickedFromTheLocationList()
        {
            Open(f => { f.ShowDialog(); return f.ViewType; }, f =>
            {
                // This name matches several places, so one message is raised and the view stays on
                // Maps, where the list then offers the matches.
                Location(f).StrFieldValue = "Springfield";
                Click(f, SharedStrings.Map);
                WaitFor(f, () => messages.Count == 1);
                Assert.Equal(MapRouteForm.ViewTypes.Maps, f.ViewType);

                // Pick moves through the location's drop-down until this entry is selected, then
                // activates it.
                Pick(f, Location(f), "Springfield, MO 65806");
                WaitFor(f, () => Location(f).StrFieldValue == "Springfield, MO 65806");
                Click(f, SharedStrings.Map);
                WaitFor(f, () => f.ViewType == MapRouteForm.ViewTypes.MapViewer);
                Assert.Equal(37.209, Proxy(f).Latitude);
                Leave(f);
            });
        }

        /// <summary>An address found nowhere is said so, and the last map is not shown for it.</summary>
        [Fact]
        public void AnAddressFoundNowhereKeepsTheEntryScreen()
        {
            Open(f => { f.ShowDialog(); return f.ViewType; }, f =>
            {
                // A first successful map, so the check below shows a failed lookup does not leave
                // this map in the proxy.
                MapAddress(f, Beacon);
                Click(f, SharedStrings.Back);
                Location(f).StrFieldValue = "1 Nowhere Lane, Atlantis";
                Click(f, SharedStrings.Map);
                WaitFor(f, () => messages.Count == 1);
                Assert.Equal("No place was found for \"1 Nowhere Lane, Atlantis\".", messages[0]);
                Assert.Equal(MapRouteForm.ViewTypes.Maps, f.ViewType);
                // The failed lookup clears the proxy's map image.
                Assert.Null(Proxy(f).MapImage);
                Leave(f);
            });
        }

        /// <summary>Pan north, south, east and west by one radius, zoom in and out.</summary>
        [Fact]
        public void TheMapPansAndZooms()
        {
            Open(f => { f.ShowDialog(); return f.ViewType; }, f =>
            {
                MapAddress(f, Beacon);
                // The default view: zoom 1 with radius 0.004 degrees.
                Assert.Equal(1, Proxy(f).Zoom);
                Assert.Equal(0.004, Proxy(f).Radius);

                // North adds one radius to the latitude: 42.3577 + 0.004 = 42.3617, compared to 6
                // digits to absorb floating error.
                Move(f, Strings.North);
                Assert.Equal(42.3617, Proxy(f).Latitude, 6);
                Move(f, Strings.South);
                // After South undoes North, East adds the radius to the longitude: -71.063 + 0.004
                // = -71.059.
                Move(f, Strings.East);
                Assert.Equal(42.3577, Proxy(f).Latitude, 6);
                Assert.Equal(-71.059, Proxy(f).Longitude, 6);
                Move(f, Strings.West);
                Assert.Equal(-71.063, Proxy(f).Longitude, 6);

                // Each zoom step doubles or halves the radius: zoom 0 gives 0.002, and two steps
                // out from there give zoom 2 and 0.008.
                Move(f, Strings.ZoomIn);
                Assert.Equal(0, Proxy(f).Zoom);
                Assert.Equal(0.002, Proxy(f).Radius);
                Move(f, Strings.ZoomOut);
                Move(f, Strings.ZoomOut);
                Assert.Equal(2, Proxy(f).Zoom);
                Assert.Equal(0.008, Proxy(f).Radius);
                Leave(f);
            });
        }

        /// <summary>The map full screen, and back to the map's own menu.</summary>
        [Fact]
        public void TheMapShowsFullScreen()
        {
            Open(f => { f.ShowDialog(); return f.ViewType; }, f =>
            {
                MapAddress(f, Beacon);
                // Both values are captured by the viewer's answer. The menu is read while the
                // full-screen viewer is up, so the null assertion shows the form drops its menu
                // meanwhile.
                Image shown = null;
                Menu during = f.Menu;
                // The viewer is closed right after its image is recorded, and the form must then
                // show the map viewer's own menu again.
                dialogWatch.Answers["ImageViewerForm"] = viewer =>
                {
                    shown = ((ImageViewerForm)viewer).Image;
                    during = f.Menu;
                    viewer.Close();
                };
                Click(f, Strings.FullScreen);
                // The full-screen viewer shows the proxy's map image instance itself.
                Assert.Same(Proxy(f).MapImage, shown);
                Assert.Null(during);
                Assert.NotNull(Find(f.Menu, Strings.ZoomIn));
                Leave(f);
            });
        }

        /// <summary>Directions from one address to another, in the route view.</summary>
        [Fact]
        public void DirectionsFromOneAddressToAnotherShowTheirLegs()
        {
            Open(f => { f.ShowDialog(); return f.ViewType; }, f =>
            {
                Route(f, Beacon, Newbury);
                // Shown returns the visible route view, or null if the form switched to another
                // control.
                MapsRouteViewControl view = Shown<MapsRouteViewControl>(f);
                Assert.NotNull(view);
                Assert.Equal(new[] { "Start out going south on Beacon St", "Turn right onto Newbury St going west",
                                     "Arrive at 250 Newbury St, Boston, MA 02116" },
                             Proxy(f).RouteResult.Legs.ConvertAll(l => l.Text).ToArray());
                // Each leg is its text, then distance and time, each line ended by CRLF; the last
                // line is the trip total.
                Assert.Contains("Turn right onto Newbury St going west\r\n1.0 mi, 2.0 min\r\n", view.DirectionsText);
                Assert.EndsWith("Total: 1.6 mi, 3 min", view.DirectionsText);

                // the view paints its buffer on the screen: cleared to white, the legs drawn on it
                Ui.Pump();
                // memGraphics and memoryBitmap are private, so the off-screen bitmap is reached by
                // reflection; pixel (1,1) being white shows the buffer was cleared.
                DBGraphics buffer = (DBGraphics)typeof(MapsRouteViewControl).GetField("memGraphics", Any).GetValue(view);
                Bitmap drawn = (Bitmap)typeof(DBGraphics).GetField("memoryBitmap", Any).GetValue(buffer);
                Assert.Equal(Color.White.ToArgb(), drawn.GetPixel(1, 1).ToArgb());
                // the map below the legs runs past the view: Down scrolls it, Up comes back
                Ui.Key(f, Keys.Down);
                Assert.True(view.AutoScrollPosition.Y < 0);
                Ui.Key(f, Keys.Up);
                Assert.Equal(0, view.AutoScrollPosition.Y);
                Leave(f);
            });
        }

        /// <summary>Map the origin and the destination of a route.</summary>
        [Fact]
        public void TheRouteEndsAreMapped()
        {
            Open(f => { f.ShowDialog(); return f.ViewType; }, f =>
            {
                Route(f, Beacon, Newbury);
                Click(f, Strings.MapOrigin);
                WaitFor(f, () => f.ViewType == MapRouteForm.ViewTypes.MapViewer);
                Assert.Equal(42.3577, Proxy(f).Latitude);

                // Close on the map viewer steps back to the route view rather than closing the
                // dialog.
                f.Close();  // back to the route
                Assert.Equal(MapRouteForm.ViewTypes.RouteViewer, f.ViewType);
                Click(f, Strings.MapDestination);
                WaitFor(f, () => f.ViewType == MapRouteForm.ViewTypes.MapViewer);
                Assert.Equal(42.3491, Proxy(f).Latitude);
                Leave(f);
            });
        }

        /// <summary>
        /// Last results (without a new request; a route again when the units changed), last
        /// entries, clear entries and clear history.
        /// </summary>
        [Fact]
        public void LastResultsAndEntriesComeBackAndClearingEmptiesThem()
        {
            Open(f => { f.ShowDialog(); return f.ViewType; }, f =>
            {
                MapAddress(f, Beacon);
                // The same Image instance and an unchanged request count show Last Results reuses
                // the stored map.
                Image map = Viewer(f).Image;
                int sent = MapRequests();
                Click(f, SharedStrings.Back);
                Click(f, SharedStrings.LastResults);
                Assert.Equal(MapRouteForm.ViewTypes.MapViewer, f.ViewType);
                Assert.Same(map, Viewer(f).Image);
                Assert.Equal(sent, MapRequests());

                Click(f, SharedStrings.Back);
                Click(f, SharedStrings.ClearEntries);
                // Clear Entries empties the location; Last Entries refills it with the last
                // address mapped.
                Assert.Equal(string.Empty, Location(f).StrFieldValue);
                Click(f, SharedStrings.LastEntries);
                Assert.Equal(Beacon, Location(f).StrFieldValue);
                Click(f, SharedStrings.ClearHistory);
                List<string> history = new List<string>();
                // After Clear History the stored history holds only the NoHistory entry.
                RenderedFieldCache.Instance.LoadHistory(Location(f).Name, ref history);
                Assert.Equal(new[] { SharedStrings.NoHistory }, history.ToArray());

                Route(f, Beacon, Newbury);
                // Back from the route view to the directions, so Last Results below runs from the
                // entry screen.
                f.Close();  // back to the directions
                // With the units changed, Last Results fetches the route again. The 1.0 mi second
                // leg comes back as "1.6", in kilometres.
                ExpressSettings.DefaultUnits = "Metric";
                Click(f, SharedStrings.LastResults);
                WaitFor(f, () => f.ViewType == MapRouteForm.ViewTypes.RouteViewer);
                Assert.Equal("Metric", Proxy(f).RouteResult.Units);
                Assert.Equal("1.6", Proxy(f).RouteResult.Legs[1].Length);  // 1.0 mi
                Leave(f);
            });
        }

        /// <summary>An address picked from the contacts (the ChooseContactDialog stand-in).</summary>
        [Fact]
        public void AnAddressFromTheContactsIsMapped()
        {
            ContactCollection contacts = new OutlookSession().Contacts.Items;
            bool known = false;
            // The contact is added only if no existing one has this name, so repeated runs do not
            // add duplicates to the store.
            foreach (Contact c in contacts)
                known |= c.FirstName == "Ann" && c.LastName == "Mapper";
            if (!known)
            {
                Contact ann = contacts.AddNew();
                ann.FirstName = "Ann";
                ann.LastName = "Mapper";
                ann.HomeAddressStreet = "12 Beacon St";
                ann.HomeAddressCity = "Boston";
                ann.HomeAddressState = "MA";
                ann.HomeAddressPostalCode = "02108";
                // Update saves the new contact to the store.
                ann.Update();
            }

            Open(f => { f.ShowDialog(); return f.ViewType; }, f =>
            {
                string title = null;
                // The contact picker's type name is plain Form. Its first control is a ListBox,
                // where the entry "last, first" is selected before OK closes the picker.
                dialogWatch.Answers["Form"] = picker =>
                {
                    title = picker.Text;
                    ListBox list = (ListBox)picker.Controls[0];
                    list.SelectedIndex = list.Items.IndexOf("Mapper, Ann");
                    picker.DialogResult = DialogResult.OK;
                };
                Click(f, SharedStrings.ClearEntries);
                // The address book entry of the location's drop-down opens the picker.
                Pick(f, Location(f), Strings.AddressBookElipsis);
                WaitFor(f, () => Location(f).StrFieldValue.Length > 0);
                Assert.Equal(Strings.SelectContact, title);
                // The contact's home address is joined into the location field in this format.
                Assert.Equal("12 Beacon St Boston MA, 02108", Location(f).StrFieldValue);

                Click(f, SharedStrings.Map);
                WaitFor(f, () => f.ViewType == MapRouteForm.ViewTypes.MapViewer);
                Assert.Equal(42.3577, Proxy(f).Latitude);
                Leave(f);
            });
        }

        /// <summary>E-mail the map image and the route (the device's mail stand-in, outbox.txt).</summary>
        [Fact]
        public void TheMapAndTheRouteAreEMailed()
        {
            // The outbox may already hold mail from earlier runs; only what is written after its
            // current length is read back.
            string outbox = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "outbox.txt");
            long before = File.Exists(outbox) ? new FileInfo(outbox).Length : 0;

            Open(f => { f.ShowDialog(); return f.ViewType; }, f =>
            {
                MapAddress(f, Beacon);
                // An answer is registered before each E-mail click, one for the map mail and one
                // for the directions mail.
                dialogWatch.Answers["OutlookEMailForm"] = Send;
                Click(f, SharedStrings.EMail);

                Route(f, Beacon, Newbury);
                dialogWatch.Answers["OutlookEMailForm"] = Send;
                Click(f, SharedStrings.EMail);
                Leave(f);
            });

            string sent;
            using (FileStream file = File.OpenRead(outbox))
            {
                // Skips to where this test's output starts.
                file.Position = before;
                sent = new StreamReader(file).ReadToEnd();
            }
            // The recipient filled in by Send, the map subject and an attachment line for the map
            // image.
            Assert.Contains("To: friend@example.com\nSubject: Map from Express\nAttachment: ", sent);
            Assert.Contains("Body:\nMap of " + Beacon + " (US)\n", sent);
            Assert.Contains("Subject: Directions from Express\n", sent);
            // The directions body names both ends with their country, then the legs with CRLF line
            // ends.
            Assert.Contains("Directions from " + Beacon + " (US) to " + Newbury + " (US):\r\n\r\n"
                            + "Start out going south on Beacon St\r\n0.6 mi, 1.2 min\r\n", sent);
        }

        /// <summary>
        /// What Answers and Travel open through Utility.CommonService: Map (MapLocation), Directions
        /// to and from (RouteAddress), Map all (MapAll: a map the 411 search brought, panned from there).
        /// </summary>
        [Fact]
        public void AnswersAndTravelOpenAMapARouteEndAndAllListings()
        {
            // MapAddress opens the dialog straight on the map viewer for this address.
            Open(f => f.MapAddress("12 Beacon St Boston, MA 02108", "US"), f =>
            {
                WaitFor(f, () => f.ViewType == MapRouteForm.ViewTypes.MapViewer);
                Assert.Equal("12 Beacon St Boston, MA 02108", Proxy(f).MapFreeform);
                Assert.Equal(42.3577, Proxy(f).Latitude);
                Leave(f);
            });

            // With true the address becomes the destination: the origin starts empty and is typed
            // before Route.
            Open(f => f.RouteAddress("250 Newbury St Boston, MA 02116", "US", true), f =>
            {
                Assert.Equal(MapRouteForm.ViewTypes.Directions, f.ViewType);
                Assert.Equal(string.Empty, Field(f, "rfOrigin").StrFieldValue);
                Field(f, "rfOrigin").StrFieldValue = Beacon;
                Click(f, Strings.Route);
                WaitFor(f, () => f.ViewType == MapRouteForm.ViewTypes.RouteViewer);
                Assert.Equal(42.3491, Proxy(f).DestLatitude);
                Assert.Equal("Arrive at 250 Newbury St, Boston, MA 02116", Proxy(f).RouteResult.Legs[2].Text);
                Leave(f);
            });

            // A map already fetched elsewhere: its image, center, zoom 3 and radius 0.016 are
            // handed over whole.
            MapAllData listings = new MapAllData();
            listings.ID = "411-b7.b8";
            listings.Latitude = 42.3572;
            listings.Longitude = -71.064;
            listings.Zoom = 3;
            listings.Radius = 0.016;
            listings.MapImage = new Bitmap(240, 290);
            // MapAll must show this image without a new map request.
            int sent = MapRequests();
            Open(f => f.MapAll(listings), f =>
            {
                Assert.Equal(MapRouteForm.ViewTypes.MapViewer, f.ViewType);
                Assert.Same(listings.MapImage, Viewer(f).Image);
                Assert.Equal(sent, MapRequests());
                // Panning goes on from the given values: 42.3572 + 0.016 = 42.3732, and the zoom
                // stays 3.
                Move(f, Strings.North);
                Assert.Equal(42.3732, Proxy(f).Latitude, 6);
                Assert.Equal(3, Proxy(f).Zoom);
                Leave(f);
            });
        }

        /// <summary>
        /// Opens the channel as PageOne does (the MAPS gate, then an entry point that shows the form as
        /// a dialog) and plays the user inside the dialog; the user leaves the form at the end.
        /// </summary>
        void Open(Func<MapRouteForm, MapRouteForm.ViewTypes> entry, Action<MapRouteForm> user)
        {
            // The same gate PageOne checks; it holds because the constructor bought MAPS.
            Assert.True(ChannelManagement.CanLaunch("MAPS"));
            messages.Clear();
            // Gives the dialog fallback 90 seconds before it closes everything.
            giveUp = DateTime.Now.AddSeconds(90);
            // The using block disposes the form after the modal dialog returns.
            using (MapRouteForm form = new MapRouteForm())
            {
                Exception failure = null;
                // The user's script is posted to the form's own message loop once the form is
                // shown, so it runs while ShowDialog is blocking the entry call.
                form.Shown += delegate
                {
                    form.BeginInvoke((MethodInvoker)delegate
                    {
                        try
                        {
                            // Waits first for any request the entry point started, so the script
                            // begins on a settled view.
                            WaitFor(form, () => !Busy(form));
                            user(form);
                        }
                        catch (Exception ex)
                        {
                            // Setting PageOne before Close ends the dialog instead of stepping
                            // back a view. ShowDialog then returns and the exception can be
                            // rethrown.
                            failure = ex;
                            form.ViewType = MapRouteForm.ViewTypes.PageOne;
                            form.Close();
                        }
                    });
                };
                // Blocks until the dialog closes, whether by Leave, by the failure path or by the
                // deadline fallback.
                entry(form);
                giveUp = DateTime.MaxValue;
                if (failure != null)
                    throw new Exception(failure.Message, failure);
            }
        }

        /// <summary>Types an address in the location and maps it.</summary>
        void MapAddress(MapRouteForm f, string address)
        {
            // From any other view, the Mapping menu item switches to the address entry screen
            // first.
            if (f.ViewType != MapRouteForm.ViewTypes.Maps)
                Click(f, Strings.Mapping);
            Location(f).StrFieldValue = address;
            Click(f, SharedStrings.Map);
            // Returns only once the map viewer is shown and no request is running.
            WaitFor(f, () => f.ViewType == MapRouteForm.ViewTypes.MapViewer);
        }

        /// <summary>Types origin and destination in the directions and asks for the route.</summary>
        void Route(MapRouteForm f, string from, string to)
        {
            // Each Close steps back one view; the loop backs out of viewers until an entry screen
            // is reached.
            while (f.ViewType != MapRouteForm.ViewTypes.Maps && f.ViewType != MapRouteForm.ViewTypes.Directions)
                f.Close();  // back from a viewer
            // From the Maps screen, the Directions menu item switches to the origin and
            // destination fields.
            if (f.ViewType == MapRouteForm.ViewTypes.Maps)
                Click(f, Strings.Directions);
            Field(f, "rfOrigin").StrFieldValue = from;
            Field(f, "rfDestination").StrFieldValue = to;
            Click(f, Strings.Route);
            WaitFor(f, () => f.ViewType == MapRouteForm.ViewTypes.RouteViewer);
        }

        /// <summary>A pan or zoom of the map viewer: clicked, and waited for until the new map is in.</summary>
        void Move(MapRouteForm f, string item)
        {
            // The wait compares references, so the pan or zoom counts as done once the viewer
            // holds a new Image instance.
            Image before = Viewer(f).Image;
            Click(f, item);
            WaitFor(f, () => Viewer(f).Image != before);
        }

        /// <summary>Opens the field's drop-down list (its arrow), moves down to the item and selects it.</summary>
        static void Pick(MapRouteForm f, RenderedFieldList field, string item)
        {
            // Moves onto the field's arrow, so Action opens the drop-down list.
            field.MoveRight(false);
            field.Action();
            RenderedListControl list = null;
            // The list is the last RenderedListControl among the field container's children.
            foreach (Control c in ((Control)field.Container).Controls)
                list = c as RenderedListControl ?? list;
            // Moves down until the selected item equals the wanted one. The assertion fails the
            // test once the moves outrun the list's item count.
            for (int i = 0; !item.Equals(list.SupportRenderedListHandler.GetSelectedItem()); i++)
            {
                Assert.True(i < list.SupportRenderedListHandler.GetNumItems(), item + " is not in the list");
                field.MoveDown();
            }
            // the selection may open a dialog: it runs from the message loop
            f.BeginInvoke((MethodInvoker)delegate { field.Action(); });
        }

        /// <summary>Leaves the channel for PageOne, from the menu where it has one, else by going back.</summary>
        static void Leave(MapRouteForm f)
        {
            // Repeats until the form is hidden: PageOne where the current menu has it, otherwise a
            // Close that steps back one view.
            while (f.Visible)
            {
                if (Find(f.Menu, SharedStrings.PageOne) != null)
                    Click(f, SharedStrings.PageOne);
                else
                    f.Close();
            }
        }

        /// <summary>Clicks the item of the form's current menu that shows this text.</summary>
        static void Click(MapRouteForm f, string text)
        {
            // Fails with the text when no item of the current menu, submenus included, shows it.
            MenuItem item = Find(f.Menu, text);
            Assert.True(item != null, text + " is not on the menu");
            item.PerformClick();
            // Lets the messages the click posted run before the caller continues.
            Application.DoEvents();
        }

        /// <summary>
        /// Depth-first search through the menu and its submenus by exact text. It returns null for
        /// a null menu, as while the full-screen viewer is up.
        /// </summary>
        static MenuItem Find(Menu menu, string text)
        {
            if (menu == null)
                return null;
            foreach (MenuItem item in menu.MenuItems)
            {
                if (item.Text == text)
                    return item;
                MenuItem inner = Find(item, text);
                if (inner != null)
                    return inner;
            }
            return null;
        }

        /// <summary>Runs the message loop until the condition holds and no request is running.</summary>
        static void WaitFor(MapRouteForm f, Func<bool> condition)
        {
            // Gives up after 30 seconds, polling every 10 ms and pumping messages between checks.
            DateTime end = DateTime.Now.AddSeconds(30);
            // The condition must hold and no request may be running, so a view change is not
            // trusted while a request is still in flight.
            while (!(condition() && !Busy(f)))
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// A request counts as running while the progress control is visible on the form.
        /// </summary>
        static bool Busy(MapRouteForm f)
        {
            return Shown<ProxyServerProgressControl>(f) != null;
        }

        /// <summary>
        /// Returns the first visible direct child of the form of type T, or null.
        /// </summary>
        static T Shown<T>(MapRouteForm f) where T : Control
        {
            foreach (Control c in f.Controls)
            {
                if (c is T && c.Visible)
                    return (T)c;
            }
            return null;
        }

        static ImageViewerControl Viewer(MapRouteForm f)
        {
            return Shown<ImageViewerControl>(f);
        }

        static MapsProxyServer Proxy(MapRouteForm f)
        {
            // The form's private proxy holds the coordinates, zoom, radius, map image and route
            // result the tests assert on.
            return (MapsProxyServer)typeof(MapRouteForm).GetField("ps", Any).GetValue(f);
        }

        static RenderedFieldList Field(MapRouteForm f, string name)
        {
            // The entry fields are private, so they are read by field name.
            return (RenderedFieldList)typeof(MapRouteForm).GetField(name, Any).GetValue(f);
        }

        static RenderedFieldList Location(MapRouteForm f)
        {
            return Field(f, "rfLocation");
        }

        int MapRequests()
        {
            // Splitting on the script name yields one more piece than it has matches: two map
            // requests give three pieces, so 2.
            return requests.ToString().Split(new[] { "express30_maps.php" }, StringSplitOptions.None).Length - 1;
        }

        /// <summary>
        /// Fills the recipient and sets OK, which closes the modal mail form as if sent.
        /// </summary>
        static void Send(Form mail)
        {
            ((OutlookEMailForm)mail).rfTo.StrFieldValue = "friend@example.com";
            mail.DialogResult = DialogResult.OK;
        }
    }
}
