/*
 * Draws one game as a scrollable, owner-painted panel in either a details mode or a full-story
 * mode, chosen by DisplayDetails or DisplayFullStory. Callers set SportMode, Date, AwayTeam and
 * HomeTeam first; each paint then looks the game up through GameCache and hands it to the painter
 * for that sport. Paint handlers draw into the DBGraphics buffer when it can double-buffer,
 * otherwise straight onto the screen. Each story painter lays out text top-down by advancing a
 * rectangle's Y, then sizes a 1×1 child panel to the total height so AutoScroll gets a scroll
 * range matching the drawn content.
 */
using System;
using System.Windows.Forms;
using RalleNix.Data;
using RalleNix.Interfaces;
using System.Drawing;
using RalleNix.Miscellaneous;
using Sports.Forms;
using Sports.Data;
namespace Sports.UserControls
{
    public partial class GameView : UserControl, ISupportTabbing
    {
        const int _PlayerSep = 13;
        /// <summary>
        /// Off-screen buffer shared by both paint paths; it is recreated at the client size on
        /// every paint and released in Dispose.
        /// </summary>
        DBGraphics _memGraphics = new DBGraphics();
        System.ComponentModel.IContainer components;
        /// <summary>
        /// Holds no content; its bottom edge marks how tall the drawn content is, so the form's
        /// AutoScroll has something to scroll to.
        /// </summary>
        Panel hiddenPanel = new Panel();
        /// <summary>
        /// Picks which per-sport painter runs; a value matching none of the seven handled sports
        /// paints only the white background.
        /// </summary>
        public SportsConstants.Sport SportMode;
        /// <summary>
        /// Both must be non-null before the first paint, because GetGame reads their TeamID.
        /// </summary>
        public Team AwayTeam, HomeTeam;
        /// <summary>
        /// Passed unchanged to GameCache as part of the lookup key and to the long-date formatter
        /// in the story header.
        /// </summary>
        public string Date;
        /// <summary>
        /// Read only by GameView_Paint; set by the two Display methods.
        /// </summary>
        ViewMode _ViewMode;
        /// <summary>
        /// Grey used for the separator line under the score header in the NBA, NFL and MLB stories.
        /// </summary>
        Color _HeaderColor = Color.FromArgb(198, 195, 198);

        protected override void Dispose(bool disposing)
        {
            // The buffer is released whether or not disposing is true, and nulled so a second
            // Dispose call skips it.
            if (_memGraphics != null)
            {
                _memGraphics.Dispose();
                _memGraphics = null;
            }
            if (disposing)
                if (components != null)
                    components.Dispose();
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // GameView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.Name = "GameView";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.GameView_Paint);
            this.ResumeLayout(false);
        }
        public GameView()
        {
            InitializeComponent();
            // Anchored at the origin so that its height alone decides the scrollable extent.
            hiddenPanel.Location = new Point(0, 0);
            hiddenPanel.Size = new Size(1, 1);
            this.Controls.Add(hiddenPanel);
            AutoScroll = true;
        }
        /// <summary>
        /// Looks the game up again on every paint, so the view shows whatever the cache holds at
        /// the time; a null result is handled by CheckGame in the story painters.
        /// </summary>
        private Game GetGame()
        {
            return GameCache.GetGame(SportMode, Date, AwayTeam.TeamID, HomeTeam.TeamID);
        }
        /// <summary>
        /// Scrolls back to the top, lets a MainForm parent react, then switches mode; Invalidate
        /// schedules a repaint, and the switch takes effect when that paint runs.
        /// </summary>
        public void DisplayDetails()
        {
            AutoScrollPosition = new Point(0, 0);
            // The parent is notified only when it is a MainForm; any other parent, or none, skips
            // the call.
            MainForm mf = Parent as MainForm;
            if (mf != null)
                mf.CheckGameViewDetails();
            _ViewMode = ViewMode.DETAILS;
            Invalidate();
        }
        /// <summary>
        /// Same sequence as DisplayDetails, but switches to the story layout and calls the parent's
        /// story hook.
        /// </summary>
        public void DisplayFullStory()
        {
            AutoScrollPosition = new Point(0, 0);
            MainForm mf = Parent as MainForm;
            if (mf != null)
                mf.CheckGameViewStory();
            _ViewMode = ViewMode.FULLSTORY;
            Invalidate();
        }
        /// <summary>
        /// Left empty so WinForms does not erase the background before Paint; both paint paths fill
        /// the whole client area white themselves, so an erase would only add a second fill.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
        private void GameView_Paint(object sender, PaintEventArgs e)
        {
            // Any other mode value draws nothing, and since the background erase is suppressed,
            // the old pixels stay.
            if (_ViewMode == ViewMode.DETAILS)
                Paint_Details(e);
            else if (_ViewMode == ViewMode.FULLSTORY)
                Paint_FullStory(e);
        }
        private void Paint_FullStory(PaintEventArgs e)
        {
            // The buffer must be created before CanDoubleBuffer is asked; if it cannot
            // double-buffer, drawing falls back to the screen Graphics.
            _memGraphics.CreateDoubleBuffer(e.Graphics, ClientRectangle.Width, ClientRectangle.Height);
            Graphics g = e.Graphics;
            if (_memGraphics.CanDoubleBuffer())
                g = _memGraphics.g;
            // Clears only the visible client area, because content is drawn at scroll-shifted
            // coordinates and anything off-screen is clipped anyway.
            g.FillRectangle(Constants.WhiteBrush, 0, 0, ClientRectangle.Width, ClientRectangle.Height);
            if (this.SportMode == SportsConstants.Sport.MLB)
                PaintMLBGameStory(g, GetGame());
            else if (this.SportMode == SportsConstants.Sport.NBA)
                PaintNBAGameStory(g, GetGame());
            else if (this.SportMode == SportsConstants.Sport.NHL)
                PaintNHLGameStory(g, GetGame());
            else if (this.SportMode == SportsConstants.Sport.NFL)
                PaintNFLGameStory(g, GetGame());
            else if (this.SportMode == SportsConstants.Sport.NCAAB)
                PaintNCAABGameStory(g, GetGame());
            else if (this.SportMode == SportsConstants.Sport.NCAAW)
                PaintNCAAWGameStory(g, GetGame());
            else if (this.SportMode == SportsConstants.Sport.NCAAF)
                PaintNCAAFGameStory(g, GetGame());
            // Only the buffered path needs this step; in the fallback case the drawing is already
            // on screen.
            if (_memGraphics.CanDoubleBuffer())
                _memGraphics.Render(e.Graphics);
        }
        /// <summary>
        /// Header is date, away "City score", "at", home "City score", a grey rule, then the story.
        /// Starting at Y=0 the lines fall at 0, 15, 30 and 45, the rule at 65, and the story
        /// rectangle at 85, shifted a further 10 inside Paint_FullStoryCommon.
        /// </summary>
        private void PaintNBAGameStory(Graphics g, Game gm)
        {
            // A missing game returns before anything but the white fill is drawn, and hiddenPanel
            // keeps its previous height.
            if (!CheckGame(g, gm))
                return;
            NBAGame Game = gm as NBAGame;
            // Totals are summed from the per-period scores and held in short; each += narrows the
            // sum back to short.
            short awayScore = 0, homeScore = 0;
            foreach (short awayPeriod in Game.AwayScoreByPeriod)
                awayScore += awayPeriod;
            foreach (short homePeriod in Game.HomeScoreByPeriod)
                homeScore += homePeriod;
            Pen p = new Pen(_HeaderColor);
            // Starts as the full client area so the centered strings are centered across the
            // visible width.
            Rectangle rcItem = ClientRectangle;
            // Activity Date
            rcItem.Y = AutoScrollPosition.Y;
            // False only when both totals are zero, e.g. 0–0; the formatter receives this flag
            // along with Date.
            bool bScore = (awayScore > 0 || homeScore > 0);
            string strDate = Utility.ConvertMMDDDateToLongDateString(Date, bScore);
            StringFormat center = new StringFormat();
            center.Alignment = StringAlignment.Center;
            g.DrawString(strDate, Constants.FontNormal, Constants.BlackBrush, rcItem, center);
            rcItem.Y += 15;
            // Teams
            string strBaseball = string.Format("{0} {1}", Game.AwayTeam.City, awayScore.ToString());
            g.DrawString(strBaseball, Constants.FontBold, Constants.BlackBrush, rcItem, center);
            rcItem.Y += 15;
            g.DrawString(Strings.at, Constants.FontBold, Constants.BlackBrush, rcItem, center);
            rcItem.Y += 15;
            strBaseball = string.Format("{0} {1}", Game.HomeTeam.City, homeScore.ToString());
            g.DrawString(strBaseball, Constants.FontBold, Constants.BlackBrush, rcItem, center);
            rcItem.Y += 20;
            g.DrawLine(p, 0, rcItem.Y, rcItem.Width, rcItem.Y);
            rcItem.Y += 20;
            Paint_FullStoryCommon(g, Game, ref rcItem);
            // Subtracting the starting offset gives the content height regardless of scroll
            // position. For example, starting at -100 and ending at 400 gives a height of 500.
            hiddenPanel.Height = rcItem.Y - AutoScrollPosition.Y;
            p.Dispose();
        }
        /// <summary>
        /// Same layout as the NBA story but with no rule, so the story starts 20 pixels after the
        /// home line instead of 40.
        /// </summary>
        private void PaintNHLGameStory(Graphics g, Game gm)
        {
            if (!CheckGame(g, gm))
                return;
            NHLGame Game = gm as NHLGame;
            short awayScore = 0, homeScore = 0;
            foreach (short awayPeriod in Game.AwayScoreByPeriod)
                awayScore += awayPeriod;
            foreach (short homePeriod in Game.HomeScoreByPeriod)
                homeScore += homePeriod;
            Rectangle rcItem = ClientRectangle;
            // Activity Date
            rcItem.Y = AutoScrollPosition.Y;
            bool bScore = (awayScore > 0 || homeScore > 0);
            string strDate = Utility.ConvertMMDDDateToLongDateString(Date, bScore);
            StringFormat center = new StringFormat();
            center.Alignment = StringAlignment.Center;
            g.DrawString(strDate, Constants.FontNormal, Constants.BlackBrush, rcItem, center);
            rcItem.Y += 15;
            // Teams
            string strBaseball = string.Format("{0} {1}", Game.AwayTeam.City, awayScore.ToString());
            g.DrawString(strBaseball, Constants.FontBold, Constants.BlackBrush, rcItem, center);
            rcItem.Y += 15;
            g.DrawString(Strings.at, Constants.FontBold, Constants.BlackBrush, rcItem, center);
            rcItem.Y += 15;
            strBaseball = string.Format("{0} {1}", Game.HomeTeam.City, homeScore.ToString());
            g.DrawString(strBaseball, Constants.FontBold, Constants.BlackBrush, rcItem, center);
            rcItem.Y += 20;
            Paint_FullStoryCommon(g, Game, ref rcItem);
            hiddenPanel.Height = rcItem.Y - AutoScrollPosition.Y;
        }
        /// <summary>
        /// Identical in layout to the NBA story, including the grey rule, but reads the period
        /// scores from NFLGame.
        /// </summary>
        private void PaintNFLGameStory(Graphics g, Game gm)
        {
            if (!CheckGame(g, gm))
                return;
            NFLGame Game = gm as NFLGame;
            short awayScore = 0, homeScore = 0;
            foreach (short awayPeriod in Game.AwayScoreByPeriod)
                awayScore += awayPeriod;
            foreach (short homePeriod in Game.HomeScoreByPeriod)
                homeScore += homePeriod;
            Pen p = new Pen(_HeaderColor);
            Rectangle rcItem = ClientRectangle;
            // Activity Date
            rcItem.Y = AutoScrollPosition.Y;
            bool bScore = (awayScore > 0 || homeScore > 0);
            string strDate = Utility.ConvertMMDDDateToLongDateString(Date, bScore);
            StringFormat center = new StringFormat();
            center.Alignment = StringAlignment.Center;
            g.DrawString(strDate, Constants.FontNormal, Constants.BlackBrush, rcItem, center);
            rcItem.Y += 15;
            // Teams
            string strBaseball = string.Format("{0} {1}", Game.AwayTeam.City, awayScore.ToString());
            g.DrawString(strBaseball, Constants.FontBold, Constants.BlackBrush, rcItem, center);
            rcItem.Y += 15;
            g.DrawString(Strings.at, Constants.FontBold, Constants.BlackBrush, rcItem, center);
            rcItem.Y += 15;
            strBaseball = string.Format("{0} {1}", Game.HomeTeam.City, homeScore.ToString());
            g.DrawString(strBaseball, Constants.FontBold, Constants.BlackBrush, rcItem, center);
            rcItem.Y += 20;
            g.DrawLine(p, 0, rcItem.Y, rcItem.Width, rcItem.Y);
            rcItem.Y += 20;
            Paint_FullStoryCommon(g, Game, ref rcItem);
            hiddenPanel.Height = rcItem.Y - AutoScrollPosition.Y;
            p.Dispose();
        }
        /// <summary>
        /// Same rule-free layout as the NHL story, with the period scores read from NCAABGame.
        /// </summary>
        private void PaintNCAABGameStory(Graphics g, Game gm)
        {
            if (!CheckGame(g, gm))
                return;
            NCAABGame Game = gm as NCAABGame;
            short awayScore = 0, homeScore = 0;
            foreach (short awayPeriod in Game.AwayScoreByPeriod)
                awayScore += awayPeriod;
            foreach (short homePeriod in Game.HomeScoreByPeriod)
                homeScore += homePeriod;
            Rectangle rcItem = ClientRectangle;
            // Activity Date
            rcItem.Y = AutoScrollPosition.Y;
            bool bScore = (awayScore > 0 || homeScore > 0);
            string strDate = Utility.ConvertMMDDDateToLongDateString(Date, bScore);
            StringFormat center = new StringFormat();
            center.Alignment = StringAlignment.Center;
            g.DrawString(strDate, Constants.FontNormal, Constants.BlackBrush, rcItem, center);
            rcItem.Y += 15;
            // Teams
            string strBaseball = string.Format("{0} {1}", Game.AwayTeam.City, awayScore.ToString());
            g.DrawString(strBaseball, Constants.FontBold, Constants.BlackBrush, rcItem, center);
            rcItem.Y += 15;
            g.DrawString(Strings.at, Constants.FontBold, Constants.BlackBrush, rcItem, center);
            rcItem.Y += 15;
            strBaseball = string.Format("{0} {1}", Game.HomeTeam.City, homeScore.ToString());
            g.DrawString(strBaseball, Constants.FontBold, Constants.BlackBrush, rcItem, center);
            rcItem.Y += 20;
            Paint_FullStoryCommon(g, Game, ref rcItem);
            hiddenPanel.Height = rcItem.Y - AutoScrollPosition.Y;
        }
        /// <summary>
        /// Same rule-free layout as the NHL story, with the period scores read from NCAAWGame.
        /// </summary>
        private void PaintNCAAWGameStory(Graphics g, Game gm)
        {
            if (!CheckGame(g, gm))
                return;
            NCAAWGame Game = gm as NCAAWGame;
            short awayScore = 0, homeScore = 0;
            foreach (short awayPeriod in Game.AwayScoreByPeriod)
                awayScore += awayPeriod;
            foreach (short homePeriod in Game.HomeScoreByPeriod)
                homeScore += homePeriod;
            Rectangle rcItem = ClientRectangle;
            // Activity Date
            rcItem.Y = AutoScrollPosition.Y;
            bool bScore = (awayScore > 0 || homeScore > 0);
            string strDate = Utility.ConvertMMDDDateToLongDateString(Date, bScore);
            StringFormat center = new StringFormat();
            center.Alignment = StringAlignment.Center;
            g.DrawString(strDate, Constants.FontNormal, Constants.BlackBrush, rcItem, center);
            rcItem.Y += 15;
            // Teams
            string strBaseball = string.Format("{0} {1}", Game.AwayTeam.City, awayScore.ToString());
            g.DrawString(strBaseball, Constants.FontBold, Constants.BlackBrush, rcItem, center);
            rcItem.Y += 15;
            g.DrawString(Strings.at, Constants.FontBold, Constants.BlackBrush, rcItem, center);
            rcItem.Y += 15;
            strBaseball = string.Format("{0} {1}", Game.HomeTeam.City, homeScore.ToString());
            g.DrawString(strBaseball, Constants.FontBold, Constants.BlackBrush, rcItem, center);
            rcItem.Y += 20;
            Paint_FullStoryCommon(g, Game, ref rcItem);
            hiddenPanel.Height = rcItem.Y - AutoScrollPosition.Y;
        }
        /// <summary>
        /// Same rule-free layout as the NHL story, with the period scores read from NCAAFGame.
        /// </summary>
        private void PaintNCAAFGameStory(Graphics g, Game gm)
        {
            if (!CheckGame(g, gm))
                return;
            NCAAFGame Game = gm as NCAAFGame;
            short awayScore = 0, homeScore = 0;
            foreach (short awayPeriod in Game.AwayScoreByPeriod)
                awayScore += awayPeriod;
            foreach (short homePeriod in Game.HomeScoreByPeriod)
                homeScore += homePeriod;
            Rectangle rcItem = ClientRectangle;
            // Activity Date
            rcItem.Y = AutoScrollPosition.Y;
            bool bScore = (awayScore > 0 || homeScore > 0);
            string strDate = Utility.ConvertMMDDDateToLongDateString(Date, bScore);
            StringFormat center = new StringFormat();
            center.Alignment = StringAlignment.Center;
            g.DrawString(strDate, Constants.FontNormal, Constants.BlackBrush, rcItem, center);
            rcItem.Y += 15;
            // Teams
            string strBaseball = string.Format("{0} {1}", Game.AwayTeam.City, awayScore.ToString());
            g.DrawString(strBaseball, Constants.FontBold, Constants.BlackBrush, rcItem, center);
            rcItem.Y += 15;
            g.DrawString(Strings.at, Constants.FontBold, Constants.BlackBrush, rcItem, center);
            rcItem.Y += 15;
            strBaseball = string.Format("{0} {1}", Game.HomeTeam.City, homeScore.ToString());
            g.DrawString(strBaseball, Constants.FontBold, Constants.BlackBrush, rcItem, center);
            rcItem.Y += 20;
            Paint_FullStoryCommon(g, Game, ref rcItem);
            hiddenPanel.Height = rcItem.Y - AutoScrollPosition.Y;
        }
        /// <summary>
        /// Uses the layout with a rule like NBA, but takes each team's score from its RunsScored
        /// stat instead of summing periods.
        /// </summary>
        private void PaintMLBGameStory(Graphics g, Game gm)
        {
            if (!CheckGame(g, gm))
                return;
            MLBGame Game = gm as MLBGame;
            Pen p = new Pen(_HeaderColor);
            Rectangle rcItem = ClientRectangle;
            // Activity Date
            rcItem.Y = AutoScrollPosition.Y;
            // The MLB variant of the has-scored flag, with the same 0–0 meaning as the other
            // sports.
            bool bScore = (Game._AwayStats.RunsScored > 0 || Game._HomeStats.RunsScored > 0);
            string strDate = Utility.ConvertMMDDDateToLongDateString(Date, bScore);
            StringFormat center = new StringFormat();
            center.Alignment = StringAlignment.Center;
            g.DrawString(strDate, Constants.FontNormal, Constants.BlackBrush, rcItem, center);
            rcItem.Y += 15;
            // Teams
            string strBaseball = string.Format("{0} {1}", Game.AwayTeam.City, Game._AwayStats.RunsScored.ToString());
            g.DrawString(strBaseball, Constants.FontBold, Constants.BlackBrush, rcItem, center);
            rcItem.Y += 15;
            g.DrawString(Strings.at, Constants.FontBold, Constants.BlackBrush, rcItem, center);
            rcItem.Y += 15;
            strBaseball = string.Format("{0} {1}", Game.HomeTeam.City, Game._HomeStats.RunsScored.ToString());
            g.DrawString(strBaseball, Constants.FontBold, Constants.BlackBrush, rcItem, center);
            rcItem.Y += 20;
            g.DrawLine(p, 0, rcItem.Y, rcItem.Width, rcItem.Y);
            rcItem.Y += 20;
            Paint_FullStoryCommon(g, Game, ref rcItem);
            hiddenPanel.Height = rcItem.Y - AutoScrollPosition.Y;
            p.Dispose();
        }
        /// <summary>
        /// Draws the game's text below the header and advances rcItem past it, so the caller can
        /// use the final Y for the scroll height.
        /// </summary>
        void Paint_FullStoryCommon(Graphics g, Game game, ref Rectangle rcItem)
        {
            // The story is inset 5 pixels from the left and drawn 10 pixels narrower than the
            // client width (Mono's ClientRectangle takes in the scroll bar; DisplayRectangle does not).
            rcItem.X = 5;
            rcItem.Width = DisplayRectangle.Width;
            string strStory = game.GameText;
            // The exact text "no-text" is replaced by the localized message rather than being
            // shown as is.
            if (strStory.Equals("no-text"))
                strStory = Sports.Data.Strings.NoStoryAvailable;
            // Measured at the width it is drawn; the height sets the drawing rectangle and how far
            // rcItem advances.
            SizeF sz = g.MeasureString(strStory, Constants.FontNormal, rcItem.Width - 10);
            // Drawn 10 pixels below the current Y, inside a rectangle exactly as tall as the
            // measured text.
            g.DrawString(strStory, Constants.FontNormal, Constants.BlackBrush, new Rectangle(rcItem.X, rcItem.Y + 10, rcItem.Width - 10, (int)sz.Height));
            // The extra 70 adds blank space below the story, which ends up inside hiddenPanel's
            // height. For example, a 120-pixel story drawn from Y=85 moves Y to 275.
            rcItem.Y += (int)sz.Height + 70;
        }
        private void Paint_Details(PaintEventArgs e)
        {
            // Same buffering sequence as Paint_FullStory; only the per-sport painters it
            // dispatches to differ.
            _memGraphics.CreateDoubleBuffer(e.Graphics, ClientRectangle.Width, ClientRectangle.Height);
            Graphics g = e.Graphics;
            if (_memGraphics.CanDoubleBuffer())
                g = _memGraphics.g;
            g.FillRectangle(Constants.WhiteBrush, 0, 0, ClientRectangle.Width, ClientRectangle.Height);
            // Dispatches to the details painter for the sport, using a freshly looked-up game.
            if (this.SportMode == SportsConstants.Sport.MLB)
                PaintMLBGame(g, GetGame());
            else if (this.SportMode == SportsConstants.Sport.NBA)
                PaintNBAGame(g, GetGame());
            else if (this.SportMode == SportsConstants.Sport.NHL)
                PaintNHLGame(g, GetGame());
            else if (this.SportMode == SportsConstants.Sport.NFL)
                PaintNFLGame(g, GetGame());
            else if (this.SportMode == SportsConstants.Sport.NCAAB)
                PaintNCAABGame(g, GetGame());
            else if (this.SportMode == SportsConstants.Sport.NCAAW)
                PaintNCAAWGame(g, GetGame());
            else if (this.SportMode == SportsConstants.Sport.NCAAF)
                PaintNCAAFGame(g, GetGame());
            if (_memGraphics.CanDoubleBuffer())
                _memGraphics.Render(e.Graphics);
        }
        /// <summary>
        /// Treats only a null game as unpaintable; a non-null game of any type passes.
        /// </summary>
        private bool CheckGame(Graphics g, Game gm)
        {
            if (gm == null)
                return false;
            return true;
        }
    }
}
