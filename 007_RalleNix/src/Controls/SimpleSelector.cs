/*
 * Draws Items as equal-width tabs across the control, fills the tab at Index dark blue, and
 * outlines the tab at IndexSelected while ControlHasFocus. Keyboard use moves IndexSelected with
 * MoveLeft and MoveRight, and Action copies it into Index and raises SelectorIndexChanged. Touch
 * use previews the pressed tab on MouseDown and, on MouseUp, either raises the event if the
 * pointer is still over that tab or restores the earlier Index. Painting and HitTest share the
 * same integer tab width, with the last tab absorbing the leftover pixels.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

using System.Drawing;

namespace RalleNix.Controls
{
	public class SimpleSelector : System.Windows.Forms.UserControl, ISupportTabbing
	{
		/// <summary>
		/// Backing delegate for the event; the add and remove accessors are synchronized on the
		/// instance.
		/// </summary>
		SelectorIndexChanged SelectorIndexChangedEvent;
		/// <summary>
		/// Raises SelectorIndexChanged with the current Index, so Index must already hold the new
		/// choice when this is called.
		/// </summary>
		public virtual void OnSelectorIndexChanged()
		{
			if(SelectorIndexChangedEvent != null)
			{
				SelectorIndexChangedEvent(this, Index);
			}
		}

		public event SelectorIndexChanged SelectorIndexChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				SelectorIndexChangedEvent += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				SelectorIndexChangedEvent -= value;
			}
		}

		public List<String> Items = new List<string>();
		protected DBGraphics memGraphics = new DBGraphics();
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Index is the chosen tab, drawn filled; IndexSelected is the keyboard cursor, outlined
		/// only while ControlHasFocus. Both start at 0 and can differ until Action copies the
		/// cursor into Index.
		/// </summary>
		public bool ControlHasFocus = false;
		public int Index = 0;
		public int IndexSelected = 0;

		public SimpleSelector()
		{
			// This call is required by the designer.
			InitializeComponent();
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// Override base class to prevent background painting. 
		}
		protected override void OnPaint(PaintEventArgs pe)
		{
			memGraphics.CreateDoubleBuffer(pe.Graphics, this.ClientRectangle.Width, 
				this.ClientRectangle.Height);

			Graphics g = pe.Graphics;

			if(memGraphics.CanDoubleBuffer())
			{
				g = memGraphics.g;
			}

			g.FillRectangle(Constants.WhiteBrush, 0, 0, 
				this.ClientRectangle.Width, this.ClientRectangle.Height);
			// Items must hold at least one entry, since the width is divided by the count. Integer
			// division leaves a remainder that is added to the last tab: 100 pixels over 3 items
			// gives tabs of 33, 33 and 34.
			int left = this.ClientRectangle.Width % Items.Count;
			int width = this.ClientRectangle.Width / Items.Count;

			Rectangle rc = 
				new Rectangle(Index * width, this.ClientRectangle.Top,
				width, this.ClientRectangle.Height);

			if(Index == Items.Count - 1)
			{
				rc.Width += left;
			}
			g.FillRectangle(Constants.DkBluBrush, rc);

			for(int i=0;i<Items.Count;i++)
			{
				rc = 
					new Rectangle(i * width, this.ClientRectangle.Top,
					width, this.ClientRectangle.Height);

				if(i == Items.Count - 1)
				{
					rc.Width += left;
				}
				g.DrawRectangle(Constants.BlackPen, rc);
				Brush brush = Constants.BlackBrush;
				Font font = Constants.FontNormal;
				if(i == Index)
				{
					brush = Constants.WhiteBrush;
					font = Constants.FontBold;
				}

				StringFormat format = new StringFormat();
				format.Alignment = StringAlignment.Center;
				format.LineAlignment = StringAlignment.Center;
				
				g.DrawString(Items[i], font, 
					brush, rc, format);
				if(ControlHasFocus && i == IndexSelected)
				{
					Pen pen = null;
					// The border is white on the chosen dark blue tab and black elsewhere, so it
					// stays visible on either background.
					if(IndexSelected == Index)
					{
						pen = Constants.WhitePen;
					}
					else
					{
						pen = Constants.BlackPen;
					}

					DrawSelectedBorder(g, pen, Items[i],
						font, rc);
				}
			}

			// The outer frame is shrunk by one pixel so its right and bottom edges fall inside the
			// client area.
			rc = this.ClientRectangle;
			rc.Width -= 1;
			rc.Height -= 1;

			g.DrawRectangle(Constants.BlackPen, rc);
			if(memGraphics.CanDoubleBuffer())
			{
				memGraphics.Render(pe.Graphics);
			}
		}

		/// <summary>
		/// Draws a rectangle centred on the item, sized to the text plus 10 pixels in width and 2
		/// or 5 pixels in height depending on Configuration.UseMotoQLogic. Example: 40 by 14 text
		/// without that flag, in a 60 by 30 item at x 0, gives a 50 by 19 box at (5, 6).
		/// </summary>
		protected virtual void DrawSelectedBorder(Graphics g, Pen pen, string text, Font font, Rectangle rcItem)
		{
			Size size = 
				g.MeasureString(text, font).ToSize();

			if(Configuration.UseMotoQLogic)
			{
				size.Height += 2;
			}
			else
			{
				size.Height += 5;
			}
			size.Width += 10;
			int x = rcItem.Left + (rcItem.Width/2 - size.Width/2);
			int y = rcItem.Top + (rcItem.Height/2 - size.Height/2);
			
			g.DrawRectangle(pen, 
				new Rectangle(x, y, 
				size.Width, size.Height));
		}

		/// <summary>
		/// Uses the same integer width as painting; a tap in the extra pixels of the last tab
		/// is counted as the last tab.
		/// </summary>
		private int HitTest(Point pt)
		{
			int width = this.ClientRectangle.Width/Items.Count;

			return Math.Min(pt.X/width, Items.Count - 1);
		}

		/// <summary>
		/// Index as it was before the current press, restored if the press is released over a
		/// different tab.
		/// </summary>
		private int indexAtPress = 0;

		#region event handlers
		private void SimpleSelector_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			indexAtPress = Index;
			// Moves the filled highlight to the pressed tab at once as visual feedback; nothing is
			// raised yet.
			Index = HitTest(new Point(e.X, e.Y));
			this.Invalidate();
		}

		private void SimpleSelector_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			int idx = HitTest(new Point(e.X, e.Y));
			// The selection counts only when released over the pressed tab, and it fires the event
			// even if that tab was already chosen before the press.
			if(idx == Index)
			{
				OnSelectorIndexChanged();
			}
			else
			{
				Index = indexAtPress;
				this.Invalidate();
			}
		}
		#endregion

		#region ISupportTabbing Members

		public bool MoveDown()
		{
			return false;
		}

		public bool MoveUp()
		{
			return false;
		}

		/// <summary>
		/// Moves the cursor one tab and repaints; returns false without any change at the first or
		/// last tab.
		/// </summary>
		public bool MoveLeft(bool bRocker)
		{
			if(IndexSelected > 0)
			{
				IndexSelected--;
				this.Invalidate();
				return true;
			}
			return false;
		}

		public bool MoveRight(bool bRocker)
		{
			if(IndexSelected < Items.Count -1)
			{
				IndexSelected++;
				this.Invalidate();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Commits the cursor and raises the event only if it differs from Index, but always
		/// returns true.
		/// </summary>
		public bool Action()
		{
			if(Index != IndexSelected)
			{
				Index = IndexSelected;
				this.Invalidate();
				OnSelectorIndexChanged();
			}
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
            this.SuspendLayout();
            // 
            // SimpleSelector
            // 
        	this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        	this.Name = "SimpleSelector";
        	this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SimpleSelector_MouseDown);
        	this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.SimpleSelector_MouseUp);
        	this.ResumeLayout(false);

		}
		#endregion

	}
}
