/*
 * Shows directory search results as a list with a detail pane below it, an optional selector on
 * top for switching between the recommended set and all results, a no-results message, and a popup
 * action menu. All result data and the current selection live in one static handler that every
 * instance shares. The list renders through that handler, and the detail pane, menu and action
 * methods read the selected item from it. Focus moves between selector, list and menu through the
 * ActiveControl property. The navigation methods send each move to the menu while it is open,
 * otherwise to the active child, and switch between selector and list when the child declines the
 * move. Actions passed to the common service raise SearchResultsCloseForm when they succeed and
 * reactivate the grandparent form when they do not.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using RalleNix.Handler_Support;
using RalleNix.Data;
using RalleNix.Interfaces;
using Answers.Data;
using RalleNix.Controls;
using RalleNix.Miscellaneous;
using Answers.Forms;
using Answers.Handler_Support;

namespace Answers.Controls
{

    /// <summary>
    /// Summary description for SearchResultsControl.
    /// </summary>
    public class SearchResultsControl : System.Windows.Forms.UserControl , ISupportTabbing
    {

        /// <summary>
        /// Raised after a successful map, map-all or route, and when a result is picked while
        /// ReturnSelection is true.
        /// </summary>
        public event SearchResultsCloseForm SearchResultsCloseForm;

        /// <summary>
        /// Fires only when there is at least one subscriber, and passes this control as the
        /// argument.
        /// </summary>
        protected virtual void OnSearchResultsCloseForm()
        {
            if (this.SearchResultsCloseForm != null)
            {
                this.SearchResultsCloseForm(this);
            }
        }

        /// <summary>
        /// Static, so every SearchResultsControl instance reads and changes the same result set and
        /// selection.
        /// </summary>
        static SearchResultsHandler handler = new SearchResultsHandler();

        private RalleNix.Controls.SimpleSelector simpleSelector1;
        /// <summary>
        /// The child that currently receives moves, actions and keys. It is the list, the selector
        /// or the popup menu.
        /// </summary>
        protected ISupportTabbing activeControl;
        /// <summary>
        /// The setter calls LoseFocus on the previous child before SetFocus on the new one. The new
        /// value must not be null, because SetFocus is called on it unconditionally. Assigning the
        /// current child again makes it lose focus and then regain it.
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

        private RalleNix.Controls.RenderedListControl rlSearchResults;
        private SearchDetailControl ctrlDetail;
        /// <summary>
        /// When true, choosing a result stores its address and closes the form instead of opening
        /// the action menu.
        /// </summary>
        public bool ReturnSelection = false;

        /// <summary>
        /// Holds Address1 and Address2 joined by a space. It stays empty until a result is chosen
        /// in ReturnSelection mode.
        /// </summary>
        public string StrSearchResult = string.Empty;

        private RalleNix.Controls.RenderedListControl rlMenu;
        private RalleNix.Controls.MessageWindowControl ctrlNoResults;
        ///<summary>
        /// Required designer variable.
        ///</summary>
        
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Wires the list and the menu to their handlers and fills the selector. Recommended is
        /// added first, so it is index 0. MapAll relies on this when it treats index 0 as the
        /// recommended set.
        /// </summary>
        public SearchResultsControl()
        {
            this.InitializeComponent();

            // Event Handlers
            this.rlSearchResults.SupportRenderedListHandler = handler;
            this.rlSearchResults.ListItemChanged += new ListItemChanged(rlSearchResults_ListItemChanged);
            this.rlSearchResults.ListItemSelected += new ListItemSelected(rlSearchResults_ListItemSelected);

            // Menu
            this.rlMenu.BorderStyle = BorderStyle.FixedSingle;
            this.rlMenu.ListItemSelected += new ListItemSelected(rlMenu_ListItemSelected);
            this.rlMenu.MenuControl = true;

            // Selector
            this.simpleSelector1.Items.Add(Strings.Recommended);
            this.simpleSelector1.Items.Add(SharedStrings.All);
            this.simpleSelector1.SelectorIndexChanged += new SelectorIndexChanged(simpleSelector1_SelectorIndexChanged);

            // NoResults
            this.ctrlNoResults.MessageID = 8;
        }

        /// <summary>
        /// Sets the detail pane height from the primary screen size before base handling. A 240x240
        /// screen gets 55, any other 240-high screen gets 50, and every other height gets 90.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            if( Screen.PrimaryScreen.Bounds.Height == 240 )
            {
                if( Screen.PrimaryScreen.Bounds.Width == 240 )
                    this.ctrlDetail.Height = 55;
                else
                    this.ctrlDetail.Height = 50;
            }
            else
            {
                this.ctrlDetail.Height = 90;
            }

            base.OnResize (e);
        }


        /// <summary>
        /// Counts only the set the handler has currently loaded, recommended or all, not both
        /// together.
        /// </summary>
        public bool ResultsExist
        {
            get { return handler.GetNumItems() > 0;}
        }

        public void Dial()
        {
            // Does nothing when there is no selection or the selected item is not a Four11Result.
            Four11Result result = handler.GetSelectedItem() as Four11Result;
            if( result != null )
                Utility.Dial( result.Phone );
        }

        public bool CanDial()
        {
            Four11Result result = handler.GetSelectedItem() as Four11Result;
            // Decides whether ShowMenu offers the Call entry. A selection with an empty phone
            // number gives false.
            return( result != null && ! result.Phone.Equals(string.Empty ) );
        }

        public void Map()
        {
            // Runs only when a common service is available. Address1 and Address2 are joined by a
            // space to form the location. On failure, focus goes back to the Form found two
            // parents up, so this control is expected to sit inside a container placed directly on
            // a form. If that ancestor is not a Form, nothing is activated.
            IProvideCommonService commonSvc = Utility.CommonService;

            if( commonSvc != null )
            {
                Four11Result result = handler.GetSelectedItem() as Four11Result;
                if( result != null )
                {
                    string addr = result.Address1 + " " + result.Address2;
                    if( commonSvc.MapLocation( addr, result.Country ) )
                    {
                        this.OnSearchResultsCloseForm();
                    }
                    else
                    {
                        Form form = this.Parent.Parent as Form;
                        if( form != null )
                            form.Activate();
                    }
                }
            }
        }

        /// <summary>
        /// True when either address line is non-empty. It gates the Map and both Directions entries
        /// in ShowMenu.
        /// </summary>
        public bool CanMap()
        {
            Four11Result result = handler.GetSelectedItem() as Four11Result;
            return( result != null && 
                ( ! result.Address1.Equals(string.Empty ) || ! result.Address2.Equals(string.Empty ) ) );
        }

        public void MapAll()
        {
            IProvideCommonService commonSvc = Utility.CommonService;
            if( commonSvc != null )
            {
                bool result = false;
                // Maps the recommended set only when the selector is shown and on index 0. For
                // example, with no recommended results the selector is hidden, so the additional
                // set is mapped.
                if( this.simpleSelector1.Visible && this.simpleSelector1.Index == 0 )
                    result = commonSvc.MapAll( Four11Settings.Proxy.MapAllRecommended );
                else
                    result = commonSvc.MapAll( Four11Settings.Proxy.MapAllAdditional );

                if( result )
                {
                    this.OnSearchResultsCloseForm();
                }
                else
                {
                    Form form = this.Parent.Parent as Form;
                    if( form != null )
                        form.Activate();
                }
            }

        }

        /// <summary>
        /// isDest true asks for directions to the selected address, and false asks for directions
        /// from it. Success and failure are handled the same way as in Map.
        /// </summary>
        public void Route( bool isDest )
        {
            IProvideCommonService commonSvc = Utility.CommonService;
            if( commonSvc != null )
            {
                Four11Result result = handler.GetSelectedItem() as Four11Result;

                string addr = result.Address1 + " " + result.Address2;
                bool full = false;
                if( isDest )
                    full = commonSvc.DirectionsTo( addr, result.Country );
                else
                    full = commonSvc.DirectionsFrom( addr, result.Country );

                if( full )
                {
                    this.OnSearchResultsCloseForm();
                }
                else
                {
                    Form form = this.Parent.Parent as Form;
                    if( form != null )
                        form.Activate();
                }
            }
        }


        /// <summary>
        /// Copies the selected result's name, address and phone fields into a new contact, then
        /// confirms with a message that includes result.Name.
        /// </summary>
        public void ExportToContacts()
        {
            Four11Result result = handler.GetSelectedItem() as Four11Result;

            Utility.AddContact( result.BusinessName, result.LastName, result.FirstName, result.Address1, result.City, result.State, result.Zip, result.Phone );
            string messageString = String.Format(SharedStrings.AddedToContactsFormat, result.Name);
            MessageBox.Show(messageString, Strings.Directories);
        }

        /// <summary>
        /// Resynchronizes the child controls with the handler's current data.
        /// </summary>
        public void Reset()
        {
            bool recommendedExist = handler.RecommendedResultsExist;

            this.simpleSelector1.Visible = recommendedExist;

            // Flip the data
            handler.Reset( recommendedExist );

            bool resultsExist = ( handler.GetNumItems() > 0 );

            this.rlSearchResults.Visible = resultsExist;
            this.ctrlDetail.Visible = resultsExist;
            this.ctrlNoResults.Visible = (!resultsExist);

            // Picks the no-results message from the channel's expiry state and status string. In
            // the non-expired case it restores the message set in the constructor.
            if( Four11Settings.Proxy.ChannelExpired )
            {
                if( Four11Settings.Proxy.ExpireStatus.Equals(SharedStrings.Purchase) )
                    this.ctrlNoResults.MessageID = 10;

                else
                    this.ctrlNoResults.MessageID = 9;
            }
            else
            {
                this.ctrlNoResults.MessageID = 8;
            }

            // Sets both the stored and the displayed selector index to the same entry. A 240-high
            // screen shrinks the selector only when it is shown.
            this.simpleSelector1.IndexSelected = this.simpleSelector1.Index = (recommendedExist ? (int)URLIndex.Recommended : (int)URLIndex.All );
            if( recommendedExist)
            {
                if( Screen.PrimaryScreen.Bounds.Height == 240 )
                    this.simpleSelector1.Height = 25;
            }
        }

        /// <summary>
        /// Builds the action menu for the selected result and places it flush right, level with the
        /// selected row.
        /// </summary>
        private void ShowMenu( Point pt )
        {
            PopupMenuHandler popupHandler = new PopupMenuHandler();
            bool bScroll = false;
            int nWidth = 0;

            popupHandler.DrawItemSeparators = false;
            // A throwaway control supplies a Graphics object for measuring. The menu width is the
            // Add to Address Book label plus 10 pixels, so that label is treated as the widest
            // entry.
            using( Control control = new Control() )
            {
                Graphics graphics = control.CreateGraphics();
                SizeF size = graphics.MeasureString(Strings.AddToAddressBook, Constants.FontNormal);
                nWidth = (int) size.Width + 10;
                // Add to Address Book is always present. Call and the three map entries are added
                // only when their checks pass, so the menu has between one and five items.
                if( this.CanDial() )
                    popupHandler.AddItem( new PopupItem( SharedStrings.Call, (int)MenuItems.Call ) );
                popupHandler.AddItem( new PopupItem( Strings.AddToAddressBook, (int)MenuItems.AddToAddressBook ) );
                if( this.CanMap() )
                {
                    popupHandler.AddItem( new PopupItem( SharedStrings.Map, (int)MenuItems.Map ) );
                    popupHandler.AddItem( new PopupItem( SharedStrings.DirectionsTo, (int)MenuItems.DirectionsTo ) );
                    popupHandler.AddItem( new PopupItem( SharedStrings.DirectionsFrom, (int)MenuItems.DirectionsFrom ) );
                }
                graphics.Dispose();
            }

            // The selected row's top in visible coordinates is its index times the row height plus
            // AutoScrollPosition.Y, which is zero or negative once scrolled. Example: index 5, row
            // height 20, scrolled 40 gives 5*20-40 = 60. A visible 24-pixel selector then makes it
            // 84.
            int nMyTop = handler.GetSelectedIndex() * handler.GetItemSize() + this.rlSearchResults.AutoScrollPosition.Y;
            int nTotalHeight = popupHandler.GetNumItems() * popupHandler.GetItemSize();

            // ask about simpleSelector1
            if( this.simpleSelector1.Visible )
                nMyTop += simpleSelector1.Height;

            // Do not show the menu past the bottom border
            if( nMyTop + nTotalHeight > this.ClientRectangle.Bottom )
                nMyTop = this.ClientRectangle.Bottom - nTotalHeight - 2;

            // Keeps the menu's top edge inside the control when the menu is taller than the space
            // above.
            if( nMyTop < 0 )
                nMyTop = 0;

            // This puts the menu flush right
            int nMyLeft = this.ClientRectangle.Right - nWidth - 4;
            if( nMyLeft < this.ClientRectangle.X )
                nMyLeft = this.ClientRectangle.X;

            this.rlMenu.Location = new Point( nMyLeft, nMyTop );
            this.rlMenu.SupportRenderedListHandler = popupHandler;
            this.rlMenu.Size = new Size( nWidth, nTotalHeight );
            // bScroll is never changed in this method, so the menu is sized to show every item
            // without scrolling.
            this.rlMenu.AutoScroll = bScroll;
            this.rlMenu.SupportScrolling = bScroll;
            // Focus moves to the menu before it is shown, so the list loses focus and moves go to
            // the menu.
            this.ActiveControl = this.rlMenu;
            this.rlMenu.Show();
            this.Invalidate();
        }

        /// <summary>
        /// Focus returns to the list before the menu is hidden.
        /// </summary>
        private void CloseMenu()
        {
            this.ActiveControl = this.rlSearchResults;
            this.rlMenu.Visible = false;
        }


        /// <summary>
        /// The All entry loads the full set and any other index loads the recommended set. When the
        /// channel has expired, the main form's view type changes along with it.
        /// </summary>
        private void simpleSelector1_SelectorIndexChanged(object sender, int newIndex)
        {
            if( newIndex == (int)URLIndex.All )
            {
                if( Four11Settings.Proxy.ChannelExpired )
                    MainForm.Instance.SetViewType( MainForm.ViewTypes.DirectoriesDetailExpired );
                handler.Reset( false );
            }
            else
            {
                if( Four11Settings.Proxy.ChannelExpired )
                    MainForm.Instance.SetViewType( MainForm.ViewTypes.DirectoriesDetail );
                handler.Reset( true );
            }

            // Unlike Reset, this leaves the no-results message as it is and only toggles
            // visibility. It also refreshes the detail pane and refocuses the list when a result
            // is selected.
            Four11Result result = handler.GetSelectedItem() as Four11Result;
            if( result != null )
            {
                this.rlSearchResults.Visible = true;
                this.ctrlDetail.Visible = true;
                this.ctrlNoResults.Visible = false;

                this.ctrlDetail.Result = result;
                this.ActiveControl = this.rlSearchResults;
                this.ctrlDetail.Invalidate();
            }
            else
            {
                this.rlSearchResults.Visible = false;
                this.ctrlDetail.Visible = false;
                this.ctrlNoResults.Visible = true;
            }
        }

        /// <summary>
        /// Keeps the detail pane in step with the highlighted row. An item that is not a
        /// Four11Result leaves the pane showing the previous result.
        /// </summary>
        private void rlSearchResults_ListItemChanged(object sender, RenderedListEventArgs e)
        {
            Four11Result result = e.Item as Four11Result;
            if( result != null )
            {
                this.ctrlDetail.Result = result;
            }
        }

        /// <summary>
        /// In ReturnSelection mode, picking a result returns its address and closes. Otherwise it
        /// opens the action menu for the result.
        /// </summary>
        private void rlSearchResults_ListItemSelected(object sender, RenderedListEventArgs e)
        {
            Four11Result result = e.Item as Four11Result;
            if( result != null )
            {
                if( this.ReturnSelection )
                {
                    this.StrSearchResult = result.Address1 + " " + result.Address2;
                    this.OnSearchResultsCloseForm();
                }
                else
                {
                    this.ShowMenu( e.pt );
                }
            }
        }

        private void rlMenu_ListItemSelected(object sender, RenderedListEventArgs e)
        {
            // The menu closes and focus returns to the list before any action runs, since Map,
            // Route and others may close the form.
            this.CloseMenu();

            // Regardless of what is popupped we will dismiss it
            PopupItem item = e.Item as PopupItem;
            if( item != null )
            {
                // The switch uses the item's own id, so it holds whichever items ShowMenu left out.
                switch( item.ID )
                {
                    case (int)MenuItems.Call:
                        this.Dial();
                        break;

                    case (int)MenuItems.AddToAddressBook:
                        this.ExportToContacts();
                        break;

                    case (int)MenuItems.Map:
                        this.Map();
                        break;

                    case (int)MenuItems.DirectionsTo:
                        this.Route( true );
                        break;

                    case (int)MenuItems.DirectionsFrom:
                        this.Route( false );
                        break;
                }
            }

        }


        /// <summary>
        /// While the menu is open it takes every vertical move. Otherwise a down move the selector
        /// cannot use sends focus to the list.
        /// </summary>
        public bool MoveDown()
        {
            if( this.rlMenu.Visible )
                return this.rlMenu.MoveDown();

            bool bHandled = false;
            if( this.ActiveControl != null )
            {
                bHandled = this.ActiveControl.MoveDown();
                if( ! bHandled )
                {
                    if( this.ActiveControl == this.simpleSelector1 )
                    {
                        this.ActiveControl = this.rlSearchResults;
                        bHandled = true;
                    }
                }
            }
            return bHandled;
        }

        /// <summary>
        /// An up move the list cannot use reaches the selector only when the selector is shown, so
        /// with no recommended results focus stays on the list.
        /// </summary>
        public bool MoveUp()
        {
            if( this.rlMenu.Visible )
                return this.rlMenu.MoveUp();

            bool bHandled = false;
            if( this.ActiveControl != null )
            {
                bHandled = this.ActiveControl.MoveUp();
                if( ! bHandled )
                {
                    if( this.ActiveControl == this.rlSearchResults &&
                        this.simpleSelector1.Visible )
                    {
                        this.ActiveControl = this.simpleSelector1;
                        bHandled = true;
                    }
                }
            }
            return bHandled;
        }

        /// <summary>
        /// While the menu is open, left closes it and reports the move as handled. Otherwise it
        /// switches from the list to the visible selector, as MoveUp does.
        /// </summary>
        public bool MoveLeft(bool bRocker)
        {
            if( this.rlMenu.Visible )
            {
                CloseMenu();
                return true;
            }

            bool bHandled = false;
            if( this.ActiveControl != null )
            {
                bHandled = this.ActiveControl.MoveLeft( bRocker );
                if( ! bHandled )
                {
                    if( this.ActiveControl == this.rlSearchResults &&
                        this.simpleSelector1.Visible )
                    {
                        this.ActiveControl = this.simpleSelector1;
                        bHandled = true;
                    }
                }
            }
            return bHandled;
        }

        /// <summary>
        /// Right also closes an open menu. Otherwise it switches from the selector to the list, as
        /// MoveDown does.
        /// </summary>
        public bool MoveRight(bool bRocker)
        {
            if( this.rlMenu.Visible )
            {
                CloseMenu();
                return true;
            }

            bool bHandled = false;
            if( this.ActiveControl != null )
            {
                bHandled = this.ActiveControl.MoveRight( bRocker );
                if( ! bHandled )
                {
                    if( this.ActiveControl == this.simpleSelector1  )
                    {
                        this.ActiveControl = this.rlSearchResults;
                        bHandled = true;
                    }
                }
            }
            return bHandled;
        }

        /// <summary>
        /// Goes to whichever child is active, including the menu while it is open.
        /// </summary>
        public bool Action()
        {
            bool bHandled = false;
            if( this.ActiveControl != null )
            {
                bHandled = this.ActiveControl.Action();
            }
            return bHandled;
        }

        /// <summary>
        /// Refreshes the detail pane from the shared selection, which can be null, and always hands
        /// focus to the list. It reports false in every case.
        /// </summary>
        public bool SetFocus()
        {
            this.ctrlDetail.Result = handler.GetSelectedItem() as Four11Result;
            this.ActiveControl = this.rlSearchResults;
            return false;
        }

        /// <summary>
        /// Forwards to the active child and returns that child's result.
        /// </summary>
        public bool LoseFocus()
        {
            bool bHandled = false;
            if( this.ActiveControl != null )
                bHandled = this.ActiveControl.LoseFocus();

            return bHandled;
        }

        /// <summary>
        /// Key presses go only to the active child. While the menu is open, that child is the menu.
        /// </summary>
        public bool HandleKey( KeyEventArgs e )
        {
            bool bHandled = false;
            if( this.ActiveControl != null )
                bHandled = this.ActiveControl.HandleKey( e );
            return bHandled;
        }


        ///<summary>
        /// Clean up any resources being used.
        ///</summary>
        protected override void Dispose( bool disposing )
        {
            // Child controls in Controls are disposed by base.Dispose. components covers only
            // container-held components.
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose (disposing);
        }

        ///<summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        ///</summary>
        private void InitializeComponent()
        {
            this.simpleSelector1 = new RalleNix.Controls.SimpleSelector();
            this.rlSearchResults = new RalleNix.Controls.RenderedListControl();
            this.rlMenu = new RalleNix.Controls.RenderedListControl();
            this.ctrlDetail = new Answers.Controls.SearchDetailControl();
            this.ctrlNoResults = new RalleNix.Controls.MessageWindowControl();
            this.SuspendLayout();
            // 
            // simpleSelector1
            // 
            this.simpleSelector1.Dock = System.Windows.Forms.DockStyle.Top;
            this.simpleSelector1.Location = new System.Drawing.Point(0, 0);
            this.simpleSelector1.Name = "simpleSelector1";
            this.simpleSelector1.Size = new System.Drawing.Size(228, 24);
            this.simpleSelector1.TabIndex = 0;
            // 
            // rlSearchResults
            // 
            this.rlSearchResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rlSearchResults.Location = new System.Drawing.Point(0, 24);
            this.rlSearchResults.Name = "rlSearchResults";
            this.rlSearchResults.Size = new System.Drawing.Size(228, 132);
            this.rlSearchResults.TabIndex = 1;
            // 
            // rlMenu
            // 
            this.rlMenu.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.rlMenu.Location = new System.Drawing.Point(64, 83);
            this.rlMenu.Name = "rlMenu";
            this.rlMenu.Size = new System.Drawing.Size(100, 80);
            this.rlMenu.TabIndex = 3;
            this.rlMenu.Visible = false;
            // 
            // ctrlDetail
            // 
            this.ctrlDetail.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ctrlDetail.Location = new System.Drawing.Point(0, 156);
            this.ctrlDetail.Name = "ctrlDetail";
            this.ctrlDetail.Size = new System.Drawing.Size(228, 90);
            this.ctrlDetail.TabIndex = 2;
            // 
            // ctrlNoResults
            // 
            this.ctrlNoResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrlNoResults.Location = new System.Drawing.Point(0, 24);
            this.ctrlNoResults.Name = "ctrlNoResults";
            this.ctrlNoResults.Size = new System.Drawing.Size(228, 132);
            this.ctrlNoResults.TabIndex = 4;
            this.ctrlNoResults.Visible = false;
            // 
            // SearchResultsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.ctrlNoResults);
            this.Controls.Add(this.rlMenu);
            this.Controls.Add(this.rlSearchResults);
            this.Controls.Add(this.ctrlDetail);
            this.Controls.Add(this.simpleSelector1);
            this.Name = "SearchResultsControl";
            this.Size = new System.Drawing.Size(228, 246);
            this.ResumeLayout(false);

        }
    }
}
