/*
 * Paints one AstrologyItem by hand in a scrollable user control: an image looked up by the item's
 * name, stars for its rating, the bold name, then its text wrapped word by word. Drawing goes to
 * memGraphics.g when CanDoubleBuffer is true and is then passed to Render with the screen
 * graphics. Each paint resizes a hidden panel to the drawn height, which sets the AutoScroll
 * range. MoveDown and MoveUp page through that range, and the other ISupportTabbing members do
 * nothing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace Extras.Controls
{
	/// <summary>
	/// Scrollable view of a single horoscope entry.
	/// </summary>
	public class HoroscopeViewerControl : System.Windows.Forms.UserControl, ISupportTabbing
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public AstrologyItem Item;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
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
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		}
		#endregion

		/// <summary>
		/// Only its size matters here: AutoScroll scrolls far enough to show child controls, so
		/// this panel's height sets how far the view can scroll.
		/// </summary>
		private Panel hiddenPanel = new Panel();

		public DBGraphics memGraphics = new DBGraphics();

		public HoroscopeViewerControl()
		{
			// This call is required by the Windows.Forms Form Designer.
			InitializeComponent();
			hiddenPanel.Location = new System.Drawing.Point(0, 0);
			hiddenPanel.Size = new System.Drawing.Size(1, 1);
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
			memGraphics.CreateDoubleBuffer(e.Graphics, this.ClientRectangle.Width, this.ClientRectangle.Height);
			Graphics g = e.Graphics;
			if(memGraphics.CanDoubleBuffer())
				g = memGraphics.g;

			g.FillRectangle(new SolidBrush(Color.White), 0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);
			if(Item != null)
			{
				StringFormat sf = new StringFormat();
				Image image = (Image)Utility.ImageMgr.ImageDictionary["extras_" + Item.Name.ToLower()];
				Rectangle rcArea = this.ClientRectangle;
				// AutoScrollPosition.Y is zero or negative, so content moves up as the view
				// scrolls: scrolled 100 pixels down, the image is drawn at -95.
				rcArea.Y = this.AutoScrollPosition.Y + 5;
				rcArea.Height = image.Height;
				Utility.DrawImageTransparent(g, image, 5, rcArea.Y, Color.Black);
				Image starImage = (Image)Utility.ImageMgr.ImageDictionary["extras_star_rating_small"];
				int starY = rcArea.Y + (rcArea.Height/2 - starImage.Height/2);
				for(int n=0; n<Item.Stars; n++)
					Utility.DrawImageTransparent(g, starImage, rcArea.Right - 2 - (n+1) * starImage.Width, starY, Color.White);

				Rectangle rcText = rcArea;
				rcText.X = 5 + image.Width + 2;
				sf.Alignment = StringAlignment.Near;
				sf.LineAlignment = StringAlignment.Center;
				g.DrawString(Item.Name, Constants.FontBold, Constants.BlackBrush, rcText, sf);
				rcArea.Y += image.Height;
				
				Size size = g.MeasureString("AagGzZ", Constants.FontNormal).ToSize();
				rcArea.Height = size.Height;
				string[] astrWords = Item.Text.Split(' ');
				int x = 5;
				foreach(string strWord in astrWords)
				{
					string strWordPlus = strWord + " ";
					int w = g.MeasureString(strWordPlus, Constants.FontNormal).ToSize().Width;
					// A word that would cross the right edge starts a new line at x=5; a word
					// wider than the area is still drawn alone on its line.
					if(x + w > rcArea.Right)
					{
						x = 5;
						rcArea.Y += rcArea.Height;
					}
					g.DrawString(strWordPlus, Constants.FontNormal, Constants.BlackBrush, new Rectangle(x, rcArea.Y, w, rcArea.Height));
					x += w;
				}
				rcArea.Y += rcArea.Height;
				// Subtracting the negative scroll offset gives the content height as if the view
				// were unscrolled.
				hiddenPanel.Size = new System.Drawing.Size(1, rcArea.Y - this.AutoScrollPosition.Y);
			}

			if(memGraphics.CanDoubleBuffer())
				memGraphics.Render(e.Graphics);
		}

		public bool MoveDown()
		{
			int x = this.AutoScrollPosition.Y;
			int y = Math.Abs(this.AutoScrollPosition.Y);
			// Advances one screen less 20 pixels so the last visible lines stay in view, and
			// returns false once the position stops changing.
			y += this.ClientRectangle.Height - 20;
			this.AutoScrollPosition = new Point(this.AutoScrollPosition.X, y);
			return (this.AutoScrollPosition.Y != x);
		}

		public bool MoveUp() 
		{
			if(this.AutoScrollPosition.Y != 0)
			{
				int y = Math.Abs(this.AutoScrollPosition.Y);
				// Steps back one client height plus 10 pixels, and returns true whenever the view
				// was not already at the top.
				y -= this.ClientRectangle.Height + 10;
				this.AutoScrollPosition = new Point(this.AutoScrollPosition.X, y);
				return true;
			}
			return false;
		}
		
		public bool MoveLeft(bool bRocker) {return false;}

		public bool MoveRight(bool bRocker) {return false;}

		public bool Action() {return false;}

		public bool SetFocus() {return true;}

		public bool LoseFocus() {return true;}

		public bool HandleKey(KeyEventArgs e) {return false;}
	}
}
