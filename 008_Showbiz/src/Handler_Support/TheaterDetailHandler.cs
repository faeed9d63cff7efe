using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using RalleNix.Interfaces;
using RalleNix.Data;
using RalleNix.Miscellaneous;

namespace Showbiz.Handler_Support
{
	/// <summary>
	/// List of the distinct movies showing at one theater, sorted by name, with a single selected
	/// row that the keyboard and taps can move.
	/// </summary>
	internal class TheaterDetailHandler : ISupportRenderedList, ISupportTabbing
	{
		private int Index = 0;
		public ShowbizTheater Theater
		{
			get
			{
				return _Theater;
			}
			set
			{
				_Theater = value;
				this.Items.Clear();
				this.Index = 0;
				try
				{
					// Only adjacent duplicates are skipped, so a movie appears once only when all
					// its show dates come together in ShowDates.Values.
					string lastID = string.Empty;
					foreach (ShowbizMovieShowdate dt in _Theater.ShowDates.Values)
					{
						// Any exception while building the list, such as a missing theater or an
						// ID not in Movies, is swallowed and leaves whatever was added so far.
						ShowbizMovie m = ShowbizSettings.Instance.Movies[dt.ID];
						if (m != null && m.ID.Equals(lastID) == false)
						{
							this.Items.Add(m);
							lastID = m.ID;
						}
					}
				}
				catch
				{
				}
				// Sorting happens after de-duplication, so the adjacency rule above depends on the
				// ShowDates order, not on names.
				if (this.Items.Count > 0)
					this.Items.Sort(SortMoviesByName);
			}
		}
		private ShowbizTheater _Theater;

		public TheaterDetailHandler() { }

		private static int SortMoviesByName(ShowbizMovie movie1, ShowbizMovie movie2)
		{
			return movie1.Name.CompareTo(movie2.Name);
		}

		#region ISupportRenderedList Members

		List<ShowbizMovie> Items = new List<ShowbizMovie>();

		public int GetSelectedIndex()
		{
			return this.Index;
		}

		public object GetSelectedItem()
		{
			// Returns null when the list is empty, since Index stays 0 with no items.
			if (this.Index < this.Items.Count)
				return this.Items[this.Index];
			return null;
		}

		public int GetNumItems()
		{
			return this.Items.Count;
		}

		public int GetItemSize()
		{
			return Configuration.ScaleY(14);
		}

		public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
		{
			ShowbizMovie m = this.Items[ndx];
			if (m != null)
			{
				// Shifting the rectangle also moves the selection shading 2 pixels right, not just
				// the text.
				rc.X += 2;
				if (ndx == this.Index)
				{
					if (controlHasFocus == true)
						g.FillRectangle(Constants.ShadingBrush, rc);
					else
						g.FillRectangle(Constants.InactiveShadingBrush, rc);
				}
				g.DrawString(m.Name, Constants.FontNormal, Constants.BlackBrush, rc);
			}
		}

		public void MouseDown(object sender, MouseEventArgs e)
		{
			// Row from tap height; with 14-unit rows, Y = 30 gives row 2. Taps past the last row
			// leave the selection unchanged.
			int newNdx = e.Y / this.GetItemSize();
			if (newNdx >= this.GetNumItems())
				return;

			if (newNdx != this.Index)
			{
				this.Index = newNdx;
			}
		}

		#endregion
		
		#region ISupportTabbing Members

		public bool MoveDown()
		{
			//Return false if you have reached the last item.
			//This will cause the control to lose its focus.
			//Return true if you have not reached the last item.
			//This will cause the control to scroll.
			if (this.Index < this.GetNumItems() - 1)
			{
				this.Index++;
				return true;
			}
			return false;
		}

		public bool MoveUp()
		{
			//Return false if you have reached the first item.
			//This will cause the control to lose its focus.
			//Return true if you have not reached the first item.
			//This will cause the control to scroll.
			if (this.Index > 0)
			{
				this.Index--;
				return true;
			}
			return false;
		}

		public bool MoveLeft(bool bRocker) { return false; }

		public bool MoveRight(bool bRocker) { return false; }

		public bool Action() { return false; }

		public bool SetFocus() { return false; }
		public bool LoseFocus() { return false; }

		public bool HandleKey(KeyEventArgs e) { return false; }

		#endregion
	}
}
