/*
 * Draws a scrolling list of catalog categories and tracks which row is selected, serving both the
 * list-rendering and the tabbing interfaces. The selection moves by row hit-testing in MouseDown
 * or by MoveUp and MoveDown, and each path is bounded by the item count.
 */
using System.Collections.Generic;

using System.Windows.Forms;
using System.Drawing;

using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

using RalleNix.Data;

namespace RalleNix.Handler_Support
{
	public class CatalogCategoryHandler : ISupportRenderedList, ISupportTabbing
	{
		/// <summary>
		/// Row of the current selection. It starts at 0 even when Items is empty or null.
		/// </summary>
		protected int Index								= 0;
		public List<CatalogCategory> Items				= null;
		protected int ItemHeight						= 18;
		public CatalogCategoryHandler()
			: base()
		{
		}

		#region ISupportRenderedList Members

		public int GetSelectedIndex()
		{
			return Index;
		}

		public object GetSelectedItem()
		{
			if( ( Items != null ) && ( Index >= 0 ) && ( Index < Items.Count ) )
			{
				return Items[Index];
			}
			return null;
		}

		public int GetNumItems()
		{
			if( Items != null ) return Items.Count;
			return 0;
		}

		public int GetItemSize()
		{
			return Configuration.ScaleY( ItemHeight );
		}

		/// <summary>
		/// Items[ndx] is indexed without checks, so callers must pass a valid index on a non-null
		/// list. The selected row gets a different shading brush when the control lacks focus.
		/// </summary>
		public void DrawItem( Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
		{
			CatalogCategory c = Items[ndx];
			if (c == null)
				return;
			if(ndx == Index)
			{
				if (controlHasFocus)
					g.FillRectangle( Constants.ShadingBrush, rc);
				else
					g.FillRectangle( Constants.InactiveShadingBrush, rc);
			}
			// Insets the text 5 pixels on each side, so a 200-wide row draws text from X+5 across
			// 190 pixels.
			Rectangle rcText = rc;
			rcText.Width -= 10;
			rcText.X += 5;
			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Near;
			sf.LineAlignment = StringAlignment.Center;
			g.DrawString( c.Description, Constants.FontBold, Constants.BlackBrush, rcText, sf );
			sf.Alignment = StringAlignment.Far;
			g.DrawString( string.Format("({0})", c.NumItems), Constants.FontNormal, Constants.BlackBrush, rcText, sf);
			// Draw a line at the bottom
			g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
		}

		public void MouseDown(object sender, MouseEventArgs e)
		{
			// Finds the row by integer division using the same scaled height as drawing. If the
			// scaled height is 18, Y = 40 gives row 2.
			int c = e.Y / GetItemSize();
			if( c >= GetNumItems() ) return;	// Empty space
			if( c != Index)
				Index = c;
		}

		#endregion

		#region ISupportTabbing Members

		public bool MoveDown()
		{
			if( Index < GetNumItems() - 1 )
			{
				Index++;
				return true;
			}
			return false;
		}

		public bool MoveUp()
		{
			if( Index > 0 )
			{
				Index--;
				return true;
			}
			return false;
		}

		/// <summary>
		/// This list does not use left, right, action or key input, so each of these reports false.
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
	}
}
