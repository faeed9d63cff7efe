/*
 * A settings page that shows one checklist in one of three modes, all stored through
 * SportsSettings. The modes are category visibility (SportsSettingsView), conference selection
 * (_PageNumber 0) and team selection (_PageNumber 1). For college sports, the rcSelectors combo
 * switches between the conference and team pages, and on the team page the rcConfs combo filters
 * teams by conference. Each switch calls Reload, which rebuilds the handler rows. SaveAndNavigate
 * later maps row i back to element i of items, Conferences or VisibleTeams, so each list must stay
 * in the same order as the rows. Arrow keys pass focus through rcSelectors, rcConfs, CheckList and
 * the all-teams checkbox using the ISupportTabbing methods.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Handler_Support;
using RalleNix.Controls;
using RalleNix.Controls.DataEntry;
using Sports.Data;
using Sports.Properties;

namespace Sports.UserControls
{
	public class SettingsView : UserControl, ISupportTabbing
	{
		private IContainer				components;
		private Label					lbl_Header;
		private ExpressCheckBox			cb_ConfAllTeams;
		private ExpressCheckBox			cb_WeeklyIncDetails;
		private RenderedListControl		CheckList;
		/// <summary>
		/// The child that holds the logical focus. Null means focus rests on cb_ConfAllTeams or on
		/// nothing, and Action, MoveLeft and MoveUp rely on that meaning.
		/// </summary>
		protected ISupportTabbing		activeControl;

		CheckBoxControlHandler		handler = new CheckBoxControlHandler();
		RenderedControl				rcSelectors = new RenderedControl();
		RenderedField				rfView = new RenderedField(RenderedBase.FieldType.typeList, string.Empty, string.Empty, -1, Strings.Select + ": ");
		/// <summary>
		/// Team filter used by LoadTeams. SharedStrings.All keeps every team; any other value is a
		/// ConferenceID compared with team.Conference.
		/// </summary>
		string						SelectedConference = SharedStrings.All;
		/// <summary>
		/// -1 until SportMode sets it. While it stays -1 and SportsSettingsView is false,
		/// LoadSelector loads nothing.
		/// </summary>
		int							_PageNumber = -1;
		RenderedControl				rcConfs = new RenderedControl();
		RenderedField				rfConf = new RenderedField(RenderedBase.FieldType.typeList, string.Empty, string.Empty, -1, Strings.SelectConference + ": ");
		/// <summary>
		/// items, Conferences and VisibleTeams keep the objects in row order, so a handler index
		/// can be mapped back to its object when saving.
		/// </summary>
		List<SportsItem>			items = null;
		List<Team>					Teams = null;
		List<Conference>			Conferences = null;
		List<Team>					VisibleTeams = new List<Team>();
		SportsConstants.Sport		_SportMode;
		bool						_SportsSettingsView;

		public SettingsView()
		{
			InitializeComponent();

			CheckList.SupportRenderedListHandler = handler;
			CheckList.CustomFormChangeFocus += new CustomFormChangeFocus(OnCustomFormChangeFocus);
			handler.ItemSize = 24;

			rcConfs.ShowScrollbars = false;
			rcConfs.Dock = DockStyle.Top;
			rcConfs.Height = 25;
			rcConfs.CustomFormActivateItem += new CustomFormActivateItem(rcConfs_CustomFormActivateItem);
			rcConfs.CustomFormChangeFocus += new CustomFormChangeFocus(OnCustomFormChangeFocus);
			rcConfs.AddField(rfConf);
			// Shown only on the team page, which is reached through rcSelectors for college
			// sports.
			rcConfs.Visible = false;
			Controls.Add(rcConfs);

			rcSelectors.ShowScrollbars = false;
			rcSelectors.Dock = DockStyle.Top;
			rcSelectors.Height = 25;
			rcSelectors.CustomFormActivateItem += new CustomFormActivateItem(rcSelectors_CustomFormActivateItem);
			rcSelectors.CustomFormChangeFocus += new CustomFormChangeFocus(OnCustomFormChangeFocus);
			rcSelectors.AddField(rfView);
			rcSelectors.Visible = false;
			Controls.Add(rcSelectors);

			cb_ConfAllTeams.Message = Strings.ConferenceStandingsAllTeams;
			cb_ConfAllTeams.MouseDown += new MouseEventHandler(cb_ConfAllTeams_MouseDown);
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			lbl_Header = new Label();
			cb_ConfAllTeams = new ExpressCheckBox();
			CheckList = new RenderedListControl();
			cb_WeeklyIncDetails = new ExpressCheckBox();
			SuspendLayout();

			lbl_Header.Dock = DockStyle.Top;
			lbl_Header.Font = new Font("Tahoma", 9F, FontStyle.Bold);
			lbl_Header.Location = new Point(0, 0);
			lbl_Header.Name = "lbl_Header";
			lbl_Header.Size = new Size(256, 15);
			lbl_Header.Text = "Update Full Schedules For";
			lbl_Header.TextAlign = ContentAlignment.TopCenter;

			cb_ConfAllTeams.Dock = DockStyle.Bottom;
			cb_ConfAllTeams.Location = new Point(0, 195);
			cb_ConfAllTeams.Name = "cb_ConfAllTeams";
			cb_ConfAllTeams.Size = new Size(256, 20);
			cb_ConfAllTeams.TabIndex = 2;

			CheckList.Dock = DockStyle.Fill;
			CheckList.Font = new Font("Arial", 9F, FontStyle.Regular);
			CheckList.Location = new Point(0, 15);
			CheckList.Name = "CheckList";
			CheckList.Size = new Size(256, 180);
			CheckList.TabIndex = 1;

			cb_WeeklyIncDetails.Dock = DockStyle.Bottom;
			cb_WeeklyIncDetails.Font = new Font("Arial", 9F, FontStyle.Regular);
			cb_WeeklyIncDetails.Location = new Point(0, 215);
			cb_WeeklyIncDetails.Name = "cb_WeeklyIncDetails";
			cb_WeeklyIncDetails.Size = new Size(256, 21);
			cb_WeeklyIncDetails.TabIndex = 3;

			AutoScaleDimensions = new SizeF(96F, 96F);
			AutoScaleMode = AutoScaleMode.Dpi;
			BackColor = Color.White;
			Controls.Add(CheckList);
			Controls.Add(cb_ConfAllTeams);
			Controls.Add(cb_WeeklyIncDetails);
			Controls.Add(lbl_Header);
			Name = "SettingsView";
			Size = new Size(256, 236);
			ResumeLayout(false);
		}

		/// <summary>
		/// Hides Control.ActiveControl. The setter first calls LoseFocus on the old child, then
		/// SetFocus on the new one, so two children never hold focus at the same time; assigning
		/// null only drops focus.
		/// </summary>
		protected new ISupportTabbing ActiveControl
		{
			get
			{
				return activeControl;
			}
			set
			{
				if(activeControl != null)
				{
					activeControl.LoseFocus();
					activeControl = null;
				}
				if(value != null)
				{
					activeControl = value;
					activeControl.SetFocus();
				}
			}
		}

		/// <summary>
		/// Toggles the checkbox by hand and clears the child focus, so keyboard focus and the mouse
		/// agree.
		/// </summary>
		void cb_ConfAllTeams_MouseDown(object sender, MouseEventArgs e)
		{
			ActiveControl = null;
			cb_ConfAllTeams.Checked = !cb_ConfAllTeams.Checked;
			cb_ConfAllTeams.Focus();
		}

		void rcConfs_CustomFormActivateItem(object sender, CustomFormEventArgs e)
		{
			// The combo is filled with "All" at index 0 and then the conferences, so a selected
			// index k > 0 is conference k-1 of the list.
			switch(e.Item.Index)
			{
				case 0:
					ExpressComboBox combo = (ExpressComboBox)e.EditableControl;
					combo.Items.Clear();
					combo.Items.Add(SharedStrings.All);
					List<Conference> list = SportsCache.GetConferenceList(_SportMode);

					if(list != null)
					{
						foreach(Conference conf in list)
							combo.Items.Add(conf);
						combo.SelectedIndexChanged += new EventHandler(Conference_SelectedIndexChanged);
					}
					break;
			}
		}

		void Conference_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboBox cb = sender as ComboBox;

			// Index 0 is the "All" entry added first; any other index holds a Conference object.
			if(cb.SelectedIndex == 0)
				SelectedConference = SharedStrings.All;
			else
				SelectedConference = (cb.SelectedItem as Conference).ConferenceID;

			Reload();
		}

		void OnCustomFormChangeFocus(object sender, CustomFormChangeFocusArgs e)
		{
			// Only a non-null item moves focus.
			if(e.Item != null)
			{
				// Nothing active means the checkbox held focus, so its highlight is removed before
				// a child takes over.
				if(ActiveControl == null)
					cb_ConfAllTeams.KillFocus();
				ActiveControl = e.Item;
				// All four areas are redrawn because both the old and the new focus highlight can
				// be in any of them.
				cb_ConfAllTeams.Invalidate();
				CheckList.Invalidate();
				rcSelectors.Invalidate();
				rcConfs.Invalidate();
			}
		}

		void rcSelectors_CustomFormActivateItem(object sender, CustomFormEventArgs e)
		{
			switch(e.Item.Index)
			{
				case 0:
					ExpressComboBox combo = (ExpressComboBox)e.EditableControl;
					combo.Items.Clear();
					combo.Items.Add(Strings.ManageConferences);
					combo.Items.Add(Strings.ManageTeams);
					combo.SelectedIndexChanged += new EventHandler(rcSelectors_SelectedIndexChanged);
					break;
			}
		}

		void rcSelectors_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboBox cb = sender as ComboBox;

			// The conference page hides the filter and both checkboxes. The team page shows the
			// filter and the all-teams checkbox but keeps the weekly checkbox hidden.
			if(cb.SelectedIndex == 0)
			{
				_PageNumber = 0;
				cb_ConfAllTeams.Visible = cb_WeeklyIncDetails.Visible = rcConfs.Visible = false;
				lbl_Header.Visible = CheckList.Visible = true;
			}
			else if(cb.SelectedIndex == 1)
			{
				_PageNumber = 1;
				lbl_Header.Visible = rcConfs.Visible = CheckList.Visible = cb_ConfAllTeams.Visible = true;
				cb_WeeklyIncDetails.Visible = false;
			}
			Reload();
		}

		private void LoadSelector()
		{
			// The category view takes precedence over the page number.
			if (_SportsSettingsView)
				LoadChannels();
			else if (_PageNumber == 0)
				LoadConferences();
			else if (_PageNumber == 1)
				LoadTeams();
		}   

		private void LoadChannels()
		{
			handler.RemoveAllItems();
			items = SportsSettings.GetAllItems();

			int index;
			foreach(SportsItem item in items)
			{
				index = handler.AddString(item.DisplayName);
				handler.SetItemChecked(index, item.Visible);
			}
			
			cb_ConfAllTeams.Visible = cb_WeeklyIncDetails.Visible = false;
			CheckList.Height = ClientRectangle.Height - 40;
			CheckList.Invalidate();
			lbl_Header.Text = Strings.DisplayFollowingCategories;
		}

		private void LoadConferences()
		{
			handler.RemoveAllItems();
			Conferences = SportsCache.GetConferenceList(_SportMode);

			int index;
			foreach(Conference item in Conferences)
			{
				index = handler.AddString(item.ConferenceName);
				handler.SetItemChecked(index, SportsSettings.IsConferenceSelected(item, _SportMode));
			}

			CheckList.Height = ClientRectangle.Height - 40;
			CheckList.Invalidate();
			cb_ConfAllTeams.Visible = cb_WeeklyIncDetails.Visible = false;
			lbl_Header.Text = Strings.UpdateStandingsFor;
		}

		private void LoadTeams()
		{
			handler.RemoveAllItems();
			VisibleTeams.Clear();
			Teams = SportsCache.GetTeamList(_SportMode);

			int index;
			string teamid = string.Empty;
			foreach (Team team in Teams)
			{
				// A team passes the filter either when no conference is selected or when its
				// Conference matches.
				if (SelectedConference == SharedStrings.All || SelectedConference == team.Conference)
				{
					// teamid holds the previous team's ID, so only adjacent entries with the same
					// ID collapse into one row. For example, IDs A, A, B give two rows, while A,
					// B, A give three.
					if(!teamid.Equals(team.TeamID))
					{
						index = handler.AddString(team.City + "  " + team.Name);
						handler.SetItemChecked(index, SportsSettings.IsTeamSelected(team, _SportMode));
						// VisibleTeams gets exactly one entry per row, which keeps row i equal to
						// VisibleTeams[i].
						VisibleTeams.Add(team);
					}
					teamid = team.TeamID;
				}
			}
			// 20 pixels less list height than the other pages, which also show no checkbox.
			CheckList.Height = ClientRectangle.Height - 60;
			CheckList.Invalidate();
			// The per-sport setting arrays are indexed by the enum's integer value.
			cb_ConfAllTeams.Checked = SportsSettings.ConfAllTeams[(int)_SportMode];
			cb_WeeklyIncDetails.Checked = SportsSettings.WeeklyIncDetails[(int)_SportMode];
			cb_ConfAllTeams.Visible = true;
			cb_WeeklyIncDetails.Visible = false;
			lbl_Header.Text = Strings.UpdateFullSchedulesFor;

			// Only the listed sports change the message; any other mode keeps the previous text.
			switch (_SportMode)
			{
				case SportsConstants.Sport.MLB:
				case SportsConstants.Sport.NHL:
				case SportsConstants.Sport.NBA:
				case SportsConstants.Sport.NFL:
					cb_ConfAllTeams.Message = Strings.DivisionStandingsFor;
					break;
				case SportsConstants.Sport.NCAAF:
				case SportsConstants.Sport.NCAAB:
				case SportsConstants.Sport.NCAAW:
					cb_ConfAllTeams.Message = Strings.ConferenceStandingsFor;
					break;
			}
		}

		/// <summary>
		/// Writes the checked state back for whichever mode is showing and always returns true.
		/// </summary>
		public bool SaveAndNavigate()
		{
			if (_SportsSettingsView)
			{
				// LoadChannels added rows in the order of items, so row i matches items[i].
				for (short i = 0; i < items.Count; i++)
				{
					SportsItem item = items[i];
					item.Visible = handler.IsChecked(i);
				}
			}
			else if (_PageNumber == 0)
			{
				// The sport's stored conference list is cleared, and only the checked rows are
				// added back.
				SportsSettings.GetSelectedConferenceList(_SportMode).Clear();

				for (short i = 0; i < handler.GetNumItems(); ++i)
				{
					if (handler.IsChecked(i))
						SetConferenceSelected(Conferences[i]);
				}
			}
			else if (_PageNumber == 1)
			{
				// The listed teams are removed from the stored team list and the checked rows added
				// back. Teams hidden by the conference filter are not rows and stay as they were.
				foreach (Team t in VisibleTeams)
					SportsSettings.GetSelectedTeamList(_SportMode).Remove(t.TeamID);

				for (short i = 0; i < handler.GetNumItems(); ++i)
				{
					if (handler.IsChecked(i))
						SetTeamSelected(VisibleTeams[i]);
				}

				// Both flags are written back, including the weekly flag that stays hidden, so the
				// value read in LoadTeams is kept.
				SportsSettings.WeeklyIncDetails[(int)_SportMode] = cb_WeeklyIncDetails.Checked;
				SportsSettings.ConfAllTeams[(int)_SportMode] = cb_ConfAllTeams.Checked;
			}

			return true;
		}

		/// <summary>
		/// Rebuilds the rows for the current mode and repaints the list.
		/// </summary>
		public void Reload()
		{
			LoadSelector();
			CheckList.Refresh();
		}

		/// <summary>
		/// Handles only the college sports; for any other mode the call has no effect.
		/// </summary>
		private void SetConferenceSelected(Conference c)
		{
			switch (_SportMode)
			{
				case SportsConstants.Sport.NCAAB:
					SportsSettings.SelectNCAABConference(c.ConferenceID);
					break;
				case SportsConstants.Sport.NCAAF:
					SportsSettings.SelectNCAAFConference(c.ConferenceID);
					break;
				case SportsConstants.Sport.NCAAW:
					SportsSettings.SelectNCAAWConference(c.ConferenceID);
					break;
			}
		}

		/// <summary>
		/// Dispatches to the per-sport store by TeamID; a mode with no case stores nothing.
		/// </summary>
		private void SetTeamSelected(Team t)
		{
			switch(_SportMode)
			{
				case SportsConstants.Sport.MLB:
					SportsSettings.SelectMLBTeam(t.TeamID);
					break;
				case SportsConstants.Sport.NBA:
					SportsSettings.SelectNBATeam(t.TeamID);
					break;
				case SportsConstants.Sport.NCAAB:
					SportsSettings.SelectNCAABTeam(t.TeamID);
					break;
				case SportsConstants.Sport.NCAAF:
					SportsSettings.SelectNCAAFTeam(t.TeamID);
					break;
				case SportsConstants.Sport.NCAAW:
					SportsSettings.SelectNCAAWTeam(t.TeamID);
					break;
				case SportsConstants.Sport.NFL:
					SportsSettings.SelectNFLTeam(t.TeamID);
					break;
				case SportsConstants.Sport.NHL:
					SportsSettings.SelectNHLTeam(t.TeamID);
					break;
			}
		}

		/// <summary>
		/// Passes the action to the focused child. If no child is active, the checkbox has focus
		/// and is toggled.
		/// </summary>
		public bool Action()
		{
			if(ActiveControl != null)
				return ActiveControl.Action();
			else
				cb_ConfAllTeams.Checked = !cb_ConfAllTeams.Checked;
			return true;
		}

		public bool HandleKey(KeyEventArgs e)
		{
			return ActiveControl != null && ActiveControl.HandleKey(e);
		}

		/// <summary>
		/// The child first tries to move inside itself. Only when it returns false does focus
		/// advance, in the order rcSelectors, rcConfs (team page only), CheckList, then the
		/// checkbox when it is visible. From the checkbox it returns false, so the caller can move
		/// on.
		/// </summary>
		public bool MoveDown()
		{
			bool bRet = false;

			if(ActiveControl != null)
			{
				bRet = ActiveControl.MoveDown();

				if(!bRet)
				{
					if(ActiveControl == rcSelectors)
					{
						if(_PageNumber == 1)
						{
							ActiveControl = rcConfs;
							bRet = true;
						}
						else
						{
							ActiveControl = CheckList;
							bRet = true;
						}
					}
					else if(ActiveControl == rcConfs)
					{
						ActiveControl = CheckList;
						bRet = true;
					}
					else if(ActiveControl == CheckList && cb_ConfAllTeams.Visible)
					{
						ActiveControl = null;
						cb_ConfAllTeams.Focus();
						bRet = true;
					}
				}
			}
			return bRet;
		}

		/// <summary>
		/// Steps backwards toward the selectors. From CheckList it goes back only for college
		/// sports, the only modes that show the combos. From the checkbox (null) it returns to
		/// CheckList.
		/// </summary>
		public bool MoveLeft(bool bRocker)
		{
			bool bRet = false;

			if(ActiveControl != null)
			{
				bRet = ActiveControl.MoveLeft(bRocker);

				if(!bRet)
				{
					if(ActiveControl == rcConfs)
					{
						ActiveControl = rcSelectors;
						bRet = true;
					}
					else if(ActiveControl == CheckList && 
							(_SportMode == SportsConstants.Sport.NCAAB ||
							 _SportMode == SportsConstants.Sport.NCAAF ||
							 _SportMode == SportsConstants.Sport.NCAAW))
					{
						if(_PageNumber == 1)
							ActiveControl = rcConfs;
						else
							ActiveControl = rcSelectors;
						bRet = true;
					}
				}
			}
			else
			{
				cb_ConfAllTeams.KillFocus();
				ActiveControl = CheckList;
				bRet = true;
			}
			return bRet;
		}

		/// <summary>
		/// Like MoveDown, but it tests rcConfs.Visible instead of _PageNumber. With no active child
		/// it returns false.
		/// </summary>
		public bool MoveRight(bool bRocker)
		{
			bool bRet = false;

			if(ActiveControl != null)
			{
				bRet = ActiveControl.MoveRight(bRocker);

				if(!bRet)
				{
					if(ActiveControl == rcSelectors)
					{
						if(rcConfs.Visible)
							ActiveControl = rcConfs;
						else
							ActiveControl = CheckList;
						bRet = true;
					}
					else if(ActiveControl == rcConfs)
					{
						ActiveControl = CheckList;
						bRet = true;
					}
					else if(ActiveControl == CheckList && cb_ConfAllTeams.Visible)
					{
						ActiveControl = null;
						cb_ConfAllTeams.Focus();
						bRet = true;
					}
				}
			}
			return bRet;
		}

		/// <summary>
		/// Mirrors MoveLeft: the child moves first, then focus goes back toward the combos, and
		/// from the checkbox it returns to CheckList.
		/// </summary>
		public bool MoveUp()
		{
			bool bRet = false;

			if(ActiveControl != null)
			{
				bRet = ActiveControl.MoveUp();

				if(!bRet)
				{
					if(ActiveControl == rcConfs)
					{
						ActiveControl = rcSelectors;
						bRet = true;
					}
					else if(ActiveControl == CheckList && 
							(_SportMode == SportsConstants.Sport.NCAAB || 
							_SportMode == SportsConstants.Sport.NCAAF || 
							_SportMode == SportsConstants.Sport.NCAAW))
					{
						if(_PageNumber == 1)
						{
							ActiveControl = rcConfs;
							bRet = true;
						}
						else
						{
							ActiveControl = rcSelectors;
							bRet = true;
						}
					}
				}
			}
			else
			{
				cb_ConfAllTeams.KillFocus();
				ActiveControl = CheckList;
				bRet = true;
			}
			return bRet;
		}

		/// <summary>
		/// Keeps an existing active child. Otherwise college sports start on the page selector and
		/// every other mode starts on the list.
		/// </summary>
		public bool SetFocus()
		{
			if(ActiveControl == null)
			{
				if(_SportMode == SportsConstants.Sport.NCAAB ||
				   _SportMode == SportsConstants.Sport.NCAAW ||
				   _SportMode == SportsConstants.Sport.NCAAF)
					ActiveControl = rcSelectors;
				else
					ActiveControl = CheckList;
			}
			return true;
		}

		/// <summary>
		/// Drops focus from every child and from the checkbox; returns false.
		/// </summary>
		public bool LoseFocus()
		{
			ActiveControl = null;
			cb_ConfAllTeams.KillFocus();
			return false;
		}

		#region Properties

		/// <summary>
		/// Setting the mode resets the conference filter and chooses the page, but it loads no
		/// rows; loading happens through SportsSettingsView or Reload.
		/// </summary>
		public SportsConstants.Sport SportMode
		{
			set
			{
				_SportMode = value;
				SelectedConference = SharedStrings.All;

				if(_SportMode == SportsConstants.Sport.NCAAB ||
				   _SportMode == SportsConstants.Sport.NCAAW ||
				   _SportMode == SportsConstants.Sport.NCAAF)
				{
					_PageNumber = 0;
					rcSelectors.EndEditMode();
					rfView.StrFieldValue = Strings.ManageConferences;
					rcSelectors.Visible = true;
					rcConfs.EndEditMode();
					rcConfs.Visible = false;
					rfConf.StrFieldValue = SharedStrings.All;
					ActiveControl = rcSelectors;
				}
				else
				{
					// SportsSettings mode keeps the current page number; other non-college sports
					// go to the team page.
					if(_SportMode != SportsConstants.Sport.SportsSettings)
						_PageNumber = 1;
					rcSelectors.Visible = rcConfs.Visible = false;
					lbl_Header.Visible = CheckList.Visible = true;
					ActiveControl = CheckList;
				}
			}
			get
			{
				return _SportMode;
			}
		}

		/// <summary>
		/// Setting this loads the rows right away using the current SportMode and page, so
		/// SportMode should be set first.
		/// </summary>
		public bool SportsSettingsView
		{
			set
			{
				_SportsSettingsView = value;
				LoadSelector();
				Refresh();
			}
			get
			{
				return _SportsSettingsView;
			}
		}

		#endregion
	}
}
