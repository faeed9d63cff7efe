using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;
using RalleNix.Forms;
using RalleNix.Data;

namespace PageOne.Controls
{
	/// <summary>
	/// Scrollable view of an item's image and wrapped text. A hidden panel sized to the content
	/// height gives AutoScroll its range.
	/// </summary>
	public class CallNowControl :  UserControl, ISupportTabbing
	{
		#region Constructor
		public CallNowControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// The panel is one pixel wide, so only a vertical range is created.
			hiddenPanel.Location = new Point(0,0);
			hiddenPanel.Size = new Size(1,1);
			this.Controls.Add(hiddenPanel);
			AutoScroll = true;
		}

		#endregion
		#region Clean up Code
		// Clean up any resources being used.
		protected override void Dispose( bool disposing )
		{
			if (memGraphics != null)
			{
				memGraphics.Dispose();
				memGraphics = null;
			}
			if( disposing )
			{
				if (components != null) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion
		
		#region Windows Form Designer generated code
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

		#region Vars
		// Required designer variable.
		private System.ComponentModel.IContainer components = null;

		// Item to display
		public CallNowItem Item
		{
			get { return _Item; }
			// Setting the item rebuilds Lines and Image and scrolls back to the top. Mode is read
			// during that rebuild, so it has to be set before Item.
			set 
			{
				_Item = value; 
				
				hiddenPanel.Size = new Size(1, CalcTotalHeight());
				this.AutoScrollPosition = new Point(0,0);
			}
		}
		private CallNowItem _Item = null;

		// Save the lines shown
		private List<string> Lines = new List<string>();
		private Image Image = null;

		// Display mode
		public enum ControlMode {About, Info};
		public ControlMode Mode;
		#endregion
		#region State and back buffer vars
		// Make a hidden panel so we gain access to autoscroll functions
		private Panel hiddenPanel = new Panel(); //The panel which will allow us to scroll
		// The background graphics we will render to
		private DBGraphics memGraphics = new DBGraphics();
		#endregion
		#region Functions

		/// <summary>
		/// This clears and refills Lines and Image as a side effect. It returns 0 when there is no
		/// item or detail. About mode shows the image plus the short text, and Info mode shows the
		/// long text only, e.g. a 60 px image with 5 lines of 14 px gives 130.
		/// </summary>
		private int CalcTotalHeight()
		{
			int total = 0;
			Image = null;
			Lines.Clear();
			if (Item == null || Item.Detail == null) return 0;

			// Set up the string segmentation
			using (Control c = new Control())
			{
				Graphics g = c.CreateGraphics();
				int lineHeight = Constants.FontNormalHeight;
				string text = string.Empty;
				
				if (Mode == ControlMode.About)
				{
					Image = Item.Detail.Image;
					text = Item.Detail.ShortDesc;
				}
				else if (Mode == ControlMode.Info)
					text = Item.Detail.LongDesc;

				if (Image != null)
					total += Image.Height;
				if (text != string.Empty)
				{
					// Text wraps at the client width minus 4, which matches the 2 px margins used
					// in OnPaint. The width is taken when Item is set.
					Lines = Utility.SegmentStringAcrossLines(g, Constants.FontNormal, text, this.ClientRectangle.Width - 4);
					total += (lineHeight * Lines.Count);
				}
				g.Dispose();
			}

			return total;
		}

		#endregion

		#region Visual elements

		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (Item == null)
				return;
			
			// When double buffering is unavailable, drawing goes straight to the screen.
			memGraphics.CreateDoubleBuffer(e.Graphics, this.ClientRectangle.Width, this.ClientRectangle.Height);
			Graphics g = e.Graphics;

			if (memGraphics.CanDoubleBuffer())
				g = memGraphics.g;

			g.FillRectangle(Constants.WhiteBrush, 0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);

			// Rectangle for positioning
			Rectangle rcLoc = this.ClientRectangle;
			// AutoScrollPosition.Y is zero or negative, so the content moves up as the view
			// scrolls.
			rcLoc.Y = this.AutoScrollPosition.Y;

			// Image is at the top, if it is set
			if (Image != null)
			{
				Utility.DrawImageTransparent(g, Image, 0, rcLoc.Y);
				rcLoc.Y += Image.Height;
			}

			if (Lines.Count > 0)
			{
				// The zero starting height makes the first line begin at rcLoc.Y.
				Rectangle rcLine = new Rectangle(this.ClientRectangle.Left + 2, rcLoc.Y, this.ClientRectangle.Width - 4, 0);
				StringFormat strFormatLeft = new StringFormat();
				strFormatLeft.Alignment = StringAlignment.Near;
				int heightLine = Constants.FontNormalHeight;
				foreach (string s in Lines)
				{
					// Draw the text
					rcLine = new Rectangle(rcLine.Left, rcLine.Bottom, rcLine.Width, heightLine);
					// Drawing stops once a line starts below the view, and lines entirely above
					// the view are skipped.
					if (rcLine.Top > this.ClientRectangle.Bottom)
						break;
					if (rcLine.Bottom > 0)
						g.DrawString(s, Constants.FontNormal, Constants.BlackBrush, rcLine);
				}
			}

			if (memGraphics.CanDoubleBuffer())
				memGraphics.Render(e.Graphics);
		}

		#endregion

		#region Action interface functions

		/// <summary>
		/// Pages down by the client height minus 20 px of overlap. It returns false when the
		/// position did not change, which means the end was reached.
		/// </summary>
		public bool MoveDown()
		{
			// Scroll down by pages
			int oldScroll = this.AutoScrollPosition.Y;
			int scroll = Math.Abs(this.AutoScrollPosition.Y);
			scroll  += this.ClientRectangle.Height - 20;
			this.AutoScrollPosition = new Point(this.AutoScrollPosition.X, scroll);
			return (this.AutoScrollPosition.Y != oldScroll);
		}

		/// <summary>
		/// Pages up by the client height plus 10 px. It returns false only when already at the top.
		/// </summary>
		public bool MoveUp()
		{
			// Scroll up by pages
			if (this.AutoScrollPosition.Y != 0)
			{
				int scroll = Math.Abs(this.AutoScrollPosition.Y);
				scroll -= this.ClientRectangle.Height + 10;
				this.AutoScrollPosition = new Point(this.AutoScrollPosition.X, scroll);
				return true;
			}
			else
				return false;
		}

		public bool MoveLeft(bool bRocker)
		{
			// No horizontal scrolling
			return false;
		}

		public bool MoveRight(bool bRocker)
		{
			// no horiz scrolling
			return false;
		}

		public bool Action()
		{
			return false;
		}

		public bool SetFocus()
		{
			// Keyboard focus is taken only on smartphone builds.
			if (Configuration.IsSmartphone) this.Focus();
			return true;
		}

		public bool LoseFocus()
		{
			return true;
		}

		#endregion

		#region Key handling

		public bool HandleKey(KeyEventArgs e)
		{
			return false;
		}

		#endregion
	}
}
