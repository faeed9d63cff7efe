/*
 * Paints a scrollable, read-only page from AstrologySettings.Instance: a bold celebrity-birthday
 * header with one line per celebrity, then a bold birthday header and a message wrapped word by
 * word. OnPaint draws into the DBGraphics buffer when it can, or straight to the screen otherwise.
 * It then resizes a 1-pixel hidden panel to the total drawn height, so AutoScroll gets a scroll
 * range to match. MoveDown and MoveUp page through that range for the hosting form's keyboard
 * navigation, and the other ISupportTabbing methods either decline or accept without doing
 * anything.
 */
using RalleNix.Miscellaneous;

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using RalleNix.Interfaces;

namespace Extras.Controls
{
	public class BirthdayViewerControl : System.Windows.Forms.UserControl, RalleNix.Interfaces.ISupportTabbing
	{
		private System.ComponentModel.IContainer components = null;
      /// <summary>
      /// Only marks the content height: AutoScroll sizes its range from child controls, so this
      /// panel's bottom edge sets how far the page can scroll.
      /// </summary>
      private System.Windows.Forms.Panel hiddenPanel = new Panel();
      public RalleNix.Miscellaneous.DBGraphics memGraphics = new RalleNix.Miscellaneous.DBGraphics();

		public BirthdayViewerControl()
		{
			InitializeComponent();
         hiddenPanel.Location = new Point(0,0);
         hiddenPanel.Size = new System.Drawing.Size(1,1);
         this.Controls.Add(hiddenPanel);
         this.AutoScroll = true;
		}
      /// <summary>
      /// Left empty so the background is not erased before OnPaint, which fills the whole client
      /// area itself.
      /// </summary>
      protected override void OnPaintBackground(PaintEventArgs e)
      {
      }
      protected override void OnPaint(PaintEventArgs e)
      {
         // The buffer is requested at the current client size on every paint, so it follows
         // resizes.
         memGraphics.CreateDoubleBuffer(e.Graphics, this.ClientRectangle.Width, this.ClientRectangle.Height);
         Graphics g = e.Graphics;

         if (memGraphics.CanDoubleBuffer())
            g = memGraphics.g;

         g.FillRectangle(new SolidBrush(Color.White), 0 , 0, this.ClientRectangle.Width, this.ClientRectangle.Height);

         StringFormat sf = new StringFormat();
         
         // The sample text has both tall and descending letters, so its measured height serves as
         // the line height for each font.
         int nLargeFontHeight = g.MeasureString("AaGgZz", RalleNix.Miscellaneous.Constants.FontBold).ToSize().Height;
         int nSmallFontHeight = g.MeasureString("AaGgZz", RalleNix.Miscellaneous.Constants.FontNormal).ToSize().Height;

         Rectangle rect = this.ClientRectangle;

         rect.X = 5;
         rect.Width -= 10;
         // AutoScrollPosition.Y is zero or negative, so adding it shifts the content up; scrolled
         // 100 px down, drawing starts at -95.
         rect.Y = this.AutoScrollPosition.Y + 5;
         // Two bold lines tall so a long header can wrap inside its box.
         rect.Height = nLargeFontHeight*2;

         g.DrawString(RalleNix.Data.AstrologySettings.Instance.CelebrityBirthdayHeader, RalleNix.Miscellaneous.Constants.FontBold, RalleNix.Miscellaneous.Constants.BlackBrush, rect);
         rect.Y += rect.Height;
         rect.Height = nSmallFontHeight;

         foreach (string celeb in RalleNix.Data.AstrologySettings.Instance.CelebrityBirthdays)
         {
            g.DrawString(celeb, RalleNix.Miscellaneous.Constants.FontNormal, RalleNix.Miscellaneous.Constants.BlackBrush, rect);
            rect.Y += rect.Height;
         }

         // Skips one small-font line as a gap before the second header.
         rect.Y += rect.Height;
         rect.Height = nLargeFontHeight;

         g.DrawString(RalleNix.Data.AstrologySettings.Instance.HappyBirthdayHeader, RalleNix.Miscellaneous.Constants.FontBold, RalleNix.Miscellaneous.Constants.BlackBrush, rect);
         rect.Y += rect.Height;
         rect.Height = nSmallFontHeight;

         string msg = RalleNix.Data.AstrologySettings.Instance.HappyBirthdayMessage;

         // Wrapping is done by hand; runs of spaces yield empty words, and each still draws as a
         // single space.
         string[] strings = msg.Split(' ');

         int x = 5;

         foreach (string s in strings)
         {
            string word = s+" ";
            int nWidth = g.MeasureString(word, RalleNix.Miscellaneous.Constants.FontNormal).ToSize().Width;
            // rect.Right is the client width minus 5; at width 240, a 40 px word at x = 200
            // reaches 240 > 235, so it moves to a new line at x = 5. A word wider than the whole
            // line still starts at x = 5 and is clipped.
            if (x + nWidth > rect.Right)
            {
               x = 5;
               rect.Y += rect.Height;
            }
            g.DrawString(word, RalleNix.Miscellaneous.Constants.FontNormal, RalleNix.Miscellaneous.Constants.BlackBrush, new Rectangle(x, rect.Y, nWidth, rect.Height));
            x += nWidth;
         }

         rect.Y += rect.Height;
         // Subtracting the negative scroll offset turns the screen position back into content
         // height; rect.Y = 400 while scrolled 100 px gives a 500 px panel.
         hiddenPanel.Size = new Size(1, rect.Y - this.AutoScrollPosition.Y);

         if (memGraphics.CanDoubleBuffer())
            memGraphics.Render(e.Graphics);
      }

      /// <summary>
      /// Pages down by the client height less 20 px of overlap. Returns false only when the
      /// position did not move, which is how the form knows the bottom was reached and can move
      /// focus on.
      /// </summary>
      public bool MoveDown()
      {
         int oY;
         oY = this.AutoScrollPosition.Y;

         int offy = Math.Abs(this.AutoScrollPosition.Y);
         offy += this.ClientRectangle.Height - 20;
         this.AutoScrollPosition = new Point(this.AutoScrollPosition.X, offy);
         if (this.AutoScrollPosition.Y != oY)
            return true;
         else
            return false;

      }

      /// <summary>
      /// Pages up by the client height plus 10 px. Returns true whenever the page was not already
      /// at the top, even if it stops short of a full page.
      /// </summary>
      public bool MoveUp()
      {
         int offy;
         if (this.AutoScrollPosition.Y != 0)
         {
            offy = Math.Abs(this.AutoScrollPosition.Y);
            offy -= (this.ClientRectangle.Height + 10);
            this.AutoScrollPosition = new Point(this.AutoScrollPosition.X, offy);
            return true; 
         }
         return false;
      }

      /// <summary>
      /// No horizontal movement; returning false lets the form handle Left and Right itself.
      /// </summary>
      public bool MoveLeft(bool bRocker) {return false;}
      public bool MoveRight(bool bRocker) {return false;}

      public bool Action(){return false;}       

      /// <summary>
      /// Focus changes need no redraw here, so both calls just report success.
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

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
               if (components != null)
                  components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
         components = new System.ComponentModel.Container();
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      }
		#endregion

   }
}
