/*
 * Holds a list of resorts and draws each one as a single 20-pixel row (scaled) with its selection
 * highlight. InitializeItems copies the given entries into Items and resets the selection to 0.
 * DrawItem shades the selected row and shows "Name, State_CC". MouseDown and the Move methods keep
 * Index within the list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using RalleNix.Data;
using RalleNix.Miscellaneous;

namespace Weather.Handler_Support
{
	public class ResortListHandler : RalleNix.Interfaces.ISupportRenderedList, RalleNix.Interfaces.ISupportTabbing
	{
		/// <summary>
		/// Public and filled only through InitializeItems, which clears it first so entries from
		/// earlier calls do not remain.
		/// </summary>
		public List<ResortListItem> Items = new List<ResortListItem>();

		private int Index;


		public ResortListHandler()
		{
		}

		public void InitializeItems(List<ResortListItem> resorts)
		{
			Items.Clear();
			Index = 0;

			foreach(ResortListItem i in resorts)
				Items.Add(i);
		}

		public int GetSelectedIndex()
		{
			return Index;
		}

		public object GetSelectedItem()
		{
			// With an empty list, Index is 0 and no item exists, so null is returned.
			if(Index < Items.Count)
				return Items[Index];

			return null;
		}

		public int GetNumItems()
		{
			return Items.Count;
		}

		public int GetItemSize()
		{
			return Configuration.ScaleY(20);
		}

		public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
		{
			ResortListItem item = Items[ndx];
			if(item == null)
				return;

			// A bold font is created for each row drawn and disposed at the end of DrawItem.
			Font f1 = new Font("Arial", 10, FontStyle.Bold);

			// list item highlight, if this is the current selection...
			if(ndx == Index)
			{
				// display a hightlight if selected...
				if(controlHasFocus)
					g.FillRectangle(Constants.ShadingBrush, rc);
				else
					g.FillRectangle(Constants.InactiveShadingBrush, rc);
			}

			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Near;

			Rectangle rc1 = new Rectangle(rc.X + 2, rc.Y + 2, rc.Width - 4, Constants.FontBoldHeight);

			g.DrawString(string.Format("{0}, {1}", item.Name, item.State_CC), f1, Constants.BlackBrush, rc1, sf);

			g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);

			f1.Dispose();
		}

		public void MouseDown(object sender, MouseEventArgs e)
		{
			// Integer division maps the tap to a row; for example, with 20-pixel rows a tap at y =
			// 45 selects row 2. Taps below the last row are ignored.
			int ndx = e.Y / GetItemSize();

			if(ndx >= GetNumItems())
				return;

			if(ndx != Index)
				Index = ndx;
		}

		public bool MoveDown()
		{
			// Returns false at the last row, so the caller can tell the selection did not move.
			if(Index < GetNumItems() - 1)
			{
				Index++; 
				return true;				
			}
			return false;
		}

		public bool MoveUp()
		{
			if(Index > 0)
			{
				Index--; 
				return true;			
			}
			return false;
		}
		public bool MoveLeft(bool bRocker)
		{
			return false; // not implemented
		}

		public bool MoveRight(bool bRocker)
		{
			return false; // not implemented
		}

		public bool Action()
		{
			return false; // not implemented
		}

		public bool SetFocus()
		{
			return false;
		}

		public bool LoseFocus()
		{
			return false;
		}

		public bool HandleKey(KeyEventArgs e)
		{
			return false;	// not implemented
		}
	}
}
