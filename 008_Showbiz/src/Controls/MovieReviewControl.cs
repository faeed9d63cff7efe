/*
 * Shows a movie's name in bold and its review as wrapped text in a vertically scrolling view.
 * Setting Movie or resizing the control rebuilds the list of wrapped lines and sizes a hidden
 * one-pixel-wide panel to their total height; that panel is what gives AutoScroll its range.
 * OnPaint then draws only the lines that fall inside the client area, offset by the scroll
 * position, into an offscreen buffer when one exists. MoveDown and MoveUp scroll by roughly a page
 * and report whether they moved.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;
using RalleNix.Data;
using Showbiz.Data;

namespace Showbiz.Controls
{
    public class MovieReviewControl : UserControl, ISupportTabbing
    {
        /// <summary>
        /// Wrapped lines in display order, rebuilt by CalcTotalHeight and read by OnPaint.
        /// </summary>
        List<LineItem> allLines = new List<LineItem>();
        /// <summary>
        /// Never shown as content: its height alone sets how far AutoScroll lets the view scroll.
        /// </summary>
        private Panel hiddenPanel = new Panel();
        private DBGraphics memGraphics = new DBGraphics();
        /// <summary>
        /// Client size the buffer was last built for, so OnResize rebuilds only on a real size
        /// change.
        /// </summary>
        private Size thisSize = new Size(0, 0);
        private int TotalHeight;
        private ShowbizMovie _Movie;

        public ShowbizMovie Movie
        {
            get { return _Movie; }
            // The new movie gets a fresh layout and starts scrolled to the top; the setter calls
            // CalcTotalHeight, which requires a non-null movie.
            set
            {
                _Movie = value;
                TotalHeight = CalcTotalHeight();
                hiddenPanel.Size = new Size(1, TotalHeight);
                AutoScrollPosition = new Point(0, 0);
                Invalidate();
            }
        }

        public MovieReviewControl()
        {
            // This call is required by the Windows.Forms Form Designer.
            InitializeComponent();

            hiddenPanel.Location = new Point(0, 0);
            hiddenPanel.Size = new Size(1, 1);
            Controls.Add(hiddenPanel);
            AutoScroll = true;
        }

        protected override void OnResize(EventArgs e)
        {
            // memGraphics is null after Dispose, so a late resize does nothing.
            if (memGraphics != null)
            {
                Rectangle rc = ClientRectangle;
                if (!rc.IsEmpty)
                {
                    if (!thisSize.Equals(ClientRectangle.Size))
                    {
                        Graphics g = CreateGraphics();
                        memGraphics.CreateDoubleBuffer(g, ClientRectangle.Width, ClientRectangle.Height);
                        thisSize = ClientRectangle.Size;
                        g.Dispose();
                        // Wrapping depends on the width, so a new size needs a fresh layout, but
                        // only when there is a movie to measure.
                        if (Movie != null)
                        {
                            TotalHeight = CalcTotalHeight();
                            hiddenPanel.Size = new Size(1, TotalHeight);
                            AutoScrollPosition = new Point(0, 0);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Left empty because OnPaint fills the whole client area white, so erasing first would
        /// only add flicker.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // With a buffer, all drawing goes to memGraphics.g and is copied to the screen at the
            // end in one step.
            if (memGraphics.CanDoubleBuffer())
            {
                g = memGraphics.g;
            }
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Near;

            g.FillRectangle(Constants.WhiteBrush, 0, 0, ClientRectangle.Width, ClientRectangle.Height);

            //draw all of the lines
            Rectangle rcItem = ClientRectangle;
            // AutoScrollPosition.Y is zero or negative, so when scrolled 100 pixels down the first
            // line starts at y = -100.
            rcItem.Y = AutoScrollPosition.Y;
            // The two-pixel margin on each side matches the width minus 4 that CalcTotalHeight
            // wraps to.
            rcItem.Inflate(-2, 0);
            for (int i = 0; i < allLines.Count; i++)
            {
                LineItem li = allLines[i];
                rcItem.Height = li.height;
                // Lines are in top-to-bottom order, so once one starts below the view, none after
                // it can show.
                if (rcItem.Top > ClientRectangle.Bottom) break;
                // Lines wholly above the view are skipped, but their height still advances rcItem.
                if (rcItem.Bottom > 0)
                {
                    switch (li.whichFont)
                    {
                        case 0:
                            g.DrawString(li.text, Constants.FontBold, Constants.BlackBrush, rcItem);
                            break;
                        case 1:
                            g.DrawString(li.text, Constants.FontNormal, Constants.BlackBrush, rcItem);
                            break;
                        case 2:
                            g.DrawLine(Constants.SeparatorLinePen, 0, rcItem.Bottom - 1, rcItem.Right, rcItem.Bottom - 1);
                            break;
                    }
                }
                rcItem.Y += li.height;
            }
            if (memGraphics.CanDoubleBuffer())
            {
                memGraphics.Render(e.Graphics);
            }
        }

        /// <summary>
        /// Requires Movie to be non-null. Wraps the name in the bold font and the review text in
        /// the normal font, records each line with its font code and height, and returns the sum of
        /// those heights plus 50.
        /// </summary>
        int CalcTotalHeight()
        {
            int totalheight = 0;
            // A throwaway control supplies a Graphics for measuring text.
            using (Control ctrl = new Control())      //just for creating a graphic
            {
                Graphics g = ctrl.CreateGraphics();
                allLines.Clear();
                List<string> lines;
                int i;
                lines = Utility.SegmentStringAcrossLines(g, Constants.FontBold, Movie.Name, ClientRectangle.Right - 4);
                for (i = 0; i < lines.Count; i++) { allLines.Add(new LineItem(lines[i], 0, Constants.FontBoldHeight)); }

                // Review and FullReview run together as one block; null parts join as empty text,
                // and the block is skipped when both are empty.
                string all = Movie.Review + Movie.FullReview;
                if (all != string.Empty)
                {
                    lines = Utility.SegmentStringAcrossLines(g, Constants.FontNormal, all, ClientRectangle.Right - 4);
                    for (i = 0; i < lines.Count; i++) { allLines.Add(new LineItem(lines[i], 1, Constants.FontNormalHeight)); }
                }
                g.Dispose();
            }

            // Example: a name on 2 lines of height 16 and a review on 10 lines of height 14 give
            // 32 + 140 + 50 = 222.
            for (int i = 0; i < allLines.Count; i++)
            {
                totalheight += allLines[i].height;
            }
            totalheight += 50;  //make it scroll past end of text
            return totalheight;
        }

        /// <summary>
        /// One wrapped line: its text, a font code (0 bold, 1 normal, 2 separator line) that
        /// OnPaint switches on, and its height in pixels.
        /// </summary>
        class LineItem
        {
            public int whichFont;
            public int height;
            public string text = string.Empty;

            public LineItem(string txt, int fnt, int ht)
            {
                text = txt;
                whichFont = fnt;
                height = ht;
            }
        }

        /// <summary>
        /// Scrolls down one client height less 20, so 20 pixels of the previous page stay in view.
        /// Example: at offset 300 with height 200, the target is 480. Returns false when the
        /// position did not change, as at the end of the scroll range.
        /// </summary>
        public bool MoveDown()
        {
            int startposition = AutoScrollPosition.Y;
            int yPos = Math.Abs(AutoScrollPosition.Y);
            yPos += ClientRectangle.Height - 20;
            AutoScrollPosition = new Point(AutoScrollPosition.X, yPos);
            return (AutoScrollPosition.Y != startposition);
        }

        /// <summary>
        /// Scrolls up one client height plus 10. Example: at offset 300 with height 200, the target
        /// is 90. At the top it returns false without scrolling.
        /// </summary>
        public bool MoveUp()
        {
            if (AutoScrollPosition.Y != 0)
            {
                int yPos = Math.Abs(AutoScrollPosition.Y);
                yPos -= ClientRectangle.Height + 10;
                AutoScrollPosition = new Point(AutoScrollPosition.X, yPos);
                return true;
            }
            return false;
        }

        public bool MoveLeft(bool bRocker)
        {
            return false;
        }

        public bool MoveRight(bool bRocker)
        {
            return false;
        }

        public bool Action()
        {
            return false;
        }

        public bool SetFocus()
        {
            return true;
        }

        public bool LoseFocus()
        {
            return true;
        }

        public bool HandleKey(KeyEventArgs e)
        {
            return false;
        }

        #region Windows Designer Generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The buffer is released whether or not disposing is true, and the field is set to
            // null so OnResize stops using it.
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
        #endregion

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        }
    }
}
