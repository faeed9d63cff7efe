/*
 * Base contract for items drawn by hand inside a data-entry form: each item draws itself into
 * bounds it is given, answers hit tests, and reports through boolean results whether it took a
 * navigation, action, focus or key event. Subclasses keep the last drawn rectangle in RCBounds and
 * use it for hit testing.
 */
using System;
using System.Drawing;

using RalleNix.Interfaces;

namespace RalleNix.Controls.DataEntry
{
    public abstract class RenderedBase : ISupportTabbing
    {
        /// <summary>
        /// The kind of input field an item represents.
        /// </summary>
        public enum FieldType
        {
            typeNone = 0,
            typeEdit,
            typeList,
            typeDate,
            typeTime,
            typeButton,
            typeDaySelector,
            typeCheckbox,
            typeRadioButton,
            typeEditList
        };

        /// <summary>
        /// The broad category of a rendered item.
        /// </summary>
        public enum RenderedType
        {
            typeField = 0,
            typeStatic,
            typeButton,
            typeSeparator,
            typeGroup,
            typeLinkLabel
        };

        public FieldType Type;

        public bool Deletable = true;
        public bool Hidden = false;
        public bool Bold = false;
        public int Index = 0;
        /// <summary>
        /// An X offset applied to the drawn bounds; -1 means no offset.
        /// </summary>
        public int OverrideFieldStart = -1;
        public object Container = null;

        /// <summary>
        /// Static, so the value is shared by every rendered item rather than held per item.
        /// </summary>
        public static int FieldStart = -1;

        public string Name = String.Empty;
        public string GroupName = String.Empty;

        /// <summary>
        /// Set by Draw in subclasses, so it stays an empty rectangle until the item is first drawn.
        /// </summary>
        protected Rectangle RCBounds = new Rectangle();
        /// <summary>
        /// Row height in pixels; -1 means not yet computed.
        /// </summary>
        public int Height = -1;

        public abstract Rectangle GetItemRect();
        public abstract bool HitTest(Point pt);
        public abstract void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e);
        public abstract void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e);
        public abstract void Draw(Graphics g, Rectangle rcBounds, bool selected, bool formHasFocus);

        public abstract bool MoveDown();
        public abstract bool MoveUp();
        public abstract bool MoveLeft(bool bRocker);
        public abstract bool MoveRight(bool bRocker);

        public abstract bool Action();
        public abstract bool SetFocus();
        public abstract bool LoseFocus();
        public abstract bool HandleKey(System.Windows.Forms.KeyEventArgs e);
    }
}
