/*
 * Holds a list of text items, each with a checked flag, and draws and navigates them as rows of a
 * rendered list. The owning control calls DrawItem once per row. On first use that call loads the
 * check images through OnLoadImages, and then OnDrawItem paints the image, the text and the focus
 * mark. _Index is the focused row, shared by drawing, mouse hits and the Move methods.
 * _MaxStringWidth is remeasured after AddString sets RecalcMaxString, so centred rows line up on
 * the widest text.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Handler_Support
{
	/// <summary>
	/// Summary description for BaseControlListHandler.
	/// </summary>
	public class BaseControlListHandler : ISupportRenderedList, ISupportTabbing
	{
		public enum RenderFocusType {None = 0, Rectangle = 1, Fill = 2};

		#region Protected Member Variables
		/// <summary>
		/// One row: its display text, and whether it draws ImageOn (selected) or ImageOff.
		/// </summary>
		protected class ControlItem
		{
			public string text = string.Empty;
			public bool selected = false;
		}

		/// <summary>
		/// Set by AddString so the next draw remeasures text widths; RecalcMaxStringWidth clears
		/// it.
		/// </summary>
		protected bool RecalcMaxString = true;
		protected List <ControlItem> Items = new List <ControlItem> ();

		protected Image ImageOn;
		protected Image ImageOff;
		/// <summary>
		/// Stays false while OnLoadImages returns false, so DrawItem retries the load on every
		/// draw.
		/// </summary>
		protected bool ImagesLoaded = false;

		/// <summary>
		/// Unscaled row height; GetItemSize passes it through Configuration.ScaleY.
		/// </summary>
		protected int _ItemSize = 26;
		protected StringAlignment _AlignItems = StringAlignment.Center;

		/// <summary>
		/// Focused row, kept in 0..count-1 by MoveUp, MoveDown and OnMouseDown, and reset to 0 by
		/// RemoveAllItems.
		/// </summary>
		protected int _Index = 0;
		protected int _MaxStringWidth = 0;
		protected int _ItemOffset = 0;
		protected int _ImageYOffset = 0;
		protected RenderFocusType _RenderFocusAs = BaseControlListHandler.RenderFocusType.Rectangle;
		protected bool _DrawSeparator = false;
		protected Font _Font = Constants.FontBold;
		#endregion

		#region Public Properties
		public int ItemSize
		{
			get { return _ItemSize; }
			set { _ItemSize = value; }
		}

		public int ItemOffset
		{
			get { return _ItemOffset; }
			set { _ItemOffset = value; }
		}

		public StringAlignment AlignItems
		{
			get { return _AlignItems; }
			set
			{
				// Choosing Near while no offset is set gives a default offset of 2, which
				// OnDrawItem adds to x.
				if (value == StringAlignment.Near)
					if (_ItemOffset == 0)
						_ItemOffset = 2;

                _AlignItems = value;
			}
		}

		public Font Font
		{
			get { return _Font; }
			set { _Font = value; }
		}

		public bool DrawSeparator
		{
			get { return _DrawSeparator; }
			set { _DrawSeparator = value; }
		}

		public RenderFocusType RenderFocusAs
		{
			get { return _RenderFocusAs; }
			set { _RenderFocusAs = value; }
		}
		#endregion

		#region Handler Methods
		protected virtual bool OnLoadImages()
		{
			return false;
		}

		protected virtual bool OnAction()
		{
			return false;
		}

		protected virtual void OnMouseDown(object sender, MouseEventArgs e)
		{
			// The row is found by integer division of Y by the scaled row height, e.g. Y 60 with
			// height 26 gives row 2; clicks below the last row change nothing.
			int nNew = e.Y/GetItemSize();
			if (nNew >= GetNumItems())
			{
				return;
			}

			if (nNew != _Index)
			{
				_Index = nNew;
			}
		}

		protected virtual void OnDrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
		{
			if (RecalcMaxString)
			{
				RecalcMaxStringWidth(g);
			}

			// If the image this row needs is not loaded, the row draws nothing at all.
			Image imgCheckmark = (IsChecked(ndx)) ? ImageOn : ImageOff;
			ControlItem controlItem = Items[ndx];

			if (imgCheckmark == null)
			{
				return;
			}

			SizeF sizeText = g.MeasureString(controlItem.text, _Font);
			// The image is centred vertically, e.g. a 26-high row and a 16-high image give y =
			// rc.Y + 5, plus _ImageYOffset.
			int x = rc.X, y = rc.Y + (rc.Height / 2 - imgCheckmark.Height/2) + _ImageYOffset;
			if (AlignItems == StringAlignment.Center)
			{
				// Centring uses the widest item rather than this row's text, so every image shares
				// one x: width 200, image 16 and widest text 80 give x = 100 - 50 = 50.
				int nImageStringWidth = imgCheckmark.Width + _MaxStringWidth + 4;
				x = rc.Width/2 - nImageStringWidth/2;
			}

			// Fill mode shades the whole focused row, with a second brush when the control lacks
			// focus.
			if (ndx == _Index && _RenderFocusAs == RenderFocusType.Fill)
			{
				if (controlHasFocus)
				{
					g.FillRectangle(Constants.ShadingBrush, rc);
				}
				else
				{
					g.FillRectangle(Constants.InactiveShadingBrush, rc);
				}
			}

			if (_ItemOffset > 0)
			{
				x += _ItemOffset;
			}
			g.DrawImage(imgCheckmark, x, y);
			x += imgCheckmark.Width + 4;
			// The text is centred on its own measured height, separately from the image.
			y = rc.Y + ((rc.Height / 2) - ((int) sizeText.Height/2));
			Rectangle rcString = new Rectangle(x, y, (int) sizeText.Width, (int) sizeText.Height);
			g.DrawString(controlItem.text, _Font, Constants.BlackBrush, rcString);

			// Rectangle mode outlines only the focused row's text, inflated by 2 pixels, and only
			// while the control has focus.
			if (controlHasFocus && ndx == _Index && _RenderFocusAs == RenderFocusType.Rectangle)
			{
				rcString.Inflate(2, 2);
				Pen p = new Pen(Constants.ColorPalmControlFocus);
				g.DrawRectangle(p, rcString);
				p.Dispose();
			}

			if (_DrawSeparator)
			{
				g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
			}
		}
		#endregion

		/// <summary>
		/// Only raises _MaxStringWidth. Nothing here or in RemoveAllItems lowers it, so later
		/// layouts keep the largest width ever measured.
		/// </summary>
		public void RecalcMaxStringWidth(Graphics g)
		{
			// Approximate the width of each item
			int width;
			foreach (ControlItem controlItem in Items)
			{
				width = (int) g.MeasureString(controlItem.text, _Font).Width;
				if (width > _MaxStringWidth)
				{
					_MaxStringWidth = width;
				}
			}
			RecalcMaxString = false;
		}

		/// <summary>
		/// Appends an unchecked item and returns its index, e.g. 0 for the first item.
		/// </summary>
		public int AddString(string text)
		{
			ControlItem controlItem = new ControlItem();
			controlItem.text = text;
			controlItem.selected = false;
			Items.Add(controlItem);
			RecalcMaxString = true;
			return Items.Count - 1;
		}

		public virtual void RemoveAllItems()
		{
			Items.Clear();
			_Index = 0;
		}

		/// <summary>
		/// Out-of-range indexes are ignored, as in SetItemText, which does not flag widths for
		/// remeasuring.
		/// </summary>
		public virtual void SetItemChecked(int ndx, bool bChecked)
		{
			if (ndx >= 0 && ndx < Items.Count)
			{
				Items[ndx].selected = bChecked;
			}
		}

		public virtual void SetItemText(int ndx, string text)
		{
			if (ndx >= 0 && ndx < Items.Count)
			{
				Items[ndx].text = text;
			}
		}

		/// <summary>
		/// Returns an empty string for an out-of-range index.
		/// </summary>
		public virtual string GetItemText(int ndx)
		{
			string text = string.Empty;
			if (ndx >= 0 && ndx < Items.Count)
			{
				text = Items[ndx].text;
			}
			return text;
		}

		public bool IsChecked(int ndx)
		{
			return ndx >= 0 && ndx < Items.Count && Items[ndx].selected;
		}

		public int GetSelectedIndex()
		{
			return _Index;
		}

		/// <summary>
		/// Returns the focused item's text, or null when the list is empty.
		/// </summary>
		public object GetSelectedItem()
		{
			if (_Index >= 0 && _Index < Items.Count)
			{
				return Items[_Index].text;
			}
			return null;
		}

		public int GetNumItems()
		{
			return Items.Count;
		}

		public int GetItemSize()
		{
			return Configuration.ScaleY(_ItemSize);
		}

		public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
		{
			if (!ImagesLoaded)
			{
				ImagesLoaded = OnLoadImages();
			}

			OnDrawItem(g, rc, ndx, controlHasFocus);
		}

		public void MouseDown(object sender, MouseEventArgs e)
		{
			OnMouseDown(sender, e);
		}

		/// <summary>
		/// Returns true only if focus moved; it stops at the last row, and an empty list never
		/// moves.
		/// </summary>
		public bool MoveDown()
		{
			if (_Index < GetNumItems() - 1)
			{
				_Index++;
				return true;
			}
			return false;
		}

		public bool MoveUp()
		{
			if (_Index > 0)
			{
				_Index--;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Horizontal moves, focus changes and keys are not handled here and report false.
		/// </summary>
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
			return OnAction();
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
	}
}
