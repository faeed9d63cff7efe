using System;
using System.Drawing;
using System.Windows.Forms;

using RalleNix.Interfaces;
using RalleNix.Miscellaneous;
using RalleNix.Controls;
using RalleNix.Data;

namespace Money.Handler_Support
{
	/// <summary>
	/// StockListHandler that uses the RalleNix.RenderListControl
	/// </summary>
	public class StockListHandler:ISupportRenderedList,ISupportTabbing
	{
		/// <summary>
		/// The selected row. It starts at 0, and only DrawItem pulls it back when the list shrinks.
		/// </summary>
		private int Index;
		private System.Collections.Generic.List<StockItem> Items=new System.Collections.Generic.List<StockItem>();
		/// <summary>
		/// StockListHandler constructor
		/// </summary>
		public StockListHandler()
		{
			// Takes the settings list itself rather than a copy, so edits to
			// MoneySettings.Instance.Items show here without rebuilding; the initializer's list is
			// dropped.
			Items=MoneySettings.Instance.Items;
		}

		/// <summary>
		/// Accessor to get currently selected index
		/// </summary>
		/// <returns>Selected index</returns>
		public int GetSelectedIndex()
		{
			return Index;
		}

		/// <summary>
		/// Leaves the selection unchanged when the item is not in the list.
		/// </summary>
		public void SetSelectedItem(StockItem Item)
		{
			if(Items.Contains(Item))
			{
				Index=Items.IndexOf(Item);
			}
		}

		/// <summary>
		/// Accessor to get currently selected item
		/// </summary>
		/// <returns>StockItem</returns>
		public object GetSelectedItem()
		{
			// Returns null on an empty list, where Index 0 is out of range.
			if(Index>=0 && Index<Items.Count)
			{
				return Items[Index];
			}
			else
			{
				return null;
			}
		}
		
		/// <summary>
		/// Accessor to get number of items in list
		/// </summary>
		/// <returns>Items in list</returns>
		public int GetNumItems()
		{
			return Items.Count;
		}
		
		/// <summary>
		/// Accessor to get item size
		/// </summary>
		/// <returns>Item size</returns>
		public int GetItemSize()
		{
			// The row height is 20 before scaling; icon centring and MouseDown rely on this same
			// value.
			return Configuration.ScaleY(20);
		}

		/// <summary>
		/// Function to render the item at the specified index
		/// </summary>
		/// <param name="g">Graphics object</param>
		/// <param name="rc">Rectangle</param>
		/// <param name="ndx">index of item to render</param>
		/// <param name="controlHasFocus">true of the engoing control has the focus</param>
		public void DrawItem(Graphics g,Rectangle rc, int ndx,bool controlHasFocus)
		{
			StockItem Item=Items[ndx];
			Font normalFont=Constants.FontBold;
			// Pulls a stale Index back to the last row after items were removed.
			if(Index>=Items.Count)Index=Items.Count-1;
			if (ndx==Index)	// use shaded background (highlight current list item) 
			{
				if(controlHasFocus)
				{
					g.FillRectangle(Constants.ShadingBrush,rc);
				}
				else
				{
					g.FillRectangle(Constants.InactiveShadingBrush,rc);
				}
			}

			StringFormat sf=new StringFormat();



			// Draw image
			Image image=null;
			SolidBrush brush=null;
			if (Item.Change<0)
			{
				image=Utility.LoadImage("ExpressResources.Money.down.png");
				brush=Constants.RedBrush;
			}
			else 
				if (Item.Change>0)
			{
				image=Utility.LoadImage("ExpressResources.Money.up.png");
				brush=Constants.DkGreenBrush;
			}
			else
			{
				image=Utility.LoadImage("ExpressResources.Money.unknown.png");
				brush=Constants.BlackBrush;
			}
			// Centres the icon: a 16-pixel image in a 20-pixel row gives imgy = rc.Y + 2.
			int imgy=rc.Y+(GetItemSize()-image.Height)/2;
			System.Drawing.Imaging.ImageAttributes imAtt=new System.Drawing.Imaging.ImageAttributes();
			// Grey 204,204,204 is treated as transparent, so the icons' background must be exactly
			// that colour.
			imAtt.SetColorKey(Color.FromArgb(204,204,204),Color.FromArgb(204,204,204));
			Rectangle rcImage=new Rectangle(2,imgy,image.Width,image.Height);
			g.DrawImage(image,rcImage,0,0,image.Width,image.Height,System.Drawing.GraphicsUnit.Pixel,imAtt);
			
			// Draw stock price etc.,
			sf.Alignment=StringAlignment.Far;
			// Right-aligned and comma-joined price, signed change and percent, with widths 8, 6
			// and 6 passed to the formatters.
			string priceDisplay=String.Format("{0},{1},{2}",Utility.FormatCurrency(Item.Trade,8),Utility.FormatSigned(Item.Change,6),Utility.FormatPercent(Item.PercentChange,6));
			sf.LineAlignment=StringAlignment.Center;
			g.DrawString(priceDisplay,normalFont,brush,rc,sf);

			// Draw Stock Name
			string name=Item.Symbol.PadRight(6,' ');
			sf.Alignment=StringAlignment.Near;
			sf.LineAlignment=StringAlignment.Center;
			// The symbol starts 5 pixels past the icon, which is drawn at x = 2.
			rc.X+=image.Width+5;
			image.Dispose();
			g.DrawString(name,normalFont,brush,rc,sf);
			SizeF sz=g.MeasureString(name,normalFont);
			rc.X+=(int)(sz.Width+3);

            g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
		}

		/// <summary>
		/// Function to handle keypress in renderedListControl
		/// </summary>
		/// <param name="e">KeyEventArgs</param>
		/// <returns>true if handled, false otherwise</returns>
		public bool HandleKey(KeyEventArgs e)
		{
			return false;
		}

		/// <summary>
		/// Support function to move down one item
		/// </summary>
		/// <returns>true if moved, false otherwise</returns>
		public bool MoveDown()
		{
			// Stops at the last row; on an empty list the bound is -1, so nothing moves.
			if (Index<GetNumItems()-1)
			{
				Index++;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Support function to move up one item
		/// </summary>
		/// <returns>true if moved, false otherwise</returns>
		public bool MoveUp()
		{
			if (Index>0)
			{
				Index--;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Support function to move left/right one page
		/// </summary>
		/// <param name="bRocker">was keypress from rocker or arrow-key</param>
		/// <returns>true if moved, false otherwise</returns>
		public bool MoveLeft(bool bRocker)
		{
			return false;
		}

		/// <summary>
		/// Support function to move left/right one page
		/// </summary>
		/// <param name="bRocker">was keypress from rocker or arrow-key</param>
		/// <returns>true if moved, false otherwise</returns>
		public bool MoveRight(bool bRocker)
		{
			return false;
		}

		/// <summary>
		/// Function to handle action
		/// </summary>
		/// <returns>true if handled</returns>
		public bool Action()
		{
			return false;
		}

		public bool SetFocus()
		{
			return false;
		}

		public bool LoseFocus()
		{
			return false;
		}

		public void MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Maps the tap to a row: y = 45 with 20-pixel rows gives row 2. Taps below the last
			// row are ignored.
			int pos=e.Y/GetItemSize();
			if (pos>=GetNumItems())return;
			if(pos!=Index)
			{
				Index=pos;
			}
		}

	}
}
