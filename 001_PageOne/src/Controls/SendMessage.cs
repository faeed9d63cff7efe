/*
 * Declares a delegate for callbacks that report which tab was selected, by its integer ID.
 */
using System;
using System.Windows.Forms;
using Microsoft.WindowsMobile.PocketOutlook;
using RalleNix.Data;
using RalleNix.Miscellaneous;
using PageOne.Handler_Support;
namespace PageOne.Controls
{
    public delegate void TabItemSelected(Object sender, int tabID);
    
}
