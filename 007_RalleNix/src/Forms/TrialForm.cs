/*
 * Shows one of several trial and purchase screens, chosen by EntryType, and reports the user's
 * choice through Action for the caller to read once the form has closed. On Load the command bar
 * gets focus and SetViewType builds the chosen view by resetting the shared label, message window
 * and command bar, then filling in buttons, message strings and menu texts. The StartTrial view
 * runs two server requests through a progress control and closes when they finish. Command bar
 * clicks, both menu items and the Closing handler each set _Action to one of the CMDBAR_ constants
 * before the form closes. The Info view is a detour that leads back to EntryType rather than
 * closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using RalleNix.Controls;
using RalleNix.Data;
using System.Drawing;
using RalleNix.Interfaces;
using RalleNix.Server;
using RalleNix.Server.Supercall;
using RalleNix.Miscellaneous;

namespace RalleNix.Forms
{
	public class TrialForm : BaseForm
	{
		private System.ComponentModel.IContainer components;
		private MainMenu mainMenu1;
		private RalleNix.Controls.TuxedoTitleBar TuxTitleBar;
		private Label label1;
		private RalleNix.Controls.DataEntry.RenderedControl rcTrialForm;
		private MenuItem menuItem1;
		private MenuItem menuItem2;
		private MessageWindowControl mwControl;
		private TuxedoCommandBar CommandBar;
		/// <summary>
		/// The view shown on Load, and the one that Info returns to; the caller sets it before the
		/// form loads.
		/// </summary>
		public ViewTypes EntryType = ViewTypes.None;
		/// <summary>
		/// The view now on screen; the Closing and menu handlers read it to decide what Action to
		/// report.
		/// </summary>
		private ViewTypes ViewType = ViewTypes.None;
		/// <summary>
		/// These IDs serve both as command bar item IDs and as the values reported through Action.
		/// </summary>
		public const int CMDBAR_BACK = 1;
		public const int CMDBAR_RENEW = 2;
		public const int CMDBAR_PURCHASE = 3;
		public const int CMDBAR_OPTIONS = 4;
		public const int CMDBAR_CONTINUE = 5;
		public const int CMDBAR_INFO = 6;
		private RalleNix.Server.ProxyServerProgressControl ProxyControl;
		/// <summary>
		/// Stays 0 until the user makes a choice; TrialForm_Closing treats 0 as "no choice yet" and
		/// fills in a default.
		/// </summary>
		private int _Action = 0;
		private string _ChannelAlias = string.Empty;
		private string _ChannelDesc = string.Empty;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null ) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Designer generated code
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.label1 = new System.Windows.Forms.Label();
			this.TuxTitleBar = new RalleNix.Controls.TuxedoTitleBar();
			this.rcTrialForm = new RalleNix.Controls.DataEntry.RenderedControl();
			this.mwControl = new RalleNix.Controls.MessageWindowControl();
			this.CommandBar = new RalleNix.Controls.TuxedoCommandBar();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			this.mainMenu1.MenuItems.Add(this.menuItem2);
			// 
			// menuItem1
			// 
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// label1
			// 
			this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.label1.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Regular);
			this.label1.Location = new System.Drawing.Point(0, 81);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(240, 61);
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.label1.Visible = false;
			// 
			// TuxTitleBar
			// 
			this.TuxTitleBar.Dock = System.Windows.Forms.DockStyle.Top;
			this.TuxTitleBar.Location = new System.Drawing.Point(0, 0);
			this.TuxTitleBar.Name = "TuxTitleBar";
			this.TuxTitleBar.Size = new System.Drawing.Size(240, 30);
			this.TuxTitleBar.TabIndex = 0;
			// 
			// rcTrialForm
			// 
			this.rcTrialForm.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rcTrialForm.Location = new System.Drawing.Point(0, 30);
			this.rcTrialForm.Name = "rcTrialForm";
			this.rcTrialForm.Size = new System.Drawing.Size(240, 244);
			this.rcTrialForm.TabIndex = 4;
			this.rcTrialForm.Visible = false;
			// 
			// mwControl
			// 
			this.mwControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mwControl.Location = new System.Drawing.Point(0, 30);
			this.mwControl.Name = "mwControl";
			this.mwControl.Size = new System.Drawing.Size(240, 244);
			this.mwControl.TabIndex = 6;
			this.mwControl.Visible = false;
			// 
			// CommandBar
			// 
			this.CommandBar.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.CommandBar.Location = new System.Drawing.Point(0, 274);
			this.CommandBar.Name = "CommandBar";
			this.CommandBar.Size = new System.Drawing.Size(240, 20);
			this.CommandBar.TabIndex = 8;
			this.CommandBar.Visible = false;
			// 
			// TrialForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.Controls.Add(this.mwControl);
			this.Controls.Add(this.rcTrialForm);
			this.Controls.Add(this.CommandBar);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.TuxTitleBar);
			this.KeyPreview = true;
			this.Location = new System.Drawing.Point(0, 0);
			this.Menu = this.mainMenu1;
			this.Name = "TrialForm";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TrialForm_KeyDown);
			this.Load += new System.EventHandler(this.TrialForm_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.TrialForm_Closing);
			this.ResumeLayout(false);
		}
		#endregion

        protected RalleNix.Interfaces.ISupportTabbing activeControl;

        /// <summary>
        /// The setter takes focus away from the previous control before focusing the new one. The
        /// new value must not be null, because SetFocus is called on it.
        /// </summary>
        protected RalleNix.Interfaces.ISupportTabbing ActiveControl
        {
            get { return activeControl; }
            set
            {
                if ( activeControl != null )
                {
                    activeControl.LoseFocus();
                }

                activeControl = value;

                activeControl.SetFocus();
            }
        }

		/// <summary>
		/// Stores the alias for the trial activation request and maps each known alias to its
		/// display description. An alias outside the switch leaves _ChannelDesc unchanged.
		/// </summary>
		public string Alias
		{
			set
			{
				_ChannelAlias = value;
				switch ( _ChannelAlias )
				{
					case "TVGUIDE":		_ChannelDesc = RalleNix.Data.SharedStrings.TVGuide; break;
					case "MOVIES":		_ChannelDesc = RalleNix.Data.SharedStrings.Movies; break;
					case "411":			_ChannelDesc = RalleNix.Data.SharedStrings.Directories411; break;
					case "NOAD":		_ChannelDesc = RalleNix.Data.SharedStrings.Dictionary; break;
					case "MAPS":		_ChannelDesc = RalleNix.Data.SharedStrings.MapsAndDirections; break;
					case "MONEY":		_ChannelDesc = RalleNix.Data.SharedStrings.PortfolioManager; break;
					case "FLIGHT":		_ChannelDesc = RalleNix.Data.SharedStrings.FlightStatus; break;
				}
			}
		}
		/// <summary>
		/// After the form closes, this holds one of the CMDBAR_ constants, or 0 if no choice was
		/// recorded.
		/// </summary>
		public int Action
		{
			get { return _Action; }
		}

		public TrialForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			LocalizeForm();
			CommandBar.CommandBarItemClicked += new CommandBarItemClicked(CommandBar_CommandBarItemClicked);
			Utility.InitializeTitleBarCommandBar(TuxTitleBar, null, this);
			TuxTitleBar.Title = SharedStrings.AppNameShort + " " + _ChannelDesc;
		}

		private void LocalizeForm()
		{
			menuItem1.Text = SharedStrings.Purchase;
			menuItem2.Text = SharedStrings.Continue;
			label1.Text = SharedStrings.StartingTrial;
		}
		private void TrialForm_Load(object sender, System.EventArgs e)
		{
			// Focus is set before the view is built, so TrialForm_KeyDown always finds a non-null
			// ActiveControl.
			ActiveControl = CommandBar; //set active control here...

			SetViewType(EntryType);
		}
		/// <summary>
		/// The message window, label and command bar are hidden and cleared first, so each case
		/// only turns on what its own view needs.
		/// </summary>
		private void SetViewType( ViewTypes vt )
		{
			mwControl.Visible = false;
			label1.Visible = false;
			CommandBar.CmdBarItems.Clear();
			CommandBar.Visible = false;
			this.ViewType = vt;
			switch ( ViewType )
			{
				// The menu is removed and only the "starting" label is shown. A proxy server then
				// queues a trial activation for this alias and a channel status request, and a
				// progress control docked at the bottom runs them.
				// ProxyControl_ProxyRequestCompleted finishes the flow.
				case ViewTypes.StartTrial:
					
					label1.Visible = true;
					Menu = null;
					SupercallProxyServer pss = new SupercallProxyServer( true );
					if ( pss != null )
					{
						pss.Items.Add( new SupercallTrialActivation( _ChannelAlias ) );
						pss.Items.Add( new SupercallChannelStatus( ) );
						ProxyControl = new ProxyServerProgressControl( ( ProxyServerBase )pss );
						if ( ProxyControl != null )
						{
							ProxyControl.ProxyRequestCompleted += new ProxyRequestCompleted( ProxyControl_ProxyRequestCompleted );
							ProxyControl.Dock = DockStyle.Bottom;
							this.Controls.Add( ProxyControl );
						}
					}
					break;
                // Only this view offers Continue, alongside Back, Purchase and Options. Its
                // message is ID 5, built from two strings.
                case ViewTypes.TrialWarning:
					CommandBar.CmdBarItems.Add( new TuxedoCommandBarItem( SharedStrings.Back, CMDBAR_BACK ) );
					CommandBar.CmdBarItems.Add( new TuxedoCommandBarItem( SharedStrings.Purchase, CMDBAR_PURCHASE ) );
					CommandBar.CmdBarItems.Add( new TuxedoCommandBarItem( SharedStrings.Options, CMDBAR_OPTIONS ) );
					CommandBar.CmdBarItems.Add( new TuxedoCommandBarItem( SharedStrings.Continue, CMDBAR_CONTINUE ) );
					CommandBar.Visible = true;
					mwControl.Strings.Add(SharedStrings.AppNameShort + " " + _ChannelDesc );
					mwControl.Strings.Add(SharedStrings.AppNameShort );
					mwControl.MessageID = 5;
					mwControl.Visible = true;
					menuItem1.Text = SharedStrings.Purchase;
					menuItem2.Text = SharedStrings.Continue;
					break;
				case ViewTypes.TrialExpired:
					CommandBar.CmdBarItems.Add( new TuxedoCommandBarItem( SharedStrings.Back, CMDBAR_BACK ) );
					CommandBar.CmdBarItems.Add( new TuxedoCommandBarItem( SharedStrings.Purchase, CMDBAR_PURCHASE ) );
					CommandBar.CmdBarItems.Add( new TuxedoCommandBarItem( SharedStrings.Options, CMDBAR_OPTIONS ) );
					menuItem1.Text = SharedStrings.Purchase;
					menuItem2.Text = SharedStrings.Back;
					CommandBar.Visible = true;
					mwControl.Strings.Add(SharedStrings.AppNameShort + " " + _ChannelDesc );
					mwControl.Strings.Add(SharedStrings.AppNameShort );
					mwControl.MessageID = 6;
					mwControl.Visible = true;
					break;
				// Offers Renew in place of Purchase, and its message uses the full AppName rather
				// than the channel description.
				case ViewTypes.PurchaseExpired:
					CommandBar.CmdBarItems.Add( new TuxedoCommandBarItem( SharedStrings.Back, CMDBAR_BACK ) );
					CommandBar.CmdBarItems.Add( new TuxedoCommandBarItem( SharedStrings.Renew, CMDBAR_RENEW ) );
					// No "buy" button -- no reason to buy now, eh?
					CommandBar.CmdBarItems.Add( new TuxedoCommandBarItem( SharedStrings.Options, CMDBAR_OPTIONS ) );
					CommandBar.Visible = true;
					mwControl.Strings.Add(SharedStrings.AppName );
					mwControl.Strings.Add(SharedStrings.AppNameShort );
					mwControl.MessageID = 7;
					mwControl.Visible = true;
					menuItem1.Text = SharedStrings.Renew;
					menuItem2.Text = SharedStrings.Back;
					break;
				// The message depends on where the user came from: ID 11 after a warning, ID 12
				// after expiry. Any other EntryType keeps the previous MessageID.
				case ViewTypes.Info:
					CommandBar.CmdBarItems.Add( new TuxedoCommandBarItem( SharedStrings.Purchase, CMDBAR_PURCHASE ) );
					CommandBar.CmdBarItems.Add( new TuxedoCommandBarItem( SharedStrings.Back, CMDBAR_BACK ) );
					CommandBar.Visible = true;
					if ( this.EntryType == ViewTypes.TrialWarning )
					{
						mwControl.MessageID = 11;
					}
					else if ( this.EntryType == ViewTypes.TrialExpired )
					{
						mwControl.MessageID = 12;
					}
					menuItem2.Text = SharedStrings.Back;
					mwControl.Visible = true;
					break;
			}
		}

        public enum ViewTypes
        {
            None,
            StartTrial,
            TrialWarning,
            TrialExpired,
            PurchaseExpired,
            Info
        }

		/// <summary>
		/// Fills in a default result when the form closes without a recorded choice. In Info, the
		/// close is cancelled and the entry view returns. A warning counts as Continue, and either
		/// expired view counts as Back. Any other view leaves Action at 0.
		/// </summary>
		private void TrialForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if ( _Action == 0 )
			{
				switch ( this.ViewType )
				{
					case ViewTypes.Info:
						e.Cancel = true;
						SetViewType( this.EntryType );
						break;
					case ViewTypes.TrialWarning:
						_Action = CMDBAR_CONTINUE;
						break;
					case ViewTypes.TrialExpired:
						_Action = CMDBAR_BACK;
						break;
					case ViewTypes.PurchaseExpired:
						_Action = CMDBAR_BACK;
						break;
				}
			}
		}

		/// <summary>
		/// Each arrow key first lets the active control move within itself. Only when it cannot
		/// move further does focus jump between the message window and the command bar. Up and Left
		/// jump to the message window only when it is visible. Return runs the active control's
		/// action, and all other keys are passed on to it.
		/// </summary>
		private void TrialForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if ( e.KeyCode == Keys.Up )
			{
				if ( !ActiveControl.MoveUp() ) 
				{
					if ( ActiveControl == CommandBar && mwControl.Visible == true ) 
					{	//from commandbar to message window
						ActiveControl = mwControl;
					}
				}
			}
			else if ( e.KeyCode == Keys.Down ) 
			{
				if ( !ActiveControl.MoveDown() )
				{
					if ( ActiveControl == mwControl ) //from message window to commandbar
					{
						ActiveControl = CommandBar;
					}
				}
			}
			else if ( e.KeyCode == Keys.Left )
			{
				if ( !ActiveControl.MoveLeft( false  ) ) 
				{
					if ( ActiveControl == CommandBar && mwControl.Visible == true ) 
					{	//from commandbar to message window
						ActiveControl = mwControl;
					}
				}
			}
			else if ( e.KeyCode == Keys.Right )
			{
				if ( !ActiveControl.MoveRight( false ) )
				{
					if ( ActiveControl == mwControl ) //from message window to commandbar
					{
						ActiveControl = CommandBar;
					}
				}
			}
			else if ( e.KeyCode == Keys.Return )
			{
				ActiveControl.Action( );
			}
			else
			{
				ActiveControl.HandleKey( e );
			}
		}

		/// <summary>
		/// Info and Back-from-Info switch views without closing. Any other item closes the form
		/// with its ID as the result. Example: Purchase in TrialWarning sets _Action to 3 and calls
		/// Close, and Closing leaves it alone because it is nonzero.
		/// </summary>
		private void CommandBar_CommandBarItemClicked(object sender, TuxedoCommandBarEventArgs e)
		{
			if ( e.Item.ID == CMDBAR_INFO )
			{
				SetViewType( ViewTypes.Info );
			}
			else if ( this.ViewType == ViewTypes.Info && e.Item.ID == CMDBAR_BACK )
			{
				SetViewType( this.EntryType );
			}
			else
			{
				_Action = e.Item.ID;
				this.Close();
			}
		}

		/// <summary>
		/// The progress control is removed and disposed before the response is handled. The
		/// response is processed and cached only when a data stream came back, but Action becomes
		/// Continue in either case.
		/// </summary>
		private void ProxyControl_ProxyRequestCompleted( object sender )
		{
			SupercallProxyServer pss = (SupercallProxyServer)ProxyControl.ProxyServer;
			this.Controls.Remove( ProxyControl );
			ProxyControl.Dispose();
			ProxyControl = null;
			if ( pss.dataStream != null )
			{
				pss.ProcessResponse();
				ChannelManagement.SaveToCache();
			}
			_Action = CMDBAR_CONTINUE;
			this.Close();
		}

		/// <summary>
		/// In views not listed here, _Action keeps its value. For example, in Info with _Action 0,
		/// Close leads to TrialForm_Closing, which cancels the close and restores EntryType.
		/// </summary>
		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			switch ( this.ViewType )
			{
				case ViewTypes.TrialWarning:
				case ViewTypes.TrialExpired:
					_Action = CMDBAR_PURCHASE;
					break;
				case ViewTypes.PurchaseExpired:
					_Action = CMDBAR_RENEW;
					break;
			}
			this.Close();
		}

		/// <summary>
		/// The right menu item means Continue after a warning and Back after either kind of expiry.
		/// Other views close with _Action unchanged, leaving the default to TrialForm_Closing.
		/// </summary>
		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			switch ( this.ViewType )
			{
				case ViewTypes.TrialWarning:
					_Action = CMDBAR_CONTINUE;
					break;
				case ViewTypes.TrialExpired:
				case ViewTypes.PurchaseExpired:
					_Action = CMDBAR_BACK;
					break;
			}
			this.Close();
		}
	}
}
