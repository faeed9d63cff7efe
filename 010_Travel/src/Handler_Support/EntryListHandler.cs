/*
 * Drives a scrollable travel menu whose rows are section keys, optionally topped by one
 * advertisement row. UpdateAvailableItems builds the key list, and Index is a position in the
 * displayed rows. Row 0 is the ad whenever ShowAd is true, so every lookup into Items first
 * subtracts one in that case. DrawItem maps each key to a caption and an embedded icon. MoveUp,
 * MoveDown and MouseDown keep Index within GetNumItems, and Action responds only on the ad row.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

using RalleNix.Miscellaneous;
using RalleNix.Interfaces;
using RalleNix.Data;


namespace Travel.Handler_Support {
	internal class EntryListHandler : ISupportRenderedList, ISupportTabbing {
		/// <summary>
		/// Stays null until GetNextAd fetches an ad while travel ads are enabled.
		/// </summary>
		protected AdvertisingItem TravelAd;
		/// <summary>
		/// Counts the ad row when it is shown, so it is not a direct index into Items.
		/// </summary>
		protected int Index;
		/// <summary>
		/// DrawItem switches on these exact strings, so a new key needs a matching case there.
		/// </summary>
		protected List<string> Items = new List<string>();

		public EntryListHandler() {
			// The ad must be fetched first, because UpdateAvailableItems reads ShowAd to choose
			// the starting Index.
			this.GetNextAd();
			this.UpdateAvailableItems();
		}

		public void UpdateAvailableItems() {
			Items.Clear();
			Items.Add("STATUS");
			Items.Add("SCHEDULES");
			Items.Add("HOTELS");
			Items.Add("NUMBERS");
			Items.Add("CONVERTER");

			// LIVETRAVEL and REDTRAVEL are listed only when there is data for them.
			if (TravelSettings.Instance.LiveTravel.Count > 0)
				Items.Add("LIVETRAVEL");
			
			List<NewsItem> newsToShow = TravelSettings.Instance.GetItemsForCategory("REDTRAVEL");
			if (newsToShow.Count > 0)
				Items.Add("REDTRAVEL");
			
			// Each rebuild resets the selection to the first section, which is row 1 when an ad
			// occupies row 0.
			if (this.ShowAd()) {
				Index = 1;
			} else {
				Index = 0;
			}
		}

		public void GetNextAd() {
			if (ExpressSettings.ShowTravelAds)
				this.TravelAd = AdvertisingCache.GetNextTravelAd();
		}

		public void CountAdImpression() {
			if (ShowAd())
				TravelAd.Impression();
		}

		public bool ShowAd() {
			// Both checks are needed, because ads can be switched off after an ad was already
			// fetched.
			return (ExpressSettings.ShowTravelAds && (TravelAd != null));
		}

		#region ISupportRenderedList Members

		public int GetSelectedIndex() {
			return Index;
		}
		
		public object GetSelectedItem() {
			int n = Index;
			// Example: with an ad shown and Index 3, n becomes 2, which is "HOTELS". With Index 0
			// the ad row is selected and null is returned.
			if (ShowAd()) {
				if (Index == 0)
					return null;
					
				n -= 1;
			}
			if ((n >= 0) && (n < Items.Count))
				return Items[n];
			
			return null;
		}

		public int GetNumItems() {
			// Example: seven keys plus an ad give eight rows.
			return Items.Count + (ShowAd() ? 1 : 0);
		}

		public int GetItemSize() {
			// Every row shares one height: at least 20, raised to the ad image's height if that is
			// taller, then scaled.
			int iSize = 20;
			
			if (this.ShowAd() && TravelAd.Image != null) {
				int imageHeight = TravelAd.Image.Height;
				if (imageHeight > iSize)
					iSize = imageHeight;
			}
			
			return Configuration.ScaleY(iSize);
		}

		public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus) {

			StringFormat format = new StringFormat();

			//	draw the selection shading
			if (ndx == Index) {
				if (controlHasFocus)
					g.FillRectangle(Constants.ShadingBrush, rc);
				else
					g.FillRectangle(Constants.InactiveShadingBrush, rc);
			}
			// The ad row draws its image centred, or its text when there is no image, and then
			// returns. Section rows shift ndx down by one to index Items.
			if (this.ShowAd()) {
				if (ndx == 0) {
					if (TravelAd.Image != null) {
						// Centres the image on the row's midpoint; an image larger than rc gets
						// negative offsets and is clipped by the row.
						int top = rc.Top + rc.Height / 2 - TravelAd.Image.Height / 2;
						int left = rc.Left + rc.Width / 2 - TravelAd.Image.Width / 2;
						g.DrawImage(TravelAd.Image, left, top);
						
					} else {
						format.Alignment = StringAlignment.Center;
						format.LineAlignment = StringAlignment.Center;
						g.DrawString(TravelAd.adText, Constants.FontBold, Constants.BlackBrush, rc, format);
					}

					g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);

					return;
				}
				ndx -= 1;
			}
			Image img = null;
			string str = string.Empty;

			List<NewsItem> newsList = null;
			int newsNdx = 0;
			int newsCount = 0;


			switch (Items[ndx]) {

				case ("STATUS"):
					str = SharedStrings.FlightStatus;
					img = Utility.LoadImage("ExpressResources.Travel.flight-status.png");
					break;
					
				case ("SCHEDULES"):
					str = Travel.Data.Strings.FlightSchedules;
					img = Utility.LoadImage("ExpressResources.Travel.flight-schedules.png");
					break;
					
				case ("HOTELS"):
					str = Travel.Data.Strings.SearchHotels;
					img = Utility.LoadImage("ExpressResources.Travel.hotels-list.png");
					break;
					
				case ("NUMBERS"):
					str = Travel.Data.Strings.TravelPhoneNumbers;
					img = Utility.LoadImage("ExpressResources.Travel.travel-numbers.png");
					break;
					
				case ("CONVERTER"):
					str = Travel.Data.Strings.CurrencyConverter;
					img = Utility.LoadImage("ExpressResources.Travel.currency.png");
					break;
					
				case ("LIVETRAVEL"):
					if (TravelSettings.Instance.LiveTravel.Count > 0)
						str = TravelSettings.Instance.LiveTravel[0].Title;
					
					// Falls back to the generic caption when the first live entry has no title.
					if (str == string.Empty)
						str = Travel.Data.Strings.LiveTravel;
					
					img = Utility.LoadImage("ExpressResources.Travel.travel-live.png");
					break;
					
				case ("REDTRAVEL"):
					str = TravelSettings.Instance.FeaturedNewsTitle;
					img = Utility.LoadImage("ExpressResources.News.red_small.png");
					
					// Fills newsNdx through ref; together with newsCount it forms the "(n/count)"
					// counter drawn right-aligned below.
					newsList = TravelSettings.Instance.GetItemsForCategory("REDTRAVEL", ref newsNdx);
					newsCount = newsList.Count;
					break;
					
				default:
					break;
			
			}//switch
			
			if (img != null) {
				// Centres the icon using GetItemSize rather than rc.Height.
				int offsetY = rc.Y + (GetItemSize() - img.Height) / 2;
				Utility.DrawImageTransparent(g, img, 2, offsetY);
			}
			Font font = Constants.FontBold;

			if (Items[ndx].Equals("REDTRAVEL")) {
				format.Alignment = StringAlignment.Far;
				format.LineAlignment = StringAlignment.Center;
				
				string txt = string.Format("({0}/{1})", newsNdx, newsCount);
				g.DrawString(txt, font, Constants.BlackBrush, rc, format);
			}
			
			format.Alignment = StringAlignment.Near;
			format.LineAlignment = StringAlignment.Center;
			// The caption starts 5 units past the icon. The icon is reloaded on every draw, so it
			// is disposed here once its width has been read.
			if (img != null)
				rc.X += img.Width + 5;
			if (img != null)
				img.Dispose();
					
			g.DrawString(str, font, Constants.BlackBrush, rc, format);
			g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
		}

		#endregion
		#region ISupportTabbing Members

		public bool HandleKey(KeyEventArgs e) {

			return false;

		}

		public bool MoveDown() {

			// Keeps Index in 0..GetNumItems()-1; returning false at an edge lets the caller know
			// the move did not happen.
			if (Index < (GetNumItems() - 1)) {
                Index += 1;
				return true;

			}

			return false;

		}

		public bool MoveUp() {

			if (Index > 0) {
                Index -= 1;
				return true;
		
			}

			return false;

		}

		public bool MoveLeft(bool bRocker) {
			return false;

		}

		public bool MoveRight(bool bRocker) {
			return false;

		}

		public bool Action() {
			bool fEvent = false;

			bool fRes = false;
			// Only the ad row reacts, and the ad's fEvent output is discarded.
			if (this.ShowAd() && Index == 0)
				fRes = TravelAd.Action(out fEvent);

			return fRes;

		}

		public bool SetFocus() { return false; }
		public bool LoseFocus() { return false; }

		#endregion
		#region ISupportMouse Members

		public void MouseDown(object sender, MouseEventArgs e) {
			// Example: Y 45 with an item size of 20 gives row 2. Clicks below the last row are
			// ignored.
			int index = e.Y / this.GetItemSize();
			if (index >= GetNumItems())
				return;

			if (index == Index)
				return;

			Index = index;

		}

		#endregion
		
	}//class

}//namespace
