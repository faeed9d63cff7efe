/*
 * Draws a ranked driver standings list and tracks one selected row in Index. The NASCAR flag picks
 * which SportsCache list is used, either the NASCAR or the Formula drivers. Row count, drawing,
 * keyboard movement and mouse selection all read that same flag. Switching series resets Index to
 * 0 so the selection starts inside the new list. Left, right, action and raw key input return
 * false.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;
using RalleNix.Handler_Support;

namespace Sports.Handler_Support
{
	public class DriverListHandler : ISupportRenderedList, ISupportTabbing
	{
		public event MenuItemClickedDelegate MenuItemClicked;
		public delegate void MenuItemClickedDelegate(object sender, MenuEventArgs e);
		public virtual void OnMenuItemClicked(MenuEventArgs e) 
		{
			if (MenuItemClicked != null) 
				MenuItemClicked(this, e);
		}

		/// <summary>
		/// Zero-based selected row, read by DrawItem for highlighting and changed by MoveUp,
		/// MoveDown and MouseDown.
		/// </summary>
		public int Index = 0;
		private bool _NASCAR = false;
		public bool NASCAR
		{
			get {return _NASCAR;}
			set 
			{
				// Only a real change resets the selection; assigning the current value keeps
				// Index.
				if (_NASCAR != value)
				{
					_NASCAR = value;
					Index = 0;
				}
			}
		}

		#region Render Methods
		/// <summary>
		/// Pen colour for the column divider lines.
		/// </summary>
		Color _HeaderColor = Color.FromArgb(198, 195, 198);
		Color _AltColor = Color.FromArgb(217, 217, 217);

		public int GetSelectedIndex()
		{
			return Index;
		}

		public object GetSelectedItem()
		{
			return Index;
		}

		public int GetNumItems()
		{
			// The count comes from whichever list the flag selects, so it changes when NASCAR is
			// toggled.
			if (NASCAR)
				return SportsCache.NASCARDriversRank_.Drivers.Count;
			else
				return SportsCache.FormulaDriversRank_.Drivers.Count;
		}

		public int GetItemSize()
		{
			// MouseDown divides by this same height to turn a click position into a row.
			return Configuration.ScaleY(20);						
		}

		public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
		{
			Pen p = new Pen(_HeaderColor);
			// The selected row is shaded by focus state; otherwise only even rows (0, 2, 4…) get
			// the alternate fill, giving stripes.
			if (ndx == Index)
			{
				if (controlHasFocus)
					g.FillRectangle(Constants.ShadingBrush, rc);
				else
					g.FillRectangle(Constants.InactiveShadingBrush, rc);
			}
			else
			{
				if (ndx%2 == 0)
				{
					SolidBrush sb = new SolidBrush(_AltColor);
					g.FillRectangle(sb, rc);
					sb.Dispose();
				}
			}

			StringFormat sf = new StringFormat();
			if (NASCAR)
			{
				// These early returns come after the background is filled, so such a row gets no
				// text, dividers or bottom separator.
				if (ndx >= SportsCache.NASCARDriversRank_.Drivers.Count)
					return;
				Driver d = SportsCache.NASCARDriversRank_.Drivers[ndx];
				if (d == null)
					return;

				rc.X += 7;
				g.DrawString(d.Rank, Constants.FontNormal, Constants.BlackBrush, rc);
				
				rc.X = 22;
				g.DrawLine(p, rc.X, rc.Y, rc.X, rc.Bottom - 1);
				rc.X += 10;
				g.DrawString(d.FirstName + " " + d.LastName, Constants.FontNormal, Constants.BlackBrush, rc);

				// rc.Right moves with rc.X, so for row width W (X now 32) points back lands at
				// W-38, its divider at W-48, cup points at W-83 and the last divider at W-93.
				rc.X = rc.Right - 70;
				g.DrawString(d.PointsBack, Constants.FontNormal, Constants.BlackBrush, rc);
				rc.X = rc.X - 10;
				g.DrawLine(p, rc.X, rc.Y, rc.X, rc.Bottom - 1);
				rc.X = rc.X - 35;
				g.DrawString(d.CupPoints, Constants.FontNormal, Constants.BlackBrush, rc);

				rc.X = rc.X - 10;
				g.DrawLine(p, rc.X, rc.Y, rc.X, rc.Bottom - 1);
			}
			else
			{
				if (ndx >= SportsCache.FormulaDriversRank_.Drivers.Count)
					return;
				FormulaDriver d = SportsCache.FormulaDriversRank_.Drivers[ndx];
				if (d == null)
					return;
				
				// Same column layout as the NASCAR branch, with GrandPrixPoints in the cup points
				// position.
				rc.X += 7;
				g.DrawString(d.Rank, Constants.FontNormal, Constants.BlackBrush, rc);
				
				rc.X = 22;
				g.DrawLine(p, rc.X, rc.Y, rc.X, rc.Bottom - 1);
				rc.X += 10;
				g.DrawString(d.FirstName + " " + d.LastName, Constants.FontNormal, Constants.BlackBrush, rc);

				rc.X = rc.Right - 70;
				g.DrawString(d.PointsBack, Constants.FontNormal, Constants.BlackBrush, rc);
				rc.X = rc.X - 10;
				g.DrawLine(p, rc.X, rc.Y, rc.X, rc.Bottom - 1);
				rc.X = rc.X - 35;
				g.DrawString(d.GrandPrixPoints, Constants.FontNormal, Constants.BlackBrush, rc);

				rc.X = rc.X - 10;
				g.DrawLine(p, rc.X, rc.Y, rc.X, rc.Bottom - 1);
			}

			
			g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
			p.Dispose();
		}
		#endregion
		#region Input Methods

		public bool HandleKey(KeyEventArgs e)
		{
			return false;
		}

		public bool MoveDown()
		{
			// With 5 drivers Index stops at 4; with none the bound is -1 and nothing moves.
			if (Index < this.GetNumItems() - 1)
			{
				Index++;
				return true;
			}
			return false;
		}

		public bool MoveUp()
		{
			if (Index > 0)
			{
				Index--;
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
			// Integer division: with a 20-pixel row height, a click at Y=65 gives row 3.
			int i = e.Y / GetItemSize();
			
			//Enforce rule where clicks on the empty part of the screen do nothing
			if (i >= GetNumItems())
				return;
						
			if (i != Index)
			{
				Index = i;
			}
		}
		#endregion
	}
}
