#pragma warning disable 1591

namespace Travel.Data {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Strings : RalleNix.Data.BaseStrings {
        
        private static Strings _Instance;
        
        static Strings Instance {
            get {
                if ((_Instance == null)) {
                    _Instance = new Strings();
                }
                return _Instance;
            }
        }
        
        private Strings() {
            if ((_resourceAssembly == null)) {
                _resourceAssembly = global::System.Reflection.Assembly.Load("StringResources");
            }
            if ((_resourceManager == null)) {
                _resourceManager = new global::System.Resources.ResourceManager("StringResources.Travel.Resource", _resourceAssembly);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Landed at {0}, {1} with Gate {2}.
        /// </summary>
        public static string LandedAtFormat {
            get {
                return Instance.GetString("S1");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Total Flight Duration: {0} hours {1} minutes.
        /// </summary>
        public static string TotalFlightTimeFormat {
            get {
                return Instance.GetString("S2");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Delayed.
        /// </summary>
        public static string Delayed {
            get {
                return Instance.GetString("S3");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Cancelled.
        /// </summary>
        public static string Cancelled {
            get {
                return Instance.GetString("S4");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to On Time.
        /// </summary>
        public static string OnTime {
            get {
                return Instance.GetString("S5");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Early.
        /// </summary>
        public static string Early {
            get {
                return Instance.GetString("S6");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Terminal {0}.
        /// </summary>
        public static string TerminalFormat {
            get {
                return Instance.GetString("S7");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Gate {0}.
        /// </summary>
        public static string GateFormat {
            get {
                return Instance.GetString("S8");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Baggage Claim: {0}.
        /// </summary>
        public static string Baggage {
            get {
                return Instance.GetString("S9");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Use flight number or airline with departure airport code.
        /// </summary>
        public static string SelectStatusMsg {
            get {
                return Instance.GetString("S10");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Leg {0}.
        /// </summary>
        public static string legFormat {
            get {
                return Instance.GetString("S11");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Scheduled flights.
        /// </summary>
        public static string FlightSchedules {
            get {
                return Instance.GetString("S13");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Search hotels.
        /// </summary>
        public static string SearchHotels {
            get {
                return Instance.GetString("S14");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Phone Numbers.
        /// </summary>
        public static string TravelPhoneNumbers {
            get {
                return Instance.GetString("S15");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Currency Converter.
        /// </summary>
        public static string CurrencyConverter {
            get {
                return Instance.GetString("S16");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to LiveAssist.
        /// </summary>
        public static string LiveTravel {
            get {
                return Instance.GetString("S17");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to N/A.
        /// </summary>
        public static string NotAvailableAbbr {
            get {
                return Instance.GetString("S18");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Airlines:.
        /// </summary>
        public static string Airlines {
            get {
                return Instance.GetString("S19");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Hotels:.
        /// </summary>
        public static string Hotels {
            get {
                return Instance.GetString("S20");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Rent-A-Car Companies:.
        /// </summary>
        public static string RentalCarCompanies {
            get {
                return Instance.GetString("S21");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Travel Services:.
        /// </summary>
        public static string TravelServices {
            get {
                return Instance.GetString("S22");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Cruise Lines:.
        /// </summary>
        public static string CruiseLines {
            get {
                return Instance.GetString("S23");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to (Any).
        /// </summary>
        public static string Any {
            get {
                return Instance.GetString("S24");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Today, {0}.
        /// </summary>
        public static string TodayFormat {
            get {
                return Instance.GetString("S25");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Most common numbers.
        /// </summary>
        public static string MostCommon {
            get {
                return Instance.GetString("S26");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Complete.
        /// </summary>
        public static string Complete {
            get {
                return Instance.GetString("S27");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Hotel details.
        /// </summary>
        public static string HotelDetails {
            get {
                return Instance.GetString("S28");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Hotel search.
        /// </summary>
        public static string HotelSearch {
            get {
                return Instance.GetString("S29");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to No hotels found which match search criteria..
        /// </summary>
        public static string NoHotelsMsg {
            get {
                return Instance.GetString("S30");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to 5 Star.
        /// </summary>
        public static string FiveStar {
            get {
                return Instance.GetString("S31");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to 4 Star.
        /// </summary>
        public static string FourStar {
            get {
                return Instance.GetString("S32");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to 3 Star.
        /// </summary>
        public static string ThreeStar {
            get {
                return Instance.GetString("S33");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to 2 Star.
        /// </summary>
        public static string TwoStar {
            get {
                return Instance.GetString("S34");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to 1 Star.
        /// </summary>
        public static string OneStar {
            get {
                return Instance.GetString("S35");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Over $250.
        /// </summary>
        public static string Over250 {
            get {
                return Instance.GetString("S36");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to $150 - $250.
        /// </summary>
        public static string Between150and250 {
            get {
                return Instance.GetString("S37");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to $100 - $150.
        /// </summary>
        public static string Between100and150 {
            get {
                return Instance.GetString("S38");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to $50 - $100.
        /// </summary>
        public static string Between50and100 {
            get {
                return Instance.GetString("S39");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Under $50.
        /// </summary>
        public static string Below50 {
            get {
                return Instance.GetString("S40");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to For hotel searches, enter a hotel name, chain name, location or use the hotel programs registered on this device. Click M button for menu options. .
        /// </summary>
        public static string HotelSearchMsg {
            get {
                return Instance.GetString("S41");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Duration:.
        /// </summary>
        public static string Duration {
            get {
                return Instance.GetString("S42");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Airline:.
        /// </summary>
        public static string Airline {
            get {
                return Instance.GetString("S43");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Departure Time:.
        /// </summary>
        public static string DepartureTime {
            get {
                return Instance.GetString("S44");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Arrival Time:.
        /// </summary>
        public static string ArrivalTime {
            get {
                return Instance.GetString("S45");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Stops:.
        /// </summary>
        public static string Stops {
            get {
                return Instance.GetString("S46");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Arrival.
        /// </summary>
        public static string SelectArrivalAirport {
            get {
                return Instance.GetString("S47");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to No flights found matching search criteria..
        /// </summary>
        public static string NoFlightsMsg {
            get {
                return Instance.GetString("S48");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Please enter a date.
        /// </summary>
        public static string EnterDateMsg {
            get {
                return Instance.GetString("S49");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Please enter a location.
        /// </summary>
        public static string EnterLocationMsg {
            get {
                return Instance.GetString("S50");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Morning.
        /// </summary>
        public static string Morning {
            get {
                return Instance.GetString("S51");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Noon.
        /// </summary>
        public static string Noon {
            get {
                return Instance.GetString("S52");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Afternoon.
        /// </summary>
        public static string Afternoon {
            get {
                return Instance.GetString("S53");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Evening.
        /// </summary>
        public static string Evening {
            get {
                return Instance.GetString("S54");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to For flight status or schedule requests, enter an airline and departure airport or a flight number and arrival airport.  Click M button for menu options..
        /// </summary>
        public static string FlightStatusMsg {
            get {
                return Instance.GetString("S55");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Please select an airline.
        /// </summary>
        public static string SelectAirlineMsg {
            get {
                return Instance.GetString("S56");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Please enter the flight number.
        /// </summary>
        public static string EnterFlightNumberMsg {
            get {
                return Instance.GetString("S57");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Please enter the flight number and arrival airport.
        /// </summary>
        public static string EnterFlightNumberLocationMsg {
            get {
                return Instance.GetString("S58");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Tomorrow, {0}.
        /// </summary>
        public static string TomorrowFormat {
            get {
                return Instance.GetString("S59");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Yesterday, {0}.
        /// </summary>
        public static string YesterdayFormat {
            get {
                return Instance.GetString("S60");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Travel.
        /// </summary>
        public static string Travel {
            get {
                return Instance.GetString("S61");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to No Cached News.
        /// </summary>
        public static string NoCachedNewsMsg {
            get {
                return Instance.GetString("S62");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Updated {0}.
        /// </summary>
        public static string UpdatedFormat {
            get {
                return Instance.GetString("S63");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Convert.
        /// </summary>
        public static string Convert {
            get {
                return Instance.GetString("S64");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Status.
        /// </summary>
        public static string Status {
            get {
                return Instance.GetString("S65");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Departure.
        /// </summary>
        public static string SelectDepartureAirport {
            get {
                return Instance.GetString("S66");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to LiveAssist.
        /// </summary>
        public static string ExpressTravel {
            get {
                return Instance.GetString("S68");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Please enter the amount to be converted.
        /// </summary>
        public static string EnterAmount {
            get {
                return Instance.GetString("S70");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to From.
        /// </summary>
        public static string From {
            get {
                return Instance.GetString("S72");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to To.
        /// </summary>
        public static string To {
            get {
                return Instance.GetString("S73");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Sort.
        /// </summary>
        public static string Sort {
            get {
                return Instance.GetString("S74");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Hotels matching search:.
        /// </summary>
        public static string HotelsMatchingSearch {
            get {
                return Instance.GetString("S75");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Recently viewed hotels:.
        /// </summary>
        public static string RecentlyViewedHotels {
            get {
                return Instance.GetString("S76");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to For step 2 of your search, enter a hotel name or chain name..
        /// </summary>
        public static string SearchHotelsStep2 {
            get {
                return Instance.GetString("S77");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Hotel Name/Chain.
        /// </summary>
        public static string NameChain {
            get {
                return Instance.GetString("S78");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Rating.
        /// </summary>
        public static string Rating {
            get {
                return Instance.GetString("S79");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Price.
        /// </summary>
        public static string Price {
            get {
                return Instance.GetString("S80");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Address/Intersection with State/Country Code.
        /// </summary>
        public static string AddressIntersectionCode {
            get {
                return Instance.GetString("S81");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Business Center.
        /// </summary>
        public static string BusinessCenter {
            get {
                return Instance.GetString("S82");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Fitness Center.
        /// </summary>
        public static string FitnessCenter {
            get {
                return Instance.GetString("S83");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Internet Access.
        /// </summary>
        public static string InternetAccess {
            get {
                return Instance.GetString("S84");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Kitchen.
        /// </summary>
        public static string Kitchen {
            get {
                return Instance.GetString("S85");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Pool.
        /// </summary>
        public static string Pool {
            get {
                return Instance.GetString("S86");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Restaurant On-Site.
        /// </summary>
        public static string RestaurantOnsite {
            get {
                return Instance.GetString("S87");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to For step 3 of your search for hotels near {0}{1}{2}, select price range..
        /// </summary>
        public static string SearchForHotelsNear {
            get {
                return Instance.GetString("S88");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to For step 1 of your search, enter a location or select a location from the list of recent hotel information..
        /// </summary>
        public static string SearchHotelsStep1 {
            get {
                return Instance.GetString("S89");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Flights matching your search:.
        /// </summary>
        public static string FlightsMatchingYourSearch {
            get {
                return Instance.GetString("S90");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to - or -.
        /// </summary>
        public static string OrLabel {
            get {
                return Instance.GetString("S91");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Time:.
        /// </summary>
        public static string Time {
            get {
                return Instance.GetString("S92");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Date:.
        /// </summary>
        public static string Date {
            get {
                return Instance.GetString("S93");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Flight:.
        /// </summary>
        public static string Flight {
            get {
                return Instance.GetString("S95");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Select.
        /// </summary>
        public static string Select {
            get {
                return Instance.GetString("S96");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Search.
        /// </summary>
        public static string Search {
            get {
                return Instance.GetString("S97");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Save to Contacts.
        /// </summary>
        public static string SaveToContacts {
            get {
                return Instance.GetString("S98");
            }
        }
    }
}
