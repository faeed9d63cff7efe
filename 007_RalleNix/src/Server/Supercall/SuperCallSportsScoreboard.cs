/*
 * Requests scores for the sports enabled in SportsSettings and refills SportsCache with one
 * ScoreboardItem per event. ConstructURL builds the sport list from the settings and stamps the
 * scoreboard's last-update time. ProcessResponse reads the refresh interval and a count of sport
 * blocks, then clears the cache. UnpackSport then splits each sport block into previous, current
 * and future day sections, and UnpackDays turns each section's events into items. All three
 * parsing methods share one field array and advance a single index passed by reference, so each
 * one must consume exactly the fields its part of the reply holds.
 */
using System;                   
using System.Windows.Forms;
using System.Text;
using System.Collections.Generic;

using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;
using RalleNix.Server;
using RalleNix.Controls;

namespace RalleNix.Server.Supercall
{
    public class SupercallSportsScoreboard : ISupportSupercall
    {
        private string Delimiter = "~";

        private string ProductID = "SPO";
        private string FeedID = "bs_scoreboard";

        public SupercallSportsScoreboard() { }

        protected void ConstructP1(StringBuilder sbURL)
        {
            // scores
            sbURL.Append("scores");
        }

        /// <summary>
        /// A code is added for each enabled sport, and isFirst keeps a comma out of the front of
        /// the list. With MLB, NHL and Racing on, and NCAAF with conferences A and B, the result is
        /// "mlb,nhl,nascar,f1,ncaaf:A;B". With nothing enabled, nothing is appended.
        /// </summary>
        protected void ConstructP2(StringBuilder sbURL)
        {
            // MLB,NBA,NHL,NFL,NASCAR,F1,NCAAF
            bool isFirst = true;
            if (SportsSettings.MLB == true)
            {
                if (isFirst == true)
                    isFirst = false;
                else
                    sbURL.Append(",");

                sbURL.Append("mlb");
            }

            if (SportsSettings.NBA == true)
            {
                if (isFirst == true)
                    isFirst = false;
                else
                    sbURL.Append(",");

                sbURL.Append("nba");
            }

            if (SportsSettings.NHL == true)
            {
                if (isFirst == true)
                    isFirst = false;
                else
                    sbURL.Append(",");

                sbURL.Append("nhl");
            }

            if (SportsSettings.NFL == true)
            {
                if (isFirst == true)
                    isFirst = false;
                else
                    sbURL.Append(",");

                sbURL.Append("nfl");
            }

            if (SportsSettings.Racing == true)
            {
                if (isFirst == true)
                    isFirst = false;
                else
                    sbURL.Append(",");

                // Racing enables two codes at once.
                sbURL.Append("nascar,");
                sbURL.Append("f1");
            }

            // NCAAF
            if (SportsSettings.NCAAF == true)
            {
                // A college sport is requested only when at least one conference is selected for
                // it; it is then sent as its code, a colon and the conference list.
                string ConferenceList = FormatConferenceList(SportsConstants.Sport.NCAAF);
                if (ConferenceList != string.Empty)
                {
                    if (isFirst == true)
                        isFirst = false;
                    else
                        sbURL.Append(",");

                    sbURL.Append("ncaaf:");
                    sbURL.Append(ConferenceList);
                }
            }

            // NCAAB
            if (SportsSettings.NCAAB == true)
            {
                string ConferenceList = FormatConferenceList(SportsConstants.Sport.NCAAB);
                if (ConferenceList != string.Empty)
                {
                    if (isFirst == true)
                        isFirst = false;
                    else
                        sbURL.Append(",");

                    sbURL.Append("ncaab:");
                    sbURL.Append(ConferenceList);
                }
            }

            // NCAAW
            if (SportsSettings.NCAAW == true)
            {
                string ConferenceList = FormatConferenceList(SportsConstants.Sport.NCAAW);
                if (ConferenceList != string.Empty)
                {
                    if (isFirst == true)
                        isFirst = false;
                    else
                        sbURL.Append(",");

                    sbURL.Append("ncaaw:");
                    sbURL.Append(ConferenceList);
                }
            }
        }
        protected void ConstructP3(StringBuilder sbURL)
        {
            // null
            sbURL.Append("null");
        }

        /// <summary>
        /// Joins the selected conferences with semicolons and no trailing separator, so A, B and C
        /// give "A;B;C". With no selections the result is empty, which ConstructP2 treats as a
        /// reason to leave that sport out.
        /// </summary>
        protected string FormatConferenceList(SportsConstants.Sport sport)
        {
            string List = string.Empty;

            List<string> Conferences = SportsSettings.GetSelectedConferenceList(sport);

            foreach (string Conference in Conferences)
            {
                if (List != string.Empty)
                {
                    List += ";";
                }
                List += Conference;
            }

            return List;
        }

        #region ISupportSupercall Members

        public string GetDesc()
        {
            return "Sports Scoreboard";
        }
        public string GetCommand()
        {
            return string.Format("{0}_{1}", ProductID, FeedID);
        }

        public void ConstructURL(int id, StringBuilder sbURL)
        {
            SupercallProxyServer.SupercallURLElement(ProductID, id, 1, sbURL);
            ConstructP1(sbURL);
            
            SupercallProxyServer.SupercallURLElement(ProductID, id, 2, sbURL);
            ConstructP2(sbURL);
            
            SupercallProxyServer.SupercallURLElement(ProductID, id, 3, sbURL);
            ConstructP3(sbURL);

            // This time is set when the request is built, not when a reply arrives, so it is set
            // even if the reply later fails.
            SportsCache.LastUpdatedScoreboard = System.DateTime.Now;
        }

        public bool ProcessResponse(string data, ProxyServerBase psBase)
        {
            psBase.delimiter = Delimiter;
            string[] items = psBase.SplitOnDelimiter(data);

            // A reply whose first field holds neither an error nor "start" returns true without
            // clearing or filling the cache.
            if (items[0].IndexOf("error") >= 0)
            {
                Utility.HandleInvalidLogin(items[0], psBase);
                return false;
            }
            else if (items[0].IndexOf("start") >= 0)
            {
                int ndx = 1;
                string p2 = items[ndx++];

                // Field 1 is the update interval; field 2 is a header such as "sports-3" that
                // gives the number of sport blocks that follow.
                SportsCache.ScoreboardUpdateInterval = Utility.ParseInteger(p2);
                string category = items[ndx++];

                // The cache is emptied before parsing, so afterwards it holds only what this reply
                // lists.
                SportsCache.ClearScoreboardCache();


                if (category.IndexOf("sports-") == 0)
                {
                    int pos = category.IndexOf("-");
                    // Convert.ToInt16 throws if the text after the dash is not a number.
                    short items1 = Convert.ToInt16(category.Substring(pos + 1));
                    for (int i = 0; i < items1; i++)
                    {
                        string p4 = items[ndx++];
                        // A block starts with a field beginning "sport-", followed by the sport
                        // code. A field without that prefix still uses up one of the counted
                        // iterations but consumes only itself.
                        if (p4.IndexOf("sport-") == 0)
                        {
                            string p5 = items[ndx++];
                            UnpackSport(p5, items, ref ndx);
                        }
                    } 
                }
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Reads one sport's optional day sections, checked in the fixed order previous, current,
        /// future. Each header, such as "pdays-2", gives a number of days, and a section out of
        /// this order is not recognised. A leading "no-week-schedule" field is skipped first.
        /// </summary>
        private void UnpackSport(string category, string[] items, ref int ndx)
        {
            short Days;

            if (items[ndx].Equals("no-week-schedule"))
            {
                ndx = ndx + 1;
            }

            if (items[ndx].IndexOf("pdays-") == 0)
            {
                int pos1 = items[ndx].IndexOf("-");
                // The number is the text after the first dash, so "pdays-2" yields 2.
                Days = Convert.ToInt16(items[ndx].Substring(pos1 + 1));

                ndx = ndx + 1;
                UnpackDays(category, items, ref ndx, Days, ScoreboardItem.DayTypes.PREVIOUS);
            }

            if (items[ndx].IndexOf("cdays-") == 0)
            {
                int pos2 = items[ndx].IndexOf("-");
                Days = Convert.ToInt16(items[ndx].Substring(pos2 + 1));

                ndx = ndx + 1;
                UnpackDays(category, items, ref ndx, Days, ScoreboardItem.DayTypes.CURRENT);
            }

            if (items[ndx].IndexOf("fdays-") == 0)
            {
                int pos3 = items[ndx].IndexOf("-");
                Days = Convert.ToInt16(items[ndx].Substring(pos3 + 1));

                ndx = ndx + 1;
                UnpackDays(category, items, ref ndx, Days, ScoreboardItem.DayTypes.FUTURE);
            }
        }

        /// <summary>
        /// Each day block is one skipped field, the date, and a count line whose number after the
        /// first dash gives that day's events.
        /// </summary>
        private void UnpackDays(string category, string[] items, ref int ndx, int days, ScoreboardItem.DayTypes dType)
        {
            for (int i = 0; i < days; i++)
            {
                ndx = ndx + 1;

                string date = items[ndx++];
                string line = items[ndx++];

                int pos = line.IndexOf("-");
                short events = Convert.ToInt16(line.Substring(pos + 1));
                for (int e = 0; e < events; e++)
                {
                    ScoreboardItem item = null;
                    SportsConstants.Sport sport = SportsConstants.Sport.UNINITIALIZED;

                    // One field before each event is skipped. A team event then takes 2 fields,
                    // plus 5 on previous or current days or 1 on future days; a racing event takes
                    // 6, plus a winner on previous days. A day whose count line ends in "-2" and
                    // holds two current MLB events consumes 3 + 2*8 = 19 fields.
                    ndx = ndx + 1;
                    // An unrecognised category leaves the sport UNINITIALIZED, so no item is
                    // created and only the skipped field is consumed for that event.
                    switch (category)
                    {
                        case "f1":      sport = SportsConstants.Sport.FORMULA1; break;
                        case "nascar":  sport = SportsConstants.Sport.NASCAR; break;
                        case "mlb":     sport = SportsConstants.Sport.MLB; break;
                        case "nfl":     sport = SportsConstants.Sport.NFL; break;
                        case "nhl":     sport = SportsConstants.Sport.NHL; break;
                        case "nba":     sport = SportsConstants.Sport.NBA; break;
                        case "ncaaf":   sport = SportsConstants.Sport.NCAAF; break;
                        case "ncaab":   sport = SportsConstants.Sport.NCAAB; break;
                        case "ncaaw":   sport = SportsConstants.Sport.NCAAW; break;
                    }

                    if (sport == SportsConstants.Sport.FORMULA1 || sport == SportsConstants.Sport.NASCAR)
                    {
                        item = new ScoreboardItem();
                        item.EventId = items[ndx++];
                        item.RaceName = items[ndx++];
                        item.Track = items[ndx++];
                        item.StartTime = items[ndx++];
                        item.TotalLaps = items[ndx++];
                        item.Status = items[ndx++];

                        if (dType == ScoreboardItem.DayTypes.PREVIOUS)
                        {
                            item.Winner = items[ndx++];
                        }
                    }
                    else if (sport != SportsConstants.Sport.UNINITIALIZED)
                    {
                        item = new ScoreboardItem();
                        item.AwayTeamCode = items[ndx++];
                        item.HomeTeamCode = items[ndx++];

                        if (dType == ScoreboardItem.DayTypes.PREVIOUS || dType == ScoreboardItem.DayTypes.CURRENT)
                        {
                            item.Score = items[ndx++];
                            item.Results = items[ndx++];
                            item.Status = items[ndx++];
                            item.Period = items[ndx++];
                            item.TimeRemaining = items[ndx++];
                        }
                        else if (dType == ScoreboardItem.DayTypes.FUTURE)
                        {
                            item.StartTime = items[ndx++];
                        }
                    }

                    if (item != null)
                    {
                        // Every item is tagged with its section type, its sport and its day's date
                        // before it enters the cache.
                        item.DayType = dType;
                        item.SportCategory = sport;
                        item.Date = date;

                        SportsCache.AddScoreboardItem(item);
                    }
                }
            }
        }
    }
}
