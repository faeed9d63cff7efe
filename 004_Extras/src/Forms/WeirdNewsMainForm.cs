/*
 * Shows a list of weird-news stories and lets the user open one, fetch its full text or image,
 * e-mail it, or refresh the list. There are two views, Entry (the story list) and Story (the
 * viewer). SetViewType switches between them by swapping the menu, rebuilding the command bar and
 * moving keyboard focus through ActiveControl. Command-bar clicks are routed to the same handlers
 * as the menu items. Network requests share the single ProxyControl field: each starter returns
 * early while it is set, and each completion handler removes and disposes the control before
 * applying the data.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using RalleNix.Data;
using RalleNix.Controls;
using RalleNix.Interfaces;
using RalleNix.Server;
using RalleNix.Miscellaneous;
using RalleNix.Forms;
using RalleNix.Handler_Support;
using RalleNix.Server.Supercall;

namespace Extras.Forms
{
	public class WeirdNewsMainForm : RalleNix.Forms.BaseForm
	{
		#region    Member Variables/Properties

		/// <summary>
		/// Command-bar item IDs, matched in CommandBar_CommandBarItemClicked; each value must stay
		/// distinct or two buttons would trigger the same action.
		/// </summary>
		private const int CMDBAR_PAGEONE	= 1;
		private const int CMDBAR_UPDATE		= 2;
		private const int CMDBAR_SETTINGS	= 3;
		private const int CMDBAR_BACK		= 4;
		private const int CMDBAR_FULLSTORY	= 5;
		private const int CMDBAR_MAILSTORY	= 6;
		private const int CMDBAR_GETIMAGE	= 7;

		protected RalleNix.Interfaces.ISupportTabbing activeControl;
		/// <summary>
		/// The setter calls LoseFocus on the previous control and then SetFocus on the new one, so
		/// the value assigned must be non-null.
		/// </summary>
		protected RalleNix.Interfaces.ISupportTabbing ActiveControl
		{
			get{ return activeControl; }
			set
			{
				if(activeControl!= null)
					activeControl.LoseFocus();
				activeControl = value;
				activeControl.SetFocus();
			}
		}

		/// <summary>
		/// handler feeds the story list in rlStories; storyHandler holds the one story the viewer
		/// is showing.
		/// </summary>
		private RalleNix.Handler_Support.StoryListHandler	handler;
		private RalleNix.Handler_Support.StoryHandler		storyHandler	= new RalleNix.Handler_Support.StoryHandler();

        private RalleNix.Controls.TuxedoCommandBar CommandBar;
        /// <summary>
        /// Updated only at the end of SetViewType, so it still holds the old view while the switch
        /// runs.
        /// </summary>
        public ViewTypes ViewType = ViewTypes.Entry;

		/// <summary>
		/// Non-null only while a proxy request is in progress; the Update, Full Story and News
		/// Image handlers use it as a guard against starting a second request.
		/// </summary>
		private RalleNix.Server.ProxyServerProgressControl ProxyControl			= null;

		private System.ComponentModel.IContainer components;

		private RalleNix.Controls.StoryViewerControl storyViewer;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItemUpdate;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItemMarkAllRead;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItemPageOne;
		private System.Windows.Forms.MenuItem menuItemAbout;
		private System.Windows.Forms.MenuItem menuItemHelp_WeirdNews;
		private System.Windows.Forms.MainMenu mainMenuStory;
		private System.Windows.Forms.MenuItem menuBack;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuFullStory;
		private System.Windows.Forms.MenuItem menuNewsImage;
		private System.Windows.Forms.MenuItem menuEMailStory;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem menuPageOne2;
		private RalleNix.Controls.RenderedListControl rlStories;
		private RalleNix.Controls.TuxedoTitleBar tuxedoTitleBar1;

		public enum ViewTypes
		{
			Entry	= 0,
			Story	= 1,
		}
		#endregion

		/// <summary>
		/// The handler must be built after InitializeComponent, because rlStories is created there.
		/// </summary>
		public WeirdNewsMainForm()
		{
			InitializeComponent();
			handler = new RalleNix.Handler_Support.StoryListHandler(rlStories);

			Utility.InitializeImageManager("extras");

			menuItemAbout.Text = "About Express";

			// Reading Instance forces the settings object to load before any handler touches
			// ProxyUClick.
			_ = WeirdNewsSettings.Instance; // loads the settings from the cache

			rlStories.ListItemSelected += new ListItemSelected(rlStories_ListItemSelected);
			rlStories.SupportRenderedListHandler = handler;
			rlStories.Dock = DockStyle.Fill;
			storyViewer.Dock = DockStyle.Fill;

			//NOTE: Always set events after properties...
			CommandBar.CommandBarItemClicked += new RalleNix.Controls.CommandBarItemClicked(CommandBar_CommandBarItemClicked);

			// Sets up the title bar and command bar after the click handler is attached.
			Utility.InitializeTitleBarCommandBar(tuxedoTitleBar1, CommandBar, this, "Weird News");
		}

		/// <summary>
		/// Waits for the "extras" image load before assigning the category, whose image names refer
		/// to that set, and before the first Entry view is built.
		/// </summary>
		private void WeirdNewsMainForm_Load(object sender, System.EventArgs e)
		{
			Utility.WaitForImageLoadThread("extras");

			handler.CategoryItem = new CategoryItem("News of the Weird", "extras_weirdnews_large", "extras_weirdnews_small", "NEWSOFWEIRD");
			SetViewType(ViewTypes.Entry);

			Utility.AddMenuHack(this);
		}


		#region    Controls Event Handling
		/// <summary>
		/// IDs not listed here are ignored.
		/// </summary>
		private void CommandBar_CommandBarItemClicked(object sender, TuxedoCommandBarEventArgs e)
		{
			switch(e.Item.ID)
			{
				case CMDBAR_PAGEONE:
					menuItemPageOne_Click(this, new System.EventArgs());
					break;
				case CMDBAR_UPDATE:
					menuItemUpdate_Click(this, new System.EventArgs());
					break;
				case CMDBAR_SETTINGS:
					menuItemExpressSettings_Click(this, new System.EventArgs());
					break;
				case CMDBAR_BACK:
					menuBack_Click(this, new System.EventArgs());
					break;
				case CMDBAR_FULLSTORY:
					menuFullStory_Click(this, new System.EventArgs());
					break;
				case CMDBAR_MAILSTORY:
					menuEMailStory_Click(this, new System.EventArgs());
					break;
				case CMDBAR_GETIMAGE:
					menuNewsImage_Click(this, new System.EventArgs());
					break;
			}		
		}


		#region Entry Selections
		/// <summary>
		/// The selected index points into handler.Stories. The category is copied as well so that
		/// the viewer has both category and story.
		/// </summary>
		private void rlStories_ListItemSelected(object sender, RenderedListEventArgs e)
		{		
			storyHandler.Category = handler.CategoryItem;
			storyHandler.Story = handler.Stories[e.SelectedIndex];
			SetViewType(ViewTypes.Story);
		}
		#endregion

		#region    Keyboard Skip Activity
		/// <summary>
		/// Used by the key handler to send focus back from the command bar to the current view's
		/// main control.
		/// </summary>
		public void SetActiveControlByViewType()
		{
			switch(ViewType)
			{
				case ViewTypes.Entry:
					ActiveControl = rlStories;
					break;
				case ViewTypes.Story:
					ActiveControl = storyViewer;
					break;
			}
		}
		#endregion
		#endregion    Controls Event Handling

		
		#region    View Management
		/// <summary>
		/// Every control and command-bar item is hidden or cleared first, so each view shows only
		/// what its case adds.
		/// </summary>
		public void SetViewType(ViewTypes NewLocation)
		{
			//Clear off all controls..
			rlStories.Visible			= false;
			storyViewer.Visible			= false;

			CommandBar.Visible				= false;
			CommandBar.CmdBarItems.Clear();


			switch(NewLocation)
			{
				#region    Entry Content
				case ViewTypes.Entry:
					this.Menu				= mainMenu1;
					CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem("Extras", CMDBAR_PAGEONE));
					CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem("Update", CMDBAR_UPDATE));

					CommandBar.Visible				= ExpressSettings.ShowToolbar;


					// The list is reloaded from the proxy each time the Entry view is entered. The
					// viewer is scrolled back to the top so the next story opens at its start.
					handler.Stories = WeirdNewsSettings.Instance.ProxyUClick.Stories;
					storyViewer.AutoScrollPosition = new System.Drawing.Point(this.storyViewer.AutoScrollPosition.X, 0);


					//Entry
					ActiveControl		= rlStories;
					rlStories.Visible	= true;
					break;
				#endregion

				#region    Story Content
				case ViewTypes.Story:
					this.Menu				= mainMenuStory;
					// Reads storyHandler.Story, so the Story view can only be entered after a
					// story has been selected.
					ManageStoryViewerMenu();

					storyViewer.SupportStoryViewer = storyHandler;
					ActiveControl			= storyViewer;
					storyViewer.Visible		= true;
					break;
				#endregion
			}

			ViewType = NewLocation;
		}

		/// <summary>
		/// Builds four command-bar layouts from two flags. For example, Summary true and HasImage
		/// 'Y' gives Back, Full, Mail, Image. Summary false and HasImage other than 'Y' gives Back,
		/// Mail, Extras.
		/// </summary>
		private void ManageStoryViewerMenu()
		{
			CommandBar.CmdBarItems.Clear();
			// While the story is only a summary, Full Story stays available.
			if(storyHandler.Story.Summary)
			{
				if(storyHandler.Story.HasImage == 'Y')
				{
					this.menuFullStory.Enabled	= true;
					this.menuNewsImage.Enabled	= true;

					CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem("Back", CMDBAR_BACK));
					CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem("Full", CMDBAR_FULLSTORY));
					CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem("Mail", CMDBAR_MAILSTORY));
					CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem("Image", CMDBAR_GETIMAGE));
				}
				else
				{
					this.menuFullStory.Enabled	= true;
					this.menuNewsImage.Enabled	= false;

					CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem("Back", CMDBAR_BACK));
					CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem("Full", CMDBAR_FULLSTORY));
					CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem("Mail", CMDBAR_MAILSTORY));
					CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem("Extras", CMDBAR_PAGEONE));
				}
			}
			else
			{
				this.menuFullStory.Enabled	= false;
				if(storyHandler.Story.HasImage == 'Y')
				{
					this.menuNewsImage.Enabled	= true;

					CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem("Back", CMDBAR_BACK));
					CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem("Mail", CMDBAR_MAILSTORY));
					CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem("Image", CMDBAR_GETIMAGE));
					CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem("Extras", CMDBAR_PAGEONE));
				}
				else
				{
					this.menuNewsImage.Enabled	= false;

					CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem("Back", CMDBAR_BACK));
					CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem("Mail", CMDBAR_MAILSTORY));
					CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem("Extras", CMDBAR_PAGEONE));
				}
			}

			CommandBar.Visible				= ExpressSettings.ShowToolbar;
		}
		#endregion    View Management


		#region    Menu Event Handling
		/// <summary>
		/// Close is turned back into a return to the Entry view by the Closing handler while the
		/// Story view is shown.
		/// </summary>
		private void menuBack_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		
		/// <summary>
		/// The story is placed on the shared proxy as FullStoryItem before the progress control is
		/// created, and that control runs the request.
		/// </summary>
		private void menuFullStory_Click(object sender, System.EventArgs e)
		{
			if(ProxyControl != null) return;

			RalleNix.Data.WeirdNewsSettings.Instance.ProxyUClick.FullStoryItem = storyHandler.Story;

			ProxyControl = new RalleNix.Server.ProxyServerProgressControl(RalleNix.Data.WeirdNewsSettings.Instance.ProxyUClick);
			if(ProxyControl != null)
			{
				ProxyControl.ProxyRequestCompleted +=new RalleNix.Server.ProxyRequestCompleted(ProxyControl_ProxyRequestCompleted_FullStory);
				ProxyControl.Dock = DockStyle.Bottom;
				this.Controls.Add(ProxyControl);
			}
		}

		/// <summary>
		/// ProxyServer is read before the control is disposed. After ApplyData the viewer is
		/// re-bound and repainted. The menu is rebuilt because the story's Summary flag may have
		/// changed.
		/// </summary>
		private void ProxyControl_ProxyRequestCompleted_FullStory(object sender)
		{
			RalleNix.Server.NewsProxyServer ProxyServer = (RalleNix.Server.NewsProxyServer)ProxyControl.ProxyServer;

			this.Controls.Remove(ProxyControl);
			ProxyControl.Dispose();
			ProxyControl = null;

			ProxyServer.ApplyData();

			storyViewer.SupportStoryViewer = storyHandler;
			storyViewer.Invalidate();
			if(ViewType == ViewTypes.Story)
				ManageStoryViewerMenu();
		}

		/// <summary>
		/// An image already held on the story is shown directly without a request.
		/// </summary>
		private void menuNewsImage_Click(object sender, System.EventArgs e)
		{		
			if(ProxyControl != null) return;

			if(storyHandler.Story.NewsImage == null)
			{
				RalleNix.Data.WeirdNewsSettings.Instance.ProxyUClick.ImageItem = storyHandler.Story;

				ProxyControl = new RalleNix.Server.ProxyServerProgressControl(RalleNix.Data.WeirdNewsSettings.Instance.ProxyUClick);
				if(ProxyControl != null)
				{
					ProxyControl.ProxyRequestCompleted +=new RalleNix.Server.ProxyRequestCompleted(ProxyControl_ProxyRequestCompleted_NewsImage);
					ProxyControl.Dock = DockStyle.Bottom;
					this.Controls.Add(ProxyControl);
				}
			}
			else
			{
				ShowNewsImage(storyHandler.Story);
			}
		}

		/// <summary>
		/// The item is captured from the server before the control is disposed, and the image is
		/// shown once ApplyData has run.
		/// </summary>
		private void ProxyControl_ProxyRequestCompleted_NewsImage(object sender)
		{
			RalleNix.Server.NewsProxyServer ProxyServer = (RalleNix.Server.NewsProxyServer)ProxyControl.ProxyServer;
			RalleNix.Data.NewsItem item = ProxyServer.Item;

			this.Controls.Remove(ProxyControl);
			ProxyControl.Dispose();
			ProxyControl = null;

			ProxyServer.ApplyData();

			ShowNewsImage(item);
		}

		/// <summary>
		/// Does nothing if the story still has no image. Activate brings this form back after the
		/// modal viewer closes.
		/// </summary>
		private void ShowNewsImage(RalleNix.Data.NewsItem item)
		{
			if(item.NewsImage != null)
			{
				RalleNix.Forms.ImageViewerForm ivf = new RalleNix.Forms.ImageViewerForm();
				ivf.Image = item.NewsImage;
				ivf.ShowDialog();

				this.Activate();
			}
		}
		#endregion

		#region    Keyboard / Control Skipping Management
		/// <summary>
		/// KeyPreview lets the form see arrow keys first. When the focused content control can't
		/// move further down or right, focus passes to the command bar. When the bar can't move up
		/// or left, focus returns to the view's main control. Return triggers the focused control's
		/// action.
		/// </summary>
		private void WeirdNewsMainForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Move Up
			if(e.KeyCode == System.Windows.Forms.Keys.Up)
			{
				bool val = ActiveControl.MoveUp();
				if(!val 
				&& ActiveControl == CommandBar)
					SetActiveControlByViewType();
			}

			// Move Down
			if(e.KeyCode == System.Windows.Forms.Keys.Down)
			{
				bool val = ActiveControl.MoveDown();
				if(!val 
				&& ActiveControl != CommandBar)
					ActiveControl = CommandBar;
			}

			// Move Left
			if(e.KeyCode == System.Windows.Forms.Keys.Left)
				if(!ActiveControl.MoveLeft(false)
				&& ActiveControl == CommandBar)
					SetActiveControlByViewType();

			// Move Right
			if(e.KeyCode == System.Windows.Forms.Keys.Right)
				if(!ActiveControl.MoveRight(false)
				&& ActiveControl != CommandBar)
					ActiveControl = CommandBar;

			// Invoke
			if(e.KeyCode == System.Windows.Forms.Keys.Return)
				ActiveControl.Action();
		}
		#endregion

		/// <summary>
		/// Marks every story held by the proxy as read, then repaints the list so the change shows.
		/// </summary>
		private void menuItemMarkAllRead_Click(object sender, System.EventArgs e)
		{
			foreach(RalleNix.Data.NewsItem item in RalleNix.Data.WeirdNewsSettings.Instance.ProxyUClick.Stories)
			{
				item.ReadStory = true;
			}
			rlStories.Invalidate();
		}

		/// <summary>
		/// The view is reset to Entry first, so the Closing handler lets the close through and
		/// saves the settings.
		/// </summary>
		private void menuItemPageOne_Click(object sender, System.EventArgs e)
		{
			SetViewType(ViewTypes.Entry);

			this.Close();
		}

		/// <summary>
		/// The toolbar visibility is re-read after the dialog, because the settings form may have
		/// changed it.
		/// </summary>
		private void menuItemExpressSettings_Click(object sender, System.EventArgs e)
		{
			RalleNix.Forms.ExpressSettingsForm essf = new RalleNix.Forms.ExpressSettingsForm();
			essf.ShowDialog();

			CommandBar.Visible			= ExpressSettings.ShowToolbar;

			this.Activate();
		}

		private void menuItemAbout_Click(object sender, System.EventArgs e)
		{
			RalleNix.Forms.AboutForm af = new RalleNix.Forms.AboutForm();
			af.ShowDialog();

			this.Activate();
		}

		/// <summary>
		/// With zero accounts a message is shown and nothing is sent. With one account it is used
		/// directly. With more, the user picks one, and cancelling the picker aborts.
		/// </summary>
		private void menuEMailStory_Click(object sender, System.EventArgs e)
		{
			RalleNix.Data.NewsItem item = storyHandler.Story;

			// Validate the Accounts List
			System.Collections.Generic.List<RalleNix.Data.OutlookAccount> Accounts = RalleNix.Miscellaneous.Utility.GetEMailAccounts();
			if(Accounts.Count == 0)
			{
				MessageBox.Show("There are no active E-Mail Accounts.", "Pocket Express");
				return;
			}

			string AccountName = string.Empty;
			if(Accounts.Count == 1)
			{
				AccountName		= Accounts[0].Name;
			}
			else
			{
				// Show Accounts List
				RalleNix.Forms.OutlookAccountsForm OAForm = new RalleNix.Forms.OutlookAccountsForm();
				if(OAForm.ShowDialog() != DialogResult.OK) 
				{
					this.Activate();
					return;
				}
				AccountName		= OAForm.AccountName;

				this.Activate();
			}


			RalleNix.Forms.OutlookEMailForm eForm = new RalleNix.Forms.OutlookEMailForm();
			if(eForm.ShowDialog() == DialogResult.OK)
			{
				// Sends the title, story text and any image already fetched from the chosen
				// account to the address typed in the mail form.
				RalleNix.Miscellaneous.Utility.EMail(AccountName, eForm.rfTo.StrFieldValue, item.Title, item.Story, item.NewsImage);
			}

			this.Activate();
		}
		#region    Synchronization Initialization
		/// <summary>
		/// Only the Entry view adds a request item. In the Story view the item count stays 0, so no
		/// progress control is created.
		/// </summary>
		private void menuItemUpdate_Click(object sender, System.EventArgs e)
		{
			if(ProxyControl != null) return;

			SupercallProxyServer supercallServer = new SupercallProxyServer();
			if(supercallServer != null)
			{
				switch(ViewType)
				{
					case ViewTypes.Entry:
						supercallServer.Items.Add(new SupercallWeirdNews());
						break;
				}
						
				if(supercallServer.Items.Count > 0)
				{
					ProxyControl = new RalleNix.Server.ProxyServerProgressControl(supercallServer);
					if(ProxyControl != null)
					{
						ProxyControl.ProxyRequestCompleted +=new RalleNix.Server.ProxyRequestCompleted(control_ProxyRequestCompleted);
						ProxyControl.Dock = DockStyle.Bottom;
						this.Controls.Add(ProxyControl);
					}
				}
			}
				
		}

		private void InvalidateAll()
		{
			rlStories.Invalidate();
			storyViewer.Invalidate();
		}

		/// <summary>
		/// Follows the same teardown order as the other completion handlers, then processes the
		/// response and repaints both the list and the viewer.
		/// </summary>
		private void control_ProxyRequestCompleted(object sender)
		{
			RalleNix.Server.Supercall.SupercallProxyServer ProxyServer = (RalleNix.Server.Supercall.SupercallProxyServer)ProxyControl.ProxyServer;

			this.Controls.Remove(ProxyControl);
			ProxyControl.Dispose();
			ProxyControl = null;

			ProxyServer.ProcessResponse();

			InvalidateAll();
		}
		#endregion

		/// <summary>
		/// The view is reset to Entry before the base close, so the Closing handler doesn't cancel
		/// it.
		/// </summary>
		public override void CloseEx()
		{
			SetViewType(ViewTypes.Entry);

			base.CloseEx();
		}

		/// <summary>
		/// Cancels by default. From Entry the close proceeds and the settings are saved to the
		/// cache. From Story the form only returns to the list.
		/// </summary>
		private void WeirdNewsMainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel		= true;

			if(ViewType == ViewTypes.Entry)
			{
				e.Cancel		= false;

				RalleNix.Data.WeirdNewsSettings.SaveToCache();
			}
			else if(ViewType == ViewTypes.Story)
			{
				SetViewType(ViewTypes.Entry);
				e.Cancel		= true;
			}
		}

		private void menuItemHelp_WeirdNews_Click(object sender, System.EventArgs e)
		{
			RalleNix.Miscellaneous.Utility.ShowHelp("newsoftheweird.htm");
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region    Form Designer Generated Code
		/// <summary>
		/// The positions given here for rlStories and storyViewer are replaced by the Fill docking
		/// set in the constructor.
		/// </summary>
		private void InitializeComponent()
		{
            this.CommandBar = new RalleNix.Controls.TuxedoCommandBar();
            this.storyViewer = new RalleNix.Controls.StoryViewerControl();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItemUpdate = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItemMarkAllRead = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuItemPageOne = new System.Windows.Forms.MenuItem();
            this.menuItemAbout = new System.Windows.Forms.MenuItem();
            this.menuItemHelp_WeirdNews = new System.Windows.Forms.MenuItem();
            this.mainMenuStory = new System.Windows.Forms.MainMenu();
            this.menuBack = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.menuFullStory = new System.Windows.Forms.MenuItem();
            this.menuNewsImage = new System.Windows.Forms.MenuItem();
            this.menuEMailStory = new System.Windows.Forms.MenuItem();
            this.menuItem9 = new System.Windows.Forms.MenuItem();
            this.menuPageOne2 = new System.Windows.Forms.MenuItem();
            this.rlStories = new RalleNix.Controls.RenderedListControl();
            this.tuxedoTitleBar1 = new RalleNix.Controls.TuxedoTitleBar();
            this.SuspendLayout();
            // 
            // CommandBar
            // 
            this.CommandBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.CommandBar.Location = new System.Drawing.Point(0, 270);
            this.CommandBar.Name = "CommandBar";
            this.CommandBar.Size = new System.Drawing.Size(240, 24);
            this.CommandBar.TabIndex = 1;
            this.CommandBar.Text = "tuxedoCommandBar1";
            // 
            // storyViewer
            // 
            this.storyViewer.Location = new System.Drawing.Point(0, 102);
            this.storyViewer.Name = "storyViewer";
            this.storyViewer.Size = new System.Drawing.Size(111, 66);
            this.storyViewer.TabIndex = 3;
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItemUpdate);
            this.mainMenu1.MenuItems.Add(this.menuItem2);
            // 
            // menuItemUpdate
            // 
            this.menuItemUpdate.Text = "Update";
            this.menuItemUpdate.Click += new System.EventHandler(this.menuItemUpdate_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.MenuItems.Add(this.menuItemMarkAllRead);
            this.menuItem2.MenuItems.Add(this.menuItem4);
            this.menuItem2.MenuItems.Add(this.menuItemPageOne);
            this.menuItem2.MenuItems.Add(this.menuItemAbout);
            this.menuItem2.MenuItems.Add(this.menuItemHelp_WeirdNews);
            this.menuItem2.Text = "Menu";
            // 
            // menuItemMarkAllRead
            // 
            this.menuItemMarkAllRead.Text = "Mark All Read";
            this.menuItemMarkAllRead.Click += new System.EventHandler(this.menuItemMarkAllRead_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Text = "-";
            // 
            // menuItemPageOne
            // 
            this.menuItemPageOne.Text = "Extras";
            this.menuItemPageOne.Click += new System.EventHandler(this.menuItemPageOne_Click);
            // 
            // menuItemAbout
            // 
            this.menuItemAbout.Text = "About Express";
            this.menuItemAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
            // 
            // menuItemHelp_WeirdNews
            // 
            this.menuItemHelp_WeirdNews.Text = "Help";
            this.menuItemHelp_WeirdNews.Click += new System.EventHandler(this.menuItemHelp_WeirdNews_Click);
            // 
            // mainMenuStory
            // 
            this.mainMenuStory.MenuItems.Add(this.menuBack);
            this.mainMenuStory.MenuItems.Add(this.menuItem7);
            // 
            // menuBack
            // 
            this.menuBack.Text = "Done";
            this.menuBack.Click += new System.EventHandler(this.menuBack_Click);
            // 
            // menuItem7
            // 
            this.menuItem7.MenuItems.Add(this.menuFullStory);
            this.menuItem7.MenuItems.Add(this.menuNewsImage);
            this.menuItem7.MenuItems.Add(this.menuEMailStory);
            this.menuItem7.MenuItems.Add(this.menuItem9);
            this.menuItem7.MenuItems.Add(this.menuPageOne2);
            this.menuItem7.Text = "Menu";
            // 
            // menuFullStory
            // 
            this.menuFullStory.Text = "Full Story";
            this.menuFullStory.Click += new System.EventHandler(this.menuFullStory_Click);
            // 
            // menuNewsImage
            // 
            this.menuNewsImage.Text = "News Image";
            this.menuNewsImage.Click += new System.EventHandler(this.menuNewsImage_Click);
            // 
            // menuEMailStory
            // 
            this.menuEMailStory.Text = "E-Mail Story";
            this.menuEMailStory.Click += new System.EventHandler(this.menuEMailStory_Click);
            // 
            // menuItem9
            // 
            this.menuItem9.Text = "-";
            // 
            // menuPageOne2
            // 
            this.menuPageOne2.Text = "Extras";
            this.menuPageOne2.Click += new System.EventHandler(this.menuItemPageOne_Click);
            // 
            // rlStories
            // 
            this.rlStories.Location = new System.Drawing.Point(4, 37);
            this.rlStories.Name = "rlStories";
            this.rlStories.Size = new System.Drawing.Size(107, 59);
            this.rlStories.TabIndex = 4;
            // 
            // tuxedoTitleBar1
            // 
            this.tuxedoTitleBar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tuxedoTitleBar1.Location = new System.Drawing.Point(0, 0);
            this.tuxedoTitleBar1.Name = "tuxedoTitleBar1";
            this.tuxedoTitleBar1.Size = new System.Drawing.Size(240, 30);
            this.tuxedoTitleBar1.TabIndex = 5;
            // 
            // WeirdNewsMainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.rlStories);
            this.Controls.Add(this.storyViewer);
            this.Controls.Add(this.CommandBar);
            this.Controls.Add(this.tuxedoTitleBar1);
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "WeirdNewsMainForm";
            this.Text = "News of the Weird";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.WeirdNewsMainForm_Closing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.WeirdNewsMainForm_KeyDown);
            this.Load += new System.EventHandler(this.WeirdNewsMainForm_Load);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
