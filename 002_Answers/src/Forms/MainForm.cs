/*
 * Hosts every screen of a search app in one form: a front page, a directory flow (choose a search
 * kind, fill in fields, view results) and a dictionary flow (enter a word, view the entry, open a
 * pronunciation guide). SetViewType hides all content controls, shows one, picks its main menu,
 * refills the command bar and moves keyboard focus. Setting vType also pushes the old view onto
 * callStack, so a later Close steps back to that view instead of closing. Searches run through a
 * ProxyServerProgressControl docked at the bottom; while the ProxyControl field is non-null a
 * request is in flight, and the completion handler disposes the control and switches the view.
 * Arrow keys move within the focused ISupportTabbing control and spill over to the ad banner or
 * the command bar at its edges. The form closes only from PageOne, ReturnResult or Extras, or once
 * history runs out, and then history is saved on a worker thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using RalleNix.Miscellaneous;
using RalleNix.Controls.DataEntry;
using RalleNix.Handler_Support;
using RalleNix.Interfaces;
using RalleNix.Data;
using Answers.Server;
using RalleNix.Controls;
using RalleNix.Server;
using Answers.Data;
using Answers.Controls;
using System.Collections.Generic;
using System.Threading;

namespace Answers.Forms
{
    /// <summary>
    /// Main form for the Express Service App
    /// </summary>
    public class MainForm : RalleNix.Forms.BaseForm
    {
        #region CommandBar ID's

        /// <summary>
        /// Command bar item IDs. SetViewType gives them to TuxedoCommandBarItem, and
        /// CommandBar_CommandBarItemClicked maps each one back to the matching menu handler, so a
        /// new ID needs both a bar item and a case there.
        /// </summary>
        public const int CMDBAR_PAGEONE		= 1;

        public const int CMDBAR_BACK		= 5;
        public const int CMDBAR_SEARCH		= 6;

        public const int CMDBAR_SETTINGS	= 7;
        public const int CMDBAR_ADDTOCONTACTS = 8;
        public const int CMDBAR_DIAL		= 9;
        public const int CMDBAR_MAP			= 10;
        public const int CMDBAR_PRONOUNCE   = 11;
        public const int CMDBAR_MOVENEXT	= 12;
        public const int CMDBAR_MOVEPREV    = 13;
        public const int CMDBAR_CLEAR		= 14;
        public const int CMDBAR_MAPALL      = 15;
        public const int CMDBAR_PURCHASE    = 16;

        /// <summary>
        /// The command bar IDs DictionaryDetailControl gives its items: each is the CMDBAR_ ID
        /// that CommandBar_CommandBarItemClicked handles for it.
        /// </summary>
        public enum MenuCommands
        {
            BrowserBack = CMDBAR_BACK,
            BrowserHome = CMDBAR_PAGEONE,
            Pronounce   = CMDBAR_PRONOUNCE,
            Search      = CMDBAR_SEARCH
        }

        #endregion

        #region Protected Data 

        /// <summary>
        /// Backing field of ActiveControl: the ISupportTabbing control that receives key presses
        /// from MainForm_KeyDown. It stays null until MainForm_Load sets the first view.
        /// </summary>
        protected ISupportTabbing           activeControl;

        #endregion

        #region Public Data

        /// <summary>
        /// PageOne, ReturnResult and Extras are exit states. SetViewType has no case for them, so
        /// it only hides everything, and MainForm_Closing lets the form close while ViewType holds
        /// one of them and no request is running.
        /// </summary>
        public  enum ViewTypes { FrontPage, DirectoriesFrontPage, DirectoriesEntry, DirectoriesDetail, DirectoriesDetailExpired, DictionaryFrontPage, DictionaryDetail, Pronunciation, PageOne, ReturnResult, Extras };
        /// <summary>
        /// Current view. Code that is about to close the form writes it directly rather than
        /// through vType, so no history entry is pushed and MainForm_Closing sees an exit state.
        /// </summary>
        public  ViewTypes                   ViewType;
        /// <summary>
        /// Set to this at the end of the constructor, so it refers to the most recently constructed
        /// MainForm.
        /// </summary>
        public  static MainForm             Instance;
        #endregion

        #region Private Data

        /// <summary>
        /// Progress control of the running proxy request. While it is non-null, new searches, Page
        /// One and closing are blocked; a completion handler removes it, disposes it and clears
        /// this field.
        /// </summary>
        private ProxyServerProgressControl  ProxyControl = null;
        /// <summary>
        /// Menu shown for DirectoriesFrontPage; it is also the Menu the designer sets before any
        /// view is chosen.
        /// </summary>
        private MainMenu			        mainMenu411;
        private MenuItem                    menu411Purchase;
        private MenuItem			        menuItem1;
        private MenuItem			        menuItem3;
        private MenuItem			        menuItemSettings;        
        private MenuItem			        menuItemAbout;
        private MenuItem			        menuHelp411;
        private TuxedoTitleBar              tuxedoTitleBar1;
        private RenderedListControl	        rlFrontPage;
        private RenderedListControl		    rlDirectoriesFrontPage;
        /// <summary>
        /// Entry form for directory searches; its Type decides which results menu and which command
        /// bar items DirectoriesDetail uses.
        /// </summary>
        private DirectoriesControl		    dcDirectoriesEntry;
        private DictionaryFrontPageControl dictionaryFrontPage;
        /// <summary>
        /// Dictionary detail with tabs switched by SetIndex; the constructor gives it a reference
        /// to this form.
        /// </summary>
        private DictionaryDetailControl dictionaryDetailControl;
        /// <summary>
        /// Holds every control; the content controls all use Dock Fill in the same area, so only
        /// the one SetViewType makes visible is seen.
        /// </summary>
        private System.Windows.Forms.Panel panel1;

        /// <summary>
        /// Item lists for the two rendered lists. MainForm_Load fills them, and the selection
        /// handlers match items by Name against the same Strings values, so the display text also
        /// serves as the key.
        /// </summary>
        private FrontPageHandler		    rlFrontPageHandler               = new FrontPageHandler();
        private ImageListHandler		    rlDirectoriesFrontPageHandler    = new ImageListHandler();
        
        // Directory results
        private System.Windows.Forms.MainMenu           mainMenuDirectoryResults;
        private System.Windows.Forms.MenuItem           menuBack3;
        private System.Windows.Forms.MenuItem           menuItem2;
        private System.Windows.Forms.MenuItem           menuRsltPageOne;
        private System.Windows.Forms.MenuItem           menuItem4;
        private System.Windows.Forms.MenuItem           menuAddToContacts;
        private System.Windows.Forms.MenuItem           menuMapAll;

        // dictionary front page
        private System.Windows.Forms.MainMenu           mainMenuDictionary;
        private System.Windows.Forms.MenuItem           menuItem5;
        private System.Windows.Forms.MenuItem           menuItem6;
        private System.Windows.Forms.MenuItem           menuItem7;
        private System.Windows.Forms.MenuItem           menuItem8;

        // dictionary results
        private System.Windows.Forms.MenuItem           menuAboutDictionary;
        private System.Windows.Forms.MenuItem           menuHelpDictionary;
        private System.Windows.Forms.MenuItem           menuBack;

        private System.Windows.Forms.MenuItem           menuDictionaryResultsPopup;
        private System.Windows.Forms.MenuItem           menuItem11;
        private System.Windows.Forms.MenuItem           menuItem14;
        private System.Windows.Forms.MenuItem           menuItem15;
        private System.Windows.Forms.MenuItem           menuDictionary;
        private System.Windows.Forms.MenuItem           menuThesaurus;
        private System.Windows.Forms.MenuItem           menuIndex;

        private System.Windows.Forms.MenuItem           menuItem18;
        
        // AppHandler main Menu

        private System.Windows.Forms.MainMenu           mainMenuApp;
        private System.Windows.Forms.MenuItem           menuBack2;
        private System.Windows.Forms.MenuItem           menuItem10;
        private System.Windows.Forms.MenuItem           menuItemPageOne2;
        private System.Windows.Forms.MenuItem           menuItemExpressSettings;
        private System.Windows.Forms.MenuItem           menuItemAbout2;
        private System.Windows.Forms.MenuItem           menuItemHelp;
        private System.Windows.Forms.MenuItem           menuItemSettings2;

        private System.Windows.Forms.MenuItem			menuItem13;
        private System.Windows.Forms.MenuItem			menuItem16;
        private System.Windows.Forms.MenuItem			menuPronunciation;
        private System.Windows.Forms.MenuItem			menuItem19;
        private System.Windows.Forms.MenuItem			menuDictionary1;
        private System.Windows.Forms.MenuItem			menuThesaurus1;
        private System.Windows.Forms.MenuItem			menuIndex1;
        private System.Windows.Forms.MenuItem			menuItem23;
        private System.Windows.Forms.MenuItem			menuItem24;
        private System.Windows.Forms.MenuItem			menuItem25;
        private System.Windows.Forms.MenuItem			menuItem26;
        private System.Windows.Forms.MenuItem			menuItem27;
        public	System.Windows.Forms.MainMenu			mainMenuDictionaryResultsThesaurus;
        /// <summary>
        /// Menu for DictionaryDetail. Its Menu popup shares menuDictionaryResultsPopup_Popup with
        /// the other two dictionary results menus, which ticks the current tab.
        /// </summary>
        public	System.Windows.Forms.MainMenu			mainMenuDictionaryResultsDefinition;
        /// <summary>
        /// Bottom toolbar. SetViewType rebuilds its items on every view change, and it is hidden
        /// whenever ExpressSettings.ShowToolbar is off.
        /// </summary>
        public	TuxedoCommandBar					    CommandBar;
        public	System.Windows.Forms.MainMenu			mainMenuDictionaryResultsIndex;
        private System.Windows.Forms.MenuItem			menuItem12;
        private System.Windows.Forms.MenuItem			menuItem17;
        private System.Windows.Forms.MenuItem			menuItem36;
        private System.Windows.Forms.MenuItem			menuItem37;
        private System.Windows.Forms.MenuItem			menuDictionary2;
        private System.Windows.Forms.MenuItem			menuThesaurus2;
        private System.Windows.Forms.MenuItem			menuIndex2;
        private System.Windows.Forms.MenuItem			menuItem31;
        private System.Windows.Forms.MenuItem			menuItem32;
        private System.Windows.Forms.MenuItem			menuItem33;
        private System.Windows.Forms.MenuItem			menuItem34;
        private System.Windows.Forms.MenuItem			menuItem35;
        /// <summary>
        /// Page-by-page guide shown in the Pronunciation view.
        /// </summary>
        private Answers.Controls.PronunciationGuideControl pronunciationGuideControl;
        private System.Windows.Forms.MenuItem menuNOADPurchase;
        /// <summary>
        /// Write-only navigation setter. It records the current view on callStack when the new one
        /// differs, then shows the new view, so Back (a Close) can return to it. Setting the same
        /// view again pushes nothing but still rebuilds that view.
        /// </summary>
        private MainForm.ViewTypes vType 
        { 
            set
            {
                if (value != ViewType)
                {
                    callStack.Push(ViewType);
                }
                this.SetViewType(value);
            }
        }
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Views to return to, newest on top. MainForm_Load pushes PageOne first, so popping
        /// PageOne tells MainForm_Closing that history is used up and the form may close.
        /// </summary>
        private Stack<ViewTypes>            callStack = new Stack<ViewTypes>();
        private MenuItem			        menuItemBack;

        /// <summary>
        /// Menu for the Pronunciation view.
        /// </summary>
        public	System.Windows.Forms.MainMenu mainMenuPronunciationGuide;
        private System.Windows.Forms.MenuItem menuItemPG_Back;
        private System.Windows.Forms.MenuItem menuItem21;
        private System.Windows.Forms.MenuItem menuItemPG_PageOne;
        private System.Windows.Forms.MenuItem menuItemPG_ExpressSettings;
        private System.Windows.Forms.MenuItem menuItemPG_About;
        private System.Windows.Forms.MenuItem menuItemPG_Help;
        private System.Windows.Forms.MenuItem menuItemDial;
        private System.Windows.Forms.MenuItem menuItem20;
        private System.Windows.Forms.MenuItem menuItemPreviousPage;
        private System.Windows.Forms.MenuItem menuItemNextPage;
        private System.Windows.Forms.MenuItem menuItem39;
        private System.Windows.Forms.MenuItem menuItem22;
        /// <summary>
        /// Menu for the FrontPage view.
        /// </summary>
        private System.Windows.Forms.MainMenu mainMenuFrontPage;
        private System.Windows.Forms.MenuItem menuItem29;
        private System.Windows.Forms.MenuItem menuItem30;
        private System.Windows.Forms.MenuItem menuItem40;
        private System.Windows.Forms.MenuItem menuItem41;
        private System.Windows.Forms.MenuItem menuItem42;
        /// <summary>
        /// Ad ticker docked under the title bar; it takes part in arrow-key focus cycling only
        /// while it is visible.
        /// </summary>
        private VerticalTickerControl AdsBanner;
        private MenuItem menuItemSearch;
        private MenuItem menuItemPreviousResults;
        private MenuItem menuItemLastEntries;
        private MenuItem menuItemClearEntires;
        private MenuItem menuItemClearHistory;
        private MenuItem menuItem49;

        /// <summary>
        /// Shows directory results for DirectoriesDetail and DirectoriesDetailExpired. In
        /// return-selection mode (see Search) it also ends the dialog by raising
        /// SearchResultsCloseForm.
        /// </summary>
        private SearchResultsControl ctrlSearchResults;
        private MenuItem menuItemMap;
        private MenuItem menuItemDirectionsTo;
        private MenuItem menuItemDirectionsFrom;

        /// <summary>
        /// Results menu used instead of mainMenuDirectoryResults when the entry control is in
        /// ReversePhone mode; it has no Map All item.
        /// </summary>
        private MainMenu mainMenuDirectoryResults2;
        private MenuItem menuItem9;
        private MenuItem menuItem43;
        private MenuItem menuItemDial2;
        private MenuItem menuItem47;
        private MenuItem menuItemMap2;
        private MenuItem menuItemDirectionsTo2;
        private MenuItem menuItemDirectionsFrom2;
        private MenuItem menuItem52;
        private MenuItem menuItem54;
        /// <summary>
        /// Menu for DirectoriesDetailExpired, offering Back, Purchase and Page One.
        /// </summary>
        private MainMenu mainMenuPurchase;
        private MenuItem menuItem28;
        private MenuItem menuItem44;
        private MenuItem menuItemPurchase;
        private MenuItem menuItem53;
        private MenuItem menuItem61;
        private MenuItem menuItem55;
        /// <summary>
        /// First view shown by MainForm_Load. The constructor sets it from entryLocation, and
        /// menuItemPurchase_Click also uses it to pick the purchase alias.
        /// </summary>
        private ViewTypes Entrytype = ViewTypes.DirectoriesEntry;
        #endregion

        #region Properties

        /// <summary>
        /// Switching focus calls LoseFocus on the old control, then SetFocus on the new one; the
        /// new value has SetFocus called on it, so it must not be null.
        /// </summary>
        protected ISupportTabbing ActiveControl
        {
            get { return activeControl; }
            set 
            {
                if (activeControl != null)
	            {
		            activeControl.LoseFocus();
	            }

                activeControl = value;
                activeControl.SetFocus();
            }
        }

        #endregion

        #region Constructors / Destructors

        /// <summary>
        /// entryLocation picks the first view and the help page: 0 opens DirectoriesFrontPage, 1
        /// DictionaryFrontPage and 2 FrontPage. Any other value leaves Entrytype at
        /// DirectoriesEntry and HelpURL unset. The lists are only wired up here; their items are
        /// added in MainForm_Load.
        /// </summary>
        public MainForm(int entryLocation)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Runs after InitializeComponent, which creates the menu items whose Text it sets.
			LocalizeForm();
            // Adjusts both purchase menu items for their channel aliases; menuItemPurchase_Click
            // repeats this after a purchase.
            Utility.ManagePurchaseMenuItem(menu411Purchase, "411");
            Utility.ManagePurchaseMenuItem(menuNOADPurchase, "NOAD");

            rlFrontPage.SupportRenderedListHandler = rlFrontPageHandler;
			rlFrontPage.ListItemSelected += new ListItemSelected(rlFrontPage_ListItemSelected);

            // Row height of the directories list: 32 under UseMotoQLogic, otherwise 36.
            if (Configuration.UseMotoQLogic)
                rlDirectoriesFrontPageHandler.ItemSize = 32;
            else
                rlDirectoriesFrontPageHandler.ItemSize = 36;

            rlDirectoriesFrontPage.SupportRenderedListHandler = rlDirectoriesFrontPageHandler;
			rlDirectoriesFrontPage.ListItemSelected += new ListItemSelected(rlDirectoriesFrontPage_ListItemSelected);

            ctrlSearchResults.SearchResultsCloseForm += new SearchResultsCloseForm(ctrlSearchResults_SearchResultsCloseForm);
            
            this.dictionaryDetailControl.MainForm = this;

			if (entryLocation == 0)
			{
			    HelpURL = "411.htm";
				Entrytype = ViewTypes.DirectoriesFrontPage;
			}
			else if (entryLocation == 1)
			{
				HelpURL = "dictionary.htm";
				Entrytype = ViewTypes.DictionaryFrontPage;
			}
			else if (entryLocation == 2)
			{
				HelpURL = "411.htm";
				Entrytype = ViewTypes.FrontPage;
			}

            // Ticker changes count ad impressions and clicks run the ad's action; see the two
            // AdsBanner handlers.
            AdsBanner.EventTickerClicked += new EventTickerClicked(AdsBanner_EventTickerClicked);
            AdsBanner.EventTickerChanged += new EventTickerChanged(AdsBanner_EventTickerChanged);
            AdsBanner.Size = new Size(240,26);
            
			// Links the title bar and the command bar to this form before the form subscribes to
			// item clicks.
			Utility.InitializeTitleBarCommandBar(tuxedoTitleBar1, CommandBar, this);
			CommandBar.CommandBarItemClicked += new CommandBarItemClicked(CommandBar_CommandBarItemClicked);

            ChannelManagement.TrackAction("SEARCH", "OPEN_CHANNEL");

            // Published last, after all controls and handlers are wired.
            Instance = this;
        }
        #endregion

        /// <summary>
        /// Sets the menu captions from SharedStrings or Strings; separator items keep the "-" text
        /// the designer gave them.
        /// </summary>
        private void LocalizeForm()
        {
            this.menuItem1.Text = SharedStrings.Back;
            this.menuItem3.Text = SharedStrings.Menu;
            this.menu411Purchase.Text = SharedStrings.Purchase;
            this.menuItemSettings.Text = SharedStrings.ExpressSettings;
            this.menuItemAbout.Text = SharedStrings.AboutExpress;
            this.menuHelp411.Text = SharedStrings.Help;
            this.menuBack3.Text = SharedStrings.Back;
            this.menuItem2.Text = SharedStrings.Menu;
            this.menuMapAll.Text = Strings.MapAll;
            this.menuItemDial.Text = SharedStrings.Call;
            this.menuAddToContacts.Text = Strings.AddToAddressBook;
            this.menuItemMap.Text = SharedStrings.Map;
            this.menuItemDirectionsTo.Text = SharedStrings.DirectionsTo;
            this.menuItemDirectionsFrom.Text = SharedStrings.DirectionsFrom;
            this.menuRsltPageOne.Text = SharedStrings.PageOne;
            this.menuItem5.Text = SharedStrings.Search;
            this.menuItem6.Text = SharedStrings.Menu;
            this.menuNOADPurchase.Text = SharedStrings.Purchase;
            this.menuItem7.Text = SharedStrings.PageOne;
            this.menuItem8.Text = SharedStrings.ExpressSettings;
            this.menuAboutDictionary.Text = SharedStrings.AboutExpress;
            this.menuHelpDictionary.Text = SharedStrings.Help;
            this.menuBack.Text = SharedStrings.Back;
            this.menuDictionaryResultsPopup.Text = SharedStrings.Menu;
            this.menuDictionary.Text = SharedStrings.Dictionary;
            this.menuThesaurus.Text = Strings.Thesaurus;
            this.menuIndex.Text = Strings.Index;
            this.menuItem11.Text = SharedStrings.PageOne;
            this.menuItemSettings2.Text = SharedStrings.ExpressSettings;
            this.menuItem14.Text = SharedStrings.AboutExpress;
            this.menuItem15.Text = SharedStrings.Help;
            this.menuBack2.Text = SharedStrings.Back;
            this.menuItem10.Text = SharedStrings.Menu;
            this.menuItemSearch.Text = SharedStrings.Search;
            this.menuItemPreviousResults.Text = Strings.PreviousResults;
            this.menuItemLastEntries.Text = SharedStrings.LastEntries;
            this.menuItemClearEntires.Text = SharedStrings.ClearEntries;
            this.menuItemClearHistory.Text = SharedStrings.ClearHistory;
            this.menuItemPageOne2.Text = SharedStrings.PageOne;
            this.menuItemExpressSettings.Text = SharedStrings.ExpressSettings;
            this.menuItemAbout2.Text = SharedStrings.AboutExpress;
            this.menuItemHelp.Text = SharedStrings.Help;
            this.menuItem13.Text = SharedStrings.Back;
            this.menuItem16.Text = SharedStrings.Menu;
            this.menuPronunciation.Text = Strings.PronunciationGuide;
            this.menuDictionary1.Text = SharedStrings.Dictionary;
            this.menuThesaurus1.Text = Strings.Thesaurus;
            this.menuIndex1.Text = Strings.Index;
            this.menuItem24.Text = SharedStrings.PageOne;
            this.menuItem25.Text = SharedStrings.ExpressSettings;
            this.menuItem26.Text = SharedStrings.AboutExpress;
            this.menuItem27.Text = SharedStrings.Help;
            this.menuItem12.Text = SharedStrings.Search;
            this.menuItem17.Text = SharedStrings.Menu;
            this.menuItem36.Text = SharedStrings.Back;
            this.menuDictionary2.Text = SharedStrings.Dictionary;
            this.menuThesaurus2.Text = Strings.Thesaurus;
            this.menuIndex2.Text = Strings.Index;
            this.menuItem32.Text = SharedStrings.PageOne;
            this.menuItem33.Text = SharedStrings.ExpressSettings;
            this.menuItem34.Text = SharedStrings.AboutExpress;
            this.menuItem35.Text = SharedStrings.Help;
            this.menuItemPG_Back.Text = SharedStrings.Back;
            this.menuItem21.Text = SharedStrings.Menu;
            this.menuItemPreviousPage.Text = Strings.PreviousPage;
            this.menuItemNextPage.Text = Strings.NextPage;
            this.menuItemPG_PageOne.Text = SharedStrings.PageOne;
            this.menuItemPG_ExpressSettings.Text = SharedStrings.ExpressSettings;
            this.menuItemPG_About.Text = SharedStrings.AboutExpress;
            this.menuItemPG_Help.Text = SharedStrings.Help;
            this.menuItem29.Text = SharedStrings.PageOne;
            this.menuItem30.Text = SharedStrings.Menu;
            this.menuItem40.Text = SharedStrings.ExpressSettings;
            this.menuItem41.Text = SharedStrings.AboutExpress;
            this.menuItem42.Text = SharedStrings.Help;
            this.menuItem9.Text = SharedStrings.Back;
            this.menuItem43.Text = SharedStrings.Menu;
            this.menuItemDial2.Text = SharedStrings.Call;
            this.menuItem47.Text = Strings.AddToAddressBook;
            this.menuItemMap2.Text = SharedStrings.Map;
            this.menuItemDirectionsTo2.Text = SharedStrings.DirectionsTo;
            this.menuItemDirectionsFrom2.Text = SharedStrings.DirectionsFrom;
            this.menuItem54.Text = SharedStrings.PageOne;
            this.menuItem28.Text = SharedStrings.Back;
            this.menuItemPurchase.Text = SharedStrings.Purchase;
            this.menuItem61.Text = SharedStrings.PageOne;
            this.menuItemBack.Text = SharedStrings.Back;
        }

        /// <summary>
        /// Fills the lists, starts the ads and shows the first view. When ReturnSelection is
        /// already true (Search sets it before ShowDialog), only three directory search kinds are
        /// listed and the front page list stays empty. Otherwise the front page gets three entries
        /// and the directory list gets five.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            if (ctrlSearchResults.ReturnSelection)
            {
                rlDirectoriesFrontPageHandler.AddItem(new ImageListHandlerItem(Strings.FindPerson, Utility.LoadImage("ExpressResources.Answers.person.png"), Constants.FontBold));
                rlDirectoriesFrontPageHandler.AddItem(new ImageListHandlerItem(Strings.FindBusiness, Utility.LoadImage("ExpressResources.Answers.business.png"), Constants.FontBold));
                rlDirectoriesFrontPageHandler.AddItem(new ImageListHandlerItem(Strings.YellowPages411, Utility.LoadImage("ExpressResources.Answers.yellowpages.png"), Constants.FontBold));
            }
            else
            {
                rlFrontPageHandler.AddItem(new ImageListHandlerItem(Strings.WhitePages411, Utility.LoadImage("ExpressResources.Answers.whitepages.png"), Constants.FontBold));
                rlFrontPageHandler.AddItem(new ImageListHandlerItem(Strings.YellowPages411, Utility.LoadImage("ExpressResources.Answers.yellowpages.png"), Constants.FontBold));
                rlFrontPageHandler.AddItem(new ImageListHandlerItem(Strings.OxfordReference, Utility.LoadImage("ExpressResources.Answers.oxford.png"), Constants.FontBold));

                rlDirectoriesFrontPageHandler.AddItem(new ImageListHandlerItem(Strings.FindPerson, Utility.LoadImage("ExpressResources.Answers.person.png"), Constants.FontBold));
                rlDirectoriesFrontPageHandler.AddItem(new ImageListHandlerItem(Strings.FindBusiness, Utility.LoadImage("ExpressResources.Answers.business.png"), Constants.FontBold));
                rlDirectoriesFrontPageHandler.AddItem(new ImageListHandlerItem(Strings.FindNeighbor, Utility.LoadImage("ExpressResources.Answers.neighbor.png"), Constants.FontBold));
                rlDirectoriesFrontPageHandler.AddItem(new ImageListHandlerItem(Strings.ReverseAddress, Utility.LoadImage("ExpressResources.Answers.reverseaddress.png"), Constants.FontBold));
                rlDirectoriesFrontPageHandler.AddItem(new ImageListHandlerItem(Strings.ReversePhone, Utility.LoadImage("ExpressResources.Answers.reversephone.png"), Constants.FontBold));
            }

            UpdateAdBanner();
            Cursor.Current = Cursors.Default;

            // PageOne at the bottom of the history is the marker that lets the form close once
            // Back has walked all the way down. The first view is set with SetViewType, not vType,
            // so it is not pushed itself.
            callStack.Push(ViewTypes.PageOne);
            SetViewType(Entrytype);

            RalleNix.Miscellaneous.Utility.AddMenuHack(this);
        }

        /// <summary>
        /// Switches to PageOne before the base close, so MainForm_Closing treats it as an exit
        /// state and does not pop history. SetViewType also hides all content and clears the
        /// command bar.
        /// </summary>
        public override void CloseEx()
        {
            this.SetViewType(ViewTypes.PageOne);
            base.CloseEx();
        }


        /// <summary>
        /// Close doubles as the Back action. In PageOne, ReturnResult or Extras the form closes
        /// unless a request is running. In any other view the history is popped: a non-PageOne
        /// entry is shown and the close is cancelled. Example: from DirectoriesFrontPage, picking
        /// Find Person leaves history [PageOne, DirectoriesFrontPage]; the first Back shows
        /// DirectoriesFrontPage, and the second pops PageOne and closes.
        /// </summary>
        private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            bool canClose = true;

            switch (ViewType)
            {
                case ViewTypes.PageOne:
                case ViewTypes.ReturnResult:
                case ViewTypes.Extras:
                    if (this.ProxyControl != null)
                    {
                        e.Cancel = true;
                        canClose = false;
                    }
                    break;
                default:
                    // An empty history is treated like PageOne, so the form closes.
                    ViewTypes lastView = ViewTypes.PageOne;

                    if (this.callStack.Count != 0)
                    {
                        lastView = this.callStack.Pop();
                    }

                    if (lastView != ViewTypes.PageOne)
                    {
                        this.SetViewType(lastView);
                        e.Cancel = true;
                        canClose = false;
                        base.Activate();
                    }
                	break;
            }

            // The ads are stopped here. Cache saving runs on a new thread started here, so Closing
            // returns without waiting for it.
            if (canClose)
            {
                this.AdsBanner.Stop();

                // Save history
                Thread thread = new Thread(new ThreadStart(this.SaveHistory));
            
                thread.Start();
            }
        }

        /// <summary>
        /// Arrow keys go to the focused control first. When it returns false because it is already
        /// at its edge, focus moves among the ad banner above, the view's content and the command
        /// bar below. Up and Left go from the content to the banner if it is visible, and from the
        /// command bar back to the content. Down and Right go from the content to the command bar
        /// if it is visible, and from the banner back to the content. Return triggers Action; every
        /// other key goes to HandleKey.
        /// </summary>
        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up)
            {
                bool bSuccess = ActiveControl.MoveUp();

                if (!bSuccess)
                {
                    if (ActiveControl == CommandBar)
                        this.SetActiveControlByViewType();
                    else if (ActiveControl != AdsBanner && AdsBanner.Visible)
                        ActiveControl = AdsBanner;
                }
            }
            else if (e.KeyCode == Keys.Down)
            {
                bool bSuccess = ActiveControl.MoveDown();

                if (!bSuccess)
                {
                    if (ActiveControl == AdsBanner)
                        this.SetActiveControlByViewType();
                    else if (ActiveControl != CommandBar && CommandBar.Visible)
                        ActiveControl = CommandBar;
                }
            }
            else if (e.KeyCode == Keys.Left)
            {
                bool bSuccess = ActiveControl.MoveLeft(false);

                if (!bSuccess)
                {
                    if (ActiveControl == CommandBar)
                        this.SetActiveControlByViewType();
                    else if (ActiveControl != AdsBanner && AdsBanner.Visible)
                        ActiveControl = AdsBanner;
                }
            }
            else if (e.KeyCode == Keys.Right)
            {
                bool bSuccess = this.activeControl.MoveRight(false);

                if (!bSuccess)
                {
                    if (ActiveControl == AdsBanner)
                        this.SetActiveControlByViewType();
                    else if (ActiveControl != CommandBar && CommandBar.Visible)
                        ActiveControl = CommandBar;
                }
            }
            else if (e.KeyCode == Keys.Return)
            {
                ActiveControl.Action();
            }
            else
            {
                ActiveControl.HandleKey(e);
            }
        }

        /// <summary>
        /// Focuses the command bar, then routes the item ID to the same handler the matching menu
        /// item uses, so toolbar and menu behave alike. IDs without a case are ignored.
        /// </summary>
        private void CommandBar_CommandBarItemClicked(Object sender, TuxedoCommandBarEventArgs e)
        {
            if (this.activeControl != this.CommandBar)
			{				
				this.ActiveControl = this.CommandBar;
			}
			
			switch (e.Item.ID)
			{
				case MainForm.CMDBAR_PAGEONE:
				{
					// The handlers called here do not read their EventArgs, so null is passed.
					this.menuPageOne_Click(this, null);
					break;
				}

				case MainForm.CMDBAR_BACK:
				{
                    this.menuItemBack_Click(this, null);
					break;
				}
				case MainForm.CMDBAR_SEARCH:
                {
                    this.menuSearch_Click(this, new EventArgs());
					break;
				}

                case MainForm.CMDBAR_ADDTOCONTACTS:
                {
                    this.menuExportToContacts_Click(this, null);
                    break;
                }

                case MainForm.CMDBAR_DIAL:
                {
                    this.menuDial_Click(this, null);
                    break;
                }

                case MainForm.CMDBAR_SETTINGS:
                {
                    this.menuItemSettings_Click(this, null);
                    break;
                }

                case MainForm.CMDBAR_MAP:
                {
                    this.menuMap_Click(this, null);
                    break;
                }

                case MainForm.CMDBAR_MAPALL:
                {
                    menuMapAll_Click(this, null);
                    break;
                }

                case MainForm.CMDBAR_PRONOUNCE:
                {
                    this.menuPronunciation_Click_1(this, null);
                    break;
                }

                case MainForm.CMDBAR_MOVENEXT:
                {
                    this.menuItemNextPage_Click(this, null);
                    break;
                }

                case MainForm.CMDBAR_MOVEPREV:
                {
                    this.menuItemPreviousPage_Click(this, null);
                    break;
                }
                case MainForm.CMDBAR_CLEAR:
                {
                    this.menuItemClearEntires_Click(this, null);
                    break;
                }
                case MainForm.CMDBAR_PURCHASE:
                {
                    this.menuItemPurchase_Click(this, null);
                    break;
                }
			}

        }

        # region Callback Implementation

        /// <summary>
        /// Runs when the directory request ends. The progress control is removed and disposed
        /// first, which clears the busy state. If Four11Settings.Proxy did not succeed, nothing
        /// else happens and the current view stays.
        /// </summary>
        private void ProxyControl_411ProxyRequestCompleted(object sender)
        {
            this.Controls.Remove(this.ProxyControl);
            ProxyControl.Dispose();
            ProxyControl = null;

            if (Four11Settings.Proxy.Success)
            {
                Four11Settings.Proxy.ProcessResults();

                // A LastError starting with "CITY NOT FOUND" is handed to the picker as its city
                // list: the whole text, first line included, is split on '\n'.
                if (ProxyServerBase.LastError.StartsWith("CITY NOT FOUND"))
                {
                    CityMismatchForm cityMismatchForm = new CityMismatchForm();
                    string[] fields = ProxyServerBase.LastError.Split('\n');
                    cityMismatchForm.CityList = fields;

                    cityMismatchForm.ShowDialog();
                    this.Activate();

                    try
                    {
                        // Keeps the text before the first comma, so "Springfield, IL" gives
                        // "Springfield". With no comma, IndexOf returns -1 and Substring throws,
                        // as does a null selection; the empty catch then leaves the city field
                        // unchanged.
                        int cityIndex = cityMismatchForm.SelectedCity.IndexOf(',');

                        this.dcDirectoriesEntry.SetCityText(cityMismatchForm.SelectedCity.Substring(0, cityIndex));
                    }
                    catch
                    {

                    }
                }
                else if (ProxyServerBase.LastError.Length > 0)
                {
                    MessageBox.Show(ProxyServerBase.LastError, RalleNix.Data.SharedStrings.AppName);
                }
                else
                {
                    // Only a non-empty result set is added to the near history; the results view
                    // opens either way.
                    if (Four11Settings.Proxy.Results.Count > 0)
                        this.dcDirectoriesEntry.AppendNearHistory();

                    ctrlSearchResults.Reset();
                    // Set through vType, so Back returns to the entry view.
                    this.vType = ViewTypes.DirectoriesDetail;

                    RalleNix.Miscellaneous.Utility.AddMenuHack(this);
                }
            }
        }

        /// <summary>
        /// Runs when a dictionary request ends. The proxy server is read from the progress control
        /// before that control is disposed. On success the results are processed under a wait
        /// cursor; an error is then shown, or else DictionaryDetail is pushed as the new view.
        /// </summary>
        private void ProxyControl_DictionaryProxyRequestCompleted(object sender)
        {
            DictionaryProxyServer proxyServer = (DictionaryProxyServer)ProxyControl.ProxyServer;
            this.Controls.Remove(this.ProxyControl);
            ProxyControl.Dispose();
            ProxyControl = null;

            if (proxyServer.Success)
            {
                Cursor.Current = Cursors.WaitCursor;
                proxyServer.ProcessResults();
                Cursor.Current = Cursors.Default;

                if (ProxyServerBase.LastError.Length > 0)
                {
                    MessageBox.Show(ProxyServerBase.LastError, RalleNix.Data.SharedStrings.AppName);
                }
                else
                {
                    this.vType = ViewTypes.DictionaryDetail;
                    RalleNix.Miscellaneous.Utility.AddMenuHack(this);
                }
            }
        }

        # endregion


        /// <summary>
        /// Raised by the results control in return-selection mode. ViewType is set directly to the
        /// exit state ReturnResult, so MainForm_Closing lets the dialog close and Search can read
        /// the result.
        /// </summary>
        void ctrlSearchResults_SearchResultsCloseForm(object sender)
        {
            this.ViewType = ViewTypes.ReturnResult;
            this.Close();
        }

        /// <summary>
        /// Sets the entry control's search kind from the chosen item's Name. A name with no match
        /// still opens DirectoriesEntry, keeping the previous kind.
        /// </summary>
        private void rlDirectoriesFrontPage_ListItemSelected(object sender, RenderedListEventArgs e)
        {
            ImageListHandlerItem item = e.Item as ImageListHandlerItem;

            if (item != null)
            {
                if (item.Name.Equals(Strings.FindPerson))
                {
                    this.dcDirectoriesEntry.SetViewType(Answers.Controls.DirectoriesControl.ViewType.Person);
                }
                else if (item.Name.Equals(Strings.FindBusiness))
                {
                    this.dcDirectoriesEntry.SetViewType(Answers.Controls.DirectoriesControl.ViewType.Business);
                }
                else if (item.Name.Equals(Strings.FindNeighbor))
                {
                    this.dcDirectoriesEntry.SetViewType(Answers.Controls.DirectoriesControl.ViewType.Neighbor);
                }
                else if (item.Name.Equals(Strings.ReverseAddress))
                {
                    this.dcDirectoriesEntry.SetViewType(Answers.Controls.DirectoriesControl.ViewType.ReverseAddress);
                }
                else if (item.Name.Equals(Strings.ReversePhone))
                {
                    this.dcDirectoriesEntry.SetViewType(Answers.Controls.DirectoriesControl.ViewType.ReversePhone);
                }
                else if (item.Name.Equals(Strings.YellowPages411))
                {
                    this.dcDirectoriesEntry.SetViewType(Answers.Controls.DirectoriesControl.ViewType.YellowPages);
                }

                this.vType = ViewTypes.DirectoriesEntry;
            }
        }

        /// <summary>
        /// Yellow Pages opens directory entry at once. The other two entries first ask
        /// ChannelManagement.CanLaunch about their alias and switch view only when it returns true;
        /// the form is activated after the check either way. Other names do nothing.
        /// </summary>
        private void rlFrontPage_ListItemSelected(object sender, RenderedListEventArgs e)
        {
            ImageListHandlerItem item = e.Item as ImageListHandlerItem;
            bool bSuccess = false;

            if (item != null)
            {
                if (item.Name.Equals(Strings.YellowPages411))
                {
                    this.dcDirectoriesEntry.SetViewType(Answers.Controls.DirectoriesControl.ViewType.YellowPages);
                    this.vType = ViewTypes.DirectoriesEntry;
                }
                else if (item.Name.Equals(Strings.WhitePages411))
                {
                    bSuccess = RalleNix.Data.ChannelManagement.CanLaunch("411");
                    this.Activate();

                    if(bSuccess)
                        this.vType = ViewTypes.DirectoriesFrontPage;
                }
                else if (item.Name.Equals(Strings.OxfordReference))
                {
                    bSuccess = RalleNix.Data.ChannelManagement.CanLaunch("NOAD");
                    this.Activate();

                    if(bSuccess)
                        this.vType = ViewTypes.DictionaryFrontPage;
                }
            }
        }

        /// <summary>
        /// In DirectoriesDetail, each resize applies the command bar visibility again: hidden under
        /// UseMotoQLogic, otherwise as ExpressSettings.ShowToolbar says.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            if (this.ViewType == ViewTypes.DirectoriesDetail)
            {
                if (Configuration.UseMotoQLogic)
                   this.CommandBar.Visible = false;
                else
                    this.CommandBar.Visible = ExpressSettings.ShowToolbar;
            }

            base.OnResize(e);
        }


        /// <summary>
        /// Shows one view. Every content control is hidden and the command bar is emptied and
        /// hidden; the chosen case then sets the menu, bar items, focus and visible control. Views
        /// without a case (PageOne, ReturnResult, Extras) leave everything hidden and the menu
        /// unchanged. Views that set no title keep the previous one, because SetTitle ignores the
        /// empty string.
        /// </summary>
        public void SetViewType(ViewTypes viewType)
		{
            string strTitle = string.Empty;

            this.rlFrontPage.Visible					= false;
            this.rlDirectoriesFrontPage.Visible         = false;
            this.dcDirectoriesEntry.Visible				= false;
			this.dictionaryFrontPage.Visible			= false;
			this.dictionaryDetailControl.Visible		= false;
			this.pronunciationGuideControl.Visible		= false;

            this.ctrlSearchResults.Visible              = false;
            
			this.CommandBar.CmdBarItems.Clear();
			this.CommandBar.Visible					    = false;
            
			// Assigned before the switch because UpdateMenu, called in the DirectoriesDetail case,
			// decides by ViewType.
			this.ViewType = viewType;

            switch (viewType)
            {
                case ViewTypes.FrontPage:
                    
                    this.Menu = mainMenuFrontPage;
                    strTitle = Strings.ExpressSearch;
                    
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Settings, CMDBAR_SETTINGS));
                    
                    // Visibility follows the user setting; the items added above stay on the bar
                    // even while it is hidden.
                    this.CommandBar.Visible = ExpressSettings.ShowToolbar;

                    // Counts an ad impression for the front page list each time it is shown.
                    rlFrontPageHandler.CountAdImpression();
                    
                    this.ActiveControl		= this.rlFrontPage;
                    this.rlFrontPage.Visible	= true;

                    break;
                case ViewTypes.DirectoriesFrontPage:
                    this.Menu = mainMenu411;

                    strTitle = Strings.Information411;
					this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, MainForm.CMDBAR_BACK));
                    
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
					
					this.CommandBar.Visible = ExpressSettings.ShowToolbar;
                    
					this.ActiveControl		= this.rlDirectoriesFrontPage;
					this.rlDirectoriesFrontPage.Visible	= true;
					
					break;
				case ViewTypes.DirectoriesEntry:
					this.Menu = this.mainMenuApp;

					this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, MainForm.CMDBAR_BACK));
					
					this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Search, MainForm.CMDBAR_SEARCH));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(Strings.Clear, MainForm.CMDBAR_CLEAR));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));

					this.CommandBar.Visible = ExpressSettings.ShowToolbar;
					this.ActiveControl		= this.dcDirectoriesEntry;
					this.dcDirectoriesEntry.Visible	= true;
                    
					break;
				case ViewTypes.DirectoriesDetail:
                    // ReversePhone results use mainMenuDirectoryResults2; every other kind uses
                    // the full results menu.
                    if (this.dcDirectoriesEntry.Type == Answers.Controls.DirectoriesControl.ViewType.ReversePhone)
                    {
                        this.Menu = this.mainMenuDirectoryResults2;
                    }
                    else
                    {
                        this.Menu = this.mainMenuDirectoryResults;
                    }

                    UpdateMenu();

                    // Under UseMotoQLogic the results view gets no command bar items and the bar
                    // stays hidden. Otherwise the bar holds Back plus Page One for ReversePhone,
                    // or Back plus Map All for the other kinds.
                    if (Configuration.UseMotoQLogic)
                    {
                        this.CommandBar.Visible = false;
                    }
                    else
                    {
                        this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, MainForm.CMDBAR_BACK));
                        if (this.dcDirectoriesEntry.Type == Answers.Controls.DirectoriesControl.ViewType.ReversePhone)
                        {
                            this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(RalleNix.Data.SharedStrings.PageOne, CMDBAR_PAGEONE));
                        }
                        else
                        {
                            this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(Strings.MapAll, CMDBAR_MAPALL));
                        }
                        this.CommandBar.Visible = ExpressSettings.ShowToolbar;
                    }

					this.ActiveControl		= ctrlSearchResults;
					ctrlSearchResults.Visible	= true;

					break;
                case ViewTypes.DirectoriesDetailExpired:
                    this.Menu = this.mainMenuPurchase;

                    // Same rule as the results view: no command bar under UseMotoQLogic, otherwise
                    // Back and Purchase.
                    if (!Configuration.UseMotoQLogic)
                    {
                        this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, MainForm.CMDBAR_BACK));
                        this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Purchase, MainForm.CMDBAR_PURCHASE));
                        this.CommandBar.Visible = ExpressSettings.ShowToolbar;
                    }

                    this.ActiveControl = ctrlSearchResults;
                    this.ctrlSearchResults.Visible = true;

                    break;
				case ViewTypes.DictionaryFrontPage:
					this.Menu = this.mainMenuDictionary;
					strTitle = Strings.OxfordReference;
					
					this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, MainForm.CMDBAR_BACK));					
					this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Search, MainForm.CMDBAR_SEARCH));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));

					this.CommandBar.Visible = ExpressSettings.ShowToolbar;

					this.ActiveControl = this.dictionaryFrontPage;
					this.dictionaryFrontPage.Visible = true;
					// Called after the control is made visible, so the word field is ready for
					// typing.
					this.dictionaryFrontPage.BeginEditMode();
					break;

				case ViewTypes.DictionaryDetail:
					this.Menu = mainMenuDictionaryResultsDefinition;
                    // The control reloads its data each time this view opens. No command bar items
                    // are added, so the bar stays hidden here.
                    this.dictionaryDetailControl.LoadData();                    

                    this.ActiveControl		= this.dictionaryDetailControl;
                    this.dictionaryDetailControl.Visible	= true;

					break;

				case ViewTypes.Pronunciation:
					this.Menu = mainMenuPronunciationGuide;
					this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(Strings.Previous, MainForm.CMDBAR_MOVEPREV));
					this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Next, MainForm.CMDBAR_MOVENEXT));
					this.CommandBar.Visible				= ExpressSettings.ShowToolbar;					
					
					// The guide always starts on its first page.
					this.pronunciationGuideControl.MoveFirst();

					this.ActiveControl		= this.pronunciationGuideControl;
					this.pronunciationGuideControl.Visible	= true;
					break;
            }

            SetTitle(strTitle);
        }

        /// <summary>
        /// Lets other code move focus, using the same LoseFocus then SetFocus order as the
        /// property.
        /// </summary>
        public void SetActiveControl(ISupportTabbing control)
        {
            this.ActiveControl = control;
        }

        /// <summary>
        /// The empty string means keep the current title; any other value changes both the title
        /// bar and the form caption.
        /// </summary>
        public void SetTitle(string title)
        {
            if (title == string.Empty)
                return;

            this.tuxedoTitleBar1.Title = title;
            this.Text = title;
        }

        /// <summary>
        /// Modal pick mode. ReturnSelection must be set before ShowDialog, because MainForm_Load
        /// reads it to build the short list. Returns the results control's StrSearchResult after
        /// the dialog closes, however it was closed.
        /// </summary>
        public string Search()
        {
            this.ctrlSearchResults.ReturnSelection = true;
            ShowDialog();
            
            return this.ctrlSearchResults.StrSearchResult;
        }

		/// <summary>
		/// Returns focus to the current view's content control after it was on the banner or the
		/// command bar; exit states leave focus as it is.
		/// </summary>
		private void SetActiveControlByViewType()
		{
			switch( this.ViewType )
			{
				case ViewTypes.FrontPage:
					this.ActiveControl = this.rlFrontPage;
					break;
                case ViewTypes.DirectoriesFrontPage:
                    this.ActiveControl = this.rlDirectoriesFrontPage;
                    break;
				case ViewTypes.DirectoriesEntry:
					this.ActiveControl = this.dcDirectoriesEntry;
					break;
				case ViewTypes.DirectoriesDetail:
				case ViewTypes.DirectoriesDetailExpired:
					this.ActiveControl = this.ctrlSearchResults;
					break;
				case ViewTypes.DictionaryFrontPage:
					this.ActiveControl = this.dictionaryFrontPage;
					break;
				case ViewTypes.DictionaryDetail:
					this.ActiveControl = this.dictionaryDetailControl;
					break;
				case ViewTypes.Pronunciation:
					this.ActiveControl = this.pronunciationGuideControl;
					break;
			}				
		}

        /// <summary>
        /// Starts a dictionary lookup by entry id, with a progress control docked at the bottom;
        /// the call is ignored while another request runs. On success the completion handler
        /// switches to DictionaryDetail.
        /// </summary>
        public void SearchDictionaryItem(int id)
		{
            // See if a proxy request is already occurring
            if (this.ProxyControl != null)		
                return;

            DictionaryProxyServer proxyServer;
            proxyServer = new DictionaryProxyServer();

            if (proxyServer != null)
            {
                proxyServer.ID = id;
                this.ProxyControl = new ProxyServerProgressControl(proxyServer);

                if (this.ProxyControl != null)
                {
                    this.ProxyControl.ProxyRequestCompleted += new ProxyRequestCompleted(ProxyControl_DictionaryProxyRequestCompleted);
                    this.ProxyControl.Dock = DockStyle.Bottom;
                    this.Controls.Add(this.ProxyControl);
                }
            }
        }

        /// <summary>
        /// Update the menu based on the type of item 
        /// </summary>
        public void UpdateMenu()
        {
            // Only DirectoriesDetail has menu state to update. Both results menus are updated, so
            // whichever one is current matches the selected result: map and directions need
            // CanMap, and Call needs CanDial.
            switch (ViewType)
            {
                case MainForm.ViewTypes.DirectoriesDetail:
                    menuItemDirectionsTo.Enabled = this.ctrlSearchResults.CanMap();
                    menuItemDirectionsFrom.Enabled = this.ctrlSearchResults.CanMap();
                    menuItemMap.Enabled = this.ctrlSearchResults.CanMap();
                    menuItemDial.Enabled = this.ctrlSearchResults.CanDial();

                    menuItemDirectionsTo2.Enabled = this.ctrlSearchResults.CanMap();
                    menuItemDirectionsFrom2.Enabled = this.ctrlSearchResults.CanMap();
                    menuItemMap2.Enabled = this.ctrlSearchResults.CanMap();
                    menuItemDial2.Enabled = this.ctrlSearchResults.CanDial();
                    break;
            }

        }

        /// <summary>
        /// Runs on the worker thread started in MainForm_Closing. It writes the field cache, then
        /// the history, then the entry control's values.
        /// </summary>
        private void SaveHistory()
        {
            RenderedFieldCache.Instance.SaveToCache();
            History.Instance.SaveToCache();

            this.dcDirectoriesEntry.SaveControlValues();
        }

        #region Menu event handlers

        private void menuExportToContacts_Click(object sender, System.EventArgs e)
        {
            ctrlSearchResults.ExportToContacts();
        }
        
        private void menuDial_Click(object sender, System.EventArgs e)
        {
            ctrlSearchResults.Dial();
        }

        private void menuMap_Click(object sender, System.EventArgs e)
        {
            ctrlSearchResults.Map();
        }

        private void menuMapAll_Click( object sender, EventArgs e )
        {
            this.ctrlSearchResults.MapAll();
        }

        private void menuItemDirectionsTo_Click(object sender, System.EventArgs e)
        {
            ctrlSearchResults.Route(true);
        }

        private void menuItemDirectionsFrom_Click(object sender, System.EventArgs e)
        {
            ctrlSearchResults.Route(false);
        }

        /// <summary>
        /// Previous Results. From directory entry it reopens the results held in
        /// Four11Settings.Proxy, or reports that none exist. From the dictionary front page it
        /// opens DictionaryDetail, which reloads its control. Other views do nothing.
        /// </summary>
        private void menuItemPrevResults_Click(object sender, System.EventArgs e)
        {
            if (this.ViewType == ViewTypes.DirectoriesEntry)
            {
                if (Four11Settings.Proxy.Results.Count == 0)
                {
                    MessageBox.Show(Strings.NoPreviousResultsExist);
                    return;
                }

                ctrlSearchResults.Reset();
                this.vType = ViewTypes.DirectoriesDetail;
            }
            else if (this.ViewType == ViewTypes.DictionaryFrontPage)
            {
                this.vType = ViewTypes.DictionaryDetail;
            }
        }

        private void menuItemAbout_Click(object sender, System.EventArgs e) 
        {
            RalleNix.Forms.AboutForm aboutForm = new RalleNix.Forms.AboutForm();
            aboutForm.ShowDialog();
            // Make the window active again
            this.Activate();
        }

        /// <summary>
        /// Ignored while a request runs. Otherwise ViewType is set to PageOne directly, so
        /// MainForm_Closing closes the form instead of walking the history.
        /// </summary>
        private void menuPageOne_Click(object sender, System.EventArgs e) 
        {
            if (this.ProxyControl != null)
                return;

            ViewType = ViewTypes.PageOne;
            this.Close();
        }

        private void menuHelp411_Click(object sender, EventArgs e)
        {
            Utility.ShowHelp("411.htm");
        }

        private void menuHelpDictionary_Click(object sender, EventArgs e)
        {
            Utility.ShowHelp("dictionary.htm");
        }

        /// <summary>
        /// After the settings dialog, the command bar shows only if the toolbar is on and the
        /// current view put items on it, so views such as DictionaryDetail keep it hidden. The
        /// entry control then refreshes its zip code fields.
        /// </summary>
        private void menuItemSettings_Click(object sender, System.EventArgs e) 
        {
            RalleNix.Forms.ExpressSettingsForm expressSettingsForm = new RalleNix.Forms.ExpressSettingsForm();
            expressSettingsForm.ShowDialog();
            // Make the window active again
            this.Activate();

            if (ExpressSettings.ShowToolbar && this.CommandBar.CmdBarItems.Count > 0)
                this.CommandBar.Visible = true;
            else
                this.CommandBar.Visible = false;

            this.dcDirectoriesEntry.UpdateZipCodeFields();
        }

        private void menuItemLastEntries_Click(object sender, System.EventArgs e)
        {
            this.dcDirectoriesEntry.RestoreLastEntries();
        }
        
        private void menuItemClearHistory_Click(object sender, System.EventArgs e)
        {
            this.dcDirectoriesEntry.ClearHistory();
        }

        private void menuItemClearEntires_Click(object sender, System.EventArgs e)
        {
            this.dcDirectoriesEntry.ClearView();
        }
        
        /// <summary>
        /// What Search does depends on the view. In DirectoriesEntry, when the entry control's
        /// InitializeProxy returns true, the shared Four11Settings.Proxy runs under a progress
        /// control. In DictionaryFrontPage, an empty word does nothing; a cached word copies its
        /// history item to the settings and opens the detail without a request; otherwise a new
        /// request for the word starts and the word is stored in DictionarySettings.SearchWord. In
        /// DictionaryDetail, the control's Action runs only in the Index tab.
        /// </summary>
        private void menuSearch_Click(object sender, System.EventArgs e) 
        {
            // See if a proxy request is already occurring
            if (this.ProxyControl != null)
                return;

            if (this.ViewType == ViewTypes.DirectoriesEntry)
            {
                if (dcDirectoriesEntry.InitializeProxy())
                {
                    ProxyControl = new ProxyServerProgressControl(Four11Settings.Proxy);

                    if (ProxyControl != null)
                    {
                        ProxyControl.ProxyRequestCompleted += new ProxyRequestCompleted(ProxyControl_411ProxyRequestCompleted);
                        ProxyControl.Dock = DockStyle.Bottom;
                        this.Controls.Add(ProxyControl);
                    }
                }
            }
            else if (this.ViewType == ViewTypes.DictionaryFrontPage)
            {
                if (dictionaryFrontPage.SearchWord.Length > 0)
                {
                    if (this.dictionaryFrontPage.IsCachedSearch())
                    {
                        this.dictionaryFrontPage.historyItem.CopyToSettings();
                        this.vType = ViewTypes.DictionaryDetail;
                        return;
                    }

                    DictionaryProxyServer proxyServer;
                    proxyServer = new DictionaryProxyServer();

                    if (proxyServer != null)
                    {
                        proxyServer.Word = dictionaryFrontPage.SearchWord;
                        DictionarySettings.SearchWord = proxyServer.Word;
                        ProxyControl = new ProxyServerProgressControl(proxyServer);

                        if (ProxyControl != null)
                        {
                            ProxyControl.ProxyRequestCompleted += new ProxyRequestCompleted(ProxyControl_DictionaryProxyRequestCompleted);
                            ProxyControl.Dock = DockStyle.Bottom;
                            this.Controls.Add(ProxyControl);
                        }
                    }
                }
            }
            else if (this.ViewType == ViewTypes.DictionaryDetail)
            {
                if (dictionaryDetailControl.ViewType == DictionaryDetailControl.ViewTypes.Index)
                {
                    dictionaryDetailControl.Action();
                }
            }
        }

        /// <summary>
        /// Back is a close request; MainForm_Closing turns it into a step back through the history.
        /// </summary>
        private void menuItemBack_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// SetIndex takes 0 here, 1 in menuThesaurus_Click and 2 in menuIndex_Click;
        /// menuDictionaryResultsPopup_Popup reads the same values from simpleSelector.Index to tick
        /// the matching items.
        /// </summary>
        private void menuDictionary_Click(object sender, EventArgs e)
        {
            this.dictionaryDetailControl.SetIndex(0);
        }

        private void menuThesaurus_Click(object sender, EventArgs e)
        {
            this.dictionaryDetailControl.SetIndex(1);
        }

        private void menuIndex_Click(object sender, EventArgs e)
        {
            this.dictionaryDetailControl.SetIndex(2);
        }

        /// <summary>
        /// Shared Popup handler of the dictionary results menus. All three copies of each tab item
        /// are cleared, then the three copies matching the control's current index are ticked. Any
        /// index other than 0, 1 or 2 leaves all of them unticked.
        /// </summary>
        private void menuDictionaryResultsPopup_Popup(object sender, EventArgs e)
        {
            this.menuDictionary.Checked = false;
            this.menuDictionary1.Checked = false;
            this.menuDictionary2.Checked = false;

            this.menuThesaurus.Checked = false;
            this.menuThesaurus1.Checked = false;
            this.menuThesaurus2.Checked = false;

            this.menuIndex.Checked = false;
            this.menuIndex1.Checked = false;
            this.menuIndex2.Checked = false;

            switch (this.dictionaryDetailControl.simpleSelector.Index)
            {
                case 0:
                    this.menuDictionary.Checked = true;
                    this.menuDictionary1.Checked = true;
                    this.menuDictionary2.Checked = true;
                    break;
                case 1:
                    this.menuThesaurus.Checked = true;
                    this.menuThesaurus1.Checked = true;
                    this.menuThesaurus2.Checked = true;
                    break;
                case 2:
                    this.menuIndex.Checked = true;
                    this.menuIndex1.Checked = true;
                    this.menuIndex2.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// Pushes Pronunciation through vType, so Back returns to the dictionary detail.
        /// </summary>
        private void menuPronunciation_Click_1(object sender, System.EventArgs e)
        {
            this.vType = ViewTypes.Pronunciation;
        }

        /// <summary>
        /// Opens the channel purchase dialog. The alias comes from Entrytype: NOAD while it is
        /// still DirectoriesEntry, which happens only when the constructor got an entryLocation
        /// other than 0, 1 or 2, and 411 in every other case. Both purchase menu items are
        /// refreshed afterwards. Any exception is caught and ignored.
        /// </summary>
        private void menuItemPurchase_Click(object sender, EventArgs e)
        {
            RalleNix.Forms.PurchaseForm purchaseForm = new RalleNix.Forms.PurchaseForm();
            purchaseForm.FormPurchaseMode = RalleNix.Forms.PurchaseForm.PurchaseMode.Channels;

            try
            {
                if (Entrytype == ViewTypes.DirectoriesEntry)
                {
                    purchaseForm.Alias = "NOAD";
                }
                else
                {
                    purchaseForm.Alias = "411";
                }

                purchaseForm.ShowDialog();

                Utility.ManagePurchaseMenuItem(menu411Purchase, "411");
                Utility.ManagePurchaseMenuItem(menuNOADPurchase, "NOAD");

                base.Activate();
            }
            catch
            {
                // Fail silently 
            }
        }

        /// <summary>
        /// Moves only when the guide allows it, so the first and last pages act as bounds;
        /// menuItemNextPage_Click does the same going forward.
        /// </summary>
        private void menuItemPreviousPage_Click(object sender, EventArgs e)
        {
            if (this.pronunciationGuideControl.CanMovePrev())
            {
                this.pronunciationGuideControl.MovePrevious();
            }
        }

        private void menuItemNextPage_Click(object sender, EventArgs e)
        {
            if (this.pronunciationGuideControl.CanMoveNext())
            {
                this.pronunciationGuideControl.MoveNext();
            }
        }

        #endregion

        /// <summary>
        /// Runs only when ExpressSettings.ShowBannerAds is on; otherwise the banner keeps its
        /// current state. The cache is rewound, then GetNextBannerAd is read until it returns null,
        /// collecting every ad. With at least one ad, the list is loaded and the ticker is started
        /// and shown; with none, the banner is hidden.
        /// </summary>
        private void UpdateAdBanner()
        {
            if (ExpressSettings.ShowBannerAds)
            {
                // Get all the ads for this channel
                List<ISupportGetTickerText> listOfItems = new List<ISupportGetTickerText>();
                AdvertisingItem ad = new AdvertisingItem();

                AdvertisingCache.ResetBannerAds();
                while ((ad = AdvertisingCache.GetNextBannerAd()) != null)
                {
                    listOfItems.Add(ad);
                }

                // If we have ads, set the list of string and start the ticker
                if (listOfItems.Count > 0)
                {
                    this.AdsBanner.LoadMessageList(listOfItems, true);
                    this.AdsBanner.Start();
                    this.AdsBanner.Visible = true;
                }
                else // We have no ads from the server yet, so just hide the ticker control
                {
                    this.AdsBanner.Visible = false;
                }
            }
        }

        /// <summary>
        /// Runs the clicked ad's action. When the action reports exit, ViewType becomes Extras so
        /// MainForm_Closing closes the form; otherwise this form is activated again.
        /// </summary>
        private void AdsBanner_EventTickerClicked(object sender, object key)
        {
            AdvertisingItem item = key as AdvertisingItem;

            if (item != null)
            {
                bool bExit = false;
                item.Action(out bExit);

                if (bExit)
                {
                    this.ViewType = ViewTypes.Extras;
                    this.Close();
                    return;
                }
                
                this.Activate();
            }
        }

        /// <summary>
        /// Counts an impression each time the ticker moves to an ad.
        /// </summary>
        private void AdsBanner_EventTickerChanged(object sender, object key)
        {
            AdvertisingItem item = key as AdvertisingItem;

            if (item != null)
            {
                item.Impression();
            }
        }

        /// <summary>
        /// Keeps Configuration.IsAppActive in step with this form's activation; MainForm_Deactivate
        /// clears it.
        /// </summary>
        private void MainForm_Activated(object sender, EventArgs e)
        {
            Configuration.IsAppActive = true;
        }

        private void MainForm_Deactivate(object sender, EventArgs e)
        {
            Configuration.IsAppActive = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		#region Windows Forms Designer generated code
		/// <summary>
		/// Required method for Designer support -do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.mainMenu411 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menu411Purchase = new System.Windows.Forms.MenuItem();
            this.menuItemSettings = new System.Windows.Forms.MenuItem();
            this.menuItemAbout = new System.Windows.Forms.MenuItem();
            this.menuHelp411 = new System.Windows.Forms.MenuItem();
            this.rlDirectoriesFrontPage = new RalleNix.Controls.RenderedListControl();
            this.rlFrontPage = new RalleNix.Controls.RenderedListControl();
            this.CommandBar = new RalleNix.Controls.TuxedoCommandBar();
            this.tuxedoTitleBar1 = new RalleNix.Controls.TuxedoTitleBar();
            this.panel1 = new System.Windows.Forms.Panel();
            this.ctrlSearchResults = new Answers.Controls.SearchResultsControl();
            this.pronunciationGuideControl = new Answers.Controls.PronunciationGuideControl();
            this.dictionaryDetailControl = new Answers.Controls.DictionaryDetailControl();
            this.dcDirectoriesEntry = new Answers.Controls.DirectoriesControl();
            this.dictionaryFrontPage = new Answers.Controls.DictionaryFrontPageControl();
            this.AdsBanner = new RalleNix.Controls.VerticalTickerControl();
            this.mainMenuDirectoryResults = new System.Windows.Forms.MainMenu();
            this.menuBack3 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuMapAll = new System.Windows.Forms.MenuItem();
            this.menuItem20 = new System.Windows.Forms.MenuItem();
            this.menuItemDial = new System.Windows.Forms.MenuItem();
            this.menuAddToContacts = new System.Windows.Forms.MenuItem();
            this.menuItemMap = new System.Windows.Forms.MenuItem();
            this.menuItemDirectionsTo = new System.Windows.Forms.MenuItem();
            this.menuItemDirectionsFrom = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuRsltPageOne = new System.Windows.Forms.MenuItem();
            this.mainMenuDictionary = new System.Windows.Forms.MainMenu();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.menuNOADPurchase = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.menuItem8 = new System.Windows.Forms.MenuItem();
            this.menuAboutDictionary = new System.Windows.Forms.MenuItem();
            this.menuHelpDictionary = new System.Windows.Forms.MenuItem();
            this.mainMenuDictionaryResultsThesaurus = new System.Windows.Forms.MainMenu();
            this.menuBack = new System.Windows.Forms.MenuItem();
            this.menuDictionaryResultsPopup = new System.Windows.Forms.MenuItem();
            this.menuDictionary = new System.Windows.Forms.MenuItem();
            this.menuThesaurus = new System.Windows.Forms.MenuItem();
            this.menuIndex = new System.Windows.Forms.MenuItem();
            this.menuItem18 = new System.Windows.Forms.MenuItem();
            this.menuItem11 = new System.Windows.Forms.MenuItem();
            this.menuItemSettings2 = new System.Windows.Forms.MenuItem();
            this.menuItem14 = new System.Windows.Forms.MenuItem();
            this.menuItem15 = new System.Windows.Forms.MenuItem();
            this.mainMenuApp = new System.Windows.Forms.MainMenu();
            this.menuBack2 = new System.Windows.Forms.MenuItem();
            this.menuItem10 = new System.Windows.Forms.MenuItem();
            this.menuItemSearch = new System.Windows.Forms.MenuItem();
            this.menuItem22 = new System.Windows.Forms.MenuItem();
            this.menuItemPreviousResults = new System.Windows.Forms.MenuItem();
            this.menuItemLastEntries = new System.Windows.Forms.MenuItem();
            this.menuItemClearEntires = new System.Windows.Forms.MenuItem();
            this.menuItemClearHistory = new System.Windows.Forms.MenuItem();
            this.menuItem49 = new System.Windows.Forms.MenuItem();
            this.menuItemPageOne2 = new System.Windows.Forms.MenuItem();
            this.menuItemExpressSettings = new System.Windows.Forms.MenuItem();
            this.menuItemAbout2 = new System.Windows.Forms.MenuItem();
            this.menuItemHelp = new System.Windows.Forms.MenuItem();
            this.mainMenuDictionaryResultsDefinition = new System.Windows.Forms.MainMenu();
            this.menuItem13 = new System.Windows.Forms.MenuItem();
            this.menuItem16 = new System.Windows.Forms.MenuItem();
            this.menuPronunciation = new System.Windows.Forms.MenuItem();
            this.menuItem19 = new System.Windows.Forms.MenuItem();
            this.menuDictionary1 = new System.Windows.Forms.MenuItem();
            this.menuThesaurus1 = new System.Windows.Forms.MenuItem();
            this.menuIndex1 = new System.Windows.Forms.MenuItem();
            this.menuItem23 = new System.Windows.Forms.MenuItem();
            this.menuItem24 = new System.Windows.Forms.MenuItem();
            this.menuItem25 = new System.Windows.Forms.MenuItem();
            this.menuItem26 = new System.Windows.Forms.MenuItem();
            this.menuItem27 = new System.Windows.Forms.MenuItem();
            this.mainMenuDictionaryResultsIndex = new System.Windows.Forms.MainMenu();
            this.menuItem12 = new System.Windows.Forms.MenuItem();
            this.menuItem17 = new System.Windows.Forms.MenuItem();
            this.menuItem36 = new System.Windows.Forms.MenuItem();
            this.menuItem37 = new System.Windows.Forms.MenuItem();
            this.menuDictionary2 = new System.Windows.Forms.MenuItem();
            this.menuThesaurus2 = new System.Windows.Forms.MenuItem();
            this.menuIndex2 = new System.Windows.Forms.MenuItem();
            this.menuItem31 = new System.Windows.Forms.MenuItem();
            this.menuItem32 = new System.Windows.Forms.MenuItem();
            this.menuItem33 = new System.Windows.Forms.MenuItem();
            this.menuItem34 = new System.Windows.Forms.MenuItem();
            this.menuItem35 = new System.Windows.Forms.MenuItem();
            this.mainMenuPronunciationGuide = new System.Windows.Forms.MainMenu();
            this.menuItemPG_Back = new System.Windows.Forms.MenuItem();
            this.menuItem21 = new System.Windows.Forms.MenuItem();
            this.menuItemPreviousPage = new System.Windows.Forms.MenuItem();
            this.menuItemNextPage = new System.Windows.Forms.MenuItem();
            this.menuItem39 = new System.Windows.Forms.MenuItem();
            this.menuItemPG_PageOne = new System.Windows.Forms.MenuItem();
            this.menuItemPG_ExpressSettings = new System.Windows.Forms.MenuItem();
            this.menuItemPG_About = new System.Windows.Forms.MenuItem();
            this.menuItemPG_Help = new System.Windows.Forms.MenuItem();
            this.mainMenuFrontPage = new System.Windows.Forms.MainMenu();
            this.menuItem29 = new System.Windows.Forms.MenuItem();
            this.menuItem30 = new System.Windows.Forms.MenuItem();
            this.menuItem40 = new System.Windows.Forms.MenuItem();
            this.menuItem41 = new System.Windows.Forms.MenuItem();
            this.menuItem42 = new System.Windows.Forms.MenuItem();
            this.mainMenuDirectoryResults2 = new System.Windows.Forms.MainMenu();
            this.menuItem9 = new System.Windows.Forms.MenuItem();
            this.menuItem43 = new System.Windows.Forms.MenuItem();
            this.menuItemDial2 = new System.Windows.Forms.MenuItem();
            this.menuItem47 = new System.Windows.Forms.MenuItem();
            this.menuItemMap2 = new System.Windows.Forms.MenuItem();
            this.menuItemDirectionsTo2 = new System.Windows.Forms.MenuItem();
            this.menuItemDirectionsFrom2 = new System.Windows.Forms.MenuItem();
            this.menuItem52 = new System.Windows.Forms.MenuItem();
            this.menuItem54 = new System.Windows.Forms.MenuItem();
            this.mainMenuPurchase = new System.Windows.Forms.MainMenu();
            this.menuItem28 = new System.Windows.Forms.MenuItem();
            this.menuItem44 = new System.Windows.Forms.MenuItem();
            this.menuItemPurchase = new System.Windows.Forms.MenuItem();
            this.menuItem53 = new System.Windows.Forms.MenuItem();
            this.menuItem61 = new System.Windows.Forms.MenuItem();
            this.menuItemBack = new System.Windows.Forms.MenuItem();
            this.menuItem55 = new System.Windows.Forms.MenuItem();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu411
            // 
            this.mainMenu411.MenuItems.Add(this.menuItem1);
            this.mainMenu411.MenuItems.Add(this.menuItem3);
            // 
            // menuItem1
            // 
            this.menuItem1.Click += new System.EventHandler(this.menuItemBack_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.MenuItems.Add(this.menu411Purchase);
            this.menuItem3.MenuItems.Add(this.menuItemSettings);
            this.menuItem3.MenuItems.Add(this.menuItemAbout);
            this.menuItem3.MenuItems.Add(this.menuHelp411);
            // 
            // menu411Purchase
            // 
            this.menu411Purchase.Click += new System.EventHandler(this.menuItemPurchase_Click);
            // 
            // menuItemSettings
            // 
            this.menuItemSettings.Click += new System.EventHandler(this.menuItemSettings_Click);
            // 
            // menuItemAbout
            // 
            this.menuItemAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
            // 
            // menuHelp411
            // 
            this.menuHelp411.Click += new System.EventHandler(this.menuHelp411_Click);
            // 
            // rlDirectoriesFrontPage
            // 
            this.rlDirectoriesFrontPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rlDirectoriesFrontPage.Location = new System.Drawing.Point(0, 56);
            this.rlDirectoriesFrontPage.Name = "rlDirectoriesFrontPage";
            this.rlDirectoriesFrontPage.Size = new System.Drawing.Size(240, 218);
            this.rlDirectoriesFrontPage.TabIndex = 3;
            // 
            // rlFrontPage
            // 
            this.rlFrontPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rlFrontPage.Location = new System.Drawing.Point(0, 56);
            this.rlFrontPage.Name = "rlFrontPage";
            this.rlFrontPage.Size = new System.Drawing.Size(240, 218);
            this.rlFrontPage.TabIndex = 2;
            // 
            // CommandBar
            // 
            this.CommandBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.CommandBar.Location = new System.Drawing.Point(0, 274);
            this.CommandBar.Name = "CommandBar";
            this.CommandBar.Size = new System.Drawing.Size(240, 20);
            this.CommandBar.TabIndex = 1;
            // 
            // tuxedoTitleBar1
            // 
            this.tuxedoTitleBar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tuxedoTitleBar1.Location = new System.Drawing.Point(0, 0);
            this.tuxedoTitleBar1.Name = "tuxedoTitleBar1";
            this.tuxedoTitleBar1.Size = new System.Drawing.Size(240, 30);
            this.tuxedoTitleBar1.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.ctrlSearchResults);
            this.panel1.Controls.Add(this.pronunciationGuideControl);
            this.panel1.Controls.Add(this.rlDirectoriesFrontPage);
            this.panel1.Controls.Add(this.rlFrontPage);
            this.panel1.Controls.Add(this.dictionaryDetailControl);
            this.panel1.Controls.Add(this.dcDirectoriesEntry);
            this.panel1.Controls.Add(this.dictionaryFrontPage);
            this.panel1.Controls.Add(this.AdsBanner);
            this.panel1.Controls.Add(this.tuxedoTitleBar1);
            this.panel1.Controls.Add(this.CommandBar);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(240, 294);
            // 
            // ctrlSearchResults
            // 
            this.ctrlSearchResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrlSearchResults.Location = new System.Drawing.Point(0, 56);
            this.ctrlSearchResults.Name = "ctrlSearchResults";
            this.ctrlSearchResults.Size = new System.Drawing.Size(240, 218);
            this.ctrlSearchResults.TabIndex = 10;
            // 
            // pronunciationGuideControl
            // 
            this.pronunciationGuideControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pronunciationGuideControl.Location = new System.Drawing.Point(0, 56);
            this.pronunciationGuideControl.Name = "pronunciationGuideControl";
            this.pronunciationGuideControl.Size = new System.Drawing.Size(240, 218);
            this.pronunciationGuideControl.TabIndex = 8;
            // 
            // dictionaryDetailControl
            // 
            this.dictionaryDetailControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dictionaryDetailControl.Location = new System.Drawing.Point(0, 56);
            this.dictionaryDetailControl.Name = "dictionaryDetailControl";
            this.dictionaryDetailControl.Size = new System.Drawing.Size(240, 218);
            this.dictionaryDetailControl.TabIndex = 7;
            // 
            // dcDirectoriesEntry
            // 
            this.dcDirectoriesEntry.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dcDirectoriesEntry.Location = new System.Drawing.Point(0, 56);
            this.dcDirectoriesEntry.Name = "dcDirectoriesEntry";
            this.dcDirectoriesEntry.Size = new System.Drawing.Size(240, 218);
            this.dcDirectoriesEntry.TabIndex = 4;
            // 
            // dictionaryFrontPage
            // 
            this.dictionaryFrontPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dictionaryFrontPage.Location = new System.Drawing.Point(0, 56);
            this.dictionaryFrontPage.Name = "dictionaryFrontPage";
            this.dictionaryFrontPage.Size = new System.Drawing.Size(240, 218);
            this.dictionaryFrontPage.TabIndex = 6;
            // 
            // AdsBanner
            // 
            this.AdsBanner.Dock = System.Windows.Forms.DockStyle.Top;
            this.AdsBanner.Location = new System.Drawing.Point(0, 30);
            this.AdsBanner.Name = "AdsBanner";
            this.AdsBanner.Size = new System.Drawing.Size(240, 26);
            this.AdsBanner.TabIndex = 9;
            // 
            // mainMenuDirectoryResults
            // 
            this.mainMenuDirectoryResults.MenuItems.Add(this.menuBack3);
            this.mainMenuDirectoryResults.MenuItems.Add(this.menuItem2);
            // 
            // menuBack3
            // 
            this.menuBack3.Click += new System.EventHandler(this.menuItemBack_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.MenuItems.Add(this.menuMapAll);
            this.menuItem2.MenuItems.Add(this.menuItem20);
            this.menuItem2.MenuItems.Add(this.menuItemDial);
            this.menuItem2.MenuItems.Add(this.menuAddToContacts);
            this.menuItem2.MenuItems.Add(this.menuItemMap);
            this.menuItem2.MenuItems.Add(this.menuItemDirectionsTo);
            this.menuItem2.MenuItems.Add(this.menuItemDirectionsFrom);
            this.menuItem2.MenuItems.Add(this.menuItem4);
            this.menuItem2.MenuItems.Add(this.menuRsltPageOne);
            // 
            // menuMapAll
            // 
            this.menuMapAll.Click += new System.EventHandler(this.menuMapAll_Click);
            // 
            // menuItem20
            // 
            this.menuItem20.Text = "-";
            // 
            // menuItemDial
            // 
            this.menuItemDial.Click += new System.EventHandler(this.menuDial_Click);
            // 
            // menuAddToContacts
            // 
            this.menuAddToContacts.Click += new System.EventHandler(this.menuExportToContacts_Click);
            // 
            // menuItemMap
            // 
            this.menuItemMap.Click += new System.EventHandler(this.menuMap_Click);
            // 
            // menuItemDirectionsTo
            // 
            this.menuItemDirectionsTo.Click += new System.EventHandler(this.menuItemDirectionsTo_Click);
            // 
            // menuItemDirectionsFrom
            // 
            this.menuItemDirectionsFrom.Click += new System.EventHandler(this.menuItemDirectionsFrom_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Text = "-";
            // 
            // menuRsltPageOne
            // 
            this.menuRsltPageOne.Click += new System.EventHandler(this.menuPageOne_Click);
            // 
            // mainMenuDictionary
            // 
            this.mainMenuDictionary.MenuItems.Add(this.menuItem5);
            this.mainMenuDictionary.MenuItems.Add(this.menuItem6);
            // 
            // menuItem5
            // 
            this.menuItem5.Click += new System.EventHandler(this.menuSearch_Click);
            // 
            // menuItem6
            // 
            this.menuItem6.MenuItems.Add(this.menuItemBack);
            this.menuItem6.MenuItems.Add(this.menuNOADPurchase);
            this.menuItem6.MenuItems.Add(this.menuItem55);
            this.menuItem6.MenuItems.Add(this.menuItem7);
            this.menuItem6.MenuItems.Add(this.menuItem8);
            this.menuItem6.MenuItems.Add(this.menuAboutDictionary);
            this.menuItem6.MenuItems.Add(this.menuHelpDictionary);
            // 
            // menuNOADPurchase
            // 
            this.menuNOADPurchase.Click += new System.EventHandler(this.menuItemPurchase_Click);
            // 
            // menuItem7
            // 
            this.menuItem7.Click += new System.EventHandler(this.menuPageOne_Click);
            // 
            // menuItem8
            // 
            this.menuItem8.Click += new System.EventHandler(this.menuItemSettings_Click);
            // 
            // menuAboutDictionary
            // 
            this.menuAboutDictionary.Click += new System.EventHandler(this.menuItemAbout_Click);
            // 
            // menuHelpDictionary
            // 
            this.menuHelpDictionary.Click += new System.EventHandler(this.menuHelpDictionary_Click);
            // 
            // mainMenuDictionaryResultsThesaurus
            // 
            this.mainMenuDictionaryResultsThesaurus.MenuItems.Add(this.menuBack);
            this.mainMenuDictionaryResultsThesaurus.MenuItems.Add(this.menuDictionaryResultsPopup);
            // 
            // menuBack
            // 
            this.menuBack.Click += new System.EventHandler(this.menuItemBack_Click);
            // 
            // menuDictionaryResultsPopup
            // 
            this.menuDictionaryResultsPopup.MenuItems.Add(this.menuDictionary);
            this.menuDictionaryResultsPopup.MenuItems.Add(this.menuThesaurus);
            this.menuDictionaryResultsPopup.MenuItems.Add(this.menuIndex);
            this.menuDictionaryResultsPopup.MenuItems.Add(this.menuItem18);
            this.menuDictionaryResultsPopup.MenuItems.Add(this.menuItem11);
            this.menuDictionaryResultsPopup.MenuItems.Add(this.menuItemSettings2);
            this.menuDictionaryResultsPopup.MenuItems.Add(this.menuItem14);
            this.menuDictionaryResultsPopup.MenuItems.Add(this.menuItem15);
            this.menuDictionaryResultsPopup.Popup += new System.EventHandler(this.menuDictionaryResultsPopup_Popup);
            // 
            // menuDictionary
            // 
            this.menuDictionary.Click += new System.EventHandler(this.menuDictionary_Click);
            // 
            // menuThesaurus
            // 
            this.menuThesaurus.Click += new System.EventHandler(this.menuThesaurus_Click);
            // 
            // menuIndex
            // 
            this.menuIndex.Click += new System.EventHandler(this.menuIndex_Click);
            // 
            // menuItem18
            // 
            this.menuItem18.Text = "-";
            // 
            // menuItem11
            // 
            this.menuItem11.Click += new System.EventHandler(this.menuPageOne_Click);
            // 
            // menuItemSettings2
            // 
            this.menuItemSettings2.Click += new System.EventHandler(this.menuItemSettings_Click);
            // 
            // menuItem14
            // 
            this.menuItem14.Click += new System.EventHandler(this.menuItemAbout_Click);
            // 
            // menuItem15
            // 
            this.menuItem15.Click += new System.EventHandler(this.menuHelpDictionary_Click);
            // 
            // mainMenuApp
            // 
            this.mainMenuApp.MenuItems.Add(this.menuBack2);
            this.mainMenuApp.MenuItems.Add(this.menuItem10);
            // 
            // menuBack2
            // 
            this.menuBack2.Click += new System.EventHandler(this.menuItemBack_Click);
            // 
            // menuItem10
            // 
            this.menuItem10.MenuItems.Add(this.menuItemSearch);
            this.menuItem10.MenuItems.Add(this.menuItem22);
            this.menuItem10.MenuItems.Add(this.menuItemPreviousResults);
            this.menuItem10.MenuItems.Add(this.menuItemLastEntries);
            this.menuItem10.MenuItems.Add(this.menuItemClearEntires);
            this.menuItem10.MenuItems.Add(this.menuItemClearHistory);
            this.menuItem10.MenuItems.Add(this.menuItem49);
            this.menuItem10.MenuItems.Add(this.menuItemPageOne2);
            this.menuItem10.MenuItems.Add(this.menuItemExpressSettings);
            this.menuItem10.MenuItems.Add(this.menuItemAbout2);
            this.menuItem10.MenuItems.Add(this.menuItemHelp);
            // 
            // menuItemSearch
            // 
            this.menuItemSearch.Click += new System.EventHandler(this.menuSearch_Click);
            // 
            // menuItem22
            // 
            this.menuItem22.Text = "-";
            // 
            // menuItemPreviousResults
            // 
            this.menuItemPreviousResults.Click += new System.EventHandler(this.menuItemPrevResults_Click);
            // 
            // menuItemLastEntries
            // 
            this.menuItemLastEntries.Click += new System.EventHandler(this.menuItemLastEntries_Click);
            // 
            // menuItemClearEntires
            // 
            this.menuItemClearEntires.Click += new System.EventHandler(this.menuItemClearEntires_Click);
            // 
            // menuItemClearHistory
            // 
            this.menuItemClearHistory.Click += new System.EventHandler(this.menuItemClearHistory_Click);
            // 
            // menuItem49
            // 
            this.menuItem49.Text = "-";
            // 
            // menuItemPageOne2
            // 
            this.menuItemPageOne2.Click += new System.EventHandler(this.menuPageOne_Click);
            // 
            // menuItemExpressSettings
            // 
            this.menuItemExpressSettings.Click += new System.EventHandler(this.menuItemSettings_Click);
            // 
            // menuItemAbout2
            // 
            this.menuItemAbout2.Click += new System.EventHandler(this.menuItemAbout_Click);
            // 
            // menuItemHelp
            // 
            this.menuItemHelp.Click += new System.EventHandler(this.menuHelp411_Click);
            // 
            // mainMenuDictionaryResultsDefinition
            // 
            this.mainMenuDictionaryResultsDefinition.MenuItems.Add(this.menuItem13);
            this.mainMenuDictionaryResultsDefinition.MenuItems.Add(this.menuItem16);
            // 
            // menuItem13
            // 
            this.menuItem13.Click += new System.EventHandler(this.menuItemBack_Click);
            // 
            // menuItem16
            // 
            this.menuItem16.MenuItems.Add(this.menuPronunciation);
            this.menuItem16.MenuItems.Add(this.menuItem19);
            this.menuItem16.MenuItems.Add(this.menuDictionary1);
            this.menuItem16.MenuItems.Add(this.menuThesaurus1);
            this.menuItem16.MenuItems.Add(this.menuIndex1);
            this.menuItem16.MenuItems.Add(this.menuItem23);
            this.menuItem16.MenuItems.Add(this.menuItem24);
            this.menuItem16.MenuItems.Add(this.menuItem25);
            this.menuItem16.MenuItems.Add(this.menuItem26);
            this.menuItem16.MenuItems.Add(this.menuItem27);
            this.menuItem16.Popup += new System.EventHandler(this.menuDictionaryResultsPopup_Popup);
            // 
            // menuPronunciation
            // 
            this.menuPronunciation.Click += new System.EventHandler(this.menuPronunciation_Click_1);
            // 
            // menuItem19
            // 
            this.menuItem19.Text = "-";
            // 
            // menuDictionary1
            // 
            this.menuDictionary1.Click += new System.EventHandler(this.menuDictionary_Click);
            // 
            // menuThesaurus1
            // 
            this.menuThesaurus1.Click += new System.EventHandler(this.menuThesaurus_Click);
            // 
            // menuIndex1
            // 
            this.menuIndex1.Click += new System.EventHandler(this.menuIndex_Click);
            // 
            // menuItem23
            // 
            this.menuItem23.Text = "-";
            // 
            // menuItem24
            // 
            this.menuItem24.Click += new System.EventHandler(this.menuPageOne_Click);
            // 
            // menuItem25
            // 
            this.menuItem25.Click += new System.EventHandler(this.menuItemSettings_Click);
            // 
            // menuItem26
            // 
            this.menuItem26.Click += new System.EventHandler(this.menuItemAbout_Click);
            // 
            // menuItem27
            // 
            this.menuItem27.Click += new System.EventHandler(this.menuHelpDictionary_Click);
            // 
            // mainMenuDictionaryResultsIndex
            // 
            this.mainMenuDictionaryResultsIndex.MenuItems.Add(this.menuItem12);
            this.mainMenuDictionaryResultsIndex.MenuItems.Add(this.menuItem17);
            // 
            // menuItem12
            // 
            this.menuItem12.Click += new System.EventHandler(this.menuSearch_Click);
            // 
            // menuItem17
            // 
            this.menuItem17.MenuItems.Add(this.menuItem36);
            this.menuItem17.MenuItems.Add(this.menuItem37);
            this.menuItem17.MenuItems.Add(this.menuDictionary2);
            this.menuItem17.MenuItems.Add(this.menuThesaurus2);
            this.menuItem17.MenuItems.Add(this.menuIndex2);
            this.menuItem17.MenuItems.Add(this.menuItem31);
            this.menuItem17.MenuItems.Add(this.menuItem32);
            this.menuItem17.MenuItems.Add(this.menuItem33);
            this.menuItem17.MenuItems.Add(this.menuItem34);
            this.menuItem17.MenuItems.Add(this.menuItem35);
            this.menuItem17.Popup += new System.EventHandler(this.menuDictionaryResultsPopup_Popup);
            // 
            // menuItem36
            // 
            this.menuItem36.Click += new System.EventHandler(this.menuItemBack_Click);
            // 
            // menuItem37
            // 
            this.menuItem37.Text = "-";
            // 
            // menuDictionary2
            // 
            this.menuDictionary2.Click += new System.EventHandler(this.menuDictionary_Click);
            // 
            // menuThesaurus2
            // 
            this.menuThesaurus2.Click += new System.EventHandler(this.menuThesaurus_Click);
            // 
            // menuIndex2
            // 
            this.menuIndex2.Click += new System.EventHandler(this.menuIndex_Click);
            // 
            // menuItem31
            // 
            this.menuItem31.Text = "-";
            // 
            // menuItem32
            // 
            this.menuItem32.Click += new System.EventHandler(this.menuPageOne_Click);
            // 
            // menuItem33
            // 
            this.menuItem33.Click += new System.EventHandler(this.menuItemSettings_Click);
            // 
            // menuItem34
            // 
            this.menuItem34.Click += new System.EventHandler(this.menuItemAbout_Click);
            // 
            // menuItem35
            // 
            this.menuItem35.Click += new System.EventHandler(this.menuHelpDictionary_Click);
            // 
            // mainMenuPronunciationGuide
            // 
            this.mainMenuPronunciationGuide.MenuItems.Add(this.menuItemPG_Back);
            this.mainMenuPronunciationGuide.MenuItems.Add(this.menuItem21);
            // 
            // menuItemPG_Back
            // 
            this.menuItemPG_Back.Click += new System.EventHandler(this.menuItemBack_Click);
            // 
            // menuItem21
            // 
            this.menuItem21.MenuItems.Add(this.menuItemPreviousPage);
            this.menuItem21.MenuItems.Add(this.menuItemNextPage);
            this.menuItem21.MenuItems.Add(this.menuItem39);
            this.menuItem21.MenuItems.Add(this.menuItemPG_PageOne);
            this.menuItem21.MenuItems.Add(this.menuItemPG_ExpressSettings);
            this.menuItem21.MenuItems.Add(this.menuItemPG_About);
            this.menuItem21.MenuItems.Add(this.menuItemPG_Help);
            // 
            // menuItemPreviousPage
            // 
            this.menuItemPreviousPage.Click += new System.EventHandler(this.menuItemPreviousPage_Click);
            // 
            // menuItemNextPage
            // 
            this.menuItemNextPage.Click += new System.EventHandler(this.menuItemNextPage_Click);
            // 
            // menuItem39
            // 
            this.menuItem39.Text = "-";
            // 
            // menuItemPG_PageOne
            // 
            this.menuItemPG_PageOne.Click += new System.EventHandler(this.menuPageOne_Click);
            // 
            // menuItemPG_ExpressSettings
            // 
            this.menuItemPG_ExpressSettings.Click += new System.EventHandler(this.menuItemSettings_Click);
            // 
            // menuItemPG_About
            // 
            this.menuItemPG_About.Click += new System.EventHandler(this.menuItemAbout_Click);
            // 
            // menuItemPG_Help
            // 
            this.menuItemPG_Help.Click += new System.EventHandler(this.menuHelpDictionary_Click);
            // 
            // mainMenuFrontPage
            // 
            this.mainMenuFrontPage.MenuItems.Add(this.menuItem29);
            this.mainMenuFrontPage.MenuItems.Add(this.menuItem30);
            // 
            // menuItem29
            // 
            this.menuItem29.Click += new System.EventHandler(this.menuPageOne_Click);
            // 
            // menuItem30
            // 
            this.menuItem30.MenuItems.Add(this.menuItem40);
            this.menuItem30.MenuItems.Add(this.menuItem41);
            this.menuItem30.MenuItems.Add(this.menuItem42);
            // 
            // menuItem40
            // 
            this.menuItem40.Click += new System.EventHandler(this.menuItemSettings_Click);
            // 
            // menuItem41
            // 
            this.menuItem41.Click += new System.EventHandler(this.menuItemAbout_Click);
            // 
            // menuItem42
            // 
            this.menuItem42.Click += new System.EventHandler(this.menuHelp411_Click);
            // 
            // mainMenuDirectoryResults2
            // 
            this.mainMenuDirectoryResults2.MenuItems.Add(this.menuItem9);
            this.mainMenuDirectoryResults2.MenuItems.Add(this.menuItem43);
            // 
            // menuItem9
            // 
            this.menuItem9.Click += new System.EventHandler(this.menuItemBack_Click);
            // 
            // menuItem43
            // 
            this.menuItem43.MenuItems.Add(this.menuItemDial2);
            this.menuItem43.MenuItems.Add(this.menuItem47);
            this.menuItem43.MenuItems.Add(this.menuItemMap2);
            this.menuItem43.MenuItems.Add(this.menuItemDirectionsTo2);
            this.menuItem43.MenuItems.Add(this.menuItemDirectionsFrom2);
            this.menuItem43.MenuItems.Add(this.menuItem52);
            this.menuItem43.MenuItems.Add(this.menuItem54);
            // 
            // menuItemDial2
            // 
            this.menuItemDial2.Click += new System.EventHandler(this.menuDial_Click);
            // 
            // menuItem47
            // 
            this.menuItem47.Click += new System.EventHandler(this.menuExportToContacts_Click);
            // 
            // menuItemMap2
            // 
            this.menuItemMap2.Click += new System.EventHandler(this.menuMap_Click);
            // 
            // menuItemDirectionsTo2
            // 
            this.menuItemDirectionsTo2.Click += new System.EventHandler(this.menuItemDirectionsTo_Click);
            // 
            // menuItemDirectionsFrom2
            // 
            this.menuItemDirectionsFrom2.Click += new System.EventHandler(this.menuItemDirectionsFrom_Click);
            // 
            // menuItem52
            // 
            this.menuItem52.Text = "-";
            // 
            // menuItem54
            // 
            this.menuItem54.Click += new System.EventHandler(this.menuPageOne_Click);
            // 
            // mainMenuPurchase
            // 
            this.mainMenuPurchase.MenuItems.Add(this.menuItem28);
            this.mainMenuPurchase.MenuItems.Add(this.menuItem44);
            // 
            // menuItem28
            // 
            this.menuItem28.Click += new System.EventHandler(this.menuItemBack_Click);
            // 
            // menuItem44
            // 
            this.menuItem44.MenuItems.Add(this.menuItemPurchase);
            this.menuItem44.MenuItems.Add(this.menuItem53);
            this.menuItem44.MenuItems.Add(this.menuItem61);
            this.menuItem44.Text = "Menu";
            // 
            // menuItemPurchase
            // 
            this.menuItemPurchase.Click += new System.EventHandler(this.menuItemPurchase_Click);
            // 
            // menuItem53
            // 
            this.menuItem53.Text = "-";
            // 
            // menuItem61
            // 
            this.menuItem61.Click += new System.EventHandler(this.menuPageOne_Click);
            // 
            // menuItemBack
            // 
            this.menuItemBack.Click += new System.EventHandler(this.menuItemBack_Click);
            // 
            // menuItem55
            // 
            this.menuItem55.Text = "-";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.panel1);
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.Menu = this.mainMenu411;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Activated += new System.EventHandler(this.MainForm_Activated);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Deactivate += new System.EventHandler(this.MainForm_Deactivate);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
    }
}
