using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;
using Microsoft.WindowsCE.Forms;


namespace RalleNix.Controls
{

    public class TuxedoCommandBar : System.Windows.Forms.Control, ISupportTabbing
    {
        private System.ComponentModel.IContainer components;

        public event CommandBarItemClicked CommandBarItemClicked;
        public virtual void OnCommandBarItemClicked(TuxedoCommandBarEventArgs e)
        {
            if (CommandBarItemClicked != null)   // if event had any subscribers
            {
                CommandBarItemClicked(this, e);
            }
        }

        public List<TuxedoCommandBarItem> CmdBarItems = new List<TuxedoCommandBarItem>();

        protected DBGraphics memGraphics = new DBGraphics();
        protected Size thisSize = new Size(0, 0);

        protected static bool bLoadedImages = false;

        protected static Image imgNorth = null;
        protected static Image imgNorthSel = null;
        protected static Image imgNorthEast = null;
        protected static Image imgNorthEastSel = null;
        protected static Image imgEast = null;
        protected static Image imgEastSel = null;
        protected static Image imgSouthEast = null;
        protected static Image imgSouthEastSel = null;
        protected static Image imgSouth = null;
        protected static Image imgSouthSel = null;
        protected static Image imgSouthWest = null;
        protected static Image imgSouthWestSel = null;
        protected static Image imgWest = null;
        protected static Image imgWestSel = null;
        protected static Image imgNorthWest = null;
        protected static Image imgNorthWestSel = null;

        protected int SelectedIndex = -1;
        protected bool ControlHasFocus = false;
        protected int TileWidth = 0;
        protected int TileHeight = 0;

        public TuxedoCommandBar()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }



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

            if (disposing && components != null)
            {
                components.Dispose();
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
            this.components = new System.ComponentModel.Container();
        }


        #endregion

        #region Helper Methods


        protected void LoadImages()
        {
            imgNorth = Utility.LoadImage("ExpressResources.Shared.N_button_unsel.png");
            imgNorthSel = Utility.LoadImage("ExpressResources.Shared.N_button_sel.png");
            imgNorthEast = Utility.LoadImage("ExpressResources.Shared.NE_button_unsel.png");
            imgNorthEastSel = Utility.LoadImage("ExpressResources.Shared.NE_button_sel.png");

            imgEast = Utility.LoadImage("ExpressResources.Shared.E_button_unsel.png");
            imgEastSel = Utility.LoadImage("ExpressResources.Shared.E_button_sel.png");
            imgSouthEast = Utility.LoadImage("ExpressResources.Shared.SE_button_unsel.png");
            imgSouthEastSel = Utility.LoadImage("ExpressResources.Shared.SE_button_sel.png");

            imgSouth = Utility.LoadImage("ExpressResources.Shared.S_button_unsel.png");
            imgSouthSel = Utility.LoadImage("ExpressResources.Shared.S_button_sel.png");
            imgSouthWest = Utility.LoadImage("ExpressResources.Shared.SW_button_unsel.png");
            imgSouthWestSel = Utility.LoadImage("ExpressResources.Shared.SW_button_sel.png");

            imgWest = Utility.LoadImage("ExpressResources.Shared.W_button_unsel.png");
            imgWestSel = Utility.LoadImage("ExpressResources.Shared.W_button_sel.png");
            imgNorthWest = Utility.LoadImage("ExpressResources.Shared.NW_button_unsel.png");
            imgNorthWestSel = Utility.LoadImage("ExpressResources.Shared.NW_button_sel.png");
        }


        #endregion

        #region Overrides

        protected override void OnResize(EventArgs e)
        {
            if (!ClientRectangle.IsEmpty)
            {
                if (!thisSize.Equals(ClientRectangle.Size))
                {
                    Graphics g = CreateGraphics();

                    memGraphics.CreateDoubleBuffer(g, ClientRectangle.Width, ClientRectangle.Height);

                    thisSize = ClientRectangle.Size;

                    g.Dispose();
                }
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {

        }


        protected override void OnPaint(PaintEventArgs pe)
        {
            try
            {
                if (!bLoadedImages)
                {
                    LoadImages();
                    bLoadedImages = true;
                }


                Graphics g = memGraphics.g;

                g.FillRectangle(Constants.WhiteBrush, 0, 0, ClientRectangle.Width, ClientRectangle.Height);

                DrawButtonBar(g);

                memGraphics.Render(pe.Graphics);
            }
            catch (Exception e)
            {
#if DEBUG
                System.Diagnostics.Debug.WriteLine("Caught exception in TuxedoCommandBar::OnPaint : " + e.Message);
#endif
            }
        }

        protected void DrawButtonBar(Graphics g)
        {
            if (CmdBarItems.Count == 0) return;

            Rectangle rcTile = new Rectangle();

            TileWidth = ClientRectangle.Width / CmdBarItems.Count;
            TileHeight = ClientRectangle.Height;

            for (int ndx = 0; ndx < CmdBarItems.Count; ndx ++)
            {
                TuxedoCommandBarItem item = CmdBarItems[ndx];

                rcTile.Y = ClientRectangle.Top;
                rcTile.Height = TileHeight;

                rcTile.X = ClientRectangle.Left + (ndx * TileWidth);

                if (ndx == CmdBarItems.Count - 1)
                {
                    rcTile.Width = TileWidth + (ClientRectangle.Width % CmdBarItems.Count);
                }
                else
                {
                    rcTile.Width = TileWidth;
                }

                DrawButton(g, rcTile, item, SelectedIndex == ndx);
            }
        }

        protected void DrawButton(Graphics g, Rectangle rcTile, TuxedoCommandBarItem item, bool bSelected)
        {
            Image imgN = (bSelected) ? imgNorthSel : imgNorth;
            Image imgNE = (bSelected) ? imgNorthEastSel : imgNorthEast;
            Image imgE = (bSelected) ? imgEastSel : imgEast;
            Image imgSE = (bSelected) ? imgSouthEastSel : imgSouthEast;
            Image imgS = (bSelected) ? imgSouthSel : imgSouth;
            Image imgSW = (bSelected) ? imgSouthWestSel : imgSouthWest;
            Image imgW = (bSelected) ? imgWestSel : imgWest;
            Image imgNW = (bSelected) ? imgNorthWestSel : imgNorthWest;

            SolidBrush FontBrush = null;

            if (item.UseTextColor)
            {
                FontBrush = new SolidBrush(item.TextColor);
            }
            else
            {
                FontBrush = new SolidBrush((bSelected) ? Color.FromArgb(11, 28, 112) : Color.FromArgb(88, 89, 91));
            }

            Font fontCommand = new Font("Arial", 7, FontStyle.Bold);


            int ndx = rcTile.X + imgNW.Width;

            while (ndx < rcTile.Right - imgNE.Width)
            {
                if (ndx + imgN.Width > rcTile.Right) ndx = rcTile.Right - imgN.Width;

                g.DrawImage(imgN, ndx, rcTile.Top);
                ndx += imgN.Width;
            }

            ndx = rcTile.X + imgNW.Width;

            while (ndx < rcTile.Right - imgNE.Width)
            {
                if (ndx + imgS.Width > rcTile.Right) ndx = rcTile.Right - imgS.Width;

                g.DrawImage(imgS, ndx, rcTile.Bottom - imgS.Height);
                ndx += imgS.Width;
            }

            ndx = rcTile.Top + imgNW.Height;

            while (ndx < rcTile.Bottom - imgSW.Height)
            {
                if (ndx + imgW.Height > rcTile.Bottom) ndx = rcTile.Bottom - imgW.Height;

                g.DrawImage(imgW, rcTile.Left, ndx);
                ndx += imgW.Height;
            }

            ndx = rcTile.Top + imgNW.Height;

            while (ndx < rcTile.Bottom - imgSW.Height)
            {
                if (ndx + imgE.Height > rcTile.Bottom) ndx = rcTile.Bottom - imgE.Height;

                g.DrawImage(imgE, rcTile.Right - imgE.Width, ndx);
                ndx += imgE.Height;
            }

            g.DrawImage(imgNW, rcTile.Left, rcTile.Top);
            g.DrawImage(imgNE, rcTile.Right - imgNE.Width, rcTile.Top);
            g.DrawImage(imgSW, rcTile.Left, rcTile.Bottom - imgSW.Height);
            g.DrawImage(imgSE, rcTile.Right - imgSE.Width, rcTile.Bottom - imgSE.Height);

            if (ControlHasFocus && bSelected)
            {
                Size szText = g.MeasureString(item.Text + "    ", fontCommand).ToSize();

                int TextLeft = rcTile.Left + ((rcTile.Width / 2) - (szText.Width / 2));


                Rectangle rcBorder = new Rectangle(TextLeft, rcTile.Top + 2, szText.Width, rcTile.Height - 4);

                g.DrawRectangle(Constants.BlackPen, rcBorder);
            }
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            g.DrawString(item.Text, fontCommand, FontBrush, rcTile, sf);

            FontBrush.Dispose();
            fontCommand.Dispose();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            ControlHasFocus = true;

            UpdateSelectedIndex(e.X, e.Y);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (SelectedIndex >= 0 && SelectedIndex < CmdBarItems.Count)
            {
                TuxedoCommandBarItem cmd = CmdBarItems[SelectedIndex];

                OnCommandBarItemClicked(new TuxedoCommandBarEventArgs(cmd));
            }
        }

        protected void UpdateSelectedIndex(int x, int y)
        {
            if (y < 0 || y > TileHeight)
            {
                SelectedIndex = -1;
                Invalidate();
                return;
            }

            if (TileWidth > 0)
            {
                SelectedIndex = x / TileWidth;
                Invalidate();
            }
        }

        #endregion

        #region ISupportTabbing Implementation

        public void SetSelectedIndexToStart()
        {
            SelectedIndex = 0;
            Invalidate();
        }

        public void SetSelectedIndexToEnd()
        {
            SelectedIndex = CmdBarItems.Count - 1;
            Invalidate();
        }

        public bool MoveDown()
        {
            return false;
        }

        public bool MoveUp()
        {
            return false;
        }

        public bool MoveLeft(bool bRocker)
        {
            if (Visible && SelectedIndex > 0)
            {
                SelectedIndex--;
                Invalidate();
                return true;
            }

            return false;
        }

        public bool MoveRight(bool bRocker)
        {
            if (Visible && SelectedIndex + 1 < CmdBarItems.Count)
            {
                SelectedIndex++;
                Invalidate();
                return true;
            }

            return false;
        }

        public bool Action()
        {
            if (Visible && SelectedIndex >= 0 && SelectedIndex < CmdBarItems.Count)
            {
                TuxedoCommandBarItem item = CmdBarItems[SelectedIndex];

                OnCommandBarItemClicked(new TuxedoCommandBarEventArgs(item));

                return true;
            }

            return false;
        }

        public bool SetFocus()
        {
            ControlHasFocus = true;

            if (SelectedIndex == -1) SelectedIndex = 0;

            Invalidate();
            return true;
        }

        public bool LoseFocus()
        {
            ControlHasFocus = false;
            SelectedIndex = -1;
            Invalidate();
            return true;
        }


        public bool HandleKey(KeyEventArgs e)
        {
            return false;
        }
        #endregion
    }
}
