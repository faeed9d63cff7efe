/*
 * Shows a centred, scrollable list of field names in bold: two fixed heading lines from
 * SharedStrings, then one line for each name taken from a string separated by semicolons. Each
 * paint rebuilds the DBGraphics buffer at the current client size, draws into it and copies it to
 * the screen. The drawn height sets the size of a hidden child panel 1 pixel wide, which gives
 * AutoScroll its range. MoveDown and MoveUp page through that range for ISupportTabbing
 * navigation, and the other navigation calls do nothing.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;
using RalleNix.Data;

namespace RalleNix.Controls
{
/// <summary>
    /// designed for dispalying list of missing fields
    /// </summary>
    public class MissingFieldControl : System.Windows.Forms.UserControl, ISupportTabbing
    {
        /// <summary>
        /// Stays null until MissingFields is set, and OnPaint loops over it, so the list must be
        /// set before the control first paints.
        /// </summary>
        protected string[] missingFields;
        public string MissingFields 
        {
            set
            {
                // Split keeps empty pieces: "Name;Email" gives two lines, while "Name;;Email" or a
                // trailing ';' adds blank lines. A null value throws.
                missingFields = value.Split(';');
            }
        }
        /// <summary>
        /// Its height becomes the scroll range, because AutoScroll sizes itself from the bounds of
        /// child controls.
        /// </summary>
        Panel hiddenPanel = new System.Windows.Forms.Panel();
        public DBGraphics memGraphics = new DBGraphics();
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// constructor for MissingFieldControl
        /// </summary>
        public MissingFieldControl()
        {
            InitializeComponent();
            hiddenPanel.Location = new System.Drawing.Point(0, 0);
            hiddenPanel.Size = new System.Drawing.Size(1, 1);
            this.Controls.Add(hiddenPanel);
            this.AutoScroll = true;
        }
        /// <summary>
        /// Left empty so the default erase does not flicker; OnPaint fills the whole area with
        /// white itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
        /// <summary>
        /// clears background and renders graphics
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint (PaintEventArgs e) 
        {
            // The buffer is rebuilt at the client size on every paint, so it always matches the
            // current size.
            memGraphics.CreateDoubleBuffer(e.Graphics,this.ClientRectangle.Width,this.ClientRectangle.Height);
            Graphics g=e.Graphics;
            if(memGraphics.CanDoubleBuffer())
            {
                g=memGraphics.g;
            }

            g.FillRectangle(Constants.WhiteBrush, 0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);

            Rectangle r = this.ClientRectangle;
            // Starting at the negative scroll offset shifts every line up as the view scrolls
            // down.
            r.Y = this.AutoScrollPosition.Y;
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;

            // Every line, whether heading or field, is one FontBoldHeight tall and centred across
            // the full width.
            r.Height = Constants.FontBoldHeight;
            g.DrawString(SharedStrings.MissingField1, Constants.FontBold, Constants.BlackBrush, r, format);
            r.Y += r.Height;
            g.DrawString(SharedStrings.MissingField2, Constants.FontBold, Constants.BlackBrush, r, format);
            r.Y += r.Height;

            r.Height = Constants.FontBoldHeight;
            foreach (string s in missingFields)
            {
                g.DrawString(s, Constants.FontBold, Constants.BlackBrush, r, format);
                r.Y += r.Height;
            }

            // r.Y is now the bottom relative to the client, and adding the offset back gives the
            // content height. With 16-pixel lines and three fields, r.Y ends at 80 when
            // unscrolled, or at 60 when scrolled by 20, and both give 80.
            hiddenPanel.Size = new System.Drawing.Size(1, r.Y + Math.Abs(this.AutoScrollPosition.Y));
            if(memGraphics.CanDoubleBuffer())
            {
                memGraphics.Render(e.Graphics);
            }
        }
        public bool MoveDown() 
        {
            // AutoScrollPosition reads as a negative number and is set as a positive one. Each
            // page keeps 20 pixels of the old view, and at the bottom the position stays the same,
            // so the method returns false.
            int oldScrollPoint = this.AutoScrollPosition.Y;
            int thisScrollPoint = Math.Abs(this.AutoScrollPosition.Y);
            thisScrollPoint += this.ClientRectangle.Height - 20;
            this.AutoScrollPosition = new Point(this.AutoScrollPosition.X, thisScrollPoint);

            if (this.AutoScrollPosition.Y != oldScrollPoint)
                return (true);

            return (false);
        }
        public bool MoveUp() 
        {
            // Returns true whenever the view was away from the top; the step is the client height
            // plus 10.
            if (this.AutoScrollPosition.Y != 0)
            {
                int thisScrollPoint = Math.Abs(this.AutoScrollPosition.Y);
                thisScrollPoint -= (this.ClientRectangle.Height + 10);
                this.AutoScrollPosition = new Point(this.AutoScrollPosition.X, thisScrollPoint);

                return (true);
            }
            return (false);
        }
        /// <summary>
        /// There are no sideways moves or actions here, so these report false.
        /// </summary>
        public bool MoveLeft(bool bRocker) 
        {
            return (false);
        }
        public bool MoveRight(bool bRocker) 
        {
            return (false);
        }
        public bool Action() 
        {
            return (false);
        }
        /// <summary>
        /// Focus is always accepted and always given up.
        /// </summary>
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
            return (false);
        }
        /// <summary>
        /// dispose of resources used
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The buffer is released whatever the value of disposing, then set to null so a second
            // Dispose does not release it again.
            if (memGraphics != null)
            {
                memGraphics.Dispose();
                memGraphics = null;
            }
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        /// <summary>
        /// initialize components needed by the designer
        /// don't remove code here. The code editor can
        /// be used, but don't try to change it's size.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        }
    }
}
