/*
 * Holds the data for one command bar entry: an ID, a notify target, short and long text, colour
 * choice, and large and small images. Every constructor forwards to Initialize with defaults:
 * black text, no colour override, and null for the values it does not receive.
 */
namespace RalleNix.Controls
{
    using System.Drawing;
    using System.Windows.Forms;

    public class TuxedoCommandBarItem
    {
        public int ID;
        /// <summary>
        /// Control to be notified for this item; null when a constructor without this argument is
        /// used.
        /// </summary>
        public Control WindowNotify;
        public string Text = string.Empty;
        public string LongText1 = string.Empty;
        public string LongText2 = string.Empty;
        /// <summary>
        /// Tile rectangle; it starts empty and is not set by any constructor.
        /// </summary>
        public Rectangle RcTile = Rectangle.Empty;
        public Image BmpImage;
        public Image BmpSmall;
        public Color TextColor = Color.Black;
        /// <summary>
        /// When false, TextColor is carried but marked as not in use.
        /// </summary>
        public bool UseTextColor = false;

        public TuxedoCommandBarItem(string text, int id)
        {
            this.Initialize(text, id, null, null, null, Color.Black, false, null, null);
        }

        public TuxedoCommandBarItem(string text, int id, Control windowNotify)
        {
            this.Initialize(text, id, windowNotify, null, null, Color.Black, false, null, null);
        }

        public TuxedoCommandBarItem(string text, int id, Control windowNotify, string longText1, string longText2, Image img)
        {
            this.Initialize(text, id, windowNotify, longText1, longText2, Color.Black, false, img, null);
        }

        public TuxedoCommandBarItem(string text, int id, Control windowNotify, string longText1, string longText2, Color txtColor, bool useTxtColor, Image img, Image imgSmall)
        {
            this.Initialize(text, id, windowNotify, longText1, longText2, txtColor, useTxtColor, img, imgSmall);
        }

        /// <summary>
        /// Assigns every field, so the null long texts passed by the shorter constructors replace
        /// the empty-string defaults. Calling it again resets the whole item except RcTile.
        /// </summary>
        public void Initialize(string text, int id, Control windowNotify, string longText1, string longText2, Color txtColor, bool useTxtColor, Image img, Image imgSmall)
        {
            this.Text = text;
            this.TextColor = txtColor;
            this.UseTextColor = useTxtColor;
            this.ID = id;
            this.WindowNotify = windowNotify;
            this.LongText1 = longText1;
            this.LongText2 = longText2;
            this.BmpImage = img;
            this.BmpSmall = imgSmall;
        }
    }
}
