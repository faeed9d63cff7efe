/*
 * Shows one catalog item's name, price and wrapped description in a scrolling control. When
 * DBGraphics reports a usable buffer, drawing goes to that off-screen buffer and is then copied to
 * the screen. OnResize rebuilds the buffer only when the client size changes. OnPaint sizes a
 * hidden panel to the height of the drawn text so that AutoScroll gives a scroll range that fits
 * the content. MoveUp and MoveDown move that scroll position by about one screen.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Controls
{
	public class CatalogItemViewerControl : System.Windows.Forms.UserControl, ISupportTabbing
	{
		private System.ComponentModel.IContainer components;

		public CatalogItem Item
		{
			get
			{
				return _Item;
			}
			set
			{
				// Scroll back to the top before swapping items, so a new item is not shown at the
				// previous item's scroll offset.
				AutoScrollPosition = new Point(0, 0);
				_Item = value;
			}
		}
		CatalogItem _Item = null;

		/// <summary>
		/// AutoScroll takes its scroll range from child controls, so this 1-pixel-wide panel,
		/// resized in OnPaint, sets how far the control can scroll.
		/// </summary>
		private Panel hiddenPanel = new Panel();
		
		DBGraphics memGraphics = new DBGraphics();
		/// <summary>
		/// Client size the buffer was last built for; starting at zero means the first non-empty
		/// resize always builds it.
		/// </summary>
		Size thisSize = new Size(0, 0);

		public CatalogItemViewerControl()
		{
			InitializeComponent();

			// Add a hidden panel to simulate the size of the scrolling area we want
			hiddenPanel.Location = new Point(0, 0);
			hiddenPanel.Size = new Size(1, 1);			
			Controls.Add(hiddenPanel);

			AutoScroll = true;		
		}

		protected override void OnResize(EventArgs e)
		{
			if (memGraphics != null)
			{
				Rectangle r = this.ClientRectangle;
				if (!r.IsEmpty)
				{
					if (!thisSize.Equals(this.ClientRectangle.Size))
					{
						Graphics g = this.CreateGraphics();
						memGraphics.CreateDoubleBuffer(g, this.ClientRectangle.Width, this.ClientRectangle.Height);
						thisSize = this.ClientRectangle.Size;
						g.Dispose();
					}
				}
			}
		}
		/// <summary>
		/// Left empty because OnPaint fills the whole client area itself.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (Item == null)
			{
				return;
			}

			Graphics g = e.Graphics;
			if (memGraphics.CanDoubleBuffer())
			{
				g = memGraphics.g;
			}
			g.FillRectangle(Constants.WhiteBrush,
								0, 0,
								this.ClientRectangle.Width,
								this.ClientRectangle.Height);

			Rectangle r = this.ClientRectangle;
			// AutoScrollPosition.Y is zero or negative, so drawing starts above the top edge when
			// scrolled: scrolled 50 px down, text begins at y = -50.
			r.Y = this.AutoScrollPosition.Y;

			string sPrice = String.Empty;
			if (Item.IsFree)
			{
				sPrice = SharedStrings.FREE;
			}
			else
			{
				// Invariant culture makes a price like "1.99" parse the same whatever the device
				// locale; a non-numeric price throws here.
				sPrice = Utility.FormatCurrency(Double.Parse(Item.Price, System.Globalization.CultureInfo.InvariantCulture), 0);
			}

			string sName = Item.Name + " (" + sPrice + ")";

			// A sample string with ascenders and descenders gives the line height; WrapString
			// returns the Y just below its last line.
			Size size = g.MeasureString("aAgGzZ", Constants.FontBold).ToSize();
			r.Height = size.Height;
			r.Y = Utility.WrapString(g, sName, r, Constants.FontBold);

			r.Height = g.MeasureString("aAgGzZ", Constants.FontNormal).ToSize().Height;
			r.Y = Utility.WrapString(g, Item.Description, r, Constants.FontNormal);			

			// r.Y is the text bottom in screen coordinates; adding back the scroll offset gives
			// the content height, e.g. bottom at 100 while scrolled 50 gives 150.
			hiddenPanel.Size = new Size(1, r.Y + Math.Abs(this.AutoScrollPosition.Y));

			if (memGraphics.CanDoubleBuffer())
			{
				memGraphics.Render(e.Graphics);
			}
		}

		#region ISupportTabbing Members

		public bool MoveDown()
		{
			int originalPosition = this.AutoScrollPosition.Y;
			int newPosition = Math.Abs(this.AutoScrollPosition.Y);
			// The setter takes a positive offset while the getter returns a negative one; paging
			// by height minus 20 leaves 20 px of the old view visible.
			newPosition += this.ClientRectangle.Height - 20;
			this.AutoScrollPosition = new Point(this.AutoScrollPosition.X, newPosition);
			// At the bottom the position cannot grow, so it stays unchanged and this returns
			// false.
			return (this.AutoScrollPosition.Y != originalPosition);
		}

		public bool MoveUp()
		{
			if (this.AutoScrollPosition.Y != 0)
			{
				int newPosition = Math.Abs(this.AutoScrollPosition.Y);
				// Pages up by client height plus 10; returns true whenever the view was not
				// already at the top.
				newPosition -= this.ClientRectangle.Height + 10;
				this.AutoScrollPosition = new Point(this.AutoScrollPosition.X, newPosition);
				// There's something more to scroll
				return true;
			}

			return false;
		}

		public bool MoveLeft(bool bRocker)
		{ return false; }
		public bool MoveRight(bool bRocker)
		{ return false; }

		public bool Action()
		{ return false; }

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

		#endregion

		protected override void Dispose(bool disposing)
		{
			// Released even when not disposing, and set to null so OnResize's null check stops
			// rebuilding it.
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

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		}
	}
}
