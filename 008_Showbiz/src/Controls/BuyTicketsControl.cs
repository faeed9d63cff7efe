/*
 * Shows the movie and theater in a header, lists the remaining show times for one day, and opens a
 * ticket purchase page for the time the user picks. Callers set Movie and Theater, then call
 * Initialize with the day. Initialize fills the list handler and stores the day in movieDate,
 * which the selection handler later reads to build the purchase query. Picking a time opens the
 * browser and closes the hosting form.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;

using RalleNix.Data;
using RalleNix.Controls;
using RalleNix.Handler_Support;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace Showbiz.Controls
{
	public class BuyTicketsControl : UserControl
	{
		#region fields (2) 

		/// <summary>
		/// Holds the time strings that rlTimes shows; Initialize clears and refills it.
		/// </summary>
		private DefaultListHandler rlTimesHandler = new DefaultListHandler();
		/// <summary>
		/// Keeps its default value until Initialize runs, so a pick made before then builds its
		/// date from that default.
		/// </summary>
		private DateTime movieDate = default(DateTime);
		#endregion fields 

		#region Constructors (1) 

		public BuyTicketsControl()
		{
			InitializeComponent();
			// The list must exist before the handler and the selection event can be attached.
			rlTimes.SupportRenderedListHandler = rlTimesHandler;
			rlTimes.ListItemSelected += new ListItemSelected(rlTimes_ListItemSelected);
		}

		#endregion Constructors 

		#region Properties (2) 

		public ShowbizMovie Movie
		{
			get
			{
				return ctrlHeader.Movie;
			}
			set
			{
				ctrlHeader.Movie = value;
			}
		}

		public ShowbizTheater Theater
		{
			get
			{
				return ctrlHeader.Theater;
			}
			set
			{
				ctrlHeader.Theater = value;
			}
		}

		#endregion Properties 

		#region Methods (3) 

		// Protected Methods (1) 

		protected override void OnResize(EventArgs e)
		{
			// The header height is set before base.OnResize runs: 110 pixels in the reduced layout
			// on Pocket PC and 139 otherwise.
			ctrlHeader.RenderReduced = Configuration.UseMotoQLogic;
			if (Configuration.UseMotoQLogic)
			{ 
				ctrlHeader.Height = Configuration.IsPocketPC ? 110 : 139;
			}
			else
			{
				ctrlHeader.Height = 139;
			}
			base.OnResize(e);
		}
		// Private Methods (1) 

		private void rlTimes_ListItemSelected(object sender, RenderedListEventArgs e)
		{
			string url = @"https://secure.tickets.example/movietickets/purchase.php?";
			string time = e.Item as string;

			// Month and day are zero-padded to two digits and followed by the year, so month 3,
			// day 5 gives "0305" plus the year.
			string date = string.Format("{0,2:00}{1,2:00}{2}",
				movieDate.Date.Month,
				movieDate.Date.Day,
				movieDate.Date.Year);

			DateTime tempTime = Utility.ParseDateTime(time);
			// Turns the listed time into 24-hour form, so a time parsed as 1:05 PM becomes
			// "13:05".
			time = string.Format("{0,2:00}:{1,2:00}",
				tempTime.Hour, tempTime.Minute);

			// Hours 0 through 3 count as after-midnight showings of the listed day, so the query
			// date moves to the next calendar day.
			if (tempTime.Hour < 4)
			{
				DateTime tempDate = movieDate.AddDays(1);
				date = string.Format("{0,2:00}{1,2:00}{2}",
					tempDate.Month,
					tempDate.Day,
					tempDate.Year);
			}

			url += @"house_id=" + Theater.ID;
			// Names are escaped, and a null name is sent as an empty value; IDs, runtime and
			// rating are appended as they are.
			url += @"&theater_name=" + Uri.EscapeDataString(Theater.Name ?? string.Empty);
			url += @"&movie_id=" + Movie.ID;
			url += @"&movie_name=" + Uri.EscapeDataString(Movie.Name ?? string.Empty);
			url += @"&duration=" + Movie.Runtime;
			url += @"&rating=" + Movie.Rating;
			url += @"&show_date=" + date;
			url += @"&show_time=" + time;

			// The purchase page is opened in the browser (the host program).
			Utility.BrowseToURL(url);

			// The form is closed only when it is this control's grandparent.
			Form thisform = this.Parent.Parent as Form;
			if (thisform != null)
			{
				thisform.Close();
			}
		}
		// Public Methods (1) 

		public void Initialize(DateTime dt)
		{
			// Without both a movie and a theater nothing happens, and the previous list is kept.
			if (ctrlHeader.Movie == null ||
				ctrlHeader.Theater == null)
				return;

			rlTimesHandler.Items.Clear();
			DateTime now = DateTime.Now;

			movieDate = ctrlHeader.Date = dt;
			string times = string.Empty;
			// Takes the Time string of the first show date whose ID equals the movie ID and whose
			// M/d/yyyy date equals the requested day.
			foreach (ShowbizMovieShowdate sd in ctrlHeader.Theater.ShowDates.Values)
			{
				if (sd.ID == ctrlHeader.Movie.ID)
				{
					DateTime showDate = Utility.ParseDateTime(sd.Date, @"M/d/yyyy");
					if (showDate.Date == dt.Date)
					{
						times = sd.Time;
						break;
					}
				}
			}

			if (times != string.Empty)
			{
				char[] chars = { ',' };
				char[] trimChars = { ' ', '(', ')' };
				string[] timesArray = times.Split(chars);
				bool isPM = false;
				int tempHour = 0;
				// Example: for entries "11:30, 1:45, 4:00 PM", hour 11 is not below the starting
				// tempHour of 0, so " AM" is added. Hour 1 drops below 11, which adds " PM". The
				// third entry already holds PM.
				foreach (string s in timesArray)
				{
					string time = s.TrimStart(trimChars);
					time = time.TrimEnd(trimChars);

					DateTime curTime = Utility.ParseDateTime(time);
					// If the time has PM in it, from here on everything is PM: 
					if (time.IndexOf(@"PM") >= 0)
					{
						isPM = true;
					}
					// Otherwise, determine it by its hour: 
					else
					{
						// If the time is in the AM and we haven't hit PM yet, continue
						if (!isPM && curTime.Hour < 12)
						{
							// But if the hour went down, the times have crossed into PM.
							if (curTime.Hour < tempHour)
							{
								isPM = true;
								time += @" PM";
							}
							else if (time.IndexOf(@"AM") == -1) // Otherwise, make sure the time has "AM" in its string 
							{
								time += @" AM";
							}
						}
						// The time is in the AM and we've hit PM already, then it's the next day
						else if (isPM && curTime.Hour < tempHour && tempHour < 12)
						{
							if (time.IndexOf(@"AM") == -1)
							{
								time += @" AM";
							}
							// Each time this branch runs, dt moves one more day forward for the
							// filter below.
							dt = dt.AddDays(1);
						}
						else
						{
							isPM = true;
							time += @" PM";
						}
					}
					                    
					// Keeps the previous entry's hour for the drop checks on the next entry.
					tempHour = curTime.Hour;

					DateTime dateTimeCur = Utility.ParseDateTime(time);
					// A time is listed when its parsed value is later than now, or when dt,
					// possibly advanced, falls after today.
					if (dateTimeCur > now || dt.Date > now.Date)
					{
						rlTimesHandler.Items.Add(time);
					}
				}
			}
		}

		#endregion Methods 

		#region Component Designer generated code

		private System.ComponentModel.IContainer components = null;
		private BuyTicketsHeaderControl ctrlHeader;
		public RenderedListControl rlTimes;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// rlTimes is added before ctrlHeader, so the header docks at the top first and the list
		/// fills the rest of the space. The header's height of 0 here is replaced in OnResize.
		/// </summary>
		private void InitializeComponent()
		{
			this.ctrlHeader = new BuyTicketsHeaderControl();
			this.rlTimes = new RenderedListControl();
			this.SuspendLayout();
			// 
			// rlTimes
			// 
			this.rlTimes.Dock = DockStyle.Fill;
			this.rlTimes.Location = new Point(0, 0);
			this.rlTimes.Name = "rlTimes";
			this.rlTimes.Size = new Size(261, 158);
			this.rlTimes.TabIndex = 1;
			// 
			// ctrlHeader
			// 
			this.ctrlHeader.Dock = DockStyle.Top;
			this.ctrlHeader.Location = new Point(0, 0);
			this.ctrlHeader.Name = "ctrlHeader";
			this.ctrlHeader.Size = new Size(261, 0);
			this.ctrlHeader.TabIndex = 0;
			// 
			// BuyTicketsControl
			// 
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.Controls.Add(this.rlTimes);
			this.Controls.Add(this.ctrlHeader);
			this.Name = "BuyTicketsControl";
			this.Size = new Size(261, 297);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
