/*
 * Presents a list of icon-and-label entries to a list control that calls back through the
 * rendered-list and tabbing interfaces; the list can be headed by a search advertisement row.
 * Whenever ShowAd is true the ad takes row 0, so the selection index, item count, selected item
 * and drawing all shift by one before touching Items. All rows share one height, which grows to
 * fit the ad image. MoveUp, MoveDown and MouseDown move the selection, and Action responds only on
 * the ad row.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using RalleNix.Data;
using RalleNix.Miscellaneous;

// ==============================================================================
// FrontPage Handler:

namespace RalleNix.Handler_Support
{
	public class FrontPageHandler : Interfaces.ISupportRenderedList, Interfaces.ISupportTabbing
	{
        // Private Representation -------------------------------------------
        protected AdvertisingItem SearchAd;
        /// <summary>
        /// Selected row, counted with the ad row included: when an ad is shown, 0 is the ad and
        /// Items start at 1.
        /// </summary>
        protected int Index;
        protected List<ImageListHandlerItem> Items = new List<ImageListHandlerItem>();
        /// <summary>
        /// Unscaled row height, before it is widened for the ad image and scaled.
        /// </summary>
        protected int ItemSize = 32;

		// ============================================================================
		// Constructor
        public FrontPageHandler()
		{
            // Picks the base row height from Configuration.UseMotoQLogic: 32 when set, 36
            // otherwise.
            if (Configuration.UseMotoQLogic)
                ItemSize = 32;
            else
                ItemSize = 36;

            // The ad must be fetched before the start row is chosen, because ShowAd depends on it.
            // With an ad, the selection starts on the first real item at row 1.
            GetNextAd();

            if (ShowAd() == true)
                Index = 1;
            else
                Index = 0;
		}

        #region ImageListHandlerScrolling members (literally!)
        // ============================================================================
        // Add an item
        public void AddItem(ImageListHandlerItem item)
        {
            // Add this item to our current list: ---------------------------
            Items.Add(item);
        }

        // ============================================================================
        // Get the next advertisement:
        public void GetNextAd()
        {
            // When ads are off, the previous ad is kept rather than cleared, but ShowAd still
            // hides it because it checks the same setting.
            if (ExpressSettings.ShowSearchAds == true)
            {
                SearchAd = AdvertisingCache.GetNextSearchAd();
            }
        }

        // Increments the ad's impression counter by 1:
        public void CountAdImpression()
        {
            // Counts only while the ad is actually shown, which also keeps SearchAd from being
            // null here.
            if (ShowAd() == true)
                SearchAd.Impression();
        }

        // Indicates whether to show or hide the advertisement:
        public bool ShowAd()
        {
            if (ExpressSettings.ShowSearchAds == true && SearchAd != null)
            {
                return true;
            }

            return false;
        }

        // ============================================================================
        // Return the selected index
        public int GetSelectedIndex()
		{
			return Index;
		}
		// Return the selected item
        public object GetSelectedItem()
		{
            // Converts the list row to an Items index. With an ad, row 0 is the ad and returns
            // null, and row 3 maps to Items[2].
            int ndx = Index;

            if (ShowAd() == true)
            {
                if (Index == 0)
                    return null;
                --ndx;
            }

            if (ndx >= 0 && ndx < Items.Count)
                return Items[ndx];
			return null;
		}


		// Return the number of items
        public int GetNumItems()
		{
            return Items.Count + (ShowAd() == true ? 1 : 0);
		}

		// ============================================================================
		// Render the item size
        public int GetItemSize()
		{
            int nMaxSize = ItemSize;

            // Every row gets the taller of ItemSize and the ad image height, before scaling; with
            // ItemSize 36 and a 50-pixel ad image, each row is ScaleY(50).
            if ((ShowAd() == true) && (SearchAd.Image != null))
            {
                int h = SearchAd.Image.Height;

                if (h > nMaxSize)
                    nMaxSize = h;
            }

            return Configuration.ScaleY(nMaxSize);
        }

		// ============================================================================
		// Render this item:
		public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
		{
            StringFormat fmt = new StringFormat();

			// ----------------------------------------------------------------
			// Graphically display selection:
			if (ndx == Index)
			{
				if (controlHasFocus == true)
				{
					g.FillRectangle(Constants.ShadingBrush, rc);
				}
				else
				{
					g.FillRectangle(Constants.InactiveShadingBrush, rc);
				}
			}

            // Row 0 draws the ad and returns; other rows step ndx down by one to reach their Items
            // entry.
            if (ShowAd() == true)
            {
                if (ndx == 0)
                {
                    if (SearchAd.Image != null)
                    {
                        // Centres the image in the row: a 20-pixel-high image in a row with Top 0
                        // and Height 36 is drawn at y = 0 + 18 - 10 = 8.
                        int y = rc.Top + (rc.Height / 2) - (SearchAd.Image.Height / 2);
                        int x = rc.Left + (rc.Width / 2) - (SearchAd.Image.Width / 2);

                        g.DrawImage(SearchAd.Image, x, y);
                    }
                    else
                    {
                        fmt.Alignment = StringAlignment.Center;
                        fmt.LineAlignment = StringAlignment.Center;
                        g.DrawString(SearchAd.adText, Constants.FontBold, Constants.BlackBrush, rc, fmt);
                    }

                    // Draw bottom line
                    g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
                    return;
                }

                --ndx;
            }

            string txt = Items[ndx].Name;

            // A row with no name draws nothing beyond the selection shading already filled, not
            // even the separator.
            if (txt == null)
                return;

            Font font = Items[ndx].Font;
            Image img = Items[ndx].Icon;
            int imgSize = 0;

			// ----------------------------------------------------------------
			// then show the label
            
            // Render the icon
            if (img != null)
            {
                // The icon sits 2 pixels in and is centred vertically, and the text starts after
                // the icon width plus 5. With rc.X at 0 and a 16-pixel icon, the icon is at 2 and
                // the text at 23; with no icon the text is at 5.
                rc.X += 2;
                int y = rc.Y + ((rc.Height / 2) - (img.Height / 2));

                imgSize = img.Width;

                Utility.DrawImageTransparent(g, img, rc.X, y);
            }

			// Render the text
            fmt.Alignment = StringAlignment.Near;
            fmt.LineAlignment = StringAlignment.Center;
			rc.X += imgSize + 5;

			g.DrawString(txt, font, Constants.BlackBrush, rc, fmt);

			// ----------------------------------------------------------------
			// Draw bottom line
			g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
		}
        #endregion


		// ============================================================================
		// Handle any key events:
		public bool HandleKey(KeyEventArgs e)
		{
			return false;
		}

		// ============================================================================
		// Move the array so the next item is visible:
		// Move selection down:
        public bool MoveDown()
		{
			if (Index < GetNumItems() - 1)
			{
				++Index;
                return true;
			}
            return false;
		}

		// Move selection up
        public bool MoveUp()
		{
			if (Index > 0)
			{
				--Index;
                return true;
			}
            return false;
		}

		// Move selection left:
        public bool MoveLeft(bool bRocker)
		{
            return false;
		}

		// Move selection right:
        public bool MoveRight(bool bRocker)
		{
            return false;
		}

		// ============================================================================
		// Activate selection
        public bool Action()
        {
            bool bHandled = false;

            bool bRedraw = false;

            // Only the ad row reacts and returns the ad's own result; any other row returns false.
            if (ShowAd() == true && Index == 0)
            {
                bRedraw = SearchAd.Action(out bHandled);
            }

            return bRedraw;
        }

		// ============================================================================
		// Gain keyboard focus:
        public bool SetFocus()
		{
			return true;
		}

		// ============================================================================
		// Handle lose focus events:
        public bool LoseFocus()
		{
			// Nothing now...
			return true;
		}

        // ============================================================================
        // Handle Mouse Down events:
        public void MouseDown(object sender, MouseEventArgs e)
        {
            // Uses the same equal-height hit test as the other rows; with the ad shown, tapping
            // row 0 selects the ad.
            int ndx = e.Y / GetItemSize();

            if (ndx >= GetNumItems())
                return;

            if (ndx != Index)
            {
                Index = ndx;
            }
        }
    }
}
