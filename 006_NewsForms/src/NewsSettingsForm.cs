/*
 * Shows and edits news settings on two pages chosen from a tab strip: a General page with two list
 * fields (stories per category, full story or summary) and a Categories page of check boxes. The
 * constructor reads NewsSettings into field indices and check states. Key presses are routed
 * through ActiveControl, which moves focus between the tab strip, its popup menu and the visible
 * page. Save first copies the check states into the category items, saves the cache, saves the
 * control values and calls HomeSettings.ProcessChanges. OnClosed then turns the field indices back
 * into NewsSettings values, but only when the result is OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RalleNix.Interfaces;
using RalleNix.Controls;
using RalleNix.Controls.DataEntry;
using RalleNix.Data;
using RalleNix.Handler_Support;
using RalleNix.Forms;
using RalleNix.Miscellaneous;

namespace News.Forms
{
    public class NewsSettingsForm : BaseForm
    {
        #region Fields

        private System.ComponentModel.IContainer components;

        private MainMenu mainMenu1;

        private MenuItem menuSave;

        private MenuItem menuCancel;

        private TuxedoTitleBar tuxedoTitleBar1;

        private Panel panel1;

        /// <summary>
        /// Tab strip with two entries added in the constructor: index 0 is General (rcNewsSettings)
        /// and index 1 is Categories (rlCategories).
        /// </summary>
        SettingsTab settingsTab;

        RenderedControl rcNewsSettings;

        RenderedListControl rlCategories;

        /// <summary>
        /// Popup list shown just below the tab strip when a tab is clicked; it stays hidden until
        /// then.
        /// </summary>
        RenderedListControl menuControl;

        /// <summary>
        /// The one control that receives arrow, Return and other keys; change it only through the
        /// ActiveControl property so focus is handed over.
        /// </summary>
        protected ISupportTabbing activeControl;

        /// <summary>
        /// Category list whose order matches the check-box indices in handler; menuSave_Click pairs
        /// them by position.
        /// </summary>
        protected List<CategoryItem> items;

        /// <summary>
        /// Holds an index 0, 1 or 2 that stands for 3, 5 or 10 stories.
        /// </summary>
        protected RenderedField rfStoriesPerCategory;
        /// <summary>
        /// Holds index 0 for full story and 1 for summary only.
        /// </summary>
        protected RenderedField rfFullOrSummary;
        /// <summary>
        /// Keeps the check state for each category row shown in rlCategories.
        /// </summary>
        protected CheckBoxControlHandler handler;

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuSave = new System.Windows.Forms.MenuItem();
            this.menuCancel = new System.Windows.Forms.MenuItem();
            this.tuxedoTitleBar1 = new RalleNix.Controls.TuxedoTitleBar();
            this.panel1 = new System.Windows.Forms.Panel();
            this.menuControl = new RalleNix.Controls.RenderedListControl();
            this.rlCategories = new RalleNix.Controls.RenderedListControl();
            this.rcNewsSettings = new RalleNix.Controls.DataEntry.RenderedControl();
            this.settingsTab = new RalleNix.Controls.SettingsTab();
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
            this.menuSave.Click += new System.EventHandler(this.menuSave_Click);
            // 
            // menuCancel
            // 
            this.menuCancel.Click += new System.EventHandler(this.menuCancel_Click);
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
            this.panel1.Controls.Add(this.menuControl);
            this.panel1.Controls.Add(this.rlCategories);
            this.panel1.Controls.Add(this.rcNewsSettings);
            this.panel1.Controls.Add(this.settingsTab);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 30);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(240, 264);
            // 
            // menuControl
            // 
            this.menuControl.Location = new System.Drawing.Point(22, 142);
            this.menuControl.Name = "menuControl";
            this.menuControl.Size = new System.Drawing.Size(121, 53);
            this.menuControl.TabIndex = 3;
            // 
            // rlCategories
            // 
            this.rlCategories.Location = new System.Drawing.Point(22, 96);
            this.rlCategories.Name = "rlCategories";
            this.rlCategories.Size = new System.Drawing.Size(79, 39);
            this.rlCategories.TabIndex = 2;
            // 
            // rcNewsSettings
            // 
            this.rcNewsSettings.Location = new System.Drawing.Point(22, 50);
            this.rcNewsSettings.Name = "rcNewsSettings";
            this.rcNewsSettings.Size = new System.Drawing.Size(79, 40);
            this.rcNewsSettings.TabIndex = 1;
            // 
            // settingsTab
            // 
            this.settingsTab.Dock = System.Windows.Forms.DockStyle.Top;
            this.settingsTab.Location = new System.Drawing.Point(0, 0);
            this.settingsTab.Name = "settingsTab";
            this.settingsTab.Size = new System.Drawing.Size(240, 26);
            this.settingsTab.TabIndex = 0;
            this.settingsTab.SettingsTabChanged += new RalleNix.Controls.SettingsTabChanged(this.settingsTab_SettingsTabChanged);
            this.settingsTab.SettingsTabClicked += new RalleNix.Controls.SettingsTabClicked(this.settingsTab_SettingsTabClicked);
            // 
            // NewsSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tuxedoTitleBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.Menu = this.mainMenu1;
            this.Name = "NewsSettingsForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NewsSettingsForm_KeyDown);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion WindowsFormsDesigner generated code

        /// <summary>
        /// The setter removes focus from the old control before giving it to the new one. The new
        /// value must not be null, because SetFocus is called on it without a check.
        /// </summary>
        protected ISupportTabbing ActiveControl
        {
            get
            {
                return activeControl;
            }
            set
            {
                if (activeControl != null)
                    activeControl.LoseFocus();
                activeControl = value;
                activeControl.SetFocus();
            }
        }

        #region Construction / Destruction

        /// <summary>
        /// Constructor
        /// </summary>
        public NewsSettingsForm()
        {
            rfStoriesPerCategory = new RenderedField(RenderedBase.FieldType.typeList,
                "stories_per_category",
                NewsSettings.ConvertNumStoriesToString(),
                -1,
                Data.Strings.StoriesPerCategory + ":");
            rfFullOrSummary = new RenderedField(RenderedBase.FieldType.typeList,
                "full_or_summary",
                NewsSettings.ConvertSummaryOnlyToString(),
                -1,
                Data.Strings.FullStoryOrSummary + ":");
            handler = new CheckBoxControlHandler();
            InitializeComponent();
            LocalizeForm();


            // The order of these two entries fixes the index tests in
            // settingsTab_SettingsTabChanged and NewsSettingsForm_KeyDown.
            settingsTab.Items.Add(Data.Strings.General);
            settingsTab.Items.Add(Data.Strings.Categories);

            // Both pages fill the panel, so only one of them is made visible at a time.
            rcNewsSettings.Visible = true;
            rcNewsSettings.Dock = DockStyle.Fill;
            rlCategories.Visible = false;
            rlCategories.Dock = DockStyle.Fill;
            rlCategories.SupportRenderedListHandler = handler;

            rcNewsSettings.AddHalfLine();
            rcNewsSettings.AddField(rfStoriesPerCategory);
            rcNewsSettings.AddHalfLine();
            rcNewsSettings.AddField(rfFullOrSummary);

            items = NewsSettings.GetAllItems();

            // Each category's string is added in list order, so handler index i stays paired with
            // items[i], and its check box starts from item.Visible.
            foreach (CategoryItem item in items)
            {
                int index = handler.AddString(item.ToString());
                handler.SetItemChecked(index, item.Visible);
            }

            rcNewsSettings.AddBlankLine();
            rcNewsSettings.AddBlankLine();
            {
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Far;
                rcNewsSettings.AddStatic(
                    new RenderedStatic(Data.Strings.NewsSettingsStatic1, format, true, global::System.Drawing.Color.DarkBlue));
                rcNewsSettings.AddStatic(
                    new RenderedStatic(Data.Strings.NewsSettingsStatic2, format, true, global::System.Drawing.Color.DarkBlue));

                // Maps the stored count to a list index in the combo order Three, Five, Ten. For
                // example, 3 becomes 0 and 10 becomes 2, while 5 or any other count such as 7
                // becomes 1, so it shows as five stories.
                switch (NewsSettings.NumStories)
                {
                    case 3:
                        this.rfStoriesPerCategory.IntFieldValue = 0;
                        break;
                    case 10:
                        this.rfStoriesPerCategory.IntFieldValue = 2;
                        break;
                    default:
                        this.rfStoriesPerCategory.IntFieldValue = 1;
                        break;
                }

                // True maps to index 1 (Summary) and false to index 0 (Full story), matching the
                // combo order in rcNewsSettings_CustomFormActivateItem.
                if (NewsSettings.SummaryOnly)
                    this.rfFullOrSummary.IntFieldValue = 1;
                else
                    this.rfFullOrSummary.IntFieldValue = 0;

                rcNewsSettings.CustomFormActivateItem +=
                    new CustomFormActivateItem(rcNewsSettings_CustomFormActivateItem);

                // Popup menu with the same two entries as the tab strip; its selection and click
                // events are passed to settingsTab's own handlers.
                PopupMenuHandler menuHandler = new PopupMenuHandler();
                menuHandler.AddItem(Data.Strings.General);
                menuHandler.AddItem(Data.Strings.Categories);
                menuControl.Location = new System.Drawing.Point(0, settingsTab.Bottom);
                menuControl.SupportRenderedListHandler = menuHandler;
                // Height is item count times item height, so the two entries fit with no
                // scrolling.
                menuControl.Size = new System.Drawing.Size(100, menuHandler.GetNumItems() * menuHandler.GetItemSize());
                menuControl.Visible = false;
                menuControl.MenuControl = true;
                menuControl.BorderStyle = BorderStyle.FixedSingle;
                menuControl.ListItemSelected += new ListItemSelected(settingsTab.menuControl_ListItemSelected);
                menuHandler.MenuItemClicked += new MenuItemClicked(settingsTab.menuhandler_MenuItemClicked);

                // Starts with focus on the General page, which is the one shown first.
                ActiveControl = rcNewsSettings;

                Utility.InitializeTitleBarCommandBar(tuxedoTitleBar1, null, this, Data.Strings.ExpressNews);

            }
        }

        private void LocalizeForm()
        {
            menuSave.Text = SharedStrings.Save;
            menuCancel.Text = SharedStrings.Cancel;
        }

        /// <summary>
        /// Fills the combo box each time a field is opened for editing, then selects the index
        /// stored in the matching field. Index 0 is handled as the stories field and 1 as the full
        /// or summary field; any other index leaves the control unchanged.
        /// </summary>
        private void rcNewsSettings_CustomFormActivateItem(object sender, CustomFormEventArgs e)
        {
            ExpressComboBox combo = null;
            switch (e.Item.Index)
            {
                case 0: // stories per category
                    combo = (ExpressComboBox)e.EditableControl;
                    combo.Items.Add(Data.Strings.ThreeStories);
                    combo.Items.Add(Data.Strings.FiveStories);
                    combo.Items.Add(Data.Strings.TenStories);
                    combo.SelectedIndex = this.rfStoriesPerCategory.IntFieldValue;
                    break;
                case 1: // full story or summary
                    combo = (ExpressComboBox)e.EditableControl;
                    combo.Items.Add(SharedStrings.FullStory);
                    combo.Items.Add(Data.Strings.Summary);
                    combo.SelectedIndex = this.rfFullOrSummary.IntFieldValue;
                    break;

            }
        }

        #endregion

        /// <summary>
        /// KeyPreview is on, so the form sees every key first. If an Up or Left move fails on a
        /// page, focus goes to the tab strip. If a Down or Right move fails on the tab strip, focus
        /// goes to the page for the current tab index. Return calls Action, and any other key is
        /// passed on.
        /// </summary>
        private void NewsSettingsForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up)
            {
                bool retVal = ActiveControl.MoveUp();
                if (!retVal && ActiveControl != settingsTab)
                {
                    ActiveControl = settingsTab;
                }
            }
            else if (e.KeyCode == Keys.Down)
            {
                bool retVal = ActiveControl.MoveDown();
                if (!retVal && ActiveControl == settingsTab)
                {
                    if (settingsTab.Index == 0)
                        ActiveControl = rcNewsSettings;
                    else
                        ActiveControl = rlCategories;
                }
            }
            else if (e.KeyCode == Keys.Left)
            {
                bool retVal = ActiveControl.MoveLeft(false);
                if (!retVal && ActiveControl != settingsTab)
                {
                    ActiveControl = settingsTab;
                }
            }
            else if (e.KeyCode == Keys.Right)
            {
                bool retVal = ActiveControl.MoveRight(false);
                if (!retVal && ActiveControl == settingsTab)
                {
                    if (settingsTab.Index == 0)
                        ActiveControl = rcNewsSettings;
                    else
                        ActiveControl = rlCategories;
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
        /// Clicking a tab opens the popup menu and gives it focus, so arrow keys then move through
        /// its entries.
        /// </summary>
        private void settingsTab_SettingsTabClicked(object sender, SettingsTabEventArgs e)
        {
            menuControl.Visible = true;
            ActiveControl = menuControl;

        }

        /// <summary>
        /// Hides the popup, shows the page for the new index (0 is General, anything else is
        /// Categories) and moves focus to it.
        /// </summary>
        private void settingsTab_SettingsTabChanged(object sender, SettingsTabEventArgs e)
        {
            menuControl.Visible = false;
            if (e.Index == 0)
            {
                rcNewsSettings.Visible = true;
                rlCategories.Visible = false;
                ActiveControl = rcNewsSettings;
            }
            else
            {
                rcNewsSettings.Visible = false;
                rlCategories.Visible = true;
                ActiveControl = rlCategories;
            }
        }

        /// <summary>
        /// Ends any edit in progress before the field indices are read. When the result is Cancel,
        /// NewsSettings keeps its values.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            rcNewsSettings.EndEditMode();

            if (DialogResult == DialogResult.OK)
            {
                // Reverse of the constructor mapping: 0 becomes 3, 2 becomes 10, and 1 or any
                // other index becomes 5.
                switch (rfStoriesPerCategory.IntFieldValue)
                {
                    case 0:
                        NewsSettings.NumStories = 3;
                        break;
                    case 2:
                        NewsSettings.NumStories = 10;
                        break;
                    case 1:
                    default:
                        NewsSettings.NumStories = 5;
                        break;
                }
                NewsSettings.SummaryOnly = rfFullOrSummary.IntFieldValue == 1 ? true : false;
            }
        }

        //
        // Handles clicking the Save menuitem or pressing the "Ok" softkey
        //
        private void menuSave_Click(object sender, EventArgs e)
        {
            // OnClosed applies the story count and summary choice only when DialogResult is OK, so
            // it is set here.
            DialogResult = DialogResult.OK;

            // Relies on items and handler having the same order, since both were filled in one
            // loop in the constructor.
            for (int i = 0; i < items.Count; i++)
            {
                CategoryItem item = items[i];
                item.Visible = handler.IsChecked(i);

            }

            // Runs after the category visibility flags are updated, so the saved cache includes
            // the new check states.
            NewsSettings.Instance.SaveToCache();

            rcNewsSettings.SaveControlValues();

            // Called last, after both the cache and the control values have been saved.
            HomeSettings.ProcessChanges();

        }

        //
        // Handles clicking the Cancel menuitem or pressing the "Cancel" softkey
        //
        private void menuCancel_Click(object sender, EventArgs e)
        {
            // With Cancel, OnClosed skips the write-back, so the story count and summary choice
            // stay unchanged.
            DialogResult = DialogResult.Cancel;
        }

    }
}
