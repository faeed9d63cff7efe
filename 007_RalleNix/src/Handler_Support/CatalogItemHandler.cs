using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;
using RalleNix.Data;
using RalleNix.Server;

namespace RalleNix.Handler_Support
{
	/// <summary>
	/// CatalogItemHandler renders and navigates a list of catalog items
	/// </summary>
	public class CatalogItemHandler : ISupportRenderedList, ISupportTabbing
	{
		/// <summary>
		/// Index starts at 0 even for an empty list; GetSelectedItem then returns null rather than
		/// throwing.
		/// </summary>
		protected int Index = 0;
		/// <summary>
		/// The unscaled row height; GetItemSize scales it for the screen.
		/// </summary>
		protected int ItemHeight = 28;

		public List<CatalogItem> Items = new List<CatalogItem>();
		/// <summary>
		/// Category is not read anywhere in this class.
		/// </summary>
		public string Category = string.Empty;

		/// <summary>
		/// Constructor
		/// </summary>
		public CatalogItemHandler()
		{
		}

		/// <summary>
		/// Reset the list
		/// </summary>
		public void Reset()
		{
			// Reset clears only the selection; the Items list is left as it is.
			this.Index = 0;
		}

		/// <summary>
		/// Get the current index
		/// </summary>
		/// <returns>int</returns>
		public int GetSelectedIndex()
		{
            return this.Index;
		}

		/// <summary>
		/// Get the current item
		/// </summary>
		/// <returns>object</returns>
		public object GetSelectedItem()
		{
			if (this.Index >= 0 && this.Index < this.Items.Count)
                return this.Items[this.Index];

            return null;
		}

		/// <summary>
		/// Get the number of items in the list
		/// </summary>
		/// <returns>int</returns>
		public int GetNumItems()
		{
			return this.Items.Count;
		}

		/// <summary>
		/// Get the size of an item
		/// </summary>
		/// <returns>int</returns>
		public int GetItemSize()
		{
			return Configuration.ScaleY(this.ItemHeight);
		}

		/// <summary>
		/// Draw the item
		/// </summary>
		/// <param name="g">Graphics</param>
		/// <param name="rc">Rectangle</param>
		/// <param name="ndx">int</param>
		public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
		{
			// ndx must be a valid index into Items; a null entry is skipped and leaves its row
			// undrawn.
			CatalogItem item = this.Items[ndx];
			if (item == null)
				return;

			Brush brush = Constants.BlackBrush;
			Font font = Constants.FontBold;

			if (ndx == this.Index)
			{
				if (controlHasFocus)
					g.FillRectangle(Constants.ShadingBrush, rc);
				else
					g.FillRectangle(Constants.InactiveShadingBrush, rc);
			}

			StringFormat strFormat = new StringFormat();
			Rectangle r = rc;
			// The text area is inset by 5 pixels on each side, so 10 is taken off the width.
			r.Width = r.Width - 10;
			r.X = r.X + 5;

			// The price is drawn right- and bottom-aligned, and the name top-left, within the same
			// row.
			strFormat.Alignment = StringAlignment.Far;
			strFormat.LineAlignment = StringAlignment.Far;

			String price;

			if (item.IsFree)
				price = Data.SharedStrings.FREE;
			else
			{
				// Non-free prices must parse as a double or a FormatException is thrown; recurring
				// prices get a suffix, e.g. "/monthly".
				price = Utility.FormatCurrency(double.Parse(item.Price, System.Globalization.CultureInfo.InvariantCulture), 0);
				if (item.PType.Equals("monthly") || item.PType.Equals("yearly"))
					price = price + "/" + item.PType;
			}

			g.DrawString(price, font, brush, r, strFormat);

            strFormat.Alignment = StringAlignment.Near;
			strFormat.LineAlignment = StringAlignment.Near;
			
			// The name area is narrowed by the price width plus 2 pixels, so a long name wraps
			// before it reaches the price.
			SizeF sPrice = g.MeasureString(price, font);
			r.Width -= (((int)sPrice.Width) + 2);

			g.DrawString(item.Name, font, brush, r, strFormat);
			g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
		}

		/// <summary>
		/// Called to handle a key for a control
		/// </summary>
		/// <param name="e">KeyEventArgs</param>
		/// <returns>bool - indicates whether key is handled by the control or not</returns>
		public bool HandleKey(KeyEventArgs e)
		{
			return false;
		}

		/// <summary>
		/// Move down the list
		/// </summary>
		/// <returns>bool</returns>
		public bool MoveDown()
		{
			// Stops on the last row, returning false so the caller can move focus elsewhere.
			if (this.Index < this.GetNumItems() - 1)
			{
				this.Index++;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Move up the list
		/// </summary>
		/// <returns>bool</returns>
		public bool MoveUp()
		{
			if (this.Index > 0)
			{
				this.Index--;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Move left
		/// </summary>
		/// <returns></returns>
		public bool MoveLeft(bool bRocker)
		{
			return false;
		}

		/// <summary>
		/// Move right
		/// </summary>
		/// <returns></returns>
		public bool MoveRight(bool bRocker)
		{
			return false;
		}

		/// <summary>
		/// Action handler
		/// </summary>
		/// <returns>bool</returns>
		public bool Action()
		{
			return false;
		}

		/// <summary>
		/// Set focus event
		/// </summary>
		/// <returns></returns>
		public bool SetFocus()
		{
			// Returns true to report that the list accepts focus, unlike the ad handler, which
			// returns false.
			return true;
		}

		/// <summary>
		/// Lose focus event
		/// </summary>
		/// <returns></returns>
		public bool LoseFocus()
		{
			return true;
		}

		/// <summary>
		/// MouseDown handler
		/// </summary>
		/// <param name="e">MouseEventArgs</param>
        public void MouseDown(object sender, MouseEventArgs e)
		{
			// Taps below the last row are ignored; the selection changes only on a tap over a real
			// row.
			int ndx = e.Y / this.GetItemSize();
			if (ndx >= this.GetNumItems())
				return;

			if (ndx != this.Index)
			{
				this.Index = ndx;
			}
		}
	}
}
