/*
 * Draws and navigates a single-selection list of airports, showing either the departure or the
 * arrival set: whenever FromAirports is non-empty it is the list in use, otherwise ToAirports.
 * Assigning either list measures each "Name (Code)" label in the bold font against the screen
 * width less 8 pixels and sets ItemHeight for the tallest label, so all rows share one height.
 * Index holds the selection; MouseDown, MoveUp and MoveDown change it, and DrawItem shades that
 * row.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using RalleNix.Forms;
using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;
using Travel.Forms;

namespace Travel.Handler_Support
{
	// Renders the list of airports to the screen
	class FlightAirportListHandler : ISupportRenderedList, ISupportTabbing
	{
		/// <summary>
		/// Largest number of lines any label needs, taken over every list assigned to this handler.
		/// </summary>
		protected int			MaxItemLines;
		/// <summary>
		/// Row height before scaling; GetItemSize applies Configuration.ScaleY to it.
		/// </summary>
		protected int			ItemHeight = 16;
		protected int			Index = 0;

        public MainForm.ViewTypes NextView = MainForm.ViewTypes.PageOne;

        private List<AirportItem> _FromAirports;
        public List<AirportItem> FromAirports
        {
            set
            {
                _FromAirports = value;

                // The temporary control only supplies a Graphics for measuring text.
                using (Control c = new Control())
                {
                    Graphics g = c.CreateGraphics();
                    foreach (AirportItem item in _FromAirports)
                    {
                        int lines = Utility.CalcLinesRequiredForString(g, Constants.FontBold, string.Format("{0} ({1})", item.Name, item.Code), Screen.PrimaryScreen.Bounds.Width - 8);
                        MaxItemLines = Math.Max(MaxItemLines, lines);
                    }
                    // Example: a bold height of 14 and labels needing at most 2 lines give 14 * 2
                    // + 4 = 32.
                    ItemHeight = (Constants.FontBoldHeight * MaxItemLines) + 4;
                    g.Dispose();
                }
            }
            get
            {
                return _FromAirports;
            }
        }

        private List<AirportItem> _ToAirports;
        public List<AirportItem> ToAirports
        {
            set
            {
                _ToAirports = value;

                using (Control c = new Control())
                {
                    Graphics g = c.CreateGraphics();
                    foreach (AirportItem item in _ToAirports)
                    {
                        int lines = Utility.CalcLinesRequiredForString(g, Constants.FontBold, string.Format("{0} ({1})", item.Name, item.Code), Screen.PrimaryScreen.Bounds.Width - 8);
                        MaxItemLines = Math.Max(MaxItemLines, lines);
                    }
                    ItemHeight = (Constants.FontBoldHeight * MaxItemLines) + 4;
                    g.Dispose();
                }
            }
            get
            {
                return _ToAirports;
            }
        }

		// ISupportRenderedList members
		public int GetSelectedIndex()
		{
			return Index;
		}

		public object GetSelectedItem()
		{
			// An index outside the active list yields null instead of an item.
			if (Index < 0 || Index >= GetNumItems())
				return null;

            // Uses the same choice of list as GetNumItems, so Index always refers to the list
            // being counted.
            if (FromAirports != null && FromAirports.Count > 0)
                return FromAirports[Index];
            else
                return ToAirports[Index];
		}

		public int GetNumItems()
		{
            if (FromAirports != null && FromAirports.Count > 0)
                return FromAirports.Count;
            if (ToAirports != null)
                return ToAirports.Count;
            return 0;
		}

		public int GetItemSize()
		{
			// MouseDown divides by this same scaled size, so hit-testing matches the drawn rows.
			return Configuration.ScaleY(ItemHeight);
		}

		public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
		{
			// Shading comes before the range check, so a selected row past the end is still
			// shaded.
			if (ndx == Index)
			{
				if (controlHasFocus)
					g.FillRectangle(Constants.ShadingBrush, rc);
				else
					g.FillRectangle(Constants.InactiveShadingBrush, rc);
			}

			// Do not attempt to draw any list items which do not exist
			if (ndx >= GetNumItems())
				return;

            AirportItem item = null;

            if (FromAirports != null && FromAirports.Count > 0)
                item = FromAirports[ndx];
            else if (ToAirports != null)
                item = ToAirports[ndx];
            if (item == null)
                return;

			// Modify the rectangle to represent where the text is to be rendered
			rc.X += 2;
			// Insets the text by 2 pixels on each side.
			rc.Width -= 4;

			// Display the name and code of the airport in the list
			g.DrawString(string.Format("{0} ({1})", item.Name, item.Code), Constants.FontBold,
				Constants.BlackBrush, rc);
		}

		public void MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Example: with a row size of 32, a tap at Y = 70 gives 70 / 32 = row 2.
			int	ndx = e.Y / GetItemSize();

			// A tap below the last row leaves the selection unchanged.
			if (ndx >= GetNumItems())
				return;
			
			if (ndx != Index)
                Index = ndx;
		}
		// End of ISupportRenderedList members

		// ISupportTabbing members
		public bool MoveDown()
		{
			// The selection stops at the last row; false tells the caller nothing moved.
			if (Index < (GetNumItems()-1))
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
			throw new Exception("The method or operation is not implemented.");
		}

		public bool LoseFocus()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public bool HandleKey(System.Windows.Forms.KeyEventArgs e)
		{
			return false;
		}
		// End of ISupportTabbing members
	}
}
