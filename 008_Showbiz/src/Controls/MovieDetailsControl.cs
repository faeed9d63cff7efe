/*
 * Paints a scrollable details page for one movie directly onto the control. It shows title,
 * running time and rating rows, then gray-headed sections for advisory, cast, director, writer,
 * producer, distributor and release date, a four-slot star graphic and the review text. When
 * double buffering is available, OnPaint draws into memGraphics and copies the result to the
 * screen at the end; otherwise it draws straight onto the paint Graphics. Scrolling works by
 * resizing a 1-pixel hidden child panel to the painted content height so AutoScroll gets a range,
 * and MoveDown/MoveUp page through that range. Movie is a plain field that is read only during
 * painting, so a new value appears on the next repaint.
 */
using RalleNix.Miscellaneous;
using Showbiz.Data;
using System;


using System.Text;

using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Showbiz.Controls
{
  public class MovieDetailsControl : System.Windows.Forms.UserControl, RalleNix.Interfaces.ISupportTabbing
  {
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Sits at the top-left and is 1 pixel wide; OnPaint sets its height to the content height, and
    /// because AutoScroll sizes its scroll range to child controls, this panel is what makes the
    /// page scrollable.
    /// </summary>
    private System.Windows.Forms.Panel hiddenPanel = new Panel();
    public RalleNix.Data.ShowbizMovie Movie;
    /// <summary>
    /// Off-screen buffer used by OnPaint; Dispose releases it and sets it to null whether or not
    /// disposing is true.
    /// </summary>
    public RalleNix.Miscellaneous.DBGraphics memGraphics = new RalleNix.Miscellaneous.DBGraphics();

    /// <summary>
    /// Star images for the rating graphic, loaded together on the first paint; only imgFull is
    /// tested, so all three are treated as loaded once it is set.
    /// </summary>
    protected Image imgFull;
    protected Image imgHalf;
    protected Image imgNone;

    protected override void Dispose( bool disposing )
    {
      if (memGraphics != null)
      {
        memGraphics.Dispose();
        memGraphics = null;
      }

      if( disposing )
      {
        if(components != null)
        {
          components.Dispose();
        }
      }

      base.Dispose( disposing );
    }



    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
    }
    #endregion


    public MovieDetailsControl()
    {
      //
      // Required for Windows.Forms Class Composition Designer support
      //
      InitializeComponent();

      // Its height, set in OnPaint, defines how far AutoScroll lets the page scroll.
      this.Controls.Add(hiddenPanel);
      hiddenPanel.Location = new Point(0, 0);
      hiddenPanel.Size = new Size(1, 1);


      this.AutoScroll = true;
    }


    /// <summary>
    /// Left empty because OnPaint fills the whole client rectangle with white itself, so erasing
    /// first would paint the same area twice.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
      // do nothing
    }



    protected override void OnPaint(PaintEventArgs e)
    {
      if (imgFull == null)
      {
        imgFull = RalleNix.Miscellaneous.Utility.LoadImage("ExpressResources.Showbiz.star_full.png");
        imgHalf = RalleNix.Miscellaneous.Utility.LoadImage("ExpressResources.Showbiz.star_half.png");
        imgNone = RalleNix.Miscellaneous.Utility.LoadImage("ExpressResources.Showbiz.star_outline.png");
      }

      // The buffer is sized to the current client area on every paint, before the code checks
      // whether double buffering is available.
      memGraphics.CreateDoubleBuffer(e.Graphics, ClientRectangle.Width, ClientRectangle.Height);

      Brush brush = RalleNix.Miscellaneous.Constants.BlackBrush;
      StringBuilder sbTemp = new StringBuilder();
      Graphics g = e.Graphics;

      // When buffering is available, everything below draws into the buffer's Graphics and Render
      // copies it out at the end; otherwise drawing goes straight to the screen.
      if (memGraphics.CanDoubleBuffer())
      {
          g = memGraphics.g;
      }

      g.FillRectangle(RalleNix.Miscellaneous.Constants.WhiteBrush, 0, 0, ClientRectangle.Width, ClientRectangle.Height);

      SolidBrush sbGray = new SolidBrush(Color.LightGray);

      StringFormat sf = new StringFormat();

      // Content is inset 5 pixels on each side.
      Rectangle rcControl = ClientRectangle;
      rcControl.X += 5;
      rcControl.Width -= 10;

      // rcRow walks down the page one row at a time. Starting at AutoScrollPosition.Y, which is
      // zero or negative, shifts everything up by the scroll offset; for example, when scrolled
      // 100 pixels the title is drawn at Y = -100.
      Rectangle rcRow = rcControl;
      rcRow.Y += this.AutoScrollPosition.Y;
      rcRow.Height = RalleNix.Miscellaneous.Constants.FontBoldHeight;

      if (Movie != null)
      {
        sf.Alignment = StringAlignment.Near;
        sf.LineAlignment = StringAlignment.Center;
        g.DrawString(Movie.Name, RalleNix.Miscellaneous.Constants.FontBold, brush, rcRow, sf);
        rcRow.Y += RalleNix.Miscellaneous.Constants.FontBoldHeight;

        // The label is left-aligned and the value right-aligned in the same row rectangle, so both
        // share one line.
        g.DrawString(Strings.RunningTime, RalleNix.Miscellaneous.Constants.FontBold, brush, rcRow, sf);
        sf.Alignment = StringAlignment.Far;
        g.DrawString(Movie.Runtime, RalleNix.Miscellaneous.Constants.FontNormal, brush, rcRow, sf);
        rcRow.Y += RalleNix.Miscellaneous.Constants.FontBoldHeight;

        sf.Alignment = StringAlignment.Near;
        g.DrawString(Strings.Rating, RalleNix.Miscellaneous.Constants.FontBold, brush, rcRow, sf);
        sf.Alignment = StringAlignment.Far;
        g.DrawString(Movie.Rating, RalleNix.Miscellaneous.Constants.FontNormal, brush, rcRow, sf);
        rcRow.Y += RalleNix.Miscellaneous.Constants.FontBoldHeight;

        // Half a row of blank space before the optional sections.
        rcRow.Y += RalleNix.Miscellaneous.Constants.FontBoldHeight / 2;

        // Each optional section is skipped when its text is empty. The gray band fills rcRow at
        // its current height: bold height for the first section drawn, and normal-font height
        // after an earlier section has reset it. The body is wrapped by Utility.WrapString, whose
        // return value becomes the Y of the next section.
        if (Movie.Advisory.Length > 0)
        {
          g.FillRectangle(sbGray, rcRow);

          Rectangle rc = rcRow;

          rc.X += 5;
          sf.Alignment = StringAlignment.Near;
          g.DrawString(Strings.Advisory, RalleNix.Miscellaneous.Constants.FontBold, brush, rc, sf);
          rcRow.Y += RalleNix.Miscellaneous.Constants.FontBoldHeight;

          rcRow.Height = RalleNix.Miscellaneous.Constants.FontNormalHeight;
          rcRow.Y = Utility.WrapString(g, Movie.Advisory, rcRow);
        }

        if (Movie.Actors.Count > 0)
        {
          g.FillRectangle(sbGray, rcRow);

          Rectangle rc = rcRow;
          rc.X += 5;

          sf.Alignment = StringAlignment.Near;
          g.DrawString(Strings.Cast, RalleNix.Miscellaneous.Constants.FontBold, brush, rc, sf);
          rcRow.Y += RalleNix.Miscellaneous.Constants.FontBoldHeight;

          rcRow.Height = RalleNix.Miscellaneous.Constants.FontNormalHeight;

          // Actors are joined with commas and the trailing comma is dropped, so ["A", "B"] becomes
          // "A,B".
          foreach (string cast in Movie.Actors)
          {
            sbTemp.Append(cast);
            sbTemp.Append(",");
          }
          if (sbTemp.Length > 0)
          {
            sbTemp.Length -= 1;
          }
          rcRow.Y = Utility.WrapString(g, sbTemp.ToString(), rcRow);
        }


        if (Movie.Director.Length > 0)
        {
          g.FillRectangle(sbGray, rcRow);

          Rectangle rc = rcRow;
          rc.X += 5;

          sf.Alignment = StringAlignment.Near;
          g.DrawString(Strings.Director, RalleNix.Miscellaneous.Constants.FontBold, brush, rc, sf);
          rcRow.Y += RalleNix.Miscellaneous.Constants.FontBoldHeight;

          rcRow.Height = RalleNix.Miscellaneous.Constants.FontNormalHeight;
          rcRow.Y = Utility.WrapString(g, Movie.Director, rcRow);
        }

        if (Movie.Writer.Length > 0)
        {
          g.FillRectangle(sbGray, rcRow);

          Rectangle rc = rcRow;
          rc.X += 5;

          sf.Alignment = StringAlignment.Near;
          g.DrawString(Strings.Writer, RalleNix.Miscellaneous.Constants.FontBold, brush, rc, sf);
          rcRow.Y += RalleNix.Miscellaneous.Constants.FontBoldHeight;

          rcRow.Height = RalleNix.Miscellaneous.Constants.FontNormalHeight;
          rcRow.Y = Utility.WrapString(g, Movie.Writer, rcRow);
        }

        if (Movie.Producer.Length > 0)
        {
          g.FillRectangle(sbGray, rcRow);

          Rectangle rc = rcRow;
          rc.X += 5;

          sf.Alignment = StringAlignment.Near;
          g.DrawString(Strings.Producer, RalleNix.Miscellaneous.Constants.FontBold, brush, rc, sf);
          rcRow.Y += RalleNix.Miscellaneous.Constants.FontBoldHeight;

          rcRow.Height = RalleNix.Miscellaneous.Constants.FontNormalHeight;
          rcRow.Y = Utility.WrapString(g, Movie.Producer, rcRow);
        }

        if (Movie.Distributor.Length > 0)
        {
          g.FillRectangle(sbGray, rcRow);

          Rectangle rc = rcRow;
          rc.X += 5;

          sf.Alignment = StringAlignment.Near;
          g.DrawString(Strings.Distributor, RalleNix.Miscellaneous.Constants.FontBold, brush, rc, sf);
          rcRow.Y += RalleNix.Miscellaneous.Constants.FontBoldHeight;

          rcRow.Height = RalleNix.Miscellaneous.Constants.FontNormalHeight;
          rcRow.Y = Utility.WrapString(g, Movie.Distributor, rcRow);
        }

        if (Movie.Release.Length > 0)
        {
          g.FillRectangle(sbGray, rcRow);

          Rectangle rc = rcRow;
          rc.X += 5;

          sf.Alignment = StringAlignment.Near;
          g.DrawString(Strings.ReleaseDate, RalleNix.Miscellaneous.Constants.FontBold, brush, rc, sf);
          rcRow.Y += RalleNix.Miscellaneous.Constants.FontBoldHeight;

          rcRow.Height = RalleNix.Miscellaneous.Constants.FontNormalHeight;
          rcRow.Y = Utility.WrapString(g, Movie.Release, rcRow);
        }

        // Stars is text such as "3.5". The part before the dot gives the full stars, and a
        // fractional part of exactly 5 gives one half star; any other fraction is dropped. "3.5"
        // draws 3 full, 1 half and 0 outline stars, while "2" draws 2 full and 2 outline stars.
        if (Movie.Stars.Length > 0)
        {
          g.FillRectangle(sbGray, rcRow);

          sf.Alignment = StringAlignment.Center;
          g.DrawString(Strings.Stars, RalleNix.Miscellaneous.Constants.FontBold, brush, rcRow, sf);
          rcRow.Y += RalleNix.Miscellaneous.Constants.FontBoldHeight;

          rcRow.Height = RalleNix.Miscellaneous.Constants.FontNormalHeight;

          string[] stars = Movie.Stars.Split('.');
          int full = Utility.ParseInteger(stars[0]);
          int half = 0;
          if (stars.Length > 1)
          {
            half = Utility.ParseInteger(stars[1]);
          }
          if (half == 5)
          {
            half = 1;
          }
          else
          {
            half = 0;
          }

          // The graphic is centered as four image widths in the row; x advances past the full and
          // half stars so the outlines continue where they end.
          int x = rcRow.Left + (rcRow.Width / 2) - ((imgFull.Width * 4) / 2);
          for (int i = 0; i < full; i++)
          {
            g.DrawImage(imgFull, x + (i * imgFull.Width), rcRow.Y);
          }

          x += full * imgFull.Width;

          for (int i = 0; i < half; i++)
          {
            g.DrawImage(imgHalf, x + (i * imgHalf.Width), rcRow.Y);
          }

          x += half * imgHalf.Width;

          // Outline stars fill the remaining slots up to four.
          for (int i = (full + half); i < 4; i++)
          {
            g.DrawImage(imgNone, x + ((i - full - half) * imgNone.Width), rcRow.Y);
          }

          // Moves below the star images, plus half a line of spacing.
          rcRow.Y += imgFull.Height + RalleNix.Miscellaneous.Constants.FontNormalHeight / 2;
        }

        // The review follows a gray rule and has its newlines removed before wrapping, so it flows
        // as one paragraph.
        if (Movie.Review.Length > 0)
        {
          g.DrawLine(RalleNix.Miscellaneous.Constants.GrayPen, rcRow.X, rcRow.Y, rcRow.Right, rcRow.Y);
          rcRow.Y += RalleNix.Miscellaneous.Constants.FontNormalHeight / 2;

          string tempStr = Movie.Review.Replace("\n", string.Empty);
          rcRow.Y = Utility.WrapString(g, tempStr, rcRow);
        }
      }



      // rcRow.Y is in scrolled coordinates, so adding back the scroll offset gives the full
      // content height. Scrolled 100 pixels with the last text ending at Y 250, the panel becomes
      // 350 tall.
      hiddenPanel.Size = new Size(1, rcRow.Y + Math.Abs(this.AutoScrollPosition.Y));

      // Render copies the buffer to the screen only when drawing went to the buffer.
      if (memGraphics.CanDoubleBuffer())
      {
          memGraphics.Render(e.Graphics);
      }

      sbGray.Dispose();

    }

    /// <summary>
    /// Pages down by one client height minus 20 pixels of overlap from the current offset; if
    /// AutoScrollPosition did not change, the page was already at its end and false is returned.
    /// For example, a client height of 200 at offset 0 requests offset 180.
    /// </summary>
    public bool MoveDown()
    {
      bool bRet;
      int y = this.AutoScrollPosition.Y;
      int yy = Math.Abs(this.AutoScrollPosition.Y);

      yy += this.ClientRectangle.Height - 20;

      this.AutoScrollPosition = new Point(this.AutoScrollPosition.X, yy);
      if (this.AutoScrollPosition.Y == y) // was item at end
      {
        bRet = false; //return false so list control does not scroll
      }
      else
      {
        bRet = true; //return true so list control is not scrolled
      }

      return bRet;
    }

    /// <summary>
    /// At the top (offset 0) it returns false without scrolling; otherwise it requests an offset
    /// one client height plus 10 pixels higher and returns true.
    /// </summary>
    public bool MoveUp()
    {
      if (this.AutoScrollPosition.Y != 0)
      {
        int yy = Math.Abs(this.AutoScrollPosition.Y);

        yy -= (this.ClientRectangle.Height + 10);

        this.AutoScrollPosition = new Point(this.AutoScrollPosition.X, yy);

        return true;
      }

      return false;
    }

    /// <summary>
    /// Horizontal moves, actions and keys are not handled by this control.
    /// </summary>
    public bool MoveLeft(bool bRocker) { return false; }
    public bool MoveRight(bool bRocker) { return false; }
    public bool Action() { return false; }
    public bool SetFocus() { return true; }
    public bool LoseFocus() { return true; }
    public bool HandleKey(KeyEventArgs e) { return false; }
  }
}
