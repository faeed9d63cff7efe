/*
 * Draws one leg of a flight itinerary as a scrollable, hand-painted panel: an arrow header for
 * stepping between legs, then carrier and equipment, times and cities, and live status rows when
 * ShowStatus is set. Setting Flight picks the starting leg from the current time. Clicks on the
 * painted arrows, or MoveLeft and MoveRight, change Leg and then either repaint or call
 * UpdateStatus. UpdateStatus runs a FlightStatusProxyServer behind a ProxyServerProgressControl;
 * while that control exists, leg changes and new requests are ignored, and the completion callback
 * removes it, processes the response and repaints. OnPaint sizes a hidden 1-pixel panel to the
 * drawn height so AutoScroll gets a scroll range, and MoveUp and MoveDown page through that range.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Resources;
using System.Windows.Forms;

using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;
using RalleNix.Server;
using Travel.Data;

namespace Travel.Controls
{
	public class FlightInfoControl : System.Windows.Forms.UserControl, ISupportTabbing
	{
		#region Data Members

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Non-null exactly while a status request is running. OnMouseUp, MoveLeft, MoveRight and
		/// UpdateStatus check it to block leg changes and second requests, and the completion
		/// callback sets it back to null.
		/// </summary>
		private ProxyServerProgressControl ProxyControl = null;
		/// <summary>
		/// Its height is set to the painted content height at the end of OnPaint, which is what
		/// gives AutoScroll a range for content that is drawn by hand.
		/// </summary>
		private Panel hiddenPanel = new Panel();
		// Double Buffer support code
		private DBGraphics memGraphics = new DBGraphics();


		// Controls will want to access the form that parents them
		public Form ParentForm = null;

		/// <summary>
		/// Hit areas for the leg arrows. PaintArrows recomputes them on every paint in scrolled
		/// client coordinates and resets them to empty when an arrow is hidden, so OnMouseUp tests
		/// against what was last drawn.
		/// </summary>
		protected Rectangle rcLeftArrow;
		protected Rectangle rcRightArrow;

		private FlightItem flight = null;

		// Which leg of the itinerary is being displayed
		public int Leg = 0;
		// Does the GUI want to display current flight status information
		public bool ShowStatus = false;

		/// <summary>
		/// Assigning resets scrolling and chooses a leg by comparing times with DateTime.Now; the
		/// setter reads the new value's ArrivalDateTime at once, so assigning null throws.
		/// </summary>
		public FlightItem Flight { 
			get { return flight; } 
			set 
			{ 
				flight = value;

				this.AutoScrollPosition = new Point(0, 0);

				Leg = 0;

				DateTime dtNow = DateTime.Now;

				// If the itinerary has arrived, default to the last leg
				if (flight.ArrivalDateTime < dtNow)
				{
					// Example: a three-leg trip whose final arrival is already past opens on Leg
					// 2.
					Leg = flight.Legs.Count - 1;
				}
					// If the itinerary has deported, default to the current leg
				else if (flight.DepartureDateTime < dtNow)
				{
					// Picks the first leg whose arrival is still ahead; if no leg qualifies, the
					// loop finds nothing and Leg stays 0.
					for (int iLeg = 0; iLeg < flight.Legs.Count; iLeg++)
					{
						if (flight.Legs[iLeg].ArrivalDateTime > dtNow)
						{
							Leg = iLeg;

							break;
						}
					}
				}
			} 
		}

		/// <summary>
		/// Pixel spacing used by all the paint code: the vertical gap after each row, the
		/// horizontal margin, and the side of each square arrow hit area.
		/// </summary>
		private const int iBorderY = 1;
		private const int iBorderX = 4;
		private const int iArrowSize = 16;
		#endregion

		public FlightInfoControl()
		{
			InitializeComponent();


			// Add panel to determine height of the control
			hiddenPanel.Location = new Point (0, 0);
			hiddenPanel.Size = new Size (1,1);
			Controls.Add(hiddenPanel);
			// With AutoScroll on, the scroll range follows hiddenPanel's bottom edge, which
			// OnPaint keeps at the content height.
			AutoScroll = true;
			AutoScrollPosition = new Point (0, 0);
		}

		#region Component Designer Support Code

		protected override void Dispose(bool disposing)
		{
			// memGraphics is released on both the disposing and finalizer paths, then nulled so a
			// second Dispose call skips it.
			if (memGraphics != null)
			{
				memGraphics.Dispose();
				memGraphics = null;
			}

			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// FlightInfoControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.Location = new System.Drawing.Point(0, 26);
			this.Name = "FlightInfoControl";
			this.Size = new System.Drawing.Size(240, 218);
			this.ResumeLayout(false);
		}
		#endregion



		#region Overridden Handlers

		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseUp (e);

			// Clicks are ignored while a status request is in flight, so Leg cannot change under
			// the pending request.
			if (ProxyControl != null)
			{
				return;
			}
			
			// make sure app is running normally
			if (rcLeftArrow.Contains(e.X, e.Y))
			{
				// Keeps Leg within 0 to Legs.Count - 1.
				if (Leg > 0)
				{
					Leg--;
				}
			}
			else if (rcRightArrow.Contains(e.X, e.Y))
			{
				if (Leg < Flight.Legs.Count - 1)
				{
					Leg++;
				}
			}
			else
			{
				// Clicks outside both arrows neither repaint nor request status.
				return;
			}

			// With status shown, UpdateStatus(false) fetches only for a leg that has no status
			// yet; otherwise it just repaints.
			if (ShowStatus)
			{
				UpdateStatus(false);
			}
			else
			{
				Invalidate();
			}
		}

		protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
		{
			// Do not paint background ... flicker removal
		}

		/// <summary>
		/// Lays the page out from top to bottom using a running iY that starts offset by
		/// AutoScrollPosition.Y (zero or negative), so scrolling shifts every row up; each row adds
		/// iLineHeight + iBorderY.
		/// </summary>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			// Standard variables
			memGraphics.CreateDoubleBuffer(e.Graphics,
				ClientRectangle.Width, ClientRectangle.Height);

			// When CanDoubleBuffer reports true, all drawing goes to memGraphics.g, which is
			// handed to Render at the end; otherwise drawing goes straight to the paint Graphics.
			Graphics g = e.Graphics;
			if (memGraphics.CanDoubleBuffer())
				g = memGraphics.g;


			// Background
			g.FillRectangle(RalleNix.Miscellaneous.Constants.WhiteBrush,
				0, 0, ClientRectangle.Width, ClientRectangle.Height);

			// Example: scrolled down 50 pixels, AutoScrollPosition.Y is -50, so the first row
			// starts at y = -49.
			int iY = iBorderY + AutoScrollPosition.Y;

			PaintArrows(g, iY);

			iY += PaintHeader(g, iY) + iBorderY;

			// Draw the current leg
			FlightLeg flight = Flight.Legs[Leg];

			// define common string formats
			StringFormat centerAlign = new StringFormat();
			centerAlign.Alignment = StringAlignment.Center;

			StringFormat nearAlign = new StringFormat();
			nearAlign.Alignment = StringAlignment.Near;

			StringFormat farAlign = new StringFormat();
			farAlign.Alignment = StringAlignment.Far;

			int iLineHeight = Constants.FontNormalHeight;

			Rectangle rcContent = this.ClientRectangle;

			rcContent.X += iBorderX;
			rcContent.Width -= iBorderX * 2;
			rcContent.Y = iY;
			string s;

			// From here on, flight is the local FlightLeg for the shown leg, not the itinerary
			// field.
			string sCarrier = flight.CarrierName;
			string sEquipment = flight.EquipmentType;

			// Equipment reported in the status replaces the scheduled type only when status is
			// shown and the reported value is not empty.
			if (ShowStatus)
			{
				if (flight.Status != null)
				{
					if (flight.Status.Equipment != String.Empty)
					{
						sEquipment = flight.Status.Equipment;
					}
				}
			}

			SizeF size = g.MeasureString(sCarrier,
				Constants.FontNormal);

			SizeF szEquipment = g.MeasureString(sEquipment,
				Constants.FontItalic);

			szEquipment.Width += iBorderX;

			// Example: a 240-pixel control gives a content width of 232. A carrier width of 100
			// and an equipment width of 60 (+4 = 64) total 100 + 64 + 4 = 168, which fits, so iX =
			// (232 - 168) / 2 = 32 and iX2 = 32 + 100 + 4 = 136. A total over 232 uses two centred
			// lines instead.
			if (size.Width + szEquipment.Width + iBorderX > rcContent.Width)
			{
				g.DrawString(sCarrier, Constants.FontNormal,
					Constants.BlackBrush, rcContent, centerAlign);
				iY += iLineHeight + iBorderY;
				rcContent.Y = iY;
				g.DrawString(sEquipment, Constants.FontItalic,
					Constants.BlackBrush, rcContent, centerAlign);
			}
			else
			{
				int iX = (rcContent.Width -
					(int)(size.Width + szEquipment.Width + iBorderX)) / 2;
				int iX2 = iX + (int)size.Width + iBorderX;
				// Carrier
				g.DrawString(sCarrier,
					Constants.FontNormal,
					Constants.BlackBrush,
					new Rectangle(iX, rcContent.Top, (int)size.Width, rcContent.Height),
					nearAlign);

				// Equipment
				g.DrawString(sEquipment,
					Constants.FontItalic,
					Constants.BlackBrush,
					new System.Drawing.Rectangle(iX2, rcContent.Top,
					(int)szEquipment.Width, rcContent.Height),
					nearAlign);
			}
			iY += iLineHeight + iBorderY;
			rcContent.Y = iY;

			// Flight times, if known
			if (flight.ArrivalDateTime >= DateTime.Now)
			{
				// An arrival at or after now shows the total flight duration.
				s = String.Format(Travel.Data.Strings.TotalFlightTimeFormat,
					FlightItem.FormatDuration(flight.Duration));
			}
			else
			{
				// A past arrival shows the landing time, using the scheduled arrival unless status
				// holds an ArrivalActual other than DateTime.MinValue.
				DateTime dtArrival = flight.ArrivalDateTime;

				if (flight.Status != null)
				{
					if (flight.Status.ArrivalActual != DateTime.MinValue)
					{
						dtArrival = flight.Status.ArrivalActual;
					}
				}

				s = String.Format(Travel.Data.Strings.LandedAtFormat, dtArrival);
			}

			g.DrawString(s,
				Constants.FontBold,
				Constants.BlackBrush, 
				rcContent, 
				centerAlign);

			iY += iLineHeight + iBorderY;
			rcContent.Y = iY;

			// Date of Travel
			s = (flight.Date.ToString("d"));

			g.DrawString(s,
				Constants.FontNormal,
				Constants.BlackBrush, 
				rcContent, 
				centerAlign);			

			iY += iLineHeight + iBorderY;
			// Extra half line of space before the From/To block.
			iY += iLineHeight / 2;
			rcContent.Y = iY;

			// From and To share one row, drawn into the same rectangle with left and right
			// alignment.
			g.DrawString(RalleNix.Data.SharedStrings.From,
				Constants.FontBold,
				Constants.BlackBrush, 
				rcContent, 
				nearAlign);

			g.DrawString(RalleNix.Data.SharedStrings.To,
				Constants.FontBold,
				Constants.BlackBrush, 
				rcContent, 
				farAlign);
			
			iY += iLineHeight + iBorderY;
			rcContent.Y = iY;

			// sCarrier and sEquipment are reused here for the departure and arrival labels: the
			// city followed by the airport code in parentheses.
			sCarrier = flight.DepartureCity + " (" + flight.DepartureAirportCode + ")";
			sEquipment = flight.ArrivalCity + " (" + flight.ArrivalAirportCode + ")";
			size = g.MeasureString(sCarrier, Constants.FontNormal);
			szEquipment = g.MeasureString(sEquipment, Constants.FontNormal);

			g.FillRectangle(Constants.InactiveShadingBrush, new Rectangle
				(rcContent.Left, iY, rcContent.Width, iLineHeight + iBorderY));

			g.DrawString(sCarrier,
				Constants.FontNormal,
				Constants.BlackBrush,
				rcContent,
				nearAlign);


			// If both city labels cannot fit on one row, the arrival label moves to a second
			// shaded row, right-aligned under the departure label.
			if (size.Width + szEquipment.Width >= rcContent.Width)
			{
				iY += iLineHeight + iBorderY;

				g.FillRectangle(Constants.InactiveShadingBrush, new Rectangle
					(rcContent.Left, iY, rcContent.Width, iLineHeight + iBorderY));

				rcContent.Y = iY;				
			}

			g.DrawString(sEquipment,
				Constants.FontNormal,
				Constants.BlackBrush,
				rcContent,
				farAlign);


			iY += iLineHeight + iBorderY;
			rcContent.Y = iY;

			// Departure time in the short time pattern goes on the left; the arrival time goes on
			// the right of the same row.
			s =	String.Format("{0:t}", flight.DepartureDateTime);

			g.DrawString(s,
				Constants.FontNormal,
				Constants.BlackBrush,
				rcContent,
				nearAlign);

			// A day offset is added only when the day-of-year differs. Span.Days truncates toward
			// zero, so it is pushed one step away from zero. Example: depart 22:00, arrive 06:00
			// the next day gives 8 hours, Days 0 and iDiff +1, shown as the time followed by
			// (+1d); a span of -8 hours gives -1 and (-1d).
			if (flight.DepartureDateTime.DayOfYear !=
				flight.ArrivalDateTime.DayOfYear)
			{
				TimeSpan Span; 
				int iDiff;

				Span = flight.ArrivalDateTime - flight.DepartureDateTime;
				iDiff = Span.Days;
				if (Span.Ticks < 0)
				{
					iDiff--;
				}
				else
				{
					iDiff++;
				}
				
				s =	String.Format("{0:t} ({1}{2}d)", 
					flight.ArrivalDateTime,
					iDiff < 0?"-":"+",
					Math.Abs(iDiff));
			}
			else
			{
				s =	String.Format("{0:t}", flight.ArrivalDateTime);
			}

			g.DrawString(s,
				Constants.FontNormal,
				Constants.BlackBrush,
				rcContent,
				farAlign);

			iY += iLineHeight + iBorderY;

			if (ShowStatus)
			{
				// Painting creates an empty status for a leg that has none, so the fields below
				// can be read. Because UpdateStatus(false) fetches only when Status is null, a
				// later non-forced update then just repaints.
				if (flight.Status == null)
				{
					flight.Status = new RalleNix.Data.FlightStatus();
				}

				rcContent.Y = iY;

				g.FillRectangle(Constants.InactiveShadingBrush, new Rectangle
					(rcContent.Left, iY, rcContent.Width, iLineHeight + iBorderY));

				s = flight.Status.DepartStatusMsg;
				// Departure status starts green and turns red when the service message equals
				// Delayed or Cancelled, ignoring case.
				Brush brush = Constants.GreenBrush;

				if (s.Equals(Strings.Delayed, StringComparison.OrdinalIgnoreCase) ||
					s.Equals(Strings.Cancelled, StringComparison.OrdinalIgnoreCase))
				{
					brush = Constants.RedBrush;
				}

				if (flight.Status.DepartActual != DateTime.MinValue)
				{
					// With no message but both actual and scheduled departures set, the status is
					// derived: under one minute either way is on time, later is delayed (red),
					// earlier is early. Example: scheduled 10:00 and actual 10:07 give +7 minutes,
					// so Delayed in red.
					if (s == String.Empty && flight.Status.DepartScheduled != DateTime.MinValue)
					{
						TimeSpan Span = flight.Status.DepartActual.Subtract(flight.Status.DepartScheduled);

						if (Math.Abs(Span.TotalMinutes) < 1)
						{
							s = Strings.OnTime;
						}
						else
						{
							if (Span.Ticks > 0)
							{
								brush = Constants.RedBrush;
								s = Strings.Delayed;
							}
							else
							{
								s = Strings.Early;
							}
						}
					}

					// Output is the actual time alone, or the time followed by the message in
					// parentheses; with no actual time, the raw message is drawn as it is.
					if (s == String.Empty)
					{
						s = String.Format("{0:t}", flight.Status.DepartActual);
					}
					else
					{
						s = String.Format("{0:t} ({1})",
							flight.Status.DepartActual, s);
					}
				}

				g.DrawString(s,
					Constants.FontNormal,
					brush,
					rcContent,
					nearAlign);

				// Arrival status goes on the right of the same row, following the same colour and
				// derivation rules as departure.
				s = flight.Status.ArrivalStatusMsg;
				brush = Constants.GreenBrush;

				if (s.Equals(Strings.Delayed, StringComparison.OrdinalIgnoreCase) ||
					s.Equals(Strings.Cancelled, StringComparison.OrdinalIgnoreCase))
				{
					brush = Constants.RedBrush;
				}

				// Update to Arrival time in case the message has
				// changed to On Time, Delayed, or Early
				if (flight.Status.ArrivalActual != DateTime.MinValue)
				{
					if (s == String.Empty && flight.Status.ArrivalScheduled != DateTime.MinValue)
					{
						TimeSpan Span = flight.Status.ArrivalActual.Subtract(flight.Status.ArrivalScheduled);

						if (Math.Abs(Span.TotalMinutes) < 1)
						{
							s = Strings.OnTime;
						}
						else
						{
							if (Span.Ticks > 0)
							{
								brush = Constants.RedBrush;
								s = Strings.Delayed;
							}
							else
							{
								s = Strings.Early;
							}
						}
					}

					if (s == String.Empty)
					{
						s = String.Format("{0:t}", flight.Status.ArrivalActual);
					}
					else
					{
						s = String.Format("{0:t} ({1})",
							flight.Status.ArrivalActual, s);
					}
				}

				g.DrawString(s,
					Constants.FontNormal,
					brush,
					rcContent,
					farAlign);

				iY += iLineHeight + iBorderY;
				rcContent.Y = iY;

				// Terminal information
				if (flight.Status.DepartTerminal != String.Empty)
				{
					s = String.Format(Strings.TerminalFormat, flight.Status.DepartTerminal);
					g.DrawString(s,
						Constants.FontNormal,
						Constants.BlackBrush,
						rcContent,
						nearAlign);
				}
				if (flight.Status.ArrivalTerminal != String.Empty)
				{
					s = String.Format(Strings.TerminalFormat, flight.Status.ArrivalTerminal);
					g.DrawString(s,
						Constants.FontNormal,
						Constants.BlackBrush,
						rcContent,
						farAlign);
				}

				// The terminal row advances iY even if nothing was drawn on it; the gate row below
				// takes space only when at least one gate is known.
				iY += iLineHeight + iBorderY;

				// Gate information
				if (flight.Status.DepartGate != String.Empty ||
					flight.Status.ArrivalGate != String.Empty)
				{
					rcContent.Y = iY;

					g.FillRectangle(RalleNix.Miscellaneous.Constants.InactiveShadingBrush,
						new Rectangle(rcContent.Left, iY, rcContent.Width, iLineHeight + iBorderY));


					if (flight.Status.DepartGate != String.Empty)
					{
						s = String.Format(Strings.GateFormat, flight.Status.DepartGate);
						g.DrawString(s,
							Constants.FontNormal,
							Constants.BlackBrush,
							rcContent,
							nearAlign);
					}
					if (flight.Status.ArrivalGate != String.Empty)
					{
						s = String.Format(Strings.GateFormat, flight.Status.ArrivalGate);
						g.DrawString(s,
							Constants.FontNormal,
							Constants.BlackBrush,
							rcContent,
							farAlign);
					}

					iY += iLineHeight + iBorderY;
				}

				rcContent.Y = iY;

				// Baggage information
				if (flight.Status.BaggageClaim != String.Empty)
				{
					// Baggage claim is right-aligned, and its line is reserved even when the claim
					// is empty.
					s = Strings.Baggage +
						flight.Status.BaggageClaim;
					g.DrawString(s,
						Constants.FontNormal,
						Constants.BlackBrush,
						rcContent,
						farAlign);
				}

				iY += iLineHeight + iBorderY;
			}
			else
			{
				// Instructions
				iY += iLineHeight / 2;
				// Without status, a half-line gap comes before the SelectStatusMsg text, in italic
				// and centred.
				rcContent.Y = iY;

				g.DrawString(Strings.SelectStatusMsg,
					Constants.FontItalic,
					Constants.BlackBrush,
					rcContent,
					centerAlign);

				iY += iLineHeight + iBorderY;
			}

			// Subtracting the negative scroll offset turns the final iY into the total content
			// height: scrolled 50 pixels with iY ending at 250 gives a 300-pixel panel, so the
			// scroll range does not change as the user scrolls.
			hiddenPanel.Size = new Size (1, iY - AutoScrollPosition.Y);


			// Double buffer support
			if (memGraphics.CanDoubleBuffer())
				memGraphics.Render(e.Graphics);
		}
		#endregion

		#region Draw Helper Functions


		/// <summary>
		/// Draw the Arrow Buttons beside the title 
		/// to move to next/previous flight
		/// </summary>
		/// <param name="g">Pointer to Graphics class</param>
		private void PaintArrows(Graphics g, int iY)
		{
			// Each arrow is a filled triangle in a 16-pixel square at height iY. For a 240-pixel
			// control at left 0, the left box spans x 4 to 20 with its tip at the left edge, and
			// the right box spans x 220 to 236 with its tip at the right; both tips sit at iY + 8.
			Point[] pts;

			// LEFT ARROW
			if (Leg > 0)
			{
				rcLeftArrow.X = this.ClientRectangle.Left + iBorderX;
				rcLeftArrow.Y = iY;
				rcLeftArrow.Width = iArrowSize;
				rcLeftArrow.Height = iArrowSize;

				pts = new Point[3];
				pts[0] = new Point(rcLeftArrow.Right, rcLeftArrow.Top);
				pts[1] = new Point(rcLeftArrow.Left,
					((rcLeftArrow.Bottom - rcLeftArrow.Top) / 2) +
					rcLeftArrow.Top);
				pts[2] = new Point(rcLeftArrow.Right, rcLeftArrow.Bottom);

				g.FillPolygon(RalleNix.Miscellaneous.Constants.BlackBrush, pts);
			}
			else
			{
				// Clearing the hit area when there is no previous leg keeps OnMouseUp from
				// reacting to a stale arrow.
				rcLeftArrow = new Rectangle();
			}

			// RIGHT ARROW
			if (Leg < Flight.Legs.Count - 1)
			{
				rcRightArrow.X = this.ClientRectangle.Right - iBorderX - iArrowSize;
				rcRightArrow.Y = iY;
				rcRightArrow.Width = iArrowSize;
				rcRightArrow.Height = iArrowSize;

				pts = new Point[3];
				pts[0] = new Point(rcRightArrow.Left, rcRightArrow.Top);
				pts[1] = new Point(rcRightArrow.Right,
					(((rcRightArrow.Bottom - rcRightArrow.Top) / 2)+
					rcRightArrow.Top));
				pts[2] = new Point(rcRightArrow.Left, rcRightArrow.Bottom);

				g.FillPolygon(RalleNix.Miscellaneous.Constants.BlackBrush, pts);
			}
			else
			{
				rcRightArrow = new Rectangle();
			}
		}

		/// <summary>
		/// Paint the header of the display
		/// </summary>
		/// <param name="g">Pointer to Graphics class</param>
		/// <param name="iY">Y-position of the header</param>
		/// <returns>Height of the header</returns>
		private int PaintHeader(Graphics g, int iY)
		{
			// The icon is loaded on every header paint and disposed once it has been drawn.
			Image imgAirlinesIcon = Utility.LoadImage("ExpressResources.Travel.flight-status.png");

			String sServices = Flight.Legs[Leg].CarrierCode +
				Flight.Legs[Leg].FlightNumber;

			// Leg is zero-based, so the label receives Leg + 1 together with the total leg count.
			String sService = String.Format(Strings.legFormat, Leg + 1, Flight.Legs.Count);

			// Header height is the largest of the icon height, 16, and both measured text heights;
			// width adds up the icon, the margins and both texts.
			int iHeight = Math.Max(imgAirlinesIcon.Height, 16);
			int iWidth = imgAirlinesIcon.Width + (iBorderX * 2);

			SizeF size;
			size = g.MeasureString(sServices, Constants.FontTallBold);
			if (size.Height > iHeight)
			{
				iHeight = (int) size.Height;
			}
			iWidth += (int) size.Width;

			SizeF size2;
			size2 = g.MeasureString(sService, Constants.FontNormal);
			if (size2.Height > iHeight)
			{
				iHeight = (int) size2.Height;
			}

			iWidth += (int) size2.Width;

			// The cap works out to width + 16: 256 for a 240-pixel control, so a capped header
			// starts at x = (240 - 256) / 2 = -8.
			int iMaxSize = this.ClientRectangle.Width - iArrowSize + (iArrowSize * 2);

			if (iWidth > iMaxSize)
			{
				iWidth = iMaxSize;
			}

			int iX = this.ClientRectangle.Left + ((this.ClientRectangle.Width - iWidth) / 2);

			g.DrawImage(imgAirlinesIcon, iX, iY);

			iX += imgAirlinesIcon.Width + iBorderX;
			imgAirlinesIcon.Dispose();

			// Each text is centred vertically within iHeight beside the icon, with iBorderX
			// between the parts.
			g.DrawString(sServices, Constants.FontTallBold,
				Constants.BlackBrush, iX, iY + (int)(iHeight - size.Height) / 2);
			iX += (int) size.Width + iBorderX;

			g.DrawString(sService, Constants.FontNormal,
				Constants.BlackBrush, iX, iY + (int)(iHeight - size2.Height) / 2);

			return iHeight;
		}
		#endregion

		#region Servers and Support functions for updating Flight Information

		/// <summary>
		/// Updates the flight status from the Express server
		/// </summary>
		/// <param name="ForceUpdate">Does the request have to refresh?</param>
		public void UpdateStatus(bool ForceUpdate)
		{
			// Without ForceUpdate, a leg that already has status, even an empty one created by
			// OnPaint, is only repainted.
			if (!ForceUpdate && Flight.Legs[Leg].Status != null)
			{
				Invalidate();

				return;
			}

			// A request is already in progress
			if (ProxyControl != null)
			{
				return;
			}

			// Check to see if valid
			if (ChannelManagement.CanUpdate("FLIGHT"))
			{
				// Reached only when ChannelManagement.CanUpdate("FLIGHT") allows a request.
				FlightStatusProxyServer proxyFlightStatus = new FlightStatusProxyServer();;

				if (proxyFlightStatus != null)
				{
					// The request is bound to the leg shown now, and leg moves stay blocked while
					// ProxyControl is set.
					proxyFlightStatus.Flight = Flight.Legs[Leg];

					ProxyControl = 
						new ProxyServerProgressControl(proxyFlightStatus);

					if (ProxyControl != null)
					{
						ProxyControl.ProxyRequestCompleted += new ProxyRequestCompleted (this.ProxyControl_ProxyRequestCompleted_FlightStatus);

						// The progress control is docked at the bottom of ParentForm when that is
						// set, otherwise of this control. The callback removes it from the same
						// place, so ParentForm must not change while a request runs.
						ProxyControl.Dock = DockStyle.Bottom;

						if (ParentForm != null)
						{
							ParentForm.Controls.Add(ProxyControl);
						}
						else
						{
							Controls.Add(ProxyControl);
						}
					}
				}
			}
			else
			{
				// Request not allowed: repaint with whatever status is already stored.
				Invalidate();
			}
	
		}

		/// <summary>
		/// Callback for FlightStatus proxy server
		/// </summary>
		/// <param name="sender">Calling object</param>
		private void ProxyControl_ProxyRequestCompleted_FlightStatus(object sender)
		{
			// The proxy is read from ProxyControl before that control is disposed and cleared.
			FlightStatusProxyServer proxyFlightStatus = (FlightStatusProxyServer)(ProxyControl.ProxyServer);

			if (ParentForm != null)
			{
				ParentForm.Controls.Remove(ProxyControl);
			}
			else
			{
				Controls.Remove(ProxyControl);
			}
				
			ProxyControl.Dispose();
			// Clearing ProxyControl here re-enables leg changes and new requests before the
			// response is processed.
			ProxyControl = null;

			proxyFlightStatus.ProcessResponse();

			// Errors are read from the static ProxyServerBase.LastError and shown as a warning
			// when it is not empty.
			if (ProxyServerBase.LastError != String.Empty)
			{
				MessageBox.Show(ProxyServerBase.LastError,
					RalleNix.Data.SharedStrings.FlightStatus,
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning,
					MessageBoxDefaultButton.Button1);
			}

			// Repaints after both success and error.
			Invalidate();


		}
		#endregion

		#region ISupportTabbing Members

		public bool MoveDown()
		{
			// AutoScrollPosition reads back as a negative offset but is set with a positive one,
			// hence Math.Abs. The method pages down by the client height minus one pixel and
			// returns whether the position actually changed.
			int iPos = AutoScrollPosition.Y;

			int iValue = Math.Abs(AutoScrollPosition.Y);

			iValue += ClientRectangle.Height - 1;

			AutoScrollPosition = new Point(AutoScrollPosition.X, iValue);

			return AutoScrollPosition.Y != iPos;
		}

		public bool MoveUp()
		{
			// Returns true whenever the view is not already at the top, paging up by the client
			// height plus one pixel.
			if (AutoScrollPosition.Y != 0)
			{
				int iValue = Math.Abs(AutoScrollPosition.Y);

				iValue -= ClientRectangle.Height + 1;

				AutoScrollPosition = new Point(AutoScrollPosition.X, iValue);

				return true;
			}

			return false;
		}

		public bool MoveLeft(bool bRocker)
		{
			// Returns true whenever a previous leg exists, even when a pending request keeps Leg
			// unchanged; returns false only at the first leg.
			if (Leg > 0)
			{
				if (ProxyControl == null)
				{
					Leg--;

					if (ShowStatus)
					{
						UpdateStatus(false);
					}
					else
					{
						Invalidate();
					}
				}
				return true;
			}

			return false;
		}

		public bool MoveRight(bool bRocker)
		{
			// Mirrors MoveLeft: returns true whenever a later leg exists, and moves only when no
			// request is pending.
			if (Leg < Flight.Legs.Count - 1)
			{
				if (ProxyControl == null)
				{
					Leg++;

					if (ShowStatus)
					{
						UpdateStatus(false);
					}
					else
					{
						Invalidate();
					}
				}

				return true;
			}

			return false;
		}

		public bool Action()
		{
			// No action is supported here, and HandleKey likewise returns false for every key,
			// while SetFocus and LoseFocus return true.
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
