/*
 * Draws a tab-style control that shows the current string from Items inside a border built from
 * sixteen shared images, followed by a small down arrow. SetFocus and LoseFocus switch between the
 * normal and focused image sets and trigger a repaint. A click or Action reports the current Index
 * through SettingsTabClicked. Selections from a list or menu set Index and raise
 * SettingsTabChanged so the owner can react to the new choice. The images are static, loaded once
 * on the first paint of any instance and shared by all instances.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

using RalleNix.Handler_Support;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Controls 
{
	public class SettingsTab : System.Windows.Forms.UserControl, RalleNix.Interfaces.ISupportTabbing
	{
		public event SettingsTabClicked SettingsTabClicked;

		public virtual void OnSettingsTabClicked(SettingsTabEventArgs e)
		{
			if(this.SettingsTabClicked != null)
			{
				this.SettingsTabClicked(this, e);
			}
		}

		public event SettingsTabChanged SettingsTabChanged;

		public virtual void OnSettingsTabChanged(SettingsTabEventArgs e)
		{
			if(this.SettingsTabChanged != null)
			{
				this.SettingsTabChanged(this, e);
			}
		}







		#region Fields
		/// <summary>
		/// Position in Items of the text that OnPaint draws; Clear resets it to 0.
		/// </summary>
		public int Index = 0;
		public List<string> Items = new List<string>();
		protected DBGraphics memGraphics = new DBGraphics();
		/// <summary>
		/// Selects the focused image set, text colour and outline in DrawButton; only SetFocus and
		/// LoseFocus change it.
		/// </summary>
		protected bool ControlHasFocus = false;

		/// <summary>
		/// Static, so one flag covers every instance and the images load once per process.
		/// </summary>
		protected static bool bLoadedImages;
		protected bool bLoadedMenuItems ;

		protected static System.Drawing.Image imgNorth;
		protected static System.Drawing.Image imgNorthSel;
		protected static System.Drawing.Image imgNorthEast;
		protected static System.Drawing.Image imgNorthEastSel;
		protected static System.Drawing.Image imgEast;
		protected static System.Drawing.Image imgEastSel;
		protected static System.Drawing.Image imgSouthEast;
		protected static System.Drawing.Image imgSouthEastSel;
		protected static System.Drawing.Image imgSouth;
		protected static System.Drawing.Image imgSouthSel;
		protected static System.Drawing.Image imgSouthWest;
		protected static System.Drawing.Image imgSouthWestSel;
		protected static System.Drawing.Image imgWest;
		protected static System.Drawing.Image imgWestSel;
		protected static System.Drawing.Image imgNorthWest;
		protected static System.Drawing.Image imgNorthWestSel;

		private System.ComponentModel.IContainer components = null;
		#endregion

		#region Methods
		public SettingsTab()
		{
			InitializeComponent();
		}

		protected void LoadImages()
		{
			imgNorth = RalleNix.Miscellaneous.Utility.LoadImage(@"ExpressResources.Shared.N.png");
			imgNorthSel = RalleNix.Miscellaneous.Utility.LoadImage(@"ExpressResources.Shared.N_sel.png");
			imgNorthEast = RalleNix.Miscellaneous.Utility.LoadImage(@"ExpressResources.Shared.NE.png");
			imgNorthEastSel = RalleNix.Miscellaneous.Utility.LoadImage(@"ExpressResources.Shared.NE_sel.png");
			imgEast = RalleNix.Miscellaneous.Utility.LoadImage(@"ExpressResources.Shared.E.png");
			imgEastSel = RalleNix.Miscellaneous.Utility.LoadImage(@"ExpressResources.Shared.E_sel.png");
			imgSouthEast = RalleNix.Miscellaneous.Utility.LoadImage(@"ExpressResources.Shared.SE.png");
			imgSouthEastSel = RalleNix.Miscellaneous.Utility.LoadImage(@"ExpressResources.Shared.SE_sel.png");
			imgSouth = RalleNix.Miscellaneous.Utility.LoadImage(@"ExpressResources.Shared.S.png");
			imgSouthSel = RalleNix.Miscellaneous.Utility.LoadImage(@"ExpressResources.Shared.S_sel.png");
			imgSouthWest = RalleNix.Miscellaneous.Utility.LoadImage(@"ExpressResources.Shared.SW.png");
			imgSouthWestSel = RalleNix.Miscellaneous.Utility.LoadImage(@"ExpressResources.Shared.SW_sel.png");
			imgWest = RalleNix.Miscellaneous.Utility.LoadImage(@"ExpressResources.Shared.W.png");
			imgWestSel = RalleNix.Miscellaneous.Utility.LoadImage(@"ExpressResources.Shared.W_sel.png");
			imgNorthWest = RalleNix.Miscellaneous.Utility.LoadImage(@"ExpressResources.Shared.NW.png");
			imgNorthWestSel = RalleNix.Miscellaneous.Utility.LoadImage(@"ExpressResources.Shared.NW_sel.png");
		}

		public void Clear()
		{
			Items.Clear();
			Index = 0;
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			//do not paint to avoid flashing on display
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Images load here rather than in the constructor; this must run before DrawButton,
			// which reads the static image fields.
			if(bLoadedImages == false)
			{
				LoadImages();
				bLoadedImages = true;
			}

			// When the buffer is available, all drawing goes to its graphics and is copied to the
			// screen in one Render call at the end. Otherwise drawing goes straight to the screen
			// graphics.
			memGraphics.CreateDoubleBuffer(e.Graphics, this.ClientRectangle.Width, this.ClientRectangle.Height);

			Graphics g = e.Graphics;
			if(memGraphics.CanDoubleBuffer())
			{
				g = memGraphics.g;
			}

			g.FillRectangle(Constants.WhiteBrush, 0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);
			string strText;	
			// With no items, only the white background is drawn.
			if(Items.Count > 0)
			{
				strText = Items[Index];
				DrawButton(g, this.ClientRectangle, strText, ControlHasFocus);
			} 

			
			if(memGraphics.CanDoubleBuffer())
			{
				memGraphics.Render(e.Graphics);
			}			
		}

		/// <summary>
		/// Draws the edges first as repeated tiles, then the four corners on top, then the text and
		/// arrow. Each edge loop starts just past the corner image. If a tile would run past the
		/// rectangle's far edge, that tile is pulled back so it ends exactly on the edge.
		/// </summary>
		protected void DrawButton(Graphics g, Rectangle rcTile, string text, bool bSelected)
		{
				Image imgN		  = (bSelected ? imgNorthSel : imgNorth);
				Image imgNE		  = (bSelected ? imgNorthEastSel : imgNorthEast);
				Image imgE		  = (bSelected ? imgEastSel : imgEast);
				Image imgSE		  = (bSelected ? imgSouthEastSel : imgSouthEast);
				Image imgS		  = (bSelected ? imgSouthSel : imgSouth);
				Image imgSW		  = (bSelected ? imgSouthWestSel : imgSouthWest);
				Image imgW		  = (bSelected ? imgWestSel : imgWest);
				Image imgNW		  = (bSelected ? imgNorthWestSel : imgNorthWest);
				// Dark blue when focused and grey otherwise; the same brush fills both the text
				// and the arrow.
				SolidBrush sb	  = new SolidBrush(bSelected ? Color.FromArgb(11, 28, 112) : Color.FromArgb(88, 89, 91));
				Font f			  = new Font("Arial", 7, FontStyle.Bold); 
				int x;
				for(x = rcTile.X + imgNW.Width; x < rcTile.Right - imgNE.Width; x += imgN.Width)
				{
					if((x + imgN.Width) > rcTile.Right) x = rcTile.Right - imgN.Width;
					g.DrawImage(imgN, x, rcTile.Top);
				}
				for(x = rcTile.X + imgNW.Width; x < rcTile.Right - imgNE.Width; x += imgS.Width)
				{
					if((x + imgS.Width) > rcTile.Right) x = rcTile.Right - imgS.Width;
					g.DrawImage(imgS, x, rcTile.Bottom - imgS.Height);
				}
				int y;
				for(y = rcTile.Top + imgNW.Height; y < rcTile.Bottom - imgSW.Height; y += imgW.Height)
				{
					if((y + imgW.Height) > rcTile.Bottom) y = rcTile.Bottom - imgW.Height;
					g.DrawImage(imgW, rcTile.Left, y);
				}

				for(y = rcTile.Top + imgNW.Height; y < rcTile.Bottom - imgSW.Height; y += imgE.Height)
				{
					if((y + imgE.Height) > rcTile.Bottom) y = rcTile.Bottom - imgE.Height;
					g.DrawImage(imgE, rcTile.Right - imgE.Width, y);
				}

				// Corners are drawn after the edges so they cover any edge tile that overlaps
				// them.
				g.DrawImage(imgNW, rcTile.Left, rcTile.Top);
				g.DrawImage(imgNE, rcTile.Right - imgNE.Width, rcTile.Top);
				g.DrawImage(imgSW, rcTile.Left, rcTile.Bottom - imgSW.Height);
				g.DrawImage(imgSE, rcTile.Right - imgSE.Width, rcTile.Bottom - imgSE.Height);

				// Down-arrow
				int ARROW_WIDTH = 14;
				// The arrow is a triangle 14 pixels wide along its top and 7 pixels tall.
				int ARROW_HEIGHT = 7;
				StringFormat sf = new StringFormat();
				sf.Alignment = StringAlignment.Near;
				sf.LineAlignment = StringAlignment.Center;
											
				// Draw Text
				rcTile.X = imgW.Width + 2;
				// Text starts two pixels right of the left edge image. The measured width includes
				// two trailing spaces, which leaves a gap before the arrow placed right after the
				// text.
				Size szText = g.MeasureString(text + "  ", f).ToSize();
				if(bSelected == true)
				{
					Pen p = new Pen(Color.FromArgb(11, 28, 112));
					// The outline spans the text, the arrow and 4 extra pixels, and is inset 5
					// pixels from the top and bottom.
					Rectangle rcSel = new Rectangle(rcTile.X-2, rcTile.Top+5, szText.Width + ARROW_WIDTH + 4, rcTile.Height-10);
					g.DrawRectangle(p, rcSel);
					p.Dispose();
				}
				g.DrawString(text, f, sb, rcTile, sf);

				//draw arrow
				Point[] arrow = new Point[4];
				int x1 = rcTile.Left + szText.Width;
				// Centres the arrow vertically; e.g. top 0 and height 38 give y1 = 19 - 3 = 16
				// (7/2 is 3 in integer division), so the tip lands at 23.
				int y1 = rcTile.Top + (rcTile.Height/2) - ARROW_HEIGHT/2;
				arrow[0] = new Point(x1, y1);
				arrow[1] = new Point(x1 + ARROW_WIDTH, y1);
				arrow[2] = new Point(x1 + ARROW_WIDTH/2, y1 + ARROW_HEIGHT);
				// Repeating the first point closes the triangle.
				arrow[3] = arrow[0];
				g.FillPolygon(sb, arrow);
				sb.Dispose();

				f.Dispose();
		}

		private void SettingsTab_GotFocus(object sender, EventArgs e)
		{
			this.Invalidate();
		}

		private void SettingsTab_LostFocus(object sender, EventArgs e)
		{
			this.Invalidate();
		}

		#region ISupportTabbing Members

		public bool MoveDown()
		{
			//return false to allow event to go higher up in the parent
			return false;
		}

		public bool MoveUp()
		{
			//return false to allow event to go higher up in the parent
			return false;
		}

		public bool MoveLeft(bool bRocker)
		{
			//return false to allow event to go higher up in the parent
			return false;
		}

		public bool MoveRight(bool bRocker)
		{
			//return false to allow event to go higher up in the parent
			return false;
		}

		/// <summary>
		/// Reports the current Index and returns true to mark the action as handled.
		/// </summary>
		public bool Action()
		{
			OnSettingsTabClicked(new SettingsTabEventArgs(Index));
			return true;
		}


		public bool SetFocus()
		{
			ControlHasFocus = true;
			this.Invalidate();
			return true;
		}

		public bool LoseFocus()
		{
			ControlHasFocus = false;
			this.Invalidate();
			return true;
		}

		/// <summary>
		/// Returns false so every key passes on to the caller.
		/// </summary>
		public bool HandleKey(KeyEventArgs e)
		{
			return false;
		}

		#endregion

		#region Event Handlers
		private void SettingsTab_Click(object sender, System.EventArgs e)
		{
			OnSettingsTabClicked(new SettingsTabEventArgs(Index));
		}
		#endregion

		public void menuControl_ListItemSelected(object sender, RenderedListEventArgs e)
		{
			// A selection of -1 leaves Index unchanged, but the change event and the repaint still
			// happen.
			if(e.SelectedIndex != -1)
				Index = e.SelectedIndex;
			OnSettingsTabChanged(new SettingsTabEventArgs(Index));
			this.Invalidate();
		}

		public void menuhandler_MenuItemClicked(object sender, RalleNix.Handler_Support.MenuEventArgs e)
		{
			// Takes the menu's index directly and raises the change event without invalidating the
			// control.
			Index = e.Index;
			OnSettingsTabChanged(new SettingsTabEventArgs(Index));
		}

		protected override void Dispose(bool disposing)
		{
			// Released whether or not disposing is true, and set to null so a second Dispose skips
			// it.
			if(memGraphics != null)
			{
				memGraphics.Dispose();
				memGraphics = null;
			}
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Name = "SettingsTab";
			this.Size = new System.Drawing.Size(229, 38);
			this.LostFocus += new System.EventHandler(this.SettingsTab_LostFocus);
			this.Click += new System.EventHandler(this.SettingsTab_Click);
			this.GotFocus += new System.EventHandler(this.SettingsTab_GotFocus);
			this.ResumeLayout(false);
		}
		#endregion

	}
	
	/// <summary>
	/// Carries the tab Index to SettingsTabClicked and SettingsTabChanged handlers.
	/// </summary>
	public class SettingsTabEventArgs : System.EventArgs
	{
		/// <summary>
		/// The -1 is only the field's starting value; the constructor always replaces it.
		/// </summary>
		public int Index = -1;
		public SettingsTabEventArgs(int index)
		{
			Index = index;
		}
	}

}
