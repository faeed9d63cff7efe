/*
 * Hosts six directory search forms (person, business, neighbor, reverse address, reverse phone and
 * yellow pages). Each is a RenderedControl docked to fill the same area, and only the one matching
 * Type is shown. SetViewType hides all of them, records Type, builds the chosen form's fields on
 * first use, and then shows and focuses that form. Almost every other public method branches on
 * Type and acts only on that form's fields. InitializeProxy copies the visible form's trimmed
 * entries into the shared Four11 proxy and checks the required values. Near addresses are cached
 * with their city, state and zip so that picking one later refills those fields.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using RalleNix.Controls;
using RalleNix.Controls.DataEntry;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace Answers.Controls
{
	/// <summary>
	/// The DirectoriesControl class displays the directory search screens (person, business, neighbor,
	/// reverse address, reverse phone and yellow pages)
	/// </summary>
	public class DirectoriesControl : UserControl, ISupportTabbing
	{
		#region Nested enumeration
		/// <summary>
		/// Selects which search form SetViewType builds and shows, and which branch each
		/// Type-dependent method below takes.
		/// </summary>
		public enum ViewType
		{
			Person,
			Business,
			Neighbor,
			ReverseAddress,
			ReversePhone,
			YellowPages
		};
		#endregion
		
		#region Public methods
		///<summary>
		///Construction
		///</summary>
		public DirectoriesControl()
		{
			// Designer setup has to run first because it creates the six RenderedControl instances
			// that the wiring below subscribes to. The field objects inside those forms do not
			// exist yet; CreateControls builds them later, one form at a time.
			InitializeComponent();

			// wire an event for each rendered control in this directory control
			rcFindPerson.CustomFormActivateItem+= new CustomFormActivateItem(CustomFormActivateItem);
			rcFindBusiness.CustomFormActivateItem+= new CustomFormActivateItem(CustomFormActivateItem);
			rcFindNeighbor.CustomFormActivateItem+= new CustomFormActivateItem(CustomFormActivateItem);
			rcReverseAddress.CustomFormActivateItem+= new CustomFormActivateItem(CustomFormActivateItem);
			rcYellowPages.CustomFormActivateItem+= new CustomFormActivateItem(CustomFormActivateItem);
			rcReversePhone.CustomFormActivateItem+= new CustomFormActivateItem(CustomFormActivateItem);
			// All six forms share the same two handlers. CustomFormActivateItem tells fields apart
			// by their Name, and CustomFormChangeFocus only forwards the item, so no form-specific
			// handler is needed.
			rcFindPerson.CustomFormChangeFocus+= new CustomFormChangeFocus(CustomFormChangeFocus);
			rcFindBusiness.CustomFormChangeFocus+= new CustomFormChangeFocus(CustomFormChangeFocus);
			rcFindNeighbor.CustomFormChangeFocus+= new CustomFormChangeFocus(CustomFormChangeFocus);
			rcReverseAddress.CustomFormChangeFocus+= new CustomFormChangeFocus(CustomFormChangeFocus);
			rcYellowPages.CustomFormChangeFocus+= new CustomFormChangeFocus(CustomFormChangeFocus);
			rcReversePhone.CustomFormChangeFocus+= new CustomFormChangeFocus(CustomFormChangeFocus);

			// register the near history data format only once
			if(!DoOnce)
			{
				// DoOnce is static, so only the first DirectoriesControl constructed in the
				// process adds the NearHistoryItem format to the cache. This happens before
				// AppendNearHistory or OnRenderedListItemSelected on any instance can store or
				// fetch entries under the "NearHistoryItem" type name.
				AnythingCache.Instance.AddDataFormat(new NearHistoryItem());
				DoOnce = true;
			}
		}

		/// <summary>
		/// Validates the values of a the fields of the directory control and then setup the proxy request
		/// of a particular directory type.
		/// </summary>
		/// <returns>
		/// true - if the the fields values are validated and the proxy server parameters have been set
		/// false - if a validation fails, the proxy server parameters have been set
		/// </returns>
		public bool InitializeProxy()
		{
			// ResetParameters runs before any branch writes, so every assignment below lands on
			// the reset proxy. Any proxy value a branch does not assign, such as Phone in a person
			// search, keeps whatever the reset left.
			Answers.Server.Four11ProxyServer Proxy = Answers.Data.Four11Settings.Proxy;
			Proxy.ResetParameters();

			// Each branch follows the same order: end editing on the form, record history for the
			// list fields, copy trimmed values into the proxy, resolve the state, and only then
			// check the required values. Because the checks come last, a false return still leaves
			// the proxy partly filled with this form's values.
			if (Type == ViewType.Person)
			{
				// stop editing of current control to insure data is validated
				rcFindPerson.EndEditMode();

				// The argument 6 is passed unchanged to AppendHistory for every list field in this
				// class. History is appended before validation, so names are recorded even when
				// the search is then rejected for a missing last name.
				rfFindPersonFirst.AppendHistory(6);
				rfFindPersonLast.AppendHistory(6);
				Proxy.Type = Answers.Server.Four11ProxyServer.Four11Type.Person;
				Proxy.FirstName = rfFindPersonFirst.StrFieldValue.Trim();
				// IntFieldValue is the index picked in the match-type combo.
				// PopulateSearchTypeCombo fills that combo with BeginsWith at index 0 and Exactly
				// at index 1, which is why only index 1 makes the match exact.
				Proxy.FirstNameExact = rfFindPersonFirstType.IntFieldValue == 1;	// 0 - begins with, 1 - exactly
				Proxy.LastName = rfFindPersonLast.StrFieldValue.Trim();
				Proxy.LastNameExact = rfFindPersonLastType.IntFieldValue == 1;	// 0 - begins with, 1 - exactly
				Proxy.Address = rfFindPersonAddress.StrFieldValue.Trim();
				Proxy.City = rfFindPersonCity.StrFieldValue.Trim();
				Proxy.Zip = rfFindPersonZip.StrFieldValue.Trim();
				// FindState matches the typed state text and writes its index back into the state
				// field's IntFieldValue through the out argument; PopulateStateCombo later uses
				// that index as the selected item. Proxy.State is assigned only when a
				// StateIdentifier is returned, and otherwise keeps the value left by
				// ResetParameters.
				StateIdentifier si = Utility.FindState(rfFindPersonState.StrFieldValue, out rfFindPersonState.IntFieldValue);
				if(si!=null)
				{
					Proxy.State = si.Abbreviation;
				}

				// validate required fields
				if (Proxy.LastName.Length == 0)
				{
					// Last name is the only required person value; first name, address, city,
					// state and zip may all be empty.
					MessageBox.Show(Answers.Data.Strings.LastNameRequired);
					return false;
				}
			}
			else if (Type == ViewType.Business)
			{
				// stop editing of current control to insure data is validated
				rcFindBusiness.EndEditMode();
				
				rfFindBusinessName.AppendHistory(6);
				// A business search reuses the proxy's FirstName and FirstNameExact slots for the
				// business name and its match type.
				Proxy.Type = Answers.Server.Four11ProxyServer.Four11Type.Business;
				Proxy.FirstName = rfFindBusinessName.StrFieldValue.Trim();
				Proxy.FirstNameExact = rfFindBusinessNameType.IntFieldValue == 1;	// 0 - begins with, 1 - exactly
				Proxy.Address = rfFindBusinessAddress.StrFieldValue.Trim();
				Proxy.City = rfFindBusinessCity.StrFieldValue.Trim();
				Proxy.Zip = rfFindBusinessZip.StrFieldValue.Trim();
				StateIdentifier si = Utility.FindState(rfFindBusinessState.StrFieldValue, out rfFindBusinessState.IntFieldValue);
				if(si!=null)
				{
					Proxy.State = si.Abbreviation;
				}

				// validate required fields
				if (Proxy.FirstName.Length == 0)
				{
					// The business name is the only required value for this search type.
					MessageBox.Show(Answers.Data.Strings.NameRequired);
					return false;
				}
			}
			else if (Type == ViewType.Neighbor)
			{
				// stop editing of current control to insure data is validated
				rcFindNeighbor.EndEditMode();

				// The neighbor form has no name fields, and nothing here appends history for it.
				// Only the address, city, zip and resolved state are copied.
				Proxy.Type = Answers.Server.Four11ProxyServer.Four11Type.Neighbor;
				Proxy.Address = rfFindNeighborAddress.StrFieldValue.Trim();
				Proxy.City = rfFindNeighborCity.StrFieldValue.Trim();
				Proxy.Zip = rfFindNeighborZip.StrFieldValue.Trim();
				StateIdentifier si = Utility.FindState(rfFindNeighborState.StrFieldValue, out rfFindNeighborState.IntFieldValue);
				if(si!=null)
				{
					Proxy.State = si.Abbreviation;
				}

				// validate required fields
				if (Proxy.Address.Length == 0)
				{
					// Address is checked before state, so when both are missing the user sees only
					// AddressRequired and learns about the state on the next attempt. The state
					// check reads Proxy.State, which depends on FindState having recognised the
					// typed text.
					MessageBox.Show(Answers.Data.Strings.AddressRequired);
					return false;
				}
				else if (Proxy.State.Length == 0)
				{
					MessageBox.Show(Answers.Data.Strings.StateRequired);
					return false;
				}
			}
			else if (Type == ViewType.ReverseAddress)
			{
				// stop editing of current control to insure data is validated
				rcReverseAddress.EndEditMode();

				// Reverse address copies and checks exactly the same values as the neighbor
				// branch; it differs only in the proxy type it sets.
				Proxy.Type = Answers.Server.Four11ProxyServer.Four11Type.ReverseAddress;
				Proxy.Address = rfReverseAddressAddress.StrFieldValue.Trim();
				Proxy.City = rfReverseAddressCity.StrFieldValue.Trim();
				Proxy.Zip = rfReverseAddressZip.StrFieldValue.Trim();
				StateIdentifier si = Utility.FindState(rfReverseAddressState.StrFieldValue, out rfReverseAddressState.IntFieldValue);
				if(si!=null)
				{
					Proxy.State = si.Abbreviation;
				}

				// validate required fields
				if (Proxy.Address.Length == 0)
				{
					MessageBox.Show(Answers.Data.Strings.AddressRequired);
					return false;
				}
				else if (Proxy.State.Length == 0)
				{
					MessageBox.Show(Answers.Data.Strings.StateRequired);
					return false;
				}
			}
			else if (Type == ViewType.ReversePhone)
			{
				// stop editing of current control to insure data is validated
				rcReversePhone.EndEditMode();

				Proxy.Type = Answers.Server.Four11ProxyServer.Four11Type.ReversePhone;
				// Only the phone number is sent for this type. The field is created as Numeric in
				// CreateControls, and no address or state values are set.
				Proxy.Phone = rfReversePhoneTelephone.StrFieldValue.Trim();
				
				// validate required fields
				if (Proxy.Phone.Length == 0)
				{
					MessageBox.Show(Answers.Data.Strings.PhoneNumberRequired);
					return false;
				}
				else if (Proxy.Phone.Length < 10)
				{
					// The test counts the characters of the trimmed entry and has no upper bound.
					// A 7-character entry fails here and shows AtLeast10Digits, while 10 or more
					// characters pass.
					MessageBox.Show(Answers.Data.Strings.AtLeast10Digits);
					return false;
				}
			}
			else if (Type == ViewType.YellowPages)
			{
				// stop editing of current control to insure data is validated
				rcYellowPages.EndEditMode();

				rfYellowPagesFind.AppendHistory(6);
				Proxy.Type = Answers.Server.Four11ProxyServer.Four11Type.YellowPages;
				// The yellow-pages search term goes into the proxy's FirstName slot and is the
				// only required value. The near address, city, state and zip are optional.
				Proxy.FirstName = rfYellowPagesFind.StrFieldValue.Trim();
				Proxy.Address = rfYellowPagesAddress.StrFieldValue.Trim();
				Proxy.City = rfYellowPagesCity.StrFieldValue.Trim();
				Proxy.Zip = rfYellowPagesZip.StrFieldValue.Trim();
				StateIdentifier si = Utility.FindState(rfYellowPagesState.StrFieldValue, out rfYellowPagesState.IntFieldValue);
				if(si!=null)
				{
					Proxy.State = si.Abbreviation;
				}

				// validate required fields
				if (Proxy.FirstName.Length == 0)
				{
					MessageBox.Show(Answers.Data.Strings.FindRequired);
					return false;
				}
			}		
			// Reached only when the active branch found all its required values, or when Type
			// matched none of the branches.
			return true;
		}
		
		/// <summary>
		/// Save the values of the directory fields to the cache, to realize a persistent
		/// state between sessions.
		/// </summary>
		public void SaveControlValues()
		{
			// Each form listed here is told to save regardless of the current Type, so forms other
			// than the visible one are saved as well.
			rcFindPerson.SaveControlValues();
			rcFindBusiness.SaveControlValues();
			rcFindNeighbor.SaveControlValues();
			rcReverseAddress.SaveControlValues();
			rcYellowPages.SaveControlValues();
		}
		
		/// <summary>
		/// Specific AddressBook information (city, state and zipcode) for quick retreval during
		/// the near categories. This lets the user pre-select default values for the near categories.
		/// </summary>
		public void AppendNearHistory()
		{
			// The address text is the key for both Retrieve and Replace. An entry already cached
			// for that text is fetched and reused, and a new NearHistoryItem is created only when
			// none is found. For example, saving address text A with city C stores C under A, and
			// picking A from the list later puts C back through OnRenderedListItemSelected.
			if(Type == ViewType.Person)
			{
				rfFindPersonAddress.AppendHistory(6);
				NearHistoryItem nh = AnythingCache.Instance.Retrieve(
					rfFindPersonAddress.StrFieldValue,
					"NearHistoryItem") as NearHistoryItem;

				if (nh == null)
                {
                    nh = new NearHistoryItem();
                }

				// City, state and zip are stored untrimmed, unlike in InitializeProxy. The state
				// is saved as its typed text rather than the index FindState produces.
				nh.City = rfFindPersonCity.StrFieldValue;
				nh.State = rfFindPersonState.StrFieldValue;
				nh.Zip = rfFindPersonZip.StrFieldValue;
				AnythingCache.Instance.Replace(rfFindPersonAddress.StrFieldValue, nh);
			}
			else if(Type == ViewType.Business)
			{
				// Same steps as the person branch, keyed on the business address text; the
				// yellow-pages branch below repeats them again. Neighbor, reverse address and
				// reverse phone make no cache entry.
				rfFindBusinessAddress.AppendHistory(6);
				NearHistoryItem nh = AnythingCache.Instance.Retrieve(
					rfFindBusinessAddress.StrFieldValue,
					"NearHistoryItem") as NearHistoryItem;

				if (nh == null)
                {
                    nh = new NearHistoryItem();
                }

				nh.City = rfFindBusinessCity.StrFieldValue;
				nh.State = rfFindBusinessState.StrFieldValue;
				nh.Zip = rfFindBusinessZip.StrFieldValue;
				AnythingCache.Instance.Replace(rfFindBusinessAddress.StrFieldValue, nh);
			}
			else if(Type == ViewType.YellowPages)
			{
				rfYellowPagesAddress.AppendHistory(6);
				NearHistoryItem nh = AnythingCache.Instance.Retrieve(
					rfYellowPagesAddress.StrFieldValue,
					"NearHistoryItem") as NearHistoryItem;

				if (nh == null)
                {
                    nh = new NearHistoryItem();
                }

				nh.City = rfYellowPagesCity.StrFieldValue;
				nh.State = rfYellowPagesState.StrFieldValue;
				nh.Zip = rfYellowPagesZip.StrFieldValue;
				AnythingCache.Instance.Replace(rfYellowPagesAddress.StrFieldValue, nh);
			}
		}
		
		/// <summary>
		/// Change the current type of view, giving the user a different type of directory interface
		/// </summary>
		/// <param name="type"></param>
		public void SetViewType(ViewType type)
		{
			// All six forms are hidden first, so the one InitializeView shows is the only one left
			// visible. titleBar1 is never made visible again in this class, because InitializeView
			// sends the title to MainForm instead.
			rcFindPerson.Visible = false;
			rcFindBusiness.Visible = false;
			rcFindNeighbor.Visible = false;
			rcReverseAddress.Visible = false;
			rcReversePhone.Visible = false;
			rcYellowPages.Visible = false;
			titleBar1.Visible = false;
			// Type must be assigned before CreateControls and InitializeView run, since both
			// choose their branch from it.
			Type = type;
			CreateControls();
			InitializeView();
		}
		
		/// <summary>
		/// Clears the current populated screen, after the client has completed the transaction
		/// </summary>
		public void ClearView()
		{
			// Each branch ends editing first, blanks its form's fields, and then calls Invalidate
			// so the form repaints with the empty values. Entry histories and cached near entries
			// are left untouched; ClearHistory handles the histories separately.
			if (Type == ViewType.Person)
			{
				rcFindPerson.EndEditMode();
				rfFindPersonFirst.StrFieldValue = string.Empty;
				rfFindPersonLast.StrFieldValue = string.Empty;
				rfFindPersonAddress.StrFieldValue = string.Empty;
				rfFindPersonCity.StrFieldValue = string.Empty;
				rfFindPersonState.StrFieldValue = string.Empty;
				rfFindPersonZip.StrFieldValue = string.Empty;
				rcFindPerson.Invalidate();
			}
			else if (Type == ViewType.Business)
			{
				rcFindBusiness.EndEditMode();
				rfFindBusinessName.StrFieldValue = string.Empty;
				rfFindBusinessNameType.StrFieldValue = string.Empty;
				rfFindBusinessAddress.StrFieldValue = string.Empty;
				rfFindBusinessCity.StrFieldValue = string.Empty;
				rfFindBusinessState.StrFieldValue = string.Empty;
				rfFindBusinessZip.StrFieldValue = string.Empty;
				rcFindBusiness.Invalidate();
			}
			else if (Type == ViewType.Neighbor)
			{
				rcFindNeighbor.EndEditMode();
				rfFindNeighborAddress.StrFieldValue = string.Empty;
				rfFindNeighborCity.StrFieldValue = string.Empty;
				rfFindNeighborState.StrFieldValue = string.Empty;
				rfFindNeighborZip.StrFieldValue = string.Empty;
				rcFindNeighbor.Invalidate();
			}
			else if(Type == ViewType.ReverseAddress)
			{
				rcReverseAddress.EndEditMode();
				rfReverseAddressAddress.StrFieldValue = string.Empty;
				rfReverseAddressCity.StrFieldValue = string.Empty;
				rfReverseAddressState.StrFieldValue = string.Empty;
				rfReverseAddressZip.StrFieldValue = string.Empty;
				rcReverseAddress.Invalidate();
			}
			else if(Type == ViewType.ReversePhone)
			{
				rcReversePhone.EndEditMode();
				rfReversePhoneTelephone.StrFieldValue = string.Empty;
				rcReversePhone.Invalidate();
			}
			else if(Type == ViewType.YellowPages)
			{
				rcYellowPages.EndEditMode();
				rfYellowPagesFind.StrFieldValue = string.Empty;
				rfYellowPagesAddress.StrFieldValue = string.Empty;
				rfYellowPagesCity.StrFieldValue = string.Empty;
				rfYellowPagesState.StrFieldValue = string.Empty;
				rfYellowPagesZip.StrFieldValue = string.Empty;
				rcYellowPages.Invalidate();
			}
		}
		
		/// <summary>
		/// Clears the history cache of the current control types.
		/// </summary>
		public void ClearHistory()
		{
			// Only the current form's RenderedFieldList fields are cleared. The reverse-phone form
			// has a single plain field, so this method does nothing in that view.
			if (Type == ViewType.Person)
			{
				rfFindPersonFirst.ClearHistory();
				rfFindPersonLast.ClearHistory();
				rfFindPersonAddress.ClearHistory();
			}
			else if (Type == ViewType.Business)
			{
				rfFindBusinessName.ClearHistory();
				rfFindBusinessAddress.ClearHistory();
			}
			else if (Type == ViewType.Neighbor)
			{
				rfFindNeighborAddress.ClearHistory();
			}
			else if(Type == ViewType.ReverseAddress)
			{
				rfReverseAddressAddress.ClearHistory();
			}
			else if(Type == ViewType.YellowPages)
			{
				rfYellowPagesFind.ClearHistory();
				rfYellowPagesAddress.ClearHistory();
			}
		}

		/// <summary>
		/// Setting text for the current city field.
		/// </summary>
		/// <param name="sCity">City text entry</param>
		public void SetCityText(string sCity)
		{
			// There is no reverse-phone branch, because that form has no city field, so the text
			// is dropped in that view.
			if (Type == ViewType.Person)
			{
				this.rfFindPersonCity.StrFieldValue = sCity;
			}
			else if (Type == ViewType.Business)
			{
				this.rfFindBusinessCity.StrFieldValue = sCity;
			}
			else if (Type == ViewType.Neighbor)
			{
				this.rfFindNeighborCity.StrFieldValue = sCity;
			}
			else if(Type == ViewType.ReverseAddress)
			{
				this.rfReverseAddressCity.StrFieldValue = sCity;
			}
			else if(Type == ViewType.YellowPages)
			{
				this.rfYellowPagesCity.StrFieldValue = sCity;
			}
		}

		/// <summary>
		/// Updates the zip code fields depending on whether alphanumeric postal codes are allowed.
		/// </summary>
		public void UpdateZipCodeFields()
		{
			// Zip fields are built lazily, one form at a time, so the null checks skip forms not
			// yet created; each such form picks up the setting when CreateControls calls this
			// method at the end of its first build. With alphanumeric codes allowed, a zip field
			// accepts up to 10 characters of any kind; otherwise it accepts up to 5 digits.
			if(ExpressSettings.AllowAlphaNumericPostalCodes)
			{
				if (rfFindPersonZip != null)
				{
					rfFindPersonZip.LimitText = 10;
					rfFindPersonZip.Numeric = false;
				}
				if (rfFindNeighborZip != null)
				{
					rfFindNeighborZip.LimitText = 10;
					rfFindNeighborZip.Numeric = false;
				}
				if (rfFindBusinessZip != null)
				{
					rfFindBusinessZip.LimitText = 10;
					rfFindBusinessZip.Numeric = false;
				}
				if (rfReverseAddressZip != null)
				{
					rfReverseAddressZip.LimitText = 10;
					rfReverseAddressZip.Numeric = false;
				}
				if (rfYellowPagesZip != null)
				{
					rfYellowPagesZip.LimitText = 10;
					rfYellowPagesZip.Numeric = false;
				}
			}
			else
			{
				if (rfFindPersonZip != null)
				{
					rfFindPersonZip.LimitText = 5;
					rfFindPersonZip.Numeric = true;
				}
				if (rfFindNeighborZip != null)
				{
					rfFindNeighborZip.LimitText = 5;
					rfFindNeighborZip.Numeric = true;
				}
				if (rfFindBusinessZip != null)
				{
					rfFindBusinessZip.LimitText = 5;
					rfFindBusinessZip.Numeric = true;
				}
				if (rfReverseAddressZip != null)
				{
					rfReverseAddressZip.LimitText = 5;
					rfReverseAddressZip.Numeric = true;
				}
				if (rfYellowPagesZip != null)
				{
					rfYellowPagesZip.LimitText = 5;
					rfYellowPagesZip.Numeric = true;
				}
			}
		}
		
		/// <summary>
		/// Restore the last entries of the current control values.
		/// <remarks>
		/// Values are persisted via the cache structure.
		/// </remarks>
		/// </summary>
		public void RestoreLastEntries()
		{
			// Only the form matching Type is refreshed; the other five keep whatever they
			// currently hold.
			if (Type == ViewType.Person)
			{
				rcFindPerson.RefreshAllFields();
			}
			else if (Type == ViewType.Business)
			{
				rcFindBusiness.RefreshAllFields();
			}
			else if (Type == ViewType.Neighbor)
			{
				rcFindNeighbor.RefreshAllFields();
			}
			else if(Type == ViewType.ReverseAddress)
			{
				rcReverseAddress.RefreshAllFields();
			}
			else if(Type == ViewType.ReversePhone)
			{
				rcReversePhone.RefreshAllFields();
			}
			else if(Type == ViewType.YellowPages)
			{
				rcYellowPages.RefreshAllFields();
			}
		}
		
		/// <summary>
		/// Post the static strings to the UI (with certain intitialization characteristics)
		///</summary>
		private void CreateControls()
		{
			// Each branch builds its form only once. The first field acts as a guard, and when it
			// is already set the method returns at once, which also skips the UpdateZipCodeFields
			// call at the end. Fields are added in display order. Their Name strings, such as
			// p_state and b_name_type, are the keys CustomFormActivateItem switches on, so
			// renaming one stops its combo from being filled.
			if (Type == ViewType.Person)
			{
				if (rfFindPersonFirst != null)
                {
                    return;
                }

				rfFindPersonFirst = new RenderedFieldList("p_first", string.Empty, 0, Answers.Data.Strings.First + ":");
				rfFindPersonLast = new RenderedFieldList("p_last", string.Empty, 0, Answers.Data.Strings.Last + ":");
				// The first-name type starts at index 0 (begins with) and the last-name type at
				// index 1 (exactly), matching the order PopulateSearchTypeCombo uses. A default
				// person search is therefore begins-with on the first name and exact on the last
				// name.
				rfFindPersonFirstType = new RenderedField(RenderedField.FieldType.typeList, "p_first_type", Answers.Data.Strings.BeginsWith, 0, string.Empty);
				rfFindPersonLastType = new RenderedField(RenderedField.FieldType.typeList, "p_last_type", Answers.Data.Strings.Exactly, 1, string.Empty);
				// The person, business and yellow-pages forms each wrap their address list, city,
				// state and zip in a Near group box between BeginGroup and EndGroup. All three
				// address lists use the field name near_address.
				rfFindPersonGroup = new RenderedGroupBox(SharedStrings.Near, "p_group", StringAlignment.Center, true);
				rfFindPersonAddress = new RenderedFieldList("near_address", "", 0, "");
				rfFindPersonCity = new RenderedField(RenderedField.FieldType.typeEdit, "p_city", string.Empty, 0, SharedStrings.City + ":");
				rfFindPersonZip = new RenderedField(RenderedField.FieldType.typeEdit, "p_zip", string.Empty, 0, SharedStrings.ZIP + ":");
				rfFindPersonState = new RenderedField(RenderedField.FieldType.typeList, "p_state", string.Empty, 0, SharedStrings.State + ":");

				rcFindPerson.AddField(rfFindPersonFirst);
				rcFindPerson.AddField(rfFindPersonFirstType);			
				rcFindPerson.AddField(rfFindPersonLast);
				rcFindPerson.AddField(rfFindPersonLastType);

				// This centred format is used for the blue hint line placed under the address
				// list.
				StringFormat fmt = new StringFormat();
				fmt.Alignment = StringAlignment.Center;
				fmt.LineAlignment = StringAlignment.Center;

				rcFindPerson.BeginGroup(rfFindPersonGroup);
				rcFindPerson.AddField(rfFindPersonAddress);

				RenderedStatic rsNear = new RenderedStatic(
					Answers.Data.Strings.AddressIntersectionAirportCode, fmt, true, true, System.Drawing.Color.Blue);
				rcFindPerson.AddStatic(rsNear);
				rcFindPerson.AddHalfLine();

				rcFindPerson.AddField(rfFindPersonCity);
				rcFindPerson.AddField(rfFindPersonState);
				rcFindPerson.AddField(rfFindPersonZip);
				rcFindPerson.EndGroup();

				rfFindPersonAddress.OverrideFieldStart = 4;

				// Picking an entry in this address list raises OnRenderedListItemSelected, which
				// fills city, state and zip from the NearHistoryItem cached under that address
				// text.
				rfFindPersonAddress.RenderedListItemSelected+=new RenderedListItemSelected(this.OnRenderedListItemSelected);
			}
			else if (Type == ViewType.Business)
			{
				if (rfFindBusinessName != null)
                {
                    return;
                }

				rfFindBusinessName = new RenderedFieldList("b_first", string.Empty, 0, SharedStrings.Name + ":");
				rfFindBusinessNameType = new RenderedField(RenderedField.FieldType.typeList, "b_name_type", Answers.Data.Strings.BeginsWith, 0, string.Empty);
				rfFindBusinessGroup = new RenderedGroupBox(SharedStrings.Near, "near_group", StringAlignment.Center, true);
				rfFindBusinessAddress = new RenderedFieldList("near_address", string.Empty, 0, string.Empty);
				rfFindBusinessCity = new RenderedField(RenderedField.FieldType.typeEdit, "b_city", string.Empty, 0, SharedStrings.City + ":");
				rfFindBusinessState = new RenderedField(RenderedField.FieldType.typeList, "b_state", string.Empty, 0, SharedStrings.State + ":");
				rfFindBusinessZip = new RenderedField(RenderedField.FieldType.typeEdit, "b_zip", string.Empty, 0, SharedStrings.ZIP + ":");
				
				// On screens at least 320 pixels tall, scrolling is turned off for the business
				// form; shorter screens keep the form's default scrolling.
				if (Screen.PrimaryScreen.Bounds.Height >= 320)
				{
					rcFindBusiness.AutoScroll = false;
					rcFindBusiness.ShowScrollbars = false;
				}

				rcFindBusiness.AddField(rfFindBusinessName);
				rcFindBusiness.AddField(rfFindBusinessNameType);
				// The extra half line after the name-type field is added only when UseMotoQLogic
				// is off.
				if(! RalleNix.Miscellaneous.Configuration.UseMotoQLogic)
				{
					rcFindBusiness.AddHalfLine();
				}

				StringFormat fmt = new StringFormat();
				fmt.Alignment = StringAlignment.Center;
				fmt.LineAlignment = StringAlignment.Center;
				
				rcFindBusiness.BeginGroup(rfFindBusinessGroup);
				rcFindBusiness.AddField(rfFindBusinessAddress);
				RenderedStatic rsNear = new RenderedStatic(
                    Answers.Data.Strings.AddressIntersectionAirportCode, fmt, true, true, System.Drawing.Color.Blue);
				rcFindBusiness.AddStatic(rsNear);
				rcFindBusiness.AddHalfLine();
				rcFindBusiness.AddField(rfFindBusinessCity);
				rcFindBusiness.AddField(rfFindBusinessState);
				rcFindBusiness.AddField(rfFindBusinessZip);
				rcFindBusiness.EndGroup();
				rfFindBusinessAddress.OverrideFieldStart = 4;

				rfFindBusinessAddress.RenderedListItemSelected+=new RenderedListItemSelected(this.OnRenderedListItemSelected);
			}
			else if (Type == ViewType.Neighbor)
			{
				if (rfFindNeighborAddress != null)
                {
                    return;
                }

				rfFindNeighborAddress = new RenderedFieldList("n_address", string.Empty, 0, string.Empty);
				rfFindNeighborCity = new RenderedField(RenderedField.FieldType.typeEdit, "n_city", string.Empty, 0, SharedStrings.City + ":");
				rfFindNeighborState = new RenderedField(RenderedField.FieldType.typeList, "n_state", string.Empty, 0, SharedStrings.State + ":");
				rfFindNeighborZip = new RenderedField(RenderedField.FieldType.typeEdit, "n_postalcode", string.Empty, 0, SharedStrings.ZIP + ":");

				StringFormat fmt = new StringFormat();
				fmt.Alignment = StringAlignment.Near;
				fmt.LineAlignment = StringAlignment.Near;
				RenderedStatic rsAddress = new RenderedStatic(SharedStrings.Address + ":", fmt, true, Color.Black);
				
				// The neighbor and reverse-address forms have no group box: a left-aligned Address
				// label sits above the address list, and scrolling is turned off unconditionally.
				rcFindNeighbor.AutoScroll = false;
				rcFindNeighbor.ShowScrollbars = false;
				rcFindNeighbor.AddStatic(rsAddress);
				rcFindNeighbor.AddField(rfFindNeighborAddress);
				rcFindNeighbor.AddHalfLine();
				rcFindNeighbor.AddField(rfFindNeighborCity);
				rcFindNeighbor.AddField(rfFindNeighborState);
				rcFindNeighbor.AddField(rfFindNeighborZip);
				rfFindNeighborAddress.OverrideFieldStart = 4;

				// The neighbor address list is wired to the same selection handler, but that
				// handler has no neighbor branch, so picking an entry here changes no other field.
				rfFindNeighborAddress.RenderedListItemSelected+=new RenderedListItemSelected(this.OnRenderedListItemSelected);
			}
			else if (Type == ViewType.ReverseAddress)
			{
				if (rfReverseAddressAddress != null)
                {
                    return;
                }

				rfReverseAddressAddress = new RenderedFieldList("r_address", string.Empty, 0, string.Empty);
				rfReverseAddressCity = new RenderedField(RenderedField.FieldType.typeEdit, "r_city", string.Empty, 0, SharedStrings.City + ":");
				rfReverseAddressState = new RenderedField(RenderedField.FieldType.typeList, "r_state", string.Empty, 0, SharedStrings.State + ":");
				rfReverseAddressZip = new RenderedField(RenderedField.FieldType.typeEdit, "r_postalcode", string.Empty, 0, SharedStrings.ZIP + ":");

				StringFormat fmt = new StringFormat();
				fmt.Alignment = StringAlignment.Near;
				fmt.LineAlignment = StringAlignment.Near;
				RenderedStatic rsAddress = new RenderedStatic(SharedStrings.Address + ":", fmt, true, Color.Black);
				
				rcReverseAddress.AutoScroll = false;
				rcReverseAddress.ShowScrollbars = false;
				rcReverseAddress.AddStatic(rsAddress);
				rcReverseAddress.AddField(rfReverseAddressAddress);
				rcReverseAddress.AddHalfLine();
				rcReverseAddress.AddField(rfReverseAddressCity);
				rcReverseAddress.AddField(rfReverseAddressState);
				rcReverseAddress.AddField(rfReverseAddressZip);
				// This address list is not wired to OnRenderedListItemSelected, unlike the person,
				// business, neighbor and yellow-pages address lists.
				rfReverseAddressAddress.OverrideFieldStart = 4;
			}
			else if (Type == ViewType.ReversePhone)
			{
				if (rfReversePhoneTelephone != null)
                {
                    return;
                }

				rfReversePhoneTelephone = new RenderedField(RenderedField.FieldType.typeEdit, "r_phonenbr", string.Empty, 0, SharedStrings.PhoneNumber + ":");
				// The phone field is marked Required and Numeric, and InitializeProxy still checks
				// its emptiness and length itself.
				rfReversePhoneTelephone.Required = true;
				rfReversePhoneTelephone.Numeric = true;

				rcReversePhone.AddField(rfReversePhoneTelephone);
				rfReversePhoneTelephone.Numeric = true;
			}
			else if (Type == ViewType.YellowPages)
			{
				if (rfYellowPagesFind != null)
                {
                    return;
                }

				rfYellowPagesFind = new RenderedFieldList("y_find", string.Empty, 0, string.Empty);
				rfYellowPagesGroup = new RenderedGroupBox(SharedStrings.Near, "y_group", StringAlignment.Center, true);
				rfYellowPagesAddress = new RenderedFieldList("near_address", string.Empty, 0, string.Empty);
				rfYellowPagesCity = new RenderedField(RenderedField.FieldType.typeEdit, "y_city", string.Empty, 0, SharedStrings.City + ":");
				rfYellowPagesState = new RenderedField(RenderedField.FieldType.typeList, "y_state", string.Empty, 0, SharedStrings.State + ":");
				rfYellowPagesZip = new RenderedField(RenderedField.FieldType.typeEdit, "y_zip", string.Empty, 0, SharedStrings.ZIP + ":");

				StringFormat fmt = new StringFormat();
				fmt.Alignment = StringAlignment.Near;
				fmt.LineAlignment = StringAlignment.Near;
				RenderedStatic rsFind = new RenderedStatic(Answers.Data.Strings.Find + ":", fmt, true, Color.Black);
				rsFind.OverrideFieldStart = 4;

				rcYellowPages.AddStatic(rsFind);
				rcYellowPages.AddField(rfYellowPagesFind);
				rfYellowPagesFind.OverrideFieldStart = 4;

				fmt = new StringFormat();
				fmt.Alignment = StringAlignment.Center;
				fmt.LineAlignment = StringAlignment.Center;
				// The number of sample-entry hint lines depends on UseMotoQLogic: one line when it
				// is on, two otherwise. The centred format reassigned just above replaces the
				// left-aligned one used for the Find label and is reused for the near-address
				// hint.
				if(Configuration.UseMotoQLogic)
				{
					rsFind = new RenderedStatic(Answers.Data.Strings.SampleEntries1, fmt, true, true, System.Drawing.Color.Blue);
					rcYellowPages.AddStatic(rsFind);
				}
				else
				{
					rsFind = new RenderedStatic(Answers.Data.Strings.SampleEntries2, fmt, true, true, System.Drawing.Color.Blue);
					rcYellowPages.AddStatic(rsFind);
					rsFind = new RenderedStatic(Answers.Data.Strings.SampleEntries3, fmt, true, true, System.Drawing.Color.Blue);
					rcYellowPages.AddStatic(rsFind);
				}
				rcYellowPages.BeginGroup(rfYellowPagesGroup);
				rcYellowPages.AddField(rfYellowPagesAddress);

				rsFind = new RenderedStatic(Answers.Data.Strings.AddressIntersectionAirportCode, fmt, true, true, System.Drawing.Color.Blue);
				rcYellowPages.AddStatic(rsFind);
				rcYellowPages.AddHalfLine();

				rcYellowPages.AddField(rfYellowPagesCity);
				rcYellowPages.AddField(rfYellowPagesState);
				rcYellowPages.AddField(rfYellowPagesZip);
				rcYellowPages.EndGroup();
				rfYellowPagesAddress.OverrideFieldStart = 4;

				rfYellowPagesAddress.RenderedListItemSelected+=new RenderedListItemSelected(this.OnRenderedListItemSelected);
			}
			// Reached only right after a form has been built, so its new zip field gets the
			// current alphanumeric setting immediately.
			UpdateZipCodeFields();
		}
		#endregion

		#region Protected methods
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components is disposed only when it exists and disposing is true; the base Dispose
			// runs in every case.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion
		
		#region Private methods
		/// <summary>
		/// Appends every StateIdentifier from Utility.States to the combo and then selects ndxSel,
		/// which is the index FindState last wrote into the field's IntFieldValue. A null combo is
		/// skipped. In WinForms, setting SelectedIndex to -1 clears the selection, while any other
		/// index outside the list throws ArgumentOutOfRangeException.
		/// </summary>
		private void PopulateStateCombo(ComboBox cb, int ndxSel)
		{
			if (cb != null)
			{
				foreach (StateIdentifier si in Utility.States)
                {
                    cb.Items.Add(si);
                }

				cb.SelectedIndex = ndxSel;
			}
		}

		/// <summary>
		/// Adds the two match types in the order BeginsWith, then Exactly. InitializeProxy depends
		/// on that order when it treats index 1 as an exact match.
		/// </summary>
		private void PopulateSearchTypeCombo(ComboBox cb, int ndxSel)
		{
			if (cb != null)
			{
				cb.Items.Add(Answers.Data.Strings.BeginsWith);
				cb.Items.Add(Answers.Data.Strings.Exactly);
				cb.SelectedIndex = ndxSel;
			}
		}
		
		/// <summary>
		/// The newly focused item is handed to MainForm.SetActiveControl; a null item is ignored.
		/// </summary>
		private void CustomFormChangeFocus(object sender, CustomFormChangeFocusArgs e)
		{
			if (e.Item != null)
			{
				Answers.Forms.MainForm.Instance.SetActiveControl(e.Item);
			}
		}

		/// <summary>
		/// Combos are filled when their field becomes editable. The switch keys on the field Name
		/// set in CreateControls and takes the selected index from the matching field's
		/// IntFieldValue. Unlisted names, such as the edit fields, fall through without effect.
		/// EditableControl is cast with as, so an editor that is not a ComboBox arrives as null and
		/// the populate methods skip it.
		/// </summary>
		private void CustomFormActivateItem(object sender, CustomFormEventArgs e)
		{
			switch (e.Item.Name)
			{
				case "y_state": PopulateStateCombo(e.EditableControl as ComboBox, rfYellowPagesState.IntFieldValue); break;
				case "p_state": PopulateStateCombo(e.EditableControl as ComboBox, rfFindPersonState.IntFieldValue); break;
				case "b_state": PopulateStateCombo(e.EditableControl as ComboBox, rfFindBusinessState.IntFieldValue); break;
				case "n_state": PopulateStateCombo(e.EditableControl as ComboBox, rfFindNeighborState.IntFieldValue); break;
				case "r_state": PopulateStateCombo(e.EditableControl as ComboBox, rfReverseAddressState.IntFieldValue); break;
				case "b_name_type": PopulateSearchTypeCombo(e.EditableControl as ComboBox, rfFindBusinessNameType.IntFieldValue); break;
				case "p_first_type": PopulateSearchTypeCombo(e.EditableControl as ComboBox, rfFindPersonFirstType.IntFieldValue); break;
				case "p_last_type": PopulateSearchTypeCombo(e.EditableControl as ComboBox, rfFindPersonLastType.IntFieldValue); break;
			}
		}

		/*
		 * Routine to initialize the view for each of the search
		 * screens.
		 */
		protected void InitializeView()
		{
			// Picks the title and form for the current Type, sends the title to MainForm when one
			// was chosen, then shows and focuses that form. The yellow-pages title is its resource
			// text prefixed with the literal word Express.
			string sTitle = string.Empty;
			RenderedControl rc = null;
			
			// set title bar text
			if (Type == ViewType.Person)
			{
				sTitle = Answers.Data.Strings.FindPerson;
				rc = rcFindPerson;
			}
			else if (Type == ViewType.Business)
			{
				sTitle = Answers.Data.Strings.FindBusiness;
				rc = rcFindBusiness;
			}
			else if (Type == ViewType.Neighbor)
			{
				sTitle = Answers.Data.Strings.FindNeighbor;
				rc = rcFindNeighbor;
			}
			else if(Type == ViewType.ReverseAddress)
			{
				sTitle = Answers.Data.Strings.ReverseAddress;
				rc = rcReverseAddress;
			}
			else if(Type == ViewType.ReversePhone)
			{
				sTitle = Answers.Data.Strings.ReversePhone;
				rc = rcReversePhone;
			}
			else if(Type == ViewType.YellowPages)
			{
				sTitle = "Express " + Answers.Data.Strings.YellowPages;
				rc = rcYellowPages;
			}
			if(sTitle != String.Empty)
			{
				Answers.Forms.MainForm.Instance.SetTitle(sTitle);
			}

			// Only this form is made visible; SetViewType hid all six before calling here.
			rc.Visible = true;
			rc.Focus();
		}
		#endregion
		
		#region Private methods
		/// <summary>
		/// An item has been selected in a rendered combination list. Copy the information into the other controls on the
		/// screen.
		/// </summary>
		/// <param name="e">rendered list event params</param>
		private void OnRenderedListItemSelected(object sender, RenderedListEventArgs e)
		{
			// The selected item is used as a cache key only when it is a string, because the as
			// cast turns any other item into null. The lookup uses the same "NearHistoryItem" type
			// name that AppendNearHistory stores under, and when nothing is cached the fields keep
			// their values.
			if(e.Item != null)
			{
				string sKey = e.Item as string;
				NearHistoryItem nh = AnythingCache.Instance.Retrieve(sKey, "NearHistoryItem") as NearHistoryItem;
				
				if(nh != null)
				{
					// Only the forms with a Near group have a branch here, so a selection on the
					// neighbor form reaches this point and changes nothing.
					if (Type == ViewType.Person)
					{
						this.rfFindPersonCity.StrFieldValue = nh.City;
						this.rfFindPersonState.StrFieldValue = nh.State;
						this.rfFindPersonZip.StrFieldValue = nh.Zip;
					}
					else if (Type == ViewType.Business)
					{
						this.rfFindBusinessCity.StrFieldValue = nh.City;
						this.rfFindBusinessState.StrFieldValue = nh.State;
						this.rfFindBusinessZip.StrFieldValue = nh.Zip;
					}
					else if(Type == ViewType.YellowPages)
					{
						this.rfYellowPagesCity.StrFieldValue = nh.City;
						this.rfYellowPagesState.StrFieldValue = nh.State;
						this.rfYellowPagesZip.StrFieldValue = nh.Zip;
					}
				}
			}
		}
		#endregion
		
		#region ISupportTabbing implementation
		/// <summary>
		/// Move focus down
		/// </summary>
		/// <returns>true if the focus has changed</returns>
		public bool MoveDown()
		{
			// Each ISupportTabbing method forwards the call to the form matching Type and returns
			// that form's answer; the default branch returns false without touching any form.
			switch(Type)
			{
				case ViewType.Person:
					return rcFindPerson.MoveDown();
				case ViewType.Neighbor:
					return rcFindNeighbor.MoveDown();
				case ViewType.Business:
					return rcFindBusiness.MoveDown();
				case ViewType.ReverseAddress:
					return rcReverseAddress.MoveDown();
				case ViewType.ReversePhone:
					return rcReversePhone.MoveDown();
				case ViewType.YellowPages:
					return rcYellowPages.MoveDown();
				default:
					return false;
			}
		}

		/// <summary>
		/// Move focus up
		/// </summary>
		/// <returns>true if the focus has changed</returns>
		public bool MoveUp()
		{
			switch(Type)
			{
				case ViewType.Person:
					return rcFindPerson.MoveUp();
				case ViewType.Neighbor:
					return rcFindNeighbor.MoveUp();
				case ViewType.Business:
					return rcFindBusiness.MoveUp();
				case ViewType.ReverseAddress:
					return rcReverseAddress.MoveUp();
				case ViewType.ReversePhone:
					return rcReversePhone.MoveUp();
				case ViewType.YellowPages:
					return rcYellowPages.MoveUp();
				default:
					return false;
			}
		}

		/// <summary>
		/// Move focus left
		/// </summary>
		/// <param name="bRocker">true if the call is from the rocker</param>
		/// <returns>true if the focus has changed</returns>
		public bool MoveLeft(bool bRocker)
		{
			switch(Type)
			{
				case ViewType.Person:
					return rcFindPerson.MoveLeft(bRocker);
				case ViewType.Neighbor:
					return rcFindNeighbor.MoveLeft(bRocker);
				case ViewType.Business:
					return rcFindBusiness.MoveLeft(bRocker);
				case ViewType.ReverseAddress:
					return rcReverseAddress.MoveLeft(bRocker);
				case ViewType.ReversePhone:
					return rcReversePhone.MoveLeft(bRocker);
				case ViewType.YellowPages:
					return rcYellowPages.MoveLeft(bRocker);
				default:
					return false;
			}
		}

		/// <summary>
		/// Move focus right
		/// </summary>
		/// <param name="bRocker">true if the call is from the rocker</param>
		/// <returns>true if the focus has changed</returns>
		public bool MoveRight(bool bRocker)
		{
			// Passes the rocker flag through unchanged to the current form's MoveRight.
			switch(Type)
			{
				case ViewType.Person:
					return rcFindPerson.MoveRight(bRocker);
				case ViewType.Neighbor:
					return rcFindNeighbor.MoveRight(bRocker);
				case ViewType.Business:
					return rcFindBusiness.MoveRight(bRocker);
				case ViewType.ReverseAddress:
					return rcReverseAddress.MoveRight(bRocker);
				case ViewType.YellowPages:
					return rcYellowPages.MoveRight(bRocker);
				default:
					return false;
			}
		}
		
		/// <summary>
		/// Perform action on the current item
		/// </summary>
		/// <returns>true if the focus has changed</returns>
		public bool Action()
		{
			// Runs the action on the visible form's current item and returns that form's result.
			switch(Type)
			{
				case ViewType.Person:
					return rcFindPerson.Action();
				case ViewType.Neighbor:
					return rcFindNeighbor.Action();
				case ViewType.Business:
					return rcFindBusiness.Action();
				case ViewType.ReverseAddress:
					return rcReverseAddress.Action();
				case ViewType.ReversePhone:
					return rcReversePhone.Action();
				case ViewType.YellowPages:
					return rcYellowPages.Action();
				default:
					return false;
			}
		}

		/// <summary>
		/// Set focus to the current item
		/// </summary>
		/// <returns>true if the focus has changed</returns>
		public bool SetFocus()
		{
			switch(Type)
			{
				case ViewType.Person:
					return rcFindPerson.SetFocus();
				case ViewType.Neighbor:
					return rcFindNeighbor.SetFocus();
				case ViewType.Business:
					return rcFindBusiness.SetFocus();
				case ViewType.ReverseAddress:
					return rcReverseAddress.SetFocus();
				case ViewType.ReversePhone:
					return rcReversePhone.SetFocus();
				case ViewType.YellowPages:
					return rcYellowPages.SetFocus();
				default:
					return false;
			}
		}

		/// <summary>
		/// Focus is leaving the item
		/// </summary>
		/// <returns>true if the focus has changed</returns>
		public bool LoseFocus()
		{
			switch(Type)
			{
				case ViewType.Person:
					return rcFindPerson.LoseFocus();
				case ViewType.Neighbor:
					return rcFindNeighbor.LoseFocus();
				case ViewType.Business:
					return rcFindBusiness.LoseFocus();
				case ViewType.ReverseAddress:
					return rcReverseAddress.LoseFocus();
				case ViewType.ReversePhone:
					return rcReversePhone.LoseFocus();
				case ViewType.YellowPages:
					return rcYellowPages.LoseFocus();
				default:
					return false;
			}
		}

		/// <summary>
		/// Passes the key routed to this form to the editable control
		/// </summary>
		/// <param name="e"></param>
		/// <returns>true if consumed</returns>
		public bool HandleKey(KeyEventArgs e)
		{
			// Keys go only to the visible form; the return value says whether that form used the
			// key.
			switch(Type)
			{
				case ViewType.Person:
					return rcFindPerson.HandleKey(e);
				case ViewType.Neighbor:
					return rcFindNeighbor.HandleKey(e);
				case ViewType.Business:
					return rcFindBusiness.HandleKey(e);
				case ViewType.ReverseAddress:
					return rcReverseAddress.HandleKey(e);
				case ViewType.ReversePhone:
					return rcReversePhone.HandleKey(e);
				case ViewType.YellowPages:
					return rcYellowPages.HandleKey(e);
				default:
					return false;
			}
		}
		#endregion
		
		#region Windows control methods
		/*Requiredby the Windows Form Designer */
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// These are the six search forms the designer creates, all docked to fill the area below
		/// the title bar. Their contents are added later by CreateControls.
		/// </summary>
		private RalleNix.Controls.DataEntry.RenderedControl rcFindPerson;
		private RalleNix.Controls.DataEntry.RenderedControl rcFindBusiness;
		private RalleNix.Controls.DataEntry.RenderedControl rcFindNeighbor;
		private RalleNix.Controls.DataEntry.RenderedControl rcReverseAddress;
		private RalleNix.Controls.DataEntry.RenderedControl rcReversePhone;
		private RalleNix.Controls.TitleBar titleBar1;
		private RalleNix.Controls.DataEntry.RenderedControl rcYellowPages;
		/// <summary>
		/// The field objects below stay null until CreateControls builds the form they belong to.
		/// That is why UpdateZipCodeFields checks them for null, and why each CreateControls branch
		/// uses its first field as a built-once guard.
		/// </summary>
		private RalleNix.Controls.DataEntry.RenderedFieldList rfYellowPagesFind;
		private RalleNix.Controls.DataEntry.RenderedGroupBox rfYellowPagesGroup;
		private RalleNix.Controls.DataEntry.RenderedFieldList rfYellowPagesAddress;
		private RalleNix.Controls.DataEntry.RenderedField rfYellowPagesCity;
		private RalleNix.Controls.DataEntry.RenderedField rfYellowPagesState;
		private RalleNix.Controls.DataEntry.RenderedField rfYellowPagesZip;
		private RalleNix.Controls.DataEntry.RenderedFieldList rfFindPersonFirst;
		private RalleNix.Controls.DataEntry.RenderedFieldList rfFindPersonLast;
		private RalleNix.Controls.DataEntry.RenderedField rfFindPersonFirstType;
		private RalleNix.Controls.DataEntry.RenderedField rfFindPersonLastType;
		private RalleNix.Controls.DataEntry.RenderedGroupBox rfFindPersonGroup;
		private RalleNix.Controls.DataEntry.RenderedFieldList rfFindPersonAddress;
		private RalleNix.Controls.DataEntry.RenderedField rfFindPersonCity;
		private RalleNix.Controls.DataEntry.RenderedField rfFindPersonState;
		private RalleNix.Controls.DataEntry.RenderedField rfFindPersonZip;
		private RalleNix.Controls.DataEntry.RenderedFieldList rfFindBusinessName;
		private RalleNix.Controls.DataEntry.RenderedField rfFindBusinessNameType;
		private RalleNix.Controls.DataEntry.RenderedGroupBox rfFindBusinessGroup;
		private RalleNix.Controls.DataEntry.RenderedFieldList rfFindBusinessAddress;
		private RalleNix.Controls.DataEntry.RenderedField rfFindBusinessCity;
		private RalleNix.Controls.DataEntry.RenderedField rfFindBusinessState;
		private RalleNix.Controls.DataEntry.RenderedField rfFindBusinessZip;
		private RalleNix.Controls.DataEntry.RenderedFieldList rfFindNeighborAddress;
		private RalleNix.Controls.DataEntry.RenderedField rfFindNeighborCity;
		private RalleNix.Controls.DataEntry.RenderedField rfFindNeighborState;
		private RalleNix.Controls.DataEntry.RenderedField rfFindNeighborZip;
		private RalleNix.Controls.DataEntry.RenderedFieldList rfReverseAddressAddress;
		private RalleNix.Controls.DataEntry.RenderedField rfReverseAddressCity;
		private RalleNix.Controls.DataEntry.RenderedField rfReverseAddressState;
		private RalleNix.Controls.DataEntry.RenderedField rfReverseAddressZip;
		private RalleNix.Controls.DataEntry.RenderedField rfReversePhoneTelephone;
		/// <summary>
		/// Public and writable, defaulting to Person. SetViewType is the path that also builds and
		/// shows the matching form; assigning this field directly changes which branch the methods
		/// take without doing either.
		/// </summary>
		public ViewType Type = ViewType.Person;
		/// <summary>
		/// Static, so it is shared by every instance; it records that the NearHistoryItem format
		/// has already been added to AnythingCache.
		/// </summary>
		private static bool DoOnce = false;
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.rcFindPerson = new RalleNix.Controls.DataEntry.RenderedControl();
			this.rcFindBusiness = new RalleNix.Controls.DataEntry.RenderedControl();
			this.rcFindNeighbor = new RalleNix.Controls.DataEntry.RenderedControl();
			this.rcReverseAddress = new RalleNix.Controls.DataEntry.RenderedControl();
			this.rcReversePhone = new RalleNix.Controls.DataEntry.RenderedControl();
			this.titleBar1 = new RalleNix.Controls.TitleBar();
			this.rcYellowPages = new RalleNix.Controls.DataEntry.RenderedControl();
			this.SuspendLayout();
			// 
			// rcFindPerson
			// 
			this.rcFindPerson.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rcFindPerson.Location = new System.Drawing.Point(0, 23);
			this.rcFindPerson.Name = "rcFindPerson";
			this.rcFindPerson.Size = new System.Drawing.Size(217, 164);
			this.rcFindPerson.TabIndex = 0;
			// 
			// rcFindBusiness
			// 
			this.rcFindBusiness.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rcFindBusiness.Location = new System.Drawing.Point(0, 23);
			this.rcFindBusiness.Name = "rcFindBusiness";
			this.rcFindBusiness.Size = new System.Drawing.Size(217, 164);
			this.rcFindBusiness.TabIndex = 1;
			// 
			// rcFindNeighbor
			// 
			this.rcFindNeighbor.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rcFindNeighbor.Location = new System.Drawing.Point(0, 23);
			this.rcFindNeighbor.Name = "rcFindNeighbor";
			this.rcFindNeighbor.Size = new System.Drawing.Size(217, 164);
			this.rcFindNeighbor.TabIndex = 2;
			// 
			// rcReverseAddress
			// 
			this.rcReverseAddress.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rcReverseAddress.Location = new System.Drawing.Point(0, 23);
			this.rcReverseAddress.Name = "rcReverseAddress";
			this.rcReverseAddress.Size = new System.Drawing.Size(217, 164);
			this.rcReverseAddress.TabIndex = 3;
			// 
			// rcReversePhone
			// 
			this.rcReversePhone.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rcReversePhone.Location = new System.Drawing.Point(0, 23);
			this.rcReversePhone.Name = "rcReversePhone";
			this.rcReversePhone.Size = new System.Drawing.Size(217, 164);
			this.rcReversePhone.TabIndex = 4;
			// 
			// titleBar1
			// 
			this.titleBar1.Dock = System.Windows.Forms.DockStyle.Top;
			this.titleBar1.Location = new System.Drawing.Point(0, 0);
			this.titleBar1.Name = "titleBar1";
			this.titleBar1.Size = new System.Drawing.Size(217, 23);
			this.titleBar1.TabIndex = 5;
			this.titleBar1.Visible = false;
			// 
			// rcYellowPages
			// 
			this.rcYellowPages.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rcYellowPages.Location = new System.Drawing.Point(0, 23);
			this.rcYellowPages.Name = "rcYellowPages";
			this.rcYellowPages.Size = new System.Drawing.Size(217, 164);
			this.rcYellowPages.TabIndex = 6;
			// 
			// DirectoriesControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.rcYellowPages);
			this.Controls.Add(this.rcReversePhone);
			this.Controls.Add(this.rcReverseAddress);
			this.Controls.Add(this.rcFindNeighbor);
			this.Controls.Add(this.rcFindBusiness);
			this.Controls.Add(this.rcFindPerson);
			this.Controls.Add(this.titleBar1);
			this.Name = "DirectoriesControl";
			this.Size = new System.Drawing.Size(217, 187);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
