/*
 * A WinForms control that lays GridItems out as a Rows by Cols grid of tiles, paints them into an
 * off-screen buffer, and draws the selected tile enlarged on top. OnResize recreates the buffer
 * and sets DrawBitmap. OnPaint redraws every tile into the buffer only while DrawBitmap is set,
 * copies the buffer to the screen, and then, while focused, draws the selected tile directly on
 * the screen. Each tile's rectangle is stored in its RcTile during the full redraw, and the mouse
 * handlers hit-test against those rectangles and rcSelectedTile. Moves change SelectedNdx and
 * invalidate, while activation raises GridItemClicked for the selected item.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.CompilerServices;

using RalleNix.Miscellaneous;
using RalleNix.Interfaces;

namespace RalleNix.Controls
{
	public class TuxedoGrid : System.Windows.Forms.UserControl, ISupportTabbing
	{
		/// <summary>
		/// List order sets the layout: item i goes to row i / Cols, column i % Cols. DrawGrid skips
		/// null entries.
		/// </summary>
		public List<TuxedoCommandBarItem> GridItems = new List<TuxedoCommandBarItem>();
		/// <summary>
		/// Off-screen buffer that holds the unselected grid. OnResize recreates it and Dispose
		/// releases it.
		/// </summary>
		protected DBGraphics memGraphics = new DBGraphics();
		/// <summary>
		/// Client size the buffer was last created for, so OnResize can skip recreating it when the
		/// size is unchanged.
		/// </summary>
		protected System.Drawing.Size thisSize = new System.Drawing.Size(0, 0);
        /// <summary>
        /// Enlarged rectangle of the selected tile as last painted. It stays empty until the first
        /// focused paint. A mouse-down inside it is ignored and a mouse-up inside it raises the
        /// click.
        /// </summary>
        protected System.Drawing.Rectangle rcSelectedTile = System.Drawing.Rectangle.Empty;
		/// <summary>
		/// When true, the next OnPaint redraws all tiles into the buffer and records each RcTile,
		/// then clears the flag. Changing GridItems does not set it.
		/// </summary>
		public bool DrawBitmap = true;
		/// <summary>
		/// Tile size is client size divided by Rows and Cols, and the remainder pixels go to the
		/// last row or column. Cols is also the row stride in the index math.
		/// </summary>
		public int Rows = 3;
		public int Cols = 3;
		public bool OverrideDeviceCheck = false;

		private System.ComponentModel.IContainer components;
        private GridItemClicked gridItemClickedHandler;

        /// <summary>
        /// The add and remove accessors are synchronized on the instance, so concurrent subscribe
        /// and unsubscribe calls are serialized.
        /// </summary>
        public event GridItemClicked GridItemClicked {
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            add{
                gridItemClickedHandler += value;
            }

            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            remove {
                gridItemClickedHandler -= value;
            }
        }

        public virtual void OnGridItemClicked(TuxedoCommandBarEventArgs e) {
            if (gridItemClickedHandler != null) {
                gridItemClickedHandler(this, e);
            }
        }

		#region top level methods
		public TuxedoGrid()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Resets the selection, empties the items and forgets the selected rectangle. It neither
		/// invalidates nor sets DrawBitmap.
		/// </summary>
		public void Initialize()
		{
			SetSeletedIndex(0);
			GridItems.Clear();
			rcSelectedTile = System.Drawing.Rectangle.Empty;
		}
		#endregion

		#region selected items
		/// <summary>
		/// TileWidth and TileHeight are computed by DrawGrid. OnPaint sizes the selected tile from
		/// the values left by the last full redraw.
		/// </summary>
		protected int TileWidth;
		protected int TileHeight;
		protected int SelectedNdx;

		/// <summary>
		/// Stores the index with no range check and no repaint.
		/// </summary>
		public void SetSeletedIndex(int ndx)
		{
			SelectedNdx = ndx;
		}

		public int GetSelectedIndex()
		{
			return SelectedNdx;
		}

		public void SetSelectedIndexToStart()
		{
			SetSeletedIndex(0);
			Invalidate();
		}

		/// <summary>
		/// On an empty list this sets the index to -1.
		/// </summary>
		public void SetSelectedIndexToEnd()
		{
			SetSeletedIndex(GridItems.Count - 1);
			Invalidate();
		}

		/// <summary>
		/// Indexes GridItems with SelectedNdx, so the list must be non-empty and the index in
		/// range, or the indexer throws ArgumentOutOfRangeException.
		/// </summary>
		private void NotifySelected()
		{
			TuxedoCommandBarItem tcmdBarItem = GridItems[SelectedNdx];
			OnGridItemClicked(new TuxedoCommandBarEventArgs(tcmdBarItem));
		}
		#endregion

		#region images
		/// <summary>
		/// Frame pieces for the tile border, one normal and one _sel image per edge and corner.
		/// They are loaded on the first paint.
		/// </summary>
		protected Bitmap ImgN_sel;
		protected Bitmap ImgN;
		protected Bitmap ImgS_sel;
		protected Bitmap ImgS;
		protected Bitmap ImgE_sel;
		protected Bitmap ImgE;
		protected Bitmap ImgW_sel;
		protected Bitmap ImgW;
		protected Bitmap ImgNE_sel;
		protected Bitmap ImgNE;
		protected Bitmap ImgNW_sel;
		protected Bitmap ImgNW;
		protected Bitmap ImgSE_sel;
		protected Bitmap ImgSE;
		protected Bitmap ImgSW_sel;
		protected Bitmap ImgSW;
		#endregion

		#region input handling

		/// <summary>
		/// A press inside the enlarged tile does nothing, so the following mouse-up activates it.
		/// Otherwise the first tile whose RcTile contains the point becomes selected. Invalidate
		/// plus Update repaints at once, which updates rcSelectedTile before the mouse-up, so one
		/// click both selects and activates a tile.
		/// </summary>
		private void TuxedoGrid_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (rcSelectedTile.Contains(e.X, e.Y))
			{
				return;
			}
			for (int i = 0; i < GridItems.Count; i++)
			{
				TuxedoCommandBarItem T = GridItems[i];

				if (T.RcTile.Contains(e.X, e.Y))
				{
					SelectedNdx = i;
					TuxedoFocused = true;
					Invalidate();
					Update();
					break;
				}
			}
		}

		private void TuxedoGrid_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (rcSelectedTile.Contains(e.X, e.Y))
			{
				NotifySelected();
			}
		}
		#endregion

		#region ISupportTabbing Members

		/// <summary>
		/// Moves one row up, failing on the top row. With Cols 3, index 4 goes to 1, while index 1
		/// would give -2 and returns false.
		/// </summary>
		public bool MoveUp()
		{
			if (SelectedNdx - Cols < 0)
				return false;

			SelectedNdx -= Cols;
			Invalidate();
			return true;
		}

		/// <summary>
		/// Fails when the target lies past the last item. With 7 items and Cols 3, index 4 would
		/// give 7, so it returns false.
		/// </summary>
		public bool MoveDown()
		{
			if (SelectedNdx + Cols >= GridItems.Count)
				return false;

			SelectedNdx += Cols;
			Invalidate();
			return true;

		}

		/// <summary>
		/// Without the rocker flag, it stops at column 0. With the flag, it steps back across rows,
		/// so with Cols 3 index 3 goes to 2.
		/// </summary>
		public bool MoveLeft(bool bRocker)
		{
			if (!bRocker)
			{
				int row = 0;
				int col = 0;
				ConvertNdxToRowCol(SelectedNdx, ref row, ref col);
				if (col == 0)
					return false;
			}

			if (SelectedNdx > 0)
			{
				SelectedNdx--;
				Invalidate();
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Ignores bRocker and always steps to the next index. It wraps from a row's end to the
		/// next row's start and stops at the last item.
		/// </summary>
		public bool MoveRight(bool bRocker)
		{
			if (SelectedNdx < GridItems.Count - 1)
			{
				SelectedNdx++;
				Invalidate();
				return true;
			}
			else
				return false;
		}

		public bool Action()
		{
			NotifySelected();
			return true;
		}

		public bool SetFocus()
		{
			TuxedoFocused = true;
			Invalidate();
			return true;
		}

		public bool LoseFocus()
		{
			TuxedoFocused = false;
			Invalidate();
			return true;
		}

		/// <summary>
		/// Consumes no key and always reports it unhandled.
		/// </summary>
		public bool HandleKey(KeyEventArgs e)
		{
			return false;
		}

		/// <summary>
		/// The enlarged selected tile is painted only while this is true.
		/// </summary>
		protected bool TuxedoFocused = false;

		/// <summary>
		/// Arrow keys move with the rocker flag off, Return raises the click for the selected item,
		/// and other keys go to HandleKey. The control is invalidated after any key.
		/// </summary>
		public void TuxedoGrid_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Up)
			{
				MoveUp();
			}
			else if (e.KeyCode == Keys.Down)
			{
				MoveDown();
			}
			else if (e.KeyCode == Keys.Left)
			{
				MoveLeft(false);
			}
			else if (e.KeyCode == Keys.Right)
			{
				MoveRight(false);
			}
			else if (e.KeyCode == Keys.Return)
			{
				NotifySelected();
			}
			else
			{
				HandleKey(e);
			}

			this.Invalidate();
		}
		#endregion

		private void LoadImages()
		{
			ImgN_sel = Utility.LoadImage("ExpressResources.Shared.N_sel.png");
			ImgN = Utility.LoadImage("ExpressResources.Shared.N.png");
			ImgS_sel = Utility.LoadImage("ExpressResources.Shared.S_sel.png");
			ImgS = Utility.LoadImage("ExpressResources.Shared.S.png");
			ImgE_sel = Utility.LoadImage("ExpressResources.Shared.E_sel.png");
			ImgE = Utility.LoadImage("ExpressResources.Shared.E.png");
			ImgW_sel = Utility.LoadImage("ExpressResources.Shared.W_sel.png");
			ImgW = Utility.LoadImage("ExpressResources.Shared.W.png");
			ImgNE_sel = Utility.LoadImage("ExpressResources.Shared.NE_sel.png");
			ImgNE = Utility.LoadImage("ExpressResources.Shared.NE.png");
			ImgNW_sel = Utility.LoadImage("ExpressResources.Shared.NW_sel.png");
			ImgNW = Utility.LoadImage("ExpressResources.Shared.NW.png");
			ImgSE_sel = Utility.LoadImage("ExpressResources.Shared.SE_sel.png");
			ImgSE = Utility.LoadImage("ExpressResources.Shared.SE.png");
			ImgSW_sel = Utility.LoadImage("ExpressResources.Shared.SW_sel.png");
			ImgSW = Utility.LoadImage("ExpressResources.Shared.SW.png");
		}

		#region resizing
		/// <summary>
		/// An empty client area and an unchanged size are both skipped. A new buffer matching the
		/// client size forces a full redraw on the next paint.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
            System.Drawing.Rectangle r = ClientRectangle;
			if (!r.IsEmpty)
			{
				if (!thisSize.Equals(ClientRectangle.Size))
				{
					// No CreateGraphics here: under Mono it would create the hidden grid's window before
					// the grid is shown, and that window is never shown. The buffer needs no screen graphics.
					memGraphics.CreateDoubleBuffer(null, ClientRectangle.Width, ClientRectangle.Height);
					thisSize = ClientRectangle.Size;
					DrawBitmap = true;
				}
			}
		}
		#endregion

        /// <summary>
        /// Left empty so the background is not erased before OnPaint copies the full-size buffer
        /// over the client area.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e) {
        }

		#region painting
		protected override void OnPaint(PaintEventArgs pe)
		{
			// ImgN acts as the marker that the whole image set has been loaded.
			if (ImgN == null)
				LoadImages();

			Graphics graphics = memGraphics.g;
			{
				if (DrawBitmap)
				{
					graphics.FillRectangle(Constants.WhiteBrush,0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);
					DrawGrid(graphics);
					DrawBitmap = false;
				}

				// The grid goes to the screen first, so the enlarged tile below is drawn over it.
				memGraphics.Render(pe.Graphics);

				// The selected tile is drawn on the screen graphics, not the buffer, so moving the
				// selection needs only an Invalidate and no full redraw.
				graphics = pe.Graphics;
				if (GridItems.Count > 0 && TuxedoFocused)
				{
					Rectangle rc = new Rectangle();
					int ndx = SelectedNdx;
					TuxedoCommandBarItem tcmdBarItem = GridItems[ndx];
					int row = 0;
					int col = 0;
					ConvertNdxToRowCol(ndx, ref row, ref col);
					rc.Y = this.ClientRectangle.Y + row * TileHeight;
					rc.Height = TileHeight;
					rc.X = this.ClientRectangle.X + col * TileWidth;
					rc.Width = TileWidth;
					// The tile grows by this fraction of its size, split over both sides.
					double CONST_WIDTH_RATIO = 0.4;
					double CONST_HEIGHT_RATIO = 0.4;
					if (Configuration.UseMotoQLogic)
					{
						CONST_WIDTH_RATIO = 0.25;
						CONST_HEIGHT_RATIO = 0.45;
					}

					// Example: TileWidth 80 gives widthAdj (int)(0.4*80/2) = 16, so the tile grows
					// by 32. TileHeight 60 gives heightAdj 12.
					int heightAdj = (int)(CONST_HEIGHT_RATIO * TileHeight / 2.0);
					int widthAdj = (int)(CONST_WIDTH_RATIO * TileWidth / 2.0);
					SizeF sz1 = graphics.MeasureString(tcmdBarItem.LongText1, Constants.FontBold);
					SizeF sz2 = graphics.MeasureString(tcmdBarItem.LongText2, Constants.FontBold);
					// The widest long-text line plus 8 px padding. If the text is 130 wide,
					// images_width is 138 and diff is 58. That exceeds 32, so widthAdj becomes 29
					// and the width becomes 138.
					int images_width = (int)Math.Max(sz1.Width, sz2.Width) + 8;
					int total_width = 2 * widthAdj;
					int diff = images_width - rc.Width;
					if (diff > total_width)
					{
						// we are small so add to the widthadj
						widthAdj = diff / 2;
					}
					rc.Width += 2 * widthAdj;
					// The last column grows leftward, column 0 grows rightward, and middle columns
					// grow both ways, keeping the tile inside the control.
					if (col == Cols - 1)
					{
						rc.X -= 2 * widthAdj;
					}
					else if (col != 0)
					{
						rc.X -= widthAdj;
					}
					// Row 0 grows downward, the last row grows upward, and others grow both ways.
					// With Rows 1, the row 0 case applies.
					if (row == 0)
					{
						rc.Height += 2 * heightAdj;
					}
					else if (row == Rows - 1)
					{
						rc.Y -= 2 * heightAdj;
						rc.Height += 2 * heightAdj;
					}
					else
					{
						rc.Y -= heightAdj;
						rc.Height += 2 * heightAdj;
					}

					// The last row and column absorb the division remainder, matching DrawGrid.
					int extraTileWidth = this.ClientRectangle.Width % Cols;
					int extraTileHeight = this.ClientRectangle.Height % Rows;

					if (row == Rows - 1)
						rc.Height += extraTileHeight;

					if (col == Cols - 1)
						rc.Width += extraTileWidth;

					DrawButton(graphics, rc, tcmdBarItem, true);
					// Stored for the mouse handlers' hit test.
					rcSelectedTile = rc;
				}
			}
		}

		/// <summary>
		/// Draws a white tile framed by repeated edge images and corner images, then centres the
		/// item image with text below it. The northwest corner is drawn only when selected. When no
		/// image is available the method ends after the frame, without updating RcTile.
		/// </summary>
		protected void DrawButton(Graphics g, Rectangle rcTile, TuxedoCommandBarItem item, bool selected)
		{
			Bitmap imgN = selected ? ImgN_sel : ImgN;
			Bitmap imgS = selected ? ImgS_sel : ImgS;
			Bitmap imgE = selected ? ImgE_sel : ImgE;
			Bitmap imgW = selected ? ImgW_sel : ImgW;
			Bitmap imgNE = selected ? ImgNE_sel : ImgNE;
			Bitmap imgNW = selected ? ImgNW_sel : ImgNW;
			Bitmap imgSE = selected ? ImgSE_sel : ImgSE;
			Bitmap imgSW = selected ? ImgSW_sel : ImgSW;
			// Selected text is dark blue and unselected text is grey, unless the item supplies its
			// own TextColor.
			Color foreColor = selected ? Color.FromArgb(11, 28, 112) : Color.FromArgb(130, 130, 130);
			if (item.UseTextColor)
				foreColor = item.TextColor;

			SolidBrush solidBrush = new SolidBrush(foreColor);
			{
				g.FillRectangle(Constants.WhiteBrush, rcTile);
				int y;

				// N
				y = rcTile.Top;
				// Edge pieces repeat between the corners. A piece that would overrun the tile is
				// pulled back to end at the edge, overlapping the previous piece.
				for (int x = rcTile.Left + imgNW.Width; x < rcTile.Right - imgNE.Width; x += imgN.Width)
				{
					if (x + imgN.Width > rcTile.Right)
						x = rcTile.Right - imgN.Width;
					g.DrawImage(imgN, x, y);
				}

				y = rcTile.Bottom - imgS.Height;
				for (int x = rcTile.Left + imgNW.Width; x < rcTile.Right - imgNE.Width; x += imgS.Width)
				{
					if (x + imgS.Width > rcTile.Right)
						x = rcTile.Right - imgS.Width;
					g.DrawImage(imgS, x, y);
				}

				// For the west and east edges the loop variable x walks vertical positions.
				for (int x = rcTile.Top + imgNW.Height; x < rcTile.Bottom - imgSW.Height; x += imgW.Height)
				{
					if (x + imgW.Height > rcTile.Bottom)
						x = rcTile.Bottom - imgW.Height;
					g.DrawImage(imgW, rcTile.Left, x);
				}

				for (int x = rcTile.Top + imgNW.Height; x < rcTile.Bottom - imgSW.Height; x += imgE.Height)
				{
					if (x + imgE.Height > rcTile.Bottom)
						x = rcTile.Bottom - imgE.Height;
					g.DrawImage(imgE, rcTile.Right - imgE.Width, x);
				}

				if (selected)
					g.DrawImage(imgNW, rcTile.Left, rcTile.Top);

				g.DrawImage(imgNE, rcTile.Right - imgNE.Width, rcTile.Top);
				g.DrawImage(imgSW, rcTile.Left, rcTile.Bottom - imgSW.Height);
				g.DrawImage(imgSE, rcTile.Right - imgSE.Width, rcTile.Bottom - imgSE.Height);

				Font font = new Font("Arial", 7, FontStyle.Bold);
				{
					// Height of one text line, measured on a sample string.
					SizeF sz = g.MeasureString("AaYy", font);
					int top = rcTile.Top;
					Image image = item.BmpImage;
					// Selected tiles switch to the small image below 80 px of height, unselected
					// tiles below 70.
					if (rcTile.Height < 80)
					{
						if (selected)
							image = item.BmpSmall;
					}
					if (rcTile.Height < 70)
					{
						if (!selected)
							image = item.BmpSmall;
					}

					if (image == null)
						return;

					bool bShowLongText = selected;
					bool bShowText = !selected;

					int totalHeight = image.Height + (int)sz.Height + 2;
					if (bShowLongText)
						totalHeight = totalHeight + (int)sz.Height;
					if (totalHeight > rcTile.Height)
					{
						// too big, so compress it

						// if we can get away with smaller version
						if (bShowLongText)
						{
							totalHeight -= (int)sz.Height;
							bShowLongText = false;
							bShowText = true;
							if (totalHeight > rcTile.Height)
							{
								// still too big, so go to image only
								bShowText = false;
							}
						}
						else if (OverrideDeviceCheck)
						{
							bShowText = false;
						}
						// if moto, bounce down one pix
						else if (Configuration.UseMotoQLogic)
						{
							rcTile.Y += 1;
						}
						else
							bShowText = false;
					}

					if (bShowText)
					{
						if (item.Text.Equals(String.Empty))
						{
							bShowText = false;
						}
					}

					if (bShowLongText)
					{
						top = rcTile.Top + (rcTile.Height - image.Height - 2 * (int)sz.Height) / 2;
					}
					else if (bShowText)
					{
						top = rcTile.Top + (rcTile.Height - image.Height - (int)sz.Height) / 2;
					}
					else
					{
						top = rcTile.Top + (rcTile.Height - image.Height) / 2;
					}
					Utility.DrawImageTransparent(g, image, rcTile.Left + (rcTile.Width / 2 -
					image.Width / 2), top);

					// The text area runs from below the image to 4 px above the tile bottom.
					Rectangle rc = rcTile;
					rc.Y = top + image.Height;
					rc.Height = rcTile.Bottom - 4 - rc.Y;

					if (bShowText)
					{
						using (StringFormat sf = new StringFormat())
						{
							sf.Alignment = StringAlignment.Center;
							sf.FormatFlags = StringFormatFlags.NoWrap;
							sf.LineAlignment = StringAlignment.Center;
							g.DrawString(item.Text, font, solidBrush, rc,
							sf);
						}
					}
					else if (bShowLongText)
					{
						// LongText1 is bottom-aligned in the upper half and LongText2 top-aligned
						// in a one-line band right below it, so the two lines meet at the
						// midpoint.
						int each_height = rc.Height / 2;
						Rectangle r2 = rc;
						rc.Height = each_height;
						r2.Y = rc.Bottom;
						r2.Height = (int)sz.Height;
						using (StringFormat sf = new StringFormat())
						{
							sf.Alignment = StringAlignment.Center;
							sf.FormatFlags = StringFormatFlags.NoWrap;
							sf.LineAlignment = StringAlignment.Far;
							g.DrawString(item.LongText1, font, solidBrush, rc, sf);
						}
						using (StringFormat sf = new StringFormat())
						{
							sf.Alignment = StringAlignment.Center;
							sf.FormatFlags = StringFormatFlags.NoWrap;
							sf.LineAlignment = StringAlignment.Near;
							g.DrawString(item.LongText2, font, solidBrush, r2, sf);
						}
					}


					// RcTile is recorded only during the full redraw. DrawBitmap is already
					// cleared when the enlarged tile is drawn, so each item keeps its normal
					// rectangle.
					if (DrawBitmap)
						item.RcTile = rcTile;

					solidBrush.Dispose();
					font.Dispose();
				}
			}
		}

		protected void DrawGrid(Graphics g)
		{
			Rectangle rc;
            rc = new Rectangle();
			// Integer division, for example width 241 with Cols 3 gives tiles 80 wide and 1 extra
			// pixel for the last column.
			TileWidth = this.ClientRectangle.Width / Cols;
			TileHeight = this.ClientRectangle.Height / Rows;

			int extraTileWidth = this.ClientRectangle.Width % Cols;
			int extraTileHeight = this.ClientRectangle.Height % Rows;

			for (int i = 0; i < GridItems.Count; i++)
			{
				TuxedoCommandBarItem T = GridItems[i];
				if (T != null)
				{
					int row = 0;
					int col = 0;
					ConvertNdxToRowCol(i, ref row, ref col);
					rc.Y = this.ClientRectangle.Y + row * TileHeight;
					rc.Height = TileHeight;
					rc.X = this.ClientRectangle.X + col * TileWidth;
					rc.Width = TileWidth;

					if (row == Rows - 1)
						rc.Height += extraTileHeight;

					if (col == Cols - 1)
						rc.Width += extraTileWidth;

					DrawButton(g, rc, T, false);
				}
			}
		}
		#endregion

		#region utility
		/// <summary>
		/// Row-major mapping. With Cols 3, ndx 5 gives row 1, col 2.
		/// </summary>
		protected void ConvertNdxToRowCol(int ndx, ref int row, ref int col)
		{
			row = ndx / Cols;
			col = ndx % Cols;
		}
		#endregion

		#region dispose

		protected override void Dispose(bool disposing)
		{
			// The buffer is released on both dispose paths and set to null, so a second call skips
			// it.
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
			// TuxedoGrid
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Name = "TuxedoGrid";
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(TuxedoGrid_MouseDown);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(TuxedoGrid_MouseUp);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
