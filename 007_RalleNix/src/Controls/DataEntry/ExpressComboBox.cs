/*
 * A combo box whose arrow and Return keys are routed to the owning RenderedControl in RCParent, so
 * they move between fields or end editing instead of only working inside the box. On Pocket PC,
 * while the list is open, the arrows keep their default behaviour, and Return opens or closes the
 * list. The open state is read and set by sending native combo box messages to the control's
 * handle.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;

using RalleNix.Miscellaneous;

namespace RalleNix.Controls.DataEntry
{
    public class ExpressComboBox : ComboBox
    {
        /// <summary>
        /// These are the standard Win32 combo box and mouse message identifiers passed to
        /// SendMessage.
        /// </summary>
        private const int CB_SHOWDROPDOWN = 0x014F;
        private const int CB_GETDROPPEDSTATE = 0x0157;
        private const int WM_LBUTTONDOWN = 0x0201;

        /// <summary>
        /// The owner that receives navigation and end-of-edit requests; while it is null, arrow
        /// keys that are not passed to the list do nothing.
        /// </summary>
        public RenderedControl RCParent = null;

        [DllImport("coredll.dll", SetLastError = true)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        protected bool DroppedDown
        {
            get
            {
                // The native call returns nonzero while the list is open; the cast converts the
                // returned IntPtr to an int.
                return (((int)SendMessage(this.Handle, CB_GETDROPPEDSTATE, 0, 0)) != 0);
            }
            set
            {
                SendMessage(this.Handle, CB_SHOWDROPDOWN, value ? 1 : 0, 0);
            }
        }

        public ExpressComboBox()
        {
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Down)
            {
                // The arrow is passed to the base only when the open list should move its own
                // selection; otherwise focus moves to the next field down.
                if (Configuration.IsPocketPC && this.DroppedDown == true)
                {
                    base.OnKeyDown(e);
                }
                else if (RCParent != null)
                {
                    RCParent.MoveDown();
                }
                // Smartphone marks the key handled even after passing it to RCParent, so the
                // default handling does not also change the selection.
                if (Configuration.IsSmartphone)
                {
                    e.Handled = true;
                }
            }
            else if (e.KeyCode == Keys.Up)
            {
                if (Configuration.IsPocketPC && this.DroppedDown == true)
                {
                    base.OnKeyDown(e);
                }
                else if (RCParent != null)
                {
                    RCParent.MoveUp();
                }
                if (Configuration.IsSmartphone)
                {
                    e.Handled = true;
                }
            }
            else if (e.KeyCode == Keys.Return)
            {
                // Return toggles the list on Pocket PC; on other platforms it leaves edit mode
                // through the owner.
                if (Configuration.IsPocketPC)
                {
                    if (this.DroppedDown)
                    {
                        this.DroppedDown = false;
                    }
                    else
                    {
                        this.DroppedDown = true;
                    }
                }
                else
                {
                    if (RCParent != null)
                    {
                        RCParent.EndEditMode();
                    }
                }
                // Return is always consumed, whichever branch ran.
                e.Handled = true;
            }
            else
            {
                base.OnKeyDown(e);
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ExpressComboBox
            // 
            this.Size = new System.Drawing.Size(100, 22);
            this.ResumeLayout(false);
        }

        private void ExpressComboBox_GotFocus(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        private void ExpressComboBox_LostFocus(object sender, EventArgs e)
        {
            this.Invalidate();
        }
    }
}
