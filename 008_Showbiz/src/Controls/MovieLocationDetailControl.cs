/*
 * Shows one movie's details and the theaters that screen it on a chosen day, and routes arrow,
 * Enter and key input among three stacked child lists and a popup date menu. Setting Movie reads
 * the public Theaters list, puts the movie's upcoming show dates into both the popup menu and the
 * tab strip, and fills the theater list for the selected date, so Theaters must be filled before
 * Movie is assigned. Changing the tab rebuilds the theater list for the new date. Each Move method
 * first offers the move to the active child, then steps focus between tab, info and list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RalleNix.Controls;
using RalleNix.Data;
using RalleNix.Handler_Support;
using RalleNix.Interfaces;
using Showbiz.Handler_Support;

namespace Showbiz.Controls {
	public class MovieLocationDetailControl : UserControl, ISupportTabbing {
		/// <summary>
		/// The child that receives forwarded moves, Enter and keys; null until a Movie is set or
		/// the tab strip is used.
		/// </summary>
		protected ISupportTabbing activeControl;
		/// <summary>
		/// Source for both the show-date list and the per-date theater list; it is read again only
		/// when Movie or the date changes, so edits show after one of those.
		/// </summary>
		public List<ShowbizTheater> Theaters = new List<ShowbizTheater>();
		protected ShowbizMovie _Movie;

		private PopupMenuHandler menuHandler = new PopupMenuHandler();
		private MovieInfoHandler infoHandler = new MovieInfoHandler();
		private LocationDetailControlHandler theaterHandler;
		private IContainer components = null;

		private SettingsTab settingsTab1;
		private RenderedListControl menuControl;
		private RenderedListControl rlList;
		private RenderedListControl rlMovieInfo;

		/// <summary>
		/// The old child loses focus before the new one gains it, so at most one child shows focus.
		/// </summary>
		protected ISupportTabbing ActiveControl {
			get { return activeControl; }
			set {
				if (activeControl != null) {
					activeControl.LoseFocus();
				}

				activeControl = value;
				activeControl.SetFocus();
			}
		}

		public ShowbizMovie Movie {
			get { return _Movie; }
			set {
				_Movie = value;
				infoHandler.Movie = value;
				UpdateShowDates();

				// UpdateShowDates has just refilled the menu, so this reads its current selection
				// among the new dates; null leaves the list empty.
				string sItem = menuHandler.GetSelectedItem() as string;
				// With no show date no theater is listed, and Enter on the list finds none.
				rlList.SupportRenderedListHandler = null;
				theaterHandler = new LocationDetailControlHandler(new List<ShowbizTheater>());
				if (sItem != null) {
					DateTime dt = DateTime.MinValue;
					try {
						dt = DateTime.Parse(sItem);
					} catch { }

					// MinValue marks a failed parse; the theater list then stays empty.
					if (dt != DateTime.MinValue) {
						UpdateTheaterList(dt);
					}
				}

				// A successful UpdateTheaterList already moved focus to rlList; the info list
				// takes focus only when no date was listed and nothing had focus.
				if (ActiveControl == null) {
					ActiveControl = rlMovieInfo;
				}
			}
		}

		public MovieLocationDetailControl() {
			InitializeComponent();

			#region setup popup menu
			// The popup opens directly beneath the tab strip, at its left edge.
			menuControl.Location = new Point(0, settingsTab1.Bottom);
			menuControl.SupportRenderedListHandler = menuHandler;
			menuControl.Visible = false;

			menuControl.MenuControl = true;
			menuControl.BorderStyle = BorderStyle.FixedSingle;
			menuControl.ListItemSelected += new ListItemSelected(settingsTab1.menuControl_ListItemSelected);
			#endregion

			rlMovieInfo.SupportRenderedListHandler = infoHandler;

			settingsTab1.SettingsTabClicked += new SettingsTabClicked(settingsTab1_SettingsTabClicked);
			settingsTab1.SettingsTabChanged += new SettingsTabChanged(settingsTab1_SettingsTabChanged);
		}

		/// <summary>
		/// The popup closes and the theater list is rebuilt for the menu's selected date; a
		/// selection that does not parse is swallowed and the previous list stays.
		/// </summary>
		private void settingsTab1_SettingsTabChanged(object sender, SettingsTabEventArgs e) {
			menuControl.Visible = false;

			try {
				// update movie showtimes for the selected date
				string sDate = menuHandler.GetSelectedItem() as string;
				DateTime dt = DateTime.Parse(sDate);

				UpdateTheaterList(dt);
			} catch { }

			ActiveControl = rlList;
			// Hiding then showing rlList makes it draw again with its new handler.
			rlList.Visible = false;
			rlList.Visible = true;
		}

		/// <summary>
		/// Clicking the tab opens the date popup from a reset menu and sends arrows and Enter to
		/// it.
		/// </summary>
		private void settingsTab1_SettingsTabClicked(object sender, SettingsTabEventArgs e) {
			menuHandler.Reset();
			menuControl.Visible = true;
			ActiveControl = menuControl;
		}

		/// <summary>
		/// Keeps each theater with a show date for this movie on dt's day, ignoring time of day;
		/// break adds a theater once even when several entries match. Entries not in MM/dd/yyyy
		/// form are skipped.
		/// </summary>
		private void UpdateTheaterList(DateTime dt) {
			IFormatProvider usCulture = new System.Globalization.CultureInfo("en-US");

			List<ShowbizTheater> theaters = new List<ShowbizTheater>();
			foreach (ShowbizTheater theater in Theaters) {
				foreach (ShowbizMovieShowdate mvShowdate in theater.ShowDates.Values) {
					if (mvShowdate.ID == Movie.ID) {
						try {
							DateTime date = DateTime.ParseExact(mvShowdate.Date, "MM/dd/yyyy", usCulture);

							if (date.Date == dt.Date) {
								theaters.Add(theater);
								break;
							}
						} catch { }
					}
				}
			}

			// A new handler per date carries the date and movie that its Action uses on Enter.
			theaterHandler = new LocationDetailControlHandler(theaters);
			theaterHandler.Date = dt;
			theaterHandler.Movie = Movie;
			rlList.SupportRenderedListHandler = theaterHandler;

			ActiveControl = rlList;
		}

		/// <summary>
		/// Two theaters showing the movie on the same upcoming day, plus one showing it yesterday,
		/// yield a single entry.
		/// </summary>
		private void UpdateShowDates() {
			if (Movie == null) {
				return;
			}

			IFormatProvider usCulture = new System.Globalization.CultureInfo("en-US");

			List<DateTime> Dates = new List<DateTime>();

			DateTime dtToday = DateTime.Today;
			foreach (ShowbizTheater theater in Theaters) {
				foreach (ShowbizMovieShowdate mvShowdate in theater.ShowDates.Values) {
					if (mvShowdate.ID == Movie.ID) {
						try {
							DateTime date = DateTime.ParseExact(mvShowdate.Date, "MM/dd/yyyy", usCulture);

							if (date.Date >= dtToday && !Dates.Contains(date)) {
								Dates.Add(date);
							}
						} catch { }
					}
				}
			}

			// Menu and tab strip get the same strings in the same order, so a menu pick matches a
			// tab.
			menuHandler.Clear();
			settingsTab1.Clear();
			Dates.Sort();
			foreach (DateTime date in Dates) {
				string sItem = date.Date.ToShortDateString();

				menuHandler.AddItem(sItem);
				settingsTab1.Items.Add(sItem);
			}

			// Width is fixed at 120 and height fits every item: 3 dates at an item size of 20 give
			// 60.
			menuControl.Size = new Size(120, menuHandler.GetNumItems() * menuHandler.GetItemSize());
		}

		#region ISupportTabbing Members

		/// <summary>
		/// Focus steps tab, then info, then list; from rlList or the popup, false is returned so
		/// the container can act.
		/// </summary>
		public bool MoveDown() {
			bool bHandled = false;
			if (ActiveControl != null) {
				bHandled = ActiveControl.MoveDown();

				if (!bHandled) {
					if (ActiveControl == settingsTab1) {
						ActiveControl = rlMovieInfo;
						return true;
					} else if (ActiveControl == rlMovieInfo) {
						ActiveControl = rlList;
						return true;
					}
				}
			}

			return bHandled;
		}

		/// <summary>
		/// Focus steps list, then info, then tab; the tab strip or popup returns false.
		/// </summary>
		public bool MoveUp() {
			bool bHandled = false;
			if (ActiveControl != null) {
				bHandled = ActiveControl.MoveUp();

				if (!bHandled) {
					if (ActiveControl == rlMovieInfo) {
						ActiveControl = settingsTab1;
						return true;
					} else if (ActiveControl == rlList) {
						ActiveControl = rlMovieInfo;
						return true;
					}
				}
			}

			return bHandled;
		}

		/// <summary>
		/// Left closes the popup back onto the tab strip, and otherwise steps list, then info, then
		/// tab.
		/// </summary>
		public bool MoveLeft(bool bRocker) {
			bool bHandled = false;

			if (ActiveControl != null) {
				bHandled = ActiveControl.MoveLeft(bRocker);

				if (!bHandled) {
					if (ActiveControl == menuControl) {
						menuControl.Visible = false;
						ActiveControl = settingsTab1;
						return true;
					} else if (ActiveControl == rlMovieInfo) {
						ActiveControl = settingsTab1;
						return true;
					} else if (ActiveControl == rlList) {
						ActiveControl = rlMovieInfo;
						return true;
					}
				}
			}

			return bHandled;
		}

		/// <summary>
		/// Right also closes the popup onto the tab strip, and otherwise steps tab, then info, then
		/// list.
		/// </summary>
		public bool MoveRight(bool bRocker) {
			bool bHandled = false;

			if (ActiveControl != null) {
				bHandled = ActiveControl.MoveRight(bRocker);

				if (!bHandled) {
					if (ActiveControl == menuControl) {
						menuControl.Visible = false;
						ActiveControl = settingsTab1;
						return true;
					} else if (ActiveControl == settingsTab1) {
						ActiveControl = rlMovieInfo;
						return true;
					} else if (ActiveControl == rlMovieInfo) {
						ActiveControl = rlList;
						return true;
					}
				}
			}

			return bHandled;
		}

		/// <summary>
		/// Enter goes to the handler or control behind the active child; with no child active it
		/// returns false.
		/// </summary>
		public bool Action() {
			if (ActiveControl == rlMovieInfo) {
				return infoHandler.Action();
			} else if (ActiveControl == rlList) {
				return theaterHandler.Action();
			} else if (ActiveControl == settingsTab1) {
				return settingsTab1.Action();
			} else if (ActiveControl == menuControl) {
				return menuControl.Action();
			}

			return false;
		}

		/// <summary>
		/// This control keeps no focus state of its own; focus lives in ActiveControl.
		/// </summary>
		public bool SetFocus() {
			return true;
		}

		public bool LoseFocus() {
			return true;
		}

		public bool HandleKey(KeyEventArgs e) {
			if (ActiveControl != null) {
				return ActiveControl.HandleKey(e);
			}

			return false;
		}
		#endregion

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Add order matters for docking: settingsTab1, added last, docks first at the top,
		/// rlMovieInfo docks under it, rlList fills the rest, and menuControl, added first, lies in
		/// front so the popup draws over the list.
		/// </summary>
		private void InitializeComponent() {
			this.menuControl = new RenderedListControl();
			this.rlList = new RenderedListControl();
			this.settingsTab1 = new RalleNix.Controls.SettingsTab();
			this.rlMovieInfo = new RenderedListControl();
			this.SuspendLayout();
			// 
			// menuControl
			// 
			this.menuControl.Location = new System.Drawing.Point(29, 196);
			this.menuControl.Name = "menuControl";
			this.menuControl.Size = new System.Drawing.Size(33, 31);
			this.menuControl.TabIndex = 3;
			this.menuControl.Visible = false;
			// 
			// rlList
			// 
			this.rlList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rlList.Location = new System.Drawing.Point(0, 69);
			this.rlList.Name = "rlList";
			this.rlList.Size = new System.Drawing.Size(219, 196);
			this.rlList.TabIndex = 2;
			// 
			// settingsTab1
			// 
			this.settingsTab1.Dock = System.Windows.Forms.DockStyle.Top;
			this.settingsTab1.Location = new System.Drawing.Point(0, 0);
			this.settingsTab1.Name = "settingsTab1";
			this.settingsTab1.Size = new System.Drawing.Size(219, 24);
			this.settingsTab1.TabIndex = 0;
			// 
			// rlMovieInfo
			// 
			this.rlMovieInfo.Dock = System.Windows.Forms.DockStyle.Top;
			this.rlMovieInfo.Location = new System.Drawing.Point(0, 24);
			this.rlMovieInfo.Name = "rlMovieInfo";
			this.rlMovieInfo.Size = new System.Drawing.Size(219, 45);
			this.rlMovieInfo.TabIndex = 1;
			// 
			// MovieLocationDetailControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.menuControl);
			this.Controls.Add(this.rlList);
			this.Controls.Add(this.rlMovieInfo);
			this.Controls.Add(this.settingsTab1);
			this.Name = "MovieLocationDetailControl";
			this.Size = new System.Drawing.Size(219, 265);
			this.ResumeLayout(false);

		}

	}
}
