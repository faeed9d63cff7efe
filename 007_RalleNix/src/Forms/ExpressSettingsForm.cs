/*
 * Lets the user edit the app's settings on a tabbed form and writes them back only when the form
 * closes with OK. The constructor builds one page per tab from rendered fields, each seeded from
 * ExpressSettings or HomeSettings. It also copies the custom auto-update schedule into a local
 * working array. The pages fill their drop-down lists only when an item is activated, and the
 * arrow keys move focus between the tab strip, a pop-up menu and the visible page through
 * ActiveControl. The Closing handler then copies every field into the two settings stores and
 * saves them. The Purchases page instead talks to the server at once to fetch, cancel or renew
 * purchases.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Controls;
using RalleNix.Controls.DataEntry;
using RalleNix.Handler_Support;
using RalleNix.Interfaces;
using RalleNix.Server.Supercall;

namespace RalleNix.Forms
{
    /// <summary>
    /// The page shown is tracked in ViewType. ActiveControl is the one control that gets key input.
    /// The pending edits live in the rf* fields and in CustomAutoUpdates until the form closes with
    /// OK.
    /// </summary>
    public class ExpressSettingsForm : BaseForm
    {
        /// <summary>
        /// Backing field for ActiveControl; stays null until the first assignment in the
        /// constructor, through SetViewType.
        /// </summary>
        protected ISupportTabbing activeControl;
        /// <summary>
        /// The form's key handler forwards all navigation keys to whatever this holds, so every
        /// focus change must go through the setter to keep the LoseFocus/SetFocus pairing intact.
        /// </summary>
        protected ISupportTabbing ActiveControl
        {
            get
            {
                return activeControl;
            }

            // Calls LoseFocus on the old control before SetFocus on the new one, so at most one
            // control draws a focus state; the new value must not be null because SetFocus is
            // called on it unchecked.
            set
            {
                if (activeControl != null)
                    activeControl.LoseFocus();

                // Reassigning the same control still runs LoseFocus and then SetFocus on it; the
                // key handler checks for equality before assigning so that this rarely happens.
                activeControl = value;
                activeControl.SetFocus();
            }
        }

        /// <summary>
        /// Last page chosen by SetViewType; SetViewByViewType reads it to send focus back into that
        /// page after the user leaves the tab strip.
        /// </summary>
        private ViewTypes ViewType;
        /// <summary>
        /// Kept as a field so ShowAutoUpdateControls can hide and show this label along with the
        /// custom-schedule fields.
        /// </summary>
        private RenderedStatic rfDaysStatic;
        /// <summary>
        /// Index into CustomAutoUpdates of the schedule slot shown in the day selector and time
        /// field; starts at 0 to match the values loaded in the constructor.
        /// </summary>
        private int AutoUpdateNumber;

        /// <summary>
        /// Setting this stores the result and closes the form at once, so the Closing handler sees
        /// the result chosen by the Save or Cancel menu item.
        /// </summary>
        public DialogResult DialogResult
        {
            get
            {
                return _DialogResult;
            }

            // Close raises Closing synchronously, so _DialogResult must be assigned first or the
            // handler would still see the previous value.
            set
            {
                _DialogResult = value;
                Close();
            }
        }
        /// <summary>
        /// Defaults to Cancel, so closing the form any other way than through Save leaves both
        /// settings stores unchanged.
        /// </summary>
        private DialogResult _DialogResult = DialogResult.Cancel;
        /// <summary>
        /// Holds the list of tab names for the pop-up page menu opened by tapping the tab strip;
        /// its item order matches the tab indices.
        /// </summary>
        private PopupMenuHandler menuHandler = new PopupMenuHandler();

        // defaults to phone number setting
        private RenderedField rfPhoneNumber = new RenderedField(RenderedBase.FieldType.typeEdit,
            "phone",
            RalleNix.Miscellaneous.Utility.FormatPhoneNumberDisplay(RalleNix.Data.ExpressSettings.Phone),
            0,
            String.Concat(SharedStrings.PhoneNumber, ":"));

        /// <summary>
        /// Field initializers run when the form is constructed, so these fields show the stored
        /// settings as they are at that moment. The country list itself is filled only when the
        /// field is activated.
        /// </summary>
        private RenderedField rfLocationCountry = new RenderedField(RenderedBase.FieldType.typeList,
            "country",
            ExpressSettings.Country,
            0,
            String.Concat(SharedStrings.Country, ":"));
        private RenderedField rfLocationDefaultUnits = new RenderedField(RenderedBase.FieldType.typeList,
            "defaultunits",
            ExpressSettings.DefaultUnits,
            0,
            String.Concat(SharedStrings.DefaultUnits, ":"));
        /// <summary>
        /// The check box starts unchecked; the constructor sets IntFieldValue to 1 when
        /// alphanumeric postal codes are already allowed. Closing saves it back as IntFieldValue ==
        /// 1.
        /// </summary>
        private RenderedCheckBox rfAlphaNumericZip = new RenderedCheckBox("alphazip",
            String.Concat(SharedStrings.AlphaNumericPostalCodes, ":"),
            RenderedButton.ButtonAlignment.Left,

            // defaults to using line control
            0);

        // defaults to EMail setting
        private RenderedField rfDefaultEMail = new RenderedField(RenderedBase.FieldType.typeEdit,
            "email",
            ExpressSettings.DefaultEMail,
            0,
            String.Concat(SharedStrings.DefaultEMail, ":"));

        /// <summary>
        /// Holds the current auto-update type both as display text and as its numeric value. The
        /// frequency combo later uses that number directly as a list index.
        /// </summary>
        private RenderedField rfFrequency = new RenderedField(
            RenderedBase.FieldType.typeList,
            "frequency",
            GetAutoUpdateTypeText(ExpressSettings.AutoUpdateType),
            (int) ExpressSettings.AutoUpdateType,
            String.Concat(SharedStrings.Frequency, ":"));

        /// <summary>
        /// Chooses which custom schedule slot is being edited; shown only for the Custom frequency,
        /// and always starts on the first slot.
        /// </summary>
        private RenderedField rfAutoUpdateNumber = new RenderedField(
            RenderedBase.FieldType.typeList,
            "updatenumber",
            SharedStrings.AutoUpdate1,
            0,
            String.Concat(SharedStrings.Number, ":"));

        /// <summary>
        /// Start time for the fixed-interval frequencies; the "12:00 AM" placeholder is replaced in
        /// the constructor by ExpressSettings.BeginTime, formatted by ParseTimeToDisplay.
        /// </summary>
        private RenderedField rfBeginTime = new RenderedField(
            RenderedBase.FieldType.typeTime,
            "begintime",
            "12:00 AM",
            -1,
            String.Concat(SharedStrings.BeginTime, ":"));

        /// <summary>
        /// Start time of the custom slot picked by AutoUpdateNumber; it and rfDaysOfWeek are
        /// swapped together whenever the slot changes.
        /// </summary>
        private RenderedField rfDaysTime = new RenderedField(
            RenderedBase.FieldType.typeTime,
            "daystime",
            "12:00 AM",
            -1,
            String.Concat(SharedStrings.AtThisTime, ":"));

        /// <summary>
        /// Seven day flags of the custom slot being edited, mapped to DayOfWeek indices 0 (Sunday)
        /// through 6 (Saturday).
        /// </summary>
        private RenderedDaySelector rfDaysOfWeek = new RenderedDaySelector(
            "daysofweek",
            string.Empty,
            -1,
            String.Concat(SharedStrings.DaysOfWeek, ":"));

        /// <summary>
        /// Working copy of the frequency; the frequency combo changes it and Closing writes it to
        /// ExpressSettings only on OK.
        /// </summary>
        private ExpressSettings.AutoUpdateTypes AutoUpdateType = ExpressSettings.AutoUpdateType;
        /// <summary>
        /// Working copy of the custom schedules, one entry per slot; the constructor fills it from
        /// ExpressSettings and Closing copies it back, so Cancel discards all slot edits.
        /// </summary>
        private AutoUpdateCustom[] CustomAutoUpdates = new AutoUpdateCustom[ExpressSettings.MAX_UPDATETIMES];

        /// <summary>
        /// Yes/No list fields in this form use IntFieldValue 0 for Yes and 1 for No, which is also
        /// the index of each word in their combos; Closing turns them back into booleans as
        /// IntFieldValue == 0.
        /// </summary>
        private RenderedField rfToolbar = new RenderedField(RenderedBase.FieldType.typeList,
            "toolbar",
            ExpressSettings.ShowToolbar ? SharedStrings.Yes : SharedStrings.No,
            ExpressSettings.ShowToolbar ? 0 : 1,
            String.Concat(SharedStrings.DisplayToolbar, ":"));

        // used for home settings
        private RenderedField rfHomeNews = new RenderedField(RenderedBase.FieldType.typeList,
            "shownews",
            HomeSettings.ShowNews ? SharedStrings.Yes : SharedStrings.No,
            HomeSettings.ShowNews ? 0 : 1,
            String.Concat(SharedStrings.News, ":"));

        /// <summary>
        /// Same Yes=0/No=1 scheme as the news field; the constructor later makes it read-only when
        /// HomeSettings.IsStocksEnabled() is false.
        /// </summary>
        private RenderedField rfHomeStocks = new RenderedField(RenderedBase.FieldType.typeList,
            "showstocks",
            HomeSettings.ShowStocks ? SharedStrings.Yes : SharedStrings.No,
            HomeSettings.ShowStocks ? 0 : 1,
            String.Concat(SharedStrings.Stocks, ":"));

        /// <summary>
        /// Same Yes=0/No=1 scheme; read-only when HomeSettings.IsWeatherEnabled() is false.
        /// </summary>
        private RenderedField rfHomeWeather = new RenderedField(RenderedBase.FieldType.typeList,
            "showweather",
            HomeSettings.ShowWeather ? SharedStrings.Yes : SharedStrings.No,
            HomeSettings.ShowWeather ? 0 : 1,
            String.Concat(SharedStrings.Weather, ":"));

        /// <summary>
        /// Starts empty and is filled in the constructor with the saved weather location, or with
        /// the first weather-capable location when the saved one is not in the list.
        /// </summary>
        private RenderedField rfHomeWeatherLocation = new RenderedField(RenderedBase.FieldType.typeList,
            "weatherlocation",
            string.Empty,
            0,
            String.Concat(SharedStrings.WeatherLocation, ":"));

        /// <summary>
        /// Priority value and combo index are the same number, since the combo lists "0" to "19" in
        /// order. On devices that are not smartphones this field is never added to a page, so
        /// Closing writes back the unchanged initial priority.
        /// </summary>
        private RenderedField rfHomePriority = new RenderedField(RenderedBase.FieldType.typeList,
            "priority",
            HomeSettings.Priority.ToString(),
            HomeSettings.Priority,
            String.Concat(SharedStrings.Priority, ":"));

        /// <summary>
        /// Set the first time the home or today page is shown; Closing uses it to decide whether to
        /// offer the auto-update prompt for the home screen.
        /// </summary>
        private bool bHomeScreenVisited;

        // purchase controls
        private PurchasesListHandler purchasesHandler = new PurchasesListHandler();

        /// <summary>
        /// Builds all pages in one pass, then opens on the Account page. The tab labels and the
        /// pop-up menu labels are added in the same order because both are mapped to pages by
        /// position.
        /// </summary>
        public ExpressSettingsForm()
        {
            InitializeComponent();
            LocalizeForm();

            // Tab order 0 to 7 must match the index switch in settingsTab_SettingsTabChanged and
            // the menu items added below.
            settingsTab.Items.Add(SharedStrings.Account);
            settingsTab.Items.Add(SharedStrings.Location);
            settingsTab.Items.Add(SharedStrings.Channels);
            settingsTab.Items.Add(SharedStrings.EMail);
            settingsTab.Items.Add(SharedStrings.AutoUpdates);
            settingsTab.Items.Add(SharedStrings.Toolbar);
            settingsTab.Items.Add(SharedStrings.Purchases);
            settingsTab.Items.Add(Configuration.IsSmartphone ? SharedStrings.HomeScreen : SharedStrings.TodayScreen);
            // Clicking the tab strip opens the pop-up page menu, while a tab change swaps the
            // visible page.
            settingsTab.SettingsTabClicked += new RalleNix.Controls.SettingsTabClicked(settingsTab_SettingsTabClicked);
            settingsTab.SettingsTabChanged += new RalleNix.Controls.SettingsTabChanged(settingsTab_SettingsTabChanged);

            // Centred format shared by all the blue help text lines on the pages.
            StringFormat centerText = new StringFormat();
            centerText.Alignment = StringAlignment.Center;
            centerText.LineAlignment = StringAlignment.Center;

            // The phone number row appears only on devices with a phone; elsewhere the Account
            // page has no fields.
            if (Configuration.HasPhone)
            {
                // phone number cannot be changed locally
                rfPhoneNumber.ReadOnly = true;

                rcAccount.AddField(rfPhoneNumber);
            }

            // Every page is docked to fill the same panel, and SetViewType keeps all but one of
            // them hidden.
            rcAccount.Dock = DockStyle.Fill;

             // render for location (country, units)

            rcLocation.CacheEnabled = false;

            // Country and units are lists whose items are added in
            // rcLocation_CustomFormActivateItem when the user activates them.
            rcLocation.AddField(rfLocationCountry);
            rcLocation.AddField(rfLocationDefaultUnits);
            rcLocation.AddBlankLine();

            // The check box is added before its value is set; both orders leave it holding the
            // stored flag.
            rcLocation.AddButton(rfAlphaNumericZip);
            if (ExpressSettings.AllowAlphaNumericPostalCodes)
                rfAlphaNumericZip.IntFieldValue = 1;

            // This handler supplies the combo contents for the country and units fields.
            rcLocation.CustomFormActivateItem += new RalleNix.Controls.DataEntry.CustomFormActivateItem(rcLocation_CustomFormActivateItem);
            rcLocation.Dock = DockStyle.Fill;

            // render for channel management
            rcChannels.Dock = DockStyle.Fill;

            // render for default email to (used when exporting)
            rcEMail.CacheEnabled = false;
            // The e-mail field is plain text with no list handler, so only its typed value is
            // saved.
            rcEMail.AddField(rfDefaultEMail);
            rcEMail.AddHalfLine();
            rcEMail.AddStatic(new RenderedStatic(SharedStrings.EMailStatic1, centerText, true, Color.Blue));
            rcEMail.AddStatic(new RenderedStatic(SharedStrings.EMailStatic2, centerText, true, Color.Blue));
            rcEMail.AddStatic(new RenderedStatic(SharedStrings.EMailStatic3, centerText, true, Color.Blue));
            rcEMail.AddStatic(new RenderedStatic(SharedStrings.EMailStatic4, centerText, true, Color.Blue));
            rcEMail.Dock = DockStyle.Fill;

            // render for Auto Updates
            rcAutoUpdates.CacheEnabled = false;
            // Hooked before the fields are added; the handler fills the frequency and slot combos
            // on demand.
            rcAutoUpdates.CustomFormActivateItem += new CustomFormActivateItem(rcAutoUpdates_CustomFormActivateItem);
            rcAutoUpdates.AddStatic(new RenderedStatic(SharedStrings.AutoUpdateStatic1, centerText, true, Color.Blue));
            rcAutoUpdates.AddStatic(new RenderedStatic(SharedStrings.AutoUpdateStatic2, centerText, true, Color.Blue));
            rcAutoUpdates.AddStatic(new RenderedStatic(SharedStrings.AutoUpdateStatic3, centerText, false, true, Color.Blue));
            rcAutoUpdates.AddStatic(new RenderedStatic(SharedStrings.AutoUpdateStatic4, centerText, false, true, Color.Blue));
            rcAutoUpdates.AddHalfLine();
            rcAutoUpdates.AddField(rfFrequency);
            rcAutoUpdates.AddHalfLine();
            rcAutoUpdates.AddField(rfAutoUpdateNumber);
            rcAutoUpdates.AddHalfLine();
            rcAutoUpdates.AddField(rfBeginTime);

            // Top-left aligned, unlike the centred help text, so the days label sits directly
            // above the day selector.
            StringFormat sfStatic = new StringFormat();
            sfStatic.Alignment = StringAlignment.Near;
            sfStatic.LineAlignment = StringAlignment.Near;
            rfDaysStatic = new RenderedStatic(SharedStrings.UpdateDaysLabel, sfStatic, true, Color.Black);
            rcAutoUpdates.AddStatic(rfDaysStatic);
            rcAutoUpdates.AddField(rfDaysOfWeek);
            rcAutoUpdates.AddField(rfDaysTime);
            
            // Copy down the settings for the Custom AutoUpdates
            int i, j;
            // Each slot's start time and seven day flags are copied one by one into a new object,
            // so edits on the form never touch ExpressSettings before Closing runs.
            for (i = 0; i < ExpressSettings.MAX_UPDATETIMES; i++)
            {
                CustomAutoUpdates[i] = new AutoUpdateCustom();
                if (CustomAutoUpdates[i] != null)
                {
                    CustomAutoUpdates[i].StartTime = ExpressSettings.CustomAutoUpdates[i].StartTime;
                    // Seven entries per slot, Sunday at index 0 through Saturday at index 6.
                    for (j = 0; j < 7; j++)
                    {
                        CustomAutoUpdates[i].DayOfWeek[j] = ExpressSettings.CustomAutoUpdates[i].DayOfWeek[j];
                    }
                }
            }

            // The editor first shows slot 0, matching AutoUpdateNumber's starting value.
            rfDaysOfWeek.Sunday = ExpressSettings.CustomAutoUpdates[0].DayOfWeek[0];
            rfDaysOfWeek.Monday = ExpressSettings.CustomAutoUpdates[0].DayOfWeek[1];
            rfDaysOfWeek.Tuesday = ExpressSettings.CustomAutoUpdates[0].DayOfWeek[2];
            rfDaysOfWeek.Wednesday = ExpressSettings.CustomAutoUpdates[0].DayOfWeek[3];
            rfDaysOfWeek.Thursday = ExpressSettings.CustomAutoUpdates[0].DayOfWeek[4];
            rfDaysOfWeek.Friday = ExpressSettings.CustomAutoUpdates[0].DayOfWeek[5];
            rfDaysOfWeek.Saturday = ExpressSettings.CustomAutoUpdates[0].DayOfWeek[6];
            
            // Stored times are TimeSpans; ToString gives "hh:mm:ss", which ParseTimeToDisplay
            // turns into 12-hour text, for example "07:30:00" becomes "07:30 AM".
            rfDaysTime.StrFieldValue = ParseTimeToDisplay(ExpressSettings.CustomAutoUpdates[0].StartTime.ToString());
            rfBeginTime.StrFieldValue = ParseTimeToDisplay(ExpressSettings.BeginTime.ToString());

            // Applies the stored frequency so that only the fields for that type are visible on
            // first display.
            ShowAutoUpdateControls(AutoUpdateType);

            rcAutoUpdates.Dock = DockStyle.Fill;

            // render for toolbar options
            rcToolbar.CacheEnabled = false;
            // Toolbar page: five help lines followed by a single Yes/No field.
            rcToolbar.AddStatic(new RenderedStatic(SharedStrings.ToolbarStatic1, centerText, true, Color.Blue));
            rcToolbar.AddStatic(new RenderedStatic(SharedStrings.ToolbarStatic2, centerText, true, Color.Blue));
            rcToolbar.AddStatic(new RenderedStatic(SharedStrings.ToolbarStatic3, centerText, true, Color.Blue));
            rcToolbar.AddStatic(new RenderedStatic(SharedStrings.ToolbarStatic4, centerText, true, Color.Blue));
            rcToolbar.AddStatic(new RenderedStatic(SharedStrings.ToolbarStatic5, centerText, true, Color.Blue));
            rcToolbar.AddHalfLine();
            rcToolbar.AddField(rfToolbar);
            rcToolbar.CustomFormActivateItem += new RalleNix.Controls.DataEntry.CustomFormActivateItem(rcToolbar_CustomFormActivateItem);
            rcToolbar.Dock = DockStyle.Fill;

            // setup purchases control
            rcPurchases.Dock = DockStyle.Fill;
            // The purchases list takes its rows from purchasesHandler; each selection change
            // updates which purchase menu items are enabled.
            rcPurchases.SupportRenderedListHandler = purchasesHandler;
            rcPurchases.ListItemChanged += new ListItemChanged(rcPurchases_ListItemChanged);

            // render for home screen
            rcHomeScreen.CacheEnabled = false;
            // Home page: help text, then Yes/No fields for news, stocks and weather, then the
            // weather location.
            rcHomeScreen.AddStatic(new RenderedStatic(SharedStrings.HomeScreenStatic1, centerText, true, Color.Blue));
            rcHomeScreen.AddStatic(new RenderedStatic(SharedStrings.HomeScreenStatic2, centerText, true, Color.Blue));
            rcHomeScreen.AddHalfLine();
            rcHomeScreen.AddStatic(new RenderedStatic(SharedStrings.HomeScreenStatic3, centerText, true, Color.Blue));
            rcHomeScreen.AddField(rfHomeNews);
            rcHomeScreen.AddField(rfHomeStocks);
            rcHomeScreen.AddField(rfHomeWeather);
            rcHomeScreen.AddField(rfHomeWeatherLocation);

            // Priority is offered only on smartphones; the field still exists elsewhere and keeps
            // its initial value.
            if (Configuration.IsSmartphone)
            {
                rcHomeScreen.AddHalfLine();
                rcHomeScreen.AddField(rfHomePriority);
            }

            rcHomeScreen.CustomFormActivateItem += new RalleNix.Controls.DataEntry.CustomFormActivateItem(rcHomeScreen_CustomFormActivateItem);
            rcHomeScreen.Dock = DockStyle.Fill;
            
            // Turns on scrolling so the home page's fields stay reachable when they do not fit on
            // the screen.
            rcHomeScreen.AutoScroll = true;

            // setup initial home settings
            rfHomeWeatherLocation.StrFieldValue = string.Empty;

            // Remembers the first weather-capable location as a fallback when the saved location
            // is no longer in the list.
            string firstLocation = string.Empty;

            // Only Current and WeatherForecast locations count. Example: for items [Current
            // "Home", WeatherForecast "Paris"] with saved value "Paris", the fallback is "Home"
            // and the field ends as "Paris"; with saved "Rome" it ends as "Home".
            for (i = 0; i < LocationListHandler.Instance.GetNumItems(); i++)
            {
                LocationItem locItem = LocationListHandler.Instance.GetItem(i);

                if (locItem != null)
                {
                    // The match stops the loop; the fallback is only used when no match is found.
                    if (locItem.LocType == LocationItem.LocationTypeEnum.Current ||
                        locItem.LocType == LocationItem.LocationTypeEnum.WeatherForecast)
                    {
                        if (firstLocation == string.Empty)
                            firstLocation = locItem.LocationDesc;

                        if (locItem.LocationDesc == HomeSettings.WeatherLocation)
                        {
                            rfHomeWeatherLocation.StrFieldValue = locItem.LocationDesc;
                            break;
                        }
                    }
                }
            }

            // If no weather-capable location exists, both values are empty and the field stays
            // blank.
            if (rfHomeWeatherLocation.StrFieldValue == string.Empty)
                rfHomeWeatherLocation.StrFieldValue = firstLocation;

            // These repeat the field initializers, then lock each toggle whose content type is not
            // enabled so that its value cannot change.
            rfHomeNews.StrFieldValue = HomeSettings.ShowNews ? SharedStrings.Yes : SharedStrings.No;
            rfHomeNews.IntFieldValue = HomeSettings.ShowNews ? 0 : 1;
            rfHomeNews.ReadOnly = !HomeSettings.IsNewsEnabled();

            rfHomeStocks.StrFieldValue = HomeSettings.ShowStocks ? SharedStrings.Yes : SharedStrings.No;
            rfHomeStocks.IntFieldValue = HomeSettings.ShowStocks ? 0 : 1;
            rfHomeStocks.ReadOnly = !HomeSettings.IsStocksEnabled();

            rfHomeWeather.StrFieldValue = HomeSettings.ShowWeather ? SharedStrings.Yes : SharedStrings.No;
            rfHomeWeather.IntFieldValue = HomeSettings.ShowWeather ? 0 : 1;
            rfHomeWeather.ReadOnly = !HomeSettings.IsWeatherEnabled();

            // setup menu options
            if (Configuration.IsSmartphone)
            {
                // Smartphones use a shorter row height in the pop-up menu, which also shrinks the
                // menu height worked out below.
                menuHandler.ItemHeight = 14;
            }

            // Same eight labels in the same order as the tabs, so a menu row index matches a tab
            // index.
            menuHandler.AddItem(SharedStrings.Account);
            menuHandler.AddItem(SharedStrings.Location);
            menuHandler.AddItem(SharedStrings.Channels);
            menuHandler.AddItem(SharedStrings.EMail);
            menuHandler.AddItem(SharedStrings.AutoUpdates);
            menuHandler.AddItem(SharedStrings.Toolbar);
            menuHandler.AddItem(SharedStrings.Purchases);
            menuHandler.AddItem(Configuration.IsSmartphone ? SharedStrings.HomeScreen : SharedStrings.TodayScreen);

            // The pop-up sits just under the tab strip, is hidden until the strip is clicked, and
            // has its own border.
            menuControl.Location = new Point(0, settingsTab.Bottom);
            menuControl.AutoScroll = false;
            menuControl.SupportScrolling = false;
            menuControl.SupportRenderedListHandler = menuHandler;
            // Height is item count times item size, so every row fits without scrolling;
            // ExpressSettingsForm_Load shrinks it when the client area is too short.
            menuControl.Size = new Size(120, menuHandler.GetNumItems() * menuHandler.GetItemSize());
            menuControl.Visible = false;
            menuControl.MenuControl = true;
            menuControl.BorderStyle = BorderStyle.FixedSingle;
            // A menu selection is passed to the tab strip's own handler rather than handled on
            // this form.
            menuControl.ListItemSelected += new RalleNix.Controls.ListItemSelected(settingsTab.menuControl_ListItemSelected);

            // the title bar
            Utility.InitializeTitleBarCommandBar(tuxedoTitleBar1, null, this, Text);

            // Sets the first visible page and the first active control; this needs all pages built
            // above.
            SetViewType(ViewTypes.Account);
        }

        /// <summary>
        /// Sets menu text from SharedStrings. menuItem10 to menuItem12 are Save, the Menu submenu
        /// and Cancel on the purchases menu.
        /// </summary>
        private void LocalizeForm()
        {
            menuSave.Text = SharedStrings.Done;
            menuCancel.Text = SharedStrings.Cancel;
            menuItem10.Text = SharedStrings.Save;
            menuItem11.Text = SharedStrings.Menu;
            menuItem12.Text = SharedStrings.Cancel;
            menuItemDownload.Text = SharedStrings.Download;
            menuItemCancelSub.Text = SharedStrings.CancelSubscription;

            Text = SharedStrings.ExpressSettings;
        }

        /// <summary>
        /// Runs once the client size is known; the constructor cannot do this clipping because it
        /// runs before the form is laid out.
        /// </summary>
        private void ExpressSettingsForm_Load(object sender, EventArgs e)
        {
            // Example: 8 rows of 20 pixels need 160; with a 200-pixel client and a 24-pixel tab
            // strip, 176 is free, so the menu fits; at 25 pixels per row it is clipped to 176 and
            // becomes scrollable.
            int maxheight = menuHandler.GetNumItems() * menuHandler.GetItemSize();

            if (maxheight > ClientRectangle.Height - settingsTab.Height)
            {
                menuControl.Height = ClientRectangle.Height - settingsTab.Height;
                menuControl.AutoScroll = true;
                menuControl.SupportScrolling = true;
            }
            
            // fix for smartphone menus (converts to a context menu instead)
            Utility.AddMenuHack(this);
        }

        /// <summary>
        /// Writes nothing unless DialogResult is OK. The steps are: end any edit, save
        /// ExpressSettings, then save HomeSettings and notify the home screen.
        /// </summary>
        private void ExpressSettingsForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Reads this form's own DialogResult property, set by menuSave_Click or
            // menuCancel_Click just before Close.
            if (DialogResult == DialogResult.OK)
            {
                // force lose focus for all controls
                rcAccount.EndEditMode();
                // EndEditMode is called on every page, visible or not, so a field still being
                // edited commits its value before the fields are read below.
                rcLocation.EndEditMode();
                rcEMail.EndEditMode();
                rcAutoUpdates.EndEditMode();
                rcToolbar.EndEditMode();
                rcHomeScreen.EndEditMode();
                // The channel page applies its own changes here and is not read field by field
                // like the others.
                rcChannels.ApplyChanges();

                // location settings
                ExpressSettings.Country = rfLocationCountry.StrFieldValue;

                // Scans every GUISetting. A warning is shown for each setting whose country
                // matches the new country but is blocked by geographic restrictions, so more than
                // one message can appear; the country is saved either way.
                for (int j = 0; j < GUISettings.Instance.GetNumItems(); j++)
                {
                    GUISetting guiItem = GUISettings.Instance.GetItem(j);
                    if (guiItem != null)
                    {
                        // double check that the country codes were valid
                        if (ExpressSettings.Country.Equals(guiItem.Country))
                            if (!guiItem.IsEnabledByGeoRestrictions(new LocationItem(0, string.Empty, ExpressSettings.Country, "0.0", "0.0", string.Empty)))
                                MessageBox.Show(SharedStrings.CountryNotAvailableMsg);
                    }
                }

                // Units are stored as the displayed text, which is SharedStrings.English or
                // SharedStrings.Metric.
                ExpressSettings.DefaultUnits = rfLocationDefaultUnits.StrFieldValue;
                ExpressSettings.AllowAlphaNumericPostalCodes = rfAlphaNumericZip.IntFieldValue == 1;

                // register settings
                ExpressSettings.DefaultEMail = rfDefaultEMail.StrFieldValue;

                // Must run before the array copy below; otherwise changes to the slot still shown
                // in the editor would be lost.
                SaveCurrentCustomAutoUpdate();

                // Only here do the frequency and begin time reach ExpressSettings; both are parsed
                // back from their 12-hour display strings.
                ExpressSettings.AutoUpdateType = AutoUpdateType;
                ExpressSettings.BeginTime = ParseTimeToTimeSpan(rfBeginTime.StrFieldValue);

                // Update Custom AutoUpdate Array
                for (int i = 0; i < ExpressSettings.MAX_UPDATETIMES; i++)
                {
                    if (CustomAutoUpdates[i] != null)
                    {
                        ExpressSettings.CustomAutoUpdates[i].StartTime = CustomAutoUpdates[i].StartTime;
                        for (int j = 0; j < 7; j++)
                        {
                            ExpressSettings.CustomAutoUpdates[i].DayOfWeek[j] = CustomAutoUpdates[i].DayOfWeek[j];
                        }
                    }
                }

                // check to see if all custom updates are disabled
                if (!Utility.CalcNextAutoUpdateTime(false))
                {
                    // message here informing user their custom autoupdate has all days and times disabled
                    if (ExpressSettings.AutoUpdateType == ExpressSettings.AutoUpdateTypes.Custom)
                        MessageBox.Show(SharedStrings.NoCustomAutoUpdatesMsg);
                }

                // Yes (0) shows the toolbar; No (1) hides it.
                ExpressSettings.ShowToolbar = rfToolbar.IntFieldValue == 0;

                ExpressSettings.SaveToCache();

                // save home settings
                bool bOldShowNews = HomeSettings.ShowNews;
                // The old values are kept so that only a real change to news, stocks, weather or
                // priority calls EnableShellScreen; a change of weather location alone does not.
                bool bOldShowStocks = HomeSettings.ShowStocks;
                bool bOldShowWeather = HomeSettings.ShowWeather;
                int nOldPriority = HomeSettings.Priority;

                // Same 0 means Yes mapping as the constructor used to fill these fields.
                HomeSettings.ShowNews = rfHomeNews.IntFieldValue == 0;
                HomeSettings.ShowStocks = rfHomeStocks.IntFieldValue == 0;
                HomeSettings.ShowWeather = rfHomeWeather.IntFieldValue == 0;
                HomeSettings.WeatherLocation = rfHomeWeatherLocation.StrFieldValue;
                HomeSettings.Priority = rfHomePriority.IntFieldValue;
                HomeSettings.ProcessChanges();

                // True when any of the four values differs from its value before this save.
                bool bHomeEnableChanged = (bOldShowNews != HomeSettings.ShowNews ||
                    bOldShowStocks != HomeSettings.ShowStocks ||
                    bOldShowWeather != HomeSettings.ShowWeather ||
                    nOldPriority != HomeSettings.Priority);

                // True when at least one of news, stocks or weather will show on the home screen;
                // it drives EnableShellScreen, the auto-update prompt and the notifications below.
                bool bNewsStocksWeather = (HomeSettings.ShowNews || HomeSettings.ShowStocks || HomeSettings.ShowWeather);

                // The channel status check and the cache save both come after ProcessChanges, so
                // they act on the new values.
                HomeSettings.CheckChannelStatus();

                HomeSettings.SaveToCache();

                // The shell screen is switched on or off only when something changed, and then to
                // match whether any content is shown.
                if (bHomeEnableChanged)
                {
                    HomeSettings.EnableShellScreen(bNewsStocksWeather);
                }

                // The prompt can only appear if the user opened the home page during this session,
                // home content is on, and auto-updates are None.
                if (bHomeScreenVisited)
                {
                    // if they choose not use original home screens, and has AutoUpdate off...
                    if (bNewsStocksWeather && ExpressSettings.AutoUpdateType == ExpressSettings.AutoUpdateTypes.None)
                    {
                        ShellPluginForm shellPlugin = new ShellPluginForm(ShellPluginForm.ViewTypes.AutoUpdate);
                        shellPlugin.ShowDialog();
                    }
                }

                // this seems to notify the home screen site that something has changed
                if (bNewsStocksWeather && Configuration.IsSmartphone)
                {
                    Utility.SHOnPluginDataChange(ref RalleNix.Miscellaneous.Constants.guidHomeNews);
                    Utility.SHOnPluginDataChange(ref RalleNix.Miscellaneous.Constants.guidHomeStocks);
                    Utility.SHOnPluginDataChange(ref RalleNix.Miscellaneous.Constants.guidHomeWeather);
                }
            }

        }

        /// <summary>
        /// Up, Down, Left and Right are first offered to the active control. When its Move method
        /// returns false, focus moves between the tab strip, the pop-up menu and the page. Any
        /// other key is passed to the active control as it is.
        /// </summary>
        private void ExpressSettingsForm_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set on the form, so these keys arrive here before the focused child
            // control sees them.
            if (e.KeyCode == Keys.Up)
            {
                // A false result from MoveUp sends focus to the tab strip; a true result leaves
                // focus where it is.
                bool endReached = ActiveControl.MoveUp();

                if (!endReached)
                {
                    // move to settings menu
                    if (ActiveControl != settingsTab)
                        ActiveControl = settingsTab;
                    return;
                }
            }
            else if (e.KeyCode == Keys.Down)
            {
                // On the tab strip, a false result from MoveDown enters the current page through
                // SetViewByViewType.
                bool endReached = ActiveControl.MoveDown();

                if (!endReached)
                {
                    // was at settings menu - sets view by actual settings view
                    if (ActiveControl == settingsTab)
                    {
                        SetViewByViewType();
                    }
                    return;
                }
            }
            else if (e.KeyCode == Keys.Left)
            {
                // Leaving the pop-up menu with Left also hides it, so it never stays open without
                // focus.
                bool endReached = ActiveControl.MoveLeft(false);

                if (!endReached)
                {
                    if (ActiveControl == menuControl)
                        menuControl.Visible = false;

                    // was at menu, so go to settings
                    if (ActiveControl != settingsTab)
                        ActiveControl = settingsTab;
                    return;
                }
            }
            else if (e.KeyCode == Keys.Right)
            {
                // Right on the tab strip enters the page; on the pop-up menu it closes the menu
                // and returns focus to the strip.
                bool endReached = ActiveControl.MoveRight(false);

                if (!endReached)
                {
                    if (ActiveControl == settingsTab)
                    {
                        // move settings view type associated with settings tab
                        SetViewByViewType();
                    }
                    else if (ActiveControl == menuControl)
                    {
                        // no more right movement on menu, so go back to settings tab as active control
                        menuControl.Visible = false;
                        ActiveControl = settingsTab;
                    }
                    return;
                }
            }
            else if (e.KeyCode == Keys.Return)
            {
                // Return always goes to Action on the active control, whatever that control is.
                ActiveControl.Action();
                return;
            }
            else
            {
                // The arrow branches fall through to the end when the Move call returns true, so
                // only non-navigation keys reach HandleKey.
                ActiveControl.HandleKey(e);
            }
        }

        /// <summary>
        /// Enables the two purchase menu items for the selected row. It is also called directly
        /// with null event arguments after the purchase data changes, because it reads only
        /// purchasesHandler.SelectedItem.
        /// </summary>
        private void rcPurchases_ListItemChanged(object sender, RenderedListEventArgs e)
        {
            // Both items stay disabled when nothing is selected.
            bool bDownloadAvail = false;
            bool bSubExpires = false;

            // A purchase is downloadable when it has a download link. It can be cancelled or
            // renewed when it has an expiry date. AutoBill "N" switches the item's text to a
            // renewal.
            PurchasedItem item = purchasesHandler.SelectedItem;

            // The item's text is reset to the cancel wording for each selection, so the renewal
            // text from a previously selected row does not carry over.
            if (item != null)
            {
                // always make this menu item available
                menuItemCancelSub.Text = "Cancel Subscription";

                // enabled only when there is something to download
                bDownloadAvail = item.DownloadLink.Length > 0;

                // if it has an expiration date, then its enabled
                if (item.ExpDate.Length > 0)
                {
                    // if not autobilled, need to renewal instead of cancel
                    if (item.AutoBill.Equals("N"))
                    {
                        menuItemCancelSub.Text = "Renew Subscription";
                    }

                    // Only purchases with an expiry date enable the cancel/renew item; one-off
                    // purchases leave it disabled.
                    bSubExpires = true;
                }
            }

            // enable/disable the menu items
            menuItemCancelSub.Enabled = bSubExpires;
            // Example: a row with a link and no expiry date enables Download and disables the
            // cancel/renew item.
            menuItemDownload.Enabled = bDownloadAvail;
        }

        /// <summary>
        /// Turns "hh:mm:ss" into 12-hour text with two-digit fields. For example, "19:05:00"
        /// becomes "07:05 PM", "12:30:00" becomes "12:30 PM" and "00:15:00" becomes "12:15 AM". The
        /// input must have at least two ':' fields, or indexing stringfields[1] throws.
        /// </summary>
        private string ParseTimeToDisplay(string value)
        { // expects time in 24hr hh:mm:ss as in value.ToString("t");
            // Seconds, the third field, are ignored.
            char[] splitter = { ':' };
            string[] stringfields = value.Split(splitter);

            bool bIsPM = false;
            int iHours = Utility.ParseInteger(stringfields[0]);
            int iMins = Utility.ParseInteger(stringfields[1]);

            // Hours 12 to 23 are PM and 13 to 23 lose 12; hour 0 becomes 12 AM; hours 1 to 11 pass
            // through as AM.
            if (iHours >= 12)
            {
                if (iHours != 12)
                    iHours -= 12;

                bIsPM = true;
            }
            else if (iHours == 0)
                iHours = 12;

            // AM/PM is first letter of 2nd field
            return string.Format("{0,2:00}:{1,2:00} {2}", iHours, iMins, (bIsPM) ? "PM" : "AM");
        }

        /// <summary>
        /// This needs three fields separated by ':' and ' '. The third field must be "AM" or "PM",
        /// and any other text is treated as AM. For example, "07:30 PM" becomes 19:30:00,
        /// "12:45 PM" stays at 12:45:00 and "12:15 AM" becomes 00:15:00.
        /// </summary>
        private TimeSpan ParseTimeToTimeSpan(string value)
        {
            // expects 12hr hh:mm AM/PM to convert into a TimeSpan
            char[] splitter = { ':', ' ' };
            string[] stringfields = value.Split(splitter);
            int iHours = Utility.ParseInteger(stringfields[0]);
            int iMins = Utility.ParseInteger(stringfields[1]);
            string s = stringfields[2];

            if (s.Equals("PM") && iHours != 12)
                iHours += 12;
            else if (!s.Equals("PM") && iHours == 12)
                iHours = 0;

            // Builds text such as "19:30:0" and lets TimeSpan.Parse read it as hours, minutes and
            // seconds.
            return TimeSpan.Parse(string.Format("{0}:{1}:0", iHours, iMins));
        }

        /// <summary>
        /// Hidden fields stay on their page but are not shown; the page is redrawn by
        /// ShowAutoUpdateControls after the changes.
        /// </summary>
        private void hide_control(RenderedBase control, bool bHide)
        {
            control.Hidden = bHide;
        }

        /// <summary>
        /// Writes the day selector and time field into the slot at AutoUpdateNumber. Call it before
        /// AutoUpdateNumber changes or before the array is copied out, or the edits shown are lost.
        /// </summary>
        private void SaveCurrentCustomAutoUpdate()
        {
            // This assigns the contents of the control to the custom autoupdates array
            CustomAutoUpdates[AutoUpdateNumber].DayOfWeek[0] = rfDaysOfWeek.Sunday;
            CustomAutoUpdates[AutoUpdateNumber].DayOfWeek[1] = rfDaysOfWeek.Monday;
            CustomAutoUpdates[AutoUpdateNumber].DayOfWeek[2] = rfDaysOfWeek.Tuesday;
            CustomAutoUpdates[AutoUpdateNumber].DayOfWeek[3] = rfDaysOfWeek.Wednesday;
            CustomAutoUpdates[AutoUpdateNumber].DayOfWeek[4] = rfDaysOfWeek.Thursday;
            CustomAutoUpdates[AutoUpdateNumber].DayOfWeek[5] = rfDaysOfWeek.Friday;
            CustomAutoUpdates[AutoUpdateNumber].DayOfWeek[6] = rfDaysOfWeek.Saturday;

            CustomAutoUpdates[AutoUpdateNumber].StartTime = ParseTimeToTimeSpan(rfDaysTime.StrFieldValue);
        }

        /// <summary>
        /// Fixed-interval types show only the begin time. Custom shows the slot picker, days label,
        /// day selector and slot time. None hides all of them. Types not listed here leave
        /// visibility and scrolling as they were.
        /// </summary>
        private void ShowAutoUpdateControls(ExpressSettings.AutoUpdateTypes type)
        {
            // The ten- and thirty-minute types are handled here although the frequency combo does
            // not offer them, so a stored value of either still shows the right fields.
            switch (type)
            {
                case ExpressSettings.AutoUpdateTypes.None:
                    hide_control(rfAutoUpdateNumber, true);
                    hide_control(rfBeginTime, true);
                    hide_control(rfDaysStatic, true);
                    hide_control(rfDaysOfWeek, true);
                    hide_control(rfDaysTime, true);

                    rcAutoUpdates.AutoScroll = false;
                    break;
                // Begin time applies only to interval updates, so it is hidden for Custom; the
                // custom page always scrolls because it shows the most fields.
                case ExpressSettings.AutoUpdateTypes.Custom:
                    hide_control(rfAutoUpdateNumber, false);
                    hide_control(rfBeginTime, true);
                    hide_control(rfDaysStatic, false);
                    hide_control(rfDaysOfWeek, false);
                    hide_control(rfDaysTime, false);

                    rcAutoUpdates.AutoScroll = true;
                    break;
                // These share one layout; only PocketPC turns off scrolling for it.
                case ExpressSettings.AutoUpdateTypes.Every4Hours:
                case ExpressSettings.AutoUpdateTypes.Every6Hours:
                case ExpressSettings.AutoUpdateTypes.Every12Hours:
                case ExpressSettings.AutoUpdateTypes.Every24Hours:
                case ExpressSettings.AutoUpdateTypes.Every10Minutes:
                case ExpressSettings.AutoUpdateTypes.Every30Minutes:
                    hide_control(rfAutoUpdateNumber, true);
                    hide_control(rfBeginTime, false);
                    hide_control(rfDaysStatic, true);
                    hide_control(rfDaysOfWeek, true);
                    hide_control(rfDaysTime, true);
                    
                    // only allow automatic scrolling on devices if absolutely necessary
                    if (Configuration.IsPocketPC)
                    {
                        rcAutoUpdates.AutoScroll = false;
                    }
                    else    // normal desktop
                    {
                        rcAutoUpdates.AutoScroll = true;
                    }
                    break;
            }

            // need to refresh the screen to show the most correct order of render items
            rcAutoUpdates.Invalidate();
        }
        #region RefreshControls
        /// <summary>
        /// Fills the frequency and slot combos each time one is activated. The selected index comes
        /// from the working values, so the combo opens on the current choice.
        /// </summary>
        private void rcAutoUpdates_CustomFormActivateItem(object sender, RalleNix.Controls.CustomFormEventArgs e)
        {
            ExpressComboBox combo = null;

		    // Items are matched by the names given when the fields were created: "frequency" and
		    // "updatenumber".
		    switch (e.Item.Name)
		    {
                case "frequency":
			        combo = (ExpressComboBox) e.EditableControl;

			        combo.Items.Add(GetAutoUpdateTypeText(ExpressSettings.AutoUpdateTypes.None));
			        combo.Items.Add(GetAutoUpdateTypeText(ExpressSettings.AutoUpdateTypes.Every4Hours));
			        combo.Items.Add(GetAutoUpdateTypeText(ExpressSettings.AutoUpdateTypes.Every6Hours));
			        combo.Items.Add(GetAutoUpdateTypeText(ExpressSettings.AutoUpdateTypes.Every12Hours));
			        combo.Items.Add(GetAutoUpdateTypeText(ExpressSettings.AutoUpdateTypes.Every24Hours));
			        combo.Items.Add(GetAutoUpdateTypeText(ExpressSettings.AutoUpdateTypes.Custom));

			        // The index is the numeric value of AutoUpdateType, so the six items above
			        // must stay in the same order as the enum values they stand for.
			        combo.SelectedIndex = (int) AutoUpdateType;
			        combo.SelectedIndexChanged += new EventHandler(Frequency_SelectedIndexChanged);
			        break;
                // Seven slots are offered, and each index is used directly into CustomAutoUpdates,
                // so MAX_UPDATETIMES must be at least seven.
                case "updatenumber":
			        combo = (ExpressComboBox) e.EditableControl;

			        combo.Items.Add(SharedStrings.AutoUpdate1);
			        combo.Items.Add(SharedStrings.AutoUpdate2);
			        combo.Items.Add(SharedStrings.AutoUpdate3);
			        combo.Items.Add(SharedStrings.AutoUpdate4);
			        combo.Items.Add(SharedStrings.AutoUpdate5);
			        combo.Items.Add(SharedStrings.AutoUpdate6);
			        combo.Items.Add(SharedStrings.AutoUpdate7);

			        // Opens on the slot currently in the editor; changing it goes through
			        // AutoUpdate_SelectedIndexChanged, which saves the old slot first.
			        combo.SelectedIndex = AutoUpdateNumber;
			        combo.SelectedIndexChanged += new EventHandler(AutoUpdate_SelectedIndexChanged);
			        break;
		    }
	    }

        /// <summary>
        /// Updates only the working type and the visible fields; ExpressSettings keeps its value
        /// until Closing.
        /// </summary>
        private void Frequency_SelectedIndexChanged(object sender, EventArgs e)
	    {
		    ExpressComboBox combo = (ExpressComboBox) sender;

            // The list position becomes the enum value; for example the sixth item, at index 5,
            // must be Custom for the Custom layout to appear.
            AutoUpdateType = (ExpressSettings.AutoUpdateTypes)combo.SelectedIndex;
            ShowAutoUpdateControls(AutoUpdateType);
	    }

        /// <summary>
        /// Switches the schedule editor to another slot: it stores the slot on screen, then loads
        /// the newly chosen one.
        /// </summary>
        private void AutoUpdate_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs while AutoUpdateNumber still points at the old slot, so the old slot gets the
            // values currently on screen.
            SaveCurrentCustomAutoUpdate();

            ExpressComboBox combo = (ExpressComboBox) sender;

            // The combo index is the slot index; for example picking the third entry edits
            // CustomAutoUpdates[2].
            AutoUpdateNumber = combo.SelectedIndex;
        	
            // Update the Control for the requested AutoUpdate
            rfDaysOfWeek.Sunday = CustomAutoUpdates[AutoUpdateNumber].DayOfWeek[0];
            rfDaysOfWeek.Monday = CustomAutoUpdates[AutoUpdateNumber].DayOfWeek[1];
            rfDaysOfWeek.Tuesday = CustomAutoUpdates[AutoUpdateNumber].DayOfWeek[2];
            rfDaysOfWeek.Wednesday = CustomAutoUpdates[AutoUpdateNumber].DayOfWeek[3];
            rfDaysOfWeek.Thursday = CustomAutoUpdates[AutoUpdateNumber].DayOfWeek[4];
            rfDaysOfWeek.Friday = CustomAutoUpdates[AutoUpdateNumber].DayOfWeek[5];
            rfDaysOfWeek.Saturday = CustomAutoUpdates[AutoUpdateNumber].DayOfWeek[6];

            // The stored TimeSpan is shown through the same 12-hour formatting the constructor
            // uses.
            rfDaysTime.StrFieldValue = ParseTimeToDisplay(CustomAutoUpdates[AutoUpdateNumber].StartTime.ToString());
        }

        /// <summary>
        /// Offers Yes and No for the toolbar field; their order makes the combo index equal to the
        /// field's 0/1 value.
        /// </summary>
        private void rcToolbar_CustomFormActivateItem(object sender, RalleNix.Controls.CustomFormEventArgs e)
        {
            ExpressComboBox combo = null;

	        // Uses the item's Index rather than its name; index 0 is treated as the toolbar field.
	        switch (e.Item.Index)	// first item
	        {
		        case 0:
			        combo = (ExpressComboBox) e.EditableControl;

			        combo.Items.Add(SharedStrings.Yes);
			        combo.Items.Add(SharedStrings.No);

			        combo.SelectedIndex = rfToolbar.IntFieldValue;
			        break;
	        }
        }

	    /// <summary>
	    /// Fills the country and units combos when they are activated and selects the entry
	    /// matching the field's current text.
	    /// </summary>
	    private void rcLocation_CustomFormActivateItem(object sender, RalleNix.Controls.CustomFormEventArgs e)
	    {
		    ExpressComboBox combo = null;

		    switch (e.Item.Name)
		    {
                // Countries come from Utility.CountryCodes in its own order.
                case "country":
			        combo = (ExpressComboBox) e.EditableControl;

			        int i = 0;
			        int selectval = -1;

			        // The first match wins; if nothing matches, selectval stays -1 and the combo
			        // opens with nothing selected.
			        foreach (CountryCode cc in Utility.CountryCodes)
			        {
				        combo.Items.Add(cc.Country);

				        if (selectval == -1)
					        if (cc.Country.Equals(rfLocationCountry.StrFieldValue))
						        selectval = i;

				        i++;
			        }

			        // The selection is restored from the field's text, not from ExpressSettings,
			        // so re-opening after a change shows the new choice.
			        combo.SelectedIndex = selectval;
			        break;

                // Units text other than SharedStrings.English, including empty text, opens on
                // Metric.
                case "defaultunits":
			        combo = (ExpressComboBox) e.EditableControl;

			        combo.Items.Add(SharedStrings.English);
			        combo.Items.Add(SharedStrings.Metric);

			        if (rfLocationDefaultUnits.StrFieldValue.Equals(SharedStrings.English))
				        combo.SelectedIndex = 0;
			        else
				        combo.SelectedIndex = 1;
			        break;
		    }
	    }

        /// <summary>
        /// Fills the home page combos on activation: a location list, a 0 to 19 priority list, or
        /// Yes/No for the three content toggles.
        /// </summary>
        private void rcHomeScreen_CustomFormActivateItem(object sender, RalleNix.Controls.CustomFormEventArgs e)
	    {
		    ExpressComboBox combo = null;

		    // Every home page item is handled as a combo, since all of its fields are list fields.
		    combo = (ExpressComboBox) e.EditableControl;

            // The list is built with the same Current/WeatherForecast filter as the constructor.
            if (e.Item.Name == "weatherlocation")
            {
                int selectedIndex = -1;

                for (int i = 0; i < LocationListHandler.Instance.GetNumItems(); i++)
                {
                    LocationItem locItem = LocationListHandler.Instance.GetItem(i);
                    if (locItem != null)
                    {
                        if (locItem.LocType == LocationItem.LocationTypeEnum.Current ||
                            locItem.LocType == LocationItem.LocationTypeEnum.WeatherForecast)
                        {
                            combo.Items.Add(locItem.LocationDesc);

                            // First check our home setting
                            if (locItem.LocationDesc == HomeSettings.WeatherLocation)
                            {
                                // The new item's position is its index, since items are added in
                                // order; if the saved HomeSettings value is not found, nothing is
                                // selected.
                                selectedIndex = combo.Items.Count - 1;
                            }
                        }
                    }
                }

                // The selection comes from HomeSettings.WeatherLocation, not from the field value
                // that the constructor may have set to the fallback.
                combo.SelectedIndex = selectedIndex;
            }
            else if (e.Item.Name == "priority")
            {
                // Twenty entries, "0" to "19", so a priority value is also its combo index.
                for (int i = 0; i <= 19; i++)
                {
                    combo.Items.Add(i.ToString());
                }

                // Opens on the stored HomeSettings.Priority, not on the rfHomePriority field
                // value.
                combo.SelectedIndex = HomeSettings.Priority;
            }
            else
            {
                // Yes at 0 and No at 1, the same scheme as the IntFieldValue of these fields.
                combo.Items.Add(SharedStrings.Yes);
                combo.Items.Add(SharedStrings.No);

                // Item indexes 0, 1 and 2 are mapped to news, stocks and weather.
                switch (e.Item.Index)
                {
                    case 0:
                        combo.SelectedIndex = rfHomeNews.IntFieldValue;
                        break;
                    case 1:
                        combo.SelectedIndex = rfHomeStocks.IntFieldValue;
                        break;
                    case 2:
                        combo.SelectedIndex = rfHomeWeather.IntFieldValue;
                        break;
                }
            }
	    }
        #endregion

	    #region Settings Tab Control
        // moves input focus to right view for current settings choice
        private void SetViewByViewType()
	    {
		    // Sets only focus; the page for ViewType is already visible from SetViewType.
		    // TabLocation has no case, so focus stays where it is.
		    switch (ViewType)
		    {
		        case ViewTypes.Account:
			        ActiveControl = rcAccount;
			        break;
		        case ViewTypes.Location:
			        ActiveControl = rcLocation;
			        break;
		        case ViewTypes.Channels:
			        ActiveControl = rcChannels.rlChannels;
			        break;
		        case ViewTypes.EMail:
			        ActiveControl = rcEMail;
			        break;
		        case ViewTypes.AutoUpdates:
			        ActiveControl = rcAutoUpdates;
			        break;
		        case ViewTypes.Toolbar:
			        ActiveControl = rcToolbar;
			        break;
		        case ViewTypes.Purchases:
			        ActiveControl = rcPurchases;
			        break;
                case ViewTypes.HomeScreen:
                    ActiveControl = rcHomeScreen;
                    break;
	        }
	    }

	    // changes the view and stores the view status
	    private void SetViewType(ViewTypes type)
	    {
		    // hide all views first
		    rcAccount.Visible = false;
		    // All pages are hidden first, so at most one is visible after the switch below.
		    rcLocation.Visible = false;
		    rcChannels.Visible = false;
		    rcEMail.Visible = false;
		    rcAutoUpdates.Visible = false;
		    rcToolbar.Visible = false;
		    rcPurchases.Visible = false;
		    rcHomeScreen.Visible = false;

            // restore original menu
            Menu = mainMenu1;
            
            // Each case moves focus to the page before showing it; ViewType is updated after the
            // switch.
            switch (type)
		    {
		        case ViewTypes.Account:
			        ActiveControl = rcAccount;
			        rcAccount.Visible = true;
			        break;
		        case ViewTypes.Location:
			        ActiveControl = rcLocation;
			        rcLocation.Visible = true;
			        break;
		        case ViewTypes.Channels:
			        ActiveControl = rcChannels.rlChannels;
			        rcChannels.Visible = true;
			        break;
		        case ViewTypes.EMail:
			        ActiveControl = rcEMail;
			        rcEMail.Visible = true;
			        break;
		        case ViewTypes.AutoUpdates:
			        ActiveControl = rcAutoUpdates;
			        rcAutoUpdates.Visible = true;
			        break;
		        case ViewTypes.Toolbar:
			        ActiveControl = rcToolbar;
			        rcToolbar.Visible = true;
			        break;
                // The Purchases page first fetches fresh purchase data from the server, blocking
                // the form while it waits.
                case ViewTypes.Purchases:
                    {
                        // need to refresh data here
                        RequestPurchaseData();

                        // Focus and menu enablement are set before the page is shown, and
                        // refreshed again once the menu is chosen.
                        ActiveControl = rcPurchases;

                        // Passing null is accepted because the handler reads the list's selected
                        // item rather than the event arguments.
                        rcPurchases_ListItemChanged(this, null);

                        rcPurchases.Visible = true;
                        // With an empty cache the user is told so and keeps the Save/Cancel menu;
                        // otherwise the menu with Download and cancel/renew replaces it.
                        if (PurchasedItemsCache.Instance.GetNumItems() == 0)
                        {
                            MessageBox.Show(SharedStrings.NoPurchaseMsg);
                            Menu = mainMenu1;									// so we can save or cancel this dialog
                        }
                        else
                        {
                            // Save in this menu calls menuSave_Click as well, and Cancel sits
                            // under its Menu submenu.
                            Menu = mainMenuDownloadCancelSub;
                            rcPurchases_ListItemChanged(this, null);
                        }
                    }
                    break;
                case ViewTypes.HomeScreen:
			        ActiveControl = rcHomeScreen;
			        rcHomeScreen.Visible = true;
                    bHomeScreenVisited = true;
                    break;
                    // TabLocation leaves every page hidden and focus unchanged; only ViewType is
                    // updated.
                    case ViewTypes.TabLocation:
                    break;
		    }

		    // Stored last, so SetViewByViewType can later move focus back into this page.
		    ViewType = type;
	    }

	    /// <summary>
	    /// Closes the pop-up menu and maps the tab index to a page, in the order the tabs were
	    /// added in the constructor.
	    /// </summary>
	    private void settingsTab_SettingsTabChanged(object sender, SettingsTabEventArgs e)
        {
	        // make menu invisible
	        menuControl.Visible = false;

            switch (e.Index)
            {
                case 0:
                    SetViewType(ViewTypes.Account);
                    return;
		        case 1:
                    SetViewType(ViewTypes.Location);
                    return;
		        case 2:
			        SetViewType(ViewTypes.Channels);
			        return;
		        case 3:
			        SetViewType(ViewTypes.EMail);
			        return;
		        case 4:
			        SetViewType(ViewTypes.AutoUpdates);
			        return;
		        case 5:
			        SetViewType(ViewTypes.Toolbar);
			        return;
		        case 6:
                    SetViewType(ViewTypes.Purchases);
			        return;
		        case 7:
                    SetViewType(ViewTypes.HomeScreen);
			        return;
                // Index 8 is mapped to TabLocation, beyond the eight tabs added in the
                // constructor.
                case 8:
                    SetViewType(ViewTypes.TabLocation);
                    return;
            }
        }

        /// <summary>
        /// Opens the pop-up page menu and moves key input to it; Left or Right closes it again in
        /// ExpressSettingsForm_KeyDown.
        /// </summary>
        private void settingsTab_SettingsTabClicked(object sender, SettingsTabEventArgs e)
        {
            // Reset runs before the menu is shown, each time it opens.
            menuHandler.Reset();
            menuControl.Visible = true;

            ActiveControl = menuControl;
        }
        #endregion

	    #region Menu Controls
	    /// <summary>
	    /// Setting the form's DialogResult closes the form; Closing then commits all settings.
	    /// </summary>
	    private void menuSave_Click(object sender, EventArgs e)
	    {
		    DialogResult = DialogResult.OK;
	    }

        /// <summary>
        /// Closes with Cancel, so Closing writes nothing back.
        /// </summary>
        private void menuCancel_Click(object sender, EventArgs e)
	    {
		    DialogResult = DialogResult.Cancel;
	    }

	    /// <summary>
	    /// Text for each auto-update type. The frequency field uses it for its first display and
	    /// the combo uses it for its items; an unlisted type gives an empty string.
	    /// </summary>
	    private static string GetAutoUpdateTypeText(ExpressSettings.AutoUpdateTypes type)
	    {
		    switch (type)
		    {
                case ExpressSettings.AutoUpdateTypes.Custom:
				    return SharedStrings.Custom;
                case ExpressSettings.AutoUpdateTypes.Every10Minutes:
                    return "Every 10 Minutes";
                case ExpressSettings.AutoUpdateTypes.Every30Minutes:
                    return "Every 30 Minutes";
		        case ExpressSettings.AutoUpdateTypes.Every24Hours:
			        return SharedStrings.Every24Hours;
		        case ExpressSettings.AutoUpdateTypes.Every12Hours:
			        return SharedStrings.Every12Hours;
		        case ExpressSettings.AutoUpdateTypes.Every4Hours:
			        return SharedStrings.Every4Hours;
		        case ExpressSettings.AutoUpdateTypes.Every6Hours:
			        return SharedStrings.Every6Hours;
		        case ExpressSettings.AutoUpdateTypes.None:
			        return SharedStrings.NoAutoUpdates;
		    }

		    return string.Empty;
	    }

        /// <summary>
        /// Shows the download steps for the selected purchase. Nothing happens when no row is
        /// selected.
        /// </summary>
        private void menuDownload_Click(object sender, EventArgs e)
        {
            // opens download site and shows procedure on how to download
            PurchasedItem item = purchasesHandler.SelectedItem;

            if (item != null)
            {
                // The form gets the download link from the selected item before it is shown.
                PurchaseForm pf = new PurchaseForm();
                pf.ViewType = PurchaseForm.ViewTypes.DownloadApp;
                pf.DownloadURL = item.DownloadLink;

                // ShowDialog blocks until the purchase form closes; this form is then reactivated
                // before ActivateInstall runs on the closed purchase form.
                pf.ShowDialog();

                Activate();

                pf.ActivateInstall();
            }
        }

        /// <summary>
        /// Auto-billed purchases are cancelled through a server call. Any other purchase opens the
        /// purchase form in extras mode so the user can renew it.
        /// </summary>
        private void menuCancelSubscription_Click(object sender, EventArgs e)
        {
            PurchasedItem item = purchasesHandler.SelectedItem;

            if (item != null)
            {
                // AutoBill "Y" is the only value that triggers a direct cancellation.
                if (item.AutoBill.Equals("Y"))  // autobilled, just need to cancel to stop
                {
                    Cursor.Current = Cursors.WaitCursor;

                    // Process is called before ProcessResponse, as in RequestPurchaseData; the
                    // cache is then saved and the menu and list are refreshed from it.
                    SupercallProxyServer super = new SupercallProxyServer(true);
                    SupercallCancelSubscription cancelsub = new SupercallCancelSubscription();
                    cancelsub.SubscriptionID = item.SubscriptionID;
                    super.Items.Add(cancelsub);
                    super.Process();
                    super.ProcessResponse();

                    // The cache is saved and then the menu enablement is recomputed and the list
                    // redrawn, so the page shows the new state without being rebuilt.
                    PurchasedItemsCache.Instance.SaveToCache();

                    Cursor.Current = Cursors.Default;

                    rcPurchases_ListItemChanged(this, null);
                    rcPurchases.Invalidate();
                }
                else
                {
                    // this is not autobilled, so we need to present the user with option to renew (as extra product)
                    PurchaseForm pf = new PurchaseForm();
                    // The catalog item and the premium item are each looked up by the purchase ID
                    // and set only when found, so the purchase form may get either, both or
                    // neither.
                    pf.FormPurchaseMode = PurchaseForm.PurchaseMode.Extras;

                    // find matching item from comp or app db
                    try
                    {
                        // Any exception during the lookups or the purchase form is caught and
                        // discarded, and this form stays open.
                        CatalogItem catItem = CatalogSettings.Instance.GetItemByID(item.ID);
                        if (catItem != null)
                            pf.CatItem = catItem;

                        PremiumItem premItem = PremiumSettings.Instance.GetItemByID(item.ID);
                        if (premItem != null)
                            pf.PremItem = premItem;

                        // Purchase data is fetched again only when the purchase form returns OK.
                        if (pf.ShowDialog() == DialogResult.OK)
                        {
                            RequestPurchaseData();

                            // need to update the last update date
                            rcPurchases_ListItemChanged(this, null);
                        }
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Fetches purchase status from the server, blocking with a wait cursor, then saves the
        /// purchase cache; the list and menus are refreshed by the callers.
        /// </summary>
        private void RequestPurchaseData()
        {
            Cursor.Current = Cursors.WaitCursor;

            // The single request is added, sent with Process and read back with ProcessResponse,
            // in that order.
            SupercallProxyServer super = new SupercallProxyServer(true);
            SupercallPurchaseStatus purchases = new SupercallPurchaseStatus();
            super.Items.Add(purchases);
            super.Process();
            super.ProcessResponse();

            // Saving right after the response keeps the stored purchase cache in line with what
            // the list shows.
            PurchasedItemsCache.Instance.SaveToCache();

            Cursor.Current = Cursors.Default;
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Holds the components released in Dispose; no code here adds any to it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private MainMenu mainMenu1;
        private TuxedoTitleBar tuxedoTitleBar1;
        private Panel panel1;
        private SettingsTab settingsTab;
        private RenderedControl rcLocation;
        private RenderedControl rcAccount;
        private RenderedListControl menuControl;
        private MenuItem menuSave;
        private MenuItem menuCancel;
        private ExpressSettingsChannels rcChannels;
        private RenderedControl rcEMail;
        private RenderedControl rcAutoUpdates;
        private RenderedControl rcToolbar;
        private RenderedListControl rcPurchases;
        private MainMenu mainMenuDownloadCancelSub;
        private MenuItem menuItem10;
        private MenuItem menuItem11;
        private MenuItem menuItem12;
        private MenuItem menuItem13;
        private MenuItem menuItemDownload;
        private MenuItem menuItemCancelSub;
        private RenderedControl rcHomeScreen;

        /// <summary>
        /// Releases the component container only on an explicit dispose, then lets the base form
        /// release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and menus and wires their events. The sizes and positions set here
        /// for the pages are replaced by the Dock settings in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new MainMenu();
            this.menuSave = new MenuItem();
            this.menuCancel = new MenuItem();
            this.panel1 = new Panel();
            this.menuControl = new RenderedListControl();
            this.rcPurchases = new RenderedListControl();
            this.rcToolbar = new RenderedControl();
            this.rcAutoUpdates = new RenderedControl();
            this.rcEMail = new RenderedControl();
            this.rcChannels = new ExpressSettingsChannels();
            this.rcLocation = new RenderedControl();
            this.rcAccount = new RenderedControl();
            this.settingsTab = new SettingsTab();
            this.mainMenuDownloadCancelSub = new MainMenu();
            this.menuItem10 = new MenuItem();
            this.menuItem11 = new MenuItem();
            this.menuItem12 = new MenuItem();
            this.menuItem13 = new MenuItem();
            this.menuItemDownload = new MenuItem();
            this.menuItemCancelSub = new MenuItem();
            this.tuxedoTitleBar1 = new TuxedoTitleBar();
            this.rcHomeScreen = new RenderedControl();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuSave);
            this.mainMenu1.MenuItems.Add(this.menuCancel);
            // 
            // menuSave
            // 
            this.menuSave.Click += new EventHandler(this.menuSave_Click);
            // 
            // menuCancel
            // 
            this.menuCancel.Click += new EventHandler(this.menuCancel_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.menuControl);
            this.panel1.Controls.Add(this.rcHomeScreen);
            this.panel1.Controls.Add(this.rcPurchases);
            this.panel1.Controls.Add(this.rcToolbar);
            this.panel1.Controls.Add(this.rcAutoUpdates);
            this.panel1.Controls.Add(this.rcEMail);
            this.panel1.Controls.Add(this.rcChannels);
            this.panel1.Controls.Add(this.rcLocation);
            this.panel1.Controls.Add(this.rcAccount);
            this.panel1.Controls.Add(this.settingsTab);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 30);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(240, 264);
            // 
            // menuControl
            // 
            this.menuControl.Location = new Point(3, 68);
            this.menuControl.Name = "menuControl";
            this.menuControl.Size = new Size(54, 55);
            this.menuControl.TabIndex = 3;
            // 
            // rcPurchases
            // 
            this.rcPurchases.Location = new Point(92, 129);
            this.rcPurchases.Name = "rcPurchases";
            this.rcPurchases.Size = new Size(65, 43);
            this.rcPurchases.TabIndex = 8;
            // 
            // rcToolbar
            // 
            this.rcToolbar.Location = new Point(5, 129);
            this.rcToolbar.Name = "rcToolbar";
            this.rcToolbar.Size = new Size(64, 44);
            this.rcToolbar.TabIndex = 7;
            // 
            // rcAutoUpdates
            // 
            this.rcAutoUpdates.Location = new Point(147, 68);
            this.rcAutoUpdates.Name = "rcAutoUpdates";
            this.rcAutoUpdates.Size = new Size(60, 55);
            this.rcAutoUpdates.TabIndex = 6;
            // 
            // rcEMail
            // 
            this.rcEMail.Location = new Point(148, 30);
            this.rcEMail.Name = "rcEMail";
            this.rcEMail.Size = new Size(59, 49);
            this.rcEMail.TabIndex = 5;
            // 
            // rcChannels
            // 
            this.rcChannels.Location = new Point(63, 59);
            this.rcChannels.Name = "rcChannels";
            this.rcChannels.Size = new Size(69, 64);
            this.rcChannels.TabIndex = 4;
            // 
            // rcLocation
            // 
            this.rcLocation.Location = new Point(75, 30);
            this.rcLocation.Name = "rcLocation";
            this.rcLocation.Size = new Size(66, 43);
            this.rcLocation.TabIndex = 2;
            // 
            // rcAccount
            // 
            this.rcAccount.Location = new Point(3, 30);
            this.rcAccount.Name = "rcAccount";
            this.rcAccount.Size = new Size(66, 43);
            this.rcAccount.TabIndex = 1;
            // 
            // settingsTab
            // 
            this.settingsTab.Dock = DockStyle.Top;
            this.settingsTab.Location = new Point(0, 0);
            this.settingsTab.Name = "settingsTab";
            this.settingsTab.Size = new Size(240, 24);
            this.settingsTab.TabIndex = 0;
            // 
            // mainMenuDownloadCancelSub
            // 
            this.mainMenuDownloadCancelSub.MenuItems.Add(this.menuItem10);
            this.mainMenuDownloadCancelSub.MenuItems.Add(this.menuItem11);
            // 
            // menuItem10
            // 
            this.menuItem10.Click += new EventHandler(this.menuSave_Click);
            // 
            // menuItem11
            // 
            this.menuItem11.MenuItems.Add(this.menuItem12);
            this.menuItem11.MenuItems.Add(this.menuItem13);
            this.menuItem11.MenuItems.Add(this.menuItemDownload);
            this.menuItem11.MenuItems.Add(this.menuItemCancelSub);
            // 
            // menuItem12
            // 
            this.menuItem12.Click += new EventHandler(this.menuCancel_Click);
            // 
            // menuItem13
            // 
            this.menuItem13.Text = "-";
            // 
            // menuItemDownload
            // 
            this.menuItemDownload.Click += new EventHandler(this.menuDownload_Click);
            // 
            // menuItemCancelSub
            // 
            this.menuItemCancelSub.Click += new EventHandler(this.menuCancelSubscription_Click);
            // 
            // tuxedoTitleBar1
            // 
            this.tuxedoTitleBar1.Dock = DockStyle.Top;
            this.tuxedoTitleBar1.Location = new Point(0, 0);
            this.tuxedoTitleBar1.Name = "tuxedoTitleBar1";
            this.tuxedoTitleBar1.Size = new Size(240, 30);
            this.tuxedoTitleBar1.TabIndex = 0;
            // 
            // rcHomeScreen
            // 
            this.rcHomeScreen.Location = new Point(142, 129);
            this.rcHomeScreen.Name = "rcHomeScreen";
            this.rcHomeScreen.Size = new Size(65, 43);
            this.rcHomeScreen.TabIndex = 8;
            // 
            // ExpressSettingsForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new Size(240, 294);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tuxedoTitleBar1);
            this.KeyPreview = true;
            this.Location = new Point(0, 0);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "ExpressSettingsForm";
            this.WindowState = FormWindowState.Maximized;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ExpressSettingsForm_Closing);
            this.KeyDown += new KeyEventHandler(this.ExpressSettingsForm_KeyDown);
            this.Load += new EventHandler(this.ExpressSettingsForm_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Pages the form can show; SetViewType and SetViewByViewType switch on these names, and
        /// the tab index mapping is written out in settingsTab_SettingsTabChanged.
        /// </summary>
        enum ViewTypes
	    {
		    Account,
		    Location,
		    Channels,
		    EMail,
		    AutoUpdates,
		    Toolbar,
		    Purchases,
            /// <summary>
            /// Placed before HomeScreen, so the numeric values here do not follow the tab indices;
            /// nothing converts between them by number.
            /// </summary>
            TabLocation,
            HomeScreen
	    }
    }
}
