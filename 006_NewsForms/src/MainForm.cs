/*
 * Runs a single-window news reader that moves between three views: a category list, the story list
 * of one category and a story viewer. It shows one docked view at a time under a title bar and an
 * optional ad ticker, above a command bar. Selections, the Enter key and command-bar clicks go
 * through Action, which pushes the current view on CallStack before switching forward. The Closing
 * handler pops that stack, so Back steps to the prior view instead of closing. Downloads run
 * through one ProxyServerProgressControl at a time, whose completion handlers remove it, apply the
 * data and refresh the views. Settings and cached stories are loaded in the constructor and saved
 * only on a close that goes ahead.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections.Generic;

using RalleNix.Controls;
using RalleNix.Data;
using RalleNix.Server.Supercall;
using RalleNix.Miscellaneous;
using RalleNix.Forms;
using RalleNix.Server;
using RalleNix.Interfaces;
using News.Data;
using RalleNix.Handler_Support;
using News.Handler_Support;

namespace News.Forms
{
    public class MainForm : RalleNix.Forms.BaseForm
    {        
        /// <summary>
        /// Used as the caption of the update prompt shown when a category has no stories.
        /// </summary>
        public static string ChannelTitle = "Express News";

        /// <summary>
        /// Categories, Category and Story are the three views the form can show. PageOne and Extras
        /// mark that the form is leaving, and the Closing handler treats them as a real close
        /// rather than a step back. NONE is the value until Load sets the first view.
        /// </summary>
        public enum ViewTypes
        {
            Categories,
            Category,
            Story,
            Image,
            PageOne,
            Extras,
            NONE
        };

        /// <summary>
        /// Current view. SetViewType writes it, except that leaving for PageOne or Extras sets it
        /// directly just before Close, so the Closing handler lets the form close.
        /// </summary>
        public ViewTypes ViewType = ViewTypes.NONE;

        /// <summary>
        /// Non-null exactly while a download is running. Most commands return early while it is
        /// set, so only one request runs at a time. Each completion handler disposes it and sets it
        /// back to null.
        /// </summary>
        private ProxyServerProgressControl ProxyControl = null;
        private TuxedoCommandBar CommandBar = new TuxedoCommandBar();
        private TuxedoTitleBar TitleBar = new TuxedoTitleBar();

        /// <summary>
        /// Views to return to. Load pushes PageOne as the bottom entry, and vType pushes the
        /// current view before each forward switch. After Categories, then Category, then Story,
        /// the stack holds PageOne, Categories and Category, with Category on top.
        /// </summary>
        private Stack<ViewTypes> CallStack = new Stack<ViewTypes>();

        private RenderedListControl CategoryList = new RenderedListControl();
        private CategoryListHandler CategoryListHandler = new CategoryListHandler();

        private StoryListHandler StoryListHandler;
        private RenderedListControl StoryList = new RenderedListControl();

        private StoryViewerControl StoryViewer = new StoryViewerControl();
        private StoryHandler StoryViewerHandler = new StoryHandler();

        private VerticalTickerControl AdsBanner = new VerticalTickerControl();

        /// <summary>
        /// Command-bar item IDs. SetViewType and ManageStoryViewerMenu attach them to buttons, and
        /// CommandBar_CommandBarItemClicked maps each one back to the matching menu handler.
        /// </summary>
        private const int CMDBAR_PAGEONE = 1;
        private const int CMDBAR_UPDATE = 2;
        private const int CMDBAR_SETTINGS = 3;
        private const int CMDBAR_BACK = 4;
        private const int CMDBAR_FULLSTORY = 5;
        private const int CMDBAR_MAILSTORY = 6;
        private const int CMDBAR_GETIMAGE = 7;

        /// <summary>
        /// Control that receives arrow, Enter and other keys from MainForm_KeyDown. One of the
        /// category list, story list, viewer, banner or command bar holds it at a time.
        /// </summary>
        protected ISupportTabbing activeControl = null;

        /// <summary>
        /// Assigning first calls LoseFocus on the previous control, then SetFocus on the new one.
        /// </summary>
        protected ISupportTabbing ActiveControl
        {
            get
            {
                return this.activeControl;
            }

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
        /// Set by the caller before the form loads. Any non-null value makes Load open the top-news
        /// category. When it holds a NewsItem with story text, Load opens that story directly.
        /// </summary>
        public object TopNewsStory = null;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Three main menus, one per view: mainMenuNews for Categories, mainMenuStoryList for
        /// Category and mainMenuStory for Story. SetViewType swaps base.Menu between them.
        /// </summary>
        private System.Windows.Forms.MainMenu mainMenuNews;
        private System.Windows.Forms.MenuItem menuUpdate;
        private System.Windows.Forms.MenuItem menuMainPageOne;
        private System.Windows.Forms.MenuItem menuNewsSettings;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem menuMarkAllRead;
        private System.Windows.Forms.MenuItem menuItem4;
        private System.Windows.Forms.MenuItem menuPageOne;
        private System.Windows.Forms.MenuItem menuExpressSettings;
        private System.Windows.Forms.MenuItem menuAbout;
        private System.Windows.Forms.MenuItem menuHelp;
        private System.Windows.Forms.MainMenu mainMenuStory;
        private System.Windows.Forms.MenuItem menuBack;
        private System.Windows.Forms.MenuItem menuItem7;
        private System.Windows.Forms.MenuItem menuNewsImage;
        private System.Windows.Forms.MenuItem menuEMailStory;
        private System.Windows.Forms.MenuItem menuItem9;
        private System.Windows.Forms.MenuItem menuPageOne2;
        private System.Windows.Forms.MenuItem menuFullStory;
        private System.Windows.Forms.MainMenu mainMenuStoryList;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem menuItem15;
        private System.Windows.Forms.MenuItem menuItem5;
        private System.Windows.Forms.MenuItem menuItem6;
        private System.Windows.Forms.MenuItem menuItem8;
        private System.Windows.Forms.MenuItem menuItem10;
        private System.Windows.Forms.MenuItem menuItem11;
        private System.Windows.Forms.MenuItem menuExpressSettings1;
        private System.Windows.Forms.MenuItem menuAbout1;
        private System.Windows.Forms.MenuItem menuItem14;

        public MainForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Must follow InitializeComponent, which creates the menu items that this fills with
            // localized text.
            LocalizeForm();
            
            HelpURL = "news.htm";
            
            // The news type is set to TOP before the settings and cached stories are read back
            // from the cache.
            NewsSettings.NewsType = NewsSettings.NewsTypes.TOP;
            NewsSettings.Instance.LoadFromCache();
            NewsSettings.proxy.LoadFromCache();
            // The handler was built before the settings were loaded.
            this.CategoryListHandler.InitializeItems();

            //
            // Category List Display
            //
            this.CategoryList.Dock = DockStyle.Fill;
            // The handler supplies the list rows. Selecting a row raises ListItemSelected, which
            // moves the form into the story list.
            this.CategoryList.SupportRenderedListHandler = this.CategoryListHandler;
            this.CategoryList.ListItemSelected += new ListItemSelected(this.CategoryList_ListItemSelected);
            this.Controls.Add(this.CategoryList);

            //
            // Story List Display
            //
            this.StoryListHandler = new StoryListHandler(this.StoryList);
            // The story-list handler is built here rather than with the fields because it is given
            // the StoryList control it works on.
            this.StoryList.Dock = DockStyle.Fill;
            this.StoryList.SupportRenderedListHandler = StoryListHandler;
            this.StoryList.ListItemSelected += new ListItemSelected(this.StoryList_ListItemSelected);
            this.Controls.Add(this.StoryList);

            //
            // Story Viewer Display
            //
            this.StoryViewer.Dock = DockStyle.Fill;
            // The three Fill views share the same area, and SetViewType keeps only one of them
            // visible.
            this.Controls.Add(this.StoryViewer);

            //
            // Command Bar
            //
            this.CommandBar.Dock = DockStyle.Bottom;
            this.Controls.Add(this.CommandBar);

            //
            // Add banner
            //
            this.AdsBanner.EventTickerClicked += new EventTickerClicked(AdsBanner_EventTickerClicked);
            this.AdsBanner.EventTickerChanged += new EventTickerChanged(AdsBanner_EventTickerChanged);

            //banner at the top
            this.AdsBanner.Dock = DockStyle.Top;
            // The banner is 26 pixels high and as wide as the 240-pixel client area set in
            // InitializeComponent.
            this.AdsBanner.Size = new Size(240, 26);
            this.Controls.Add(this.AdsBanner);

            //
            // Add Title Bar Control
            //
            this.TitleBar.Dock = DockStyle.Top;
            // The views are added before the bars, and WinForms docks the last-added controls
            // first. So the title bar, added last, sits above the ad banner at the top edge, the
            // command bar takes the bottom, and the visible view fills what is left.
            this.Controls.Add(this.TitleBar);
            // Sets up the title and command bars with the localized channel title. The command-bar
            // click handler is attached only after this call.
            Utility.InitializeTitleBarCommandBar(TitleBar, CommandBar, this, Strings.ExpressNews);
            this.CommandBar.CommandBarItemClicked += new CommandBarItemClicked(CommandBar_CommandBarItemClicked);

            // Records one channel-open action each time the form is built.
            ChannelManagement.TrackAction("NEWS", "OPEN_CHANNEL");
        }

        /// <summary>
        /// Gives each of the three menus its localized texts, so entries with the same role in
        /// different menus, such as Update, Page One and Back, get the same string. Separator items
        /// keep the "-" text set in InitializeComponent.
        /// </summary>
        private void LocalizeForm()
        {
            menuUpdate.Text = SharedStrings.Update;
            menuMainPageOne.Text= SharedStrings.Menu;            
            menuNewsSettings.Text= Strings.NewsSettings;
            menuMarkAllRead.Text= SharedStrings.MarkAllRead;
            menuPageOne.Text = SharedStrings.PageOne;
            menuExpressSettings.Text = SharedStrings.ExpressSettings;
            menuAbout.Text = SharedStrings.AboutExpress;            
            menuHelp.Text = SharedStrings.Help;
            
            menuBack.Text = SharedStrings.Back;
            menuItem7.Text = SharedStrings.Menu;            
            menuFullStory.Text = SharedStrings.FullStory;
            menuNewsImage.Text = SharedStrings.NewsImage;
            menuEMailStory.Text = SharedStrings.EMailStory;
            menuPageOne2.Text = SharedStrings.PageOne;

            menuItem1.Text = SharedStrings.Update;
            menuItem3.Text = SharedStrings.Menu;            
            menuItem5.Text = Strings.NewsSettings;
            menuItem8.Text = SharedStrings.MarkAllRead;
            menuItem11.Text = SharedStrings.PageOne;
            menuExpressSettings1.Text = SharedStrings.ExpressSettings;
            menuAbout1.Text = SharedStrings.AboutExpress;
            menuItem14.Text = SharedStrings.Help;
            menuItem15.Text = SharedStrings.Back;
        }

        /// <summary>
        /// Opens the chosen story. An open-unique action, keyed by the selected category's ID, is
        /// tracked only while the story's ReadStory flag is still false. Action then switches from
        /// the Category view to Story, pushing Category on CallStack.
        /// </summary>
        private void StoryList_ListItemSelected(object sender, RenderedListEventArgs e)
        {
            NewsItem item = e.Item as NewsItem;
            
            if(item != null)
            {
                //Track this unique impression
                CategoryItem category = CategoryListHandler.GetSelectedItem() as CategoryItem;
                if (!item.ReadStory) ChannelManagement.TrackAction("NEWS", "OPEN_UNIQUE_" + category.CategoryID);
                StoryViewerHandler.Story = item;
                StoryViewerHandler.Category = category;
                // The viewer handler is filled before Action, so the Story view shows this story
                // when it becomes visible.
                this.StoryViewer.SupportStoryViewer = StoryViewerHandler;
                this.Action();
            }
        }

        /// <summary>
        /// Loads the chosen category's stories into the story-list handler, after Reset, and tracks
        /// an open-category action. Action then either shows the story list or, if the category has
        /// no stories, offers an update. When the item is not a category, the form is only
        /// reactivated before Action runs.
        /// </summary>
        private void CategoryList_ListItemSelected(object sender, RenderedListEventArgs e)
        {
            CategoryItem item = e.Item as CategoryItem;

            if (item != null)
            {
                StoryListHandler.Reset();
                StoryListHandler.CategoryItem = item;
                StoryListHandler.Stories = NewsSettings.proxy.GetItemsForCategory(item.CategoryID);
                ChannelManagement.TrackAction("NEWS", "OPEN_CATEGORY_" + item.CategoryID);
            }
            else
            {
                base.Activate();
            }

            this.Action();
        }

        /// <summary>
        /// Moves key focus to the command bar, then sends the clicked button, by its ID, to the
        /// handler the matching menu item uses. An unknown ID does nothing.
        /// </summary>
        private void CommandBar_CommandBarItemClicked(object sender, TuxedoCommandBarEventArgs e)
        {
            if (this.ActiveControl != CommandBar) this.ActiveControl = CommandBar;

            switch (e.Item.ID)
            {
                case CMDBAR_PAGEONE:
                    this.menuPageOne_Click(this, null);
                    break;

                case CMDBAR_UPDATE:
                    this.menuUpdate_Click(this, null);
                    break;

                case CMDBAR_SETTINGS:
                    this.menuNewsSettings_Click(this, null);
                    break;

                case CMDBAR_BACK:
                    this.menuBack_Click(this, null);
                    break;

                case CMDBAR_FULLSTORY:
                    this.menuFullStory_Click(this, null);
                    break;

                case CMDBAR_GETIMAGE:
                    this.menuNewsImage_Click(this, null);
                    break;

                case CMDBAR_MAILSTORY:
                    this.menuEMailStory_Click(this, null);
                    break;
            }
        }

        /// <summary>
        /// Sees keys before child controls because KeyPreview is set in InitializeComponent. Arrow
        /// keys go to the active control first, and focus jumps only when it cannot move further.
        /// Up or left from a view goes to the banner if visible; down or right goes to the command
        /// bar if visible. Leaving the command bar up or left, or the banner down or right, returns
        /// to the current view's control. Enter falls back to the form's Action when the control
        /// returns false; other keys go to HandleKey.
        /// </summary>
        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            //
            // Process global keys
            //
            if (e.KeyCode == Keys.Up)
            {
                if (!this.ActiveControl.MoveUp())
                {
                    if (this.ActiveControl == CommandBar)
                    {
                        this.SetActiveControlByViewType();
                        return;
                    }
                    else if((this.ActiveControl == CategoryList || 
                        this.ActiveControl == StoryList || 
                        this.ActiveControl == StoryViewer) && this.AdsBanner.Visible)
                    {
                        this.ActiveControl = AdsBanner;
                        return;
                    }
                }
            }
            else if (e.KeyCode == Keys.Down)
            {
                if (!this.ActiveControl.MoveDown())
                {
                    if (this.ActiveControl == AdsBanner)
                    {
                        this.SetActiveControlByViewType();
                        return;
                    }
                    else if ((this.ActiveControl == CategoryList ||
                        this.ActiveControl == StoryList ||
                        this.ActiveControl == StoryViewer) && this.CommandBar.Visible)
                    {
                        this.ActiveControl = CommandBar;
                        return;
                    }
                }
            }
            else if (e.KeyCode == Keys.Left)
            {
                if (!this.ActiveControl.MoveLeft(false))
                {
                    if (this.ActiveControl == CommandBar)
                    {
                        this.SetActiveControlByViewType();
                        return;
                    }
                    else if ((this.ActiveControl == CategoryList ||
                        this.ActiveControl == StoryList ||
                        this.ActiveControl == StoryViewer) && this.AdsBanner.Visible)
                    {
                        this.ActiveControl = AdsBanner;
                        return;
                    }
                }
            }
            else if (e.KeyCode == Keys.Right)
            {
                if (!this.ActiveControl.MoveRight(false))
                {
                    if (this.ActiveControl == AdsBanner)
                    {
                        this.SetActiveControlByViewType();
                        return;
                    }
                    else if ((this.ActiveControl == CategoryList ||
                        this.ActiveControl == StoryList ||
                        this.ActiveControl == StoryViewer) && this.CommandBar.Visible)
                    {
                        this.ActiveControl = CommandBar;
                        return;
                    }
                }
            }
            else if (e.KeyCode == Keys.Enter)
            {
                // In the Categories view a false return here opens the selected category through
                // ShowStoriesForSelectedCategory.
                if (!this.ActiveControl.Action())
                {
                    this.Action();
                }
            }
            else
            {
                ActiveControl.HandleKey(e);
            }
        }

        /// <summary>
        /// Steps one view forward: from Categories it opens the selected category's stories, and
        /// from Category it switches to Story. Any other view is left as it is, so Enter in the
        /// story viewer does nothing here.
        /// </summary>
        public void Action()
        {
            switch (this.ViewType)
            {
                case ViewTypes.Categories:
                    ShowStoriesForSelectedCategory();
                    break;

                case ViewTypes.Category:
                    this.vType = ViewTypes.Story;
                    break;
            }
        }

        /// <summary>
        /// Write-only forward step. It pushes the view being left on CallStack, then shows the new
        /// one, so the Closing handler can return to it.
        /// </summary>
        private ViewTypes vType
        {
            set
            {
                this.CallStack.Push(this.ViewType);
                this.SetViewType(value);
            }
        }

        /// <summary>
        /// Starts a full news download unless one is running. The progress control docks at the
        /// bottom, and control_ProxyRequestCompleted handles the end of the request.
        /// </summary>
        public void HandleUpdate()
        {
            if (this.ProxyControl != null) return;
            SupercallProxyServer sns = new SupercallProxyServer();

            if (sns != null)
            {
                sns.Items.Add(new SupercallNews());

                this.ProxyControl = new ProxyServerProgressControl(sns);
                if (this.ProxyControl != null)
                {
                    this.ProxyControl.ProxyRequestCompleted += new ProxyRequestCompleted(this.control_ProxyRequestCompleted);
                    this.ProxyControl.Dock = DockStyle.Bottom;
                    this.Controls.Add(this.ProxyControl);
                }
            }
        }

        /// <summary>
        /// Shows the image modally with its caption and credit, then gives key focus back to the
        /// current view and reactivates the form. Nothing is shown while the story's NewsImage is
        /// null.
        /// </summary>
        private void ShowNewsImage(NewsItem item)
        {
            if (item.NewsImage != null)
            {
                ImageViewerForm ivf = new ImageViewerForm();
                ivf.Image = item.NewsImage;
                ivf.Caption = item.ImageCaption;
                ivf.Credit = item.ImageCredit;
                ivf.ShowDialog();
                this.SetActiveControlByViewType();
                base.Activate();
            }
        }

        /// <summary>
        /// Reads the proxy's item before tearing down the progress control. ApplyData runs before
        /// ShowNewsImage, which shows nothing while the item's NewsImage is null.
        /// </summary>
        private void ProxyControl_ProxyRequestCompleted_NewsImage(object sender)
        {
            NewsItem item = NewsSettings.proxy.Item;

            this.Controls.Remove(this.ProxyControl);
            this.ProxyControl.Dispose();
            this.ProxyControl = null;
            NewsSettings.proxy.ApplyData();

            this.ShowNewsImage(item);
        }

        /// <summary>
        /// Removes the progress control, applies the fetched story and redraws the viewer at once
        /// with Invalidate and Update. The command bar and menus are rebuilt only while the form is
        /// still in the Story view, because ManageStoryViewerMenu reads the story's Summary and
        /// HasImage after the new data is applied.
        /// </summary>
        private void ProxyControl_ProxyRequestCompleted_FullStory(object sender)
        {
            this.Controls.Remove(this.ProxyControl);
            this.ProxyControl.Dispose();
            this.ProxyControl = null;
            NewsSettings.proxy.ApplyData();
            this.StoryViewer.SupportStoryViewer = StoryViewerHandler;
            this.StoryViewer.Invalidate();
            this.StoryViewer.Update();

            if (this.ViewType == ViewTypes.Story) ManageStoryViewerMenu();

            this.SetActiveControlByViewType();
        }

        /// <summary>
        /// The server is taken from the progress control before that control is disposed. A null
        /// dataStream leaves everything as it was. Otherwise the response is processed, and the
        /// banner status line and the visible views are refreshed.
        /// </summary>
        protected void control_ProxyRequestCompleted(object sender)
        {
            SupercallProxyServer sns = (SupercallProxyServer)this.ProxyControl.ProxyServer;

            this.Controls.Remove(this.ProxyControl);
            this.ProxyControl.Dispose();
            this.ProxyControl = null;

            if (sns.dataStream != null)
            {
                sns.ProcessResponse();
                Utility.AddMenuHack(this);
                this.UpdateAdBanner();
                this.InvalidateAll();
            }
        }

        /// <summary>
        /// With stories, pushes Categories on CallStack and shows the story list. With none and no
        /// download running, it asks whether to update now: Yes starts HandleUpdate while the form
        /// stays in Categories, and No does nothing. Without a selected category nothing happens.
        /// </summary>
        protected void ShowStoriesForSelectedCategory()
        {
            CategoryItem item = this.CategoryListHandler.GetSelectedItem() as CategoryItem;

            if (item != null)
            {
                List<NewsItem> stories = NewsSettings.proxy.GetItemsForCategory(item.CategoryID);

                if (stories.Count == 0)
                {
                    if (this.ProxyControl != null) return;

                    DialogResult result = 
                        MessageBox.Show(Strings.UpdateNowMsg, ChannelTitle,
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                                MessageBoxDefaultButton.Button1);
                
                    if (result == DialogResult.No) return;

                    this.HandleUpdate();
                }
                else
                {
                    this.vType = ViewTypes.Category;
                }
            }
        }

        /// <summary>
        /// Refreshes only the views that are visible. The category items are rebuilt from their
        /// handler, the story list gets the selected category's current stories, and the viewer is
        /// redrawn.
        /// </summary>
        private void InvalidateAll()
        {
            if (this.CategoryList.Visible)
            {
                this.CategoryListHandler.InitializeItems();
                this.CategoryList.Invalidate();
            }

            if (this.StoryList.Visible)
            {
                CategoryItem item = this.CategoryListHandler.GetSelectedItem() as CategoryItem;

                if (item != null)
                {
                    this.StoryListHandler.Stories = NewsSettings.proxy.GetItemsForCategory(item.CategoryID);
                }

                this.StoryList.Invalidate();
            }

            if (this.StoryViewer.Visible)
            {
                this.StoryViewer.Invalidate();
            }
        }

        /// <summary>
        /// Gives key focus back to the control of the current view. For PageOne, Extras and NONE
        /// the focus stays where it was.
        /// </summary>
        private void SetActiveControlByViewType()
        {
            switch (this.ViewType)
            {
                case ViewTypes.Categories:
                    this.ActiveControl = this.CategoryList;
                    break;

                case ViewTypes.Category:
                    this.ActiveControl = this.StoryList;
                    break;

                case ViewTypes.Story:
                    this.ActiveControl = this.StoryViewer;
                    break;
            }
        }

        /// <summary>
        /// Hides all three views and the command bar, then shows the control, main menu and
        /// command-bar buttons for the new view and moves key focus to it. PageOne, Extras and NONE
        /// match no case, so everything stays hidden, as CloseEx uses. The command bar reappears
        /// only when ExpressSettings.ShowToolbar is true.
        /// </summary>
        private void SetViewType(ViewTypes viewType)
        {
            this.CategoryList.Visible = false;
            this.StoryList.Visible = false;
            this.StoryViewer.Visible = false;
            this.CommandBar.Visible = false;

            switch (viewType)
            {
                case ViewTypes.Categories:
                    base.Menu = this.mainMenuNews;
                    // An ad impression is counted every time the category list is shown, including
                    // a return to it through Back.
                    this.CategoryListHandler.CountAdImpression();
                    CommandBar.CmdBarItems.Clear();
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Update, CMDBAR_UPDATE));
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Settings, CMDBAR_SETTINGS));

                    CommandBar.Visible = ExpressSettings.ShowToolbar;
                    this.ActiveControl = this.CategoryList;
                    this.CategoryList.Visible = true;

                    break;

                case ViewTypes.Category:
                    base.Menu = this.mainMenuStoryList;
                    
                    CommandBar.CmdBarItems.Clear();
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Update, CMDBAR_UPDATE));
                    CommandBar.Visible = ExpressSettings.ShowToolbar;
                    this.ActiveControl = this.StoryList;
                    this.StoryList.Visible = true;

                    break;

                case ViewTypes.Story:
                    base.Menu = this.mainMenuStory;

                    this.ManageStoryViewerMenu();

                    this.ActiveControl = this.StoryViewer;
                    this.StoryViewer.Visible = true;

                    break;
            }

            // Set after the switch, so code called inside the switch still sees the previous view.
            this.ViewType = viewType;
            base.Activate();
        }

        /// <summary>
        /// Rebuilds the story command bar from the story's Summary flag and HasImage value, and
        /// enables the Full Story and Image menu items to match. Summary with an image gives Back,
        /// Full, Mail, Image. Summary without one gives Back, Full, Mail, Page One. No Summary with
        /// an image gives Back, Mail, Image, Page One, and neither gives Back, Mail, Page One. Any
        /// HasImage value other than 'Y' counts as no image.
        /// </summary>
        private void ManageStoryViewerMenu()
        {
            this.CommandBar.CmdBarItems.Clear();

            if (this.StoryViewerHandler.Story.Summary)
            {
                if (this.StoryViewerHandler.Story.HasImage == 'Y')
                {
                    this.menuFullStory.Enabled = true;
                    this.menuNewsImage.Enabled = true;
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Full, CMDBAR_FULLSTORY));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Mail, CMDBAR_MAILSTORY));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Image, CMDBAR_GETIMAGE));
                }
                else
                {
                    this.menuFullStory.Enabled = true;
                    this.menuNewsImage.Enabled = false;
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Full, CMDBAR_FULLSTORY));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Mail, CMDBAR_MAILSTORY));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                }
            }
            else
            {
                this.menuFullStory.Enabled = false;

                if (this.StoryViewerHandler.Story.HasImage == 'Y')
                {
                    this.menuNewsImage.Enabled = true;
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Mail, CMDBAR_MAILSTORY));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Image, CMDBAR_GETIMAGE));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                }
                else
                {
                    this.menuNewsImage.Enabled = false;
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Mail, CMDBAR_MAILSTORY));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                }
            }

            CommandBar.Visible = ExpressSettings.ShowToolbar;
            CommandBar.Invalidate();
        }

        /// <summary>
        /// Picks the first view. The default is Categories; the top-news category's story list is
        /// used when TopNewsStory is set, and the story itself when it is a NewsItem with non-empty
        /// text. Only PageOne is pushed below that view, so Back from a startup Category or Story
        /// view closes the form instead of showing the lists above it.
        /// </summary>
        private void MainForm_Load(object sender, System.EventArgs e)
        {
            //force reversion to good cursor:
            Cursor.Current = Cursors.Default;
            
            ViewTypes startupView = ViewTypes.Categories;

            //Get initially checked categories, & show TOP
            if (TopNewsStory != null)
            {
                CategoryItem item = NewsSettings.GetTopNewsCategoryItem();
                List<NewsItem> stories = NewsSettings.proxy.GetItemsForCategory(item.CategoryID);
                NewsItem story = TopNewsStory as NewsItem;

                //switch to TOP CATEGORY
                this.CategoryListHandler.SetSelectedItem(item);
                startupView = ViewTypes.Category;

                this.StoryListHandler.Stories = stories;
                this.StoryListHandler.CategoryItem = item;

                if (story != null && !story.Story.Equals(String.Empty))
                {
                    this.StoryListHandler.SetSelectedItem(story);
                    this.StoryViewerHandler.Story = story;
                    this.StoryViewerHandler.Category = item;
                    this.StoryViewer.SupportStoryViewer = StoryViewerHandler;
                    startupView = ViewTypes.Story;
                }
            }

            //Add possible banner ad
            this.UpdateAdBanner();

            this.CallStack.Push(ViewTypes.PageOne);
            this.SetViewType(startupView);

            Utility.AddMenuHack(this);
        }

        /// <summary>
        /// Switching to PageOne first hides every view and puts the Closing handler on its PageOne
        /// branch, which does not step back through CallStack.
        /// </summary>
        public override void CloseEx()
        {
            this.SetViewType(ViewTypes.PageOne);
            base.CloseEx();
        }

        /// <summary>
        /// Close doubles as the Back command. In PageOne or Extras the form closes unless a
        /// download is running. In any other view the previous view is popped, and if it is a real
        /// view the form switches to it and cancels the close. For example, in Story with PageOne,
        /// Categories, Category on the stack, Back pops Category and shows the story list. Saving
        /// and stopping the banner happen only when the close goes ahead.
        /// </summary>
        private void MainForm_Closing(object sender, CancelEventArgs e)
        {
            bool fSave = true;

            switch (this.ViewType)
            {
                case ViewTypes.PageOne:
                case ViewTypes.Extras:                    
                    if (this.ProxyControl != null)
                    {
                        e.Cancel = true;
                        fSave = false;                        
                    }

                    break;

                default:
                    ViewTypes type = ViewTypes.PageOne;

                    // An empty stack counts as PageOne, so the form can still close.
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
                NewsSettings.Instance.SaveToCache();
                NewsSettings.proxy.SaveToCache();
            }
        }

        /// <summary>
        /// Hands the viewed story to the proxy as the full-story item and starts a download for it.
        /// It is ignored while another request runs. ProxyControl_ProxyRequestCompleted_FullStory
        /// applies the result.
        /// </summary>
        private void GetFullStory()
        {
            if (this.ProxyControl != null) return;

            NewsSettings.proxy.FullStoryItem = this.StoryViewerHandler.Story;
            this.ProxyControl = new ProxyServerProgressControl(NewsSettings.proxy);
            if (this.ProxyControl != null)
            {
                this.ProxyControl.ProxyRequestCompleted += new ProxyRequestCompleted(this.ProxyControl_ProxyRequestCompleted_FullStory);
                this.ProxyControl.Dock = DockStyle.Bottom;
                this.Controls.Add(this.ProxyControl);
            }
        }

        /// <summary>
        /// The ticker list starts with a status line: a please-update text when no stories are
        /// cached, or else the last update time. It is followed by each ad GetNextBannerAd returns
        /// until null. The banner shows only when an ad follows the status line: status plus two
        /// ads gives three messages and a visible ticker, while the status line alone hides it.
        /// With banner ads off nothing here changes.
        /// </summary>
        private void UpdateAdBanner()
        {
            //Handle banner
            if (ExpressSettings.ShowBannerAds)
            {
                List<ISupportGetTickerText> messages = new List<ISupportGetTickerText>();

                //Begin with the status indicator msg
                AdvertisingItem ad = new AdvertisingItem();
                AdvertisingCache.ResetBannerAds();

                if (NewsSettings.proxy.Stories.Count == 0)
                {
                    ad.adText = Strings.PleaseUpdate;
                }
                else
                {
                    // The time is shown as month and day without leading zeros, then as 12-hour
                    // time with an AM or PM designator.
                    ad.adText = String.Format(Strings.UpdateFormat, NewsSettings.DateLastUpdated.ToString("M/d, hh:mm tt"));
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

        /// <summary>
        /// Lets the clicked ad run its action. If the ad asks for the channel to close, ViewType
        /// becomes Extras so the Closing handler closes outright instead of stepping back.
        /// Otherwise the form is reactivated.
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
                    this.ViewType = ViewTypes.Extras;
                    this.Close();
                }
                else
                {
                    base.Activate();
                }
            }
        }

        /// <summary>
        /// Counts an impression each time the ticker changes to an item, including the status line,
        /// which is also an AdvertisingItem.
        /// </summary>
        private void AdsBanner_EventTickerChanged(object sender, object key)
        {
            AdvertisingItem item = key as AdvertisingItem;

            if (item != null)
            {
                item.Impression();
            }
        }

        #region Menu Events

        private void menuAbout_Click(object sender, EventArgs e)
        {
            AboutForm about = new AboutForm();
            about.ShowDialog();
            // Activate after each modal dialog brings this form back to the front.
            base.Activate();
        }

        private void menuUpdate_Click(object sender, EventArgs e)
        {
            HandleUpdate();
        }

        private void menuFullStory_Click(object sender, EventArgs e)
        {
            this.GetFullStory();
        }

        /// <summary>
        /// Leaves the channel: ViewType PageOne makes the Closing handler close without stepping
        /// back. It is ignored while a download is running.
        /// </summary>
        private void menuPageOne_Click(object sender, EventArgs e)
        {
            if (this.ProxyControl != null) return;

            this.ViewType = ViewTypes.PageOne;
            base.Close();
        }

        /// <summary>
        /// In the Categories view every cached story is marked read; in the Category view only the
        /// selected category's stories are. The visible list is redrawn at once with Invalidate and
        /// Update. Other views are left unchanged.
        /// </summary>
        private void menuMarkAllRead_Click(object sender, EventArgs e)
        {
            if (this.ViewType == ViewTypes.Categories)
            {
                foreach (NewsItem item in NewsSettings.proxy.Stories)
                {
                    item.ReadStory = true;
                }

                this.CategoryList.Invalidate();
                this.CategoryList.Update();

            }
            else if (this.ViewType == ViewTypes.Category)
            {
                CategoryItem category = this.CategoryListHandler.GetSelectedItem() as CategoryItem;
                List<NewsItem> stories = NewsSettings.proxy.GetItemsForCategory(category.CategoryID);
                foreach (NewsItem item in stories)
                {
                    item.ReadStory = true;
                }

                this.StoryList.Invalidate();
                this.StoryList.Update();
            }
        }

        /// <summary>
        /// Ignored during a download. After OK, the category items are rebuilt and the handler is
        /// reassigned so the list uses the new items. With either result, key focus returns to the
        /// current view.
        /// </summary>
        private void menuNewsSettings_Click(object sender, EventArgs e)
        {
            if (this.ProxyControl != null) 
                return;

            NewsSettingsForm settingsForm = new NewsSettingsForm();
            if (settingsForm.ShowDialog() == DialogResult.OK)
            {
                //Rebuild list with selected data
                this.CategoryListHandler.InitializeItems();
                this.CategoryList.SupportRenderedListHandler = this.CategoryListHandler;
            }
            this.SetActiveControlByViewType();
            base.Activate();
        }

        /// <summary>
        /// A story whose HasImage is 'N' gets a no-image message. Otherwise an image the story
        /// already holds is shown at once. A missing image is first downloaded through the proxy,
        /// and ProxyControl_ProxyRequestCompleted_NewsImage shows it afterwards. The command is
        /// ignored while another request runs.
        /// </summary>
        private void menuNewsImage_Click(object sender, EventArgs e)
        {
            if (this.ProxyControl != null) return;

            if (this.StoryViewerHandler.Story.HasImage == 'N')
            {
                MessageBox.Show(SharedStrings.NoStoryImageMsg);
            }
            else
            {
                if (this.StoryViewerHandler.Story.NewsImage == null)
                {
                    NewsSettings.proxy.ImageItem = this.StoryViewerHandler.Story;
                    this.ProxyControl = new ProxyServerProgressControl(NewsSettings.proxy);
                    if (this.ProxyControl != null)
                    {
                        this.ProxyControl.ProxyRequestCompleted += new ProxyRequestCompleted(this.ProxyControl_ProxyRequestCompleted_NewsImage);
                        this.ProxyControl.Dock = DockStyle.Bottom;
                        this.Controls.Add(this.ProxyControl);
                    }                    
                }
                else
                {
                    ShowNewsImage(this.StoryViewerHandler.Story);
                }
            }
        }

        /// <summary>
        /// Only the toolbar visibility is reapplied after the dialog closes, whatever its result.
        /// </summary>
        private void menuExpressSettings_Click(object sender, EventArgs e)
        {
            ExpressSettingsForm settingsForm = new ExpressSettingsForm();
            settingsForm.ShowDialog();
            this.CommandBar.Visible = ExpressSettings.ShowToolbar;
            base.Activate();
        }

        /// <summary>
        /// Opens the same help page that the constructor sets as HelpURL.
        /// </summary>
        private void menuHelp_Click(object sender, EventArgs e)
        {
            Utility.ShowHelp("news.htm");
        }

        /// <summary>
        /// Mails the story selected in the story list. With no account, a message is shown. With
        /// one account, it is used directly. With several, the user picks one, and cancelling
        /// leaves the name empty so no mail is composed. The compose dialog supplies the recipient,
        /// and the story's title, text and image form the message.
        /// </summary>
        private void menuEMailStory_Click(object sender, EventArgs e)
        {
            NewsItem story = this.StoryListHandler.GetSelectedItem() as NewsItem;
            List<OutlookAccount> accounts = Utility.GetEMailAccounts();

            if (accounts.Count == 0)
            {
                MessageBox.Show(SharedStrings.NoActiveEmailAcctsMsg, SharedStrings.AppName);
                return;
            }

            string accountName = String.Empty;
            if (accounts.Count == 1)
            {
                accountName = accounts[0].Name;
            }
            else
            {
                OutlookAccountsForm form = new OutlookAccountsForm();
                if (form.ShowDialog() == DialogResult.OK)
                {
                    accountName = form.AccountName;
                }
                base.Activate();
            }

            if (accountName != String.Empty)
            {
                OutlookEMailForm emailForm = new OutlookEMailForm();
                if (emailForm.ShowDialog() == DialogResult.OK)
                {
                    Utility.EMail(accountName, emailForm.rfTo.StrFieldValue, story.Title, story.Story, story.NewsImage);                    
                }

                base.Activate();
            }

            this.SetActiveControlByViewType();
        }

        /// <summary>
        /// Back is a close request: the Closing handler turns it into a step to the previous view,
        /// or a real close when none is left.
        /// </summary>
        private void menuBack_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void menuItemHelp_Click(object sender, System.EventArgs e)
        {
            Utility.ShowHelp("news.htm");
        }
        #endregion

        
        /// <summary>
        /// Keeps a shared flag that this form is active; Deactivate clears it.
        /// </summary>
        private void MainForm_Activated(object sender, System.EventArgs e)
        {
            Configuration.IsAppActive = true;
        }

        private void MainForm_Deactivate(object sender, System.EventArgs e)
        {
            Configuration.IsAppActive = false;
        }

        #region Windows Forms Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Designer components are disposed only on an explicit Dispose call, not on the
            // finalizer path.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenuNews = new System.Windows.Forms.MainMenu();
            this.menuUpdate = new System.Windows.Forms.MenuItem();
            this.menuMainPageOne = new System.Windows.Forms.MenuItem();
            this.menuNewsSettings = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuMarkAllRead = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuPageOne = new System.Windows.Forms.MenuItem();
            this.menuExpressSettings = new System.Windows.Forms.MenuItem();
            this.menuAbout = new System.Windows.Forms.MenuItem();
            this.menuHelp = new System.Windows.Forms.MenuItem();
            this.mainMenuStory = new System.Windows.Forms.MainMenu();
            this.menuBack = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.menuFullStory = new System.Windows.Forms.MenuItem();
            this.menuNewsImage = new System.Windows.Forms.MenuItem();
            this.menuEMailStory = new System.Windows.Forms.MenuItem();
            this.menuItem9 = new System.Windows.Forms.MenuItem();
            this.menuPageOne2 = new System.Windows.Forms.MenuItem();
            this.mainMenuStoryList = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.menuItem8 = new System.Windows.Forms.MenuItem();
            this.menuItem10 = new System.Windows.Forms.MenuItem();
            this.menuItem11 = new System.Windows.Forms.MenuItem();
            this.menuExpressSettings1 = new System.Windows.Forms.MenuItem();
            this.menuAbout1 = new System.Windows.Forms.MenuItem();
            this.menuItem14 = new System.Windows.Forms.MenuItem();
            this.menuItem15 = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // mainMenuNews
            // 
            this.mainMenuNews.MenuItems.Add(this.menuUpdate);
            this.mainMenuNews.MenuItems.Add(this.menuMainPageOne);
            // 
            // menuUpdate
            // 
            this.menuUpdate.Click += new System.EventHandler(this.menuUpdate_Click);
            // 
            // menuMainPageOne
            // 
            this.menuMainPageOne.MenuItems.Add(this.menuNewsSettings);
            this.menuMainPageOne.MenuItems.Add(this.menuItem2);
            this.menuMainPageOne.MenuItems.Add(this.menuMarkAllRead);
            this.menuMainPageOne.MenuItems.Add(this.menuItem4);
            this.menuMainPageOne.MenuItems.Add(this.menuPageOne);
            this.menuMainPageOne.MenuItems.Add(this.menuExpressSettings);
            this.menuMainPageOne.MenuItems.Add(this.menuAbout);
            this.menuMainPageOne.MenuItems.Add(this.menuHelp);
            // 
            // menuNewsSettings
            // 
            this.menuNewsSettings.Click += new System.EventHandler(this.menuNewsSettings_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Text = "-";
            // 
            // menuMarkAllRead
            // 
            this.menuMarkAllRead.Click += new System.EventHandler(this.menuMarkAllRead_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Text = "-";
            // 
            // menuPageOne
            // 
            this.menuPageOne.Click += new System.EventHandler(this.menuPageOne_Click);
            // 
            // menuExpressSettings
            // 
            this.menuExpressSettings.Click += new System.EventHandler(this.menuExpressSettings_Click);
            // 
            // menuAbout
            // 
            this.menuAbout.Click += new System.EventHandler(this.menuAbout_Click);
            // 
            // menuHelp
            // 
            this.menuHelp.Click += new System.EventHandler(this.menuHelp_Click);
            // 
            // mainMenuStory
            // 
            this.mainMenuStory.MenuItems.Add(this.menuBack);
            this.mainMenuStory.MenuItems.Add(this.menuItem7);
            // 
            // menuBack
            // 
            this.menuBack.Click += new System.EventHandler(this.menuBack_Click);
            // 
            // menuItem7
            // 
            this.menuItem7.MenuItems.Add(this.menuFullStory);
            this.menuItem7.MenuItems.Add(this.menuNewsImage);
            this.menuItem7.MenuItems.Add(this.menuEMailStory);
            this.menuItem7.MenuItems.Add(this.menuItem9);
            this.menuItem7.MenuItems.Add(this.menuPageOne2);
            // 
            // menuFullStory
            // 
            this.menuFullStory.Click += new System.EventHandler(this.menuFullStory_Click);
            // 
            // menuNewsImage
            // 
            this.menuNewsImage.Click += new System.EventHandler(this.menuNewsImage_Click);
            // 
            // menuEMailStory
            // 
            this.menuEMailStory.Click += new System.EventHandler(this.menuEMailStory_Click);
            // 
            // menuItem9
            // 
            this.menuItem9.Text = "-";
            // 
            // menuPageOne2
            // 
            this.menuPageOne2.Click += new System.EventHandler(this.menuPageOne_Click);
            // 
            // mainMenuStoryList
            // 
            this.mainMenuStoryList.MenuItems.Add(this.menuItem1);
            this.mainMenuStoryList.MenuItems.Add(this.menuItem3);
            // 
            // menuItem1
            // 
            this.menuItem1.Click += new System.EventHandler(this.menuUpdate_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.MenuItems.Add(this.menuItem15);
            this.menuItem3.MenuItems.Add(this.menuItem5);
            this.menuItem3.MenuItems.Add(this.menuItem6);
            this.menuItem3.MenuItems.Add(this.menuItem8);
            this.menuItem3.MenuItems.Add(this.menuItem10);
            this.menuItem3.MenuItems.Add(this.menuItem11);
            this.menuItem3.MenuItems.Add(this.menuExpressSettings1);
            this.menuItem3.MenuItems.Add(this.menuAbout1);
            this.menuItem3.MenuItems.Add(this.menuItem14);
            // 
            // menuItem5
            // 
            this.menuItem5.Click += new System.EventHandler(this.menuNewsSettings_Click);
            // 
            // menuItem6
            // 
            this.menuItem6.Text = "-";
            // 
            // menuItem8
            // 
            this.menuItem8.Click += new System.EventHandler(this.menuMarkAllRead_Click);
            // 
            // menuItem10
            // 
            this.menuItem10.Text = "-";
            // 
            // menuItem11
            // 
            this.menuItem11.Click += new System.EventHandler(this.menuPageOne_Click);
            // 
            // menuExpressSettings1
            // 
            this.menuExpressSettings1.Click += new System.EventHandler(this.menuExpressSettings_Click);
            // 
            // menuAbout1
            // 
            this.menuAbout1.Click += new System.EventHandler(this.menuAbout_Click);
            // 
            // menuItem14
            // 
            this.menuItem14.Click += new System.EventHandler(this.menuHelp_Click);
            // 
            // menuItem15
            // 
            this.menuItem15.Click += new System.EventHandler(this.menuBack_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.Menu = this.mainMenuStory;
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
