/*
 * Supplies a list control with the unexpired alerts from AlertSettings, draws each row and tracks
 * the selected row. Reload rebuilds the list and resets the selection to 0, and the constructor
 * calls it once. Up and down moves stay within bounds; there is no left, right or action
 * behaviour.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using RalleNix.Interfaces;
using System.Drawing;
using RalleNix.Data;
using RalleNix.Miscellaneous;

namespace PageOne.Handler_Support
{
	public class AlertsListHandler: ISupportRenderedList, ISupportTabbing
	{
		public AlertsListHandler()
		{
			Reload();
		}

		private int Index;
		private List<AlertItem> Items = new List<AlertItem>();
		/// <summary>
		/// Unscaled row height, scaled by GetItemSize.
		/// </summary>
		private int ItemHeight = 20;
		
		public void Reload()
		{
			Items.Clear();
			Index = 0;

			// Add the unexpired items
			foreach(AlertItem s in AlertSettings.Instance.Items)
				if (!s.IsExpired()) Items.Add(s);
		}

		#region ISupportRenderedList Members

		public int GetSelectedIndex()
		{
			return Index;
		}

		public object GetSelectedItem()
		{
			// Returns null when the index is outside the list, as it is when the list is empty.
			if (Index >= 0 && Index < Items.Count)
				return Items[Index];
			return null;
		}

		public int GetNumItems()
		{
			return Items.Count;
		}

		public int GetItemSize()
		{
			return Configuration.ScaleY(ItemHeight);
		}

		public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
		{
			//Get the alert item to display
			AlertItem t = Items[ndx];
			Brush brush = Constants.BlackBrush;
			Font font;
			// Unread alerts are drawn in bold.
			if (t == null || t.Read)
				font = Constants.FontNormal;
			else
				font = Constants.FontBold;
			// The selected row gets a lighter shading when the list does not have focus.
			if (ndx == Index)
			{
				// Selected item
				if (controlHasFocus)
					g.FillRectangle(Constants.ShadingBrush, rc);
				else
					g.FillRectangle(Constants.InactiveShadingBrush, rc);
			}

			// Draw the title
			StringFormat format = new StringFormat();
			// The title is inset 5 pixels on each side.
			Rectangle titleRc = rc;
			titleRc.Width -= 10;
			titleRc.X += 5;
			format.Alignment = StringAlignment.Near;
			format.LineAlignment = StringAlignment.Center;
			if (t == null)
				g.DrawString(PageOne.Data.Strings.NoMessagesAvailable, font, brush, titleRc, format);
			else
				g.DrawString(t.Title, font, brush, titleRc, format);
			// A separator line is drawn along the bottom of each row.
			g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
		}

		
		public bool HandleKey(KeyEventArgs e)
		{
			// No super special keys
			return false;
		}

		#endregion

		#region ISupportTabbing Members

		public bool MoveDown()
		{
			if (Index < (GetNumItems() - 1))
			{
				Index++;
				return true;
			}
			else
				return false;
		}

		public bool MoveUp()
		{
			if (Index > 0)
			{
				Index--;
				return true;
			}
			else
				return false;
		}

		public bool MoveLeft(bool bRocker)
		{
			// Can't move left
			return false;
		}

		public bool MoveRight(bool bRocker)
		{
			// Can't move right
			return false;
		}

		public bool Action()
		{
			// No action available at this time
			return false;
		}

		public bool SetFocus()
		{
			return true;
		}

		public bool LoseFocus()
		{
			return true;
		}

		#endregion

		#region Mouse Handling

		/// <summary>
		/// Maps a click to a row by integer division; for example, with a row size of 20, a click
		/// at Y 45 selects row 2. Clicks below the last row are ignored.
		/// </summary>
		public void MouseDown(object sender, MouseEventArgs e)
		{
			// Determine which item should be selected
			int ndx = e.Y / GetItemSize();
			if (ndx >= GetNumItems()) return;
			if (ndx != Index)
			{
				Index = ndx;
			}
		}
		#endregion
	}
}
