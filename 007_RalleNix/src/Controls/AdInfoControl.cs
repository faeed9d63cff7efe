/*
 * Shows an advertising item's details in a scrollable pane. In About mode it draws the item's info
 * image plus the short description; in Info mode it draws the long description. Setting Item or
 * resizing calls CalcTotalHeight, which picks Image, wraps the text into Lines and returns the
 * content height that sizes the hidden panel behind AutoScroll; both then scroll back to the top.
 * OnPaint only draws what CalcTotalHeight prepared, through a double buffer. Changing Mode alone
 * does not recompute Lines; the change shows after the next Item assignment or resize.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using RalleNix.Interfaces;
using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Debug;

namespace RalleNix.Controls
{
	public class AdInfoControl : System.Windows.Forms.UserControl, ISupportTabbing
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Image and Lines are filled by CalcTotalHeight and only read by OnPaint.
		/// </summary>
		private Image Image = null;
		
		private List<string> Lines = new List<string>();
		public enum ControlMode:int { About=0, Info } 
		public ControlMode Mode = ControlMode.About;
		private AdvertisingItem _Item = null;
		/// <summary>
		/// Assigning null clears the cached image and lines and shrinks the hidden panel to zero
		/// height.
		/// </summary>
		public AdvertisingItem Item { get { return _Item; } set 
								 { 
								    _Item = value; 
								    hiddenPanel.Size = new Size(1, CalcTotalHeight()); 
								    AutoScrollPosition = new Point(0, 0);
								 } }
		
		private Panel hiddenPanel = new Panel();
		private DBGraphics memGraphics = new DBGraphics();

		public AdInfoControl()
		{
			InitializeComponent();
			
			hiddenPanel.Location = new Point(0, 0);
			hiddenPanel.Size = new Size(1, 1);
			Controls.Add(hiddenPanel);
			
			AutoScroll = true;
		}
		
		/// <summary>
		/// Measures before any paint happens, so it borrows a Graphics from a temporary Control.
		/// With a 60-pixel image and text that wraps into 5 lines at a font height of 14, it
		/// returns 60 + 70 = 130.
		/// </summary>
		private int CalcTotalHeight()
		{
			int nHeight = 0;
			Image = null;
			Lines.Clear();
			
			if (Item == null)
			{
				return 0;
			}

			using (Control c = new Control())
			{
				Graphics g = c.CreateGraphics();
				int height = Constants.FontNormalHeight;
				String txt = String.Empty;
				// Any other mode leaves txt empty and no image, which gives a height of 0.
				if (Mode == ControlMode.About) 
				{
					Image = Item.InfoImage;
					txt = Item.ShortDesc;
				}
				else if (Mode == ControlMode.Info) 
				{
					txt = Item.LongDesc;
				}
				
				if (Image != null) nHeight+= Image.Height;
				if (txt != String.Empty)
				{
					// The width minus 4 matches the 2-pixel side margins that OnPaint uses for the
					// text rectangle.
					Lines = Utility.SegmentStringAcrossLines(g, Constants.FontNormal, txt, ClientRectangle.Width - 4);
					nHeight+= height * Lines.Count;
				}
				g.Dispose();
			}
			return nHeight;
		}
		protected override void OnResize(EventArgs e)
		{
			hiddenPanel.Size = new Size(1, CalcTotalHeight());
			AutoScrollPosition = new Point(0, 0);
		}
		
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (_Item == null) return; 
			// Unlike AboutControl, the buffer is recreated on every paint instead of only on
			// resize.
			memGraphics.CreateDoubleBuffer(e.Graphics, ClientRectangle.Width, ClientRectangle.Height);
			Graphics g = e.Graphics;
			if (memGraphics.CanDoubleBuffer()) g = memGraphics.g;

			g.FillRectangle(Constants.WhiteBrush, 0, 0, ClientRectangle.Width, ClientRectangle.Height);
			Rectangle r = ClientRectangle;
			r.Y = AutoScrollPosition.Y;//Don't use Top here

			if (Image != null)
			{
				Utility.DrawImageTransparent(g, Image, 0, r.Y);
				r.Y+=Image.Height;
			}

			if (Lines.Count > 0)
			{
				// Starts with zero height so the loop's first step places line one at r.Y.
				Rectangle valRect = new Rectangle(ClientRectangle.Left + 2, r.Y, ClientRectangle.Width-4, 0);
				StringFormat textFormat = new StringFormat();
				textFormat.Alignment = StringAlignment.Near;
				int height = Constants.FontNormalHeight;

				foreach (string text in Lines)
				{
					// Each line's rectangle starts at the bottom of the previous one.
					valRect = new Rectangle(valRect.Left, valRect.Bottom, valRect.Width, height);
					// Stops once a line starts below the view and skips lines that lie entirely
					// above it, so only visible rows are drawn.
					if (valRect.Top > ClientRectangle.Bottom) break;
					if (valRect.Bottom > 0) g.DrawString(text, Constants.FontNormal, Constants.BlackBrush, valRect);
				}
			}
			if (memGraphics.CanDoubleBuffer())
			{
				memGraphics.Render(e.Graphics);
			}
		}


		/// <summary>
		/// Pages down by the client height minus 20; returns false once the scroll position stops
		/// changing.
		/// </summary>
		public bool MoveDown()
		{
			int nOff, nOld = AutoScrollPosition.Y;
			nOff = Math.Abs(AutoScrollPosition.Y);
			nOff+= ClientRectangle.Height - 20;
			AutoScrollPosition = new Point(AutoScrollPosition.X, nOff);
			return AutoScrollPosition.Y != nOld;
		}
		/// <summary>
		/// Steps back by the client height plus 10 and reports true whenever the view is not
		/// already at the top.
		/// </summary>
		public bool MoveUp()
		{
			if (AutoScrollPosition.Y != 0)
			{
				int nOff = Math.Abs(AutoScrollPosition.Y);
				nOff-= ClientRectangle.Height + 10;
				AutoScrollPosition = new Point(AutoScrollPosition.X, nOff);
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
		/// On smartphone configurations the control also takes real input focus.
		/// </summary>
		public bool SetFocus()
		{
			if (Configuration.IsSmartphone) Focus();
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
		/// <summary>
		/// The buffer is released whatever the value of disposing.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (memGraphics != null)
			{
				memGraphics.Dispose();
				memGraphics = null;
			}
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		}
		#endregion
	}
}
