/*
 * Drives the flight status, flight schedule and hotel search screens. Combo boxes are filled when
 * their form items are activated, and field input is checked. A FlightSearchProxyServer is then
 * set up and handed to a ProxyServerProgressControl docked at the bottom of the form. The
 * ProxyControl field guards against overlapping requests: the search and menu entry points return
 * early while it is set, and both completion handlers remove, dispose and clear it before reading
 * results. Ambiguous airports go to a picker that fills the field and reruns the search named by
 * NextView; one flight opens the info view, and several go to a sortable list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Server;

using Travel.Data;
using Travel.Handler_Support;

namespace Travel.Forms
{
	public partial class MainForm : RalleNix.Forms.BaseForm
	{
		/// <summary>
		/// Item order must match how DoStatusSearch reads the stored index. For the airline combo,
		/// index 0 is "Any" and index n maps to settings.Airlines[n-1].
		/// </summary>
		private void rcFlightStatusSearch_CustomFormActivateItem(object sender, RalleNix.Controls.CustomFormEventArgs e)
		{
			RalleNix.Controls.DataEntry.ExpressComboBox cb = e.EditableControl as RalleNix.Controls.DataEntry.ExpressComboBox;
			// Items whose editor is not a combo box need no list.
			if(cb == null) return;
			switch(e.Item.Name)
			{
				case "flt_status_airline":
					cb.Items.Add(Strings.Any);
					foreach(AirlineItem ai in settings.Airlines)
						cb.Items.Add(string.Format("{0} ({1})", ai.Name, ai.Code));
					// Restores the selection index saved in the rendered field.
					cb.SelectedIndex = ((RalleNix.Controls.DataEntry.RenderedField)e.Item).IntFieldValue;
					break;

				case "flt_status_departDay":
					// The order today, tomorrow, yesterday matches the date switch in
					// DoStatusSearch, where 1 adds a day and 2 subtracts one.
					cb.Items.Add(string.Format(Strings.TodayFormat, DateTime.Today.ToShortDateString()));
					cb.Items.Add(string.Format(Strings.TomorrowFormat, DateTime.Today.AddDays(1).ToShortDateString()));
					cb.Items.Add(string.Format(Strings.YesterdayFormat, DateTime.Today.AddDays(-1).ToShortDateString()));
					cb.SelectedIndex = ((RalleNix.Controls.DataEntry.RenderedField)e.Item).IntFieldValue;
					break;

				// Index 0 means any time. A nonzero index makes DoStatusSearch append the field's
				// lower-cased display text to the date.
				case "flt_status_departTime":
					cb.Items.Add(Strings.Any);
					cb.Items.Add(Strings.Morning);
					cb.Items.Add(Strings.Noon);
					cb.Items.Add(Strings.Afternoon);
					cb.Items.Add(Strings.Evening);
					cb.SelectedIndex = ((RalleNix.Controls.DataEntry.RenderedField)e.Item).IntFieldValue;
					break;
			}
		}

		/// <summary>
		/// Does nothing while a request is running. Entry and story list views use HandleUpdate.
		/// The flight info view refreshes status only when ChannelManagement allows the FLIGHT
		/// channel to update, and other views ignore the command.
		/// </summary>
		private void menuUpdate_Click(object sender, EventArgs e)
		{
			if(ProxyControl != null) return;

			switch(ViewType)
			{
				case ViewTypes.ENTRY:
				case ViewTypes.StoryList:
					HandleUpdate();
					break;

				case ViewTypes.FlightInfo:
					if(ChannelManagement.CanUpdate("FLIGHT")) ctlFlightInfo.UpdateStatus(true);
					break;
			}
		}

		/// <summary>
		/// Builds a status query from either a flight number or a route, then starts the request
		/// through the progress control.
		/// </summary>
		protected void DoStatusSearch()
		{
			// Ending edit mode first commits any pending editor text into the rendered fields read
			// below.
			rcFlightStatusSearch.EndEditMode();
			if(ProxyControl != null) return;

			FlightSearchProxyServer proxy = new FlightSearchProxyServer();
			if(proxy == null) return;

			try
			{
				string sNum = rfFlightStatusNum.StrFieldValue;
				// An empty flight number means a route search, which needs both endpoints.
				if(sNum.Length == 0)
				{
					if(rfFlightStatusFrom.StrFieldValue.Length == 0 || rfFlightStatusTo.StrFieldValue.Length == 0)
					{
						MessageBox.Show(Strings.EnterFlightNumberLocationMsg, SharedStrings.FlightStatus, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
						return;
					}

					// Entered locations are added to field history only after the route passes the
					// check above.
					rfFlightStatusFrom.AppendHistory(6);
					rfFlightStatusTo.AppendHistory(6);
					proxy.Mode = FlightSearchProxyServer.SearchMode.ByRoute;
					// Airline is optional here. Index 0 (Any) or an out-of-range index sends an
					// empty code; otherwise index 2, for example, sends the code of
					// settings.Airlines[1].
					if(rfFlightStatusAirline.IntFieldValue <= 0 || rfFlightStatusAirline.IntFieldValue > settings.Airlines.Count)
						proxy.Airline = string.Empty;
					else
						proxy.Airline = settings.Airlines[rfFlightStatusAirline.IntFieldValue - 1].Code;
					proxy.From = rfFlightStatusFrom.StrFieldValue;
					proxy.To = rfFlightStatusTo.StrFieldValue;
				}
				else
				{
					bool bFullFlightNum = false;
					// A number longer than two characters with a letter in either of the first two
					// positions is taken to carry its airline code, so "UA123" splits into airline
					// "UA" and number "123".
					if(sNum.Length > 2 && (char.IsLetter(sNum[0]) || char.IsLetter(sNum[1])))
					{
						proxy.Airline = sNum.Substring(0, 2);
						sNum = sNum.Substring(2);
						bFullFlightNum = true;
					}
					else
					{
						// A bare number needs an airline from the list, and "Any" is rejected.
						int iAirline = rfFlightStatusAirline.IntFieldValue;
						if(iAirline <= 0 || iAirline > settings.Airlines.Count)
						{
							MessageBox.Show(Strings.SelectAirlineMsg, SharedStrings.FlightStatus, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
							return;
						}
						proxy.Airline = settings.Airlines[iAirline-1].Code;
					}
					// The remaining number must be 1 to 4 characters and parse to nonzero. For
					// example, "UA12345" leaves "12345", which is too long.
					if(sNum.Length < 1 || sNum.Length > 4 || Utility.ParseInteger(sNum) == 0)
					{
						// When the airline prefix was split off, the failure is reported with the
						// airline message rather than the flight-number message.
						if(bFullFlightNum)
							MessageBox.Show(Strings.SelectAirlineMsg, SharedStrings.FlightStatus, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
						else
							MessageBox.Show(Strings.EnterFlightNumberMsg, SharedStrings.FlightStatus, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
						return;
					}

					proxy.FlightNum = sNum;
					proxy.Mode = FlightSearchProxyServer.SearchMode.ByFlight;
					rfFlightStatusNum.AppendHistory(6);
				}

				// Day index 1 is tomorrow and 2 is yesterday; 0 or any other value stays today.
				DateTime date = DateTime.Today;
				switch(rfFlightStatusDate.IntFieldValue)
				{
					case 1:
						date = date.AddDays(1);
						break;
					case 2:
						date = date.AddDays(-1);
						break;
				}
				// Flight searches send only the yyyy-MM-dd date. Route searches may add a comma
				// and the lower-cased time-of-day label.
				if(proxy.Mode == FlightSearchProxyServer.SearchMode.ByFlight)
				{
					proxy.Date = date.ToString("yyyy-MM-dd");
				}
				else
				{
					if(rfFlightStatusTime.IntFieldValue != 0)
						proxy.Date = string.Format("{0},{1}", date.ToString("yyyy-MM-dd"), rfFlightStatusTime.StrFieldValue.ToLower());
					else
						proxy.Date = date.ToString("yyyy-MM-dd");
				}
				// Control values are persisted only after the query was built without error.
				rcFlightStatusSearch.SaveControlValues();
			}
			catch
			{
				// Any exception while reading fields or building the query abandons the search
				// quietly, with no request started.
				return;
			}

			// Setting ProxyControl blocks further searches until the completion handler clears it.
			ProxyControl = new ProxyServerProgressControl(proxy);
			if(ProxyControl != null)
			{
				ProxyControl.ProxyRequestCompleted += new ProxyRequestCompleted(ProxyControl_ProxyRequestCompleted_FlightStatusSearch);
				ProxyControl.Dock = DockStyle.Bottom;
                // Docked at the bottom so progress appears beneath the current view.
                this.Controls.Add(this.ProxyControl);
			}
		}

		/// <summary>
		/// Tears down the progress control first, so ProxyControl is null again even when the
		/// response is missing or an error is shown.
		/// </summary>
		private void ProxyControl_ProxyRequestCompleted_FlightStatusSearch(object sender)
		{
			// get results
			FlightSearchProxyServer proxy = ProxyControl.ProxyServer as FlightSearchProxyServer;
			this.Controls.Remove(ProxyControl);
			ProxyControl.Dispose();
			ProxyControl = null;
			// Without a data stream there is nothing to process.
			if(proxy.dataStream == null) return;

			// The response fills three form-level lists passed by ref, which the airport picker
			// and results list later read.
			proxy.ProcessResponse(ref FlightFromAirports, ref FlightToAirports, ref FlightSearchResults);
			// LastError is static on ProxyServerBase and is checked before any result is used.
			if(ProxyServerBase.LastError != string.Empty)
			{
				MessageBox.Show(ProxyServerBase.LastError, SharedStrings.FlightStatus, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				return;
			}

			// Non-empty airport lists mean a location matched several airports. The picker opens
			// with NextView set, so a selection reruns this status search.
			if(FlightFromAirports.Count != 0 || FlightToAirports.Count != 0)
			{
				// flight searching
				FlightAirportHandler.FromAirports = FlightFromAirports;
				FlightAirportHandler.ToAirports = FlightToAirports;
				FlightAirportHandler.NextView = MainForm.ViewTypes.FlightStatusSearch;
				vType = ViewTypes.FlightAirport;
				Utility.AddMenuHack(this);
			}
			else if(FlightSearchResults.Count == 0)
			{
				MessageBox.Show(Strings.FlightStatusMsg, SharedStrings.FlightStatus, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				return;
			}
			else if(FlightSearchResults.Count == 1)
			{
				// Exactly one match goes straight to the info view with live status.
				ctlFlightInfo.Flight = FlightSearchResults[0];
				ctlFlightInfo.ShowStatus = true;
				vType = ViewTypes.FlightInfo;
				Utility.AddMenuHack(this);
			}
			else
			{
				// Several matches go to the list, sorted by the saved sort field.
				// bResultsFromStatus makes later selections show status.
				FlightResultsHandler.Data = FlightSearchResults;
				SetFlightResultsSort(rfFlightResultsSortOrder.IntFieldValue);
				bResultsFromStatus = true;
				vType = ViewTypes.FlightResults;
				Utility.AddMenuHack(this);
			}
		}

		/// <summary>
		/// Index 0 sends no airline, and index n maps to settings.Airlines[n-1], as
		/// DoScheduleSearch reads it.
		/// </summary>
		private void rcFlightSearch_CustomFormActivateItem(object sender, RalleNix.Controls.CustomFormEventArgs e)
		{
			RalleNix.Controls.DataEntry.ExpressComboBox cb = e.EditableControl as RalleNix.Controls.DataEntry.ExpressComboBox;
			if(cb == null) return;
			switch(e.Item.Name)
			{
				case "flt_srch_airline":
					cb.Items.Add(Strings.Any);
					foreach(AirlineItem ai in settings.Airlines)
						cb.Items.Add(string.Format("{0} ({1})", ai.Name, ai.Code));
					cb.SelectedIndex = ((RalleNix.Controls.DataEntry.RenderedField)e.Item).IntFieldValue;
					break;

				// A nonzero index makes DoScheduleSearch append the field text unchanged, not
				// lower-cased as in the status search.
				case "flt_srch_departTime":
					cb.Items.Add(SharedStrings.All);
					cb.Items.Add(Strings.Morning);
					cb.Items.Add(Strings.Noon);
					cb.Items.Add(Strings.Afternoon);
					cb.Items.Add(Strings.Evening);
					cb.SelectedIndex = ((RalleNix.Controls.DataEntry.RenderedField)e.Item).IntFieldValue;
					break;
			}
		}

		/// <summary>
		/// Schedule searches are always by route, with a date typed by the user.
		/// </summary>
		protected void DoScheduleSearch()
		{
			rcFlightSearch.EndEditMode();
			if(ProxyControl != null) return;

			if(rfFlightSearchFrom.StrFieldValue.Length == 0 || rfFlightSearchTo.StrFieldValue.Length == 0)
			{
				MessageBox.Show(Strings.EnterLocationMsg, Strings.FlightSchedules, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				return;
			}

			DateTime dateDepart;
			try
			{
				// DateTime.Parse uses the current culture. Any parse failure shows the date
				// warning and stops before history is touched.
				dateDepart = DateTime.Parse(rfFlightSearchDate.StrFieldValue);
			}
			catch
			{
				MessageBox.Show(Strings.EnterDateMsg, Strings.FlightSchedules, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				return;
			}

			rfFlightSearchFrom.AppendHistory(6);
			rfFlightSearchTo.AppendHistory(6);

			FlightSearchProxyServer proxy = new FlightSearchProxyServer();
			if(proxy != null)
			{
				proxy.Mode = FlightSearchProxyServer.SearchMode.ByRoute;
				// Index 0 (Any) sends no airline; index n sends settings.Airlines[n-1].Code.
				if(rfFlightSearchAirline.IntFieldValue == 0)
					proxy.Airline = string.Empty;
				else
					proxy.Airline = settings.Airlines[rfFlightSearchAirline.IntFieldValue - 1].Code;
				proxy.From	= rfFlightSearchFrom.StrFieldValue;
				proxy.To	= rfFlightSearchTo.StrFieldValue;
				if(rfFlightSearchTime.IntFieldValue != 0)
					proxy.Date = string.Format("{0},{1}", dateDepart.ToString("yyyy-MM-dd"), rfFlightSearchTime.StrFieldValue);
				else
					proxy.Date = dateDepart.ToString("yyyy-MM-dd");
				// A nonzero field value limits results to direct flights.
				proxy.DirectOnly = rfFlightSearchDirect.IntFieldValue != 0;
				rcFlightSearch.SaveControlValues();
			}

			// Same handoff as the status search; the schedule handler runs on completion.
			ProxyControl = new ProxyServerProgressControl(proxy);
			if(ProxyControl != null)
			{
				ProxyControl.ProxyRequestCompleted += new ProxyRequestCompleted(ProxyControl_ProxyRequestCompleted_FlightScheduleSearch);
				ProxyControl.Dock = DockStyle.Bottom;
				this.Controls.Add(ProxyControl);
			}
		}

		/// <summary>
		/// Unlike the status handler, this one checks for airport ambiguity before LastError and
		/// calls AddMenuHack on every path that processes a response.
		/// </summary>
		private void ProxyControl_ProxyRequestCompleted_FlightScheduleSearch(object sender)
		{
			// get results
			FlightSearchProxyServer proxy = ProxyControl.ProxyServer as FlightSearchProxyServer;
			this.Controls.Remove(ProxyControl);
			ProxyControl.Dispose();
			ProxyControl = null;

			if(proxy.dataStream == null) return;
			proxy.ProcessResponse(ref FlightFromAirports, ref FlightToAirports, ref FlightSearchResults);

			if(FlightFromAirports.Count != 0 || FlightToAirports.Count != 0)
			{
				FlightAirportHandler.FromAirports = FlightFromAirports;
				FlightAirportHandler.ToAirports = FlightToAirports;
				FlightAirportHandler.NextView = ViewTypes.FlightScheduleSearch;
				vType = ViewTypes.FlightAirport;
			}
			else if(ProxyServerBase.LastError != string.Empty)
			{
				MessageBox.Show(ProxyServerBase.LastError, Strings.FlightSchedules, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			}
			else if(FlightSearchResults.Count == 0)
			{
				MessageBox.Show(Strings.NoFlightsMsg, Strings.FlightSchedules, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			}
			else if(FlightSearchResults.Count == 1)
			{
				ctlFlightInfo.Flight = FlightSearchResults[0];
				// Schedule results show flight info without live status.
				ctlFlightInfo.ShowStatus = false;
				vType = ViewTypes.FlightInfo;
			}
			else
			{
				FlightResultsHandler.Data = FlightSearchResults;
				SetFlightResultsSort(rfFlightResultsSortOrder.IntFieldValue);
				// Cleared so entries picked from this list also open without status.
				bResultsFromStatus = false;
				vType = ViewTypes.FlightResults;
			}
			Utility.AddMenuHack(this);
		}

		/// <summary>
		/// Resolves the departure airport first, then arrival, then returns to the search named by
		/// NextView and reruns it with the chosen codes.
		/// </summary>
		private void rlFlightAirport_ListItemSelected(object sender, RalleNix.Controls.RenderedListEventArgs e)
		{
			AirportItem ai = FlightAirportHandler.GetSelectedItem() as AirportItem;
			if(ai == null) return;

			// A non-empty From list means departure is still unresolved. Its code goes into
			// whichever form NextView names.
			if(FlightAirportHandler.FromAirports != null && FlightAirportHandler.FromAirports.Count != 0)
			{
				if(FlightAirportHandler.NextView == ViewTypes.FlightStatusSearch)
					rfFlightStatusFrom.StrFieldValue = ai.Code;
				else
					rfFlightSearchFrom.StrFieldValue = ai.Code;
				// Clearing the From list sends the next selection to the arrival branch.
				FlightAirportHandler.FromAirports.Clear();
				if(FlightAirportHandler.ToAirports != null && FlightAirportHandler.ToAirports.Count != 0)
				{
					// If arrival is also ambiguous, the picker stays open with a new header for a
					// second pick.
					rsFlightAirportHeader.StrText = Strings.SelectArrivalAirport;
					rcFlightAirport.Invalidate();
					rlFlightAirport.Invalidate();
					return;
				}
				else
				{
					// Removes the picker from CallStack and returns to the originating view before
					// rerunning the search.
					CallStack.Pop();
					SetViewType(FlightAirportHandler.NextView);

					if(FlightAirportHandler.NextView == ViewTypes.FlightStatusSearch)
						DoStatusSearch();
					else
						DoScheduleSearch();
				}
			}
			else
			{
				// Only the arrival list was ambiguous, or departure was already chosen.
				if(FlightAirportHandler.NextView == ViewTypes.FlightStatusSearch)
					rfFlightStatusTo.StrFieldValue = ai.Code;
				else
					rfFlightSearchTo.StrFieldValue = ai.Code;
				FlightAirportHandler.ToAirports.Clear();
				CallStack.Pop();
				SetViewType(FlightAirportHandler.NextView);

				if(FlightAirportHandler.NextView == ViewTypes.FlightStatusSearch)
					DoStatusSearch();
				else
					DoScheduleSearch();
			}
		}

		/// <summary>
		/// Entry order must match cases 0 to 4 in SetFlightResultsSort.
		/// </summary>
		private void rcFlightResults_CustomFormActivateItem(object sender, RalleNix.Controls.CustomFormEventArgs e)
		{
			RalleNix.Controls.DataEntry.ExpressComboBox cb = e.EditableControl as RalleNix.Controls.DataEntry.ExpressComboBox;
			if(cb == null) return;
			switch(e.Item.Name)
			{
				case "flt_result_sort":
					cb.Items.Add(Strings.Duration);
					cb.Items.Add(Strings.Airline);
					cb.Items.Add(Strings.DepartureTime);
					cb.Items.Add(Strings.ArrivalTime);
					cb.Items.Add(Strings.Stops);
					cb.SelectedIndex = ((RalleNix.Controls.DataEntry.RenderedField)e.Item).IntFieldValue;
					// Changing the selection re-sorts and repaints the list at once.
					cb.SelectedIndexChanged += new EventHandler(FlightResults_SelectedIndexChanged);
					break;
			}
		}
		private void FlightResults_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			RalleNix.Controls.DataEntry.ExpressComboBox cb = sender as RalleNix.Controls.DataEntry.ExpressComboBox;
			if(cb == null) return;
			SetFlightResultsSort(cb.SelectedIndex);
		}

		/// <summary>
		/// Maps a combo index to a sort order. An index outside 0 to 4 keeps the current order, but
		/// the list is still repainted.
		/// </summary>
		private void SetFlightResultsSort(int iSort)
		{
			switch(iSort)
			{
				case 0:
					FlightResultsHandler.Sort = FlightResultsListHandler.SortOrder.Duration;
					break;
				case 1:
					FlightResultsHandler.Sort = FlightResultsListHandler.SortOrder.Airline;
					break;
				case 2:
					FlightResultsHandler.Sort = FlightResultsListHandler.SortOrder.DepartureTime;
					break;
				case 3:
					FlightResultsHandler.Sort = FlightResultsListHandler.SortOrder.ArrivalTime;
					break;
				case 4:
					FlightResultsHandler.Sort = FlightResultsListHandler.SortOrder.Stops;
					break;
			}
			rlFlightResults.Invalidate();
		}

		private void rlFlightResults_ListItemSelected(object sender, RalleNix.Controls.RenderedListEventArgs e)
		{
			// A null selection leaves the view unchanged.
			ctlFlightInfo.Flight = FlightResultsHandler.GetSelectedItem() as FlightItem;
			if(ctlFlightInfo.Flight == null) return;
			ctlFlightInfo.ShowStatus = bResultsFromStatus;
			vType = ViewTypes.FlightInfo;
		}

		/// <summary>
		/// Ignored during a request. CanLaunch is evaluated before Activate, and status is
		/// refreshed with false here, whereas the refresh command passes true.
		/// </summary>
		private void menuStatus_Click(object sender, EventArgs e)
		{
			if(ProxyControl != null) return;

			bool bCan = ChannelManagement.CanLaunch("FLIGHT");
			Activate();
			if(bCan)
			{
				ctlFlightInfo.ShowStatus = true;
				ctlFlightInfo.UpdateStatus(false);
			}
		}

		/// <summary>
		/// The state index is a position in Utility.States, and the country index is a position in
		/// settings.Countries. These are the same indices used by the address parser and
		/// CheckHotelSearchParams.
		/// </summary>
		private void rcHotelSearch_CustomFormActivateItem(object sender, RalleNix.Controls.CustomFormEventArgs e)
		{
			RalleNix.Controls.DataEntry.ExpressComboBox cb = e.EditableControl as RalleNix.Controls.DataEntry.ExpressComboBox;
			if(cb == null) return;
			switch(e.Item.Name)
			{
				case "hotel_state":
					foreach(StateIdentifier state in Utility.States)
						cb.Items.Add(state.State);
					cb.SelectedIndex = ((RalleNix.Controls.DataEntry.RenderedField)e.Item).IntFieldValue;
					break;

				case "hotel_country":
					foreach(CountryItem ci in settings.Countries)
					{
						cb.Items.Add(ci.Name);
					}
					cb.SelectedIndex = ((RalleNix.Controls.DataEntry.RenderedField)e.Item).IntFieldValue;
					break;
			}
		}

		/// <summary>
		/// A picked history entry holds the "street, city, state, zip, country" string saved by
		/// CheckHotelSearchParams, and it is split back into the form fields.
		/// </summary>
		private void rfHotelSearchAddress_RenderedListItemSelected(object sender, RalleNix.Controls.RenderedListEventArgs e)
		{
			if(e.SelectedIndex != -1)
			{
				string sAddress = rfHotelSearchAddress.StrFieldValue;
				string[] aParts = sAddress.Split(new char[] { ',' });
				// Only a five-part string is parsed; any other text stays as it is.
				if(aParts.Length == 5)
				{
					rfHotelSearchAddress.StrFieldValue = aParts[0].Trim();
					rfHotelSearchAddress.IntFieldValue = -1;
					rfHotelSearchCity.StrFieldValue = aParts[1].Trim();

					aParts[2] = aParts[2].Trim(); // state
					// The state abbreviation is matched to its index in Utility.States. With no
					// match, the state field is left as it was.
					for(int i = 0; i < Utility.States.Count; i++)
					{
						if(Utility.States[i].Abbreviation == aParts[2])
						{
							rfHotelSearchState.IntFieldValue = i;
							rfHotelSearchState.StrFieldValue = Utility.States[i].State;
							break;
						}
					}

					rfHotelSearchZip.StrFieldValue = aParts[3].Trim();

					aParts[4] = aParts[4].Trim(); // country
					// The country code is matched against settings.Countries. With no match, the
					// country field is unchanged.
					for(int i = 0; i < settings.Countries.Count; i++)
					{
						if(settings.Countries[i].Code == aParts[4])
						{
							rfHotelSearchCountry.IntFieldValue = i;
							rfHotelSearchCountry.StrFieldValue = settings.Countries[i].Name;
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Shortens a saved address for display. "Main St, , , 12345, US" becomes "Main St, ,
		/// 12345, US" after the first replace, "Main St, 12345, US" after the second, and "Main St,
		/// 12345" once the US suffix is cut.
		/// </summary>
		private void rfHotelSearchAddress_RenderedListHistoryText(object sender, RalleNix.Controls.DataEntry.RenderedListHistoryTextEventArgs e)
		{
			if(e.HistoryItem == null)
				return; // could be an empty history list
			string sHistoryItem = e.HistoryItem;
			sHistoryItem = sHistoryItem.Replace(", , ", ", "); // remove empty values
			sHistoryItem = sHistoryItem.Replace(", , ", ", "); // remove empty values
			if(sHistoryItem.EndsWith(", US"))
				sHistoryItem = sHistoryItem.Substring(0, sHistoryItem.Length - 4);
			// An empty street leaves a leading separator, which is dropped here.
			if(sHistoryItem.StartsWith(", "))
				sHistoryItem = sHistoryItem.Substring(2);

			e.HistoryItem = sHistoryItem;
		}

		private void menuRecent_Click(object sender, EventArgs e)
		{
			// Ignored while a request is running.
			if(ProxyControl != null) return;
			vType = ViewTypes.HotelRecent;
		}

		/// <summary>
		/// Returns false after a warning when the location is insufficient. Otherwise it records
		/// the full address in history and returns true.
		/// </summary>
		private bool CheckHotelSearchParams()
		{
			rcHotelSearch.EndEditMode();

			// Compares the selected country index with the indices of the US and CA codes.
			bool bInUSorCanada = (rfHotelSearchCountry.IntFieldValue == settings.GetCountryIndex("US") ||
				rfHotelSearchCountry.IntFieldValue == settings.GetCountryIndex("CA"));

			// check for airport code
			bool bHaveCode = false;
			// A three-character address in the US or Canada counts as an airport code, which is
			// enough on its own.
			if(rfHotelSearchAddress.StrFieldValue.Length == 3)
			{
				if(bInUSorCanada)
					bHaveCode = true;
			}

			// complete address
			string sState = string.Empty;
			// -1 means no state is chosen; otherwise the index points into Utility.States.
			if(rfHotelSearchState.IntFieldValue != -1)
				sState = Utility.States[rfHotelSearchState.IntFieldValue].Abbreviation;

			string sCountry = string.Empty;
			if(rfHotelSearchCountry.IntFieldValue != -1 &&
				rfHotelSearchCountry.IntFieldValue < settings.Countries.Count)
				sCountry = settings.Countries[rfHotelSearchCountry.IntFieldValue].Code;

			// Commas in the street become spaces so the street adds no extra separators. For
			// example, "1 Main St, Apt 2" is saved as "1 Main St  Apt 2".
			string sCompleteAddress = string.Format("{0}, {1}, {2}, {3}, {4}", 
				rfHotelSearchAddress.StrFieldValue.Replace(",", " "), 
				rfHotelSearchCity.StrFieldValue, sState, rfHotelSearchZip.StrFieldValue, sCountry);

			// Without an airport code or a zip code, both city and state are required.
			if(!bHaveCode && rfHotelSearchZip.StrFieldValue.Equals(string.Empty))
			{
				if(rfHotelSearchCity.StrFieldValue.Equals(string.Empty) ||
					sState.Equals(string.Empty))
				{
					MessageBox.Show(Strings.HotelSearchMsg, Strings.HotelSearch, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
					return false;
				}
			}

			// Saved under the address field's name, in the five-part form the history handlers
			// above read back.
			RalleNix.Controls.DataEntry.RenderedFieldCache.Instance.AppendHistory(rfHotelSearchAddress.Name, 
				sCompleteAddress, 6);

			return true;
		}

		/// <summary>
		/// Each list starts with "Any", then ratings from five stars down and price bands from
		/// highest to lowest. The saved index restores the selection.
		/// </summary>
		private void rcHotelOptions_CustomFormActivateItem(object sender, RalleNix.Controls.CustomFormEventArgs e)
		{
			RalleNix.Controls.DataEntry.ExpressComboBox cb = e.EditableControl as RalleNix.Controls.DataEntry.ExpressComboBox;
			if(cb == null) return;
			switch(e.Item.Name)
			{
				case "hotel_rating":
					cb.Items.Add(Strings.Any);
					cb.Items.Add(Strings.FiveStar);
					cb.Items.Add(Strings.FourStar);
					cb.Items.Add(Strings.ThreeStar);
					cb.Items.Add(Strings.TwoStar);
					cb.Items.Add(Strings.OneStar);
					cb.SelectedIndex = ((RalleNix.Controls.DataEntry.RenderedField)e.Item).IntFieldValue;
					break;

				case "hotel_price":
					cb.Items.Add(Strings.Any);
					cb.Items.Add(Strings.Over250);
					cb.Items.Add(Strings.Between150and250);
					cb.Items.Add(Strings.Between100and150);
					cb.Items.Add(Strings.Between50and100);
					cb.Items.Add(Strings.Below50);
					cb.SelectedIndex = ((RalleNix.Controls.DataEntry.RenderedField)e.Item).IntFieldValue;
					break;
			}
		}
	}
}
