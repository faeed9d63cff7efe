/*
 * Shows messages one at a time: each new message slides up from below the bottom edge into place,
 * is held still, and then makes way for the next. Source items supply text and a key, and are
 * split into pieces that fit between two arrow strips, either at once in LoadMessageList or on the
 * next paint. Two WinForms timers take turns: the scrolling timer moves the current and previous
 * text rectangles up one pixel per tick, and once the current text reaches the top the stable
 * timer holds it, then advances and restarts scrolling. All drawing goes to an off-screen buffer
 * that OnPaint copies to the screen.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsMobile.Forms;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;
using System.Collections.Generic;

namespace RalleNix.Controls
{
    public class VerticalTickerControl : System.Windows.Forms.UserControl, RalleNix.Interfaces.ISupportTabbing
    {
        #region Vars

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Width in pixels of each arrow strip at the left and right edges; the text rectangle lies
        /// between the two.
        /// </summary>
        private static int nNavigationArrowWidth = 8;
        /// <summary>
        /// Pixels the text rises per scrolling tick; with the 50 ms default interval that is 20
        /// pixels per second.
        /// </summary>
        private static int nPixelSlide = 1;

        /// <summary>
        /// Both intervals are copied into the timers only when Start first creates them, so later
        /// changes do not reach existing timers.
        /// </summary>
        public int timerScrollingInterval = 50;
        public int timerStableInterval = 2000;
        /// <summary>
        /// When true, stepping past either end wraps around, and both arrows are always drawn.
        /// </summary>
        public bool bLoopMessages = true;
        public bool bUseRenderedBkgrnd = true;
        public bool bAlwaysDrawBorderAndNavArrows = false;
        /// <summary>
        /// Extra height added in SetFocus and removed in LoseFocus; 0 leaves the height unchanged.
        /// </summary>
        public int nIncreaseHeightWhenFocused = 0;

        /// <summary>
        /// Index into listMessages of the shown piece; -1 means none yet, which getItem maps to the
        /// empty NullMessageItem.
        /// </summary>
        private int nCurrentMessage = -1;
        private int nPreviousMessage = -1;
        private List<TMessageItem> listMessages = null;
        /// <summary>
        /// Items waiting to be split on the next OnPaint after a deferred load; while it is
        /// non-null, LoadMessageList refuses new lists.
        /// </summary>
        private List<ISupportGetTickerText> SourceMessageList = null;
        /// <summary>
        /// Starts true, so nothing scrolls until Start is called; while it is true,
        /// StartScrollTimer and StartStableTimer return at once.
        /// </summary>
        private bool bStopped = true;

        /// <summary>
        /// Where the incoming text is drawn; its Y is moved by the scrolling timer and reset to the
        /// resting position by StopTimers.
        /// </summary>
        private System.Drawing.Rectangle rectTextCurrent = System.Drawing.Rectangle.Empty;
        /// <summary>
        /// Where the outgoing text is drawn while it slides away; Rectangle.Empty means there is
        /// none.
        /// </summary>
        private System.Drawing.Rectangle rectTextPrevious = System.Drawing.Rectangle.Empty;
        /// <summary>
        /// Arrow hit areas used by OnMouseDown, recomputed as a side effect of each
        /// GetRectangleForDrawingText call.
        /// </summary>
        private System.Drawing.Rectangle rectLeftArrow = System.Drawing.Rectangle.Empty;
        private System.Drawing.Rectangle rectRightArrow = System.Drawing.Rectangle.Empty;
        private static System.Drawing.Font fontTickerText = new Font("Arial", 7F, FontStyle.Bold);

        private Timer timerScrolling;
        private Timer timerStable;

        /// <summary>
        /// Off-screen buffer sized in OnResize; OnPaint draws here and then copies it to the
        /// screen.
        /// </summary>
        private RalleNix.Miscellaneous.DBGraphics memGraphics = new RalleNix.Miscellaneous.DBGraphics();
        /// <summary>
        /// Client size the buffer was last built for, so OnResize rebuilds it only when the size
        /// really changes.
        /// </summary>
        private System.Drawing.Size thisSize = new System.Drawing.Size(0, 0);

        private System.Drawing.StringFormat stringFormat = new StringFormat();
        /// <summary>
        /// Returned by getItem for any out-of-range index, so callers can read sMessage and objKey
        /// without null checks; its key is null.
        /// </summary>
        private TMessageItem NullMessageItem = new TMessageItem(string.Empty, null);
        private string Ellipses = "...";
        private string Initializing = RalleNix.Data.SharedStrings.Initializing;
        private string Loading = RalleNix.Data.SharedStrings.Loading;
        private bool bHaveFocus = false;
        /// <summary>
        /// Height saved before SetFocus grew the control; 0 means it was never grown, so LoseFocus
        /// leaves the height alone.
        /// </summary>
        private int nOriginalHeight = 0;

        private Image imgLeft = null;
        private Image imgMiddle = null;
        private Image imgRight = null;
        #endregion

        #region Constructor
        /// <summary>
        /// Text is centred both ways and never wrapped, so each piece from SplitMessages sits on
        /// one line in the middle of its rectangle. The timers are not created here.
        /// </summary>
        public VerticalTickerControl()
        {
            this.InitializeComponent();
            SourceMessageList = null;
            listMessages = new List<TMessageItem>();
            stringFormat.Alignment = StringAlignment.Center;
            stringFormat.FormatFlags = StringFormatFlags.NoWrap;
            stringFormat.LineAlignment = StringAlignment.Center;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disables both timers so no tick handler runs against a disposed control.
                this.Stop();
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Overrides
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            // The tick handlers measure and invalidate the control, so the timers are stopped
            // before its handle goes away.
            this.Stop();
            base.OnHandleDestroyed(e);
        }

        /// <summary>
        /// Called from the first OnPaint; the three images are the left end, the tiled middle and
        /// the right end of the banner background.
        /// </summary>
        private void LoadImages()
        {
            imgLeft = RalleNix.Miscellaneous.Utility.LoadImage("ExpressResources.Shared.banner_left.png");
            imgMiddle = RalleNix.Miscellaneous.Utility.LoadImage("ExpressResources.Shared.banner_middle.png");
            imgRight = RalleNix.Miscellaneous.Utility.LoadImage("ExpressResources.Shared.banner_right.png");
        }
        #endregion

        #region Public methods

        #region Events
        //
        // Raise an event when the user clicks an item.
        //
        public event EventTickerClicked EventTickerClicked;
        /// <summary>
        /// Raised only after a piece has been selected, with the key the source item gave through
        /// GetItemKey.
        /// </summary>
        protected virtual void OnTickerClicked()
        {
            if (EventTickerClicked != null && listMessages != null && listMessages.Count > 0 && nCurrentMessage >= 0)
            {
                EventTickerClicked(this, getItem(nCurrentMessage).objKey);
            }
        }

        public event EventTickerChanged EventTickerChanged;
        /// <summary>
        /// Raised by NextMessage and PreviousMessage whenever the current index actually changes.
        /// </summary>
        protected virtual void OnTickerChanged()
        {
            if (EventTickerChanged != null && listMessages != null && listMessages.Count > 0 && nCurrentMessage >= 0)
            {
                EventTickerChanged(this, getItem(nCurrentMessage).objKey);
            }
        }
        #endregion

        /// <summary>
        /// Counts a pending deferred list as well, so the result is true before that list has been
        /// split.
        /// </summary>
        public bool MessagesExist
        {
            get
            {
                bool bExists = false;
                if (this.listMessages != null)
                {
                    bExists = this.listMessages.Count > 0;
                }
                if (!bExists && this.SourceMessageList != null)
                {
                    bExists = this.SourceMessageList.Count > 0;
                }
                return bExists;
            }
        }

        /// <summary>
        /// Returns false and does nothing while a deferred list is still pending. With bDeferLoad
        /// the list is kept and split during the next OnPaint, using the buffer's Graphics.
        /// Otherwise the old pieces and indexes are cleared, the list is split at once, and the
        /// first piece is selected.
        /// </summary>
        public bool LoadMessageList(List<ISupportGetTickerText> MessageList, bool bDeferLoad)
        {
            if (this.SourceMessageList == null)
            {
                if (bDeferLoad)
                {
                    this.SourceMessageList = MessageList;
                }
                else
                {
                    listMessages.Clear();
                    this.nCurrentMessage = -1;
                    this.nPreviousMessage = -1;
                    // A temporary control supplies a Graphics for measuring text; the control and
                    // the Graphics are both disposed once splitting is done.
                    using (System.Windows.Forms.Control c = new System.Windows.Forms.Control())
                    {
                        Graphics g = c.CreateGraphics();
                        SplitMessages(MessageList, g, fontTickerText);
                        g.Dispose();
                    }
                    // StartScrollTimer returns early when stopped, so the current rectangle is put
                    // back at its resting position here instead.
                    if (this.bStopped)
                    {
                        rectTextCurrent = GetRectangleForDrawingText();
                    }
                    // StartScrollTimer puts the text below the bottom edge first; NextMessage then
                    // moves the index from -1 to 0, so the first piece slides in.
                    this.StartScrollTimer();
                    this.NextMessage();
                }
                this.Invalidate();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets both indexes to the first piece whose key matches, which for a split message is its
        /// first piece. If nothing matches, nothing changes. It neither repaints nor raises the
        /// changed event.
        /// </summary>
        public void SelectMessageByKey(object key)
        {
            for (int r = 0; r < listMessages.Count; r++)
            {
                if (listMessages[r].objKey.Equals(key))
                {
                    this.nPreviousMessage = r;
                    this.nCurrentMessage = r;
                    break;
                }
            }
        }
        private TMessageItem getItem(int ndx)
        {
            if (ndx >= 0 && ndx < listMessages.Count)
            {
                return listMessages[ndx];
            }
            return NullMessageItem;
        }
        /// <summary>
        /// The timers are created once, with the intervals as they are at that moment. If neither
        /// timer is running, Start advances to the next message and holds it. If one is already
        /// running, Start only clears the stopped flag.
        /// </summary>
        public void Start()
        {
            this.bStopped = false;
            if (this.timerScrolling == null)
            {
                this.timerScrolling = new Timer();
                this.timerScrolling.Interval = this.timerScrollingInterval;
                this.timerScrolling.Enabled = false;
                this.timerScrolling.Tick += new EventHandler(this.timerScrolling_tick);
            }
            if (this.timerStable == null)
            {
                this.timerStable = new Timer();
                this.timerStable.Interval = this.timerStableInterval;
                this.timerStable.Enabled = false;
                this.timerStable.Tick += new EventHandler(this.timerStable_tick);
            }
            if (!(this.timerScrolling.Enabled || this.timerStable.Enabled))
            {
                if (this.SourceMessageList != null || this.listMessages != null)
                {
                    this.NextMessage();
                    this.StartStableTimer();
                }
            }
        }
        public void Stop()
        {
            // Setting the flag makes the Start*Timer methods no-ops until Start runs again;
            // StopTimers also puts the text back at rest.
            this.bStopped = true;
            this.StopTimers();
        }

        /// <summary>
        /// Appends to listMessages, so callers clear it first. A message that fits the text width
        /// is added whole. Otherwise words are added one by one and split at spaces; a piece ends
        /// with "..." and the next one begins with "...". Example: width 100, "aaa bbb ccc", and
        /// "aaa bbb" plus the ellipsis measures 105. At "bbb" the piece "aaa..." is emitted, the
        /// builder restarts as "...bbb ", and "...bbb ccc " is added as the last bit.
        /// </summary>
        private void SplitMessages(List<ISupportGetTickerText> Messages, Graphics g, System.Drawing.Font font)
        {
            float fEllipsesWidth = g.MeasureString(Ellipses, font).Width;
            System.Drawing.Rectangle myRect = this.GetRectangleForDrawingText();

            foreach( ISupportGetTickerText msgsrc in Messages )
            {
                string sMessage = msgsrc.GetTickerText();
                object key = msgsrc.GetItemKey();

                // Figure out if we can show the whole thing.
                if (g.MeasureString(sMessage, font).Width <= myRect.Width)
                {
                    this.listMessages.Add(new TMessageItem(sMessage, key));
                    continue;
                }

                System.Text.StringBuilder sbTemp = new System.Text.StringBuilder();
                string[] arrWords = sMessage.Split(new char[] { ' ' });
                int ndx;
                try
                {
                    for (int r = 0; r < arrWords.Length; r++)
                    {
                        // Try adding the next word.
                        sbTemp.Append(arrWords[r]);
                        // The measured width is truncated to whole pixels, so the exact-fit branch
                        // compares integers.
                        int nWidth = (int)(g.MeasureString(sbTemp.ToString(), font).Width + fEllipsesWidth);
                        if (nWidth == myRect.Width)
                        {
                            // Exactly right.
                            sbTemp.Append(this.Ellipses);
                            this.listMessages.Add(new TMessageItem(sbTemp.ToString(), key));
                            sbTemp = new System.Text.StringBuilder(this.Ellipses);
                        }
                        else if (nWidth > myRect.Width)
                        {
                            // Too long, remove and add ellipses
                            ndx = arrWords[r].Length+1;
                            sbTemp.Remove(sbTemp.Length-ndx, ndx);
                            sbTemp.Append(this.Ellipses);
                            this.listMessages.Add(new TMessageItem(sbTemp.ToString(), key));
                            sbTemp = new System.Text.StringBuilder(this.Ellipses);
                            sbTemp.Append(arrWords[r]);
                        }
                        sbTemp.Append(" ");
                    }
                }
                catch
                {
                    // If splitting throws, the rest of this message is dropped; pieces already
                    // added for it stay in the list.
                    sbTemp = new System.Text.StringBuilder();
                }

                // Last bit.
                if (sbTemp.Length > 0)
                {
                    this.listMessages.Add(new TMessageItem(sbTemp.ToString(), key));
                }
            }
        }


        /// <summary>
        /// LoseFocus empties the arrow areas unless arrows are always drawn, so after that a click
        /// anywhere counts as Action until the areas are recomputed.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (this.rectLeftArrow.Contains(e.X, e.Y))
            {
                this.MoveLeft(false);
            }
            else if (this.rectRightArrow.Contains(e.X, e.Y))
            {
                this.MoveRight(false);
            }
            else
            {
                this.Action();
            }
        }

        #region Timer controls
        /// <summary>
        /// Start the scrolling timer and the scrolling text.
        /// </summary>
        private void StartScrollTimer()
        {
            if (bStopped)
            {
                return;
            }
            // StopTimers puts the current rectangle back at its resting position, which is then
            // copied into rectTextPrevious so the outgoing text slides up from where it rested.
            this.StopTimers();
            if ( this.listMessages != null && this.listMessages.Count > 0 )
            {
                this.rectTextPrevious = rectTextCurrent;
                this.rectTextCurrent = this.GetRectangleForDrawingText();
                // Starts fully below the visible area; with a 20-pixel-high control and the
                // defaults, it takes 20 ticks of 50 ms, about one second, to reach the top.
                this.rectTextCurrent.Y = this.ClientRectangle.Bottom;
                if (this.timerScrolling != null)
                {
                    this.timerScrolling.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Both rectangles rise together. When the current one reaches the top it is clamped there
        /// and StartStableTimer takes over, which stops this timer and repaints.
        /// </summary>
        private void timerScrolling_tick(object sender, System.EventArgs e)
        {
            if (this.rectTextPrevious != System.Drawing.Rectangle.Empty)
            {
                this.rectTextPrevious.Y -= VerticalTickerControl.nPixelSlide;
            }
            try
            {
                this.rectTextCurrent.Y -= VerticalTickerControl.nPixelSlide;
                if (this.rectTextCurrent.Y <= this.ClientRectangle.Top)
                {
                    this.rectTextCurrent.Y = this.ClientRectangle.Top;
                    this.StartStableTimer();
                }
                else
                {
                    this.Invalidate();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Hold the current message still.
        /// </summary>
        private void StartStableTimer()
        {
            if (bStopped)
            {
                return;
            }
            this.StopTimers();
            // Clearing the previous rectangle means only the resting message is drawn during the
            // hold.
            this.rectTextPrevious = System.Drawing.Rectangle.Empty;
            this.rectTextCurrent = this.GetRectangleForDrawingText();
            this.Invalidate();
            if (this.timerStable != null)
            {
                this.timerStable.Enabled = true;
            }
        }

        /// <summary>
        /// Runs after the hold interval. Its order matters: NextMessage moves the old index into
        /// nPreviousMessage before StartScrollTimer sets up the outgoing and incoming rectangles.
        /// </summary>
        private void timerStable_tick(object sender, System.EventArgs e)
        {
            this.NextMessage();
            this.StartScrollTimer();
        }

        private void StopTimers()
        {
            if (this.timerScrolling != null)
            {
                this.timerScrolling.Enabled = false;
            }
            if (this.timerStable != null)
            {
                this.timerStable.Enabled = false;
            }
            // Leaves a stopped control showing the current piece at rest, with no outgoing text.
            this.rectTextPrevious = System.Drawing.Rectangle.Empty;
            this.rectTextCurrent = this.GetRectangleForDrawingText();
        }
        #endregion

        /// <summary>
        /// Besides returning the text area, this rebuilds both arrow hit areas. The inset is 5
        /// pixels with the banner background and 1 without. Example: width 100 with the banner
        /// gives a left arrow at X 5 to 13, a right arrow at X 86, and text from X 13 with width
        /// 73.
        /// </summary>
        private System.Drawing.Rectangle GetRectangleForDrawingText()
        {
            int adjust = 0;
            if (this.bUseRenderedBkgrnd)
            {
                adjust = 5;
            }
            else
            {
                adjust = 1;
            }
            this.rectLeftArrow.X = this.ClientRectangle.X + adjust;
            this.rectLeftArrow.Y = this.ClientRectangle.Y;
            this.rectLeftArrow.Width = VerticalTickerControl.nNavigationArrowWidth;
            this.rectLeftArrow.Height = this.ClientRectangle.Height;

            this.rectRightArrow.X = this.ClientRectangle.Right - VerticalTickerControl.nNavigationArrowWidth - adjust - 1;
            this.rectRightArrow.Y = this.ClientRectangle.Y;
            this.rectRightArrow.Width = VerticalTickerControl.nNavigationArrowWidth;
            this.rectRightArrow.Height = this.ClientRectangle.Height;

            return new System.Drawing.Rectangle(
                this.rectLeftArrow.Right,
                this.ClientRectangle.Y,
                this.rectRightArrow.Left - this.rectLeftArrow.Right,
                this.ClientRectangle.Height);
        }

        /// <summary>
        /// Control was resized.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnResize(EventArgs e)
        {
            Rectangle rc = this.ClientRectangle;
            if (!rc.IsEmpty)
            {
                // The buffer is rebuilt only for a non-empty client area whose size has changed,
                // and the text rectangle is refitted to the new width.
                if (!this.thisSize.Equals(this.ClientRectangle.Size))
                {
                    Graphics g = this.CreateGraphics();
                    this.memGraphics.CreateDoubleBuffer(g, this.ClientRectangle.Width, this.ClientRectangle.Height);
                    this.thisSize = this.ClientRectangle.Size;
                    g.Dispose();
                    this.rectTextCurrent = this.GetRectangleForDrawingText();
                }
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // The buffer copy in OnPaint covers the whole client area, so no separate erase is
            // done.
            ;
        }

        /// <summary>
        /// We're painting.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (imgLeft == null)
            {
                LoadImages();
            }

            Graphics g = this.memGraphics.g;
            System.Drawing.Font font = fontTickerText;

            // Deferred-load branch: draws the loading text into the buffer, splits the pending
            // list using the buffer's Graphics, starts scrolling, then clears the pending list so
            // later paints take the normal branch.
            if (this.SourceMessageList != null)
            {
                if (this.bUseRenderedBkgrnd)
                {
                    this.DrawBackground(g);
                }
                else
                {
                    g.FillRectangle(RalleNix.Miscellaneous.Constants.WhiteBrush, this.ClientRectangle);
                }
                if (!this.bUseRenderedBkgrnd)
                {
                    g.DrawLine(
                        Constants.SeparatorLinePen,
                        0, this.ClientRectangle.Bottom - 1, this.ClientRectangle.Right, this.ClientRectangle.Bottom - 1);
                }
                g.DrawString(this.Loading, font, Constants.BlackBrush, this.GetRectangleForDrawingText());
                this.listMessages.Clear();
                this.nCurrentMessage = -1;
                this.nPreviousMessage = -1;
                this.SplitMessages(this.SourceMessageList, g, font);
                this.StartScrollTimer();
                this.SourceMessageList = null;
            }
            else if (this.listMessages.Count > 0)
            {
                System.Drawing.Rectangle myRect = this.GetRectangleForDrawingText();
                if (this.bUseRenderedBkgrnd)
                {
                    this.DrawBackground(g);
                }
                else
                {
                    g.FillRectangle(RalleNix.Miscellaneous.Constants.WhiteBrush, this.ClientRectangle);
                }
                if (this.bHaveFocus || this.bAlwaysDrawBorderAndNavArrows)
                {
                    this.DrawNavigationArrows(g, this.ClientRectangle);
                }

                // An empty rectangle has Bottom 0 and is skipped, and outgoing text stops being
                // drawn once it is fully above the top. The text says Initializing while nothing
                // was shown before.
                if (this.rectTextPrevious.Bottom > 0)
                {
                    g.DrawString(
                        (nPreviousMessage < 0) ? Initializing : getItem(this.nPreviousMessage).sMessage,
                        font,
                        Constants.BlackBrush,
                        this.rectTextPrevious, stringFormat);
                }
                if (!this.bUseRenderedBkgrnd)
                {
                    g.DrawLine(Constants.SeparatorLinePen,
                        0, this.ClientRectangle.Bottom - 1, this.ClientRectangle.Right, this.ClientRectangle.Bottom - 1);

                }

                // getItem gives an empty string while the index is -1 or out of range.
                g.DrawString(getItem(this.nCurrentMessage).sMessage, font, Constants.BlackBrush, this.rectTextCurrent, stringFormat);
            }

            this.memGraphics.Render(e.Graphics, 0, 0);
        }

        /// <summary>
        /// Does nothing if any image is missing. The middle tile repeats while x is below Width
        /// minus the right piece's width, and the right piece is drawn last on top. Example: width
        /// 100, end pieces 10 wide, middle 4 wide: tiles at 10, 14 … 86, and the right piece at 90.
        /// </summary>
        private void DrawBackground(Graphics g)
        {
            if (imgLeft == null || imgMiddle == null || imgRight == null)
            {
                return;
            }
            g.DrawImage(imgLeft, this.ClientRectangle.X, this.ClientRectangle.Y);
            for (int x = this.ClientRectangle.X + imgLeft.Width;
                x < this.ClientRectangle.Width - imgRight.Width;
                x += imgMiddle.Width)
            {
                g.DrawImage(imgMiddle, x, this.ClientRectangle.Y);
            }
            g.DrawImage(imgRight, this.ClientRectangle.Right - imgRight.Width, this.ClientRectangle.Y);
        }

        /// <summary>
        /// Reused for both triangles, so no array is allocated on each paint.
        /// </summary>
        Point[] points = new Point[3];
        /// <summary>
        /// Without looping, the left arrow is hidden on the first piece and the right arrow on the
        /// last. Each triangle has its tip 2 pixels in from the outer edge at mid-height and its
        /// base on the inner edge spanning 40% of half the height. Example: height 20 gives a tip
        /// at Y 10 and a base from Y 6 to Y 14.
        /// </summary>
        private void DrawNavigationArrows(Graphics g, System.Drawing.Rectangle r)
        {
            bool bDrawLeftArrow = true;
            bool bDrawRightArrow = true;

            if (!this.bLoopMessages)
            {
                if (this.nCurrentMessage == 0)
                {
                    bDrawLeftArrow = false;
                }
                if (this.nCurrentMessage == this.listMessages.Count - 1)
                {
                    bDrawRightArrow = false;
                }
            }

            // Left arrow.
            if (bDrawLeftArrow)
            {
                points[0].X = this.rectLeftArrow.X + 2;
                points[0].Y = this.rectLeftArrow.Height / 2;
                points[1].X = this.rectLeftArrow.Right;
                points[1].Y = points[0].Y - (int)(points[0].Y * 0.4);
                points[2].X = this.rectLeftArrow.Right;
                points[2].Y = points[0].Y + (int)(points[0].Y * 0.4);

                g.FillPolygon(RalleNix.Miscellaneous.Constants.BlackBrush, points);
            }

            // Right arrow.
            if (bDrawRightArrow)
            {
                points[0].X = this.rectRightArrow.Right - 2;
                points[0].Y = this.rectRightArrow.Height / 2;
                points[1].X = this.rectRightArrow.X;
                points[1].Y = points[0].Y - (int)(points[0].Y * 0.4);
                points[2].X = this.rectRightArrow.X;
                points[2].Y = points[0].Y + (int)(points[0].Y * 0.4);

                g.FillPolygon(RalleNix.Miscellaneous.Constants.BlackBrush, points);
            }
        }
        #endregion

        #region ISupportTabbing Members
        /// <summary>
        /// The old index always goes into nPreviousMessage. Past the end, looping wraps to 0;
        /// without looping the index stays put and the method returns false. Example: 3 pieces and
        /// current 2 gives 0 with looping, or stays at 2 with false. With an empty list and
        /// looping, the index becomes 0, which getItem maps to the empty item.
        /// </summary>
        public bool NextMessage()
        {
            bool retVal = true;
            this.nPreviousMessage = this.nCurrentMessage;
            int nNewMessage = this.nCurrentMessage + 1;
            if (nNewMessage >= this.listMessages.Count)
            {
                // Loop back to beginning
                if (this.bLoopMessages)
                {
                    this.nCurrentMessage = 0;
                }
                else
                {
                    retVal = false;
                }
            }
            else
            {
                this.nCurrentMessage = nNewMessage;
            }

            if (nPreviousMessage != nCurrentMessage)
            {
                OnTickerChanged();
                this.Invalidate();
            }
            return retVal;
        }


        /// <summary>
        /// Mirror of NextMessage: below 0, looping wraps to the last piece, so starting from -1
        /// also lands on the last piece.
        /// </summary>
        public bool PreviousMessage()
        {
            bool retVal = true;
            this.nPreviousMessage = this.nCurrentMessage;
            int nNewMessage = this.nCurrentMessage - 1;
            if (nNewMessage < 0)
            {
                if (this.bLoopMessages)
                {
                    this.nCurrentMessage = this.listMessages.Count - 1;
                }
                else
                {
                    retVal = false;
                }
            }
            else
            {
                this.nCurrentMessage = nNewMessage;
            }

            if (nPreviousMessage != nCurrentMessage)
            {
                OnTickerChanged();
                this.Invalidate();
            }

            return retVal;
        }


        /// <summary>
        /// Vertical moves are not handled here; both methods return false.
        /// </summary>
        public bool MoveDown()
        {
            return false;
        }

        public bool MoveUp()
        {
            return false;
        }

        /// <summary>
        /// A rocker move does nothing and returns false. A successful step restarts the hold timer
        /// so the chosen piece stays for a full interval; while the control is stopped, as it is
        /// when focused, only the step happens.
        /// </summary>
        public bool MoveLeft(bool bRocker)
        {
            bool retVal = false;
            if (!bRocker)
            {
                retVal = this.PreviousMessage();
                if (retVal)
                {
                    this.StartStableTimer();
                }
                else
                {
                    if (this.bLoopMessages)
                    {
                        return true;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Same rules as MoveLeft, moving forward.
        /// </summary>
        public bool MoveRight(bool bRocker)
        {
            bool retVal = false;
            if (!bRocker)
            {
                retVal = this.NextMessage();
                if (retVal)
                {
                    this.StartStableTimer();
                }
                else
                {
                    if (this.bLoopMessages)
                    {
                        retVal = true;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Always returns true; the event itself fires only when a piece is selected.
        /// </summary>
        public bool Action()
        {
            OnTickerClicked();
            return true;
        }

        /// <summary>
        /// Stops the cycle so the current piece holds still while focused; bHaveFocus makes OnPaint
        /// draw the arrows.
        /// </summary>
        public bool SetFocus()
        {
            this.bHaveFocus = true;
            this.Stop();
            if (this.nIncreaseHeightWhenFocused > 0)
            {
                nOriginalHeight = this.Height;
                this.Height += nIncreaseHeightWhenFocused;
                this.rectTextCurrent = this.GetRectangleForDrawingText();
            }
            this.Invalidate();
            return true;
        }

        /// <summary>
        /// Start finds both timers idle after SetFocus, so losing focus advances to the next piece
        /// at once. The height is restored only if it was grown. The arrow hit areas are emptied
        /// here, and any later GetRectangleForDrawingText call rebuilds them.
        /// </summary>
        public bool LoseFocus()
        {
            this.bHaveFocus = false;
            this.Start();
            if (this.Height != this.nOriginalHeight && this.nOriginalHeight != 0)
            {
                this.Height = this.nOriginalHeight;
                this.rectTextCurrent = this.GetRectangleForDrawingText();
            }
            if (!this.bAlwaysDrawBorderAndNavArrows)
            {
                rectLeftArrow = System.Drawing.Rectangle.Empty;
                rectRightArrow = System.Drawing.Rectangle.Empty;
            }
            this.Invalidate();
            return true;
        }

        /// <summary>
        /// Returns false for every key.
        /// </summary>
        public bool HandleKey(KeyEventArgs e)
        {
            // Keys do nothing for this item.
            return false;
        }
        #endregion

        #region Nested type: TMessageItem
        /// <summary>
        /// One display piece plus the key of the source item it came from; a split message produces
        /// several items sharing one key.
        /// </summary>
        private class TMessageItem
        {
            public string sMessage = String.Empty;
            public object objKey;
            public TMessageItem(string sMsg, object key)
            {
                this.sMessage = sMsg;
                this.objKey = key;
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
