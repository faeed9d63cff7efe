/*
 * Draws a scrolling form of groups, fields, buttons, labels, link labels and separators itself,
 * into an off-screen buffer, instead of hosting one child control per item. Callers build the form
 * by appending items in order through the Add methods and BeginGroup/EndGroup. Each paint lays
 * them out again from top to bottom, indenting group members, and a hidden one-pixel-wide panel,
 * sized to the computed form height, sets the AutoScroll range. The selection is a position
 * counted over visible, focusable items only; navigation, mouse and key handling move it and
 * scroll it into view. Editing overlays a real edit control on the selected field's value area,
 * and EndEditMode copies its value back, raises an event and removes it. Field values can be kept
 * in ControlCache under this control's Name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;

using RalleNix.Miscellaneous;

namespace RalleNix.Controls.DataEntry
{           
    /// <summary>
    /// The public navigation methods return true when the selected item or the selection change
    /// consumed the move or key, and false when nothing changed, so a caller can pass focus onward
    /// on false.
    /// </summary>
    public class RenderedControl:UserControl, RalleNix.Interfaces.ISupportTabbing
    {                
        /// <summary>
        /// SetInputMode sends these values unchanged as the lParam of EM_SETINPUTMODE, so their
        /// numbers are part of the message, not just labels.
        /// </summary>
        public enum InputMode
        {
            Spell = 0,
            T9 = 1,
            Numbers = 2,
            Text = 3
        }

        /// <summary>
        /// Relation code for GetWindow that asks for the first child window; SetInputMode uses it
        /// to step from the captured window to the window that receives the input-mode message.
        /// </summary>
        private const int GW_CHILD = 5;
        /// <summary>
        /// Message that SetInputMode sends to the child window found through GetWindow.
        /// </summary>
        private const uint EM_SETINPUTMODE = 222;
        private const int WM_SETFOCUS = 7;
        
        /// <summary>
        /// Native window calls from the Windows CE core library; SetInputMode is their only user.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "SendMessage")] 
        private static extern int SendMessage(
            IntPtr hWnd, // handle to destination window 
            uint Message, // message 
            uint wParam, // first message parameter 
            uint lParam // second message parameter 
            ); 

        [DllImport("coredll.dll", EntryPoint = "GetCapture")] 
        private static extern IntPtr GetCapture(); 

        [DllImport("coredll.dll", EntryPoint = "GetWindow")] 
        private static extern IntPtr GetWindow( 
            IntPtr hWnd, // handle to window 
            int uCmd // relationship flag 
            ); 

        /// <summary>
        /// Each public event stores its handlers in a private delegate field through explicit
        /// add/remove accessors, and the matching On method below raises it from that field.
        /// </summary>
        private event CustomFormActivateItem activateItemHandler;
        public event CustomFormActivateItem CustomFormActivateItem
        {
            add { activateItemHandler += value; }
            remove { activateItemHandler -= value; }
        }

        private event CustomFormDeactivateItem deactivateItemHandler;
        public event CustomFormDeactivateItem CustomFormDeactivateItem
        {
            add { deactivateItemHandler += value; }
            remove { deactivateItemHandler -= value; }
        }

        private event CustomFormButtonClicked buttonClickedHandler;
        public event CustomFormButtonClicked CustomFormButtonClicked
        {
            add { buttonClickedHandler += value; }
            remove { buttonClickedHandler -= value; }
        }


        private event CustomFormChangeFocus changeFocusHandler;
        public event CustomFormChangeFocus CustomFormChangeFocus
        {

            add { changeFocusHandler += value; }
            remove { changeFocusHandler -= value; }

        }

        /// <summary>
        /// Raised by BeginEditMode once the edit control has been created, added and focused; the
        /// arguments carry the field and the new control, and the sender is this control.
        /// </summary>
        protected virtual void OnCustomFormActivateItem(CustomFormEventArgs e) {

            if (activateItemHandler != null)
            {
                activateItemHandler(this, e);
            }
        }

        /// <summary>
        /// Raised by EndEditMode after the edited value has been copied into the field but before
        /// the edit control is removed and disposed, so handlers can still read the control.
        /// </summary>
        protected virtual void OnCustomFormDeactivateItem(CustomFormEventArgs e)
        {

            if (deactivateItemHandler != null)
            {
                deactivateItemHandler(this, e);
            }
        }

        /// <summary>
        /// Raised by ClickButton and by ClickLabel, so one handler receives both buttons and static
        /// labels.
        /// </summary>
        protected virtual void OnCustomFormButtonClicked(CustomFormEventArgs e)
        {

            if (buttonClickedHandler != null)
            {
                buttonClickedHandler(this, e);
            }
        }

       

        /// <summary>
        /// Raised from the mouse-down handler when an item is hit while no item holds tabbing focus
        /// (curControl is null), so the parent can move focus to this control.
        /// </summary>
        protected virtual void OnCustomFormChangeFocus(CustomFormChangeFocusArgs e)
        {

            if (changeFocusHandler != null)
            {
                changeFocusHandler(this, e);
            }
        }
        

        //Public view of stuff
        public string TypedBeforeEdit = String.Empty;

        //Show/Hide the header of this orm
        public bool ShowHeader = true;

        //Show/Hide the footer of this form
        public bool ShowFooter = true;

        //String for the footer
        public string StrFooter = String.Empty;
        
        //Color for the footer
        public System.Drawing.Color FooterColor = System.Drawing.Color.Red; 

        //font for the footer
        public Font FooterFont = Constants.FontBold;

        //Footer string format
        public StringFormat FooterFormat;
        
        //Show/Hide the scroll bars
        public bool ShowScrollbars = true;

        //Extra space for each top level items
        public int AddToHeight = 0;

        //Drawing area    
        protected DBGraphics memGraphics = new DBGraphics();

        /// <summary>
        /// Client size the back buffer was last built for; OnResize rebuilds the buffer only when
        /// the size differs, and the initial 0x0 makes the first non-empty resize build it.
        /// </summary>
        protected Size thisSize = new Size(0, 0);

        //Set to in edit mode
        protected bool EditMode = false;
        /// <summary>
        /// Set by SetFocus and cleared by LoseFocus; RenderItems passes it to every item's Draw, so
        /// items can draw their highlight differently when the control lacks focus.
        /// </summary>
        protected bool ControlHasFocus = false;
        
        private IContainer components;
        /// <summary>
        /// Kept one pixel wide and as tall as CalcFormHeight; its bottom edge is what gives
        /// AutoScroll its vertical range over the self-drawn items.
        /// </summary>
        private Panel hiddenPanel;
        
        //"Currently" selected index
        public int FieldNdx = 0;
        /// <summary>
        /// Position among visible items that can receive focus, not an index into ArrItems;
        /// GetItemIndex converts it, and HitTest, GetSelectedItem and the move methods count
        /// positions the same way.
        /// </summary>
        public int SelectedNdx = 0;

        //Currently selected edit control
        public Control control = null;

        //Stores list of all items in control
        protected List<RenderedFormItem> ArrItems = new List<RenderedFormItem>();
        /// <summary>
        /// While the form is being built, holds the group opened by BeginGroup so that later items
        /// take its GroupName; RenderItems also sets and clears it during a paint, so building and
        /// drawing share this field.
        /// </summary>
        protected RenderedBase ctrlGroup = null;
        /// <summary>
        /// Item that holds tabbing focus, or null when the control does not have it; set by
        /// SetFocus, the mouse-down handler and the move methods, and cleared by LoseFocus.
        /// </summary>
        protected RenderedBase curControl = null;
                              
        protected bool _CacheEnabled = true;

        /// <summary>
        /// Gates every use of ControlCache: registration in AddField, writing in SaveControlValues
        /// and reloading in RefreshAllFields.
        /// </summary>
        public bool CacheEnabled
        {
            get
            {
                return _CacheEnabled;
            }
            set
            {
                _CacheEnabled = value;
            }
        }
        
        /// <summary>
        /// InitializeComponent leaves hiddenPanel at 100x100; it is shrunk to 1x1 at the origin so
        /// it adds no scroll range until items are added and the Add methods resize it.
        /// </summary>
        public RenderedControl()
        {
            InitializeComponent();            

            hiddenPanel.Location = new Point(0, 0);
            hiddenPanel.Size = new Size(1, 1);

            // AutoScroll turns the height of hiddenPanel into a vertical scrollbar; the items
            // themselves are only drawn.
            this.AutoScroll = true;   

            // Mouse input is handled through the control's own events rather than overrides, and
            // both handlers route it to the item under the pointer.
            this.MouseDown += new MouseEventHandler(RenderedControl_MouseDown);
            this.MouseUp += new MouseEventHandler(RenderedControl_MouseUp);
            
        }

        /// <summary>
        /// Finds the native window to address by capturing the mouse, reading the capturing window
        /// with GetCapture and releasing capture again, then takes that window's first child and
        /// sends it the input-mode message with the mode as lParam. Capture must be set before
        /// GetCapture is called, or there is no window to read. SendMessage's result is ignored.
        /// </summary>
        public static void SetInputMode(Control ctrl, InputMode mode)
        {
            ctrl.Capture = true; // capture keystrokes             
      
            // Get a handle to the window that has capture 
            IntPtr handleAM = GetCapture(); 
            // Capture is released at once; the handle has already been read and is all that is
            // needed afterward.
            ctrl.Capture = false;             
            // Get the top-level message pump window 
            IntPtr handleCurrentMsgPump = GetWindow( 
                handleAM, GW_CHILD); 

            // Send the message
            SendMessage(
                handleCurrentMsgPump, EM_SETINPUTMODE, 0x00, (uint)mode);               
        }

        /// <summary>
        /// Works on the ControlCache singleton, so it saves what every control instance has put in
        /// the cache, not just one control.
        /// </summary>
        public static void SaveCache()
        {
            ControlCache.Instance.SaveCache();
        }
                
        /// <summary>
        /// Does nothing when caching is off. EndEditMode runs first so that an open editor's text
        /// is committed before the cache reloads the fields; committing afterward would overwrite
        /// the refreshed value.
        /// </summary>
        public void RefreshAllFields()
        {
            if (CacheEnabled)
            {
                EndEditMode();
                ControlCache.Instance.RefreshControls(this.Name);
                Invalidate();
            }
        }

        /// <summary>
        /// EndEditMode runs even when caching is off, so calling this always commits an open editor
        /// into its field.
        /// </summary>
        public void SaveControlValues()
        {
            EndEditMode();

            if (!CacheEnabled)
            {
                return;
            }

            // Only items of typeField whose Item is a RenderedField with CacheField set are
            // written; the field is passed by ref together with this control's Name as the cache
            // key.
            for (int i = 0; i < ArrItems.Count; i++)
            {
                RenderedFormItem itm = ArrItems[i];

                if (itm.Type == RenderedBase.RenderedType.typeField)
                {
                    RenderedField fld = itm.Item as RenderedField;
                    if (fld != null)
                    {
                        if (fld.CacheField)
                        {
                            ControlCache.Instance.UpdateControl(ref fld, this.Name);
                        }
                    }
                }
            }
        }
                
        /// <summary>
        /// An empty client rectangle is skipped, so no zero-sized buffer is built. When the size
        /// changes, the buffer is rebuilt at the new client size and the selection is scrolled back
        /// into view before the base class handles the resize.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            Rectangle rcClient = ClientRectangle;

            if (!rcClient.IsEmpty)
            {
                if (!thisSize.Equals(ClientRectangle.Size))
                {
                    // No CreateGraphics here: it would create the window before the control has its
                    // parent, and under Mono a hidden control whose window is made that early is
                    // never shown. The buffer needs no screen graphics.
                    memGraphics.CreateDoubleBuffer(null, ClientRectangle.Width, ClientRectangle.Height);
                    thisSize = ClientRectangle.Size;

                    EnsureSelectedItemVisible();
                }
            }
            base.OnResize(e);
        }
        
        /// <summary>
        /// HitTest returns the item under the pointer together with its selection position, which
        /// is assigned straight to SelectedNdx. A miss changes nothing except the final scroll
        /// check.
        /// </summary>
        protected void RenderedControl_MouseDown(object sender, MouseEventArgs e)
        {            
            int ndx = -1;
            
            Point pt = new Point(e.X, e.Y);
            RenderedBase rbCtrl = HitTest(pt, ref ndx);

            if (rbCtrl != null)
            {
                // The editor must be closed before SelectedNdx changes, because EndEditMode
                // commits into GetSelectedItem(); changing the selection first would write the
                // editor's value into the newly clicked item.
                EndEditMode();

                SelectedNdx = ndx;          

                // curControl stays null on this path, so the clicked item is not given SetFocus
                // here; it gets focus when SetFocus later runs and picks up the new SelectedNdx.
                if (curControl == null)
                {
                    //Notify this control's parent                   
                    CustomFormChangeFocusArgs cff = new CustomFormChangeFocusArgs(this);
                    OnCustomFormChangeFocus(cff);
                }

                if (curControl != null)
                {
                    // When focus moves between items, the old item gets LoseFocus before the new
                    // one gets SetFocus, so at most one item has focus at a time.
                    if (curControl != rbCtrl)
                    {
                        curControl.LoseFocus();
                        curControl = rbCtrl;
                        rbCtrl.SetFocus();
                    }
                }

                // The item receives the mouse-down whether or not the focus changed.
                rbCtrl.OnMouseDown(sender, e);
            }

            EnsureSelectedItemVisible();                        
        }

        /// <summary>
        /// The mouse-up is forwarded only when it lands on the item that already holds focus, so a
        /// press on one item and a release on another reach neither, and nothing is forwarded while
        /// curControl is null.
        /// </summary>
        protected void RenderedControl_MouseUp(object sender, MouseEventArgs e)
        {
            int ndx = -1;

            Point pt = new Point(e.X, e.Y);
            RenderedBase rbCtrl = HitTest(pt, ref ndx);

            if (rbCtrl != null)
            {
                if (curControl != null)
                {                    
                    if (rbCtrl == curControl)
                    {
                        rbCtrl.OnMouseUp(sender, e);                        
                    }
                }
            }
        }
        
        /// <summary>
        /// Left empty: OnPaint fills the whole client area in the back buffer, so erasing the
        /// screen here first would only show a blank frame between paints.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            
        }

        /// <summary>
        /// Each paint does a full layout and redraw into the back buffer and then copies it to the
        /// screen in one step.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            //performance improvement
            Graphics g = memGraphics.g;
            // The buffer is cleared to white because every item is drawn again on top of it.
            g.FillRectangle(Constants.WhiteBrush, ClientRectangle);

            //Base class will paint background here, not what we want
            //which will cause flicker
            RenderItems(g, ClientRectangle);
            

            //Position edit control on the screen
            if (control != null)
            {
                // RenderItems has just computed the field's value rectangle for the current scroll
                // position, so an open editor follows the field when the form scrolls. The size is
                // updated only when the location changes.
                RenderedField fld = GetSelectedItem() as RenderedField;
                if (fld != null)
                {
                    Rectangle rc = fld.GetValueRect();
                    Point ptPosition = new Point(rc.X, rc.Y);
                    if (!control.Location.Equals(ptPosition))
                    {
                        control.Location = ptPosition;
                        control.Size = new Size(rc.Width, rc.Height);
                    }
                }
            }

            // The finished buffer is copied to the screen only after the editor has been moved.
            memGraphics.Render(e.Graphics);            
        }

        //////////////////////////////////////////////
        //  START SIMPLE EVENTS ON THE FORM
        /////////////////////////////////////////////
        public void ClickButton(RenderedButton button)
        {
            // Radio states are updated before the repaint and before the event, so handlers see
            // the new checked state.
            SetControlGroupState(button);
            Invalidate();

            CustomFormEventArgs e = new CustomFormEventArgs(button,null);
            OnCustomFormButtonClicked(e);
        }

        /// <summary>
        /// Labels raise the same CustomFormButtonClicked event as buttons; a handler tells them
        /// apart by the item in the arguments.
        /// </summary>
        public void ClickLabel(RenderedStatic label)
        {
            CustomFormEventArgs e = new CustomFormEventArgs(label, null);
            OnCustomFormButtonClicked(e);
        }
        
        //////////////////////////////////////////////
        //  START EXPORTABLE FUNCTIONS DEALING WITH CONTROLS
        /////////////////////////////////////////////
        public void BeginGroup(RenderedGroupBox group)
        {
            // The group item takes no Index and does not advance FieldNdx, and unlike the field
            // Add methods it does not resize hiddenPanel.
            RenderedFormItem item = new RenderedFormItem(RenderedBase.RenderedType.typeGroup, group);

            ArrItems.Add(item);
            group.Container = this;
            // Every item added until EndGroup takes this group's GroupName, which is how
            // RenderItems and CalculateGroupHeight find where the group ends.
            ctrlGroup = group;
        }

        public void EndGroup()
        {            
            // The half line is added while ctrlGroup is still set, so it carries the group's name
            // and counts toward the group's height as bottom padding inside the frame.
            AddHalfLine();
            ctrlGroup = null;
        }
        
        public void AddField(RenderedField field)
        {
            
            // FieldNdx is shared by fields, buttons and link labels; statics, separators and
            // groups don't consume it. For example, adding a field, a static and a button gives
            // Index 0 and 1. SetControlGroupState compares these indexes.
            field.Index = FieldNdx++;

            RenderedFormItem item = new RenderedFormItem(RenderedBase.RenderedType.typeField, field);
            ArrItems.Add(item);

            // Every added item can change the form height, so the panel that sets the scroll range
            // grows with it.
            if (ShowScrollbars)
            {
                hiddenPanel.Size = new Size(1, CalcFormHeight());
            }

            if (ctrlGroup != null)
            {
                field.GroupName = ctrlGroup.GroupName;
            }
            
            // Only cacheable fields that are not ReadOnly are registered with the cache, keyed by
            // this control's Name.
            if (CacheEnabled)
            {
                if (field.CacheField && !field.ReadOnly)
                {
                    ControlCache.Instance.AddControl(ref field, this.Name);
                }
            }

            field.Container = this;
        }

        public void AddButton(RenderedButton button)
        {
            button.Index = FieldNdx++;
            
            RenderedFormItem item = new RenderedFormItem(RenderedBase.RenderedType.typeButton, button);
            ArrItems.Add(item);
            

            if (ShowScrollbars)
            {
                hiddenPanel.Size = new Size(1, CalcFormHeight());
            }

            if (ctrlGroup != null)
            {
                button.GroupName = ctrlGroup.GroupName;
            }

            button.Container = this;
        }
        
        /// <summary>
        /// Statics take no Index, so they have no place in the numbering that SetControlGroupState
        /// uses.
        /// </summary>
        public void AddStatic(RenderedStatic field)
        {                 
            RenderedFormItem item = new RenderedFormItem(RenderedBase.RenderedType.typeStatic, field);
            ArrItems.Add(item);

            if (ShowScrollbars)
            {
                hiddenPanel.Size = new Size(1, CalcFormHeight());
            }

            if (ctrlGroup != null)
            {
                field.GroupName = ctrlGroup.GroupName;
            }

            field.Container = this;
        }

        /// <summary>
        /// Unlike AddField, AddButton and AddStatic, this does not resize hiddenPanel; the scroll
        /// range catches up at the next Add call that does, or when RecalcFormHeight is called.
        /// </summary>
        public void AddLinkLabel(RenderedLinkLabel field)
        {
            field.Index = FieldNdx++;

            RenderedFormItem item = new RenderedFormItem(RenderedBase.RenderedType.typeLinkLabel, field);
            ArrItems.Add(item);

            if (ctrlGroup != null)
            {
                field.GroupName = ctrlGroup.GroupName;
            }

            field.Container = this;
        }

        /// <summary>
        /// Separators take no Index and do not resize hiddenPanel.
        /// </summary>
        public void AddSeparator()
        {
            RenderedSeparator sep = new RenderedSeparator();
            RenderedFormItem item = new RenderedFormItem(RenderedBase.RenderedType.typeSeparator, sep);
            ArrItems.Add(item);

            if (ctrlGroup != null)
            {
                sep.GroupName = ctrlGroup.GroupName;
            }

            sep.Container = this;
        }
                
        /// <summary>
        /// An empty static flagged HalfLine; RenderItems advances by half of its height plus one
        /// pixel instead of its full height plus two.
        /// </summary>
        public void AddHalfLine()
        {
            RenderedStatic fld = new RenderedStatic(String.Empty,null,false, Color.Black);
            fld.HalfLine = true;
            AddStatic(fld);
        }

        /// <summary>
        /// An empty static without the HalfLine flag, so it takes a full row.
        /// </summary>
        public void AddBlankLine()
        {
            RenderedStatic fld = new RenderedStatic(String.Empty, null, false, Color.Black);
            AddStatic(fld);
        }

        /// <summary>
        /// Sets the static RenderedBase.FieldStart, the x position where field values begin, which
        /// every RenderedBase shares. It is the widest label, measured in the bold font, plus the
        /// indent plus 2. For example, a widest label of 60 pixels at indent 2 gives 64. Only
        /// typeField items that are not buttons count, and while a group is open only its members
        /// count.
        /// </summary>
        protected void CalculateFieldStart(Graphics g, int indent)
        {
            int maxWidth = 0;

            //Set the field start            
            for (int i = 0; i < ArrItems.Count; i++)
            {
                RenderedFormItem item = ArrItems[i];
                if (item == null)
                {
                    // A null entry ends the scan, as in the other ArrItems loops.
                    break;
                }
                
                bool CountThis = false;
                if (item.Type == RenderedBase.RenderedType.typeField)
                {
                    if (item.Item.Type != RenderedBase.FieldType.typeButton)
                    {
                        CountThis = true;
                    }
                }
                
                
                if (ctrlGroup != null)
                {
                    if (!item.Item.GroupName.Equals(ctrlGroup.GroupName))
                    {
                        CountThis = false;
                    }
                }


                if (CountThis)
                {                         
                    // Items of typeField are assumed to hold a RenderedField here; another class
                    // under that type would make this cast throw.
                    RenderedField field = (RenderedField)item.Item;
                    SizeF size = g.MeasureString(field.StrFieldLabel, Constants.FontBold);
                    
                    if ((int)size.Width > maxWidth)
                    {
                        maxWidth = (int)size.Width;
                    }
                }
            }

                                    
            RenderedBase.FieldStart = maxWidth + indent + 2;
        }

        /// <summary>
        /// Public way to resize the scroll panel after item heights or Hidden flags change outside
        /// the Add methods; returns the new height.
        /// </summary>
        public int RecalcFormHeight()
        {
            hiddenPanel.Size = new Size(1, CalcFormHeight());                        
            return hiddenPanel.Size.Height;
        }

        /// <summary>
        /// Total content height: a 2-pixel spacer, 25 for the header (or 2 without it), the heights
        /// of all visible items, and AddToHeight. For example, with the header and three visible
        /// items 20 high, the result is 2 + 25 + 60 = 87.
        /// </summary>
        protected int CalcFormHeight()
        {
            int height = 0;
            
            //Add spacer
            height += 2;

            //Static label
            if (ShowHeader)
            {
                height += 25;
            }
            else
            {
                height += 2;
            }
            
            int ndx = GetItemIndex(SelectedNdx);

            for (int i = 0; i < ArrItems.Count; i++)
            {
                RenderedFormItem item = ArrItems[i];
                if (item != null)
                {
                    if (!item.Item.Hidden)
                    {
                        height += item.Item.Height;
                    }
                }
            }

            height += AddToHeight;
                        
            return height;
        }
        
        /// <summary>
        /// Called with the index of the group item itself, so the group's own height is included.
        /// It sums visible heights forward until the first item with a different GroupName or a
        /// null entry, so only items added between BeginGroup and EndGroup count.
        /// </summary>
        protected int CalculateGroupHeight(int start, string grpName)
        {
            int height = 0;
            for (int i = start; i < ArrItems.Count; i++)
            {
                RenderedFormItem item = ArrItems[i];
                if (item == null)
                {
                    break;
                }

                if (!item.Item.GroupName.Equals(grpName))
                {
                    break;
                }

                if (!item.Item.Hidden)
                {
                    height += item.Item.Height;
                }
            }
            
            return height;
        }
        
        /// <summary>
        /// Only radio buttons change state; any other button returns at once.
        /// </summary>
        protected void SetControlGroupState(RenderedButton button)
        {
            if (button as RenderedRadioButton == null)
            {
                return;
            }
            
            string strGroupName = button.GroupName;

            int selectedNdx = button.Index;
            // Every radio with the same GroupName and the same Type is set checked only when its
            // Index equals the clicked one. For example, with radios 3, 4 and 5 in one group,
            // clicking 4 checks 4 and clears 3 and 5; radios in other groups stay as they are.
            for (int i = 0; i < ArrItems.Count; i++)
            {
                RenderedFormItem item = ArrItems[i];
                if (item == null)
                {
                    break;
                }

                RenderedRadioButton rrb = item.Item as RenderedRadioButton;
                if (rrb != null)
                {
                    if (rrb.GroupName.Equals(strGroupName) &&
                        button.Type == rrb.Type)
                    {
                        //set checked state
                        rrb.SetChecked((rrb.Index == selectedNdx));
                    }
                }
            }
        }
        
        /// <summary>
        /// Runs a full layout pass against a throwaway control's Graphics and discards the drawing.
        /// BeginEditMode uses it to get item rectangles before the first paint has computed them.
        /// It also overwrites RenderedBase.FieldStart.
        /// </summary>
        protected void LayoutControls()
        {
            using (Control myControl = new Control())
            {                                                                              
                Graphics g = myControl.CreateGraphics();

                RenderItems(g, ClientRectangle);

                g.Dispose();
            }
        }
        
        /// <summary>
        /// Lays out and draws every item in one top-to-bottom pass. rc is the running slot: it
        /// starts at AutoScrollPosition.Y, which is zero or negative, so items land in client
        /// coordinates that already include the scroll offset.
        /// </summary>
        protected void RenderItems(Graphics g, Rectangle rcClient)
        {
            Rectangle rc = rcClient;
            rc.Y = AutoScrollPosition.Y;

            // rcClient keeps its original Y, and its height is raised to at least the content
            // height; it is used only to place the footer, which therefore sits at the bottom of
            // whichever is taller, the content or the view.
            int itemHeight = CalcFormHeight();
            if (itemHeight < rc.Height)
            {
                itemHeight = rc.Height;
            }
            
            rcClient.Height = itemHeight;             
                        
            // Adds a 2-pixel left and top margin; the width is reduced by the same left offset.
            // The height set here is replaced for each item.
            rc.X += 2;
            rc.Y += 2;
            rc.Width = rcClient.Width - rc.X;
            rc.Height -= 4;

            if (!ShowHeader)
            {                
                rc.Y += 2;
            }
                        

            // At the start ctrlGroup is null, so FieldStart is computed over the fields of the
            // whole form at the outer indent.
            CalculateFieldStart(g, rc.X);
            int itemNdx = GetItemIndex(SelectedNdx);

            // Saves the outer FieldStart while a group's members are laid out, so it can be
            // restored when the group ends.
            Stack<int> stk = new Stack<int>();
            int indent = rc.X;
            
            //Loop thru entries
            for (int i = 0; i < ArrItems.Count; i++)
            {
                RenderedFormItem item = ArrItems[i];
                
                if (item == null)
                {
                    break;
                }

                // A group ends at the first item whose GroupName differs from the open group's.
                // The column shift is undone with the current indent before the indent is reduced
                // by 8, and FieldStart is then recalculated for the outer level.
                if (ctrlGroup != null)
                {
                    if (!item.Item.GroupName.Equals(ctrlGroup.GroupName))
                    {                        
                        RenderedBase.FieldStart = stk.Pop();
                        ctrlGroup = null;
                                                
                        // The shift uses the whole indent, not just 8, so it must be undone before
                        // indent changes. With the starting indent of 2, entering a group makes
                        // indent 10, rc.X 12 and the width 20 narrower; this step puts back rc.X 2
                        // and the full width.
                        rc.X = rc.X - indent;
                        rc.Width = rc.Width + (indent * 2);

                        indent = indent - 8;                        
                        CalculateFieldStart(g, indent);                        
                    }
                }

                bool bHighlight = false;

                // Hidden items are not drawn; a visible item is highlighted when it is the one
                // GetItemIndex mapped the selection to.
                if (!item.Item.Hidden)
                {
                    if (i == itemNdx)
                    {
                        bHighlight = true;
                    }

                    // A group item is drawn with the height of the whole group so its frame
                    // encloses its members; any other item gets its own height.
                    if (item.Type == RenderedBase.RenderedType.typeGroup)
                    {                            
                        rc.Height = CalculateGroupHeight(i, item.Item.GroupName);
                    }
                    else
                    {
                        rc.Height = item.Item.Height;
                    }
               
                    // This pass fills the item rectangles that HitTest, GetValueRect and
                    // GetItemRect read later, which is why BeginEditMode calls LayoutControls when
                    // the value rectangle is still empty.
                    item.Draw(g, rc, bHighlight, ControlHasFocus);

                    // After its frame is drawn, the group is entered: the outer FieldStart is
                    // pushed, the indent grows by 8, FieldStart is recalculated for the group's
                    // fields only, and the column moves in.
                    if (item.Type == RenderedBase.RenderedType.typeGroup)
                    {
                        ctrlGroup = item.Item;                                                                      

                        stk.Push(RenderedBase.FieldStart);
                        indent = indent + 8;
                        CalculateFieldStart(g, indent);

                        rc.X = rc.X + indent;
                        rc.Width = rc.Width - (indent * 2);                        
                    }
                }
                                                        
                //Reposition
                bool blSpace = true;
                if (item.Type == RenderedBase.RenderedType.typeStatic)
                {
                    RenderedStatic lbl = (RenderedStatic)item.Item;
                    if (lbl.HalfLine == true)
                    {                        
                        // A half line advances by half of its height plus one. For example, a
                        // height of 20 moves down 11 instead of the 22 a full row would take.
                        rc.Y = rc.Y + (rc.Height / 2) + 1;
                        blSpace = false;
                    }
                }
                else if (item.Type == RenderedBase.RenderedType.typeGroup)
                {
                    // A group advances only by its own header height plus 2, so its members are
                    // drawn inside the frame that was drawn at the full group height.
                    rc.Y = rc.Y + item.Item.Height + 2;
                    blSpace = false;
                }


                //Re-adjust height of the control.
                if (blSpace && !item.Item.Hidden)
                {
                    // The next slot starts 2 pixels below this one. For example, Y 30 with height
                    // 20 moves to 52.
                    rc.Y = rc.Bottom + 2;                
                }                               
            }

            // Cleared so no group stays open after the pass; the same field is used by BeginGroup
            // while the form is being built.
            ctrlGroup = null;
                                   
            // Without a FooterFormat, the footer is aligned to the far edge on both axes,
            // bottom-right of rcClient less 2 pixels.
            if (StrFooter.Length > 0 && ShowFooter)
            {
                StringFormat format = null;
                if (FooterFormat != null)
                {
                    format = FooterFormat;
                }
                else
                {
                    format = new StringFormat();
                    format.Alignment = StringAlignment.Far;
                    format.LineAlignment = StringAlignment.Far;
                }                
                Rectangle rcZero = rcClient;
                rcZero.Height -= 2;

                // A brush is created and disposed on each paint because FooterColor can change
                // between paints.
                SolidBrush sb = new SolidBrush(FooterColor);

                g.DrawString(
                    StrFooter,
                    FooterFont,
                    sb,
                    rcZero,
                    format);
                
                sb.Dispose();                                 
            }            
        }

        //gets the number of fields that can receive focus
        protected int GetNumFields()
        {
            int ndx = 0;

            for (int i = 0; i < ArrItems.Count; i++)
            {
                RenderedFormItem item = ArrItems[i];
                if (item == null)
                {
                    break;
                }

                if (item.CanReceiveFocus)
                {
                    ndx++;
                }                
            }

            return ndx;
        }

        //Returns the index in ArrItems Array given a selected field
        protected int GetItemIndex(int selectedField)
        {
            int ndx = -1;

            for (int i = 0; i < ArrItems.Count; i++)
            {
                RenderedFormItem item = ArrItems[i];

                if (!item.Item.Hidden && item.CanReceiveFocus)
                {
                    ndx++;
                    if (ndx == selectedField)
                    {
                        return i;
                    }
                }
            }

            return -1;
        }
        
        /// <summary>
        /// Commits any editor before the selection moves, so its value lands in the field that was
        /// being edited. Returns false at the last field, so callers can pass focus out of the
        /// control.
        /// </summary>
        protected bool ControlMoveDown()
        {
            if (EditMode)
            {
                EndEditMode();
            }

            bool ret = false;
            
            if (SelectedNdx < GetNumFields() - 1)
            {
                //See if the next available field is hidden                
                int itemNdx = GetItemIndex(SelectedNdx);
                itemNdx = itemNdx + 1;
                // Scans forward from the selected item for the next visible, focusable item; when
                // one is found it is exactly the next selection position, so incrementing
                // SelectedNdx is enough.
                for (; itemNdx < ArrItems.Count; itemNdx++)
                {
                    RenderedFormItem item = ArrItems[itemNdx];
                    if (item == null)
                    {
                        break;  //not found
                    }

                    if (!item.Item.Hidden && item.CanReceiveFocus)
                    {
                        break;
                    }
                }


                if (itemNdx < ArrItems.Count)
                {
                    if (curControl != null)
                    {
                        curControl.LoseFocus();
                    }

                    // The new item is given focus even if no item held focus before.
                    SelectedNdx++;
                    curControl = GetSelectedItem();
                    curControl.SetFocus();

                    Invalidate();
                    ret = true;
                }
                
            }

            return ret;
        }

        /// <summary>
        /// Mirror of ControlMoveDown: commits any editor, scans backward for a visible focusable
        /// item, and returns false at the first field.
        /// </summary>
        protected bool ControlMoveUp()
        {
            if (EditMode)
            {
                EndEditMode();
            }

            bool ret = false;            

            if (SelectedNdx > 0)
            {
                //See if the next available field is hidden
                int itemNdx = GetItemIndex(SelectedNdx);
                itemNdx = itemNdx - 1;
                for (; itemNdx >= 0; itemNdx--)
                {
                    RenderedFormItem item = ArrItems[itemNdx];
                    if (item == null)
                    {
                        break;  //not found
                    }

                    if (!item.Item.Hidden && item.CanReceiveFocus)
                    {
                        break;
                    }
                }


                if (itemNdx >= 0)
                {
                    if (curControl != null)
                    {
                        curControl.LoseFocus();
                    }

                    SelectedNdx--;
                    curControl = GetSelectedItem();
                    curControl.SetFocus();
                                        
                    Invalidate();
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Counts positions the same way GetSelectedItem does, so the ndx it returns can be
        /// assigned to SelectedNdx directly. The first visible focusable item whose HitTest accepts
        /// the point wins; on a miss ndx stays -1 and null is returned.
        /// </summary>
        protected RenderedBase HitTest(Point pt, ref int ndx)
        {            
            int curNdx = -1;
            ndx = curNdx;

            for (int i = 0; i < ArrItems.Count; i++)
            {
                RenderedFormItem item = ArrItems[i];
                if (item == null)
                {
                    break;
                }

                if (!item.Item.Hidden && item.CanReceiveFocus)
                {
                    curNdx++;                    

                    if (item.Item != null)
                    {
                        if (item.Item.HitTest(pt))
                        {
                            ndx = curNdx;
                            return item.Item;
                        }
                    }
                }
            }

            return null;
        }

        //Returns the selected field
        protected RenderedBase GetSelectedItem()
        {
            int curNdx = -1;
        
            //Loop thru items
            for (int i = 0; i < ArrItems.Count; i++)
            {
                RenderedFormItem item = ArrItems[i];
                if (item == null)
                {
                    break;
                }

                if (!item.Item.Hidden && item.CanReceiveFocus)
                {
                    curNdx++;

                    if (SelectedNdx == curNdx)
                    {
                        return item.Item;
                    }
                }
            }

            return null;
        }

        //Create the edit control
        public Control BeginEditMode(int posVScroll)
        {            
            EndEditMode();            
                
            RenderedBase rb = GetSelectedItem();

            RenderedField curField = rb as RenderedField;

            if (curField != null)
            {
                if (!curField.ReadOnly)
                {
                    // When Configuration.IsPocketPC is set, KeyPreview is turned off so keys reach
                    // the editor rather than the form first; EndEditMode turns it back on.
                    Form parent = GetParentForm();
                    if (parent != null && Configuration.IsPocketPC)
                    {
                        parent.KeyPreview = false;
                    }

                    EditMode = true;

                    // The value rectangle is empty until a layout pass has placed the field, so
                    // one is forced here before the editor is positioned.
                    if (curField.GetValueRect().IsEmpty)
                    {
                        LayoutControls();
                    }

                    switch (curField.Type)
                    {                        
                        case RenderedBase.FieldType.typeEdit:
                        case RenderedBase.FieldType.typeEditList:

                            Rectangle rcPos = curField.GetValueRect();
                            // posVScroll is subtracted from the laid-out Y; HandleKey passes 0,
                            // which keeps the rectangle as laid out.
                            rcPos.Y = rcPos.Y - posVScroll;
                                                        
                            ExpressTextBox edit = new ExpressTextBox();
                            // Each editor gets RCParent set to this control.
                            edit.RCParent = this;
                            control = edit;
                            control.Location = new Point(rcPos.X, rcPos.Y);
                            control.Size = new Size(rcPos.Width, rcPos.Height);
                            control.Font = Constants.FontNormalEdit;                            
                            
                            control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                                                        
                            
                            edit.BorderStyle = BorderStyle.None;
                            
                            // The editor must be in Controls before Focus is called, or it cannot
                            // take focus.
                            this.Controls.Add(control);
                            
                            control.Focus();

                            // A LimitText of -1 leaves MaxLength unchanged.
                            if (curField.LimitText != -1)
                            {
                                edit.MaxLength = curField.LimitText;
                            }

                            // Numeric fields switch the input mode to numbers; EndEditMode
                            // switches it back to text for edit-type fields.
                            if (curField.Numeric)
                            {
                                SetInputMode(edit, InputMode.Numbers);
                                edit.Numeric = curField.Numeric;
                            }

                            // With nothing typed, the editor shows the current value fully
                            // selected so the first key replaces it. Otherwise it starts with the
                            // typed key and the caret after it; for example, pressing 7 opens the
                            // editor with "7" and the old value discarded.
                            if (TypedBeforeEdit.Equals(String.Empty))
                            {   
                                edit.Text = curField.StrFieldValue;
                                edit.SelectionStart = 0;                            
                                edit.SelectionLength = edit.Text.Length;
                            }
                            else
                            {
                                edit.Text = TypedBeforeEdit;
                                edit.SelectionStart = 1;
                            }

                            break;

                        case RenderedBase.FieldType.typeList:

                            Rectangle rcPos2 = curField.GetValueRect();
                            rcPos2.Y = rcPos2.Y - posVScroll;
                           
                            // The combo is created empty; the CustomFormActivateItem event raised
                            // below carries it, which is where items can be added.
                            ExpressComboBox combo = new ExpressComboBox();
                            combo.RCParent = this;
                            control = combo;
                            control.Location = new Point(rcPos2.X, rcPos2.Y);
                            control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                            
                            control.Size = new Size(rcPos2.Width, rcPos2.Height);                                                        
                            control.Font = Constants.FontNormal;                            

                            this.Controls.Add(control);

                            control.Focus();
                                                   
                            break;
                                                    
                        case RenderedBase.FieldType.typeDaySelector:

                            Rectangle rcPos3 = curField.GetValueRect();
                            rcPos3.Y = rcPos3.Y - posVScroll;

                            // The seven day flags are copied into the editor, and EndEditMode
                            // copies them back; if the item is not a RenderedDaySelector, no
                            // editor is created and control is unchanged.
                            RenderedDaySelector rdaysel = rb as RenderedDaySelector;
                            if (rdaysel != null)
                            {
                                DaySelectorControl dSelCtrl = new DaySelectorControl();

                                dSelCtrl.Sunday = rdaysel.Sunday;
                                dSelCtrl.Monday = rdaysel.Monday;
                                dSelCtrl.Tuesday = rdaysel.Tuesday;
                                dSelCtrl.Wednesday = rdaysel.Wednesday;
                                dSelCtrl.Thursday = rdaysel.Thursday;
                                dSelCtrl.Friday = rdaysel.Friday;
                                dSelCtrl.Saturday = rdaysel.Saturday;

                                dSelCtrl.RCParent = this;
                                
                                control = dSelCtrl;
                                control.Location = new Point(rcPos3.X, rcPos3.Y);
                                control.Size = new Size(rcPos3.Width, rcPos3.Height);
                                control.Font = Constants.FontNormalEdit;                                
                                control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;                                
                                this.Controls.Add(control);

                                control.Focus();
                            }

                            break;
                                                   
                        case RenderedBase.FieldType.typeDate:

                            Rectangle rcPos4 = curField.GetValueRect();
                            rcPos4.Y = rcPos4.Y - posVScroll;

                            ExpressDateTimePicker dtDate = new ExpressDateTimePicker();
                            dtDate.RCParent = this;
                            // Shows dates in the current culture's short date pattern, and
                            // EndEditMode stores the picker's Text, so the saved value follows
                            // that pattern.
                            dtDate.Format = DateTimePickerFormat.Custom;
                            dtDate.CustomFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
                            control = dtDate;
                            control.Location = new Point(rcPos4.X, rcPos4.Y);                            
                            control.Size = new Size(rcPos4.Width, rcPos4.Height);
                            control.Font = Constants.FontNormalEdit;                            
                            control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                            
                            // DateTime.Parse throws on an empty or unparsable value; that is
                            // ignored, and the picker keeps its default value.
                            try
                            {                                
                                DateTime myDate = DateTime.Parse(curField.StrFieldValue);                                                                
                                dtDate.Value = myDate;
                            }
                            catch
                            {
                            }

                            this.Controls.Add(control);

                            control.Focus();

                            break;
                                                   
                        case RenderedBase.FieldType.typeTime:
                            
                            Rectangle rcPos5 = curField.GetValueRect();
                            rcPos5.Y = rcPos5.Y - posVScroll;
                                                        
                            ExpressDateTimePicker dtTime = new ExpressDateTimePicker();
                            dtTime.RCParent = this;

                            
                            dtTime.Format = DateTimePickerFormat.Custom;

                            // Twelve-hour time with an AM/PM designator; EndEditMode stores the
                            // picker's Text, so the field value is saved in this form.
                            dtTime.CustomFormat = "hh:mm tt";
                                                        
                            control = dtTime;
                            control.Location = new Point(rcPos5.X, rcPos5.Y);
                            control.Size = new Size(rcPos5.Width, rcPos5.Height);
                            control.Font = Constants.FontNormalEdit;
                            control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                            

                            try
                            {
                                DateTime myTime = DateTime.Parse(curField.StrFieldValue);                                
                                dtTime.Value = myTime;
                            }
                            catch
                            {
                            }

                            this.Controls.Add(control);

                            control.Focus();

                            break;

                    }
                    
                    // Cleared so that the next edit, unless a key sets it again, starts from the
                    // field's value.
                    TypedBeforeEdit = String.Empty;
                    CustomFormEventArgs fe = new CustomFormEventArgs(curField, control);
                    OnCustomFormActivateItem(fe);
                }
            }
               
            return control;
        }

        /// <summary>
        /// KeyPreview is restored on Pocket PC even when no edit is open. The editor's value is
        /// committed into GetSelectedItem(), so SelectedNdx must not change while an editor is
        /// open; every caller here ends the edit before moving the selection.
        /// </summary>
        public void EndEditMode()
        {
            Form parent = GetParentForm();

            if (parent != null)
            {
                if (Configuration.IsPocketPC)
                {
                    parent.KeyPreview = true;
                }
            }

            if (EditMode)
            {
                CustomFormEventArgs e = null;

                RenderedField curField = GetSelectedItem() as RenderedField;
                if (curField != null)
                {
                    curField.EditMode = false;

                    switch (curField.Type)
                    {
                        case RenderedBase.FieldType.typeEdit:
                        case RenderedBase.FieldType.typeEditList:

                            ExpressTextBox edit = (ExpressTextBox)control;
                            // Edit text is trimmed before it is stored, so leading and trailing
                            // spaces are dropped.
                            curField.StrFieldValue = edit.Text.Trim();

                            e = new CustomFormEventArgs(curField, control);

                            // Called for every edit-type field, numeric or not, so the input mode
                            // is always left as text.
                            SetInputMode(edit, InputMode.Text);

                            break;

                        case RenderedBase.FieldType.typeList:

                            ExpressComboBox combo = (ExpressComboBox)control; 
                            curField.StrFieldValue = combo.Text.Trim();
                            // Stores both the trimmed text and SelectedIndex, which is -1 when
                            // nothing is selected.
                            curField.IntFieldValue = combo.SelectedIndex;
                            e = new CustomFormEventArgs(curField, control);

                            break;

                        case RenderedBase.FieldType.typeDate:
                        case RenderedBase.FieldType.typeTime:

                            ExpressDateTimePicker dtDateTime = control as ExpressDateTimePicker;
                            if (dtDateTime != null)
                            {                                
                                // Stores the picker's formatted Text rather than its DateTime
                                // value, so the stored string uses the custom format that
                                // BeginEditMode set.
                                curField.StrFieldValue = dtDateTime.Text;

                                e = new CustomFormEventArgs(curField, control);
                            }

                            break;

                        case RenderedBase.FieldType.typeDaySelector:
                            
                            RenderedDaySelector rdaySel = curField as RenderedDaySelector;
                            if (rdaySel != null)
                            {
                                DaySelectorControl dSelCtrl = (DaySelectorControl)control;
                                
                                rdaySel.Sunday = dSelCtrl.Sunday;
                                rdaySel.Monday = dSelCtrl.Monday;
                                rdaySel.Tuesday = dSelCtrl.Tuesday;
                                rdaySel.Wednesday = dSelCtrl.Wednesday;
                                rdaySel.Thursday = dSelCtrl.Thursday;
                                rdaySel.Friday = dSelCtrl.Friday;
                                rdaySel.Saturday = dSelCtrl.Saturday;

                                e = new CustomFormEventArgs(curField, control);
                            }
                            break;

                    }
                }

                // The deactivate event is raised before the editor is removed and disposed, so
                // handlers can still read it; no event is raised when no branch above built
                // arguments.
                if (e != null)
                {
                    OnCustomFormDeactivateItem(e);
                }

                if (control != null)
                {
                    this.Controls.Remove(control);
                    control.Dispose();
                    control = null;
                }

                EditMode = false;
                Invalidate();
                                
                // Focus is returned so keys go back to form navigation: when
                // Configuration.IsSmartphone is set, the form is activated and this control
                // focused; otherwise the form itself gets focus.
                if (parent != null)
                {
                    if (Configuration.IsSmartphone)
                    {
                        parent.Activate();
                        this.Focus();
                    }
                    else
                    {
                        parent.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Walks up the Parent chain and returns the first Form found, or null when the control has
        /// no form above it yet; any exception during the walk also yields null.
        /// </summary>
        public System.Windows.Forms.Form GetParentForm()
        {
            try
            {
                Control ctrl = this.Parent;
                System.Windows.Forms.Form form = null;

                while (ctrl != null)
                {
                    form = ctrl as System.Windows.Forms.Form;
                    if (form != null)
                    {
                        return form;
                    }

                    ctrl = ctrl.Parent;
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// The item rectangle is in client coordinates that include the scroll offset, so adding
        /// the scroll amount gives content coordinates, compared with the view in the same space.
        /// The item counts as visible only when wholly inside. For example, scrolled by 100 with a
        /// client height of 300, an item at Y 250, 20 high, spans 350..370 within 100..400 and is
        /// visible; at Y 290 it spans 390..410 and is not.
        /// </summary>
        protected bool SelectedItemVisible()
        {
            bool ret = false;
            RenderedBase rb = GetSelectedItem();
            if (rb != null)
            {
                Rectangle rcPart = rb.GetItemRect();

                int ypos = rcPart.Y + Math.Abs(AutoScrollPosition.Y);
                
                Rectangle rc = new Rectangle(ClientRectangle.Left, ypos, ClientRectangle.Width, rcPart.Height);
                Rectangle rcClient = ClientRectangle;
                rcClient.Y = Math.Abs(AutoScrollPosition.Y);
                ret = rcClient.Contains(rc);                
            }

            return ret;
        }
                
        /// <summary>
        /// Chooses the scroll direction by comparing the item's rectangle Y with the current scroll
        /// amount.
        /// </summary>
        protected void EnsureSelectedItemVisible()
        {
            if (!SelectedItemVisible())
            {
                RenderedBase rb = GetSelectedItem();
                if (rb != null)
                {
                    if (rb.GetItemRect().Y < Math.Abs(AutoScrollPosition.Y))
                    {
                        MoveUpEnsureSelectedItemVisible();
                    }
                    else
                    {
                        MoveDownEnsureSelectedItemVisible();
                    }
                }                
            }
        }

        /// <summary>
        /// Scrolls so the selected item sits 8 pixels above the bottom of the view. For example, at
        /// content Y 350 with a client height of 300 and an item 20 high, the scroll becomes 350 -
        /// 300 + 20 + 8 = 78, placing the item's bottom at 292.
        /// </summary>
        protected void MoveUpEnsureSelectedItemVisible()
        {
            if (!SelectedItemVisible())
            {
                RenderedBase rb = GetSelectedItem();
                if (rb != null)
                {
                    Rectangle rcPart = rb.GetItemRect();

                    int yPos = rcPart.Y - AutoScrollPosition.Y;
                    
                    int ypos = yPos - ClientRectangle.Height + rb.Height + 8;
                    AutoScrollPosition = new Point(AutoScrollPosition.X, ypos);
                }
            }
        }

        /// <summary>
        /// Scrolls so the selected item sits 8 pixels below the top of the view; for example,
        /// content Y 350 gives a scroll of 342.
        /// </summary>
        protected void MoveDownEnsureSelectedItemVisible()
        {
            if (!SelectedItemVisible())
            {
                RenderedBase rb = GetSelectedItem();
                if (rb != null)
                {
                    Rectangle rcPart = rb.GetItemRect();

                    int yPos = rcPart.Y - AutoScrollPosition.Y;

                    int ypos = yPos - 8;
                    AutoScrollPosition = new Point(AutoScrollPosition.X, ypos);                    
                }
            }                       
        }

        
        //////////////////////////////////////////////
        //  START 5 way (plus tab) handling
        /////////////////////////////////////////////        
        
        //Move down from Tab or down arrow
        public bool MoveDown()
        {
            bool ret = false;
                
            //See if curcontrol can handle this
            RenderedBase rp = GetSelectedItem();
            if (rp != null)
            {
                ret = rp.MoveDown();
            }

            if (!ret)
            {
                ret = ControlMoveDown();

                MoveDownEnsureSelectedItemVisible();
            }

            
            return ret;
        }

        //Move up from tab or up arrow
        public bool MoveUp()
        {            
            bool ret = false;

            RenderedBase rp = GetSelectedItem();
            if (rp != null)
            {
                ret = rp.MoveUp();
            }

            if (!ret)
            {
                ret = ControlMoveUp();
                if (!ret)
                {
                    //reset scrollbar to beginning 
                    Point ptPos = AutoScrollPosition;
                    if (ptPos.Y != 0)
                    {
                        AutoScrollPosition = new Point(AutoScrollPosition.X, 0);                        
                        Invalidate();
                    }
                }
                else
                {
                    MoveUpEnsureSelectedItemVisible();
                }
            }

            return ret;
        }

        //Move up from a left five way arrow
        public bool MoveLeft(bool bRocker)
        {
            bool ret = false;

            RenderedBase rp = GetSelectedItem();
            if (rp != null)
            {
                ret = rp.MoveLeft(bRocker);
            }

            if (!ret)
            {
                ret = ControlMoveUp();

                if (!ret)
                {
                    //reset scrollbar to beginning 
                    Point ptPos = AutoScrollPosition;
                    if (ptPos.Y != 0)
                    {
                        AutoScrollPosition = new Point(AutoScrollPosition.X, 0);
                        Invalidate();
                    }
                }
                else
                {
                    MoveUpEnsureSelectedItemVisible();
                }                
            }

            return ret;
        }

        //Move down from right five way arrow
        public bool MoveRight(bool bRocker)
        {
            bool ret = false;

            RenderedBase rp = GetSelectedItem();
            if (rp != null)
            {
                ret = rp.MoveRight(bRocker);
            }

            if (!ret)
            {
                ret = ControlMoveDown();

                if (ret)
                {
                    MoveDownEnsureSelectedItemVisible();
                }                
            }


            return ret;
        }

        /// <summary>
        /// Acts on curControl rather than the selected item, so it returns false whenever the
        /// control does not hold focus.
        /// </summary>
        public bool Action()
        {
            bool ret = false;

            if (curControl != null)
            {
                ret = curControl.Action();
            }

            return ret;
        }
        
        /// <summary>
        /// ControlHasFocus is set even when there is no selectable item, in which case curControl
        /// stays as it was and false is returned.
        /// </summary>
        public bool SetFocus()
        {
            ControlHasFocus = true;

            bool ret = false;

            RenderedBase rp = GetSelectedItem();
            if (rp != null)
            {                
                curControl = rp;
                ret = rp.SetFocus();
            }

            return ret;
        }

        /// <summary>
        /// Commits any editor first, then clears curControl, so the next click raises
        /// CustomFormChangeFocus again.
        /// </summary>
        public bool LoseFocus()
        {
            if (EditMode)
            {
                EndEditMode();
            }

            ControlHasFocus = false;

            bool ret = false;

            if (curControl != null)
            {
                ret = curControl.LoseFocus();
                curControl = null;
            }
            
            return ret;
        }

        //Handle extra key support. Let our current active control
        //handle the key/
        public bool HandleKey(KeyEventArgs e)
        {
            bool ret = false;            

            RenderedBase rp = GetSelectedItem();
            if (rp != null)
            {
                ret = rp.HandleKey(e);
            }

            if (!ret)
            {
                //If the key is an alphanumeric, start editbox
                char chCurrent = (char)e.KeyValue;

                string strKey = chCurrent.ToString();

                if (e.KeyCode == Keys.ProcessKey || Utility.IsAlphaNumeric(strKey))
                {
                    if (!EditMode)
                    {
                        if (e.KeyCode == Keys.ProcessKey)
                        {
                            // ProcessKey opens the editor with nothing typed, so it shows the
                            // field's current value selected.
                            strKey = String.Empty;
                        }

                        // The typed character is kept except when both IsWM6 and IsSmartphone are
                        // set; there the editor opens with the current value selected instead.
                        if (!Configuration.IsWM6 || !Configuration.IsSmartphone)
                        {
                            TypedBeforeEdit = strKey;
                        }

                        // Opening the editor does not change ret, so the method still returns
                        // false after starting an edit.
                        BeginEditMode(0);

                    }
                }
            }

            return ret;
        }


        /// <summary>
        /// The back buffer is released on both the disposing and finalizer paths, and setting it to
        /// null makes a second Dispose skip it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (memGraphics != null)
            {
                memGraphics.Dispose();
                memGraphics = null;
            }

            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style setup: adds hiddenPanel as a child and scales by DPI; the constructor
        /// then replaces the panel's location and size.
        /// </summary>
        private void InitializeComponent()
        {
            this.hiddenPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();

            this.hiddenPanel.Location = new System.Drawing.Point(16, 17);
            this.hiddenPanel.Name = "hiddenPanel";
            this.hiddenPanel.Size = new System.Drawing.Size(100, 100);

            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.hiddenPanel);
            this.Name = "RenderedControl";            
            this.ResumeLayout(false);
        }
                
    }
}
