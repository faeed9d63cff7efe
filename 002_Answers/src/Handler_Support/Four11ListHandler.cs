using System;
using System.Windows.Forms;
using RalleNix;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;
using Answers.Data;

namespace Answers.Handler_Support {
    /// <summary>
    /// This class handles grid displays
    /// </summary>
    public class Four11ListHandler : ISupportRenderedList, ISupportTabbing
    {
        /// <summary>
        /// Selected row, zero-based into Four11Settings.Proxy.Results. It is not reset when the
        /// results change, so it can point past the end; GetSelectedItem guards for that case.
        /// </summary>
        public int Index = 0;

        public Four11ListHandler()
        {
        }

        /// <summary>
        /// Returns the number of items in the list
        /// </summary>
        public int GetNumItems()
        {
            return Four11Settings.Proxy.Results.Count;
        }

        /// <summary>
        /// Returns the height of an item in the list.
        /// The AnswersForm control will assume
        ///	that all items have the same height, and
        ///	will not call this function for each
        ///	item in the list.
        /// </summary>
        public int GetItemSize()
        {
            // Row height is a fixed 57 units scaled by Configuration.ScaleY, so MouseDown can map
            // a pixel offset to a row by plain division.
            return Configuration.ScaleY(57);
        }

        /// <summary>
        /// Returns the index of the selected object
        /// </summary>
        public int GetSelectedIndex() 
        {
            return Index;
        }

        /// <summary>
        /// Returns the selected item
        /// </summary>
        public Object GetSelectedItem()
        {
            // Returns null when the list is empty or Index is stale, rather than indexing out of
            // range.
            if (Index < Four11Settings.Proxy.Results.Count)
                return Four11Settings.Proxy.Results[Index];
            else
                return null;
        }

        /// <summary>
        /// This method should draw the requested item on the
        ///	graphics object within the rectangle allocated to it.
        /// </summary>
        public void DrawItem(System.Drawing.Graphics g, System.Drawing.Rectangle rc, int ndx, bool controlHasFocus)
        {
			// Only the selected row is shaded, and the brush shows whether the list has focus.
			if (ndx == Index)
			{
                if (controlHasFocus)
				    g.FillRectangle(Constants.ShadingBrush, rc);
                else
                    g.FillRectangle(Constants.InactiveShadingBrush, rc);
			}

            // Separator drawn one pixel above the bottom edge so it stays inside this row's
            // rectangle.
            g.DrawLine(Constants.GrayPen, rc.X, rc.Bottom - 1, rc.Right, rc.Bottom - 1);

            System.Drawing.Rectangle rcText = rc;

            rcText.X += 2;
            rcText.Y += 2;        
            // Each text line advances by the bold font height, so four lines take four
            // FontBoldHeight steps plus the 2-pixel top inset, which must fit within GetItemSize.
            rcText.Height = Constants.FontBoldHeight;

            // ndx is used without a bounds check, so callers must pass an index below GetNumItems.
            Four11Result item = Four11Settings.Proxy.Results[ndx];

            g.DrawString(item.Name, Constants.FontBold, Constants.BlackBrush, rcText);
            rcText.Y += rcText.Height;
            g.DrawString(item.Address1, Constants.FontNormal, Constants.BlackBrush, rcText);
            rcText.Y += rcText.Height;
            g.DrawString(item.Address2, Constants.FontNormal, Constants.BlackBrush, rcText);
            rcText.Y += rcText.Height;
            g.DrawString(Utility.FormatPhoneNumberDisplay(item.Phone), Constants.FontNormal, Constants.BlackBrush, rcText);
        }

        /// <summary>
        /// At date we've been using events for clicking, so we need
        ///	a MouseDown event handler here
        ///	(If there is do need for this method, just return)
        /// </summary>
        public void MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Integer division picks the row, e.g. with an item size of 57, a click at Y=120 gives
            // row 2. Y is taken as relative to the first row, so no scroll offset is added here.
            int ndx = e.Y / GetItemSize();

            // A click below the last row leaves the selection unchanged.
            if (ndx >= GetNumItems())
                return;

            if (ndx != Index)
                Index = ndx;
        }

        /// <summary>
        /// This function handles the message provided, and returns
        ///	true if it was handled, or false if it was not.
        /// </summary>
        public bool HandleKey(KeyEventArgs e)
        {
            return false;
        }

        /// <summary>
        /// Move down. Increases the index and
        ///	returns true if the handler handled the key.
        ///	Returns false at the end of the list to allow the actual
        ///	control to move to the next control on the form
        /// </summary>
        public bool MoveDown()
        {
            // On an empty list GetNumItems() - 1 is -1, so this is false and the key is passed on.
            if (Index < (GetNumItems() - 1))
            {
                Index++;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Move up. Decreases the index and
        ///	returns true if the handler handled the key.
        ///	Returns false at the start of the list to allow the actual
        ///	control to move to the previous control on the form
        /// </summary>
        public bool MoveUp()
        {
            // Stops at row 0 and returns false so the form can move focus to the previous control.
            if (Index > 0)
            {
                Index--;
                return true;
            }                                                              
            return false;
        }

        /// <summary>
        /// Left movement is not handled by this list.
        /// </summary>
        public bool MoveLeft(Boolean bRocker)
        {
            return false;
        }

        /// <summary>
        /// Right movement is not handled by this list.
        /// </summary>
        public bool MoveRight(Boolean bRocker)
        {
            return false;
        }

        /// <summary>
        /// No action is performed on the selected item in the list.
        /// </summary>
        public bool Action()
        {
            return false;
        }

        /// <summary>
        /// This event is called when focus is set
        ///	to the singlelinebrowse handler, in which
        ///	you request focus for your control.
        ///	This function returns true if the handler
        ///	succeeds. You only need to check within
        ///	this function that you have a valid control
        ///	to set focus to, since the actual focus setting
        ///	is handled by the AnswersForm object.
        /// </summary>
        public bool SetFocus()
        {
            return true;
        }

        /// <summary>
        /// Called when the handler loses focus.
        /// </summary>
        public bool LoseFocus()
        {
            return true;
        }
    }
}
