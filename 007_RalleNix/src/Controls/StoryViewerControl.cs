/*
 * Renders a scrollable story: an optional icon, a bold title wrapped beside it, and the body text
 * below, all supplied by an ISupportStoryViewer. It also pages that story up and down for tabbing
 * navigation. Scrolling works by sizing a 1-pixel-wide hidden child panel to the computed story
 * height, so AutoScroll gets a range that matches the content. OnPaint then draws everything
 * itself, offset by AutoScrollPosition.Y. CalcHeightForStory and OnPaint share the same layout
 * rules, and the height is recomputed whenever the source is set or the client width changes.
 */
using System;
using System.Windows.Forms;
using RalleNix.Data;
using System.Drawing;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Controls
{
	public class StoryViewerControl : UserControl, ISupportTabbing
	{
        private System.ComponentModel.IContainer components;
        private Panel hiddenPanel = new Panel();  // Panel is just a dummy, which we set to extend the size for tracking

        private DBGraphics memGraphics = new DBGraphics();
        /// <summary>
        /// Client width that TotalHeight was last computed for; OnPaint compares against it to know
        /// when wrapping, and so the height, must be redone.
        /// </summary>
        private int hiddenPanelWidth;
        /// <summary>
        /// Pixels moved per MoveUp/MoveDown: one client height less one normal text line, so the
        /// bottom line of a page stays visible at the top of the next. With a 200-pixel client and
        /// a 16-pixel line it is 184. It is set only in OnResize, so it stays 0 until the first
        /// resize.
        /// </summary>
        int nScrollAdjust;
        private int TotalHeight;

        protected ISupportStoryViewer supportStoryViewer;

        protected override void Dispose(bool disposing)
        {
            // The back buffer is released on both the disposing and the finalizer path; nulling it
            // keeps a second Dispose from disposing it again.
            if (memGraphics != null)
            {
                memGraphics.Dispose();
                memGraphics = null;
            }

            if (disposing)
                if (components != null)
                    components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Dpi;
        }
        #region properties

        public ISupportStoryViewer SupportStoryViewer
        {
            get { return supportStoryViewer; }
            // Setting a new source measures it, sizes the hidden panel so the scroll range fits,
            // and returns to the top.
            set
            {
                supportStoryViewer = value;

                TotalHeight = CalcHeightForStory();

                hiddenPanelWidth = ClientRectangle.Width;
                hiddenPanel.Size = new Size(1, TotalHeight);

                AutoScrollPosition = new Point(0, 0);
            }
        }
        #endregion

        public StoryViewerControl()
        {
            InitializeComponent();

            hiddenPanel.Location = new Point(0, 0);
            hiddenPanel.Size = new Size(1, 1);
            Controls.Add(hiddenPanel);
            AutoScroll = true;
        }

        protected override void OnResize(EventArgs e)
        {
            nScrollAdjust = ClientRectangle.Height - Constants.FontNormalHeight;
        }

        /// <summary>
        /// Left empty so the background is not erased before OnPaint, which fills the whole client
        /// area white itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            memGraphics.CreateDoubleBuffer(e.Graphics, ClientRectangle.Width, ClientRectangle.Height);

            Graphics g = e.Graphics;
            if (memGraphics.CanDoubleBuffer()) g = memGraphics.g;

            g.FillRectangle(Constants.WhiteBrush, 0, 0, ClientRectangle.Width, ClientRectangle.Height);

            if (SupportStoryViewer != null)
            {
                // Whenever the width changes, we need to recalc total height for the control
                if (hiddenPanelWidth != ClientRectangle.Width)
                {
                    TotalHeight = CalcHeightForStory();

                    hiddenPanelWidth = ClientRectangle.Width;
                    hiddenPanel.Size = new Size(1, TotalHeight);
                }

                string storyTitle = SupportStoryViewer.GetStoryTitle();
                Image icon = SupportStoryViewer.GetStoryImage();
                int left = ClientRectangle.Left + 5, iconHeight = 0;
                if (icon != null)
                {
                    // Only draw the icon if the part of the icon is in window
                    if (AutoScrollPosition.Y < icon.Height)
                        Utility.DrawImageTransparent(g, icon, 2, AutoScrollPosition.Y + 2);
                    left += icon.Width;
                    iconHeight = icon.Height;
                    // The control disposes the image right after drawing, so each GetStoryImage
                    // call must hand out an image the caller may own.
                    icon.Dispose();
                }

                SizeF titleSize = Utility.MeasureString(g, storyTitle, Constants.FontBold, ClientRectangle.Right - left - 5);

                // Title shouldn't be less in height than the icon
                if (titleSize.Height < iconHeight)
                    titleSize.Height = iconHeight;

                // Adjust the size so that everything aligns nicely
                int neededRows = (int)(titleSize.Height / Constants.FontNormalHeight) + 1;
                // Rounds the title to whole normal lines, always adding one: with 16-pixel lines a
                // 30-pixel title gets 2 rows (32), and an exactly 32-pixel title gets 3 rows (48).
                titleSize.Height = neededRows * Constants.FontNormalHeight;

                // Only draw the title if the remaining part is in window
                if (AutoScrollPosition.Y < titleSize.Height)
                {
                    Rectangle rctTitle = new Rectangle(left, AutoScrollPosition.Y, ClientRectangle.Right - left - 5, (int)titleSize.Height);
                    g.DrawString(storyTitle, Constants.FontBold, Constants.BlackBrush, rctTitle);
                }

                // The body starts right under the rounded title and is shifted by the same scroll
                // offset, so title and body scroll as one piece.
                Rectangle rctText = new Rectangle(5, AutoScrollPosition.Y + (int)titleSize.Height, ClientRectangle.Right - 10, TotalHeight);
                g.DrawString(SupportStoryViewer.GetStoryText(), Constants.FontNormal, Constants.BlackBrush, rctText);
            }

            if (memGraphics.CanDoubleBuffer())  // Render DBGraphics
                memGraphics.Render(e.Graphics);
        }

        /// <summary>
        /// Must use the same widths and rounding as OnPaint, or the scroll range stops fitting what
        /// is drawn. The result is the rounded title height plus the measured body height plus 10
        /// pixels, or 0 without a source.
        /// </summary>
        protected int CalcHeightForStory()
        {
            if (SupportStoryViewer == null) return 0;

            SizeF size1, size2;
            using (Graphics g = CreateGraphics())
            {
                Image icon = SupportStoryViewer.GetStoryImage();
                int left = ClientRectangle.Left + 5, iconHeight = 0;
                if (icon != null)
                {
                    left += icon.Width;
                    iconHeight = icon.Height;
                }
                size1 = Utility.MeasureString(g, supportStoryViewer.GetStoryTitle(), Constants.FontBold, ClientRectangle.Right - left - 5);
                // Title shouldn't be less in height than the icon
                if (size1.Height < iconHeight)
                    size1.Height = iconHeight;

                // Adjust the size so that everything aligns nicely
                int neededRows = (int)(size1.Height / Constants.FontNormalHeight) + 1;
                size1.Height = neededRows * Constants.FontNormalHeight;

                size2 = Utility.MeasureString(g, supportStoryViewer.GetStoryText(), Constants.FontNormal, ClientRectangle.Right - 10);
            }
            return (int)(size1.Height + size2.Height + 10);
        }
        public bool MoveDown()
        {
            // AutoScrollPosition reads back as a negative offset but takes positive values when
            // set, hence Math.Abs. WinForms clamps a position past the end, so comparing with the
            // old Y tells whether anything moved; at the bottom this returns false.
            int Y = AutoScrollPosition.Y, pos = Math.Abs(AutoScrollPosition.Y) + nScrollAdjust;
            AutoScrollPosition = new Point(AutoScrollPosition.X, pos);
            return AutoScrollPosition.Y != Y;
        }

        public bool MoveUp()
        {
            if (AutoScrollPosition.Y != 0)
            {
                // Example: at offset 100 with a 184 step, pos is -84 and is clamped to 0, the top.
                // Returns true whenever the view was not already at the top.
                int pos = Math.Abs(AutoScrollPosition.Y) - nScrollAdjust;
                if (pos < 0) pos = 0;
                AutoScrollPosition = new Point(AutoScrollPosition.X, pos);
                return true;
            }

            return false;
        }

        /// <summary>
        /// The horizontal moves, Action and HandleKey report false for every call, while both focus
        /// methods report true.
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
    }
}
