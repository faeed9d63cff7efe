/*
 * Shows the sports menu as a full-size rendered list and turns a chosen row into a view change on
 * the parent main form. Mouse selection arrives through the list's ListItemSelected event, and
 * keyboard action arrives through ISupportTabbing.Action. Both paths go into HandleSelect with a
 * row index. HandleSelect first lets the list handler take the choice when it reports an ad. It
 * then maps the index through SportsSettings.GetActualIndex and, for most rows, loads a named
 * cache section before setting the form's sport mode and view type. The other ISupportTabbing
 * members pass navigation and focus on to the list.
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
	public class EntryView : System.Windows.Forms.UserControl, ISupportTabbing
	{
		#region Members
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Supplies the rows and selection state for EntryList; Action later reads the current
        /// index back from this same instance.
        /// </summary>
        Sports.Handler_Support.EntryListHandler EntryListHandler = new Sports.Handler_Support.EntryListHandler();

        /// <summary>
        /// Created as a field, so it already exists when the constructor wires up its event and
        /// handler.
        /// </summary>
        RenderedListControl EntryList = new RenderedListControl();

        #endregion Members
        #region Constructors, Destructors, & Dispose
        public EntryView()
		{
			InitializeComponent();

            EntryList.ListItemSelected += new ListItemSelected(EntryList_ListItemSelected);

            // set the dock to fill and the list handler
            EntryList.Dock = DockStyle.Fill;
            EntryList.SupportRenderedListHandler = EntryListHandler;

            // Called once here, after the handler has been attached to the list.
            EntryListHandler.GetNextAd();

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
            this.Name = "EntryView";
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Only marks the list and this control for repainting; unlike the racing view, no Update
        /// call forces the redraw to happen at once.
        /// </summary>
        public void Reload()
        {
            EntryList.Invalidate();
            this.Invalidate();
        }
        // Clean up any resources being used.
		protected override void Dispose( bool disposing )
		{
			// Components are released only on a managed dispose; base.Dispose runs in both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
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
            // handle ad & action of an ad
            if (EntryListHandler.ShowAd())
            {
                // When ShowAd is true, Action decides whether the selection was consumed. If it
                // returns true nothing else runs; otherwise the index is lowered by one before the
                // settings mapping, so row 3 becomes 2.
                if (EntryListHandler.Action())
                    return;
                nSel--;
            }
            // Read before the switch because every matched case writes to the main form.
            Forms.MainForm oForm = Parent as Forms.MainForm;

            // get the right index
            nSel = SportsSettings.GetActualIndex(nSel);

            // Cases 4 to 10 share one pattern: wait cursor, load the cache section named for the
            // league, set _CurrentMode, then switch the form to the SPORT view. For example, a
            // mapped index of 7 loads "NFL" and sets mode NFL. An index outside 0 to 10 matches no
            // case and leaves the form unchanged.
            switch (nSel)
            {
                case 0:
                    
                    Cursor.Current = Cursors.WaitCursor;
                    SportsCache.Instance.LoadFromCache("SCOREBOARD");
                    // The cursor is restored before CheckScoreboardScores, so it shows as the
                    // default cursor while that call runs.
                    Cursor.Current = Cursors.Default;

                    oForm.CheckScoreboardScores(true);
                    break;
                case 1:

                    // The news rows only change the view type and load no cache section.
                    oForm.vType = Forms.MainForm.ViewTypes.SPORTSNEWS;
                    break;
                case 2:

                    oForm.vType = Forms.MainForm.ViewTypes.FEATURENEWS;
                    break;
                case 3:

                    Cursor.Current = Cursors.WaitCursor;
                    SportsCache.Instance.LoadFromCache("AUTO");
                    // Racing sets mode AUTO but opens RACINGENTRY rather than the SPORT view used
                    // by the league rows.
                    oForm._CurrentMode = SportsConstants.Sport.AUTO;
                    oForm.vType = Forms.MainForm.ViewTypes.RACINGENTRY;
                    Cursor.Current = Cursors.Default;
                    break;
                case 4:

                    Cursor.Current = Cursors.WaitCursor;
                    SportsCache.Instance.LoadFromCache("NHL");
                    oForm._CurrentMode = SportsConstants.Sport.NHL;
                    oForm.vType = Forms.MainForm.ViewTypes.SPORT;
                    Cursor.Current = Cursors.Default;
                    break;
                case 5:

                    Cursor.Current = Cursors.WaitCursor;
                    SportsCache.Instance.LoadFromCache("MLB");
                    oForm._CurrentMode = SportsConstants.Sport.MLB;
                    oForm.vType = Forms.MainForm.ViewTypes.SPORT;
                    Cursor.Current = Cursors.Default;
                    break;
                case 6:

                    Cursor.Current = Cursors.WaitCursor;
                    SportsCache.Instance.LoadFromCache("NBA");
                    oForm._CurrentMode = SportsConstants.Sport.NBA;
                    oForm.vType = Forms.MainForm.ViewTypes.SPORT;
                    Cursor.Current = Cursors.Default;
                    break;
                case 7:

                    Cursor.Current = Cursors.WaitCursor;
                    SportsCache.Instance.LoadFromCache("NFL");
                    oForm._CurrentMode = SportsConstants.Sport.NFL;
                    oForm.vType = Forms.MainForm.ViewTypes.SPORT;
                    Cursor.Current = Cursors.Default;
                    break;
                case 8:

                    Cursor.Current = Cursors.WaitCursor;
                    SportsCache.Instance.LoadFromCache("NCAAF");
                    oForm._CurrentMode = SportsConstants.Sport.NCAAF;
                    oForm.vType = Forms.MainForm.ViewTypes.SPORT;
                    Cursor.Current = Cursors.Default;
                    break;
                case 9:
                    
                    Cursor.Current = Cursors.WaitCursor;
                    SportsCache.Instance.LoadFromCache("NCAAB");
                    oForm._CurrentMode = SportsConstants.Sport.NCAAB;
                    oForm.vType = Forms.MainForm.ViewTypes.SPORT;
                    Cursor.Current = Cursors.Default;
                    break;
                case 10:

                    Cursor.Current = Cursors.WaitCursor;
                    SportsCache.Instance.LoadFromCache("NCAAW");
                    oForm._CurrentMode = SportsConstants.Sport.NCAAW;
                    oForm.vType = Forms.MainForm.ViewTypes.SPORT;
                    Cursor.Current = Cursors.Default;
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
        /// Right moves are reported as not handled and are not passed to the list, while left moves
        /// are forwarded.
        /// </summary>
        bool RalleNix.Interfaces.ISupportTabbing.MoveRight(bool bRocker)
        {
            return false;
        }
        bool RalleNix.Interfaces.ISupportTabbing.Action()
        {
            // Takes the selection from the handler rather than from an event argument, so keyboard
            // action and list clicks share HandleSelect. True is returned whatever the outcome.
            int nIdx = EntryListHandler.GetSelectedIndex();
            HandleSelect(nIdx);
            return true;
        }
        bool RalleNix.Interfaces.ISupportTabbing.SetFocus()
        {
            // Focus gain and loss are passed straight to the list, and its result is returned.
            return EntryList.SetFocus();
        }
        bool RalleNix.Interfaces.ISupportTabbing.LoseFocus()
        {
            return EntryList.LoseFocus();
        }
        #endregion ISupportTabbing Members
    }
}
