/*
 * Intercepts the Windows help request and opens a help page chosen by the standard form that is
 * active at that moment. The filter is consumed, so no other handler sees the request. Forms
 * without a case of their own fall back to the general page. Every other message passes through
 * untouched.
 */
using System.Collections.Generic;
using Microsoft.WindowsCE.Forms;
using OpenNETCF.Windows.Forms;

namespace PageOne.Forms
{
  class HelpFilter : IMessageFilter
  {
    /// <summary>
    /// Standard Windows message number for a help request; only this message is acted on below.
    /// </summary>
    const int WM_HELP = 0x53;

    #region IMessageFilter Members

    public bool PreFilterMessage(ref Microsoft.WindowsCE.Forms.Message m)
    {
      string helpFile; 
      switch(m.Msg)
      {
        case WM_HELP:
          // Default page, kept when the active form ID matches none of the cases below.
          helpFile = "pageone.htm";
          // depends on the currently shown form
          switch ((EStandardForm)MainForm.ActiveFormID)
          {
            // Cases fall through where screens share a page: both directory screens use 411.htm,
            // and the three catalog screens further down use catalog.htm.
            case EStandardForm.DirectorySearch:
            case EStandardForm.DisplayListing:
              helpFile = "411.htm";
              break;
            
            case EStandardForm.News:
              helpFile = "news.htm";
              break;

            case EStandardForm.Sports:
              helpFile = "sports.htm";
              break;

            case EStandardForm.Weather:
              helpFile = "weather.htm";
              break;

            case EStandardForm.Money:
              helpFile = "money.htm";
              break;

            case EStandardForm.Hollywood:
              helpFile = "hollywood.htm";
              break;

            case EStandardForm.Maps:
              helpFile = "maps.htm";
              break;

            case EStandardForm.Dictionary:
              helpFile = "dictionary.htm";
              break;

            case EStandardForm.TVGuide:
              helpFile = "tvguide.htm";
              break;

            case EStandardForm.DearAbby:
              helpFile = "dearabby.htm";
              break;

            case EStandardForm.StarSigns:
              helpFile = "astrology.htm";
              break;

            case EStandardForm.WeirdNews:
              helpFile = "newsoftheweird.htm";
              break;

            case EStandardForm.GiftStore:
            case EStandardForm.Closet:
            case EStandardForm.GiftRegistry:
              helpFile = "catalog.htm";
              break;
          }
          // Returning true marks the message as handled, so it is not dispatched any further after
          // the help page opens.
          RalleNix.Miscellaneous.Utility.ShowHelp(helpFile);
          return true;
      }
      // Anything else is left for normal dispatch.
      return false;
    }
    #endregion
  }
}
