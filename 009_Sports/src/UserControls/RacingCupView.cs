/*
 * Shows a racing series view with a category selector row on top and two list controls below, one
 * for driver standings and one for the race schedule, with at most one list visible at a time.
 * Setting NASCAR switches both list handlers between the two series and, on the first set, selects
 * the standings view. Choosing from the category combo box updates SelCategory, which drives both
 * SetView and the column headers drawn in OnPaint. Keyboard navigation goes through ActiveControl:
 * each ISupportTabbing call reaches the focused child first, and moves the child does not handle
 * shift focus between the selectors and the visible list. Picking a list row asks the parent
 * MainForm to open driver or race details.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

// Project Includes

using RalleNix;
using RalleNix.Controls;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

using RalleNix.Controls.DataEntry;

using Sports.Handler_Support;
using Sports.Data;
using Sports.Forms;

namespace Sports.UserControls
{
	#region RacingCupView
	/// <summary>
	/// Displays racing driver info.
	/// </summary>
	public class RacingCupView : System.Windows.Forms.UserControl, ISupportTabbing
	{
		/// <summary>
		///  Possible combobox categories.
		/// </summary>
		private enum CategoryTypes
		{
			/// <summary>
			/// The values double as combo box indices, matching the order in which
			/// rcSelectors_CustomFormActivateItem adds Standings and Schedule.
			/// </summary>
			STANDINGS = 0,
			SCHEDULE,
		}

		private bool		_NASCAR			= false;

		private RenderedControl  rcSelectors    = new RenderedControl();
		private RenderedField    rfView			= new RenderedField(RenderedBase.FieldType.typeList, "category", string.Empty, -1, Strings.Category + ":");

		// Support objects

		protected ISupportTabbing activeControl = null;
		/// <summary>
		/// The setter calls LoseFocus on the previous control before calling SetFocus on the new
		/// one, so the value must be non-null.
		/// </summary>
		protected ISupportTabbing ActiveControl
		{
			get { return this.activeControl; }
			set
			{
				if(this.activeControl != null)
				{
					this.activeControl.LoseFocus();
				}

				this.activeControl = value;
				this.activeControl.SetFocus();
			}
		}


		private RenderedListControl               DriverList           = new RenderedListControl();
		private Sports.Handler_Support.DriverListHandler           _DriverListHandler     = new Sports.Handler_Support.DriverListHandler();

		private RenderedListControl               ScheduleList         = new RenderedListControl();
		private Sports.Handler_Support.RacingScheduleListHandler  _ScheduleListHandler   = new Sports.Handler_Support.RacingScheduleListHandler();

		/// <summary>
		/// Stays -1 until NASCAR is first set, then holds the combo index 0 or 1. OnPaint draws
		/// schedule headers for any value other than 0.
		/// </summary>
		private int SelCategory = -1;

		private System.Drawing.Color _HeaderColor = Color.FromArgb(198, 195, 198);

		/// <summary>
		/// On the first set (SelCategory is -1), the standings view is forced and the reload branch
		/// runs even if the value equals the default false. Later sets act only when the series
		/// changes: both lists scroll back to the top, their handlers switch series, and focus
		/// returns to the selectors.
		/// </summary>
		public bool NASCAR
		{
			get { return this._NASCAR; }
			set 
			{ 
				bool bFirst = false;
				if(this.SelCategory == -1)
				{
					SelCategory = 0;
					this.rfView.StrFieldValue = Sports.Data.Strings.Standings;
					this.SetViewByCategory(CategoryTypes.STANDINGS);
					bFirst = true;
				}

				if((this._NASCAR != value) || bFirst)
				{
					this.DriverList.AutoScrollPosition = new Point(0,0);
					this._DriverListHandler.NASCAR = value;

					this.ScheduleList.AutoScrollPosition = new Point(0,0);
					this._ScheduleListHandler.NASCAR = value;

					this._NASCAR = value;
					this.ActiveControl = this.rcSelectors;
					this.Refresh();
				}
			}
		}


		/// <summary>
		/// InitializeComponent runs first, so both lists are sized from the 155 by 150 designer
		/// size: width 155 and height 150-45=105. Anchoring then tracks later resizes. The 45-pixel
		/// top offset leaves room for the 25-pixel selector row and the header text.
		/// </summary>
		public RacingCupView()
		{
			// design time
 			InitializeComponent();

			// drivers view
			this.DriverList.ListItemSelected += new ListItemSelected(this.DriverList_ListItemSelected);
			this.DriverList.CustomFormChangeFocus += new CustomFormChangeFocus(this.CustomFormChangeFocus);
			this.DriverList.Location = new Point(1,45);
			this.DriverList.Width = this.ClientRectangle.Width;
			this.DriverList.Height = this.ClientRectangle.Height-45;
			this.DriverList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.DriverList.SupportRenderedListHandler = _DriverListHandler;
			// Both lists start hidden; SetView decides which one shows.
			this.DriverList.Visible = false;

			this.Controls.Add(this.DriverList);

			// schedule view
			this.ScheduleList.ListItemSelected += new ListItemSelected(this.ScheduleList_ListItemSelected);
			this.ScheduleList.CustomFormChangeFocus += new CustomFormChangeFocus(this.CustomFormChangeFocus);
			this.ScheduleList.Location = new Point(1,45);
			this.ScheduleList.Width = this.ClientRectangle.Width;
			this.ScheduleList.Height = this.ClientRectangle.Height-45;
			this.ScheduleList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.ScheduleList.SupportRenderedListHandler = _ScheduleListHandler;
			this.ScheduleList.Visible = false;

			this.Controls.Add(this.ScheduleList);

			// add selectors
			this.rcSelectors.ShowScrollbars = false;
			this.rcSelectors.Dock = DockStyle.Top;
			this.rcSelectors.Height = 25;
			this.rcSelectors.CustomFormActivateItem += new CustomFormActivateItem(this.rcSelectors_CustomFormActivateItem);
			this.rcSelectors.CustomFormChangeFocus += new CustomFormChangeFocus(this.CustomFormChangeFocus);
			// This is the only field added to the selectors, and case 0 of the activate handler
			// treats it as the category field.
			this.rcSelectors.AddField(this.rfView);
			this.Controls.Add(this.rcSelectors);
		}

		/// <summary>
		/// The row index is used directly as an index into the cached event list for the current
		/// series. The Count check skips rows past the end. The parent must be a MainForm for the
		/// details call.
		/// </summary>
		private void ScheduleList_ListItemSelected(object sender, RenderedListEventArgs e)
		{
			if(e.SelectedIndex < 0)
				return;

			MainForm frmOwner = this.Parent as MainForm;

			if(this.NASCAR)
			{
				if(SportsCache.NASCAREvents_.Events.Count > e.SelectedIndex)
				{
					NASCAREvent evt = SportsCache.NASCAREvents_.Events[e.SelectedIndex];
					frmOwner.LoadNascarRaceDetails(evt);
				}
			}
			else
			{
				if(SportsCache.FormulaEvents_.Events.Count > e.SelectedIndex)
				{
					FormulaEvent evt = SportsCache.FormulaEvents_.Events[e.SelectedIndex];
					frmOwner.LoadFormulaRaceDetails(evt);
				}
			}
		}

		/// <summary>
		/// Rectangle.Right is X plus Width, so it grows after X is moved. Standings at width 155:
		/// Driver goes to X=32, Right becomes 187, Back is drawn at 102 and Points at 57. Schedule:
		/// Race goes to X=50, Right becomes 205, and Winner is drawn at 75.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle rc = this.ClientRectangle;
			Graphics g = e.Graphics;

			// Headers start 4 pixels below the selector row.
			rc.Y = this.rcSelectors.ClientRectangle.Bottom + 4;

			// draw column headers
			if(this.SelCategory == 0)
			{
				rc.X = 7;
				g.DrawString("#", Constants.FontBold, Constants.BlackBrush, rc);

				rc.X = 22;
				rc.X += 10;
				g.DrawString("Driver", Constants.FontBold, Constants.BlackBrush, rc);

				rc.X = rc.Right-85;
				g.DrawString("Back", Constants.FontBold, Constants.BlackBrush, rc);

				rc.X -= 45;			
				g.DrawString("Points", Constants.FontBold, Constants.BlackBrush, rc);
			}
			else
			{
				rc.X = 5;
				g.DrawString(Strings.Date, Constants.FontBold, Constants.BlackBrush, rc);

				rc.X = 40;
				rc.X += 10;
				g.DrawString(Strings.Race, Constants.FontBold, Constants.BlackBrush, rc);

				rc.X = rc.Right-130;
				g.DrawString("Winner", Constants.FontBold, Constants.BlackBrush, rc);
			}

			base.OnPaint (e);
		}

		/// <summary>
		/// This only invalidates the view; the lists repaint through their handlers.
		/// </summary>
		public void Reload()
		{
			this.DriverList.Invalidate();
			this.ScheduleList.Invalidate();
			this.Invalidate();
		}

		/// <summary>
		/// Unlike the schedule handler, this passes the row index to MainForm without a bounds
		/// check.
		/// </summary>
		private void DriverList_ListItemSelected(object sender, RenderedListEventArgs e)
		{
			if(e.SelectedIndex < 0)
				return;

			MainForm frmOwner = this.Parent as MainForm;

			if(this.NASCAR)
				frmOwner.LoadNascarDriverDetails(e.SelectedIndex);
			else
				frmOwner.LoadFormulaDriverDetails(e.SelectedIndex);
		}

		#region Selectors Handlers
		
		/// <summary>
		/// Runs when a selector field is activated for editing. It refills the combo box in
		/// CategoryTypes order, preselects the current category and subscribes to selection
		/// changes.
		/// </summary>
		private void rcSelectors_CustomFormActivateItem(object sender, CustomFormEventArgs e)
		{
			ExpressComboBox cb = null;
			switch(e.Item.Index)
			{
				case 0: // category
					cb = (ExpressComboBox)e.EditableControl;
					cb.Items.Clear();
					cb.Items.Add(Strings.Standings);
					cb.Items.Add(Strings.Schedule);
					cb.SelectedIndex = this.SelCategory;
					cb.SelectedIndexChanged += new EventHandler(this.Category_SelectedIndexChanged);
					break;
			}
		}

		/// <summary>
		/// Lets a focus change reported by the lists or the selectors move ActiveControl. A null
		/// item is ignored.
		/// </summary>
		private void CustomFormChangeFocus(object sender, CustomFormChangeFocusArgs e)
		{
			if(e.Item != null)
			{
				this.ActiveControl = e.Item;
				this.Invalidate();
			}
		}

		private void Category_SelectedIndexChanged(object sender, EventArgs e)
		{
			ExpressComboBox cb = sender as ExpressComboBox;
			this.SelCategory = cb.SelectedIndex;
			HandleCategorySelect(cb);
		}
		#endregion

		#region Category ComboBox
		/// <summary>
		/// A SelCategory other than 0 or 1 leaves the current view unchanged.
		/// </summary>
		private void HandleCategorySelect( ExpressComboBox cb )
		{
			if(this.SelCategory == (int)CategoryTypes.STANDINGS)
			{
				this.SetViewByCategory(CategoryTypes.STANDINGS);
				return;
			}
			
			if(this.SelCategory == (int)CategoryTypes.SCHEDULE)
			{
				this.SetViewByCategory(CategoryTypes.SCHEDULE);
				return;
			}
		}

		private void SetViewByCategory( CategoryTypes Category )
		{
			switch(Category)
			{
				case CategoryTypes.STANDINGS:
					this.SetView(this.DriverList);
					break;

				case CategoryTypes.SCHEDULE:
					this.SetView(this.ScheduleList);
					break;
			}
		}

		/// <summary>
		/// Hiding both lists first leaves exactly the requested one visible.
		/// </summary>
		private void SetView( System.Windows.Forms.Control vw )
		{
					this.ScheduleList.Visible = false;
					this.DriverList.Visible = false;

					// A list hidden while the view was sized can keep its constructor size.
					vw.SetBounds(1, 45, this.ClientRectangle.Width, this.ClientRectangle.Height-45);
					vw.Visible = true;

					vw.Invalidate();
					this.Invalidate();
		}
		#endregion

		/// <summary>
		/// Ends edit mode first when the selectors have focus, so an open combo edit does not stay
		/// active on a hidden view.
		/// </summary>
		public void SafeHide()
		{
			if((this.ActiveControl == this.rcSelectors))
				this.rcSelectors.EndEditMode();

			this.Visible = false;
		}

		#region ISupportTabbing Members

		/// <summary>
		/// Returns true whether or not the child handled the action, so a caller always sees it as
		/// consumed.
		/// </summary>
		public bool Action()
		{
			if(this.ActiveControl == null)
				return true;

			bool handled = this.ActiveControl.Action();
			if(!handled)
			{
				return true;
			}
			return handled;
		}
		/// <summary>
		/// There is no null check here; ActiveControl is set once NASCAR has been assigned.
		/// </summary>
		public bool HandleKey(System.Windows.Forms.KeyEventArgs e)
		{
			return this.ActiveControl.HandleKey(e);
		}
		/// <summary>
		/// When a list cannot move up further, focus jumps back to the selectors. When the
		/// selectors themselves cannot move, false is returned so the caller can react.
		/// </summary>
		public bool MoveUp()
		{
			if(this.ActiveControl == null)
				return true;

			bool handled = this.ActiveControl.MoveUp();
			if(!handled)
			{
				if(this.ActiveControl != this.rcSelectors)
				{
					this.ActiveControl = this.rcSelectors;
					handled = true;
				}
			}
			return handled;
		}
		/// <summary>
		/// When the selectors cannot move down, focus goes into the list that matches SelCategory,
		/// and the move counts as handled.
		/// </summary>
		public bool MoveDown()
		{
			if(this.ActiveControl == null)
				return true;

			bool handled = this.ActiveControl.MoveDown();
			if(!handled)
			{
				if(this.ActiveControl == this.rcSelectors)
				{
					switch(this.SelCategory)
					{
						case (int)CategoryTypes.STANDINGS:
							this.ActiveControl = this.DriverList;
							break;
						case (int)CategoryTypes.SCHEDULE:
							this.ActiveControl = this.ScheduleList;
							break;
					}

					handled = true;
				}
			}
			return handled;
		}
		/// <summary>
		/// An unhandled left move always returns true, so left presses never leave this view; from
		/// a list, it also returns focus to the selectors.
		/// </summary>
		public bool MoveLeft(bool bRocker)
		{
			if(this.ActiveControl == null)
				return true;

			bool handled = this.ActiveControl.MoveLeft(bRocker);
			if(!handled)
			{
				if(this.ActiveControl != this.rcSelectors)
				{
					this.ActiveControl = this.rcSelectors;
				}
				handled = true;
			}
			return handled;
		}
		/// <summary>
		/// Mirrors MoveDown: an unhandled right move on the selectors enters the visible list.
		/// </summary>
		public bool MoveRight(bool bRocker)
		{
			if(this.ActiveControl == null)
				return true;

			bool handled = this.ActiveControl.MoveRight(bRocker);
			if(!handled)
			{
				if(this.ActiveControl == this.rcSelectors)
				{
					switch(this.SelCategory)
					{
						case (int)CategoryTypes.STANDINGS:
							this.ActiveControl = this.DriverList;
							break;
						case (int)CategoryTypes.SCHEDULE:
							this.ActiveControl = this.ScheduleList;
							break;
					}
					handled = true;
				}
			}
			return handled;
		}
		/// <summary>
		/// Repaints the whole view before passing focus to the active child.
		/// </summary>
		public bool SetFocus()
		{
			this.Refresh();

			if(this.ActiveControl == null)
				return true;

			return this.ActiveControl.SetFocus();
		}

		/// <summary>
		/// Closes any selector edit before the child gives up focus.
		/// </summary>
		public bool LoseFocus()
		{
			if(this.ActiveControl == null)
				return true;

			if(this.ActiveControl == this.rcSelectors)
				this.rcSelectors.EndEditMode();

			return this.ActiveControl.LoseFocus();
		}
		#endregion

		#region Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Sets the 155 by 150 white, auto-scrolling default that the constructor uses when it
		/// sizes the lists.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// RacingCupView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.White;
			this.Name = "RacingCupView";
			this.Size = new System.Drawing.Size(155, 150);
			this.ResumeLayout(false);

		}
		#endregion
	}
	#endregion
}
