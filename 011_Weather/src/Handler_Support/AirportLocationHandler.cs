/*
 * Draws a location's current-conditions entries as a list of tall rows and tracks which row is
 * selected. Setting Location rebuilds Items from the location's current-conditions cache and
 * resets the selection to 0. DrawItem renders one row, with the condition image on the left, the
 * wrapped name in bold, and one line per available reading. GetItemSize sets the row height, and
 * MouseDown and the Move methods keep Index within the items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using RalleNix.Data;
using RalleNix.Miscellaneous;

namespace Weather.Handler_Support
{
	public class AirportLocationHandler : RalleNix.Interfaces.ISupportRenderedList, RalleNix.Interfaces.ISupportTabbing
	{
		public LocationItem Location {	set { location = value; Items.Clear(); Index = 0;
				IEnumerator ie = location.GetEnumerator(LocationItem.CacheTypeEnum.CurrentLocCache);
				if(ie != null)
				{
					while (ie.MoveNext())
					{
						// Each cached entry is added as a new instance built from the cached one.
						WeaCurrentLocation wi = new WeaCurrentLocation((WeaCurrentLocation)ie.Current);
						if(wi != null)
						{
							Items.Add(wi);
						}
					}
				}
			}
		}
		private LocationItem location = new LocationItem();

		private List<WeaCurrentLocation> Items = new List<WeaCurrentLocation>();			// cached off Location Items

		private int Index;	

		public AirportLocationHandler()
		{
		}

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
			return Items.Count;
		}

		public int GetItemSize()
		{
			int sz = 0;

			// The first setting uses shorter rows because DrawItem then packs two readings per
			// line; the value is scaled by Configuration.ScaleY.
			if(Configuration.UseMotoQLogic)
				sz = 140;
			else
				sz = 165;

			return Configuration.ScaleY(sz);
		}

		public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
		{
			WeaCurrentLocation wi = Items[ndx];
			if(wi == null)
				return;

			Font f1 = new Font("Arial", 9, FontStyle.Bold);
			Font f2 = Constants.FontNormal;

			// Stays zero-sized when no image is drawn, so the text column then starts at x = 10.
			Rectangle destImageRectangle = new Rectangle(0, 0, 0, 0);
			Image img = null;

			try
			{
				// get and draw the image...
				String imgPath = string.Empty;
				if(wi.Image != 0)
					imgPath = string.Format("ExpressResources.Weather.lg_{0}.png", wi.Image);
				else
					imgPath = string.Format("ExpressResources.Weather.lg_no_report.png", wi.Image);
				// Unlike the grid control, nothing is cached here: the image is loaded on every
				// draw and disposed right after drawing. Load failures are swallowed, and the row
				// is then drawn without a picture.
				img = Utility.LoadImage(imgPath);
			}
			catch
			{
			}

			if(img != null)
			{
				ImageAttributes ia = new ImageAttributes();
				// Pixels of this exact colour are treated as transparent when the image is drawn.
				ia.SetColorKey(Color.FromArgb(255, 0, 255), Color.FromArgb(255, 0, 255));
				destImageRectangle = new Rectangle(2, rc.Top + 10, img.Width, img.Height);
				g.DrawImage(img, destImageRectangle, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, ia);
				img.Dispose();
			}

			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Near;

			List<String> allButFirstLine = new List<String>();

			// The name is wrapped to the width right of the image, for example rc.Width minus
			// (image right edge + 10).
			List<String> segLines = Utility.SegmentStringAcrossLines(g, f1, wi.Name, rc.Width - (destImageRectangle.Right + 10));

			allButFirstLine.Add(string.Format("{0}", wi.Description));

			if(Configuration.UseMotoQLogic)
			{
				String origLine = String.Empty;

				// A value of "*" marks a missing reading, and that line or part of a line is left
				// out. In this branch, temperature and humidity share one line, joined by ", "
				// only when both are present.
				if(wi.Temperature != "*")
					origLine += string.Format(Data.Strings.TempFormat, wi.Temperature, wi.UsesMetric ? "C" : "F");
				if(wi.Humidity != "*")
				{
					if(origLine != string.Empty)
						origLine += ", ";
					origLine += string.Format(Data.Strings.HumidityFormat, wi.Humidity);
				}
				if(origLine != string.Empty)
					allButFirstLine.Add(origLine);
			}
			else
			{
				if(wi.Temperature != "*")
					allButFirstLine.Add(string.Format(Data.Strings.TempFormat, wi.Temperature, wi.UsesMetric ? "C" : "F"));
				if(wi.Humidity != "*")
					allButFirstLine.Add(string.Format(Data.Strings.HumidityFormat, wi.Humidity));
			}

			if(Configuration.UseMotoQLogic)
			{
				String midLine = String.Empty;
				// Comfort level and wind are paired onto one line in the same way.
				if(wi.ComfortLevel != "*")
					midLine = string.Format(Data.Strings.ComfortFormat, wi.ComfortLevel, wi.UsesMetric ? "C" : "F");
				if(wi.WindSpeed != "*")
				{
					if(midLine != string.Empty)
						midLine += ", ";
					midLine += string.Format(Data.Strings.WindFormat, wi.WindSpeed, wi.UsesMetric ? "kph" : "mph", wi.WindDirection);
				}
				if(midLine != string.Empty)
					allButFirstLine.Add(midLine);
			}
			else
			{
				if(wi.ComfortLevel != "*")
					allButFirstLine.Add(string.Format(Data.Strings.ComfortFormat, wi.ComfortLevel, wi.UsesMetric ? "C" : "F"));
				if(wi.WindSpeed != "*")
					allButFirstLine.Add(string.Format(Data.Strings.WindFormat, wi.WindSpeed, wi.UsesMetric ? "kph" : "mph", wi.WindDirection));
			}

			if(wi.DewPoint != "*")
				allButFirstLine.Add(string.Format(Data.Strings.DewPointFormat, wi.DewPoint, wi.UsesMetric ? "C" : "F"));
			if(wi.Visibility != "*")
				allButFirstLine.Add(string.Format(Data.Strings.VisibilityFormat, wi.Visibility, wi.UsesMetric ? "km" : "mi"));
			if(wi.BarometricPressure != "*")
				allButFirstLine.Add(string.Format(Data.Strings.PressureFormat, wi.BarometricPressure, wi.UsesMetric ? "cm" : "in", wi.BarometricTendency));

			int line = 0;
			// The height starts at 0 so that the first row of text, placed at rcItem.Bottom,
			// begins at rc.Top + 5. Each later row starts at the previous one's bottom.
			Rectangle rcItem = new Rectangle(destImageRectangle.Right + 10, rc.Top + 5, rc.Width - (destImageRectangle.Right + 10), 0);

			foreach(String s in segLines)
			{
				rcItem = new Rectangle(rcItem.Left, rcItem.Bottom, rcItem.Width, Constants.FontBoldHeight);
				g.DrawString(s, f1, Constants.BlackBrush, rcItem);
				line++;
			}

			line = 0;
			foreach(String s in allButFirstLine)
			{
				rcItem = new Rectangle(rcItem.Left, rcItem.Bottom, rcItem.Width, Constants.FontBoldHeight);
				g.DrawString(s, f2, Constants.BlackBrush, rcItem);
				line++;
			}
			
			g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);

			f1.Dispose();
		}

		public void MouseDown(object sender, MouseEventArgs e)
		{
			// Maps the tap to a row by integer division; for example, with 165-pixel rows a tap at
			// y = 200 selects row 1. Taps below the last row are ignored.
			int ndx = e.Y / GetItemSize();

			if(ndx >= GetNumItems())
				return;

			if(ndx != Index)
				Index = ndx;
		}

		public bool MoveDown()
		{
			// Stops at the last row and returns false there; with no items, nothing moves.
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
			throw new Exception("The method or operation is not implemented.");
		}

		public bool LoseFocus()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public bool HandleKey(KeyEventArgs e)
		{
			return false;	// not implemented
		}
	}
}
