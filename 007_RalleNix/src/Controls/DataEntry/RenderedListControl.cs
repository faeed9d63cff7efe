/*
 * Defines a list field item that draws a label and a value and toggles edit mode when tapped, plus
 * two event-argument classes. Draw is the hub: it computes the value rectangle from the bounds it
 * is given and stores it, so hit testing and item rectangles depend on the last paint. A press
 * followed by a release calls Action, which flips between BeginEditMode and EndEditMode through
 * the containing RenderedControl. While EditMode is set, the field reports arrow keys as captured,
 * and LoseFocus clears the flag.
 */
namespace RalleNix.Controls.DataEntry
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using RalleNix.Controls;
    using RalleNix.Miscellaneous;
    using RalleNix.Handler_Support;
    using Microsoft.WindowsMobile.Forms;

    /// <summary>
    /// Carries a history string and its position for handlers of a rendered list history event.
    /// </summary>
    public class RenderedListHistoryTextEventArgs : EventArgs
    {
        public string HistoryItem = string.Empty;
        public int Index;

        public RenderedListHistoryTextEventArgs(string Item, int ndx)
            : base()
        {
            this.HistoryItem = Item;
            this.Index = ndx;
        }
    }

    /// <summary>
    /// Passes the list control and a popup menu handler, which may be null, to handlers that
    /// prepare a form.
    /// </summary>
    public class RenderedListPrepareFormEventArgs : EventArgs
    {
        public RenderedListControl control;
        public PopupMenuHandler handler = null;

        public RenderedListPrepareFormEventArgs(RenderedListControl cntl, PopupMenuHandler hdlr)
            : base()
        {
            this.control = cntl;
            this.handler = hdlr;
        }
    }

    /* RenderedField is a class that can be placed in the RenderedListControl.  It's
     * simple, you just give it a label, a value string and a value int, and it'll draw
     * all happy like in the RenderedListControl
     */
    public class RenderedField : RenderedBase
    {
        public string StrFieldValue = string.Empty;
        public string StrFieldLabel = string.Empty;
        public int IntFieldValue = 0;
        /// <summary>
        /// Maximum character count for the value area; zero or a negative value disables the width
        /// cap in Draw.
        /// </summary>
        public int LimitText = -1;
        public StringAlignment AlignLabel;
        public bool Numeric = false;
        public bool Required = false;
        public bool ReadOnly = false;
        public bool CacheField = true;

        public bool EditMode = false;
        protected bool inMouseDown = false;
        /// <summary>
        /// Value area from the last Draw call; it stays empty until the field has been painted
        /// once.
        /// </summary>
        protected Rectangle rcValue = Rectangle.Empty;

        public RenderedField(FieldType type, string fieldName, string strFieldValue, int nFieldValue, string strFieldLabel) : base()
        {
            this.Deletable = false;
            this.Intitialize(type, fieldName, strFieldValue, nFieldValue, strFieldLabel, StringAlignment.Near);
        }

        public RenderedField(FieldType type, string fieldName, string strFieldValue, int nFieldValue, string strFieldLabel, StringAlignment alignLabel) : base()
        {
            this.Deletable = false;
            this.Intitialize(type, fieldName, strFieldValue, nFieldValue, strFieldLabel, alignLabel);
        }

        /// <summary>
        /// Shared by both constructors so that every flag starts cleared and the height scales with
        /// the display, whatever alignment is passed.
        /// </summary>
        protected void Intitialize(FieldType type, string fieldName, string strFieldValue, int nFieldValue, string strFieldLabel, StringAlignment alignLabel)
        {
            this.Type = type;
            this.Name = fieldName;
            this.StrFieldValue = strFieldValue;
            this.StrFieldLabel = strFieldLabel;
            this.IntFieldValue = nFieldValue;
            this.AlignLabel = alignLabel;
            this.LimitText = -1;
            this.Numeric = false;
            this.Required = false;
            this.ReadOnly = false;
            this.EditMode = false;
            this.Height = Configuration.ScaleY(15);
        }

        protected void EndEditMode()
        {
            RenderedControl rc = this.Container as RenderedControl;
            if (rc != null)
            {
                rc.EndEditMode();
            }
        }

        /// <summary>
        /// Edit mode starts only when the container is a RenderedControl. EditMode is set before
        /// the repaint so Draw skips the selection shading on the next pass.
        /// </summary>
        protected void BeginEditMode()
        {
            RenderedControl rc = this.Container as RenderedControl;
            if (rc != null)
            {
                this.EditMode = true;
                this.InvalidateContainer();
                rc.BeginEditMode(0);
            }
        }

        protected void InvalidateContainer()
        {
            RenderedControl rc = this.Container as RenderedControl;
            if (rc != null)
            {
                rc.Invalidate();
            }
        }

        public virtual Rectangle GetValueRect()
        {
            return this.rcValue;
        }

        public override Rectangle GetItemRect()
        {
            return this.RCBounds;
        }

        /// <summary>
        /// RCBounds is overwritten with the value rectangle in Draw, so a tap on the label area
        /// falls outside the hit area.
        /// </summary>
        public override bool HitTest(Point pt)
        {
            return this.RCBounds.Contains(pt);
        }

        public override void Draw(Graphics g, Rectangle rcBounds, bool selected, bool formHasFocus)
        {
            Color textColor = Color.Black;
            if (this.Required) textColor = Color.Red;
            SolidBrush textBrush = (this.Required == true ? Constants.RedBrush : Constants.BlackBrush);

            rcValue = rcBounds;

            if (this.OverrideFieldStart != -1)
            {
                rcValue.X += this.OverrideFieldStart;
            }
            else
            {
                rcValue.X += RenderedBase.FieldStart;
            }

            // Leaves a 5 pixel right margin. With bounds from 0 to 240 and a field start of 60, X
            // becomes 60 and Width becomes 175.
            rcValue.Width = (rcBounds.Right - rcValue.X) - 5;

            // The cap uses the width of one "A" in the normal font, truncated before multiplying.
            // For example, 7.6 becomes 7, and with LimitText 10 the value area shrinks to 70
            // pixels if it was wider.
            if (LimitText > 0)
            {
                SizeF sz = g.MeasureString("A", Constants.FontNormal);
                int wMax = (int)sz.Width * LimitText;

                if (wMax < rcValue.Width)
                {
                    rcValue.Width = wMax;
                }
            }

            // Stores the value area as the item bounds, which drives HitTest and GetItemRect.
            this.RCBounds = rcValue;
            if (this.StrFieldLabel.Length > 0)
            {
                Rectangle rcLabel = rcBounds;
                StringFormat strFormat = new StringFormat();
                strFormat.Alignment = this.AlignLabel;
                // The label fills the gap between the left edge and the value start, which is the
                // field start offset.
                rcLabel.Width = rcValue.Left - rcBounds.Left;
                g.DrawString(this.StrFieldLabel, Constants.FontBold, textBrush, rcLabel, strFormat);
            }

            // Background
            if (selected && this.EditMode == false && this.ReadOnly == false)
            {
                SolidBrush sb = formHasFocus ? Constants.ShadingBrush : Constants.InactiveShadingBrush;
                g.FillRectangle(sb, rcValue);
            }

            if (StrFieldValue.Length > 0)
            {
                g.DrawString(this.StrFieldValue, Constants.FontNormal, textBrush, rcValue);
            }

            // The dashed underline marks only editable fields.
            if (ReadOnly == false)
            {
                Pen p = new Pen(Color.Black);
                p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                g.DrawLine(p, rcValue.X, rcValue.Bottom - 1, rcValue.Right - 1, rcValue.Bottom - 1);
                p.Dispose();
            }
        }

        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            // Only a press that reaches this item arms the flag, so OnMouseUp fires Action once
            // per press-release pair.
            if (inMouseDown) return;
            inMouseDown = true;
        }

        public override void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (inMouseDown)
            {
                inMouseDown = false;
                this.Action();
            }
        }

        public override bool MoveDown()
        {
            // either of the editmode fields capture up/down keys
            if (this.EditMode)
            {
                if (this.Type == FieldType.typeTime ||
                    this.Type == FieldType.typeDate)
                {
                    return true;
                }
            }

            return false;
        }

        public override bool MoveUp()
        {
            // either of the editmode fields capture up/down keys
            if (this.EditMode)
            {
                if (this.Type == FieldType.typeTime ||
                    this.Type == FieldType.typeDate)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// In edit mode, horizontal movement is claimed for every field type, while vertical
        /// movement is claimed only by time and date fields.
        /// </summary>
        public override bool MoveLeft(bool bRocker)
        {
            if (this.EditMode)
            {
                return true;
            }

            return false;
        }

        public override bool MoveRight(bool bRocker)
        {
            if (this.EditMode)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Always reports the action as handled, whether it starts or ends editing.
        /// </summary>
        public override bool Action()
        {
            if (this.EditMode)
            {
                this.EndEditMode();
            }
            else
            {
                this.BeginEditMode();
            }

            return true;
        }

        public override bool SetFocus()
        {
            this.InvalidateContainer();
            return false;
        }

        /// <summary>
        /// Leaving the field drops edit mode and repaints, so the next focus starts in browse mode.
        /// </summary>
        public override bool LoseFocus()
        {
            this.EditMode = false;
            this.InvalidateContainer();
            return false;
        }

        public override bool HandleKey(KeyEventArgs e)
        {
            return false;
        }
    }
}
