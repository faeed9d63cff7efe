using System;
using System.Windows.Forms;
using System.Drawing;
using RalleNix.Data;
using RalleNix.Server;
using RalleNix.Miscellaneous;
using Maps.Data;
using RalleNix.Interfaces;

namespace RalleNix.Controls {
    /// <summary>
    /// Scrollable list of route legs with per-leg distance and time, a totals row and an optional
    /// static map image, painted through an off-screen buffer.
    /// </summary>
    public class MapsRouteViewControl : System.Windows.Forms.UserControl, ISupportTabbing {
        private System.ComponentModel.IContainer components;

        // References
        private MapsProxyServer proxy;

        // Double buffer
        private DBGraphics memGraphics = new DBGraphics();
        
        /// <summary>
        /// A 1-pixel-wide panel sized to the full content height, so AutoScroll gets a scroll range
        /// even though all content is drawn by hand.
        /// </summary>
        private Panel hiddenPanel = new Panel();
        private Size thisSize = new Size(0, 0);

        //--------------------------------------------------------------------------
        //  Constructor
        //--------------------------------------------------------------------------
        public MapsRouteViewControl() {
            InitializeComponent();

            // The panel stays at the origin so its height alone sets the scroll extent.
            hiddenPanel.Location = new Point(0, 0);
            hiddenPanel.Size = new Size(1, 1);
            this.Controls.Add(hiddenPanel);
            // AutoScroll has to be on so the hidden panel's height turns into a vertical scroll
            // range.
            this.AutoScroll = true;
        }
        //--------------------------------------------------------------------------
        //  Dispose
        //--------------------------------------------------------------------------
        protected override void Dispose( bool disposing ) {
            // Cleanup the double-buffering memory
            if (memGraphics != null) {
                // The buffer is released on both the disposing and the finalizer path, and nulled
                // so a second Dispose skips it.
                memGraphics.Dispose();
                memGraphics = null;
            }

            if (disposing)
                if (components != null)
                    components.Dispose();
            base.Dispose(disposing);
        }
        //--------------------------------------------------------------------------
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        }
        #endregion
        //--------------------------------------------------------------------------
        //  Set the source of our data
        //--------------------------------------------------------------------------
        public MapsProxyServer MapsProxy {
            // Setting a new source resizes the hidden panel to the new content height and scrolls
            // back to the top, so the old scroll offset is not kept for a different route.
            set {
                proxy = value;
                // CalcHeight reads proxy.RouteResult, so assigning null or a proxy with no
                // RouteResult throws here.
                hiddenPanel.Size = new Size(1, CalcHeight());
                this.AutoScrollPosition = new Point(0, 0);
            }
        }
        //--------------------------------------------------------------------------
        // Return a string that represents the all the text of the "directions" 
        // so it's easy to save to a file.
        //--------------------------------------------------------------------------
        public string DirectionsText {
            // Builds a plain-text copy of the route, one formatted block per leg and then a totals
            // line. Length and Duration must parse as doubles or Double.Parse throws.
            get {
                string str = Strings.MapsRouteFormat1_EN;
                string totals = Strings.MapsRouteFormat2_EN;
                string buff = string.Empty; 
                int count = proxy.RouteResult.Legs.Count;
                double total_dist = 0;
                double total_time = 0;
                
                // Use different metrics for different countries
                if (proxy.RouteResult.Units.Equals("Metric")) {
                    // Only the exact string "Metric" picks the metric formats; any other value
                    // keeps the English ones.
                    str = Strings.MapsRouteFormat1_M;
                    totals = Strings.MapsRouteFormat2_M;
                }

                for (int i = 0; i < count; i++) {
                    MapsRouteResultLeg leg = proxy.RouteResult.Legs[i];
                    
                    // Out of range
                    if (leg == null) {
                        // A null leg ends the list; later legs are neither listed nor counted in
                        // the totals.
                        break;
                    }

                    // Sum the distance and times -- will split them later to print
                    total_dist += Double.Parse(leg.Length, System.Globalization.CultureInfo.InvariantCulture);
                    total_time += Double.Parse(leg.Duration, System.Globalization.CultureInfo.InvariantCulture);

                    // Append
                    buff += String.Format(str, leg.Text, leg.Length, leg.Duration);
                    // The format strings can hold literal backslash-r and backslash-n sequences,
                    // which are turned into real line breaks. Because this runs on the whole
                    // buffer every time, it also converts any such sequence that comes from leg
                    // text.
                    buff = buff.Replace("\\r", "\r");
                    buff = buff.Replace("\\n", "\n");
                }
                // The totals use the summed values, e.g. legs of 1.2 and 0.8 give a total distance
                // of 2.
                buff += String.Format(totals, total_dist, total_time);

                return buff;
            }
        }
        //--------------------------------------------------------------------------
        // Calculate total height
        //--------------------------------------------------------------------------
        protected int CalcHeight() {
            // Works out the scroll height of the content and stores each leg's Height, which
            // RenderControl later uses as that leg's row height. It has to run before painting and
            // again whenever the legs or the width change.
            Graphics g = this.CreateGraphics();

            string str = Strings.MapsRouteFormat3_EN;

            int count = proxy.RouteResult.Legs.Count;
            int remainingWidth = this.ClientRectangle.Width;
            int height = 0;

            // Use different metrics for different countries
            if (proxy.RouteResult.Units.Equals("Metric")) {
                str = Strings.MapsRouteFormat3_M;
            }

            // Take off the image width
            if (count > 0) {
                // Subtracts the first leg's image width minus 4 from the text width. Every leg is
                // assumed to have the same image width, and a null first image throws here.
                remainingWidth -= proxy.RouteResult.Legs[0].Image.Width - 4;
            }
            
            for (int i = 0; i < count; i++) {
                SizeF asize;
                MapsRouteResultLeg leg = proxy.RouteResult.Legs[i];
                    
                // Out of range
                if (leg == null) {
                    break;
                }

                // The direction text can be on 1 or 2 lines depending if length of direction text
                // takes up the entire width

                // The bold directoion text (i.e., 1.1 mi on 1.2 mi) always takes one line
                asize = g.MeasureString(String.Format(str, leg.Length, leg.Duration), Constants.FontBold);
                int directionTextWidth = (int)asize.Width;

                asize = g.MeasureString(leg.Text, Constants.FontNormal);
                int lineTextWidth = (int)asize.Width;

                // Assume one line of text
                leg.Height = Constants.FontBoldHeight + Constants.FontNormalHeight;

                // Will it take 2 lines?
                if (lineTextWidth > remainingWidth) {
                    // The text that overflows the first line shares the second line with the bold
                    // text; j is how far the two together run past the width. For example, with a
                    // width of 200, text of 260 and bold text of 80, j = 60 + 80 - 200 = -60, so
                    // no line is added. When j is more than 0, one line is added.
                    int j = (lineTextWidth - remainingWidth) + directionTextWidth - remainingWidth;

                    // Yes, add another line
                    if (j > 0) {
                        leg.Height += Constants.FontNormalHeight;
                    }
                }
                
                height += leg.Height;
            }
            // One extra bold line holds the totals row.
            height += Constants.FontBoldHeight;

            g.Dispose();

            if (proxy.RouteImage != null) {
                height += proxy.RouteImage.Height;
            }

            return height;
        }
        //--------------------------------------------------------------------------
        // Draw the route text
        //--------------------------------------------------------------------------
        protected void RenderControl(Graphics g) {
            Image image;         
            StringFormat strFormat;
            string str;
            bool next = true;
            double total_dist = 0;
            double total_time = 0;

            // Painting can happen before MapsProxy is set, so nothing is drawn until a proxy
            // exists.
            if (proxy == null) {
                return;
            }

            int count = proxy.RouteResult.Legs.Count;
            int imageWidth = 0;

            // Use the first image with for the rest
            if (count > 0) {
                // Only the first leg's image width sets the text column, so every row shares the
                // same left edge.
                image = proxy.RouteResult.Legs[0].Image;
                if (image != null) {
                    imageWidth = image.Width;
                }
            }

            // 6 is arbitrary so there is a small seperator between the img and the first insruction piece of text
            int leftAlign = imageWidth + 6;

            // Create a rectangle for the text
            Rectangle rect = new Rectangle(this.ClientRectangle.Left + leftAlign, this.AutoScrollPosition.Y,
                this.DisplayRectangle.Width - leftAlign - 2, 0);

            // Create a string format for the text
            strFormat = new StringFormat();

            // Use different metrics for different countries
            str = Strings.MapsRouteFormat3_EN;
            if (proxy.RouteResult.Units.Equals("Metric")) {
                str = Strings.MapsRouteFormat3_M;
            }


            for (int i = 0; i < count; i++) {
                MapsRouteResultLeg leg = proxy.RouteResult.Legs[i];
                    
                // Out of range
                if (leg == null) {
                    break;
                }

                // Sum the distance and times to draw at the end of the loop
                total_dist += Double.Parse(leg.Length, System.Globalization.CultureInfo.InvariantCulture);
                total_time += Double.Parse(leg.Duration, System.Globalization.CultureInfo.InvariantCulture);
                
                // Set the height of the text rectangle to the height of the text
                rect.Height = leg.Height;

                // If totally out of range		
                if (rect.Top > this.ClientRectangle.Bottom) {
                    // Once a row starts below the visible area, the loop stops and next becomes
                    // false. The totals row and map are then skipped, and the totals from this
                    // pass stay incomplete, which does no harm because they are not drawn.
                    next = false;
                    break;
                }
                    
                // Remove out of visible rects from the drawing loop 
                if (rect.Bottom > 0) {

                    // Get and draw the image
                    Image imageLeft = leg.Image;
                    
                    if (imageLeft != null) {
                        // Center the image vertical
                        int top = rect.Top + (rect.Height / 2) - (imageLeft.Height / 2);
                        g.DrawImage(imageLeft, 2, top);
                    }

                    // Draw the text
                    strFormat.Alignment = StringAlignment.Near;
                    strFormat.LineAlignment = StringAlignment.Near;
                  
                    g.DrawString(leg.Text, Constants.FontNormal, Constants.BlackBrush, rect, strFormat);

                    // Draw the right side text (i.e. 1.2 mi on 1.0)
                    strFormat.Alignment = StringAlignment.Far;
                    strFormat.LineAlignment = StringAlignment.Far;
                    // Bottom-right alignment puts the bold text on the row's last line, which
                    // matches the layout CalcHeight assumes.
                    g.DrawString(String.Format(str, leg.Length, leg.Duration), Constants.FontBold, Constants.BlackBrush, rect, strFormat);

                    // Draw seperator line
                    g.DrawLine(Constants.SeparatorLinePen, 0, rect.Bottom, rect.Right, rect.Bottom);
                }

                // Advances by the leg height, so the totals row lands directly under the last leg.
                rect.Y += rect.Height;
            }

            // Was there any text?
            if (next) {
                // Draw totals
                
                // Left side
                strFormat.Alignment = StringAlignment.Near;
                strFormat.LineAlignment = StringAlignment.Near;
                g.DrawString(SharedStrings.Total, Constants.FontNormal, Constants.BlackBrush, rect, strFormat);

                // Right side
                strFormat.Alignment = StringAlignment.Far;
                // The totals use the leg format string too, so they show in the same units as the
                // legs.
                g.DrawString(String.Format(str, total_dist, total_time), Constants.FontBold, Constants.BlackBrush, rect, strFormat);

                // Draw separator line (bold)
                g.DrawLine(Constants.BlackPen, 0, rect.Bottom - 1, rect.Right, rect.Bottom - 1);

                // Paint the static map image
                if (proxy.RouteImage != null) {
                    // The map image is drawn below the totals row, and its height was added to the
                    // scroll extent in CalcHeight.
                    g.DrawImage(proxy.RouteImage, 0, rect.Bottom);
                }
            }
        }
        //--------------------------------------------------------------------------
        // Handle the resizing event
        // The control has zero width or height during construction, so ignore it.
        // Also, ignore it if the size hasn't changed since the last time.
        //--------------------------------------------------------------------------
        protected override void OnResize(EventArgs e) {
            // The off-screen buffer is rebuilt only for a non-empty size that has changed. Leg
            // heights and the scroll extent are not recomputed here.
            if (!this.ClientRectangle.IsEmpty) {
                if (!thisSize.Equals(this.ClientRectangle.Size)) {
                    memGraphics.CreateDoubleBuffer(null, this.ClientRectangle.Width, this.ClientRectangle.Height);
                    thisSize = this.ClientRectangle.Size;
                }
            }
        }
        //--------------------------------------------------------------------------
        // Double buffered drawing of the control
        //--------------------------------------------------------------------------
        protected override void OnPaintBackground(PaintEventArgs e) {
            // Do nothing
        }
        //--------------------------------------------------------------------------
        protected override void OnPaint(PaintEventArgs e) {
            Graphics g = memGraphics.g;
            // Clears the buffer to white before each redraw, since the off-screen image keeps the
            // previous frame.
            g.FillRectangle(Constants.WhiteBrush, 0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);
            RenderControl(g);
            memGraphics.Render(e.Graphics);
        }
        //--------------------------------------------------------------------------
        //  Move the auto scroll position
        //  Returns true, if changed
        //--------------------------------------------------------------------------
        public bool MoveDown() {
            int org = this.AutoScrollPosition.Y;
            // AutoScrollPosition reads back negative but is set with positive values, so the
            // absolute value is taken first.
            int y = Math.Abs(this.AutoScrollPosition.Y);

            // Scrolls by one minimum row height, one bold line plus one normal line.
            y += Constants.FontBoldHeight + Constants.FontNormalHeight;

            this.AutoScrollPosition = new Point(this.AutoScrollPosition.X, y);

            // Setting the position clamps at the bottom, so an unchanged Y means the end of the
            // list was already reached.
            return (this.AutoScrollPosition.Y == org) ? false : true;
        }
        //--------------------------------------------------------------------------
        //  Move the auto scroll position
        //  Returns true, if changed
        //--------------------------------------------------------------------------
        public bool MoveUp() {
            if (this.AutoScrollPosition.Y != 0) {
                int y = Math.Abs(this.AutoScrollPosition.Y);

                y -= Constants.FontBoldHeight + Constants.FontNormalHeight;

                // Can go below 0 near the top; the setter clamps it, and true is still returned
                // because the position did change.
                this.AutoScrollPosition = new Point(this.AutoScrollPosition.X, y);

                return true;
            }
            return false;
        }
        //--------------------------------------------------------------------------
        // ISupportTabbing stuff
        //--------------------------------------------------------------------------
        //--------------------------------------------------------------------------
        public bool MoveLeft(bool bRocker) {
            return false;
        }
        //--------------------------------------------------------------------------
        public bool MoveRight(bool bRocker) {
            return false;
        }
        //--------------------------------------------------------------------------
        public bool Action() {
            return false;
        }
        //--------------------------------------------------------------------------
        public bool SetFocus() {
            return true;
        }
        //--------------------------------------------------------------------------
        public bool LoseFocus() {
            return true;
        }
        //--------------------------------------------------------------------------
        public bool HandleKey(KeyEventArgs e) {
            return false;
        }
        //--------------------------------------------------------------------------
    }
}
