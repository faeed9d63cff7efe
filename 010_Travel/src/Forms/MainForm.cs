using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using RalleNix;
using RalleNix.Interfaces;
using RalleNix.Server;
using RalleNix.Data;
using RalleNix.Controls;
using RalleNix.Handler_Support;
using RalleNix.Forms;


using RalleNix.Controls.DataEntry;
using RalleNix.Miscellaneous;
using RalleNix.Server.Supercall;
using Travel.Data;

namespace Travel.Forms
{
    public partial class MainForm : BaseForm
    {
        /// <summary>
        /// IDs carried by the command bar items that SetViewType creates.
        /// tuxedoCommandBar_CommandBarItemClicked maps each ID back to a menu click handler, so the
        /// values only need to be distinct within this form.
        /// </summary>
        private const int CMDBAR_PAGEONE = 1;
        private const int CMDBAR_UPDATE = 2;
        private const int CMDBAR_BACK = 3;
        private const int CMDBAR_VIEW = 5;
        private const int CMDBAR_CALL = 6;
        private const int CMDBAR_SEARCH = 7;
        private const int CMDBAR_STATUS = 8;
        private const int CMDBAR_RECENT = 9;
        private const int CMDBAR_MAP = 10;
        private const int CMDBAR_IMAGE = 11;
        private const int CMDBAR_MAILSTORY = 12;
        private const int CMDBAR_FULLSTORY = 13;
        private const int CMDBAR_CONVERT = 14;
        private const int CMDBAR_MORE = 15;

        /// <summary>
        /// Container for designer-created components; Dispose releases it together with the form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Each view has its own MainMenu, and SetViewType assigns the matching one to the form's
        /// Menu. Some menus are shared: FlightAirport reuses the flight result menu, and the hotel
        /// recent and result lists share mainMenu_HotelList.
        /// </summary>
        private System.Windows.Forms.MainMenu mainMenu_Entry;
        private System.Windows.Forms.MenuItem menu_Entry_PageOne;

        /// <summary>
        /// Entry list. Its selectable items are string keys such as "STATUS" or "HOTELS", which
        /// rlEntry_ListItemSelected turns into views.
        /// </summary>
        private RalleNix.Controls.RenderedListControl rlEntry;
        /// <summary>
        /// Each search view is a single rendered form control that holds its own fields;
        /// SetViewType shows it and gives it the focus.
        /// </summary>
        private RalleNix.Controls.DataEntry.RenderedControl rcFlightStatusSearch;
        private RalleNix.Controls.DataEntry.RenderedControl rcFlightSearch;
        /// <summary>
        /// A list view is a header control paired with a list control below it, such as
        /// rcFlightAirport above rlFlightAirport. The two are shown and hidden together.
        /// </summary>
        private RalleNix.Controls.DataEntry.RenderedControl rcFlightAirport;
        private RalleNix.Controls.RenderedListControl rlFlightAirport;
        private RalleNix.Controls.DataEntry.RenderedControl rcFlightResults;
        private RalleNix.Controls.RenderedListControl rlFlightResults;
        /// <summary>
        /// Detail control for one flight. Its ShowStatus decides which menu and command bar button
        /// SetViewType offers for the FlightInfo view.
        /// </summary>
        private Travel.Controls.FlightInfoControl ctlFlightInfo;
        /// <summary>
        /// One list control serves both travel-number views; the LinksHandler's category decides
        /// whether it lists categories or numbers.
        /// </summary>
        private RalleNix.Controls.RenderedListControl rlLinks;
        private RalleNix.Controls.DataEntry.RenderedControl rcHotelSearch;
        private RalleNix.Controls.DataEntry.RenderedControl rcHotelOptions;
        private RalleNix.Controls.DataEntry.RenderedControl rcHotelRecent;
        private RalleNix.Controls.RenderedListControl rlHotelRecent;
        private RalleNix.Controls.DataEntry.RenderedControl rcHotelResults;
        private RalleNix.Controls.RenderedListControl rlHotelResults;
        private Travel.Controls.HotelInfoControl ctlHotelInfo;
        private RalleNix.Controls.DataEntry.RenderedControl rcConvert;



        private RalleNix.Controls.TuxedoTitleBar tuxedoTitleBar;
        /// <summary>
        /// Rebuilt for every view. It is visible only when ExpressSettings.ShowToolbar is on, and
        /// arrow keys can move the focus onto it from the bottom of a view.
        /// </summary>
        private RalleNix.Controls.TuxedoCommandBar CommandBar;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menu_Entry_PageOne2;
        private System.Windows.Forms.MenuItem menu_Entry_ExpressSettings;
        private System.Windows.Forms.MenuItem menu_Entry_AboutExpress;
        private System.Windows.Forms.MenuItem menu_Entry_Help;
        private System.Windows.Forms.MainMenu mainMenu_FlightScheduleSearch;
        private System.Windows.Forms.MenuItem menu_FlightSearch_Back;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem menu_FlightSearch_PageOne;
        private System.Windows.Forms.MenuItem menu_FlightSearch_ExpressSettings;
        private System.Windows.Forms.MenuItem menu_FlightSearch_Help;
        private System.Windows.Forms.MenuItem menu_FlightSearch_AboutExpress;
        private System.Windows.Forms.MenuItem menu_FlightSearch_Search;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem menu_FlightSearch_LastEntries;
        private System.Windows.Forms.MenuItem menu_FlightSearch_ClearEntries;
        private System.Windows.Forms.MenuItem menu_FlightSearch_ClearHistory;
        private System.Windows.Forms.MenuItem menuItem4;
        private System.Windows.Forms.MainMenu mainMenu_FlightResult;

        private System.Windows.Forms.MenuItem menu_FlightResult_Back;
        private System.Windows.Forms.MenuItem menuItem5;
        private System.Windows.Forms.MenuItem menu_FlightResult_Select;
        private System.Windows.Forms.MenuItem menuItem6;
        private System.Windows.Forms.MenuItem menu_FlightResult_PageOne;
        private System.Windows.Forms.MenuItem menu_FlightResult_ExpressSettings;
        private System.Windows.Forms.MenuItem menu_FlightResult_Help;
        private System.Windows.Forms.MenuItem menu_FlightResult_AboutExpress;
        private System.Windows.Forms.MainMenu mainMenu_FlightInfo;
        private System.Windows.Forms.MainMenu mainMenu_FlightStatus;

        private System.Windows.Forms.MenuItem menu_FlightInfo_Back;
        private System.Windows.Forms.MenuItem menuItem7;
        private System.Windows.Forms.MenuItem menu_FlightInfo_Status;
        private System.Windows.Forms.MenuItem menu_FlightStatus_Back;
        private System.Windows.Forms.MenuItem menuItem9;
        private System.Windows.Forms.MenuItem menu_FlightInfo_PageOne;
        private System.Windows.Forms.MenuItem menu_FlightInfo_ExpressSettings;
        private System.Windows.Forms.MenuItem menu_FlightInfo_Help;
        private System.Windows.Forms.MenuItem menu_FlightInfo_AboutExpress;
        
        private System.Windows.Forms.MenuItem menuItem8;
        private System.Windows.Forms.MenuItem menu_FlightStatus_Update;
        private System.Windows.Forms.MenuItem menuItem10;
        private System.Windows.Forms.MenuItem menu_FlightStatus_PageOne;
        private System.Windows.Forms.MenuItem menu_FlightStatus_ExpressSettings;
        private System.Windows.Forms.MenuItem menu_FlightStatus_Help;
        private System.Windows.Forms.MenuItem menu_FlightStatus_AboutExpress;
        private System.Windows.Forms.MainMenu mainMenu_HotelSearch;
        private System.Windows.Forms.MenuItem menu_HotelSearch_Back;
        private System.Windows.Forms.MenuItem menuItem11;
        private System.Windows.Forms.MenuItem menu_HotelSearch_Next;
        private System.Windows.Forms.MenuItem menu_HotelSearch_Recent;
        private System.Windows.Forms.MenuItem menuItem12;
        private System.Windows.Forms.MenuItem menu_HotelSearch_LastEntries;
        private System.Windows.Forms.MenuItem menu_HotelSearch_ClearEntries;
        private System.Windows.Forms.MenuItem menu_HotelSearch_ClearHistory;
        private System.Windows.Forms.MenuItem menuItem13;
        private System.Windows.Forms.MenuItem menu_HotelSearch_PageOne;
        private System.Windows.Forms.MenuItem menu_HotelSearch_ExpressSettings;
        private System.Windows.Forms.MenuItem menu_HotelSearch_Help;
        private System.Windows.Forms.MenuItem menu_HotelSearch_AboutExpress;
        private System.Windows.Forms.MainMenu mainMenu_HotelOptions;

        private System.Windows.Forms.MenuItem menu_HotelOptions_Back;
        private System.Windows.Forms.MenuItem menuItem14;
        private System.Windows.Forms.MenuItem menu_HotelOptions_Search;
        private System.Windows.Forms.MenuItem menuItem15;
        private System.Windows.Forms.MenuItem menu_HotelOptions_ClearEntries;
        private System.Windows.Forms.MenuItem menuItem16;
        private System.Windows.Forms.MenuItem menu_HotelOptions_PageOne;
        private System.Windows.Forms.MenuItem menu_HotelOptions_ExpressSettings;
        private System.Windows.Forms.MenuItem menu_HotelOptions_Help;
        private System.Windows.Forms.MenuItem menu_HotelOptions_AboutExpress;
        private System.Windows.Forms.MainMenu mainMenu_HotelList;

        private System.Windows.Forms.MenuItem menu_HotelList_Back;
        private System.Windows.Forms.MenuItem menuItem17;
        private System.Windows.Forms.MenuItem menu_HotelList_Select;
        private System.Windows.Forms.MenuItem menu_HotelList_Call;
        private System.Windows.Forms.MenuItem menuItem18;
        private System.Windows.Forms.MenuItem menu_HotelList_PageOne;
        private System.Windows.Forms.MenuItem menu_HotelList_ExpressSettings;
        private System.Windows.Forms.MenuItem menu_HotelList_Help;
        private System.Windows.Forms.MenuItem menu_HotelList_AboutExpress;
        private System.Windows.Forms.MainMenu mainMenu_HotelInfo;

        private System.Windows.Forms.MenuItem menu_HotelInfo_Back;
        private System.Windows.Forms.MenuItem menuItem19;
        private System.Windows.Forms.MenuItem menu_HotelInfo_Call;
        private System.Windows.Forms.MenuItem menu_HotelInfo_Map;
        private System.Windows.Forms.MenuItem menu_HotelInfo_SaveToContacts;
        private System.Windows.Forms.MenuItem menuItem20;
        private System.Windows.Forms.MenuItem menu_HotelInfo_PageOne;
        private System.Windows.Forms.MenuItem menu_HotelInfo_ExpressSettings;
        private System.Windows.Forms.MenuItem menu_HotelInfo_Help;
        private System.Windows.Forms.MenuItem menu_HotelInfo_AboutExpress;
        private System.Windows.Forms.MainMenu mainMenu_LinksTop;

        private System.Windows.Forms.MenuItem menu_LinksTop_Back;
        private System.Windows.Forms.MenuItem menuItem22;
        private System.Windows.Forms.MenuItem menu_LinksTop_Select;
        private System.Windows.Forms.MenuItem menuItem21;
        private System.Windows.Forms.MenuItem menu_LinksTop_PageOne;
        private System.Windows.Forms.MenuItem menu_LinksTop_ExpressSettings;
        private System.Windows.Forms.MenuItem menu_LinksTop_Help;
        private System.Windows.Forms.MenuItem menu_LinksTop_AboutExpress;
        private System.Windows.Forms.MainMenu mainMenu_LinksList;

        private System.Windows.Forms.MenuItem menu_LinksList_Back;
        private System.Windows.Forms.MenuItem menuItem23;
        private System.Windows.Forms.MenuItem menu_LinksList_Call;
        private System.Windows.Forms.MenuItem menuItem24;
        private System.Windows.Forms.MenuItem menu_LinksList_PageOne;
        private System.Windows.Forms.MenuItem menu_LinksList_ExpressSettings;
        private System.Windows.Forms.MenuItem menu_LinksList_Help;
        private System.Windows.Forms.MenuItem menu_LinksList_AboutExpress;
        private System.Windows.Forms.MainMenu mainMenu_Currency;


        private System.Windows.Forms.MenuItem menu_Currency_Convert;
        private System.Windows.Forms.MenuItem menuItem25;
        private System.Windows.Forms.MenuItem menu_Currency_BackMenu;
        private System.Windows.Forms.MenuItem menuItem27;
        private System.Windows.Forms.MenuItem menu_Currency_PageOne;
        private System.Windows.Forms.MenuItem menu_Currency_ExpressSettings;
        private System.Windows.Forms.MenuItem menu_Currency_Help;
        private System.Windows.Forms.MenuItem menu_Currency_AboutExpress;
        /// <summary>
        /// News list menu. Its captions are set in LocalizeForm from the menuUpdate to menuHelp
        /// fields.
        /// </summary>
        private System.Windows.Forms.MainMenu mainMenuNews;
        private System.Windows.Forms.MenuItem menuUpdate;
        private System.Windows.Forms.MenuItem menuMainPageOne;
        private System.Windows.Forms.MenuItem menuMarkAllRead;
        private System.Windows.Forms.MenuItem menuItem28;
        private System.Windows.Forms.MenuItem menuPageOne;
        private System.Windows.Forms.MenuItem menuExpressSettings;
        private System.Windows.Forms.MenuItem menuAbout;
        private System.Windows.Forms.MenuItem menuHelp;
        private System.Windows.Forms.MainMenu mainMenuStory;


        private System.Windows.Forms.MenuItem menuBack;
        private System.Windows.Forms.MenuItem menuItem26;
        private System.Windows.Forms.MenuItem menuFullStory;
        private System.Windows.Forms.MenuItem menuNewsImage;
        private System.Windows.Forms.MenuItem menuEMailStory;
        private System.Windows.Forms.MenuItem menuItem29;
        private System.Windows.Forms.MenuItem menuPageOne2;
        private System.Windows.Forms.MenuItem menuItemUpdate;
        private System.Windows.Forms.MenuItem menuItem31;
        /// <summary>
        /// Scrolling banner at the top of the form. It holds the news status line and the cached
        /// ads, and the Up and Left keys can give it the focus.
        /// </summary>
        private RalleNix.Controls.VerticalTickerControl AdsBanner;

        protected ISupportTabbing activeControl;
        /// <summary>
        /// Current view. SetViewType writes it after switching, and menuPageOne_Click and the
        /// banner handler set it directly to PageOne or Extras just before Close, so the Closing
        /// handler lets the form shut instead of stepping back.
        /// </summary>
        public ViewTypes ViewType;
        private System.Windows.Forms.MenuItem menuItem30;
        private System.Windows.Forms.MenuItem menuItem32;
        /// <summary>
        /// The LiveAssist and LiveAssistInfo views share one control, ctlLiveAssist, but each has
        /// its own menu.
        /// </summary>
        private System.Windows.Forms.MainMenu mainMenu_LiveAssist;
        private System.Windows.Forms.MenuItem menuItem33;
        private System.Windows.Forms.MainMenu mainMenu_LiveAssistInfo;
        private System.Windows.Forms.MenuItem menuItem34;
        private System.Windows.Forms.MenuItem menuItem35;
        private System.Windows.Forms.MenuItem menuItem_MoreInfo;
        private System.Windows.Forms.MenuItem menuItem37;
        private System.Windows.Forms.MenuItem menuItem38;
        private System.Windows.Forms.MenuItem menuItem39;
        private System.Windows.Forms.MenuItem menuItem40;
        private System.Windows.Forms.MenuItem menuItem41;
        private System.Windows.Forms.MenuItem menuItem42;
        private System.Windows.Forms.MenuItem menuItem43;
        private System.Windows.Forms.MenuItem menuItem44;
        private System.Windows.Forms.MenuItem menuItem45;
        private System.Windows.Forms.MenuItem menuItem46;
        private System.Windows.Forms.MenuItem menuItem47;
        private System.Windows.Forms.MenuItem menuItem48;
        private System.Windows.Forms.MenuItem menuItem49;
        /// <summary>
        /// Menu for the flight status search. Its entries are the numbered menuItem36 to menuItem60
        /// fields, whose captions LocalizeForm sets.
        /// </summary>
        private System.Windows.Forms.MainMenu mainMenu_FlightStatusSearch;
        private System.Windows.Forms.MenuItem menuItem36;
        private System.Windows.Forms.MenuItem menuItem50;
        private System.Windows.Forms.MenuItem menuItem51;
        private System.Windows.Forms.MenuItem menuItem52;
        private System.Windows.Forms.MenuItem menuItem53;
        private System.Windows.Forms.MenuItem menuItem54;
        private System.Windows.Forms.MenuItem menuItem55;
        private System.Windows.Forms.MenuItem menuItem56;
        private System.Windows.Forms.MenuItem menuItem57;
        private System.Windows.Forms.MenuItem menuItem58;
        private System.Windows.Forms.MenuItem menuItem59;
        private System.Windows.Forms.MenuItem menuItem60;
        private System.Windows.Forms.MenuItem menuItemPurchase;

        /// <summary>
        /// Fields inside rcFlightStatusSearch: the header image, the departure, arrival and flight
        /// number lists, then airline, date and time.
        /// </summary>
        private RalleNix.Controls.DataEntry.RenderedStaticImage rsFlightStatusHeader;
        private RalleNix.Controls.DataEntry.RenderedFieldList rfFlightStatusFrom;
        private RalleNix.Controls.DataEntry.RenderedFieldList rfFlightStatusTo;
        private RalleNix.Controls.DataEntry.RenderedFieldList rfFlightStatusNum;
        private RalleNix.Controls.DataEntry.RenderedField rfFlightStatusAirline;
        private RalleNix.Controls.DataEntry.RenderedField rfFlightStatusDate;
        private RalleNix.Controls.DataEntry.RenderedField rfFlightStatusTime;


        /// <summary>
        /// Fields inside rcFlightSearch. These are the same kinds as the status search, except that
        /// a direct-flights check box takes the place of the flight number.
        /// </summary>
        private RalleNix.Controls.DataEntry.RenderedStaticImage rsFlightSearchHeader;
        private RalleNix.Controls.DataEntry.RenderedFieldList rfFlightSearchFrom;
        private RalleNix.Controls.DataEntry.RenderedFieldList rfFlightSearchTo;
        private RalleNix.Controls.DataEntry.RenderedField rfFlightSearchAirline;
        private RalleNix.Controls.DataEntry.RenderedField rfFlightSearchDate;
        private RalleNix.Controls.DataEntry.RenderedField rfFlightSearchTime;
        private RalleNix.Controls.DataEntry.RenderedCheckBox rfFlightSearchDirect;
        /// <summary>
        /// Header text above the airport list. SetViewType sets it to the departure or the arrival
        /// prompt.
        /// </summary>
        private RalleNix.Controls.DataEntry.RenderedStatic rsFlightAirportHeader;

        private bool bResultsFromStatus;

        private RalleNix.Controls.DataEntry.RenderedStaticImage rsFlightResultsHeader;
        /// <summary>
        /// Sort field inside rcFlightResults. ListHeader returns its container when Up or Left
        /// leaves the top of the result list.
        /// </summary>
        private RalleNix.Controls.DataEntry.RenderedField rfFlightResultsSortOrder;

        private RalleNix.Controls.DataEntry.RenderedStaticImage rsHotelSearchHeader;
        /// <summary>
        /// Location fields of the hotel search; menuSearch_Click checks them through
        /// CheckHotelSearchParams before the options view opens.
        /// </summary>
        private RalleNix.Controls.DataEntry.RenderedFieldList rfHotelSearchAddress;
        private RalleNix.Controls.DataEntry.RenderedField rfHotelSearchCity;
        private RalleNix.Controls.DataEntry.RenderedField rfHotelSearchState;
        private RalleNix.Controls.DataEntry.RenderedField rfHotelSearchZip;
        /// <summary>
        /// IntFieldValue is a position in settings.Countries and StrFieldValue is the shown name.
        /// After the download the name is filled from the position if it is still empty.
        /// </summary>
        private RalleNix.Controls.DataEntry.RenderedField rfHotelSearchCountry;
        private RalleNix.Controls.DataEntry.RenderedStaticImage rsHotelOptionsHeader;
        /// <summary>
        /// Filters on the hotel options view; the Search button on that view starts DoHotelSearch.
        /// </summary>
        private RalleNix.Controls.DataEntry.RenderedField rfHotelOptionsName;
        private RalleNix.Controls.DataEntry.RenderedField rfHotelOptionsRating;
        private RalleNix.Controls.DataEntry.RenderedField rfHotelOptionsPrice;
        private RalleNix.Controls.DataEntry.RenderedCheckBox rfHotelOptionsBusCtr;
        private RalleNix.Controls.DataEntry.RenderedCheckBox rfHotelOptionsFitCtr;
        private RalleNix.Controls.DataEntry.RenderedCheckBox rfHotelOptionsInternet;
        private RalleNix.Controls.DataEntry.RenderedCheckBox rfHotelOptionsKitchen;
        private RalleNix.Controls.DataEntry.RenderedCheckBox rfHotelOptionsPool;
        private RalleNix.Controls.DataEntry.RenderedCheckBox rfHotelOptionsRestaurant;
        private RalleNix.Controls.DataEntry.RenderedStaticImage rsHotelRecentHeader;

        private RalleNix.Controls.DataEntry.RenderedStaticImage rsHotelResultsHeader;
        /// <summary>
        /// Sort field inside rcHotelResults, the hotel counterpart of rfFlightResultsSortOrder.
        /// </summary>
        private RalleNix.Controls.DataEntry.RenderedField rfHotelResultsSortOrder;

        private RalleNix.Controls.DataEntry.RenderedStaticImage rsCurrencyHeader;
        /// <summary>
        /// IntFieldValue is a position in settings.Currencies and StrFieldValue is the text
        /// FormatCurrency builds from that entry; SetDefaultCurrency keeps the two in step.
        /// </summary>
        private RalleNix.Controls.DataEntry.RenderedField rfCurrencyFrom;
        private RalleNix.Controls.DataEntry.RenderedField rfCurrencyTo;
        private RalleNix.Controls.DataEntry.RenderedField rfCurrencyAmount;
        /// <summary>
        /// Static lines of the converter view.
        /// </summary>
        private RalleNix.Controls.DataEntry.RenderedStatic rsCurrencyValue1;
        private RalleNix.Controls.DataEntry.RenderedStatic rsCurrencyValue2;
        private RalleNix.Controls.DataEntry.RenderedField rfCurrencyHidden;

        /// <summary>
        /// Feeds the news list. The REDTRAVEL entry sets its Stories, and its CategoryItem is
        /// handed on to the story viewer.
        /// </summary>
        private StoryListHandler StoryListHandler;

        /// <summary>
        /// Progress control of the running reference-list request; it is non-null only while that
        /// request is outstanding. While it is set, PageOne does nothing, the hotel search does not
        /// advance and the Closing handler refuses to exit.
        /// </summary>
        private ProxyServerProgressControl ProxyControl;

        /// <summary>
        /// Source of currencies, countries, live travel offers and category stories. It starts
        /// null, so it must be set before any of those paths run.
        /// </summary>
        private TravelSettings settings = null;
        private const string HotelsDotComPhoneNumber = "8006156361";
        private ExpressComboBox cbCurrency;

        #region Form setup and views
        /// <summary>
        /// Sets every menu caption from the string resources: SharedStrings for the generic
        /// captions such as Back, Menu, PageOne and Help, and Strings for travel-specific ones such
        /// as Search, Select, Status, Convert and SaveToContacts. The groups follow the views in
        /// the order their menus are declared.
        /// </summary>
        private void LocalizeForm()
        {
            // Entry menu: a page-one item plus a Menu submenu with update, page one, settings,
            // about and help.
            menu_Entry_PageOne.Text = SharedStrings.PageOne;
            menuItem1.Text = SharedStrings.Menu;
            menuItemUpdate.Text = SharedStrings.Update;
            menu_Entry_PageOne2.Text = SharedStrings.PageOne;
            menu_Entry_ExpressSettings.Text = SharedStrings.ExpressSettings;
            menu_Entry_AboutExpress.Text = SharedStrings.AboutExpress;
            menu_Entry_Help.Text = SharedStrings.Help;

            // Flight status search menu, built from numbered items, with Purchase and the
            // entry-history commands.
            menuItem36.Text = SharedStrings.Back;
            menuItem50.Text = SharedStrings.Menu;
            menuItemPurchase.Text = SharedStrings.Purchase;
            menuItem51.Text = Strings.Search;
            menuItem53.Text = SharedStrings.LastEntries;
            menuItem54.Text = SharedStrings.ClearEntries;
            menuItem55.Text = SharedStrings.ClearHistory;
            menuItem57.Text = SharedStrings.PageOne;
            menuItem58.Text = SharedStrings.ExpressSettings;
            menuItem59.Text = SharedStrings.AboutExpress;
            menuItem60.Text = SharedStrings.Help;

            // Flight schedule search menu: Back, then Menu with Search, the entry and history
            // commands and the common items.
            menu_FlightSearch_Back.Text = SharedStrings.Back;
            menuItem3.Text = SharedStrings.Menu;
            menu_FlightSearch_Search.Text = Strings.Search;
            menu_FlightSearch_LastEntries.Text = SharedStrings.LastEntries;
            menu_FlightSearch_ClearEntries.Text = SharedStrings.ClearEntries;
            menu_FlightSearch_ClearHistory.Text = SharedStrings.ClearHistory;
            menu_FlightSearch_PageOne.Text = SharedStrings.PageOne;
            menu_FlightSearch_ExpressSettings.Text = SharedStrings.ExpressSettings;
            menu_FlightSearch_AboutExpress.Text = SharedStrings.AboutExpress;
            menu_FlightSearch_Help.Text = SharedStrings.Help;

            // Flight result menu, which the airport choice view also uses.
            menu_FlightResult_Back.Text = SharedStrings.Back;
            menuItem5.Text = SharedStrings.Menu;
            menu_FlightResult_Select.Text = Strings.Select;
            menu_FlightResult_PageOne.Text = SharedStrings.PageOne;
            menu_FlightResult_ExpressSettings.Text = SharedStrings.ExpressSettings;
            menu_FlightResult_AboutExpress.Text = SharedStrings.AboutExpress;
            menu_FlightResult_Help.Text = SharedStrings.Help;

            // Flight detail menu offering Status. The menu below it is the same view once live
            // status is shown, and offers Update instead.
            menu_FlightInfo_Back.Text = SharedStrings.Back;
            menuItem7.Text = SharedStrings.Menu;
            menu_FlightInfo_Status.Text = Strings.Status;
            menu_FlightInfo_PageOne.Text = SharedStrings.PageOne;
            menu_FlightInfo_ExpressSettings.Text = SharedStrings.ExpressSettings;
            menu_FlightInfo_AboutExpress.Text = SharedStrings.AboutExpress;
            menu_FlightInfo_Help.Text = SharedStrings.Help;

            menu_FlightStatus_Back.Text = SharedStrings.Back;
            menuItem8.Text = SharedStrings.Menu;
            menu_FlightStatus_Update.Text = SharedStrings.Update;
            menu_FlightStatus_PageOne.Text = SharedStrings.PageOne;
            menu_FlightStatus_ExpressSettings.Text = SharedStrings.ExpressSettings;
            menu_FlightStatus_AboutExpress.Text = SharedStrings.AboutExpress;
            menu_FlightStatus_Help.Text = SharedStrings.Help;

            // Hotel location menu: Next leads on to the options view and Recent opens the recent
            // hotels.
            menu_HotelSearch_Back.Text = SharedStrings.Back;
            menuItem11.Text = SharedStrings.Menu;
            menu_HotelSearch_Next.Text = SharedStrings.Next;
            menu_HotelSearch_Recent.Text = SharedStrings.Recent;
            menu_HotelSearch_LastEntries.Text = SharedStrings.LastEntries;
            menu_HotelSearch_ClearEntries.Text = SharedStrings.ClearEntries;
            menu_HotelSearch_ClearHistory.Text = SharedStrings.ClearHistory;
            menu_HotelSearch_PageOne.Text = SharedStrings.PageOne;
            menu_HotelSearch_ExpressSettings.Text = SharedStrings.ExpressSettings;
            menu_HotelSearch_AboutExpress.Text = SharedStrings.AboutExpress;
            menu_HotelSearch_Help.Text = SharedStrings.Help;

            menu_HotelOptions_Back.Text = SharedStrings.Back;
            menuItem14.Text = SharedStrings.Menu;
            menu_HotelOptions_Search.Text = Strings.Search;
            menu_HotelOptions_ClearEntries.Text = SharedStrings.ClearEntries;
            menu_HotelOptions_PageOne.Text = SharedStrings.PageOne;
            menu_HotelOptions_ExpressSettings.Text = SharedStrings.ExpressSettings;
            menu_HotelOptions_AboutExpress.Text = SharedStrings.AboutExpress;
            menu_HotelOptions_Help.Text = SharedStrings.Help;

            // One hotel list menu serves both the recent and the result lists.
            menu_HotelList_Back.Text = SharedStrings.Back;
            menuItem17.Text = SharedStrings.Menu;
            menu_HotelList_Select.Text = Strings.Select;
            menu_HotelList_Call.Text = SharedStrings.Call;
            menu_HotelList_PageOne.Text = SharedStrings.PageOne;
            menu_HotelList_ExpressSettings.Text = SharedStrings.ExpressSettings;
            menu_HotelList_AboutExpress.Text = SharedStrings.AboutExpress;
            menu_HotelList_Help.Text = SharedStrings.Help;

            menu_HotelInfo_Back.Text = SharedStrings.Back;
            menuItem19.Text = SharedStrings.Menu;
            menu_HotelInfo_Call.Text = SharedStrings.Call;
            menu_HotelInfo_Map.Text = SharedStrings.Map;
            menu_HotelInfo_SaveToContacts.Text = Strings.SaveToContacts;
            menu_HotelInfo_PageOne.Text = SharedStrings.PageOne;
            menu_HotelInfo_ExpressSettings.Text = SharedStrings.ExpressSettings;
            menu_HotelInfo_AboutExpress.Text = SharedStrings.AboutExpress;
            menu_HotelInfo_Help.Text = SharedStrings.Help;

            menu_LinksTop_Back.Text = SharedStrings.Back;
            menuItem22.Text = SharedStrings.Menu;
            menu_LinksTop_Select.Text = Strings.Select;
            menu_LinksTop_PageOne.Text = SharedStrings.PageOne;
            menu_LinksTop_ExpressSettings.Text = SharedStrings.ExpressSettings;
            menu_LinksTop_AboutExpress.Text = SharedStrings.AboutExpress;
            menu_LinksTop_Help.Text = SharedStrings.Help;

            menu_LinksList_Back.Text = SharedStrings.Back;
            menuItem23.Text = SharedStrings.Menu;
            menu_LinksList_Call.Text = SharedStrings.Call;
            menu_LinksList_PageOne.Text = SharedStrings.PageOne;
            menu_LinksList_ExpressSettings.Text = SharedStrings.ExpressSettings;
            menu_LinksList_AboutExpress.Text = SharedStrings.AboutExpress;
            menu_LinksList_Help.Text = SharedStrings.Help;

            // Converter menu: Convert is the top-level item, and Back sits inside the Menu
            // submenu.
            menu_Currency_Convert.Text = Strings.Convert;
            menuItem25.Text = SharedStrings.Menu;
            menu_Currency_BackMenu.Text = SharedStrings.Back;
            menu_Currency_PageOne.Text = SharedStrings.PageOne;
            menu_Currency_ExpressSettings.Text = SharedStrings.ExpressSettings;
            menu_Currency_AboutExpress.Text = SharedStrings.AboutExpress;
            menu_Currency_Help.Text = SharedStrings.Help;

            // News list menu. menuItem30 is its Back item.
            menuUpdate.Text = SharedStrings.Update;
            menuMainPageOne.Text = SharedStrings.Menu;
            menuItem30.Text = SharedStrings.Back;
            menuMarkAllRead.Text = SharedStrings.MarkAllRead;
            menuPageOne.Text = SharedStrings.PageOne;
            menuExpressSettings.Text = SharedStrings.ExpressSettings;
            menuAbout.Text = SharedStrings.AboutExpress;
            menuHelp.Text = SharedStrings.Help;

            // Story menu: full story, news image and e-mail story, plus page one.
            menuBack.Text = SharedStrings.Back;
            menuItem26.Text = SharedStrings.Menu;
            menuFullStory.Text = SharedStrings.FullStory;
            menuNewsImage.Text = SharedStrings.NewsImage;
            menuEMailStory.Text = SharedStrings.EMailStory;
            menuPageOne2.Text = SharedStrings.PageOne;

            // Live travel offer menu (About mode), which carries More info.
            menuItem33.Text = SharedStrings.Back;
            menuItem34.Text = SharedStrings.Menu;
            menuItem35.Text = SharedStrings.Call;
            menuItem_MoreInfo.Text = SharedStrings.MoreInfo;
            menuItem38.Text = SharedStrings.PageOne;
            menuItem39.Text = SharedStrings.ExpressSettings;
            menuItem41.Text = SharedStrings.AboutExpress;
            menuItem40.Text = SharedStrings.Help;

            // Live travel detail menu (Info mode), which has Call but no More info.
            menuItem42.Text = SharedStrings.Back;
            menuItem43.Text = SharedStrings.Menu;
            menuItem44.Text = SharedStrings.Call;
            menuItem46.Text = SharedStrings.PageOne;
            menuItem47.Text = SharedStrings.ExpressSettings;
            menuItem49.Text = SharedStrings.AboutExpress;
            menuItem48.Text = SharedStrings.Help;
        }

        /// <summary>
        /// A header control docked above its list is made exactly as tall as its content, so the
        /// list fills the rest of the view.
        /// </summary>
        private void SetControlSize(RenderedControl rc)
        {
            // Applies whatever height RecalcFormHeight reports for the control's current content.
            // It must be called again after the header's fields change, so the list below keeps
            // the rest of the view.
            rc.Height = rc.RecalcFormHeight();
        }

        /// <summary>
        /// Combo text of a currency, e.g. "Euro (EUR)".
        /// </summary>
        private string FormatCurrency(CurrencyItem currency)
        {
            return string.Format("{0} ({1})", currency.Name, currency.Symbol);
        }

        /// <summary>
        /// A currency field left empty (nothing restored from the control cache) gets the currency
        /// with this symbol. Before the currency list has been downloaded there is nothing to set.
        /// </summary>
        private void SetDefaultCurrency(RenderedField field, string symbol)
        {
            // Both conditions guard the lookup. A field that already has text keeps it, and with
            // no currencies downloaded there is no entry to index.
            if (field.StrFieldValue != string.Empty || settings.Currencies.Count == 0)
                return;

            // The same index goes into IntFieldValue and selects the entry for the text. For
            // example, if GetCurrencyIndex("EUR") returned 3, IntFieldValue becomes 3 and the text
            // comes from Currencies[3].
            field.IntFieldValue = settings.GetCurrencyIndex(symbol);
            field.StrFieldValue = FormatCurrency(settings.Currencies[field.IntFieldValue]);
        }

        /// <summary>
        /// Every view is hidden and the command bar emptied first; each case then sets its menu,
        /// its command bar items and the focus, and shows its own controls. PageOne, Extras and
        /// NONE show nothing, which CloseEx and the closing paths rely on.
        /// </summary>
        private void SetViewType(ViewTypes viewType)
        {
            // Every view control is hidden first, so each case below only needs to show its own. A
            // control added for a new view must also be hidden here, or it stays on screen after
            // its view is left.
            rlEntry.Visible = false;
            rcFlightStatusSearch.Visible = false;
            rcFlightSearch.Visible = false;
            rcFlightAirport.Visible = false;
            rlFlightAirport.Visible = false;
            rcFlightResults.Visible = false;
            rlFlightResults.Visible = false;
            ctlFlightInfo.Visible = false;
            rcHotelSearch.Visible = false;
            rcHotelOptions.Visible = false;
            rcHotelRecent.Visible = false;
            rlHotelRecent.Visible = false;
            rcHotelResults.Visible = false;
            rlHotelResults.Visible = false;
            ctlHotelInfo.Visible = false;
            rlLinks.Visible = false;
            rcConvert.Visible = false;
            ctlLiveAssist.Visible = false;
            StoryList.Visible = false;
            StoryViewer.Visible = false;

            // The buttons are cleared and the bar hidden, so views with no case end with an empty,
            // hidden bar. Each case then adds its buttons in display order.
            CommandBar.CmdBarItems.Clear();
            CommandBar.Visible = false;
            // Default caption. Only the two travel-number views replace it, using LinksHandler's
            // title.
            string title = Strings.ExpressTravel;

            switch (viewType)
            {
                case ViewTypes.ENTRY:
                    Menu = mainMenu_Entry;
                    // News or live travel may have arrived since the list was built.
                    EntryHandler.UpdateAvailableItems();
                    // An ad impression is counted each time the entry view is shown, including
                    // when Back returns to it.
                    EntryHandler.CountAdImpression();
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Update, CMDBAR_UPDATE));
                    // The buttons are added even when the toolbar is off, so turning it on in the
                    // settings dialog can show them at once.
                    CommandBar.Visible = ExpressSettings.ShowToolbar;
                    ActiveControl = rlEntry;
                    rlEntry.Visible = true;
                    rlEntry.Invalidate();
                    break;

                case ViewTypes.FlightStatusSearch:
                    // The status search uses CMDBAR_SEARCH like the schedule search;
                    // menuSearch_Click tells them apart by ViewType.
                    Menu = mainMenu_FlightStatusSearch;
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(Strings.Search, CMDBAR_SEARCH));
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    CommandBar.Visible = ExpressSettings.ShowToolbar;
                    ActiveControl = rcFlightStatusSearch;
                    rcFlightStatusSearch.Visible = true;
                    break;

                case ViewTypes.FlightScheduleSearch:
                    Menu = mainMenu_FlightScheduleSearch;
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(Strings.Search, CMDBAR_SEARCH));
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    CommandBar.Visible = ExpressSettings.ShowToolbar;
                    ActiveControl = rcFlightSearch;
                    rcFlightSearch.Visible = true;
                    break;

                case ViewTypes.FlightAirport:
                    // While departure airports are still waiting for a choice, the header asks for
                    // the departure airport; otherwise it asks for the arrival airport.
                    Menu = mainMenu_FlightResult;
                    // The departure airport is asked for first; only an ambiguous arrival asks for
                    // the arrival airport straight away.
                    if (FlightAirportHandler.FromAirports != null && FlightAirportHandler.FromAirports.Count != 0)
                        rsFlightAirportHeader.StrText = Strings.SelectDepartureAirport;
                    else
                        rsFlightAirportHeader.StrText = Strings.SelectArrivalAirport;
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    CommandBar.Visible = ExpressSettings.ShowToolbar;
                    ActiveControl = rlFlightAirport;
                    rcFlightAirport.Visible = true;
                    rlFlightAirport.Visible = true;
                    rcFlightAirport.Invalidate();
                    rlFlightAirport.Invalidate();
                    break;

                case ViewTypes.FlightResults:
                    Menu = mainMenu_FlightResult;
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    // Select uses the CMDBAR_VIEW ID, which leads to menuSelect_Click.
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(Strings.Select, CMDBAR_VIEW));
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    CommandBar.Visible = ExpressSettings.ShowToolbar;
                    ActiveControl = rlFlightResults;
                    rcFlightResults.Visible = true;
                    rlFlightResults.Visible = true;
                    rlFlightResults.Invalidate();
                    break;

                case ViewTypes.FlightInfo:
                    // With live status shown the menu offers a status refresh, otherwise the
                    // request for the status.
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    // ShowStatus must be set on ctlFlightInfo before this view is entered, because
                    // the menu and the middle button are chosen from it here.
                    if (ctlFlightInfo.ShowStatus)
                    {
                        Menu = mainMenu_FlightStatus;
                        CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Update, CMDBAR_UPDATE));
                    }
                    else
                    {
                        Menu = mainMenu_FlightInfo;
                        CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(Strings.Status, CMDBAR_STATUS));
                    }
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    CommandBar.Visible = ExpressSettings.ShowToolbar;
                    ActiveControl = ctlFlightInfo;
                    ctlFlightInfo.Visible = true;
                    ctlFlightInfo.Invalidate();
                    break;

                case ViewTypes.HotelSearch:
                    Menu = mainMenu_HotelSearch;
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    // On this view the Next button reuses CMDBAR_SEARCH; menuSearch_Click turns it
                    // into the step to the hotel options once the location checks pass.
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Next, CMDBAR_SEARCH));
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Recent, CMDBAR_RECENT));
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    CommandBar.Visible = ExpressSettings.ShowToolbar;
                    ActiveControl = rcHotelSearch;
                    rcHotelSearch.Visible = true;
                    break;

                case ViewTypes.HotelOptions:
                    Menu = mainMenu_HotelOptions;
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(Strings.Search, CMDBAR_SEARCH));
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    CommandBar.Visible = ExpressSettings.ShowToolbar;
                    ActiveControl = rcHotelOptions;
                    rcHotelOptions.Visible = true;
                    break;

                case ViewTypes.HotelRecent:
                    // The recent and result hotel lists share one menu and the same Back, Select,
                    // Call and PageOne buttons.
                    Menu = mainMenu_HotelList;
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(Strings.Select, CMDBAR_VIEW));
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Call, CMDBAR_CALL));
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    CommandBar.Visible = ExpressSettings.ShowToolbar;
                    ActiveControl = rlHotelRecent;
                    rcHotelRecent.Visible = true;
                    rlHotelRecent.Visible = true;
                    // The handler reads the recent list live; setting it again renews the scroll
                    // range for hotels added since.
                    rlHotelRecent.SupportRenderedListHandler = HotelRecentHandler;
                    break;

                case ViewTypes.HotelResults:
                    Menu = mainMenu_HotelList;
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(Strings.Select, CMDBAR_VIEW));
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Call, CMDBAR_CALL));
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    CommandBar.Visible = ExpressSettings.ShowToolbar;
                    ActiveControl = rlHotelResults;
                    rcHotelResults.Visible = true;
                    rlHotelResults.Visible = true;
                    // The handler is assigned again each time the results view is entered, like
                    // the recent list above.
                    rlHotelResults.SupportRenderedListHandler = HotelResultsHandler;
                    break;

                case ViewTypes.HotelInfo:
                    Menu = mainMenu_HotelInfo;
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Call, CMDBAR_CALL));
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Map, CMDBAR_MAP));
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    CommandBar.Visible = ExpressSettings.ShowToolbar;
                    ActiveControl = ctlHotelInfo;
                    ctlHotelInfo.Visible = true;
                    ctlHotelInfo.Invalidate();
                    break;

                case ViewTypes.TravelLinksTop:
                    Menu = mainMenu_LinksTop;
                    // Back from a category's numbers lands here: the list shows the categories
                    // again.
                    LinksHandler.Catagory = null;
                    // The title is read after the category is cleared, so it is the top-level
                    // title rather than the last category's.
                    title = LinksHandler.GetTitle();
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(Strings.Select, CMDBAR_VIEW));
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    CommandBar.Visible = ExpressSettings.ShowToolbar;
                    ActiveControl = rlLinks;
                    rlLinks.Visible = true;
                    rlLinks.SupportRenderedListHandler = LinksHandler;
                    break;

                case ViewTypes.TravelLinksList:
                    Menu = mainMenu_LinksList;
                    // The category is kept here, so the title and the list come from the category
                    // chosen on the top view.
                    title = LinksHandler.GetTitle();
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Call, CMDBAR_CALL));
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    CommandBar.Visible = ExpressSettings.ShowToolbar;
                    ActiveControl = rlLinks;
                    rlLinks.Visible = true;
                    // The same list control serves both travel-number views, and the handler's
                    // state decides what it shows.
                    rlLinks.SupportRenderedListHandler = LinksHandler;
                    break;

                case ViewTypes.CurrencyConverter:
                    Menu = mainMenu_Currency;
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(Strings.Convert, CMDBAR_CONVERT));
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    CommandBar.Visible = ExpressSettings.ShowToolbar;
                    ActiveControl = rcConvert;
                    rcConvert.Visible = true;
                    break;

                case ViewTypes.LiveAssist:
                case ViewTypes.LiveAssistInfo:
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    // Button order is Back, More info, Call for the offer view, and Back, Call for
                    // the detail view, because Call is appended after this branch.
                    if (viewType == ViewTypes.LiveAssist)
                    {
                        Menu = mainMenu_LiveAssist;
                        CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.MoreInfo, CMDBAR_MORE));
                        ctlLiveAssist.Mode = AdInfoControl.ControlMode.About;
                    }
                    else
                    {
                        Menu = mainMenu_LiveAssistInfo;
                        ctlLiveAssist.Mode = AdInfoControl.ControlMode.Info;
                    }
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Call, CMDBAR_CALL));
                    CommandBar.Visible = ExpressSettings.ShowToolbar;

                    // The info control shows an ad item: the live travel offer's title, its
                    // short text with its picture (About) or its long text (Info).
                    CallNowItem live = settings.LiveTravel[0];
                    AdvertisingItem liveItem = new AdvertisingItem();
                    liveItem.adText = live.Title;
                    liveItem.adUrl = live.ActionInfo;
                    // Without Detail, the descriptions and image stay at the AdvertisingItem
                    // defaults and only the title and action are set.
                    if (live.Detail != null)
                    {
                        liveItem.ShortDesc = live.Detail.ShortDesc;
                        liveItem.LongDesc = live.Detail.LongDesc;
                        liveItem.InfoImage = live.Detail.Image;
                    }
                    ActiveControl = ctlLiveAssist;
                    ctlLiveAssist.Item = liveItem;
                    ctlLiveAssist.Visible = true;
                    // BringToFront puts the control at the top of the z-order, so it is drawn over
                    // any sibling that shares its area.
                    ctlLiveAssist.BringToFront();
                    break;

                case ViewTypes.StoryList:
                    // The news list shows whatever StoryListHandler.Stories holds; the REDTRAVEL
                    // entry sets it before opening this view.
                    Menu = mainMenuNews;
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Update, CMDBAR_UPDATE));
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    CommandBar.Visible = ExpressSettings.ShowToolbar;
                    ActiveControl = StoryList;
                    StoryList.Visible = true;
                    StoryList.BringToFront();
                    StoryList.Invalidate();
                    break;

                case ViewTypes.Story:
                    Menu = mainMenuStory;
                    // This is the only case that adds no command bar items here; the story view's
                    // bar and menu state are left to ManageStoryViewerMenu.
                    ManageStoryViewerMenu();
                    ActiveControl = StoryViewer;
                    StoryViewer.Visible = true;
                    StoryViewer.BringToFront();
                    break;
            }

            // ViewType is written only after the switch, so code inside the cases still sees the
            // view being left. The Closing handler, menuSearch_Click and
            // SetActiveControlByViewType read the new value.
            ViewType = viewType;
            Text = title;
            // Brings the form back to the front after views, menus and dialogs change.
            base.Activate();
        }

        /// <summary>
        /// The control that holds the focus in the current view.
        /// </summary>
        private void SetActiveControlByViewType()
        {
            // Gives the focus to the same control the matching case of SetViewType gives it. It is
            // used when the focus comes back from the banner, a sort field or the command bar;
            // views with no case leave the focus where it is.
            switch (ViewType)
            {
                case ViewTypes.ENTRY: ActiveControl = rlEntry; break;
                case ViewTypes.FlightStatusSearch: ActiveControl = rcFlightStatusSearch; break;
                case ViewTypes.FlightScheduleSearch: ActiveControl = rcFlightSearch; break;
                case ViewTypes.FlightAirport: ActiveControl = rlFlightAirport; break;
                case ViewTypes.FlightResults: ActiveControl = rlFlightResults; break;
                case ViewTypes.FlightInfo: ActiveControl = ctlFlightInfo; break;
                case ViewTypes.HotelSearch: ActiveControl = rcHotelSearch; break;
                case ViewTypes.HotelOptions: ActiveControl = rcHotelOptions; break;
                case ViewTypes.HotelRecent: ActiveControl = rlHotelRecent; break;
                case ViewTypes.HotelResults: ActiveControl = rlHotelResults; break;
                case ViewTypes.HotelInfo: ActiveControl = ctlHotelInfo; break;
                case ViewTypes.TravelLinksTop:
                case ViewTypes.TravelLinksList: ActiveControl = rlLinks; break;
                case ViewTypes.CurrencyConverter: ActiveControl = rcConvert; break;
                case ViewTypes.LiveAssist:
                case ViewTypes.LiveAssistInfo: ActiveControl = ctlLiveAssist; break;
                case ViewTypes.StoryList: ActiveControl = StoryList; break;
                case ViewTypes.Story: ActiveControl = StoryViewer; break;
            }
        }

        /// <summary>
        /// The sort field above a result list: the list's focus moves up into it.
        /// </summary>
        private RenderedControl ListHeader()
        {
            // Only the two result lists have a sort field above them. With focus in
            // rlFlightResults this returns rcFlightResults; anywhere else it returns null, and the
            // key handler goes on to the banner.
            if (ActiveControl == rlFlightResults) return rcFlightResults;
            if (ActiveControl == rlHotelResults) return rcHotelResults;
            return null;
        }

        private void OnCustomFormChangeFocus(object sender, CustomFormChangeFocusArgs e)
        {
            // A change request without an item leaves the focus unchanged.
            if (e.Item != null)
                ActiveControl = e.Item;
        }
        #endregion

        #region Form events
        private void MainForm_Load(object sender, System.EventArgs e)
        {
            // Resets the cursor to the default pointer once the form has loaded.
            Cursor.Current = Cursors.Default;
            // The banner is built once the form is loaded, from the stories and ads available at
            // that moment.
            UpdateAdBanner();
            Utility.AddMenuHack(this);
        }

        /// <summary>
        /// Shuts the form for good rather than stepping back through the history.
        /// </summary>
        public override void CloseEx()
        {
            // Nothing is shown and Closing takes the exit branch instead of stepping back.
            SetViewType(ViewTypes.PageOne);
            // By the time the base close runs, ViewType is PageOne, so the Closing handler takes
            // the exit branch; it still cancels if a download is running.
            base.CloseEx();
        }

        /// <summary>
        /// Back is done by closing the form: a view on the history is popped and shown again and
        /// the close is cancelled. PageOne and Extras, set just before an intended close, let it
        /// through unless a request is still running.
        /// </summary>
        private void MainForm_Closing(object sender, CancelEventArgs e)
        {
            // Stays true only when the form is really closing. Then the banner is stopped and the
            // settings are written to the cache; a cancelled close skips both.
            bool fSave = true;

            switch (ViewType)
            {
                case ViewTypes.PageOne:
                case ViewTypes.Extras:
                    // While the reference download runs, even an intended exit is cancelled, and
                    // ViewType stays PageOne or Extras.
                    if (ProxyControl != null)
                    {
                        e.Cancel = true;
                        fSave = false;
                    }
                    break;

                default:
                    // An empty history counts as PageOne, so the close goes through. For example,
                    // if CallStack held ENTRY under HotelSearch, Back on HotelOptions shows
                    // HotelSearch, the next Back shows ENTRY, and a Back with the stack empty
                    // closes the form.
                    ViewTypes type = ViewTypes.PageOne;
                    if (CallStack.Count > 0)
                        type = CallStack.Pop();

                    // A PageOne popped from the history also lets the close go through, just like
                    // an empty stack.
                    if (type != ViewTypes.PageOne)
                    {
                        SetViewType(type);
                        e.Cancel = true;
                        fSave = false;
                    }
                    break;
            }

            if (fSave)
            {
                AdsBanner.Stop();
                // Saving comes after the banner stops and only on a real close, so fields restored
                // from the cache next time reflect the state at exit.
                TravelSettings.Instance.SaveToCache();
            }
        }

        /// <summary>
        /// Arrow keys go to the focused control first. When it cannot move further, Up and Left
        /// lead from a result list to its sort field and on to the banner, Down and Right from the
        /// banner or a sort field back into the view and on to the command bar.
        /// </summary>
        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Left and Right share the Up and Down branches; bUp and bDown only choose between
            // MoveUp or MoveDown and the sideways move.
            bool bUp = (e.KeyCode == Keys.Up);
            bool bDown = (e.KeyCode == Keys.Down);

            if (bUp || e.KeyCode == Keys.Left)
            {
                // A true result means the control moved within itself, so the key is done. False
                // means it is at its edge and the focus moves to a neighbouring element.
                if (bUp ? ActiveControl.MoveUp() : ActiveControl.MoveLeft(false))
                    return;

                RenderedControl header = ListHeader();
                // The command bar is checked first, so Up from the bar always returns into the
                // view, even on a result list.
                if (ActiveControl == CommandBar)
                    SetActiveControlByViewType();
                else if (header != null)
                    ActiveControl = header;
                else if (ActiveControl != AdsBanner && AdsBanner.Visible)
                    ActiveControl = AdsBanner;
            }
            else if (bDown || e.KeyCode == Keys.Right)
            {
                if (bDown ? ActiveControl.MoveDown() : ActiveControl.MoveRight(false))
                    return;

                // From the banner or a result list's sort field, Down or Right returns into the
                // view's own control; from there the next press reaches the command bar.
                if (ActiveControl == AdsBanner || ActiveControl == rcFlightResults || ActiveControl == rcHotelResults)
                    SetActiveControlByViewType();
                else if (ActiveControl != CommandBar && CommandBar.Visible)
                    ActiveControl = CommandBar;
            }
            else if (e.KeyCode == Keys.Enter)
            {
                // Enter runs the focused control's own action, for example opening the selected
                // list entry.
                ActiveControl.Action();
            }
            else
            {
                // Other keys are passed to the focused control unchanged, such as characters typed
                // into a search field.
                ActiveControl.HandleKey(e);
            }
        }

        private void tuxedoCommandBar_CommandBarItemClicked(object sender, TuxedoCommandBarEventArgs e)
        {
            // Focus moves to the bar first, so the next arrow key starts from the bar, and the
            // clicked handler runs with the bar as ActiveControl.
            if (ActiveControl != CommandBar)
                ActiveControl = CommandBar;

            // The handlers are called with a null EventArgs, so any handler reached from here must
            // not read it. IDs with no case are ignored.
            switch (e.Item.ID)
            {
                case CMDBAR_PAGEONE: menuPageOne_Click(this, null); break;
                case CMDBAR_UPDATE: menuUpdate_Click(this, null); break;
                case CMDBAR_BACK: menuBack_Click(this, null); break;
                case CMDBAR_VIEW: menuSelect_Click(this, null); break;
                case CMDBAR_CALL: menuCall_Click(this, null); break;
                case CMDBAR_SEARCH: menuSearch_Click(this, null); break;
                case CMDBAR_STATUS: menuStatus_Click(this, null); break;
                case CMDBAR_RECENT: menuRecent_Click(this, null); break;
                case CMDBAR_MAP: menuMap_Click(this, null); break;
                case CMDBAR_IMAGE: menuNewsImage_Click(this, null); break;
                case CMDBAR_MAILSTORY: menuEMailStory_Click(this, null); break;
                case CMDBAR_FULLSTORY: menuFullStory_Click(this, null); break;
                case CMDBAR_CONVERT: menuConvert_Click(this, null); break;
                case CMDBAR_MORE: menuItemMoreInfo_Click(this, null); break;
            }
        }

        /// <summary>
        /// The reference lists (airlines, countries, currencies, phone numbers) asked for by the
        /// constructor have arrived: the fields filled from them get their values now.
        /// </summary>
        private void TravelSettings_ProxyRequestCompleted(object sender)
        {
            // The progress control's server is expected to be a SupercallProxyServer; it is taken
            // before the control is disposed.
            SupercallProxyServer supercall = (SupercallProxyServer)ProxyControl.ProxyServer;
            // Clearing ProxyControl first unblocks PageOne, the hotel search step and the exit in
            // the Closing handler, even if no data arrived.
            Controls.Remove(ProxyControl);
            ProxyControl.Dispose();
            ProxyControl = null;

            // With no data, the fields and the current view stay as they were and no defaults are
            // applied.
            if (supercall.dataStream == null)
                return;

            // settings.Countries and settings.Currencies are read after this call.
            supercall.ProcessResponse();

            // The country name is filled only when the field is empty and its index is within
            // range. For example, IntFieldValue 5 with 10 countries gives the name of
            // Countries[5]; an index of -1 or 10 leaves the field empty.
            if (rfHotelSearchCountry.StrFieldValue == string.Empty && rfHotelSearchCountry.IntFieldValue >= 0 &&
                rfHotelSearchCountry.IntFieldValue < settings.Countries.Count)
                rfHotelSearchCountry.StrFieldValue = settings.Countries[rfHotelSearchCountry.IntFieldValue].Name;
            // The defaults apply only to currency fields that are still empty, so currencies
            // restored from the cache survive.
            SetDefaultCurrency(rfCurrencyFrom, "USD");
            SetDefaultCurrency(rfCurrencyTo, "EUR");
            // Runs a conversion at once with the restored or default currencies, so the converter
            // shows a result without waiting for the user.
            menuConvert_Click(this, null);
            // Re-enters the current view so it picks up the new data; on ENTRY this also refreshes
            // the available items and counts another ad impression.
            SetViewType(ViewType);
        }

        private void rlEntry_ListItemSelected(object sender, RenderedListEventArgs e)
        {
            // The ad row has no entry; its action is taken by the list handler.
            string entry = e.Item as string;
            if (entry == null)
                return;

            // Each key sets vType to the view to open. Keys with no case change nothing, and the
            // first four are also recorded with ChannelManagement.TrackAction.
            switch (entry)
            {
                case "STATUS":
                    ChannelManagement.TrackAction("TRAVEL", "OPEN_FLIGHTSTAT");
                    vType = ViewTypes.FlightStatusSearch;
                    break;

                case "SCHEDULES":
                    ChannelManagement.TrackAction("TRAVEL", "OPEN_FLIGHTSCHED");
                    vType = ViewTypes.FlightScheduleSearch;
                    break;

                case "HOTELS":
                    ChannelManagement.TrackAction("TRAVEL", "OPEN_HOTELS");
                    vType = ViewTypes.HotelSearch;
                    break;

                case "NUMBERS":
                    ChannelManagement.TrackAction("TRAVEL", "OPEN_PHONE");
                    vType = ViewTypes.TravelLinksTop;
                    break;

                // The converter and live travel entries open without any tracked action.
                case "CONVERTER":
                    vType = ViewTypes.CurrencyConverter;
                    break;

                case "LIVETRAVEL":
                    vType = ViewTypes.LiveAssist;
                    break;

                case "REDTRAVEL":
                    // The list is given only the stories of the REDTRAVEL category before the news
                    // view opens.
                    StoryListHandler.Stories = settings.GetItemsForCategory("REDTRAVEL");
                    vType = ViewTypes.StoryList;
                    break;
            }
        }

        private void StoryList_ListItemSelected(object sender, RenderedListEventArgs e)
        {
            // Only NewsItem entries open a story; any other selection is ignored.
            NewsItem item = e.Item as NewsItem;

            if (item != null)
            {
                // Story and category are set on the handler before it is given to the viewer, so
                // the viewer renders the new story.
                StoryViewerHandler.Story = item;
                StoryViewerHandler.Category = StoryListHandler.CategoryItem;
                StoryViewer.SupportStoryViewer = StoryViewerHandler;
                vType = ViewTypes.Story;
            }
        }
        #endregion

        #region Banner
        /// <summary>
        /// The banner starts with the news status line (when the stories were updated, or that
        /// there are none), followed by every cached banner ad. It shows only when there is an ad
        /// besides the status line; with banner ads turned off it is left as it is.
        /// </summary>
        private void UpdateAdBanner()
        {
            if (ExpressSettings.ShowBannerAds)
            {
                // The first message is always the news status line; the ads follow in the order
                // the cache returns them.
                List<ISupportGetTickerText> messages = new List<ISupportGetTickerText>();

                AdvertisingItem ad = new AdvertisingItem();
                // Resetting first makes GetNextBannerAd start again from the first cached ad, each
                // time the banner is rebuilt.
                AdvertisingCache.ResetBannerAds();

                if (TravelSettings.Instance.Stories.Count == 0)
                    ad.adText = Strings.NoCachedNewsMsg;
                else
                    ad.adText = string.Format(Strings.UpdatedFormat, TravelSettings.DateLastUpdated.ToString("M/d, hh:mm tt"));

                messages.Add(ad);

                // Collects ads until the cache returns null.
                while ((ad = AdvertisingCache.GetNextBannerAd()) != null)
                    messages.Add(ad);

                // More than one message means at least one ad besides the status line; a status
                // line alone hides the banner.
                if (messages.Count > 1)
                {
                    AdsBanner.LoadMessageList(messages, true);
                    AdsBanner.Start();
                    AdsBanner.Visible = true;
                }
                else
                {
                    AdsBanner.Visible = false;
                }
            }
        }

        /// <summary>
        /// A click runs the ad's own action. The ad reports through fClose whether the form should
        /// shut, for example when the action hands over to another application.
        /// </summary>
        private void AdsBanner_EventTickerClicked(object sender, object key)
        {
            AdvertisingItem item = key as AdvertisingItem;

            if (item != null)
            {
                bool fClose = false;
                item.Action(out fClose);

                if (fClose)
                {
                    // Extras lets Closing close the form instead of stepping back.
                    ViewType = ViewTypes.Extras;
                    // Because ViewType is Extras, the Closing handler lets this close through
                    // unless a download is running.
                    Close();
                }
                else
                {
                    // The ad action did not close the form, so the form is brought back to the
                    // front.
                    base.Activate();
                }
            }
        }

        /// <summary>
        /// Fired when the ticker moves to a message. Only ads count an impression; other messages
        /// are ignored.
        /// </summary>
        private void AdsBanner_EventTickerChanged(object sender, object key)
        {
            AdvertisingItem item = key as AdvertisingItem;

            if (item != null)
                item.Impression();
        }
        #endregion

        #region Menu events
        private void menuBack_Click(object sender, System.EventArgs e)
        {
            // Back is a Close, which the Closing handler turns into a step back through CallStack.
            Close();
        }

        private void menuPageOne_Click(object sender, System.EventArgs e)
        {
            // While the reference download runs, PageOne does nothing, so the form cannot be left
            // mid-request.
            if (ProxyControl != null)
                return;

            // Set directly, so Closing sees the exit marker and lets the form close.
            ViewType = ViewTypes.PageOne;
            Close();
        }

        private void menuExpressSettings_Click(object sender, System.EventArgs e)
        {
            ExpressSettingsForm settingsForm = new ExpressSettingsForm();
            // Modal, so the toolbar check below runs only after the dialog is dismissed.
            settingsForm.ShowDialog();
            // The toolbar setting may have changed in the dialog.
            CommandBar.Visible = ExpressSettings.ShowToolbar && CommandBar.CmdBarItems.Count > 0;
            base.Activate();
        }

        private void menuAboutExpress_Click(object sender, System.EventArgs e)
        {
            AboutForm about = new AboutForm();
            about.ShowDialog();
            // Returns focus to the form after the modal dialog.
            base.Activate();
        }

        private void menuHelp_Click(object sender, System.EventArgs e)
        {
            // Opens the help page at the form's HelpURL.
            Utility.ShowHelp(HelpURL);
        }

        /// <summary>
        /// Search of the current search view; on the hotel location view it is the step on to the
        /// hotel options once the location is complete.
        /// </summary>
        private void menuSearch_Click(object sender, System.EventArgs e)
        {
            // The same handler serves the Search and Next buttons of all the search views; any
            // other view does nothing.
            switch (ViewType)
            {
                case ViewTypes.FlightStatusSearch:
                    DoStatusSearch();
                    break;

                case ViewTypes.FlightScheduleSearch:
                    DoScheduleSearch();
                    break;

                case ViewTypes.HotelSearch:
                    // The options view opens only when no download is running and
                    // CheckHotelSearchParams accepts the location fields; otherwise the location
                    // view stays.
                    if (ProxyControl == null && CheckHotelSearchParams())
                        vType = ViewTypes.HotelOptions;
                    break;

                case ViewTypes.HotelOptions:
                    DoHotelSearch();
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Components are disposed only on an explicit Dispose call, not during finalization.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
