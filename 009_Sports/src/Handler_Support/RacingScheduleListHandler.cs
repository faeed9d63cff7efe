/*
 * Draws a racing schedule as owner-drawn list rows and tracks a single selected row. The rows come
 * from the cached NASCAR events or the cached Formula events, depending on the NASCAR flag. The
 * list asks GetNumItems and GetItemSize for layout and calls DrawItem for each row. MoveUp,
 * MoveDown and MouseDown move the selection. Index is the only selection state, and it resets to
 * zero whenever the NASCAR flag actually changes.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using RalleNix;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;
using RalleNix.Handler_Support;
using RalleNix.Data;

using Sports.Data;

namespace Sports.Handler_Support
{
	public class RacingScheduleListHandler : ISupportRenderedList, ISupportTabbing
	{
		/// <summary>
		/// Zero-based selected row; MoveUp, MoveDown and MouseDown keep it within the current item
		/// count.
		/// </summary>
		private int Index = 0;
		/// <summary>
		/// A fixed culture keeps the "M/d/yyyy" parse and the "MMM dd" month text independent of
		/// the device locale.
		/// </summary>
		private IFormatProvider culture = new System.Globalization.CultureInfo("en-US");

		#region Event Handling

		public delegate void MenuItemClickedDelegate( object sender, MenuEventArgs e );
		public event MenuItemClickedDelegate MenuItemClicked;
		/// <summary>
		/// Raises MenuItemClicked with this handler as sender; does nothing when there are no
		/// subscribers.
		/// </summary>
		public virtual void OnMenuItemClicked(MenuEventArgs e)
		{
			if(MenuItemClicked != null)
				MenuItemClicked(this, e);			
		}

		#endregion

		public RacingScheduleListHandler() {}

		Color _HeaderColor = Color.FromArgb(198, 195, 198);
		Color _AltColor = Color.FromArgb(217, 217, 217);

		#region ListView_Support

		public int GetSelectedIndex()
		{
			return Index;
		}

		public object GetSelectedItem()
		{
			// Returns the selected index boxed as an object, not the event itself.
			return Index;
		}

		public int GetNumItems()
		{
			// The count follows the current NASCAR flag, so it changes as soon as the mode is
			// switched.
			return NASCAR ? SportsCache.NASCAREvents_.Events.Count : SportsCache.FormulaEvents_.Events.Count;
		}
		
		public int GetItemSize()
		{
			// Scaled row height; MouseDown divides by it to turn a click position into a row
			// number.
			return Configuration.ScaleY(40);
		}

		private bool _NASCAR = false;
		public bool NASCAR
		{
			get
			{
				return _NASCAR;
			}
			set
			{
				// Only a real change of mode resets the selection, so assigning the same value
				// keeps the current row.
				if(_NASCAR != value)
				{
					_NASCAR = value;
					Index = 0;
				}
			}
		}

		public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
		{
			const int W = 10;

			Pen p = new Pen(_HeaderColor);

			// The selected row's shading, dimmer when the control lacks focus, takes priority over
			// the even-row fill; odd rows keep the control background.
			if(ndx == Index)
			{
				if(controlHasFocus)
					g.FillRectangle(Constants.ShadingBrush, rc);
				else
					g.FillRectangle(Constants.InactiveShadingBrush, rc);
			}
			else if(ndx % 2 == 0)
			{
				SolidBrush b = new SolidBrush(_AltColor);
				g.FillRectangle(b, rc);
				b.Dispose();
			}

			StringFormat	sf = new StringFormat();
			
			if(NASCAR)
			{
				if(ndx >= SportsCache.NASCAREvents_.Events.Count)
					return;

				NASCAREvent race = SportsCache.NASCAREvents_.Events[ndx];
				if(race == null) return;

				rc.X += 5;

				// Date
				try
				{
					char[] chars = {' '};
					string [] sarr = DateTime.ParseExact(race.Date, "M/d/yyyy", culture).ToString("MMM dd").Split(chars);

					g.DrawString(sarr[0], Constants.FontNormal, Constants.BlackBrush, rc);  
					g.DrawString(sarr[1], Constants.FontNormal, Constants.BlackBrush, rc.X, rc.Y + W + W);  
				}
				catch
				{}

				// The divider sits at a fixed x of 40, whatever the row rectangle's original left
				// edge was.
				rc.X = 40;
				g.DrawLine(p, rc.X, rc.Y, rc.X, rc.Bottom - 1);
				rc.X += 5;

				string text = String.Format(Strings.ScheduleFormat, race.RaceName, race.TrackName);
				Regex reg=new Regex(" ");
				string[] split=reg.Split(text);

				int x = rc.X;
				int y = rc.Y;

				int X = 0;
				int Y = 0;

				// Wraps words onto at most two lines: when the next word would pass 110 pixels,
				// drawing moves down 20 pixels, and a second overflow drops the remaining words.
				// For example, words 60 and 55 wide total 115, so the second word starts line two
				// at X 0.
				foreach(string s in split)
				{
					SizeF size = g.MeasureString(s + " ", Constants.FontNormal, PointF.Empty, new StringFormat(StringFormatFlags.MeasureTrailingSpaces));

					if(size.Width + X > 110)
					{
						if(Y > 0)
							break;
						Y += W + W;
						X = 0;
					}

					g.DrawString(s + " ", Constants.FontNormal, Constants.BlackBrush, x + X, y + Y);
					X += (int) size.Width;
				}

				// The status column starts 110 pixels from the right edge, and its divider is
				// drawn 10 pixels further left.
				rc.X = rc.Right - 110;

				// A case-insensitive "Final" shows the previous winner's names; a status
				// containing "progress" shows In Progress; any other status leaves the column
				// empty.
				if(string.Compare(race.Status, "Final", true) == 0)
				{
					g.DrawString(race.PrevWinnerFirstName, Constants.FontNormal, Constants.BlackBrush, rc);  
					g.DrawString(race.PrevWinnerLastName, Constants.FontNormal, Constants.BlackBrush, rc.X, rc.Y + W + W);  
				}
				else if(race.Status.ToLower().IndexOf("progress") >= 0)
					g.DrawString("In Progress", Constants.FontNormal, Constants.BlackBrush, rc);  

				rc.X -= 10;
				g.DrawLine(p, rc.X, rc.Y, rc.X, rc.Bottom - 1);
			}
			else
			{
				if(ndx >= SportsCache.FormulaEvents_.Events.Count)
					return;

				FormulaEvent race = SportsCache.FormulaEvents_.Events[ndx];
				if(race == null) return;

				rc.X += 5;

				// Date
				try
				{
					char[] chars = {' '};
					string [] sarr = DateTime.ParseExact(race.Date, "M/d/yyyy", culture).ToString("MMM dd").Split(chars);

					g.DrawString(sarr[0], Constants.FontNormal, Constants.BlackBrush, rc);  
					g.DrawString(sarr[1], Constants.FontNormal, Constants.BlackBrush, rc.X, rc.Y + W + W);  
				}
				catch
				{}

				rc.X = 40;
				g.DrawLine(p, rc.X, rc.Y, rc.X, rc.Bottom - 1);
				rc.X += 5;

				string text = String.Format(Strings.ScheduleFormat, race.RaceName, race.TrackName);
				Regex reg=new Regex(" ");
				string[] split=reg.Split(text);

				int x = rc.X;
				int y = rc.Y;

				int X = 0;
				int Y = 0;

				foreach(string s in split)
				{
					SizeF size = g.MeasureString(s + " ", Constants.FontNormal, PointF.Empty, new StringFormat(StringFormatFlags.MeasureTrailingSpaces));

					// Same layout as the NASCAR branch, except that words wrap at 100 pixels
					// instead of 110.
					if(size.Width + X > 100)
					{
						if(Y > 0)
							break;
						Y += W + W;
						X = 0;
					}

					g.DrawString(s + " ", Constants.FontNormal, Constants.BlackBrush, x + X, y + Y);
					X += (int) size.Width;
				}

				rc.X = rc.Right - 110;

				if(string.Compare(race.Status, "Final", true) == 0)
				{
					g.DrawString(race.PrevWinnerFirstName, Constants.FontNormal, Constants.BlackBrush, rc);  
					g.DrawString(race.PrevWinnerLastName, Constants.FontNormal, Constants.BlackBrush, rc.X, rc.Y + W + W);  
				}
				else if(race.Status.ToLower().IndexOf("progress") >= 0)
					g.DrawString("In Progress", Constants.FontNormal, Constants.BlackBrush, rc);  

				rc.X -= 10;
				g.DrawLine(p, rc.X, rc.Y, rc.X, rc.Bottom - 1);
			}

			g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
			p.Dispose();
		}

		#endregion // ListView_Support

		public bool HandleKey(KeyEventArgs e)
		{
			return false;
		}

		#region ISupportTabbing
		public bool MoveDown()
		{
			// At the last row, or when the list is empty, returns false and leaves Index
			// unchanged.
			if(Index < GetNumItems() - 1)
			{
				++Index;
				return true;
			}
			return false;
		}

		public bool MoveUp()
		{
			if(Index > 0)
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
		#endregion // ISupportTabbing

		#region ISupportFocus
		public bool SetFocus()
		{
			return true;
		}

		public bool LoseFocus()
		{
			return true;
		}
		#endregion // ISupportFocus

		#region MouseSupport

		public void MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Integer division picks the row; with 40-pixel rows, a click at Y 85 selects row 2,
			// and clicks below the last item are ignored.
			int ndx = e.Y/GetItemSize();

			if(ndx >= GetNumItems())
				return;

			if(ndx != Index)
				Index = ndx;
		}
		#endregion // MouseSupport
	}
}
