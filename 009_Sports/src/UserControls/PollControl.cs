#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

#endregion

namespace Sports.UserControls
{
    /// <summary>
    /// Summary description for PollControl.
    /// </summary>
    public class PollControl : UserControl, ISupportTabbing
    {
        #region Member Variables

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Items to display
        /// </summary>
        private List<string> Items = new List<string>();

        /// <summary>
        /// Double buffer object to make flicker free
        /// </summary>
        private DBGraphics _memGraphics = new DBGraphics();

        /// <summary>
        /// I need a hidden panel to force the scrollbar
        /// Without it, scrolling up/down normally won't work
        /// since there's no scroll bar to do so with
        /// </summary>
        private readonly Panel hiddenPanel = new Panel();

        /// <summary>
        /// Total height, calculated when the sport mode or 
        /// poll type changes
        /// </summary>
        private int TotalHeight;

        /// <summary>
        /// The sport that is calling this 
        /// </summary>
        public RalleNix.Data.SportsConstants.Sport SportMode
        {
            set
            {
                // Setting the same sport again returns early, so the lines are not rebuilt and the
                // position is not reset, even if the cached polls have changed since.
                if (_SportMode == value) return;
                _SportMode = value;

                // Each line is drawn 15 pixels high, so the hidden panel's height gives AutoScroll
                // the full content extent. For example, 30 lines give a 450 pixel panel.
                TotalHeight = CalcTotalHeight();
                hiddenPanel.Size = new Size(1, TotalHeight);

                // The reset follows the resize, so the scroll position starts at the top of the
                // new content.
                Reset();
            }
            get { return _SportMode; }
        }

        private RalleNix.Data.SportsConstants.Sport _SportMode = SportsConstants.Sport.None;

        #endregion

        /// <summary>
        /// Default constructor
        /// </summary>
        public PollControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // The panel is 1 pixel wide, so it only stretches the vertical scroll range and never
            // adds a horizontal one.
            hiddenPanel.Location = new Point(0, 0);
            hiddenPanel.Size = new Size(1, 1);
            Controls.Add(hiddenPanel);
            AutoScroll = true;
        }

        /// <summary>
        /// Reset the position of the control back to zero
        /// </summary>
        public void Reset()
        {
            // Getting AutoScrollPosition returns negative offsets, but setting it takes positive
            // ones.
            AutoScrollPosition = new Point(0, 0);
        }

        /// <summary>
        /// Calculates the total height by determining how many
        /// items are in the poll, and multiplying by the default height
        /// </summary>
        /// <returns>The total height of all the items aloud</returns>
        protected int CalcTotalHeight()
        {
            List<NCAAFAPUSPoll> APpoll = null;
            List<NCAAFBCSPoll> BCSpoll = null;
            List<NCAABWAPPoll> BWAPpoll = null;
            int retVal = 0;

            // Clear the current items
            Items.Clear();

            // Any other sport leaves all three lists null, so Items stays empty and the height is
            // 0.
            switch (SportMode)
            {
                case SportsConstants.Sport.NCAAB:
                    if (SportsCache.NCAABPolls != null)
                        BWAPpoll = SportsCache.NCAABPolls.PollItems;
                    break;

                case SportsConstants.Sport.NCAAW:
                    if (SportsCache.NCAAWPolls != null)
                        BWAPpoll = SportsCache.NCAAWPolls.PollItems;
                    break;

                case SportsConstants.Sport.NCAAF:
                    // Football shows both the AP and BCS lists, in that order. Basketball shows
                    // only its single list.
                    if (SportsCache.NCAAFPolls_ != null) APpoll = SportsCache.NCAAFPolls_.APPollItems;
                    if (SportsCache.NCAAFPolls_ != null) BCSpoll = SportsCache.NCAAFPolls_.BCSPollItems;
                    break;
            }

            // Add the AP polls
            if (APpoll != null)
            {
                foreach (NCAAFAPUSPoll poll in APpoll)
                {
                    // A poll with an empty id is skipped entirely, including its header, its rows
                    // and the blank line.
                    if (poll.PollID.Equals(string.Empty)) continue;
                    Items.Add(string.Format("{0} on {1}", poll.PollID, poll.Date));

                    for (short i = 0; i < poll.PollItems.Count; i++)
                    {
                        NCAAFAPUSPollItem item = poll.PollItems[i];
                        Items.Add(string.Format("{0}. {1} ({2})", item.Rank, item._Team.City, item.Record));
                    }

                    // Add a blank for breathing room
                    Items.Add(string.Empty);
                }
            }

            // Add the BCS
            if (BCSpoll != null)
            {
                foreach (NCAAFBCSPoll poll in BCSpoll)
                {
                    if (poll.PollID.Equals(string.Empty)) continue;

                    Items.Add(string.Format("{0} on {1}", poll.PollID, poll.Date));

                    for (short i = 0; i < poll.PollItems.Count; i++)
                    {
                        NCAAFBCSPollItem item = poll.PollItems[i];
                        // BCS lines are numbered by their position in the list, so 1 to n, not by
                        // a stored rank.
                        Items.Add(string.Format("{0}. {1}", (i + 1).ToString("##"), item._Team.City));
                    }

                    // Add a blank for breathing room
                    Items.Add(string.Empty);
                }
            }

            // Add the BWAP
            if (BWAPpoll != null)
            {
                foreach (NCAABWAPPoll poll in BWAPpoll)
                {
                    if (poll.PollID.Equals(string.Empty)) continue;
                    Items.Add(string.Format("{0} on {1}", poll.PollID, poll.Date));

                    for (short i = 0; i < poll.PollItems.Count; i++)
                    {
                        NCAABWAPUSPollItem item = poll.PollItems[i];
                        Items.Add(string.Format("{0}. {1} ({2})", item.Rank, item._Team.City, item.Record));
                    }

                    // Add a blank for breathing room
                    Items.Add(string.Empty);
                }
            }

            // This 15 must match the row height used in OnPaint, or the scroll range and the drawn
            // lines will disagree.
            retVal = Items.Count*15;

            return retVal;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The double buffer is released whether or not disposing is true.
            if (_memGraphics != null)
            {
                _memGraphics.Dispose();
                _memGraphics = null;
            }

            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Overrides

        /// <summary>
        /// Disable flicker
        /// </summary>
        /// <param name="e">Args from paint event</param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // disable flicker
        }

        /// <summary>
        /// Handler for the paint event
        /// </summary>
        /// <param name="e">The paintevent args</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            _memGraphics.CreateDoubleBuffer(e.Graphics, ClientRectangle.Width, ClientRectangle.Height);
            Graphics g = e.Graphics;
            // If the buffer can't be created, the method draws directly on the screen graphics.
            if (_memGraphics.CanDoubleBuffer())
                g = _memGraphics.g;

            // Draw the background
            g.FillRectangle(Constants.WhiteBrush, 0, 0, ClientRectangle.Width, ClientRectangle.Height);

            // Render the items
            Rectangle r = ClientRectangle;
            // AutoScrollPosition.Y is 0 or negative, so rows above the visible area start at
            // negative Y. At Y = -45, the fourth line starts at 0.
            r.Y = AutoScrollPosition.Y;
            r.Height = 15;

            for (int i = Items.Count, j = 0; j < i; j++)
            {
                // Rows that lie fully above the top are not drawn.
                if (r.Bottom > 0) g.DrawString(Items[j], Constants.FontBold, Constants.BlackBrush, r);
                r.Y += 15;
                // Drawing stops once a row starts below the visible area.
                if (r.Top > ClientRectangle.Bottom) break;
            }

            // The buffer is copied to the screen only after every line is drawn into it.
            if (_memGraphics.CanDoubleBuffer()) _memGraphics.Render(e.Graphics);
        }

        #endregion

        #region ISupportTabbing Members

        /// <summary>
        /// Not implemented
        /// </summary>
        /// <returns>Not implemented</returns>
        public bool Action()
        {
            return false;
        }

        /// <summary>
        /// Not implemented
        /// </summary>
        /// <param name="e"></param>
        /// <returns>Not implemented</returns>
        public bool HandleKey(KeyEventArgs e)
        {
            return false;
        }

        /// <summary>
        /// Not implemented
        /// </summary>
        /// <returns>Not implemented</returns>
        public bool LoseFocus()
        {
            return false;
        }

        /// <summary>
        /// The movedown method
        /// </summary>
        /// <returns>True if successful</returns>
        public bool MoveDown()
        {
            int old = AutoScrollPosition.Y;
            // Math.Abs turns the negative getter value into the positive form the setter expects,
            // before adding the 20 pixel step.
            int newV = Math.Abs(AutoScrollPosition.Y);
            newV += 20;
            AutoScrollPosition = new Point(AutoScrollPosition.X, newV);
            // The framework keeps the position within the scroll range. At the bottom the position
            // doesn't change, so this returns false.
            return AutoScrollPosition.Y != old;
        }

        /// <summary>
        /// The MoveLeft method
        /// </summary>
        /// <param name="bRocker"></param>
        /// <returns>True if successful</returns>
        public bool MoveLeft(bool bRocker)
        {
            return false;
        }

        /// <summary>
        /// The MoveRight method
        /// </summary>
        /// <param name="bRocker"></param>
        /// <returns>True if successful</returns>
        public bool MoveRight(bool bRocker)
        {
            return false;
        }

        /// <summary>
        /// The moveup method
        /// </summary>
        /// <returns>True if successful</returns>
        public bool MoveUp()
        {
            // At the top, nothing moves and the method returns false.
            if (AutoScrollPosition.Y != 0)
            {
                // This also uses Math.Abs to turn the negative getter value into the positive form
                // the setter expects.
                int newV = Math.Abs(AutoScrollPosition.Y);
                newV -= 20;
                AutoScrollPosition = new Point(AutoScrollPosition.X, newV);
                // This returns true even when the framework limits the step to less than 20 pixels
                // near the top.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Not implemented
        /// </summary>
        /// <returns>False</returns>
        public bool SetFocus()
        {
            return false;
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();

            AutoScaleMode = AutoScaleMode.Dpi;
            AutoScaleDimensions = new SizeF(96F, 96F);
            BackColor = Color.White;
            AutoScroll = true;
            Name = "PollControl";

            ResumeLayout(false);
        }

        #endregion
    }
}
