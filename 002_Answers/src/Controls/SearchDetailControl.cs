using System;
using System.Drawing;
using System.Windows.Forms;

using RalleNix.Miscellaneous;
using Answers.Data;

namespace Answers.Controls
{
    /// <summary>
    /// The pane under the 411 results list: name, address and phone number of the listing the
    /// list has selected, drawn the way Four11ListHandler draws a result.
    /// </summary>
    public class SearchDetailControl : System.Windows.Forms.UserControl
    {
        private Four11Result result = null;

        public SearchDetailControl()
        {
            this.BackColor = Color.White;
        }

        /// <summary>
        /// The listing to show; null leaves the pane empty.
        /// </summary>
        public Four11Result Result
        {
            set
            {
                result = value;
                this.Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle rc = this.ClientRectangle;

            g.FillRectangle(Constants.WhiteBrush, rc);
            g.DrawLine(Constants.GrayPen, rc.X, rc.Top, rc.Right, rc.Top);

            if (result == null)
                return;

            Rectangle rcText = rc;

            rcText.X += 2;
            rcText.Y += 2;
            rcText.Width -= 4;
            rcText.Height = Constants.FontBoldHeight;

            g.DrawString(result.Name, Constants.FontBold, Constants.BlackBrush, rcText);
            rcText.Y += rcText.Height;
            g.DrawString(result.Address1, Constants.FontNormal, Constants.BlackBrush, rcText);
            rcText.Y += rcText.Height;
            g.DrawString(result.Address2, Constants.FontNormal, Constants.BlackBrush, rcText);
            rcText.Y += rcText.Height;
            g.DrawString(Utility.FormatPhoneNumberDisplay(result.Phone), Constants.FontNormal, Constants.BlackBrush, rcText);
        }
    }
}
