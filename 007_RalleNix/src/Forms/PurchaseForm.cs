/*
 * Runs a multi-screen purchase wizard on one form. A product setter (CatItem, PremItem or Alias)
 * loads the product, asks the server for account status and picks the first screen, Load builds
 * every screen's contents, and SetViewType shows one screen at a time. Menu and command-bar
 * actions set DialogResult to OK, which starts closing; PurchaseForm_Closing cancels that close
 * and moves on according to ViewType. Validation and purchase go through SupercallProxyServer, and
 * a free product or a successful extras purchase ends in a file download and an install launch.
 * ViewType, ViewTypeReturn and ViewTypeMissingInfoReturn hold the wizard's position.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.IO;

using RalleNix.Debug;
using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Controls;
using RalleNix.Server;
using RalleNix.Server.Supercall;
using RalleNix.Controls.DataEntry;

using RalleNix.Interfaces;
using RalleNix.Handler_Support;

namespace RalleNix.Forms
{
	/// <summary>
	/// Dialog that walks the user from billing details to a finished order. Callers set one of the
	/// product setters after construction and before the form is shown. The form ends with
	/// DialogResult OK or Cancel.
	/// </summary>
	public class PurchaseForm : BaseForm
	{
		#region Member Stuff

		/// <summary>
		/// IDs carried by command-bar items. CommandBar_CommandBarItemClicked maps each ID to the
		/// matching menu handler, and the pay-by screen adds its items with the same values 0, 5
		/// and 6 written as literals.
		/// </summary>
		private const int CMDBAR_CANCEL = 0;
		private const int CMDBAR_CONTINUE = 2;
		private const int CMDBAR_CHANGEINFO = 3;
		private const int CMDBAR_CHANGECARD = 4;
		private const int CMDBAR_CREDITCARD = 5;
		private const int CMDBAR_PHONEBILL = 6;

		/// <summary>
		/// Chosen by the caller and read only after a successful purchase: Channels saves the
		/// channel cache and closes, while Extras goes on to the download step.
		/// </summary>
		public enum PurchaseMode : int
		{
			Channels,
			Extras,
		}
		/// <summary>
		/// Defaults to Channels, the enum's first value, when the caller never sets it.
		/// </summary>
		public PurchaseMode FormPurchaseMode;

		/// <summary>
		/// One value per wizard screen. NONE only serves as the empty marker for ViewTypeReturn and
		/// for an unmatched change-info selection.
		/// </summary>
		public enum ViewTypes : int
		{
			NONE,
			ChoosePayByMethod,
			BasicInfo,
			InfoCorrect,
			CreditCardEntry,
			MissingInfo,
			PromoCodeEntry,
			ShippingEntry,
			ShippingVerify,
			Review,
			ChangeInfo,
			Confirm,
			ProcessingTx,
			TxFailed,
			TxSucceeded,
			DownloadApp,
		}
		/// <summary>
		/// Screen currently shown. SetViewType sets it, and PurchaseForm_Closing reads it to decide
		/// what Continue, OK, Yes, Purchase or Try Again do next.
		/// </summary>
		public ViewTypes ViewType = ViewTypes.BasicInfo;
		/// <summary>
		/// Screen that No and the MissingInfo OK button go back to. The Closing handler sets it to
		/// the screen whose required fields were found empty, and it starts as BasicInfo.
		/// </summary>
		public ViewTypes ViewTypeMissingInfoReturn = ViewTypes.BasicInfo;
		/// <summary>
		/// Screen parked by the product setters when the pay-by-method choice is put in front of
		/// it. The verify, card-entry and credit-card choice steps resume it once and then reset it
		/// to NONE.
		/// </summary>
		public ViewTypes ViewTypeReturn = ViewTypes.NONE;

		/// <summary>
		/// Progress control for the download in flight. The DownloadApp branch creates it, the
		/// completion handlers remove, dispose and null it, and the cancel handlers cancel its
		/// request.
		/// </summary>
		private RalleNix.Server.ProxyServerProgressControl ProxyControl = null;
		/// <summary>
		/// Process started for a downloaded .cab file, kept so ActivateInstall can bring its window
		/// forward.
		/// </summary>
		protected System.Diagnostics.Process InstallProcess = null;
		private int _Action = 0;

		/// <summary>
		/// Set in the constructor when the configuration property logpurchasing equals "1". It
		/// guards every log call in the purchase flow.
		/// </summary>
		protected bool bLog = false;

		/// <summary>
		/// Product details copied in by the setters. ProductRequiresEmail and
		/// ProductRequiresShipping also decide which fields Load adds, so they must be set before
		/// Load runs.
		/// </summary>
		protected string		ProductID = String.Empty;
		protected bool			ProductRequiresEmail = false;
		protected bool			ProductRequiresShipping = false;
		protected bool			CanPayWithCreditCard = false;
		protected bool			CanPayWithPhoneBill = false;
		/// <summary>
		/// True when the phone bill is the chosen payment. It decides whether card values go into
		/// the request strings and which wording the success message uses.
		/// </summary>
		protected bool			PayWithPhoneBill = false;
		/// <summary>
		/// Total, OrderNum and ErrorMsg come from the last purchase call and feed the success or
		/// failure message.
		/// </summary>
		protected string		Total = String.Empty;
		protected string		OrderNum = String.Empty;
		protected string		ErrorMsg = String.Empty;
		protected bool			ProductIsFree = false;
		/// <summary>
		/// Download link returned by a successful purchase. The DownloadApp step fetches it when
		/// the product is not free.
		/// </summary>
		public    string		DownloadURL = String.Empty;
		/// <summary>
		/// Set when the user confirms a cancel or closes, and cleared on entering DownloadApp.
		/// While it is true, the download completion handlers skip installing.
		/// </summary>
		private   bool			Cancelled = false;

		/// <summary>
		/// Loads a catalog product and picks the first screen. The setter writes to
		/// ctrlReviewConfirmation, so the constructor must already have run, and it must come
		/// before Load, which shows ViewType.
		/// </summary>
		public RalleNix.Data.CatalogItem CatItem
		{
			set
			{
				this.ProductID					= value.ID;
				this.ProductIsFree				= value.IsFree;
				this.ctrlReviewConfirmation.Product	= value.Name;
				this.ctrlReviewConfirmation.Price		= value.Price;
				this.ProductRequiresEmail		= value.RequireEmail;
				this.ProductRequiresShipping	= value.RequireShipping;
				this.CanPayWithPhoneBill		= value.AllowCarrierBillPurchase;
				this.CanPayWithCreditCard		= value.AllowCreditCardPurchase;

				Cursor.Current = Cursors.WaitCursor;

				// The account-status request is processed here, before the checks below read
				// AccountSettings and ExpressSettings.
				SupercallProxyServer ssps = new SupercallProxyServer(true);
				ssps.Items.Add(new SupercallAccountStatus());
				ssps.Process(false);
				ssps.ProcessResponse();

				Cursor.Current = Cursors.Default;

				// The first screen is the earliest step still lacking data. Basic info comes first
				// when last name or zip is empty, or when email is empty and the product needs
				// email or shipping. Then shipping, then card entry if no Vref is stored and cards
				// are accepted, else Review. For example, a shipping product with complete billing
				// but no shipping info starts at ShippingEntry.
				if (AccountSettings.LastName == String.Empty || AccountSettings.Zip == String.Empty ||
					((ProductRequiresEmail || ProductRequiresShipping) && ((ExpressSettings.EMail == String.Empty))))
				{
					this.ViewType = PurchaseForm.ViewTypes.BasicInfo;
				}
				else if (ProductRequiresShipping && !(AccountSettings.HaveShippingInfo()))
				{
					this.ViewType = PurchaseForm.ViewTypes.ShippingEntry;
				}
				else if (AccountSettings.Vref == String.Empty && CanPayWithCreditCard)
				{
					this.ViewType = PurchaseForm.ViewTypes.CreditCardEntry;
				}
				else
				{
					this.ViewType = PurchaseForm.ViewTypes.Review;
				}

				// With both payment methods allowed, the pay-by choice comes first and the screen
				// just chosen is parked in ViewTypeReturn. With phone bill only, that method is
				// fixed and no choice is shown.
				if (CanPayWithPhoneBill && CanPayWithCreditCard)
				{
					this.ViewTypeReturn = this.ViewType;
					this.ViewType = ViewTypes.ChoosePayByMethod;
				}
				else if (CanPayWithPhoneBill)
				{
					this.PayWithPhoneBill = true;
				}

				// A free product overrides everything above and goes straight to the download
				// screen, though the account request has already been made.
				if (this.ProductIsFree)
				{
					this.ViewType = ViewTypes.DownloadApp;
				}
			}
		}
		/// <summary>
		/// Same flow as CatItem for a premium item, with two differences. It also requests premium
		/// purchase info, and it sets neither Requires flag, so no email or shipping checks apply
		/// and there is no free-product shortcut.
		/// </summary>
		public RalleNix.Data.PremiumItem PremItem
		{
			set
			{
				this.ProductID					= value.ID;
				this.ProductIsFree				= value.IsFree;
				this.CanPayWithPhoneBill		= value.AllowCarrierBillPurchase;
				this.CanPayWithCreditCard		= value.AllowCreditCardPurchase;

				this.ctrlReviewConfirmation.Product	= value.Name;
				this.ctrlReviewConfirmation.Price		= value.Price;

				Cursor.Current = Cursors.WaitCursor;

				SupercallProxyServer ssps = new SupercallProxyServer(true);
				ssps.Items.Add(new SupercallPremiumPurchaseInfo());
				// Both requests go in one batch, and the batch's response is processed before the
				// billing checks run.
				ssps.Items.Add(new SupercallAccountStatus());
				ssps.Process(false);
				ssps.ProcessResponse();

				Cursor.Current = Cursors.Default;

				// Checks run in order: billing last name and zip, then a stored Vref when cards
				// are accepted, else Review.
				if (AccountSettings.LastName == String.Empty || AccountSettings.Zip == String.Empty)
				{
					this.ViewType = PurchaseForm.ViewTypes.BasicInfo;
				}
				else if (AccountSettings.Vref == String.Empty && CanPayWithCreditCard)
				{
					this.ViewType = PurchaseForm.ViewTypes.CreditCardEntry;
				}
				else
				{
					this.ViewType = PurchaseForm.ViewTypes.Review;
				}

				// As in CatItem, a product payable both ways gets the pay-by choice first and
				// keeps the computed screen in ViewTypeReturn.
				if (CanPayWithPhoneBill && CanPayWithCreditCard)
				{
					this.ViewTypeReturn = this.ViewType;
					this.ViewType = ViewTypes.ChoosePayByMethod;
				}
				else if (CanPayWithPhoneBill)
				{
					this.PayWithPhoneBill = true;
				}
			}
		}
		/// <summary>
		/// Looks the premium item up by alias, then follows the PremItem path. An unknown alias
		/// throws before any server request is made.
		/// </summary>
		public string Alias
		{
			set
			{
				RalleNix.Data.PremiumItem pi = RalleNix.Data.PremiumSettings.Instance.FindPremiumItemFromAlias( value );
				if( pi != null )
				{
					this.ProductID					= pi.ID;
					this.ProductIsFree				= pi.IsFree;
					this.CanPayWithPhoneBill		= pi.AllowCarrierBillPurchase;
					this.CanPayWithCreditCard		= pi.AllowCreditCardPurchase;

					this.ctrlReviewConfirmation.Product = pi.Name;
					this.ctrlReviewConfirmation.Price   = pi.Price;                    
				}
				else
				{
					throw new Exception( string.Format( "Unable to access Premium Channel({0})", value ) );
				}

				Cursor.Current = Cursors.WaitCursor;

				SupercallProxyServer ssps = new SupercallProxyServer(true);
				ssps.Items.Add(new SupercallPremiumPurchaseInfo());
				ssps.Items.Add(new SupercallAccountStatus());
				ssps.Process(false);
				ssps.ProcessResponse();

				Cursor.Current = Cursors.Default;

				if (AccountSettings.LastName == String.Empty || AccountSettings.Zip == String.Empty)
				{
					this.ViewType = PurchaseForm.ViewTypes.BasicInfo;
				}
				else if (AccountSettings.Vref == String.Empty && CanPayWithCreditCard)
				{
					this.ViewType = PurchaseForm.ViewTypes.CreditCardEntry;
				}
				else
				{
					this.ViewType = PurchaseForm.ViewTypes.Review;
				}

				// A phone-bill-only product fixes the payment here, so no pay-by screen is shown.
				if (CanPayWithPhoneBill && CanPayWithCreditCard)
				{
					this.ViewTypeReturn = this.ViewType;
					this.ViewType = ViewTypes.ChoosePayByMethod;
				}
				else if (CanPayWithPhoneBill)
				{
					this.PayWithPhoneBill = true;
				}
			}
		}

		#endregion

		public int Action
		{
			get
			{
				return _Action;
			}
		}

		#region Prompt For Missing Fields

		/// <summary>
		/// Billing fields on the BasicInfo screen. Load fills them from AccountSettings, and the
		/// Closing handler checks and saves them.
		/// </summary>
		protected RenderedField rfFirst					= new RenderedField(RenderedBase.FieldType.typeEdit, "firstname", "", -1, RalleNix.Data.SharedStrings.FirstName + ":");
		protected RenderedField rfLast					= new RenderedField(RenderedBase.FieldType.typeEdit, "lastname", "", -1, RalleNix.Data.SharedStrings.LastName + ":");
		protected RenderedField rfZip					= new RenderedField(RenderedBase.FieldType.typeEdit, "zip", "", -1, RalleNix.Data.SharedStrings.ZIPPostalCode + ":");
		protected RenderedField rfPassword				= new RenderedField(RenderedBase.FieldType.typeEdit, "password", "", -1, RalleNix.Data.SharedStrings.Password + ":");
		protected RenderedField rfEmail					= new RenderedField(RenderedBase.FieldType.typeEdit, "email", "", -1, RalleNix.Data.SharedStrings.EMail + ":");
		/// <summary>
		/// Read-only copies shown on the InfoCorrect screen. SetViewType copies the current values
		/// into them each time that screen opens.
		/// </summary>
		protected RenderedField rfVerifyFirst			= new RenderedField(RenderedBase.FieldType.typeEdit, "vFirst", "", -1, RalleNix.Data.SharedStrings.FirstName + ":");
		protected RenderedField rfVerifyLast			= new RenderedField(RenderedBase.FieldType.typeEdit, "vLast", "", -1, RalleNix.Data.SharedStrings.LastName + ":");
		protected RenderedField rfVerifyZip				= new RenderedField(RenderedBase.FieldType.typeEdit, "vZip", "", -1, RalleNix.Data.SharedStrings.ZIPPostalCode + ":");
		protected RenderedField rfVerifyPass			= new RenderedField(RenderedBase.FieldType.typeEdit, "vPass", "", -1, RalleNix.Data.SharedStrings.Password + ":");
		protected RenderedField rfVerifyEmail			= new RenderedField(RenderedBase.FieldType.typeEdit, "vEmail", "", -1, RalleNix.Data.SharedStrings.EMail + ":");

		/// <summary>
		/// Card-entry fields. For the list fields, the Closing handler treats an IntFieldValue of
		/// -1 as no choice; other values index the lists built in rcCCEntry_CustomFormActivateItem.
		/// </summary>
		private RenderedField rfCCType					= new RenderedField(RenderedBase.FieldType.typeList, "cctype", RalleNix.Data.SharedStrings.SelectCardType, -1, RalleNix.Data.SharedStrings.CreditCard + ":");
		private RenderedField rfCCNumber				= new RenderedField(RenderedBase.FieldType.typeEdit, "ccnumber", "", 0, RalleNix.Data.SharedStrings.CreditCardNumber + ":");
		private RenderedField rfCCSecurityCode			= new RenderedField(RenderedBase.FieldType.typeEdit, "securitycode", "", 0, RalleNix.Data.SharedStrings.SecurityCode + "*:");
		private RenderedField rfCCExpirationMonth		= new RenderedField(RenderedBase.FieldType.typeList, "expirationmonth", RalleNix.Data.SharedStrings.Month, -1, RalleNix.Data.SharedStrings.ExpirationMonth + ":");
		private RenderedField rfCCExpirationYear		= new RenderedField(RenderedBase.FieldType.typeList, "expirationyear", RalleNix.Data.SharedStrings.Year, -1, RalleNix.Data.SharedStrings.ExpirationYear + ":");
		/// <summary>
		/// Read-only field with no label, added as the card screen's last item.
		/// </summary>
		private RenderedField rfHiddenScrollHelper		= new RenderedField(RenderedBase.FieldType.typeEdit, "hidden", "", 0, "");

		/// <summary>
		/// Button handled in rcCCEntry_CustomFormButtonClicked by its name, whatsthis.
		/// </summary>
		private RenderedButton rbCCWhatsThis				= new RenderedButton("whatsthis", RalleNix.Data.SharedStrings.WhatsThis, 85, RenderedButton.ButtonAlignment.Left, 0);

		/// <summary>
		/// Shipping entry fields. The name fields are read-only and are filled from the billing
		/// name whenever ShippingEntry opens.
		/// </summary>
		private RenderedField rfShipFirstName			= new RenderedField(RenderedBase.FieldType.typeEdit, "shipFirst", "", 0, RalleNix.Data.SharedStrings.FirstName + ":");
		private RenderedField rfShipLastName = new RenderedField(RenderedBase.FieldType.typeEdit, "shipLast", "", 0, RalleNix.Data.SharedStrings.LastName + ":");
		private RenderedField rfShipAddress			= new RenderedField(RenderedBase.FieldType.typeEdit, "shipAddress", "", 0, RalleNix.Data.SharedStrings.Address + ":");
		private RenderedField rfShipCity = new RenderedField(RenderedBase.FieldType.typeEdit, "shipCity", "", 0, RalleNix.Data.SharedStrings.City + ":");
		private RenderedField rfShipState = new RenderedField(RenderedBase.FieldType.typeList, "shipState", RalleNix.Data.SharedStrings.State, -1, RalleNix.Data.SharedStrings.State + ":");
		private RenderedField rfShipZip = new RenderedField(RenderedBase.FieldType.typeEdit, "shipZip", "", 0, RalleNix.Data.SharedStrings.ZIPPostalCode + ":");

		/// <summary>
		/// Read-only copies for ShippingVerify. They reuse the entry fields' names but sit in a
		/// different rendered control.
		/// </summary>
		private RenderedField rfVerifyShipFirstName	= new RenderedField(RenderedBase.FieldType.typeEdit, "shipFirst", "", 0, RalleNix.Data.SharedStrings.FirstName + ":");
		private RenderedField rfVerifyShipLastName	= new RenderedField(RenderedBase.FieldType.typeEdit, "shipLast", "", 0, RalleNix.Data.SharedStrings.LastName + ":");
		private RenderedField rfVerifyShipAddress		= new RenderedField(RenderedBase.FieldType.typeEdit, "shipAddress", "", 0, RalleNix.Data.SharedStrings.Address + ":");
		private RenderedField rfVerifyShipCity		= new RenderedField(RenderedBase.FieldType.typeEdit, "shipCity", "", 0, RalleNix.Data.SharedStrings.City + ":");
		private RenderedField rfVerifyShipState		= new RenderedField(RenderedBase.FieldType.typeEdit, "shipState", "", 0, RalleNix.Data.SharedStrings.State + ":");
		private RenderedField rfVerifyShipZip			= new RenderedField(RenderedBase.FieldType.typeEdit, "shipZip", "", 0, RalleNix.Data.SharedStrings.ZIPPostalCode + ":");

		/// <summary>
		/// Each RenderedControl is one screen. All are docked to fill panel1, and SetViewType shows
		/// only the one for the current screen.
		/// </summary>
		protected RalleNix.Controls.DataEntry.RenderedControl rcPurchaseForm;
		private RalleNix.Controls.DataEntry.RenderedControl rcCCEntry;
		private RalleNix.Controls.DataEntry.RenderedControl rcChoosePayByMethod;
		private RalleNix.Controls.DataEntry.RenderedControl rcPromoCodeEntry;
		private RalleNix.Controls.DataEntry.RenderedControl rcShippingEntry;
		private RalleNix.Controls.DataEntry.RenderedControl rcShippingVerify;
		private RalleNix.Controls.DataEntry.RenderedControl rcVerify;

		/// <summary>
		/// Static line showing the formatted phone number, created in Load.
		/// </summary>
		protected RalleNix.Controls.DataEntry.RenderedStatic rs;
		#endregion

		#region Prompt for Change Infor

		/// <summary>
		/// List for the ChangeInfo screen. Its items are SharedStrings texts, and
		/// rlChangeInfo_ListItemSelected maps the selected text back to a screen.
		/// </summary>
		private RenderedListControl rlChangeInfo = new RenderedListControl();
		private DefaultListHandler handlerChangeInfo = new DefaultListHandler();

		/// <summary>
		/// Promo code typed on PromoCodeEntry. Its text is the last value of every validation and
		/// purchase request string.
		/// </summary>
		private RenderedField rfPromoCode				= new RenderedField(RenderedBase.FieldType.typeEdit,	"promocode", "", 0, "");

		#endregion

		#region Designer Members

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Panel panel1;
		private RalleNix.Controls.MissingFieldControl ctrlMissingFields;
		private RalleNix.Controls.PurchaseReviewConfirmControl ctrlReviewConfirmation;
		private RalleNix.Controls.TuxedoCommandBar CommandBar;
		private RalleNix.Controls.MessageWindowControl msgProcessingTx;
		private System.Windows.Forms.MainMenu menuPayWith_CreditCard_PhoneBill_Cancel;
		private System.Windows.Forms.MainMenu menu_Continue_Cancel;
		private System.Windows.Forms.MainMenu menu_Yes_No;
		private System.Windows.Forms.MainMenu menu_Continue_ChangeInfo_Cancel;
		private System.Windows.Forms.MainMenu menu_Purchase_ChangeInfo_Cancel;
		private System.Windows.Forms.MainMenu menu_TryAgain_ChangeInfo_Cancel;
		private System.Windows.Forms.MainMenu menu_OK;
		private System.Windows.Forms.MainMenu menu_Download;
		private System.Windows.Forms.MainMenu menu_Cancel;
		private System.Windows.Forms.MenuItem menuItem_Cancel;
		private System.Windows.Forms.MenuItem menuItem_Cancel1;
		private System.Windows.Forms.MenuItem menuItem_Cancel2;
		private System.Windows.Forms.MenuItem menuItem_Cancel3;
		private System.Windows.Forms.MenuItem menuItem_Cancel4;
		private System.Windows.Forms.MenuItem menuItem_Cancel5;
		private System.Windows.Forms.MenuItem menuItem_Continue;
		private System.Windows.Forms.MenuItem menuItem_Continue1;
		private System.Windows.Forms.MenuItem menuItem_Yes;
		private System.Windows.Forms.MenuItem menuItem_No;
		private System.Windows.Forms.MenuItem menuItem_ChangeInfo;
		private System.Windows.Forms.MenuItem menuItem_ChangeInfo1;
		private System.Windows.Forms.MenuItem menuItem_ChangeInfo2;
		private System.Windows.Forms.MenuItem menuItem_Purchase;
		private System.Windows.Forms.MenuItem menuItem_TryAgain;
		private System.Windows.Forms.MenuItem menuItem_OK;
		private System.Windows.Forms.MenuItem menuItem_Download;
		private System.Windows.Forms.MenuItem menuItem_dash;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItemCreditCard;
		private System.Windows.Forms.MenuItem menuItemPhoneBill;

		#endregion

		/// <summary>
		/// LocalizeForm runs after InitializeComponent because it writes the text of menu items
		/// created there.
		/// </summary>
		public PurchaseForm()
		{
			InitializeComponent();
			LocalizeForm();

			Activated += new System.EventHandler(PurchaseForm_Activated);
			Deactivate += new EventHandler(PurchaseForm_Deactivate);

			bLog = (RalleNix.Miscellaneous.Configuration.GetProperty("logpurchasing").Equals("1"));

			// The screens overlap in panel1. Filling the panel with each one lets visibility alone
			// decide which one is seen.
			rcPurchaseForm.Dock			= DockStyle.Fill;
			rcCCEntry.Dock				= DockStyle.Fill;
			ctrlMissingFields.Dock		= DockStyle.Fill;
			ctrlReviewConfirmation.Dock	= DockStyle.Fill;
			rcVerify.Dock				= DockStyle.Fill;
			rcShippingEntry.Dock		= DockStyle.Fill;
			rcShippingVerify.Dock		= DockStyle.Fill;
			rcPromoCodeEntry.Dock		= DockStyle.Fill;
			rcChoosePayByMethod.Dock	= DockStyle.Fill;

			// Command-bar clicks are routed into the same handlers as the menu items.
			CommandBar.CommandBarItemClicked +=new CommandBarItemClicked(CommandBar_CommandBarItemClicked);
			RalleNix.Miscellaneous.Utility.InitializeTitleBarCommandBar(null, CommandBar, this);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Designer setup. Every screen and the command bar are added to panel1, and menu texts are
		/// left blank for LocalizeForm. KeyPreview lets PurchaseForm_KeyDown see keys before the
		/// child controls. Load, KeyDown and Closing are wired to this form's handlers, and the
		/// starting menu is Continue/Cancel.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.rcVerify = new RalleNix.Controls.DataEntry.RenderedControl();
			this.msgProcessingTx = new RalleNix.Controls.MessageWindowControl();
			this.ctrlReviewConfirmation = new RalleNix.Controls.PurchaseReviewConfirmControl();
			this.ctrlMissingFields = new RalleNix.Controls.MissingFieldControl();
			this.rcCCEntry = new RalleNix.Controls.DataEntry.RenderedControl();
			this.rcShippingEntry = new RalleNix.Controls.DataEntry.RenderedControl();
			this.rcShippingVerify = new RalleNix.Controls.DataEntry.RenderedControl();
			this.rcChoosePayByMethod = new RalleNix.Controls.DataEntry.RenderedControl();
			this.rcPromoCodeEntry = new RalleNix.Controls.DataEntry.RenderedControl();
			this.CommandBar = new RalleNix.Controls.TuxedoCommandBar();
			this.rcPurchaseForm = new RalleNix.Controls.DataEntry.RenderedControl();
			this.menuPayWith_CreditCard_PhoneBill_Cancel = new System.Windows.Forms.MainMenu();
			this.menuItem_Cancel = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItemCreditCard = new System.Windows.Forms.MenuItem();
			this.menuItemPhoneBill = new System.Windows.Forms.MenuItem();
			this.menu_Continue_Cancel = new System.Windows.Forms.MainMenu();
			this.menuItem_Continue = new System.Windows.Forms.MenuItem();
			this.menuItem_Cancel1 = new System.Windows.Forms.MenuItem();
			this.menu_Yes_No = new System.Windows.Forms.MainMenu();
			this.menuItem_Yes = new System.Windows.Forms.MenuItem();
			this.menuItem_No = new System.Windows.Forms.MenuItem();
			this.menu_Continue_ChangeInfo_Cancel = new System.Windows.Forms.MainMenu();
			this.menuItem_Continue1 = new System.Windows.Forms.MenuItem();
			this.menuItem_ChangeInfo = new System.Windows.Forms.MenuItem();
			this.menu_Purchase_ChangeInfo_Cancel = new System.Windows.Forms.MainMenu();
			this.menuItem_Purchase = new System.Windows.Forms.MenuItem();
			this.menuItem_ChangeInfo1 = new System.Windows.Forms.MenuItem();
			this.menu_TryAgain_ChangeInfo_Cancel = new System.Windows.Forms.MainMenu();
			this.menuItem_TryAgain = new System.Windows.Forms.MenuItem();
			this.menuItem_ChangeInfo2 = new System.Windows.Forms.MenuItem();
			this.menu_OK = new System.Windows.Forms.MainMenu();
			this.menuItem_OK = new System.Windows.Forms.MenuItem();
			this.menu_Download = new System.Windows.Forms.MainMenu();
			this.menuItem_Download = new System.Windows.Forms.MenuItem();
			this.menu_Cancel = new System.Windows.Forms.MainMenu();
			this.menuItem_Cancel5 = new System.Windows.Forms.MenuItem();
			this.menuItem_Cancel2 = new System.Windows.Forms.MenuItem();
			this.menuItem_Cancel3 = new System.Windows.Forms.MenuItem();
			this.menuItem_Cancel4 = new System.Windows.Forms.MenuItem();
			this.menuItem_dash = new System.Windows.Forms.MenuItem();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.rcVerify);
			this.panel1.Controls.Add(this.msgProcessingTx);
			this.panel1.Controls.Add(this.ctrlReviewConfirmation);
			this.panel1.Controls.Add(this.ctrlMissingFields);
			this.panel1.Controls.Add(this.rcCCEntry);
			this.panel1.Controls.Add(this.rcShippingEntry);
			this.panel1.Controls.Add(this.rcShippingVerify);
			this.panel1.Controls.Add(this.rcChoosePayByMethod);
			this.panel1.Controls.Add(this.rcPromoCodeEntry);
			this.panel1.Controls.Add(this.CommandBar);
			this.panel1.Controls.Add(this.rcPurchaseForm);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(240, 294);
			// 
			// rcVerify
			// 
			this.rcVerify.Location = new System.Drawing.Point(143, 6);
			this.rcVerify.Name = "rcVerify";
			this.rcVerify.Size = new System.Drawing.Size(48, 52);
			this.rcVerify.TabIndex = 7;
			this.rcVerify.Visible = false;
			// 
			// msgProcessingTx
			// 
			this.msgProcessingTx.Location = new System.Drawing.Point(143, 64);
			this.msgProcessingTx.Name = "msgProcessingTx";
			this.msgProcessingTx.Size = new System.Drawing.Size(48, 46);
			this.msgProcessingTx.TabIndex = 6;
			// 
			// ctrlReviewConfirmation
			// 
			this.ctrlReviewConfirmation.Location = new System.Drawing.Point(84, 64);
			this.ctrlReviewConfirmation.Name = "ctrlReviewConfirmation";
			this.ctrlReviewConfirmation.Size = new System.Drawing.Size(47, 46);
			this.ctrlReviewConfirmation.TabIndex = 4;
			// 
			// ctrlMissingFields
			// 
			this.ctrlMissingFields.Location = new System.Drawing.Point(27, 64);
			this.ctrlMissingFields.Name = "ctrlMissingFields";
			this.ctrlMissingFields.Size = new System.Drawing.Size(50, 46);
			this.ctrlMissingFields.TabIndex = 3;
			this.ctrlMissingFields.Click += new System.EventHandler(this.ctrlMissingFields_Click);
			// 
			// rcCCEntry
			// 
			this.rcCCEntry.Location = new System.Drawing.Point(27, 116);
			this.rcCCEntry.Name = "rcCCEntry";
			this.rcCCEntry.Size = new System.Drawing.Size(47, 52);
			this.rcCCEntry.TabIndex = 2;
			// 
			// rcShippingEntry
			// 
			this.rcShippingEntry.Location = new System.Drawing.Point(84, 116);
			this.rcShippingEntry.Name = "rcShippingEntry";
			this.rcShippingEntry.Size = new System.Drawing.Size(47, 52);
			this.rcShippingEntry.TabIndex = 2;
			// 
			// rcShippingVerify
			// 
			this.rcShippingVerify.Location = new System.Drawing.Point(143, 116);
			this.rcShippingVerify.Name = "rcShippingVerify";
			this.rcShippingVerify.Size = new System.Drawing.Size(47, 52);
			this.rcShippingVerify.TabIndex = 2;
			// 
			// rcChoosePayByMethod
			// 
			this.rcChoosePayByMethod.Location = new System.Drawing.Point(27, 174);
			this.rcChoosePayByMethod.Name = "rcChoosePayByMethod";
			this.rcChoosePayByMethod.Size = new System.Drawing.Size(47, 52);
			this.rcChoosePayByMethod.TabIndex = 2;
			// 
			// rcPromoCodeEntry
			// 
			this.rcPromoCodeEntry.Location = new System.Drawing.Point(84, 6);
			this.rcPromoCodeEntry.Name = "rcPromoCodeEntry";
			this.rcPromoCodeEntry.Size = new System.Drawing.Size(47, 52);
			this.rcPromoCodeEntry.TabIndex = 2;
			// 
			// CommandBar
			// 
			this.CommandBar.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.CommandBar.Location = new System.Drawing.Point(0, 274);
			this.CommandBar.Name = "CommandBar";
			this.CommandBar.Size = new System.Drawing.Size(240, 20);
			this.CommandBar.TabIndex = 5;
			// 
			// rcPurchaseForm
			// 
			this.rcPurchaseForm.Location = new System.Drawing.Point(27, 6);
			this.rcPurchaseForm.Name = "rcPurchaseForm";
			this.rcPurchaseForm.Size = new System.Drawing.Size(48, 52);
			this.rcPurchaseForm.TabIndex = 1;
			// 
			// menuPayWith_CreditCard_PhoneBill_Cancel
			// 
			this.menuPayWith_CreditCard_PhoneBill_Cancel.MenuItems.Add(this.menuItem_Cancel);
			this.menuPayWith_CreditCard_PhoneBill_Cancel.MenuItems.Add(this.menuItem1);
			// 
			// menuItem_Cancel
			// 
			this.menuItem_Cancel.Text = "";
			this.menuItem_Cancel.Click += new System.EventHandler(this.menuItem_Cancel_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.MenuItems.Add(this.menuItemCreditCard);
			this.menuItem1.MenuItems.Add(this.menuItemPhoneBill);
			this.menuItem1.Text = "";
			// 
			// menuItemCreditCard
			// 
			this.menuItemCreditCard.Text = "";
			this.menuItemCreditCard.Click += new System.EventHandler(this.menuItem_PayWithCreditCard_Click);
			// 
			// menuItemPhoneBill
			// 
			this.menuItemPhoneBill.Text = "";
			this.menuItemPhoneBill.Click += new System.EventHandler(this.menuItem_PayWithPhoneBill_Click);
			// 
			// menu_Continue_Cancel
			// 
			this.menu_Continue_Cancel.MenuItems.Add(this.menuItem_Continue);
			this.menu_Continue_Cancel.MenuItems.Add(this.menuItem_Cancel1);
			// 
			// menuItem_Continue
			// 
			this.menuItem_Continue.Text = "";
			this.menuItem_Continue.Click += new System.EventHandler(this.menuItem_Continue_Click);
			// 
			// menuItem_Cancel1
			// 
			this.menuItem_Cancel1.Text = "";
			this.menuItem_Cancel1.Click += new System.EventHandler(this.menuItem_Cancel_Click);
			// 
			// menu_Yes_No
			// 
			this.menu_Yes_No.MenuItems.Add(this.menuItem_Yes);
			this.menu_Yes_No.MenuItems.Add(this.menuItem_No);
			// 
			// menuItem_Yes
			// 
			this.menuItem_Yes.Text = "";
			this.menuItem_Yes.Click += new System.EventHandler(this.menuItem_Yes_Click);
			// 
			// menuItem_No
			// 
			this.menuItem_No.Text = "";
			this.menuItem_No.Click += new System.EventHandler(this.menuItem_No_Click);
			// 
			// menu_Continue_ChangeInfo_Cancel
			// 
			this.menu_Continue_ChangeInfo_Cancel.MenuItems.Add(this.menuItem_Continue1);
			this.menu_Continue_ChangeInfo_Cancel.MenuItems.Add(this.menuItem_ChangeInfo);
			// 
			// menuItem_Continue1
			// 
			this.menuItem_Continue1.Text = "";
			this.menuItem_Continue1.Click += new System.EventHandler(this.menuItem_Continue_Click);
			// 
			// menuItem_ChangeInfo
			// 
			this.menuItem_ChangeInfo.Text = "";
			this.menuItem_ChangeInfo.Click += new System.EventHandler(this.menuItem_ChangeInfo_Click);
			// 
			// menu_Purchase_ChangeInfo_Cancel
			// 
			this.menu_Purchase_ChangeInfo_Cancel.MenuItems.Add(this.menuItem_Purchase);
			this.menu_Purchase_ChangeInfo_Cancel.MenuItems.Add(this.menuItem_ChangeInfo1);
			// 
			// menuItem_Purchase
			// 
			this.menuItem_Purchase.Text = "";
			this.menuItem_Purchase.Click += new System.EventHandler(this.menuItem_Purchase_Click);
			// 
			// menuItem_ChangeInfo1
			// 
			this.menuItem_ChangeInfo1.Text = "";
			this.menuItem_ChangeInfo1.Click += new System.EventHandler(this.menuItem_ChangeInfo_Click);
			// 
			// menu_TryAgain_ChangeInfo_Cancel
			// 
			this.menu_TryAgain_ChangeInfo_Cancel.MenuItems.Add(this.menuItem_TryAgain);
			this.menu_TryAgain_ChangeInfo_Cancel.MenuItems.Add(this.menuItem_ChangeInfo2);
			// 
			// menuItem_TryAgain
			// 
			this.menuItem_TryAgain.Text = "";
			this.menuItem_TryAgain.Click += new System.EventHandler(this.menuItem_TryAgain_Click);
			// 
			// menuItem_ChangeInfo2
			// 
			this.menuItem_ChangeInfo2.Text = "";
			this.menuItem_ChangeInfo2.Click += new System.EventHandler(this.menuItem_ChangeInfo_Click);
			// 
			// menu_OK
			// 
			this.menu_OK.MenuItems.Add(this.menuItem_OK);
			// 
			// menuItem_OK
			// 
			this.menuItem_OK.Text = "";
			this.menuItem_OK.Click += new System.EventHandler(this.menuItem_OK_Click);
			// 
			// menu_Download
			// 
			this.menu_Download.MenuItems.Add(this.menuItem_Download);
			// 
			// menuItem_Download
			// 
			this.menuItem_Download.Text = "";
			this.menuItem_Download.Click += new System.EventHandler(this.menuItem_Download_Click);
			// 
			// menu_Cancel
			// 
			this.menu_Cancel.MenuItems.Add(this.menuItem_Cancel5);
			// 
			// menuItem_Cancel5
			// 
			this.menuItem_Cancel5.Text = "";
			this.menuItem_Cancel5.Click += new System.EventHandler(this.menuItem_Cancel_Click);
			// 
			// menuItem_Cancel2
			// 
			this.menuItem_Cancel2.Text = "";
			this.menuItem_Cancel2.Click += new System.EventHandler(this.menuItem_Cancel_Click);
			// 
			// menuItem_Cancel3
			// 
			this.menuItem_Cancel3.Text = "";
			this.menuItem_Cancel3.Click += new System.EventHandler(this.menuItem_Cancel_Click);
			// 
			// menuItem_Cancel4
			// 
			this.menuItem_Cancel4.Text = "";
			this.menuItem_Cancel4.Click += new System.EventHandler(this.menuItem_Cancel_Click);
			// 
			// menuItem_dash
			// 
			this.menuItem_dash.Text = "-";
			// 
			// PurchaseForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.Controls.Add(this.panel1);
			this.KeyPreview = true;
			this.Location = new System.Drawing.Point(0, 0);
			this.Menu = this.menu_Continue_Cancel;
			this.Name = "PurchaseForm";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PurchaseForm_KeyDown);
			this.Load += new System.EventHandler(this.PurchaseForm_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.PurchaseForm_Closing);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		/// <summary>
		/// Activated and Deactivate keep Configuration.IsAppActive in step with whether this form
		/// is active.
		/// </summary>
		private void PurchaseForm_Activated(object sender, System.EventArgs e)
		{
			RalleNix.Miscellaneous.Configuration.IsAppActive = true;
		}
		private void PurchaseForm_Deactivate(object sender, EventArgs e)
		{
			RalleNix.Miscellaneous.Configuration.IsAppActive = false;
		}
		/// <summary>
		/// Fills the menu captions from SharedStrings, so it must run after the menu items exist.
		/// </summary>
		private void LocalizeForm()
		{
			this.menuItem_Cancel.Text			= RalleNix.Data.SharedStrings.Cancel;
			this.menuItem1.Text					= RalleNix.Data.SharedStrings.Menu;
			this.menuItemCreditCard.Text		= RalleNix.Data.SharedStrings.CreditCard;
			this.menuItemPhoneBill.Text			= RalleNix.Data.SharedStrings.PhoneBill;

			this.menuItem_Continue.Text			= RalleNix.Data.SharedStrings.Continue;
			this.menuItem_Cancel1.Text			= RalleNix.Data.SharedStrings.Cancel;

			this.menuItem_Yes.Text				= RalleNix.Data.SharedStrings.Yes;
			this.menuItem_No.Text				= RalleNix.Data.SharedStrings.No;

			this.menuItem_Continue1.Text		= RalleNix.Data.SharedStrings.Continue;
			this.menuItem_ChangeInfo.Text		= RalleNix.Data.SharedStrings.ChangeInfo;
			this.menuItem_Purchase.Text			= RalleNix.Data.SharedStrings.Purchase;
			this.menuItem_ChangeInfo1.Text		= RalleNix.Data.SharedStrings.ChangeInfo;

			this.menuItem_TryAgain.Text			= RalleNix.Data.SharedStrings.TryAgain;
			this.menuItem_ChangeInfo2.Text		= RalleNix.Data.SharedStrings.ChangeInfo;

			this.menuItem_OK.Text				= RalleNix.Data.SharedStrings.OK;

			this.menuItem_Download.Text			= RalleNix.Data.SharedStrings.Download;
			this.menuItem_Cancel5.Text			= RalleNix.Data.SharedStrings.Cancel;

			this.menuItem_Cancel2.Text			= RalleNix.Data.SharedStrings.Cancel;
			this.menuItem_Cancel3.Text			= RalleNix.Data.SharedStrings.Cancel;
			this.menuItem_Cancel4.Text			= RalleNix.Data.SharedStrings.Cancel;
		}
		/// <summary>
		/// Builds the contents of every screen once, using the product flags the setter stored. It
		/// then shows the screen the setter chose, through SetViewType.
		/// </summary>
		private void PurchaseForm_Load(object sender, System.EventArgs e)
		{
			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Near;

			rs = new RalleNix.Controls.DataEntry.RenderedStatic(RalleNix.Data.SharedStrings.PhoneNumber + ": " + RalleNix.Miscellaneous.Utility.FormatPhoneNumberDisplay(ExpressSettings.Phone), sf, true, Color.Black);
			rcPurchaseForm.AddStatic(rs);
			rcPurchaseForm.AddBlankLine();
			rcPurchaseForm.AddStatic(new RalleNix.Controls.DataEntry.RenderedStatic(RalleNix.Data.SharedStrings.PurchaseStatic1, sf, true, Color.Black));
			rcPurchaseForm.AddStatic(new RalleNix.Controls.DataEntry.RenderedStatic(RalleNix.Data.SharedStrings.PurchaseStatic2, sf, true, true, Color.Black));
			rcPurchaseForm.AddStatic(new RalleNix.Controls.DataEntry.RenderedStatic(RalleNix.Data.SharedStrings.PurchaseStatic3, sf, true, true, Color.Black));
			rcPurchaseForm.AddBlankLine();

			// Fields are pre-filled from the stored account, so a returning user only needs to
			// confirm them.
			rcPurchaseForm.AddField(rfFirst);
			rfFirst.StrFieldValue = AccountSettings.FirstName;

			rcPurchaseForm.AddField(rfLast);
			rfLast.StrFieldValue = AccountSettings.LastName;

			rcPurchaseForm.AddField(rfZip);
			rfZip.StrFieldValue = AccountSettings.Zip;
			rfZip.Numeric = true;

			// The email field exists only when the product needs email or shipping. This matches
			// the email checks in the setters and in the Closing handler.
			if (ProductRequiresEmail || ProductRequiresShipping)
			{
				rcPurchaseForm.AddField(rfEmail);
				rfEmail.StrFieldValue = ExpressSettings.DefaultEMail;
			}
			
			rcPurchaseForm.AddBlankLine();
			rcPurchaseForm.AddStatic(new RalleNix.Controls.DataEntry.RenderedStatic(RalleNix.Data.SharedStrings.PurchaseStatic4, sf, true, true, Color.Black));
			rcPurchaseForm.AddStatic(new RalleNix.Controls.DataEntry.RenderedStatic(RalleNix.Data.SharedStrings.PurchaseStatic5, sf, true, true, Color.Black));
			rcPurchaseForm.AddStatic(new RalleNix.Controls.DataEntry.RenderedStatic(RalleNix.Data.SharedStrings.PurchaseStatic6, sf, true, true, Color.Black));
			rcPurchaseForm.AddStatic(new RalleNix.Controls.DataEntry.RenderedStatic(RalleNix.Data.SharedStrings.PurchaseStatic7, sf, true, true, Color.Black));

			// The password is asked for on the billing screen and is later sent with the purchase
			// call.
			rcPurchaseForm.AddField(rfPassword);
			rfPassword.StrFieldValue = AccountSettings.Password;

			// rcVerify gets its own left-aligned format, built before sf is switched to centred
			// below.
			StringFormat sf2 = new StringFormat();
			sf2.Alignment = StringAlignment.Near;

			rcVerify.AddStatic(new RalleNix.Controls.DataEntry.RenderedStatic(RalleNix.Data.SharedStrings.VerifyStatic1, sf2, true, false, Color.Black));
			rcVerify.AddHalfLine();
			rcVerify.AddStatic(new RalleNix.Controls.DataEntry.RenderedStatic(RalleNix.Data.SharedStrings.VerifyStatic2, sf2, true, false, Color.Black));
			rcVerify.AddBlankLine();
			rcVerify.AddField(rfVerifyFirst);
			rcVerify.AddHalfLine();
			rcVerify.AddField(rfVerifyLast);
			rcVerify.AddHalfLine();
			rcVerify.AddField(rfVerifyZip);
			rcVerify.AddHalfLine();

			if (ProductRequiresEmail || ProductRequiresShipping)
			{
				rcVerify.AddField(rfVerifyEmail);
				rcVerify.AddHalfLine();
			}

			rcVerify.AddField(rfVerifyPass);
			// Verification fields are display-only; the user answers Yes or No instead of editing.
			rfVerifyFirst.ReadOnly = true;
			rfVerifyLast.ReadOnly = true;
			rfVerifyZip.ReadOnly = true;
			rfVerifyEmail.ReadOnly = true;
			rfVerifyPass.ReadOnly = true;

			// From here on the shared format is centred, for the card, shipping, pay-by and promo
			// screens.
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Center;
			
			rcCCEntry.AddStatic(new RalleNix.Controls.DataEntry.RenderedStatic(RalleNix.Data.SharedStrings.CCEntryStatic1, sf, true, Color.Black));
			rcCCEntry.AddField(rfCCType);
			rcCCEntry.AddField(rfCCNumber);
			rcCCEntry.AddField(rfCCSecurityCode);
			rcCCEntry.AddButton(rbCCWhatsThis);
			rcCCEntry.AddHalfLine();
			rcCCEntry.AddField(rfCCExpirationMonth);
			rcCCEntry.AddField(rfCCExpirationYear);

			rcCCEntry.AddStatic(new RalleNix.Controls.DataEntry.RenderedStatic(RalleNix.Data.SharedStrings.CCEntryStatic2, sf, false, Color.Red));
			rcCCEntry.AddStatic(new RalleNix.Controls.DataEntry.RenderedStatic(RalleNix.Data.SharedStrings.CCEntryStatic3, sf, false, Color.Red));
			rcCCEntry.AddStatic(new RalleNix.Controls.DataEntry.RenderedStatic(RalleNix.Data.SharedStrings.CCEntryStatic4, sf, false, Color.Red));
			rcCCEntry.AddHalfLine();
			rcCCEntry.AddStatic(new RalleNix.Controls.DataEntry.RenderedStatic(RalleNix.Data.SharedStrings.CCEntryStatic5, sf, false, Color.Black));
			rcCCEntry.AddStatic(new RalleNix.Controls.DataEntry.RenderedStatic(RalleNix.Data.SharedStrings.CCEntryStatic6, sf, false, Color.Black));

			rfHiddenScrollHelper.ReadOnly = true;
			rcCCEntry.AddField(rfHiddenScrollHelper);
			// List contents are supplied when a list field is activated, and button clicks arrive
			// by name.
			rcCCEntry.CustomFormActivateItem += new CustomFormActivateItem(rcCCEntry_CustomFormActivateItem);
			rcCCEntry.CustomFormButtonClicked += new CustomFormButtonClicked(rcCCEntry_CustomFormButtonClicked);

			rcShippingEntry.AddStatic(new RalleNix.Controls.DataEntry.RenderedStatic(RalleNix.Data.SharedStrings.ShippingStatic1, sf, true, Color.Black));
			rcShippingEntry.AddField(rfShipFirstName);
			rcShippingEntry.AddField(rfShipLastName);
			rcShippingEntry.AddField(rfShipAddress);
			rcShippingEntry.AddField(rfShipCity);
			rcShippingEntry.AddField(rfShipState);
			rcShippingEntry.AddField(rfShipZip);
			rcShippingEntry.CustomFormActivateItem += new CustomFormActivateItem(rcShippingEntry_CustomFormActivateItem);
			// The shipping name fields are read-only because SetViewType copies the billing name
			// into them.
			rfShipFirstName.ReadOnly = true;
			rfShipLastName.ReadOnly = true;

			rcShippingVerify.AddStatic(new RalleNix.Controls.DataEntry.RenderedStatic(RalleNix.Data.SharedStrings.ShippingStatic2, sf, true, Color.Black));
			rcShippingVerify.AddHalfLine();
			rcShippingVerify.AddStatic(new RalleNix.Controls.DataEntry.RenderedStatic(RalleNix.Data.SharedStrings.ShippingStatic3, sf, true, Color.Black));
			rcShippingVerify.AddField(rfVerifyShipFirstName);
			rcShippingVerify.AddField(rfVerifyShipLastName);
			rcShippingVerify.AddField(rfVerifyShipAddress);
			rcShippingVerify.AddField(rfVerifyShipCity);
			rcShippingVerify.AddField(rfVerifyShipState);
			rcShippingVerify.AddField(rfVerifyShipZip);
			rfVerifyShipFirstName.ReadOnly = true;
			rfVerifyShipLastName.ReadOnly = true;
			rfVerifyShipAddress.ReadOnly = true;
			rfVerifyShipCity.ReadOnly = true;
			rfVerifyShipState.ReadOnly = true;
			rfVerifyShipZip.ReadOnly = true;

			this.handlerChangeInfo.UseBoldFont = true;
			handlerChangeInfo.stringFormat.Alignment = StringAlignment.Center;
			handlerChangeInfo.stringFormat.LineAlignment = StringAlignment.Center;
			// Each change-info row is 4 * 8 = 32 high.
			handlerChangeInfo.ItemHeight = 4 * 8;
			handlerChangeInfo.Items.Add(RalleNix.Data.SharedStrings.ChangeCreditCard);
			handlerChangeInfo.Items.Add(RalleNix.Data.SharedStrings.ChangeBilling);
			// The shipping option appears only for products that need shipping. The pay-with
			// handlers later rebuild this list.
			if (ProductRequiresShipping)
			{
				handlerChangeInfo.Items.Add(RalleNix.Data.SharedStrings.ChangeShipping);
			}
			handlerChangeInfo.Items.Add(RalleNix.Data.SharedStrings.ChangePromotion);

			rlChangeInfo.SupportRenderedListHandler = this.handlerChangeInfo;
			rlChangeInfo.ListItemSelected += new ListItemSelected(rlChangeInfo_ListItemSelected);

			// The change-info list is created in code rather than by the designer, so it is docked
			// and added to panel1 here.
			rlChangeInfo.Dock = DockStyle.Fill;
			panel1.Controls.Add(rlChangeInfo);

			rcChoosePayByMethod.AddStatic(new RalleNix.Controls.DataEntry.RenderedStatic(RalleNix.Data.SharedStrings.PayByStatic1, sf, true, Color.Black));
			rcChoosePayByMethod.AddStatic(new RalleNix.Controls.DataEntry.RenderedStatic(RalleNix.Data.SharedStrings.PayByStatic2, sf, true, Color.Black));
			rcChoosePayByMethod.AddStatic(new RalleNix.Controls.DataEntry.RenderedStatic(RalleNix.Data.SharedStrings.PayByStatic3, sf, true, Color.Black));

			rcPromoCodeEntry.AddStatic(new RalleNix.Controls.DataEntry.RenderedStatic(RalleNix.Data.SharedStrings.PromoCodeStatic1, sf, true, Color.Black));
			rcPromoCodeEntry.AddHalfLine();
			// Caching is turned off for the promo code field only.
			rfPromoCode.CacheField = false;
			rcPromoCodeEntry.AddField(rfPromoCode);

			// The message window starts on MessageID 1. The last step applies the starting screen
			// picked by the product setter.
			this.msgProcessingTx.Dock = DockStyle.Fill;
			this.msgProcessingTx.MessageID = 1;
			SetViewType(ViewType);
		}
		/// <summary>
		/// Opens the help dialog for the security-code button, then reactivates this form.
		/// </summary>
		private void rcCCEntry_CustomFormButtonClicked(object sender, CustomFormEventArgs e)
		{
			switch (e.Item.Name)
			{
				case "whatsthis":
				{
					WhatsThis wt = new WhatsThis();
					wt.ShowDialog();
					this.Activate();

					break;
				}
			}
		}
		/// <summary>
		/// Fills a list field's combo box when the field is activated and restores the earlier
		/// selection from its IntFieldValue. The order of items added here is what the stored index
		/// refers to.
		/// </summary>
		private void rcCCEntry_CustomFormActivateItem(object sender, CustomFormEventArgs e)
		{
			ExpressComboBox ecb;

			switch (e.Item.Name)
			{
				case "cctype":
					ecb = (ExpressComboBox)e.EditableControl;
					ecb.Items.Add(RalleNix.Data.SharedStrings.MasterCard);
					ecb.Items.Add(RalleNix.Data.SharedStrings.Visa);
					ecb.Items.Add(RalleNix.Data.SharedStrings.AmericanExpress);
					ecb.Items.Add(RalleNix.Data.SharedStrings.DinersClub);
					ecb.SelectedIndex = rfCCType.IntFieldValue;
					break;

				// Months are added January first, so index 0 is January. The Closing handler adds
				// 1 to get the month number; for example, index 2 (March) becomes "3".
				case "expirationmonth":
					ecb = (ExpressComboBox)e.EditableControl;
					ecb.Items.Add(RalleNix.Data.SharedStrings.January);
					ecb.Items.Add(RalleNix.Data.SharedStrings.February);
					ecb.Items.Add(RalleNix.Data.SharedStrings.March);
					ecb.Items.Add(RalleNix.Data.SharedStrings.April);
					ecb.Items.Add(RalleNix.Data.SharedStrings.May);
					ecb.Items.Add(RalleNix.Data.SharedStrings.June);
					ecb.Items.Add(RalleNix.Data.SharedStrings.July);
					ecb.Items.Add(RalleNix.Data.SharedStrings.August);
					ecb.Items.Add(RalleNix.Data.SharedStrings.September);
					ecb.Items.Add(RalleNix.Data.SharedStrings.October);
					ecb.Items.Add(RalleNix.Data.SharedStrings.November);
					ecb.Items.Add(RalleNix.Data.SharedStrings.December);
					ecb.SelectedIndex = rfCCExpirationMonth.IntFieldValue;
					break;

				// Ten years starting at the current year, never earlier than 2005. A clock reading
				// any earlier year gives 2005 through 2014.
				case "expirationyear":
					ecb = (ExpressComboBox)e.EditableControl;
					int startyear = DateTime.Now.Year;

					if (startyear < 2005)
						startyear = 2005;

					for (int i = 0; i < 10; i++)
					{
						int n = startyear + i;
						ecb.Items.Add(n.ToString());
					}
					ecb.SelectedIndex = rfCCExpirationYear.IntFieldValue;
					break;
			}
		}
		/// <summary>
		/// Fills the state list from Utility.States and restores the saved index.
		/// </summary>
		private void rcShippingEntry_CustomFormActivateItem(object sender, CustomFormEventArgs e)
		{
			if (e.Item.Name == "shipState")
			{
				ExpressComboBox ecb = (ExpressComboBox)e.EditableControl;
				foreach(StateIdentifier si in RalleNix.Miscellaneous.Utility.States)
				{
					ecb.Items.Add(si);
				}
				ecb.SelectedIndex = rfShipState.IntFieldValue;
			}
		}
		/// <summary>
		/// Maps the chosen list text back to a screen by comparing it with the same SharedStrings
		/// used to build the list. Text that matches none leaves NONE, and nothing happens.
		/// </summary>
		private void rlChangeInfo_ListItemSelected(object sender, RenderedListEventArgs e)
		{
			ViewTypes viewTypeNew = ViewTypes.NONE;

			if (e.Item.ToString().Equals(RalleNix.Data.SharedStrings.ChangeCreditCard))
			{
				viewTypeNew = ViewTypes.CreditCardEntry;
			}
			else if (e.Item.ToString().Equals(RalleNix.Data.SharedStrings.ChangeBilling))
			{
				viewTypeNew = ViewTypes.BasicInfo;
			}
			else if (e.Item.ToString().Equals(RalleNix.Data.SharedStrings.ChangeShipping))
			{
				viewTypeNew = ViewTypes.ShippingEntry;
			}
			else if (e.Item.ToString().Equals(RalleNix.Data.SharedStrings.ChangePromotion))
			{
				viewTypeNew = ViewTypes.PromoCodeEntry;
			}

			if (viewTypeNew != ViewTypes.NONE)
			{
				SetViewType(viewTypeNew);
			}
		}

		#region Handling Rendered Control Selection/Focus

		/// <summary>
		/// Control that receives arrows, Return and other keys from PurchaseForm_KeyDown.
		/// </summary>
		protected RalleNix.Interfaces.ISupportTabbing activeControl = null;
		/// <summary>
		/// Setting this property moves focus: the old control loses it and the new one gains it.
		/// The new value must not be null, since SetFocus is called on it.
		/// </summary>
		protected RalleNix.Interfaces.ISupportTabbing ActiveControl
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
		/// Returns focus from the command bar to the current screen's control. NONE has no case, so
		/// focus is left unchanged.
		/// </summary>
		private void SetActiveControlByViewType()
		{
			switch (ViewType)
			{
				case ViewTypes.BasicInfo:
					ActiveControl = rcPurchaseForm;
					break;

				case ViewTypes.InfoCorrect:
					ActiveControl = rcVerify;
					break;
				
				case ViewTypes.ShippingEntry:
					ActiveControl = rcShippingEntry;
					break;

				case ViewTypes.ShippingVerify:
					ActiveControl = rcShippingVerify;
					break;

				case ViewTypes.CreditCardEntry:
					ActiveControl = rcCCEntry;
					break;

				case ViewTypes.MissingInfo:
					ActiveControl = ctrlMissingFields;
					break;

				case ViewTypes.Confirm:
					ActiveControl = this.ctrlReviewConfirmation;
					break;

				case ViewTypes.ChangeInfo:
					ActiveControl = this.rlChangeInfo;
					break;

				case ViewTypes.ChoosePayByMethod:
					ActiveControl = this.rcChoosePayByMethod;
					break;

				case ViewTypes.PromoCodeEntry:
					ActiveControl = this.rcPromoCodeEntry;
					break;

				case ViewTypes.Review:
					ActiveControl = this.ctrlReviewConfirmation;
					break;

				case ViewTypes.ProcessingTx:
					ActiveControl = this.msgProcessingTx;
					break;

				case ViewTypes.TxSucceeded:
					ActiveControl = this.msgProcessingTx;
					break;

				case ViewTypes.TxFailed:
					ActiveControl = this.msgProcessingTx;
					break;

				case ViewTypes.DownloadApp:
					ActiveControl = this.msgProcessingTx;
					break;
			}
		}
		#endregion

		/// <summary>
		/// Central screen switch. It hides every screen and the command bar, clears the bar's items
		/// and records viewType. It then shows the matching screen with its menu and bar buttons
		/// and gives it focus. Two branches do more: ProcessingTx performs the purchase and calls
		/// this method again with the result, and DownloadApp starts the download.
		/// </summary>
		private void SetViewType(ViewTypes viewType)
		{
			rcPurchaseForm.Visible = false;
			ctrlMissingFields.Visible = false;
			ctrlReviewConfirmation.Visible = false;
			rcCCEntry.Visible = false;
			rcVerify.Visible = false;
			rcShippingEntry.Visible = false;
			rcShippingVerify.Visible = false;
			rcChoosePayByMethod.Visible = false;
			rcPromoCodeEntry.Visible = false;
			rlChangeInfo.Visible = false;
			msgProcessingTx.Visible = false;
			CommandBar.Visible = false;
			CommandBar.CmdBarItems.Clear();

			ViewType = viewType;
			// Bar buttons are added only for the payment methods the product allows. The IDs 0, 5
			// and 6 equal CMDBAR_CANCEL, CMDBAR_CREDITCARD and CMDBAR_PHONEBILL.
			if (viewType == ViewTypes.ChoosePayByMethod)
			{
				this.Menu = this.menuPayWith_CreditCard_PhoneBill_Cancel;

				this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(RalleNix.Data.SharedStrings.Cancel, 0));
				if (CanPayWithCreditCard)
				{
					this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(RalleNix.Data.SharedStrings.CreditCard, 5));
				}
				if (CanPayWithPhoneBill)
				{
					this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(RalleNix.Data.SharedStrings.PhoneBill, 6));
				}

				this.CommandBar.Visible = true;
				this.ActiveControl = rcChoosePayByMethod;
				this.rcChoosePayByMethod.Visible = true;
			}
			else if (viewType == ViewTypes.BasicInfo)
			{
				rcPurchaseForm.Visible = true;
				rcPurchaseForm.BeginEditMode(0);
				ActiveControl = rcPurchaseForm;
				this.Menu = this.menu_Continue_Cancel;
			}
			else if (viewType == ViewTypes.InfoCorrect)
			{
				// Copies the current entries so the verify screen shows what was just typed.
				rfVerifyFirst.StrFieldValue = rfFirst.StrFieldValue;
				rfVerifyLast.StrFieldValue = rfLast.StrFieldValue;
				rfVerifyZip.StrFieldValue = rfZip.StrFieldValue;
				rfVerifyEmail.StrFieldValue = rfEmail.StrFieldValue;
				rfVerifyPass.StrFieldValue = rfPassword.StrFieldValue;
				
				ActiveControl = this.rcVerify;
				this.rcVerify.Visible = true;
				this.Menu = this.menu_Yes_No;
			}
			else if (viewType == ViewTypes.ShippingEntry)
			{
				// The shipping name always mirrors the billing name.
				rfShipFirstName.StrFieldValue = rfFirst.StrFieldValue;
				rfShipLastName.StrFieldValue = rfLast.StrFieldValue;

				rcShippingEntry.Visible = true;
				ActiveControl = rcShippingEntry;
				this.Menu = this.menu_Continue_Cancel;
			}
			else if (viewType == ViewTypes.ShippingVerify)
			{
				rfVerifyShipFirstName.StrFieldValue = rfShipFirstName.StrFieldValue;
				rfVerifyShipLastName.StrFieldValue = rfShipLastName.StrFieldValue;
				rfVerifyShipAddress.StrFieldValue = rfShipAddress.StrFieldValue;
				rfVerifyShipCity.StrFieldValue = rfShipCity.StrFieldValue;
				rfVerifyShipState.StrFieldValue = rfShipState.StrFieldValue;
				rfVerifyShipZip.StrFieldValue = rfShipZip.StrFieldValue;

				rcShippingVerify.Visible = true;
				ActiveControl = rcShippingVerify;
				this.Menu = this.menu_Yes_No;
			}
			else if (viewType == ViewTypes.CreditCardEntry)
			{
				rcCCEntry.Visible = true;
				ActiveControl = rcCCEntry;
				this.Menu = this.menu_Continue_Cancel;
			}
			else if (viewType == ViewTypes.MissingInfo)
			{
				ctrlMissingFields.Visible = true;
				ActiveControl = ctrlMissingFields;
				this.Menu = this.menu_OK;
			}
			else if (viewType == ViewTypes.Review)
			{
				// Review shows any promo code in the review layout. Continue then sends a
				// validation request from the Closing handler.
				this.ctrlReviewConfirmation.PromoCode = rfPromoCode.StrFieldValue;
				this.ctrlReviewConfirmation.Visible = true;
				this.ctrlReviewConfirmation.Review = true;
				ActiveControl = this.ctrlReviewConfirmation;
				this.Menu = this.menu_Continue_ChangeInfo_Cancel;
				this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(RalleNix.Data.SharedStrings.Continue, CMDBAR_CONTINUE));
				this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(RalleNix.Data.SharedStrings.ChangeInfo, CMDBAR_CHANGEINFO));
				this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(RalleNix.Data.SharedStrings.Cancel, CMDBAR_CANCEL));
				this.CommandBar.Visible = true;
			}
			else if (viewType == ViewTypes.ChangeInfo)
			{
				// ChangeInfo resets the list to its first entry. OK on the bar carries
				// CMDBAR_CONTINUE and so returns to Review through Closing.
				this.Menu = this.menu_OK;
				this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(RalleNix.Data.SharedStrings.OK, CMDBAR_CONTINUE));
				this.CommandBar.Visible = true;
				handlerChangeInfo.Index = 0;
				ActiveControl = this.rlChangeInfo;
				this.rlChangeInfo.Visible = true;
			}
			else if (viewType == ViewTypes.PromoCodeEntry)
			{
				this.rcPromoCodeEntry.Visible = true;
				ActiveControl = this.rcPromoCodeEntry;
				this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(RalleNix.Data.SharedStrings.Continue, CMDBAR_CONTINUE));
				this.CommandBar.Visible = true;
				this.Menu = this.menu_OK;
			}
			else if (viewType == ViewTypes.Confirm)
			{
				// Confirm reuses the review control with Review off and offers Purchase.
				this.ctrlReviewConfirmation.Visible = true;
				this.ctrlReviewConfirmation.Review = false;
				ActiveControl = this.ctrlReviewConfirmation;
				this.Menu = this.menu_Purchase_ChangeInfo_Cancel;
				this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(RalleNix.Data.SharedStrings.Purchase, CMDBAR_CONTINUE));
				this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(RalleNix.Data.SharedStrings.ChangeInfo, CMDBAR_CHANGEINFO));
				this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(RalleNix.Data.SharedStrings.Cancel, CMDBAR_CANCEL));
				this.CommandBar.Visible = true;
			}
			else if (viewType == ViewTypes.ProcessingTx)
			{
				// Shows the processing message and sends the purchase with a channel-status
				// request in one secure batch. It then switches to TxSucceeded or TxFailed.
				if (bLog)
				{
					RalleNix.Debug.Logging.Log("ProcessingTx...");
				}

				// With Menu null, no menu actions are offered while the request runs.
				this.Menu = null;
				ActiveControl = this.msgProcessingTx;
				this.msgProcessingTx.MessageID = 1;
				this.msgProcessingTx.Visible = true;
				// Update forces the message to paint before the request is made.
				this.msgProcessingTx.Update();

				SupercallProxyServer ssps = new SupercallProxyServer(true);
				StringBuilder sbInfo = new StringBuilder();
				ssps.UseSecureConnection = true;

				if (bLog)
				{
					RalleNix.Debug.Logging.Log("Making SupercallPurchase call...");
				}

				// With card payment, nine billing and card values come first, each followed by |.
				// Contact, shipping and promo values follow either way. A card order thus has 17
				// values and 16 separators; a phone-bill order has 8 values and 7 separators.
				// Validation in PurchaseForm_Closing builds the same layout, so the two must
				// change together.
				if (!PayWithPhoneBill)
				{
					if (bLog)
					{
						RalleNix.Debug.Logging.Log("PayWithPhoneBill = false, sending credit card info");
						RalleNix.Debug.Logging.Log(String.Format("\tFirstName = {0}", AccountSettings.FirstName));
						RalleNix.Debug.Logging.Log(String.Format("\tLastName = {0}", AccountSettings.LastName));
						RalleNix.Debug.Logging.Log(String.Format("\tZip = {0}", AccountSettings.Zip));
						RalleNix.Debug.Logging.Log(String.Format("\tVref = {0}", AccountSettings.Vref));
						RalleNix.Debug.Logging.Log(String.Format("\tType = {0}", AccountSettings.Type));
						RalleNix.Debug.Logging.Log(String.Format("\tMM = {0}", AccountSettings.MM));
						RalleNix.Debug.Logging.Log(String.Format("\tYY = {0}", AccountSettings.YY));
					}

					sbInfo.Append(AccountSettings.FirstName);			sbInfo.Append("|");
					sbInfo.Append(AccountSettings.LastName);			sbInfo.Append("|");
					sbInfo.Append(AccountSettings.Zip);					sbInfo.Append("|");
					sbInfo.Append(AccountSettings.Vref);				sbInfo.Append("|");
					sbInfo.Append(AccountSettings.CCNumber);			sbInfo.Append("|");
					sbInfo.Append(AccountSettings.Type);				sbInfo.Append("|");
					sbInfo.Append(AccountSettings.MM);					sbInfo.Append("|");
					sbInfo.Append(AccountSettings.YY);					sbInfo.Append("|");
					sbInfo.Append(AccountSettings.CCSecurityCode);		sbInfo.Append("|");
				}
				else if (bLog)
				{
					RalleNix.Debug.Logging.Log("PayWithPhoneBill = true, NOT sending credit card info");
				}
				if (bLog)
				{
					RalleNix.Debug.Logging.Log("sending shipping info");
					RalleNix.Debug.Logging.Log(String.Format("\tEmail = {0}", AccountSettings.Email));
					RalleNix.Debug.Logging.Log(String.Format("\tShipAddress1 = {0}", AccountSettings.ShipAddress1));
					RalleNix.Debug.Logging.Log(String.Format("\tShipAddress2 = {0}", AccountSettings.ShipAddress2));
					RalleNix.Debug.Logging.Log(String.Format("\tShipCity = {0}", AccountSettings.ShipCity));
					RalleNix.Debug.Logging.Log(String.Format("\tShipState = {0}", AccountSettings.ShipState));
					RalleNix.Debug.Logging.Log(String.Format("\tShipZip = {0}", AccountSettings.ShipZip));
					RalleNix.Debug.Logging.Log(String.Format("\tShipPhone = {0}", AccountSettings.ShipPhone));
					RalleNix.Debug.Logging.Log(String.Format("\tPromoCode = {0}", rfPromoCode.StrFieldValue));
				}

				// The promo code closes the string with no trailing |.
				sbInfo.Append(AccountSettings.Email);				sbInfo.Append("|");
				sbInfo.Append(AccountSettings.ShipAddress1);		sbInfo.Append("|");
				sbInfo.Append(AccountSettings.ShipAddress2);		sbInfo.Append("|");
				sbInfo.Append(AccountSettings.ShipCity);			sbInfo.Append("|");
				sbInfo.Append(AccountSettings.ShipState);			sbInfo.Append("|");
				sbInfo.Append(AccountSettings.ShipZip);				sbInfo.Append("|");
				sbInfo.Append(AccountSettings.ShipPhone);			sbInfo.Append("|");
				sbInfo.Append(rfPromoCode.StrFieldValue);

				// The account password goes with the packed string, the product ID and the payment
				// flag.
				SupercallPurchase scPurchase = new SupercallPurchase(sbInfo.ToString(), this.ProductID, AccountSettings.Password, PayWithPhoneBill);
				ssps.Items.Add(scPurchase);
				ssps.Items.Add(new SupercallChannelStatus());
				Cursor.Current = Cursors.WaitCursor;
				// Failure is assumed. Only a processed response with an empty error message counts
				// as success and fills Total, OrderNum and DownloadURL.
				ViewTypes viewTypeNew = ViewTypes.TxFailed;
				ssps.Process(false);
				if (ssps.ProcessResponse() && scPurchase.ErrorMsg.Length == 0)
				{
					Total = scPurchase.Total;
					OrderNum = scPurchase.Order;
					DownloadURL = scPurchase.DLink;
					viewTypeNew = ViewTypes.TxSucceeded;
				}
				Cursor.Current = Cursors.Default;
				// ErrorMsg is copied in both cases so TxFailed can show it.
				ErrorMsg = scPurchase.ErrorMsg;
				
				// This recursive call replaces ProcessingTx in ViewType with the result screen.
				SetViewType(viewTypeNew);
			}
			else if (viewType == ViewTypes.TxSucceeded)
			{
				if (bLog)
				{
					RalleNix.Debug.Logging.Log("TxSucceeded...");
				}

				// Message 3 takes three strings in order: the total, the payment method in lower
				// case, and the order number.
				this.msgProcessingTx.Visible = true;
				this.msgProcessingTx.MessageID = 3;
				this.msgProcessingTx.Strings.Clear();
				this.msgProcessingTx.Strings.Add(Total);
				this.msgProcessingTx.Strings.Add(PayWithPhoneBill ? RalleNix.Data.SharedStrings.PhoneBill.ToLower() : RalleNix.Data.SharedStrings.CreditCardBill.ToLower());
				this.msgProcessingTx.Strings.Add(OrderNum);
				ActiveControl = this.msgProcessingTx;

				// Channel purchases end with OK, which closes the form. Extras get Download, which
				// starts the DownloadApp step.
				if (this.FormPurchaseMode == PurchaseMode.Channels)
				{
					this.Menu = this.menu_OK;
				}
				else
				{
					this.Menu = this.menu_Download;
				}
			}
			else if (viewType == ViewTypes.TxFailed)
			{
				if (bLog)
				{
					RalleNix.Debug.Logging.Log("TxFailed...");
				}

				// Message 2 shows the server's error text. Try Again goes back through Closing to
				// ProcessingTx.
				this.msgProcessingTx.Visible = true;
				msgProcessingTx.MessageID = 2;
				msgProcessingTx.Strings.Clear();
				msgProcessingTx.Strings.Add(ErrorMsg);
				ActiveControl = msgProcessingTx;
				this.Menu = this.menu_TryAgain_ChangeInfo_Cancel;
				this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(RalleNix.Data.SharedStrings.TryAgain, CMDBAR_CONTINUE));
				this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(RalleNix.Data.SharedStrings.ChangeInfo, CMDBAR_CHANGEINFO));
				this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(RalleNix.Data.SharedStrings.Cancel, CMDBAR_CANCEL));
				this.CommandBar.Visible = true;
			}
			else if (viewType == ViewTypes.DownloadApp)
			{
				if (bLog)
				{
					RalleNix.Debug.Logging.Log("DownloadApp...");
				}

				// Message 4 shows the product name during the download, and only a Cancel menu is
				// offered.
				msgProcessingTx.Visible = true;
				msgProcessingTx.MessageID = 4;
				msgProcessingTx.Strings.Clear();
				msgProcessingTx.Strings.Add(this.ctrlReviewConfirmation.Product);
				ActiveControl = msgProcessingTx;
				this.Menu = this.menu_Cancel;

				// A fresh download starts uncancelled, even after an earlier cancel.
				Cancelled = false;

				// A leftover install file from an earlier run is removed first; any error while
				// deleting it is ignored.
				try
				{
					if (File.Exists("\\hmarkinst.cab"))
					{
						File.Delete("\\hmarkinst.cab");
					}
				}
				catch{}

				// Free products download through FreeDownloadProxyServer. On completion, its data
				// is applied to the local file before the install.
				if (ProductIsFree)
				{
					if (bLog)
					{
						RalleNix.Debug.Logging.Log(String.Format("ProductIsFree... calling FreeDownloadProxyServer(ProdID={0}", this.ProductID));
					}

					FreeDownloadProxyServer fdps = new FreeDownloadProxyServer(this.ProductID);

					if (fdps != null)
					{
						ProxyControl = new ProxyServerProgressControl((ProxyServerBase)fdps);
						if (ProxyControl != null)
						{
							ProxyControl.LocalFile = "\\hmarkinst.cab";

							//	attach to completion event
							ProxyControl.ProxyRequestCompleted +=new ProxyRequestCompleted(ProxyControl_FreeDownloadRequestCompleted);

							// The progress control is docked at the bottom of the form itself,
							// outside panel1, so it stays visible over the message.
							ProxyControl.Dock = DockStyle.Bottom;
							this.Controls.Add(ProxyControl);
						}
					}
				}
				else
				{
					if (bLog)
					{
						RalleNix.Debug.Logging.Log(String.Format("DownloadFile... url={0}", DownloadURL));
					}

					// Paid products fetch DownloadURL through a plain ProxyServerBase in
					// DownloadFile mode, started with StartThread.
					ProxyServerBase psb = new ProxyServerBase();
					ProxyControl = new ProxyServerProgressControl(psb, false, RalleNix.Server.ProxyServerProgressControl.ProxyTypes.DownloadFile);

					if (ProxyControl != null)
					{
						// A .cab link is saved to the fixed install path. Any other link is saved
						// under \My Documents, named by the text after the last /, with =, <, >, ?
						// and & turned into spaces. A link ending in get?id=7 becomes \My
						// Documents\get id 7. With no / at all, LastIndexOf returns -1 and the
						// whole link is used.
						if (this.DownloadURL.EndsWith(".cab"))
						{
							ProxyControl.LocalFile = "\\hmarkinst.cab";
						}
						else
						{
							ProxyControl.LocalFile = "\\My Documents\\";
							ProxyControl.LocalFile += this.DownloadURL.Substring(this.DownloadURL.LastIndexOf('/') + 1);
							ProxyControl.LocalFile = ProxyControl.LocalFile.Replace('=', ' ');
							ProxyControl.LocalFile = ProxyControl.LocalFile.Replace('<', ' ');
							ProxyControl.LocalFile = ProxyControl.LocalFile.Replace('>', ' ');
							ProxyControl.LocalFile = ProxyControl.LocalFile.Replace('?', ' ');
							ProxyControl.LocalFile = ProxyControl.LocalFile.Replace('&', ' ');
						}

						ProxyControl.RemoteFile = this.DownloadURL;
						ProxyControl.Dock = DockStyle.Bottom;
						ProxyControl.ProxyRequestCompleted +=new ProxyRequestCompleted(ProxyControl_ProxyRequestCompleted_DownloadApp);
						ProxyControl.StartThread();
						this.Controls.Add(ProxyControl);
					}
				}
			}
		}

		/// <summary>
		/// Runs when the free download ends. It reads the server object and local path from
		/// ProxyControl before disposing it. Unless the flow was cancelled or no data arrived, it
		/// applies the data and launches the installer on success. It then sets OK, which lets
		/// Closing in DownloadApp close the form.
		/// </summary>
		private void ProxyControl_FreeDownloadRequestCompleted(object sender)
		{
			if (bLog)
			{
				RalleNix.Debug.Logging.Log("ProxyControl_FreeDownloadRequestCompleted");
			}

			FreeDownloadProxyServer fdps = (FreeDownloadProxyServer)ProxyControl.ProxyServer;
			string strLocalFile = ProxyControl.LocalFile;

			this.Controls.Remove(ProxyControl);
			ProxyControl.Dispose();
			ProxyControl = null;

			if(!Cancelled && fdps.dataStream != null)
			{
				bool success = false;

				Cursor.Current = Cursors.WaitCursor;

				success = fdps.ApplyData(strLocalFile);

				Cursor.Current = Cursors.Default;

				if (success)
				{
					StartInstall(strLocalFile);
				}

				this.DialogResult = DialogResult.OK;
			}
			else
			{
				if (bLog)
				{
					RalleNix.Debug.Logging.Log("\tdownload cancelled/");
				}
			}
		}
		/// <summary>
		/// Counterpart for paid downloads: it installs and closes unless the flow was cancelled. A
		/// file that is not a .cab is only saved, since StartInstall ignores it.
		/// </summary>
		private void ProxyControl_ProxyRequestCompleted_DownloadApp(object sender)
		{
			if (bLog)
			{
				RalleNix.Debug.Logging.Log("ProxyControl_ProxyRequestCompleted_DownloadApp");
			}

			string strLocalFile = ProxyControl.LocalFile;

			this.Controls.Remove(ProxyControl);
			ProxyControl.Dispose();
			ProxyControl = null;

			if(!Cancelled)
			{
				StartInstall(strLocalFile);
				this.DialogResult = DialogResult.OK;
			}
			else
			{
				if (bLog)
				{
					RalleNix.Debug.Logging.Log("\tdownload cancelled/");
				}
			}
		}

		
		/// <summary>
		/// Processes a SupercallProxyServer response held by ProxyControl, then applies the same
		/// billing test as CatItem. Missing data reopens BasicInfo; otherwise DoTransaction picks
		/// card entry or Review.
		/// </summary>
		private void ProxyControl_ProxyRequestCompleted(object sender)
		{
			SupercallProxyServer ssps = (SupercallProxyServer)ProxyControl.ProxyServer;

			this.Controls.Remove(ProxyControl);
			ProxyControl.Dispose();
			ProxyControl = null;

			ssps.ProcessResponse();

			if (AccountSettings.LastName == String.Empty || AccountSettings.Zip == String.Empty || 
				((ProductRequiresEmail || ProductRequiresShipping) && ((ExpressSettings.EMail == String.Empty))))
			{
				PromptForBasicInfo();
			}
			else
			{
				DoTransaction();
			}
		}
		/// <summary>
		/// Launches only .cab files. A failure to start is swallowed, and logged when logging is
		/// on.
		/// </summary>
		private void StartInstall(string filename)
		{
			if (bLog)
			{
				RalleNix.Debug.Logging.Log(String.Format("StartInstall, filename={0}", filename));
			}

			if (filename.EndsWith(".cab"))
			{
				try
				{
					InstallProcess = System.Diagnostics.Process.Start(filename, String.Empty);
				}
				catch
				{
					if (bLog)
					{
						RalleNix.Debug.Logging.Log("\tcaught Exception during start of install...");
					}
				}
			}
		}
		/// <summary>
		/// Native ShowWindow from coredll.dll, used to raise the installer's window.
		/// </summary>
		[DllImport("coredll.dll")]
		private static extern bool ShowWindow(IntPtr hWin, int nShow);

		/// <summary>
		/// Does nothing if no installer was started or if it has already exited.
		/// </summary>
		public void ActivateInstall()
		{
			if (InstallProcess != null && !InstallProcess.HasExited)
			{
				ShowWindow(InstallProcess.MainWindowHandle, 1);
			}
		}

		private void PromptForBasicInfo()
		{
			SetViewType(PurchaseForm.ViewTypes.BasicInfo);
			RalleNix.Miscellaneous.Utility.AddMenuHack(this);
		}
		/// <summary>
		/// Goes to card entry when no Vref is stored, otherwise to Review. Like PromptForBasicInfo,
		/// it calls Utility.AddMenuHack after switching.
		/// </summary>
		private void DoTransaction()
		{
			if (AccountSettings.Vref == String.Empty)
			{
				SetViewType(ViewTypes.CreditCardEntry);
				RalleNix.Miscellaneous.Utility.AddMenuHack(this);
			}
			else
			{
				SetViewType(ViewTypes.Review);
				RalleNix.Miscellaneous.Utility.AddMenuHack(this);
			}
		}

		/// <summary>
		/// Moves focus to the command bar, then runs the menu handler for the clicked item's ID.
		/// CMDBAR_CHANGECARD and unknown IDs do nothing.
		/// </summary>
		private void CommandBar_CommandBarItemClicked(object sender, TuxedoCommandBarEventArgs e)
		{
			if (this.ActiveControl != this.CommandBar)
			{
				this.ActiveControl = this.CommandBar;
			}

			switch (e.Item.ID)
			{
				case CMDBAR_CONTINUE:		menuItem_Continue_Click(null, null);	break;
				case CMDBAR_CANCEL:			menuItem_Cancel_Click(null, null);		break;
				case CMDBAR_CHANGEINFO:		menuItem_ChangeInfo_Click(null, null);	break;

				case CMDBAR_CREDITCARD:		menuItem_PayWithCreditCard_Click(null, null);	break;
				case CMDBAR_PHONEBILL:		menuItem_PayWithPhoneBill_Click(null, null);	break;

				case CMDBAR_CHANGECARD:
				default:

					break;
			}
		}
		/// <summary>
		/// Sets Cancel first, so PurchaseForm_Closing, which acts only on OK, does not hold the
		/// form open.
		/// </summary>
		public override void CloseEx()
		{
			this.DialogResult = DialogResult.Cancel;
			base.CloseEx();
		}
		/// <summary>
		/// Wizard step handler. Continue, OK, Yes, Purchase and Try Again all set DialogResult to
		/// OK, which starts closing the form. This handler cancels the close and advances from the
		/// current ViewType. Only TxSucceeded for channels and DownloadApp let the close go ahead,
		/// and any result other than OK closes without this logic.
		/// </summary>
		private void PurchaseForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(DialogResult == DialogResult.OK)
			{
				SupercallProxyServer ssps = null;
				e.Cancel = true;

				StringBuilder missingFields = null;

				SupercallValidatePurchase sVerify;
				ViewTypes ViewTypePrior;

				switch(ViewType)
				{
					// Nothing happens while a purchase is being processed.
					case ViewTypes.ProcessingTx:
						break;

					case ViewTypes.BasicInfo:
						// Editing is ended before the field values are read.
						rcPurchaseForm.EndEditMode();

						// Each required field that is blank after trimming adds its label and ;.
						// For example, a blank last name and password give LastName;Password; in
						// the shared labels, and the MissingInfo screen lists them.
						missingFields = new StringBuilder();

						if (rfFirst.StrFieldValue.Trim().Length == 0)
							missingFields.Append(RalleNix.Data.SharedStrings.FirstName + ";");
						if (rfLast.StrFieldValue.Trim().Length == 0)
							missingFields.Append(RalleNix.Data.SharedStrings.LastName + ";");
						if (rfZip.StrFieldValue.Trim().Length == 0)
							missingFields.Append(RalleNix.Data.SharedStrings.ZIPPostalCode + ";");
						if (rfPassword.StrFieldValue.Trim().Length == 0)
							missingFields.Append(RalleNix.Data.SharedStrings.Password + ";");

							if (ProductRequiresEmail || ProductRequiresShipping)
							{
								if (rfEmail.StrFieldValue.Trim().Length == 0)
									missingFields.Append(RalleNix.Data.SharedStrings.EMail + ";");
							}

						if (missingFields.Length > 0)
						{
							// OK on MissingInfo will come back to this screen.
							ViewTypeMissingInfoReturn = ViewTypes.BasicInfo;
							ctrlMissingFields.MissingFields = missingFields.ToString();
							SetViewType(ViewTypes.MissingInfo);
						}
						else
						{
							// The verify screen is shown and the entries are stored in
							// AccountSettings. The verify copies come from the fields, so the
							// order of these two steps does not change what is shown.
							SetViewType(ViewTypes.InfoCorrect);

							AccountSettings.FirstName = rfFirst.StrFieldValue;
							AccountSettings.LastName = rfLast.StrFieldValue;
							AccountSettings.Zip = rfZip.StrFieldValue;
							AccountSettings.Password = rfPassword.StrFieldValue;
							AccountSettings.Email = rfEmail.StrFieldValue;
						}
						break;

					// Yes on the billing check first resumes a parked screen. Otherwise it asks
					// for shipping if needed, then for a card when no Vref is stored and the phone
					// bill is not the payment, else goes to Review.
					case ViewTypes.InfoCorrect:
						if (ViewTypeReturn != ViewTypes.NONE)
						{
							SetViewType(ViewTypeReturn);
							ViewTypeReturn = ViewTypes.NONE;
						}
						else if (ProductRequiresShipping && !(AccountSettings.HaveShippingInfo()))
						{
							SetViewType(ViewTypes.ShippingEntry);
						}
						else if (AccountSettings.Vref == String.Empty && !PayWithPhoneBill)
						{
							SetViewType(ViewTypes.CreditCardEntry);
						}
						else
						{
							SetViewType(ViewTypes.Review);
						}
						break;

					case ViewTypes.ShippingEntry:
						rcShippingEntry.EndEditMode();

						missingFields = new StringBuilder();
						if (rfShipFirstName.StrFieldValue.Trim().Length == 0)
							missingFields.Append(RalleNix.Data.SharedStrings.FirstName + ";");
						if (rfShipLastName.StrFieldValue.Trim().Length == 0)
							missingFields.Append(RalleNix.Data.SharedStrings.LastName + ";");
						if (rfShipAddress.StrFieldValue.Trim().Length == 0)
							missingFields.Append(RalleNix.Data.SharedStrings.Address + ";");
						if (rfShipCity.StrFieldValue.Trim().Length == 0)
							missingFields.Append(RalleNix.Data.SharedStrings.City + ";");
						// State is a list, so it counts as missing when its IntFieldValue is -1,
						// not when text is blank.
						if (rfShipState.IntFieldValue == -1)
							missingFields.Append(RalleNix.Data.SharedStrings.State + ";");
						if (rfShipZip.StrFieldValue.Trim().Length == 0)
							missingFields.Append(RalleNix.Data.SharedStrings.ZIPPostalCode + ";");

						if (missingFields.Length > 0)
						{
							ViewTypeMissingInfoReturn = ViewTypes.ShippingEntry;
							ctrlMissingFields.MissingFields = missingFields.ToString();
							SetViewType(ViewTypes.MissingInfo);
						}
						else
						{
							// Only address, city, state and zip are stored; the shipping name
							// always equals the billing name.
							SetViewType(ViewTypes.ShippingVerify);

							AccountSettings.ShipAddress1 = rfShipAddress.StrFieldValue;
							AccountSettings.ShipCity = rfShipCity.StrFieldValue;
							AccountSettings.ShipState = rfShipState.StrFieldValue;
							AccountSettings.ShipZip = rfShipZip.StrFieldValue;
						}

						break;

					// Yes on the shipping check resumes a parked screen. Otherwise it asks for a
					// card when no Vref is stored and the card is the payment, else goes to
					// Review.
					case ViewTypes.ShippingVerify:
						if (ViewTypeReturn != ViewTypes.NONE)
						{
							SetViewType(ViewTypeReturn);
							ViewTypeReturn = ViewTypes.NONE;
						}
						else if (AccountSettings.Vref == String.Empty && !PayWithPhoneBill)
						{
							SetViewType(ViewTypes.CreditCardEntry);
						}
						else
						{
							SetViewType(ViewTypes.Review);
						}
						break;

					case ViewTypes.CreditCardEntry:
						rcCCEntry.EndEditMode();

						missingFields = new StringBuilder();
						// Card type and both expiry lists use -1 as no choice; number and security
						// code must be non-blank after trimming.
						if (rfCCType.IntFieldValue == -1)
							missingFields.Append(RalleNix.Data.SharedStrings.CreditCard + ";");
						if (rfCCNumber.StrFieldValue.Trim().Length == 0)
							missingFields.Append(RalleNix.Data.SharedStrings.CreditCardNumber + ";");
						if (rfCCSecurityCode.StrFieldValue.Trim().Length == 0)
							missingFields.Append(RalleNix.Data.SharedStrings.SecurityCode + ";");
						if (rfCCExpirationMonth.IntFieldValue == -1)
							missingFields.Append(RalleNix.Data.SharedStrings.ExpirationMonth + ";");
						if (rfCCExpirationYear.IntFieldValue == -1)
							missingFields.Append(RalleNix.Data.SharedStrings.ExpirationYear + ";");

						if (missingFields.Length > 0)
						{
							ViewTypeMissingInfoReturn = ViewTypes.CreditCardEntry;
							ctrlMissingFields.MissingFields = missingFields.ToString();
							SetViewType(ViewTypes.MissingInfo);
						}
						else
						{
							// The card type is stored as its list text. The month is the
							// zero-based index plus 1, so index 0 becomes "1", and the year is
							// parsed from the chosen text.
							AccountSettings.Type = rfCCType.StrFieldValue;
							AccountSettings.CCNumber = rfCCNumber.StrFieldValue;
							AccountSettings.CCSecurityCode = rfCCSecurityCode.StrFieldValue;

							int mm = rfCCExpirationMonth.IntFieldValue + 1;
							AccountSettings.MM = mm.ToString();
							AccountSettings.YY = Utility.ParseInteger(rfCCExpirationYear.StrFieldValue).ToString();

							// A screen parked by the pay-by choice takes priority over Review.
							if (ViewTypeReturn != ViewTypes.NONE)
							{
								SetViewType(ViewTypeReturn);
								ViewTypeReturn = ViewTypes.NONE;
							}
							else
							{
								SetViewType(ViewTypes.Review);
							}
						}
						break;

					// Leaving the promo screen clears any parked screen and returns to the
					// change-info list.
					case ViewTypes.PromoCodeEntry:
						rcPromoCodeEntry.EndEditMode();
						ViewTypeReturn = ViewTypes.NONE;
						SetViewType(ViewTypes.ChangeInfo);
						break;

					// OK on the missing-fields message returns to the screen that reported them.
					case ViewTypes.MissingInfo:
						SetViewType(ViewTypeMissingInfoReturn);
						break;

					// Continue on Review validates the order by sending the same pipe-delimited
					// string as the purchase with SupercallValidatePurchase. On success, subtotal,
					// tax, total and discount are copied into the review control and the flow
					// moves to Confirm.
					case ViewTypes.Review:
						ssps = new SupercallProxyServer(true);
						StringBuilder sbInfo = new StringBuilder();

						if (bLog)
						{
							RalleNix.Debug.Logging.Log("Making SupercallValidatePurchase call...");
						}

						if (!PayWithPhoneBill)
						{
							if (bLog)
							{
								RalleNix.Debug.Logging.Log("PayWithPhoneBill = false, sending credit card info");
								RalleNix.Debug.Logging.Log(String.Format("\tFirstName = {0}", AccountSettings.FirstName));
								RalleNix.Debug.Logging.Log(String.Format("\tLastName = {0}", AccountSettings.LastName));
								RalleNix.Debug.Logging.Log(String.Format("\tZip = {0}", AccountSettings.Zip));
								RalleNix.Debug.Logging.Log(String.Format("\tVref = {0}", AccountSettings.Vref));
								RalleNix.Debug.Logging.Log(String.Format("\tType = {0}", AccountSettings.Type));
								RalleNix.Debug.Logging.Log(String.Format("\tMM = {0}", AccountSettings.MM));
								RalleNix.Debug.Logging.Log(String.Format("\tYY = {0}", AccountSettings.YY));
							}

							sbInfo.Append(AccountSettings.FirstName);			sbInfo.Append("|");
							sbInfo.Append(AccountSettings.LastName);			sbInfo.Append("|");
							sbInfo.Append(AccountSettings.Zip);					sbInfo.Append("|");
							sbInfo.Append(AccountSettings.Vref);				sbInfo.Append("|");
							sbInfo.Append(AccountSettings.CCNumber);			sbInfo.Append("|");
							sbInfo.Append(AccountSettings.Type);				sbInfo.Append("|");
							sbInfo.Append(AccountSettings.MM);					sbInfo.Append("|");
							sbInfo.Append(AccountSettings.YY);					sbInfo.Append("|");
							sbInfo.Append(AccountSettings.CCSecurityCode);		sbInfo.Append("|");
						}
						else if (bLog)
						{
							RalleNix.Debug.Logging.Log("PayWithPhoneBill = true, NOT sending credit card info");
						}
				
						if (bLog)
						{
							RalleNix.Debug.Logging.Log("sending shipping info");
							RalleNix.Debug.Logging.Log(String.Format("\tEmail = {0}", AccountSettings.Email));
							RalleNix.Debug.Logging.Log(String.Format("\tShipAddress1 = {0}", AccountSettings.ShipAddress1));
							RalleNix.Debug.Logging.Log(String.Format("\tShipAddress2 = {0}", AccountSettings.ShipAddress2));
							RalleNix.Debug.Logging.Log(String.Format("\tShipCity = {0}", AccountSettings.ShipCity));
							RalleNix.Debug.Logging.Log(String.Format("\tShipState = {0}", AccountSettings.ShipState));
							RalleNix.Debug.Logging.Log(String.Format("\tShipZip = {0}", AccountSettings.ShipZip));
							RalleNix.Debug.Logging.Log(String.Format("\tShipPhone = {0}", AccountSettings.ShipPhone));
							RalleNix.Debug.Logging.Log(String.Format("\tPromoCode = {0}", rfPromoCode.StrFieldValue));
						}

						sbInfo.Append(AccountSettings.Email);				sbInfo.Append("|");
						sbInfo.Append(AccountSettings.ShipAddress1);		sbInfo.Append("|");
						sbInfo.Append(AccountSettings.ShipAddress2);		sbInfo.Append("|");
						sbInfo.Append(AccountSettings.ShipCity);			sbInfo.Append("|");
						sbInfo.Append(AccountSettings.ShipState);			sbInfo.Append("|");
						sbInfo.Append(AccountSettings.ShipZip);				sbInfo.Append("|");
						sbInfo.Append(AccountSettings.ShipPhone);			sbInfo.Append("|");
						sbInfo.Append(rfPromoCode.StrFieldValue);

						sVerify = new SupercallValidatePurchase(sbInfo.ToString(), this.ProductID, PayWithPhoneBill);
						ssps.UseSecureConnection = true;
						ssps.Items.Add(sVerify);
						Cursor.Current = Cursors.WaitCursor;
						// ViewTypePrior starts as the current screen. Unless success changes it to
						// Confirm, no switch happens and Review stays as it is.
						ViewTypePrior = ViewType;

						ssps.Process(false);
						if (ssps.ProcessResponse() && sVerify.ErrorMsg == String.Empty)
						{
							this.ctrlReviewConfirmation.Price = sVerify.SubTotal;
							this.ctrlReviewConfirmation.Tax = sVerify.Tax;
							this.ctrlReviewConfirmation.Total = sVerify.Total;
							this.ctrlReviewConfirmation.PromoDiscount = sVerify.Discount;
							ViewTypePrior = ViewTypes.Confirm;
						}
						Cursor.Current = Cursors.Default;

						// Any server error text is shown in a message box, whether or not the
						// response was processed.
						if (sVerify.ErrorMsg != String.Empty)
							MessageBox.Show(sVerify.ErrorMsg);

						if (ViewTypePrior != ViewType)
						{
							SetViewType(ViewTypePrior);
						}
						break;

					// OK on the change-info list returns to Review.
					case ViewTypes.ChangeInfo:
						SetViewType(ViewTypes.Review);
						break;

					// Purchase on Confirm and Try Again on TxFailed both run the purchase through
					// ProcessingTx.
					case ViewTypes.Confirm:
						SetViewType(ViewTypes.ProcessingTx);
						break;

					case ViewTypes.TxFailed:
						SetViewType(ViewTypes.ProcessingTx);
						break;

					// After success, channel purchases save the channel cache and close; extras go
					// on to the download step.
					case ViewTypes.TxSucceeded:
						if (this.FormPurchaseMode == PurchaseMode.Channels)
						{
							RalleNix.Data.ChannelManagement.SaveToCache();
							e.Cancel = false;
						}
						else
						{
							SetViewType(ViewTypes.DownloadApp);
						}
						break;

					// Reached from the download completion handlers, this lets the form close.
					case ViewTypes.DownloadApp:
						e.Cancel = false;
						break;
				}
			}
		}

		#region KeyDown Handling

		/// <summary>
		/// Routes keys to ActiveControl, and arrows the control cannot use move focus between the
		/// screen and the command bar. Down, Left or Right from a screen goes to the bar. Up, Left
		/// or Right from the bar returns to the current screen's control. Return triggers the
		/// control's action, and other keys are passed to it.
		/// </summary>
		private void PurchaseForm_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Up)
			{
				bool handled = ActiveControl.MoveUp();
				if (!handled && ActiveControl == this.CommandBar)
				{
					SetActiveControlByViewType();
				}
			}
			else if (e.KeyCode == Keys.Down)
			{
				bool handled = ActiveControl.MoveDown();
				if (!handled && ActiveControl != this.CommandBar)
				{
					ActiveControl = this.CommandBar;
				}
			}
			else if (e.KeyCode == Keys.Left)
			{
				bool handled = ActiveControl.MoveLeft(false);
				if (!handled)
				{
					if (ActiveControl != this.CommandBar)
					{
						ActiveControl = this.CommandBar;
					}
					else
					{
						SetActiveControlByViewType();
					}
				}
			}
			else if (e.KeyCode == Keys.Right)
			{
				bool handled = ActiveControl.MoveRight(false);
				if (!handled)
				{
					if (ActiveControl != this.CommandBar)
					{
						ActiveControl = this.CommandBar;
					}
					else
					{
						SetActiveControlByViewType();
					}
				}
			}
			else if (e.KeyCode == Keys.Return)
			{
				ActiveControl.Action();
			}
			else
			{
				ActiveControl.HandleKey(e);
			}
		}
		#endregion
		
		#region MenuItem Handling

		/// <summary>
		/// Change Info from any menu or bar button opens the change-info list.
		/// </summary>
		private void menuItem_ChangeInfo_Click(object sender, System.EventArgs e)
		{
			this.SetViewType(ViewTypes.ChangeInfo);
		}

		/// <summary>
		/// Download on the success screen starts the DownloadApp step.
		/// </summary>
		private void menuItem_Download_Click(object sender, System.EventArgs e)
		{
			this.SetViewType(ViewTypes.DownloadApp);
		}

		/// <summary>
		/// Credit card choice. The change-info list is rebuilt with the card option, and phone-bill
		/// payment is turned off on both the form and the review control. The screen parked by the
		/// product setter is shown before ViewTypeReturn is cleared.
		/// </summary>
		private void menuItem_PayWithCreditCard_Click(object sender, System.EventArgs e)
		{
			this.handlerChangeInfo.Items.Clear();
			this.handlerChangeInfo.Items.Add(RalleNix.Data.SharedStrings.ChangeCreditCard);
			this.handlerChangeInfo.Items.Add(RalleNix.Data.SharedStrings.ChangeBilling);
			if (ProductRequiresShipping)
			{
				this.handlerChangeInfo.Items.Add(RalleNix.Data.SharedStrings.ChangeShipping);
			}
			this.handlerChangeInfo.Items.Add(RalleNix.Data.SharedStrings.ChangePromotion);
			ctrlReviewConfirmation.PayWithPhoneBill = false;
			PayWithPhoneBill = false;
			SetViewType(ViewTypeReturn);
			ViewTypeReturn = ViewTypes.NONE;
		}

		/// <summary>
		/// Phone bill choice. The list leaves out the card option, the form and review control
		/// switch to phone billing, and the flow goes straight to Review with no parked screen.
		/// </summary>
		private void menuItem_PayWithPhoneBill_Click(object sender, System.EventArgs e)
		{
			this.handlerChangeInfo.Items.Clear();
			this.handlerChangeInfo.Items.Add(RalleNix.Data.SharedStrings.ChangeBilling);
			if (ProductRequiresShipping)
			{
				this.handlerChangeInfo.Items.Add(RalleNix.Data.SharedStrings.ChangeShipping);
			}
			this.handlerChangeInfo.Items.Add(RalleNix.Data.SharedStrings.ChangePromotion);
			ctrlReviewConfirmation.PayWithPhoneBill = true;
			PayWithPhoneBill = true;
			ViewTypeReturn = ViewTypes.NONE;
			SetViewType(ViewTypes.Review);
		}

		/// <summary>
		/// Marks the flow cancelled and stops a download in progress. It then sets OK, so Closing
		/// handles the current screen.
		/// </summary>
		private void menuItemClose_Click(object sender, System.EventArgs e)
		{
			Cancelled = true;

			if (ProxyControl != null)
			{
				ProxyControl.CancelRequest();
			}

			this.DialogResult = DialogResult.OK;
		}
		/// <summary>
		/// Continue, OK, Try Again, Purchase and Yes only set OK; PurchaseForm_Closing decides what
		/// each means from ViewType.
		/// </summary>
		private void menuItem_Continue_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}
		private void menuItem_OK_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}
		/// <summary>
		/// Asks for confirmation, with Yes as the default button. On Yes it stops any download and
		/// sets Cancel, which closes the form without the Closing step logic.
		/// </summary>
		private void menuItem_Cancel_Click(object sender, System.EventArgs e)
		{
			DialogResult Result = MessageBox.Show(RalleNix.Data.SharedStrings.CancelThisOrder, RalleNix.Data.SharedStrings.ConfirmCancel, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
		
			if(Result == DialogResult.Yes)
			{
				Cancelled = true;

				if (ProxyControl != null)
				{
					ProxyControl.CancelRequest();
				}

				this.DialogResult = DialogResult.Cancel;
			}
		}
		private void menuItem_TryAgain_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}
		private void menuItem_Purchase_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}
		/// <summary>
		/// No on a verify screen returns to ViewTypeMissingInfoReturn: the last screen that
		/// reported missing fields, or BasicInfo by default.
		/// </summary>
		private void menuItem_No_Click(object sender, System.EventArgs e)
		{
			SetViewType(ViewTypeMissingInfoReturn);
		}
		private void menuItem_Yes_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}
		private void ctrlMissingFields_Click(object sender, System.EventArgs e)
		{

		}
		#endregion
	}
}
