/*
 * Supplies the rows of a rendered, keyboard-navigable list of scoreboard sports. Reload rebuilds
 * Items from the cached categories, keeping only the sports that are switched on in the settings.
 * The ISupportRenderedList members report the count and row height and draw each row. Index is the
 * one piece of selection state: mouse clicks and MoveUp/MoveDown change it, and DrawItem shades
 * the row it names. Items starts empty, so Reload has to run before there is anything to draw.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;

namespace Sports.Handler_Support
{
  public class ScoreboardListHandler : ISupportRenderedList, ISupportTabbing
  {
    /// <summary>
    /// Selected row. Reset sets it to 0, and Reload sets it to -1 when the filtered list is empty;
    /// GetSelectedItem turns -1 into null.
    /// </summary>
    protected int Index;
    protected List<ScoreboardCategory> Items = new List<ScoreboardCategory>();

    #region Constructor
    public ScoreboardListHandler()
    {
    }
    #endregion

    #region 'Reset'
    public void Reset()
    {
      Index = 0;
    }
    #endregion

    #region 'Reload'
    /// <summary>
    /// Index is kept across reloads and is pulled back only when the filtered list got shorter,
    /// e.g. Index 5 with 3 kept sports becomes 2.
    /// </summary>
    public void Reload()
    {
      Items.Clear();

      List<ScoreboardCategory> types = SportsCache.GetScoreboardCategories();

      foreach (ScoreboardCategory item in types)
      {
        // All three racing series share the single Racing setting, and categories not named in
        // this switch are never added.
        switch (item.Category)
        {
          case SportsConstants.Sport.Formula1:
          case SportsConstants.Sport.Stockcar:
          case SportsConstants.Sport.Indycar:
            if (SportsSettings.Racing)
              Items.Add(item);
            break;

          case SportsConstants.Sport.MLB:
            if (SportsSettings.MLB)
              Items.Add(item);
            break;

          case SportsConstants.Sport.NBA:
            if (SportsSettings.NBA)
              Items.Add(item);
            break;

          case SportsConstants.Sport.NCAAMB:
            if (SportsSettings.NCAAB)
              Items.Add(item);
            break;

          case SportsConstants.Sport.NCAAFB:
            if (SportsSettings.NCAAF)
              Items.Add(item);
            break;

          case SportsConstants.Sport.NCAAWB:
            if (SportsSettings.NCAAW)
              Items.Add(item);
            break;

          case SportsConstants.Sport.NFL:
            if (SportsSettings.NFL)
              Items.Add(item);
            break;

          case SportsConstants.Sport.NHL:
            if (SportsSettings.NHL)
              Items.Add(item);
            break;
        }
      }

      if (Index >= Items.Count)
        Index = Items.Count - 1;
    }
    #endregion

    #region ISupportRenderedList Members

    #region 'GetSelectedIndex'
    public int GetSelectedIndex()
    {
      return Index;
    }
    #endregion

    #region 'GetSelectedItem'
    public Object GetSelectedItem()
    {
      return ((Index >= 0 && Index < Items.Count) ? Items[Index] : null);
    }
    #endregion

    #region 'GetNumItems'
    public int GetNumItems()
    {
      return Items.Count;
    }
    #endregion

    #region 'GetItemSize'
    public int GetItemSize()
    {
      return Configuration.ScaleY(20);
    }
    #endregion

    #region 'DrawItem'
    /// <summary>
    /// Draws row ndx into rc and shades it when it is the selected row, using the active brush only
    /// while the control has focus. ndx indexes Items directly, so it must be below GetNumItems().
    /// </summary>
    public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
    {
      // use an icon if present, followed by the sport's description
      ScoreboardCategory item = Items[ndx];
      Image icon = ScoreboardCategory.GetImage(item.Category);
      string text = item.SportDesc;

      if (ndx == Index)
      {
        if (controlHasFocus)
          g.FillRectangle(Constants.ShadingBrush, rc);
        else
          g.FillRectangle(Constants.InactiveShadingBrush, rc);
      }

      if (icon != null)
      {
        // Centres the icon in the scaled row height: a 20-pixel row with a 16-pixel icon gives y =
        // rc.Y + 2. rc.X then moves right by the icon width plus 10 so the text starts after the
        // icon.
        int y = rc.Y + (GetItemSize() - icon.Height) / 2;
        Utility.DrawImageTransparent(g, icon, 2, y);
        rc.X += icon.Width + 10;
      }

      StringFormat format = new StringFormat();
      format.Alignment = StringAlignment.Near;
      format.LineAlignment = StringAlignment.Center;

      g.DrawString(text, Constants.FontNormal, Constants.BlackBrush, rc, format);

      // draw a separator line at the bottom of the menu item
      g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
    }
    #endregion

    #region 'MouseDown'
    public void MouseDown(Object sender, MouseEventArgs e)
    {
      int item_height = GetItemSize();
      // The row comes from integer division by the row height, e.g. e.Y = 45 with 20-pixel rows
      // selects row 2; GetSelectedItem yields null for rows past the end of Items.
      int i = e.Y / item_height;

      if (i != Index)
        Index = i;
    }
    #endregion

    #region ISupportTabbing Members

    #region 'MoveDown'
    /// <summary>
    /// Returns true only when the selection moved, so it returns false on the last row or on an
    /// empty list.
    /// </summary>
    public bool MoveDown()
    {
      if (Index < GetNumItems() - 1)
      {
        Index++;
        return true;
      }
      return false;
    }
    #endregion

    #region 'MoveUp'
    /// <summary>
    /// Stops at row 0 and returns false there.
    /// </summary>
    public bool MoveUp()
    {
      if (Index > 0)
      {
        Index--;
        return true;
      }
      return false;
    }
    #endregion

    #region 'MoveLeft'
    /// <summary>
    /// Left and right moves, Action, focus changes and keys are not handled by this list, so they
    /// all report false.
    /// </summary>
    public bool MoveLeft(bool bRocker)
    {
      return false;
    }
    #endregion

    #region 'MoveRight'
    public bool MoveRight(bool bRocker)
    {
      return false;
    }
    #endregion

    #region 'Action'
    public bool Action()
    {
      return false;
    }
    #endregion

    #region 'SetFocus'
    public bool SetFocus()
    {
      return false;
    }
    #endregion

    #region 'LoseFocus'
    public bool LoseFocus()
    {
      return false;
    }
    #endregion

    #region 'HandleKey'
    public bool HandleKey(System.Windows.Forms.KeyEventArgs e)
    {
      return false;
    }
    #endregion

    #endregion

    #endregion
  }
}
