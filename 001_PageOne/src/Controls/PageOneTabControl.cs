/*
 * Draws a vertical strip of bitmap tabs into a back buffer and keeps two indices: Index, the
 * committed tab drawn as selected, and IndexSelected, the highlighted tab that keys and mouse move
 * before Action commits it. The first paint loads the images, OnResize keeps the buffer the size
 * of the client area, and OnPaint renders through RenderLeft. RenderLeft also records each tab's
 * Start and End, which HitTest later reads. Action copies IndexSelected into Index and raises
 * TabItemSelected. Items must be filled before the first paint, because images load only once.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using RalleNix.Miscellaneous;
using RalleNix.Data;
using RalleNix.Handler_Support;
using RalleNix.Controls;
using RalleNix.Interfaces;
using RalleNix.Forms;
using PageOne.Handler_Support;

namespace PageOne.Controls
{
	// TabControl
	public class PageOneTabControl : System.Windows.Forms.UserControl, ISupportTabbing
	{
		// Constructor
		public PageOneTabControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		// Clean up any resources being used.
		protected override void Dispose( bool disposing )
		{
			// The back buffer is released whether or not disposing is true, and the field is
			// nulled so a second Dispose does not release it twice.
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

		#region Controls
		/// <summary>
		/// Tabs in list order; RenderLeft draws the last item at the top and item 0 at the bottom.
		/// </summary>
		public List<PageOneTabItem> Items = new List<PageOneTabItem>();

		/// <summary>
		/// Loads the six shared cap and middle bitmaps, then each item's own icons, by resource
		/// name.
		/// </summary>
		public void LoadImages()
		{
			string imgTabEndName = @"ExpressResources.Shared.tab_top_unsel_l.png";
			string imgTabEndSelName = @"ExpressResources.Shared.tab_top_sel_l.png";
			string imgTabStartName = @"ExpressResources.Shared.tab_bottom_unsel_l.png";
			string imgTabStartSelName = @"ExpressResources.Shared.tab_bottom_sel_l.png";
			string imgTabMidName = @"ExpressResources.Shared.tab_middle_unsel_l.png";
			string imgTabMidSelName = @"ExpressResources.Shared.tab_middle_sel_l.png";
			if (imgTabEndName != string.Empty) 
				imgTabEnd = Utility.LoadImage(imgTabEndName);
			if (imgTabEndSelName != string.Empty) 
				imgTabEndSel = Utility.LoadImage(imgTabEndSelName);
			if (imgTabStartName != string.Empty) 
				imgTabStart = Utility.LoadImage(imgTabStartName);
			if (imgTabStartSelName != string.Empty) 
				imgTabStartSel = Utility.LoadImage(imgTabStartSelName);
			if (imgTabMidName != string.Empty) 
				imgTabMid = Utility.LoadImage(imgTabMidName);
			if (imgTabMidSelName != string.Empty) 
				imgTabMidSel = Utility.LoadImage(imgTabMidSelName);

			// Item icons are loaded only for non-empty names, so an item with an empty name keeps
			// whatever image it already had.
			foreach (PageOneTabItem i in Items)
			{
				string imgSelName = i.SelectedTabName;
				string imgUnselName = i.UnselectedTabName;
				string imgFocName = i.FocusedTabName;
				if (imgSelName != string.Empty)
					i.Selected = Utility.LoadImage(imgSelName);
				if (imgUnselName != string.Empty)
					i.Unselected = Utility.LoadImage(imgUnselName);
				if (imgFocName != string.Empty)
				{
					// The unfocused variant is found by name, for example "x.png" becomes
					// "x_unsel.png".
					string imgFocUnselName = imgFocName;
					imgFocUnselName = imgFocUnselName.Replace(".png", "_unsel.png");
					i.Focused = Utility.LoadImage(imgFocName);
					i.FocusedUnsel = Utility.LoadImage(imgFocUnselName);
				}
			}
			// The strip is as wide as the selected middle bitmap.
			this.Width = imgTabMidSel.Width;

			bLoadedImages = true;
		}
		/// <summary>
		/// Set by LoadImages so OnPaint loads the images only on the first paint.
		/// </summary>
		protected bool bLoadedImages;

		/// <summary>
		/// When true, the tab at IndexSelected is drawn with its focused icon.
		/// </summary>
		protected bool ControlHasFocus;
		protected Image imgTabEnd;
		protected Image imgTabEndSel;
		protected Image imgTabStart;
		protected Image imgTabStartSel;
		protected Image imgTabMid;
		protected Image imgTabMidSel;

		/// <summary>
		/// Index is the committed tab; IndexSelected is the highlighted one, which equals Index
		/// except between a move and Action.
		/// </summary>
		public int Index = 0;
		public int IndexSelected = 0;

		#endregion
		#region Events and overrides

		/// <summary>
		/// Rebuilds the buffer only for a non-empty client area whose size differs from the last
		/// one recorded in thisSize.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			Rectangle rc = this.ClientRectangle;
			if (!rc.IsEmpty)
			{
				if (!thisSize.Equals(this.ClientRectangle.Size))
				{
					// No CreateGraphics here: under Mono it would create the hidden control's window
					// before the control is shown, and that window is never shown. The buffer needs no
					// screen graphics.
					memGraphics.CreateDoubleBuffer(null, this.ClientRectangle.Width, this.ClientRectangle.Height);
					thisSize = this.ClientRectangle.Size;
				}
			}
		}

		/// <summary>
		/// Left empty because OnPaint fills the whole client area itself.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{

		}

		/// <summary>
		/// Draws into the buffer that OnResize sized, then copies it to the screen in one step.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (!bLoadedImages) LoadImages();

			Graphics g = memGraphics.g;

			g.FillRectangle(Constants.WhiteBrush, ClientRectangle);

			RenderLeft(g);

			memGraphics.Render(e.Graphics);
		}

		/// <summary>
		/// Each tab gets an equal share of the height, grown to its minimal height where needed.
		/// The top cap is drawn at top, the bottom cap at iFrom, and middle bitmaps are tiled
		/// between them.
		/// </summary>
		protected void RenderLeft(Graphics g)
		{
			int height = ClientRectangle.Height - 5;
			// For example, a client height of 205 gives height 200; with 4 items each tab gets 50.
			int tabHeight = height / Items.Count;
			// If all tabs cannot reach their minimal heights together, only the committed tab is
			// drawn.
			bool bMinHeightSatisfied = MinimalHeightSatisfied(height);

			int top = ClientRectangle.Top;

			// Walks from the last item down, so the last item sits at top 0 and item 0 at the
			// bottom.
			for (int i = Items.Count - 1; i >= 0; i--)
			{
				PageOneTabItem pi = Items[i];
				bool bFocused = ControlHasFocus && IndexSelected == i;

				int height2 = tabHeight;
				int minHeight = CalcMinimalHeight(i);
				if (minHeight > tabHeight)
					height2 = minHeight;

				// iTo is where the top cap ends and iFrom is where the bottom cap begins.
				int iTo = top + imgTabEndSel.Height;
				int iFrom = top + height2 - imgTabStartSel.Height;
				// A tab whose bottom cap would pass the usable height is pulled up so it ends
				// within the height.
				if (iFrom + imgTabStartSel.Height > height)
				{
					top = height - minHeight;
					iTo = top + imgTabEndSel.Height;
					iFrom = top + height2 - imgTabStartSel.Height;
				}
				// The span between the caps is stored as the tab's hit area for HitTest.
				pi.Start = iFrom;
				pi.End = iTo;
				
				// The committed tab uses the selected caps. Its icon is centred vertically and
				// right-aligned 2 pixels in from the cap width.
				if (Index == i) // draw selected
				{
					g.DrawImage(imgTabEndSel, this.ClientRectangle.X, top);
					g.DrawImage(imgTabStartSel, this.ClientRectangle.X, iFrom);
					for (int y = iTo; y < iFrom; y += imgTabMidSel.Height)
						g.DrawImage(imgTabMidSel, this.ClientRectangle.X, y);

					iFrom = top + height2 / 2 - pi.Selected.Height / 2;
					if (bFocused) 
						g.DrawImage(pi.Focused, imgTabStartSel.Width - pi.Selected.Width - 2, iFrom);
					else
						g.DrawImage(pi.Selected, imgTabStartSel.Width - pi.Selected.Width - 2, iFrom);
				}
				else if (bMinHeightSatisfied)
				{
					// Unselected tabs use the plain caps, tiled in steps of the selected middle
					// bitmap's height.
					g.DrawImage(imgTabEnd, this.ClientRectangle.X, top);
					g.DrawImage(imgTabStart, this.ClientRectangle.X, iFrom);
					for (int y = iTo; y < iFrom; y += imgTabMidSel.Height)
						g.DrawImage(imgTabMid, this.ClientRectangle.X, y);

					iFrom = top + tabHeight / 2 - pi.Unselected.Height / 2;
					if (bFocused) 
						g.DrawImage(pi.FocusedUnsel, imgTabStartSel.Width - pi.Focused.Width - 2, iFrom);
					else
						g.DrawImage(pi.Unselected, imgTabStartSel.Width - pi.Unselected.Width - 2, iFrom);

				}

				// The next tab starts one equal share lower, even if this tab was grown to its
				// minimal height.
				top += tabHeight;
				
			}
		}

		/// <summary>
		/// 40% of each cap plus the item's selected icon; for example, caps of 10 and an icon of 16
		/// give 4 + 4 + 16 = 24.
		/// </summary>
		private int CalcMinimalHeight(int ndx)
		{
			int r = (int)(imgTabStart.Height * 0.4 + imgTabEnd.Height *0.4);
			r += Items[ndx].Selected.Height;
			return r;
		}

		private int CalcMinimalHeight()
		{
			int r = 0;
			for (int i = 0; i < Items.Count; i++)
				r += CalcMinimalHeight(i);
			return r;
		}

		/// <summary>
		/// Compares the usable height with the sum of every tab's minimal height.
		/// </summary>
		private bool MinimalHeightSatisfied(int totalHeight)
		{
			int reqHeight = CalcMinimalHeight();
			return (totalHeight >= reqHeight);
		}

		/// <summary>
		/// With bAction the move is committed at once through Action; otherwise only the highlight
		/// moves and the control repaints.
		/// </summary>
		public void SetSelectedIndexToStart(bool bAction)
		{
			if (bAction) {IndexSelected = 0; Action(); return;}
			IndexSelected = 0;
			Invalidate();
		}

		public void SetSelectedIndexToEnd(bool bAction)
		{
			if (bAction) {IndexSelected = Items.Count - 1; Action(); return;}
			IndexSelected = Items.Count - 1;
			Invalidate();
		}

		/// <summary>
		/// Returns the first tab whose stored span, as recorded by the last paint, holds the point,
		/// or -1.
		/// </summary>
		private int HitTest(Point pt)
		{
			for (int i = 0; i < Items.Count; i++)
			{
				PageOneTabItem pi = Items[i];
				Rectangle rc = new Rectangle(0,0,0,0);
				rc = new Rectangle(0, pi.End, imgTabStart.Width, pi.Start - pi.End);
				if (rc.Contains(pt))
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Pressing only moves the highlight.
		/// </summary>
		private void PageOneTabControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			int ndx = HitTest(new Point(e.X, e.Y));
			if (ndx != -1 && IndexSelected != ndx)
			{
				IndexSelected = ndx;
				Invalidate();
			}
		}

		/// <summary>
		/// The choice is committed only when the button is released over the tab that was
		/// highlighted, so releasing elsewhere commits nothing.
		/// </summary>
		private void PageOneTabControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			int ndx = HitTest(new Point(e.X, e.Y));
			if (ndx == IndexSelected)
				Action();
		}

		#endregion
		#region Events
		/// <summary>
		/// Raised with the new committed index after Action changes Index.
		/// </summary>
		public event TabItemSelected TabItemSelected;
		public virtual void OnTabItemSelected(int index)
		{
			if (TabItemSelected != null) TabItemSelected(this, index);
		}
		#endregion

		#region Action items

		/// <summary>
		/// Works only when docked left, and returns false otherwise so the caller can handle the
		/// key. Decrementing moves the highlight down, because item 0 is drawn at the bottom.
		/// </summary>
		public bool MoveDown()
		{
			if (Dock == DockStyle.Left)
			{
				if (IndexSelected <= 0) return false;
				--IndexSelected;
			
				// Without rocker support, each move commits the tab immediately.
				if (!Utility.RockerSupported()) Action();
				Invalidate();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Mirror of MoveDown: incrementing moves the highlight up, and the move stops at the last
		/// item.
		/// </summary>
		public bool MoveUp()
		{
			if (Dock == DockStyle.Left)
			{
				if (IndexSelected >= (Items.Count - 1)) return false;
				++IndexSelected;
			
				if (!Utility.RockerSupported()) Action();
				Invalidate();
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

		/// <summary>
		/// Does nothing when the highlighted tab is already committed, but still returns true.
		/// </summary>
		public bool Action()
		{
			if (Index != IndexSelected)
			{
				Index = IndexSelected;
				Invalidate();

				OnTabItemSelected(IndexSelected);
			}
			return true;
		}

		/// <summary>
		/// Focus changes only the icon drawn for the highlighted tab, so the control repaints.
		/// </summary>
		public bool SetFocus()
		{
		    ControlHasFocus = true;
		    Invalidate();
			return true;
		}

		public bool LoseFocus()
		{
		    ControlHasFocus = false;
		    Invalidate();
			return true;
		}

		#endregion

		#region Key handling

		public bool HandleKey(KeyEventArgs e)
		{
			return false;
		}

		#endregion

		#region Vars
		// Required designer variable.
		private System.ComponentModel.IContainer components = null;


		#region State and back buffer vars
		// The background graphics we will render to
		protected DBGraphics memGraphics = new DBGraphics();
		// Holder for the current rectangle of the bitmaps
		protected Size thisSize = new Size(0,0);
		#endregion

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// PageOneTabControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Name = "PageOneTabControl";
			this.Size = new System.Drawing.Size(150, 43);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PageOneTabControl_MouseDown);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PageOneTabControl_MouseUp);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
