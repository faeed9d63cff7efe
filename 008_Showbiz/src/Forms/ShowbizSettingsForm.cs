/*
 * A settings dialog that lists six checkable entries, loads their checked state from
 * ShowbizSettings when it is built, and writes them back only when it closes with DialogResult.OK.
 * The Done and Cancel menu items set DialogResult, which closes the modal form and raises the
 * Closing handler that does the saving. The form receives key presses first because KeyPreview is
 * on, and it routes them to whichever tabbing control is active. The order in which entries are
 * added must match the index order used to read them back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RalleNix.Controls;
using RalleNix.Handler_Support;
using RalleNix.Interfaces;
using RalleNix.Data;
using RalleNix.Miscellaneous;

using Showbiz.Data;

namespace Showbiz.Forms {
	/// <summary />
	public class ShowbizSettingsForm : RalleNix.Forms.BaseForm {

		/// <summary />
		protected ISupportTabbing ActiveControl {
			get {
				return activeControl;
			}
			set {
				// The first assignment has no previous control, so LoseFocus is skipped then;
				// later assignments take focus from the old control before giving it to the new
				// one.
				if ( activeControl != null ) {
					activeControl.LoseFocus();
				}
				activeControl = value;
				activeControl.SetFocus();
			}
		}

		/// <summary />
		protected ISupportTabbing activeControl;

		/// <summary />
		protected CheckBoxControlHandler handler = new CheckBoxControlHandler();

		private System.ComponentModel.IContainer components;	  

		private MainMenu mainMenu1;
		private TuxedoTitleBar tuxedoTitleBar1;
		private Panel panel1;
		private MenuItem menuSave;
		private MenuItem menuCancel;
		private TitleBar titleBar1;
		private RenderedListControl renderedListControl1;
	
		/// <summary />
		public ShowbizSettingsForm() {
			InitializeComponent();
			LocalizeForm();

			// j tracks the index of the entry just appended, so each SetItemChecked targets its
			// own string: Astrology gets 0, DearAbby 1, and so on up to FilmNews at 5.
			int j = 0;

			handler.AddString(  Showbiz.Data.Strings.Astrology );
			handler.SetItemChecked( j++, ShowbizSettings.Astrology );	
			
			handler.AddString(  Showbiz.Data.Strings.DearAbby );
			handler.SetItemChecked( j++, ShowbizSettings.DearAbby );
	
			handler.AddString(  Showbiz.Data.Strings.WeirdNews );
			handler.SetItemChecked( j++, ShowbizSettings.WeirdNews );
	
			handler.AddString(  Showbiz.Data.Strings.TVNews );
			handler.SetItemChecked( j++, ShowbizSettings.TVNews );
		
			handler.AddString(  Showbiz.Data.Strings.MusicNews );
			handler.SetItemChecked( j++, ShowbizSettings.MusicNews );
		
			handler.AddString(  Showbiz.Data.Strings.FilmNews );
			handler.SetItemChecked( j++, ShowbizSettings.FilmNews );

			renderedListControl1.SupportRenderedListHandler = handler;
			handler.ItemSize = 24;

			Utility.InitializeTitleBarCommandBar( 
				this.tuxedoTitleBar1, null, this, Showbiz.Data.Strings.ExpressEntertain );

			// Focus goes to the list so the arrow and Return keys handled in KeyDown act on it
			// from the start.
			ActiveControl = renderedListControl1;
		}

		/// <summary />
		private void LocalizeForm()	{
			titleBar1.Title = Showbiz.Data.Strings.EntertainSettings;
			this.Text = Showbiz.Data.Strings.EntertainSettings;
			menuCancel.Text = SharedStrings.Cancel;
			menuSave.Text	= SharedStrings.Done;
		}

		/// <summary />
		private void ShowbizSettingsForm_Closing( object sender, CancelEventArgs e ) {
			// Only a close through Done saves; Cancel or any other close leaves the stored
			// settings untouched. Indexes 0 to 5 here must follow the constructor's AddString
			// order.
			if ( DialogResult == DialogResult.OK ) {
				int i=0;
				ShowbizSettings.Astrology = handler.IsChecked( i++ );
				ShowbizSettings.DearAbby = handler.IsChecked( i++ );	
				ShowbizSettings.WeirdNews = handler.IsChecked( i++ );
				ShowbizSettings.TVNews = handler.IsChecked( i++ );
				ShowbizSettings.MusicNews = handler.IsChecked( i++ );
				ShowbizSettings.FilmNews = handler.IsChecked( i++ );
			}
		}

		/// <summary />
		private void menuSave_Click( object sender, System.EventArgs e )
		{
			// Setting DialogResult on a modal form closes it, which raises Closing.
			this.DialogResult = DialogResult.OK;
		}

		/// <summary />
		private void menuCancel_Click( object sender, System.EventArgs e )
		{
			this.DialogResult = DialogResult.Cancel;
		}

		/// <summary />
        private void ShowbizSettingsForm_KeyDown( object sender, KeyEventArgs e ) {
			// Up and Down map to MoveUp and MoveDown, and Left and Right map to the horizontal
			// moves. Return calls Action, and every other key goes to HandleKey.
			if ( e.KeyCode == Keys.Up ) {
				ActiveControl.MoveUp();
			} else if ( e.KeyCode == Keys.Down ) {
				ActiveControl.MoveDown();
			} else if ( e.KeyCode == Keys.Left ) {
				ActiveControl.MoveLeft( false );
			} else if ( e.KeyCode == Keys.Right ) {
				ActiveControl.MoveRight( false );
			} else if ( e.KeyCode == Keys.Return ) {
				ActiveControl.Action();
			} else {
				ActiveControl.HandleKey( e );
			}
		}

		/// <summary />
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null ) components.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary />
		private void InitializeComponent()
		{
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuSave = new System.Windows.Forms.MenuItem();
            this.menuCancel = new System.Windows.Forms.MenuItem();
            this.tuxedoTitleBar1 = new RalleNix.Controls.TuxedoTitleBar();
            this.panel1 = new System.Windows.Forms.Panel();
            this.renderedListControl1 = new RalleNix.Controls.RenderedListControl();
            this.titleBar1 = new RalleNix.Controls.TitleBar();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuSave);
            this.mainMenu1.MenuItems.Add(this.menuCancel);
            // 
            // menuSave
            // 
            this.menuSave.Click += new System.EventHandler(this.menuSave_Click);
            // 
            // menuCancel
            // 
            this.menuCancel.Click += new System.EventHandler(this.menuCancel_Click);
            // 
            // tuxedoTitleBar1
            // 
            this.tuxedoTitleBar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tuxedoTitleBar1.Location = new System.Drawing.Point(0, 0);
            this.tuxedoTitleBar1.Name = "tuxedoTitleBar1";
            this.tuxedoTitleBar1.Size = new System.Drawing.Size(240, 30);
            this.tuxedoTitleBar1.TabIndex = 0;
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
            // ShowbizSettingsForm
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
            this.Name = "ShowbizSettingsForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ShowbizSettingsForm_Closing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ShowbizSettingsForm_KeyDown);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
