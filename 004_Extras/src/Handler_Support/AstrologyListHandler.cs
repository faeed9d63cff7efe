/*
 * Keeps a list of AstrologyItem rows for a rendered list control and draws each row with an icon,
 * a right-aligned star count, the name and the date. Index is the single selection state: DrawItem
 * shades the row it points at, MoveUp and MoveDown step it, MouseDown sets it from a click, and
 * SelectedItem reads it. The MenuItemClicked event is raised only through OnMenuItemClicked.
 */
using System.Collections.Generic;
using System.Drawing;

using RalleNix.Data;
using RalleNix.Handler_Support;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace Extras.Handler_Support
{
    public class AstrologyListHandler : ISupportRenderedList, ISupportTabbing
    {
        public event MenuItemClicked? MenuItemClicked;
        public virtual void OnMenuItemClicked(MenuEventArgs e)
        {
            if (MenuItemClicked is null)
                return;

            MenuItemClicked(this, e);
        }
        /// <summary>
        /// Returns null when Index is past the end, which is the case for an empty list, where
        /// Index stays 0.
        /// </summary>
        public AstrologyItem? SelectedItem
        {
            get
            {
                if (Index >= Items.Count)
                    return null;

                return Items[Index];
            }
        }
        public int GetSelectedIndex() => Index;

        public List<AstrologyItem> Items = new List<AstrologyItem>();
        public int ItemHeight = 34;

        public int GetNumItems() => Items.Count;
        public int GetItemSize() => Configuration.ScaleY(ItemHeight);

        public int Index = 0;
        /// <summary>
        /// Returns the index boxed as an object, not the item itself.
        /// </summary>
        public object GetSelectedItem() => Index;

        public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
        {
            var item = Items[ndx];

            if (item is null)
                return;

            var br = new SolidBrush(Color.Black);
            var fr = Constants.FontNormal;
            if (ndx == Index)
            {
                if (controlHasFocus)
                    g.FillRectangle(new SolidBrush(Constants.ColorShading), rc);
                else
                    g.FillRectangle(new SolidBrush(Constants.ColorInactiveShading), rc);
            }

            var sf = new StringFormat();
            Image img = (Image)Utility.ImageMgr.ImageDictionary[$"extras_{item.Name.ToLower()}"]!;
            // Centres the icon vertically; a 34-pixel row with a 24-pixel icon gives y = rc.Y + 17
            // - 12 = rc.Y + 5.
            int y = rc.Y + (rc.Height / 2 - img.Height / 2);
            Utility.DrawImageTransparent(g, img, 2, y);
            int x = 2 + img.Width + 5;

            // Draw any stars
            img = (Image)Utility.ImageMgr.ImageDictionary["extras_star_rating_small"]!;
            y = rc.Y + (rc.Height / 2 - img.Height / 2);
            // Stars are placed right to left; with 16-pixel stars, star 0 starts at rc.Right - 18
            // and star 1 at rc.Right - 34.
            for (int i = 0; i < item.Stars; i++)
                Utility.DrawImageTransparent(g, img, rc.Right - 2 - ((i + 1) * img.Width), y);

            // The text area starts past the icon plus a 5-pixel gap and is inset 2 pixels top and
            // bottom, so the name sits at its top and the date at its bottom.
            var nr = rc;
            nr.X += x;
            nr.Y += 2;
            nr.Height -= 4;

            sf.Alignment = StringAlignment.Near;
            sf.LineAlignment = StringAlignment.Near;
            g.DrawString(item.Name, Constants.FontBold, br, nr, sf);
            sf.LineAlignment = StringAlignment.Far;
            g.DrawString(item.Date, Constants.FontNormal, br, nr, sf);

            g.DrawLine(new Pen(Constants.ColorSeparatorLine), 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
        }

        public bool HandleKey(System.Windows.Forms.KeyEventArgs e) => false;

        public bool MoveDown()
        {
            // On an empty list the bound is -1, so Index never moves; false tells the caller
            // nothing changed.
            if (Index < GetNumItems() - 1)
            {
                Index++;
                return true;
            }
            return false;
        }

        public bool MoveUp()
        {
            if (Index > 0)
            {
                Index--;
                return true;
            }
            return false;
        }

        public bool MoveLeft(bool bRocker) => false;
        public bool MoveRight(bool bRocker) => false;

        public bool Action() => false;

        public bool SetFocus() => true;
        public bool LoseFocus() => true;

        public void MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Integer division maps the click to a row; with 34-pixel rows, y = 80 selects row 2.
            // Clicks below the last row are ignored.
            int NdxNew = e.Y / GetItemSize();

            if (NdxNew >= GetNumItems())
                return;

            if (NdxNew != Index)
                Index = NdxNew;
        }
    }
}
