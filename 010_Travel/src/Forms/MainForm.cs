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

namespace Travel.Forms
{
    public partial class MainForm : BaseForm
    {
        /// <summary>
        /// Command bar ids for this form, all drawn from one number space, so a new command needs a
        /// value not already used here; 4 is currently unassigned.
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
        /// Designer container for components that need disposal. Dispose releases it only when
        /// disposing is true, so anything placed in it is freed with the form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// A Windows Forms form shows only one MainMenu at a time through its Menu property, so
        /// each screen below has its own menu instance with its own Back, PageOne, settings, help
        /// and about items.
        /// </summary>
        private System.Windows.Forms.MainMenu mainMenu_Entry;
        private System.Windows.Forms.MenuItem menu_Entry_PageOne;

        private RalleNix.Controls.RenderedListControl rlEntry;
        private RalleNix.Controls.DataEntry.RenderedControl rcFlightStatusSearch;
        private RalleNix.Controls.DataEntry.RenderedControl rcFlightSearch;
        private RalleNix.Controls.DataEntry.RenderedControl rcFlightAirport;
        private RalleNix.Controls.RenderedListControl rlFlightAirport;
        private RalleNix.Controls.DataEntry.RenderedControl rcFlightResults;
        private RalleNix.Controls.RenderedListControl rlFlightResults;
        private Travel.Controls.FlightInfoControl ctlFlightInfo;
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
        private RalleNix.Controls.VerticalTickerControl AdsBanner;

        protected ISupportTabbing activeControl;
        public ViewTypes ViewType;
        private System.Windows.Forms.MenuItem menuItem30;
        private System.Windows.Forms.MenuItem menuItem32;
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

        private RalleNix.Controls.DataEntry.RenderedStaticImage rsFlightStatusHeader;
        private RalleNix.Controls.DataEntry.RenderedFieldList rfFlightStatusFrom;
        private RalleNix.Controls.DataEntry.RenderedFieldList rfFlightStatusTo;
        private RalleNix.Controls.DataEntry.RenderedFieldList rfFlightStatusNum;
        private RalleNix.Controls.DataEntry.RenderedField rfFlightStatusAirline;
        private RalleNix.Controls.DataEntry.RenderedField rfFlightStatusDate;
        private RalleNix.Controls.DataEntry.RenderedField rfFlightStatusTime;


        private RalleNix.Controls.DataEntry.RenderedStaticImage rsFlightSearchHeader;
        private RalleNix.Controls.DataEntry.RenderedFieldList rfFlightSearchFrom;
        private RalleNix.Controls.DataEntry.RenderedFieldList rfFlightSearchTo;
        private RalleNix.Controls.DataEntry.RenderedField rfFlightSearchAirline;
        private RalleNix.Controls.DataEntry.RenderedField rfFlightSearchDate;
        private RalleNix.Controls.DataEntry.RenderedField rfFlightSearchTime;
        private RalleNix.Controls.DataEntry.RenderedCheckBox rfFlightSearchDirect;
        private RalleNix.Controls.DataEntry.RenderedStatic rsFlightAirportHeader;

        private bool bResultsFromStatus;

        private RalleNix.Controls.DataEntry.RenderedStaticImage rsFlightResultsHeader;
        private RalleNix.Controls.DataEntry.RenderedField rfFlightResultsSortOrder;

        private RalleNix.Controls.DataEntry.RenderedStaticImage rsHotelSearchHeader;
        private RalleNix.Controls.DataEntry.RenderedFieldList rfHotelSearchAddress;
        private RalleNix.Controls.DataEntry.RenderedField rfHotelSearchCity;
        private RalleNix.Controls.DataEntry.RenderedField rfHotelSearchState;
        private RalleNix.Controls.DataEntry.RenderedField rfHotelSearchZip;
        private RalleNix.Controls.DataEntry.RenderedField rfHotelSearchCountry;
        private RalleNix.Controls.DataEntry.RenderedStaticImage rsHotelOptionsHeader;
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
        private RalleNix.Controls.DataEntry.RenderedField rfHotelResultsSortOrder;

        private RalleNix.Controls.DataEntry.RenderedStaticImage rsCurrencyHeader;
        private RalleNix.Controls.DataEntry.RenderedField rfCurrencyFrom;
        private RalleNix.Controls.DataEntry.RenderedField rfCurrencyTo;
        private RalleNix.Controls.DataEntry.RenderedField rfCurrencyAmount;
        private RalleNix.Controls.DataEntry.RenderedStatic rsCurrencyValue1;
        private RalleNix.Controls.DataEntry.RenderedStatic rsCurrencyValue2;
        private RalleNix.Controls.DataEntry.RenderedField rfCurrencyHidden;

        /// <summary>
        /// The field has the same name as its type. C# resolves the bare name to the field or the
        /// type by context, so static members of the type can still be reached through it here.
        /// </summary>
        private StoryListHandler StoryListHandler;

        private ProxyServerProgressControl ProxyControl;

        private TravelSettings settings = null;
        private const string HotelsDotComPhoneNumber = "8006156361";
        private ExpressComboBox cbCurrency;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed objects are released only on an explicit Dispose. When disposing is false
            // the call comes from the finalizer, where other managed objects may already be
            // finalized and must not be touched.
            if (disposing)
            {
                // components stays null when the designer placed nothing in it, so it must be
                // checked before disposing.
                if (components != null)
                    components.Dispose();
            }
            // The base call runs whether disposing is true or false, and after the container, so
            // the base form releases its own resources and window handle last.
            base.Dispose(disposing);
        }
    }
}
