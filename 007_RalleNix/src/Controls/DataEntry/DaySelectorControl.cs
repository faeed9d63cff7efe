/*
 * Renders a one-row, seven-cell day-of-week picker in which each cell toggles one of seven public
 * bool fields, Sunday through Saturday. OnPaint draws into the DBGraphics buffer when it can, and
 * otherwise straight to the screen. OnResize rebuilds that buffer whenever the client size
 * changes. On every paint OnPaint also recomputes RectDays, the cell rectangles that mouse
 * hit-testing reads. Index is the cell with keyboard focus, shared by the mouse and key handlers,
 * ToggleSelectedDay and the focus outline, while Up and Down presses are passed to RCParent when
 * it is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using RalleNix.Data;
using RalleNix.Miscellaneous;

namespace RalleNix.Controls.DataEntry {
    public class DaySelectorControl : System.Windows.Forms.UserControl {
        protected override void Dispose(bool disposing) {
            // Releases the off-screen buffer and nulls the field, so a later OnResize skips
            // rebuilding it.
            if (memGraphics != null) {
                memGraphics.Dispose();
                memGraphics = null;
            }
            
            if(disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region privates
        System.ComponentModel.IContainer components;

        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // DaySelectorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96, 96);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "DaySelectorControl";
            this.MouseDown += new MouseEventHandler(DaySelectorControl_MouseDown);
            this.KeyDown +=new KeyEventHandler(DaySelectorControl_KeyDown);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Cell bounds in client coordinates, filled by OnPaint; until the first paint all seven
        /// are empty rectangles, so MouseDown matches no cell.
        /// </summary>
        protected Rectangle[] RectDays = new Rectangle[7];

        /// <summary>
        /// Cell captions in the same order as IsDaySelected and ToggleSelectedDay: index 0 is
        /// Sunday and 6 is Saturday.
        /// </summary>
        public static String[] Days = new string[] { "S", "M", "T", "W", "T", "F", "S" };

        protected DBGraphics memGraphics = new DBGraphics();
        /// <summary>
        /// Client size the current buffer was built for; starting at 0 by 0 means the first
        /// non-empty resize always builds one.
        /// </summary>
        protected Size thisSize = new Size(0, 0);

        public DaySelectorControl() {
            InitializeComponent();
        }

        protected override void OnResize(EventArgs e) {
            if(memGraphics != null) {
                Graphics g;
                if(!ClientRectangle.IsEmpty) {
                    // Rebuilds only on a real size change, so repeated resizes to the same size
                    // keep the existing buffer.
                    if(!thisSize.Equals(ClientRectangle.Size)) {
                        g = CreateGraphics();
                        memGraphics.CreateDoubleBuffer(g,
                                                       ClientRectangle.Width,
                                                       ClientRectangle.Height);
                        thisSize = ClientRectangle.Size;
                        g.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Left empty because OnPaint fills the whole client area white itself, so an erase here
        /// would only be painted over.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e) {
            //do nothing
        }
        
        protected override void OnPaint(PaintEventArgs e) {
            Graphics g = e.Graphics;
            if(memGraphics.CanDoubleBuffer()) {
                g = memGraphics.g;
            }

            g.FillRectangle(Constants.WhiteBrush, 0, 0, ClientRectangle.Width, ClientRectangle.Height);

            Font font = Constants.FontNormal;
            Size sz = g.MeasureString("S", font).ToSize();
            // Cell width is one measured letter plus 10 scaled pixels, and each cell is preceded
            // by a one-pixel line, so with width 20 cell i starts at i*20+i+1: 1, 22, 43 and so
            // on.
            int width = (sz.Width + Configuration.ScaleX(10));
            int x, n;

            int height = ClientRectangle.Height - 1;
            int numDays = 7;
            // The frame is 7 cells plus 8 one-pixel lines wide; with width 20 that is 148, exactly
            // where cell 6 (x 127, width 21) ends.
            g.DrawRectangle(Constants.BlackPen,
                new Rectangle(ClientRectangle.X, ClientRectangle.Y, (numDays * width) + (numDays + 1), height));

            StringFormat format= new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;

            for(int i = 0; i < numDays; i++) {
                x = (i * width) + (i + 1);
                // Width + 1 makes each cell end where the next begins, and the divider lines drawn
                // after this loop sit on the first pixel of the next cell, over any blue fill.
                RectDays[i] = new Rectangle(x, ClientRectangle.Y + 1, width + 1, height - 1);

                //do selected color here
                if(IsDaySelected(i)) {
                    g.FillRectangle(Constants.BlueBrush, RectDays[i]);
                    g.DrawString(Days[i], font, Constants.WhiteBrush, RectDays[i], format);
                }
                else {
                    g.DrawString(Days[i], font, Constants.BlackBrush, RectDays[i], format);
                }
            }

            for(int i = 0; i < numDays - 1; i++) {
                // The divider after cell i is at (i+1)*width + i+2; with width 20 the six lines
                // are at 22, 43, 64, 85, 106 and 127.
                n = ((i + 1) * width) + (i + 2);
                g.DrawLine(Constants.BlackPen, n, ClientRectangle.Top, n, height);
            }

            // The focus outline is inset 2 pixels left and right, and is drawn white on a selected
            // cell so it stays visible on the blue fill.
            if(Focused) {
                Rectangle rect = RectDays[Index];
                rect.Y += 1;
                rect.X += 2;
                rect.Width -= 4;
                rect.Height -= 3;
                if(IsDaySelected(Index)) {
                    g.DrawRectangle(Constants.WhitePen, rect);
                }
                else {
                    g.DrawRectangle(Constants.BlackPen, rect);
                }
                
            }

            // Copies the finished buffer to the screen only when drawing went to the buffer.
            if(memGraphics.CanDoubleBuffer()) {
                memGraphics.Render(e.Graphics);
            }
        }

        void DaySelectorControl_MouseDown(object sender, MouseEventArgs e) {
            for(int i = 0; i < RectDays.Length; i++) {
                // Contains excludes the right edge, so adjacent cells never both match; a click
                // moves focus to the cell and then toggles it, the same path Return and Space take
                // for the focused cell.
                if(RectDays[i].Contains(e.X, e.Y)) {
                    Index = i;
                    ToggleSelectedDay();

                    Invalidate();
                    break;
                }
            }
        }

        public bool Sunday = false;
        public bool Monday = false;
        public bool Tuesday = false;
        public bool Wednesday = false;
        public bool Thursday = false;
        public bool Friday = false;
        public bool Saturday = false;
        public RenderedControl RCParent;

        /// <summary>
        /// Focused cell, 0 to 6; OnPaint uses it to index RectDays for the focus outline.
        /// </summary>
        protected int Index = 0;

        void DaySelectorControl_KeyDown(object sender, KeyEventArgs e) {
            // Stays false for unlisted keys and for Up and Down, which are forwarded to RCParent
            // but not marked handled.
            e.Handled = false;
            switch(e.KeyCode) {
                case Keys.Return:
                case Keys.Space:
                    ToggleSelectedDay();

                    Invalidate();
                    e.Handled = true;
                    break;
                case Keys.Right:
                    Index++;
                    // Right wraps from Saturday back to Sunday, while Left below stops at Sunday.
                    if(Index > 6) {
                        Index = 0;
                    }
                    Invalidate();
                    e.Handled = true;
                    break;
                case Keys.Left:
                    Index--;
                    if(Index < 0) {
                        Index = 0;
                    }
                    Invalidate();
                    e.Handled = true;
                    break;
                case Keys.Up: if(RCParent != null) RCParent.MoveUp(); break;
                case Keys.Down: if(RCParent != null) RCParent.MoveDown(); break;
            }
        }

        bool IsDaySelected(int day) {
            switch(day) {
                case 0: return Sunday;
                case 1: return Monday;
                case 2: return Tuesday;
                case 3: return Wednesday;
                case 4: return Thursday;
                case 5: return Friday;
                case 6: return Saturday;
                // Any index outside 0 to 6 reads as not selected.
                default: return false;
            }
        }

        void ToggleSelectedDay() {
            switch(Index) {
                case 0: Sunday = !Sunday; break;
                case 1: Monday = !Monday; break;
                case 2: Tuesday = !Tuesday; break;
                case 3: Wednesday = !Wednesday; break;
                case 4: Thursday = !Thursday; break;
                case 5: Friday = !Friday; break;
                case 6: Saturday = !Saturday; break;
            }
        }
    }
}
