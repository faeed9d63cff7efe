/*
 * Shows the auto racing menu as a full-size rendered list and maps a chosen row to a racing view
 * on the parent main form. Clicks reach HandleSelect through the list's ListItemSelected event.
 * Keyboard action reaches it through ISupportTabbing.Action, which asks the handler for its
 * selected index. Unlike the sports entry view, it has no ad handling and no index remapping: rows
 * 0 to 3 go straight to a view type. Navigation and focus calls are forwarded to the list.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Controls;
using System.Runtime.CompilerServices;

namespace Sports.UserControls
{
    public class RacingEntryView : System.Windows.Forms.UserControl, ISupportTabbing
    {
        #region Members
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Holds the racing rows and current selection; Action reads the selected index from this
        /// same instance.
        /// </summary>
        Sports.Handler_Support.RacingEntryListHandler EntryListHandler = new Sports.Handler_Support.RacingEntryListHandler();

        RenderedListControl EntryList = new RenderedListControl();

        #endregion Members
        #region Constructors, Destructors, & Dispose
        public RacingEntryView()
        {
            InitializeComponent();

            EntryList.ListItemSelected += new ListItemSelected(EntryList_ListItemSelected);

            // set the dock to fill and the list handler
            EntryList.Dock = DockStyle.Fill;
            // The handler is attached here, before the list is added to the control.
            EntryList.SupportRenderedListHandler = EntryListHandler;

            EntryList.Visible = true;
            this.Controls.Add(EntryList);
        }
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.Name = "RacingEntryView";
            this.ResumeLayout(false);

        }


        public void Reload()
        {
            EntryList.Invalidate();
            this.Invalidate();
            // Invalidate only queues a repaint; Update then makes the control redraw the
            // invalidated area immediately.
            this.Update();
        }
        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion Constructors, Destructors, & Dispose
        #region EntryList Events
        private void EntryList_ListItemSelected(object sender, RenderedListEventArgs e)
        {
            HandleSelect(e.SelectedIndex);
        }
        #endregion EntryList Events
        private void HandleSelect(int nSel)
        {
            // Looked up at selection time, so it reflects whatever form hosts the view when the
            // row is picked.
            Forms.MainForm oForm = Parent as Forms.MainForm;

            // The index is used exactly as given: row 2, for example, sets NASCARCUP, and values
            // outside 0 to 3 match no case and change nothing. No cache section is loaded and
            // _CurrentMode is left as it was.
            switch (nSel)
            {
                case 0:

                    oForm.vType = Forms.MainForm.ViewTypes.AUTORACINGNEWS;
                    break;
                case 1:

                    oForm.vType = Forms.MainForm.ViewTypes.NASCARINSIDER;
                    break;
                case 2:

                    oForm.vType = Forms.MainForm.ViewTypes.NASCARCUP;
                    break;
                case 3:

                    oForm.vType = Forms.MainForm.ViewTypes.FORMULA1CUP;
                    break;
            }
        }
        #region ISupportTabbing Members
        bool RalleNix.Interfaces.ISupportTabbing.MoveDown()
        {
            return EntryList.MoveDown();
        }
        bool RalleNix.Interfaces.ISupportTabbing.MoveUp()
        {
            return EntryList.MoveUp();
        }
        bool RalleNix.Interfaces.ISupportTabbing.HandleKey(KeyEventArgs args)
        {
            // no immediate keys
            return false;
        }
        bool RalleNix.Interfaces.ISupportTabbing.MoveLeft(bool bRocker)
        {
            return EntryList.MoveLeft(bRocker);
        }
        /// <summary>
        /// Right moves are reported as not handled, while left moves go to the list along with the
        /// rocker flag.
        /// </summary>
        bool RalleNix.Interfaces.ISupportTabbing.MoveRight(bool bRocker)
        {
            return false;
        }
        bool RalleNix.Interfaces.ISupportTabbing.Action()
        {
            // Follows the same path as a list click, using the handler's index; true is returned
            // even when the index matches no case.
            int nIdx = EntryListHandler.GetSelectedIndex();
            HandleSelect(nIdx);
            return true;
        }
        bool RalleNix.Interfaces.ISupportTabbing.SetFocus()
        {
            // Focus gain and loss are passed to the list, and its result is returned.
            return EntryList.SetFocus();
        }
        bool RalleNix.Interfaces.ISupportTabbing.LoseFocus()
        {
            return EntryList.LoseFocus();
        }
        #endregion ISupportTabbing Members
    }
}
