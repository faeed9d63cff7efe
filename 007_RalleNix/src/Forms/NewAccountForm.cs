/*
 * Collects new-account details in a single rendered control: an e-mail address for WiFi accounts,
 * otherwise a phone number and a carrier, plus a postal code, an alphanumeric-postal-code checkbox
 * and a terms link. Choosing the agree menu item sets DialogResult, and the Closing handler then
 * validates the fields, stores them in ExpressSettings and cancels the close. It then runs
 * account-creation and channel-status requests through a proxy server behind a progress control.
 * On success, the completion handler sets accountCreated and DialogResult OK, so the next close
 * goes through; on failure the form stays open. Key presses are forwarded to the active control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Controls;
using RalleNix.Controls.DataEntry;
using RalleNix.Server.Supercall;
using RalleNix.Server;

namespace RalleNix.Forms
{
    public class NewAccountForm : BaseForm
	{
		/// <summary>
		/// Once true, Closing skips validation and lets the form close.
		/// </summary>
		public bool accountCreated = false;
		/// <summary>
		/// When true, the phone field is editable, must hold exactly 10 characters on close, and is
		/// saved to settings.
		/// </summary>
		protected bool bGSMMode;
		protected bool bNotifyOfServiceRequired = false;
		protected RenderedLinkLabel termsLink;
		protected RenderedField phoneField;

		/// <summary>
		/// Non-null only while a proxy request is running; Closing refuses every close during that
		/// time.
		/// </summary>
		private ProxyServerProgressControl ProxyControl = null;

		protected ISupportTabbing activeControl;

		/// <summary>
		/// The setter calls SetFocus on the new value without a null check, so it must only be
		/// given a non-null control.
		/// </summary>
		protected ISupportTabbing ActiveControl
		{
			get 
			{
				return activeControl; 
			}
			set 
			{
				if (activeControl != null)
				{
					activeControl.LoseFocus();
				}
				activeControl = value;
				activeControl.SetFocus();
			}
		}

		/// <summary>
		/// The default constructor runs first and sets bGSMMode to false, and this body then
		/// overrides it.
		/// </summary>
		public NewAccountForm( bool gsmMode ) : this()
		{
			bGSMMode = gsmMode;
		}
	
		/// <summary>
		/// These fields are built at construction time; their length limits and numeric flags are
		/// set later, in Load and in the checkbox handler.
		/// </summary>
		protected RenderedField
				codeField = new RenderedField(RenderedField.FieldType.typeEdit, "postalCode",
											  string.Empty, -1,
											  SharedStrings.ZIPPostalCode + ":"),
				emailField = new RenderedField(RenderedField.FieldType.typeEdit, "email",
												"", -1,
												SharedStrings.EMail + ":"),
				carrierField = new RenderedField(RenderedField.FieldType.typeList, "carrier",
												string.Empty, -1,
												SharedStrings.SelectCarrier +":");

		/// <summary>
		/// IntFieldValue is 1 when checked; the click handler uses it to switch the postal-code
		/// field's input rules.
		/// </summary>
		protected RenderedCheckBox alphaNumericZip = new RenderedCheckBox("alphazip",
			SharedStrings.AlphaNumericPostalCodes + ":", RenderedButton.ButtonAlignment.Left, 0);

		public NewAccountForm()
		{
			InitializeComponent();
			LocalizeForm();
            RalleNix.Miscellaneous.Utility.InitializeTitleBarCommandBar(TuxedoTitleBar, null, this);

			bGSMMode = false;
			
		}

		private void LocalizeForm()
		{
			TitleBar.Title = SharedStrings.WelcomeToExpress;
			menuOK.Text = SharedStrings.IAgree;
			menuItemExit.Text = SharedStrings.Exit;
		}

		/// <summary>
		/// Adds rows in this order: half line, e-mail or phone, half line, postal code, carrier
		/// (non-WiFi only), checkbox, optional blank line, terms link. It then picks the initial
		/// selection and activates the control.
		/// </summary>
		private void NewAccountForm_Load(object sender, System.EventArgs e)
		{
			int selIndex = -1;

			// Don't cache this control.  It might have changed
			// from when we were last here.

			rcNewAccount.CacheEnabled = false;

			rcNewAccount.AddHalfLine();

			if (ExpressSettings.IsWiFiAccount)
			{
				rcNewAccount.AddField(emailField);
				selIndex = 0;
			}
			else
			{
				if (bGSMMode)
				{
					phoneField = new RenderedField(RenderedField.FieldType.typeEdit, "phone",
													string.Empty, -1,
													SharedStrings.SprintPhoneNumber + ":");
					// In GSM mode the phone stays editable and is prefilled with any stored
					// number.
					if (ExpressSettings.Phone.Equals(string.Empty))
						selIndex = 0;
					else
						selIndex = 1;

					phoneField.ReadOnly = false;
				}
				else
				{
					phoneField = new RenderedField(RenderedField.FieldType.typeEdit, "phone",
													string.Empty, -1,
													SharedStrings.PhoneNumber + ":");
					// Outside GSM mode, a missing stored phone number switches GSM mode on, so
					// Closing will require and save a 10-digit number. With a stored number, the
					// field is read-only and is not validated again.
					if (ExpressSettings.Phone.Equals(string.Empty))
					{
						phoneField.ReadOnly = false;
						selIndex = 0;
						bGSMMode = true;
					}
					else
					{
						phoneField.ReadOnly = true;
						selIndex = 1;
					}
				}
				phoneField.StrFieldValue = ExpressSettings.Phone;
				rcNewAccount.AddField(phoneField);
				phoneField.LimitText = 10;
				phoneField.Numeric = true;
			}
			
			codeField.LimitText = 5;
			codeField.Numeric = true;
			rcNewAccount.AddHalfLine();
			rcNewAccount.AddField(codeField);

			if(!ExpressSettings.IsWiFiAccount)
			{
				rcNewAccount.AddField(carrierField);
				// Carrier choices are supplied when the carrier field is activated, not here.
				rcNewAccount.CustomFormActivateItem += new CustomFormActivateItem(ctrlGeneral_CustomFormActivateItem);
			}

			rcNewAccount.AddButton(alphaNumericZip);

			StringFormat sfLeft = new StringFormat();
			sfLeft.Alignment     = StringAlignment.Center;
			sfLeft.LineAlignment = StringAlignment.Center;
			// The terms link text is centred both horizontally and vertically and drawn in blue.
			termsLink = new RenderedLinkLabel(SharedStrings.TermsAndConditions, sfLeft, false, Color.Blue);
		
			// The blank line before the terms link is left out when UseMotoQLogic is set.
			if (!RalleNix.Miscellaneous.Configuration.UseMotoQLogic)
			{
				rcNewAccount.AddBlankLine();
			}
			rcNewAccount.AddLinkLabel(termsLink);

			rcNewAccount.CustomFormButtonClicked += new CustomFormButtonClicked(rcNewAccount_CustomFormButtonClicked);
			// Handlers are attached before the selection is set and the control is activated.
			rcNewAccount.SelectedNdx = selIndex;
			
			ActiveControl = rcNewAccount;
			ActiveControl.Action();
		}

		private void rcNewAccount_CustomFormButtonClicked(object sender, CustomFormEventArgs e)
		{
			if (e.Item == termsLink)
			{
				// Opens the terms and conditions page in the browser.
				RalleNix.Miscellaneous.Utility.BrowseToURL(@"http://express.example/eula/eula.html");
			}
			else if (e.Item == alphaNumericZip)
			{
				// Checked allows up to 10 characters of any kind; unchecked goes back to 5 digits.
				// Invalidate redraws the control with the new rules.
				if (alphaNumericZip.IntFieldValue == 1)
				{
					codeField.LimitText = 10;
					codeField.Numeric = false;
				}
				else
				{
					codeField.LimitText = 5;
					codeField.Numeric = true;
				}

				rcNewAccount.Invalidate();
			}
		}

		private void ctrlGeneral_CustomFormActivateItem(object sender, CustomFormEventArgs e)
		{
			ExpressComboBox ecbx = null;
			switch( e.Item.Name )
			{
				case "carrier":
					// Fills the list in display order, and the chosen display string is later
					// turned into a carrier ID by ExpressSettings.ConvertCarrierToID.
					ecbx = e.EditableControl as ExpressComboBox;
					if( ecbx != null )
					{
						ecbx.Items.Add( SharedStrings.Alltel );
						ecbx.Items.Add( SharedStrings.ATTCingular );
						ecbx.Items.Add( SharedStrings.ATTWireless );
						ecbx.Items.Add( SharedStrings.Earthlink );
						ecbx.Items.Add( SharedStrings.Nextel );
						ecbx.Items.Add( SharedStrings.RogersWireless );
						ecbx.Items.Add( SharedStrings.Sprint );
						ecbx.Items.Add( SharedStrings.Telus );
						ecbx.Items.Add( SharedStrings.TMobile );
						ecbx.Items.Add( SharedStrings.USCellular );
						ecbx.Items.Add( SharedStrings.Verizon );
						ecbx.Items.Add( SharedStrings.VirginMobile );
						ecbx.Items.Add( SharedStrings.Other );
					}
					break;
			}
		}

		private void NewAccountForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
            // KeyPreview is on, so the form sees every key first; this relies on Load having set
            // ActiveControl.
            if (e.KeyCode == System.Windows.Forms.Keys.Up)
                ActiveControl.MoveUp();

            else if (e.KeyCode == System.Windows.Forms.Keys.Down)
                ActiveControl.MoveDown();

            else if (e.KeyCode == System.Windows.Forms.Keys.Left)
                ActiveControl.MoveLeft(false);

            else if (e.KeyCode == System.Windows.Forms.Keys.Right)
                ActiveControl.MoveRight(false);

            else if (e.KeyCode == System.Windows.Forms.Keys.Return)
                ActiveControl.Action();

            else
                ActiveControl.HandleKey(e);
		}
		
		public override void CloseEx() 
		{
			// Marking the result Cancel before the base close makes the Closing handler skip
			// validation and account creation.
			DialogResult = DialogResult.Cancel;

			// Let base class do the close
			base.CloseEx ();
		}

		private void NewAccountForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// If we are already doing something (e.g. a ProxyRequest), ignore the Menu button
			// and wait for that process to finish.
			if (ProxyControl != null)
			{
				e.Cancel = true;
				return;
			}

			// A Cancel result, or an account that is already created, lets the close proceed
			// unchecked.
			if (DialogResult != DialogResult.Cancel && !accountCreated)
			{
				// Editing is ended before the field values are read, so text still being typed is
				// included in the checks.
				rcNewAccount.EndEditMode();

				// The checks run in order (e-mail for WiFi, postal code, carrier for non-WiFi,
				// then phone in GSM mode); the first failure shows a warning and keeps the form
				// open.
				if (ExpressSettings.IsWiFiAccount && emailField.StrFieldValue.Length == 0)
				{
					MessageBox.Show(SharedStrings.EMailRequiredMsg,
						string.Empty,
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning,
						MessageBoxDefaultButton.Button1);
					e.Cancel = true;
					return;
				}
				else if (codeField.StrFieldValue.Length == 0)
				{
					MessageBox.Show(SharedStrings.PostalCodeRequredMsg,
									string.Empty,
									MessageBoxButtons.OK,
									MessageBoxIcon.Warning,
									MessageBoxDefaultButton.Button1);
					e.Cancel = true;
					return;
				}
				else if(!ExpressSettings.IsWiFiAccount && carrierField.StrFieldValue.Length == 0)
				{
					MessageBox.Show(SharedStrings.CarrierRequiredMsg,
									string.Empty,
									MessageBoxButtons.OK,
									MessageBoxIcon.Warning,
									MessageBoxDefaultButton.Button1);
					e.Cancel = true;
					return;
				}
				else if (bGSMMode)
				{
					if (phoneField.StrFieldValue.Length != 10)
					{
						MessageBox.Show(SharedStrings.PhoneNumberMsg,
										string.Empty,
										MessageBoxButtons.OK,
										MessageBoxIcon.Warning,
										MessageBoxDefaultButton.Button1);
						e.Cancel = true;
						return;
					}
				
					// If this is a first time entry of phone number, store the number.
					// Otherwise use the one we have stored	for this unit
					ExpressSettings.Phone = phoneField.StrFieldValue;
				}

				// Store the acquired values into settings
				ExpressSettings.ZIP = codeField.StrFieldValue;
				// The e-mail is stored even when it is empty, which is the case for non-WiFi
				// accounts.
				ExpressSettings.EMail = emailField.StrFieldValue;
				ExpressSettings.AllowAlphaNumericPostalCodes = (alphaNumericZip.IntFieldValue == 1);

				ExpressSettings.ConvertCarrierToID(carrierField.StrFieldValue);

				// Setup the new server
				SupercallProxyServer server = new SupercallProxyServer(true);
				// The account-creation request is queued before the channel-status request.
				server.Items.Add(new SupercallAccountCreation());
				server.Items.Add(new SupercallChannelStatus());

				// The close is cancelled in either case, and the form stays open until the
				// completion handler sets DialogResult OK.
				if (server.Items.Count > 0)
				{
					// Create the Proxy Server Progress Control
					ProxyControl = new ProxyServerProgressControl(server, false);

					// If the Proxy Server Proxy Control is created, 
					// then hook up to its ProxyRequestCompleted event.
					if (ProxyControl != null)
					{
						ProxyControl.ProxyRequestCompleted += 
							new ProxyRequestCompleted(ProxyControl_ProxyRequestCompleted);
						ProxyControl.Dock = DockStyle.Bottom;
						Controls.Add(ProxyControl);
					}
				}

				// Cancel this closing event
				e.Cancel = true;
			}
		}

		/// <summary>
		/// The server reference is taken before the progress control is disposed. Clearing
		/// ProxyControl removes the block on closing. Success requires both server.Success and
		/// ProcessResponse, and ProcessResponse is skipped when Success is false. Setting
		/// DialogResult OK starts another close, which passes because accountCreated is now true.
		/// </summary>
		private void ProxyControl_ProxyRequestCompleted(object sender)
		{
			SupercallProxyServer server = (SupercallProxyServer)ProxyControl.ProxyServer;
				
			// We are done with this instance of SuperCall
			Controls.Remove(ProxyControl);
			ProxyControl.Dispose();
			ProxyControl = null;

			// Error while communicating with Server 
			if (!server.Success || !server.ProcessResponse())
			{
				accountCreated = false;
			}
			else
			{
				// All went well, allow normal closing.
				accountCreated = true;
				DialogResult = DialogResult.OK;
			}
		}

		private void menuItemExit_Click(object sender, System.EventArgs e) 
		{
			// Setting DialogResult starts a close that Closing lets through without validation.
			DialogResult = DialogResult.Cancel;
		}

		private void menuOK_Click(object sender, System.EventArgs e)
		{
			// Starts the close that Closing turns into validation and the account request.
			DialogResult = DialogResult.OK;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// InitializeComponent never assigns components, so this null check is what
				// prevents a failure here.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuOK = new System.Windows.Forms.MenuItem();
			this.menuItemExit = new System.Windows.Forms.MenuItem();
			this.rcNewAccount = new RenderedControl();
			this.TitleBar = new RalleNix.Controls.TitleBar();
			this.TuxedoTitleBar = new RalleNix.Controls.TuxedoTitleBar();
			this.SuspendLayout();

			this.mainMenu1.MenuItems.Add(menuOK);
			this.mainMenu1.MenuItems.Add(menuItemExit);
			this.menuOK.Click += new System.EventHandler(this.menuOK_Click);
			this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);

			this.rcNewAccount.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rcNewAccount.Location = new System.Drawing.Point(0, 53);
			this.rcNewAccount.Name = "rcNewAccount";
			this.rcNewAccount.Size = new System.Drawing.Size(240, 241);
			this.rcNewAccount.TabIndex = 2;

			this.TitleBar.Dock = DockStyle.Top;
			this.TitleBar.Location = new System.Drawing.Point(0, 30);
			this.TitleBar.Name = "TitleBar";
			this.TitleBar.Size = new System.Drawing.Size(240, 23);
			this.TitleBar.TabIndex = 1;
			this.TuxedoTitleBar.Dock = System.Windows.Forms.DockStyle.Top;
			this.TuxedoTitleBar.Location = new System.Drawing.Point(0, 0);
			this.TuxedoTitleBar.Name = "TuxedoTitleBar";
			this.TuxedoTitleBar.Size = new System.Drawing.Size(240, 30);
			this.TuxedoTitleBar.TabIndex = 0;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.Controls.Add(this.rcNewAccount);
			this.Controls.Add(this.TitleBar);
			this.Controls.Add(this.TuxedoTitleBar);
			this.KeyPreview = true;
			this.Location = new System.Drawing.Point(0, 0);
			this.Menu = this.mainMenu1;
			this.Name = "NewAccountForm";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NewAccountForm_KeyDown);
			this.Load += new System.EventHandler(this.NewAccountForm_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.NewAccountForm_Closing);
			this.ResumeLayout(false);
		}
		#endregion

		#region Class Members
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenu1;
		private TuxedoTitleBar TuxedoTitleBar;
		private TitleBar TitleBar;
		private RenderedControl rcNewAccount;
		private MenuItem menuOK;
		private MenuItem menuItemExit;
		#endregion
	}
}
