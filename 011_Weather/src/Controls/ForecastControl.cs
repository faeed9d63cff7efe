/*
 * Shows a location's weather as a grid of cells (current conditions plus forecasts, or marine
 * forecasts) and handles selection by touch and by keys. The LocationItem setter rebuilds Items
 * from the location's caches. OnPaint draws everything into an off-screen buffer, choosing the
 * grid layout from screen height, and records each cell's rectangle on its ForecastGridItem.
 * HitTarget uses those rectangles for taps. The Move methods shift Index, where -1 stands for the
 * alerts banner. Action raises ForecastItemSelected with the selected item and index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using RalleNix.Data;
using RalleNix.Miscellaneous;

namespace Weather.Controls
{
	/// <summary>
	/// Summary description for ForecastControl.
	/// </summary>
	public class ForecastControl : System.Windows.Forms.UserControl, RalleNix.Interfaces.ISupportTabbing
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Index is reset to 0 only when Compare reports a different location, so refreshing the
		/// same location keeps the selection. Current conditions go in first and only when not in
		/// marine mode. Forecast cache entries are then filtered by type: marine items in marine
		/// mode, plain forecast items otherwise. Each kept entry is wrapped in a new instance built
		/// from the cached one.
		/// </summary>
		public LocationItem		LocationItem { get { return location; } set { bool newLocation = !location.Compare(value); location = value; Items.Clear(); if(newLocation) Index = 0; IEnumerator ie = null; if(! DisplayMarineForecast) { ie = location.GetEnumerator(LocationItem.CacheTypeEnum.CurrentLocCache); if(ie != null && ie.MoveNext()) { ForecastGridItem fgi = new ForecastGridItem(); fgi.rItem = new WeaCurrentLocation((WeaCurrentLocation)ie.Current); Items.Add(fgi); } } ie = location.GetEnumerator(LocationItem.CacheTypeEnum.ForecastItemsCache); if(ie != null) while(ie.MoveNext()) { if(DisplayMarineForecast) { WeaMarineForecastItem wmi = ie.Current as WeaMarineForecastItem; if(wmi != null) { ForecastGridItem fgi = new ForecastGridItem(); fgi.rItem = new WeaMarineForecastItem(wmi); Items.Add(fgi); } } else { WeaForecastItem wi = ie.Current as WeaForecastItem; if(wi != null) { ForecastGridItem fgi = new ForecastGridItem(); fgi.rItem = new WeaForecastItem(wi); Items.Add(fgi); } } } } }
		private LocationItem	location = new LocationItem();

		/// <summary>
		/// Grid order matters: position 0 holds current conditions, when cached, unless marine mode
		/// is on.
		/// </summary>
		private List<ForecastGridItem> Items = new List<ForecastGridItem>();							// Clear these items each time the location is changed...

		/// <summary>
		/// Static, so every instance shares one set of loaded images, keyed by resource path; each
		/// image is loaded at most once per path.
		/// </summary>
		private static Dictionary<String, Image> weaImages = new Dictionary<String, Image>();			// images used during painting...

		/// <summary>
		/// Off-screen buffer that OnPaint draws into before copying it to the screen; OnResize
		/// recreates it at the client size.
		/// </summary>
		private DBGraphics memGraphics = new DBGraphics();
		/// <summary>
		/// -1 selects the alerts banner; 0 and up select Items by position in the grid.
		/// </summary>
		private int Index;
		/// <summary>
		/// Area of the alerts banner from the last paint, or Empty when no banner was drawn; the
		/// mouse handlers test taps against it.
		/// </summary>
		private Rectangle rcAlerts = Rectangle.Empty;
		private bool ControlHasFocus;

		public bool DisplayMarineForecast;

		private enum DisplayMode { Mode_2x4, Mode_4x2 };
		/// <summary>
		/// Reassigned on every paint from the screen height; the Move methods read it to know how
		/// many cells make up a row.
		/// </summary>
		private DisplayMode Mode = DisplayMode.Mode_4x2;
		/// <summary>
		/// Client size the buffer was last built for, so an unchanged size skips rebuilding it.
		/// </summary>
		private Size thisSize = new Size(0, 0);

		public ForecastControl()
		{
			// This call is required by the Windows.Forms Form Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The buffer is released whether or not disposing is true, and the field is nulled so
			// a second call does nothing.
			if(memGraphics != null)
			{
				memGraphics.Dispose();
				memGraphics = null;
			}

			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// ForecastControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Name = "ForecastControl";
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ForecastControl_MouseDown);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ForecastControl_MouseUp);
			this.ResumeLayout(false);

		}
		#endregion

		#region Events & Delegates
		/// <summary>
		/// Raised when a forecast item is selected.
		/// </summary>
		public event ForecastItemSelected ForecastItemSelected;

		/// <summary>
		/// Raises the ForecastItemSelected event.
		/// </summary>
		/// <param name="e">This is the ForecastEventArgs object that contains event information</param>
		public virtual void OnForecastItemSelected(ForecastEventArgs e)
		{
			if(ForecastItemSelected != null)
			{
				ForecastItemSelected(this, e);
			}
		}
		#endregion

		/// <summary>
		/// The banner is chosen as the start only when the location has alerts; otherwise the first
		/// cell is.
		/// </summary>
		public void SetSelectedIndexToStart()
		{
			if(location.AlertsAvailable)
				Index = -1;
			else
				Index = 0;
			Invalidate();
		}

		/// <summary>
		/// With an empty Items list this gives -1, the banner position.
		/// </summary>
		public void SetSelectedIndexToEnd()
		{
			Index = Items.Count - 1;
			Invalidate();
		}

		protected override void OnResize(EventArgs e)
		{
			Rectangle rcClient = ClientRectangle;
			if(rcClient.IsEmpty == false)
			{
				// The buffer is recreated only when the size really changes, which avoids
				// reallocating on repeated resize events of the same size.
				if(thisSize.Equals(ClientRectangle.Size) == false)
				{
					Graphics gx = CreateGraphics();
					memGraphics.CreateDoubleBuffer(gx, ClientRectangle.Width, ClientRectangle.Height);
					thisSize = ClientRectangle.Size;

					gx.Dispose();
				}
			}
		}

		/// <summary>
		/// Left empty so the default erase does not run; OnPaint fills the whole client area
		/// itself, which avoids flicker.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics gx = memGraphics.g;

			gx.FillRectangle(Constants.WhiteBrush, 0, 0, ClientRectangle.Width, ClientRectangle.Height);

			Rectangle rcAdjusted = ClientRectangle;

			// Reset on each paint so that a banner from a previous location cannot keep catching
			// taps.
			rcAlerts = Rectangle.Empty;

			if(location.AlertsAvailable)
			{
				StringFormat sf = new StringFormat();

				// The banner takes the top 20 pixels, and the grid area below it shrinks by the
				// same amount.
				rcAlerts = ClientRectangle;
				rcAlerts.Height = 20;
				rcAdjusted.Y += rcAlerts.Height;
				rcAdjusted.Height -= rcAlerts.Height;
				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Center;
				if(Index == -1) 
				{
					// display a hightlight if selected...
					if(ControlHasFocus)
						gx.FillRectangle(Constants.ShadingBrush, rcAlerts);
					else
						gx.FillRectangle(Constants.InactiveShadingBrush, rcAlerts);
				}
				
				gx.DrawString(Weather.Data.Strings.SpecialMessage, Constants.FontBold, Constants.RedBrush, rcAlerts, sf);
				gx.DrawLine(Constants.SeparatorLinePen, 0, rcAlerts.Bottom - 1, rcAlerts.Right, rcAlerts.Bottom - 1);
			}

			// Screens up to 240 pixels tall get 4 columns by 2 rows, and screens of 241 to 320 get
			// 2 columns by 4 rows. On taller screens neither branch runs, so Mode keeps its last
			// value and only the background and banner are drawn.
			if(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height <= 240)		// force Q,QW to 4x2
			{
				Mode = DisplayMode.Mode_4x2;
				Render_4x2(gx, rcAdjusted);
			}
			else if(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height <= 320)
			{
				Mode = DisplayMode.Mode_2x4;
				Render_2x4(gx, rcAdjusted);
			}

			// Copies the finished buffer to the screen in one step.
			memGraphics.Render(e.Graphics);
		}

		private void Render_4x2(Graphics g, Rectangle rc)
		{
			// Example: a 240 by 200 grid area gives 60 by 100 cells, with dividers at x = 60, 120,
			// 180 and y = 100 from the grid top.
			int width = rc.Width / 4;
			int height = rc.Height / 2;

			RenderGridItems(g, rc, width, height);

			int left = rc.X + width;
			g.DrawLine(Constants.SeparatorLinePen, left, rc.Top, left, rc.Bottom);
			left += width;
			g.DrawLine(Constants.SeparatorLinePen, left, rc.Top, left, rc.Bottom);
			left += width;
			g.DrawLine(Constants.SeparatorLinePen, left, rc.Top, left, rc.Bottom);
			left += width;

			int top = rc.Y + height;
			g.DrawLine(Constants.SeparatorLinePen, 0, top, rc.Right, top);
		}

		private void Render_2x4(Graphics g, Rectangle rc)
		{
			// Example: a 240 by 280 grid area gives 120 by 70 cells, with one divider at x = 120
			// and three at y offsets 70, 140, 210.
			int width = rc.Width / 2;
			int height = rc.Height / 4;

			RenderGridItems(g, rc, width, height);

			int left = rc.X + width;
			g.DrawLine(Constants.SeparatorLinePen, left, rc.Top, left, rc.Bottom);

			int top = rc.Y + height;
			g.DrawLine(Constants.SeparatorLinePen, 0, top, rc.Right, top);
			top += height;
			g.DrawLine(Constants.SeparatorLinePen, 0, top, rc.Right, top);
			top += height;
			g.DrawLine(Constants.SeparatorLinePen, 0, top, rc.Right, top);
			top += height;
		}

		private void RenderGridItems(Graphics g, Rectangle rc, int width, int height)
		{
			// Cells are filled left to right, wrapping to the next row when the x position reaches
			// the right edge. With 60-pixel cells in a 240 area, the x values run 0, 60, 120, 180,
			// and then the next item wraps to 0 on the next row.
			Rectangle rcItem = new Rectangle(rc.Left, rc.Top, width, height);

			StringFormat sf = new StringFormat();

			for(int i = 0; i < Items.Count; i++)
			{
				ForecastGridItem fgi = Items[i];
				// Storing the cell rectangle here is what lets HitTarget map taps to items; until
				// the first paint every rectangle is Empty.
				fgi.rcItem = rcItem;

				// show the item...
				String day = string.Empty;
				String temp_segment = string.Empty;
				String desc = string.Empty;
				String imgPath = string.Empty;

				Font f1 = Constants.FontBold;
				Font f2 = Constants.FontNormal;
				Font f3 = Constants.FontNormal;

				if(Index == i)
				{
					// display a hightlight if selected...
					if(ControlHasFocus)
						g.FillRectangle(Constants.ShadingBrush, rcItem);
					else
						g.FillRectangle(Constants.InactiveShadingBrush, rcItem);
				}

				if(DisplayMarineForecast)
				{
					WeaMarineForecastItem mfi = fgi.rItem as WeaMarineForecastItem;
					if(mfi != null)
					{
						day = mfi.DayOfWeek;
						temp_segment = mfi.DaySegment;
						desc = mfi.WindDescription;
						// Marine cells use a wave picture chosen by the item's WaveImage value and
						// show the day segment in bold where other cells show the temperature.
						imgPath = string.Format("ExpressResources.Weather.lg_marine_{0}.png", mfi.WaveImage);
						f2 = Constants.FontBold;
					}
				}
				else
				{
					if(fgi.rItem is WeaCurrentLocation)
					{	// current conditions...
						WeaCurrentLocation wi = fgi.rItem as WeaCurrentLocation;
						if(wi != null)
						{
							day = Weather.Data.Strings.Current;
							// Current conditions show one temperature, while the forecast branch
							// below shows high/low; both append the C or F unit.
							temp_segment = wi.Temperature + (wi.UsesMetric ? " C" : " F");
							desc = wi.Description;
							if(wi.Image != 0)
								imgPath = string.Format("ExpressResources.Weather.lg_{0}.png", wi.Image);
							else
								imgPath = string.Format("ExpressResources.Weather.lg_no_report.png", wi.Image);
						}
					}
					else
					{	// forecasts...
						WeaForecastItem wi = fgi.rItem as WeaForecastItem;
						if(wi != null)
						{
							day = wi.DayOfWeek;
							temp_segment = wi.HighTemp + "/" + wi.LowTemp + (wi.UsesMetric ? " C" : " F");
							desc = wi.Description;
							if(wi.Image != 0)
								imgPath = string.Format("ExpressResources.Weather.lg_{0}.png", wi.Image);
							else
								imgPath = string.Format("ExpressResources.Weather.lg_no_report.png", wi.Image);
						}
					}
				}

				Rectangle rc1 = rcItem;
				Rectangle rc2 = rcItem;

				int imgWidth = 0;

				// image...
				try
				{
					if(imgPath != string.Empty)
					{
						Image img = null;
						// Images come from the shared cache when present; otherwise they are
						// loaded and stored for the next paint.
						if(weaImages.ContainsKey(imgPath))
						{
							img = weaImages[imgPath];
						}
						else
						{
							img = Utility.LoadImage(imgPath);
							weaImages[imgPath] = img;
						}

						imgWidth = img.Width;

						if(Mode == DisplayMode.Mode_4x2)
						{
							// In 4x2 mode the image is centred in the cell below the day line; for
							// example, a 60-pixel cell and a 40-pixel image put the image at cell
							// x + 10. In 2x4 mode it sits 4 pixels in from the left edge, roughly
							// centred vertically.
							rc2.X = rcItem.X + rcItem.Width / 2 - imgWidth / 2;
							rc2.Y += Constants.FontBoldHeight;
						}
						else
						{
							rc2.X += 4;
							rc2.Y += (rcItem.Height - Constants.FontBoldHeight) / 2 - img.Height / 2;
						}

						g.DrawImage(img, rc2.X, rc2.Y);
						rc2.Height = img.Height;
					}
				}
				catch
				{
				}

				// The format is reset for every cell because the description branch can switch
				// Alignment to Near, and that must not carry over to the next cell.
				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Near;
				sf.FormatFlags = StringFormatFlags.NoWrap;

				if(day != string.Empty)
				{
					// In 2x4 mode the text column starts to the right of the image, using the
					// width measured above.
					if(Mode == DisplayMode.Mode_2x4)
					{
						rc1.Y += 5;
						rc1.X += imgWidth;
						rc1.Width -= imgWidth;
					}

					// The order of these replacements matters: Wednesday becomes "Wed." and
					// Saturday becomes "Sat." before the general "day" rule turns Monday into
					// "Mon.". Running the "day" rule first would give "Wednes." and "Satur.".
					day = day.Replace("nesday", ".");
					day = day.Replace("urday", ".");
					day = day.Replace("day", ".");
	
					g.DrawString(day, f1, Constants.BlackBrush, rc1, sf);

					rc1.Y += Constants.FontBoldHeight + 2;
				}

				if(temp_segment != string.Empty)
				{
					// In 4x2 mode the temperature sits on the cell's bottom line. In 2x4 mode it
					// stays in the text column just below the day.
					if(Mode == DisplayMode.Mode_4x2)
					{
						rc1 = rcItem;
						rc1.Y = rcItem.Bottom - Constants.FontBoldHeight;
						rc1.Height = Constants.FontBoldHeight;
					}

					g.DrawString(temp_segment, f2, Constants.BlackBrush, rc1, sf);
				}

				// Descriptions appear only in 2x4 mode, on the cell's bottom line and limited to
				// the first wrapped line.
				if(desc != string.Empty && Mode == DisplayMode.Mode_2x4)
				{
					rc1 = rcItem;
					rc1.Y = rcItem.Bottom - Constants.FontBoldHeight;
					rc1.Height = Constants.FontBoldHeight;

					desc = Utility.SegmentStringAcrossLines(g, f3, desc, rc1.Width)[0];
					SizeF sizeText = g.MeasureString(desc, f3);

					// If that line still fills the width, it is inset by 4 pixels, left-aligned
					// and cut with an ellipsis.
					if((int)sizeText.Width >= rc1.Width - 1)
					{
						rc1.X += 4;
						rc1.Width -= 4;

						desc = AdjustDescText(g, f3, desc, rc1.Width - 1);

						sf.Alignment = StringAlignment.Near;
					}
				
					g.DrawString(desc, f3, Constants.BlackBrush, rc1, sf);
				}

				rcItem.X += width;
				if(rcItem.X >= rc.Right)
				{
					rcItem.X = rc.Left;
					rcItem.Y += height;
				}
			}
		}
	
		/// <summary>
		/// Characters are removed one at a time until the text measures narrower than width. Then
		/// two more are dropped and "..." is appended; for example, if "Partly Clo" is the first
		/// length that fits, the result is "Partly C...".
		/// </summary>
		private string AdjustDescText(Graphics g, Font font, String text, int width)
		{
			SizeF sizeText = g.MeasureString(text, font);

			while((int)sizeText.Width >= width)
			{
				text = text.Substring(0, text.Length - 1);
				sizeText = g.MeasureString(text, font);
			}

			text = text.Substring(0, text.Length - 2) + "...";
			return text;
		}

		private void ForecastControl_MouseDown(object sender, MouseEventArgs e)
		{
			// The press selects whatever is under it; the banner's index is -1. A press that
			// misses both keeps the selection.
			int hit = HitTarget(new Point(e.X,e.Y));
			// When hit is -1 and the press is inside the banner, Index becomes -1, which selects
			// the banner.
			if(hit == -1 && !rcAlerts.Contains(e.X, e.Y))
				return;
			Index = hit;
			Invalidate();
		}

		private void ForecastControl_MouseUp(object sender, MouseEventArgs e)
		{
			int newIndex = HitTarget(new Point(e.X,e.Y));
			// Action runs only when the release lands on the same target as the press, either a
			// cell or the banner; releasing on empty space while the banner is selected does
			// nothing.
			if(Index == newIndex && (newIndex != -1 || rcAlerts.Contains(e.X, e.Y)))
				Action();
		}

		/// <summary>
		/// Returns the position of the first item whose last painted cell contains the point, or -1
		/// when none does.
		/// </summary>
		private int HitTarget(Point pt)
		{
			int hit = -1;

			int index = 0;
			foreach(ForecastGridItem fgi in Items)
			{
				if(fgi.rcItem.Contains(pt))
				{
					hit = index;
					break;
				}
				index++;
			}

			return hit;
		}

		public bool MoveDown()
		{
			bool bUpdate = false;
			
			// In 4x2 mode a row holds 4 cells, so moving down adds 4 and works only from the top
			// row (0 to 3). From the banner, the selection goes to cell 0.
			if(Mode == DisplayMode.Mode_4x2)
			{
				if(Index == -1)
				{
					Index = 0;
					bUpdate = true;
				}
				else
				{
					if(Index < 4)
					{
						Index += 4;
						bUpdate = true;
					}
				}
			}
			else if(Mode == DisplayMode.Mode_2x4)
			{
				if(Index == -1)
				{
					Index = 0;
					bUpdate = true;
				}
				else
				{
					// In 2x4 mode a row holds 2 cells, so down adds 2 from any index below 6, the
					// start of the last row.
					if(Index < 6)
					{
						Index += 2;
						bUpdate = true;
					}
				}
			}

			if(bUpdate)
				Invalidate();

			// False means the selection could not move further down.
			return bUpdate;
		}

		public bool MoveUp()
		{
			bool bUpdate = false;

			if(Mode == DisplayMode.Mode_4x2)
			{
				// From the top row the selection moves up to the banner only when alerts exist;
				// otherwise it stays put and false is returned.
				if(Index > 3)
				{
					Index -= 4;
					bUpdate = true;
				}
				else if(location.AlertsAvailable)
				{
					if(Index != -1)
					{
						Index = -1;
						bUpdate = true;
					}
				}
			}
			else if(Mode == DisplayMode.Mode_2x4)
			{
				if(Index > 1)
				{
					Index -= 2;
					bUpdate = true;
				}
				else if(location.AlertsAvailable)
				{
					if(Index != -1)
					{
						Index = -1;
						bUpdate = true;
					}
				}
			}

			if(bUpdate)
				Invalidate();

			return bUpdate;
		}
		
		public bool MoveLeft(bool bRocker)
		{
			bool bUpdate = false;

			// With alerts, moving left from cell 0 reaches the banner (-1); without alerts, cell 0
			// is the stop. For example, with no alerts, Index 1 moves to 0, and Index 0 stays.
			int first = location.AlertsAvailable ? 0 : 1;
			if(Index >= first)
			{
				Index--;
				bUpdate = true;
			}

			if(bUpdate)
			{
				this.Invalidate();
			}

			return bUpdate;
		}

		public bool MoveRight(bool bRocker)
		{
			bool bUpdate = false;

			// Index moves right up to 7, which is checked against that fixed count and not against
			// Items.Count.
			if(Index < 7)			// show current location plus 7 forecasts (8 total items)			
			{
				Index++;
				bUpdate = true;
			}

			if(bUpdate)
			{
				this.Invalidate();
			}

			return bUpdate;
		}

		public bool Action()
		{
			if(Index >= 0 && Index < Items.Count)
			{
				// Raises the event with the item object and its grid position.
				OnForecastItemSelected(new ForecastEventArgs(Items[Index].rItem, Index));

				return true;
			}
			else if(Index == -1)
			{
				// The banner selection is reported with a null item and index -1.
				OnForecastItemSelected(new ForecastEventArgs(null, Index));

				return true;
			}

			return false;
		}

		public bool SetFocus()
		{
			// Focus only decides which shading brush the selection uses, so a repaint is
			// requested.
			ControlHasFocus = true;

			Invalidate();

			return true;
		}

		public bool LoseFocus()
		{
			ControlHasFocus = false;

			Invalidate();

			return true;
		}

		public bool HandleKey(KeyEventArgs e)
		{
			return false; // not implemented
		}
	}

	public class ForecastEventArgs : System.EventArgs
	{
		/// <summary>
		/// Null when the banner was selected. Otherwise it is a WeaCurrentLocation, WeaForecastItem
		/// or WeaMarineForecastItem taken from the grid.
		/// </summary>
		public Object Item = null;
		public int SelectedIndex;

		public ForecastEventArgs(object item, int selectedIndex)
		{
			Item = item;
			SelectedIndex = selectedIndex;
		}
	}

	/// <summary>
	/// Pairs one displayed weather object with the cell rectangle it occupied in the most recent
	/// paint.
	/// </summary>
	class ForecastGridItem
	{
		public object rItem = null;
		public Rectangle rcItem = Rectangle.Empty;
	}
}
