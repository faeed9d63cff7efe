/*
 * Keeps a flat list of rows, each with a name, an optional icon and a font, plus the index of the
 * selected row, and draws one row at a time for a list renderer that asks for the row count and
 * the scaled row height. Selection moves one row at a time through MoveUp and MoveDown, or jumps
 * to the row under a mouse click. Items are only appended through AddItem.
 */
namespace RalleNix.Handler_Support
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using RalleNix.Miscellaneous;
	using System.Windows.Forms;
	using RalleNix.Interfaces;

	public class ImageListHandler : ISupportRenderedList, ISupportTabbing
	{
		/// <summary>
		/// Event Handlers
		/// </summary>
		public event MenuItemClicked MenuItemClicked;
		public virtual void OnMenuItemClicked(MenuEventArgs e) { if (MenuItemClicked != null) MenuItemClicked(this, e); }

		protected List<ImageListHandlerItem> Items = new List<ImageListHandlerItem>();
		/// <summary>
		/// Starts at 0, so the first row counts as selected even before any item is added;
		/// GetSelectedItem guards against that case by returning null.
		/// </summary>
		protected int Index;
		public int ItemSize = 20;

		public ImageListHandler()
		{
		}

		public void AddItem(ImageListHandlerItem item) 
		{
			Items.Add(item);
		}

		/// <summary>
		/// SupportRenderedList
		/// </summary>
		public int GetSelectedIndex() 
		{ 
			return Index; 
		}

		public object GetSelectedItem()
		{
			if (Index < 0 || Index >= Items.Count)
				return null;
			return Items[Index];
		}
			
		public int GetNumItems() 
		{ 
			return Items.Count; 
		}

		public int GetItemSize() 
		{ 
			return Configuration.ScaleY(ItemSize); 
		}

		public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus) 
		{
			string text = Items[ndx].Name;
			// A row whose Name is null is skipped entirely, with no highlight, icon or separator
			// line.
			if (text == null)
				return;
			Font font = Items[ndx].Font;

			// highlighting
			if (ndx == Index) 
			{
				if (controlHasFocus)
					g.FillRectangle(Constants.ShadingBrush, rc);
				else
					g.FillRectangle(Constants.InactiveShadingBrush, rc);
			}
			Image icon = Items[ndx].Icon;
			int iconPlace = 0;
			int mtop;
			if (icon != null) 
			{
				rc.X += 2;
				// Centres the icon vertically: with rc.Y 40, height 20 and icon height 16, mtop =
				// 40 + (10 - 8) = 42.
				mtop = rc.Y + (rc.Height / 2 - icon.Height/2);
				iconPlace = icon.Width;
				Utility.DrawImageTransparent(g, icon, rc.X,mtop);
			}
			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Near;
			sf.LineAlignment = StringAlignment.Center;
			// The text starts 5 pixels after the icon, or 5 pixels from the left edge when there
			// is no icon.
			rc.X += iconPlace + 5;
			g.DrawString(text, font, Constants.BlackBrush, rc, sf);

			//bottom line
			g.DrawLine(Constants.SeparatorLinePen, 0,rc.Bottom-1, rc.Right, rc.Bottom-1);
		}

		public bool HandleKey(KeyEventArgs e) 
		{ 
			return false; 
		}

		/// <summary>
		/// Keeps Index within 0..count-1 and returns false at the last row. On an empty list the
		/// bound is -1, so Index never moves.
		/// </summary>
		public bool MoveDown() 
		{
			if (Index < GetNumItems()-1) 
			{
				++Index;
				return true;
			}
			return false;
		}
		public bool MoveUp() 
		{
			if (Index > 0) 
			{
				--Index;
				return true;
			}
			return false;
		}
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
		public bool SetFocus() 
		{ 
			return true; 
		}
		public bool LoseFocus() 
		{ 
			return true; 
		}
		public void MouseDown(object sender, MouseEventArgs e) 
		{
			// The row is derived from the click position alone: with a scaled row height of 20, a
			// click at Y 45 selects row 2.
			int ndx = e.Y / GetItemSize();
			if (ndx >= GetNumItems())
				return;
			if (ndx != Index)
				Index = ndx;
		}

	}

	public class ImageListHandlerItem
	{
		public Image Icon;
		public string Name = string.Empty;
		public Font Font = Constants.FontNormal;

		public ImageListHandlerItem(string name, Image icon, Font font)
		{
			Name = name;
			Icon = icon;
			Font = font;
		}
	}
}
