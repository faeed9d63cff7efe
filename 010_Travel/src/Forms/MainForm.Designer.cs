namespace Travel.Forms
{
    public partial class MainForm:RalleNix.Forms.BaseForm
    {
        #region Windows Forms Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.panel1 = new System.Windows.Forms.Panel();
            this.rlEntry = new RalleNix.Controls.RenderedListControl();
            this.rcFlightStatusSearch = new RalleNix.Controls.DataEntry.RenderedControl();
            this.rcFlightSearch = new RalleNix.Controls.DataEntry.RenderedControl();
            this.rlFlightAirport = new RalleNix.Controls.RenderedListControl();
            this.rcFlightAirport = new RalleNix.Controls.DataEntry.RenderedControl();
            this.rlFlightResults = new RalleNix.Controls.RenderedListControl();
            this.rcFlightResults = new RalleNix.Controls.DataEntry.RenderedControl();
            this.ctlFlightInfo = new Travel.Controls.FlightInfoControl();
            this.rcHotelSearch = new RalleNix.Controls.DataEntry.RenderedControl();
            this.rcHotelOptions = new RalleNix.Controls.DataEntry.RenderedControl();
            this.rlHotelRecent = new RalleNix.Controls.RenderedListControl();
            this.rcHotelRecent = new RalleNix.Controls.DataEntry.RenderedControl();
            this.rlHotelResults = new RalleNix.Controls.RenderedListControl();
            this.rcHotelResults = new RalleNix.Controls.DataEntry.RenderedControl();
            this.ctlHotelInfo = new Travel.Controls.HotelInfoControl();
            this.rlLinks = new RalleNix.Controls.RenderedListControl();
            this.rcConvert = new RalleNix.Controls.DataEntry.RenderedControl();
            this.CommandBar = new RalleNix.Controls.TuxedoCommandBar();
            this.tuxedoTitleBar = new RalleNix.Controls.TuxedoTitleBar();
            this.mainMenu_Entry = new System.Windows.Forms.MainMenu();
            this.menu_Entry_PageOne = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItemUpdate = new System.Windows.Forms.MenuItem();
            this.menuItem31 = new System.Windows.Forms.MenuItem();
            this.menu_Entry_PageOne2 = new System.Windows.Forms.MenuItem();
            this.menu_Entry_ExpressSettings = new System.Windows.Forms.MenuItem();
            this.menu_Entry_Help = new System.Windows.Forms.MenuItem();
            this.menu_Entry_AboutExpress = new System.Windows.Forms.MenuItem();
            this.mainMenu_FlightScheduleSearch = new System.Windows.Forms.MainMenu();
            this.menu_FlightSearch_Back = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menu_FlightSearch_Search = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menu_FlightSearch_LastEntries = new System.Windows.Forms.MenuItem();
            this.menu_FlightSearch_ClearEntries = new System.Windows.Forms.MenuItem();
            this.menu_FlightSearch_ClearHistory = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menu_FlightSearch_PageOne = new System.Windows.Forms.MenuItem();
            this.menu_FlightSearch_ExpressSettings = new System.Windows.Forms.MenuItem();
            this.menu_FlightSearch_Help = new System.Windows.Forms.MenuItem();
            this.menu_FlightSearch_AboutExpress = new System.Windows.Forms.MenuItem();
            this.mainMenu_FlightResult = new System.Windows.Forms.MainMenu();
            this.menu_FlightResult_Back = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menu_FlightResult_Select = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.menu_FlightResult_PageOne = new System.Windows.Forms.MenuItem();
            this.menu_FlightResult_ExpressSettings = new System.Windows.Forms.MenuItem();
            this.menu_FlightResult_Help = new System.Windows.Forms.MenuItem();
            this.menu_FlightResult_AboutExpress = new System.Windows.Forms.MenuItem();
            this.mainMenu_FlightInfo = new System.Windows.Forms.MainMenu();
            this.menu_FlightInfo_Back = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.menu_FlightInfo_Status = new System.Windows.Forms.MenuItem();
            this.menuItem9 = new System.Windows.Forms.MenuItem();
            this.menu_FlightInfo_PageOne = new System.Windows.Forms.MenuItem();
            this.menu_FlightInfo_ExpressSettings = new System.Windows.Forms.MenuItem();
            this.menu_FlightInfo_Help = new System.Windows.Forms.MenuItem();
            this.menu_FlightInfo_AboutExpress = new System.Windows.Forms.MenuItem();
            this.mainMenu_FlightStatus = new System.Windows.Forms.MainMenu();
            this.menu_FlightStatus_Back = new System.Windows.Forms.MenuItem();
            this.menuItem8 = new System.Windows.Forms.MenuItem();
            this.menu_FlightStatus_Update = new System.Windows.Forms.MenuItem();
            this.menuItem10 = new System.Windows.Forms.MenuItem();
            this.menu_FlightStatus_PageOne = new System.Windows.Forms.MenuItem();
            this.menu_FlightStatus_ExpressSettings = new System.Windows.Forms.MenuItem();
            this.menu_FlightStatus_Help = new System.Windows.Forms.MenuItem();
            this.menu_FlightStatus_AboutExpress = new System.Windows.Forms.MenuItem();
            this.mainMenu_HotelSearch = new System.Windows.Forms.MainMenu();
            this.menu_HotelSearch_Back = new System.Windows.Forms.MenuItem();
            this.menuItem11 = new System.Windows.Forms.MenuItem();
            this.menu_HotelSearch_Next = new System.Windows.Forms.MenuItem();
            this.menu_HotelSearch_Recent = new System.Windows.Forms.MenuItem();
            this.menuItem12 = new System.Windows.Forms.MenuItem();
            this.menu_HotelSearch_LastEntries = new System.Windows.Forms.MenuItem();
            this.menu_HotelSearch_ClearEntries = new System.Windows.Forms.MenuItem();
            this.menu_HotelSearch_ClearHistory = new System.Windows.Forms.MenuItem();
            this.menuItem13 = new System.Windows.Forms.MenuItem();
            this.menu_HotelSearch_PageOne = new System.Windows.Forms.MenuItem();
            this.menu_HotelSearch_ExpressSettings = new System.Windows.Forms.MenuItem();
            this.menu_HotelSearch_Help = new System.Windows.Forms.MenuItem();
            this.menu_HotelSearch_AboutExpress = new System.Windows.Forms.MenuItem();
            this.mainMenu_HotelOptions = new System.Windows.Forms.MainMenu();
            this.menu_HotelOptions_Back = new System.Windows.Forms.MenuItem();
            this.menuItem14 = new System.Windows.Forms.MenuItem();
            this.menu_HotelOptions_Search = new System.Windows.Forms.MenuItem();
            this.menuItem15 = new System.Windows.Forms.MenuItem();
            this.menu_HotelOptions_ClearEntries = new System.Windows.Forms.MenuItem();
            this.menuItem16 = new System.Windows.Forms.MenuItem();
            this.menu_HotelOptions_PageOne = new System.Windows.Forms.MenuItem();
            this.menu_HotelOptions_ExpressSettings = new System.Windows.Forms.MenuItem();
            this.menu_HotelOptions_Help = new System.Windows.Forms.MenuItem();
            this.menu_HotelOptions_AboutExpress = new System.Windows.Forms.MenuItem();
            this.mainMenu_HotelList = new System.Windows.Forms.MainMenu();
            this.menu_HotelList_Back = new System.Windows.Forms.MenuItem();
            this.menuItem17 = new System.Windows.Forms.MenuItem();
            this.menu_HotelList_Select = new System.Windows.Forms.MenuItem();
            this.menu_HotelList_Call = new System.Windows.Forms.MenuItem();
            this.menuItem18 = new System.Windows.Forms.MenuItem();
            this.menu_HotelList_PageOne = new System.Windows.Forms.MenuItem();
            this.menu_HotelList_ExpressSettings = new System.Windows.Forms.MenuItem();
            this.menu_HotelList_Help = new System.Windows.Forms.MenuItem();
            this.menu_HotelList_AboutExpress = new System.Windows.Forms.MenuItem();
            this.mainMenu_HotelInfo = new System.Windows.Forms.MainMenu();
            this.menu_HotelInfo_Back = new System.Windows.Forms.MenuItem();
            this.menuItem19 = new System.Windows.Forms.MenuItem();
            this.menu_HotelInfo_Call = new System.Windows.Forms.MenuItem();
            this.menu_HotelInfo_Map = new System.Windows.Forms.MenuItem();
            this.menu_HotelInfo_SaveToContacts = new System.Windows.Forms.MenuItem();
            this.menuItem20 = new System.Windows.Forms.MenuItem();
            this.menu_HotelInfo_PageOne = new System.Windows.Forms.MenuItem();
            this.menu_HotelInfo_ExpressSettings = new System.Windows.Forms.MenuItem();
            this.menu_HotelInfo_Help = new System.Windows.Forms.MenuItem();
            this.menu_HotelInfo_AboutExpress = new System.Windows.Forms.MenuItem();
            this.mainMenu_LinksTop = new System.Windows.Forms.MainMenu();
            this.menu_LinksTop_Back = new System.Windows.Forms.MenuItem();
            this.menuItem22 = new System.Windows.Forms.MenuItem();
            this.menu_LinksTop_Select = new System.Windows.Forms.MenuItem();
            this.menuItem21 = new System.Windows.Forms.MenuItem();
            this.menu_LinksTop_PageOne = new System.Windows.Forms.MenuItem();
            this.menu_LinksTop_ExpressSettings = new System.Windows.Forms.MenuItem();
            this.menu_LinksTop_Help = new System.Windows.Forms.MenuItem();
            this.menu_LinksTop_AboutExpress = new System.Windows.Forms.MenuItem();
            this.mainMenu_LinksList = new System.Windows.Forms.MainMenu();
            this.menu_LinksList_Back = new System.Windows.Forms.MenuItem();
            this.menuItem23 = new System.Windows.Forms.MenuItem();
            this.menu_LinksList_Call = new System.Windows.Forms.MenuItem();
            this.menuItem24 = new System.Windows.Forms.MenuItem();
            this.menu_LinksList_PageOne = new System.Windows.Forms.MenuItem();
            this.menu_LinksList_ExpressSettings = new System.Windows.Forms.MenuItem();
            this.menu_LinksList_Help = new System.Windows.Forms.MenuItem();
            this.menu_LinksList_AboutExpress = new System.Windows.Forms.MenuItem();
            this.mainMenu_Currency = new System.Windows.Forms.MainMenu();
            this.menu_Currency_Convert = new System.Windows.Forms.MenuItem();
            this.menuItem25 = new System.Windows.Forms.MenuItem();
            this.menu_Currency_BackMenu = new System.Windows.Forms.MenuItem();
            this.menuItem27 = new System.Windows.Forms.MenuItem();
            this.menu_Currency_PageOne = new System.Windows.Forms.MenuItem();
            this.menu_Currency_ExpressSettings = new System.Windows.Forms.MenuItem();
            this.menu_Currency_Help = new System.Windows.Forms.MenuItem();
            this.menu_Currency_AboutExpress = new System.Windows.Forms.MenuItem();
            this.mainMenuNews = new System.Windows.Forms.MainMenu();
            this.menuUpdate = new System.Windows.Forms.MenuItem();
            this.menuMainPageOne = new System.Windows.Forms.MenuItem();
            this.menuItem30 = new System.Windows.Forms.MenuItem();
            this.menuItem32 = new System.Windows.Forms.MenuItem();
            this.menuMarkAllRead = new System.Windows.Forms.MenuItem();
            this.menuItem28 = new System.Windows.Forms.MenuItem();
            this.menuPageOne = new System.Windows.Forms.MenuItem();
            this.menuExpressSettings = new System.Windows.Forms.MenuItem();
            this.menuAbout = new System.Windows.Forms.MenuItem();
            this.menuHelp = new System.Windows.Forms.MenuItem();
            this.mainMenuStory = new System.Windows.Forms.MainMenu();
            this.menuBack = new System.Windows.Forms.MenuItem();
            this.menuItem26 = new System.Windows.Forms.MenuItem();
            this.menuFullStory = new System.Windows.Forms.MenuItem();
            this.menuNewsImage = new System.Windows.Forms.MenuItem();
            this.menuEMailStory = new System.Windows.Forms.MenuItem();
            this.menuItem29 = new System.Windows.Forms.MenuItem();
            this.menuPageOne2 = new System.Windows.Forms.MenuItem();
            this.AdsBanner = new RalleNix.Controls.VerticalTickerControl();
            this.mainMenu_LiveAssist = new System.Windows.Forms.MainMenu();
            this.menuItem33 = new System.Windows.Forms.MenuItem();
            this.menuItem34 = new System.Windows.Forms.MenuItem();
            this.menuItem35 = new System.Windows.Forms.MenuItem();
            this.menuItem_MoreInfo = new System.Windows.Forms.MenuItem();
            this.menuItem37 = new System.Windows.Forms.MenuItem();
            this.menuItem38 = new System.Windows.Forms.MenuItem();
            this.menuItem39 = new System.Windows.Forms.MenuItem();
            this.menuItem40 = new System.Windows.Forms.MenuItem();
            this.menuItem41 = new System.Windows.Forms.MenuItem();
            this.mainMenu_LiveAssistInfo = new System.Windows.Forms.MainMenu();
            this.menuItem42 = new System.Windows.Forms.MenuItem();
            this.menuItem43 = new System.Windows.Forms.MenuItem();
            this.menuItem44 = new System.Windows.Forms.MenuItem();
            this.menuItem45 = new System.Windows.Forms.MenuItem();
            this.menuItem46 = new System.Windows.Forms.MenuItem();
            this.menuItem47 = new System.Windows.Forms.MenuItem();
            this.menuItem48 = new System.Windows.Forms.MenuItem();
            this.menuItem49 = new System.Windows.Forms.MenuItem();
            this.mainMenu_FlightStatusSearch = new System.Windows.Forms.MainMenu();
            this.menuItem36 = new System.Windows.Forms.MenuItem();
            this.menuItem50 = new System.Windows.Forms.MenuItem();
            this.menuItemPurchase = new System.Windows.Forms.MenuItem();
            this.menuItem51 = new System.Windows.Forms.MenuItem();
            this.menuItem52 = new System.Windows.Forms.MenuItem();
            this.menuItem53 = new System.Windows.Forms.MenuItem();
            this.menuItem54 = new System.Windows.Forms.MenuItem();
            this.menuItem55 = new System.Windows.Forms.MenuItem();
            this.menuItem56 = new System.Windows.Forms.MenuItem();
            this.menuItem57 = new System.Windows.Forms.MenuItem();
            this.menuItem58 = new System.Windows.Forms.MenuItem();
            this.menuItem59 = new System.Windows.Forms.MenuItem();
            this.menuItem60 = new System.Windows.Forms.MenuItem();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rlEntry);
            this.panel1.Controls.Add(this.rcFlightStatusSearch);
            this.panel1.Controls.Add(this.rcFlightSearch);
            this.panel1.Controls.Add(this.rlFlightAirport);
            this.panel1.Controls.Add(this.rcFlightAirport);
            this.panel1.Controls.Add(this.rlFlightResults);
            this.panel1.Controls.Add(this.rcFlightResults);
            this.panel1.Controls.Add(this.ctlFlightInfo);
            this.panel1.Controls.Add(this.rcHotelSearch);
            this.panel1.Controls.Add(this.rcHotelOptions);
            this.panel1.Controls.Add(this.rlHotelRecent);
            this.panel1.Controls.Add(this.rcHotelRecent);
            this.panel1.Controls.Add(this.rlHotelResults);
            this.panel1.Controls.Add(this.rcHotelResults);
            this.panel1.Controls.Add(this.ctlHotelInfo);
            this.panel1.Controls.Add(this.rlLinks);
            this.panel1.Controls.Add(this.rcConvert);
            this.panel1.Controls.Add(this.CommandBar);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 56);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(240, 238);
            // 
            // rlEntry
            // 
            this.rlEntry.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rlEntry.Location = new System.Drawing.Point(0, 150);
            this.rlEntry.Name = "rlEntry";
            this.rlEntry.Size = new System.Drawing.Size(240, 68);
            this.rlEntry.TabIndex = 0;
            this.rlEntry.Visible = false;
            // 
            // rcFlightStatusSearch
            // 
            this.rcFlightStatusSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rcFlightStatusSearch.Location = new System.Drawing.Point(0, 150);
            this.rcFlightStatusSearch.Name = "rcFlightStatusSearch";
            this.rcFlightStatusSearch.Size = new System.Drawing.Size(240, 68);
            this.rcFlightStatusSearch.TabIndex = 0;
            this.rcFlightStatusSearch.Visible = false;
            // 
            // rcFlightSearch
            // 
            this.rcFlightSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rcFlightSearch.Location = new System.Drawing.Point(0, 150);
            this.rcFlightSearch.Name = "rcFlightSearch";
            this.rcFlightSearch.Size = new System.Drawing.Size(240, 68);
            this.rcFlightSearch.TabIndex = 0;
            this.rcFlightSearch.Visible = false;
            // 
            // rlFlightAirport
            // 
            this.rlFlightAirport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rlFlightAirport.Location = new System.Drawing.Point(0, 150);
            this.rlFlightAirport.Name = "rlFlightAirport";
            this.rlFlightAirport.Size = new System.Drawing.Size(240, 68);
            this.rlFlightAirport.TabIndex = 0;
            this.rlFlightAirport.Visible = false;
            // 
            // rcFlightAirport
            // 
            this.rcFlightAirport.Dock = System.Windows.Forms.DockStyle.Top;
            this.rcFlightAirport.Location = new System.Drawing.Point(0, 132);
            this.rcFlightAirport.Name = "rcFlightAirport";
            this.rcFlightAirport.Size = new System.Drawing.Size(240, 18);
            this.rcFlightAirport.TabIndex = 0;
            this.rcFlightAirport.Visible = false;
            // 
            // rlFlightResults
            // 
            this.rlFlightResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rlFlightResults.Location = new System.Drawing.Point(0, 132);
            this.rlFlightResults.Name = "rlFlightResults";
            this.rlFlightResults.Size = new System.Drawing.Size(240, 86);
            this.rlFlightResults.TabIndex = 0;
            this.rlFlightResults.Visible = false;
            // 
            // rcFlightResults
            // 
            this.rcFlightResults.Dock = System.Windows.Forms.DockStyle.Top;
            this.rcFlightResults.Location = new System.Drawing.Point(0, 78);
            this.rcFlightResults.Name = "rcFlightResults";
            this.rcFlightResults.Size = new System.Drawing.Size(240, 54);
            this.rcFlightResults.TabIndex = 0;
            this.rcFlightResults.Visible = false;
            // 
            // ctlFlightInfo
            // 
            this.ctlFlightInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlFlightInfo.Location = new System.Drawing.Point(0, 78);
            this.ctlFlightInfo.Name = "ctlFlightInfo";
            this.ctlFlightInfo.Size = new System.Drawing.Size(240, 140);
            this.ctlFlightInfo.TabIndex = 0;
            this.ctlFlightInfo.Visible = false;
            // 
            // rcHotelSearch
            // 
            this.rcHotelSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rcHotelSearch.Location = new System.Drawing.Point(0, 78);
            this.rcHotelSearch.Name = "rcHotelSearch";
            this.rcHotelSearch.Size = new System.Drawing.Size(240, 140);
            this.rcHotelSearch.TabIndex = 0;
            this.rcHotelSearch.Visible = false;
            // 
            // rcHotelOptions
            // 
            this.rcHotelOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rcHotelOptions.Location = new System.Drawing.Point(0, 78);
            this.rcHotelOptions.Name = "rcHotelOptions";
            this.rcHotelOptions.Size = new System.Drawing.Size(240, 140);
            this.rcHotelOptions.TabIndex = 0;
            this.rcHotelOptions.Visible = false;
            // 
            // rlHotelRecent
            // 
            this.rlHotelRecent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rlHotelRecent.Location = new System.Drawing.Point(0, 78);
            this.rlHotelRecent.Name = "rlHotelRecent";
            this.rlHotelRecent.Size = new System.Drawing.Size(240, 140);
            this.rlHotelRecent.TabIndex = 0;
            this.rlHotelRecent.Visible = false;
            // 
            // rcHotelRecent
            // 
            this.rcHotelRecent.Dock = System.Windows.Forms.DockStyle.Top;
            this.rcHotelRecent.Location = new System.Drawing.Point(0, 54);
            this.rcHotelRecent.Name = "rcHotelRecent";
            this.rcHotelRecent.Size = new System.Drawing.Size(240, 24);
            this.rcHotelRecent.TabIndex = 0;
            this.rcHotelRecent.Visible = false;
            // 
            // rlHotelResults
            // 
            this.rlHotelResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rlHotelResults.Location = new System.Drawing.Point(0, 54);
            this.rlHotelResults.Name = "rlHotelResults";
            this.rlHotelResults.Size = new System.Drawing.Size(240, 164);
            this.rlHotelResults.TabIndex = 0;
            this.rlHotelResults.Visible = false;
            // 
            // rcHotelResults
            // 
            this.rcHotelResults.Dock = System.Windows.Forms.DockStyle.Top;
            this.rcHotelResults.Location = new System.Drawing.Point(0, 0);
            this.rcHotelResults.Name = "rcHotelResults";
            this.rcHotelResults.Size = new System.Drawing.Size(240, 54);
            this.rcHotelResults.TabIndex = 0;
            this.rcHotelResults.Visible = false;
            // 
            // ctlHotelInfo
            // 
            this.ctlHotelInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlHotelInfo.Location = new System.Drawing.Point(0, 0);
            this.ctlHotelInfo.Name = "ctlHotelInfo";
            this.ctlHotelInfo.Size = new System.Drawing.Size(240, 218);
            this.ctlHotelInfo.TabIndex = 0;
            this.ctlHotelInfo.Visible = false;
            // 
            // rlLinks
            // 
            this.rlLinks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rlLinks.Location = new System.Drawing.Point(0, 0);
            this.rlLinks.Name = "rlLinks";
            this.rlLinks.Size = new System.Drawing.Size(240, 218);
            this.rlLinks.TabIndex = 0;
            this.rlLinks.Visible = false;
            // 
            // rcConvert
            // 
            this.rcConvert.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rcConvert.Location = new System.Drawing.Point(0, 0);
            this.rcConvert.Name = "rcConvert";
            this.rcConvert.Size = new System.Drawing.Size(240, 218);
            this.rcConvert.TabIndex = 0;
            this.rcConvert.Visible = false;
            // 
            // CommandBar
            // 
            this.CommandBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.CommandBar.Location = new System.Drawing.Point(0, 218);
            this.CommandBar.Name = "CommandBar";
            this.CommandBar.Size = new System.Drawing.Size(240, 20);
            this.CommandBar.TabIndex = 2;
            // 
            // tuxedoTitleBar
            // 
            this.tuxedoTitleBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.tuxedoTitleBar.Location = new System.Drawing.Point(0, 0);
            this.tuxedoTitleBar.Name = "tuxedoTitleBar";
            this.tuxedoTitleBar.Size = new System.Drawing.Size(240, 30);
            this.tuxedoTitleBar.TabIndex = 0;
            // 
            // mainMenu_Entry
            // 
            this.mainMenu_Entry.MenuItems.Add(this.menu_Entry_PageOne);
            this.mainMenu_Entry.MenuItems.Add(this.menuItem1);
            // 
            // menu_Entry_PageOne
            // 
            this.menu_Entry_PageOne.Text = "";
            this.menu_Entry_PageOne.Click += new System.EventHandler(this.menuBack_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.MenuItems.Add(this.menuItemUpdate);
            this.menuItem1.MenuItems.Add(this.menuItem31);
            this.menuItem1.MenuItems.Add(this.menu_Entry_PageOne2);
            this.menuItem1.MenuItems.Add(this.menu_Entry_ExpressSettings);
            this.menuItem1.MenuItems.Add(this.menu_Entry_AboutExpress);
            this.menuItem1.MenuItems.Add(this.menu_Entry_Help);
            this.menuItem1.Text = "";
            // 
            // menuItemUpdate
            // 
            this.menuItemUpdate.Text = "";
            this.menuItemUpdate.Click += new System.EventHandler(this.menuUpdate_Click);
            // 
            // menuItem31
            // 
            this.menuItem31.Text = "-";
            // 
            // menu_Entry_PageOne2
            // 
            this.menu_Entry_PageOne2.Text = "";
            this.menu_Entry_PageOne2.Click += new System.EventHandler(this.menuPageOne_Click);
            // 
            // menu_Entry_ExpressSettings
            // 
            this.menu_Entry_ExpressSettings.Text = "";
            this.menu_Entry_ExpressSettings.Click += new System.EventHandler(this.menuExpressSettings_Click);
            // 
            // menu_Entry_Help
            // 
            this.menu_Entry_Help.Text = "";
            this.menu_Entry_Help.Click += new System.EventHandler(this.menuHelp_Click);
            // 
            // menu_Entry_AboutExpress
            // 
            this.menu_Entry_AboutExpress.Text = "";
            this.menu_Entry_AboutExpress.Click += new System.EventHandler(this.menuAboutExpress_Click);
            // 
            // mainMenu_FlightScheduleSearch
            // 
            this.mainMenu_FlightScheduleSearch.MenuItems.Add(this.menu_FlightSearch_Back);
            this.mainMenu_FlightScheduleSearch.MenuItems.Add(this.menuItem3);
            // 
            // menu_FlightSearch_Back
            // 
            this.menu_FlightSearch_Back.Text = "";
            this.menu_FlightSearch_Back.Click += new System.EventHandler(this.menuBack_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.MenuItems.Add(this.menu_FlightSearch_Search);
            this.menuItem3.MenuItems.Add(this.menuItem2);
            this.menuItem3.MenuItems.Add(this.menu_FlightSearch_LastEntries);
            this.menuItem3.MenuItems.Add(this.menu_FlightSearch_ClearEntries);
            this.menuItem3.MenuItems.Add(this.menu_FlightSearch_ClearHistory);
            this.menuItem3.MenuItems.Add(this.menuItem4);
            this.menuItem3.MenuItems.Add(this.menu_FlightSearch_PageOne);
            this.menuItem3.MenuItems.Add(this.menu_FlightSearch_ExpressSettings);
            this.menuItem3.MenuItems.Add(this.menu_FlightSearch_AboutExpress);
            this.menuItem3.MenuItems.Add(this.menu_FlightSearch_Help);
            this.menuItem3.Text = "";
            // 
            // menu_FlightSearch_Search
            // 
            this.menu_FlightSearch_Search.Text = "";
            this.menu_FlightSearch_Search.Click += new System.EventHandler(this.menuSearch_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Text = "-";
            // 
            // menu_FlightSearch_LastEntries
            // 
            this.menu_FlightSearch_LastEntries.Text = "";
            this.menu_FlightSearch_LastEntries.Click += new System.EventHandler(this.menuLastEntries_Click);
            // 
            // menu_FlightSearch_ClearEntries
            // 
            this.menu_FlightSearch_ClearEntries.Text = "";
            this.menu_FlightSearch_ClearEntries.Click += new System.EventHandler(this.menuClearEntries_Click);
            // 
            // menu_FlightSearch_ClearHistory
            // 
            this.menu_FlightSearch_ClearHistory.Text = "";
            this.menu_FlightSearch_ClearHistory.Click += new System.EventHandler(this.menuClearHistory_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Text = "-";
            // 
            // menu_FlightSearch_PageOne
            // 
            this.menu_FlightSearch_PageOne.Text = "";
            this.menu_FlightSearch_PageOne.Click += new System.EventHandler(this.menuPageOne_Click);
            // 
            // menu_FlightSearch_ExpressSettings
            // 
            this.menu_FlightSearch_ExpressSettings.Text = "";
            this.menu_FlightSearch_ExpressSettings.Click += new System.EventHandler(this.menuExpressSettings_Click);
            // 
            // menu_FlightSearch_Help
            // 
            this.menu_FlightSearch_Help.Text = "";
            this.menu_FlightSearch_Help.Click += new System.EventHandler(this.menuHelp_Click);
            // 
            // menu_FlightSearch_AboutExpress
            // 
            this.menu_FlightSearch_AboutExpress.Text = "";
            this.menu_FlightSearch_AboutExpress.Click += new System.EventHandler(this.menuAboutExpress_Click);
            // 
            // mainMenu_FlightResult
            // 
            this.mainMenu_FlightResult.MenuItems.Add(this.menu_FlightResult_Back);
            this.mainMenu_FlightResult.MenuItems.Add(this.menuItem5);
            // 
            // menu_FlightResult_Back
            // 
            this.menu_FlightResult_Back.Text = "";
            this.menu_FlightResult_Back.Click += new System.EventHandler(this.menuBack_Click);
            // 
            // menuItem5
            // 
            this.menuItem5.MenuItems.Add(this.menu_FlightResult_Select);
            this.menuItem5.MenuItems.Add(this.menuItem6);
            this.menuItem5.MenuItems.Add(this.menu_FlightResult_PageOne);
            this.menuItem5.MenuItems.Add(this.menu_FlightResult_ExpressSettings);
            this.menuItem5.MenuItems.Add(this.menu_FlightResult_AboutExpress);
            this.menuItem5.MenuItems.Add(this.menu_FlightResult_Help);
            this.menuItem5.Text = "";
            // 
            // menu_FlightResult_Select
            // 
            this.menu_FlightResult_Select.Text = "";
            this.menu_FlightResult_Select.Click += new System.EventHandler(this.menuSelect_Click);
            // 
            // menuItem6
            // 
            this.menuItem6.Text = "-";
            // 
            // menu_FlightResult_PageOne
            // 
            this.menu_FlightResult_PageOne.Text = "";
            this.menu_FlightResult_PageOne.Click += new System.EventHandler(this.menuPageOne_Click);
            // 
            // menu_FlightResult_ExpressSettings
            // 
            this.menu_FlightResult_ExpressSettings.Text = "";
            this.menu_FlightResult_ExpressSettings.Click += new System.EventHandler(this.menuExpressSettings_Click);
            // 
            // menu_FlightResult_Help
            // 
            this.menu_FlightResult_Help.Text = "";
            this.menu_FlightResult_Help.Click += new System.EventHandler(this.menuHelp_Click);
            // 
            // menu_FlightResult_AboutExpress
            // 
            this.menu_FlightResult_AboutExpress.Text = "";
            this.menu_FlightResult_AboutExpress.Click += new System.EventHandler(this.menuAboutExpress_Click);
            // 
            // mainMenu_FlightInfo
            // 
            this.mainMenu_FlightInfo.MenuItems.Add(this.menu_FlightInfo_Back);
            this.mainMenu_FlightInfo.MenuItems.Add(this.menuItem7);
            // 
            // menu_FlightInfo_Back
            // 
            this.menu_FlightInfo_Back.Text = "";
            this.menu_FlightInfo_Back.Click += new System.EventHandler(this.menuBack_Click);
            // 
            // menuItem7
            // 
            this.menuItem7.MenuItems.Add(this.menu_FlightInfo_Status);
            this.menuItem7.MenuItems.Add(this.menuItem9);
            this.menuItem7.MenuItems.Add(this.menu_FlightInfo_PageOne);
            this.menuItem7.MenuItems.Add(this.menu_FlightInfo_ExpressSettings);
            this.menuItem7.MenuItems.Add(this.menu_FlightInfo_AboutExpress);
            this.menuItem7.MenuItems.Add(this.menu_FlightInfo_Help);
            this.menuItem7.Text = "";
            // 
            // menu_FlightInfo_Status
            // 
            this.menu_FlightInfo_Status.Text = "";
            this.menu_FlightInfo_Status.Click += new System.EventHandler(this.menuStatus_Click);
            // 
            // menuItem9
            // 
            this.menuItem9.Text = "-";
            // 
            // menu_FlightInfo_PageOne
            // 
            this.menu_FlightInfo_PageOne.Text = "";
            this.menu_FlightInfo_PageOne.Click += new System.EventHandler(this.menuPageOne_Click);
            // 
            // menu_FlightInfo_ExpressSettings
            // 
            this.menu_FlightInfo_ExpressSettings.Text = "";
            this.menu_FlightInfo_ExpressSettings.Click += new System.EventHandler(this.menuExpressSettings_Click);
            // 
            // menu_FlightInfo_Help
            // 
            this.menu_FlightInfo_Help.Text = "";
            this.menu_FlightInfo_Help.Click += new System.EventHandler(this.menuHelp_Click);
            // 
            // menu_FlightInfo_AboutExpress
            // 
            this.menu_FlightInfo_AboutExpress.Text = "";
            this.menu_FlightInfo_AboutExpress.Click += new System.EventHandler(this.menuAboutExpress_Click);
            // 
            // mainMenu_FlightStatus
            // 
            this.mainMenu_FlightStatus.MenuItems.Add(this.menu_FlightStatus_Back);
            this.mainMenu_FlightStatus.MenuItems.Add(this.menuItem8);
            // 
            // menu_FlightStatus_Back
            // 
            this.menu_FlightStatus_Back.Text = "";
            this.menu_FlightStatus_Back.Click += new System.EventHandler(this.menuBack_Click);
            // 
            // menuItem8
            // 
            this.menuItem8.MenuItems.Add(this.menu_FlightStatus_Update);
            this.menuItem8.MenuItems.Add(this.menuItem10);
            this.menuItem8.MenuItems.Add(this.menu_FlightStatus_PageOne);
            this.menuItem8.MenuItems.Add(this.menu_FlightStatus_ExpressSettings);
            this.menuItem8.MenuItems.Add(this.menu_FlightStatus_AboutExpress);
            this.menuItem8.MenuItems.Add(this.menu_FlightStatus_Help);
            this.menuItem8.Text = "";
            // 
            // menu_FlightStatus_Update
            // 
            this.menu_FlightStatus_Update.Text = "";
            this.menu_FlightStatus_Update.Click += new System.EventHandler(this.menuUpdate_Click);
            // 
            // menuItem10
            // 
            this.menuItem10.Text = "-";
            // 
            // menu_FlightStatus_PageOne
            // 
            this.menu_FlightStatus_PageOne.Text = "";
            this.menu_FlightStatus_PageOne.Click += new System.EventHandler(this.menuPageOne_Click);
            // 
            // menu_FlightStatus_ExpressSettings
            // 
            this.menu_FlightStatus_ExpressSettings.Text = "";
            this.menu_FlightStatus_ExpressSettings.Click += new System.EventHandler(this.menuExpressSettings_Click);
            // 
            // menu_FlightStatus_Help
            // 
            this.menu_FlightStatus_Help.Text = "";
            this.menu_FlightStatus_Help.Click += new System.EventHandler(this.menuHelp_Click);
            // 
            // menu_FlightStatus_AboutExpress
            // 
            this.menu_FlightStatus_AboutExpress.Text = "";
            this.menu_FlightStatus_AboutExpress.Click += new System.EventHandler(this.menuAboutExpress_Click);
            // 
            // mainMenu_HotelSearch
            // 
            this.mainMenu_HotelSearch.MenuItems.Add(this.menu_HotelSearch_Back);
            this.mainMenu_HotelSearch.MenuItems.Add(this.menuItem11);
            // 
            // menu_HotelSearch_Back
            // 
            this.menu_HotelSearch_Back.Text = "";
            this.menu_HotelSearch_Back.Click += new System.EventHandler(this.menuBack_Click);
            // 
            // menuItem11
            // 
            this.menuItem11.MenuItems.Add(this.menu_HotelSearch_Next);
            this.menuItem11.MenuItems.Add(this.menu_HotelSearch_Recent);
            this.menuItem11.MenuItems.Add(this.menuItem12);
            this.menuItem11.MenuItems.Add(this.menu_HotelSearch_LastEntries);
            this.menuItem11.MenuItems.Add(this.menu_HotelSearch_ClearEntries);
            this.menuItem11.MenuItems.Add(this.menu_HotelSearch_ClearHistory);
            this.menuItem11.MenuItems.Add(this.menuItem13);
            this.menuItem11.MenuItems.Add(this.menu_HotelSearch_PageOne);
            this.menuItem11.MenuItems.Add(this.menu_HotelSearch_ExpressSettings);
            this.menuItem11.MenuItems.Add(this.menu_HotelSearch_AboutExpress);
            this.menuItem11.MenuItems.Add(this.menu_HotelSearch_Help);
            this.menuItem11.Text = "";
            // 
            // menu_HotelSearch_Next
            // 
            this.menu_HotelSearch_Next.Text = "";
            this.menu_HotelSearch_Next.Click += new System.EventHandler(this.menuSearch_Click);
            // 
            // menu_HotelSearch_Recent
            // 
            this.menu_HotelSearch_Recent.Text = "";
            this.menu_HotelSearch_Recent.Click += new System.EventHandler(this.menuRecent_Click);
            // 
            // menuItem12
            // 
            this.menuItem12.Text = "-";
            // 
            // menu_HotelSearch_LastEntries
            // 
            this.menu_HotelSearch_LastEntries.Text = "";
            this.menu_HotelSearch_LastEntries.Click += new System.EventHandler(this.menuLastEntries_Click);
            // 
            // menu_HotelSearch_ClearEntries
            // 
            this.menu_HotelSearch_ClearEntries.Text = "";
            this.menu_HotelSearch_ClearEntries.Click += new System.EventHandler(this.menuClearEntries_Click);
            // 
            // menu_HotelSearch_ClearHistory
            // 
            this.menu_HotelSearch_ClearHistory.Text = "";
            this.menu_HotelSearch_ClearHistory.Click += new System.EventHandler(this.menuClearHistory_Click);
            // 
            // menuItem13
            // 
            this.menuItem13.Text = "-";
            // 
            // menu_HotelSearch_PageOne
            // 
            this.menu_HotelSearch_PageOne.Text = "";
            this.menu_HotelSearch_PageOne.Click += new System.EventHandler(this.menuPageOne_Click);
            // 
            // menu_HotelSearch_ExpressSettings
            // 
            this.menu_HotelSearch_ExpressSettings.Text = "";
            this.menu_HotelSearch_ExpressSettings.Click += new System.EventHandler(this.menuExpressSettings_Click);
            // 
            // menu_HotelSearch_Help
            // 
            this.menu_HotelSearch_Help.Text = "";
            this.menu_HotelSearch_Help.Click += new System.EventHandler(this.menuHelp_Click);
            // 
            // menu_HotelSearch_AboutExpress
            // 
            this.menu_HotelSearch_AboutExpress.Text = "";
            this.menu_HotelSearch_AboutExpress.Click += new System.EventHandler(this.menuAboutExpress_Click);
            // 
            // mainMenu_HotelOptions
            // 
            this.mainMenu_HotelOptions.MenuItems.Add(this.menu_HotelOptions_Back);
            this.mainMenu_HotelOptions.MenuItems.Add(this.menuItem14);
            // 
            // menu_HotelOptions_Back
            // 
            this.menu_HotelOptions_Back.Text = "";
            this.menu_HotelOptions_Back.Click += new System.EventHandler(this.menuBack_Click);
            // 
            // menuItem14
            // 
            this.menuItem14.MenuItems.Add(this.menu_HotelOptions_Search);
            this.menuItem14.MenuItems.Add(this.menuItem15);
            this.menuItem14.MenuItems.Add(this.menu_HotelOptions_ClearEntries);
            this.menuItem14.MenuItems.Add(this.menuItem16);
            this.menuItem14.MenuItems.Add(this.menu_HotelOptions_PageOne);
            this.menuItem14.MenuItems.Add(this.menu_HotelOptions_ExpressSettings);
            this.menuItem14.MenuItems.Add(this.menu_HotelOptions_AboutExpress);
            this.menuItem14.MenuItems.Add(this.menu_HotelOptions_Help);
            this.menuItem14.Text = "";
            // 
            // menu_HotelOptions_Search
            // 
            this.menu_HotelOptions_Search.Text = "";
            this.menu_HotelOptions_Search.Click += new System.EventHandler(this.menuSearch_Click);
            // 
            // menuItem15
            // 
            this.menuItem15.Text = "-";
            // 
            // menu_HotelOptions_ClearEntries
            // 
            this.menu_HotelOptions_ClearEntries.Text = "";
            this.menu_HotelOptions_ClearEntries.Click += new System.EventHandler(this.menuClearEntries_Click);
            // 
            // menuItem16
            // 
            this.menuItem16.Text = "-";
            // 
            // menu_HotelOptions_PageOne
            // 
            this.menu_HotelOptions_PageOne.Text = "";
            this.menu_HotelOptions_PageOne.Click += new System.EventHandler(this.menuPageOne_Click);
            // 
            // menu_HotelOptions_ExpressSettings
            // 
            this.menu_HotelOptions_ExpressSettings.Text = "";
            this.menu_HotelOptions_ExpressSettings.Click += new System.EventHandler(this.menuExpressSettings_Click);
            // 
            // menu_HotelOptions_Help
            // 
            this.menu_HotelOptions_Help.Text = "";
            this.menu_HotelOptions_Help.Click += new System.EventHandler(this.menuHelp_Click);
            // 
            // menu_HotelOptions_AboutExpress
            // 
            this.menu_HotelOptions_AboutExpress.Text = "";
            this.menu_HotelOptions_AboutExpress.Click += new System.EventHandler(this.menuAboutExpress_Click);
            // 
            // mainMenu_HotelList
            // 
            this.mainMenu_HotelList.MenuItems.Add(this.menu_HotelList_Back);
            this.mainMenu_HotelList.MenuItems.Add(this.menuItem17);
            // 
            // menu_HotelList_Back
            // 
            this.menu_HotelList_Back.Text = "";
            this.menu_HotelList_Back.Click += new System.EventHandler(this.menuBack_Click);
            // 
            // menuItem17
            // 
            this.menuItem17.MenuItems.Add(this.menu_HotelList_Select);
            this.menuItem17.MenuItems.Add(this.menu_HotelList_Call);
            this.menuItem17.MenuItems.Add(this.menuItem18);
            this.menuItem17.MenuItems.Add(this.menu_HotelList_PageOne);
            this.menuItem17.MenuItems.Add(this.menu_HotelList_ExpressSettings);
            this.menuItem17.MenuItems.Add(this.menu_HotelList_AboutExpress);
            this.menuItem17.MenuItems.Add(this.menu_HotelList_Help);
            this.menuItem17.Text = "";
            // 
            // menu_HotelList_Select
            // 
            this.menu_HotelList_Select.Text = "";
            this.menu_HotelList_Select.Click += new System.EventHandler(this.menuSelect_Click);
            // 
            // menu_HotelList_Call
            // 
            this.menu_HotelList_Call.Text = "";
            this.menu_HotelList_Call.Click += new System.EventHandler(this.menuCall_Click);
            // 
            // menuItem18
            // 
            this.menuItem18.Text = "-";
            // 
            // menu_HotelList_PageOne
            // 
            this.menu_HotelList_PageOne.Text = "";
            this.menu_HotelList_PageOne.Click += new System.EventHandler(this.menuPageOne_Click);
            // 
            // menu_HotelList_ExpressSettings
            // 
            this.menu_HotelList_ExpressSettings.Text = "";
            this.menu_HotelList_ExpressSettings.Click += new System.EventHandler(this.menuExpressSettings_Click);
            // 
            // menu_HotelList_Help
            // 
            this.menu_HotelList_Help.Text = "";
            this.menu_HotelList_Help.Click += new System.EventHandler(this.menuHelp_Click);
            // 
            // menu_HotelList_AboutExpress
            // 
            this.menu_HotelList_AboutExpress.Text = "";
            this.menu_HotelList_AboutExpress.Click += new System.EventHandler(this.menuAboutExpress_Click);
            // 
            // mainMenu_HotelInfo
            // 
            this.mainMenu_HotelInfo.MenuItems.Add(this.menu_HotelInfo_Back);
            this.mainMenu_HotelInfo.MenuItems.Add(this.menuItem19);
            // 
            // menu_HotelInfo_Back
            // 
            this.menu_HotelInfo_Back.Text = "";
            this.menu_HotelInfo_Back.Click += new System.EventHandler(this.menuBack_Click);
            // 
            // menuItem19
            // 
            this.menuItem19.MenuItems.Add(this.menu_HotelInfo_Call);
            this.menuItem19.MenuItems.Add(this.menu_HotelInfo_Map);
            this.menuItem19.MenuItems.Add(this.menu_HotelInfo_SaveToContacts);
            this.menuItem19.MenuItems.Add(this.menuItem20);
            this.menuItem19.MenuItems.Add(this.menu_HotelInfo_PageOne);
            this.menuItem19.MenuItems.Add(this.menu_HotelInfo_ExpressSettings);
            this.menuItem19.MenuItems.Add(this.menu_HotelInfo_AboutExpress);
            this.menuItem19.MenuItems.Add(this.menu_HotelInfo_Help);
            this.menuItem19.Text = "";
            // 
            // menu_HotelInfo_Call
            // 
            this.menu_HotelInfo_Call.Text = "";
            this.menu_HotelInfo_Call.Click += new System.EventHandler(this.menuCall_Click);
            // 
            // menu_HotelInfo_Map
            // 
            this.menu_HotelInfo_Map.Text = "";
            this.menu_HotelInfo_Map.Click += new System.EventHandler(this.menuMap_Click);
            // 
            // menu_HotelInfo_SaveToContacts
            // 
            this.menu_HotelInfo_SaveToContacts.Text = "";
            this.menu_HotelInfo_SaveToContacts.Click += new System.EventHandler(this.menuSaveToContacts_Click);
            // 
            // menuItem20
            // 
            this.menuItem20.Text = "-";
            // 
            // menu_HotelInfo_PageOne
            // 
            this.menu_HotelInfo_PageOne.Text = "";
            this.menu_HotelInfo_PageOne.Click += new System.EventHandler(this.menuPageOne_Click);
            // 
            // menu_HotelInfo_ExpressSettings
            // 
            this.menu_HotelInfo_ExpressSettings.Text = "";
            this.menu_HotelInfo_ExpressSettings.Click += new System.EventHandler(this.menuExpressSettings_Click);
            // 
            // menu_HotelInfo_Help
            // 
            this.menu_HotelInfo_Help.Text = "";
            this.menu_HotelInfo_Help.Click += new System.EventHandler(this.menuHelp_Click);
            // 
            // menu_HotelInfo_AboutExpress
            // 
            this.menu_HotelInfo_AboutExpress.Text = "";
            this.menu_HotelInfo_AboutExpress.Click += new System.EventHandler(this.menuAboutExpress_Click);
            // 
            // mainMenu_LinksTop
            // 
            this.mainMenu_LinksTop.MenuItems.Add(this.menu_LinksTop_Back);
            this.mainMenu_LinksTop.MenuItems.Add(this.menuItem22);
            // 
            // menu_LinksTop_Back
            // 
            this.menu_LinksTop_Back.Text = "";
            this.menu_LinksTop_Back.Click += new System.EventHandler(this.menuBack_Click);
            // 
            // menuItem22
            // 
            this.menuItem22.MenuItems.Add(this.menu_LinksTop_Select);
            this.menuItem22.MenuItems.Add(this.menuItem21);
            this.menuItem22.MenuItems.Add(this.menu_LinksTop_PageOne);
            this.menuItem22.MenuItems.Add(this.menu_LinksTop_ExpressSettings);
            this.menuItem22.MenuItems.Add(this.menu_LinksTop_AboutExpress);
            this.menuItem22.MenuItems.Add(this.menu_LinksTop_Help);
            this.menuItem22.Text = "";
            // 
            // menu_LinksTop_Select
            // 
            this.menu_LinksTop_Select.Text = "";
            this.menu_LinksTop_Select.Click += new System.EventHandler(this.menuSelect_Click);
            // 
            // menuItem21
            // 
            this.menuItem21.Text = "-";
            // 
            // menu_LinksTop_PageOne
            // 
            this.menu_LinksTop_PageOne.Text = "";
            this.menu_LinksTop_PageOne.Click += new System.EventHandler(this.menuPageOne_Click);
            // 
            // menu_LinksTop_ExpressSettings
            // 
            this.menu_LinksTop_ExpressSettings.Text = "";
            this.menu_LinksTop_ExpressSettings.Click += new System.EventHandler(this.menuExpressSettings_Click);
            // 
            // menu_LinksTop_Help
            // 
            this.menu_LinksTop_Help.Text = "";
            this.menu_LinksTop_Help.Click += new System.EventHandler(this.menuHelp_Click);
            // 
            // menu_LinksTop_AboutExpress
            // 
            this.menu_LinksTop_AboutExpress.Text = "";
            this.menu_LinksTop_AboutExpress.Click += new System.EventHandler(this.menuAboutExpress_Click);
            // 
            // mainMenu_LinksList
            // 
            this.mainMenu_LinksList.MenuItems.Add(this.menu_LinksList_Back);
            this.mainMenu_LinksList.MenuItems.Add(this.menuItem23);
            // 
            // menu_LinksList_Back
            // 
            this.menu_LinksList_Back.Text = "";
            this.menu_LinksList_Back.Click += new System.EventHandler(this.menuBack_Click);
            // 
            // menuItem23
            // 
            this.menuItem23.MenuItems.Add(this.menu_LinksList_Call);
            this.menuItem23.MenuItems.Add(this.menuItem24);
            this.menuItem23.MenuItems.Add(this.menu_LinksList_PageOne);
            this.menuItem23.MenuItems.Add(this.menu_LinksList_ExpressSettings);
            this.menuItem23.MenuItems.Add(this.menu_LinksList_AboutExpress);
            this.menuItem23.MenuItems.Add(this.menu_LinksList_Help);
            this.menuItem23.Text = "";
            // 
            // menu_LinksList_Call
            // 
            this.menu_LinksList_Call.Text = "";
            this.menu_LinksList_Call.Click += new System.EventHandler(this.menuCall_Click);
            // 
            // menuItem24
            // 
            this.menuItem24.Text = "-";
            // 
            // menu_LinksList_PageOne
            // 
            this.menu_LinksList_PageOne.Text = "";
            this.menu_LinksList_PageOne.Click += new System.EventHandler(this.menuPageOne_Click);
            // 
            // menu_LinksList_ExpressSettings
            // 
            this.menu_LinksList_ExpressSettings.Text = "";
            this.menu_LinksList_ExpressSettings.Click += new System.EventHandler(this.menuExpressSettings_Click);
            // 
            // menu_LinksList_Help
            // 
            this.menu_LinksList_Help.Text = "";
            this.menu_LinksList_Help.Click += new System.EventHandler(this.menuHelp_Click);
            // 
            // menu_LinksList_AboutExpress
            // 
            this.menu_LinksList_AboutExpress.Text = "";
            this.menu_LinksList_AboutExpress.Click += new System.EventHandler(this.menuAboutExpress_Click);
            // 
            // mainMenu_Currency
            // 
            this.mainMenu_Currency.MenuItems.Add(this.menu_Currency_Convert);
            this.mainMenu_Currency.MenuItems.Add(this.menuItem25);
            // 
            // menu_Currency_Convert
            // 
            this.menu_Currency_Convert.Text = "";
            this.menu_Currency_Convert.Click += new System.EventHandler(this.menuConvert_Click);
            // 
            // menuItem25
            // 
            this.menuItem25.MenuItems.Add(this.menu_Currency_BackMenu);
            this.menuItem25.MenuItems.Add(this.menuItem27);
            this.menuItem25.MenuItems.Add(this.menu_Currency_PageOne);
            this.menuItem25.MenuItems.Add(this.menu_Currency_ExpressSettings);
            this.menuItem25.MenuItems.Add(this.menu_Currency_AboutExpress);
            this.menuItem25.MenuItems.Add(this.menu_Currency_Help);
            this.menuItem25.Text = "";
            // 
            // menu_Currency_BackMenu
            // 
            this.menu_Currency_BackMenu.Text = "";
            this.menu_Currency_BackMenu.Click += new System.EventHandler(this.menuBack_Click);
            // 
            // menuItem27
            // 
            this.menuItem27.Text = "-";
            // 
            // menu_Currency_PageOne
            // 
            this.menu_Currency_PageOne.Text = "";
            this.menu_Currency_PageOne.Click += new System.EventHandler(this.menuPageOne_Click);
            // 
            // menu_Currency_ExpressSettings
            // 
            this.menu_Currency_ExpressSettings.Text = "";
            this.menu_Currency_ExpressSettings.Click += new System.EventHandler(this.menuExpressSettings_Click);
            // 
            // menu_Currency_Help
            // 
            this.menu_Currency_Help.Text = "";
            this.menu_Currency_Help.Click += new System.EventHandler(this.menuHelp_Click);
            // 
            // menu_Currency_AboutExpress
            // 
            this.menu_Currency_AboutExpress.Text = "";
            this.menu_Currency_AboutExpress.Click += new System.EventHandler(this.menuAboutExpress_Click);
            // 
            // mainMenuNews
            // 
            this.mainMenuNews.MenuItems.Add(this.menuUpdate);
            this.mainMenuNews.MenuItems.Add(this.menuMainPageOne);
            // 
            // menuUpdate
            // 
            this.menuUpdate.Text = "";
            this.menuUpdate.Click += new System.EventHandler(this.menuUpdate_Click);
            // 
            // menuMainPageOne
            // 
            this.menuMainPageOne.MenuItems.Add(this.menuItem30);
            this.menuMainPageOne.MenuItems.Add(this.menuItem32);
            this.menuMainPageOne.MenuItems.Add(this.menuMarkAllRead);
            this.menuMainPageOne.MenuItems.Add(this.menuItem28);
            this.menuMainPageOne.MenuItems.Add(this.menuPageOne);
            this.menuMainPageOne.MenuItems.Add(this.menuExpressSettings);
            this.menuMainPageOne.MenuItems.Add(this.menuAbout);
            this.menuMainPageOne.MenuItems.Add(this.menuHelp);
            this.menuMainPageOne.Text = "";
            // 
            // menuItem30
            // 
            this.menuItem30.Text = "";
            this.menuItem30.Click += new System.EventHandler(this.menuBack_Click);
            // 
            // menuItem32
            // 
            this.menuItem32.Text = "-";
            // 
            // menuMarkAllRead
            // 
            this.menuMarkAllRead.Text = "";
            this.menuMarkAllRead.Click += new System.EventHandler(this.menuMarkAllRead_Click);
            // 
            // menuItem28
            // 
            this.menuItem28.Text = "-";
            // 
            // menuPageOne
            // 
            this.menuPageOne.Text = "";
            this.menuPageOne.Click += new System.EventHandler(this.menuPageOne_Click);
            // 
            // menuExpressSettings
            // 
            this.menuExpressSettings.Text = "";
            this.menuExpressSettings.Click += new System.EventHandler(this.menuExpressSettings_Click);
            // 
            // menuAbout
            // 
            this.menuAbout.Text = "";
            this.menuAbout.Click += new System.EventHandler(this.menuAboutExpress_Click);
            // 
            // menuHelp
            // 
            this.menuHelp.Text = "";
            this.menuHelp.Click += new System.EventHandler(this.menuHelp_Click);
            // 
            // mainMenuStory
            // 
            this.mainMenuStory.MenuItems.Add(this.menuBack);
            this.mainMenuStory.MenuItems.Add(this.menuItem26);
            // 
            // menuBack
            // 
            this.menuBack.Text = "";
            this.menuBack.Click += new System.EventHandler(this.menuBack_Click);
            // 
            // menuItem26
            // 
            this.menuItem26.MenuItems.Add(this.menuFullStory);
            this.menuItem26.MenuItems.Add(this.menuNewsImage);
            this.menuItem26.MenuItems.Add(this.menuEMailStory);
            this.menuItem26.MenuItems.Add(this.menuItem29);
            this.menuItem26.MenuItems.Add(this.menuPageOne2);
            this.menuItem26.Text = "";
            // 
            // menuFullStory
            // 
            this.menuFullStory.Text = "";
            this.menuFullStory.Click += new System.EventHandler(this.menuFullStory_Click);
            // 
            // menuNewsImage
            // 
            this.menuNewsImage.Text = "";
            this.menuNewsImage.Click += new System.EventHandler(this.menuNewsImage_Click);
            // 
            // menuEMailStory
            // 
            this.menuEMailStory.Text = "";
            this.menuEMailStory.Click += new System.EventHandler(this.menuEMailStory_Click);
            // 
            // menuItem29
            // 
            this.menuItem29.Text = "-";
            // 
            // menuPageOne2
            // 
            this.menuPageOne2.Text = "";
            this.menuPageOne2.Click += new System.EventHandler(this.menuPageOne_Click);
            // 
            // AdsBanner
            // 
            this.AdsBanner.Dock = System.Windows.Forms.DockStyle.Top;
            this.AdsBanner.Location = new System.Drawing.Point(0, 30);
            this.AdsBanner.Name = "AdsBanner";
            this.AdsBanner.Size = new System.Drawing.Size(240, 26);
            this.AdsBanner.TabIndex = 2;
            // 
            // mainMenu_LiveAssist
            // 
            this.mainMenu_LiveAssist.MenuItems.Add(this.menuItem33);
            this.mainMenu_LiveAssist.MenuItems.Add(this.menuItem34);
            // 
            // menuItem33
            // 
            this.menuItem33.Text = "";
            this.menuItem33.Click += new System.EventHandler(this.menuBack_Click);
            // 
            // menuItem34
            // 
            this.menuItem34.MenuItems.Add(this.menuItem35);
            this.menuItem34.MenuItems.Add(this.menuItem_MoreInfo);
            this.menuItem34.MenuItems.Add(this.menuItem37);
            this.menuItem34.MenuItems.Add(this.menuItem38);
            this.menuItem34.MenuItems.Add(this.menuItem39);
            this.menuItem34.MenuItems.Add(this.menuItem41);
            this.menuItem34.MenuItems.Add(this.menuItem40);
            this.menuItem34.Text = "";
            // 
            // menuItem35
            // 
            this.menuItem35.Text = "";
            this.menuItem35.Click += new System.EventHandler(this.menuCall_Click);
            // 
            // menuItem_MoreInfo
            // 
            this.menuItem_MoreInfo.Text = "";
            this.menuItem_MoreInfo.Click += new System.EventHandler(this.menuItemMoreInfo_Click);
            // 
            // menuItem37
            // 
            this.menuItem37.Text = "-";
            // 
            // menuItem38
            // 
            this.menuItem38.Text = "";
            this.menuItem38.Click += new System.EventHandler(this.menuPageOne_Click);
            // 
            // menuItem39
            // 
            this.menuItem39.Text = "";
            this.menuItem39.Click += new System.EventHandler(this.menuExpressSettings_Click);
            // 
            // menuItem40
            // 
            this.menuItem40.Text = "";
            this.menuItem40.Click += new System.EventHandler(this.menuHelp_Click);
            // 
            // menuItem41
            // 
            this.menuItem41.Text = "";
            this.menuItem41.Click += new System.EventHandler(this.menuAboutExpress_Click);
            // 
            // mainMenu_LiveAssistInfo
            // 
            this.mainMenu_LiveAssistInfo.MenuItems.Add(this.menuItem42);
            this.mainMenu_LiveAssistInfo.MenuItems.Add(this.menuItem43);
            // 
            // menuItem42
            // 
            this.menuItem42.Text = "";
            this.menuItem42.Click += new System.EventHandler(this.menuBack_Click);
            // 
            // menuItem43
            // 
            this.menuItem43.MenuItems.Add(this.menuItem44);
            this.menuItem43.MenuItems.Add(this.menuItem45);
            this.menuItem43.MenuItems.Add(this.menuItem46);
            this.menuItem43.MenuItems.Add(this.menuItem47);
            this.menuItem43.MenuItems.Add(this.menuItem49);
            this.menuItem43.MenuItems.Add(this.menuItem48);
            this.menuItem43.Text = "";
            // 
            // menuItem44
            // 
            this.menuItem44.Text = "";
            this.menuItem44.Click += new System.EventHandler(this.menuCall_Click);
            // 
            // menuItem45
            // 
            this.menuItem45.Text = "-";
            // 
            // menuItem46
            // 
            this.menuItem46.Text = "";
            this.menuItem46.Click += new System.EventHandler(this.menuPageOne_Click);
            // 
            // menuItem47
            // 
            this.menuItem47.Text = "";
            this.menuItem47.Click += new System.EventHandler(this.menuExpressSettings_Click);
            // 
            // menuItem48
            // 
            this.menuItem48.Text = "";
            this.menuItem48.Click += new System.EventHandler(this.menuHelp_Click);
            // 
            // menuItem49
            // 
            this.menuItem49.Text = "";
            this.menuItem49.Click += new System.EventHandler(this.menuAboutExpress_Click);
            // 
            // mainMenu_FlightStatusSearch
            // 
            this.mainMenu_FlightStatusSearch.MenuItems.Add(this.menuItem36);
            this.mainMenu_FlightStatusSearch.MenuItems.Add(this.menuItem50);
            // 
            // menuItem36
            // 
            this.menuItem36.Text = "";
            this.menuItem36.Click += new System.EventHandler(this.menuBack_Click);
            // 
            // menuItem50
            // 
            this.menuItem50.MenuItems.Add(this.menuItemPurchase);
            this.menuItem50.MenuItems.Add(this.menuItem51);
            this.menuItem50.MenuItems.Add(this.menuItem52);
            this.menuItem50.MenuItems.Add(this.menuItem53);
            this.menuItem50.MenuItems.Add(this.menuItem54);
            this.menuItem50.MenuItems.Add(this.menuItem55);
            this.menuItem50.MenuItems.Add(this.menuItem56);
            this.menuItem50.MenuItems.Add(this.menuItem57);
            this.menuItem50.MenuItems.Add(this.menuItem58);
            this.menuItem50.MenuItems.Add(this.menuItem59);
            this.menuItem50.MenuItems.Add(this.menuItem60);
            this.menuItem50.Text = "";
            // 
            // menuItemPurchase
            // 
            this.menuItemPurchase.Text = "";
            this.menuItemPurchase.Click += new System.EventHandler(this.menuItemPurchase_Click);
            // 
            // menuItem51
            // 
            this.menuItem51.Text = "";
            this.menuItem51.Click += new System.EventHandler(this.menuSearch_Click);
            // 
            // menuItem52
            // 
            this.menuItem52.Text = "-";
            // 
            // menuItem53
            // 
            this.menuItem53.Text = "";
            this.menuItem53.Click += new System.EventHandler(this.menuLastEntries_Click);
            // 
            // menuItem54
            // 
            this.menuItem54.Text = "";
            this.menuItem54.Click += new System.EventHandler(this.menuClearEntries_Click);
            // 
            // menuItem55
            // 
            this.menuItem55.Text = "";
            this.menuItem55.Click += new System.EventHandler(this.menuClearHistory_Click);
            // 
            // menuItem56
            // 
            this.menuItem56.Text = "-";
            // 
            // menuItem57
            // 
            this.menuItem57.Text = "";
            this.menuItem57.Click += new System.EventHandler(this.menuPageOne_Click);
            // 
            // menuItem58
            // 
            this.menuItem58.Text = "";
            this.menuItem58.Click += new System.EventHandler(this.menuExpressSettings_Click);
            // 
            // menuItem59
            // 
            this.menuItem59.Text = "";
            this.menuItem59.Click += new System.EventHandler(this.menuAboutExpress_Click);
            // 
            // menuItem60
            // 
            this.menuItem60.Text = "";
            this.menuItem60.Click += new System.EventHandler(this.menuHelp_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.AdsBanner);
            this.Controls.Add(this.tuxedoTitleBar);
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.Menu = this.mainMenu_Entry;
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
