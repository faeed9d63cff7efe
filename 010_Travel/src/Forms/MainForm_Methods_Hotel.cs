/*
 * Handles the hotel screens, the currency converter, and the menu commands shared by the main
 * form's views. Network work always goes through one pattern: a proxy server object is filled in
 * and wrapped in a ProxyServerProgressControl docked at the bottom of the form. A matching
 * completion handler then removes and disposes that control and processes the response. The
 * ProxyControl field is the shared guard, and every request starter and most menu handlers return
 * early while it is non-null, so only one request runs at a time. The currency combo's activate
 * and deactivate handlers share cbCurrency, iMostCommon, iComplete, iPrevious and strPrevious, so
 * activation must come before deactivation for the same field.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using RalleNix.Controls;
using RalleNix.Controls.DataEntry;
using RalleNix.Data;
using RalleNix.Forms;
using RalleNix.Miscellaneous;
using RalleNix.Server;
using RalleNix.Server.Supercall;

using Travel.Data;

namespace Travel.Forms
{
	public partial class MainForm : BaseForm
	{
		/// <summary>
		/// Builds a HotelSearchProxyServer from the search and options forms and starts it; the
		/// results arrive in ProxyControl_ProxyRequestCompleted_HotelSearch. Editing is ended first
		/// so a value still being typed is committed before the fields are read.
		/// </summary>
		private void DoHotelSearch()
		{
			// close the in-place editing
			this.rcHotelOptions.EndEditMode();

			// A non-null ProxyControl means a request is still running; the completion handlers
			// set it back to null.
			if (this.ProxyControl != null)
				return;

			HotelSearchProxyServer proxyServer = new HotelSearchProxyServer();

			if (proxyServer != null)
			{
				// A value of exactly three characters is taken as an airport code. Anything else,
				// including an empty entry, becomes an address search using the city, state, zip
				// and country fields.
				if (this.rfHotelSearchAddress.StrFieldValue.Length == 3)
				{
					// hotel search is based on airport code
					proxyServer.Mode = HotelSearchProxyServer.SearchMode.ByAirport;
					proxyServer.Airport = this.rfHotelSearchAddress.StrFieldValue;
				}
				else
				{
					proxyServer.Mode = HotelSearchProxyServer.SearchMode.ByAddress;
					proxyServer.Address = this.rfHotelSearchAddress.StrFieldValue;
					proxyServer.City = this.rfHotelSearchCity.StrFieldValue;
					proxyServer.State = this.rfHotelSearchState.StrFieldValue;
					proxyServer.PostalCode = this.rfHotelSearchZip.StrFieldValue;
					// A country index of -1 means none is selected, and the upper bound check
					// stops a stale index from reading past Countries; in either case an empty
					// country is sent.
					if ((this.rfHotelSearchCountry.IntFieldValue != -1) && (this.rfHotelSearchCountry.IntFieldValue < this.settings.Countries.Count))
						proxyServer.Country = this.settings.Countries[this.rfHotelSearchCountry.IntFieldValue].Code;
					else
						proxyServer.Country = string.Empty;
				}

				proxyServer.HotelName = this.rfHotelOptionsName.StrFieldValue;

				// Price combo positions map to "low,high" range strings, and position 1 carries
				// only a lower value ("250,"). Values outside 0..5 leave Price unchanged.
				switch (this.rfHotelOptionsPrice.IntFieldValue)
				{
					case 0: proxyServer.Price = string.Empty; break;
					case 1: proxyServer.Price = "250,"; break;
					case 2: proxyServer.Price = "150,250"; break;
					case 3: proxyServer.Price = "100,150"; break;
					case 4: proxyServer.Price = "50,100"; break;
					case 5: proxyServer.Price = "0,50"; break;
				}

				// Rating positions run in reverse: position 1 sends "5" and position 5 sends "1",
				// while position 0 (any) sends an empty string.
				switch (this.rfHotelOptionsRating.IntFieldValue)
				{
					case 0: proxyServer.Rating = string.Empty; break;
					case 1: proxyServer.Rating = "5"; break;
					case 2: proxyServer.Rating = "4"; break;
					case 3: proxyServer.Rating = "3"; break;
					case 4: proxyServer.Rating = "2"; break;
					case 5: proxyServer.Rating = "1"; break;
				}

				// Each checked amenity appends its id with a leading comma except the first, so
				// the string starts with a comma whenever business center is off. For example,
				// fitness and pool give ",2,5", which the strip below turns into "2,5"; with
				// nothing checked the string stays empty.
				StringBuilder	sbAmenities = new StringBuilder();
				if (this.rfHotelOptionsBusCtr.IntFieldValue != 0)
					sbAmenities.Append("1");
				if (this.rfHotelOptionsFitCtr.IntFieldValue != 0)
					sbAmenities.Append(",2");
				if (this.rfHotelOptionsInternet.IntFieldValue != 0)
					sbAmenities.Append(",3");
				if (this.rfHotelOptionsKitchen.IntFieldValue != 0)
					sbAmenities.Append(",4");
				if (this.rfHotelOptionsPool.IntFieldValue != 0)
					sbAmenities.Append(",5");
				if (this.rfHotelOptionsRestaurant.IntFieldValue != 0)
					sbAmenities.Append(",6");
				if ((sbAmenities.Length > 0) && (sbAmenities[0] == ','))
					sbAmenities.Remove(0, 1);
				proxyServer.Amenities = sbAmenities.ToString();
				
				// Asks for the first page of up to 300 hotels.
				proxyServer.Offset = 0;
				proxyServer.Limit = 300;

				// do whatever possible to store the entered data
				this.rcHotelSearch.SaveControlValues();
				this.rcHotelOptions.SaveControlValues();

				// The completion handler is attached before the control is added to the form, so
				// the completion cannot be missed.
				this.ProxyControl = new ProxyServerProgressControl(proxyServer);

				if (this.ProxyControl != null)
				{
					this.ProxyControl.ProxyRequestCompleted += new ProxyRequestCompleted(this.ProxyControl_ProxyRequestCompleted_HotelSearch);
					this.ProxyControl.Dock = DockStyle.Bottom;
					this.Controls.Add(this.ProxyControl);
				}
			}
		}

		/// <summary>
		/// Tears down the progress control first, so ProxyControl is null again on every path,
		/// including the early returns. The proxy server reference is read before the control is
		/// disposed. A null dataStream means there is no response to process, and the method
		/// returns silently.
		/// </summary>
		private void ProxyControl_ProxyRequestCompleted_HotelSearch(object sender)
		{
			HotelSearchProxyServer	proxyServer = (HotelSearchProxyServer)this.ProxyControl.ProxyServer;
			this.Controls.Remove(this.ProxyControl);
			this.ProxyControl.Dispose();
			this.ProxyControl = null;

			if (proxyServer.dataStream == null)
				return;

			// ProcessResponse fills HotelSearchResults by reference, and errors are reported
			// through the static LastError, which is checked right after.
			proxyServer.ProcessResponse(ref HotelSearchResults);
			if (HotelSearchProxyServer.LastError != string.Empty)
			{
				// something went wrong while trying to get the data. Display a message
				MessageBox.Show(HotelSearchProxyServer.LastError, Strings.HotelSearch, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			else if (HotelSearchResults.Count == 0)
			{
				// no hotels matched the selection. Display a message
				MessageBox.Show(Strings.NoHotelsMsg, Strings.HotelSearch, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}

			// On success the results are bound with the first item selected, and the sort is reset
			// to Location (index 0) and applied. The view switch happens last.
			this.HotelResultsHandler.Data = HotelSearchResults;
			this.HotelResultsHandler.Index = 0;
			this.rlHotelResults.EnsureSelectedItemVisible();
			this.rfHotelResultsSortOrder.IntFieldValue = 0;
			this.rfHotelResultsSortOrder.StrFieldValue = SharedStrings.Location;
			SetHotelResultsSort(this.rfHotelResultsSortOrder.IntFieldValue);
			this.vType = ViewTypes.HotelResults;

			Utility.AddMenuHack(this);
		}

		/// <summary>
		/// A hotel whose Details were already loaded is shown straight away; otherwise
		/// ShowHotelInfo fetches the details with a request.
		/// </summary>
		private void rlHotelRecent_ListItemSelected(object sender, RenderedListEventArgs e)
		{
			HotelItem selectedHotel = this.HotelRecentHandler.GetSelectedItem() as HotelItem;

			if (selectedHotel.Details == null)
				ShowHotelInfo(selectedHotel);
			else
			{
				this.ctlHotelInfo.Hotel = selectedHotel;
				this.vType = ViewTypes.HotelInfo;
			}
		}

		/// <summary>
		/// When the sort field becomes editable, the combo is filled with four choices whose order
		/// must match the case indices in SetHotelResultsSort. The combo then selects the field's
		/// current value and is subscribed so a new choice re-sorts immediately.
		/// </summary>
		private void rcHotelResults_CustomFormActivateItem(object sender, CustomFormEventArgs e)
		{
			ExpressComboBox comboBox = e.EditableControl as ExpressComboBox;

			if (comboBox == null)
				return;

			// what's the field that needs to know about events?
			switch (e.Item.Name)
			{
				case "hotel_result_sort":
					// Insert the elements of the combo. There shoul be no elements in it at this point
					comboBox.Items.Add(SharedStrings.Location);
					comboBox.Items.Add("Rating");
					comboBox.Items.Add("Price");
					comboBox.Items.Add("Name");
					comboBox.SelectedIndex = ((RenderedField)e.Item).IntFieldValue;

					comboBox.SelectedIndexChanged += new EventHandler(HotelResults_SelectedIndexChanged);
					break;

			}
		}

		private void HotelResults_SelectedIndexChanged(object sender, EventArgs e)
		{
			ExpressComboBox comboBox = sender as ExpressComboBox;
			if (comboBox == null)
				return;

			SetHotelResultsSort(comboBox.SelectedIndex);
		}

		/// <summary>
		/// Maps a combo position to a sort order: 0 is Location, 1 Rating, 2 Price and 3 Name. Any
		/// other value keeps the current sort, but the list is still invalidated so it redraws.
		/// </summary>
		private void SetHotelResultsSort(int iSort)
		{
			switch (iSort)
			{
				case 0: HotelResultsHandler.Sort = Handler_Support.HotelResultsListHandler.SortOrder.Location; break;
				case 1: HotelResultsHandler.Sort = Handler_Support.HotelResultsListHandler.SortOrder.Rating; break;
				case 2: HotelResultsHandler.Sort = Handler_Support.HotelResultsListHandler.SortOrder.Price; break;
				case 3: HotelResultsHandler.Sort = Handler_Support.HotelResultsListHandler.SortOrder.Name; break;
			}

			this.rlHotelResults.Invalidate();
		}

		private void rlHotelResults_ListItemSelected(object sender, RenderedListEventArgs e)
		{
			HotelItem selectedHotel = this.HotelResultsHandler.GetSelectedItem() as HotelItem;

			ShowHotelInfo(selectedHotel);
		}

		/// <summary>
		/// Requests full details for one hotel, with images sized 180 by 180 in the default format.
		/// A null hotel or a request already running is ignored. The response is handled in
		/// ProxyControl_ProxyRequestCompleted_HotelDetails.
		/// </summary>
		private void ShowHotelInfo(HotelItem Hotel)
		{
			if (Hotel == null)
				return;

			if (this.ProxyControl != null)
				return;

			HotelDetailsProxyServer proxyServer = new HotelDetailsProxyServer();

			if (proxyServer != null)
			{
				proxyServer.Hotel = Hotel;
				proxyServer.ImageSize = new Size(180, 180);
				proxyServer.ImageFormat = default(HotelDetailsProxyServer.Format);

				this.ProxyControl = new ProxyServerProgressControl(proxyServer);

				if (this.ProxyControl != null)
				{
					this.ProxyControl.ProxyRequestCompleted += new ProxyRequestCompleted(this.ProxyControl_ProxyRequestCompleted_HotelDetails);
					this.ProxyControl.Dock = DockStyle.Bottom;
					this.Controls.Add(this.ProxyControl);
				}
			}
		}

		/// <summary>
		/// Uses the same teardown as the search handler.
		/// </summary>
		private void ProxyControl_ProxyRequestCompleted_HotelDetails(object sender)
		{
			HotelDetailsProxyServer proxyServer = (HotelDetailsProxyServer)this.ProxyControl.ProxyServer;
			this.Controls.Remove(this.ProxyControl);
			this.ProxyControl.Dispose();
			this.ProxyControl = null;

			if (proxyServer.dataStream == null)
				return;

			// An error message does not stop the method. Success is judged only by whether
			// Hotel.Details was filled in, so the info view can still open after an error message.
			proxyServer.ProcessResponse();
			if (HotelDetailsProxyServer.LastError != string.Empty)
			{
				// something went wrong while trying to get the data. Display a message
				MessageBox.Show(HotelDetailsProxyServer.LastError, Strings.HotelDetails, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}

			// did the acquisition of the hotel detail work?
			if (proxyServer.Hotel.Details == null)
				return;

			// The hotel is added to the recent list, and that list's index is reset to 0 to select
			// it.
			settings.AddHotel(proxyServer.Hotel);

			HotelRecentHandler.Index = 0;	// up to date hotels are now at the top
			this.rlHotelRecent.EnsureSelectedItemVisible();

			this.ctlHotelInfo.Hotel = proxyServer.Hotel;
			this.vType = ViewTypes.HotelInfo;

			Utility.AddMenuHack(this);
		}

		/// <summary>
		/// Builds a one-line address in the form "Address1 City, State PostalCode", adding each
		/// separator only when something comes before it. For example, an empty Address1 with City
		/// "Springfield" and State "IL" gives "Springfield, IL". If mapping succeeds, the view is
		/// reset to PageOne and the form closes. Without a hotel, the form is simply re-activated.
		/// </summary>
		private void menuMap_Click(object sender, EventArgs e)
		{
			if (this.ProxyControl != null)
				return;

			HotelItem	hotel = this.ctlHotelInfo.Hotel;

			if (hotel != null)
			{
				MapRouteForm	mapForm = new MapRouteForm();

				StringBuilder	sbAddress = new StringBuilder();
				if (hotel.Address1 != string.Empty)
					sbAddress.Append(hotel.Address1);

				if (hotel.City != string.Empty)
				{
					if (sbAddress.Length > 0)
						sbAddress.Append(" ");
					sbAddress.Append(hotel.City);
				}

				if (hotel.State != string.Empty)
				{
					if (sbAddress.Length > 0)
						sbAddress.Append(", ");
					sbAddress.Append(hotel.State);
				}

				if (hotel.PostalCode != string.Empty)
				{
					if (sbAddress.Length > 0)
						sbAddress.Append(" ");
					sbAddress.Append(hotel.PostalCode);
				}

				// call out to launch the communications client (hosts all the GPS and mapping stuff)
				RalleNix.Interfaces.IProvideCommonService	commonService = Utility.CommonService;
				if ((commonService != null) && commonService.MapLocation(sbAddress.ToString(), hotel.CountryCode))
				{
					this.ViewType = Travel.Forms.MainForm.ViewTypes.PageOne;
					this.Close();
				}
			}
			else
				this.Activate();
		}

		/// <summary>
		/// Copies the shown hotel's name, address parts and phone number into a new contact, then
		/// confirms with a message naming the hotel.
		/// </summary>
		private void menuSaveToContacts_Click(object sender, EventArgs e)
		{
			if (this.ProxyControl != null)
				return;

			HotelItem Hotel = this.ctlHotelInfo.Hotel;

			if (Hotel != null)
			{
				Utility.AddContact(Hotel.Name, string.Empty, string.Empty, Hotel.Address1, Hotel.City, Hotel.State, Hotel.PostalCode, Hotel.PhoneNumber);
				string strMessage = string.Format(SharedStrings.AddedToContactsFormat, Hotel.Name);
				MessageBox.Show(strMessage);
}
		}

		/// <summary>
		/// The links list has two levels. While no category is chosen, the selected item is taken
		/// as a category and the view moves to its link list. Once a category is set, selecting a
		/// link dials it through menuCall_Click.
		/// </summary>
		private void rlLinks_ListItemSelected(object sender, RalleNix.Controls.RenderedListEventArgs e)
		{
			// is the catagory still valid?
			if (this.LinksHandler.Catagory == null)
			{
				// assign the catagory
				this.LinksHandler.Catagory = LinksHandler.GetSelectedItem() as TravelLinkCatagoryItem;
				this.vType = ViewTypes.TravelLinksList;
			}
			else
				this.menuCall_Click(this, null);
		}

		/// <summary>
		/// Fills the currency combo with a header line inserted whenever Priority changes between
		/// consecutive currencies to 1 or 2. Each header's combo position is stored in iMostCommon
		/// or iComplete, so deactivation can translate combo positions back into Currencies
		/// indexes. The field's previous values are saved for restoring if a header gets picked.
		/// </summary>
		private void rcConvert_CustomFormActivateItem(object sender, RalleNix.Controls.CustomFormEventArgs e)
		{
			string			strName;

			if ((strName = e.Item.Name) != null)
			{
				if ((strName == "currency_from") || (strName == "currency_to"))
				{
					this.cbCurrency = (ExpressComboBox)e.EditableControl;
					this.iPrevious = ((RenderedField)e.Item).IntFieldValue;
					this.strPrevious = ((RenderedField)e.Item).StrFieldValue;

					// peopulate the currency combo box
					int iPriority = 0;
					foreach (CurrencyItem currency in settings.Currencies)
					{
						if (currency.Priority != iPriority)
						{
							iPriority = currency.Priority;
							switch (iPriority)
							{
							case 1:
								this.cbCurrency.Items.Add(Travel.Data.Strings.MostCommon);
								this.iMostCommon = this.cbCurrency.Items.Count - 1;
								break;
							case 2:
								this.cbCurrency.Items.Add(Travel.Data.Strings.Complete);
								this.iComplete = this.cbCurrency.Items.Count - 1;
								break;
							}
						}
						this.cbCurrency.Items.Add(FormatCurrency(currency));
					}

					// select the current currency, skipping the group headers
					int ndx = ((RenderedField)e.Item).IntFieldValue + 1;
					//	start just below MostCommonPriority
					if (ndx >= this.iComplete)
						ndx++;
					// A computed position outside the combo clears the selection instead.
					if ((ndx >= this.cbCurrency.Items.Count) || (ndx < -1))
						ndx = -1;

					this.cbCurrency.SelectedIndex = ndx;
				}
			}
		}

		/// <summary>
		/// On leaving a currency field, the field's IntFieldValue holds a combo position. If a
		/// header was picked, the saved values are restored. Otherwise the header offsets are
		/// undone; for example, position 4 with iComplete at 3 becomes 3 and then 2. The shared
		/// combo state is then reset whether or not the combo matched.
		/// </summary>
		private void rcConvert_CustomFormDeactivateItem(object sender, RalleNix.Controls.CustomFormEventArgs e)
		{
			RenderedField	field;
			int				ndx;
			string			strName;

			if ((strName = e.Item.Name) != null)
			{
				if ((strName == "currency_from") || (strName == "currency_to"))
				{
					if (e.EditableControl == this.cbCurrency)
					{
						field = e.Item as RenderedField;
						if (field == null)
							return;

						ndx = field.IntFieldValue;

						// watch out for group headers and calculate the correct index
						if ((ndx == this.iMostCommon) || (ndx == this.iComplete))
						{
							// abandon the update
							field.IntFieldValue = this.iPrevious;
							field.StrFieldValue = this.strPrevious;
						}
						else
						{
							if (ndx > this.iComplete)
								ndx--;
							ndx--;
							field.IntFieldValue = ndx;
						}
					}

					this.iMostCommon = -1;
					this.iComplete = -1;
					this.cbCurrency = null;
					this.iPrevious = -1;
					this.strPrevious = string.Empty;
				}
			}
		}

		/// <summary>
		/// Callers must pass a valid index into Currencies, because no range check is made here.
		/// </summary>
		private CurrencyItem GetCurrency(int ndx)
		{
			return settings.Currencies[ndx];
		}

		/// <summary>
		/// Computes rate as From.Rate / To.Rate and shows the amount converted in both directions
		/// to four decimals. For example, amount 10 with rates 2 and 0.5 gives rate 4, so the lines
		/// read 40.0000 one way and 2.5000 the other. A failed parse or any other exception in the
		/// block blanks both lines.
		/// </summary>
		private void menuConvert_Click(object sender, EventArgs e)
		{
			// force any in-editing for the rendered list to complete
			this.rcConvert.EndEditMode();

			string	strValue1 = this.rfCurrencyAmount.StrFieldValue;
			
			try
			{
				float	amount = float.Parse(strValue1);	// will fail on non-numeric input
				
				CurrencyItem CurrFrom = GetCurrency(this.rfCurrencyFrom.IntFieldValue);
				CurrencyItem CurrTo = GetCurrency(this.rfCurrencyTo.IntFieldValue);

				if ((CurrFrom == null) || (CurrTo == null))
				{
					rsCurrencyValue1.StrText = string.Empty;
					rsCurrencyValue2.StrText = string.Empty;
					return;
				}

				float rate = CurrFrom.Rate / CurrTo.Rate;

				float	value = amount * rate;
				this.rsCurrencyValue1.StrText = string.Format("{0} {1} = {2:F4} {3}", strValue1, CurrFrom.Symbol, value, CurrTo.Symbol);

				value = amount / rate;
				this.rsCurrencyValue2.StrText = string.Format("{0} {1} = {2:F4} {3}", strValue1, CurrTo.Symbol, value, CurrFrom.Symbol);
			}
			catch
			{
				// invalid value
				rsCurrencyValue1.StrText = string.Empty;
				rsCurrencyValue2.StrText = string.Empty;
			}

			this.rcConvert.Invalidate();
		}

		/// <summary>
		/// Dispatches on the current view, and only the three search views have fields to refresh.
		/// </summary>
		private void menuLastEntries_Click(object sender, EventArgs e)
		{
			switch (this.ViewType)
			{
				case ViewTypes.FlightStatusSearch:
					this.rcFlightStatusSearch.RefreshAllFields();
					break;

				case ViewTypes.FlightScheduleSearch:
					this.rcFlightSearch.RefreshAllFields();
					break;

				case ViewTypes.HotelSearch:
					this.rcHotelSearch.RefreshAllFields();
					break;
			}
		}

		/// <summary>
		/// For each search or options view, ends editing, puts every field back to its default, and
		/// redraws; other views are left as they are.
		/// </summary>
		private void menuClearEntries_Click(object sender, EventArgs e)
		{
			switch (this.ViewType)
			{
				case ViewTypes.FlightStatusSearch:
					// close the in-place editing
					this.rcFlightStatusSearch.EndEditMode();
					// clear all the fields for entering a flight number
					this.rfFlightStatusFrom.StrFieldValue = string.Empty;
					this.rfFlightStatusTo.StrFieldValue = string.Empty;
					this.rfFlightStatusNum.StrFieldValue = string.Empty;
					// set some default values
					this.rfFlightStatusAirline.StrFieldValue = Strings.Any;
					this.rfFlightStatusAirline.IntFieldValue = 0;
					this.rfFlightStatusDate.StrFieldValue = string.Format(Strings.TodayFormat, DateTime.Today.ToShortDateString());
					this.rfFlightStatusDate.IntFieldValue = 0;
					this.rfFlightStatusTime.StrFieldValue = Strings.Any;
					this.rfFlightStatusTime.IntFieldValue = 0;

					this.rcFlightStatusSearch.Invalidate();
					break;

				case ViewTypes.FlightScheduleSearch:
					// close the in-place editing
					this.rcFlightSearch.EndEditMode();
					// clear all the fields for entering a flight number
					this.rfFlightSearchFrom.StrFieldValue = string.Empty;
					this.rfFlightSearchTo.StrFieldValue = string.Empty;
					// set some default values
					this.rfFlightSearchAirline.StrFieldValue = Strings.Any;
					this.rfFlightSearchAirline.IntFieldValue = 0;
					this.rfFlightSearchDirect.IntFieldValue = 0;
					this.rfFlightSearchDate.StrFieldValue = string.Format("{0:d}", DateTime.Today);
					this.rfFlightSearchTime.StrFieldValue = SharedStrings.All;
					this.rfFlightSearchTime.IntFieldValue = 0;

					this.rcFlightSearch.Invalidate();
					break;

				case ViewTypes.HotelSearch:
					// close the in-place editing
					this.rcHotelSearch.EndEditMode();
					// cleae any entered string
					this.rfHotelSearchAddress.StrFieldValue = string.Empty;
					this.rfHotelSearchCity.StrFieldValue = string.Empty;
					this.rfHotelSearchState.StrFieldValue = string.Empty;
					this.rfHotelSearchState.IntFieldValue = 0;
					this.rfHotelSearchZip.StrFieldValue = string.Empty;
					// The country defaults to the index returned for "US". An index past the end
					// of the list is treated as no country.
					this.rfHotelSearchCountry.IntFieldValue = settings.GetCountryIndex("US");

					if (this.rfHotelSearchCountry.IntFieldValue >= settings.Countries.Count)
					{
						this.rfHotelSearchCountry.IntFieldValue = -1;
						this.rfHotelSearchCountry.StrFieldValue = string.Empty;
					}
					else
						this.rfHotelSearchCountry.StrFieldValue = settings.Countries[this.rfHotelSearchCountry.IntFieldValue].Name;

					this.rcHotelSearch.Invalidate();
					break;

				case ViewTypes.HotelOptions:
					// close the in-place editing
					this.rcHotelOptions.EndEditMode();
					// clear any selections
					this.rfHotelOptionsName.StrFieldValue = string.Empty;
					this.rfHotelOptionsRating.StrFieldValue = Strings.Any;
					this.rfHotelOptionsRating.IntFieldValue = 0;
					this.rfHotelOptionsPrice.StrFieldValue = Strings.Any;
					this.rfHotelOptionsPrice.IntFieldValue = 0;
					this.rfHotelOptionsBusCtr.IntFieldValue = 0;
					this.rfHotelOptionsFitCtr.IntFieldValue = 0;
					this.rfHotelOptionsInternet.IntFieldValue = 0;
					this.rfHotelOptionsKitchen.IntFieldValue = 0;
					this.rfHotelOptionsPool.IntFieldValue = 0;
					this.rfHotelOptionsRestaurant.IntFieldValue = 0;

					this.rcHotelOptions.Invalidate();
					break;
			}
		}
		
		/// <summary>
		/// Clears the stored entry history of the text fields in the current search view.
		/// </summary>
		private void menuClearHistory_Click(object sender, EventArgs e)
		{
			switch (this.ViewType)
			{
				case ViewTypes.FlightStatusSearch:
					this.rfFlightStatusFrom.ClearHistory();
					this.rfFlightStatusTo.ClearHistory();
					this.rfFlightStatusNum.ClearHistory();
					break;

				case ViewTypes.FlightScheduleSearch:
					this.rfFlightSearchFrom.ClearHistory();
					this.rfFlightSearchTo.ClearHistory();
					break;

				case ViewTypes.HotelSearch:
					this.rfHotelSearchAddress.ClearHistory();
					break;
			}
		}

		/// <summary>
		/// Lets the menu stand in for a list tap by calling the current view's selection handler
		/// with null event arguments. This is ignored while a request is running.
		/// </summary>
		private void menuSelect_Click(object sender, EventArgs e)
		{
			if (this.ProxyControl != null)
				return;

			switch (this.ViewType)
			{
				case ViewTypes.FlightResults:
					this.rlFlightResults_ListItemSelected(this, null);
					break;

				case ViewTypes.HotelRecent:
					this.rlHotelRecent_ListItemSelected(this, null);
					break;

				case ViewTypes.HotelResults:
					this.rlHotelResults_ListItemSelected(this, null);
					break;

				case ViewTypes.TravelLinksTop:
					this.rlLinks_ListItemSelected(this, null);
					break;
			}
		}

		/// <summary>
		/// In the link list, records a tracking action tagged with the link's phone number id and
		/// then dials that number. The hotel views dial the fixed HotelsDotComPhoneNumber. The
		/// live-assist views dial only when the first LiveTravel entry's action is a phone call.
		/// </summary>
		private void menuCall_Click(object sender, EventArgs e)
		{
			if (this.ProxyControl != null)
				return;

			switch (this.ViewType)
			{
				case ViewTypes.TravelLinksList:
					TravelLinkItem TravelLink = this.LinksHandler.GetSelectedItem() as TravelLinkItem;

					if ((TravelLink != null) && (TravelLink.PhoneNumber != string.Empty))
					{
						ChannelManagement.TrackAction("TRAVEL", "OPEN_" + TravelLink.PhoneNumberID.ToString());

						Utility.Dial(TravelLink.PhoneNumber);
					}
					break;

				case ViewTypes.HotelRecent:
				case ViewTypes.HotelResults:
				case ViewTypes.HotelInfo:
					Utility.Dial(HotelsDotComPhoneNumber);
					break;

				case ViewTypes.LiveAssist:
				case ViewTypes.LiveAssistInfo:
					if (settings.LiveTravel[0].Action == CallNowItem.ActionType.Phone)
						Utility.Dial(settings.LiveTravel[0].ActionInfo);
					break;
			}
		}

		/// <summary>
		/// Keeps Configuration.IsAppActive in step with whether this form is in the foreground.
		/// </summary>
		private void MainForm_Activated(object sender, EventArgs e)
		{
			Configuration.IsAppActive = true;
		}

		private void MainForm_Deactivate(object sender, EventArgs e)
		{
			Configuration.IsAppActive = false;
		}

		/// <summary>
		/// Sends the news, phone number and currency updates together as one request. Like the
		/// hotel requests, it is skipped while another request is running.
		/// </summary>
		private void HandleUpdate()
		{
			if (ProxyControl != null)
				return;

			SupercallProxyServer proxyServer = new SupercallProxyServer();

			if (proxyServer != null)
			{
				proxyServer.Items.Add(new SupercallTravelNews());

				proxyServer.Items.Add(new SupercallTravelPhoneNumbers());

				proxyServer.Items.Add(new SupercallCurencyConversion());

				this.ProxyControl = new ProxyServerProgressControl(proxyServer);

				if (this.ProxyControl != null)
				{
					this.ProxyControl.ProxyRequestCompleted += new ProxyRequestCompleted(this.ProxyControl_ProxyRequestCompleted_NewsStories);
					this.ProxyControl.Dock = DockStyle.Bottom;
					this.Controls.Add(this.ProxyControl);
				}
			}
		}

		/// <summary>
		/// Shows the story image in a modal viewer only when one exists, then re-activates the main
		/// form after the viewer closes.
		/// </summary>
		private void ShowNewsImage(NewsItem item)
		{
			if (item.NewsImage != null)
			{
				ImageViewerForm image = new ImageViewerForm();
				image.Image = item.NewsImage;
				image.Caption = item.ImageCaption;
				image.Credit = item.ImageCredit;
				image.ShowDialog();
				this.Activate();
			}
		}

		/// <summary>
		/// Rebuilds the command bar from scratch. Back and Mail are always present, Full appears
		/// only for summaries, and Image only when HasImage is 'Y'. PageOne is added in every case
		/// except a summary with an image. The two menu items are enabled to match, and the
		/// toolbar's visibility follows the ShowToolbar setting.
		/// </summary>
		private void ManageStoryViewerMenu()
		{
			CommandBar.CmdBarItems.Clear();

			// see if the story is a summary
			if (this.StoryViewerHandler.Story.Summary)
			{
				if (this.StoryViewerHandler.Story.HasImage == 'Y')
				{
					menuFullStory.Enabled = true;
					menuNewsImage.Enabled = true;

					CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
					CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Full, Travel.Forms.MainForm.CMDBAR_FULLSTORY));
					CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Mail, Travel.Forms.MainForm.CMDBAR_MAILSTORY));
					CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Image, Travel.Forms.MainForm.CMDBAR_IMAGE));
				}
				else
				{
					menuFullStory.Enabled = true;
					menuNewsImage.Enabled = false;

					CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
					CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Full, Travel.Forms.MainForm.CMDBAR_FULLSTORY));
					CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Mail, Travel.Forms.MainForm.CMDBAR_MAILSTORY));
					CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
				}
			}
			else
			{
				menuFullStory.Enabled = false;

				if (this.StoryViewerHandler.Story.HasImage == 'Y')
				{
					menuNewsImage.Enabled = true;

					CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
					CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Mail, Travel.Forms.MainForm.CMDBAR_MAILSTORY));
					CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Image, Travel.Forms.MainForm.CMDBAR_IMAGE));
					CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
				}
				else
				{
					menuNewsImage.Enabled = false;

					CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
					CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Mail, Travel.Forms.MainForm.CMDBAR_MAILSTORY));
					CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
				}
			}

			CommandBar.Visible = ExpressSettings.ShowToolbar;
		}
	}
}
