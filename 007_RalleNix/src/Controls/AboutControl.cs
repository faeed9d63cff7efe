/*
 * Draws a scrollable about screen: a centered logo, version, ID and OEM info lines, then two
 * wrapped text blocks separated by a second image. Painting goes through an off-screen buffer that
 * OnResize rebuilds when the client size changes; OnPaint draws into it and then copies it to the
 * screen. The scroll range comes from a 1-pixel-wide hidden panel whose height OnPaint sets to the
 * bottom of the last text drawn, so AutoScroll covers all the content. MoveDown and MoveUp page
 * through that range for key navigation, and the other navigation calls do nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using RalleNix.Interfaces;
using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Server;
using RalleNix.Debug;

namespace RalleNix.Controls
{
	public class AboutControl : System.Windows.Forms.UserControl, ISupportTabbing
	{
		#region Controls and Member Variables
		/// <summary>
		/// Loaded once in the constructor and used on every paint; OnPaint reads its Height without
		/// a null check, so the load must succeed.
		/// </summary>
		private System.Drawing.Image imgAboutLogo; 
		private System.Drawing.Image imgAboutWhitePages;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// First text block, wrapped by Utility.WrapString just above the second image.
		/// </summary>
		private const string strAbout1 = "(c) 2005-2008 Dranerel, Inc.  Dranerel is a registered trademark of Dranerel, Inc.  Pocket Express, the Dranerel logo and associated trade dress are trademarks of Dranerel, Inc.  All rights reserved.  Visit express.dranerel.example for more information.\r" +
			"News content:  Copyright 2008 Associated Press.  All rights reserved.  This material may not be published, broadcast, rewritten or redistributed.\r" +
			"Sports Data Content: Copyright 2008 by STATS LLC. All rights reserved.  This material may not be published, broadcast, rewritten or redistributed.\r" +
			"Sports Editorial Content: Copyright 2008 by STATS LLC and Associated Press.  All rights reserved.  This material may not be published, broadcast, rewritten or redistributed.\r" +
			"Weather content:  Copyright 2008 Custom Weather, Inc.  Snow conditions provided by SnoCountry Mountain Reports TM. All rights reserved.\r" +
			"Directories Powered By:";

		/// <summary>
		/// Second text block, drawn below the second image; its bottom edge sets the scrollable
		/// height.
		/// </summary>
		private const string strAbout2 = "All movie content, including Times, Theaters, Reviews, News, and Ticketing Services provided by Hollywood.com\r" +
			"Stock information:  Delayed data provided by Comstock.  EOD data provided by FTID.\r" +
			"Mapping provided by deCarta.  Maps Data (c) 2008 Tele Atlas.\r" +
			"The New Oxford American Dictionary Second Edition (c) 2003-2008 Oxford University Press.  The New Oxford American Writers Thesaurus (c) 2004-2008 Oxford University Press, Inc.  Oxford is a registered trademark of Oxford University Press.\r" +
			"Travel content:\r" +
			"Currency conversion www.oanda.com\r" +
			"Flight status and schedule information provided by OAG Worldwide Limited.  www.oag.com\r" +
			"Hotel information:  Copyright 2008 in affiliation with hotels.com\r" +
			"The following is licensed from (c) Uclick, LLC.  All Rights Reserved:\r" +
			"Dear Abby (c) Jeanne Phillips;\r" +
			"NASCAR Insider (c) Cox News Service;\r" + 
			"Scott Burns (c) Scott Burns;\r" +
			"The Last Word in Astrology (c) Eugenia Last;\r" +
			"News of the Weird (c) Chuck Shephard.";

		/// <summary>
		/// Set to null in Dispose, which is why OnResize checks it before use.
		/// </summary>
		private DBGraphics memGraphics = new DBGraphics();
		/// <summary>
		/// Client size the buffer was last built for; starting at 0x0 means the first non-empty
		/// resize always creates a buffer.
		/// </summary>
		private System.Drawing.Size thisSize = new Size(0, 0);
		/// <summary>
		/// A 1x1 panel at the origin whose height is stretched to the content height, so AutoScroll
		/// shows a scrollbar that covers everything drawn.
		/// </summary>
		public Panel hiddenPanel = new Panel();
		#endregion
		public AboutControl()
		{
			InitializeComponent();
			
			// The drawn content is not made of child controls, so the scroll extent comes only
			// from the hidden panel added below.
			AutoScroll = true;

			this.imgAboutLogo = Utility.LoadImage("ExpressResources.Shared.aboutLogo.png");
			this.imgAboutWhitePages = Utility.LoadImage("ExpressResources.Shared.aboutWhitePages.png");
			
			hiddenPanel.Location = new Point(0, 0);
			hiddenPanel.Size = new Size(1, 1);
			Controls.Add(hiddenPanel);
		}
		/// <summary>
		/// Rebuilds the buffer only when the size really changes and is non-empty; for example,
		/// going from 240x320 to 320x240 rebuilds it, and a second 320x240 resize does nothing.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			if (memGraphics != null) 
			{
				Rectangle clientSize = ClientRectangle;
				if (!clientSize.IsEmpty)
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
		}
		
		/// <summary>
		/// Left empty so there is no separate background erase; OnPaint fills the whole client area
		/// white itself.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			if (memGraphics.CanDoubleBuffer()) g = memGraphics.g; 

			g.FillRectangle(Constants.WhiteBrush, 0, 0, ClientRectangle.Width, ClientRectangle.Height);
			Rectangle rText = ClientRectangle;
			// AutoScrollPosition.Y is zero or negative, so content shifts up as the user scrolls;
			// scrolled 100 pixels down, Y is -100 and the logo starts above the top edge.
			rText.Y = AutoScrollPosition.Y;
			rText.Height = this.imgAboutLogo.Height;
			
			StringFormat center = new StringFormat();
			center.Alignment = StringAlignment.Center;
			center.LineAlignment = StringAlignment.Center;
			
			int x = 0;
			// Centers the logo; with a client width of 240 and a logo width of 200, x = 120 - 100
			// = 20.
			x = rText.Width/2 - imgAboutLogo.Width/2;
			g.DrawImage(this.imgAboutLogo, x, rText.Top);
			rText.Y+=imgAboutLogo.Height;

			rText.Height = Constants.FontBoldHeight;
			String strText = "Version " + Utility.Version;
			g.DrawString(strText, Constants.FontBold, Constants.BlackBrush, rText, center);
			rText.Y+= rText.Height;
			strText = "ID: " + Configuration.ID;
			g.DrawString(strText, Constants.FontBold, Constants.BlackBrush, rText, center);
			rText.Y+= rText.Height;
			strText = "OEM Info: " + Configuration.OEMInfo;
            // The OEM text can be wider than the control, so it is split into lines and each line
            // is drawn centered on its own row.
            List<string> reg = Utility.SegmentStringAcrossLines(g, Constants.FontBold, strText, rText.Width);
			foreach (string st in reg)
			{
				g.DrawString(st, Constants.FontBold, Constants.BlackBrush, rText, center);
				rText.Y += rText.Height;

			}
			// Leaves two blank bold-height rows before the text blocks.
			rText.Y += 2*rText.Height;
			
			rText.Height = Constants.FontNormalHeight;
			// WrapString returns the y position below its last line, which becomes the top of the
			// second image.
			rText.Y = Utility.WrapString(g, strAbout1, rText);
			g.DrawImage(imgAboutWhitePages, 0, rText.Y);  
			rText.Y+=imgAboutWhitePages.Height;
			rText.Y+= rText.Height;
			rText.Y = Utility.WrapString(g, strAbout2, rText);
			// rText.Y is in scrolled coordinates, so the scroll offset is added back; content
			// ending at Y=50 while scrolled by -400 gives a panel height of 450.
			hiddenPanel.Size = new Size(1, rText.Y + Math.Abs(AutoScrollPosition.Y));
			// Without buffering, everything was drawn straight onto e.Graphics and there is
			// nothing to copy.
			if (memGraphics.CanDoubleBuffer()) memGraphics.Render(e.Graphics);
		}

		/// <summary>
		/// Pages down by the client height minus 20 pixels, so 20 pixels of the previous page stay
		/// visible. AutoScrollPosition is set with a positive offset but read back as negative.
		/// Returns true only if the position changed, so a call at the bottom returns false.
		/// </summary>
		public bool MoveDown()
		{
			int nOff, nOld = AutoScrollPosition.Y;
			nOff = Math.Abs(AutoScrollPosition.Y);
			nOff+= ClientRectangle.Height - 20;
			AutoScrollPosition = new Point(AutoScrollPosition.X, nOff);
			return AutoScrollPosition.Y != nOld;
		}
		/// <summary>
		/// Steps back by the client height plus 10. Returns true whenever the view is not already
		/// at the top, without checking how far it actually moved; at offset 500 with a 300-pixel
		/// client it asks for 190.
		/// </summary>
		public bool MoveUp()
		{
			if (AutoScrollPosition.Y != 0)
			{
				int nOff = Math.Abs(AutoScrollPosition.Y);
				nOff-= ClientRectangle.Height + 10;
				AutoScrollPosition = new Point(AutoScrollPosition.X, nOff);
				return true;
			}
			return false;
		}
		/// <summary>
		/// No horizontal navigation here; false reports the key as not handled.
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
			return false;
		}
		/// <summary>
		/// Always accepts focus and always lets it go.
		/// </summary>
		public bool SetFocus()
		{
			return true;

		}
		public bool LoseFocus()
		{
			return true;
		}
		public bool HandleKey(KeyEventArgs e)
		{
			return false;
		}
		/// <summary>
		/// The buffer is released whatever the value of disposing, and it is set to null so that a
		/// later OnResize skips it.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (memGraphics != null)
			{
				memGraphics.Dispose();
				memGraphics = null;
			}
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		}
		#endregion

	}
}
