/*
 * Pairs a rendered element with a tag saying what kind it is, so a form can tell from the tag
 * alone which entries take focus, and passes drawing on to the element.
 */
using System;
using System.Drawing;

namespace RalleNix.Controls.DataEntry
{
    public class RenderedFormItem
    {
        public RenderedBase.RenderedType Type;
        public RenderedBase Item;

        /// <summary>
        /// Only fields, buttons and link labels accept focus. Static text and any kind not listed
        /// here answer false, so a new kind stays unfocusable until it is added.
        /// </summary>
        public bool CanReceiveFocus
        {
            get
            {
                switch (this.Type)
                {
                    case RenderedBase.RenderedType.typeField:
                    case RenderedBase.RenderedType.typeButton:
                    case RenderedBase.RenderedType.typeLinkLabel:
                        return true;

                    case RenderedBase.RenderedType.typeStatic:
                    default:
                        return false;
                }
            }
        }

        public RenderedFormItem(RenderedBase.RenderedType type, RenderedBase item)
        {
            this.Type = type;
            this.Item = item;
        }

        public void Draw(Graphics g, Rectangle rcBounds, bool selected, bool formHasFocus)
        {
            // A null element draws nothing instead of throwing.
            if (Item != null)
            {
                Item.Draw(g, rcBounds, selected, formHasFocus);
            }
        }
    }
}
