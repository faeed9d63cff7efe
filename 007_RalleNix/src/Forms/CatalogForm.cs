/*
 * A catalog browser that shows category tiles, an item list, item details and an item image inside
 * one form, switching between them rather than opening new forms. SetViewType hides every view,
 * rebuilds the menu and command bar for the chosen one, moves focus and records ViewType, while
 * EntryType keeps the view the form was opened at. The Closing handler uses both to step back one
 * view per close request, and only lets the form close from the entry view or after Extras is
 * chosen. Catalog updates and image downloads share one ProxyServerProgressControl in
 * ProxyControl; while it is set, new requests are ignored and closing from the entry view is
 * cancelled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using RalleNix.Handler_Support;
using RalleNix.Miscellaneous;
using RalleNix.Server;
using RalleNix.Data;
using RalleNix.Controls;
using RalleNix.Interfaces;

namespace RalleNix.Forms {
	public partial class CatalogForm : RalleNix.Forms.BaseForm {
		/// <summary>
		/// IDs given to command bar items in SetViewType and dispatched by
		/// CommandBar_CommandBarItemClicked; several views reuse the same IDs.
		/// </summary>
		private const int CMDBAR_BACK   = 1;
		private const int CMDBAR_UPDATE = 2;
		private const int CMDBAR_BUY    = 3;
		private const int CMDBAR_IMAGE  = 4;
		private const int CMDBAR_EXTRAS = 5;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenuCatalog;
		private RalleNix.Controls.TuxedoTitleBar tuxedoTitleBar1;
		private RalleNix.Controls.TuxedoCommandBar CommandBar;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.MenuItem menuBuy;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuBack;
		private System.Windows.Forms.MenuItem menuUpdate;
		private RalleNix.Controls.RenderedListControl rlCatalog;
		private RalleNix.Controls.CatalogItemViewerControl viewerDetail;
		private System.Windows.Forms.MainMenu mainMenuDetail;
		private System.Windows.Forms.MenuItem menuBuyDetail;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuImage;
		private System.Windows.Forms.MenuItem menuExtras;
		private RalleNix.Controls.CatalogImageViewer viewerImage;
		private System.Windows.Forms.MainMenu mainMenuImage;
		private System.Windows.Forms.MenuItem menuBuyImage;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItem9;
		/// <summary>
		/// Feeds rlCategories; its Items are filled per tile in Load and refreshed by
		/// InvalidateAll.
		/// </summary>
		private CatalogCategoryHandler catalogCategoryHandler = new CatalogCategoryHandler();
		/// <summary>
		/// Feeds rlCatalog and holds the selected list item that the Buy and Image actions read
		/// when the form was not entered at Detail.
		/// </summary>
		private CatalogItemHandler catalogItemHandler = new CatalogItemHandler();
		private RalleNix.Controls.RenderedListControl rlCategories;
		private RalleNix.Controls.TitleBar TitleBar;
		private System.Windows.Forms.MenuItem menuItem_Help;
		private System.Windows.Forms.MenuItem menuItem_HelpDetails;
		private System.Windows.Forms.MainMenu mainMenuTiles;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.MenuItem menuItemBack;
		private System.Windows.Forms.MenuItem menuItem13;
		private System.Windows.Forms.MenuItem menuItem14;

		/// <summary>
		/// Backing field for ActiveControl; it stays null until the first SetViewType or
		/// SetActiveControlByViewType call assigns a control.
		/// </summary>
		protected ISupportTabbing activeControl;

		/// <summary>
		/// ViewType is the view currently shown, EntryType the view the form opened at;
		/// CatalogForm_Closing compares the two to decide whether to step back or close.
		/// </summary>
		public CatalogForm.ViewTypes ViewType;
		public CatalogForm.ViewTypes EntryType;

		/// <summary>
		/// Set in Load only for the three tile entries and shown as the title when a tile view is
		/// laid out.
		/// </summary>
		private string CategoryTitle = string.Empty;

		/// <summary>
		/// Non-null only while an update or image request is running; both completion handlers
		/// dispose it and reset it to null.
		/// </summary>
		private ProxyServerProgressControl ProxyControl;

		/// <summary>
		/// Becomes true once PurchaseForm returns OK.
		/// </summary>
		public bool Purchased = false;

		/// <summary>
		/// The setter calls LoseFocus on the old control, then SetFocus on the new one, so the
		/// assigned value must be non-null.
		/// </summary>
		protected RalleNix.Interfaces.ISupportTabbing ActiveControl {
			get { return activeControl; }

			set {
				if(activeControl != null) {
					activeControl.LoseFocus();
				}

				activeControl = value;

				activeControl.SetFocus();
			}
		}

		/// <summary>
		/// Tile1 to Catalog and Detail and Image have layouts in SetViewType; PageOne and Extras
		/// get none and only steer CatalogForm_Closing toward a real close.
		/// </summary>
		public enum ViewTypes : int {
			Tile1 = 0,
			Tile2,
			Tile3,
			Catalog,
			Detail,
			Image,
			PageOne,
			Extras
		}


		/// <summary>
		/// Initializes the catalog to a view type
		/// </summary>
		/// <param name="viewType"></param>
		public CatalogForm(CatalogForm.ViewTypes viewType) : this(viewType, null) {
			// Runs after the chained constructor, so this help page is set only for forms built
			// from a view type alone.
			HelpURL = "catalog.htm";
		}

		/// <summary>
		/// Initializes the catalog to a category
		/// </summary>
		/// <param name="category"></param>
		public CatalogForm(RalleNix.Data.CatalogCategory category) : this(ViewTypes.Catalog, null) {

			// The chained constructor already set EntryType to Catalog; a null category leaves the
			// item list unloaded and the title unchanged.
			if(category != null) {
				catalogItemHandler.Category = category.ID;
				catalogItemHandler.Items = CatalogSettings.Instance.GetItemsByCategory(category.ID);
				catalogItemHandler.Reset();

				TitleBar.Title = category.Description;

				this.EntryType = ViewTypes.Catalog;
			}
		}

		/// <summary>
		/// Initializes the catalog to point to the specific catalog item
		/// </summary>
		/// <param name="viewType"></param>
		/// <param name="item"></param>
		public CatalogForm(CatalogForm.ViewTypes viewType, RalleNix.Data.CatalogItem item) {
			// InitializeComponent must run first because LocalizeForm and the handler wiring use
			// the controls it creates.
			InitializeComponent();

			LocalizeForm();

			rlCategories.SupportRenderedListHandler = catalogCategoryHandler;
			rlCategories.ListItemSelected += new RalleNix.Controls.ListItemSelected(rlCategories_ListItemSelected);

			rlCatalog.SupportRenderedListHandler = catalogItemHandler;
			rlCatalog.ListItemSelected += new RalleNix.Controls.ListItemSelected(rlCatalog_ListItemSelected);
			rlCatalog.ListItemChanged += new RalleNix.Controls.ListItemChanged(rlCatalog_ListItemChanged);

			// May be null; the Detail and Image layouts read Item.IsFree, so entering at Detail
			// needs a real item.
			this.viewerDetail.Item = item;

			Utility.InitializeTitleBarCommandBar(this.tuxedoTitleBar1, this.CommandBar, this);
			CommandBar.CommandBarItemClicked += new RalleNix.Controls.CommandBarItemClicked(CommandBar_CommandBarItemClicked);

			EntryType = viewType;
		}

		/// <summary>
		/// Initializing the form depends on the view type that was selected before the form was constructed
		/// </summary>
		private void CatalogForm_Load(object sender, System.EventArgs e) {
			string title = Text;

			// Only tile entries load categories here; Catalog entries were loaded by the category
			// constructor.
			switch(EntryType) {
				case ViewTypes.Tile1 :
					catalogCategoryHandler.Items = CatalogSettings.Instance.GetTile1Categories();
					CategoryTitle = "Extras - GAMES";
					break;
				case ViewTypes.Tile2 :
					catalogCategoryHandler.Items = CatalogSettings.Instance.GetTile2Categories();
					CategoryTitle = "Extras - RINGTONES";
					break;
				case ViewTypes.Tile3 :
					catalogCategoryHandler.Items = CatalogSettings.Instance.GetTile3Categories();
					CategoryTitle = "Extras - MORE";
					break;
			}

			// With no categories known at all, an update is started; with categories known but
			// none for this tile, the form shows a message and closes.
			if(catalogCategoryHandler.Items != null) {
				if(CatalogSettings.Instance.Categories.Count == 0) {
					this.menuUpdate_Click(this, null);
				} else if(catalogCategoryHandler.Items.Count == 0) {
					// A one-millisecond timer runs the message and Close after Load returns and
					// the message loop picks up the tick, not inside Load itself.
					System.Windows.Forms.Timer tm = new System.Windows.Forms.Timer();
					tm.Interval = 1;
					tm.Tick += new EventHandler(this.tmCloseForm_Tick);
					tm.Enabled = true;
				}
			}

			SetViewType(EntryType);
			Utility.AddMenuHack(this);
		}

		private void tmCloseForm_Tick(object sender, EventArgs e) {
			System.Windows.Forms.Timer tm = sender as System.Windows.Forms.Timer;
			if(tm != null) {
				// Disabled first so the message and Close happen only once.
				tm.Enabled = false;
				MessageBox.Show("No titles available for this device.");
				this.Close();
			}
		}

		public override void CloseEx() {
			// Resets ViewType to the entry view before delegating, so a Closing pass that follows
			// takes the entry-view branch instead of stepping back one view.
			this.ViewType = this.EntryType;
			base.CloseEx();
		}

		/// <summary>
		/// Before the form closes check to make sure current operations are complete.
		/// </summary>
		private void CatalogForm_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			// Starts cancelled; only the entry-view and Extras branches can clear it. Example
			// entered at Tile1 and browsed to Image: close goes Image to Detail, then Detail to
			// Catalog, then Catalog to Tile1, and the fourth close really closes if no request is
			// running.
			e.Cancel = true;
			switch(this.ViewType) {
				case ViewTypes.PageOne :
				case ViewTypes.Extras :
					if(this.ProxyControl != null) {
						e.Cancel = true;
					} else {
						e.Cancel = false;
					}
					break;
				case ViewTypes.Tile1 :
				case ViewTypes.Tile2 :
				case ViewTypes.Tile3 :
					if(this.ProxyControl != null) {
						e.Cancel = true;
					} else {
						e.Cancel = false;
					}
					break;
				case ViewTypes.Catalog :
					if(this.EntryType == ViewTypes.Catalog) {
						e.Cancel = (this.ProxyControl != null);
					} else {
						SetViewType(EntryType);
					}
					break;
				case ViewTypes.Detail :
					if(this.EntryType == ViewTypes.Detail) {
						e.Cancel = (this.ProxyControl != null);
					} else {
						SetViewType(CatalogForm.ViewTypes.Catalog);
					}
					break;
				case ViewTypes.Image :
					// The Image view always steps back to Detail and never closes the form.
					SetViewType(CatalogForm.ViewTypes.Detail);
					break;
			}
		}

		/// <summary>
		/// Capture Control Key Events (Keyboard)
		/// </summary>
		private void CatalogForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			// Arrow keys first go to the active control; when it cannot move, Down or Right hands
			// focus to the command bar and Up or Left from the command bar returns it to the
			// current view's control. Return runs the active control's action.
			if(e.KeyCode == System.Windows.Forms.Keys.Up) {
				if(!ActiveControl.MoveUp() && ActiveControl == CommandBar) {
					SetActiveControlByViewType();
				}
			} else if(e.KeyCode == System.Windows.Forms.Keys.Down) {
				if(!ActiveControl.MoveDown() && ActiveControl != CommandBar) {
					ActiveControl = CommandBar;
				}
			} else if(e.KeyCode == System.Windows.Forms.Keys.Left) {
				if(!ActiveControl.MoveLeft(false) && ActiveControl == CommandBar) {
					SetActiveControlByViewType();
				}
			} else if(e.KeyCode == System.Windows.Forms.Keys.Right) {
				if(!ActiveControl.MoveRight(false) && ActiveControl != CommandBar) {
					ActiveControl = CommandBar;
				}
			} else if(e.KeyCode == System.Windows.Forms.Keys.Return) {
				ActiveControl.Action();
			}
		}

		/// <summary>
		/// Overwrites the menu texts set by the designer, including the literal "Extras", with
		/// strings from SharedStrings.
		/// </summary>
		private void LocalizeForm() {
			this.menuBuy.Text = SharedStrings.Buy;
			this.menuItem1.Text = SharedStrings.Menu;
			this.menuItemBack.Text = SharedStrings.Back;
			this.menuBack.Text = SharedStrings.Extras;
			this.menuUpdate.Text = SharedStrings.Update;
			this.menuItem_Help.Text = SharedStrings.Help;
			this.menuBuyDetail.Text = SharedStrings.Buy;
			this.menuItem3.Text = SharedStrings.Menu;
			this.menuItem4.Text = SharedStrings.Back;
			this.menuImage.Text = SharedStrings.Image;
			this.menuExtras.Text = SharedStrings.Extras;
			this.menuItem_HelpDetails.Text = SharedStrings.Help;
			this.menuBuyImage.Text = SharedStrings.Buy;
			this.menuItem6.Text = SharedStrings.Menu;
			this.menuItem7.Text = SharedStrings.Back;
			this.menuItem9.Text = SharedStrings.Extras;
			this.menuItem2.Text = SharedStrings.Back;
			this.menuItem5.Text = SharedStrings.Menu;
			this.menuItem8.Text = SharedStrings.Extras;
			this.menuItem10.Text = SharedStrings.Update;
			this.menuItem11.Text = SharedStrings.Help;
		}

		/// <summary>
		/// Sets the Main View type which changes what controls are visible and sets the default focus.
		/// </summary>
		private void SetViewType(CatalogForm.ViewTypes viewType) {
			// Every view control is hidden and the command bar emptied first, so each case shows
			// only what it adds; PageOne and Extras leave everything hidden and keep the current
			// menu.
			this.TitleBar.Visible = false;
			this.rlCategories.Visible = false;
			this.rlCatalog.Visible = false;
			this.viewerDetail.Visible = false;
			this.viewerImage.Visible = false;

			CommandBar.Visible = false;
			CommandBar.CmdBarItems.Clear();

			// Starts as Buy and becomes Download when the relevant item is free; the matching menu
			// item gets the same text.
			string buyStr = SharedStrings.Buy;

			switch(viewType) {
				case CatalogForm.ViewTypes.Tile1 :
				case CatalogForm.ViewTypes.Tile2 :
				case CatalogForm.ViewTypes.Tile3 :
					Menu = mainMenuTiles;

					CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CatalogForm.CMDBAR_BACK));
					CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Update, CatalogForm.CMDBAR_UPDATE));

					CommandBar.Visible = ExpressSettings.ShowToolbar;

					TitleBar.Title = this.CategoryTitle;

					this.ActiveControl = rlCategories;

					this.TitleBar.Visible = true;
					this.rlCategories.Visible = true;
					break;
				case CatalogForm.ViewTypes.Catalog :
					// The label follows the list's current selection; with nothing selected it
					// stays Buy.
					CatalogItem catItem = this.catalogItemHandler.GetSelectedItem() as CatalogItem;

					Menu = mainMenuCatalog;

					if(catItem != null) {
						if(catItem.IsFree) {
							buyStr = SharedStrings.Download;
						}
					}

					CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CatalogForm.CMDBAR_BACK));
					CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(buyStr, CatalogForm.CMDBAR_BUY));
					CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Extras, CatalogForm.CMDBAR_EXTRAS));

					CommandBar.Visible = ExpressSettings.ShowToolbar;

					menuBuy.Text = buyStr;

					this.ActiveControl = rlCatalog;

					this.TitleBar.Visible = true;
					this.rlCatalog.Visible = true;
					break;

				case CatalogForm.ViewTypes.Detail :
					Menu = mainMenuDetail;

					if(viewerDetail.Item.IsFree) {
						buyStr = SharedStrings.Download;
					}

					// Back is added only when Detail was reached from another view.
					if(this.EntryType != ViewTypes.Detail) {
						CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CatalogForm.CMDBAR_BACK));
					}
					CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(buyStr, CatalogForm.CMDBAR_BUY));
					// The Image command appears only when HasImage equals "Y" exactly.
					if(viewerDetail.Item.HasImage.Equals("Y")) {
						CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Image, CatalogForm.CMDBAR_IMAGE));
					}
					CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Extras, CatalogForm.CMDBAR_EXTRAS));

					CommandBar.Visible = ExpressSettings.ShowToolbar;

					menuBuyDetail.Text = buyStr;

					this.ActiveControl = viewerDetail;

					this.viewerDetail.Visible = true;
					break;
				case CatalogForm.ViewTypes.Image :
					Menu = mainMenuImage;

					if(viewerDetail.Item.IsFree) {
						buyStr = "Download";
					}

					CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CatalogForm.CMDBAR_BACK));
					CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(buyStr, CatalogForm.CMDBAR_BUY));
					CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Extras, CatalogForm.CMDBAR_EXTRAS));

					CommandBar.Visible = ExpressSettings.ShowToolbar;

					menuBuyImage.Text = buyStr;

					this.ActiveControl = viewerImage;
					this.viewerImage.Visible = true;
					break;

			}
			// Recorded last, so the switch above still sees the previous view in ViewType.
			this.ViewType = viewType;
		}

		/// <summary>
		/// Returns focus to the current view's main control after the command bar; PageOne and
		/// Extras leave focus unchanged.
		/// </summary>
		private void SetActiveControlByViewType() {
			switch(this.ViewType) {
				case CatalogForm.ViewTypes.Tile1 :
				case CatalogForm.ViewTypes.Tile2 :
				case CatalogForm.ViewTypes.Tile3 :
					this.ActiveControl = this.rlCategories;
					break;
				case CatalogForm.ViewTypes.Catalog :
					this.ActiveControl = this.rlCatalog;
					break;
				case CatalogForm.ViewTypes.Detail :
					this.ActiveControl = this.viewerDetail;
					break;
				case CatalogForm.ViewTypes.Image :
					this.ActiveControl = this.viewerImage;
					break;
			}
		}

		/// <summary>
		/// Runs on a separate thread started after an update is applied.
		/// </summary>
		private void SaveToCache() {
			CatalogSettings.Instance.SaveToCache();
		}

		/// <summary>
		/// After an update the tile category lists are fetched again from CatalogSettings before
		/// repainting, since the data behind them was replaced; only visible controls are
		/// invalidated.
		/// </summary>
		private void InvalidateAll() {
			if(this.rlCategories.Visible) {
				switch(this.ViewType) {
					case CatalogForm.ViewTypes.Tile1 :
						this.catalogCategoryHandler.Items = CatalogSettings.Instance.GetTile1Categories();
						break;
					case CatalogForm.ViewTypes.Tile2 :
						this.catalogCategoryHandler.Items = CatalogSettings.Instance.GetTile2Categories();
						break;
					case CatalogForm.ViewTypes.Tile3 :
						this.catalogCategoryHandler.Items = CatalogSettings.Instance.GetTile3Categories();
						break;
				}
				this.rlCategories.Invalidate();
				
			}
			if(this.rlCatalog.Visible) {
				rlCatalog.Invalidate();
			}
			if(this.viewerDetail.Visible) {
				viewerDetail.Invalidate();
			}
			if(this.viewerImage.Visible) {
				viewerImage.Invalidate();
			}
		}

		/// <summary>
		/// Marking the view as Extras makes CatalogForm_Closing take its closing branch, so the
		/// whole form closes from any view unless a request is running.
		/// </summary>
		private void menuExtras_Click(object sender, System.EventArgs e) {
			this.ViewType = ViewTypes.Extras;
			Close();
		}

		private void menuItem_Help_Click(object sender, System.EventArgs e) {
			Utility.ShowHelp("catalog.htm");
		}
		/// <summary>
		/// Close goes through CatalogForm_Closing, which steps back one view unless already at the
		/// entry view.
		/// </summary>
		private void menuBack_Click(object sender, System.EventArgs e) {
			Close();
		}

		private void menuUpdate_Click(object sender, System.EventArgs e) {
			// Only one request runs at a time; a second click while one is active is ignored.
			if(ProxyControl != null)
				return;

			CatalogProxyServer proxyServer = new CatalogProxyServer();
			if(proxyServer != null) {
				ProxyControl = new ProxyServerProgressControl(proxyServer, false);
				if(ProxyControl != null) {
					ProxyControl.Dock = DockStyle.Bottom;
					ProxyControl.ProxyRequestCompleted += new RalleNix.Server.ProxyRequestCompleted(this.ProxyControl_ProxyRequestCompleted);
					this.Controls.Add(ProxyControl);
				}
			}
		}

		private void menuBuy_Click(object sender, System.EventArgs e) {
			// Uses the list selection, or the detail viewer's item when the form was entered at
			// Detail.
			CatalogItem catItem = this.catalogItemHandler.GetSelectedItem() as CatalogItem;

			if(this.EntryType == ViewTypes.Detail) {
				catItem = this.viewerDetail.Item;
			}

			if(catItem == null)
				return;

			PurchaseForm form = new PurchaseForm();

			form.FormPurchaseMode = PurchaseForm.PurchaseMode.Extras;

			if(catItem.IsFree) {
				form.ViewType = PurchaseForm.ViewTypes.DownloadApp;
			}

			form.CatItem = catItem;

			// On OK from Detail, Close steps back to Catalog or closes the form if Detail was the
			// entry. Afterwards a Catalog entry always closes, whatever the dialog result, while
			// other entries reactivate this form.
			if(form.ShowDialog() == DialogResult.OK) {
				if(this.ViewType == ViewTypes.Detail) {
					this.Close();
				}
				Purchased = true;
			}
			if(this.EntryType == ViewTypes.Catalog) {
				Close();
			} else {
				Activate();
			}
			form.ActivateInstall();
		}

		private void menuImage_Click(object sender, System.EventArgs e) {
			if(ProxyControl != null)
				return;

			CatalogProxyServer proxyServer = new CatalogProxyServer();
			if(proxyServer != null) {
				// Same item choice as Buy; the item must be non-null because its ID is read
				// without a check.
				CatalogItem item = this.catalogItemHandler.GetSelectedItem() as CatalogItem;

				if(this.EntryType == ViewTypes.Detail) {
					item = this.viewerDetail.Item;
				}

				proxyServer.ProductID = item.ID;
				proxyServer.Command = "image";

				ProxyControl = new ProxyServerProgressControl(proxyServer);
				if(ProxyControl != null) {
					ProxyControl.Dock = DockStyle.Bottom;
					ProxyControl.ProxyRequestCompleted += new RalleNix.Server.ProxyRequestCompleted(this.ProxyControl_ProxyRequestCompleted_GetImage);
					this.Controls.Add(ProxyControl);
				}
			}
		}

		private void CommandBar_CommandBarItemClicked(object sender, RalleNix.Controls.TuxedoCommandBarEventArgs e) {
			// Focus moves to the command bar first so keyboard navigation continues from there
			// after the action.
			if(this.ActiveControl != CommandBar) {
				ActiveControl = CommandBar;
			}

			switch(e.Item.ID) {
				case CatalogForm.CMDBAR_BACK :
					menuBack_Click(this, null);
					break;
				case CatalogForm.CMDBAR_BUY :
					menuBuy_Click(this, null);
					break;
				case CatalogForm.CMDBAR_UPDATE :
					menuUpdate_Click(this, null);
					break;
				case CatalogForm.CMDBAR_IMAGE :
					menuImage_Click(this, null);
					break;
				case CatalogForm.CMDBAR_EXTRAS :
					menuExtras_Click(this, null);
					break;
			}
		}

		private void rlCategories_ListItemSelected(object sender, RenderedListEventArgs e) {
			RalleNix.Data.CatalogCategory cat = e.Item as RalleNix.Data.CatalogCategory;

			if(cat != null) {
				switch(this.EntryType) {
					case ViewTypes.Tile1 :
						// The title format depends on which tile the form was entered from; other
						// entry types keep the old title.
						TitleBar.Title = string.Format(SharedStrings.GamesFormat, cat.Description);
						break;
					case ViewTypes.Tile2 :
						TitleBar.Title = string.Format(SharedStrings.RingtonesFormat, cat.Description);
						break;
					case ViewTypes.Tile3 :
						TitleBar.Title = string.Format(SharedStrings.MoreItemsFormat, cat.Description);
						break;
				}

				catalogItemHandler.Category = cat.ID;
				RalleNix.Data.ChannelManagement.TrackAction("EXTRAS", "OPEN_CATEGORY_" + cat.ID);

				// The item list is replaced and the handler reset before the Catalog layout reads
				// its selection for the Buy label.
				catalogItemHandler.Items = CatalogSettings.Instance.GetItemsByCategory(cat.ID);
				catalogItemHandler.Reset();

				SetViewType(CatalogForm.ViewTypes.Catalog);
			}
		}

		private void rlCatalog_ListItemSelected(object sender, RenderedListEventArgs e) {
			// Tracks the category ID, not the chosen item's ID.
			RalleNix.Data.ChannelManagement.TrackAction("EXTRAS", "OPEN_CATEGORYITEM_" + this.catalogItemHandler.Category);
			this.viewerDetail.Item = e.Item as CatalogItem;
			SetViewType(CatalogForm.ViewTypes.Detail);
		}

		/// <summary>
		/// Keeps the Buy or Download label in step with the highlighted list item; only the first
		/// command bar item with the buy ID is changed.
		/// </summary>
		private void rlCatalog_ListItemChanged(object sender, RenderedListEventArgs e) {
			CatalogItem catItem = e.Item as CatalogItem;

			if(catItem != null) {
				for(int i=0; i<CommandBar.CmdBarItems.Count; i++) {
					TuxedoCommandBarItem cmd = CommandBar.CmdBarItems[i];

					if(cmd.ID == CatalogForm.CMDBAR_BUY) {
						cmd.Text = catItem.IsFree ? SharedStrings.Download : SharedStrings.Buy;
						menuBuy.Text = cmd.Text;
						CommandBar.Invalidate();
						break;
					}
				}
			}
		}

		private void CatalogForm_Activated(object sender, System.EventArgs e) {
			// Shares the form's foreground state through the Configuration flag; Deactivate clears
			// it.
			Configuration.IsAppActive = true;
		}

		private void CatalogForm_Deactivate(object sender, System.EventArgs e) {
			Configuration.IsAppActive = false;
		}

		private void ProxyControl_ProxyRequestCompleted(object sender) {
			// The server is read before ProxyControl is disposed and cleared; clearing it lets new
			// requests and closing go ahead.
			CatalogProxyServer proxyServer = (CatalogProxyServer) this.ProxyControl.ProxyServer;

			this.Controls.Remove(this.ProxyControl);
			this.ProxyControl.Dispose();
			this.ProxyControl = null;

			// Data is applied only when the request returned a stream; the cache save then runs on
			// its own thread so the form keeps responding.
			if(proxyServer.dataStream != null) {
				Cursor.Current = Cursors.WaitCursor;
				proxyServer.ApplyData();
				Cursor.Current = Cursors.Default;

				InvalidateAll();

				Thread cacheThread = new Thread(new ThreadStart(SaveToCache));
				cacheThread.Start();
			}
		}

		private void ProxyControl_ProxyRequestCompleted_GetImage(object sender) {
			CatalogProxyServer proxyServer = (CatalogProxyServer) this.ProxyControl.ProxyServer;

			this.Controls.Remove(this.ProxyControl);
			this.ProxyControl.Dispose();
			this.ProxyControl = null;

			// The Image view is shown only when the download produced an image; otherwise the form
			// stays on its current view.
			proxyServer.ProcessImageUpdate();

			if(proxyServer.Image != null) {
				viewerImage.Image = proxyServer.Image;
				viewerImage.Item = this.viewerDetail.Item;

				SetViewType(ViewTypes.Image);

				// hack to touch menus...
				RalleNix.Miscellaneous.Utility.AddMenuHack(this);
			}
		}
	}
}
