/*
 * Lets the user pick Pocket Outlook contacts from a rendered list, either several by e-mail or one
 * by postal address, with a letter selector for jumping through the list. The contact collection,
 * both list handlers and their lookup tables are static, so RefreshContacts builds them once and
 * every instance shares them until the Refresh menu rebuilds them. The constructor attaches the
 * handler for the chosen mode, Load hooks list selection and sets focus, and Closing turns checked
 * or highlighted rows into SelectedItems and, for e-mail, ContactString. After the dialog closes,
 * callers read results through FirstSelectedContact, NextSelectedContact or GetSelectedAddress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Microsoft.WindowsMobile;

using Microsoft.WindowsMobile.Status;
using Microsoft.WindowsMobile.Forms;

using RalleNix.Controls;
using RalleNix.Data;
using RalleNix.Handler_Support;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

using MsPimContact = Microsoft.WindowsMobile.PocketOutlook.Contact;
using MsPimContacts = Microsoft.WindowsMobile.PocketOutlook.ContactCollection;



namespace RalleNix.Forms
{
	public class OutlookContactsForm : Form
	{
		public enum DisplayModes { Email, HomeAddress };
		public enum SelectionModes { Single = 0, Multi = 1 };

		#region Data Members

		protected static MsPimContacts Contacts;
		protected static CheckListHandler handlerEmail;
		protected static DefaultListHandler handlerAddress;
		/// <summary>
		/// Maps each address-list row to its index in Contacts; one contact can own two rows, home
		/// and business.
		/// </summary>
		protected static List<int> ItemIndexes;
		/// <summary>
		/// Each table maps a lower-case letter, or '#', to the first list row whose last name
		/// starts with it, and the letter selector jumps through it.
		/// </summary>
		protected static Hashtable dictFirstEntryIndexEmail;
		protected static Hashtable dictFirstEntryIndexAddress;
		protected static bool bRefreshing;
		
		/// <summary>
		/// Contact indexes gathered when the form closes with OK; NdxSelectedItem is the read
		/// cursor over them.
		/// </summary>
		protected List<int> SelectedItems = new List<int>();
		protected int NdxSelectedItem;
		public string ContactString = string.Empty;
		public DisplayModes DisplayMode;
		public SelectionModes SelectionMode = SelectionModes.Multi;
		protected ISupportTabbing activeControl;
		protected ISupportTabbing ActiveControl
		{
			get { return activeControl; }
			// The outgoing control loses focus before the new one gains it; the new value must not
			// be null, since SetFocus is called on it.
			set
			{
				if (activeControl != null) activeControl.LoseFocus();
				activeControl = value;
				activeControl.SetFocus();
			}
		}
		private MainMenu mainMenu1;
		private MenuItem menuOK;
		private TuxedoTitleBar tuxedoTitleBar1;
		private Panel panel1;
		private TitleBar titleBar1;
		private RenderedListControl rlContacts;
		private MenuItem menuItem1;
		private MenuItem menuCancel;
		private MenuItem menuItem2;
		private MenuItem menuItemRefresh;
		private SimpleSelectorAbc simpleSelectorAbc;

		#endregion

		#region Properties

		/// <summary>
		/// Resets the cursor and returns the first selected contact, or null if none; call it
		/// before NextSelectedContact.
		/// </summary>
		public MsPimContact FirstSelectedContact
		{
			get
			{
				MsPimContact contact = null;

				NdxSelectedItem = 0;
				if (SelectedItems.Count > 0)
				{
					int ndx = SelectedItems[NdxSelectedItem];
					contact = Contacts[ndx];
					NdxSelectedItem++;
				}

				return contact;
			}
		}

		/// <summary>
		/// Returns the contact after the last one handed out and advances the cursor, or null once
		/// all have been returned.
		/// </summary>
		public MsPimContact NextSelectedContact
		{
			get
			{
				MsPimContact contact = null;

				if (NdxSelectedItem < SelectedItems.Count)
				{
					int ndx = SelectedItems[NdxSelectedItem];
					contact = Contacts[ndx];
					NdxSelectedItem++;
				}

				return contact;
			}
		}

		/// <summary>
		/// Returns the first selected contact. UseBusinessAddress is true when the highlighted row
		/// contains (Business) past its first character, which only business rows built by
		/// RefreshContacts do.
		/// </summary>
		public MsPimContact GetSelectedAddress(out bool UseBusinessAddress)
		{
			MsPimContact contact = null;

			UseBusinessAddress = false;
			if (handlerAddress != null)
			{
				NdxSelectedItem = 0;
				if (SelectedItems.Count > 0)
				{
					int ndx = SelectedItems[NdxSelectedItem];
					contact = Contacts[ndx];
					int selectedNdx = handlerAddress.GetSelectedIndex();
					string s = (string)handlerAddress.Items[selectedNdx];
					UseBusinessAddress = s.IndexOf( "(Business)" ) > 0;
				}
			}

			return contact;
		}

		#endregion

		#region Constructors

		public OutlookContactsForm( DisplayModes mode )
		{
			InitializeComponent();
			LocalizeForm();

			Cursor.Current = Cursors.WaitCursor;

			DisplayMode = mode;
			// A failed load leaves Contacts null, so each new form tries again.
			if (Contacts == null) RefreshContacts();

			if ( DisplayMode == DisplayModes.Email)
				InitEmailHandler();
			else if (DisplayMode == DisplayModes.HomeAddress)
				InitAddressHandler();

			Cursor.Current = Cursors.Default;

			// Hook up simple selector
			simpleSelectorAbc.SelectorIndexChanged += new SelectorIndexChanged(simpleSelectorAbc_SelectorIndexChanged);

			Utility.InitializeTitleBarCommandBar( tuxedoTitleBar1, null, this, this.Text );
		}

		#endregion

		#region Methods

		private void LocalizeForm()
		{
			menuOK.Text = SharedStrings.Done;
			menuItem1.Text = SharedStrings.Menu;
			menuCancel.Text = SharedStrings.Cancel;
			menuItemRefresh.Text = SharedStrings.RefreshContacts;
			this.Text = SharedStrings.EMailContacts;
		}
		
		/// <summary>
		/// Rebuilds the whole static cache. The e-mail list gets exactly one row per contact, in
		/// collection order, so a row index there equals the contact index, which Closing relies
		/// on. On any exception Contacts is set to null and false is returned.
		/// </summary>
		public static bool RefreshContacts()
		{
			if ( bRefreshing ) return false;

			bool bRet = false;

			try
			{
				Contacts = Utility.GetContactsCollection();

				handlerEmail = new CheckListHandler();
				handlerAddress = new DefaultListHandler();
				ItemIndexes = new List<int>();

				dictFirstEntryIndexEmail = new Hashtable( 29 );
				dictFirstEntryIndexAddress = new Hashtable( 29 );

				int i = 0;
				foreach ( MsPimContact contact in Contacts )
				{
					// E-Mail handler
					handlerEmail.Items.Add( OutlookContact.GetName( contact ) + " (" + contact.Email1Address + ")" );
					handlerEmail.CheckStateItems.Add( false );
					AddToFirstIndexDictionary( dictFirstEntryIndexEmail, contact.LastName, handlerEmail.Items.Count - 1 );

					// Don't add {white space}, <empty string>, etc to Addresses list
					if ((contact.LastName != string.Empty) || (contact.FirstName != string.Empty) || (contact.CompanyName != string.Empty))
					{
						// Home Address
						if (!((contact.HomeAddressPostalCode == string.Empty) && (((contact.HomeAddressCity == string.Empty) || (contact.HomeAddressState == string.Empty)))))
						{
							// The name, the street, and the city, state and postal code are joined
							// with the literal !@~ marker.
							string s = string.Format("{0}, {1}!@~{2}!@~{3}, {4} {5}", contact.LastName, contact.FirstName,
							                         contact.HomeAddressStreet,
							                         contact.HomeAddressCity, contact.HomeAddressState,
							                         contact.HomeAddressPostalCode);

							handlerAddress.Items.Add(s);
							ItemIndexes.Add(i);
							AddToFirstIndexDictionary(dictFirstEntryIndexAddress, contact.LastName, handlerAddress.Items.Count - 1);
						}
						// Business Address
						if (!((contact.BusinessAddressPostalCode == string.Empty) && (((contact.BusinessAddressCity == string.Empty) || (contact.BusinessAddressState == string.Empty)))))
						{
							string s2;
							// Business rows carry the company name when there is one, else last
							// and first name, and always end in (Business).
							if (contact.CompanyName != string.Empty)
							{
								s2 = string.Format("{0} (Business)", contact.CompanyName);
							}
							else
							{
								s2 = string.Format("{0}, {1} (Business)", contact.LastName, contact.FirstName);
							}

							string s3 = string.Format( "{0}!@~{1}!@~{2}, {3} {4}", s2, 
							                           contact.BusinessAddressStreet, 
							                           contact.BusinessAddressCity, contact.BusinessAddressState,
							                           contact.BusinessAddressPostalCode );

							handlerAddress.Items.Add( s3 );
							ItemIndexes.Add(i);
							// Business rows are indexed under the contact's last name even when
							// labeled with the company.
							AddToFirstIndexDictionary( dictFirstEntryIndexAddress, contact.LastName, handlerAddress.Items.Count - 1 );
						}
					}

					i++;
				}
				bRet = true;
			}
			catch
			{
				Contacts = null;
				bRet = false;
			}
			bRefreshing = false;

			return bRet;
		}

		/// <summary>
		/// Keeps only the first row seen for each letter, so with Smith at row 4 and Stone at row 7
		/// the key 's' maps to 4. Letters outside a to z go under '#', and empty names are not
		/// recorded.
		/// </summary>
		private static void AddToFirstIndexDictionary( Hashtable dictionary, string s, int index )
		{
			if ( (s != string.Empty) && (dictionary != null) )
			{
				char c = s.ToLower()[0];
				if ( (c < 'a') || (c > 'z') ) c = '#';
				if ( dictionary[c] == null ) dictionary.Add( c, index );
			}
		}

		/// <summary>
		/// Attaches the shared e-mail handler and clears earlier checks and right-hand items, so
		/// each opening starts with nothing chosen; any exception is swallowed.
		/// </summary>
		private void InitEmailHandler()
		{
			try
			{
				rlContacts.SupportRenderedListHandler = handlerEmail;
				handlerEmail.UncheckAllItems();
				handlerEmail.RightItems = new List<string>();
				handlerEmail.CalcItemHeight();
			}
			catch
			{
			};
		}

		/// <summary>
		/// Attaches the shared address handler and recomputes row height; any exception is
		/// swallowed.
		/// </summary>
		private void InitAddressHandler()
		{
			try
			{
				rlContacts.SupportRenderedListHandler = handlerAddress;
				handlerAddress.CalcItemHeight();
			}
			catch
			{
			};
		}

		#endregion

		#region Event Handlers

		private void rlContacts_ListItemSelected( object sender, RalleNix.Controls.RenderedListEventArgs e )
		{
			ActiveControl = rlContacts;

			if ( (DisplayMode == DisplayModes.Email) && (handlerEmail != null) )
			{
				// In Single mode, choosing an unchecked row clears all others and checks it;
				// choosing a checked row, or any row in Multi mode, toggles it.
				bool bChecked = handlerEmail.CheckStateItems[e.SelectedIndex];
				if ( (!bChecked) && (SelectionMode == SelectionModes.Single) )
				{
					handlerEmail.UncheckAllItems();
					handlerEmail.CheckStateItems[e.SelectedIndex] = true;
				}
				else handlerEmail.ToggleItemCheck( e.SelectedIndex );
			}
			rlContacts.Invalidate();
		}

		private void OutlookContactsForm_KeyDown(object sender, KeyEventArgs e)
		{
			// An Up or Left the active control cannot take moves focus to the letter selector; a
			// Down the selector cannot take applies its letter and moves focus to the list.
			if ( (e.KeyCode == Keys.Up) && (!ActiveControl.MoveUp()) )
			{
				if ( ActiveControl != simpleSelectorAbc ) ActiveControl = simpleSelectorAbc;
			}

			if ( (e.KeyCode == Keys.Down) && (!ActiveControl.MoveDown()) )
			{
				if ( ActiveControl == simpleSelectorAbc )
				{
					ActiveControl.Action();
					ActiveControl = rlContacts;
				}
			}

			if ( (e.KeyCode == Keys.Left) && (!ActiveControl.MoveLeft( false )) )
			{
				if ( ActiveControl != simpleSelectorAbc ) ActiveControl = simpleSelectorAbc;
			}

			if ( e.KeyCode == Keys.Right ) ActiveControl.MoveRight( false );

			// Return runs the active control's action; from the selector, focus moves to the list,
			// and on the list in address mode the dialog closes with OK.
			if ( e.KeyCode == Keys.Return )
			{
				ActiveControl.Action();

				if ( ActiveControl == simpleSelectorAbc ) ActiveControl = rlContacts;
				else if ( (ActiveControl == rlContacts) && (DisplayMode == DisplayModes.HomeAddress) ) DialogResult = DialogResult.OK;
			}
		}

		private void OutlookContactsForm_Load(object sender, EventArgs e)
		{
			// With no contacts the form shows a message for its mode and cancels itself before
			// list selection is hooked up.
			if ( (Contacts == null) || (Contacts.Count == 0) )
			{
				string s = string.Empty;
				if (DisplayMode == DisplayModes.Email)
				{
					s = SharedStrings.NoEMailMsg;
				}
				else if (DisplayMode == DisplayModes.HomeAddress)
				{
					s = SharedStrings.NoContactsMsg;
				}

				MessageBox.Show(s, SharedStrings.AppName);
				DialogResult = DialogResult.Cancel;
				return;
			}

			rlContacts.ListItemSelected +=new RalleNix.Controls.ListItemSelected(rlContacts_ListItemSelected);

			titleBar1.Title = SharedStrings.Contacts;
			ActiveControl = rlContacts;
		}

		private void OutlookContactsForm_Closing(object sender, CancelEventArgs e)
		{
			if ( DialogResult == DialogResult.OK )
			{
				if ( (DisplayMode == DisplayModes.Email) && (handlerEmail != null) && (handlerEmail.CheckStateItems.Count > 0) )
				{
					StringBuilder sb = new StringBuilder();
					// Loops over Contacts.Count, relying on one e-mail row per contact; two
					// checked contacts give their two Email1Address values joined by one
					// semicolon.
					for ( int ndx = 0; ndx < Contacts.Count; ndx++ )
					{
						if ( handlerEmail.CheckStateItems[ndx] )
						{
							if ( sb.Length > 0 ) sb.Append( ";" );
							sb.Append( Contacts[ndx].Email1Address );
							SelectedItems.Add( ndx );
						}
					}
					ContactString = sb.ToString();
				}
				else if ( (DisplayMode == DisplayModes.HomeAddress) && (handlerAddress != null) )
				{
					// The highlighted row is mapped through ItemIndexes to its contact; -1 means
					// nothing is highlighted and nothing is added.
					int selectedNdx = handlerAddress.GetSelectedIndex();
					if ( selectedNdx > -1 )
					{
						int contactNdx = ItemIndexes[selectedNdx];
						SelectedItems.Add( contactNdx );
					}
				}
			}
		}

		private void menuOK_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}

		private void menuCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private void menuItemRefresh_Click(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;

			// The refresh creates new handler objects, so the handler for the current mode must be
			// attached to the list again.
			RefreshContacts();
			if ( DisplayMode == DisplayModes.Email )
				InitEmailHandler();
			else if ( DisplayMode == DisplayModes.HomeAddress )
				InitAddressHandler();

			Cursor.Current = Cursors.Default;

			this.Invalidate();
		}

		private void simpleSelectorAbc_SelectorIndexChanged( object sender, int newIndex )
		{
			Hashtable dictionary = null;

			if ( DisplayMode == DisplayModes.Email )
			{
				dictionary = dictFirstEntryIndexEmail;
			}
			else if ( DisplayMode == DisplayModes.HomeAddress ) 
			{
				dictionary = dictFirstEntryIndexAddress;
			}

			if ( dictionary != null )
			{
				// Starting from the selector's current letter, NextSubIndex is asked for further
				// letters until one has an entry in the table or '\0' ends the search.
				char c = simpleSelectorAbc.GetSubIndex();
				while ( c != '\0' )
				{
					if ( dictionary[c] == null )
					{
						c = simpleSelectorAbc.NextSubIndex();
					}
					else
					{
						int i = (int) dictionary[c];

						if ( DisplayMode == DisplayModes.Email )
						{
							handlerEmail.Index = i;
						}
						else
						{
							handlerAddress.Index = i;
						}


						// The list is invalidated here only when EnsureSelectedItemVisible returns
						// false.
						if ( rlContacts.EnsureSelectedItemVisible() )
						{
							break;
						}
						else
						{
							rlContacts.Invalidate();
							return;
						}
					}
				}
			}
		}

		#endregion

		#region Component Data Memebers

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#endregion
		#region dispose
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuOK = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuCancel = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItemRefresh = new System.Windows.Forms.MenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rlContacts = new RalleNix.Controls.RenderedListControl();
            this.simpleSelectorAbc = new RalleNix.Controls.SimpleSelectorAbc();
            this.titleBar1 = new RalleNix.Controls.TitleBar();
            this.tuxedoTitleBar1 = new RalleNix.Controls.TuxedoTitleBar();
            this.panel1.SuspendLayout();
            this.SuspendLayout();

            this.mainMenu1.MenuItems.Add(this.menuOK);
            this.mainMenu1.MenuItems.Add(this.menuItem1);
            this.menuOK.Click += new System.EventHandler(this.menuOK_Click);
            this.menuItem1.MenuItems.Add(this.menuCancel);
            this.menuItem1.MenuItems.Add(this.menuItem2);
            this.menuItem1.MenuItems.Add(this.menuItemRefresh);
            this.menuCancel.Click += new System.EventHandler(this.menuCancel_Click);
            this.menuItem2.Text = "-";
            this.menuItemRefresh.Click += new System.EventHandler(this.menuItemRefresh_Click);
            this.panel1.Controls.Add(this.rlContacts);
            this.panel1.Controls.Add(this.simpleSelectorAbc);
            this.panel1.Controls.Add(this.titleBar1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 30);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(240, 264);
            this.rlContacts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rlContacts.Location = new System.Drawing.Point(0, 44);
            this.rlContacts.Name = "rlContacts";
            this.rlContacts.Size = new System.Drawing.Size(240, 220);
            this.rlContacts.TabIndex = 1;
            this.simpleSelectorAbc.Dock = System.Windows.Forms.DockStyle.Top;
            this.simpleSelectorAbc.Location = new System.Drawing.Point(0, 24);
            this.simpleSelectorAbc.Name = "simpleSelectorAbc";
            this.simpleSelectorAbc.Size = new System.Drawing.Size(240, 20);
            this.simpleSelectorAbc.TabIndex = 0;
            this.titleBar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.titleBar1.Location = new System.Drawing.Point(0, 0);
            this.titleBar1.Name = "titleBar1";
            this.titleBar1.Size = new System.Drawing.Size(240, 24);
            this.titleBar1.TabIndex = 0;
            this.tuxedoTitleBar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tuxedoTitleBar1.Location = new System.Drawing.Point(0, 0);
            this.tuxedoTitleBar1.Name = "tuxedoTitleBar1";
            this.tuxedoTitleBar1.Size = new System.Drawing.Size(240, 30);
            this.tuxedoTitleBar1.TabIndex = 0;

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
            this.Name = "OutlookContactsForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.OutlookContactsForm_Closing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OutlookContactsForm_KeyDown);
            this.Load += new System.EventHandler(this.OutlookContactsForm_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
		}
		#endregion
	}
}
