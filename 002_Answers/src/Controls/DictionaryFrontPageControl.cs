using System;
using System.Drawing;
using System.Windows.Forms;

using RalleNix.Controls;
using RalleNix.Controls.DataEntry;
using RalleNix.Data;
using RalleNix.Handler_Support;
using RalleNix.Interfaces;
using Answers.Data;

namespace Answers.Controls
{
	/// <summary>
	/// The dictionary front page: the word to look up, and below it the recent look-ups of the
	/// History (picking one puts its word in the entry field, and it is then shown from the
	/// history without a request).
	/// </summary>
	public class DictionaryFrontPageControl : System.Windows.Forms.UserControl, ISupportTabbing
	{
		#region Fields
		private RenderedControl rcWord;
		private RenderedField rfWord;
		private TitleBar titleBarRecent;
		private RenderedListControl rlHistory;
		private DefaultListHandler historyHandler = new DefaultListHandler();
		private ISupportTabbing activeControl;

		/// <summary>
		/// The history entry IsCachedSearch found for the search word.
		/// </summary>
		public HistoryItem historyItem = null;
		#endregion

		#region Constructor
		public DictionaryFrontPageControl()
		{
			InitializeComponent();

			rfWord = new RenderedField(RenderedBase.FieldType.typeEdit, "noad_word", string.Empty, 0, SharedStrings.Search + ":");
			rcWord.AutoScroll = false;
			rcWord.ShowScrollbars = false;
			rcWord.AddField(rfWord);
			rcWord.CustomFormChangeFocus += new CustomFormChangeFocus(rcWord_CustomFormChangeFocus);

			titleBarRecent.Title = SharedStrings.Recent;
			rlHistory.SupportRenderedListHandler = historyHandler;
			rlHistory.ListItemSelected += new ListItemSelected(rlHistory_ListItemSelected);

			activeControl = rcWord;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// The word typed (an open edit box is closed first so its text counts).
		/// </summary>
		public string SearchWord
		{
			get
			{
				rcWord.EndEditMode();
				return rfWord.StrFieldValue.Trim();
			}
		}

		/// <summary>
		/// True when the search word is in the History; historyItem is then that entry.
		/// </summary>
		public bool IsCachedSearch()
		{
			historyItem = History.FindItem(SearchWord);
			return historyItem != null;
		}

		/// <summary>
		/// Shows the current history and opens the word field for typing.
		/// </summary>
		public void BeginEditMode()
		{
			LoadHistory();
			SetActive(rcWord);
			rcWord.BeginEditMode(0);
		}
		#endregion

		#region Private Methods
		private void LoadHistory()
		{
			// History.Instance reads the saved history the first time it is used.
			History history = History.Instance;

			historyHandler.Items.Clear();
			historyHandler.Index = 0;
			for (int i = 0; i < History.GetItemCount(); i++)
			{
				historyHandler.Items.Add(History.GetItemAt(i).NOADWord.Word);
			}
			if (historyHandler.Items.Count == 0)
			{
				historyHandler.Items.Add(SharedStrings.NoHistory);
			}
			rlHistory.Invalidate();
		}

		private bool HistoryExists
		{
			get { return History.GetItemCount() > 0; }
		}

		private void SetActive(ISupportTabbing control)
		{
			if (activeControl != null)
				activeControl.LoseFocus();
			activeControl = control;
			activeControl.SetFocus();
		}

		private void rlHistory_ListItemSelected(object sender, RenderedListEventArgs e)
		{
			HistoryItem item = History.GetItemAt(e.SelectedIndex);
			if (item != null)
			{
				// A tap leaves the word's edit box open: it is closed first, or closing it later
				// would write its old text over the word.
				rcWord.EndEditMode();
				rfWord.StrFieldValue = item.NOADWord.Word;
				rcWord.Invalidate();
				SetActive(rcWord);
			}
		}

		private void rcWord_CustomFormChangeFocus(object sender, CustomFormChangeFocusArgs e)
		{
			// A tap on the word field: it takes the focus here, and this page in the main form.
			SetActive(rcWord);
			Answers.Forms.MainForm.Instance.SetActiveControl(this);
		}
		#endregion

		#region ISupportTabbing Members
		public bool MoveDown()
		{
			if (activeControl.MoveDown())
				return true;
			if (activeControl == rcWord && HistoryExists)
			{
				rcWord.EndEditMode();
				SetActive(rlHistory);
				return true;
			}
			return false;
		}

		public bool MoveUp()
		{
			if (activeControl.MoveUp())
				return true;
			if (activeControl == rlHistory)
			{
				SetActive(rcWord);
				return true;
			}
			return false;
		}

		public bool MoveLeft(bool bRocker)
		{
			return activeControl.MoveLeft(bRocker);
		}

		public bool MoveRight(bool bRocker)
		{
			return activeControl.MoveRight(bRocker);
		}

		public bool Action()
		{
			return activeControl.Action();
		}

		public bool SetFocus()
		{
			return activeControl.SetFocus();
		}

		public bool LoseFocus()
		{
			return activeControl.LoseFocus();
		}

		public bool HandleKey(KeyEventArgs e)
		{
			return activeControl.HandleKey(e);
		}
		#endregion

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.rcWord = new RalleNix.Controls.DataEntry.RenderedControl();
			this.titleBarRecent = new RalleNix.Controls.TitleBar();
			this.rlHistory = new RalleNix.Controls.RenderedListControl();
			this.SuspendLayout();
			// 
			// rcWord
			// 
			this.rcWord.Dock = System.Windows.Forms.DockStyle.Top;
			this.rcWord.Location = new System.Drawing.Point(0, 0);
			this.rcWord.Name = "rcWord";
			this.rcWord.Size = new System.Drawing.Size(240, 40);
			this.rcWord.TabIndex = 0;
			// 
			// titleBarRecent
			// 
			this.titleBarRecent.Dock = System.Windows.Forms.DockStyle.Top;
			this.titleBarRecent.Location = new System.Drawing.Point(0, 40);
			this.titleBarRecent.Name = "titleBarRecent";
			this.titleBarRecent.Size = new System.Drawing.Size(240, 20);
			this.titleBarRecent.TabIndex = 1;
			// 
			// rlHistory
			// 
			this.rlHistory.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rlHistory.Location = new System.Drawing.Point(0, 60);
			this.rlHistory.Name = "rlHistory";
			this.rlHistory.Size = new System.Drawing.Size(240, 158);
			this.rlHistory.TabIndex = 2;
			// 
			// DictionaryFrontPageControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.rlHistory);
			this.Controls.Add(this.titleBarRecent);
			this.Controls.Add(this.rcWord);
			this.Name = "DictionaryFrontPageControl";
			this.Size = new System.Drawing.Size(240, 218);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
