/*
 * A Windows Forms screen that lists Dear Abby stories and lets the user open one in a story
 * viewer, fetch its full text or image, e-mail it, or refresh the list. Both views share one form:
 * SetViewType hides everything, swaps the main menu and rebuilds the command bar, and the
 * ActiveControl property moves keyboard focus between the list, the viewer and the command bar.
 * Command bar clicks are routed by ID to the same handlers the menus use. Each network request
 * runs through a ProxyServerProgressControl docked at the bottom, and the field holding it doubles
 * as a busy flag. Closing from story view returns to the list, while closing from the list saves
 * the settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using RalleNix.Controls;
using RalleNix.Data;
using RalleNix.Forms;
using RalleNix.Handler_Support;
using RalleNix.Interfaces;
using RalleNix.Server;
using RalleNix.Server.Supercall;

namespace Extras.Forms {
		public class DearAbbyMainForm : RalleNix.Forms.BaseForm {
				
				/// <summary>
				/// Entry is the story list and Story is the single-story viewer; ViewType records
				/// which one SetViewType last showed.
				/// </summary>
				public enum ViewTypes { Entry, Story }
				
				/// <summary>
				/// IDs that CommandBar_CommandBarItemClicked maps back to menu handlers, so each ID
				/// must stay distinct.
				/// </summary>
				const int CMDBAR_PAGEONE = 1;
				const int CMDBAR_UPDATE = 2;
				const int CMDBAR_SETTINGS = 3;
				const int CMDBAR_BACK = 4;
				const int CMDBAR_FULLSTORY = 5;
				const int CMDBAR_MAILSTORY = 6;
				const int CMDBAR_GETIMAGE = 7;		
				
				/// <summary>
				/// Whichever of rlStories, storyViewer or CommandBar currently receives arrow and
				/// Return keys.
				/// </summary>
				protected ISupportTabbing activeControl;
				/// <summary>
				/// handler feeds rlStories with the category and story list; storyHandler carries
				/// the selected story into storyViewer.
				/// </summary>
				RalleNix.Handler_Support.StoryListHandler handler;
				RalleNix.Handler_Support.StoryHandler storyHandler = new RalleNix.Handler_Support.StoryHandler();
				
				/// <summary>
				/// The setter tells the old control to drop focus before the new one takes it; the
				/// new value must not be null, since SetFocus is called on it.
				/// </summary>
				protected RalleNix.Interfaces.ISupportTabbing ActiveControl {
						get {
								return activeControl;
						}
						set {
								if (activeControl != null)
										activeControl.LoseFocus();
								activeControl = value;
								activeControl.SetFocus();
						}
				}
				
				/// <summary>
				/// Assigned last in SetViewType and read by the Closing, Update and key handlers to
				/// decide what to do.
				/// </summary>
				public ViewTypes ViewType;
				
				/// <summary>
				/// Non-null while a request is running; the full story, image and update handlers
				/// return early in that case, so only one of those requests runs at a time.
				/// </summary>
				private RalleNix.Server.ProxyServerProgressControl ProxyControl;
				private IContainer components;
				private MainMenu mainMenu1;
				private RalleNix.Controls.TuxedoTitleBar tuxedoTitleBar1;
				private RalleNix.Controls.RenderedListControl rlStories;
				private RalleNix.Controls.TuxedoCommandBar CommandBar;
				private RalleNix.Controls.StoryViewerControl storyViewer;
				private MainMenu mainMenuStory;
				private MenuItem menuBack;
				private MenuItem menuItem7;
				private MenuItem menuFullStory;
				private MenuItem menuNewsImage;
				private MenuItem menuEMailStory;
				private MenuItem menuItem9;
				private MenuItem menuPageOne2;
		private MenuItem menuItemUpdate;
		private MenuItem menuItem2;
		private MenuItem menuItemMarkAllRead;
		private MenuItem menuItem4;
		private MenuItem menuItemPageOne;
		private MenuItem menuItemAbout;
		private MenuItem menuItemHelp_DearAbby;
				
				public DearAbbyMainForm() {
						
						InitializeComponent();
						// Must follow InitializeComponent, because rlStories only exists after the
						// designer code has created it.
						handler = new RalleNix.Handler_Support.StoryListHandler(rlStories);
						
						RalleNix.Miscellaneous.Utility.InitializeImageManager("extras");
						menuItemAbout.Text = "About Express";
						_ = RalleNix.Data.DearAbbySettings.Instance; // loads the settings from the cache		
						
						rlStories.ListItemSelected += new RalleNix.Controls.ListItemSelected(rlStories_ListItemSelected);
						
						// The list and the viewer both fill the client area; SetViewType keeps at
						// most one of them visible.
						rlStories.SupportRenderedListHandler = handler;
						rlStories.Dock = DockStyle.Fill;
						storyViewer.Dock = DockStyle.Fill;
						
						// Updated commandbar
						CommandBar.CommandBarItemClicked += new RalleNix.Controls.CommandBarItemClicked(CommandBar_CommandBarItemClicked);
						RalleNix.Miscellaneous.Utility.InitializeTitleBarCommandBar(tuxedoTitleBar1, CommandBar, this, "Dear Abby");
				}
				
				private void DearAbbyMainForm_Load(object sender, System.EventArgs e) {
						// Waits on the image loader under the same "extras" key the constructor
						// started, before the category item names its large and small images.
						RalleNix.Miscellaneous.Utility.WaitForImageLoadThread("extras");
						
						// The category has to be set before SetViewType, because the list view
						// reads stories through this handler.
						handler.CategoryItem = new RalleNix.Data.CategoryItem("Dear Abby", "extras_dearabby_large", "extras_dearabby_small", "DEARABBY");
						
						// Set everything to the news view
						SetViewType(ViewTypes.Entry);
						RalleNix.Miscellaneous.Utility.AddMenuHack(this);
				}
				
				private void CommandBar_CommandBarItemClicked(object sender, TuxedoCommandBarEventArgs e) {
						
						// IDs that match no case are ignored.
						switch (e.Item.ID) {
								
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
										menuNewsImage_Click(this, new EventArgs());
										break;
						}
				}
				
				private void rlStories_ListItemSelected(object sender, RalleNix.Controls.RenderedListEventArgs e) {
						// The story is looked up by the list's selected index and must be stored
						// before SetViewType, whose story branch reads storyHandler.Story to build
						// the menus.
						storyHandler.Category = handler.CategoryItem;
						storyHandler.Story = handler.Stories[e.SelectedIndex];
						
						SetViewType(ViewTypes.Story);
				}
				
				/// <summary>
				/// Used by the key handler to hand focus back from the command bar to the control
				/// of the current view.
				/// </summary>
				public void SetActiveControlByViewType() {
						switch (ViewType) {
								
								case ViewTypes.Entry:
										ActiveControl = rlStories;
										break;
								
								case ViewTypes.Story:
										ActiveControl = storyViewer;
										break;
						}
				}
				
				public void SetViewType(ViewTypes NewLocation) {
						
						// Hide all the controls
						rlStories.Visible = false;
						// Everything is hidden and the bar emptied first, so each branch only has
						// to show and add what its own view needs.
						storyViewer.Visible = false;
						CommandBar.Visible = false;
						CommandBar.CmdBarItems.Clear();
						
						// Show the 'right' one
						switch (NewLocation) {
								
								// Now switch the menu and add the appropriate commandbar items
								case ViewTypes.Entry:
										
										base.Menu = mainMenu1;
										CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem("Extras", CMDBAR_PAGEONE));
										CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem("Update", CMDBAR_UPDATE));
										
										CommandBar.Visible = RalleNix.Data.ExpressSettings.ShowToolbar;
										
										// The list is reloaded from the shared proxy on every
										// return to the list, so stories fetched by an update
										// appear.
										handler.Stories = RalleNix.Data.DearAbbySettings.Instance.ProxyUClick.Stories;
										// Resets the viewer's vertical scroll so the next story
										// opens at the top.
										storyViewer.AutoScrollPosition = new Point(storyViewer.AutoScrollPosition.X, 0);
										ActiveControl = rlStories;
										rlStories.Visible = true;
										
										break;
								
								case ViewTypes.Story:
										
										base.Menu = mainMenuStory;
										
										// In story view the command bar items and their visibility
										// are set by ManageStoryViewerMenu instead of here.
										ManageStoryViewerMenu();
										
										storyViewer.SupportStoryViewer = storyHandler;
										ActiveControl = storyViewer;
										storyViewer.Visible = true;
										
										break;
						}
						
						// Until this line ViewType still holds the previous view.
						ViewType = NewLocation;
				}
				
				/// <summary>
				/// Full Story is enabled only for a summary, and News Image only when HasImage is
				/// 'Y'. Example: Summary true with HasImage 'N' enables Full Story, disables News
				/// Image and shows Back, Full, Mail, Extras. A non-summary story without an image
				/// gets just Back, Mail, Extras.
				/// </summary>
				private void ManageStoryViewerMenu() {
						
						CommandBar.CmdBarItems.Clear();
						
						// Handle the summary and non-summary menu and commandbar items.
						if (storyHandler.Story.Summary == true) {
								if (storyHandler.Story.HasImage == 'Y') {
										menuFullStory.Enabled = true;
										menuNewsImage.Enabled = true;
										
										CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem("Back", CMDBAR_BACK));
										CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem("Full", CMDBAR_FULLSTORY));
										CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem("Mail", CMDBAR_MAILSTORY));
										CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem("Image", CMDBAR_GETIMAGE));
								} else {
										menuFullStory.Enabled = true;
										menuNewsImage.Enabled = false;
										
										CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem("Back", CMDBAR_BACK));
										CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem("Full", CMDBAR_FULLSTORY));
										CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem("Mail", CMDBAR_MAILSTORY));
										CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem("Extras", CMDBAR_PAGEONE));
								}								
						} else {
								menuFullStory.Enabled = false;
								if (storyHandler.Story.HasImage == 'Y') {
										menuNewsImage.Enabled = true;
										
										CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem("Back", CMDBAR_BACK));
										CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem("Mail", CMDBAR_MAILSTORY));
										CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem("Image", CMDBAR_GETIMAGE));
										CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem("Extras", CMDBAR_PAGEONE));
								} else {
										menuNewsImage.Enabled = false;
										
										CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem("Back", CMDBAR_BACK));
										CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem("Mail", CMDBAR_MAILSTORY));
										CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem("Extras", CMDBAR_PAGEONE));
								}
						}
						
						// The bar is shown only when the toolbar setting is on, after its items
						// are in place.
						this.CommandBar.Visible = RalleNix.Data.ExpressSettings.ShowToolbar;
				}
				
				private void menuBack_Click(object sender, System.EventArgs e) {
						// In story view the Closing handler cancels this close and returns to the
						// list, so the button acts as back.
						this.Close();
				}
				
				private void menuFullStory_Click(object sender, System.EventArgs e) {
						
						if (ProxyControl != null)
								return;
						
						// Names the story whose full text the shared proxy should fetch before the
						// progress control is built around that proxy.
						RalleNix.Data.DearAbbySettings.Instance.ProxyUClick.FullStoryItem = storyHandler.Story;
						ProxyControl = new RalleNix.Server.ProxyServerProgressControl(RalleNix.Data.DearAbbySettings.Instance.ProxyUClick);
						
						if (ProxyControl != null) {
								ProxyControl.ProxyRequestCompleted += new RalleNix.Server.ProxyRequestCompleted(ProxyControl_ProxyRequestCompleted_FullStory);
								ProxyControl.Dock = DockStyle.Bottom;
								this.Controls.Add(ProxyControl);
						}						
				}
				
				void ProxyControl_ProxyRequestCompleted_FullStory(object sender) {
						// The server is read before the control is disposed; nulling ProxyControl
						// allows the next request.
						NewsProxyServer server = (NewsProxyServer)(ProxyControl.ProxyServer);
						this.Controls.Remove(ProxyControl);
						ProxyControl.Dispose();
						ProxyControl = null;
						
						// Apply data
						server.ApplyData();
								
						// Now update the supporter
						storyViewer.SupportStoryViewer = storyHandler;
						
						// Now redraw and handle the menu and commandbar
						storyViewer.Invalidate();
						
						// The user may have left story view while the request ran, and the list
						// view's command bar must then stay as it is.
						if (ViewType == ViewTypes.Story)
								ManageStoryViewerMenu();
				}
				
				private void menuNewsImage_Click(object sender, System.EventArgs e) {
						
						if (ProxyControl != null)
								return;
						
						// A story whose image is already loaded is shown at once with no request.
						if (storyHandler.Story.NewsImage == null) {
								RalleNix.Data.DearAbbySettings.Instance.ProxyUClick.ImageItem = storyHandler.Story;
								
								ProxyControl = new RalleNix.Server.ProxyServerProgressControl(RalleNix.Data.DearAbbySettings.Instance.ProxyUClick);
								if (ProxyControl != null) {
										ProxyControl.ProxyRequestCompleted += new RalleNix.Server.ProxyRequestCompleted(ProxyControl_ProxyRequestCompleted_NewsImage);
										ProxyControl.Dock = DockStyle.Bottom;
										this.Controls.Add(ProxyControl);									
								}
						} else {
								ShowNewsImage(storyHandler.Story);
						}
				}
				
				void ProxyControl_ProxyRequestCompleted_NewsImage(object sender) {
						NewsProxyServer server = (NewsProxyServer)(ProxyControl.ProxyServer);
						// The item is taken from the server, so the image shown is the one that
						// was requested.
						RalleNix.Data.NewsItem Item = server.Item;
						this.Controls.Remove(ProxyControl);
						ProxyControl.Dispose();
						ProxyControl = null;
						
						server.ApplyData();
						ShowNewsImage(Item);
				}
				
				void ShowNewsImage(RalleNix.Data.NewsItem item) {
						// Nothing is shown if the image is still null after a fetch.
						if (item.NewsImage != null) {
								RalleNix.Forms.ImageViewerForm imageViewer = new RalleNix.Forms.ImageViewerForm();
								
								imageViewer.Image = item.NewsImage;
								imageViewer.ShowDialog();
								// Brings this form back to the front after the modal viewer
								// closes.
								this.Activate();
						}
				}
				
				private void DearAbbyMainForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
						
						// KeyPreview is set, so the form sees these keys before its child
						// controls. A false result from a Move method means the control could not
						// move that way; Up or Left then return focus from the command bar to the
						// view's control.
						if (e.KeyCode == System.Windows.Forms.Keys.Up) {
								bool ret = ActiveControl.MoveUp();
								
								if (ret == false) {
										if (ActiveControl == CommandBar)
												SetActiveControlByViewType();
								}
						} 
						
						if (e.KeyCode == System.Windows.Forms.Keys.Down) {
								
								bool ret = ActiveControl.MoveDown();
								
								if (ret == false) {
										// Down or Right past the edge of the list or viewer moves
										// focus onto the command bar.
										if (ActiveControl != CommandBar)
												ActiveControl = CommandBar;
								}
						} 
						
						if (e.KeyCode == System.Windows.Forms.Keys.Left) {
								bool ret = ActiveControl.MoveLeft(false);
								
								if (ret == false) {
										if (ActiveControl == CommandBar)
												SetActiveControlByViewType();
								}
						} 
						
						if (e.KeyCode == System.Windows.Forms.Keys.Right) {
								bool ret = ActiveControl.MoveRight(false);
								
								if (ret == false) {
										if (ActiveControl != CommandBar)
												ActiveControl = CommandBar;
								}
						}	
						
						if (e.KeyCode == System.Windows.Forms.Keys.Return) {
								ActiveControl.Action();
						} 
				}
				
				private void menuItemMarkAllRead_Click(object sender, System.EventArgs e) {
						// Marks every story held by the shared proxy, then repaints the list so
						// the read state shows.
						foreach (RalleNix.Data.NewsItem item in RalleNix.Data.DearAbbySettings.Instance.ProxyUClick.Stories)
								item.ReadStory = true;
						rlStories.Invalidate();
				}
				
				private void menuItemPageOne_Click(object sender, System.EventArgs e) {
						// Switching to the list first means the Closing handler lets this close
						// through and saves the settings.
						SetViewType(ViewTypes.Entry);
						this.Close();
				}
				
				private void menuItemExpressSettings_Click(object sender, System.EventArgs e) {
						RalleNix.Forms.ExpressSettingsForm Settings = new RalleNix.Forms.ExpressSettingsForm();
						Settings.ShowDialog();
						
						// The dialog may have switched the toolbar setting, so the bar's
						// visibility is applied again.
						this.CommandBar.Visible = RalleNix.Data.ExpressSettings.ShowToolbar;
						this.Activate();
				}
				
				private void menuItemAbout_Click(object sender, System.EventArgs e) {
						RalleNix.Forms.AboutForm form = new RalleNix.Forms.AboutForm();
						
						form.ShowDialog();
						this.Activate();
				}
				
				private void menuItemUpdate_Click(object sender, System.EventArgs e) {
						
						if (ProxyControl != null)
								return;
						
						RalleNix.Server.Supercall.SupercallProxyServer supercall = new RalleNix.Server.Supercall.SupercallProxyServer();
						
						if (supercall != null) {
								// Only the list view adds an update item; in story view Items
								// stays empty and no request starts.
								switch (ViewType) {
										case ViewTypes.Entry:
												supercall.Items.Add(new RalleNix.Server.Supercall.SupercallDearAbby());
												break;
								}
								
								if (supercall.Items.Count > 0) {
										ProxyControl = new RalleNix.Server.ProxyServerProgressControl(supercall);
										if (ProxyControl != null) {
												ProxyControl.ProxyRequestCompleted += new RalleNix.Server.ProxyRequestCompleted(control_ProxyRequestCompleted);
												ProxyControl.Dock = DockStyle.Bottom;
												this.Controls.Add(ProxyControl);										
										}
								}
						}
				}
				
				private void InvalidateAll() {
						this.rlStories.Invalidate();
						this.storyViewer.Invalidate();
				}
				
				void control_ProxyRequestCompleted(object sender) {
						// Taken before the control is disposed, then the response is processed and
						// both views repainted.
						RalleNix.Server.Supercall.SupercallProxyServer server = (RalleNix.Server.Supercall.SupercallProxyServer)(ProxyControl.ProxyServer);
						this.Controls.Remove(ProxyControl);
						ProxyControl.Dispose();
						ProxyControl = null;
						
						server.ProcessResponse();
						InvalidateAll();
				}
				
				public override void CloseEx() {
						// Forcing the list view first makes the Closing handler allow the close.
						SetViewType(ViewTypes.Entry);
						base.CloseEx();
				}
				
				private void DearAbbyMainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
						
						// Cancel is the default; only the list view lets the form close.
						e.Cancel = true;
						
						switch (ViewType) {
								
								// Allow the app to be closed
								case ViewTypes.Entry:
										e.Cancel = false;
										// Settings are written to the cache only on a real close.
										RalleNix.Data.DearAbbySettings.SaveToCache();
										break;
								
								case ViewTypes.Story:
										// From a story, a close request just returns to the list.
										SetViewType(ViewTypes.Entry);
										break;
						}
				}
				
				private void menuEMailStory_Click(object sender, System.EventArgs e) {
						RalleNix.Data.NewsItem Item = storyHandler.Story;
						List<RalleNix.Data.OutlookAccount> accounts = RalleNix.Miscellaneous.Utility.GetEMailAccounts();
						
						// With no account a message is shown; with exactly one it is used
						// directly; with more the user picks one, and cancelling stops the mail.
						if (accounts.Count == 0) {
								MessageBox.Show("There are no active E-Mail Accounts.", "Pocket Express");
								return;
						}

						string acct = string.Empty;

						if (accounts.Count == 1)
								acct = accounts[0].Name;
						else {
								RalleNix.Forms.OutlookAccountsForm emailform = new RalleNix.Forms.OutlookAccountsForm();
								if (emailform.ShowDialog() != DialogResult.OK) {
										this.Activate();
										return;
								}
								acct = emailform.AccountName;
								this.Activate();
						}
						
						RalleNix.Forms.OutlookEMailForm AddressForm = new RalleNix.Forms.OutlookEMailForm();
										
						if (AddressForm.ShowDialog() == DialogResult.OK) {
								// Sends the title, story text and image; the image is whatever the
								// item holds and may not have been fetched yet.
								RalleNix.Miscellaneous.Utility.EMail(acct, AddressForm.rfTo.StrFieldValue, Item.Title, Item.Story, Item.NewsImage);
						}
						
						this.Activate();
				}
		
		private void menuItemHelp_DearAbby_Click(object sender, System.EventArgs e) {
			RalleNix.Miscellaneous.Utility.ShowHelp("dearabby.htm");						
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			// Only managed disposal releases the designer components; the base class is disposed
			// in both cases.
			if (disposing) {
				if (components != null) 
					components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItemUpdate = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItemMarkAllRead = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItemPageOne = new System.Windows.Forms.MenuItem();
			this.menuItemAbout = new System.Windows.Forms.MenuItem();
			this.menuItemHelp_DearAbby = new System.Windows.Forms.MenuItem();
			this.mainMenuStory = new System.Windows.Forms.MainMenu();
			this.menuBack = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuFullStory = new System.Windows.Forms.MenuItem();
			this.menuNewsImage = new System.Windows.Forms.MenuItem();
			this.menuEMailStory = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuPageOne2 = new System.Windows.Forms.MenuItem();
			this.storyViewer = new RalleNix.Controls.StoryViewerControl();
			this.rlStories = new RalleNix.Controls.RenderedListControl();
			this.CommandBar = new RalleNix.Controls.TuxedoCommandBar();
			this.tuxedoTitleBar1 = new RalleNix.Controls.TuxedoTitleBar();
			this.SuspendLayout();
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
			this.menuItem2.MenuItems.Add(this.menuItemHelp_DearAbby);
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
			// menuItemHelp_DearAbby
			// 
			this.menuItemHelp_DearAbby.Text = "Help";
			this.menuItemHelp_DearAbby.Click += new System.EventHandler(this.menuItemHelp_DearAbby_Click);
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
			// storyViewer
			// 
			this.storyViewer.Location = new System.Drawing.Point(3, 108);
			this.storyViewer.Name = "storyViewer";
			this.storyViewer.Size = new System.Drawing.Size(92, 60);
			this.storyViewer.TabIndex = 3;
			// 
			// rlStories
			// 
			this.rlStories.Location = new System.Drawing.Point(3, 48);
			this.rlStories.Name = "rlStories";
			this.rlStories.Size = new System.Drawing.Size(92, 54);
			this.rlStories.TabIndex = 1;
			// 
			// CommandBar
			// 
			this.CommandBar.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.CommandBar.Location = new System.Drawing.Point(0, 270);
			this.CommandBar.Name = "CommandBar";
			this.CommandBar.Size = new System.Drawing.Size(240, 24);
			this.CommandBar.TabIndex = 2;
			this.CommandBar.Text = "tuxedoCommandBar1";
			// 
			// tuxedoTitleBar1
			// 
			this.tuxedoTitleBar1.Dock = System.Windows.Forms.DockStyle.Top;
			this.tuxedoTitleBar1.Location = new System.Drawing.Point(0, 0);
			this.tuxedoTitleBar1.Name = "tuxedoTitleBar1";
			this.tuxedoTitleBar1.Size = new System.Drawing.Size(240, 30);
			this.tuxedoTitleBar1.TabIndex = 0;
			// 
			// DearAbbyMainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.Controls.Add(this.storyViewer);
			this.Controls.Add(this.rlStories);
			this.Controls.Add(this.CommandBar);
			this.Controls.Add(this.tuxedoTitleBar1);
			this.KeyPreview = true;
			this.Location = new System.Drawing.Point(0, 0);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "DearAbbyMainForm";
			this.Text = "Dear Abby";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.DearAbbyMainForm_Closing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DearAbbyMainForm_KeyDown);
			this.Load += new System.EventHandler(this.DearAbbyMainForm_Load);
			this.ResumeLayout(false);

		}
		#endregion
		
	}
}
