/*
 * Shows one image centred on a white full-screen form, with an optional credit line and icon under
 * it and an OK button image in the top-right corner. OnPaint does all of the layout and drawing on
 * every paint, and records where it drew the OK button in RectOkButton. The MouseUp handler
 * hit-tests against that rectangle, so clicks cannot close the form until at least one paint has
 * run. Pressing Return also closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;

using RalleNix.Handler_Support;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;


namespace RalleNix.Forms
{
    public partial class ImageViewerForm : BaseForm
    {
        public Image Image = null;
        protected static Image imgOkButton = null;

        public string Caption = string.Empty, Credit = string.Empty;
        protected Rectangle RectOkButton = Rectangle.Empty;
        protected static Image imgAP = null;

        public ImageViewerForm()
        {
            InitializeComponent();

            LocalizeForm();

            // Both images are static, so they are loaded once and then shared by every later
            // instance of the form.
            if (imgAP == null)
                imgAP = Miscellaneous.Utility.LoadImage("ExpressResources.Money.marketnews_small.png");
            if (imgOkButton == null)
                imgOkButton = Miscellaneous.Utility.LoadImage("ExpressResources.Shared.okbutton.png");
        }

        private void LocalizeForm()
        {
        }

        /// <summary>
        /// Background erasing is skipped because OnPaint fills the whole client area with white
        /// itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e) {}

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle rcCredit = Rectangle.Empty;

            g.FillRectangle(Constants.WhiteBrush, this.ClientRectangle);

            if (Image != null)
            {
                // Centres the image in the client area. An image larger than the client gets a
                // negative offset and is clipped on both sides.
                int x = this.ClientRectangle.Width / 2 - Image.Width / 2;
                int y = this.ClientRectangle.Height / 2 - Image.Height / 2;

                Rectangle rcSource = new Rectangle(x, y, Image.Width, Image.Height);

                // Credit is overwritten in place, so a credit without this marker text is cleared
                // for good and later paints see it as empty.
                if (Credit.IndexOf("AP Photo") == -1)
                    Credit = string.Empty;

                if (Credit != string.Empty)
                {
                    Credit = Credit.Replace('\n', ' ');
                    Credit = Credit.Trim();

                    SizeF sizeCredit = g.MeasureString(Credit, Constants.FontNormal);
                    rcCredit = new Rectangle(rcSource.X + 4, rcSource.Bottom + 2, (int)sizeCredit.Width, (int)sizeCredit.Height);

                    // Shift horizontally to center it
                    if (rcCredit.X + (int)sizeCredit.Width + imgAP.Width + 4 > this.ClientRectangle.Right)
                    {
                        // Centres the icon and text together. For example, a client width of 240,
                        // text width of 100 and icon width of 20 give 120 - 50 - 24 = 46.
                        rcCredit.X = this.ClientRectangle.Width / 2 - ((int)sizeCredit.Width) / 2 - (imgAP.Width + 4);
                    }
                    if (rcCredit.X < this.ClientRectangle.X)
                        rcCredit.X = this.ClientRectangle.X + 4;

                    // When the credit would fall off the bottom, it is pinned to the bottom edge.
                    // The image is then moved to the top and squeezed vertically into the height
                    // that is left.
                    if (rcCredit.Bottom > this.ClientRectangle.Bottom)
                    {
                        rcCredit.Y = this.ClientRectangle.Bottom - rcCredit.Height;
                        rcSource.Height = this.ClientRectangle.Height - rcCredit.Height;
                        rcSource.Y = 0;
                    }

                    if (imgAP != null)
                    {
                        Rectangle rcSrc = rcCredit;
                        // The text starts after the icon plus a 4-pixel gap.
                        rcCredit.X += imgAP.Width + 4;
                        Utility.DrawImageTransparent(g, imgAP, rcSrc.X, rcSrc.Y);
                    }
                    g.DrawString(Credit, Constants.FontNormal, Constants.BlackBrush, rcCredit);
                }

                // The whole source image is drawn into rcSource, so a reduced rcSource height
                // scales the image rather than cropping it.
                g.DrawImage(Image, rcSource, 0, 0, Image.Width, Image.Height, GraphicsUnit.Pixel, new ImageAttributes());
            }

            if (imgOkButton != null)
            {
                // The button sits 5 pixels in from the top and right edges of the client area.
                RectOkButton = new Rectangle(this.ClientRectangle.Right - 5 - imgOkButton.Width, this.ClientRectangle.Top + 5, imgOkButton.Width, imgOkButton.Height);
                ImageAttributes ia = new ImageAttributes();
                // Magenta pixels in the button image are drawn as transparent.
                ia.SetColorKey(Color.FromArgb(255, 0, 255), Color.FromArgb(255, 0, 255));
                g.DrawImage(imgOkButton, RectOkButton, 0, 0, imgOkButton.Width, imgOkButton.Height, GraphicsUnit.Pixel, ia);
            }
        }

        private void ImageViewerForm_MouseUp(object sender, MouseEventArgs e)
        {
            if (RectOkButton.Contains(e.X, e.Y))
            {
                this.Close();
            }
        }

        private void ImageViewerForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                this.Close();
        }

    }
}
