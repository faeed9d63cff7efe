/*
 * Collects an address for a map, or an origin and a destination for directions, sends the request
 * through one shared MapsProxyServer, and shows the returned map image or route. Each request goes
 * through a ProxyServerProgressControl docked at the bottom of the form. While that control is
 * set, most request handlers return early, and its completion handler loads the response into ps
 * and then switches views. Views change through the vType setter, which pushes the outgoing view
 * onto CallStack, and through SetViewType, which swaps the visible control, menu, title and
 * command bar buttons. Closing while a viewer is showing pops that stack instead of closing.
 * Closing from any other view saves the fields into ps and its cache, which MainForm_Load reads
 * back next time unless MapAddress or RouteAddress passed an address in.
 */
using RalleNix.Controls;
using RalleNix.Controls.DataEntry;
using RalleNix.Data;
using RalleNix.Forms;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;
using RalleNix.Server;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Maps.Forms
{
	/// <summary>
	/// Summary description for MainForm.
	/// </summary>
	public class MainForm : BaseForm
	#region MainForm windows form designer Code Region
	{
		/// <summary>
		/// Identifiers for the command bar buttons. SetViewType attaches them to each view's
		/// buttons and CommandBar_CommandBarItemClicked dispatches on them, so each value must stay
		/// unique and match a case there.
		/// </summary>
		private const int CMDBAR_PAGEONE	= 1;
		private const int CMDBAR_MAP		= 2;
		private const int CMDBAR_RECENT		= 3;
		/// <summary>
		/// The Directions view's "Route" button uses this ID and sends a route request through
		/// menuItemRoute_Click. The Maps view's "Route" button uses CMDBAR_DIRECTIONS instead,
		/// which only switches to the directions form through menuItemDirections_Click.
		/// </summary>
		private const int CMDBAR_ROUTE		= 4;
		private const int CMDBAR_MAPS		= 5;
		/// <summary>
		/// Back only calls Close; MainForm_Closing turns that into a return to the previous view
		/// when a viewer is showing.
		/// </summary>
		private const int CMDBAR_BACK		= 6;
		private const int CMDBAR_ZOOMIN		= 7;
		private const int CMDBAR_ZOOMOUT	= 8;
		private const int CMDBAR_FULLSCREEN	= 9;
		private const int CMDBAR_DIRECTIONS	= 10;
		private const int CMDBAR_ORIGIN		= 11;
		private const int CMDBAR_DESTINATION= 12;

        /// <summary>
        /// The view shown in the form. SetViewType has a layout branch for the first four values
        /// only.
        /// </summary>
        public enum ViewTypes
        {
            Maps,
            Directions,
            MapViewer,
            RouteViewer,
            /// <summary>
            /// PageOne has no layout of its own: switching to it hides every content control.
            /// MapAddress and RouteAddress hand it back to their caller after the dialog closes.
            /// </summary>
            PageOne,
            /// <summary>
            /// Initial value of ViewType; the first switch to Maps in MainForm_Load pushes it onto
            /// CallStack.
            /// </summary>
            NONE
        }

        
		private System.ComponentModel.IContainer components;

		

		/// <summary>
		/// Each of the four MainMenu instances belongs to one view, and SetViewType assigns the
		/// matching one to Menu. menuItemFullScreen_Click sets Menu to null while the full screen
		/// viewer is open and restores imageMenu afterwards.
		/// </summary>
		private System.Windows.Forms.MainMenu mapsMenu;
		private RalleNix.Controls.TuxedoTitleBar TuxTitleBar;
		private RalleNix.Controls.TuxedoCommandBar CommandBar;
		private System.Windows.Forms.Panel panel1;
		private RalleNix.Controls.TitleBar TitleBar;
		/// <summary>
		/// rfMaps holds the single address form and rfDirections the origin and destination form.
		/// Both start empty and receive their fields in MainForm_Load. Like the two viewers, both
		/// fill panel1, with only the current view's control visible.
		/// </summary>
		private RalleNix.Controls.DataEntry.RenderedControl rfMaps;
		private RalleNix.Controls.DataEntry.RenderedControl rfDirections;
		private System.Windows.Forms.MenuItem menuItemMap;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItemOrigin;
		private System.Windows.Forms.MenuItem menuItemClearFields;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItemDirections;
		private System.Windows.Forms.MenuItem menuItemPrevResults;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItemPageOne;
		private System.Windows.Forms.MenuItem menuItemSettings;
		private System.Windows.Forms.MenuItem menuItemAbout;
		private System.Windows.Forms.MenuItem menuItemHelp;
		private System.Windows.Forms.MainMenu routeMenu;
		private System.Windows.Forms.MenuItem menuItemRoute2;
		private System.Windows.Forms.MenuItem menuItem13;
		private System.Windows.Forms.MenuItem menuItemOrigFromContacts;
		private System.Windows.Forms.MenuItem menuItemDestFromContacts;
		private System.Windows.Forms.MenuItem menuItemSwap;
		private System.Windows.Forms.MenuItem menuItem17;
		private System.Windows.Forms.MenuItem menuItemMaps;
		private System.Windows.Forms.MenuItem menuItemPrevResults2;
		private System.Windows.Forms.MenuItem menuItem20;
		private System.Windows.Forms.MenuItem menuItemPageOne2;
		private System.Windows.Forms.MenuItem menuItemSettings2;
		private System.Windows.Forms.MenuItem menuItemAbout2;
		private System.Windows.Forms.MenuItem menuItemHelp2;
		/// <summary>
		/// Route result viewer. Its MapsProxy is set to ps before the RouteViewer view is shown,
		/// and its DirectionsText is appended to e-mailed directions.
		/// </summary>
		private MapsRouteViewControl ctrlRouteViewer;
		private System.Windows.Forms.MainMenu imageMenu;
		private System.Windows.Forms.MenuItem menuItemFullScreen;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItemZoomin;
		private System.Windows.Forms.MenuItem menuItemZoomout;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem menuItemDirectionsTo;
		private System.Windows.Forms.MenuItem menuItemDirectionsFrom;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.MenuItem menuItemEmailImage;
		private System.Windows.Forms.MenuItem menuItem14;
		private System.Windows.Forms.MenuItem menuItemPageOne3;
		/// <summary>
		/// Map image viewer. SetViewType copies ps.MapImage into it every time MapViewer is
		/// entered, including after zoom and pan responses.
		/// </summary>
		private ImageViewerControl ctrlMapControl;
		private System.Windows.Forms.MainMenu rteViewMenu;
		private System.Windows.Forms.MenuItem menuItemEmail;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItemMapOrigin;
		private System.Windows.Forms.MenuItem menuItemMapDest;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItemMoveNorth;
		private System.Windows.Forms.MenuItem menuItemMoveSouth;
		private System.Windows.Forms.MenuItem menuItemMoveEast;
		private System.Windows.Forms.MenuItem menuItemMoveWest;
		private System.Windows.Forms.MenuItem menuItem6;
		/// <summary>
		/// Both purchase items share menuPurchaseMap_Click, which removes both of them from their
		/// menus after a successful purchase.
		/// </summary>
		private System.Windows.Forms.MenuItem menuPurchaseMap;
		private System.Windows.Forms.MenuItem menuPurchaseRoute;
		private MenuItem menuItemBack;
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit dispose; the base call runs in
			// both cases.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mapsMenu = new System.Windows.Forms.MainMenu();
			this.menuItemMap = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuPurchaseMap = new System.Windows.Forms.MenuItem();
			this.menuItemOrigin = new System.Windows.Forms.MenuItem();
			this.menuItemClearFields = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItemDirections = new System.Windows.Forms.MenuItem();
			this.menuItemPrevResults = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItemPageOne = new System.Windows.Forms.MenuItem();
			this.menuItemSettings = new System.Windows.Forms.MenuItem();
			this.menuItemAbout = new System.Windows.Forms.MenuItem();
			this.menuItemHelp = new System.Windows.Forms.MenuItem();
			this.CommandBar = new RalleNix.Controls.TuxedoCommandBar();
			this.TuxTitleBar = new RalleNix.Controls.TuxedoTitleBar();
			this.panel1 = new System.Windows.Forms.Panel();
			this.ctrlMapControl = new RalleNix.Controls.ImageViewerControl();
			this.ctrlRouteViewer = new RalleNix.Controls.MapsRouteViewControl();
			this.rfDirections = new RalleNix.Controls.DataEntry.RenderedControl();
			this.rfMaps = new RalleNix.Controls.DataEntry.RenderedControl();
			this.TitleBar = new RalleNix.Controls.TitleBar();
			this.routeMenu = new System.Windows.Forms.MainMenu();
			this.menuItemRoute2 = new System.Windows.Forms.MenuItem();
			this.menuItem13 = new System.Windows.Forms.MenuItem();
			this.menuPurchaseRoute = new System.Windows.Forms.MenuItem();
			this.menuItemOrigFromContacts = new System.Windows.Forms.MenuItem();
			this.menuItemDestFromContacts = new System.Windows.Forms.MenuItem();
			this.menuItemSwap = new System.Windows.Forms.MenuItem();
			this.menuItem17 = new System.Windows.Forms.MenuItem();
			this.menuItemMaps = new System.Windows.Forms.MenuItem();
			this.menuItemPrevResults2 = new System.Windows.Forms.MenuItem();
			this.menuItem20 = new System.Windows.Forms.MenuItem();
			this.menuItemPageOne2 = new System.Windows.Forms.MenuItem();
			this.menuItemSettings2 = new System.Windows.Forms.MenuItem();
			this.menuItemAbout2 = new System.Windows.Forms.MenuItem();
			this.menuItemHelp2 = new System.Windows.Forms.MenuItem();
			this.imageMenu = new System.Windows.Forms.MainMenu();
			this.menuItemFullScreen = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItemMoveNorth = new System.Windows.Forms.MenuItem();
			this.menuItemMoveSouth = new System.Windows.Forms.MenuItem();
			this.menuItemMoveEast = new System.Windows.Forms.MenuItem();
			this.menuItemMoveWest = new System.Windows.Forms.MenuItem();
			this.menuItem14 = new System.Windows.Forms.MenuItem();
			this.menuItemZoomin = new System.Windows.Forms.MenuItem();
			this.menuItemZoomout = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItemDirectionsTo = new System.Windows.Forms.MenuItem();
			this.menuItemDirectionsFrom = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.menuItemEmailImage = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItemPageOne3 = new System.Windows.Forms.MenuItem();
			this.rteViewMenu = new System.Windows.Forms.MainMenu();
			this.menuItemEmail = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItemMapOrigin = new System.Windows.Forms.MenuItem();
			this.menuItemMapDest = new System.Windows.Forms.MenuItem();
			this.menuItemBack = new System.Windows.Forms.MenuItem();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// mapsMenu
			// 
			this.mapsMenu.MenuItems.Add(this.menuItemMap);
			this.mapsMenu.MenuItems.Add(this.menuItem2);
			// 
			// menuItemMap
			// 
			this.menuItemMap.Text = "Map";
			this.menuItemMap.Click += new System.EventHandler(this.menuItemMap_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.MenuItems.Add(this.menuPurchaseMap);
			this.menuItem2.MenuItems.Add(this.menuItemOrigin);
			this.menuItem2.MenuItems.Add(this.menuItemClearFields);
			this.menuItem2.MenuItems.Add(this.menuItem4);
			this.menuItem2.MenuItems.Add(this.menuItemDirections);
			this.menuItem2.MenuItems.Add(this.menuItemPrevResults);
			this.menuItem2.MenuItems.Add(this.menuItem7);
			this.menuItem2.MenuItems.Add(this.menuItemPageOne);
			this.menuItem2.MenuItems.Add(this.menuItemSettings);
			this.menuItem2.MenuItems.Add(this.menuItemAbout);
			this.menuItem2.MenuItems.Add(this.menuItemHelp);
			this.menuItem2.Text = "Menu";
			// 
			// menuPurchaseMap
			// 
			this.menuPurchaseMap.Text = "Purchase";
			this.menuPurchaseMap.Click += new System.EventHandler(this.menuPurchaseMap_Click);
			// 
			// menuItemOrigin
			// 
			this.menuItemOrigin.Text = "Address from Contacts";
			this.menuItemOrigin.Click += new System.EventHandler(this.menuItemAddressFromContacts_Click);
			// 
			// menuItemClearFields
			// 
			this.menuItemClearFields.Text = "Clear all fields";
			this.menuItemClearFields.Click += new System.EventHandler(this.menuItemClearFields_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Text = "-";
			// 
			// menuItemDirections
			// 
			this.menuItemDirections.Text = "Route";
			this.menuItemDirections.Click += new System.EventHandler(this.menuItemDirections_Click);
			// 
			// menuItemPrevResults
			// 
			this.menuItemPrevResults.Text = "Previous Results";
			this.menuItemPrevResults.Click += new System.EventHandler(this.menuItemPrevResults_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Text = "-";
			// 
			// menuItemPageOne
			// 
			this.menuItemPageOne.Text = "PageOne";
			this.menuItemPageOne.Click += new System.EventHandler(this.menuItemPageOne_Click);
			// 
			// menuItemSettings
			// 
			this.menuItemSettings.Text = "Express Settings";
			this.menuItemSettings.Click += new System.EventHandler(this.menuItemSettings_Click);
			// 
			// menuItemAbout
			// 
			this.menuItemAbout.Text = "About Express";
			this.menuItemAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
			// 
			// menuItemHelp
			// 
			this.menuItemHelp.Text = "Help";
			this.menuItemHelp.Click += new System.EventHandler(this.menuItemHelp_Click);
			// 
			// CommandBar
			// 
			this.CommandBar.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.CommandBar.Location = new System.Drawing.Point(0, 274);
			this.CommandBar.Name = "CommandBar";
			this.CommandBar.Size = new System.Drawing.Size(240, 20);
			this.CommandBar.TabIndex = 3;
			this.CommandBar.Text = "tuxedoCommandBar1";
			// 
			// TuxTitleBar
			// 
			this.TuxTitleBar.Dock = System.Windows.Forms.DockStyle.Top;
			this.TuxTitleBar.Location = new System.Drawing.Point(0, 0);
			this.TuxTitleBar.Name = "TuxTitleBar";
			this.TuxTitleBar.Size = new System.Drawing.Size(240, 32);
			this.TuxTitleBar.TabIndex = 0;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.ctrlMapControl);
			this.panel1.Controls.Add(this.ctrlRouteViewer);
			this.panel1.Controls.Add(this.rfDirections);
			this.panel1.Controls.Add(this.rfMaps);
			this.panel1.Controls.Add(this.TitleBar);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 32);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(240, 242);
			// 
			// ctrlMapControl
			// 
			this.ctrlMapControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctrlMapControl.Location = new System.Drawing.Point(0, 23);
			this.ctrlMapControl.Name = "ctrlMapControl";
			this.ctrlMapControl.Size = new System.Drawing.Size(240, 219);
			this.ctrlMapControl.TabIndex = 4;
			this.ctrlMapControl.Visible = false;
			// 
			// ctrlRouteViewer
			// 
			this.ctrlRouteViewer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctrlRouteViewer.Location = new System.Drawing.Point(0, 23);
			this.ctrlRouteViewer.Name = "ctrlRouteViewer";
			this.ctrlRouteViewer.Size = new System.Drawing.Size(240, 219);
			this.ctrlRouteViewer.TabIndex = 3;
			this.ctrlRouteViewer.Visible = false;
			// 
			// rfDirections
			// 
			this.rfDirections.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rfDirections.Location = new System.Drawing.Point(0, 23);
			this.rfDirections.Name = "rfDirections";
			this.rfDirections.Size = new System.Drawing.Size(240, 219);
			this.rfDirections.TabIndex = 2;
			this.rfDirections.Visible = false;
			// 
			// rfMaps
			// 
			this.rfMaps.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rfMaps.Location = new System.Drawing.Point(0, 23);
			this.rfMaps.Name = "rfMaps";
			this.rfMaps.Size = new System.Drawing.Size(240, 219);
			this.rfMaps.TabIndex = 1;
			this.rfMaps.Visible = false;
			// 
			// TitleBar
			// 
			this.TitleBar.Dock = System.Windows.Forms.DockStyle.Top;
			this.TitleBar.Location = new System.Drawing.Point(0, 0);
			this.TitleBar.Name = "TitleBar";
			this.TitleBar.Size = new System.Drawing.Size(240, 23);
			this.TitleBar.TabIndex = 0;
			// 
			// routeMenu
			// 
			this.routeMenu.MenuItems.Add(this.menuItemRoute2);
			this.routeMenu.MenuItems.Add(this.menuItem13);
			// 
			// menuItemRoute2
			// 
			this.menuItemRoute2.Text = "Route";
			this.menuItemRoute2.Click += new System.EventHandler(this.menuItemRoute_Click);
			// 
			// menuItem13
			// 
			this.menuItem13.MenuItems.Add(this.menuPurchaseRoute);
			this.menuItem13.MenuItems.Add(this.menuItemOrigFromContacts);
			this.menuItem13.MenuItems.Add(this.menuItemDestFromContacts);
			this.menuItem13.MenuItems.Add(this.menuItemSwap);
			this.menuItem13.MenuItems.Add(this.menuItem17);
			this.menuItem13.MenuItems.Add(this.menuItemMaps);
			this.menuItem13.MenuItems.Add(this.menuItemPrevResults2);
			this.menuItem13.MenuItems.Add(this.menuItem20);
			this.menuItem13.MenuItems.Add(this.menuItemPageOne2);
			this.menuItem13.MenuItems.Add(this.menuItemSettings2);
			this.menuItem13.MenuItems.Add(this.menuItemAbout2);
			this.menuItem13.MenuItems.Add(this.menuItemHelp2);
			this.menuItem13.Text = "Menu";
			// 
			// menuPurchaseRoute
			// 
			this.menuPurchaseRoute.Text = "Purchase";
			this.menuPurchaseRoute.Click += new System.EventHandler(this.menuPurchaseMap_Click);
			// 
			// menuItemOrigFromContacts
			// 
			this.menuItemOrigFromContacts.Text = "Origin From Contacts";
			this.menuItemOrigFromContacts.Click += new System.EventHandler(this.menuItemOrigFromContacts_Click);
			// 
			// menuItemDestFromContacts
			// 
			this.menuItemDestFromContacts.Text = "Destination From Contacts";
			this.menuItemDestFromContacts.Click += new System.EventHandler(this.menuItemDestFromContacts_Click);
			// 
			// menuItemSwap
			// 
			this.menuItemSwap.Text = "Swap Origin/Destination";
			this.menuItemSwap.Click += new System.EventHandler(this.menuItemSwap_Click);
			// 
			// menuItem17
			// 
			this.menuItem17.Text = "-";
			// 
			// menuItemMaps
			// 
			this.menuItemMaps.Text = "Maps";
			this.menuItemMaps.Click += new System.EventHandler(this.menuItemMaps_Click);
			// 
			// menuItemPrevResults2
			// 
			this.menuItemPrevResults2.Text = "Previous Results";
			this.menuItemPrevResults2.Click += new System.EventHandler(this.menuItemPrevResults_Click);
			// 
			// menuItem20
			// 
			this.menuItem20.Text = "-";
			// 
			// menuItemPageOne2
			// 
			this.menuItemPageOne2.Text = "PageOne";
			this.menuItemPageOne2.Click += new System.EventHandler(this.menuItemPageOne_Click);
			// 
			// menuItemSettings2
			// 
			this.menuItemSettings2.Text = "Express Settings";
			this.menuItemSettings2.Click += new System.EventHandler(this.menuItemSettings_Click);
			// 
			// menuItemAbout2
			// 
			this.menuItemAbout2.Text = "About Express";
			this.menuItemAbout2.Click += new System.EventHandler(this.menuItemAbout_Click);
			// 
			// menuItemHelp2
			// 
			this.menuItemHelp2.Text = "Help";
			this.menuItemHelp2.Click += new System.EventHandler(this.menuItemHelp_Click);
			// 
			// imageMenu
			// 
			this.imageMenu.MenuItems.Add(this.menuItemFullScreen);
			this.imageMenu.MenuItems.Add(this.menuItem3);
			// 
			// menuItemFullScreen
			// 
			this.menuItemFullScreen.Text = "Full Screen";
			this.menuItemFullScreen.Click += new System.EventHandler(this.menuItemFullScreen_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.MenuItems.Add(this.menuItemBack);
			this.menuItem3.MenuItems.Add(this.menuItem1);
			this.menuItem3.MenuItems.Add(this.menuItem14);
			this.menuItem3.MenuItems.Add(this.menuItemZoomin);
			this.menuItem3.MenuItems.Add(this.menuItemZoomout);
			this.menuItem3.MenuItems.Add(this.menuItem8);
			this.menuItem3.MenuItems.Add(this.menuItemDirectionsTo);
			this.menuItem3.MenuItems.Add(this.menuItemDirectionsFrom);
			this.menuItem3.MenuItems.Add(this.menuItem11);
			this.menuItem3.MenuItems.Add(this.menuItemEmailImage);
			this.menuItem3.MenuItems.Add(this.menuItem6);
			this.menuItem3.MenuItems.Add(this.menuItemPageOne3);
			this.menuItem3.Text = "Menu";
			// 
			// menuItem1
			// 
			this.menuItem1.MenuItems.Add(this.menuItemMoveNorth);
			this.menuItem1.MenuItems.Add(this.menuItemMoveSouth);
			this.menuItem1.MenuItems.Add(this.menuItemMoveEast);
			this.menuItem1.MenuItems.Add(this.menuItemMoveWest);
			this.menuItem1.Text = "Move";
			// 
			// menuItemMoveNorth
			// 
			this.menuItemMoveNorth.Text = "North";
			this.menuItemMoveNorth.Click += new System.EventHandler(this.menuItemMoveNorth_Click);
			// 
			// menuItemMoveSouth
			// 
			this.menuItemMoveSouth.Text = "South";
			this.menuItemMoveSouth.Click += new System.EventHandler(this.menuItemMoveSouth_Click);
			// 
			// menuItemMoveEast
			// 
			this.menuItemMoveEast.Text = "East";
			this.menuItemMoveEast.Click += new System.EventHandler(this.menuItemMoveEast_Click);
			// 
			// menuItemMoveWest
			// 
			this.menuItemMoveWest.Text = "West";
			this.menuItemMoveWest.Click += new System.EventHandler(this.menuItemMoveWest_Click);
			// 
			// menuItem14
			// 
			this.menuItem14.Text = "-";
			// 
			// menuItemZoomin
			// 
			this.menuItemZoomin.Text = "Zoom In";
			this.menuItemZoomin.Click += new System.EventHandler(this.menuItemZoomin_Click);
			// 
			// menuItemZoomout
			// 
			this.menuItemZoomout.Text = "Zoom Out";
			this.menuItemZoomout.Click += new System.EventHandler(this.menuItemZoomout_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Text = "-";
			// 
			// menuItemDirectionsTo
			// 
			this.menuItemDirectionsTo.Text = "Directions To";
			this.menuItemDirectionsTo.Click += new System.EventHandler(this.menuItemDirectionsTo_Click);
			// 
			// menuItemDirectionsFrom
			// 
			this.menuItemDirectionsFrom.Text = "Directions From";
			this.menuItemDirectionsFrom.Click += new System.EventHandler(this.menuItemDirectionsFrom_Click);
			// 
			// menuItem11
			// 
			this.menuItem11.Text = "-";
			// 
			// menuItemEmailImage
			// 
			this.menuItemEmailImage.Text = "E-mail";
			this.menuItemEmailImage.Click += new System.EventHandler(this.menuItemEmailImage_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Text = "-";
			// 
			// menuItemPageOne3
			// 
			this.menuItemPageOne3.Text = "PageOne";
			this.menuItemPageOne3.Click += new System.EventHandler(this.menuItemPageOne_Click);
			// 
			// rteViewMenu
			// 
			this.rteViewMenu.MenuItems.Add(this.menuItemEmail);
			this.rteViewMenu.MenuItems.Add(this.menuItem5);
			// 
			// menuItemEmail
			// 
			this.menuItemEmail.Text = "E-Mail";
			this.menuItemEmail.Click += new System.EventHandler(this.menuItemEmailRoute_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.MenuItems.Add(this.menuItemMapOrigin);
			this.menuItem5.MenuItems.Add(this.menuItemMapDest);
			this.menuItem5.Text = "Menu";
			// 
			// menuItemMapOrigin
			// 
			this.menuItemMapOrigin.Text = "Map Origin";
			this.menuItemMapOrigin.Click += new System.EventHandler(this.menuItemMapOrigin_Click);
			// 
			// menuItemMapDest
			// 
			this.menuItemMapDest.Text = "Map Destination";
			this.menuItemMapDest.Click += new System.EventHandler(this.menuItemMapDest_Click);
			// 
			// menuItemBack
			// 
			this.menuItemBack.Text = "Back";
			this.menuItemBack.Click += new System.EventHandler(this.menuItemBack_Click);
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.CommandBar);
			this.Controls.Add(this.TuxTitleBar);
			this.KeyPreview = true;
			this.Location = new System.Drawing.Point(0, 0);
			this.Menu = this.mapsMenu;
			this.MinimizeBox = false;
			this.Name = "MainForm";
			this.Text = "MainForm";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion

		/// <summary>
		/// Progress control for the request in flight. While it is non-null, the guarded request
		/// handlers return early. Each completion handler removes it, disposes it and clears it
		/// before reading the response, which allows the next request.
		/// </summary>
		ProxyServerProgressControl ProxyControl = null;

        /// <summary>
        /// Backing field for the tabbing focus; it stays null until the first SetViewType call
        /// assigns a control.
        /// </summary>
        protected ISupportTabbing activeControl = null;
        /// <summary>
        /// Tracks which ISupportTabbing control receives the arrow and Return keys in
        /// MainForm_KeyDown. The setter calls LoseFocus on the old control before SetFocus on the
        /// new one, so only one control holds focus at a time. The new value must not be null,
        /// because SetFocus is called on it without a check.
        /// </summary>
        protected ISupportTabbing ActiveControl
        {
            get { return activeControl; }
            set
            {
                if (activeControl != null)
                    activeControl.LoseFocus();
                activeControl = value;
                activeControl.SetFocus();
            }
        }

        public static string ChannelTitle = "Mapping";
        /// <summary>
        /// MapAddress or RouteAddress sets these just before ShowDialog, so MainForm_Load keeps the
        /// address that was passed in instead of overwriting it from the cache. Load clears each
        /// flag after acting on it.
        /// </summary>
        bool _MapAddress = false;
        bool _RouteAddress = false;
        /// <summary>
        /// The view currently shown. SetViewType writes it as its last step, and
        /// menuItemPageOne_Click writes it directly. MapAddress and RouteAddress return it once the
        /// dialog closes.
        /// </summary>
        public ViewTypes ViewType = ViewTypes.NONE;
        /// <summary>
        /// History of views for Back. Only the vType setter pushes onto it, and only
        /// MainForm_Closing pops from it, when a viewer is showing. For example, a successful map
        /// search from Maps pushes Maps; Back then pops Maps and shows the address form again.
        /// </summary>
        Stack<ViewTypes> CallStack = new Stack<ViewTypes>();
        /// <summary>
        /// Write-only switch that pushes the outgoing view onto CallStack when the view actually
        /// changes, then lays out the new one. Setting the same view again, as LatLong responses do
        /// in MapViewer, pushes nothing but still calls SetViewType, which refreshes the map image.
        /// Calls that go to SetViewType directly skip the stack.
        /// </summary>
        public ViewTypes vType
        {
            set
            {
                if (ViewType != value)
                {
                    CallStack.Push(ViewType);
                }
                SetViewType(value);
            }
        }

        // Maps

        RenderedField rfMapsAddress = new RenderedField(RenderedBase.FieldType.typeEdit, "m_address", "", 0, "Address:");
        RenderedField rfMapsCity = new RenderedField(RenderedBase.FieldType.typeEdit, "m_city", "", 0, "City:");
        /// <summary>
        /// State and country are list fields whose StrFieldValue holds the full name.
        /// SetStateControl and SetCountryControl also set IntFieldValue, which the activate
        /// handlers use as the combo selection. SaveControlValues maps the names back to
        /// abbreviations for ps.
        /// </summary>
        RenderedField rfMapsState = new RenderedField(RenderedBase.FieldType.typeList, "m_state", "", 0, "State:");
        RenderedField rfMapsCountry = new RenderedField(RenderedBase.FieldType.typeList, "m_country", "", 1, "Country:");
        RenderedField rfMapsZip = new RenderedField(RenderedBase.FieldType.typeEdit, "m_postalcode", "", 0, "ZIP:");

        // Directions

        RenderedField rfDirectionsOriginAdress = new RenderedField(RenderedBase.FieldType.typeEdit, "o_address", "", 0, "Address:");
        RenderedField rfDirectionsOriginCity = new RenderedField(RenderedBase.FieldType.typeEdit, "o_city", "", 0, "City:");
        /// <summary>
        /// The origin and destination fields mirror the map fields. The origin set is added before
        /// the destination set in MainForm_Load, and that order gives the positions
        /// rfDirections_CustomFormActivateItem switches on.
        /// </summary>
        RenderedField rfDirectionsOriginState = new RenderedField(RenderedBase.FieldType.typeList, "o_state", "", 0, "State:");
        RenderedField rfDirectionsOriginCountry = new RenderedField(RenderedBase.FieldType.typeList, "o_country", "", 1, "Country:");
        RenderedField rfDirectionsOriginZip = new RenderedField(RenderedBase.FieldType.typeEdit, "o_postalcode", "", 0, "ZIP:");

        RenderedField rfDirectionsDestinationAdress = new RenderedField(RenderedBase.FieldType.typeEdit, "d_address", "", 0, "Address:");
        RenderedField rfDirectionsDestinationCity = new RenderedField(RenderedBase.FieldType.typeEdit, "d_city", "", 0, "City:");
        RenderedField rfDirectionsDestinationState = new RenderedField(RenderedBase.FieldType.typeList, "d_state", "", 0, "State:");
        RenderedField rfDirectionsDestinationCountry = new RenderedField(RenderedBase.FieldType.typeList, "d_country", "", 1, "Country:");
        RenderedField rfDirectionsDestinationZip = new RenderedField(RenderedBase.FieldType.typeEdit, "d_postalcode", "", 0, "ZIP:");

        /// <summary>
        /// The one request object for this form. It carries the saved field values, search type,
        /// radius and coordinates, the responses and the cache, and every handler reads and writes
        /// it directly.
        /// </summary>
        MapsProxyServer ps = new MapsProxyServer();

		/// <summary>
		/// InitializeComponent must run first, because the following lines use the menu items and
		/// bars it creates.
		/// </summary>
		public MainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            Utility.InitializeImageManager("maps");

			menuItemSettings.Text = "Express Settings";
			// The ampersand marks the access key in the menu text.
			menuItemAbout.Text = "&About Express";

			menuItemSettings2.Text = "Express Settings";
			menuItemAbout2.Text = "&About Express";
            // Both purchase items are tied to the same alias that menuPurchaseMap_Click later
            // passes to PurchaseForm.
            Utility.ManagePurchaseMenuItem(menuPurchaseMap, "MAPS");
            Utility.ManagePurchaseMenuItem(menuPurchaseRoute, "MAPS");

            Utility.InitializeTitleBarCommandBar(this.TuxTitleBar, this.CommandBar, this, "Express Maps");
		}

        /// <summary>
        /// Fills a list field's combo when the field is activated. The case numbers match the order
        /// in which MainForm_Load adds fields, counting fields only: origin address 0, city 1,
        /// state 2, country 3, ZIP 4, then destination address 5, city 6, state 7, country 8, ZIP
        /// 9. Adding or reordering fields means updating these numbers.
        /// </summary>
        private void rfDirections_CustomFormActivateItem(object sender, CustomFormEventArgs e)
        {
            ExpressComboBox o = null;
            switch (e.Item.Index)
            {
                case 2:
                    o = (ExpressComboBox)e.EditableControl;
                    // The selection comes from IntFieldValue, which SetStateControl sets to the
                    // position in Utility.States. The combo must therefore be filled from that
                    // same list in the same order.
                    foreach (StateIdentifier s in Utility.States)
                    {
                        o.Items.Add(s);
                    }
                    o.SelectedIndex = rfDirectionsOriginState.IntFieldValue;
                	break;
                case 3:
                    o = (ExpressComboBox)e.EditableControl;
                    // These two items give index 0 to Canada and 1 to United States.
                    // SetCountryControl computes IntFieldValue from the position in
                    // Utility.NACountryCodes, so that list must use the same order for the
                    // selection to be right.
                    o.Items.Add("Canada");
                    o.Items.Add("United States");
                    o.SelectedIndex = rfDirectionsOriginCountry.IntFieldValue;
                	break;
                case 7:
                    o = (ExpressComboBox)e.EditableControl;
                    foreach (StateIdentifier s in Utility.States)
                    {
                        o.Items.Add(s);
                    }
                    o.SelectedIndex = rfDirectionsDestinationState.IntFieldValue;
                    break;
                case 8:
                    o = (ExpressComboBox)e.EditableControl;
                    o.Items.Add("Canada");
                    o.Items.Add("United States");
                    o.SelectedIndex = rfDirectionsDestinationCountry.IntFieldValue;
                	break;
            }
        }

        /// <summary>
        /// Same as the directions handler, for the single map form, where state is field 2 and
        /// country is field 3.
        /// </summary>
        private void rfMaps_CustomFormActivateItem(object sender, CustomFormEventArgs e)
        {
            ExpressComboBox o = null;
            switch (e.Item.Index)
            {
                case 2:
                    o = (ExpressComboBox)e.EditableControl;
                    foreach (StateIdentifier s in Utility.States)
                    {
                        o.Items.Add(s);
                    }
                    o.SelectedIndex = rfMapsState.IntFieldValue;
                	break;
                case 3:
                    o = (ExpressComboBox)e.EditableControl;
                    o.Items.Add("Canada");
                    o.Items.Add("United States");
                    o.SelectedIndex = rfMapsCountry.IntFieldValue;
                	break;
            }
        }

		/// <summary>
		/// Builds both forms and restores the last session, in a fixed order. The cache is loaded
		/// first, and the activate and command bar handlers are wired before any view is shown.
		/// Fields are added in the order the activate handlers rely on, cached values are copied in
		/// unless an address was passed in, and only then is the first view chosen.
		/// </summary>
		private void MainForm_Load(object sender, EventArgs e)
		{
			#region Load until last screen or file does not exist
			// True when the cache load succeeded; only then are ps values copied into the fields
			// below.
			bool ret = ps.LoadFromCache();
            // Centers the "Origin" and "Destination" headings.
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;

            rfMaps.CustomFormActivateItem += new CustomFormActivateItem(rfMaps_CustomFormActivateItem);
            rfDirections.CustomFormActivateItem += new CustomFormActivateItem(rfDirections_CustomFormActivateItem);
            CommandBar.CommandBarItemClicked += new CommandBarItemClicked(CommandBar_CommandBarItemClicked);
           
            rfMaps.AddField(rfMapsAddress);
            rfMaps.AddField(rfMapsCity);
            rfMaps.AddField(rfMapsState);
            rfMaps.AddField(rfMapsCountry);
            rfMaps.AddField(rfMapsZip);
            // Each ZIP entry is required, digits only and at most 5 characters; the origin and
            // destination ZIP fields get the same settings.
            rfMapsZip.Required = true;
            rfMapsZip.Numeric = true;
            rfMapsZip.LimitText = 5;


            rfDirections.AddStatic(new RenderedStatic("Origin", sf, true, Color.Blue));

            rfDirections.AddField(rfDirectionsOriginAdress);
            rfDirections.AddField(rfDirectionsOriginCity);
            rfDirections.AddField(rfDirectionsOriginState);
            rfDirections.AddField(rfDirectionsOriginCountry);
            rfDirections.AddField(rfDirectionsOriginZip);
            rfDirectionsOriginZip.Required = true;
            rfDirectionsOriginZip.Numeric = true;
            rfDirectionsOriginZip.LimitText = 5;

            rfDirections.AddBlankLine();

            rfDirections.AddStatic(new RenderedStatic("Destination", sf, true, Color.Blue));
            
            rfDirections.AddField(rfDirectionsDestinationAdress);
            rfDirections.AddField(rfDirectionsDestinationCity);
            rfDirections.AddField(rfDirectionsDestinationState);
            rfDirections.AddField(rfDirectionsDestinationCountry);
            rfDirections.AddField(rfDirectionsDestinationZip);
            rfDirectionsDestinationZip.Required = true;
            rfDirectionsDestinationZip.Numeric = true;
            rfDirectionsDestinationZip.LimitText = 5;

            if (ret == true)
            {
                // A passed-in map address wins over the cached map fields, yet the cached route
                // fields are still restored in that case, and the reverse holds for a passed-in
                // route address.
                if (_MapAddress == false)
                {
                	rfMapsAddress.StrFieldValue = ps.MapStreet;
                	rfMapsCity.StrFieldValue = ps.MapCity;
                	rfMapsZip.StrFieldValue = ps.MapZipCode;
            		// State and country go through the helpers, so both the name and the list
            		// index are set from the cached abbreviation. An empty cached value leaves the
            		// field untouched.
            		SetStateControl(rfMapsState, ps.MapState);
            		SetCountryControl(rfMapsCountry, ps.MapCountry);
                }
                if (_RouteAddress == false)
                {
                    rfDirectionsOriginAdress.StrFieldValue = ps.OrigStreet;
                    rfDirectionsOriginCity.StrFieldValue = ps.OrigCity;
                    rfDirectionsOriginZip.StrFieldValue = ps.OrigZipCode;
                    rfDirectionsDestinationAdress.StrFieldValue = ps.DestStreet;
                    rfDirectionsDestinationCity.StrFieldValue = ps.DestCity;
                    rfDirectionsDestinationZip.StrFieldValue = ps.DestZipCode;
                    SetStateControl(rfDirectionsOriginState, ps.OrigState);
                    SetStateControl(rfDirectionsDestinationState, ps.DestState);
                    SetCountryControl(rfDirectionsOriginCountry, ps.OrigCountry);
                    SetCountryControl(rfDirectionsDestinationCountry, ps.DestCountry);
                }
            }

            // The stack is cleared on each load, so Back never returns to views from an earlier
            // showing of the form.
            CallStack.Clear();
			Cursor.Current = Cursors.Default;

			// Maps is set first so its menu and buttons exist. A passed-in map address then starts
			// a map request at once. A passed-in route address only switches to Directions, which
			// leaves Maps on the stack and the request to the user.
			vType = ViewTypes.Maps;
            if (_MapAddress == true)
			{
                this.menuItemMap_Click(this, null);
                _MapAddress = false;
			}
            if (_RouteAddress == true)
            {
                vType = ViewTypes.Directions;
                _RouteAddress = false;
            }

            RalleNix.Miscellaneous.Utility.WaitForImageLoadThread("maps");
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Opens the form for one address and returns the view it closed in. State and country
		/// arrive as abbreviations and are turned into full names by a linear search; an
		/// abbreviation with no match leaves that field as it was. Only StrFieldValue is set here,
		/// not the list index. The radius is reset before the search, and the _MapAddress flag
		/// makes MainForm_Load search immediately.
		/// </summary>
		public ViewTypes MapAddress(string addr1, string city, string state, string country, string zip)
		{
            rfMapsAddress.StrFieldValue = addr1;
            rfMapsCity.StrFieldValue = city;
            rfMapsZip.StrFieldValue = zip;
            foreach (StateIdentifier s in Utility.States)
            {
                if (s.Abbreviation.Equals(state))
                {
                    rfMapsState.StrFieldValue = s.State;
                    break;
                }
            }

            foreach (CountryCode c in Utility.CountryCodes)
            {
                if (c.Abbreviation.Equals(country))
                {
                    rfMapsCountry.StrFieldValue = c.Country;
                    break;
                }
            }
            _MapAddress = true;
            ps.ResetRadius();
			// ShowDialog blocks until the form closes, so the value returned is ViewType at that
			// point, for example PageOne when the user left through PageOne.
			this.ShowDialog();
            return ViewType;
		}

        /// <summary>
        /// Same as MapAddress, but fills the destination fields. The form opens on Directions
        /// without sending a request, so the user still has to supply an origin and choose Route.
        /// </summary>
        public ViewTypes RouteAddress(string addr1, string city, string state, string country, string zip)
        {
            rfDirectionsDestinationAdress.StrFieldValue = addr1;
            rfDirectionsDestinationCity.StrFieldValue = city;
            rfDirectionsDestinationZip.StrFieldValue = zip;

            foreach (StateIdentifier s in Utility.States)
            {
                if (s.Abbreviation.Equals(state))
                {
                    rfDirectionsDestinationState.StrFieldValue = s.State;
                    break;
                }
            }

            foreach (CountryCode c in Utility.CountryCodes)
            {
                if (c.Abbreviation.Equals(country))
                {
                    rfDirectionsDestinationCountry.StrFieldValue = c.Country;
                    break;
                }
            }

            _RouteAddress = true;
            ps.ResetRadius();
            this.ShowDialog();
            return ViewType;
        }


		/// <summary>
		/// Sets a list field from a state abbreviation, storing both the full name and its position
		/// in Utility.States. For example, a match on the sixth entry sets IntFieldValue to 5. An
		/// empty abbreviation, or one with no match, leaves the field unchanged.
		/// </summary>
		protected void SetStateControl(RenderedField ctrl, string state)
		{
            if (state == String.Empty)
                return;
			int index = 0;
            foreach (StateIdentifier s in Utility.States)
            {
				if (s.Abbreviation == state)
				{
                    ctrl.StrFieldValue = s.State;
					ctrl.IntFieldValue = index;
					break;
				}
				index++;
			}
		}

		/// <summary>
		/// Same as SetStateControl, but searches Utility.NACountryCodes, whose positions must line
		/// up with the two combo items the activate handlers add. MapAddress and RouteAddress
		/// search Utility.CountryCodes instead and set only the name.
		/// </summary>
		protected void SetCountryControl(RenderedField ctrl, string cntry)
		{
            if (cntry == String.Empty)
                return;
			int index = 0;
            foreach (CountryCode c in Utility.NACountryCodes)
            {
				if (c.Abbreviation == cntry)
				{
                    ctrl.StrFieldValue = c.Country;
					ctrl.IntFieldValue = index;
					break;
				}
				index++;
			}
		}

		/// <summary>
		/// Copies the chosen forms back into ps, ending any edit first so the values read are the
		/// ones on screen. List fields hold full names and are mapped back to abbreviations. When
		/// FindState or FindCountry returns null, ps keeps its previous abbreviation for that
		/// value.
		/// </summary>
		protected void SaveControlValues(bool bSaveMap, bool bSaveDirections)
		{
			if (bSaveMap == true)
			{
                rfMaps.EndEditMode();
                ps.MapStreet = rfMapsAddress.StrFieldValue;
                ps.MapCity = rfMapsCity.StrFieldValue;
                ps.MapZipCode = rfMapsZip.StrFieldValue;
                StateIdentifier sid = Utility.FindState(rfMapsState.StrFieldValue);
                if (sid != null)
                    ps.MapState = sid.Abbreviation;
                CountryCode cid = Utility.FindCountry(rfMapsCountry.StrFieldValue);
                if (cid != null)
                    ps.MapCountry = cid.Abbreviation;
			}

            if (bSaveDirections == true)
            {
                rfDirections.EndEditMode();
                ps.OrigStreet = rfDirectionsOriginAdress.StrFieldValue;
                ps.OrigCity = rfDirectionsOriginCity.StrFieldValue;
                ps.OrigZipCode = rfDirectionsOriginZip.StrFieldValue;

                ps.DestStreet = rfDirectionsDestinationAdress.StrFieldValue;
                ps.DestCity = rfDirectionsDestinationCity.StrFieldValue;
                ps.DestZipCode = rfDirectionsDestinationZip.StrFieldValue;

                StateIdentifier sid = Utility.FindState(rfDirectionsOriginState.StrFieldValue);
                if (sid != null)
                    ps.OrigState = sid.Abbreviation;
                CountryCode cid = Utility.FindCountry(rfDirectionsOriginCountry.StrFieldValue);
                if (cid != null)
                    ps.OrigCountry = cid.Abbreviation;

                sid = Utility.FindState(rfDirectionsDestinationState.StrFieldValue);
                if (sid != null)
                    ps.DestState = sid.Abbreviation;
                cid = Utility.FindCountry(rfDirectionsDestinationCountry.StrFieldValue);
                if (cid != null)
                    ps.DestCountry = cid.Abbreviation;
            }
		}

        /// <summary>
        /// Requests a map around ps.Latitude and ps.Longitude after a pan. The caller must already
        /// have checked that no request is running. The response goes to the LatLong handler, which
        /// shows the map viewer again.
        /// </summary>
        protected void SendPanImageRequest()
        {
            ps.SearchType = MapsProxyServer.SearchTypes.LatLong;
            ProxyControl = new ProxyServerProgressControl(ps);
            if (ProxyControl != null)
            {
                ProxyControl.ProxyRequestCompleted += new ProxyRequestCompleted(ProxyControl_LatLongProxyRequestCompleted);
                ProxyControl.Dock = DockStyle.Bottom;
                Controls.Add(ProxyControl);
            }
        }

        /// <summary>
        /// Gives the tabbing focus back to the current view's content control; used when the arrow
        /// keys leave the command bar. For PageOne and NONE, focus stays where it is.
        /// </summary>
        protected void SetViewByViewType()
        {
            switch (ViewType)
            {
                case ViewTypes.Maps:
                    ActiveControl = rfMaps;
                    break;
                case ViewTypes.Directions:
                    ActiveControl = rfDirections;
                    break;
                case ViewTypes.MapViewer:
                    ActiveControl = ctrlMapControl;
                    break;
                case ViewTypes.RouteViewer:
                    ActiveControl = ctrlRouteViewer;
                    break;
            }
        }

		/// <summary>
		/// Lays out one view. All four content controls are hidden and the command bar is emptied
		/// first, so each branch only shows its own control, menu and buttons. A type with no
		/// branch, such as PageOne, leaves nothing visible. The toolbar follows
		/// ExpressSettings.ShowToolbar in every branch. ViewType is written last, so code running
		/// during the switch still sees the old view, and CallStack is never touched here.
		/// </summary>
		protected void SetViewType(ViewTypes type)
		{
            rfMaps.Visible = false;
            rfDirections.Visible = false;
            ctrlRouteViewer.Visible = false;
            ctrlMapControl.Visible = false;
            CommandBar.CmdBarItems.Clear();
			if (type == ViewTypes.Maps)
			{
                this.Menu = mapsMenu;
                 TitleBar.Title = "Mapping";

                 TitleBar.Visible = true;

                 CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem("PageOne", CMDBAR_PAGEONE));
                 CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem("Map", CMDBAR_MAP));
                 CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem("Recent", CMDBAR_RECENT));
                 CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem("Route", CMDBAR_DIRECTIONS));
                
				 CommandBar.Visible = ExpressSettings.ShowToolbar;

                 ActiveControl = rfMaps;

				rfMaps.Visible = true;
			}
			else if (type == ViewTypes.Directions)
			{
                this.Menu = routeMenu;
                 TitleBar.Title = "Directions";
                 TitleBar.Visible = true;
                CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem("PageOne", CMDBAR_PAGEONE));
                CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem("Route", CMDBAR_ROUTE));
                CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem("Recent", CMDBAR_RECENT));
                CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem("Maps", CMDBAR_MAPS));

				CommandBar.Visible = ExpressSettings.ShowToolbar;

                 ActiveControl = rfDirections;
                rfDirections.Visible = true;
			}
            else if (type == ViewTypes.MapViewer)
            {
                // Ends any pending edit in the directions form before the map viewer replaces it.
                rfDirections.EndEditMode();
                TitleBar.Visible = false;
                this.Menu = imageMenu;
                CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem("Back", CMDBAR_BACK));
                CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem("Zoom In", CMDBAR_ZOOMIN));
                CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem("Zoom Out", CMDBAR_ZOOMOUT));
                CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem("Full Screen", CMDBAR_FULLSCREEN));

				CommandBar.Visible = ExpressSettings.ShowToolbar;

                 ActiveControl = ctrlMapControl;
                // The image is reassigned on every entry, which is how zoom and pan results reach
                // the viewer.
                ctrlMapControl.Image = ps.MapImage;
                ctrlMapControl.Visible = true;
            }
            else if (type == ViewTypes.RouteViewer)
            {
                TitleBar.Visible = false;
                this.Menu = rteViewMenu;
                CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem("Back", CMDBAR_BACK));
                CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem("Origin", CMDBAR_ORIGIN));
                CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem("Dest", CMDBAR_DESTINATION));
                CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem("PageOne", CMDBAR_PAGEONE));

				CommandBar.Visible = ExpressSettings.ShowToolbar;

                 ActiveControl = ctrlRouteViewer;

				ctrlRouteViewer.Visible = true;
            }


            //Add the Hack if Options[menu] are on top of OK[menu]
            Utility.AddMenuHack(this);
            
			ViewType = type;
		}

        /// <summary>
        /// Routes a command bar button to the handler its menu item uses. An edit in the map form
        /// is ended first, so the handler reads the value on screen.
        /// </summary>
        private void CommandBar_CommandBarItemClicked(object sender, TuxedoCommandBarEventArgs e)
        {
			if (ViewType == ViewTypes.Maps)
				rfMaps.EndEditMode();

            switch (e.Item.ID)
            {
                case CMDBAR_PAGEONE:
                    this.menuItemPageOne_Click(this, null);
                    break;
                case CMDBAR_MAP:
                    this.menuItemMap_Click(this, null);
                    break;
                case CMDBAR_ROUTE:
                    this.menuItemRoute_Click(this, null);
                    break;
                case CMDBAR_RECENT:
                    this.menuItemPrevResults_Click(this, null);
                    break;
                case CMDBAR_MAPS:
                    this.menuItemMaps_Click(this, null);
                    break;
                case CMDBAR_DIRECTIONS:
                    this.menuItemDirections_Click(this, null);
                    break;
                case CMDBAR_ZOOMIN:
                    this.menuItemZoomin_Click(this, null);
                    break;
                case CMDBAR_ZOOMOUT:
                    this.menuItemZoomout_Click(this, null);
                    break;
                case CMDBAR_FULLSCREEN:
                    this.menuItemFullScreen_Click(this, null);
                    break;
                case CMDBAR_ORIGIN:
                    this.menuItemMapOrigin_Click(this, null);
                    break;
                case CMDBAR_DESTINATION:
                    this.menuItemMapDest_Click(this, null);
                    break;
                // Back closes the form. MainForm_Closing cancels that close for the viewers and
                // pops the previous view instead.
                case CMDBAR_BACK:
                    this.Close();
                    break;
            }
        }

		/// <summary>
		/// Handles an address search. The progress control is removed and disposed before the
		/// response is loaded, so ProxyControl is null again and new requests are allowed. The
		/// viewer is shown only when the response produced an image; otherwise the address form
		/// stays.
		/// </summary>
		private void ProxyControl_MapProxyRequestCompleted(object sender)
		{
			this.Controls.Remove(ProxyControl);
			ProxyControl.Dispose();
			ProxyControl = null;

			ps.LoadAddressResponse();

			Cursor.Current = Cursors.Default;
			if (ps.MapImage != null)
			{
                vType = ViewTypes.MapViewer;
			}
		}

		/// <summary>
		/// Handles a route request the same way. The route viewer is given ps and shown only when
		/// the result has at least one leg.
		/// </summary>
		private void ProxyControl_RouteProxyRequestCompleted(object sender)
		{
			this.Controls.Remove(ProxyControl);
			ProxyControl.Dispose();
			ProxyControl = null;

			ps.LoadRouteResponse();

			Cursor.Current = Cursors.Default;
			if (ps.RouteResult.Legs.Count > 0)
			{
				ctrlRouteViewer.MapsProxy = ps;
                vType = ViewTypes.RouteViewer;
			}
		}

		/// <summary>
		/// Handles zoom and pan responses. When the form is already in MapViewer, the vType
		/// assignment pushes nothing, and SetViewType puts the new image into the viewer.
		/// </summary>
		private void ProxyControl_LatLongProxyRequestCompleted(object sender)
		{
			this.Controls.Remove(ProxyControl);
			ProxyControl.Dispose();
			ProxyControl = null;

			ps.LoadLatLongResponse();

			if (ps.MapImage != null)
			{
				this.vType = ViewTypes.MapViewer;
			}
		}

        /// <summary>
        /// Starts an address search. The map fields are first saved into ps and checked there: a
        /// search needs both city and state, or a ZIP code. For example, city "Springfield" with
        /// empty state and ZIP fails, while an empty city with ZIP "12345" passes. On success a
        /// progress control is added for ps, and its completion event leads to
        /// ProxyControl_MapProxyRequestCompleted.
        /// </summary>
        private void menuItemMap_Click(object sender, EventArgs e)
        {
			if (ProxyControl != null)
				return;

			SaveControlValues(true, false);

            bool bError = false;
			// A ZIP code alone satisfies the check, because the city and state test is combined
			// with the ZIP test by AND.
			if (((ps.MapCity.Length <= 0) || (ps.MapState.Length <= 0)) && (ps.MapZipCode.Length <= 0))
			{
				bError = true;
			}

			if (bError == true)
			{
				string szMessage = @"error: City/State or ZIP Code is required for search.";
				MessageBox.Show(szMessage);
				return;
			}

            ps.SearchType = MapsProxyServer.SearchTypes.Address;
			ProxyControl = new ProxyServerProgressControl(ps);
			if (ProxyControl != null)
			{
				ProxyControl.ProxyRequestCompleted +=new ProxyRequestCompleted(ProxyControl_MapProxyRequestCompleted);
				ProxyControl.Dock = DockStyle.Bottom;
				Controls.Add(ProxyControl);
			}
        }

        /// <summary>
        /// Starts a route request, applying the same rule to both origin and destination. If either
        /// end fails, one error is shown and nothing is sent.
        /// </summary>
        private void menuItemRoute_Click(object sender, EventArgs e)
        {
			if (ProxyControl != null)
				return;

            SaveControlValues(false, true);

            bool bError = false;
            if (((ps.OrigCity.Length <= 0) || (ps.OrigState.Length <= 0)) && (ps.OrigZipCode.Length <= 0))
            {
                bError = true;
            }

            if (((ps.DestCity.Length <= 0) || (ps.DestState.Length <= 0)) && (ps.DestZipCode.Length <= 0))
            {
                bError = true;
            }

            if (bError == true)
            {
                string szMessage = @"error: City/State or ZIP Code is required for search.";
				MessageBox.Show(szMessage);
                return;
            }

            ps.SearchType = MapsProxyServer.SearchTypes.Route;
			ProxyControl = new ProxyServerProgressControl(ps);
			if (ProxyControl != null)
			{
                ProxyControl.ProxyRequestCompleted +=new ProxyRequestCompleted(ProxyControl_RouteProxyRequestCompleted);
				ProxyControl.Dock = DockStyle.Bottom;
				Controls.Add(ProxyControl);
			}
        }

        /// <summary>
        /// Shows the last result again without a new request: the map image from the Maps view, or
        /// the route from the Directions view. Nothing happens in other views or when no result is
        /// held.
        /// </summary>
        private void menuItemPrevResults_Click(object sender, EventArgs e)
        {
			if (ViewType == ViewTypes.Maps)
			{
				if (ps.MapImage != null)
					this.vType = ViewTypes.MapViewer;
			}
			else if (ViewType == ViewTypes.Directions)
			{
				if (ps.RouteResult.Legs.Count > 0)
				{
					ctrlRouteViewer.MapsProxy = ps;
					vType = ViewTypes.RouteViewer;
				}
			}

		}

		/// <summary>
		/// Lets the user pick a contact and reports which address to read. HomeAddress here is true
		/// when any business field is set, and BusinessAddress when any home field is set.
		/// UseBusinessAddress therefore ends up true only when every home field is empty and some
		/// business field is not. Returns null when the chooser is cancelled or nothing is
		/// selected.
		/// </summary>
		private Microsoft.WindowsMobile.PocketOutlook.Contact GetContact(out bool UseBusinessAddress)
		{
			Microsoft.WindowsMobile.PocketOutlook.Contact contact = null; 
			UseBusinessAddress = false;

			Microsoft.WindowsMobile.Forms.ChooseContactDialog chooser = new Microsoft.WindowsMobile.Forms.ChooseContactDialog();
			chooser.Title = "Select contact";
			if (chooser.ShowDialog() == DialogResult.OK)
			{
				contact = chooser.SelectedContact;
				if (contact != null)
				{
					bool HomeAddress = ((contact.BusinessAddressStreet.Length > 0) || 
										(contact.BusinessAddressCity.Length > 0) || 
										(contact.BusinessAddressState.Length > 0) || 
										(contact.BusinessAddressPostalCode.Length > 0));

					bool BusinessAddress = ((contact.HomeAddressStreet.Length > 0) || 
											(contact.HomeAddressCity.Length > 0) || 
											(contact.HomeAddressState.Length > 0) || 
											(contact.HomeAddressPostalCode.Length > 0));
					if (BusinessAddress == false)
					{
						if (HomeAddress == true)
						{
							UseBusinessAddress = true;
						}
					}
				}
			}

			return contact;
		}

        /// <summary>
        /// Clears only the map form; the directions fields are untouched. Invalidate followed by
        /// Update repaints at once rather than waiting for the next paint.
        /// </summary>
        private void menuItemClearFields_Click(object sender, EventArgs e)
        {
			rfMaps.EndEditMode();
            rfMapsAddress.StrFieldValue = string.Empty;
            rfMapsCity.StrFieldValue = string.Empty;
            rfMapsZip.StrFieldValue = string.Empty;
            rfMapsCountry.StrFieldValue = string.Empty;
            rfMapsState.StrFieldValue = string.Empty;
            rfMaps.Invalidate();
            rfMaps.Update();
        }

        /// <summary>
        /// Copies the chosen contact's address into the map form. Street, city, ZIP and country are
        /// copied as text. The state is looked up by abbreviation and keeps its previous value when
        /// there is no match.
        /// </summary>
        private void menuItemAddressFromContacts_Click(object sender, EventArgs e)
        {
            bool UseBusinessAddress = false;

			rfMaps.EndEditMode();
			Microsoft.WindowsMobile.PocketOutlook.Contact contact = GetContact(out UseBusinessAddress);
			if (contact != null)
			{
                String StateAbbrv = null;
				if (UseBusinessAddress == true)
				{
                    rfMapsAddress.StrFieldValue = contact.BusinessAddressStreet;
                    rfMapsCity.StrFieldValue = contact.BusinessAddressCity;
                    rfMapsZip.StrFieldValue = contact.BusinessAddressPostalCode;
                    rfMapsCountry.StrFieldValue = contact.BusinessAddressCountry;
                    StateAbbrv = contact.BusinessAddressState;
				}
				else
				{
                    rfMapsAddress.StrFieldValue = contact.HomeAddressStreet;
                    rfMapsCity.StrFieldValue = contact.HomeAddressCity;
                    rfMapsZip.StrFieldValue = contact.HomeAddressPostalCode;
                    rfMapsCountry.StrFieldValue = contact.HomeAddressCountry;
                    StateAbbrv = contact.HomeAddressState;
				}
                foreach (StateIdentifier s in Utility.States)
                {
                    if (s.Abbreviation == StateAbbrv)
                    {
                        rfMapsState.StrFieldValue = s.State;
                        break;
                    }
                }
                rfMaps.Invalidate();
                rfMaps.Update();
            }
        }

        /// <summary>
        /// Same as the map version, but fills the origin fields of the directions form.
        /// </summary>
        private void menuItemOrigFromContacts_Click(object sender, EventArgs e)
        {
            bool UseBusinessAddress = false;

			rfDirections.EndEditMode();
			Microsoft.WindowsMobile.PocketOutlook.Contact contact = GetContact(out UseBusinessAddress);
			if (contact != null)
			{
				String StateAbbrv = null;
				if (UseBusinessAddress == true)
				{
                    rfDirectionsOriginAdress.StrFieldValue = contact.BusinessAddressStreet;
                    rfDirectionsOriginCity.StrFieldValue = contact.BusinessAddressCity;
                    rfDirectionsOriginZip.StrFieldValue = contact.BusinessAddressPostalCode;
                    rfDirectionsOriginCountry.StrFieldValue = contact.BusinessAddressCountry;
                    StateAbbrv = contact.BusinessAddressState;
				}
				else
				{
                    rfDirectionsOriginAdress.StrFieldValue = contact.HomeAddressStreet;
                    rfDirectionsOriginCity.StrFieldValue = contact.HomeAddressCity;
                    rfDirectionsOriginZip.StrFieldValue = contact.HomeAddressPostalCode;
                    rfDirectionsOriginCountry.StrFieldValue = contact.HomeAddressCountry;
                    StateAbbrv = contact.HomeAddressState;
				}
                foreach (StateIdentifier s in Utility.States)
                {
                    if (s.Abbreviation == StateAbbrv)
                    {
                        rfDirectionsOriginState.StrFieldValue = s.State;
                        break;
                    }
                }
                rfDirections.Invalidate();
                rfDirections.Update();
            }
        }

        /// <summary>
        /// Same as the map version, but fills the destination fields of the directions form.
        /// </summary>
        private void menuItemDestFromContacts_Click(object sender, EventArgs e)
        {
            bool UseBusinessAddress = false;

			rfDirections.EndEditMode();
			Microsoft.WindowsMobile.PocketOutlook.Contact contact = GetContact(out UseBusinessAddress);
			if (contact != null)
			{
				rfDirections.EndEditMode();
				String StateAbbrv = null;
				if (UseBusinessAddress == true)
				{
					rfDirectionsDestinationAdress.StrFieldValue = contact.BusinessAddressStreet;
					rfDirectionsDestinationCity.StrFieldValue = contact.BusinessAddressCity;
					rfDirectionsDestinationZip.StrFieldValue = contact.BusinessAddressPostalCode;
					rfDirectionsDestinationCountry.StrFieldValue = contact.BusinessAddressCountry;
					StateAbbrv = contact.BusinessAddressState;
				}
				else
				{
					rfDirectionsDestinationAdress.StrFieldValue = contact.HomeAddressStreet;
					rfDirectionsDestinationCity.StrFieldValue = contact.HomeAddressCity;
					rfDirectionsDestinationZip.StrFieldValue = contact.HomeAddressPostalCode;
					rfDirectionsDestinationCountry.StrFieldValue = contact.HomeAddressCountry;
					StateAbbrv = contact.HomeAddressState;
				}
                foreach (StateIdentifier s in Utility.States)
                {
                    if (s.Abbreviation == StateAbbrv)
                    {
                        rfDirectionsDestinationState.StrFieldValue = s.State;
                        break;
                    }
                }
                rfDirections.Invalidate();
                rfDirections.Update();
            }
        }

        /// <summary>
        /// Maps the route's origin: copies the origin fields into the map form and runs a normal
        /// address search, including its validation. From RouteViewer the resulting switch to
        /// MapViewer pushes RouteViewer, so Back returns to the route. The early return keeps the
        /// map fields unchanged while a request is running.
        /// </summary>
        private void menuItemMapOrigin_Click(object sender, EventArgs e)
        {
			if (ProxyControl != null)
				return;

			rfDirections.EndEditMode();
            rfMapsAddress.StrFieldValue = rfDirectionsOriginAdress.StrFieldValue;
            rfMapsCity.StrFieldValue = rfDirectionsOriginCity.StrFieldValue;
            rfMapsState.StrFieldValue = rfDirectionsOriginState.StrFieldValue;
            rfMapsZip.StrFieldValue = rfDirectionsOriginZip.StrFieldValue;
            rfMapsCountry.StrFieldValue = rfDirectionsOriginCountry.StrFieldValue; ;
            ps.ResetRadius();
            this.menuItemMap_Click(this, null);
        }

        /// <summary>
        /// Same as menuItemMapOrigin_Click, using the destination fields.
        /// </summary>
        private void menuItemMapDest_Click(object sender, EventArgs e)
        {
			if (ProxyControl != null)
				return;

			rfDirections.EndEditMode();
            rfMapsAddress.StrFieldValue = rfDirectionsDestinationAdress.StrFieldValue;
            rfMapsCity.StrFieldValue = rfDirectionsDestinationCity.StrFieldValue;
            rfMapsState.StrFieldValue = rfDirectionsDestinationState.StrFieldValue;
            rfMapsZip.StrFieldValue = rfDirectionsDestinationZip.StrFieldValue;
            rfMapsCountry.StrFieldValue = rfDirectionsDestinationCountry.StrFieldValue;
            ps.ResetRadius();
            this.menuItemMap_Click(this, null);
        }

        /// <summary>
        /// Copies the map address into the destination fields and opens Directions; the previous
        /// view goes onto CallStack.
        /// </summary>
        private void menuItemDirectionsTo_Click(object sender, EventArgs e)
        {
			rfDirections.EndEditMode();
            rfDirectionsDestinationAdress.StrFieldValue = rfMapsAddress.StrFieldValue;
            rfDirectionsDestinationCity.StrFieldValue = rfMapsCity.StrFieldValue;
            rfDirectionsDestinationState.StrFieldValue = rfMapsState.StrFieldValue;
            rfDirectionsDestinationZip.StrFieldValue = rfMapsZip.StrFieldValue;
            rfDirectionsDestinationCountry.StrFieldValue = rfMapsCountry.StrFieldValue;
            vType = ViewTypes.Directions;
        }

        /// <summary>
        /// Same as menuItemDirectionsTo_Click, but fills the origin fields.
        /// </summary>
        private void menuItemDirectionsFrom_Click(object sender, EventArgs e)
        {
			rfDirections.EndEditMode();
            rfDirectionsOriginAdress.StrFieldValue = rfMapsAddress.StrFieldValue;
            rfDirectionsOriginCity.StrFieldValue = rfMapsCity.StrFieldValue;
            rfDirectionsOriginState.StrFieldValue = rfMapsState.StrFieldValue;
            rfDirectionsOriginZip.StrFieldValue = rfMapsZip.StrFieldValue;
            rfDirectionsOriginCountry.StrFieldValue = rfMapsCountry.StrFieldValue;
            vType = ViewTypes.Directions;
        }

        /// <summary>
        /// Exchanges the text of all five origin and destination fields through temporaries, then
        /// repaints.
        /// </summary>
        private void menuItemSwap_Click(object sender, EventArgs e)
        {
			rfDirections.EndEditMode();
            string origAdr = rfDirectionsOriginAdress.StrFieldValue;
            string origCity = rfDirectionsOriginCity.StrFieldValue;
            string origState = rfDirectionsOriginState.StrFieldValue;
            string origZip = rfDirectionsOriginZip.StrFieldValue;
            string origCountry = rfDirectionsOriginCountry.StrFieldValue;

            rfDirectionsOriginAdress.StrFieldValue = rfDirectionsDestinationAdress.StrFieldValue;
            rfDirectionsOriginCity.StrFieldValue = rfDirectionsDestinationCity.StrFieldValue;
            rfDirectionsOriginState.StrFieldValue = rfDirectionsDestinationState.StrFieldValue;
            rfDirectionsOriginZip.StrFieldValue = rfDirectionsDestinationZip.StrFieldValue;
            rfDirectionsOriginCountry.StrFieldValue = rfDirectionsDestinationCountry.StrFieldValue;

            rfDirectionsDestinationAdress.StrFieldValue = origAdr;
            rfDirectionsDestinationCity.StrFieldValue = origCity;
            rfDirectionsDestinationState.StrFieldValue = origState;
            rfDirectionsDestinationZip.StrFieldValue = origZip;
            rfDirectionsDestinationCountry.StrFieldValue = origCountry;
            rfDirections.Invalidate();
            rfDirections.Update();
        }

        /// <summary>
        /// Halves the radius and asks for a new map at the same center; for example, radius 2.0
        /// becomes 1.0. It needs an existing map and no running request.
        /// </summary>
        private void menuItemZoomin_Click(object sender, EventArgs e)
        {
			if (ProxyControl != null)
				return;
            if (ps.MapImage != null)
            {
                ps.Radius = ps.Radius * .5;
                ps.SearchType = MapsProxyServer.SearchTypes.LatLong;
				ProxyControl = new ProxyServerProgressControl(ps);
				if (ProxyControl != null)
				{
					ProxyControl.ProxyRequestCompleted +=new ProxyRequestCompleted(ProxyControl_LatLongProxyRequestCompleted);
					ProxyControl.Dock = DockStyle.Bottom;
					Controls.Add(ProxyControl);
				}
            }
        }

        /// <summary>
        /// Doubles the radius and asks for a new map at the same center; for example, radius 1.0
        /// becomes 2.0.
        /// </summary>
        private void menuItemZoomout_Click(object sender, EventArgs e)
        {
			if (ProxyControl != null)
				return;
			if (ps.MapImage != null)
            {
                ps.Radius = ps.Radius * 2;
                ps.SearchType = MapsProxyServer.SearchTypes.LatLong;
				ProxyControl = new ProxyServerProgressControl(ps);
				if (ProxyControl != null)
				{
					ProxyControl.ProxyRequestCompleted +=new ProxyRequestCompleted(ProxyControl_LatLongProxyRequestCompleted);
					ProxyControl.Dock = DockStyle.Bottom;
					Controls.Add(ProxyControl);
				}
            }
        }

        /// <summary>
        /// Pans by one radius. Latitude goes up by ps.Radius, so latitude 40.0 with radius 0.5
        /// gives a new center of 40.5. South subtracts from latitude, while east adds to longitude
        /// and west subtracts.
        /// </summary>
        private void menuItemMoveNorth_Click(object sender, EventArgs e)
        {
			if (ProxyControl != null)
				return;
			if (ps.MapImage != null)
            {
                ps.Latitude = ps.Latitude + ps.Radius;
                SendPanImageRequest();
            }
        }

        private void menuItemMoveSouth_Click(object sender, EventArgs e)
        {
			if (ProxyControl != null)
				return;
			if (ps.MapImage != null)
            {
                ps.Latitude = ps.Latitude - ps.Radius;
                SendPanImageRequest();
            }
        }

        private void menuItemMoveWest_Click(object sender, EventArgs e)
        {
			if (ProxyControl != null)
				return;
			if (ps.MapImage != null)
            {
                ps.Longitude = ps.Longitude - ps.Radius;
                SendPanImageRequest();
            }
        }

        private void menuItemMoveEast_Click(object sender, EventArgs e)
        {
			if (ProxyControl != null)
				return;
			if (ps.MapImage != null)
            {
                ps.Longitude = ps.Longitude + ps.Radius;
                SendPanImageRequest();
            }
        }

        /// <summary>
        /// E-mails the current map image. With no account it shows a message; with one account it
        /// uses that one; with several the user chooses, and cancelling stops here. The body lists
        /// the address last saved into ps, with the state as an abbreviation. Activate brings this
        /// form back to the front after each dialog.
        /// </summary>
        private void menuItemEmailImage_Click(object sender, EventArgs e)
        {
            List<OutlookAccount> Accounts = Utility.GetEMailAccounts();

            if (Accounts.Count == 0)
            {
                MessageBox.Show("There are no active E-Mail Accounts.", "Pocket Express");
                return;
            }

            string szAccount = string.Empty;

            if (Accounts.Count == 1)
            {
                szAccount = Accounts[0].Name;
            }
            else
            {
                OutlookAccountsForm chooseAccounts = new OutlookAccountsForm();
                if (chooseAccounts.ShowDialog() != DialogResult.OK)
                {
                    Activate();
                    return;
                }
                szAccount = chooseAccounts.AccountName;
                Activate();
            }

			const string MESSAGE = "Image of {0}, {1}, {2}, {3}";
			const string SUBJECT = "Maps image from Pocket Express";
			OutlookEMailForm f = new OutlookEMailForm();
			if (f.ShowDialog() == DialogResult.OK)
			{
				string addr = f.rfTo.StrFieldValue;
				string subj = SUBJECT;
				string msg = string.Format(MESSAGE, ps.MapStreet, ps.MapCity, ps.MapState, ps.MapZipCode);
				Utility.EMail(szAccount, addr, subj, msg, ps.MapImage);
			}
			Activate();
        }

        /// <summary>
        /// E-mails the route. Unlike the image version, cancelling the account chooser leaves
        /// szAccount empty, and the later check then skips sending. The body has the origin and
        /// destination from ps followed by the route viewer's text, and the route image is
        /// attached.
        /// </summary>
        private void menuItemEmailRoute_Click(object sender, EventArgs e)
        {
            List<OutlookAccount> Accounts = Utility.GetEMailAccounts();

            if (Accounts.Count == 0)
            {
                MessageBox.Show("There are no active E-Mail Accounts.", "Pocket Express");
                return;
            }

            string szAccount = string.Empty;

            if (Accounts.Count == 1)
            {
                szAccount = Accounts[0].Name;
            }
            else
            {
                OutlookAccountsForm chooseAccounts = new OutlookAccountsForm();
                if (chooseAccounts.ShowDialog() == DialogResult.OK)
                {
                    szAccount = chooseAccounts.AccountName;
                }
                Activate();
            }

            if (szAccount != string.Empty)
            {
                const string MESSAGE = "Directions \r\n from {0}, {1}, {2}, {3}\r\n to {4}, {5}, {6}, {7} \r\n\r\n";
                const string SUBJECT = "Directions from Pocket Express";
                OutlookEMailForm f = new OutlookEMailForm();
                if (f.ShowDialog() == DialogResult.OK)
                {
                    string addr = f.rfTo.StrFieldValue;
                    string subj = SUBJECT;
                    string msg = string.Format(MESSAGE, ps.OrigStreet, ps.OrigCity, ps.OrigState, ps.OrigZipCode, ps.DestStreet, ps.DestCity, ps.DestState, ps.DestZipCode);
                    msg = msg + this.ctrlRouteViewer.DirectionsText;
                    Utility.EMail(szAccount, addr, subj, msg, ps.RouteImage);
                }
                Activate();
            }
        }

        /// <summary>
        /// Sets ViewType directly, bypassing the stack. MainForm_Closing then takes the save path
        /// and closes, and MapAddress or RouteAddress returns PageOne.
        /// </summary>
        private void menuItemPageOne_Click(object sender, EventArgs e)
        {
            this.ViewType = ViewTypes.PageOne;
            this.Close();
        }

        private void menuItemMaps_Click(object sender, EventArgs e)
        {
            this.vType = ViewTypes.Maps;
        }

        /// <summary>
        /// From the Maps view, the map address becomes the destination before switching; from other
        /// views the fields are left as they are.
        /// </summary>
        private void menuItemDirections_Click(object sender, EventArgs e)
        {
			if (ViewType == ViewTypes.Maps)
			{
				rfMaps.EndEditMode();
				rfDirectionsDestinationAdress.StrFieldValue = rfMapsAddress.StrFieldValue;
				rfDirectionsDestinationCity.StrFieldValue = rfMapsCity.StrFieldValue;
				rfDirectionsDestinationState.StrFieldValue = rfMapsState.StrFieldValue;
				rfDirectionsDestinationZip.StrFieldValue = rfMapsZip.StrFieldValue;
				rfDirectionsDestinationCountry.StrFieldValue = rfMapsCountry.StrFieldValue;
			}
            this.vType = ViewTypes.Directions;
        }

        /// <summary>
        /// Shows the map image in a separate full screen dialog. The title bar, command bar and
        /// menu are hidden meanwhile and restored afterwards: the title bar to its former
        /// visibility, the command bar from ExpressSettings.ShowToolbar, and the menu to imageMenu.
        /// </summary>
        private void menuItemFullScreen_Click(object sender, EventArgs e)
        {
			if (ProxyControl != null)
				return;
			bool visible = this.TuxTitleBar.Visible;
			this.TuxTitleBar.Visible = false;
            this.CommandBar.Visible = false;
            this.Menu = null;
            ImageViewerForm siv = new ImageViewerForm();
            siv.Image = ps.MapImage;

            siv.ShowDialog();
            Activate();

			this.TuxTitleBar.Visible =visible;
            this.CommandBar.Visible = ExpressSettings.ShowToolbar;
            this.Menu = imageMenu;
		}

        /// <summary>
        /// After the settings dialog closes, toolbar visibility is read again so a changed setting
        /// takes effect at once.
        /// </summary>
        private void menuItemSettings_Click(object sender, EventArgs e)
        {
            ExpressSettingsForm form = new ExpressSettingsForm();
            form.ShowDialog();
            CommandBar.Visible = ExpressSettings.ShowToolbar;
            Activate();
        }

        private void menuItemHelp_Click(object sender, EventArgs e)
        {
			Utility.ShowHelp("maps.htm");
        }

        private void menuItemAbout_Click(object sender, EventArgs e)
        {
            AboutForm af = new AboutForm();
            af.ShowDialog();
        }

        /// <summary>
        /// Switches to PageOne without touching CallStack. If MainForm_Closing runs afterwards, it
        /// then saves and lets the form close rather than popping a view.
        /// </summary>
        public override void CloseEx()
        {
            SetViewType(ViewTypes.PageOne);
            base.CloseEx();
        }
        #endregion

        #region Control Handling
		/// <summary>
		/// Turns closing into Back while a viewer is showing: the previous view is popped and
		/// restored, and the close is cancelled. In the other views the values are saved and the
		/// form closes. Map fields are saved only when no map image is held, and route fields only
		/// when no route image is held, so after a successful search ps keeps the values that were
		/// searched. Then ps is written to the cache.
		/// </summary>
		private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
            bool bSave = true;
            switch (ViewType)
            {
                case ViewTypes.Maps:
                case ViewTypes.Directions:
					
                    break;
                case ViewTypes.MapViewer:
                case ViewTypes.RouteViewer:
					// The popped view may itself be a viewer, such as RouteViewer after mapping
					// the origin, so Back can take several steps.
					ViewTypes origType = CallStack.Pop();
                    SetViewType(origType);
					
                    e.Cancel = true;
                    bSave = false;
                    break;
                case ViewTypes.PageOne:
					
                    break;
            }

            if (bSave == true)
            {
                if (ps.MapImage == null)
                {
                    SaveControlValues(true, false);
                }

                if (ps.RouteImage == null)
                {
                    SaveControlValues(false, true);
                }

                // Written even when no field changed, so the next MainForm_Load restores these
                // values.
                ps.SaveToCache();
            }
		}

        #endregion

        /// <summary>
        /// Arrow keys first move within the focused control. When it cannot move, Down or Right
        /// sends focus to the command bar, and Up or Left from the command bar returns focus to the
        /// view. Return triggers the focused control's action. Every key is then also passed to
        /// HandleKey of whichever control is focused at that point, which may be the one just given
        /// focus.
        /// </summary>
        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up)
            {
                if (ActiveControl.MoveUp() == false)
                {
                    if (ActiveControl == CommandBar)
                    {
                        SetViewByViewType();
                    }
                }
            }
            else if (e.KeyCode == Keys.Down)
            {
                if (ActiveControl.MoveDown() == false)
                {
                    if (ActiveControl != CommandBar)
                    {
                        ActiveControl = CommandBar;
                    }
                }
            }
            else if (e.KeyCode == Keys.Left)
            {
                if (ActiveControl.MoveLeft(false) == false)
                {
                    if (ActiveControl == CommandBar)
                    {
                        SetViewByViewType();
                    }
                }
            }
            else if (e.KeyCode == Keys.Right)
            {
                if (ActiveControl.MoveRight(false) == false)
                {
                    if (ActiveControl != CommandBar)
                    {
                        ActiveControl = CommandBar;
                    }
                }
            }
            else if (e.KeyCode == Keys.Return)
            {
                ActiveControl.Action();
            }

            ActiveControl.HandleKey(e);
        }

        /// <summary>
        /// Opens the purchase form for the "MAPS" alias. On success, both purchase items are
        /// removed, since the Maps and Directions menus each hold one.
        /// </summary>
        private void menuPurchaseMap_Click(object sender, EventArgs e)
        {
            PurchaseForm form = new PurchaseForm();
            form.Alias = "MAPS";
            form.FormPurchaseMode = PurchaseForm.PurchaseMode.Channels;

            if (form.ShowDialog() == DialogResult.OK)
            {
                menuPurchaseMap.Parent.MenuItems.Remove(menuPurchaseMap);
                menuPurchaseRoute.Parent.MenuItems.Remove(menuPurchaseRoute);
            }

            Activate();
        }

        /// <summary>
        /// Back from the map viewer menu; MainForm_Closing turns the close into a return to the
        /// previous view.
        /// </summary>
        private void menuItemBack_Click(object sender, EventArgs e)
        {
            this.Close();
        }
	}
}
