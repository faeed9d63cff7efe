/*
 * Renders a two-level list of travel phone numbers. While Catagory is null it shows the link
 * categories from TravelSettings; once a category is assigned it shows that category's company
 * entries with their numbers. The Index property routes to indexCat or indexList depending on the
 * level, so each level keeps its own selection. Setting Catagory back to null therefore restores
 * the earlier category row. Counting, selecting, drawing and navigation all branch on that same
 * null check.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using RalleNix.Miscellaneous;
using RalleNix.Interfaces;
using RalleNix.Data;

namespace Travel.Handler_Support {
	internal class LinksListHandler : ISupportRenderedList, ISupportTabbing {
		protected TravelLinkCatagoryItem catagory;
		/// <summary>
		/// Holds the selection among categories and survives while a category is open.
		/// </summary>
		protected int indexCat;
		/// <summary>
		/// Holds the selection within the open category.
		/// </summary>
		protected int indexList;
	
		public TravelLinkCatagoryItem Catagory {

			get {
				return catagory;
				
			}
			set {
				// Assigning the same category is a no-op. A new non-null category starts at its
				// first entry, while null leaves indexCat untouched.
				if (value == catagory)
					return;
				
				catagory = value;
				if (catagory != null)
					Index = 0;
				
			}
		}

		public LinksListHandler() {
		}

		public string GetTitle() {
			// With no category open, the title is the generic phone-numbers caption.
			if (Catagory == null)
				return Travel.Data.Strings.TravelPhoneNumbers;
			
			return Catagory.Catagory;
			
		}
		
		protected int Index {
			get {
				if (Catagory == null)
					return indexCat;

				return indexList;
			}
			set {

				if (Catagory == null)
					indexCat = value;
				else 
					indexList = value;
			}
		}

		public int GetSelectedIndex() {
			return Index;
			
		}
		
		public object GetSelectedItem() {
			// Any exception from the lookup, such as an index outside the list, yields null.
			try {

				if (Catagory == null)
					return TravelSettings.Instance.TravelLinkCatagories[Index];

				return Catagory.Items[Index];

			} catch { }

			return null;
			
		}

		public int GetNumItems() {
			if (catagory == null)
				return TravelSettings.Instance.TravelLinkCatagories.Count;
			
			return catagory.Items.Count;
		}

		public int GetItemSize() {
			int baseSize = 24;
			return Configuration.ScaleY(baseSize);

		}

		public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus) {

			//	draw the selection shading
			if (ndx == Index) {
				if (controlHasFocus)
					g.FillRectangle(Constants.ShadingBrush, rc);
				else
					g.FillRectangle(Constants.InactiveShadingBrush, rc);
			}
			
			Image img = null;

			string company = string.Empty;
			string phoneNumber = string.Empty;
			
			if (Catagory == null) {
				// draw catagory
				TravelLinkCatagoryItem linkCatagoryItem = TravelSettings.Instance.TravelLinkCatagories[ndx];
				if (linkCatagoryItem == null)
					return;
				
				company = linkCatagoryItem.Catagory;

				// Icons are chosen by exact category name; any other name gets text only.
				switch (company) {
					case ("Airlines"):
						img = Utility.LoadImage("ExpressResources.Travel.flight-list.png");
						break;
						
					case ("Hotels"):
						img = Utility.LoadImage("ExpressResources.Travel.hotels-list.png");
						break;
						
					case ("Rental Car Companies"):
						img = Utility.LoadImage("ExpressResources.Travel.car-rental.png");
						break;
						
					case ("Travel Services/Agencies"):
						img = Utility.LoadImage("ExpressResources.Travel.travel-agencies.png");
						break;

					case ("Cruise Lines"):
						img = Utility.LoadImage("ExpressResources.Travel.cruise-lines.png");
						break;
				
				}//switch
				
				
				
			} else {
				// draw item
				TravelLinkItem linkItem = Catagory.Items[ndx];
				// A null entry leaves both strings empty, so only the shading and the separator
				// are drawn.
				if (linkItem != null) {
					company = linkItem.Company;
					phoneNumber = linkItem.PhoneNumber;
				}
				
			}
				
			if (img != null) {
			
				int offsetY = rc.Y + (GetItemSize() - img.Height) / 2;
				Utility.DrawImageTransparent(g, img, 2, offsetY);
				// The text area then starts after the icon and shrinks by its width. The icon is
				// disposed because it is reloaded on every draw.
				rc.X += img.Width;
				rc.Width -= img.Width;
				img.Dispose();
			}
			
			// Adds 5 units of left padding and removes 7 from the width, leaving 2 on the right.
			rc.X += 5;
			rc.Width -= 7;

			Font font = Constants.FontBold;
			StringFormat format = new StringFormat();
			
			format.Alignment = StringAlignment.Near;
			// With a phone number, the company sits top-left and the number bottom-right. Without
			// one, the company is centred vertically.
			if (phoneNumber != null && phoneNumber.Length > 0)
				format.LineAlignment = StringAlignment.Near;
			else
				format.LineAlignment = StringAlignment.Center;
			
			if (company != null && company.Length > 0)
				g.DrawString(company, font, Constants.BlackBrush, rc, format);
			
			if (phoneNumber != null && phoneNumber.Length > 0) {
				format.Alignment = StringAlignment.Far;
				format.LineAlignment = StringAlignment.Far;
				g.DrawString(phoneNumber, font, Constants.BlackBrush, rc, format);
			
			}
			
			g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
		}

		public bool HandleKey(KeyEventArgs e) {
			return false;

		}

		public bool MoveDown() {

			// Bounds use whichever level is active, since both Index and GetNumItems follow
			// Catagory.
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
			return false;

		}

		public bool SetFocus() { return false; }
		public bool LoseFocus() { return false; }

		public void MouseDown(object sender, MouseEventArgs e) {
			// Rows are found by dividing by the fixed scaled height of 24, so clicks below the
			// last row are ignored.
			int index = e.Y / this.GetItemSize();
			if (index >= GetNumItems())
				return;

			if (index == Index)
				return;

			Index = index;

		}

	}//class
	
}//namespace
