/*
 * Reads one day's record from a flat string array: the date, a count entry, then that many games,
 * each cached under the date; offset ends just past the last game.
 */
using System;

using RalleNix.Miscellaneous;
using RalleNix;
using RalleNix.Controls.DataEntry;
using RalleNix.Interfaces;

namespace RalleNix.Data
{
    public class WeeklyFullDayBase
    {
        public string Date { get { return _Date; } }
        
        private string _Date = String.Empty;

        public WeeklyFullDayBase(SportsConstants.Sport sport, ISupportTeamLookup iTeamLookup, ISupportGameCreation iGameCreation,
            string[] data, ref int offset)
        {
            _Date = data[offset++];
            string daycount = data[offset++];

            // An entry such as "x-3" gives 3; with no hyphen, LastIndexOf returns -1 and the whole
            // entry is parsed.
            short teamlinesx = Utility.ParseShort(daycount.Substring(daycount.LastIndexOf("-") + 1));
            for (short k = 0; k < teamlinesx; k++)
            {
                Game newGame = iGameCreation.CreateGame(data, ref offset);
                GameCache.CacheGame(sport, newGame, _Date);
            }
        }
    }
}
