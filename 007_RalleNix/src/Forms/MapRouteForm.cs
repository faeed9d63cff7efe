/*
 * Runs a modal mapping and directions screen for a mobile device. The caller opens it through
 * MapAddress, MapAll or RouteAddress, which set fields and a one-shot flag and then call
 * ShowDialog; MapRouteForm_Load reads the flag to choose the first view. Map, route and pan or
 * zoom actions fill the shared MapsProxyServer, then start a ProxyServerProgressControl; its
 * completion handler loads the response and switches the view. Views are changed through vType,
 * which records the previous view on CallStack so that closing a map or route viewer returns to
 * the form it came from. The arrow keys move focus along a fixed chain of controls through the
 * ActiveControl property, and the entry points return the ViewType in force when the form closed.
 */
namespace RalleNix.Forms
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;
    using Maps.Data;
    using Microsoft.WindowsMobile.Forms;
    using RalleNix.Controls;
    using RalleNix.Controls.DataEntry;
    using RalleNix.Data;
    using RalleNix.Handler_Support;
    using RalleNix.Interfaces;
    using RalleNix.Miscellaneous;
    using RalleNix.Server;

    /// <summary>
    /// Four full-area views share the space under the selector: two entry forms (mapping,
    /// directions) and two viewers (map image, route). One MapsProxyServer holds every request and
    /// result, so the map and route parameters survive switches between views and are saved with
    /// the caches when the form fully closes.
    /// </summary>
    public class MapRouteForm : BaseForm
    {
        /// <summary>
        /// Command bar item IDs. SetViewType adds the items for each view with these IDs, and
        /// CommandBar_CommandBarItemClicked maps each ID back to the menu handler that does the
        /// same job.
        /// </summary>
        private const int CMDBAR_PAGEONE = 1;
        private const int CMDBAR_MAP     = 2;
        private const int CMDBAR_ROUTE   = 3;
        private const int CMDBAR_RECENT  = 4;
        private const int CMDBAR_CLEAR   = 5;
        private const int CMDBAR_BACK    = 6;
        private const int CMDBAR_ZOOMIN  = 7;
        private const int CMDBAR_ZOOMOUT = 8;
        private const int CMDBAR_FULLSCREEN = 9;
        private const int CMDBAR_ORIGIN = 11;
        private const int CMDBAR_DESTINATION = 12;

        /// <summary>
        /// Besides picking the visible view, the value is the result of the public entry points:
        /// PageOne and Extras are set just before Close so that the Closing handler lets the form
        /// close and the caller can tell why. NONE is the starting value and marks the bottom of
        /// the view history.
        /// </summary>
        public enum ViewTypes
        {
            Maps,
            Directions,
            MapViewer,
            RouteViewer,
            PageOne,
            Extras,
            NONE,
        };

        /// <summary>
        /// Records the controls that OnRenderedListPrepareForm hid to make room for a drop-down
        /// list, so that ProcessHiddenControls can show them again.
        /// </summary>
        private enum DisabledControl
        {
            CommandBar,
            AdList,
            Selector,
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.MenuItem menuItemMap;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem menuItemMapDirections;
        private System.Windows.Forms.MenuItem menuItem4;
        private System.Windows.Forms.MenuItem menuItemMapLastResults;
        private System.Windows.Forms.MenuItem menuItemMapLastEnties;
        private System.Windows.Forms.MenuItem menuItemMapClearEntries;
        private System.Windows.Forms.MenuItem menuItemMapClearHistory;
        private System.Windows.Forms.MenuItem menuItem9;
        private System.Windows.Forms.MenuItem menuItemMapPageOne;
        private System.Windows.Forms.MenuItem menuItemMapSettings;
        private System.Windows.Forms.MenuItem menuItemMapAbout;
        private System.Windows.Forms.MenuItem menuItemMapHelp;
        private RalleNix.Controls.TuxedoCommandBar CommandBar;
        private RalleNix.Controls.VerticalTickerControl AdsBanner;
        private RalleNix.Controls.SimpleSelector MapRteSelector;
        private RalleNix.Controls.DataEntry.RenderedControl rcMapping;
        private RalleNix.Controls.DataEntry.RenderedControl rcDirections;
        private RalleNix.Controls.ImageViewerControl ctrlMapControl;
        private RalleNix.Controls.MapsRouteViewControl ctrlRouteViewer;
        private System.Windows.Forms.MainMenu imageMenu;
        private System.Windows.Forms.MenuItem menuItemFullScreen;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem menuItemBack;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItemMoveNorth;
        private System.Windows.Forms.MenuItem menuItemMoveSouth;
        private System.Windows.Forms.MenuItem menuItemMoveEast;
        private System.Windows.Forms.MenuItem menuItemMoveWest;
        private System.Windows.Forms.MenuItem menuItem14;
        private System.Windows.Forms.MenuItem menuItemZoomin;
        private System.Windows.Forms.MenuItem menuItemZoomout;
        private System.Windows.Forms.MenuItem menuItem8;
        private System.Windows.Forms.MenuItem menuItemDirectionsTo;
        private System.Windows.Forms.MenuItem menuItemDirectionsFrom;
        private System.Windows.Forms.MenuItem menuItem11;
        private System.Windows.Forms.MenuItem menuItemEmailImage;
        private System.Windows.Forms.MenuItem menuItem6;
        private System.Windows.Forms.MenuItem menuItemPageOne3;
        private System.Windows.Forms.MainMenu rteViewMenu;
        private System.Windows.Forms.MenuItem menuItemEmail;
        private System.Windows.Forms.MenuItem menuItem5;
        private System.Windows.Forms.MenuItem menuItemMapOrigin;
        private System.Windows.Forms.MenuItem menuItemMapDest;
        private RalleNix.Controls.RenderedListControl rlAd;
        private System.Windows.Forms.MenuItem menuItemPurchase;

        private RenderedFieldList rfLocation;
        private RenderedField rfCtryField;
        private RenderedFieldList rfOrigin;
        private RenderedFieldList rfDestination;
        private RenderedField rfOrigCtryField;
        private RenderedField rfDestCtryField;

        /// <summary>
        /// Backing field for the ActiveControl property below. It holds the control that receives
        /// arrow, Return and other keys, and it stays null until SetViewType first assigns it.
        /// </summary>
        protected RalleNix.Interfaces.ISupportTabbing activeControl;
        /// <summary>
        /// One-shot flags set by the public entry points and read once in MapRouteForm_Load, which
        /// clears each flag after acting on it. At most one is acted on, in the order map address,
        /// route address, map all.
        /// </summary>
        private bool _MapAddress;
        private bool _RouteAddress;
        private bool _MapAll;
        /// <summary>
        /// Non-null while a server request is running. Nearly every action handler returns early
        /// when it is set, so only one request runs at a time, and the Closing handler cancels a
        /// close from an entry view while it exists.
        /// </summary>
        private ProxyServerProgressControl ProxyControl;

        public ViewTypes ViewType = ViewTypes.NONE;
        /// <summary>
        /// Write-only view switch. Unlike a direct SetViewType call, it pushes the current view
        /// onto CallStack first, but only when the view really changes, so setting the same view
        /// twice does not add a duplicate entry.
        /// </summary>
        public ViewTypes vType
        {
            set
            {
                if(ViewType != value)
                {
                    CallStack.Push(ViewType);
                }
                this.SetViewType(value);
            }
        }

        /// <summary>
        /// History of views, read only by MapRouteForm_Closing when a viewer is closed.
        /// MapRouteForm_Load clears it on each showing, so a trip through the form starts with the
        /// NONE entry pushed by its first vType assignment.
        /// </summary>
        Stack<ViewTypes> CallStack = new Stack<ViewTypes>();
        /// <summary>
        /// The two extra drop-down entries added to each address list. The item-selected handlers
        /// compare the chosen item with these same strings to tell them apart from history entries.
        /// </summary>
        string AddressBook = Strings.AddressBookElipsis;
        string Search = Strings.SearchElipsis;

        /// <summary>
        /// Single request and result holder for every map, pan, zoom and route request. The route
        /// viewer is handed this same instance.
        /// </summary>
        MapsProxyServer ps = new MapsProxyServer();
        MapsAdHandler adHandler = new MapsAdHandler();
        /// <summary>
        /// Filled by OnRenderedListPrepareForm and emptied by ProcessHiddenControls.
        /// </summary>
        List<DisabledControl> HiddenControls = new List<DisabledControl>();


        /// <summary>
        /// Creates new Instance of Map and Route Form
        /// </summary>
        public MapRouteForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Runs after InitializeComponent because the designer code leaves every menu text
            // empty and this call fills them from the string resources.
            LocalizeForm();

            this.HelpURL = "maps.htm";
            Utility.ManagePurchaseMenuItem(this.menuItemPurchase, "MAPS");

            // The banner starts hidden in the designer code. UpdateAdBanner and SetViewType decide
            // later whether it shows.
            this.AdsBanner.EventTickerClicked += new EventTickerClicked(AdsBanner_EventTickerClicked);
            this.AdsBanner.EventTickerChanged += new EventTickerChanged(AdsBanner_EventTickerChanged);
            this.AdsBanner.Size = new System.Drawing.Size(240, 26);

            this.MapRteSelector.SelectorIndexChanged += new SelectorIndexChanged(MapRteSelector_SelectorIndexChanged);

            // The order of these items matters: index 0 must be mapping and index 1 directions,
            // because MapRteSelector_SelectorIndexChanged and the selector indexes set elsewhere
            // use those numbers.
            this.MapRteSelector.Items.Add(Strings.Mapping);
            this.MapRteSelector.Items.Add(Strings.Directions);

            // Fetches the first ad before reading the item size, and the ad row is then sized to
            // exactly one item.
            this.rlAd.SupportRenderedListHandler = this.adHandler;
            this.adHandler.GetNextAd();

            this.rlAd.Height = this.adHandler.GetItemSize();

            RenderedStatic rs = null;
            StringFormat sf = null;

            sf = new StringFormat();
            sf.Alignment = StringAlignment.Near;
            sf.LineAlignment = StringAlignment.Near;

            // In portrait mode the caption is a separate static line above the field. Otherwise
            // the caption is passed as the field's last argument and shown on the same line. The
            // same split is used for origin and destination below.
            if (Configuration.SupportsPortraitOrientation == true)
            {
                this.rfLocation = new RenderedFieldList("maphistory", string.Empty, 0, string.Empty);
                rs = new RenderedStatic(Strings.Location + ":", sf, true, Color.Black);
                this.rcMapping.AddStatic(rs);
            }
            else
            {
                this.rfLocation = new RenderedFieldList("maphistory", string.Empty, 0, Strings.Location + ":");
            }
            this.rcMapping.AddField(this.rfLocation);
            // Country list field. Its name "map_ctry" is what OnCustomFormActivateItem matches to
            // fill the combo box when the field is opened.
            this.rfCtryField = new RenderedField(RenderedBase.FieldType.typeList, "map_ctry", string.Empty, -1, "");
            this.rcMapping.AddField(this.rfCtryField);

            // The same five centred blue static objects are added to both the mapping and the
            // directions forms below, so both forms show the same lines of text.
            RenderedStatic rsStatic1 = null, rsStatic2 = null, rsStatic3 = null, rsStatic4 = null, rsStatic5 = null;

            this.rcMapping.AddBlankLine();
            sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            rsStatic1 = new RenderedStatic(Strings.SampleStatic1, sf, true, Color.Blue);
            rsStatic2 = new RenderedStatic(Strings.SampleStatic2, sf, true, Color.Blue);
            rsStatic3 = new RenderedStatic(Strings.SampleStatic3, sf, true, Color.Blue);
            rsStatic4 = new RenderedStatic(Strings.SampleStatic4, sf, true, Color.Blue);
            rsStatic5 = new RenderedStatic(Strings.SampleStatic5, sf, true, Color.Blue);
            this.rcMapping.AddStatic(rsStatic1);
            this.rcMapping.AddStatic(rsStatic2);
            this.rcMapping.AddStatic(rsStatic3);
            this.rcMapping.AddStatic(rsStatic4);
            this.rcMapping.AddStatic(rsStatic5);

            RenderedField rfPadding1, rfPadding2;

            Rectangle rect = Screen.PrimaryScreen.Bounds;
            // On screens 240 pixels high or less, a read-only empty edit field is added after the
            // text. The same is done for the directions form with "readonly1".
            if (rect.Height <= 240)
            {
                rfPadding1 = new RenderedField(RenderedBase.FieldType.typeEdit, "readonly0", string.Empty, -1, string.Empty);
                this.rcMapping.AddField(rfPadding1);
                rfPadding1.ReadOnly = true;
            }
            // Both entry forms share these two handlers, which tell the fields apart by name and
            // take focus from the item that reports the change.
            this.rcMapping.CustomFormActivateItem += new CustomFormActivateItem(OnCustomFormActivateItem);
            this.rcMapping.CustomFormChangeFocus += new CustomFormChangeFocus(OnCustomFormChangeFocus);

            this.rfLocation.RenderedListItemSelected += new RenderedListItemSelected(rfLocation_RenderedListItemSelected);
            this.rfLocation.RenderedListPrepareForm += new RenderedListPrepareForm(this.OnRenderedListPrepareForm);
            // Adds the address book and search entries to the location drop-down.
            // rfLocation_RenderedListItemSelected handles them, and the origin and destination
            // lists get the same pair below.
            this.rfLocation.AddMenuItem(this.AddressBook);
            this.rfLocation.AddMenuItem(this.Search);

            //Directions Rendered Stuff
            sf = new StringFormat();
            sf.Alignment = StringAlignment.Near;
            sf.LineAlignment = StringAlignment.Near;
            // Separate origin and destination country fields. Their names are matched in
            // OnCustomFormActivateItem, and they are converted to country codes in
            // SaveControlValues.
            this.rfOrigCtryField = new RenderedField(RenderedBase.FieldType.typeList, "rte_orig_ctry", string.Empty, -1, "");
            this.rfDestCtryField = new RenderedField(RenderedBase.FieldType.typeList, "rte_dest_ctry", string.Empty, -1, "");

            if (Configuration.SupportsPortraitOrientation == true)
            {
                // All three address lists are created with the name "maphistory".
                // ProxyControl_MapProxyRequestCompleted adds server matches to the history under
                // rfLocation's name, which the origin and destination lists also carry.
                this.rfOrigin = new RenderedFieldList("maphistory", string.Empty, 0, string.Empty);
                this.rfDestination = new RenderedFieldList("maphistory", string.Empty, 0, string.Empty);

                rs = new RenderedStatic(Strings.Origin + ":", sf, true, Color.Black);
                this.rcDirections.AddStatic(rs);
                this.rcDirections.AddField(this.rfOrigin);
                this.rcDirections.AddField(this.rfOrigCtryField);
                this.rcDirections.AddHalfLine();
                rs = new RenderedStatic(Strings.Destination + ":", sf, true, Color.Black);
                this.rcDirections.AddStatic(rs);
                this.rcDirections.AddField(this.rfDestination);
                this.rcDirections.AddField(this.rfDestCtryField);
            }
            else
            {
                this.rfOrigin = new RenderedFieldList("maphistory", string.Empty, 0, Strings.Origin + ":");
                this.rfDestination = new RenderedFieldList("maphistory", string.Empty, 0, Strings.Destination + ":");

                this.rcDirections.AddField(this.rfOrigin);
                this.rcDirections.AddField(this.rfOrigCtryField);
                this.rcDirections.AddHalfLine();
                this.rcDirections.AddField(this.rfDestination);
                this.rcDirections.AddField(this.rfDestCtryField);
            }

            this.rcDirections.AddHalfLine();
            sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            // Reuses the RenderedStatic objects built for the mapping form rather than creating
            // new ones.
            this.rcDirections.AddStatic(rsStatic1);
            this.rcDirections.AddStatic(rsStatic2);
            this.rcDirections.AddStatic(rsStatic3);
            this.rcDirections.AddStatic(rsStatic4);
            this.rcDirections.AddStatic(rsStatic5);

            if (Screen.PrimaryScreen.Bounds.Height <= 240)
            {
                rfPadding2 = new RenderedField(RenderedBase.FieldType.typeEdit, "readonly1", string.Empty, -1, string.Empty);
                this.rcDirections.AddField(rfPadding2);
                rfPadding2.ReadOnly = true;
            }
            this.rcDirections.CustomFormActivateItem += new CustomFormActivateItem(OnCustomFormActivateItem);
            this.rcDirections.CustomFormChangeFocus += new CustomFormChangeFocus(OnCustomFormChangeFocus);

            // Origin and destination each get their own item-selected handler, so a search or
            // contact result is written into the list that was opened. The prepare handler is
            // shared.
            this.rfOrigin.RenderedListItemSelected += new RenderedListItemSelected(rfOrigin_RenderedListItemSelected);
            this.rfOrigin.RenderedListPrepareForm += new RenderedListPrepareForm(this.OnRenderedListPrepareForm);
            this.rfOrigin.AddMenuItem(this.AddressBook);
            this.rfOrigin.AddMenuItem(this.Search);

            this.rfDestination.RenderedListItemSelected += new RenderedListItemSelected(rfDestination_RenderedListItemSelected);
            this.rfDestination.RenderedListPrepareForm += new RenderedListPrepareForm(this.OnRenderedListPrepareForm);
            this.rfDestination.AddMenuItem(this.AddressBook);
            this.rfDestination.AddMenuItem(this.Search);

            // Sets up the title bar and command bar and subscribes to item clicks. The bar's items
            // are built later, per view, by SetViewType.
            Utility.InitializeTitleBarCommandBar(null, this.CommandBar, this, Strings.ExpressMaps);
            this.CommandBar.CommandBarItemClicked += new CommandBarItemClicked(this.CommandBar_CommandBarItemClicked);
            ChannelManagement.TrackAction("MAPS", "OPEN_CHANNEL");
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout for a 240 by 294 client area. The ad banner, ad row and selector are
        /// docked to the top and the command bar to the bottom. The four views are all Fill-docked
        /// in the same place, and SetViewType keeps just one visible. Three main menus are built:
        /// mainMenu for the entry views, imageMenu for the map viewer and rteViewMenu for the route
        /// viewer. KeyPreview is on, so MapRouteForm_KeyDown receives keys before the focused
        /// control does.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.menuItemMap = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItemPurchase = new System.Windows.Forms.MenuItem();
            this.menuItemMapDirections = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuItemMapLastResults = new System.Windows.Forms.MenuItem();
            this.menuItemMapLastEnties = new System.Windows.Forms.MenuItem();
            this.menuItemMapClearEntries = new System.Windows.Forms.MenuItem();
            this.menuItemMapClearHistory = new System.Windows.Forms.MenuItem();
            this.menuItem9 = new System.Windows.Forms.MenuItem();
            this.menuItemMapPageOne = new System.Windows.Forms.MenuItem();
            this.menuItemMapSettings = new System.Windows.Forms.MenuItem();
            this.menuItemMapAbout = new System.Windows.Forms.MenuItem();
            this.menuItemMapHelp = new System.Windows.Forms.MenuItem();
            this.CommandBar = new RalleNix.Controls.TuxedoCommandBar();
            this.AdsBanner = new RalleNix.Controls.VerticalTickerControl();
            this.MapRteSelector = new RalleNix.Controls.SimpleSelector();
            this.rcMapping = new RalleNix.Controls.DataEntry.RenderedControl();
            this.rcDirections = new RalleNix.Controls.DataEntry.RenderedControl();
            this.ctrlMapControl = new RalleNix.Controls.ImageViewerControl();
            this.ctrlRouteViewer = new RalleNix.Controls.MapsRouteViewControl();
            this.imageMenu = new System.Windows.Forms.MainMenu();
            this.menuItemFullScreen = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuItemBack = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItemMoveNorth = new System.Windows.Forms.MenuItem();
            this.menuItemMoveSouth = new System.Windows.Forms.MenuItem();
            this.menuItemMoveEast = new System.Windows.Forms.MenuItem();
            this.menuItemMoveWest = new System.Windows.Forms.MenuItem();
            this.menuItem14 = new System.Windows.Forms.MenuItem();
            this.menuItemZoomin = new System.Windows.Forms.MenuItem();
            this.menuItemZoomout = new System.Windows.Forms.MenuItem();
            this.menuItem8 = new System.Windows.Forms.MenuItem();
            this.menuItemDirectionsTo = new System.Windows.Forms.MenuItem();
            this.menuItemDirectionsFrom = new System.Windows.Forms.MenuItem();
            this.menuItem11 = new System.Windows.Forms.MenuItem();
            this.menuItemEmailImage = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.menuItemPageOne3 = new System.Windows.Forms.MenuItem();
            this.rteViewMenu = new System.Windows.Forms.MainMenu();
            this.menuItemEmail = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menuItemMapOrigin = new System.Windows.Forms.MenuItem();
            this.menuItemMapDest = new System.Windows.Forms.MenuItem();
            this.rlAd = new RalleNix.Controls.RenderedListControl();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.menuItemMap);
            this.mainMenu.MenuItems.Add(this.menuItem2);
            // 
            // menuItemMap
            // 
            this.menuItemMap.Text = "";
            this.menuItemMap.Click += new System.EventHandler(this.menuItemLHK_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.MenuItems.Add(this.menuItemPurchase);
            this.menuItem2.MenuItems.Add(this.menuItemMapDirections);
            this.menuItem2.MenuItems.Add(this.menuItem4);
            this.menuItem2.MenuItems.Add(this.menuItemMapLastResults);
            this.menuItem2.MenuItems.Add(this.menuItemMapLastEnties);
            this.menuItem2.MenuItems.Add(this.menuItemMapClearEntries);
            this.menuItem2.MenuItems.Add(this.menuItemMapClearHistory);
            this.menuItem2.MenuItems.Add(this.menuItem9);
            this.menuItem2.MenuItems.Add(this.menuItemMapPageOne);
            this.menuItem2.MenuItems.Add(this.menuItemMapSettings);
            this.menuItem2.MenuItems.Add(this.menuItemMapAbout);
            this.menuItem2.MenuItems.Add(this.menuItemMapHelp);
            this.menuItem2.Text = "";
            // 
            // menuItemPurchase
            // 
            this.menuItemPurchase.Text = "";
            this.menuItemPurchase.Click += new System.EventHandler(this.menuItemPurchase_Click);
            // 
            // menuItemMapDirections
            // 
            this.menuItemMapDirections.Text = "";
            this.menuItemMapDirections.Click += new System.EventHandler(this.menuItemMapDirections_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Text = "-";
            // 
            // menuItemMapLastResults
            // 
            this.menuItemMapLastResults.Text = "";
            this.menuItemMapLastResults.Click += new System.EventHandler(this.menuItemLastResults_Click);
            // 
            // menuItemMapLastEnties
            // 
            this.menuItemMapLastEnties.Text = "";
            this.menuItemMapLastEnties.Click += new System.EventHandler(this.menuItemLastEntries_Click);
            // 
            // menuItemMapClearEntries
            // 
            this.menuItemMapClearEntries.Text = "";
            this.menuItemMapClearEntries.Click += new System.EventHandler(this.menuItemClearEntries_Click);
            // 
            // menuItemMapClearHistory
            // 
            this.menuItemMapClearHistory.Text = "";
            this.menuItemMapClearHistory.Click += new System.EventHandler(this.menuItemClearHistory_Click);
            // 
            // menuItem9
            // 
            this.menuItem9.Text = "-";
            // 
            // menuItemMapPageOne
            // 
            this.menuItemMapPageOne.Text = "";
            this.menuItemMapPageOne.Click += new System.EventHandler(this.menuItemPageOne_Click);
            // 
            // menuItemMapSettings
            // 
            this.menuItemMapSettings.Text = "";
            this.menuItemMapSettings.Click += new System.EventHandler(this.menuItemSettings_Click);
            // 
            // menuItemMapAbout
            // 
            this.menuItemMapAbout.Text = "";
            this.menuItemMapAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
            // 
            // menuItemMapHelp
            // 
            this.menuItemMapHelp.Text = "";
            this.menuItemMapHelp.Click += new System.EventHandler(this.menuItemHelp_Click);
            // 
            // CommandBar
            // 
            this.CommandBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.CommandBar.Location = new System.Drawing.Point(0, 274);
            this.CommandBar.Name = "CommandBar";
            this.CommandBar.Size = new System.Drawing.Size(240, 20);
            this.CommandBar.TabIndex = 4;
            // 
            // AdsBanner
            // 
            this.AdsBanner.Dock = System.Windows.Forms.DockStyle.Top;
            this.AdsBanner.Location = new System.Drawing.Point(0, 0);
            this.AdsBanner.Name = "AdsBanner";
            this.AdsBanner.Size = new System.Drawing.Size(240, 26);
            this.AdsBanner.TabIndex = 7;
            this.AdsBanner.Visible = false;
            // 
            // MapRteSelector
            // 
            this.MapRteSelector.Dock = System.Windows.Forms.DockStyle.Top;
            this.MapRteSelector.Location = new System.Drawing.Point(0, 50);
            this.MapRteSelector.Name = "MapRteSelector";
            this.MapRteSelector.Size = new System.Drawing.Size(240, 23);
            this.MapRteSelector.TabIndex = 8;
            // 
            // rcMapping
            // 
            this.rcMapping.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rcMapping.Location = new System.Drawing.Point(0, 73);
            this.rcMapping.Name = "rcMapping";
            this.rcMapping.Size = new System.Drawing.Size(240, 201);
            this.rcMapping.TabIndex = 9;
            // 
            // rcDirections
            // 
            this.rcDirections.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rcDirections.Location = new System.Drawing.Point(0, 73);
            this.rcDirections.Name = "rcDirections";
            this.rcDirections.Size = new System.Drawing.Size(240, 201);
            this.rcDirections.TabIndex = 10;
            // 
            // ctrlMapControl
            // 
            this.ctrlMapControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrlMapControl.Location = new System.Drawing.Point(0, 73);
            this.ctrlMapControl.Name = "ctrlMapControl";
            this.ctrlMapControl.Size = new System.Drawing.Size(240, 201);
            this.ctrlMapControl.TabIndex = 11;
            this.ctrlMapControl.Visible = false;
            // 
            // ctrlRouteViewer
            // 
            this.ctrlRouteViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrlRouteViewer.Location = new System.Drawing.Point(0, 73);
            this.ctrlRouteViewer.Name = "ctrlRouteViewer";
            this.ctrlRouteViewer.Size = new System.Drawing.Size(240, 201);
            this.ctrlRouteViewer.TabIndex = 12;
            this.ctrlRouteViewer.Visible = false;
            // 
            // imageMenu
            // 
            this.imageMenu.MenuItems.Add(this.menuItemFullScreen);
            this.imageMenu.MenuItems.Add(this.menuItem3);
            // 
            // menuItemFullScreen
            // 
            this.menuItemFullScreen.Text = "";
            this.menuItemFullScreen.Click += new System.EventHandler(this.menuItemFullScreen_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.MenuItems.Add(this.menuItemBack);
            this.menuItem3.MenuItems.Add(this.menuItem1);
            this.menuItem3.MenuItems.Add(this.menuItem14);
            this.menuItem3.MenuItems.Add(this.menuItemZoomin);
            this.menuItem3.MenuItems.Add(this.menuItemZoomout);
            this.menuItem3.MenuItems.Add(this.menuItem8);
            this.menuItem3.MenuItems.Add(this.menuItemDirectionsTo);
            this.menuItem3.MenuItems.Add(this.menuItemDirectionsFrom);
            this.menuItem3.MenuItems.Add(this.menuItem11);
            this.menuItem3.MenuItems.Add(this.menuItemEmailImage);
            this.menuItem3.MenuItems.Add(this.menuItem6);
            this.menuItem3.MenuItems.Add(this.menuItemPageOne3);
            this.menuItem3.Text = "";
            // 
            // menuItemBack
            // 
            this.menuItemBack.Text = "";
            this.menuItemBack.Click += new System.EventHandler(this.menuItemBack_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.MenuItems.Add(this.menuItemMoveNorth);
            this.menuItem1.MenuItems.Add(this.menuItemMoveSouth);
            this.menuItem1.MenuItems.Add(this.menuItemMoveEast);
            this.menuItem1.MenuItems.Add(this.menuItemMoveWest);
            this.menuItem1.Text = "";
            // 
            // menuItemMoveNorth
            // 
            this.menuItemMoveNorth.Text = "";
            this.menuItemMoveNorth.Click += new System.EventHandler(this.menuItemMoveNorth_Click);
            // 
            // menuItemMoveSouth
            // 
            this.menuItemMoveSouth.Text = "";
            this.menuItemMoveSouth.Click += new System.EventHandler(this.menuItemMoveSouth_Click);
            // 
            // menuItemMoveEast
            // 
            this.menuItemMoveEast.Text = "";
            this.menuItemMoveEast.Click += new System.EventHandler(this.menuItemMoveEast_Click);
            // 
            // menuItemMoveWest
            // 
            this.menuItemMoveWest.Text = "";
            this.menuItemMoveWest.Click += new System.EventHandler(this.menuItemMoveWest_Click);
            // 
            // menuItem14
            // 
            this.menuItem14.Text = "-";
            // 
            // menuItemZoomin
            // 
            this.menuItemZoomin.Text = "";
            this.menuItemZoomin.Click += new System.EventHandler(this.menuItemZoomin_Click);
            // 
            // menuItemZoomout
            // 
            this.menuItemZoomout.Text = "";
            this.menuItemZoomout.Click += new System.EventHandler(this.menuItemZoomout_Click);
            // 
            // menuItem8
            // 
            this.menuItem8.Text = "-";
            // 
            // menuItemDirectionsTo
            // 
            this.menuItemDirectionsTo.Text = "";
            this.menuItemDirectionsTo.Click += new System.EventHandler(this.menuItemDirectionsTo_Click);
            // 
            // menuItemDirectionsFrom
            // 
            this.menuItemDirectionsFrom.Text = "";
            this.menuItemDirectionsFrom.Click += new System.EventHandler(this.menuItemDirectionsFrom_Click);
            // 
            // menuItem11
            // 
            this.menuItem11.Text = "-";
            // 
            // menuItemEmailImage
            // 
            this.menuItemEmailImage.Text = "";
            this.menuItemEmailImage.Click += new System.EventHandler(this.menuItemEmailImage_Click);
            // 
            // menuItem6
            // 
            this.menuItem6.Text = "-";
            // 
            // menuItemPageOne3
            // 
            this.menuItemPageOne3.Text = "";
            this.menuItemPageOne3.Click += new System.EventHandler(this.menuItemPageOne_Click);
            // 
            // rteViewMenu
            // 
            this.rteViewMenu.MenuItems.Add(this.menuItemEmail);
            this.rteViewMenu.MenuItems.Add(this.menuItem5);
            // 
            // menuItemEmail
            // 
            this.menuItemEmail.Text = "";
            this.menuItemEmail.Click += new System.EventHandler(this.menuItemEmailRoute_Click);
            // 
            // menuItem5
            // 
            this.menuItem5.MenuItems.Add(this.menuItemMapOrigin);
            this.menuItem5.MenuItems.Add(this.menuItemMapDest);
            this.menuItem5.Text = "";
            // 
            // menuItemMapOrigin
            // 
            this.menuItemMapOrigin.Text = "";
            this.menuItemMapOrigin.Click += new System.EventHandler(this.menuItemMapOrigin_Click);
            // 
            // menuItemMapDest
            // 
            this.menuItemMapDest.Text = "";
            this.menuItemMapDest.Click += new System.EventHandler(this.menuItemMapDest_Click);
            // 
            // rlAd
            // 
            this.rlAd.Dock = System.Windows.Forms.DockStyle.Top;
            this.rlAd.Location = new System.Drawing.Point(0, 26);
            this.rlAd.Name = "rlAd";
            this.rlAd.Size = new System.Drawing.Size(240, 24);
            this.rlAd.TabIndex = 13;
            // 
            // MapRouteForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.ctrlMapControl);
            this.Controls.Add(this.rcDirections);
            this.Controls.Add(this.rcMapping);
            this.Controls.Add(this.ctrlRouteViewer);
            this.Controls.Add(this.MapRteSelector);
            this.Controls.Add(this.rlAd);
            this.Controls.Add(this.AdsBanner);
            this.Controls.Add(this.CommandBar);
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.Menu = this.mainMenu;
            this.MinimizeBox = false;
            this.Name = "MapRouteForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Activated += new System.EventHandler(this.MapRouteForm_Activated);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MapRouteForm_KeyDown);
            this.Load += new System.EventHandler(this.MapRouteForm_Load);
            this.Deactivate += new System.EventHandler(this.MapRouteForm_Deactivate);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.MapRouteForm_Closing);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Gets and sets the current activated control
        /// </summary>
        protected RalleNix.Interfaces.ISupportTabbing ActiveControl
        {
            // This property, not the Form's own ActiveControl, is what all the key handling and
            // focus comparisons in this class read and write.
            get
            {
                return this.activeControl;
            }

            // Moves tabbing focus: the old control is told it lost focus before the new one gets
            // it. The new value is used without a null check, so callers must always pass a
            // control.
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

        #region Form related methods

        /// <summary>
        /// Every menu caption is set here. SetViewType also rewrites the captions of menuItemMap
        /// and menuItemMapDirections for the entry view in use.
        /// </summary>
        private void LocalizeForm()
        {
            this.menuItemPurchase.Text = SharedStrings.Purchase;
            this.menuItemMap.Text = SharedStrings.Map;
            this.menuItem2.Text = SharedStrings.Menu;
            this.menuItemMapDirections.Text = Strings.Directions;
            this.menuItemMapLastResults.Text = SharedStrings.LastResults;
            this.menuItemMapLastEnties.Text = SharedStrings.LastEntries;
            this.menuItemMapClearEntries.Text = SharedStrings.ClearEntries;
            this.menuItemMapClearHistory.Text = SharedStrings.ClearHistory;
            this.menuItemMapPageOne.Text = SharedStrings.PageOne;
            this.menuItemMapSettings.Text = SharedStrings.ExpressSettings;
            this.menuItemMapAbout.Text = SharedStrings.AboutExpress;
            this.menuItemMapHelp.Text = SharedStrings.Help;

            this.menuItemFullScreen.Text = Strings.FullScreen;
            this.menuItem3.Text = SharedStrings.Menu;
            this.menuItemBack.Text = SharedStrings.Back;
            this.menuItem1.Text = Strings.Move;
            this.menuItemMoveNorth.Text = Strings.North;
            this.menuItemMoveSouth.Text = Strings.South;
            this.menuItemMoveEast.Text = Strings.East;
            this.menuItemMoveWest.Text = Strings.West;
            this.menuItemZoomin.Text = Strings.ZoomIn;
            this.menuItemZoomout.Text = Strings.ZoomOut;
            this.menuItemDirectionsTo.Text = SharedStrings.DirectionsTo;
            this.menuItemDirectionsFrom.Text = SharedStrings.DirectionsFrom;
            this.menuItemEmailImage.Text = SharedStrings.EMail;
            this.menuItemPageOne3.Text = SharedStrings.PageOne;

            this.menuItemEmail.Text = SharedStrings.EMail;
            this.menuItem5.Text = SharedStrings.Menu;
            this.menuItemMapOrigin.Text = Strings.MapOrigin;
            this.menuItemMapDest.Text = Strings.MapDestination;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
        }

        /// <summary>
        /// The first view is chosen from the one-shot flags set by the entry point that opened the
        /// form. With no flag set, empty country fields default to US and the cached proxy state is
        /// loaded.
        /// </summary>
        private void MapRouteForm_Load(object sender, EventArgs e)
        {
            this.UpdateAdBanner();

            // Clears the view history so that a back action from a viewer cannot return to a view
            // from an earlier showing.
            this.CallStack.Clear();
            Cursor.Current = Cursors.Default;

            ViewTypes requestedView = ViewTypes.Maps;

            if (this._MapAddress == true)
            {
                // Starts the address request right away. The view still becomes Maps at the end of
                // this method, and the request's completion handler later switches to the map
                // viewer if an image arrives.
                this.menuItemMap_Click(this, null);
                this._MapAddress = false;
            }
            else if (this._RouteAddress == true)
            {
                // Puts the selector on directions. When no destination is filled in, the
                // directions form selects entry 1 so that typing starts there.
                this.MapRteSelector.Index = 1;
                this.MapRteSelector.IndexSelected = 1;
                if (this.rfDestination.StrFieldValue == string.Empty)
                {
                    this.rcDirections.SelectedNdx = 1;
                }
                requestedView = ViewTypes.Directions;
                this._RouteAddress = false;
            }
            else if (this._MapAll == true)
            {
                requestedView = ViewTypes.MapViewer;
                this._MapAll = false;
            }
            else
            {
                if (this.rfCtryField.StrFieldValue.Equals(string.Empty) == true)
                {
                    this.SetDefaultCountry(this.rfCtryField, string.Empty);
                }

                if (this.rfOrigCtryField.StrFieldValue.Equals(string.Empty) == true)
                {
                    this.SetDefaultCountry(this.rfOrigCtryField, string.Empty);
                }

                if (this.rfDestCtryField.StrFieldValue.Equals(string.Empty) == true)
                {
                    this.SetDefaultCountry(this.rfDestCtryField, string.Empty);
                }

                this.ps.LoadFromCache();
            }

            // Goes through vType so that the current ViewType is pushed first. After the first
            // showing that value is NONE, which MapRouteForm_Closing treats as leaving the form.
            this.vType = requestedView;
            Utility.AddMenuHack(this);
        }

        /// <summary>
        /// Closing works as back navigation. From an entry view, the close goes ahead unless a
        /// request is running. From a viewer, the previous view is popped: PageOne or NONE lets the
        /// form close, and anything else is restored with the close cancelled. Fields and the proxy
        /// state are saved only when the form closes from an entry view.
        /// </summary>
        private void MapRouteForm_Closing(object sender, CancelEventArgs e)
        {
            bool completeClose = true;

            switch(this.ViewType)
            {
                case ViewTypes.Maps:
                case ViewTypes.Directions:
                case ViewTypes.PageOne:
                case ViewTypes.Extras:
                     //lets check for side loader process first
                    if (this.ProxyControl != null)
                    {
                        e.Cancel = true;
                        completeClose = false;
                    }
                    break;

                case ViewTypes.MapViewer:
                case ViewTypes.RouteViewer:
                default:
                    // Trace: MapAll opens the form straight into the map viewer, so the history
                    // holds only NONE. Back pops NONE and the form closes, and because
                    // completeClose is false nothing is saved.
                    ViewTypes callBack = this.CallStack.Pop();

                    switch(callBack)
                    {
                        case ViewTypes.PageOne:
                        case ViewTypes.NONE:
                            break;

                        default:
                            // Uses SetViewType rather than vType so that returning to the earlier
                            // view does not push the viewer onto the history again.
                            this.SetViewType(callBack);
                            e.Cancel = true;
                            break;
                    }
                    completeClose = false;
                    break;
            }

            if (completeClose == true)
            {
                // The field cache, both forms' values and the proxy parameters are all saved, so
                // the next showing can reload them in MapRouteForm_Load.
                RenderedFieldCache.Instance.SaveToCache();
                this.rcDirections.SaveControlValues();
                this.rcMapping.SaveControlValues();
                this.ps.SaveToCache();
            }
        }

        /// <summary>
        /// Focus runs top to bottom as ad banner, ad row, selector, current view, command bar. Up
        /// and Left move along it upward, Down and Right downward, and each arrow first lets the
        /// focused control move inside itself, moving to the next control only when that returns
        /// false. Return triggers the focused control's action, and every other key is passed to
        /// it.
        /// </summary>
        private void MapRouteForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up)
            {
                bool b = this.ActiveControl.MoveUp();
                if (b == false)
                {
                    // From the command bar, the next control up is whichever view is visible. When
                    // Up or Left reaches the top of a map or route viewer, no branch matches and
                    // focus stays there.
                    if (this.ActiveControl == this.CommandBar)
                    { // coming from menu bar, determine current view
                        if (this.rcMapping.Visible == true)
                        {
                            this.ActiveControl = this.rcMapping;
                        }
                        else if (this.rcDirections.Visible == true)
                        {
                            this.ActiveControl = this.rcDirections;
                        }
                        else if (this.ctrlMapControl.Visible == true)
                        {
                            this.ActiveControl = this.ctrlMapControl;
                        }
                        else if (this.ctrlRouteViewer.Visible == true)
                        {
                            this.ActiveControl = this.ctrlRouteViewer;
                        }
                    }
                    else if (this.ActiveControl == this.rcMapping)
                    {
                        this.ActiveControl = this.MapRteSelector;
                        this.Invalidate(); // fixres bug on selection first line rect
                    }
                    else if (this.ActiveControl == this.rcDirections)
                    {
                        this.ActiveControl = this.MapRteSelector;
                        this.Invalidate(); // fixres bug on selection first line rect
                    }
                    else if (this.ActiveControl == this.MapRteSelector)
                    { // up from activity selector, go to Ads
                        if (this.rlAd.Visible == true)
                        {
                            this.ActiveControl = this.rlAd;
                        }
                        else if (this.AdsBanner.Visible == true)
                        {
                            this.ActiveControl = this.AdsBanner;
                        }
                    }
                    else if (this.ActiveControl == this.rlAd)
                    {
                        if (this.AdsBanner.Visible == true)
                        {
                            this.ActiveControl = this.AdsBanner;
                        }
                    }
                }
            }
            else if (e.KeyCode == Keys.Down)
            {
                // Leaving any control not named below, including either viewer and the command bar
                // itself, sends focus to the command bar.
                bool b = this.ActiveControl.MoveDown();
                if (b == false)
                { // last field of this edit container
                    if (this.ActiveControl == this.AdsBanner)
                    { // down from ticker, return to ad, or selector
                        if (this.rlAd.Visible == true)
                        {
                            this.ActiveControl = this.rlAd;
                        }
                        else if (this.MapRteSelector.Visible == true)
                        {
                            this.ActiveControl = this.MapRteSelector;
                        }
                    }
                    else if (this.ActiveControl == this.rlAd)
                    { // down from ad, return to selector
                        if (this.MapRteSelector.Visible == true)
                        {
                            this.ActiveControl = this.MapRteSelector;
                        }
                    }
                    else if (this.ActiveControl == this.MapRteSelector)
                    { // down from selector, go to active view
                        if (this.rcMapping.Visible == true)
                        {
                            this.ActiveControl = this.rcMapping;
                        }
                        else if (this.rcDirections.Visible == true)
                        {
                            this.ActiveControl = this.rcDirections;
                        }
                    }
                    else
                    { // down from last ctrl, go to menu bar
                        this.ActiveControl = this.CommandBar;
                        this.Invalidate(); // fixres bug on selection first line rect
                    }
                }
            }
            else if (e.KeyCode == Keys.Left)
            {
                // Left mirrors Up, passing false to MoveLeft, so a control that does not consume
                // Left hands focus to the previous control in the chain.
                if (this.ActiveControl.MoveLeft(false) == false)
                {
                    if (this.ActiveControl == this.CommandBar)
                    { // coming from menu bar, determine current view
                        if (this.rcMapping.Visible == true)
                        {
                            this.ActiveControl = this.rcMapping;
                        }
                        else if (this.rcDirections.Visible == true)
                        {
                            this.ActiveControl = this.rcDirections;
                        }
                        else if (this.ctrlMapControl.Visible == true)
                        {
                            this.ActiveControl = this.ctrlMapControl;
                        }
                        else if (this.ctrlRouteViewer.Visible == true)
                        {
                            this.ActiveControl = this.ctrlRouteViewer;
                        }
                    }
                    else if (this.ActiveControl == this.rcMapping)
                    {
                        this.ActiveControl = this.MapRteSelector;
                        this.Invalidate(); // fixres bug on selection first line rect
                    }
                    else if (this.ActiveControl == this.rcDirections)
                    {
                        this.ActiveControl = this.MapRteSelector;
                        this.Invalidate(); // fixres bug on selection first line rect
                    }
                    else if (this.ActiveControl == this.MapRteSelector)
                    { // up from activity selector, go to Ads
                        if (this.rlAd.Visible == true)
                        {
                            this.ActiveControl = this.rlAd;
                        }
                        else if (this.AdsBanner.Visible == true)
                        {
                            this.ActiveControl = this.AdsBanner;
                        }
                    }
                    else if (this.ActiveControl == this.rlAd)
                    {
                        if (this.AdsBanner.Visible == true)
                        {
                            this.ActiveControl = this.AdsBanner;
                        }
                    }
                }
            }
            else if (e.KeyCode == Keys.Right)
            {
                // Right mirrors Down in the same way, including the fall-through to the command
                // bar.
                if (this.ActiveControl.MoveRight(false) == false)
                {
                    if (this.ActiveControl == this.AdsBanner)
                    { // down from ticker, return to ad, or selector
                        if (this.rlAd.Visible == true)
                        {
                            this.ActiveControl = this.rlAd;
                        }
                        else if (this.MapRteSelector.Visible == true)
                        {
                            this.ActiveControl = this.MapRteSelector;
                        }
                    }
                    else if (this.ActiveControl == this.rlAd)
                    { // down from ad, return to selector
                        if (this.MapRteSelector.Visible == true)
                        {
                            this.ActiveControl = this.MapRteSelector;
                        }
                    }
                    else if (this.ActiveControl == this.MapRteSelector)
                    { // down from selector, go to active view
                        if (this.rcMapping.Visible == true)
                        {
                            this.ActiveControl = this.rcMapping;
                        }
                        else if (this.rcDirections.Visible == true)
                        {
                            this.ActiveControl = this.rcDirections;
                        }
                    }
                    else
                    { // down from last ctrl, go to menu bar
                        this.ActiveControl = this.CommandBar;
                        this.Invalidate(); // fixres bug on selection first line rect
                    }
                }
            }
            else if (e.KeyCode == Keys.Return)
            {
                this.ActiveControl.Action();
            }
            else
            {  // handle all other defined special keys
                this.ActiveControl.HandleKey(e);
            }
        }

        /// <summary>
        /// Keeps a global flag in step with whether this form is in the foreground.
        /// </summary>
        private void MapRouteForm_Activated(object sender, EventArgs e)
        {
            Configuration.IsAppActive = true;
        }

        private void MapRouteForm_Deactivate(object sender, EventArgs e)
        {
            Configuration.IsAppActive = false;
        }

        #endregion

        #region Public Entry Points

        /// <summary>
        /// Fills the location and its country, then shows the form modally. MapRouteForm_Load sees
        /// _MapAddress and starts the map request at once. The return value is the view in force
        /// when the form closed.
        /// </summary>
        public ViewTypes MapAddress(string location, string cc)
        {
            this.rfLocation.StrFieldValue = location;
            this.SetDefaultCountry(this.rfCtryField, cc);
            this._MapAddress = true;

            // Runs before ShowDialog, so the request that Load starts does not reuse parameters
            // left from an earlier search.
            this.ps.ResetParameters();

            this.ShowDialog();

            return this.ViewType;
        }

        /// <summary>
        /// Opens the form directly in the map viewer with an image and coordinates supplied by the
        /// caller. Both the Map* values and the Latitude, Longitude, Radius and Zoom values used by
        /// the pan and zoom handlers are copied into the proxy state.
        /// </summary>
        public ViewTypes MapAll(MapAllData data)
        {
            this.ctrlMapControl.Image = data.MapImage;
            this.ps.MapLatitude = data.Latitude;
            this.ps.MapLongitude = data.Longitude;

            this.ps.MapImage = data.MapImage;
            this.ps.MapAppID = data.ID;
            this.ps.Latitude = data.Latitude;
            this.ps.Longitude = data.Longitude;
            this.ps.Radius = data.Radius;
            this.ps.Zoom = data.Zoom;
            this._MapAll = true;

            this.ShowDialog();

            return this.ViewType;
        }

        /// <summary>
        /// Fills one end of the route and clears the other, resetting the cleared end's country to
        /// the US default. isDest true fills the destination, false fills the origin. Load then
        /// opens the directions view.
        /// </summary>
        public ViewTypes RouteAddress(string location, string cc, bool isDest)
        {
            if (isDest == true)
            {
                this.rfOrigin.StrFieldValue = string.Empty;
                this.SetDefaultCountry(this.rfOrigCtryField, string.Empty);

                this.rfDestination.StrFieldValue = location;
                SetDefaultCountry(this.rfDestCtryField, cc);
            }
            else
            {
                this.rfOrigin.StrFieldValue = location;
                SetDefaultCountry(this.rfOrigCtryField, cc);

                this.rfDestination.StrFieldValue = string.Empty;
                SetDefaultCountry(this.rfDestCtryField, string.Empty);
            }

            this._RouteAddress = true;

            this.ps.ResetParameters();

            this.ShowDialog();

            return this.ViewType;
        }

        #endregion

        #region Main Methods

        /// <summary>
        /// Shows each control that was hidden to make room for a drop-down list, then empties the
        /// record so that a control is not restored twice.
        /// </summary>
        private void ProcessHiddenControls()
        {
            foreach (DisabledControl dc in this.HiddenControls)
            {
                switch (dc)
                {
                    case DisabledControl.AdList:
                        this.rlAd.Visible = true;

                        break;

                    case DisabledControl.CommandBar:
                        this.CommandBar.Visible = true;

                        break;

                    case DisabledControl.Selector:
                        this.MapRteSelector.Visible = true;

                        break;
                }
            }

            this.HiddenControls.Clear();
        }

        /// <summary>
        /// View Changer Controller
        /// </summary>
        /// <param name="type"></param>
        protected void SetViewType(ViewTypes type)
        {
             // Starts from a blank state: all views, the selector, the ad row and the command bar
             // are hidden and the command bar items are removed. Each case then adds back only
             // what its view needs. PageOne, Extras and NONE match no case and leave everything
             // hidden.
             this.rcMapping.Visible = false;
            this.rcDirections.Visible = false;
            this.ctrlRouteViewer.Visible = false;
            this.ctrlMapControl.Visible = false;

            this.MapRteSelector.Visible = false;
            this.rlAd.Visible = false;

            this.CommandBar.Visible = false;
            this.CommandBar.CmdBarItems.Clear();

            // The ticker is shown in every view whenever it has messages, whatever view is chosen
            // below.
            this.AdsBanner.Visible = this.AdsBanner.MessagesExist;

            switch (type)
            {
                case ViewTypes.Maps:
                    this.Menu = this.mainMenu;
                    this.menuItemMap.Text = SharedStrings.Map;
                    this.menuItemMapDirections.Text = Strings.Directions;

                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Map, CMDBAR_MAP));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Recent, CMDBAR_RECENT));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(Strings.Clear, CMDBAR_CLEAR));
                    // Whether the toolbar shows depends on the user setting, not on the view, and
                    // all four views follow this same rule.
                    this.CommandBar.Visible = ExpressSettings.ShowToolbar;

                    // Focus is given to the view before it is made visible. In the viewer cases
                    // the ad row and selector stay hidden, so the key chain goes straight from the
                    // view to the command bar.
                    this.ActiveControl = this.rcMapping;
                    this.rlAd.Visible = this.adHandler.ShowAd();
                    this.MapRteSelector.Visible = true;
                    this.rcMapping.Visible = true;

                    break;

                case ViewTypes.Directions:
                    this.Menu = this.mainMenu;
                    // In the directions view the left soft key reads Route and the menu toggle
                    // item reads Mapping. The Maps case sets them back.
                    this.menuItemMap.Text = Strings.Route;
                    this.menuItemMapDirections.Text = Strings.Mapping;

                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(Strings.Route, CMDBAR_ROUTE));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Recent, CMDBAR_RECENT));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(Strings.Clear, CMDBAR_CLEAR));
                    this.CommandBar.Visible = ExpressSettings.ShowToolbar;

                    // show
                    this.ActiveControl = this.rcDirections;
                    this.rlAd.Visible = this.adHandler.ShowAd();
                    this.MapRteSelector.Visible = true;
                    this.rcDirections.Visible = true;
                    break;

                case ViewTypes.MapViewer:
                    // The viewers swap in their own main menus. menuItemFullScreen_Click restores
                    // imageMenu after its full-screen dialog closes.
                    this.Menu = this.imageMenu;
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(Strings.ZoomInPlus, CMDBAR_ZOOMIN));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(Strings.ZoomOutMinus, CMDBAR_ZOOMOUT));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Full, CMDBAR_FULLSCREEN));
                    this.CommandBar.Visible = ExpressSettings.ShowToolbar;

                    this.ActiveControl = this.ctrlMapControl;
                    this.ctrlMapControl.Visible = true;

                    break;

                case ViewTypes.RouteViewer:
                    this.Menu = this.rteViewMenu;
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(Strings.Origin, CMDBAR_ORIGIN));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(Strings.Dest, CMDBAR_DESTINATION));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    this.CommandBar.Visible = ExpressSettings.ShowToolbar;

                    this.ActiveControl = this.ctrlRouteViewer;
                    this.ctrlRouteViewer.Visible = true;

                    break;
            }

            // Stored last, so while the switch above runs, ViewType still holds the previous view.
            this.ViewType = type;
        }

        /// <summary>
        /// Copies what was typed into the proxy state. Country names are turned into codes by
        /// GetCountryCode, and each address is added to its field's history with the argument 6.
        /// The map and route flags can be set independently, so each request saves only its own
        /// form.
        /// </summary>
        protected void SaveControlValues(bool bSaveMap, bool bSaveDirections)
        {
            if (bSaveMap == true)
            {
                this.rcMapping.SaveControlValues();
                this.ps.MapFreeform = this.rfLocation.StrFieldValue;
                this.ps.MapCountry = this.GetCountryCode(this.rfCtryField.StrFieldValue);

                this.rfLocation.AppendHistory(6);
            }

            if (bSaveDirections == true)
            {
                this.rcDirections.SaveControlValues();
                this.ps.OrigFreeform = this.rfOrigin.StrFieldValue;
                this.ps.OrigCountry = this.GetCountryCode(this.rfOrigCtryField.StrFieldValue);
                this.ps.DestFreeform = this.rfDestination.StrFieldValue;
                this.ps.DestCountry = this.GetCountryCode(this.rfDestCtryField.StrFieldValue);

                this.rfOrigin.AppendHistory(6);
                this.rfDestination.AppendHistory(6);
            }
        }

        /// <summary>
        /// Starts a coordinate-based request after a pan. Its completion handler,
        /// ProxyControl_LatLongProxyRequestCompleted, removes the progress control and shows the
        /// new image.
        /// </summary>
        protected void SendPanImageRequest()
        {
            this.ps.SearchType = MapsProxyServer.SearchTypes.LatLong;

            this.ProxyControl = new ProxyServerProgressControl(this.ps);
            if (this.ProxyControl != null)
            {
                this.ProxyControl.ProxyRequestCompleted +=
                    new ProxyRequestCompleted(this.ProxyControl_LatLongProxyRequestCompleted);
                // The progress control is docked at the bottom and added to the form, and it stays
                // in Controls until a completion handler removes it.
                this.ProxyControl.Dock = DockStyle.Bottom;
                this.Controls.Add(this.ProxyControl);
            }
        }

        /// <summary>
        /// Loads every banner ad from the start of the cache. The ticker is shown only with two or
        /// more ads, so with one or none it is hidden. When banner ads are switched off, the
        /// ticker's visibility is left as it was.
        /// </summary>
        protected void UpdateAdBanner()
        {
            if (ExpressSettings.ShowBannerAds == true)
            {
                List<RalleNix.Interfaces.ISupportGetTickerText> bannerAds = new List<RalleNix.Interfaces.ISupportGetTickerText>();

                AdvertisingItem ai = new AdvertisingItem();
                AdvertisingCache.ResetBannerAds();
                while ((ai = AdvertisingCache.GetNextBannerAd()) != null)
                {
                    bannerAds.Add(ai);
                }

                if (bannerAds.Count > 1)
                {
                    this.AdsBanner.LoadMessageList(bannerAds, true);
                    this.AdsBanner.Start();
                    this.AdsBanner.Visible = true;
                }
                else
                {
                    this.AdsBanner.Visible = false;
                }
            }
        }

        /// <summary>
        /// Builds a one-line address from the contact chosen in GetContact. Street, city and state
        /// are joined by spaces, and the postal code follows a comma, for example "Street City
        /// State, Code". Empty parts are skipped along with their separator. The field is changed
        /// only when the result is not empty, so an empty contact or a cancelled dialog leaves it
        /// as it was.
        /// </summary>
        private void UpdateRenderedFieldFromContacts(ref RenderedFieldList renderedField)
        {
            bool bUseBusiness = false;
            Microsoft.WindowsMobile.PocketOutlook.Contact c = this.GetContact(out bUseBusiness);

            if (c != null)
            {
                StringBuilder sbBuilder = new StringBuilder();

                if (bUseBusiness == true)
                {
                    if (c.BusinessAddressStreet != string.Empty)
                    {
                        sbBuilder.Append(c.BusinessAddressStreet);
                    }
                    if (c.BusinessAddressCity != string.Empty)
                    {
                        if (sbBuilder.Length != 0)
                        {
                            sbBuilder.Append(" ");
                        }
                        sbBuilder.Append(c.BusinessAddressCity);
                    }
                    if (c.BusinessAddressState != string.Empty)
                    {
                        if (sbBuilder.Length != 0)
                        {
                            sbBuilder.Append(" ");
                        }
                        sbBuilder.Append(c.BusinessAddressState);
                    }
                    if (c.BusinessAddressPostalCode != string.Empty)
                    {
                        if (sbBuilder.Length != 0)
                        {
                            sbBuilder.Append(", ");
                        }
                        sbBuilder.Append(c.BusinessAddressPostalCode);
                    }
                }
                else
                {
                    if (c.HomeAddressStreet != string.Empty)
                    {
                        sbBuilder.Append(c.HomeAddressStreet);
                    }
                    if (c.HomeAddressCity != string.Empty)
                    {
                        if (sbBuilder.Length != 0)
                        {
                            sbBuilder.Append(" ");
                        }
                        sbBuilder.Append(c.HomeAddressCity);
                    }
                    if (c.HomeAddressState != string.Empty)
                    {
                        if (sbBuilder.Length != 0)
                        {
                            sbBuilder.Append(" ");
                        }
                        sbBuilder.Append(c.HomeAddressState);
                    }
                    if (c.HomeAddressPostalCode != string.Empty)
                    {
                        if (sbBuilder.Length != 0)
                        {
                            sbBuilder.Append(", ");
                        }
                        sbBuilder.Append(c.HomeAddressPostalCode);
                    }
                }

                if (sbBuilder.ToString() != string.Empty)
                {
                    renderedField.StrFieldValue = sbBuilder.ToString();
                }
            }
        }

        /// <summary>
        /// Fills the combo box with every entry of Utility.NACountryCodes and preselects the stored
        /// index. The index is the same position that SetDefaultCountry saved in IntFieldValue.
        /// </summary>
        private void PopulateCountryCombo(ComboBox cb, int ndxSel)
        {
            if(cb != null)
            {
                foreach (CountryCode cc in Utility.NACountryCodes)
                {
                    cb.Items.Add(cc);
                }
                cb.SelectedIndex = ndxSel;
            }
        }

        /// <summary>
        /// Converts a country name back to its abbreviation by a linear search of
        /// Utility.NACountryCodes. It returns an empty string when no entry's name matches exactly.
        /// </summary>
        private string GetCountryCode(string country)
        {
            string sRet = string.Empty;

            for (int i = 0; i < Utility.NACountryCodes.Count; i++)
            {
                CountryCode cc = Utility.NACountryCodes[i];
                if (cc.Country.Equals(country) == true)
                {
                    sRet = cc.Abbreviation;
                    break;
                }
            }

            return sRet;
        }

        /// <summary>
        /// Selects a country by abbreviation, treating an empty code as "US". It stores both the
        /// name (shown in the field) and the list index (used to preselect the combo box). When no
        /// entry matches, the field is left unchanged.
        /// </summary>
        private void SetDefaultCountry(RenderedField rf, string code)
        {
            if (code.Equals(string.Empty) == true)
            {
                code = "US";    // use US as default
            }

            for (int i = 0; i < Utility.NACountryCodes.Count; i++)
            {
                CountryCode cc = Utility.NACountryCodes[i];

                if (cc.Abbreviation.Equals(code) == true)
                {
                    rf.StrFieldValue = cc.Country;
                    rf.IntFieldValue = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Shows the system contact picker. The business address is chosen only when every home
        /// address part is empty and at least one business part is not. Otherwise the home address
        /// is used, even when it too is empty. A cancelled picker returns null.
        /// </summary>
        private Microsoft.WindowsMobile.PocketOutlook.Contact GetContact(out bool UseBusinessAddress)
        {
            Microsoft.WindowsMobile.PocketOutlook.Contact foundContact = null;
            UseBusinessAddress = false;

            ChooseContactDialog ccd = new ChooseContactDialog();
            ccd.Title = Strings.SelectContact;
            if (ccd.ShowDialog() == DialogResult.OK)
            {
                foundContact = ccd.SelectedContact;
                if (foundContact != null)
                {
                    bool bBusiness = (foundContact.BusinessAddressStreet.Length > 0 ||
                        foundContact.BusinessAddressCity.Length > 0 ||
                        foundContact.BusinessAddressState.Length > 0 ||
                        foundContact.BusinessAddressPostalCode.Length > 0);
                    bool bHome = (foundContact.HomeAddressStreet.Length > 0 ||
                        foundContact.HomeAddressCity.Length > 0 ||
                        foundContact.HomeAddressState.Length > 0 ||
                        foundContact.HomeAddressPostalCode.Length > 0);

                    if (bHome == false)
                    {
                        if (bBusiness == true)
                        {
                            UseBusinessAddress = true;
                        }
                    }
                }
            }

            return foundContact;
        }

        /// <summary>
        /// Maps each command bar button to the menu handler that does the same job, after first
        /// moving tabbing focus onto the command bar so that arrow keys continue from there.
        /// </summary>
        private void CommandBar_CommandBarItemClicked(object sender, TuxedoCommandBarEventArgs e)
        {
            if (this.ActiveControl != this.CommandBar)
            {
                this.ActiveControl = this.CommandBar; // set to menu bar when clicked
            }
            switch (e.Item.ID)
            {
                case CMDBAR_PAGEONE:
                    this.menuItemPageOne_Click(this, null);
                    break;

                case CMDBAR_MAP:
                    this.menuItemMap_Click(this, null);
                    break;

                case CMDBAR_ROUTE:
                    this.menuItemRoute_Click(this, null);
                    break;

                case CMDBAR_ORIGIN:
                    this.menuItemMapOrigin_Click(this, null);
                    break;

                case CMDBAR_DESTINATION:
                    this.menuItemMapDest_Click(this, null);
                    break;

                case CMDBAR_ZOOMIN:
                    this.menuItemZoomin_Click(this, null);
                    break;

                case CMDBAR_ZOOMOUT:
                    this.menuItemZoomout_Click(this, null);
                    break;

                case CMDBAR_FULLSCREEN:
                    this.menuItemFullScreen_Click(this, null);
                    break;

                case CMDBAR_BACK:
                    this.menuItemBack_Click(this, null);
                    break;

                case CMDBAR_RECENT:
                    this.menuItemLastResults_Click(this, null);
                    break;

                case CMDBAR_CLEAR:
                    this.menuItemClearEntries_Click(this, null);
                    break;
            }
        }
        #endregion

        #region ProxyRequestCompleted Event Handlers

        /// <summary>
        /// Handles the end of an address search. The progress control is removed, disposed and set
        /// to null first, which lets the other actions run again. An image opens the map viewer.
        /// </summary>
        private void ProxyControl_MapProxyRequestCompleted(object sender)
        {
            this.Controls.Remove(this.ProxyControl);
            this.ProxyControl.Dispose();
            this.ProxyControl = null;

            this.ps.LoadAddressResponse();

            Cursor.Current = Cursors.Default;
            if (this.ps.MapImage != null)
            {
                this.ctrlMapControl.Image = this.ps.MapImage;
                this.vType = ViewTypes.MapViewer;
                Utility.AddMenuHack(this);
            }
            else
            {
                // Several places matched: they go at the top of the location's list, in the
                // server's order, to pick one there.
                for (int i = this.ps.Multiples.Count - 1; i >= 0; i--)
                {
                    RenderedFieldCache.Instance.AppendHistory(this.rfLocation.Name, this.ps.Multiples[i], 6);
                }
            }
        }

        /// <summary>
        /// Handles the end of a pan or zoom request. When no image comes back, the view stays as it
        /// is.
        /// </summary>
        private void ProxyControl_LatLongProxyRequestCompleted(object sender)
        {
            this.Controls.Remove(this.ProxyControl);
            this.ProxyControl.Dispose();
            this.ProxyControl = null;

            this.ps.LoadLatLongResponse();

            if (this.ps.MapImage != null)
            {
                this.ctrlMapControl.Image = this.ps.MapImage;
                this.vType = ViewTypes.MapViewer;
                Utility.AddMenuHack(this);
            }
        }

        /// <summary>
        /// Handles the end of a route request. The route viewer is given the shared proxy state to
        /// draw from, and only a result with at least one leg opens it. An empty result leaves the
        /// directions form showing.
        /// </summary>
        private void ProxyControl_RouteProxyRequestCompleted(object sender)
        {
            this.Controls.Remove(this.ProxyControl);
            this.ProxyControl.Dispose();
            this.ProxyControl = null;

            this.ps.LoadRouteResponse();

            Cursor.Current = Cursors.Default;
            if (this.ps.RouteResult.Legs.Count > 0)
            {
                this.ctrlRouteViewer.MapsProxy = ps;
                this.vType = ViewTypes.RouteViewer;
                Utility.AddMenuHack(this);
            }
        }

        #endregion

        #region AdvertisingTicker Event Handlers

        /// <summary>
        /// Runs the clicked ad's action. When the action reports it was valid, ViewType is set to
        /// Extras before Close, so the Closing handler takes its entry-view branch and the caller
        /// learns why the form closed. Otherwise the form is brought back to the front.
        /// </summary>
        private void AdsBanner_EventTickerClicked(object sender, object key)
        {
            AdvertisingItem ai = key as AdvertisingItem;
            if (ai != null)
            {
                bool bValidAction = false;
                ai.Action(out bValidAction);

                if (bValidAction == true)
                {
                    this.ViewType = ViewTypes.Extras;
                    this.Close();
                }
                else
                {
                    this.Activate();
                }
            }
        }

        /// <summary>
        /// Records an impression for each ad that the ticker moves to.
        /// </summary>
        private void AdsBanner_EventTickerChanged(object sender, object key)
        {
            AdvertisingItem ai = key as AdvertisingItem;
            if (ai != null)
            {
                ai.Impression();
            }
        }

        #endregion

        #region SimpleSelector Event Handlers

        /// <summary>
        /// Calls SetViewType directly, so switching with the selector adds nothing to the view
        /// history. The menu toggle in menuItemMapDirections_Click goes through vType instead.
        /// </summary>
        private void MapRteSelector_SelectorIndexChanged(object sender, int newIndex)
        {
            // mapping action
            switch (newIndex)
            {
                case 0:
                    this.SetViewType(ViewTypes.Maps);
                    break;

                case 1:
                    this.SetViewType(ViewTypes.Directions);
                    break;
            }
        }
        #endregion

        #region RenderedList Event Handlers

        /// <summary>
        /// Fills a country combo box when its field is opened for editing, matching on the field
        /// names given in the constructor. The cast yields null for a control that is not a
        /// ComboBox, and PopulateCountryCombo then does nothing.
        /// </summary>
        private void OnCustomFormActivateItem(object sender, CustomFormEventArgs e)
        {
            switch (e.Item.Name)
            {
                case "map_ctry":
                    PopulateCountryCombo(e.EditableControl as ComboBox, this.rfCtryField.IntFieldValue);
                    break;
                case "rte_orig_ctry":
                    PopulateCountryCombo(e.EditableControl as ComboBox, this.rfOrigCtryField.IntFieldValue);
                    break;
                case "rte_dest_ctry":
                    PopulateCountryCombo(e.EditableControl as ComboBox, this.rfDestCtryField.IntFieldValue);
                    break;
            }
        }

        /// <summary>
        /// Moves tabbing focus to the item that reported the change and repaints both entry forms,
        /// since only one of them is visible at a time.
        /// </summary>
        private void OnCustomFormChangeFocus(object sender, CustomFormChangeFocusArgs e)
        {
            this.ActiveControl = e.Item;
            InvalidateControls();
        }

        #endregion

        #region Custom Method

        private void InvalidateControls()
        {
            this.rcDirections.Invalidate();
            this.rcMapping.Invalidate();
        }

        /// <summary>
        /// Makes room for a drop-down that is taller than the current entry form by hiding, in
        /// order, the ad row, the command bar and the selector, each only as far as needed. For
        /// example, a 200-pixel list over a 150-pixel form hides the 24-pixel ad row (giving 174),
        /// then the 20-pixel bar (194), then the 23-pixel selector (217). The item-selected
        /// handlers restore them.
        /// </summary>
        private void OnRenderedListPrepareForm(object sender, RenderedListPrepareFormEventArgs e)
        {
            if (Screen.PrimaryScreen.Bounds.Height == 320)
            {   // square display
                return;
            }

            int height = e.control.Height;
            // The selector's selected index tells which entry form is showing: 0 means mapping,
            // anything else directions.
            int cliHeight = (MapRteSelector.IndexSelected == 0 ? rcMapping.Height : rcDirections.Height);

            while (height > cliHeight)
            {
                if (rlAd.Visible)
                {
                    HiddenControls.Add(DisabledControl.AdList);
                    cliHeight += rlAd.Height;
                    rlAd.Visible = false;
                }
                else if (CommandBar.Visible)
                {
                    HiddenControls.Add(DisabledControl.CommandBar);
                    cliHeight += CommandBar.Height;
                    CommandBar.Visible = false;
                }
                else if (MapRteSelector.Visible)
                {
                    HiddenControls.Add(DisabledControl.Selector);
                    cliHeight += MapRteSelector.Height;
                    MapRteSelector.Visible = false;
                }
                else
                {
                    break;
                }
            }
        }

        #endregion

        #region RenderedFieldList Event Handlers

        /// <summary>
        /// Restores any controls that were hidden for the list before handling the choice. A null
        /// item means there is nothing more to do. The address book entry fills the field from a
        /// contact. A successful search closes the form with PageOne, and an unsuccessful one can
        /// still hand back text to put in the field.
        /// </summary>
        private void rfLocation_RenderedListItemSelected(object sender, RenderedListEventArgs e)
        {
            this.ProcessHiddenControls();

            // check for not handled
            if (e.Item == null)
            {
                return;
            }

            if (e.Item.Equals(this.AddressBook) == true)
            {
                UpdateRenderedFieldFromContacts(ref this.rfLocation);
                this.rcMapping.Invalidate();
            }
            else if (e.Item.Equals(this.Search) == true)
            {
                IProvideCommonService ics = Utility.CommonService;
                if (ics != null)
                {
                    string searchArg = string.Empty;

                    bool bSuccess = ics.Search(out searchArg);

                    if (bSuccess == true)
                    {
                        this.ViewType = ViewTypes.PageOne;
                        Close();
                        return;
                    }
                    else
                    {
                        this.Activate();
                    }

                    // Reached only when the search did not succeed. Any text the search returned
                    // is still placed in the field.
                    if (searchArg.Equals(string.Empty) == false)
                    {
                        this.rfLocation.StrFieldValue = searchArg;
                        this.rcMapping.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Works the same way as the location handler but writes into the origin list and repaints
        /// the directions form.
        /// </summary>
        private void rfOrigin_RenderedListItemSelected(object sender, RenderedListEventArgs e)
        {
            this.ProcessHiddenControls();

            // check for not handled
            if (e.Item == null)
            {
                return;
            }

            if (e.Item.Equals(this.AddressBook) == true)
            {
                UpdateRenderedFieldFromContacts(ref this.rfOrigin);
                this.rcDirections.Invalidate();
            }
            else if (e.Item.Equals(this.Search) == true)
            {
                IProvideCommonService ics = Utility.CommonService;
                if (ics != null)
                {
                    string searchArg = string.Empty;

                    bool bSuccess = ics.Search(out searchArg);

                    if (bSuccess == true)
                    {
                        this.ViewType = ViewTypes.PageOne;
                        Close();
                        return;
                    }
                    else
                    {
                        this.Activate();
                    }

                    if (searchArg.Equals(string.Empty) == false)
                    {
                        this.rfOrigin.StrFieldValue = searchArg;
                        this.rcDirections.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Works the same way as the location handler but writes into the destination list.
        /// </summary>
        private void rfDestination_RenderedListItemSelected(object sender, RenderedListEventArgs e)
        {
            this.ProcessHiddenControls();

            // check for not handled
            if (e.Item == null)
            {
                return;
            }

            if (e.Item.Equals(this.AddressBook) == true)
            {
                UpdateRenderedFieldFromContacts(ref this.rfDestination);
                this.rcDirections.Invalidate();
            }
            else if (e.Item.Equals(this.Search) == true)
            {
                IProvideCommonService ics = Utility.CommonService;
                if (ics != null)
                {
                    string searchArg = string.Empty;

                    bool bSuccess = ics.Search(out searchArg);

                    if (bSuccess == true)
                    {
                        this.ViewType = ViewTypes.PageOne;
                        Close();
                        return;
                    }
                    else
                    {
                        this.Activate();
                    }

                    if (searchArg.Equals(string.Empty) == false)
                    {
                        this.rfDestination.StrFieldValue = searchArg;
                        this.rcDirections.Invalidate();
                    }
                }
            }
        }
        #endregion

        #region Menu Event Handlers

        /// <summary>
        /// Toggles views when mapping or directions is selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItemMapDirections_Click(object sender, EventArgs e)
        {
            // Goes through vType, so each switch pushes the view being left onto the history. In a
            // viewer neither case matches and nothing happens.
            switch (this.ViewType)
            {
                case ViewTypes.Maps:
                    this.MapRteSelector.Index = 1;
                    this.vType = ViewTypes.Directions;
                    break;

                case ViewTypes.Directions:
                    this.MapRteSelector.Index = 0;
                    this.vType = ViewTypes.Maps;
                    break;
            }
        }

        /// <summary>
        /// Leaves the form with PageOne as the result, but not while a request is running.
        /// </summary>
        private void menuItemPageOne_Click(object sender, EventArgs e)
        {
            if (this.ProxyControl != null)
            {
                return;
            }
            this.ViewType = ViewTypes.PageOne;
            this.Close();
        }

        /// <summary>
        /// The toolbar setting may have changed in the dialog, so the bar is shown or hidden again
        /// to match.
        /// </summary>
        private void menuItemSettings_Click(object sender, EventArgs e)
        {
            ExpressSettingsForm f = new ExpressSettingsForm();
            f.ShowDialog();
            this.CommandBar.Visible = ExpressSettings.ShowToolbar;
            this.Activate();
        }

        private void menuItemAbout_Click(object sender, EventArgs e)
        {
            AboutForm f = new AboutForm();
            f.ShowDialog();
        }

        private void menuItemHelp_Click(object sender, EventArgs e)
        {
            Utility.ShowHelp("maps.htm");
        }

        private void menuItemBack_Click(object sender, EventArgs e)
        {
            // perform back button like action
            // exit if called from map/route
            this.Close();
        }

        /// <summary>
        /// Left soft key handler: it runs the main action of the entry view that is showing. In the
        /// viewers it does nothing.
        /// </summary>
        private void menuItemLHK_Click(object sender, EventArgs e)
        {
            switch (this.ViewType)
            {
                // decide by active view
                case ViewTypes.Maps:
                    this.menuItemMap_Click(sender, e);
                    break;
                case ViewTypes.Directions:
                    this.menuItemRoute_Click(sender, e);
                    break;
            }
        }

        /// <summary>
        /// Starts an address search for the mapping form. The form's values are saved into the
        /// proxy state first, and an empty location shows an error message and sends no request.
        /// </summary>
        private void menuItemMap_Click(object sender, EventArgs e)
        {
            if (this.ProxyControl != null)
            {
                return;
            }
            this.SaveControlValues(true, false);

            if (this.ps.MapFreeform.Length == 0)
            {
                MessageBox.Show(Strings.ErrorMsg);
                return;
            }

            this.ps.SearchType = MapsProxyServer.SearchTypes.Address;
            this.ps.ResetParameters();

            this.ProxyControl = new ProxyServerProgressControl(this.ps);
            if (this.ProxyControl != null)
            {
                this.ProxyControl.ProxyRequestCompleted +=
                    new ProxyRequestCompleted(this.ProxyControl_MapProxyRequestCompleted);
                this.ProxyControl.Dock = DockStyle.Bottom;
                this.Controls.Add(this.ProxyControl);
            }
        }

        /// <summary>
        /// Starts a route request. Both ends must be filled in, or an error message is shown.
        /// Unlike the map search, this does not call ResetParameters.
        /// </summary>
        private void menuItemRoute_Click(object sender, EventArgs e)
        {
            if (this.ProxyControl != null)
            {
                return;
            }

            this.SaveControlValues(false, true);

            bool bError = false;
            if ((this.ps.OrigFreeform.Length == 0) ||
                (this.ps.DestFreeform.Length == 0))
            {
                bError = true;
            }

            if (bError)
            {
                MessageBox.Show(Strings.ErrorMsg);
                return;
            }

            this.ps.SearchType = MapsProxyServer.SearchTypes.Route;

            this.ProxyControl = new ProxyServerProgressControl(this.ps);
            if(this.ProxyControl != null)
            {
                this.ProxyControl.ProxyRequestCompleted +=
                    new ProxyRequestCompleted(this.ProxyControl_RouteProxyRequestCompleted);
                this.ProxyControl.Dock = DockStyle.Bottom;
                this.Controls.Add(this.ProxyControl);
            }
        }

        /// <summary>
        /// Hides the command bar and menu while the image is shown in a separate modal viewer.
        /// Afterwards it restores the toolbar setting and the map viewer's menu, which assumes this
        /// runs from the map viewer.
        /// </summary>
        private void menuItemFullScreen_Click(object sender, EventArgs e)
        {
            if (this.ProxyControl != null)
            {
                return;
            }
            this.CommandBar.Visible = false;
            this.Menu = null;

            RalleNix.Forms.ImageViewerForm ivf = new ImageViewerForm();
            ivf.Image = this.ps.MapImage;
            ivf.ShowDialog();
            this.Activate();
            this.CommandBar.Visible = ExpressSettings.ShowToolbar;
            this.Menu = this.imageMenu;
        }

        /// <summary>
        /// Pans by moving the centre one Radius step and sending a coordinate request. North adds
        /// the step to latitude, for example 40 plus 0.5 gives 40.5. South subtracts it, and East
        /// and West change longitude the same way. Nothing happens before a map image exists.
        /// </summary>
        private void menuItemMoveNorth_Click(object sender, EventArgs e)
        {
            if (this.ProxyControl != null)
            {
                return;
            }
            if (this.ps.MapImage != null)
            {
                this.ps.Latitude += this.ps.Radius;
                this.SendPanImageRequest();
            }
        }

        private void menuItemMoveSouth_Click(object sender, EventArgs e)
        {
            if (this.ProxyControl != null)
            {
                return;
            }
            if (this.ps.MapImage != null)
            {
                this.ps.Latitude -= this.ps.Radius;
                this.SendPanImageRequest();
            }
        }

        private void menuItemMoveEast_Click(object sender, EventArgs e)
        {
            if (this.ProxyControl != null)
            {
                return;
            }
            if (this.ps.MapImage != null)
            {
                this.ps.Longitude += this.ps.Radius;
                this.SendPanImageRequest();
            }
        }

        private void menuItemMoveWest_Click(object sender, EventArgs e)
        {
            if (this.ProxyControl != null)
            {
                return;
            }
            if (this.ps.MapImage != null)
            {
                this.ps.Longitude -= this.ps.Radius;
                this.SendPanImageRequest();
            }
        }

        /// <summary>
        /// Zoom is held between 0 and 10: zooming in decrements it and stops at 0, zooming out
        /// increments it and stops at 10. At a limit, no request is sent.
        /// </summary>
        private void menuItemZoomin_Click(object sender, EventArgs e)
        {
            if (this.ProxyControl != null)
            {
                return;
            }
            if ((this.ps.MapImage != null) && (this.ps.Zoom > 0))
            {
                this.ps.Zoom--;
                this.ps.SearchType = MapsProxyServer.SearchTypes.LatLong;

                this.ProxyControl = new ProxyServerProgressControl(this.ps);
                if (this.ProxyControl != null)
                {
                    this.ProxyControl.ProxyRequestCompleted +=
                        new ProxyRequestCompleted(this.ProxyControl_LatLongProxyRequestCompleted);
                    this.ProxyControl.Dock = DockStyle.Bottom;
                    this.Controls.Add(this.ProxyControl);
                }
            }
        }

        private void menuItemZoomout_Click(object sender, EventArgs e)
        {
            if (this.ProxyControl != null)
            {
                return;
            }
            if ((this.ps.MapImage != null) && (this.ps.Zoom < 10))
            {
                this.ps.Zoom++;
                this.ps.SearchType = MapsProxyServer.SearchTypes.LatLong;

                this.ProxyControl = new ProxyServerProgressControl(this.ps);
                if (this.ProxyControl != null)
                {
                    this.ProxyControl.ProxyRequestCompleted +=
                        new ProxyRequestCompleted(this.ProxyControl_LatLongProxyRequestCompleted);
                    this.ProxyControl.Dock = DockStyle.Bottom;
                    this.Controls.Add(this.ProxyControl);
                }
            }
        }

        /// <summary>
        /// Copies the mapped location into the destination (or the origin, in the handler below)
        /// and opens the directions view. The selector index is set first so that it shows
        /// directions.
        /// </summary>
        private void menuItemDirectionsTo_Click(object sender, EventArgs e)
        {
            this.MapRteSelector.Index = 1;
            this.rfDestination.StrFieldValue = this.rfLocation.StrFieldValue;
            this.vType = ViewTypes.Directions;
        }

        private void menuItemDirectionsFrom_Click(object sender, EventArgs e)
        {
            this.MapRteSelector.Index = 1;
            this.rfOrigin.StrFieldValue = this.rfLocation.StrFieldValue;
            this.vType = ViewTypes.Directions;
        }

        /// <summary>
        /// Sends the current map image by email. With no accounts, a message is shown. With one
        /// account it is used as it is, and with several the user picks one. The body is built from
        /// the mapped address and country code.
        /// </summary>
        private void menuItemEmailImage_Click(object sender, EventArgs e)
        {
            List<OutlookAccount> mailAccounts = Utility.GetEMailAccounts();

            if (mailAccounts.Count == 0)
            {
                MessageBox.Show(SharedStrings.NoActiveEmailAcctsMsg, SharedStrings.AppName);
                return;
            }

            string accountName = string.Empty;

            if (mailAccounts.Count == 1)
            {
                accountName = mailAccounts[0].Name;
            }
            else
            {
                OutlookAccountsForm oaf = new OutlookAccountsForm();
                if (oaf.ShowDialog() != DialogResult.OK)
                {
                    Activate();
                    return;
                }
                accountName = oaf.AccountName;
                Activate();
            }

            OutlookEMailForm oef = new OutlookEMailForm();
            if (oef.ShowDialog() == DialogResult.OK)
            {
                string sTo = oef.rfTo.StrFieldValue;
                string sSubject = string.Format(Strings.MappingSubjectFormat, SharedStrings.AppName);
                string sBody = string.Format(Strings.MappingBodyFormat, this.ps.MapFreeform, this.ps.MapCountry);

                Utility.EMail(accountName, sTo, sSubject, sBody, this.ps.MapImage);
            }
            Activate();
        }

        /// <summary>
        /// Sends the route by email. A cancelled account choice leaves the account name empty, so
        /// no mail form is shown.
        /// </summary>
        private void menuItemEmailRoute_Click(object sender, EventArgs e)
        {
            List<OutlookAccount> emailAccounts = Utility.GetEMailAccounts();

            if (emailAccounts.Count == 0)
            {
                MessageBox.Show(SharedStrings.NoActiveEmailAcctsMsg, SharedStrings.AppName);
                return;
            }

            string accountName = string.Empty;

            if (emailAccounts.Count == 1)
            {
                accountName = emailAccounts[0].Name;
            }
            else
            {
                OutlookAccountsForm oaf = new OutlookAccountsForm();
                if (oaf.ShowDialog() == DialogResult.OK)
                {
                    accountName = oaf.AccountName;
                }
                Activate();
            }

            if (accountName != string.Empty)
            {
                OutlookEMailForm oef = new OutlookEMailForm();
                if (oef.ShowDialog() == DialogResult.OK)
                {
                    string sTo = oef.rfTo.StrFieldValue;
                    string sSubject = string.Format(Strings.DirectionsSubjectFormat, SharedStrings.AppName);
                    string sBody = string.Format(Strings.DirectionsBodyFormat, this.ps.OrigFreeform, this.ps.OrigCountry,
                        this.ps.DestFreeform, this.ps.DestCountry);
                    // Turns the literal backslash-r and backslash-n sequences in the format string
                    // into real line breaks, then appends the directions text from the route
                    // viewer.
                    sBody = sBody.Replace(@"\r", "\r");
                    sBody = sBody.Replace(@"\n", "\n");

                    sBody += this.ctrlRouteViewer.DirectionsText;

                    Utility.EMail(accountName, sTo, sSubject, sBody, this.ps.RouteImage);
                }
                Activate();
            }
        }

        /// <summary>
        /// Maps one end of the current route by copying it into the location field and running the
        /// normal map search. The directions form leaves edit mode before its field is read. The
        /// handler below does the same for the destination.
        /// </summary>
        private void menuItemMapOrigin_Click(object sender, EventArgs e)
        {
            if (this.ProxyControl != null)
            {
                return;
            }
            this.rcDirections.EndEditMode();
            this.rfLocation.StrFieldValue = this.rfOrigin.StrFieldValue;
            this.ps.ResetParameters();

            this.menuItemMap_Click(this, null);
        }

        private void menuItemMapDest_Click(object sender, EventArgs e)
        {
            if (this.ProxyControl != null)
            {
                return;
            }
            this.rcDirections.EndEditMode();
            this.rfLocation.StrFieldValue = this.rfDestination.StrFieldValue;
            this.ps.ResetParameters();

            this.menuItemMap_Click(this, null);
        }

        /// <summary>
        /// Shows the last result again without a new request. For directions, a result whose units
        /// differ from the current setting is requested again instead of being shown.
        /// </summary>
        private void menuItemLastResults_Click(object sender, EventArgs e)
        {
            switch(this.ViewType)
            {
                case ViewTypes.Maps:
                    if (this.ps.MapImage != null)
                    {
                        this.ctrlMapControl.Image = this.ps.MapImage;
                        this.vType = ViewTypes.MapViewer;
                    }
                    break;

                case ViewTypes.Directions:
                    if (this.ps.RouteResult.Legs.Count > 0)
                    {
                        if(ExpressSettings.DefaultUnits.Equals(this.ps.RouteResult.Units) == false)
                        {
                            this.menuItemRoute_Click(this, null);
                        }
                        else
                        {
                            this.ctrlRouteViewer.MapsProxy = ps;
                            this.vType = ViewTypes.RouteViewer;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Reloads the fields of the entry form that is showing. In the viewers nothing happens.
        /// </summary>
        private void menuItemLastEntries_Click(object sender, EventArgs e)
        {
            switch(this.ViewType)
            {
                case ViewTypes.Directions:
                    this.rcDirections.RefreshAllFields();
                    break;

                case ViewTypes.Maps:
                    this.rcMapping.RefreshAllFields();
                    break;
            }
        }

        /// <summary>
        /// Empties the address fields of the form that is showing, leaving edit mode first. Country
        /// fields and history are kept.
        /// </summary>
        private void menuItemClearEntries_Click(object sender, EventArgs e)
        {
            switch(this.ViewType)
            {
                case ViewTypes.Directions:
                    this.rcDirections.EndEditMode();
                    this.rfOrigin.StrFieldValue = string.Empty;
                    this.rfDestination.StrFieldValue = string.Empty;
                    this.rcDirections.Invalidate();
                    break;

                case ViewTypes.Maps:
                    this.rcMapping.EndEditMode();
                    this.rfLocation.StrFieldValue = string.Empty;
                    this.rcMapping.Invalidate();
                    break;
            }
        }

        /// <summary>
        /// Clears the saved history of the address lists of the form that is showing: origin and
        /// destination together, or the location alone.
        /// </summary>
        private void menuItemClearHistory_Click(object sender, EventArgs e)
        {

            switch(this.ViewType)
            {
                case ViewTypes.Directions:
                    this.rfOrigin.ClearHistory();
                    this.rfDestination.ClearHistory();
                    break;

                case ViewTypes.Maps:
                    this.rfLocation.ClearHistory();
                    break;
            }
        }

        /// <summary>
        /// Shows the purchase dialog for this channel, then updates the purchase menu item to match
        /// the result.
        /// </summary>
        private void menuItemPurchase_Click(object sender, EventArgs e)
        {
            PurchaseForm dlg = new PurchaseForm();
            dlg.FormPurchaseMode = PurchaseForm.PurchaseMode.Channels;
            try
            {
                dlg.Alias = "MAPS";
                dlg.Owner = this;
                dlg.ShowDialog();
                Utility.ManagePurchaseMenuItem(this.menuItemPurchase, "MAPS"); // update menu as changes might have been made
                this.Activate();
            }
            catch
            {
            }

        }

        #endregion

    }
}
