/*
 * Draws a single fixed-height list entry that sums up a movie: its name, a running-time row with
 * the value aligned right, and its genres followed by the rating. The list reads the item count,
 * size and drawing from this handler, which always reports one item. When the list has focus, the
 * name row is shaded and its rectangle is kept for mouse hit tests. The tabbing methods all return
 * false.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;
using Showbiz.Data;

namespace Showbiz.Handler_Support
{
    public class MovieInfoHandler : ISupportRenderedList, ISupportTabbing
    {
        public ShowbizMovie Movie;

        public int GetSelectedIndex()
        {
            return 0;
        }

        public object GetSelectedItem()
        {
            return null;
        }

        public int GetNumItems()
        {
            return 1;
        }

        /// <summary>
        /// The base height of 45 is scaled by Configuration for the display.
        /// </summary>
        public int GetItemSize()
        {
            return Configuration.ScaleY(45);
        }

        /// <summary>
        /// Bounds of the shaded name row, updated only when drawn with focus and read by MouseDown.
        /// </summary>
        Rectangle rcName = new Rectangle();
        public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
        {
            // With no movie, nothing is drawn, not even the separator.
            if (Movie == null) return;

            Brush brush = Constants.BlackBrush;
            StringFormat sf = new StringFormat();
            // NoWrap keeps each string on its own row of height FontNormalHeight.
            sf.FormatFlags = StringFormatFlags.NoWrap;
            int height = Constants.FontNormalHeight;

            Rectangle rcItem = rc;
            rcItem.X += 5;
            rcItem.Width -= 10;

            if (controlHasFocus)
            {
                rcName = rcItem;
                rcName.Height = height;
                g.FillRectangle(Constants.ShadingBrush, rcName);
            }
            g.DrawString(Movie.Name, Constants.FontBold, brush, rcItem, sf);
            rcItem.Y += height;
            g.DrawString(Strings.RunningTime, Constants.FontBold, brush, rcItem, sf);
            // Set after the label is drawn, so the runtime sits at the right of the same row. It
            // stays Far for the genre row.
            sf.Alignment = StringAlignment.Far;
            g.DrawString(Movie.Runtime, Constants.FontNormal, brush, rcItem, sf);

            rcItem.Y += height;
            StringBuilder sb = new StringBuilder();
            // Each genre is followed by a space, and ", " goes before the rating only when there
            // are genres. Example: genres Drama and Comedy with rating PG give "Drama Comedy ,
            // PG". With no genres, the result is just "PG".
            foreach (string s in Movie.Genres)
            {
                sb.Append(s);
                sb.Append(" ");
            }
            if (sb.Length > 0) sb.Append(", ");
            sb.Append(Movie.Rating);
            g.DrawString(sb.ToString(), Constants.FontNormal, brush, rcItem, sf);
            // The separator runs along the bottom of the full item rectangle, ignoring the 5-pixel
            // side insets.
            g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
        }

        public void MouseDown(object sender, MouseEventArgs e)
        {
            rcName.Contains(new Point(e.X, e.Y));
        }

        public bool MoveDown()
        {
            return false;
        }

        public bool MoveUp()
        {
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

        public bool SetFocus()
        {
            return false;
        }

        public bool LoseFocus()
        {
            return false;
        }

        public bool HandleKey(KeyEventArgs e)
        {
            return false;
        }
    }
}
