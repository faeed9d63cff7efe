/*
 * Hosts a sports view with a two-row selector strip at the top (category, and team or conference)
 * and four docked content panes below it (schedule, weekly games, standings, poll), of which the
 * category choice leaves one visible. SportMode resets everything to the standings view, and
 * HandleCategorySelect swaps panes and shows, relabels or hides the second selector row. The combo
 * boxes are filled only while a selector row is being edited, and their choices flow back through
 * TeamConf_SelectedIndexChanged into the schedule or weekly games pane. Keyboard navigation is
 * forwarded to whichever child is ActiveControl, and up, down, left and right move focus between
 * the selector strip and the visible pane.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using RalleNix.Data;
using RalleNix.Controls;
using RalleNix.Controls.DataEntry;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;
using Sports.Data;

namespace Sports.UserControls
{
    /// <summary>
    /// Sport selector view control
    /// </summary>
    public class SportView : UserControl, ISupportTabbing
    {
        /// <summary>
        /// Height of the selector strip: two rows when the team/conference row is shown, one row
        /// otherwise. The result is passed through Configuration.ScaleY, so 42 or 24 are the
        /// unscaled values.
        /// </summary>
        protected int SelectorHeight
        {
            get
            {
                int Height = 42;
                if (rfTeamConf.Hidden)
                    Height = 24;

                return Configuration.ScaleY(Height);
            }
        }

        protected ISupportTabbing activeControl;
        /// <summary>
        /// Focus owner for all ISupportTabbing calls. Assigning it hands focus from the old child
        /// to the new one.
        /// </summary>
        protected ISupportTabbing ActiveControl
        {
            get { return activeControl; }

            set
            {
                // Leaving the selector strip must close any open combo box edit before focus moves
                // away.
                if (activeControl == rcSelectors)
                    rcSelectors.EndEditMode();

                if (activeControl != null)
                    activeControl.LoseFocus();

                activeControl = value;
                // The new control gets SetFocus even when it is the same object as before, so
                // reassigning the current control refocuses it.
                activeControl.SetFocus();
            }
        }

        #region Fields
        private System.ComponentModel.IContainer components = null;
        private RenderedControl rcSelectors = new RenderedControl();
        /// <summary>
        /// Category row. Its IntFieldValue is the index restored into the category combo box (0
        /// schedule, 1 weekly games, 2 standings, 3 polls).
        /// </summary>
        private RenderedField rfView = new RenderedField(RenderedBase.FieldType.typeList, "Category", string.Empty, -1, Strings.Category + ":");
        /// <summary>
        /// Second row. It is relabelled and reused as a team list in schedule mode and as a
        /// conference list in weekly games mode.
        /// </summary>
        private RenderedField rfTeamConf = new RenderedField(RenderedBase.FieldType.typeList, "Team", string.Empty, -1, Strings.Team + ":");
        private ScheduleControl _ScheduleControl = new ScheduleControl();
        private WeeklyGamesControl _WeeklyGamesControl = new WeeklyGamesControl();
        private StandingsControl _StandingsControl = new StandingsControl();
        private PollControl _PollControl = new PollControl();
        /// <summary>
        /// MAX matches no real sport, so the first assignment of any real sport counts as a change
        /// and runs the initialization in SportMode.
        /// </summary>
        private SportsConstants.Sport _SportMode = SportsConstants.Sport.MAX;
        /// <summary>
        /// Index of the category last chosen in the combo box; -1 until the user picks one after a
        /// sport change, in which case rfView.IntFieldValue is used instead.
        /// </summary>
        private int SelCategory = -1;	// no selection
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the sport mode
        /// </summary>
        public SportsConstants.Sport SportMode
        {
            get { return _SportMode; }

            set
            {
                // Assigning the current sport again does nothing, so the user's category and team
                // choices survive repeated assignments.
                if (_SportMode != value)
                {
                    // update all controls to the new sport mode
                    _ScheduleControl.SportMode = value;
                    // The poll pane is not updated here; it receives the sport only when its
                    // category is selected.
                    _WeeklyGamesControl.SportMode = value;
                    _StandingsControl.SportMode = value;

                    _SportMode = value;

                    // initialize the controls
                    rfView.StrFieldValue = Strings.Standings;
                    // Index 2 is Standings in the list built by
                    // rcSelectors_CustomFormActivateItem, so a new sport always opens on
                    // standings.
                    rfView.IntFieldValue = 2;
                    rfTeamConf.StrFieldValue = string.Empty;
                    rfTeamConf.Hidden = true;

                    _PollControl.Visible = false;
                    _WeeklyGamesControl.Visible = false;
                    _ScheduleControl.Visible = false;
                    _StandingsControl.Visible = true;

                    // Selects the category row and focuses the strip, so the user starts on the
                    // selector after a sport change.
                    rcSelectors.SelectedNdx = 0;
                    ActiveControl = rcSelectors;

                    // Cleared so the next activation of the category combo box restores from
                    // rfView.IntFieldValue (2) rather than the previous sport's category.
                    SelCategory = -1;
                }
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public SportView()
        {
            InitializeComponent();

            rcSelectors.ShowScrollbars = false;
            // Combo boxes are filled on activation and emptied on deactivation, so these handlers
            // hold all list-loading logic.
            rcSelectors.CustomFormActivateItem += new CustomFormActivateItem(rcSelectors_CustomFormActivateItem);
            rcSelectors.CustomFormDeactivateItem += new CustomFormDeactivateItem(rcSelectors_CustomFormDeactivateItem);
            rcSelectors.CustomFormChangeFocus += new CustomFormChangeFocus(OnCustomFormChangeFocus);

            rcSelectors.AddField(rfView);
            rcSelectors.AddField(rfTeamConf);
            // Hidden until a category that needs a team or conference is picked; this also makes
            // SelectorHeight return the one-row height used below.
            rfTeamConf.Hidden = true;

            _ScheduleControl.Dock = DockStyle.Fill;
            _ScheduleControl.Visible = false;
            // Only the schedule and weekly games panes can request focus changes; standings and
            // poll raise none here.
            _ScheduleControl.CustomFormChangeFocus += new CustomFormChangeFocus(OnCustomFormChangeFocus);
            Controls.Add(_ScheduleControl);

            _StandingsControl.Dock = DockStyle.Fill;
            _StandingsControl.Visible = false;
            Controls.Add(_StandingsControl);

            _WeeklyGamesControl.Dock = DockStyle.Fill;
            _WeeklyGamesControl.Visible = false;
            _WeeklyGamesControl.CustomFormChangeFocus += new CustomFormChangeFocus(OnCustomFormChangeFocus);
            Controls.Add(_WeeklyGamesControl);

            _PollControl.Dock = DockStyle.Fill;
            _PollControl.Visible = false;
            Controls.Add(_PollControl);

            // Added last so that WinForms docks it first: it takes the top band and the Fill panes
            // share the remaining area below it.
            rcSelectors.Height = SelectorHeight;
            rcSelectors.Dock = DockStyle.Top;
            Controls.Add(rcSelectors);

            // Gives ActiveControl a non-null value, which HandleKey relies on.
            ActiveControl = rcSelectors;
        }
        #endregion

        /// <summary>
        /// Gets a sorted list of teams from the selected teams (based on city and name)
        /// </summary>
        /// <returns>List of teams sorted by city names followed by team names</returns>
        private List<string> GetSortedTeamList()
        {
            // Each ID is turned into a display string and the strings are sorted; duplicate names
            // are kept.
            List<string> TeamList = SportsSettings.GetSelectedTeamList(_SportMode);
            List<string> SortedList = new List<string>();

            foreach (string TeamID in TeamList)
            {
                Team teamDat = SportsCache.GetTeamFromID(_SportMode, TeamID);

                string TeamName = string.Empty;
                // College sports show "City Name" (for example City "Auburn" and Name "Tigers"
                // give "Auburn Tigers"); other sports show the name alone. HandleCategorySelect
                // and TeamConf_SelectedIndexChanged turn these strings back into teams with
                // GetTeam and GetTeamByName respectively, so the two formats must stay paired.
                if (_SportMode == SportsConstants.Sport.NCAAFB ||
                    _SportMode == SportsConstants.Sport.NCAABKB ||
                    _SportMode == SportsConstants.Sport.NCAAWBKB)
                    TeamName = string.Format("{0} {1}", teamDat.City, teamDat.Name);
                else
                    TeamName = teamDat.Name;

                SortedList.Add(TeamName);
            }

            // Sorts the finished display strings, so college teams are ordered by city first and
            // others by name.
            SortedList.Sort();

            return SortedList;
        }

        /// <summary>
        /// Loads the team list combo box
        /// </summary>
        /// <param name="cb">Combo box to load</param>
        private void LoadTeamList(ComboBox cb)
        {
            List<string> SortedList = GetSortedTeamList();
            // Previous items are discarded so repeated activations never accumulate duplicates.
            cb.Items.Clear();

            foreach (string sTeam in SortedList)
                cb.Items.Add(sTeam);
        }

        /// <summary>
        /// Loads the conference list combo box
        /// </summary>
        /// <param name="cb">Combo box to load</param>
        private void LoadConferenceList(ComboBox cb)
        {
            // Cleared before the null check, so a missing conference list leaves the box empty,
            // without even the "All" entry.
            cb.Items.Clear();

            List<string> selectedCollegeConferencesList = SportsSettings.GetSelectedConferenceList(_SportMode);
            if (selectedCollegeConferencesList == null) return;

            // "All" sits at index 0, which is what rfTeamConf.IntFieldValue = 0 in
            // HandleCategorySelect points at.
            cb.Items.Add(SharedStrings.All);

            foreach (string SelectedConference in selectedCollegeConferencesList)
            {
                Conference ConferenceDat = SportsCache.GetConferenceFromID(_SportMode, SelectedConference);

                if (ConferenceDat != null)
                    cb.Items.Add(ConferenceDat);
            }
        }

        /// <summary>
        /// Handles the category select event
        /// </summary>
        /// <param name="cb">Control that raised the event</param>
        private void HandleCategorySelect(ExpressComboBox cb)
        {
            // Every pane and the second row are hidden first, so only the branch for the chosen
            // index shows anything; an index outside 0-3 leaves the content area empty.
            _StandingsControl.Visible = false;
            _WeeklyGamesControl.Visible = false;
            _ScheduleControl.Visible = false;
            _PollControl.Visible = false;
            rfTeamConf.Hidden = true;

            // Remembered so rcSelectors_CustomFormActivateItem restores this category and decides
            // what the second row's combo box will contain.
            SelCategory = cb.SelectedIndex;

            // schedule selected
            if (cb.SelectedIndex == 0)
            {
                rfTeamConf.StrFieldLabel = Strings.Team + ":";
                rfTeamConf.Hidden = false;

                _ScheduleControl.SportMode = _SportMode;

                // if the schedule control doesn't currently have a valid selection, find one.
                string SelectedTeam = _ScheduleControl.SelectedTeam;
                // With no current team, the first team of the sorted list is used; its display
                // string is mapped back to a Team with the lookup that matches the format chosen
                // in GetSortedTeamList.
                if (SelectedTeam.Equals(string.Empty))
                {
                    List<string> SortedList = GetSortedTeamList();
                    if (SortedList.Count > 0)
                    {
                        Team teamDat = null;
                        if (_SportMode == SportsConstants.Sport.NCAAFB ||
                            _SportMode == SportsConstants.Sport.NCAABKB ||
                            _SportMode == SportsConstants.Sport.NCAAWBKB)
                            teamDat = SportsCache.GetTeam(_SportMode, SortedList[0]);
                        else
                            teamDat = SportsCache.GetTeamByName(_SportMode, SortedList[0]);

                        if (teamDat != null)
                            SelectedTeam = teamDat.TeamID;
                    }
                }

                // The field text is rebuilt from the Team found by ID, using IsCollegeTeam to
                // choose "City Name" or Name alone.
                Team Team = SportsCache.GetTeamById(_SportMode, SelectedTeam);
                if (Team != null)
                {
                    rfTeamConf.StrFieldValue = Team.IsCollegeTeam ? string.Format("{0} {1}", Team.City, Team.Name) : Team.Name;
                    _ScheduleControl.SelectedTeam = SelectedTeam;
                }

                _ScheduleControl.Visible = true;
            }

            // weekly games selected
            else if (cb.SelectedIndex == 1)
            {
                // Only college sports get the conference row; for other sports the second row
                // stays hidden in weekly games mode.
                if (_SportMode == SportsConstants.Sport.NCAAFB ||
                    _SportMode == SportsConstants.Sport.NCAABKB ||
                    _SportMode == SportsConstants.Sport.NCAAWBKB)
                {
                    // An empty conference on the weekly games pane means all conferences, shown as
                    // "All" and index 0, matching the "All" branch in
                    // TeamConf_SelectedIndexChanged.
                    if (!_WeeklyGamesControl.SelectedCollegeConference.Equals(string.Empty))
                        rfTeamConf.StrFieldValue = _WeeklyGamesControl.SelectedCollegeConference;
                    else
                    {
                        rfTeamConf.StrFieldValue = SharedStrings.All;
                        rfTeamConf.IntFieldValue = 0;
                    }

                    rfTeamConf.StrFieldLabel = Strings.Conference + ":";
                    rfTeamConf.Hidden = false;
                }

                _WeeklyGamesControl.SportMode = _SportMode;
                _WeeklyGamesControl.Reset();
                _WeeklyGamesControl.Visible = true;
            }

            // standings
            else if (cb.SelectedIndex == 2)
            {
                _StandingsControl.SportMode = _SportMode;
                _StandingsControl.Reset();
                _StandingsControl.Visible = true;
            }

            // poll
            else if (cb.SelectedIndex == 3)
            {
                _PollControl.SportMode = _SportMode;
                _PollControl.Reset();
                _PollControl.Visible = true;
            }

            // resize and redraw to show the team/conference selector
            rcSelectors.Height = SelectorHeight;
            rcSelectors.Invalidate();
        }

        /// <summary>
        /// Called when the team/conference selection changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TeamConf_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Raised by the second row's combo box; SelCategory decides whether its items are team
            // names or conferences.
            ExpressComboBox cb = sender as ExpressComboBox;
            // Any category other than weekly games is handled as a team choice.
            if (SelCategory != 1)	// schedule mode
            {
                if (cb.SelectedItem == null)
                    return;

                string TeamName = cb.SelectedItem.ToString();

                Team Team = null;
                // Same name-to-team mapping as in HandleCategorySelect, paired with the formats
                // produced by GetSortedTeamList.
                if (_SportMode == SportsConstants.Sport.NCAAFB ||
                    _SportMode == SportsConstants.Sport.NCAABKB ||
                    _SportMode == SportsConstants.Sport.NCAAWBKB)
                    Team = SportsCache.GetTeam(_SportMode, TeamName);
                else
                    Team = SportsCache.GetTeamByName(_SportMode, TeamName);

                if (Team != null)
                {
                    _ScheduleControl.SportMode = _SportMode;
                    _ScheduleControl.SelectedTeam = Team.TeamID;
                    _ScheduleControl.Visible = true;
                    _ScheduleControl.Invalidate();
                }
            }
            else					// weekly games mode
            {
                if (cb.SelectedItem == null)
                    return;

                string ConferenceName = cb.SelectedItem.ToString();

                // Choosing "All" stores an empty conference ID, which HandleCategorySelect later
                // shows as "All" again.
                if (ConferenceName == SharedStrings.All)
                {
                    _WeeklyGamesControl.SelectedCollegeConference = string.Empty;
                }
                else
                {
                    Conference confDat = cb.SelectedItem as Conference;
                    _WeeklyGamesControl.SelectedCollegeConference = confDat.ConferenceID;
                }

                _WeeklyGamesControl.SportMode = _SportMode;
                _WeeklyGamesControl.Visible = true;
                _WeeklyGamesControl.Invalidate();
            }

            rcSelectors.Invalidate();
        }
        #region Event handlers
        /// <summary>
        /// Handles the CustomFormActivateItem event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">CustomFormEventArgs.</param>
        private void rcSelectors_CustomFormActivateItem(object sender, CustomFormEventArgs e)
        {
            // Both selector rows are combo boxes; e.Item.Index 0 is the category row and 1 is the
            // team/conference row, in the order they were added in the constructor.
            ExpressComboBox cb = null;
            switch (e.Item.Index)
            {
                case 0: // the category selector

                    cb = (ExpressComboBox)e.EditableControl;

                    cb.Items.Clear();
                    cb.Items.Add(Strings.Schedule);
                    cb.Items.Add(Strings.WeeklyGames);
                    cb.Items.Add(Strings.Standings);

                    // Polls is offered only for college sports, so index 3 exists only for them.
                    if (_SportMode == SportsConstants.Sport.NCAABKB ||
                        _SportMode == SportsConstants.Sport.NCAAFB ||
                        _SportMode == SportsConstants.Sport.NCAAWBKB)
                    {
                        cb.Items.Add(Strings.Polls);
                    }

                    // The user's last choice wins; otherwise the field's stored index is used when
                    // it fits, for example 2 (Standings) after a sport change.
                    if (SelCategory != -1)
                        cb.SelectedIndex = SelCategory;
                    else if (rfView.IntFieldValue < cb.Items.Count)
                        cb.SelectedIndex = rfView.IntFieldValue;

                    // Attached after the initial selection is set, so restoring the index through
                    // this subscription does not rerun HandleCategorySelect.
                    cb.SelectedIndexChanged += new EventHandler(Category_SelectedIndexChanged);
                    break;

                case 1:	// team/conference selector

                    cb = (ExpressComboBox)e.EditableControl;

                    cb.Items.Clear();

                    // we're in schedule mode
                    if (SelCategory == 0)
                    {
                        LoadTeamList(cb);

                        // no teams currently selected
                        if (cb.Items.Count == 0 && _ScheduleControl.Visible)
                            _ScheduleControl.SelectedTeam = string.Empty;
                    }

                        // weekly games mode
                    else if (SelCategory == 1)
                    {
                        // Weekly games for non-college sports leave this list empty.
                        if (_SportMode == SportsConstants.Sport.NCAAFB ||
                            _SportMode == SportsConstants.Sport.NCAABKB ||
                            _SportMode == SportsConstants.Sport.NCAAWBKB)
                            LoadConferenceList(cb);
                    }

                    // The stored index is applied only if it fits the freshly loaded list.
                    if (rfTeamConf.IntFieldValue < cb.Items.Count)
                        cb.SelectedIndex = rfTeamConf.IntFieldValue;

                    cb.SelectedIndexChanged += new EventHandler(TeamConf_SelectedIndexChanged);

                    break;
            }
        }

        /// <summary>
        /// Handles the CustomFormDeactivateItem event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">CustomFormEventArgs.</param>
        private void rcSelectors_CustomFormDeactivateItem(object sender, CustomFormEventArgs e)
        {
            // Items are emptied when editing ends; the next activation reloads them from current
            // settings.
            ExpressComboBox cb = null;
            cb = (ExpressComboBox)e.EditableControl;
            cb.Items.Clear();
        }

        /// <summary>
        /// Moves the focus to the control named in the change focus request.
        /// </summary>
        /// <param name="sender">Who raised the event.</param>
        /// <param name="e">Event arguments.</param>
        private void OnCustomFormChangeFocus(object sender, CustomFormChangeFocusArgs e)
        {
            // Requests without an item are ignored.
            if (e.Item != null)
                ActiveControl = e.Item;
        }

        /// <summary>
        /// Called when the category selection changes
        /// </summary>
        /// <param name="sender">Control that raised the event</param>
        /// <param name="e">Event argument</param>
        private void Category_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Raised by the category combo box while it is being edited.
            HandleCategorySelect(sender as ExpressComboBox);
        }
        #endregion

        /// <summary>
        /// Hides the view control, ending any edit in the selectors first.
        /// </summary>
        public void SafeHide()
        {
            // An open combo box edit is closed before the view is hidden.
            if (ActiveControl == rcSelectors)
            {
                rcSelectors.EndEditMode();
            }

            this.Visible = false;
        }

        /// <summary>
        /// Reloads the data based on the favorite settings
        /// </summary>
        public void Reload()
        {
            // Each visible pane is refreshed; hidden panes are left alone until
            // HandleCategorySelect resets them.
            if (rcSelectors.Visible)
                rcSelectors.Invalidate();

            if (_PollControl.Visible)
            {
                // Setting MAX first makes the following assignment a different value from the
                // current one.
                _PollControl.SportMode = SportsConstants.Sport.MAX;
                _PollControl.SportMode = _SportMode;
                _PollControl.Invalidate();
            }

            if (_ScheduleControl.Visible)
            {
                string TeamID = _ScheduleControl.SelectedTeam;

                // Same technique as for the sport: clearing and restoring the team ID makes the
                // second assignment differ from the current value.
                _ScheduleControl.SelectedTeam = string.Empty;
                _ScheduleControl.SelectedTeam = TeamID;
                _ScheduleControl.Invalidate();
            }

            if (_StandingsControl.Visible)
            {
                _StandingsControl.SportMode = SportsConstants.Sport.MAX;
                _StandingsControl.SportMode = _SportMode;
                _StandingsControl.Invalidate();
            }

            if (_WeeklyGamesControl.Visible)
            {
                _WeeklyGamesControl.SportMode = SportsConstants.Sport.MAX;
                _WeeklyGamesControl.SportMode = _SportMode;
                _WeeklyGamesControl.Invalidate();
            }
        }

        #region ISupportTabbing Members

        /// <summary>
        /// The result is true in every case: with no active control, or whatever the child returns.
        /// </summary>
        public bool Action()
        {
            if (ActiveControl == null) return true;
            bool sucess = ActiveControl.Action();
            if (!sucess) return true;
            return sucess;
        }

        public bool HandleKey(KeyEventArgs e)
        {
            // Forwarded without a null check; the constructor always sets ActiveControl.
            return ActiveControl.HandleKey(e);
        }

        public bool LoseFocus()
        {
            if (ActiveControl == null) return true;
            if (ActiveControl == rcSelectors) rcSelectors.EndEditMode();
            return ActiveControl.LoseFocus();
        }

        /// <summary>
        /// Moves focus from the selector strip to the visible pane, checked in the order schedule,
        /// poll, standings, weekly games; returns false when none is visible.
        /// </summary>
        private bool SetActiveControl()
        {
            if (_ScheduleControl.Visible)
                ActiveControl = _ScheduleControl;
            else if (_PollControl.Visible)
                ActiveControl = _PollControl;
            else if (_StandingsControl.Visible)
                ActiveControl = _StandingsControl;
            else if (_WeeklyGamesControl.Visible)
                ActiveControl = _WeeklyGamesControl;
            else
                return false;

            return true;
        }

        /// <summary>
        /// When the child cannot move up, focus jumps from a content pane to the selector strip; on
        /// the strip itself false is returned so the caller can handle it.
        /// </summary>
        public bool MoveUp()
        {
            if (ActiveControl == null) return true;
            bool bRet = ActiveControl.MoveUp();
            if (!bRet)
            {

                if (ActiveControl == rcSelectors)
                {
                    return false;
                }
                else
                {
                    this.ActiveControl = rcSelectors;
                    return true;
                }
            }
            return bRet;
        }

        /// <summary>
        /// When the selector strip cannot move further down, focus drops into the visible content
        /// pane.
        /// </summary>
        public bool MoveDown()
        {
            if (ActiveControl == null) return true;
            bool bRet = ActiveControl.MoveDown();
            if (!bRet)
            {
                if (ActiveControl == rcSelectors)
                    return SetActiveControl();
            }

            return bRet;
        }

        /// <summary>
        /// An unhandled left move always ends on the selector strip and is reported as handled,
        /// even when the strip already had focus.
        /// </summary>
        public bool MoveLeft(bool bRocker)
        {
            if (ActiveControl == null) return true;
            bool bRet = ActiveControl.MoveLeft(bRocker);
            if (!bRet)
            {
                if (ActiveControl != rcSelectors)
                    ActiveControl = rcSelectors;

                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// Right from the selector strip enters the content pane; an unhandled right inside a pane
        /// returns false to the caller.
        /// </summary>
        public bool MoveRight(bool bRocker)
        {
            if (ActiveControl == null) return true;
            bool bRet = ActiveControl.MoveRight(bRocker);
            if (!bRet && ActiveControl == rcSelectors)
            {
                return SetActiveControl();
            }
            return bRet;
        }

        public bool SetFocus()
        {
            // Repaints the view before handing focus to the active child.
            this.Refresh();
            if (ActiveControl == null) return true;
            return ActiveControl.SetFocus();
        }

        #endregion

        /// <summary>
        /// Releases the designer container, if any, before base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.SuspendLayout();
			// 
			// SportView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.Name = "SportView";
			this.Size = new System.Drawing.Size(227, 150);
			this.ResumeLayout(false);
        }

        #endregion
    }
}
