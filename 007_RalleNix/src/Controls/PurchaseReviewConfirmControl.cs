/*
 * Paints a purchase order summary by hand in OnPaint from public string fields that the caller
 * sets before the control paints, with Review choosing between a review layout and a confirm
 * layout. Layout is one top-down pass in which a running rectangle's Y advances row by row:
 * heading, product and price, then in confirm mode the optional cost rows, and in review mode the
 * promo code. The contact, billing and payment lines follow, read from AccountSettings and
 * ExpressSettings, and review mode ends with italic review text. Scrolling relies on AutoScroll
 * plus a hidden panel resized to the painted height, and MoveUp and MoveDown page through it.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;

namespace RalleNix.Controls
{
	public class PurchaseReviewConfirmControl : System.Windows.Forms.UserControl, ISupportTabbing
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Chooses the layout: true draws the review heading, promo code and italic review text;
		/// false draws the confirm heading and the shipping, discount, tax and total rows.
		/// </summary>
		public bool Review = true;
		/// <summary>
		/// Selects the last billing line: the carrier's phone bill when true, otherwise the masked
		/// card ending in AccountSettings.Last4.
		/// </summary>
		public bool PayWithPhoneBill = false;
		/// <summary>
		/// Amounts and text are drawn exactly as given, with no formatting; the Shipping,
		/// PromoDiscount, Tax and Total rows are skipped when left empty.
		/// </summary>
		public string Product = string.Empty;
		public string Price =string.Empty;
		public string Shipping = string.Empty;
		public string PromoDiscount = string.Empty;
		public string PromoCode = string.Empty;
		public string Tax = string.Empty;
		public string Total = string.Empty;
		public string Email = string.Empty;

		/// <summary>
		/// Child control whose height OnPaint sets to the painted content height, so AutoScroll,
		/// which measures child controls, gets a scroll range matching the hand-drawn content.
		/// </summary>
		private Panel hiddenPanel = new Panel();
		public DBGraphics memGraphics = new DBGraphics();

        public PurchaseReviewConfirmControl()
		{
			// This call is required by the designer.
			InitializeComponent();

			//see http://support.microsoft.com/default.aspx?scid=kb;en-us;953002
			hiddenPanel.Location = new Point(0,0);
			hiddenPanel.Size = new Size(1,1);
			this.Controls.Add(hiddenPanel);

			this.AutoScroll = true;
		}

		#region painting
        /// <summary>
        /// OnPaint fills the whole client area itself, so the background erase is skipped.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Override base class to prevent background painting. 
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // Drawing goes to the off-screen buffer when one is available and is copied to the
            // screen by Render at the end; otherwise it goes straight to e.Graphics.
            memGraphics.CreateDoubleBuffer(e.Graphics, this.ClientRectangle.Width,
                this.ClientRectangle.Height);


            Graphics g = e.Graphics;

            if (memGraphics.CanDoubleBuffer())
            {
                g = memGraphics.g;
            }

            g.FillRectangle(Constants.WhiteBrush, 0, 0,
                this.ClientRectangle.Width, this.ClientRectangle.Height);

            Rectangle rc = this.ClientRectangle;
            // Starting at AutoScrollPosition.Y, which is zero or negative, shifts all content up
            // by the scrolled distance; every later row is placed relative to this.
            rc.Y = this.AutoScrollPosition.Y;
			rc.X = 5;
			rc.Width -= 10;

            SolidBrush brush = Constants.DkBluBrush;
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;

			rc.Height = Constants.FontBoldHeight ;
			
			if(Review)
			{
				g.DrawString(SharedStrings.ReviewOrder, Constants.FontBold,
					Constants.BlackBrush, rc, format);
			}
			else
			{
				g.DrawString(SharedStrings.ConfirmOrder, Constants.FontBold,
					Constants.BlackBrush, rc, format);
			}

            rc.Y += Constants.FontNormalHeight;

            rc.Y += Constants.FontNormalHeight / 2;

            // The price is measured so it can be right-aligned, and left then backs off 5 pixels
            // so the product name wraps only in the space left of the price. Example: rc.Right 235
            // and a price 40 wide put the price at 195, left becomes 190, and the name gets 190 -
            // 5 = 185 pixels starting at x 5.
            Size size = g.MeasureString(Price, Constants.FontNormal).ToSize() ;

            int width = size.Width;
            int left = rc.Right - width;

            g.DrawString(Price, Constants.FontNormal,
                brush, new Rectangle(left, rc.Y, width, rc.Height));
            left -= 5;

            // The Y returned by the wrap becomes the next row position, so a long name pushes
            // everything below it down.
            rc.Y = Utility.WrapString(g, Product,
                new Rectangle(rc.X, rc.Y, left - rc.X, Constants.FontNormalHeight),
                Constants.FontNormal, brush);


			if(! Review)
			{
				// Steps back one normal line height from the wrap result and draws the gray
				// separator there; the cost rows below start at that Y.
				rc.Y -= Constants.FontNormalHeight;

				g.DrawLine(Constants.GrayPen, rc.X, rc.Y, rc.Width, rc.Y);

				// Each optional cost row repeats the price pattern: value right-aligned, label in
				// the remaining width indented 5 pixels, then a black rule one line lower. Total
				// uses the bold font, advances by the bold height and has no rule.
				if(Shipping != string.Empty)
				{
					size = g.MeasureString(Shipping, Constants.FontNormal).ToSize();
					width = size.Width ;
					left = rc.Right - width;
					
					g.DrawString(Shipping, Constants.FontNormal,
						brush, new Rectangle(left, rc.Y, width, rc.Height));
					left -= 5;

					g.DrawString(SharedStrings.Shipping, Constants.FontNormal,
						brush, new Rectangle(rc.X+5, rc.Y, left - rc.X, Constants.FontNormalHeight));

					rc.Y +=Constants.FontNormalHeight;

					g.DrawLine(Constants.BlackPen, rc.X, rc.Y, rc.Width, rc.Y);
				}

				if(PromoDiscount != string.Empty)
				{
					size = g.MeasureString(PromoDiscount, Constants.FontNormal).ToSize();
					width = size.Width ;
					left = rc.Right - width;
					
					g.DrawString(PromoDiscount, Constants.FontNormal,
						brush, new Rectangle(left, rc.Y, width, rc.Height));
					left -= 5;

					g.DrawString(SharedStrings.PromotionDiscount, Constants.FontNormal,
						brush, new Rectangle(rc.X+5, rc.Y, left - rc.X, Constants.FontNormalHeight));

					rc.Y +=Constants.FontNormalHeight;

					g.DrawLine(Constants.BlackPen, rc.X, rc.Y, rc.Width, rc.Y);
				}

				if(Tax != string.Empty)
				{
					size = g.MeasureString(Tax, Constants.FontNormal).ToSize();
					width = size.Width ;
					left = rc.Right - width;
					
					g.DrawString(Tax, Constants.FontNormal,
						brush, new Rectangle(left, rc.Y, width, rc.Height));
					left -= 5;

					g.DrawString(SharedStrings.Tax, Constants.FontNormal,
						brush, new Rectangle(rc.X+5, rc.Y, left - rc.X, Constants.FontNormalHeight));

					rc.Y +=Constants.FontNormalHeight;

					g.DrawLine(Constants.BlackPen, rc.X, rc.Y, rc.Width, rc.Y);
				}


				if(Total != string.Empty)
				{
					size = g.MeasureString(Total, Constants.FontBold).ToSize();
					width = size.Width ;
					left = rc.Right - width;
					
					g.DrawString(Total, Constants.FontBold,
						brush, new Rectangle(left, rc.Y, width, rc.Height));
					left -= 5;

					g.DrawString(SharedStrings.Total, Constants.FontBold,
						brush, new Rectangle(rc.X+5, rc.Y, left - rc.X, Constants.FontNormalHeight));

					rc.Y +=Constants.FontBoldHeight;
				}

				rc.Y += Constants.FontNormalHeight / 2;
			}

			// The promo code line appears only in review mode, and only when a code was set.
			if(Review && PromoCode != string.Empty)
			{
				string s = string.Empty;

				s = string.Format(SharedStrings.PromotionCodeFormat, 
					(PromoCode.Length > 0) ? PromoCode : SharedStrings.none);
                g.DrawString(s, Constants.FontNormal,
                    Constants.BlackBrush, rc);

				// Advances one and a half lines, truncated to int; a 13-pixel line height gives
				// 19.
				rc.Y += (int)(Constants.FontNormalHeight * 1.5);

			}

			string strToShow = string.Empty;

			// The contact line shows the account e-mail for Wi-Fi accounts and the formatted phone
			// number otherwise, both read from ExpressSettings rather than from the fields above.
			if(ExpressSettings.IsWiFiAccount)
			{
				strToShow =string.Format(SharedStrings.EMailFormat,
				ExpressSettings.EMail);
			}
			else
			{
				strToShow = 
					string.Format(SharedStrings.PhoneNumberFormat, 
				Utility.FormatPhoneNumberDisplay(ExpressSettings.Phone));
			}

            g.DrawString(strToShow, Constants.FontNormal,
                Constants.BlackBrush, rc);

            rc.Y += Constants.FontNormalHeight;

			rc.Height = Constants.FontBoldHeight;
			
			g.DrawString(SharedStrings.Billing + ":", Constants.FontBold,
				Constants.BlackBrush, rc);

			rc.Y += Constants.FontBoldHeight;

			rc.Height = Constants.FontNormalHeight;

            g.DrawString(SharedStrings.Name + ": " + AccountSettings.FirstName + " " +
                 AccountSettings.LastName, Constants.FontNormal,
                Constants.BlackBrush, rc);

            rc.Y += Constants.FontNormalHeight;

            g.DrawString(SharedStrings.ZIP + ": " + AccountSettings.Zip, Constants.FontNormal,
                Constants.BlackBrush, rc);
            rc.Y += Constants.FontNormalHeight;

            // Width of the bill-to label, used to indent the next line so the payment method
            // starts under the label's value.
            width = g.MeasureString(SharedStrings.BillTo + ": ", Constants.FontNormal).ToSize().Width;

            g.DrawString(SharedStrings.BillTo + ": " + AccountSettings.Type, Constants.FontNormal,
                Constants.BlackBrush, rc);
            rc.Y += Constants.FontNormalHeight;

            if (PayWithPhoneBill)
            {
                g.DrawString(ExpressSettings.CarrierDesc + " " + SharedStrings.PhoneBill.ToLower(), Constants.FontNormal,
                    Constants.BlackBrush, new Rectangle(rc.Left + width, rc.Y, rc.Right - width, rc.Height));
            }
            else
            {
                // Only the last four digits are shown, behind a fixed mask.
                g.DrawString("xxxx-xxxx-xxxx-" + AccountSettings.Last4, Constants.FontNormal,
                    Constants.BlackBrush, new Rectangle(rc.Left + width, rc.Y, rc.Right - width, rc.Height));
            }
            rc.Y += Constants.FontNormalHeight;

			if(Review)
            {
				rc.Y +=  Constants.FontNormalHeight / 2;
				rc.Y = Utility.WrapString(g, SharedStrings.ReviewText, 
					rc, Constants.FontItalic);
			}

			// rc.Y is in scrolled coordinates, so adding the scroll distance gives the full
			// content height. Example: scrolled 100 pixels with rc.Y ending at 250 gives a
			// 350-pixel panel.
			hiddenPanel.Size = new Size(1, rc.Y + Math.Abs(this.AutoScrollPosition.Y));

            // Render must come last, after every row has been drawn into the buffer.
            if (memGraphics.CanDoubleBuffer())
            {
                memGraphics.Render(e.Graphics);
            }
        }
		#endregion

        #region ISupportTabbing Members

        /// <summary>
        /// Pages down by the client height minus 20 pixels of overlap. WinForms reads
        /// AutoScrollPosition as negative but takes positive values when set, hence Math.Abs; the
        /// position clamps at the bottom, so an unchanged value returns false there.
        /// </summary>
        public bool MoveDown()
        {
            int oldPosition = 0;
            oldPosition = this.AutoScrollPosition.Y;

            int pos = System.Math.Abs(this.AutoScrollPosition.Y);

			pos += this.ClientRectangle.Height - 20;

            this.AutoScrollPosition = new Point(this.AutoScrollPosition.X, pos);

            return (this.AutoScrollPosition.Y != oldPosition);
        }

        /// <summary>
        /// Pages up by the client height plus 10 pixels and returns true whenever the view was not
        /// already at the top.
        /// </summary>
        public bool MoveUp()
        {
			if (this.AutoScrollPosition.Y != 0)
			{
				int pos = System.Math.Abs(this.AutoScrollPosition.Y);

				pos -= this.ClientRectangle.Height + 10;

				this.AutoScrollPosition = new Point(this.AutoScrollPosition.X, pos);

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

        public bool SetFocus()
        {
            return true;
        }

        public bool LoseFocus()
        {
            return true;
        }

        public bool HandleKey(KeyEventArgs e)
        {
            return false;
        }

        #endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The buffer is released whether or not disposing is true, and nulling it makes a
			// second Dispose skip it.
			if (memGraphics != null)
			{
				memGraphics.Dispose();
                memGraphics = null;
			}
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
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
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        }
		#endregion
	}
}
