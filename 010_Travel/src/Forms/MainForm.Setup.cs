/*
 * Builds the travel main window by filling designer-created rendered forms and lists with their
 * fields and handlers. The constructor first loads TravelSettings and, if its cached currencies,
 * countries, airlines or link categories are incomplete, queues a proxy request for system data
 * whose completion goes to TravelSettings_ProxyRequestCompleted. It then lays out, in turn, the
 * entry list, flight status and schedule search, airport picking, flight results, three hotel
 * steps and hotel results, links, the currency converter and a featured-story list and viewer.
 * Nearly every form routes focus moves to the shared OnCustomFormChangeFocus. CallStack is the
 * shared navigation state: setting vType pushes the current view before switching, and the
 * constructor seeds it with PageOne beneath the opening ENTRY view.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using RalleNix.Data;
using RalleNix.Forms;
using RalleNix.Controls;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;
using Travel.Data;
using Travel.Handler_Support;
using RalleNix.Controls.DataEntry;
using RalleNix.Handler_Support;
using RalleNix.Server.Supercall;
using RalleNix.Server;

namespace Travel.Forms {
    //------------------------
    // MainForm Class Implementation
    //------------------------
    public partial class MainForm : BaseForm
    {
        /// <summary>
        /// Moving focus tells the old control to LoseFocus (skipped when none is set) before the
        /// new one gets SetFocus, so at most one control holds focus; the new value must not be
        /// null, because SetFocus is called on it without a check.
        /// </summary>
        protected ISupportTabbing ActiveControl
        {
            get => activeControl;
            set
            {
                activeControl?.LoseFocus();
                activeControl = value;
                activeControl.SetFocus();
            }
        }

        /// <summary>
        /// Write-only switch that pushes the value of ViewType as it stands before the change onto
        /// CallStack, then calls SetViewType; each assignment adds one entry, even when the same
        /// view is set twice.
        /// </summary>
        public ViewTypes vType
        {
            set
            {
                CallStack.Push(ViewType);
                SetViewType(value);
            }
        }

        /// <summary>
        /// Views left behind through vType, newest on top; the constructor puts PageOne at the
        /// bottom.
        /// </summary>
        private Stack<ViewTypes> CallStack = new Stack<ViewTypes>();

        private EntryListHandler EntryHandler = new EntryListHandler();

        private FlightAirportListHandler FlightAirportHandler = new FlightAirportListHandler();
        /// <summary>
        /// Airport candidates for the departure and arrival ends of a flight search; both start
        /// empty.
        /// </summary>
        private List<AirportItem> FlightFromAirports = new List<AirportItem>();
        private List<AirportItem> FlightToAirports = new List<AirportItem>();
        private List<FlightItem> FlightSearchResults = new List<FlightItem>();
        private FlightResultsListHandler FlightResultsHandler = new FlightResultsListHandler();

        private HotelRecentListHandler HotelRecentHandler = new HotelRecentListHandler();
        private List<HotelItem> HotelSearchResults = new List<HotelItem>();
        private HotelResultsListHandler HotelResultsHandler = new HotelResultsListHandler();

        private LinksListHandler LinksHandler = new LinksListHandler();

        /// <summary>
        /// Created in code, not in the designer, and docked to fill panel1 in the constructor.
        /// </summary>
        private AdInfoControl ctlLiveAssist = new AdInfoControl();

        private RenderedListControl StoryList = new RenderedListControl();
        private StoryViewerControl StoryViewer = new StoryViewerControl();
        private StoryHandler StoryViewerHandler = new StoryHandler();

        /// <summary>
        /// These three indexes start at -1 and strPrevious starts empty; nothing in the constructor
        /// changes them.
        /// </summary>
        private int iMostCommon = -1;
        private int iComplete = -1;
        private int iPrevious = -1;
        private string strPrevious = string.Empty;

        #region Initialize Routines
        public MainForm()
        {
            // Must run first, because every later step reads controls it creates, such as panel1,
            // menuItemPurchase and the rc/rl form and list controls.
            InitializeComponent();
            LocalizeForm();
            HelpURL = "travel.htm";
            Utility.ManagePurchaseMenuItem(menuItemPurchase, "FLIGHT");
            ctlLiveAssist.Dock = DockStyle.Fill;
            ctlLiveAssist.Name = "ctlLiveAssist";
            panel1.Controls.Add(ctlLiveAssist);
            // The settings singleton is stored before the check below and is read again for the
            // country lookup and the story category title.
            settings = TravelSettings.Instance;
            // With zero or one currency, or with no countries, airlines or link categories, a
            // system-data request is queued; for example two currencies and one airline but zero
            // countries still triggers it.
            if (settings.Currencies.Count < 2 || settings.Countries.Count == 0 ||
                settings.Airlines.Count == 0 || settings.TravelLinkCatagories.Count == 0)
            {
                SupercallProxyServer supercall = new SupercallProxyServer(true);
                if (supercall != null)
                {
                    // The request carries one SupercallSystemData item, and its progress control
                    // is docked to the form's bottom edge.
                    supercall.Items.Add(new SupercallSystemData(true));
                    ProxyControl = new ProxyServerProgressControl(supercall);
                    if (ProxyControl != null)
                    {
                        ProxyControl.ProxyRequestCompleted += TravelSettings_ProxyRequestCompleted;
                        ProxyControl.Dock = DockStyle.Bottom;
                        Controls.Add(ProxyControl);
                    }
                }
            }
            AdsBanner.EventTickerClicked += AdsBanner_EventTickerClicked;
            AdsBanner.EventTickerChanged += AdsBanner_EventTickerChanged;
            AdsBanner.Size = new Size(240, 26);

            // The same StringFormat is reused for every centred static below; only its Alignment
            // is set.
            StringFormat f_center_noWrap = new StringFormat();
            f_center_noWrap.Alignment = StringAlignment.Center;
            StringFormat f_right_noWrap = new StringFormat();
            f_right_noWrap.Alignment = StringAlignment.Far;

            #region Entry
            rlEntry.SupportRenderedListHandler = EntryHandler;
            rlEntry.ListItemSelected += rlEntry_ListItemSelected;
            #endregion
            #region FlightStatus
            // One flight image is loaded and shared by the status, schedule and results headers.
            Image iFlight = Utility.LoadImage("ExpressResources.Travel.flight-list.png");
            rsFlightStatusHeader = new RenderedStaticImage(SharedStrings.FlightStatus, null,
                        Constants.FontTallBold, Color.Black, iFlight);
            // The field names "flt_from" and "flt_to" are also used by the schedule search fields
            // further down.
            rfFlightStatusFrom = new RenderedFieldList("flt_from", string.Empty, 0, Strings.From + ":");
            rfFlightStatusTo = new RenderedFieldList("flt_to", string.Empty, 0, Strings.To + ":");
            rfFlightStatusNum = new RenderedFieldList("flt_status_num", string.Empty, 0, Travel.Data.Strings.Flight + ":");
            rfFlightStatusAirline = new RenderedField(RenderedBase.FieldType.typeList, "flt_status_airline",
                Strings.Any, 0, Strings.Airline + ":");
            // The date defaults to today's short date passed through Strings.TodayFormat, with
            // list index 0.
            rfFlightStatusDate = new RenderedField(RenderedBase.FieldType.typeList, "flt_status_departDay",
                String.Format(Strings.TodayFormat, DateTime.Today.ToShortDateString()), 0, Strings.Date + ":");
            rfFlightStatusTime = new RenderedField(RenderedBase.FieldType.typeList, "flt_status_departTime",
                Strings.Any, 0, Strings.Time + ":");

            rcFlightStatusSearch.AddStatic(rsFlightStatusHeader);
            // Three titled group boxes follow: route or flight number, airline, then departure day
            // and time.
            rcFlightStatusSearch.BeginGroup(new RenderedGroupBox(string.Empty, "flt_status_fromto", StringAlignment.Near, true));
            rcFlightStatusSearch.AddField(rfFlightStatusFrom);
            rcFlightStatusSearch.AddField(rfFlightStatusTo);
            // A centred static with Strings.OrLabel sits between the from/to pair and the
            // flight-number field inside the same group.
            rcFlightStatusSearch.AddStatic(new RenderedStatic(Strings.OrLabel, f_center_noWrap, true, Color.Black));
            rcFlightStatusSearch.AddField(rfFlightStatusNum);
            rcFlightStatusSearch.EndGroup();
            rcFlightStatusSearch.BeginGroup(new RenderedGroupBox(string.Empty, "flt_status_airline", StringAlignment.Near, true));
            rcFlightStatusSearch.AddField(rfFlightStatusAirline);
            rcFlightStatusSearch.EndGroup();
            rcFlightStatusSearch.BeginGroup(new RenderedGroupBox(string.Empty, "flt_status_departure", StringAlignment.Near, true));
            rcFlightStatusSearch.AddField(rfFlightStatusDate);
            rcFlightStatusSearch.AddField(rfFlightStatusTime);
            rcFlightStatusSearch.EndGroup();

            // Activating an item runs this form's own handler, while focus changes go to the
            // handler every form shares.
            rcFlightStatusSearch.CustomFormActivateItem += rcFlightStatusSearch_CustomFormActivateItem;
            rcFlightStatusSearch.CustomFormChangeFocus += OnCustomFormChangeFocus;
            #endregion
            #region FlightSearch
            rsFlightSearchHeader = new RenderedStaticImage(Strings.FlightSchedules, null,
                        Constants.FontTallBold, Color.Black, iFlight);
            rfFlightSearchFrom = new RenderedFieldList("flt_from", string.Empty, 0, Strings.From + ":");
            // Departure and arrival are required here but not on the status form.
            rfFlightSearchFrom.Required = true;
            rfFlightSearchTo = new RenderedFieldList("flt_to", string.Empty, 0, Strings.To + ":");
            rfFlightSearchTo.Required = true;
            rfFlightSearchAirline = new RenderedField(RenderedBase.FieldType.typeList, "flt_srch_airline",
                Strings.Any, 0, Strings.Airline + ":");
            rfFlightSearchDirect = new RenderedCheckBox("flt_srch_direct_only", "Direct flights only", RenderedButton.ButtonAlignment.Right, 0);
            // Unlike the status date, this is a date-typed field whose default is today in the
            // culture's short date pattern ("{0:d}").
            rfFlightSearchDate = new RenderedField(RenderedBase.FieldType.typeDate, "flt_srch_departDay",
                string.Format("{0:d}", DateTime.Today), 0, Strings.Date + ":");
            rfFlightSearchTime = new RenderedField(RenderedBase.FieldType.typeList, "flt_srch_departTime",
                RalleNix.Data.SharedStrings.All, 0, Strings.Time + ":");

            rcFlightSearch.AddStatic(rsFlightSearchHeader);
            rcFlightSearch.BeginGroup(new RenderedGroupBox(string.Empty, "flt_srch_fromto", StringAlignment.Near, true));
            rcFlightSearch.AddField(rfFlightSearchFrom);
            rcFlightSearch.AddField(rfFlightSearchTo);
            rcFlightSearch.EndGroup();
            rcFlightSearch.BeginGroup(new RenderedGroupBox(string.Empty, "flt_srch_airline", StringAlignment.Near, true));
            rcFlightSearch.AddField(rfFlightSearchAirline);
            rcFlightSearch.AddButton(rfFlightSearchDirect);
            rcFlightSearch.EndGroup();
            rcFlightSearch.BeginGroup(new RenderedGroupBox(string.Empty, "flt_srch_departure", StringAlignment.Near, true));
            rcFlightSearch.AddField(rfFlightSearchDate);
            rcFlightSearch.AddField(rfFlightSearchTime);
            rcFlightSearch.EndGroup();

            rcFlightSearch.CustomFormActivateItem += rcFlightSearch_CustomFormActivateItem;
            rcFlightSearch.CustomFormChangeFocus += OnCustomFormChangeFocus;
            #endregion
            #region FlightAirport
            rsFlightAirportHeader = new RenderedStatic(Strings.SelectDepartureAirport,
                                        f_center_noWrap, true, false, Color.Black);

            // Like the other forms that sit above a list, this one turns off caching and its
            // header; SetControlSize is called only after its content has been added.
            rcFlightAirport.CacheEnabled = false;
            rcFlightAirport.ShowHeader = false;
            rcFlightAirport.AddStatic(rsFlightAirportHeader);
            rcFlightAirport.AddSeparator();
            SetControlSize(rcFlightAirport);

            // Picking an airport in the list goes to rlFlightAirport_ListItemSelected.
            rlFlightAirport.SupportRenderedListHandler = FlightAirportHandler;
            rlFlightAirport.ListItemSelected += rlFlightAirport_ListItemSelected;
            #endregion
            #region FlightResults
            rsFlightResultsHeader = new RenderedStaticImage(Strings.FlightsMatchingYourSearch, null,
                        Constants.FontBold, Color.Black, iFlight);

            // Results are sorted by duration at first; the label is Strings.Sort without a
            // trailing colon.
            rfFlightResultsSortOrder = new RenderedField(RenderedBase.FieldType.typeList, "flt_result_sort",
                Strings.Duration, 0, Strings.Sort);

            rcFlightResults.CacheEnabled = false;
            rcFlightResults.ShowHeader = false;
            rcFlightResults.AddStatic(rsFlightResultsHeader);
            rcFlightResults.AddField(rfFlightResultsSortOrder);
            rcFlightResults.AddSeparator();

            rcFlightResults.CustomFormActivateItem += rcFlightResults_CustomFormActivateItem;
            rcFlightResults.CustomFormChangeFocus += OnCustomFormChangeFocus;
            SetControlSize(rcFlightResults);

            rlFlightResults.SupportRenderedListHandler = FlightResultsHandler;
            rlFlightResults.ListItemSelected += rlFlightResults_ListItemSelected;

            // The flight info control is handed this form as its parent.
            ctlFlightInfo.ParentForm = this;
            #endregion
            #region HotelSearch
            // One hotel image is loaded and shared by all four hotel headers.
            Image iHotel = Utility.LoadImage("ExpressResources.Travel.hotels-list.png");
            rsHotelSearchHeader = new RenderedStaticImage(Strings.SearchHotelsStep1, null,
                        Constants.FontBold, Color.Black, iHotel);
            // The address field has an empty label; the "Near" group box that holds it gives the
            // title.
            rfHotelSearchAddress = new RenderedFieldList("hotel_near_location", string.Empty,
                        0, string.Empty);
            rfHotelSearchAddress.OverrideFieldStart = 4;
            // Besides item selection, the address list raises a history-text event, handled by
            // rfHotelSearchAddress_RenderedListHistoryText.
            rfHotelSearchAddress.RenderedListItemSelected += rfHotelSearchAddress_RenderedListItemSelected;
            rfHotelSearchAddress.RenderedListHistoryText += rfHotelSearchAddress_RenderedListHistoryText;
            rfHotelSearchCity = new RenderedField(RenderedBase.FieldType.typeEdit, "hotel_city",
                string.Empty, 0, SharedStrings.City + ":");
            rfHotelSearchState = new RenderedField(RenderedBase.FieldType.typeList, "hotel_state",
                string.Empty, 0, SharedStrings.State + ":");
            rfHotelSearchZip = new RenderedField(RenderedBase.FieldType.typeEdit, "hotel_zip",
                string.Empty, 0, SharedStrings.ZIP + ":");
            // The ZIP field is set to numeric, and so is the currency amount field.
            rfHotelSearchZip.Numeric = true;

            string countryName = string.Empty;
            int iCountryIndex = -1;
            // Looks up the configured country, maps its abbreviation to an index in
            // settings.Countries and reads its name; if any step fails the name stays empty.
            CountryCode cc = Utility.FindCountry(RalleNix.Data.ExpressSettings.Country);
            if (cc != null)
            {
                iCountryIndex = settings.GetCountryIndex(cc.Abbreviation);
                if (iCountryIndex != -1)
                {
                    CountryItem ci = null;
                    // The bounds check means an index at or past Countries.Count leaves ci null;
                    // for example, index 5 with 3 countries gives an empty name while
                    // iCountryIndex stays 5.
                    if (iCountryIndex < settings.Countries.Count)
                        ci = settings.Countries[iCountryIndex];
                    if (ci != null)
                        countryName = ci.Name;
                }
            }
            // The country list starts on the name and index found above, or on an empty name and
            // -1 when the country is not found.
            rfHotelSearchCountry = new RenderedField(RenderedBase.FieldType.typeList, "hotel_country",
                countryName, iCountryIndex, RalleNix.Data.SharedStrings.Country + ":");

            rcHotelSearch.AddStatic(rsHotelSearchHeader);
            RenderedStatic rsNearOr = new RenderedStatic(Strings.SearchForHotelsNear, null, false, true, Color.Black);
            // This static and the address field each get their own OverrideFieldStart value.
            rsNearOr.OverrideFieldStart = 20;
            rcHotelSearch.AddStatic(rsNearOr);
            rcHotelSearch.BeginGroup(new RenderedGroupBox(SharedStrings.Near, "near_group", StringAlignment.Center, true));
            rcHotelSearch.AddField(rfHotelSearchAddress);
            // A blue centred hint sits under the address field, followed by half a line of space
            // before city, state, ZIP and country.
            rcHotelSearch.AddStatic(new RenderedStatic(Strings.AddressIntersectionCode, f_center_noWrap, false, true, Color.Blue));
            rcHotelSearch.AddHalfLine();
            rcHotelSearch.AddField(rfHotelSearchCity);
            rcHotelSearch.AddField(rfHotelSearchState);
            rcHotelSearch.AddField(rfHotelSearchZip);
            rcHotelSearch.AddField(rfHotelSearchCountry);
            rcHotelSearch.EndGroup();

            rcHotelSearch.CustomFormActivateItem += rcHotelSearch_CustomFormActivateItem;
            rcHotelSearch.CustomFormChangeFocus += OnCustomFormChangeFocus;
            #endregion
            #region HotelOptions
            // Step two adds name, rating and price, then six amenity checkboxes, all created with
            // value 0.
            rsHotelOptionsHeader = new RenderedStaticImage(Strings.SearchHotelsStep2, null,
                        Constants.FontBold, Color.Black, iHotel);
            rfHotelOptionsName = new RenderedField(RenderedBase.FieldType.typeEdit, "hotel_name",
                string.Empty, 0, Strings.NameChain + ":");
            rfHotelOptionsRating = new RenderedField(RenderedBase.FieldType.typeList, "hotel_rating",
                Strings.Any, 0, Strings.Rating + ":");
            rfHotelOptionsPrice = new RenderedField(RenderedBase.FieldType.typeList, "hotel_price",
                Strings.Any, 0, Strings.Price + ":");
            rfHotelOptionsBusCtr = new RenderedCheckBox("hotel_busCtr", Strings.BusinessCenter, RenderedButton.ButtonAlignment.Right, 0);
            rfHotelOptionsFitCtr = new RenderedCheckBox("hotel_fitCtr", Strings.FitnessCenter, RenderedButton.ButtonAlignment.Right, 0);
            rfHotelOptionsInternet = new RenderedCheckBox("hotel_internet", Strings.InternetAccess, RenderedButton.ButtonAlignment.Right, 0);
            rfHotelOptionsKitchen = new RenderedCheckBox("hotel_kitchen", Strings.Kitchen, RenderedButton.ButtonAlignment.Right, 0);
            rfHotelOptionsPool = new RenderedCheckBox("hotel_pool", Strings.Pool, RenderedButton.ButtonAlignment.Right, 0);
            rfHotelOptionsRestaurant = new RenderedCheckBox("hotel_restaurant", Strings.RestaurantOnsite, RenderedButton.ButtonAlignment.Right, 0);

            rcHotelOptions.AddStatic(rsHotelOptionsHeader);
            rcHotelOptions.AddSeparator();
            rcHotelOptions.AddField(rfHotelOptionsName);
            rcHotelOptions.AddField(rfHotelOptionsRating);
            rcHotelOptions.AddField(rfHotelOptionsPrice);
            rcHotelOptions.AddSeparator();
            rcHotelOptions.AddButton(rfHotelOptionsBusCtr);
            rcHotelOptions.AddButton(rfHotelOptionsFitCtr);
            rcHotelOptions.AddButton(rfHotelOptionsInternet);
            rcHotelOptions.AddButton(rfHotelOptionsKitchen);
            rcHotelOptions.AddButton(rfHotelOptionsPool);
            rcHotelOptions.AddButton(rfHotelOptionsRestaurant);

            rcHotelOptions.CustomFormActivateItem += rcHotelOptions_CustomFormActivateItem;
            rcHotelOptions.CustomFormChangeFocus += OnCustomFormChangeFocus;
            #endregion
            #region HotelRecent
            rsHotelRecentHeader = new RenderedStaticImage(Strings.SearchHotels, null,
                        Constants.FontBold, Color.Black, iHotel);

            rcHotelRecent.CacheEnabled = false;
            rcHotelRecent.ShowHeader = false;
            rcHotelRecent.AddStatic(rsHotelRecentHeader);
            rcHotelRecent.AddStatic(new RenderedStatic(Strings.RecentlyViewedHotels, null, false, true, Color.Black));
            rcHotelRecent.AddSeparator();

            // This form only handles focus changes; it has no activate handler, and choices come
            // from the list below it.
            rcHotelRecent.CustomFormChangeFocus += OnCustomFormChangeFocus;
            SetControlSize(rcHotelRecent);

            rlHotelRecent.SupportRenderedListHandler = HotelRecentHandler;
            rlHotelRecent.ListItemSelected += rlHotelRecent_ListItemSelected;
            #endregion
            #region HotelResults
            rsHotelResultsHeader = new RenderedStaticImage(Strings.HotelsMatchingSearch, null,
                        Constants.FontBold, Color.Black, iHotel);

            // Hotel results are sorted by location at first.
            rfHotelResultsSortOrder = new RenderedField(RenderedBase.FieldType.typeList, "hotel_result_sort",
                SharedStrings.Location, 0, Strings.Sort);

            rcHotelResults.CacheEnabled = false;
            rcHotelResults.ShowHeader = false;
            rcHotelResults.AddStatic(rsHotelResultsHeader);
            rcHotelResults.AddField(rfHotelResultsSortOrder);
            rcHotelResults.AddSeparator();

            rcHotelResults.CustomFormActivateItem += rcHotelResults_CustomFormActivateItem;
            rcHotelResults.CustomFormChangeFocus += OnCustomFormChangeFocus;
            SetControlSize(rcHotelResults);

            rlHotelResults.SupportRenderedListHandler = HotelResultsHandler;
            rlHotelResults.ListItemSelected += rlHotelResults_ListItemSelected;
            #endregion
            #region Links
            // Selecting a link goes to rlLinks_ListItemSelected.
            rlLinks.SupportRenderedListHandler = LinksHandler;
            rlLinks.ListItemSelected += rlLinks_ListItemSelected;
            #endregion
            #region Currency
            Image iCurrency = Utility.LoadImage("ExpressResources.Travel.currency.png");
            rsCurrencyHeader = new RenderedStaticImage(Strings.CurrencyConverter, f_center_noWrap,
                        Constants.FontTallBold, Color.Black, iCurrency);
            // Currency labels are right-aligned with StringAlignment.Far and end in ": " rather
            // than ":".
            rfCurrencyFrom = new RenderedField(RenderedBase.FieldType.typeList, "currency_from",
                                string.Empty, 0, Strings.From + ": ", StringAlignment.Far);
            rfCurrencyTo = new RenderedField(RenderedBase.FieldType.typeList, "currency_to",
                                "", 0, Strings.To + ": ", StringAlignment.Far);
            rfCurrencyAmount = new RenderedField(RenderedBase.FieldType.typeEdit, "currency_amount",
                                    string.Empty, 0, Strings.EnterAmount + ": ", StringAlignment.Far);
            rfCurrencyAmount.Numeric = true;

            // Two empty blue statics are placed below the amount field to show results.
            rsCurrencyValue1 = new RenderedStatic(string.Empty, f_center_noWrap, true, Color.Blue);
            rsCurrencyValue2 = new RenderedStatic(string.Empty, f_center_noWrap, true, Color.Blue);
            // Read-only edit field with an empty label, placed last on the converter form.
            rfCurrencyHidden = new RenderedField(RenderedBase.FieldType.typeEdit, "currency_hidden",
                                        "", 0, string.Empty);
            rfCurrencyHidden.ReadOnly = true;

            rcConvert.AddStatic(rsCurrencyHeader);
            rcConvert.AddField(rfCurrencyFrom);
            // Each currency field is added to the form before SetDefaultCurrency is called with
            // it, passing USD for the source and EUR for the target.
            SetDefaultCurrency(rfCurrencyFrom, "USD");
            rcConvert.AddField(rfCurrencyTo);
            SetDefaultCurrency(rfCurrencyTo, "EUR");
            rcConvert.AddSeparator();
            rcConvert.AddField(rfCurrencyAmount);
            // The amount becomes "100" only if the field is still empty after it is added; any
            // value it already holds at this point is kept.
            if (rfCurrencyAmount.StrFieldValue == string.Empty)
                rfCurrencyAmount.StrFieldValue = "100";
            rcConvert.AddStatic(rsCurrencyValue1);
            rcConvert.AddStatic(rsCurrencyValue2);
            rcConvert.AddField(rfCurrencyHidden);
            // Runs the convert handler once, with a null event argument, so the result statics are
            // filled at startup; it needs every converter field above to exist already, so it
            // stays after the last AddField.
            menuConvert_Click(this, null);

            // These handlers are attached after the startup conversion, so no activate or
            // deactivate event raised during setup reaches them.
            rcConvert.CustomFormActivateItem += rcConvert_CustomFormActivateItem;
            rcConvert.CustomFormDeactivateItem += rcConvert_CustomFormDeactivateItem;
            rcConvert.CustomFormChangeFocus += OnCustomFormChangeFocus;
            #endregion

            #region StoryList
            // The handler is built around StoryList before being attached to it as the list's
            // handler.
            StoryListHandler = new StoryListHandler(StoryList);
            StoryList.Dock = DockStyle.Fill;
            StoryList.SupportRenderedListHandler = StoryListHandler;
            StoryList.ListItemSelected += StoryList_ListItemSelected;
            // The story category takes its title from TravelSettings, two News image resources and
            // the key "REDTRAVEL".
            StoryListHandler.CategoryItem = new CategoryItem(TravelSettings.Instance.FeaturedNewsTitle,
                                "ExpressResources.News.red_large.png", "ExpressResources.News.red_small.png",
                                "REDTRAVEL");
            // panel1 now holds three children that all fill it: ctlLiveAssist, StoryList and
            // StoryViewer.
            panel1.Controls.Add(StoryList);
            StoryViewer.Dock = DockStyle.Fill;
            panel1.Controls.Add(StoryViewer);
            #endregion

            // The title bar and command bar are set up with the travel title, and command bar
            // clicks are routed to tuxedoCommandBar_CommandBarItemClicked.
            Utility.InitializeTitleBarCommandBar(tuxedoTitleBar, CommandBar, this, Strings.ExpressTravel);
            CommandBar.CommandBarItemClicked += tuxedoCommandBar_CommandBarItemClicked;

            // Records an OPEN_CHANNEL action for the TRAVEL channel when the window is built.
            ChannelManagement.TrackAction("TRAVEL", "OPEN_CHANNEL");

            // PageOne is pushed directly and ENTRY is set through SetViewType, not through vType,
            // so the stack holds just PageOne whatever value ViewType had before.
            CallStack.Push(ViewTypes.PageOne);
            SetViewType(ViewTypes.ENTRY);
        }
        #endregion
    }
}
