/*
 * Supplies item drawing, sizing, mouse handling and keyboard handling for a rendered list of
 * theaters showing one movie on one date. Each item shows the theater name, the movie's showtimes
 * on Date and, for theaters whose Ticketing is "Y", a buy-tickets row. Selection is Index plus two
 * flags, FocusTheater and FocusBuyTickets, so a ticketing theater offers two focus stops;
 * MoveDown, MoveUp and MouseDown change them, and Action opens theater details or ticket purchase
 * through MainForm.Instance. DrawItem records each item's name-row and buy-row rectangles in
 * rcTheater and rcBuyTickets for MouseDown to hit-test.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Collections.Generic;
using System.Windows.Forms;
using RalleNix.Controls;
using RalleNix.Miscellaneous;
using RalleNix.Data;
using Showbiz.Forms;
using Showbiz.Data;

namespace Showbiz.Handler_Support
{
  public class LocationDetailControlHandler : RalleNix.Interfaces.ISupportRenderedList, RalleNix.Interfaces.ISupportTabbing
  {
    private ShowbizMovie _Movie = null;
    protected List<ShowbizTheater> Theaters = new List<ShowbizTheater>();
    protected Image imgBuyTickets;
    /// <summary>
    /// One shared item height for every row, recomputed whenever Movie is assigned; it is 55 until
    /// then.
    /// </summary>
    protected int Height = 55;
    protected int Index;
    protected bool FocusTheater = true;
    protected bool FocusBuyTickets = false;
    /// <summary>
    /// The day whose showtimes are displayed; only the date part is compared. The height is
    /// computed from Date at the moment Movie is set, so changing Date later does not resize items.
    /// </summary>
    public DateTime Date = DateTime.Now;
    /// <summary>
    /// Hit rectangles cached by DrawItem per item index; an item that was never drawn keeps an
    /// empty rectangle that contains no point.
    /// </summary>
    protected Rectangle[] rcTheater;
    protected Rectangle[] rcBuyTickets;

    public ShowbizMovie Movie
    {
      get 
      { 
        return _Movie; 
      }
      // Assigning Movie triggers the height calculation, which reads the new Movie.ID, Theaters
      // and Date.
      set 
      {
        _Movie = value;

        Height = CalcRequiredItemHeight();
      }
    }
    
    public LocationDetailControlHandler(List<ShowbizTheater> theaters)
    {
      imgBuyTickets = RalleNix.Miscellaneous.Utility.LoadImage("ExpressResources.Showbiz.buy_tickets.png");
      this.Theaters = theaters;

      // Both arrays are sized once, from the theater count at construction.
      rcTheater = new Rectangle[theaters.Count];
      rcBuyTickets = new Rectangle[theaters.Count];
    }

    /// <summary>
    /// Returns the tallest item needed across all theaters, using each theater's first showdate
    /// that matches the movie and Date. That height is the wrapped showtime lines at screen width
    /// minus 10, plus one line for the name, plus 1.25 lines when Ticketing is "Y". With a 16-pixel
    /// font, 2 showtime lines and ticketing this gives 32 + 16 + 20 = 68. Theaters with no match
    /// count as 0, and a Pocket PC adds 10.
    /// </summary>
    private int CalcRequiredItemHeight()
    {
      IFormatProvider format = new System.Globalization.CultureInfo("en-US");
      int maxHeight = 0;

      // A temporary control exists only to obtain a Graphics for measuring text.
      using (Control control = new Control())
      {
        Graphics g = control.CreateGraphics();

        foreach (ShowbizTheater theater in Theaters)
        {
          int theaterHeight = 0;
          foreach (ShowbizMovieShowdate showDate in theater.ShowDates.Values)
          {
            if (showDate.ID == Movie.ID)
            {
              DateTime showingDate = DateTime.MinValue;
              try
              {
                // A date that fails to parse stays DateTime.MinValue and so does not match Date.
                showingDate = DateTime.ParseExact(showDate.Date, "MM/dd/yyyy", format);
              }
              catch
              {
              }
              if (showingDate.Date == this.Date.Date)
              {
                
                int width = Screen.PrimaryScreen.Bounds.Width - 10;

                int linesRequired = Utility.CalcLinesRequiredForString(g, Constants.FontNormal, showDate.Time, width);
                theaterHeight = (linesRequired * Constants.FontNormalHeight);
                theaterHeight += Constants.FontNormalHeight;

                if (theater.Ticketing != "Y")
                {
                  break;
                }

                theaterHeight += (int)(Constants.FontNormalHeight * 1.25);
                break;
              }
            }
          }

          if (theaterHeight > maxHeight)
          {
            maxHeight = theaterHeight;
          }
        }
        g.Dispose();
      }

      if (Configuration.IsPocketPC)
      {
        maxHeight += 10;
      }
      return maxHeight;
    }

    #region ISupportRenderedList Members

    public int GetSelectedIndex()
    {
      return Index;
    }

    public object GetSelectedItem()
    {
      if (Index < Theaters.Count)
      {
        return Theaters[Index];
      }
      return null;
    }

    public int GetNumItems()
    {
      return Theaters.Count;
    }

    public int GetItemSize()
    {
      return Height;
    }

    /// <summary>
    /// Draws item ndx inside rc: the name on top, the showtimes wrapped beneath it, and the
    /// buy-tickets row anchored to the bottom of rc, ending with a separator line along the bottom
    /// edge.
    /// </summary>
    public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
    {
      ShowbizTheater theater = Theaters[ndx];
      if (theater == null)
      {
        return;
      }

      Brush brush = Constants.BlackBrush;

      StringFormat sf = new StringFormat();
      int fontHeight = Constants.FontNormalHeight;

      sf.FormatFlags = StringFormatFlags.NoWrap;

      Rectangle rcControl = rc;
      rcControl.X += 5;
      rcControl.Width -= 10;

      Rectangle rcRow = rcControl;
      rcRow.Height = fontHeight;
      // Only the name row is recorded as the theater hit area.
      this.rcTheater[ndx] = rcRow;

      //highlight
      if (ndx == Index && this.FocusTheater)
      {
        if (controlHasFocus)
        {
          g.FillRectangle(Constants.ShadingBrush, rcRow);
        }
        else
        {
          g.FillRectangle(Constants.InactiveShadingBrush, rcRow);
        }
      }

      g.DrawString(theater.Name, Constants.FontBold, brush, rcControl, sf);

      rcControl.Y += fontHeight;

      string showtime = string.Empty;

      IFormatProvider format = new System.Globalization.CultureInfo("en-US");

      // Uses the first showdate for this movie whose date equals Date; a parse failure skips that
      // entry.
      foreach (ShowbizMovieShowdate showDate in theater.ShowDates.Values)
      {
        if (showDate.ID == Movie.ID)
        {
          try
          {
            DateTime showingDate = DateTime.ParseExact(showDate.Date, "MM/dd/yyyy", format);
            if (showingDate.Date == this.Date.Date)
            {
              showtime = showDate.Time;
              break;
            }
          }
          catch
          {
          }
        }
      }

      int height;
      Rectangle rcBuy;

      if (theater.Ticketing == "Y")
      {
        height = fontHeight;
        if (imgBuyTickets != null)
        {
          height = imgBuyTickets.Height;
        }

        // The buy row sits 4 pixels above the item's bottom and is as tall as the image, or one
        // text line if there is no image. It is inset 5 pixels on both sides, and the label starts
        // 5 pixels right of the image.
        rcBuy = new Rectangle(rc.Left, rc.Bottom - (height + 4), rc.Width, height);
        rcBuy.Inflate(-5, 0);
        this.rcBuyTickets[ndx] = rcBuy;

        if (ndx == Index && this.FocusBuyTickets)
        {
          if (controlHasFocus)
          {
            g.FillRectangle(Constants.ShadingBrush, rcBuy);
          }
          else
          {
            g.FillRectangle(Constants.InactiveShadingBrush, rcBuy);
          }
        }

        if (imgBuyTickets != null)
        {
          g.DrawImage(imgBuyTickets, rcBuy.Left, rcBuy.Y);
          rcBuy.X += imgBuyTickets.Width + 5;

        }


        sf.LineAlignment = StringAlignment.Center;
        g.DrawString(Strings.BuyTickets, Constants.FontBold, brush, rcBuy, sf);
      }



      rcControl.Height = fontHeight;
      // AM/PM markers are stripped before wrapping.
      showtime = showtime.Replace(" AM", string.Empty);
      showtime = showtime.Replace(" PM", string.Empty);
      Utility.WrapString(g, showtime, rcControl);

      g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
    }

    /// <summary>
    /// Picks the item from e.Y divided by the item height (height 55 and Y 120 give item 2) and
    /// ignores indexes past the last item. It then clears both focus flags and tests the cached
    /// rectangles with the point shifted by the list's scroll offset; a hit focuses that part and
    /// runs Action, while a miss leaves neither part focused.
    /// </summary>
    public void MouseDown(object sender, MouseEventArgs e)
    {
      int index = e.Y / GetItemSize();

      if (index >= GetNumItems())
      {
        return;
      }

      if (index != this.Index)
      {
        this.Index = index;
      }

      FocusBuyTickets = false;
      FocusTheater = false;

      RenderedListControl control = sender as RenderedListControl;
      Point pt = new Point(e.X, e.Y);
      if (control != null)
      {
        int scroll = Math.Abs(control.AutoScrollPosition.Y);
        pt.Y -= scroll;
      }

      Rectangle rc = rcTheater[this.Index];
      if (rc.Contains(pt))
      {
        FocusTheater = true;
        Action();
      }

      rc = rcBuyTickets[this.Index];
      if (rc.Contains(pt))
      {
        FocusBuyTickets = true;
        Action();
      }
    }

    #endregion

    #region ISupportTabbing Members

    public bool HandleKey(KeyEventArgs e)
    {
      return false;
    }
    
    /// <summary>
    /// Handle moving the cursor down
    /// </summary>
    /// <returns>if cursor was moved</returns>
    public bool MoveDown()
    {
      //theater takes up two lines
      if (Index < GetNumItems() - 1)
      {
        // Before the last item, a ticketing theater moves from its name to its buy row before
        // Index advances, while other theaters advance directly; this branch always returns true.
        ShowbizTheater theater = Theaters[Index];
        if (theater.Ticketing == "Y")
        {
          if (FocusTheater)
          {
            FocusTheater = false;
            FocusBuyTickets = true;
          }
          else
          {
            FocusTheater = true;
            FocusBuyTickets = false;
            Index++;
          }
        }
        else
        {
          Index++;
        }
        return true;
      }

      //on the last item
      ShowbizTheater lastTheater = Theaters[GetNumItems() - 1];
      // On the last item the only move left is from its name to its buy row; otherwise false
      // reports that the cursor did not move.
      if (lastTheater.Ticketing == "Y")
      {
        if (this.FocusTheater)
        {
          this.FocusTheater = false;
          this.FocusBuyTickets = true;
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Reverses MoveDown: from a buy row it returns to the same theater's name, even at Index 0;
    /// otherwise it moves to the previous theater, landing on its buy row if that theater sells
    /// tickets. At Index 0 on a name it returns false and changes nothing.
    /// </summary>
    public bool MoveUp()
    {
      bool doMoveUp = true;
      bool retVal = true;

      if (Index == 0)
      {
        retVal = false;
      }

      ShowbizTheater theater = Theaters[Index];
      if (theater.Ticketing == "Y")
      {
        if (FocusBuyTickets)
        {
          FocusTheater = true;
          FocusBuyTickets = false;
          doMoveUp = false;
          retVal = true;
        }
      }

      if (doMoveUp)
      {
        if (retVal)
        {
          theater = Theaters[Index - 1];
          if (theater.Ticketing == "Y")
          {
            FocusBuyTickets = true;
            FocusTheater = false;
          }
          else
          {
            FocusBuyTickets = false;
            FocusTheater = true;
          }
          Index--;
        }
      }

      return retVal;
    }

    public bool MoveLeft(bool bRocker)
    {
      return false;
    }

    public bool MoveRight(bool bRocker)
    {
      return false;
    }

    /// <summary>
    /// Buy-tickets focus takes priority over theater focus; the method returns true whenever either
    /// flag is set, even if no theater is selected.
    /// </summary>
    public bool Action()
    {
      if (this.FocusBuyTickets)
      {
        ShowbizTheater theater = GetSelectedItem() as ShowbizTheater;
        if (theater != null)
        {
          MainForm.Instance.BuyTickets(theater, this.Movie, this.Date);
        }
        return true;
      }



      if (this.FocusTheater)
      {
        ShowbizTheater theater = GetSelectedItem() as ShowbizTheater;
        if (theater != null)
        {
          MainForm.Instance.ShowTheaterDetails(theater);
        }
        return true;
      }


      return false;
    }

    public bool SetFocus()
    {
      return false;
    }

    public bool LoseFocus()
    {
      return false;
    }

    #endregion
  }
}
