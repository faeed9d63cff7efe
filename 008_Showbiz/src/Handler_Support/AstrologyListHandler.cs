/*
 * Adapts a list of astrology items to a rendered list that supports keyboard and mouse selection.
 * Each row draws an icon named after the item, its name and date, and one star image per star.
 * Icons and the star image are loaded once and cached in a dictionary shared by every DrawItem
 * call; Dispose releases them. One Index field holds the selection, moved by MoveUp, MoveDown or
 * MouseDown and read by DrawItem to shade the selected row.
 */
using System;
using System.Collections.Generic;
using RalleNix.Interfaces;
using System.Windows.Forms;
using System.Drawing;
using RalleNix.Data;
using RalleNix.Miscellaneous;

namespace Showbiz.Handler_Support
{
    public class AstrologyListHandler : ISupportRenderedList, ISupportTabbing
    {
        protected Dictionary<string, Image> Images = new Dictionary<string, Image>();
        public int ItemHeight = 34;
        public List<AstrologyItem> Items = new List<AstrologyItem>();
        public int Index;

        #region Events
        public event RalleNix.Handler_Support.MenuItemClicked MenuItemClicked;
        /// <summary>
        /// Raises MenuItemClicked only when at least one handler is attached.
        /// </summary>
        public virtual void OnMenuItemClicked(RalleNix.Handler_Support.MenuEventArgs e)
        {
            if (MenuItemClicked != null)
                MenuItemClicked(this, e);
        }
        #endregion
        /// <summary>
        /// Yields null when Index is at or past the end, such as an empty list with Index 0.
        /// </summary>
        public AstrologyItem SelectedItem
        { get { return (this.Index >= Items.Count) ? null : Items[this.Index]; } }

        /// <summary>
        /// Clearing after disposal makes the next draw load fresh images.
        /// </summary>
        public void Dispose()
        {
            foreach (Image image in Images.Values)
                image.Dispose();

            Images.Clear();
        }
        #region ISupportRenderedList Members

        public int GetSelectedIndex()
        {
            return this.Index;
        }

        public object GetSelectedItem()
        {
            return Index;
        }

        public int GetNumItems()
        {
            return this.Items.Count;
        }

        /// <summary>
        /// The same scaled height sizes the rows and maps mouse Y to a row in MouseDown.
        /// </summary>
        public int GetItemSize()
        {
            return Configuration.ScaleY(this.ItemHeight);
        }

        public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
        {
            AstrologyItem item = this.Items[ndx];

            if (item == null)
                return;

            // draw the selection
            if (ndx == this.Index)
            {
                if (controlHasFocus)
                {
                    g.FillRectangle(Constants.ShadingBrush, rc);
                }
                else
                {
                    g.FillRectangle(Constants.InactiveShadingBrush, rc);
                }
            }

            StringFormat sf = new StringFormat();

            Image image = null;
            // The cache key and resource name both use the lowercased name, so differently cased
            // names share one image.
            string name = item.Name.ToLower();
            if (this.Images.ContainsKey(name))
            {
                image = Images[name];
            }
            else
            {
                image = Utility.LoadImage("ExpressResources.Extras." + name + ".png");
                Images[name] = image;
            }

            // Centers the icon vertically; a 34-pixel row at Y 34 with a 20-pixel icon gives 34 +
            // 17 - 10 = 41.
            int imgHeight = rc.Y + ((rc.Height / 2) - (image.Height / 2));
            Utility.DrawImageTransparent(g, image, 2, imgHeight);

            // Text starts 5 pixels past the icon, e.g. X 27 for a 20-pixel icon.
            int xOffset = 2 + image.Width + 5;

            if (Images.ContainsKey("stars"))
            {
                image = Images["stars"];
            }
            else
            {
                image = Utility.LoadImage("ExpressResources.Extras.star_rating_small.png");
                Images["stars"] = image;
            }

            if (image != null)
            {
                imgHeight = rc.Y + ((rc.Height / 2) - (image.Height / 2));
                // Stars are laid right to left; with Right 240 and 10-pixel stars, star 0 sits at
                // X 228 and star 1 at 218.
                for (int i = 0; i < item.Stars; i++)
                    Utility.DrawImageTransparent(g, image, 
                        rc.Right - 2 - ((i + 1) * image.Width), imgHeight);
            }

            Rectangle rcText = rc;
            rcText.X += xOffset;
            rcText.Y += 2;
            rcText.Height -= 4;
            sf.Alignment = StringAlignment.Near;

            // Drawing into one rectangle with Near and then Far line alignment puts the name at
            // the top and the date at the bottom.
            sf.LineAlignment = StringAlignment.Near;
            g.DrawString(item.Name, Constants.FontBold, Constants.BlackBrush, rcText, sf);
            sf.LineAlignment = StringAlignment.Far;
            g.DrawString(item.Date, Constants.FontNormal, Constants.BlackBrush, rcText, sf);

            // The separator uses the row's last pixel line, inside rc.
            g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
        }
        #endregion

        #region ISupportTabbing Members

        /// <summary>
        /// No keys are handled here, so all key input is left to the caller.
        /// </summary>
        public bool HandleKey(KeyEventArgs e)
        {
            return false;
        }

        public bool MoveDown()
        {
            // Stops at the last row; on an empty list 0 < -1 fails, so nothing moves.
            if (this.Index < GetNumItems() - 1)
            {
                this.Index++;
                return true;
            }

            return false;
        }

        public bool MoveUp()
        {
            if (this.Index > 0)
            {
                this.Index--;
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

        /// <summary>
        /// Focus is always accepted and released.
        /// </summary>
        public bool SetFocus()
        {
            return true;
        }

        public bool LoseFocus()
        {
            return true;
        }

        public void MouseDown(object sender, MouseEventArgs e)
        {
            // Maps the press to a row: with 34-pixel rows, Y 70 gives row 2.
            int ndx = e.Y / GetItemSize();

            // A press below the last row leaves the selection unchanged.
            if (ndx >= GetNumItems())
                return;

            // move the selection before executing the action
            if (ndx != this.Index)
                this.Index = ndx;
        }
        #endregion
    }
}
