/*
 * Asks which of news, stocks and weather appear on the home or Today screen. If any is chosen
 * while automatic updates are off, it then offers to turn them on. Two RenderedControls fill the
 * same area. SetViewType shows one of them, relabels both soft keys and hands focus over through
 * ActiveControl. The key handler sends each key to whichever control has focus. Each field stores
 * Yes/No as index 0/1, and menuLeft_Click turns those into HomeSettings flags and saves them. The
 * right key closes either view without saving anything more.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RalleNix.Controls;
using RalleNix.Controls.DataEntry;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Forms
{
    /// <summary>
    /// Offers the Express items on the device's home (Today) screen. The HomeScreen view, shown on
    /// the first run, asks which of news, stocks and weather to show there and saves the choice in
    /// HomeSettings; the AutoUpdate view follows when items are shown while automatic updates are
    /// off, since the items would never refresh, and offers to turn the updates back on.
    /// </summary>
    public class ShellPluginForm : BaseForm
    {
        public enum ViewTypes
        {
            HomeScreen,
            AutoUpdate
        }

        /// <summary>
        /// Read by menuLeft_Click to decide whether the left key saves the home choice or turns
        /// updates on.
        /// </summary>
        private ViewTypes ViewType;

        /// <summary>
        /// Index 0 means Yes and index 1 means No, as on the settings form's home screen page.
        /// </summary>
        private RenderedField rfHomeNews = new RenderedField(RenderedBase.FieldType.typeList,
            "shownews",
            HomeSettings.ShowNews ? SharedStrings.Yes : SharedStrings.No,
            HomeSettings.ShowNews ? 0 : 1,
            String.Concat(SharedStrings.News, ":"));

        /// <summary>
        /// Like the news field, the initial text and index are read from HomeSettings when the form
        /// object is created, before the constructor body runs.
        /// </summary>
        private RenderedField rfHomeStocks = new RenderedField(RenderedBase.FieldType.typeList,
            "showstocks",
            HomeSettings.ShowStocks ? SharedStrings.Yes : SharedStrings.No,
            HomeSettings.ShowStocks ? 0 : 1,
            String.Concat(SharedStrings.Stocks, ":"));

        private RenderedField rfHomeWeather = new RenderedField(RenderedBase.FieldType.typeList,
            "showweather",
            HomeSettings.ShowWeather ? SharedStrings.Yes : SharedStrings.No,
            HomeSettings.ShowWeather ? 0 : 1,
            String.Concat(SharedStrings.Weather, ":"));

        /// <summary>
        /// Opens on the HomeScreen view.
        /// </summary>
        public ShellPluginForm() : this(ViewTypes.HomeScreen)
        {
        }

        public ShellPluginForm(ViewTypes type)
        {
            InitializeComponent();

            StringFormat centerText = new StringFormat();
            centerText.Alignment = StringAlignment.Center;
            centerText.LineAlignment = StringAlignment.Center;

            rcHomeScreen.CacheEnabled = false;
            // Nine centred blue static lines sit above the three fields, with a half line
            // separating them.
            rcHomeScreen.AddStatic(new RenderedStatic(SharedStrings.ShellScreenStatic1, centerText, true, Color.Blue));
            rcHomeScreen.AddStatic(new RenderedStatic(SharedStrings.ShellScreenStatic2, centerText, true, Color.Blue));
            rcHomeScreen.AddStatic(new RenderedStatic(SharedStrings.ShellScreenStatic3, centerText, true, Color.Blue));
            rcHomeScreen.AddStatic(new RenderedStatic(SharedStrings.ShellScreenStatic4, centerText, true, Color.Blue));
            rcHomeScreen.AddStatic(new RenderedStatic(SharedStrings.ShellScreenStatic5, centerText, true, Color.Blue));
            rcHomeScreen.AddStatic(new RenderedStatic(SharedStrings.ShellScreenStatic6, centerText, true, Color.Blue));
            rcHomeScreen.AddStatic(new RenderedStatic(SharedStrings.ShellScreenStatic7, centerText, true, Color.Blue));
            rcHomeScreen.AddStatic(new RenderedStatic(SharedStrings.ShellScreenStatic8, centerText, true, Color.Blue));
            rcHomeScreen.AddStatic(new RenderedStatic(SharedStrings.ShellScreenStatic9, centerText, true, Color.Blue));
            rcHomeScreen.AddHalfLine();
            rcHomeScreen.AddField(rfHomeNews);
            rcHomeScreen.AddField(rfHomeStocks);
            rcHomeScreen.AddField(rfHomeWeather);
            // The handler fills the editor each time one of these fields is opened for editing.
            rcHomeScreen.CustomFormActivateItem += new CustomFormActivateItem(rcHomeScreen_CustomFormActivateItem);

            // An item whose content is not being fetched is shown but cannot be changed.
            rfHomeNews.ReadOnly = !HomeSettings.IsNewsEnabled();
            rfHomeStocks.ReadOnly = !HomeSettings.IsStocksEnabled();
            rfHomeWeather.ReadOnly = !HomeSettings.IsWeatherEnabled();

            rcAutoUpdate.CacheEnabled = false;
            rcAutoUpdate.AddStatic(new RenderedStatic(SharedStrings.ShellAUStatic1, centerText, true, Color.Blue));
            rcAutoUpdate.AddStatic(new RenderedStatic(SharedStrings.ShellAUStatic2, centerText, true, Color.Blue));
            rcAutoUpdate.AddStatic(new RenderedStatic(SharedStrings.ShellAUStatic3, centerText, true, Color.Blue));
            rcAutoUpdate.AddStatic(new RenderedStatic(SharedStrings.ShellAUStatic4, centerText, true, Color.Blue));
            rcAutoUpdate.AddStatic(new RenderedStatic(SharedStrings.ShellAUStatic5, centerText, true, Color.Blue));
            rcAutoUpdate.AddStatic(new RenderedStatic(SharedStrings.ShellAUStatic6, centerText, true, Color.Blue));

            // The title reads Home screen on a Smartphone and Today screen otherwise.
            Utility.InitializeTitleBarCommandBar(TuxedoTitleBar, null, this, Configuration.IsSmartphone ? SharedStrings.HomeScreen : SharedStrings.TodayScreen);

            // Must come after both controls are filled, because it moves the focus into one of
            // them.
            SetViewType(type);
        }

        /// <summary>
        /// Focus hand-off between the pages, as on the settings form: the old control loses the
        /// focus before the new one gets it.
        /// </summary>
        protected ISupportTabbing ActiveControl
        {
            get { return activeControl; }
            set
            {
                // The first assignment finds no earlier control, so nothing loses focus.
                if (activeControl != null)
                    activeControl.LoseFocus();

                activeControl = value;
                // A null value would throw here, so every assignment passes one of the two
                // controls.
                activeControl.SetFocus();
            }
        }
        protected ISupportTabbing activeControl;

        /// <summary>
        /// Only one control is visible at a time. The menu labels and focus follow the chosen view,
        /// and ViewType records it for the left key.
        /// </summary>
        private void SetViewType(ViewTypes type)
        {
            ViewType = type;

            rcHomeScreen.Visible = (type == ViewTypes.HomeScreen);
            rcAutoUpdate.Visible = (type == ViewTypes.AutoUpdate);

            switch (type)
            {
                case ViewTypes.HomeScreen:
                    menuLeft.Text = SharedStrings.Done;
                    menuRight.Text = SharedStrings.Cancel;
                    ActiveControl = rcHomeScreen;
                    break;
                case ViewTypes.AutoUpdate:
                    menuLeft.Text = SharedStrings.Yes;
                    menuRight.Text = SharedStrings.No;
                    ActiveControl = rcAutoUpdate;
                    break;
            }
        }

        /// <summary>
        /// Only combo-box editors are handled. The items are added Yes first, so index 0 is Yes.
        /// The selection starts at the field's current index. Example: ShowStocks false gives index
        /// 1, and No is selected.
        /// </summary>
        private void rcHomeScreen_CustomFormActivateItem(object sender, CustomFormEventArgs e)
        {
            ExpressComboBox combo = e.EditableControl as ExpressComboBox;
            if (combo == null)
                return;

            combo.Items.Add(SharedStrings.Yes);
            combo.Items.Add(SharedStrings.No);

            RenderedField field = e.Item as RenderedField;
            if (field != null)
                combo.SelectedIndex = field.IntFieldValue;
        }

        /// <summary>
        /// Done keeps the choice: the home screen shows the chosen items, and the choice is saved
        /// so the first-run question is not asked again. Yes on the AutoUpdate view turns the
        /// daily update back on.
        /// </summary>
        private void menuLeft_Click(object sender, EventArgs e)
        {
            if (ViewType == ViewTypes.HomeScreen)
            {
                // Ends any open edit before the field indexes are read below.
                rcHomeScreen.EndEditMode();

                // Index 0 (Yes) gives true. For example, choosing No for news sets ShowNews false.
                HomeSettings.ShowNews = rfHomeNews.IntFieldValue == 0;
                HomeSettings.ShowStocks = rfHomeStocks.IntFieldValue == 0;
                HomeSettings.ShowWeather = rfHomeWeather.IntFieldValue == 0;
                // Changes are processed before the settings are saved to the cache.
                HomeSettings.ProcessChanges();
                HomeSettings.SaveToCache();

                // True if at least one item is shown. Example: news only gives true, and all No
                // gives false.
                bool bNewsStocksWeather = (HomeSettings.ShowNews || HomeSettings.ShowStocks || HomeSettings.ShowWeather);
                HomeSettings.EnableShellScreen(bNewsStocksWeather);

                // Returns without closing, so the same form shows the AutoUpdate page. The home
                // choice has already been saved by then.
                if (bNewsStocksWeather && ExpressSettings.AutoUpdateType == ExpressSettings.AutoUpdateTypes.None)
                {
                    SetViewType(ViewTypes.AutoUpdate);
                    return;
                }
            }
            else
            {
                // Yes sets updates to every 24 hours, works out the next update time, and saves
                // the setting.
                ExpressSettings.AutoUpdateType = ExpressSettings.AutoUpdateTypes.Every24Hours;
                Utility.CalcNextAutoUpdateTime(false);
                ExpressSettings.SaveToCache();
            }

            Close();
        }

        /// <summary>
        /// On HomeScreen this drops the combo choices unsaved. On AutoUpdate the home choice stays
        /// saved and updates stay off.
        /// </summary>
        private void menuRight_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// KeyPreview routes keys here first. Arrows move within the focused control, Return
        /// activates its current item, and every other key goes to its HandleKey.
        /// </summary>
        private void ShellPluginForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up)
                ActiveControl.MoveUp();
            else if (e.KeyCode == Keys.Down)
                ActiveControl.MoveDown();
            else if (e.KeyCode == Keys.Left)
                ActiveControl.MoveLeft(false);
            else if (e.KeyCode == Keys.Right)
                ActiveControl.MoveRight(false);
            else if (e.KeyCode == Keys.Return)
                ActiveControl.Action();
            else
                ActiveControl.HandleKey(e);
        }

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;
        private MainMenu mainMenu1;
        private MenuItem menuLeft;
        private MenuItem menuRight;
        private TuxedoTitleBar TuxedoTitleBar;
        private RenderedControl rcHomeScreen;
        private RenderedControl rcAutoUpdate;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.mainMenu1 = new MainMenu();
            this.menuLeft = new MenuItem();
            this.menuRight = new MenuItem();
            this.TuxedoTitleBar = new TuxedoTitleBar();
            this.rcHomeScreen = new RenderedControl();
            this.rcAutoUpdate = new RenderedControl();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuLeft);
            this.mainMenu1.MenuItems.Add(this.menuRight);
            // 
            // menuLeft
            // 
            this.menuLeft.Click += new EventHandler(this.menuLeft_Click);
            // 
            // menuRight
            // 
            this.menuRight.Click += new EventHandler(this.menuRight_Click);
            // 
            // TuxedoTitleBar
            // 
            this.TuxedoTitleBar.Dock = DockStyle.Top;
            this.TuxedoTitleBar.Location = new Point(0, 0);
            this.TuxedoTitleBar.Name = "TuxedoTitleBar";
            this.TuxedoTitleBar.Size = new Size(240, 30);
            this.TuxedoTitleBar.TabIndex = 0;
            // 
            // rcHomeScreen
            // 
            this.rcHomeScreen.Dock = DockStyle.Fill;
            this.rcHomeScreen.Location = new Point(0, 30);
            this.rcHomeScreen.Name = "rcHomeScreen";
            this.rcHomeScreen.Size = new Size(240, 264);
            this.rcHomeScreen.TabIndex = 1;
            // 
            // rcAutoUpdate
            // 
            this.rcAutoUpdate.Dock = DockStyle.Fill;
            this.rcAutoUpdate.Location = new Point(0, 30);
            this.rcAutoUpdate.Name = "rcAutoUpdate";
            this.rcAutoUpdate.Size = new Size(240, 264);
            this.rcAutoUpdate.TabIndex = 2;
            // 
            // ShellPluginForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(240, 294);
            this.Controls.Add(this.rcHomeScreen);
            this.Controls.Add(this.rcAutoUpdate);
            this.Controls.Add(this.TuxedoTitleBar);
            this.KeyPreview = true;
            this.Location = new Point(0, 0);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "ShellPluginForm";
            this.WindowState = FormWindowState.Maximized;
            this.KeyDown += new KeyEventHandler(this.ShellPluginForm_KeyDown);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
