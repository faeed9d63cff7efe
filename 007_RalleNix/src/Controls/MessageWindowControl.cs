/*
 * Paints one of several fixed messages, chosen by MessageID, onto a scrollable white surface,
 * filling placeholders from Strings. OnPaint draws into an offscreen buffer when one is available,
 * tracks how far the text reaches and stretches a one pixel wide hidden panel to that height, so
 * AutoScroll gets a scroll range matching the content. MoveUp and MoveDown page the view by
 * changing AutoScrollPosition, and the other tabbing members do nothing. MessageID and Strings
 * must be set before a paint; cases 5 to 7 read Strings[0] and Strings[1] without a count check.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RalleNix.Data;
using RalleNix.Interfaces;
using System.Drawing;
using RalleNix.Miscellaneous;
using Microsoft.WindowsMobile.PocketOutlook;

namespace RalleNix.Controls
{
    public class MessageWindowControl : UserControl, ISupportTabbing
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Invisible child whose height is the content height; AutoScroll sizes its scroll range
        /// from child control bounds, so this panel alone sets how far the view can scroll.
        /// </summary>
        Panel hiddenPanel = new Panel();        
        public DBGraphics memGraphics = new DBGraphics();
        /// <summary>
        /// The default of -1 matches no case, so only the white background is drawn and the hidden
        /// panel height becomes 0.
        /// </summary>
        public int MessageID = -1; // used to display a particular message
        /// <summary>
        /// Arguments for the chosen message: case 2 and case 4 use the first entry, case 3 up to
        /// four entries with the first parsed as a number, and cases 5 to 7 need at least two.
        /// </summary>
        public List<string> Strings = new List<string>();
        public MessageWindowControl()
        {            
            InitializeComponent();
            hiddenPanel.Location = new Point(0, 0);
            hiddenPanel.Size = new Size(1, 1);
            Controls.Add(hiddenPanel);
            // Without AutoScroll the hidden panel's height would not produce a scrollbar.
            this.AutoScroll = true;            
        }
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Dpi;
        }
        protected override void Dispose(bool disposing)
        {
            // The buffer is released whatever the disposing flag, and nulled so a second Dispose
            // call skips it.
            if (memGraphics != null)
            {
                memGraphics.Dispose();
                memGraphics = null;
            }            
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
        /// <summary>
        /// Left empty because OnPaint fills the whole client area itself; erasing first would only
        /// paint it twice.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {            
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // The buffer is prepared on each paint at the current client size.
            memGraphics.CreateDoubleBuffer(e.Graphics, ClientRectangle.Width, ClientRectangle.Height);
            Graphics g = e.Graphics; // get the graphics
            // When double buffering is unavailable, drawing goes straight to the screen graphics.
            if (memGraphics.CanDoubleBuffer())            
                g = memGraphics.g;
            g.FillRectangle(
                    Constants.WhiteBrush,
                    0,
                    0,
                    this.ClientRectangle.Width,
                    this.ClientRectangle.Height);
            // Height of one tall bold line, measured on letters with ascenders and descenders;
            // cases 3 and 4 step down by this amount.
            int y = g.MeasureString("aAgG", Constants.FontTallBold).ToSize().Height;
            int topY = Constants.FontBoldHeight;
            int lines = 0;
            Rectangle r = ClientRectangle;
            // AutoScrollPosition.Y is zero or negative, so text is drawn shifted up by the
            // scrolled amount, e.g. -100 after scrolling 100 pixels.
            r.Y = AutoScrollPosition.Y;
            // Leaves a 5 pixel margin on the left and, with the next line, on the right.
            r.X = 5;
            r.Width -= 10;
            StringFormat stringFormat = new StringFormat();
            string SomeString = string.Empty;
            switch (MessageID)
            {
                case 1:                    
                    stringFormat.Alignment = StringAlignment.Center;
                    stringFormat.LineAlignment = StringAlignment.Center;
                    g.DrawString(SharedStrings.Message1, Constants.FontTallBold, Constants.BlackBrush, r);
                    break;
                case 2:                    
                    SomeString = string.Empty;
                    if (Strings.Count > 0)                    
                        SomeString = Strings[0];
                    // The first string goes at the top left, then the failure text is centred
                    // inside the whole rectangle.
                    g.DrawString(SomeString, Constants.FontTallBold, Constants.BlackBrush, r);
                    stringFormat.Alignment = StringAlignment.Center;
                    stringFormat.LineAlignment = StringAlignment.Center;
                    g.DrawString(SharedStrings.PurchaseFailed, Constants.FontTallBold, Constants.BlackBrush, r, stringFormat);
                    break;
                case 3:
                    string str1 = string.Empty;
                    string str2 = string.Empty;
                    string str3 = string.Empty;
                    // An empty first entry skips parsing but still appends Message3A; a
                    // non-numeric entry makes double.Parse throw a FormatException.
                    if (Strings.Count > 0)
                    {
                        if (Strings[0].Length > 0)
                            str1 = double.Parse(Strings[0]).ToString("C");
                        str1 += SharedStrings.Message3A;
                    }
                    if (Strings.Count > 1)                    
                        str1 = str1 + Strings[1] + ".";
                    if (Strings.Count > 2)                    
                        str2 = SharedStrings.Message3B + Strings[2];
                    if (Strings.Count > 3)                    
                        str3 = Strings[3];
                    // The title row is one line tall so centring keeps it at the top.
                    r.Height = y;
                    stringFormat.Alignment = StringAlignment.Center;
                    stringFormat.LineAlignment = StringAlignment.Center;
                    g.DrawString(SharedStrings.PurchaseSuccessful, Constants.FontTallBold, Constants.BlackBrush, r, stringFormat);
                    // Two steps of one line each leave a blank row between the title and the body.
                    r.Y += y;
                    r.Y += y;
                    // Each wrap call's return becomes the new top, so the three blocks stack
                    // without overlapping.
                    r.Y = Utility.WrapString(g, str1, r, Constants.FontTallBold);
                    r.Y = Utility.WrapString(g, str2, r, Constants.FontBold);
                    r.Y = Utility.WrapString(g, str3, r, Constants.FontBold);
                    break;

                case 4:
                    SomeString = string.Empty;
                    if (Strings.Count > 0)                    
                        SomeString = Strings[0];
                    // Title, blank row, then the first string centred in its own row.
                    r.Height = y;
                    stringFormat.Alignment = StringAlignment.Center;
                    stringFormat.LineAlignment = StringAlignment.Center;
                    g.DrawString(SharedStrings.Downloading, Constants.FontTallBold, Constants.BlackBrush, r, stringFormat);
                    r.Y += y;
                    r.Y += y;
                    g.DrawString(SomeString, Constants.FontBold, Constants.BlackBrush, r, stringFormat);
                    // Adds one bold line height below the detail so the scroll range includes it.
                    r.Y += topY;
                    break;
                case 5:
                    SomeString = SharedStrings.Message5;
                    SomeString = SomeString.Replace("<<STRING0>>", Strings[0]);
                    SomeString = SomeString.Replace("<<STRING1>>", Strings[1]);
                    // The resource text holds a literal backslash followed by n; these become real
                    // line breaks before drawing.
                    SomeString = SomeString.Replace(@"\n", "\n");

                    // Case 5 resets the rectangle to the client area at the scroll offset, dropping
                    // the 5 pixel margin used elsewhere, and insets by 4 on each side instead.
                    r = this.ClientRectangle;
                    r.Y = AutoScrollPosition.Y;
                    r.Inflate(-4, 0);
                    g.DrawString(SomeString, Constants.FontBold, Constants.BlackBrush, r);

                    // The wrapped line count times the bold line height moves r.Y to the bottom of
                    // the text, which sets the scroll height below.
                    lines = Utility.CalcLinesRequiredForString(g, Constants.FontBold, SomeString, r.Width);
                    r.Y += lines * Constants.FontBoldHeight;
                    break;
                case 6:
                    SomeString = SharedStrings.Message6;
                    SomeString = SomeString.Replace("<<STRING0>>", Strings[0]);
                    SomeString = SomeString.Replace("<<STRING1>>", Strings[1]);
                    SomeString = SomeString.Replace(@"\n", "\n");
                    g.DrawString(SomeString, Constants.FontBold, Constants.BlackBrush, r);
                    lines = Utility.CalcLinesRequiredForString(g, Constants.FontBold, SomeString, r.Width);
                    r.Y += lines * Constants.FontBoldHeight;
                    break;
                case 7:
                    SomeString = SharedStrings.Message7;
                    SomeString = SomeString.Replace("<<STRING0>>", Strings[0]);
                    SomeString = SomeString.Replace("<<STRING1>>", Strings[1]);
                    SomeString = SomeString.Replace(@"\n", "\n");
                    g.DrawString(SomeString, Constants.FontBold, Constants.BlackBrush, r);
                    lines = Utility.CalcLinesRequiredForString(g, Constants.FontBold, SomeString, r.Width);
                    r.Y += lines * Constants.FontBoldHeight;
                    break;
                case 8:
                    SomeString = SharedStrings.Message8;
                    g.DrawString(SomeString, Constants.FontBold, Constants.BlackBrush, r);
                    lines = Utility.CalcLinesRequiredForString(g, Constants.FontBold, SomeString, r.Width);
                    r.Y += lines * Constants.FontBoldHeight;
                    break;
                case 9:
                    SomeString = SharedStrings.Message9;
                    SomeString = SomeString.Replace("<<APPNAMESHORT>>", SharedStrings.AppNameShort);
                    SomeString = SomeString.Replace(@"\n", "\n");
                    g.DrawString(SomeString, Constants.FontBold, Constants.BlackBrush, r);
                    lines = Utility.CalcLinesRequiredForString(g, Constants.FontBold, SomeString, r.Width);
                    r.Y += lines * Constants.FontBoldHeight;
                    break;
                case 10:
                    SomeString = SharedStrings.Message10;
                    SomeString = SomeString.Replace("<<APPNAMESHORT>>", SharedStrings.AppNameShort);
                    SomeString = SomeString.Replace(@"\n", "\n");
                    g.DrawString(SomeString, Constants.FontBold, Constants.BlackBrush, r);
                    lines = Utility.CalcLinesRequiredForString(g, Constants.FontBold, SomeString, r.Width);
                    r.Y += lines * Constants.FontBoldHeight;
                    break;
            }
            // Adding back the scrolled distance turns r.Y into a height from the top of the
            // content: started at -100, ended at 250, gives 350.
            int newheight = r.Y + Math.Abs(AutoScrollPosition.Y);
            // The panel is resized only when the content height changes.
            if (newheight != hiddenPanel.Size.Height)            
                hiddenPanel.Size = new Size(1, r.Y + Math.Abs(AutoScrollPosition.Y));            
            // Copies the finished buffer to the screen in one step.
            if (memGraphics.CanDoubleBuffer())            
                memGraphics.Render(e.Graphics);            
        }
        /// <summary>
        /// Pages down by the visible height less 20 pixels of overlap; the setter takes a positive
        /// offset while the getter returns a negative one, and WinForms clamps it at the bottom, so
        /// false means the view was already at the end.
        /// </summary>
        public bool MoveDown()
        {
            int y = AutoScrollPosition.Y;
            int newY = Math.Abs(AutoScrollPosition.Y);
            newY += ClientRectangle.Height - 20;            
            AutoScrollPosition = new Point(AutoScrollPosition.X, newY);
            return (AutoScrollPosition.Y != y);
        }
        /// <summary>
        /// Pages up by the visible height plus 10; at offset 300 with a 200 pixel view the new
        /// offset is 90, and a negative result clamps to the top. Returns true whenever the view
        /// was not already at the top.
        /// </summary>
        public bool MoveUp()
        {
            if (AutoScrollPosition.Y != 0)
            {
                int newY = Math.Abs(AutoScrollPosition.Y);
                newY -= ClientRectangle.Height + 10;                
                AutoScrollPosition = new Point(AutoScrollPosition.X, newY);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Horizontal moves, Action and HandleKey all return false; this control acts only on
        /// vertical paging.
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
        /// <summary>
        /// Focus changes keep no state and always report true.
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
            return false;
        }
    }
}
