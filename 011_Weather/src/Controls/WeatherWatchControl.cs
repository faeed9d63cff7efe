/*
 * Shows the watch items of one location as a scrolling, owner-drawn text list. Setting
 * LocationItem copies the location's watch items. CalcTotalHeight then flattens them into single
 * text rows, each with a font code and a pixel height. A one-pixel-wide hidden panel is resized to
 * the summed height so that AutoScroll gets a scroll range. OnPaint walks the rows from the
 * current scroll offset and draws only those inside the client area, into a double buffer when one
 * is available; MoveDown and MoveUp page the view by about one screen height.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace Weather.Controls
{
    public class WeatherWatchControl : UserControl, ISupportTabbing
    {
        /// <summary>
        /// Last location assigned; only read inside the LocationItem setter.
        /// </summary>
        LocationItem location;

        private System.ComponentModel.IContainer components;

        public LocationItem LocationItem
        {
            set
            {
                location = value;

                // Both lists are cleared first because CalcTotalHeight only appends rows to
                // allLines; without the clear, the new location's rows would be stacked under the
                // old ones.
                Items.Clear();
                allLines.Clear();

                System.Collections.IEnumerator e = location.GetEnumerator(LocationItem.CacheTypeEnum.WatchItemsCache);
                // A null enumerator leaves Items empty, so nothing is drawn and TotalHeight
                // becomes 0.
                if (e != null)
                {
                    while (e.MoveNext())
                    {
                        WeaWatchItem weaItem = new WeaWatchItem((WeaWatchItem)e.Current);
                        if (weaItem != null)
                        {
                            Items.Add(weaItem);
                        }
                    }
                }

                TotalHeight = CalcTotalHeight();
                // AutoScroll measures the hidden panel's bounds, so its height must follow
                // TotalHeight; the view is then put back at the top.
                hiddenPanel.Size = new Size(1, TotalHeight);
                AutoScrollPosition = new Point(0, 0);
            }
        }

        /// <summary>
        /// One painted row: whichFont 0 means bold text, 1 regular text, 2 a separator line with no
        /// text; height is the row's height in pixels.
        /// </summary>
        private class LineItem
        {
            public int whichFont = 0;
            public int height = 0;
            public string text = string.Empty;

            public LineItem(string txt, int fnt, int ht)
            {
                text = txt;
                whichFont = fnt;
                height = ht;
            }
        }

        /// <summary>
        /// Flattened rows for all items in paint order, rebuilt on every LocationItem assignment.
        /// </summary>
        List<LineItem> allLines = new List<LineItem>();

        /// <summary>
        /// Empty child control whose bounds give AutoScroll its scrollable height.
        /// </summary>
        Panel hiddenPanel = new Panel();

        DBGraphics memGraphics = new DBGraphics();
        Font boldfont = Constants.FontBold;
        Font regfont = Constants.FontNormal;

        /// <summary>
        /// Sum of all row heights in pixels, as returned by CalcTotalHeight.
        /// </summary>
        int TotalHeight;

        List<WeaWatchItem> Items = new List<WeaWatchItem>();

        public WeatherWatchControl()
        {
            InitializeComponent();

            hiddenPanel.Location = new Point(0, 0);
            hiddenPanel.Size = new Size(1, 1);
            Controls.Add(hiddenPanel);

            this.AutoScroll = true;
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            //
            // OnPaint paints the whole background itself.
            //
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The buffer is sized to the client area, not to TotalHeight, so only the visible
            // window is drawn each time.
            memGraphics.CreateDoubleBuffer(e.Graphics, ClientRectangle.Width, ClientRectangle.Height);

            Graphics g = e.Graphics;
            if (memGraphics.CanDoubleBuffer()) g = memGraphics.g;

            using (StringFormat format = new StringFormat())
            {
                format.Alignment = StringAlignment.Near;

                g.FillRectangle(Constants.WhiteBrush, 0, 0, ClientRectangle.Width, ClientRectangle.Height);

                // AutoScrollPosition.Y is zero or negative, so once scrolled the rows start above
                // the client area; scrolled 50 px, the first row's top is -50.
                Point p = new Point(ClientRectangle.Left, AutoScrollPosition.Y);

                Rectangle rc = new Rectangle(ClientRectangle.Left + 2, p.Y, ClientRectangle.Right - 4, 0);

                int i = 0;
                while (i < allLines.Count)
                {
                    // Each row starts at the previous row's bottom; the initial zero-height
                    // rectangle makes the first row start at p.Y.
                    rc = new Rectangle(rc.Left, rc.Bottom, rc.Width, allLines[i].height);

                    // A row starting below the visible area ends the loop. Rows whose bottom is at
                    // or above 0 are skipped but still advance the position.
                    if (rc.Top > ClientRectangle.Bottom) break;

                    if (rc.Bottom > 0)
                    {
                        switch (allLines[i].whichFont)
                        {
                            case 0:
                                g.DrawString(allLines[i].text, boldfont, Constants.BlackBrush, rc);
                                break;
                            case 1:
                                g.DrawString(allLines[i].text, regfont, Constants.BlackBrush, rc);
                                break;
                            case 2:
                                // Separator rows draw a one-pixel line across the width at the
                                // row's bottom edge.
                                g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
                                break;
                        }
                    }

                    ++i;
                }

                if (memGraphics.CanDoubleBuffer()) memGraphics.Render(e.Graphics);
            }
        }

        public bool MoveDown()
        {
            int oldPos = AutoScrollPosition.Y;
            // The getter's negative offset is made positive because the setter takes positive
            // values; at -100 with a 200 px client, 100 + 180 = 280 is requested, leaving 20 px of
            // overlap. Returns false when the position set equals the old one.
            int newPos = Math.Abs(AutoScrollPosition.Y);
            newPos += ClientRectangle.Height - 20;
            AutoScrollPosition = new Point(AutoScrollPosition.X, newPos);
            if (AutoScrollPosition.Y != oldPos)
                return true;
            return false;
        }

        public bool MoveUp()
        {
            // Pages up by the client height plus 10 px whenever the view is off the top, and
            // reports true regardless of the result; at -300 with a 200 px client, 300 - 210 = 90
            // is requested.
            if (AutoScrollPosition.Y != 0)
            {
                int newPos = Math.Abs(AutoScrollPosition.Y);
                newPos -= ClientRectangle.Height + 10;
                AutoScrollPosition = new Point(AutoScrollPosition.X, newPos);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Horizontal moves, Action and HandleKey are not handled and report false; SetFocus and
        /// LoseFocus report true.
        /// </summary>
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

        protected override void Dispose(bool disposing)
        {
            // memGraphics is released on both the disposing and finalizer paths, and set to null
            // so a repeated Dispose skips it.
            if (memGraphics != null)
            {
                memGraphics.Dispose();
                memGraphics = null;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        }

        /// <summary>
        /// Builds allLines from Items and returns the summed row height. Text wraps to
        /// ClientRectangle.Right - 4, the same width OnPaint gives each row, measured with a
        /// Graphics from a throwaway control. Each item adds its bold title lines, then issued,
        /// expires and a blank spacer row, then its regular description lines and a 1 px separator.
        /// For example, 2 title and 3 description lines give 2 bold heights + 6 normal heights + 1.
        /// </summary>
        private int CalcTotalHeight()
        {
            int th = 0;

            using (Control ctl = new Control())
            {
                Graphics g = ctl.CreateGraphics();

                int hh = Constants.FontBoldHeight;
                int hn = Constants.FontNormalHeight;
                foreach (WeaWatchItem weaItem in Items)
                {
                    string theTitle = weaItem.Title;
                    // An office of "*" is treated like an empty one and is not appended to the
                    // title.
                    if (weaItem.IssuingOffice.Length > 0 && !weaItem.IssuingOffice.Equals("*"))
                    {
                        theTitle += " FROM THE " + weaItem.IssuingOffice;
                    }

                    List<string> titleLines = Utility.SegmentStringAcrossLines(g, boldfont, theTitle, ClientRectangle.Right - 4);
                    List<string> descriptionLines = Utility.SegmentStringAcrossLines(g, regfont, weaItem.Description, ClientRectangle.Right - 4);

                    foreach (string s in titleLines)
                    {
                        allLines.Add(new LineItem(s, 0, hh));
                    }

                    allLines.Add(new LineItem(string.Format(Data.Strings.IssuedFormat, weaItem.IssueTime), 1, hn));
                    allLines.Add(new LineItem(string.Format(Data.Strings.ExpiresFormat, weaItem.ExpirationTime), 1, hn));
                    allLines.Add(new LineItem(" ", 1, hn));

                    foreach (string s in descriptionLines)
                    {
                        allLines.Add(new LineItem(s, 1, hn));
                    }
                    allLines.Add(new LineItem(string.Empty, 2, 1));
                }

                g.Dispose();
            }

            foreach (LineItem li in allLines)
            {
                th += li.height;
            }

            return th;
        }
    }
}
