using System;
using System.Windows.Forms;
using System.Drawing;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;
using RalleNix.Data;

namespace RalleNix.Handler_Support
{
	/// <summary>
	/// Renders a single-row list holding at most one map ad, which is the only row that can be
	/// selected or acted on.
	/// </summary>
	public class MapsAdHandler : ISupportRenderedList, ISupportTabbing
    {
		protected AdvertisingItem MapsAd;
		protected int Index = 0;

        public MapsAdHandler()
        {
        }

		public void GetNextAd()
		{
			// When map ads are off, the previous ad is kept; ShowAd still hides it because it
			// checks the setting again.
			if (ExpressSettings.ShowMapAds)
				MapsAd = AdvertisingCache.GetNextMapsAd();
		}

		public bool ShowAd()
		{
			// Both conditions are checked on every call, so turning the setting off hides the ad
			// at once without clearing MapsAd.
			return ExpressSettings.ShowMapAds && MapsAd != null;
		}

        /// <summary>
        /// Get the current index
        /// </summary>
        /// <returns>int</returns>
        public int GetSelectedIndex()
        {
            return Index;
        }

        /// <summary>
        /// Get the current item
        /// </summary>
        /// <returns>object</returns>
        public object GetSelectedItem()
        {
            return null;
        }

        /// <summary>
        /// Get the number of items in the list
        /// </summary>
        /// <returns>int</returns>
        public int GetNumItems()
        {
			// The list is empty (zero rows) whenever the ad is hidden, so mouse hits and drawing
			// then have no row to select.
			if (!ShowAd())
				return 0;

            return 1;
        }

        /// <summary>
        /// Get the size of an item
        /// </summary>
        /// <returns>int</returns>
        public int GetItemSize()
        {
			// The row is at least 24 unscaled pixels tall and grows to the image height, e.g. a 40
			// px image gives 40 before scaling.
			int h = 24;

			if (ShowAd() && MapsAd.Image != null)
			{
				int imgH = MapsAd.Image.Height;
				if (imgH > h)
					h = imgH;
			}

			return Configuration.ScaleY(h);
        }

		/// <summary>
		/// Draw the item
		/// </summary>
		/// <param name="g">Graphics</param>
		/// <param name="rc">Rectangle</param>
		/// <param name="ndx">int</param>
		public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
		{
			StringFormat strFormat = new StringFormat();
			strFormat.Alignment = StringAlignment.Near;

			// Shading is drawn before the visibility check, so the selected row is shaded even
			// when no ad is shown.
			if (ndx == Index)
			{
				if (controlHasFocus)
					g.FillRectangle(Constants.ShadingBrush, rc);
				else
					g.FillRectangle(Constants.InactiveShadingBrush, rc);
			}

			if (ShowAd())
			{
				if (ndx == 0)
				{
					if (MapsAd.Image != null)
					{
						// Centres the image in the row; an image taller than the row gives a
						// negative offset and is clipped at the top.
						int top = rc.Top +(rc.Height/2 - MapsAd.Image.Height/2);
						int left = rc.Left + (rc.Width / 2 - MapsAd.Image.Width / 2);

						g.DrawImage(MapsAd.Image, left, top);
					}
					else
					{
						// With no image, the ad text is centred in both directions instead of
						// using the Near alignment set above.
						strFormat.Alignment = StringAlignment.Center;
						strFormat.LineAlignment = StringAlignment.Center;

						g.DrawString(MapsAd.adText, Constants.FontBold, Constants.BlackBrush, rc, strFormat);
					}

					// The separator starts at x = 0 rather than rc.Left, so it spans from the
					// control's left edge.
					g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
				}
				else
					ndx--;
			}
		}

		/// <summary>
		/// MouseDown handler
		/// </summary>
		/// <param name="e">MouseEventArgs</param>
		public void MouseDown(object sender, MouseEventArgs e)
		{
			// The row is found from the scaled row height; with one row, any tap beyond its bottom
			// edge is ignored.
			int ndx = e.Y / this.GetItemSize();
			if (ndx >= this.GetNumItems())
				return;

			if (ndx != this.Index)
			{
				this.Index = ndx;
			}
		}

        /// <summary>
        /// Move down the list
        /// </summary>
        /// <returns>bool</returns>
        public bool MoveDown()
        {
            return false;
        }

        /// <summary>
        /// Move up the list
        /// </summary>
        /// <returns>bool</returns>
        public bool MoveUp()
        {
            return false;
        }

		/// <summary>
		/// Move left
		/// </summary>
		/// <returns></returns>
		public bool MoveLeft(bool bRocker)
		{
			return false;
		}

		/// <summary>
		/// Move right
		/// </summary>
		/// <returns></returns>
		public bool MoveRight(bool bRocker)
		{
			return false;
		}

        /// <summary>
        /// Action handler
        /// </summary>
        /// <returns>bool</returns>
        public bool Action()
        {
			bool consume;
			bool bRetVal = false;

			// The out value from the ad's Action is read into consume but never looked at; only
			// the return value is passed on.
			if (ShowAd() && this.Index == 0)
				bRetVal = MapsAd.Action(out consume);

			return bRetVal;
        }

		/// <summary>
		/// Set focus event
		/// </summary>
		/// <returns></returns>
		public bool SetFocus()
		{
			return false;
		}

		/// <summary>
		/// Lose focus event
		/// </summary>
		/// <returns></returns>
		public bool LoseFocus()
		{
			return false;
		}

		/// <summary>
		/// Called to handle a key for a control
		/// </summary>
		/// <param name="e">KeyEventArgs</param>
		/// <returns>bool - indicates whether key is handled by the control or not</returns>
		public bool HandleKey(KeyEventArgs e)
		{
			return false;
		}
	}
}
