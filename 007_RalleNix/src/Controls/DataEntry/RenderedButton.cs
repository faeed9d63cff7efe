/*
 * Owner-drawn buttons hosted by a RenderedControl: a plain push button, a two-state button drawn
 * as an image plus a label, and checkbox and radio variants that load their images. IntFieldValue
 * holds the state, with 1 meaning pressed or checked. Draw computes RCBounds from the alignment
 * and the row rectangle, and HitTest and GetItemRect reuse that stored rectangle, so both reflect
 * the last draw. A click runs OnMouseDown, then OnMouseUp, then Action, which updates the state
 * and passes the button to the parent's ClickButton.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RalleNix.Miscellaneous;

namespace RalleNix.Controls.DataEntry
{
	public class RenderedButton : RenderedBase
	{
		/// <summary>
		/// Default places the button at FieldStart; the other values place it relative to the row
		/// rectangle.
		/// </summary>
		public enum ButtonAlignment:int
		{
			Left = 0,
			Right,
			Centered,
			Default
		};
		
		public int IntFieldValue;
		protected string Label = String.Empty;
		/// <summary>
		/// Button width in pixels; the height drawn comes from the row rectangle passed to Draw.
		/// </summary>
		protected int Width = 80;
		protected ButtonAlignment Align = ButtonAlignment.Default;
		protected Font _Font = Constants.FontBold;
		public Font Font { get { return _Font; } set { _Font = value; } }

		public RenderedButton() 
		{
			Height = Configuration.ScaleY(25);
		}
		
		public RenderedButton(string name, string label, int width, ButtonAlignment align, int nFieldValue)
		{
			Deletable = false;
			Type = FieldType.typeButton;
			IntFieldValue = nFieldValue;
			Align = align;
			Label = label;
			Name = name;
			Width = width;
			Height = Configuration.ScaleY(25);
		}

		/// <summary>
		/// Any value other than 0 becomes 0, so toggling from 5 gives 0, not 1.
		/// </summary>
		public void ToggleState()
		{
			if (IntFieldValue == 0)
			{
				IntFieldValue = 1;
			}
			else
			{
				IntFieldValue = 0;
			}
		}
		
		public override bool HitTest(Point pt)
		{
			return RCBounds.Contains(pt);
		}

		public override Rectangle GetItemRect()
		{
			return RCBounds;
		}

		/// <summary>
		/// Centered and Right use rcBounds.Width but not rcBounds.X; with a row width of 240 and a
		/// button width of 80, Centered gives x=80 and Right gives x=160.
		/// </summary>
		public override void Draw(Graphics g, Rectangle rcBounds, bool selected, bool formHasFocus)
		{
			switch (Align)
			{
				case ButtonAlignment.Centered:
					RCBounds = new Rectangle(rcBounds.Width/2 - Width/2, rcBounds.Y, Width, rcBounds.Height);
					break;
				case ButtonAlignment.Left:
					RCBounds = new Rectangle(rcBounds.X, rcBounds.Y, Width, rcBounds.Height);
					break;
				case ButtonAlignment.Right:
					RCBounds = new Rectangle(rcBounds.Width - Width, rcBounds.Y, Width, rcBounds.Height);
					break;
				case ButtonAlignment.Default:
					RCBounds = new Rectangle(FieldStart, rcBounds.Y, Width, rcBounds.Height);
					break;
			}
			DrawButton(g, selected, formHasFocus);
		}
		/// <summary>
		/// The pressed state inverts the colors to a black fill with white text; selection adds a
		/// second outline one pixel inside the border.
		/// </summary>
		protected virtual void DrawButton(Graphics g, bool selected, bool formHasFocus)
		{
			SolidBrush brush = new SolidBrush(SystemColors.Control);
			SolidBrush textBrush = Constants.BlackBrush;
			SolidBrush brushFill = brush;
			if (IntFieldValue == 1)
			{
				brushFill = Constants.BlackBrush;
				textBrush = Constants.WhiteBrush;
			}
			g.FillRectangle(brushFill, RCBounds);
			g.DrawRectangle(Constants.BlackPen, RCBounds);
			if (selected) 
			{
				Rectangle rcFocus = RCBounds;
				rcFocus.Inflate(-1, -1);
				g.DrawRectangle(Constants.BlackPen, rcFocus);
			}
			StringFormat fmt = new StringFormat();
			fmt.Alignment = StringAlignment.Center;
			fmt.LineAlignment = StringAlignment.Center;
			g.DrawString(Label, _Font, textBrush, RCBounds, fmt);
			brush.Dispose();
		}
		/// <summary>
		/// Shows the pressed look at once; Action resets it on mouse up.
		/// </summary>
		public override void OnMouseDown(object sender, MouseEventArgs e)
		{
			RenderedControl parent = Container as RenderedControl;
			if (parent != null)
			{
				IntFieldValue = 1;
				parent.Invalidate();
			}
		}
		public override void OnMouseUp(object sender, MouseEventArgs e)
		{
			Action();
		}
		/// <summary>
		/// State buttons toggle and plain buttons return to 0 before the parent is told, so
		/// ClickButton sees the new value. Outside a RenderedControl nothing changes and false is
		/// returned.
		/// </summary>
		public override bool Action()
		{
			bool retVal = false;
			RenderedControl parent = Container as RenderedControl;
			if (parent != null)
			{
				if (this is RenderedStateButton)
				{
					ToggleState();
				}
				else
				{
					IntFieldValue = 0;				
				}
				parent.ClickButton(this);
				retVal = true;
			}
			return retVal;
		}

		/// <summary>
		/// All navigation, focus and key calls return false, so the button never consumes them.
		/// </summary>
		public override bool MoveDown()
		{
			return false;
		}
		public override bool MoveUp()
		{
			return false;
		}
		public override bool MoveLeft(bool bRocker)
		{
			return false;
		}
		public override bool MoveRight(bool bRocker)
		{
			return false;
		}
		public override bool SetFocus()
		{
			return false;
		}
		public override bool LoseFocus()
		{
			return false;
		}
		public override bool HandleKey(KeyEventArgs e)
		{
			return false;
		}
	}
	
	public class RenderedStateButton : RenderedButton
	{
		/// <summary>
		/// Chosen by IsChecked when drawing; subclasses set them in their constructors.
		/// </summary>
		protected Image ImageOn, ImageOff;
		protected bool ImagesLoaded;
		/// <summary>
		/// Extra vertical shift for the image; radio buttons use 4.
		/// </summary>
		protected int _ImageYOffset;

		/// <summary>
		/// Only positive values shift the image right.
		/// </summary>
		protected int _ItemOffset = 0;
		public enum RenderFocusType : int { None = 0, Rectangle, Fill };
		protected RenderFocusType _RenderFocusAs = RenderFocusType.Fill;
		
		public RenderedStateButton()
		{

		}	
		public bool IsChecked()
		{
			return IntFieldValue == 1;
		}
		public void SetChecked(bool bChecked)
		{
			if (bChecked)
			{
				IntFieldValue = 1;
			}
			else
			{
				IntFieldValue = 0;
			}
		}
		public override void OnMouseDown(object sender, MouseEventArgs e)
		{
			//No-op, Don't turn the button on, just toggle it
		}
		/// <summary>
		/// If the image for the current state is missing, nothing is drawn, not even the label. The
		/// image is centered vertically; with bounds at Y=100, height 15 and a 13-pixel image, y =
		/// 100 + 7 - 6 = 101. The label starts 4 pixels right of the image and is sized to its
		/// measured text.
		/// </summary>
		protected override void DrawButton(Graphics g, bool selected, bool formHasFocus)
		{
			Image iToDraw = IsChecked() ? ImageOn : ImageOff;
			if (iToDraw == null)
			{
				return;
			}

			SizeF stringSize = g.MeasureString(Label, _Font);

			Rectangle rcImage = RCBounds;
			int x = rcImage.X;
			int y = rcImage.Y + rcImage.Height/2 - iToDraw.Height/2 + _ImageYOffset;
		    if (_ItemOffset > 0)
			{
				x += _ItemOffset;
			}
			g.DrawImage(iToDraw, x, y); 
			x += iToDraw.Width + 4;
			
			y = rcImage.Y + rcImage.Height/2 - (int)stringSize.Height/2;
			Rectangle rcString = new Rectangle(x, y, (int)stringSize.Width, (int)stringSize.Height);

			// Fill focus is still drawn when the form lacks focus, using the inactive shade.
			if (selected && _RenderFocusAs == RenderFocusType.Fill)
			{
				Rectangle rcFill = rcString; rcFill.Inflate(2, 2);
				if (formHasFocus)
				{
					g.FillRectangle(Constants.ShadingBrush, rcFill);
				}
				else
				{
					g.FillRectangle(Constants.InactiveShadingBrush, rcFill);
				}
			}
			StringFormat fmt = new StringFormat();
			fmt.LineAlignment = StringAlignment.Center;
			g.DrawString(Label, _Font, Constants.BlackBrush, rcString, fmt);	
			// Rectangle focus is drawn only while the form has focus.
			if (formHasFocus)
			{
				if (selected && _RenderFocusAs == RenderFocusType.Rectangle)
				{
					Pen p = new Pen(Constants.ColorPalmControlFocus);
					g.DrawRectangle(p, rcString);
					p.Dispose();
				}
			}
			
		}
		
	}

	
	
	public class RenderedCheckBox : RenderedStateButton
	{
        public RenderedCheckBox(string name, string label, ButtonAlignment align, int nFieldValue)
        {
            ImageOn = Utility.LoadImage("ExpressResources.Shared.check-sel.png");
            ImageOff = Utility.LoadImage("ExpressResources.Shared.check-unsel.png");
            Font = Constants.FontNormal;
            Deletable = false;
            Type = FieldType.typeCheckbox;
            IntFieldValue = nFieldValue;
            // Overrides the 25-pixel scaled height set by the base constructor chain; radio
            // buttons keep that default.
            Height = Configuration.ScaleY(15);
            Align = align;
            Label = label;
            Name = name;		
        }
	}
	public class RenderedRadioButton : RenderedStateButton
	{
        public RenderedRadioButton(string name, string label, ButtonAlignment align, int nFieldValue, string group)
        {
            ImageOn = Utility.LoadImage("ExpressResources.Shared.radio-sel.png");
            ImageOff = Utility.LoadImage("ExpressResources.Shared.radio-unsel.png");
            Font = Constants.FontNormal;
            Deletable = false;
            Type = FieldType.typeRadioButton;
            IntFieldValue = nFieldValue;
            _ImageYOffset = 4;
            GroupName = group;		
            Align = align;
            Label = label;
            Name = name;		
        }
        /// <summary>
        /// Unlike the base Action, this does not change IntFieldValue; it only notifies the parent.
        /// </summary>
        public override bool Action()
        {
            bool retVal = false;
            RenderedControl parent = Container as RenderedControl;
            if (parent != null)
            {
                parent.ClickButton(this);
                retVal = true;
            }
            return retVal;
        }
    }
}
