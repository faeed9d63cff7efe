/*
 * Lets the user switch three news feeds and automatic portfolio updating on or off, shown as
 * checkable rows in a rendered list. The constructor fills the rows from MoneySettings, and the
 * Closing handler writes them back only when the dialog result is OK. The constructor and Closing
 * must use the same row order. Save and Cancel only set DialogResult. Arrow and Return keys are
 * forwarded to whichever control is active.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using RalleNix.Controls;
using RalleNix.Interfaces;
using RalleNix.Data;
using RalleNix.Forms;
using RalleNix.Miscellaneous;
using Money.Handler_Support;
using Money.Data;
using RalleNix.Handler_Support;

namespace Money.Forms
{
	/// <summary>
	/// Settings form for the news feeds and portfolio auto update
	/// </summary>
	public class MoneySettingsForm : BaseForm 
	{
		/// <summary>
		/// Owns the four checkable rows; a row's position is the only link between it and its
		/// setting.
		/// </summary>
		CheckBoxControlHandler handler = new CheckBoxControlHandler();
		protected ISupportTabbing activeControl;

		protected ISupportTabbing ActiveControl
		{
			get {return activeControl;}
			// Removes focus from the old control before giving it to the new one. The new value
			// must not be null, because SetFocus is called on it without a check.
			set
			{
				if(activeControl!=null)activeControl.LoseFocus();
				activeControl=value;
				activeControl.SetFocus();
			}
		}

		#region Constructor/Destructor
		public MoneySettingsForm()
		{
			// Must run first so the menu items, title bars and list exist before LocalizeForm and
			// the handler binding use them.
			InitializeComponent();

			LocalizeForm();

			// Each AddString is followed by SetItemChecked at the same index, so market, business,
			// Burns and auto-update land in rows 0, 1, 2 and 3.
			int ndx = 0;

			handler.AddString(Strings.MarketNews);
			handler.SetItemChecked(ndx++, MoneySettings.MarketNews);
			handler.AddString(Strings.BusinessFinancialNews);
			handler.SetItemChecked(ndx++, MoneySettings.BusinessNews);
			handler.AddString(Strings.ScottBurnsColumns);
			handler.SetItemChecked(ndx++, MoneySettings.BurnsNews);
			handler.AddString(Strings.AutoUpdatePortfolioTracking);
			handler.SetItemChecked(ndx++, MoneySettings.AutoUpdatePortfolio);
			// The handler is attached only after its rows have been added.
			renderedListControl1.SupportRenderedListHandler = handler;
			handler.ItemSize=24;
			Utility.InitializeTitleBarCommandBar(tuxedoTitleBar1,null,this,Strings.ExpressStocks);

			// Set last so the list receives focus once it has its handler.
			ActiveControl=renderedListControl1;
		}
		#endregion

		#region Localization
		 /// <summary>
		/// Localize the form to the current language
		/// </summary>
		private void LocalizeForm()
		{
			titleBar1.Title = Strings.StocksSettings;
			Text = Strings.StocksSettings;
			menuItemSave.Text = RalleNix.Data.SharedStrings.Save;
			menuItemCancel.Text = RalleNix.Data.SharedStrings.Cancel;
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Store the settings from the ListControls back to the master data file
		/// </summary>
		private void MoneySettingsForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Only Save leads to OK, so Cancel or any other close discards the checkbox changes.
			if (DialogResult == DialogResult.OK)
			{
				// Rows are read back with the same ndx sequence, so row 2 goes back into
				// BurnsNews.
				int ndx=0;
	
				MoneySettings.MarketNews = handler.IsChecked(ndx++);
				MoneySettings.BusinessNews = handler.IsChecked(ndx++);
				MoneySettings.BurnsNews = handler.IsChecked(ndx++);
				MoneySettings.AutoUpdatePortfolio = handler.IsChecked(ndx++);
			}
		}

		/// <summary>
		/// KeyPreview is enabled, so the form sees keys before its controls do. Left and Right pass
		/// false, and any other key goes to HandleKey.
		/// </summary>
		private void MoneySettingsForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode==System.Windows.Forms.Keys.Up)					{ActiveControl.MoveUp();return;}
			if(e.KeyCode==System.Windows.Forms.Keys.Down)					{ActiveControl.MoveDown();return;}
			if(e.KeyCode==System.Windows.Forms.Keys.Left)					{ActiveControl.MoveLeft(false);return;}
			if(e.KeyCode==System.Windows.Forms.Keys.Right)					{ActiveControl.MoveRight(false);return;}
			if(e.KeyCode==System.Windows.Forms.Keys.Return)					{ActiveControl.Action();return;}
			ActiveControl.HandleKey(e);
			return;
		}
		#endregion

		#region Command handlers

		private void menuItemSave_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult on a modal form closes it, which raises Closing and saves the
			// rows.
			DialogResult = DialogResult.OK;
		}

		private void menuItemCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}
		#endregion

		#region Dispose
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItemSave;
		private System.Windows.Forms.MenuItem menuItemCancel;
		private RalleNix.Controls.TuxedoTitleBar tuxedoTitleBar1;
		private System.Windows.Forms.Panel panel1;
		private RalleNix.Controls.RenderedListControl renderedListControl1;
		private RalleNix.Controls.TitleBar titleBar1;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItemSave = new System.Windows.Forms.MenuItem();
			this.menuItemCancel = new System.Windows.Forms.MenuItem();
			this.panel1 = new System.Windows.Forms.Panel();
			this.renderedListControl1 = new RalleNix.Controls.RenderedListControl();
			this.titleBar1 = new RalleNix.Controls.TitleBar();
			this.tuxedoTitleBar1 = new RalleNix.Controls.TuxedoTitleBar();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItemSave);
			this.mainMenu1.MenuItems.Add(this.menuItemCancel);
			// 
			// menuItemSave
			// 
			this.menuItemSave.Click += new System.EventHandler(this.menuItemSave_Click);
			// 
			// menuItemCancel
			// 
			this.menuItemCancel.Click += new System.EventHandler(this.menuItemCancel_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.renderedListControl1);
			this.panel1.Controls.Add(this.titleBar1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 30);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(240, 264);
			// 
			// renderedListControl1
			// 
			this.renderedListControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.renderedListControl1.Location = new System.Drawing.Point(0, 26);
			this.renderedListControl1.Name = "renderedListControl1";
			this.renderedListControl1.Size = new System.Drawing.Size(240, 238);
			this.renderedListControl1.TabIndex = 1;
			// 
			// titleBar1
			// 
			this.titleBar1.Dock = System.Windows.Forms.DockStyle.Top;
			this.titleBar1.Location = new System.Drawing.Point(0, 0);
			this.titleBar1.Name = "titleBar1";
			this.titleBar1.Size = new System.Drawing.Size(240, 26);
			this.titleBar1.TabIndex = 0;
			// 
			// tuxedoTitleBar1
			// 
			this.tuxedoTitleBar1.Dock = System.Windows.Forms.DockStyle.Top;
			this.tuxedoTitleBar1.Location = new System.Drawing.Point(0, 0);
			this.tuxedoTitleBar1.Name = "tuxedoTitleBar1";
			this.tuxedoTitleBar1.Size = new System.Drawing.Size(240, 30);
			this.tuxedoTitleBar1.TabIndex = 0;
			// 
			// MoneySettingsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.tuxedoTitleBar1);
			this.KeyPreview = true;
			this.Location = new System.Drawing.Point(0, 0);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "StocksSettingsForm";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MoneySettingsForm_Closing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MoneySettingsForm_KeyDown);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
