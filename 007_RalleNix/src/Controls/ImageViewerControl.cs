/*
 * A control that shows one image at its natural size, centred on a white background. All painting
 * happens in OnPaint, and the background step is suppressed so the area is filled only once. It
 * implements the tabbing interface by refusing every call, so it never takes focus or handles
 * keys.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Controls
{
    public class ImageViewerControl : UserControl, ISupportTabbing
    {
        private IContainer components = null;

        /// <summary>
        /// Assigning this does not repaint. The new image appears at the next paint, so callers
        /// need to invalidate the control after changing it. Null leaves a plain white area.
        /// </summary>
        public Image Image = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer component container is released only during managed disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Dpi;
        }

        #endregion

        // Constructors and destructors
        public ImageViewerControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Left empty so the base class does not erase the area before OnPaint fills it, which
        /// avoids flicker.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.FillRectangle(Constants.WhiteBrush, this.ClientRectangle);
            if (Image != null)
            {
                // These offsets centre the image: a 240 by 300 client with a 100 by 50 image draws
                // it at 70, 125. An image larger than the client gets negative offsets and is
                // cropped equally on both sides.
                int numX = (this.ClientRectangle.Width / 2) - (Image.Width / 2);
                int numY = (this.ClientRectangle.Height / 2) - (Image.Height / 2);

                Rectangle destRect = new Rectangle(numX, numY, Image.Width, Image.Height);
                // The source rectangle is the whole image in pixels, so the image is never scaled.
                e.Graphics.DrawImage(Image, destRect, 0, 0, Image.Width, Image.Height, GraphicsUnit.Pixel, new ImageAttributes());

            }
        }

        #region ISupportTabbingObject Members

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

        #endregion
    }
}
