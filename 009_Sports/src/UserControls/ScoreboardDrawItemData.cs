/*
 * Holds one scoreboard game or race and draws it as a list row. Height gives the pixel height the
 * row needs, and Render paints the row into a rectangle. A row is an optional date band followed
 * by either three text lines for a race, or two team lines plus a period line shown only for games
 * in progress. Height and Render both use textHeight and dateHeight, so any layout change has to
 * be made in both. sbItem must be set before Render runs, and Render records the area it drew in
 * rcItem.
 */
using System;

using System.Windows.Forms;
using System.Drawing;
using System.Text.RegularExpressions;
using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;
using Sports.Data;

namespace Sports.UserControls
{
  internal class ScoreboardDrawItemData
  {
    /// <summary>
    /// When true, a 20-pixel date band heads the row; both Height and Render add it.
    /// </summary>
    public bool DrawDate = false;
    public ScoreboardItem sbItem = null;

    /// <summary>
    /// Cached row height, where 0 means not yet computed. It is never reset, so changing DrawDate
    /// or sbItem after the first read of Height keeps the old value.
    /// </summary>
    protected int _Height = 0;
    public int Height
    {
      get
      {
        if (sbItem == null)
          return 0;

        // Worked values: an NFL game in progress with DrawDate set gives 20 + 3 × 15 = 65. A
        // future or previous game without a date gives 2 × 15 = 30, because only games outside
        // those two day types get the period line.
        if (_Height == 0)
        {
          if (DrawDate)
            _Height += dateHeight;

          // Racing rows always take three lines (race, track, then time or winner), whatever the
          // day type.
          if (sbItem.SportCategory == SportsConstants.Sport.Indycar ||	// this sport does not use the regular scoreboard system
              sbItem.SportCategory == SportsConstants.Sport.Stockcar)
          {
            _Height += (3 * textHeight);
          }
          else
          {
            if (sbItem.DayType == ScoreboardItem.DayTypes.FUTURE ||
                sbItem.DayType == ScoreboardItem.DayTypes.PREVIOUS)
              _Height += (2 * textHeight);
            else
              _Height += (3 * textHeight);
          }
        }

        return _Height;
      }
    }

    /// <summary>
    /// Builds the period label for a game in progress. For MLB, TimeRemaining carries the part of
    /// the inning, so "top" with Period "7" gives Strings.Top followed by "7th". The other team
    /// sports get only the unit label from GetPeriodUnits, and the racing series get an empty
    /// string.
    /// </summary>
    string FormatPeriod(ScoreboardItem sbItem)
    {
      string labelPeriod = string.Empty;
      switch (sbItem.SportCategory)
      {
        case SportsConstants.Sport.MLB:
          if (sbItem.TimeRemaining == "top")
            labelPeriod += Strings.Top;
          else if (sbItem.TimeRemaining == "bottom")
            labelPeriod += Strings.Bottom;
          else if (sbItem.TimeRemaining == "middle")
            labelPeriod += Strings.Middle;

          labelPeriod += sbItem.Period + GetPeriodUnits(sbItem.SportCategory, sbItem.Period);
          break;
        case SportsConstants.Sport.NFL:
          labelPeriod = GetPeriodUnits(sbItem.SportCategory, sbItem.Period);
          break;
        case SportsConstants.Sport.NHL:
          labelPeriod = GetPeriodUnits(sbItem.SportCategory, sbItem.Period);
          break;
        case SportsConstants.Sport.NCAAMB:
        case SportsConstants.Sport.NCAAWB:
          labelPeriod = GetPeriodUnits(sbItem.SportCategory, sbItem.Period);
          break;
        case SportsConstants.Sport.NBA:
          labelPeriod = GetPeriodUnits(sbItem.SportCategory, sbItem.Period);
          break;
        case SportsConstants.Sport.NCAAFB:
          labelPeriod = GetPeriodUnits(sbItem.SportCategory, sbItem.Period);
          break;
        case SportsConstants.Sport.Indycar:
          break;
        case SportsConstants.Sport.Stockcar:
          break;
        case SportsConstants.Sport.Formula1:
          break;
      }
      return labelPeriod;
    }

    /// <summary>
    /// Maps a period code to text for each sport. For MLB only the exact codes 1, 2 and 3 take st,
    /// nd and rd, so every other code, "11" included, takes th. NHL maps 1 to 3, 4 to overtime and
    /// S to shootout, and an unknown NHL code falls through to an empty string. College basketball
    /// has two halves and the three quarter-based leagues have four quarters, with any other code
    /// read as overtime.
    /// </summary>
    private string GetPeriodUnits(SportsConstants.Sport sport, string period)
    {
      if (sport == SportsConstants.Sport.MLB)
      {
        switch (period)
        {
          case "1": return "st";
          case "2": return "nd";
          case "3": return "rd";
          default: return "th";
        }
      }
      else if (sport == SportsConstants.Sport.NHL)
      {
        switch (period)
        {
          case "1": return Strings.FirstPeriod;
          case "2": return Strings.SecondPeriod;
          case "3": return Strings.ThirdPeriod;
          case "4": return Strings.Overtime;
          case "S": return Strings.Shootout;
          default: break;
        }
      }
      else if (sport == SportsConstants.Sport.NCAAMB || 
               sport == SportsConstants.Sport.NCAAWB )
      {
        switch (period)
        {
          case "1": return Strings.FirstHalf;
          case "2": return Strings.SecondHalf;
          default: return Strings.Overtime;
        }
      }
      else if (sport == SportsConstants.Sport.NBA ||
          sport == SportsConstants.Sport.NFL ||
          sport == SportsConstants.Sport.NCAAFB)
      {
        switch (period)
        {
          case "1": return Strings.FirstQuarter;
          case "2": return Strings.SecondQuarter;
          case "3": return Strings.ThirdQuarter;
          case "4": return Strings.FourthQuarter;
          default: return Strings.Overtime;
        }
      }
      return string.Empty;
    }

    protected int textHeight = 15;
    protected int dateHeight = 20;
    /// <summary>
    /// Shared by all rows and loaded once; every draw checks it for null, so a missing image only
    /// hides the winner marker.
    /// </summary>
    protected static Image imgTriangle = Utility.LoadImage("ExpressResources.Sports.scoreboard_triangle.png");

    /// <summary>
    /// Rectangle from the last Render call, below any date band. Render's local rcItem variables
    /// shadow this field until the final assignment.
    /// </summary>
    public Rectangle rcItem = Rectangle.Empty;  

    public void Render(Graphics g, Rectangle rc, bool Selected, bool HasFocus)
    {
      if (Selected)
      {
        if (HasFocus)
          g.FillRectangle(Constants.ShadingBrush, rc);
        else
          g.FillRectangle(Constants.InactiveShadingBrush, rc);
      }

      // Paints the date band at the top, then shrinks rc and moves it down by dateHeight so the
      // game lines start below the band.
      if (DrawDate)
      {
        Rectangle rcDate = rc;
        rcDate.Height = dateHeight;

        StringFormat sfDate = new StringFormat();
        sfDate.Alignment = StringAlignment.Center;
        sfDate.LineAlignment = StringAlignment.Center;

        g.FillRectangle(new SolidBrush(Constants.ColorInactiveShading), rcDate);
        g.DrawString(sbItem.Date, Constants.FontBold, Constants.BlackBrush,
          rcDate, sfDate);

        rc.Height -= rcDate.Height;
        rc.Y += rcDate.Height;
      }
     
      if (sbItem.SportCategory == SportsConstants.Sport.Indycar ||
          sbItem.SportCategory == SportsConstants.Sport.Stockcar)
      {
        // closed out race
        StringFormat form = new StringFormat();

        // Race lines are indented 5 pixels and stacked textHeight apart: race name, track, then
        // the start time or, for a previous race, the winner after the triangle marker.
        Rectangle rcItem = rc;
        rcItem.Height = 15;
        rcItem.X += 5;
        rcItem.Width -= 5;

        form.Alignment = StringAlignment.Near;
        form.LineAlignment = StringAlignment.Center;

        g.DrawString(sbItem.RaceName, Constants.FontNormal, Constants.BlackBrush, rcItem, form);
        rcItem.Y += textHeight;
        g.DrawString(sbItem.Track, Constants.FontNormal, Constants.BlackBrush, rcItem, form);
        rcItem.Y += textHeight;
        
        string timeText = sbItem.StartTime;

        if (sbItem.DayType == ScoreboardItem.DayTypes.PREVIOUS)
        {
          if (imgTriangle != null)
          {
            Utility.DrawImageTransparent(g, imgTriangle, rcItem.X, rcItem.Y);
            rcItem.X += imgTriangle.Width + 10;
          }

          timeText = sbItem.Winner;
        }

        g.DrawString(timeText, Constants.FontNormal, Constants.BlackBrush, rcItem, form);
      }
      else
      {
        // scoreboard-type sport
        string sawayTeamScore = string.Empty;
        string shomeTeamScore = string.Empty;
        StringFormat form = new StringFormat();
        
        Rectangle rcItem = rc;
        int awayScore = 0;
        int homeScore = 0;
        rcItem.Height = textHeight;
        // The 30-pixel left indent leaves room for the winner triangle, which is drawn at X minus
        // its width minus 10. The width shrinks by 50 in all, so right-aligned scores keep a
        // 20-pixel right margin.
        rcItem.X += 30;
        rcItem.Width -= 30;
        rcItem.Width -= 20;

        form.Alignment = StringAlignment.Near;
        form.LineAlignment = StringAlignment.Center;

        // A future game shows its start time in the home score slot and leaves the away slot
        // empty.
        if (sbItem.DayType == ScoreboardItem.DayTypes.FUTURE)
        {
          shomeTeamScore = sbItem.StartTime;
        }
        else
        {
          if (sbItem.Score.Length > 0)
          {
            // Score holds the away score, a hyphen, then the home score: "24-17" gives away 24 and
            // home 17, so for a previous game the triangle marks the away row. A tie marks neither
            // row, and an empty Score leaves both slots blank and both numbers 0.
            string[] result = Regex.Split(sbItem.Score, "-");
            sawayTeamScore = result[0];
            awayScore = Utility.ParseInteger(sawayTeamScore);
            shomeTeamScore = result[1];
            homeScore = Utility.ParseInteger(shomeTeamScore);
          }
        }

          Team team = SportsCache.GetTeamFromID(sbItem.SportCategory, sbItem.AwayTeamCode);
        if (team != null)
        {
            // College teams are shown by City and other teams by Name; an unknown team code draws
            // no name.
            string awayTeamName = (team.IsCollegeTeam ? team.City : team.Name);

          form.Alignment = StringAlignment.Near;
          g.DrawString(awayTeamName, Constants.FontNormal, Constants.BlackBrush, rcItem, form);
        }

        if (sawayTeamScore.Length > 0)
        {
          if (awayScore > homeScore && imgTriangle != null && 
            sbItem.DayType == ScoreboardItem.DayTypes.PREVIOUS)
          {
            Utility.DrawImageTransparent(g, imgTriangle, rcItem.X - imgTriangle.Width - 10, rcItem.Y);
          }

          form.Alignment = StringAlignment.Far;
          g.DrawString(sawayTeamScore, Constants.FontNormal, Constants.BlackBrush, rcItem, form);
        }

        rcItem.Y += textHeight;
        
          team = SportsCache.GetTeamFromID(sbItem.SportCategory, sbItem.HomeTeamCode);
        if (team != null)
        {
            // The home winner marker is drawn only when the home team is found, while the away
            // marker depends only on the scores.
            if (homeScore > awayScore && imgTriangle != null && 
            sbItem.DayType == ScoreboardItem.DayTypes.PREVIOUS)
          {
            Utility.DrawImageTransparent(g, imgTriangle, rcItem.X - imgTriangle.Width - 10, rcItem.Y);
          }

            string homeTeamName = (team.IsCollegeTeam ? team.City : team.Name);

          form.Alignment = StringAlignment.Near;
          g.DrawString(homeTeamName, Constants.FontNormal, Constants.BlackBrush, rcItem, form);
        }

        if (shomeTeamScore.Length > 0)
        {
          form.Alignment = StringAlignment.Far;
          g.DrawString(shomeTeamScore, Constants.FontNormal, Constants.BlackBrush, rcItem, form);
        }

        rcItem.Y += textHeight;

        // The third line appears only for current games, which matches the two-line height of
        // future and previous games. MLB shows just the inning label, right-aligned, and other
        // sports show the period on the left and the clock on the right.
        if (sbItem.DayType == ScoreboardItem.DayTypes.CURRENT)
        {
          if (sbItem.SportCategory == SportsConstants.Sport.MLB)
          {
            form.Alignment = StringAlignment.Far;
            g.DrawString(FormatPeriod(sbItem), Constants.FontNormal, Constants.BlackBrush, rcItem, form);
          }
          else
          {
            form.Alignment = StringAlignment.Near;
            g.DrawString(FormatPeriod(sbItem), Constants.FontNormal, Constants.BlackBrush, rcItem, form);
            form.Alignment = StringAlignment.Far;
            g.DrawString(sbItem.TimeRemaining, Constants.FontNormal, Constants.BlackBrush, rcItem, form);
          }
        }
      }

      // draw a separator line at the bottom of the game
      g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);

      // store this for later retrieval
      this.rcItem = rc;
    }
  }
}
