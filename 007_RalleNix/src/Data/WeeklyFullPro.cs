/*
 * Scans a flat string array from a given index and sorts each day record into a previous-days list
 * or a current-and-future list by its marker prefix. Each day record moves the shared index past
 * its own games, so the loop resumes at the next marker.
 */
using System;
using System.Collections.Generic;

using RalleNix.Miscellaneous;
using RalleNix;
using RalleNix.Controls.DataEntry;
using RalleNix.Interfaces;

namespace RalleNix.Data
{
    public class WeeklyFullPro
    {
        private ISupportTeamLookup _iTeamLookup;
        private ISupportGameCreation _iGameCreation;
        private SportsConstants.Sport _SportMode;

        public List<WeeklyFullDayBase> WeeklyPreviousList = new List<WeeklyFullDayBase>();
        public List<WeeklyFullDayBase> WeeklyCurrentFutureList = new List<WeeklyFullDayBase>();

        public WeeklyFullPro(SportsConstants.Sport sport, ISupportTeamLookup iTeamLookup, ISupportGameCreation iGameCreation)
        {
            _iTeamLookup = iTeamLookup;
            _iGameCreation = iGameCreation;
            _SportMode = sport;
        }

        public bool LoadWeekFull( string[] items, ref int ndx )
        {
            while (ndx < items.Length)
            {
                string it = items[ndx++];
                // IndexOf returning 0 works as a prefix test, so the marker must open the entry;
                // entries that match neither prefix are skipped one at a time.
                if (it.IndexOf("pday-") == 0)
                {
                    WeeklyFullDayBase wfd = new WeeklyFullDayBase(_SportMode, _iTeamLookup, _iGameCreation, items, ref ndx);
                    WeeklyPreviousList.Add(wfd);
                }
                else if (it.IndexOf("fday-") == 0)
                {
                    WeeklyFullDayBase wfd = new WeeklyFullDayBase(_SportMode, _iTeamLookup, _iGameCreation, items, ref ndx);
                    WeeklyCurrentFutureList.Add(wfd);
                }
            }

            // Returns true in every case, even when no day record was found.
            return true;
        }
    }
}
