using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using RalleNix.Controls;
using RalleNix.Data;
using RalleNix.Forms;
using RalleNix.Handler_Support;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;
using RalleNix.Server;
using RalleNix.Server.Supercall;
using Weather.Controls;
using Weather.Data;
using Weather.Handler_Support;

namespace Weather.Forms
{
    /// <summary>
    /// The Weather channel: the saved locations, a location's forecast grid (or its marine days), a
    /// day's detail, the two-day detailed list, the watches and warnings, the current conditions of
    /// the stations near it, its radar image, and the ski report of a ski location. The form also
    /// shows the ski report text itself (ISupportStoryViewer).
    /// </summary>
    public class MainForm : RalleNix.Forms.BaseForm, ISupportStoryViewer
    {
        public enum ViewTypes
        {
            Locations,
            Forecast,
            Marine,
            Detail,
            TwoDayDetailed,
            Alerts,
            Airport,
            Resorts,
            SkiReport,
            PageOne,
            Extras,
            NONE
        };

        /// <summary>
        /// Normally changed through SetViewType. PageOne and Extras are assigned directly only to
        /// mark an intended close.
        /// </summary>
        public ViewTypes ViewType = ViewTypes.NONE;

        /// <summary>
        /// Set before the form is shown (PageOne's home-screen link): the form opens on this
        /// location's forecast when it has one, else on the location list.
        /// </summary>
        public LocationItem InitialLocation = null;

        /// <summary>
        /// Non-null while a server request is in progress; every action that starts a request
        /// returns early while it is set.
        /// </summary>
        private ProxyServerProgressControl ProxyControl = null;
        private TuxedoCommandBar CommandBar = new TuxedoCommandBar();
        private TuxedoTitleBar TitleBar = new TuxedoTitleBar();
        private VerticalTickerControl AdsBanner = new VerticalTickerControl();
        private MainMenu mainMenu = new MainMenu();

        private Stack<ViewTypes> CallStack = new Stack<ViewTypes>();

        private RenderedListControl LocationList = new RenderedListControl();
        private ForecastControl Forecast = new ForecastControl();
        private ForecastControl MarineForecast = new ForecastControl();
        private WeaItemDetailControl ItemDetail = new WeaItemDetailControl();
        private RenderedListControl TwoDayList = new RenderedListControl();
        private TwoDayDetailedHandler TwoDayHandler = new TwoDayDetailedHandler();
        private WeatherWatchControl Watches = new WeatherWatchControl();
        private RenderedListControl AirportList = new RenderedListControl();
        private AirportLocationHandler AirportHandler = new AirportLocationHandler();
        private RenderedListControl ResortList = new RenderedListControl();
        private ResortListHandler ResortHandler = new ResortListHandler();
        private StoryViewerControl SkiViewer = new StoryViewerControl();

        /// <summary>The location the forecast, marine, alert, airport and ski views show.</summary>
        private LocationItem CurrentLocation = null;
        /// <summary>The forecast or marine item the detail view shows.</summary>
        private object DetailItem = null;

        /// <summary>
        /// These IDs are matched in RunCommand and must stay distinct.
        /// </summary>
        private const int CMDBAR_PAGEONE = 1;
        private const int CMDBAR_UPDATE = 2;
        private const int CMDBAR_BACK = 3;
        private const int CMDBAR_DELETE = 4;
        private const int CMDBAR_RADAR = 5;
        private const int CMDBAR_MARINE = 6;

        protected ISupportTabbing activeControl = null;

        protected ISupportTabbing ActiveControl
        {
            get
            {
                return this.activeControl;
            }

            // The previous control loses focus before the new one gets it.
            set
            {
                if (this.activeControl != null)
                {
                    this.activeControl.LoseFocus();
                }

                this.activeControl = value;
                this.activeControl.SetFocus();
            }
        }

        /// <summary>
        /// The views are added before the bars because WinForms docks the last added control first.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            HelpURL = "weather.htm";

            // The views and the banner start hidden: SetViewType shows one view at a time and
            // UpdateAdBanner the banner. A control laid out before the form has its window gets a
            // window of its own too early when it asks for a Graphics in OnResize (ForecastControl,
            // VerticalTickerControl), and Mono never shows that window once it has been hidden.
            foreach (Control view in new Control[] { LocationList, Forecast, MarineForecast, ItemDetail, TwoDayList, Watches, AirportList, ResortList, SkiViewer, AdsBanner })
                view.Visible = false;

            this.LocationList.Dock = DockStyle.Fill;
            this.LocationList.SupportRenderedListHandler = LocationListHandler.Instance;
            this.LocationList.ListItemSelected += new ListItemSelected(this.LocationList_ListItemSelected);
            this.Controls.Add(this.LocationList);

            this.Forecast.Dock = DockStyle.Fill;
            this.Forecast.ForecastItemSelected += new ForecastItemSelected(this.Forecast_ForecastItemSelected);
            this.Controls.Add(this.Forecast);

            this.MarineForecast.Dock = DockStyle.Fill;
            this.MarineForecast.DisplayMarineForecast = true;
            this.MarineForecast.ForecastItemSelected += new ForecastItemSelected(this.Forecast_ForecastItemSelected);
            this.Controls.Add(this.MarineForecast);

            this.ItemDetail.Dock = DockStyle.Fill;
            this.Controls.Add(this.ItemDetail);

            this.TwoDayList.Dock = DockStyle.Fill;
            this.TwoDayList.SupportRenderedListHandler = this.TwoDayHandler;
            this.TwoDayList.ListItemSelected += new ListItemSelected(this.TwoDayList_ListItemSelected);
            this.Controls.Add(this.TwoDayList);

            this.Watches.Dock = DockStyle.Fill;
            this.Controls.Add(this.Watches);

            this.AirportList.Dock = DockStyle.Fill;
            this.AirportList.SupportRenderedListHandler = this.AirportHandler;
            this.Controls.Add(this.AirportList);

            this.ResortList.Dock = DockStyle.Fill;
            this.ResortList.SupportRenderedListHandler = this.ResortHandler;
            this.ResortList.ListItemSelected += new ListItemSelected(this.ResortList_ListItemSelected);
            this.Controls.Add(this.ResortList);

            this.SkiViewer.Dock = DockStyle.Fill;
            this.Controls.Add(this.SkiViewer);

            this.CommandBar.Dock = DockStyle.Bottom;
            this.Controls.Add(this.CommandBar);

            this.AdsBanner.EventTickerClicked += new EventTickerClicked(AdsBanner_EventTickerClicked);
            this.AdsBanner.EventTickerChanged += new EventTickerChanged(AdsBanner_EventTickerChanged);
            this.AdsBanner.Dock = DockStyle.Top;
            this.AdsBanner.Size = new Size(240, 26);
            this.Controls.Add(this.AdsBanner);

            this.TitleBar.Dock = DockStyle.Top;
            this.Controls.Add(this.TitleBar);
            Utility.InitializeTitleBarCommandBar(TitleBar, CommandBar, this, Strings.ExpressWeather);
            this.CommandBar.CommandBarItemClicked += new CommandBarItemClicked(CommandBar_CommandBarItemClicked);

            ChannelManagement.TrackAction("WEATHER", "OPEN_CHANNEL");
        }

        #region Selections

        /// <summary>
        /// A weather location opens its forecast once it has one (else an update is offered); a ski
        /// location opens its report, which is asked for first when none is cached.
        /// </summary>
        private void LocationList_ListItemSelected(object sender, RenderedListEventArgs e)
        {
            LocationItem item = e.Item as LocationItem;
            if (item == null)
                return;

            this.CurrentLocation = item;
            if (item.LocType == LocationItem.LocationTypeEnum.SkiReport)
            {
                if (item.CacheAvailable)
                    this.vType = ViewTypes.SkiReport;
                else
                    this.RequestSkiReport();
            }
            else if (item.CacheAvailable)
            {
                this.vType = ViewTypes.Forecast;
            }
            else if (this.ProxyControl == null)
            {
                DialogResult result = MessageBox.Show(Strings.UpdateNowMsg, Strings.ExpressWeather,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (result == DialogResult.Yes)
                    this.HandleUpdate();
            }
        }

        /// <summary>
        /// The alert banner (index -1) opens the watches and warnings, the current conditions the
        /// stations' list, a day with detailed segments the two-day list on that day, and any
        /// other day (or marine segment) its detail.
        /// </summary>
        private void Forecast_ForecastItemSelected(object sender, ForecastEventArgs e)
        {
            WeaForecastItem day = e.Item as WeaForecastItem;

            if (e.SelectedIndex == -1)
            {
                this.vType = ViewTypes.Alerts;
            }
            else if (e.Item is WeaCurrentLocation)
            {
                this.vType = ViewTypes.Airport;
            }
            else if (day != null && this.CurrentLocation.HasForecastDetails(Utility.ParseDateTime(day.Date)))
            {
                this.TwoDayHandler.Location = this.CurrentLocation;
                this.TwoDayHandler.SetDayOfWeekIndex(day.DayOfWeek);
                this.vType = ViewTypes.TwoDayDetailed;
            }
            else if (e.Item != null)
            {
                this.DetailItem = e.Item;
                this.vType = ViewTypes.Detail;
            }
        }

        private void TwoDayList_ListItemSelected(object sender, RenderedListEventArgs e)
        {
            if (e.Item is WeaWatchItem)
                this.vType = ViewTypes.Alerts;
        }

        /// <summary>
        /// The picked resort becomes the ski location's resort, and its report is asked for.
        /// </summary>
        private void ResortList_ListItemSelected(object sender, RenderedListEventArgs e)
        {
            ResortListItem resort = e.Item as ResortListItem;
            if (resort == null)
                return;

            this.CurrentLocation.Resort = resort.Name;
            this.CurrentLocation.State = resort.State_CC;
            this.RequestSkiReport();
        }

        #endregion

        #region Commands

        private void CommandBar_CommandBarItemClicked(object sender, TuxedoCommandBarEventArgs e)
        {
            // Focus moves to the command bar before the command runs; a command that changes the
            // view hands focus back to the view.
            if (this.ActiveControl != CommandBar) this.ActiveControl = CommandBar;

            this.RunCommand(e.Item.ID);
        }

        private void RunCommand(int id)
        {
            switch (id)
            {
                case CMDBAR_PAGEONE:
                    if (this.ProxyControl != null) return;

                    // Set directly so that Closing sees the exit marker and lets the form close.
                    this.ViewType = ViewTypes.PageOne;
                    base.Close();
                    break;

                case CMDBAR_BACK:
                    base.Close();
                    break;

                case CMDBAR_UPDATE:
                    this.HandleUpdate();
                    break;

                case CMDBAR_DELETE:
                    if (LocationListHandler.Instance.DeleteSelectedItem())
                    {
                        LocationListHandler.Instance.SaveToCache();
                        this.LocationList.SupportRenderedListHandler = LocationListHandler.Instance;
                    }
                    break;

                case CMDBAR_RADAR:
                    this.RequestRadar();
                    break;

                case CMDBAR_MARINE:
                    this.vType = ViewTypes.Marine;
                    break;
            }
        }

        /// <summary>
        /// One command in the command bar and the same one in the form's menu, which stands in for
        /// the command bar when the toolbar is turned off.
        /// </summary>
        private void AddCommand(string text, int id)
        {
            this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(text, id));

            MenuItem item = new MenuItem();
            item.Text = text;
            item.Click += delegate { this.RunCommand(id); };
            this.mainMenu.MenuItems.Add(item);
        }

        #endregion

        #region Server requests

        private void StartRequest(ProxyServerBase ps, ProxyRequestCompleted completed)
        {
            this.ProxyControl = new ProxyServerProgressControl(ps);
            this.ProxyControl.ProxyRequestCompleted += completed;
            this.ProxyControl.Dock = DockStyle.Bottom;
            this.Controls.Add(this.ProxyControl);
        }

        /// <summary>Removes the finished progress control and returns its server.</summary>
        private ProxyServerBase EndRequest()
        {
            ProxyServerBase ps = this.ProxyControl.ProxyServer;

            this.Controls.Remove(this.ProxyControl);
            this.ProxyControl.Dispose();
            this.ProxyControl = null;

            return ps;
        }

        /// <summary>
        /// Updates every saved location (weather forecasts and ski reports) in one request.
        /// </summary>
        public void HandleUpdate()
        {
            if (this.ProxyControl != null) return;

            SupercallProxyServer ps = new SupercallProxyServer();
            LocationListHandler.Instance.UpdateAll(ps);
            this.StartRequest(ps, this.ProxyControl_UpdateCompleted);
        }

        private void ProxyControl_UpdateCompleted(object sender)
        {
            SupercallProxyServer ps = (SupercallProxyServer)this.EndRequest();

            // A null stream means no response arrived, and the views are left as they were.
            if (ps.dataStream != null)
            {
                ps.ProcessResponse();
                LocationListHandler.Instance.SaveToCache();
                Utility.AddMenuHack(this);
                this.UpdateAdBanner();
                this.SetViewType(this.ViewType);
            }
        }

        private void RequestSkiReport()
        {
            if (this.ProxyControl != null) return;

            WeatherProxyServer ps = new WeatherProxyServer(WeatherProxyServer.RequestEnum.SkiLocations);
            ps.Item = this.CurrentLocation;
            this.StartRequest(ps, this.ProxyControl_SkiReportCompleted);
        }

        /// <summary>
        /// A resort that matches gives the location its report; several give the resort list to pick
        /// from (none: the server code has told the user).
        /// </summary>
        private void ProxyControl_SkiReportCompleted(object sender)
        {
            WeatherProxyServer ps = (WeatherProxyServer)this.EndRequest();
            if (ps.dataStream == null)
                return;

            ps.ProcessResponse();
            if (this.CurrentLocation.CacheAvailable)
            {
                LocationListHandler.Instance.SaveToCache();
                // The report replaces the resort list, so Back goes to the locations.
                if (this.ViewType == ViewTypes.Resorts)
                    this.SetViewType(ViewTypes.SkiReport);
                else
                    this.vType = ViewTypes.SkiReport;
            }
            else if (ps.ResortList.Count > 0)
            {
                this.ResortHandler.InitializeItems(ps.ResortList);
                if (this.ViewType == ViewTypes.Resorts)
                    this.SetViewType(ViewTypes.Resorts);
                else
                    this.vType = ViewTypes.Resorts;
            }
        }

        private void RequestRadar()
        {
            if (this.ProxyControl != null) return;

            WeatherProxyServer ps = new WeatherProxyServer(WeatherProxyServer.RequestEnum.Radar);
            ps.Item = this.CurrentLocation;
            this.StartRequest(ps, this.ProxyControl_RadarCompleted);
        }

        /// <summary>
        /// Shows the radar image just received; a reply that is no image has been shown as text by
        /// the server code.
        /// </summary>
        private void ProxyControl_RadarCompleted(object sender)
        {
            WeatherProxyServer ps = (WeatherProxyServer)this.EndRequest();
            if (ps.dataStream == null)
                return;

            this.CurrentLocation.RadarImage = null;
            ps.ProcessResponse();

            if (this.CurrentLocation.RadarImage != null)
            {
                ImageViewerForm ivf = new ImageViewerForm();
                ivf.Image = this.CurrentLocation.RadarImage;
                ivf.Caption = this.CurrentLocation.LocationDesc;
                ivf.ShowDialog();
                this.SetActiveControlByViewType();
                base.Activate();
            }
        }

        #endregion

        #region Views

        /// <summary>
        /// Write-only. Each forward move records the current view so that closing can step back to
        /// it. Calling SetViewType alone leaves the history untouched.
        /// </summary>
        private ViewTypes vType
        {
            set
            {
                this.CallStack.Push(this.ViewType);
                this.SetViewType(value);
            }
        }

        /// <summary>The control of a view, or null for PageOne, Extras and NONE.</summary>
        private ISupportTabbing ViewControl(ViewTypes viewType)
        {
            switch (viewType)
            {
                case ViewTypes.Locations: return this.LocationList;
                case ViewTypes.Forecast: return this.Forecast;
                case ViewTypes.Marine: return this.MarineForecast;
                case ViewTypes.Detail: return this.ItemDetail;
                case ViewTypes.TwoDayDetailed: return this.TwoDayList;
                case ViewTypes.Alerts: return this.Watches;
                case ViewTypes.Airport: return this.AirportList;
                case ViewTypes.Resorts: return this.ResortList;
                case ViewTypes.SkiReport: return this.SkiViewer;
            }
            return null;
        }

        private void SetActiveControlByViewType()
        {
            ISupportTabbing view = this.ViewControl(this.ViewType);
            if (view != null)
                this.ActiveControl = view;
        }

        /// <summary>
        /// Every view is hidden first and each case shows only its own, with its commands. A view is
        /// shown before its data is set, because the controls wrap their text to their width.
        /// PageOne has no case, so it leaves everything hidden.
        /// </summary>
        private void SetViewType(ViewTypes viewType)
        {
            this.LocationList.Visible = false;
            this.Forecast.Visible = false;
            this.MarineForecast.Visible = false;
            this.ItemDetail.Visible = false;
            this.TwoDayList.Visible = false;
            this.Watches.Visible = false;
            this.AirportList.Visible = false;
            this.ResortList.Visible = false;
            this.SkiViewer.Visible = false;
            this.CommandBar.Visible = false;
            this.CommandBar.CmdBarItems.Clear();
            this.mainMenu.MenuItems.Clear();

            if (viewType != ViewTypes.Locations && this.CurrentLocation != null)
                this.Text = this.CurrentLocation.LocationDesc;

            switch (viewType)
            {
                case ViewTypes.Locations:
                    this.Text = Strings.ExpressWeather;
                    LocationListHandler.Instance.CountAdImpression();
                    this.AddCommand(SharedStrings.PageOne, CMDBAR_PAGEONE);
                    this.AddCommand(SharedStrings.Update, CMDBAR_UPDATE);
                    this.AddCommand(SharedStrings.Delete, CMDBAR_DELETE);
                    this.LocationList.Visible = true;
                    this.LocationList.SupportRenderedListHandler = LocationListHandler.Instance;
                    break;

                case ViewTypes.Forecast:
                    this.AddCommand(SharedStrings.Back, CMDBAR_BACK);
                    this.AddCommand(SharedStrings.Update, CMDBAR_UPDATE);
                    if (this.CurrentLocation.RadarImageAvailable)
                        this.AddCommand(Strings.Radar, CMDBAR_RADAR);
                    if (this.CurrentLocation.MarineAvailable)
                        this.AddCommand(Strings.Marine, CMDBAR_MARINE);
                    this.Forecast.Visible = true;
                    this.Forecast.LocationItem = this.CurrentLocation;
                    break;

                case ViewTypes.Marine:
                    this.AddCommand(SharedStrings.Back, CMDBAR_BACK);
                    this.AddCommand(SharedStrings.PageOne, CMDBAR_PAGEONE);
                    this.MarineForecast.Visible = true;
                    this.MarineForecast.LocationItem = this.CurrentLocation;
                    break;

                case ViewTypes.Detail:
                    this.AddCommand(SharedStrings.Back, CMDBAR_BACK);
                    this.AddCommand(SharedStrings.PageOne, CMDBAR_PAGEONE);
                    this.ItemDetail.Visible = true;
                    this.ItemDetail.Item = this.DetailItem;
                    break;

                case ViewTypes.TwoDayDetailed:
                    this.AddCommand(SharedStrings.Back, CMDBAR_BACK);
                    this.AddCommand(SharedStrings.PageOne, CMDBAR_PAGEONE);
                    this.TwoDayList.Visible = true;
                    this.TwoDayList.SupportRenderedListHandler = this.TwoDayHandler;
                    this.TwoDayList.EnsureSelectedItemVisible();
                    break;

                case ViewTypes.Alerts:
                    this.AddCommand(SharedStrings.Back, CMDBAR_BACK);
                    this.AddCommand(SharedStrings.PageOne, CMDBAR_PAGEONE);
                    this.Watches.Visible = true;
                    this.Watches.LocationItem = this.CurrentLocation;
                    break;

                case ViewTypes.Airport:
                    this.AddCommand(SharedStrings.Back, CMDBAR_BACK);
                    this.AddCommand(SharedStrings.PageOne, CMDBAR_PAGEONE);
                    this.AirportHandler.Location = this.CurrentLocation;
                    this.AirportList.Visible = true;
                    this.AirportList.SupportRenderedListHandler = this.AirportHandler;
                    break;

                case ViewTypes.Resorts:
                    this.AddCommand(SharedStrings.Back, CMDBAR_BACK);
                    this.AddCommand(SharedStrings.PageOne, CMDBAR_PAGEONE);
                    this.ResortList.Visible = true;
                    this.ResortList.SupportRenderedListHandler = this.ResortHandler;
                    break;

                case ViewTypes.SkiReport:
                    this.AddCommand(SharedStrings.Back, CMDBAR_BACK);
                    this.AddCommand(SharedStrings.Update, CMDBAR_UPDATE);
                    this.AddCommand(SharedStrings.PageOne, CMDBAR_PAGEONE);
                    this.SkiViewer.Visible = true;
                    this.SkiViewer.SupportStoryViewer = this;
                    break;
            }

            if (this.CommandBar.CmdBarItems.Count > 0)
            {
                this.CommandBar.Visible = ExpressSettings.ShowToolbar;
                this.CommandBar.Invalidate();
            }

            this.ViewType = viewType;
            this.SetActiveControlByViewType();
            base.Activate();
        }

        #endregion

        #region Ski report (ISupportStoryViewer)

        public Image GetStoryImage()
        {
            return null;
        }

        public string GetStoryTitle()
        {
            return this.CurrentLocation.LocationDesc;
        }

        /// <summary>
        /// The time of the report and its lines; a line holding a value the resort has not
        /// reported ("*") is left out.
        /// </summary>
        public string GetStoryText()
        {
            string text = this.CurrentLocation.Timestamp;

            IEnumerator e = this.CurrentLocation.GetEnumerator(LocationItem.CacheTypeEnum.ForecastItemsCache);
            while (e.MoveNext())
            {
                WeaSkiReportItem ski = e.Current as WeaSkiReportItem;
                if (ski == null)
                    continue;

                string report = string.Format(Strings.SkiReportFormat, ski.SurfaceCondition,
                    ski.NewSnowMinimum, ski.NewSnowMaximum, ski.UsesMetric ? "cm" : "in",
                    ski.BaseMinimum, ski.BaseMaximum, ski.NumberOfOpenLifts, ski.NumberOfOpenTrails,
                    ski.PercentOpen, ski.SkiableMiles, ski.SkiableAcres, ski.SnowMaking, ski.Grooming,
                    ski.NightSkiing, ski.SnowBoarding, ski.CrossCountry, ski.Hours, ski.OperatingStatus,
                    ski.ProjectedOperations, ski.SnowComments, ski.Comments);

                foreach (string line in report.Split('\n'))
                {
                    if (line.IndexOf('*') == -1)
                        text += "\n" + line;
                }
                break;
            }

            return text;
        }

        #endregion

        #region Keys

        /// <summary>
        /// Arrow keys move focus around a ring: the banner at the top, the current view in the
        /// middle and the command bar at the bottom, once the focused control cannot move any
        /// further itself. Enter goes to the focused control.
        /// </summary>
        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            ISupportTabbing view = this.ViewControl(this.ViewType);

            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Left)
            {
                bool moved = (e.KeyCode == Keys.Up) ? this.ActiveControl.MoveUp() : this.ActiveControl.MoveLeft(false);
                if (!moved)
                {
                    if (this.ActiveControl == CommandBar)
                        this.SetActiveControlByViewType();
                    else if (this.ActiveControl == view && this.AdsBanner.Visible)
                        this.ActiveControl = AdsBanner;
                }
            }
            else if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Right)
            {
                bool moved = (e.KeyCode == Keys.Down) ? this.ActiveControl.MoveDown() : this.ActiveControl.MoveRight(false);
                if (!moved)
                {
                    if (this.ActiveControl == AdsBanner)
                        this.SetActiveControlByViewType();
                    else if (this.ActiveControl == view && this.CommandBar.Visible)
                        this.ActiveControl = CommandBar;
                }
            }
            else if (e.KeyCode == Keys.Enter)
            {
                this.ActiveControl.Action();
            }
            else
            {
                this.ActiveControl.HandleKey(e);
            }
        }

        #endregion

        #region Load and close

        /// <summary>
        /// Opens on InitialLocation's forecast when it has one (its row selected in the list), else
        /// on the location list.
        /// </summary>
        private void MainForm_Load(object sender, System.EventArgs e)
        {
            Cursor.Current = Cursors.Default;

            LocationListHandler.Instance.GetNextAd();

            ViewTypes startupView = ViewTypes.Locations;
            if (this.InitialLocation != null)
            {
                for (int i = 0; i < LocationListHandler.Instance.GetNumItems(); i++)
                {
                    if (LocationListHandler.Instance.GetItem(i) == this.InitialLocation)
                        LocationListHandler.Instance.SetSelectedIndex(i);
                }

                this.CurrentLocation = this.InitialLocation;
                if (this.CurrentLocation.CacheAvailable)
                    startupView = ViewTypes.Forecast;
            }

            this.UpdateAdBanner();

            // PageOne sits at the bottom of the history as the exit marker; the startup view itself
            // is not pushed, so Back from a forecast opened directly leaves the form.
            this.CallStack.Push(ViewTypes.PageOne);
            this.SetViewType(startupView);

            Utility.AddMenuHack(this);
        }

        public override void CloseEx()
        {
            this.SetViewType(ViewTypes.PageOne);
            base.CloseEx();
        }

        /// <summary>
        /// Back is done by closing the form: the previous view is popped and restored, and the close
        /// is cancelled, until the popped entry is PageOne.
        /// </summary>
        private void MainForm_Closing(object sender, CancelEventArgs e)
        {
            bool fSave = true;

            switch (this.ViewType)
            {
                case ViewTypes.PageOne:
                case ViewTypes.Extras:
                    // A running download's progress control and completion handler belong to this
                    // form, so the form stays open until it ends.
                    if (this.ProxyControl != null)
                    {
                        e.Cancel = true;
                        fSave = false;
                    }
                    break;

                default:
                    ViewTypes type = ViewTypes.PageOne;

                    if (this.CallStack.Count > 0) type = this.CallStack.Pop();

                    if (type != ViewTypes.PageOne)
                    {
                        this.SetViewType(type);
                        e.Cancel = true;
                        fSave = false;
                    }
                    break;
            }

            if (fSave)
            {
                AdsBanner.Stop();
                LocationListHandler.Instance.SaveToCache();
            }
        }

        private void MainForm_Activated(object sender, System.EventArgs e)
        {
            Configuration.IsAppActive = true;
        }

        private void MainForm_Deactivate(object sender, System.EventArgs e)
        {
            Configuration.IsAppActive = false;
        }

        #endregion

        #region Ad banner

        /// <summary>
        /// The update status line first, then every cached banner ad; the banner is shown only when
        /// there is at least one ad besides the status line.
        /// </summary>
        private void UpdateAdBanner()
        {
            if (ExpressSettings.ShowBannerAds)
            {
                List<ISupportGetTickerText> messages = new List<ISupportGetTickerText>();

                AdvertisingItem ad = new AdvertisingItem();
                AdvertisingCache.ResetBannerAds();

                if (LocationListHandler.DateLastUpdated == DateTime.MinValue)
                {
                    ad.adText = Strings.PleaseUpdate;
                }
                else
                {
                    ad.adText = String.Format(Strings.UpdateFormat, LocationListHandler.DateLastUpdated.ToString("M/d, hh:mm tt"));
                }

                messages.Add(ad);

                while ((ad = AdvertisingCache.GetNextBannerAd()) != null)
                {
                    messages.Add(ad);
                }

                if (messages.Count > 1)
                {
                    this.AdsBanner.LoadMessageList(messages, true);
                    this.AdsBanner.Start();
                    this.AdsBanner.Visible = true;
                }
                else
                {
                    this.AdsBanner.Visible = false;
                }
            }
        }

        private void AdsBanner_EventTickerClicked(object sender, object key)
        {
            AdvertisingItem item = key as AdvertisingItem;

            if (item != null)
            {
                bool fClose = false;
                item.Action(out fClose);

                if (fClose)
                {
                    // Extras makes Closing let the form close instead of stepping back.
                    this.ViewType = ViewTypes.Extras;
                    this.Close();
                }
                else
                {
                    base.Activate();
                }
            }
        }

        private void AdsBanner_EventTickerChanged(object sender, object key)
        {
            AdvertisingItem item = key as AdvertisingItem;

            if (item != null)
            {
                item.Impression();
            }
        }

        #endregion

        #region Windows Forms Designer generated code
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.Menu = this.mainMenu;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Activated += new System.EventHandler(this.MainForm_Activated);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Deactivate += new System.EventHandler(this.MainForm_Deactivate);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
