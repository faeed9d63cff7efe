/*
 * Shows the results of a dictionary lookup in one of three stacked views: a dictionary definition,
 * a thesaurus definition and a scrollable word index. A three-item selector at the top switches
 * between them. LoadData reads the current search from DictionarySettings, records history, fills
 * both definition controls and rebuilds the index list, which has a Previous row and a Next row
 * around the neighbouring words. SetViewType is where one view is shown, the host form's menu and
 * command bar are rebuilt, the selector is synced and focus moves; it relies on MainForm already
 * being set. Picking an index row walks up to the host form and asks it to search for that entry's
 * ID.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;

namespace Answers.Controls
{
	/// <summary>
	/// Summary description for DictionaryDetailControl.
	/// </summary>
	public class DictionaryDetailControl : System.Windows.Forms.UserControl, RalleNix.Interfaces.ISupportTabbing
	{
		#region private Fields
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Panel panel1;
		private RalleNix.Controls.RenderedListControl rlDictionaryIndex;
		private Answers.Controls.DictionaryDefinitionControl ddcDictionary;
		private Answers.Controls.DictionaryDefinitionControl ddcThesaurus;
		public RalleNix.Controls.SimpleSelector simpleSelector;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		#endregion

		#region protected Fields
		/// <summary>
		/// The child that currently receives arrow keys and Action; null until the first view or
		/// focus change assigns it.
		/// </summary>
		protected RalleNix.Interfaces.ISupportTabbing	activeControl;
		/// <summary>
		/// MainForm - prop-backed
		/// </summary>
		protected Answers.Forms.MainForm	_mainForm;
		#endregion

		#region public Properties
		/// <summary>
		/// Declared with the same name as the inherited ContainerControl member, so inside this
		/// class it hides the base property. Setting it first calls LoseFocus on the previous
		/// child, if any, then SetFocus on the new one.
		/// </summary>
		protected RalleNix.Interfaces.ISupportTabbing ActiveControl
		{
			get { return activeControl; }
			set 
			{ 
				if( activeControl != null )
					activeControl.LoseFocus();
				activeControl = value;
				activeControl.SetFocus();
			}
		}

		/// <summary>
		/// MainForm
		/// </summary>
		public Answers.Forms.MainForm MainForm
		{
			get { return _mainForm; }
			// Assigning the form also switches to the dictionary view, because SetViewType needs
			// MainForm's menus and command bar; every path that changes the view depends on this
			// being set first.
			set { _mainForm = value; SetViewType(ViewTypes.Dictionary); }
		}
		#endregion

		#region Constructor
		public DictionaryDetailControl()
		{
			InitializeComponent();
			// All three views fill the same panel, so only their Visible flags decide which one
			// shows; each starts hidden until SetViewType picks one.
			ddcDictionary.Dock = DockStyle.Fill;
			ddcThesaurus.Dock = DockStyle.Fill;
			rlDictionaryIndex.Dock = DockStyle.Fill;
			ddcDictionary.Visible = false;
			ddcThesaurus.Visible = false;
			rlDictionaryIndex.Visible = false;
			// The handler field initializer has already run before this constructor body, so the
			// list gets a non-null data source here.
			rlDictionaryIndex.SupportRenderedListHandler = handler;
			rlDictionaryIndex.ListItemSelected +=new RalleNix.Controls.ListItemSelected(rlDictionaryIndex_ListItemSelected);

			// The order these items are added must match the 0, 1 and 2 cases in
			// simpleSelector_SelectorIndexChanged.
			simpleSelector.Items.Add(RalleNix.Data.SharedStrings.Dictionary);
			simpleSelector.Items.Add(Answers.Data.Strings.Thesaurus);
			simpleSelector.Items.Add(Answers.Data.Strings.Index);
			simpleSelector.SelectorIndexChanged += new RalleNix.Controls.SelectorIndexChanged(simpleSelector_SelectorIndexChanged);
		}
		#endregion

		#region Events
		private void rlDictionaryIndex_ListItemSelected(object sender, RalleNix.Controls.RenderedListEventArgs e)
		{
			// double-check
			Answers.Data.DictionaryIndexEntry	item = null;
			// The Previous and Next rows hold strings, not entries, so they resolve to the entry
			// beside them: the last entry before Next or the first after Previous. Setting
			// SkipAddHistory makes the next LoadData skip history and reopen the index view. With
			// only these two rows (Previous at 0, Next at 1), choosing Next looks at row 0, the
			// cast yields null, and nothing happens.
			if( e.SelectedIndex == ndxNext  )
			{
				SkipAddHistory = true;
				item = handler.Items[ndxNext-1] as Answers.Data.DictionaryIndexEntry;
			} 
			else if( e.SelectedIndex == ndxPrevious ) 
			{
				SkipAddHistory = true;
				item = handler.Items[ndxPrevious+1] as Answers.Data.DictionaryIndexEntry;
			} 
			else
			{
				item = handler.GetSelectedItem() as Answers.Data.DictionaryIndexEntry;
			}

			if( item != null )
			{
				// Walks up the parent chain until a MainForm is found; if none is found, parent
				// ends up null and the selection is ignored.
				System.Windows.Forms.Control parent = this.Parent;
				Answers.Forms.MainForm mLookup = parent as Answers.Forms.MainForm;
				while( parent != null && mLookup == null )
				{
					parent	= parent.Parent;
					mLookup = parent as Answers.Forms.MainForm;
				}
				// Call the Main Menu item search function
				if( parent != null )
				{
					Answers.Data.DictionarySettings.SearchWord = item.Word;
					mLookup.SearchDictionaryItem( item.ID );
				}
			}
		}

        /// <summary>
        /// Moves the selector and calls the change handler directly so the shown view follows the
        /// new index.
        /// </summary>
        public void SetIndex(int index)
        {
            simpleSelector.Index = index;
            simpleSelector.Invalidate();
            simpleSelector_SelectorIndexChanged(this, index);
        }

		private void simpleSelector_SelectorIndexChanged(object sender, int newIndex)
		{
			// Indexes other than 0, 1 and 2 leave the view unchanged.
			switch( newIndex )
			{
				case 0:
					SetViewType( ViewTypes.Dictionary );
					break;
				case 1:
					SetViewType( ViewTypes.Thesaurus );
					break;
				case 2:
					SetViewType( ViewTypes.Index );
					break;
			}
		}

		private void DictionaryDetailControl_GotFocus(object sender, System.EventArgs e)
		{
			labelTitle.Text = Answers.Data.Strings.ResultsFor + Answers.Data.DictionarySettings.SearchWord;
		}
		#endregion

		#region public Methods
		public void LoadData()
		{
			labelTitle.Text = Answers.Data.Strings.ResultsFor + Answers.Data.DictionarySettings.SearchWord;

			// History is recorded only for a fresh search that found a dictionary word, not for
			// paging through the index with Previous or Next.
			if( !SkipAddHistory && Answers.Data.DictionarySettings.NOADWord.ID != -1 )
			{
				Answers.Data.HistoryItem	item = new Answers.Data.HistoryItem();
				item.LoadFromSettings();
				Answers.Data.History.Add( item );
			}

			ddcDictionary.SetDefinition(Answers.Data.DictionarySettings.NOADWord.Definition, false);
			ddcThesaurus.SetDefinition(Answers.Data.DictionarySettings.AWTWord.Definition, true);

			// Example: 3 words before, a found word, and 2 after give rows 0 Previous, 1–3 before,
			// 4 found word, 5–6 after, 7 Next, so ndxPrevious is 0, ndxNOADWord is 4 and ndxNext
			// is 7.
			handler.Items.Clear();
			int		nextIndex = 0;
			// set this
			ndxPrevious = nextIndex;
			// because it is shifted on add
			handler.Items.Add( "<< " + Answers.Data.Strings.Previous20 + " >>");
			foreach( Answers.Data.DictionaryIndexEntry entry in Answers.Data.DictionarySettings.ItemsBefore )
			{
				nextIndex ++;
				handler.Items.Add(entry);
			}
			// ndxNOADWord is only assigned when a dictionary word was found.
			if( Answers.Data.DictionarySettings.NOADWord.ID != -1 )
			{
				nextIndex ++;
				ndxNOADWord = nextIndex;
				handler.Items.Add(Answers.Data.DictionarySettings.NOADWord);
			}
			foreach( Answers.Data.DictionaryIndexEntry entry in Answers.Data.DictionarySettings.ItemsAfter )
			{
				nextIndex ++;
				handler.Items.Add(entry);
			}
			nextIndex ++;
			ndxNext = nextIndex;
			handler.Items.Add( "<< " + Answers.Data.Strings.Next20 + " >>");

			// Selects the row right after the earlier words: the found word, or the first later
			// word when none was found (ItemsBefore count 3 gives row 4).
			handler.Index = Answers.Data.DictionarySettings.ItemsBefore.Count + 1;

			// Paging, or a search with no dictionary word, opens the index; otherwise the
			// definition is shown.
			if (SkipAddHistory ||
				Answers.Data.DictionarySettings.NOADWord.ID == -1)
				SetViewType(ViewTypes.Index);
			else
				SetViewType(ViewTypes.Dictionary);

			// Reset so that only the one load after a Previous or Next choice is affected.
			SkipAddHistory	= false;
		}

		/// <summary>
		/// Row positions in handler.Items of the Previous row, Next row and found word; -1 until
		/// LoadData runs.
		/// </summary>
		public int ndxPrevious = -1;
		public int ndxNext = -1;
		public int ndxNOADWord = -1;
		public bool	SkipAddHistory		= false;
		public enum ViewTypes
		{
			Dictionary,
			Thesaurus,
			Index
		}
		public ViewTypes ViewType = ViewTypes.Dictionary;
		/// <summary>
		/// Backing list for rlDictionaryIndex; it holds the Previous and Next strings alongside the
		/// index entries.
		/// </summary>
		public RalleNix.Handler_Support.DefaultListHandler handler = new RalleNix.Handler_Support.DefaultListHandler();

		/// <summary>
		/// Gives focus back to the current view without rebuilding the menus, used when leaving the
		/// selector.
		/// </summary>
		private void SetViewFromViewType()
		{
			switch (ViewType)
			{
				case ViewTypes.Dictionary:
					ActiveControl = ddcDictionary;
					break;
				case ViewTypes.Thesaurus:
					ActiveControl = ddcThesaurus;
					break;
				case ViewTypes.Index:
					ActiveControl = rlDictionaryIndex;
					break;
			}
		}
		private void SetViewType(ViewTypes type)
		{
			// Every view and the command bar are hidden and the bar's items cleared first, so the
			// case below only has to show and fill what its view needs.
			ddcDictionary.Visible = false;
			ddcThesaurus.Visible = false;
			rlDictionaryIndex.Visible = false;
			MainForm.CommandBar.Visible = false;
			MainForm.CommandBar.CmdBarItems.Clear();

			switch (type)
			{
				case ViewTypes.Dictionary:
					MainForm.Menu = MainForm.mainMenuDictionaryResultsDefinition;
					MainForm.CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem(RalleNix.Data.SharedStrings.Back, (int)Answers.Forms.MainForm.MenuCommands.BrowserBack));
					MainForm.CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem(RalleNix.Data.SharedStrings.PageOne, (int)Answers.Forms.MainForm.MenuCommands.BrowserHome));
					MainForm.CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem(Answers.Data.Strings.Pronounce, (int)Answers.Forms.MainForm.MenuCommands.Pronounce));
					MainForm.CommandBar.Visible = RalleNix.Data.ExpressSettings.ShowToolbar;
					// The selector index is set directly rather than through SetIndex, so this
					// does not re-enter SetViewType; Invalidate repaints the new highlight.
					if (simpleSelector.Index != 0)
					{
						simpleSelector.Index = 0;
						simpleSelector.Invalidate();
					}
					ActiveControl = ddcDictionary;
					ddcDictionary.Visible = true;
					break;
				case ViewTypes.Thesaurus:
					MainForm.Menu = MainForm.mainMenuDictionaryResultsThesaurus;
					MainForm.CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem(RalleNix.Data.SharedStrings.Back, (int)Answers.Forms.MainForm.MenuCommands.BrowserBack));
					MainForm.CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem(RalleNix.Data.SharedStrings.PageOne, (int)Answers.Forms.MainForm.MenuCommands.BrowserHome));
					MainForm.CommandBar.Visible = RalleNix.Data.ExpressSettings.ShowToolbar;
					if (simpleSelector.Index != 1)
					{
						simpleSelector.Index = 1;
						simpleSelector.Invalidate();
					}
					ActiveControl = ddcThesaurus;
					ddcThesaurus.Visible = true;
					break;
				case ViewTypes.Index:
					MainForm.Menu = MainForm.mainMenuDictionaryResultsIndex;
					MainForm.CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem(RalleNix.Data.SharedStrings.Back, (int)Answers.Forms.MainForm.MenuCommands.BrowserBack));
					MainForm.CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem(RalleNix.Data.SharedStrings.Search, (int)Answers.Forms.MainForm.MenuCommands.Search));
					MainForm.CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem(RalleNix.Data.SharedStrings.PageOne, (int)Answers.Forms.MainForm.MenuCommands.BrowserHome));
					MainForm.CommandBar.Visible = RalleNix.Data.ExpressSettings.ShowToolbar;
					if (simpleSelector.Index != 2)
					{
						simpleSelector.Index = 2;
						simpleSelector.Invalidate();
					}
					// Scrolls so the selected row is in view, at the top; with row size 20 and
					// index 4 this gives 80.
					int y = (handler.Index * handler.GetItemSize());
					rlDictionaryIndex.AutoScrollPosition = new System.Drawing.Point(rlDictionaryIndex.AutoScrollPosition.X, y);
					ActiveControl = rlDictionaryIndex;
					rlDictionaryIndex.Visible = true;
					break;
			}
			// Recorded last so SetViewFromViewType later returns to this view.
			ViewType = type;
		}
		#endregion

		#region ISupportTabbing Members

		public bool MoveDown()
		{
			// Down and Right let the active child move first; at its edge, focus leaves the
			// selector for the current view. If a view child cannot move, false goes to the
			// caller.
			if (!ActiveControl.MoveDown())
			{
				if (ActiveControl == simpleSelector)
				{
					SetViewFromViewType();
				}
				else
					return false;
			}
			return true;
		}

		public bool MoveUp()
		{
			// Up and Left move focus from a view child to the selector at its edge; if the
			// selector itself cannot move, false goes to the caller.
			if (!ActiveControl.MoveUp())
			{
				if (ActiveControl != simpleSelector)
				{
					ActiveControl = simpleSelector;
				}
				else
					return false;
			}
			return true;
		}

		public bool MoveLeft(bool bRocker)
		{
			if (!ActiveControl.MoveLeft(bRocker))
			{
				if (ActiveControl != simpleSelector)
				{
					ActiveControl = simpleSelector;
				}
				else
					return false;
			}
			return true;
		}
		public bool MoveRight(bool bRocker)
		{
			if (!ActiveControl.MoveRight(bRocker))
			{
				if (ActiveControl == simpleSelector)
				{
					SetViewFromViewType();
				}
				else 
					return false;
			}
			return true;
		}

		public bool Action()
		{
			return ActiveControl.Action();
		}

		/// <summary>
		/// Accepts focus without doing anything; the child focus is handled through ActiveControl.
		/// </summary>
		public bool SetFocus()
		{
			return true;
		}

		public bool LoseFocus()
		{
			return false;
		}
		public bool HandleKey(KeyEventArgs e)
		{
			return false;
		}
		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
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
            this.labelTitle = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rlDictionaryIndex = new RalleNix.Controls.RenderedListControl();
            this.ddcDictionary = new Answers.Controls.DictionaryDefinitionControl();
            this.ddcThesaurus = new Answers.Controls.DictionaryDefinitionControl();
            this.simpleSelector = new RalleNix.Controls.SimpleSelector();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelTitle.Location = new System.Drawing.Point(0, 0);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(201, 17);
            this.labelTitle.Text = "label1";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rlDictionaryIndex);
            this.panel1.Controls.Add(this.ddcDictionary);
            this.panel1.Controls.Add(this.ddcThesaurus);
            this.panel1.Controls.Add(this.simpleSelector);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 17);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(201, 222);
            // 
            // rlDictionaryIndex
            // 
            this.rlDictionaryIndex.Location = new System.Drawing.Point(3, 87);
            this.rlDictionaryIndex.Name = "rlDictionaryIndex";
            this.rlDictionaryIndex.Size = new System.Drawing.Size(107, 68);
            this.rlDictionaryIndex.TabIndex = 3;
            // 
            // ddcDictionary
            // 
            this.ddcDictionary.Location = new System.Drawing.Point(3, 32);
            this.ddcDictionary.Name = "ddcDictionary";
            this.ddcDictionary.Size = new System.Drawing.Size(61, 49);
            this.ddcDictionary.TabIndex = 2;
            // 
            // ddcThesaurus
            // 
            this.ddcThesaurus.Location = new System.Drawing.Point(70, 32);
            this.ddcThesaurus.Name = "ddcThesaurus";
            this.ddcThesaurus.Size = new System.Drawing.Size(56, 49);
            this.ddcThesaurus.TabIndex = 1;
            // 
            // simpleSelector
            // 
            this.simpleSelector.Dock = System.Windows.Forms.DockStyle.Top;
            this.simpleSelector.Location = new System.Drawing.Point(0, 0);
            this.simpleSelector.Name = "simpleSelector";
            this.simpleSelector.Size = new System.Drawing.Size(201, 26);
            this.simpleSelector.TabIndex = 0;
            // 
            // DictionaryDetailControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.labelTitle);
            this.Name = "DictionaryDetailControl";
            this.Size = new System.Drawing.Size(201, 239);
            this.GotFocus += new System.EventHandler(this.DictionaryDetailControl_GotFocus);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
