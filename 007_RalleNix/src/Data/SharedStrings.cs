/*
 * Maps named static properties to fixed resource keys and returns the localized text for each key.
 * Every property goes through the private lazy Instance getter, which builds one SharedStrings
 * object on first use, and then calls GetString on it with that property's key literal. Building
 * the object loads the StringResources assembly and creates a ResourceManager for the base name
 * StringResources.Shared.Resource, each only if the field is still null. The one required order is
 * assembly before manager, because the manager is built from the loaded assembly. Beyond the
 * single instance, the properties hold no state between reads.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace RalleNix.Data
{
	/// <summary>
	/// Uses _resourceAssembly, _resourceManager and GetString without declaring them, so they come
	/// from BaseStrings. This class only sets up those fields and supplies the key table. For
	/// example, reading SharedStrings.OK for the first time creates the instance, loads the
	/// assembly, creates the manager, then calls GetString("S9"). A later read of
	/// SharedStrings.Cancel reuses that instance and calls GetString("S5").
	/// </summary>
	public class SharedStrings : BaseStrings
	{
		#region Singleton Implementation

		/// <summary>
		/// Stays null until the first read of Instance, then holds the single object that every
		/// property uses. No code in this class clears it, so the object and the resource setup it
		/// did are kept for the rest of the run.
		/// </summary>
		private static SharedStrings _Instance;
		/// <summary>
		/// Private, so the public static properties are the only way in. Outside code never holds
		/// the instance itself and only ever receives strings.
		/// </summary>
		private static SharedStrings Instance
		{
			get
			{
				// The null test makes construction happen on the first read only. Every later read
				// returns the stored object without running the constructor again.
				if (_Instance == null)
				{
					// If the constructor throws, for example because the assembly cannot be
					// loaded, this assignment never completes. _Instance then stays null, so the
					// next property read runs the constructor again instead of returning a
					// half-built object.
					_Instance = new SharedStrings();
				}
				return _Instance;
			}
		}

		/// <summary>
		/// Private, so Instance is the only place that can create the object. The null guards make
		/// each resource field get set at most once by this code.
		/// </summary>
		private SharedStrings()
		{
			// Loads the assembly only while the field is still null. A value already present is
			// kept and reused, and no second load is attempted.
			if (_resourceAssembly == null)
			{
				// Assembly.Load resolves the simple name StringResources through the runtime's
				// normal probing. It throws, typically FileNotFoundException, when no such
				// assembly is found. That exception escapes through Instance to whichever string
				// property was read first.
				_resourceAssembly = System.Reflection.Assembly.Load("StringResources");
			}
			// Runs after the assembly step because the manager below is built from
			// _resourceAssembly. If the manager were created first, it would be built with
			// whatever that field held before the load.
			if (_resourceManager == null)
			{
				// A ResourceManager with this base name looks for the manifest resource
				// StringResources.Shared.Resource.resources in the given assembly, and in
				// culture-specific satellite assemblies, by the UI culture of each lookup.
				// Constructing it does not read any resources. A wrong base name therefore shows
				// up only when a lookup goes through this manager, not here.
				_resourceManager = new System.Resources.ResourceManager("StringResources.Shared.Resource", _resourceAssembly);
			}
		}
		#endregion

		#region String Access

		/// <summary>
		/// Every property below follows this shape: take Instance, which may build it, then return
		/// GetString with one fixed key. The getters store nothing, so each read asks GetString
		/// again. The key literal is the only link to the resource entry. Renaming a property
		/// leaves its text unchanged, while editing the literal makes the property return a
		/// different entry.
		/// </summary>
		public static string AppName { get { return Instance.GetString("S2"); } }
		public static string AppNameShort { get { return Instance.GetString("S3"); } }
		public static string Back { get { return Instance.GetString("S4"); } }
		public static string Cancel { get { return Instance.GetString("S5"); } }
		public static string Done { get { return Instance.GetString("S6"); } }
		/// <summary>
		/// Feet (S7) and Meters (S8) are separate entries. Code that needs the label for a unit
		/// reads the matching property, and nothing here picks one from the other or converts
		/// between them.
		/// </summary>
		public static string Feet { get { return Instance.GetString("S7"); } }
		public static string Meters { get { return Instance.GetString("S8"); } }
		public static string OK { get { return Instance.GetString("S9"); } }
		/// <summary>
		/// Keys mostly rise with declaration order but do not step by one everywhere. New follows
		/// Menu at S15, and the next property here, ExpressSettings, uses S17. A key therefore
		/// cannot be worked out from a property's position, and each literal has to be read
		/// directly.
		/// </summary>
		public static string PageOne { get { return Instance.GetString("S10"); } }
		public static string Search { get { return Instance.GetString("S11"); } }
		public static string Settings { get { return Instance.GetString("S12"); } }
		public static string Update { get { return Instance.GetString("S13"); } }
		public static string Menu { get { return Instance.GetString("S14"); } }
		public static string New { get { return Instance.GetString("S15"); } }
		public static string ExpressSettings { get { return Instance.GetString("S17"); } }
		public static string Help { get { return Instance.GetString("S18"); } }
		/// <summary>
		/// Delete is S20, and Help just above is S18. This is another point where the numbering
		/// jumps, so adding a property between them means choosing a key that exists in the
		/// resource data, not just the next number.
		/// </summary>
		public static string Delete { get { return Instance.GetString("S20"); } }
		public static string AboutExpress { get { return Instance.GetString("S21"); } }
		public static string Dial { get { return Instance.GetString("S22"); } }
		public static string URL { get { return Instance.GetString("S23"); } }
		public static string Call { get { return Instance.GetString("S24"); } }
		public static string MoreInfo { get { return Instance.GetString("S25"); } }
		public static string Assist { get { return Instance.GetString("S26"); } }
		/// <summary>
		/// This block of upper-case names runs on consecutive keys from S27 (NEWS) to S63
		/// (TRAVEL_INSIGHTS). C# names are case-sensitive, so NEWS here and News further down
		/// (S125) are two distinct members with different keys. They can return different text, and
		/// callers have to pick the one they mean.
		/// </summary>
		public static string NEWS { get { return Instance.GetString("S27"); } }
		public static string BREAKING_NEWS { get { return Instance.GetString("S28"); } }
		public static string PHOTOS_OPINION { get { return Instance.GetString("S29"); } }
		public static string SPORTS { get { return Instance.GetString("S30"); } }
		public static string SCORES_DETAILS { get { return Instance.GetString("S31"); } }
		public static string NEWS_OPINION { get { return Instance.GetString("S32"); } }
		public static string WEATHER { get { return Instance.GetString("S33"); } }
		public static string LOCAL_GLOBAL { get { return Instance.GetString("S34"); } }
		public static string FORECASTS { get { return Instance.GetString("S35"); } }
		public static string STOCKS { get { return Instance.GetString("S36"); } }
		public static string MARKET_NEWS { get { return Instance.GetString("S37"); } }
		public static string AND_PORTFOLIO { get { return Instance.GetString("S38"); } }
		public static string ENTERTAIN { get { return Instance.GetString("S39"); } }
		public static string SHOWTIMES_AND { get { return Instance.GetString("S40"); } }
		public static string ENTERTAINMENT { get { return Instance.GetString("S41"); } }
		/// <summary>
		/// SEARCH (S42) is a separate member from Search (S11) near the top. It differs only in
		/// case and reads a different resource entry.
		/// </summary>
		public static string SEARCH { get { return Instance.GetString("S42"); } }
		public static string Four11_LISTINGS_AND { get { return Instance.GetString("S43"); } }
		public static string OXFORD_REFERENCE { get { return Instance.GetString("S44"); } }
		public static string MAPS { get { return Instance.GetString("S45"); } }
		public static string DETAILED_MAPS { get { return Instance.GetString("S46"); } }
		public static string AND_DIRECTIONS { get { return Instance.GetString("S47"); } }
		public static string INBOX { get { return Instance.GetString("S48"); } }
		public static string INSIGHTS_AND { get { return Instance.GetString("S49"); } }
		public static string OPINIONS { get { return Instance.GetString("S50"); } }
		/// <summary>
		/// ASSIST (S51) and Assist (S26) are different members reading different keys. Swapping one
		/// for the other compiles fine but changes which text appears.
		/// </summary>
		public static string ASSIST { get { return Instance.GetString("S51"); } }
		public static string TwentyFourBy7_ANSWERS { get { return Instance.GetString("S52"); } }
		public static string AND_ASSISTANCE { get { return Instance.GetString("S53"); } }
		public static string GAMES { get { return Instance.GetString("S54"); } }
		public static string GET_GAMES { get { return Instance.GetString("S55"); } }
		public static string FOR_THIS_DEVICE { get { return Instance.GetString("S56"); } }
		public static string RINGTONES { get { return Instance.GetString("S57"); } }
		public static string GET_RINGTONES { get { return Instance.GetString("S58"); } }
		public static string MORE { get { return Instance.GetString("S59"); } }
		public static string GET_MORE { get { return Instance.GetString("S60"); } }
		public static string TRAVEL { get { return Instance.GetString("S61"); } }
		public static string FLIGHTS_HOTELS { get { return Instance.GetString("S62"); } }
		public static string TRAVEL_INSIGHTS { get { return Instance.GetString("S63"); } }
		/// <summary>
		/// Province is S68, right after TRAVEL_INSIGHTS at S63, so keys in this region are not
		/// contiguous. Province and State are separate entries, and this class does not choose
		/// between them.
		/// </summary>
		public static string Province { get { return Instance.GetString("S68"); } }
		public static string State { get { return Instance.GetString("S69"); } }
		public static string From { get { return Instance.GetString("S70"); } }
		public static string To { get { return Instance.GetString("S71"); } }
		public static string NoActiveEmailAcctsMsg { get { return Instance.GetString("S72"); } }
		public static string NoStoryImageMsg { get { return Instance.GetString("S73"); } }
		public static string Full { get { return Instance.GetString("S74"); } }
		public static string Mail { get { return Instance.GetString("S75"); } }
		public static string Image { get { return Instance.GetString("S76"); } }
		public static string All { get { return Instance.GetString("S77"); } }
		/// <summary>
		/// Properties whose names end in Format, such as this one, return the stored text
		/// unchanged. No arguments are substituted here, so any placeholders in the text are filled
		/// in by the caller, and a mismatch between placeholders and supplied arguments surfaces
		/// there.
		/// </summary>
		public static string AddedToContactsFormat { get { return Instance.GetString("S78"); } }
		public static string Location { get { return Instance.GetString("S79"); } }
		public static string Map { get { return Instance.GetString("S80"); } }
		public static string Recent { get { return Instance.GetString("S81"); } }
		public static string Next { get { return Instance.GetString("S82"); } }
		public static string Near { get { return Instance.GetString("S83"); } }
		public static string Country { get { return Instance.GetString("S84"); } }
		public static string ZIP { get { return Instance.GetString("S85"); } }
		public static string PostalCode { get { return Instance.GetString("S86"); } }
		public static string City { get { return Instance.GetString("S87"); } }
		public static string LastEntries { get { return Instance.GetString("S88"); } }
		public static string ClearEntries { get { return Instance.GetString("S89"); } }
		public static string ClearHistory { get { return Instance.GetString("S90"); } }
		public static string MarkAllRead { get { return Instance.GetString("S91"); } }
		public static string FullStory { get { return Instance.GetString("S92"); } }
		public static string NewsImage { get { return Instance.GetString("S93"); } }
		public static string EMailStory { get { return Instance.GetString("S94"); } }
		public static string Legal { get { return Instance.GetString("S95"); } }
		public static string License { get { return Instance.GetString("S96"); } }
		public static string Buy { get { return Instance.GetString("S97"); } }
		public static string Download { get { return Instance.GetString("S98"); } }
		public static string Extras { get { return Instance.GetString("S99"); } }
		/// <summary>
		/// GamesFormat (S100), RingtonesFormat (S101) and MoreItemsFormat (S102) are returned as
		/// stored, like every other property. These getters do no formatting.
		/// </summary>
		public static string GamesFormat { get { return Instance.GetString("S100"); } }
		public static string RingtonesFormat { get { return Instance.GetString("S101"); } }
		public static string MoreItemsFormat { get { return Instance.GetString("S102"); } }
		public static string PhoneNumber { get { return Instance.GetString("S103"); } }
		/// <summary>
		/// DefaultUnits (S104), AlphaNumericPostalCodes (S105) and DefaultEMail (S106) are ordinary
		/// string lookups. If callers treat the returned text as a setting value, it varies with
		/// whatever the resource data holds for the current culture.
		/// </summary>
		public static string DefaultUnits { get { return Instance.GetString("S104"); } }
		public static string AlphaNumericPostalCodes { get { return Instance.GetString("S105"); } }
		public static string DefaultEMail { get { return Instance.GetString("S106"); } }
		public static string DaysOfWeek { get { return Instance.GetString("S107"); } }
		public static string Number { get { return Instance.GetString("S108"); } }
		public static string Frequency { get { return Instance.GetString("S109"); } }
		/// <summary>
		/// AutoUpdate1 to AutoUpdate7 use consecutive keys, so suffix n maps to S(109+n). For
		/// example, AutoUpdate3 gives 109+3 = 112, so it reads S112, and AutoUpdate7 reads S116.
		/// The offset holds only inside this group.
		/// </summary>
		public static string AutoUpdate1 { get { return Instance.GetString("S110"); } }
		public static string AutoUpdate2 { get { return Instance.GetString("S111"); } }
		public static string AutoUpdate3 { get { return Instance.GetString("S112"); } }
		public static string AutoUpdate4 { get { return Instance.GetString("S113"); } }
		public static string AutoUpdate5 { get { return Instance.GetString("S114"); } }
		public static string AutoUpdate6 { get { return Instance.GetString("S115"); } }
		public static string AutoUpdate7 { get { return Instance.GetString("S116"); } }
		/// <summary>
		/// BeginTime (S117) and AtThisTime (S118) continue directly after AutoUpdate7 at S116, and
		/// Yes and No follow at S119 and S120.
		/// </summary>
		public static string BeginTime { get { return Instance.GetString("S117"); } }
		public static string AtThisTime { get { return Instance.GetString("S118"); } }
		public static string Yes { get { return Instance.GetString("S119"); } }
		public static string No { get { return Instance.GetString("S120"); } }
		/// <summary>
		/// DisplayToolbar is S122, while No just above is S120. The numbering jumps again here, so
		/// no fixed step can be assumed across groups.
		/// </summary>
		public static string DisplayToolbar { get { return Instance.GetString("S122"); } }
		public static string Priority { get { return Instance.GetString("S123"); } }
		public static string WeatherLocation { get { return Instance.GetString("S124"); } }
		/// <summary>
		/// News (S125), Stocks (S126) and Weather (S127) are mixed-case members distinct from NEWS
		/// (S27), STOCKS (S36) and WEATHER (S33) further up. Case alone decides which entry is
		/// read.
		/// </summary>
		public static string News { get { return Instance.GetString("S125"); } }
		public static string Stocks { get { return Instance.GetString("S126"); } }
		public static string Weather { get { return Instance.GetString("S127"); } }
		public static string Account { get { return Instance.GetString("S128"); } }
		public static string Channels { get { return Instance.GetString("S129"); } }
		public static string EMail { get { return Instance.GetString("S130"); } }
		public static string AutoUpdates { get { return Instance.GetString("S131"); } }
		public static string Toolbar { get { return Instance.GetString("S132"); } }
		public static string Purchases { get { return Instance.GetString("S133"); } }
		public static string HomeScreen { get { return Instance.GetString("S134"); } }
		public static string TodayScreen { get { return Instance.GetString("S135"); } }
		/// <summary>
		/// EMailStatic1 to EMailStatic4 run S136 to S139, so suffix n maps to S(135+n). For
		/// example, EMailStatic2 gives 135+2 = 137.
		/// </summary>
		public static string EMailStatic1 { get { return Instance.GetString("S136"); } }
		public static string EMailStatic2 { get { return Instance.GetString("S137"); } }
		public static string EMailStatic3 { get { return Instance.GetString("S138"); } }
		public static string EMailStatic4 { get { return Instance.GetString("S139"); } }
		/// <summary>
		/// AutoUpdateStatic1 to AutoUpdateStatic4 run S141 to S144, so suffix n maps to S(140+n).
		/// The previous group used offset 135, which shows that every numbered group has to be
		/// checked on its own.
		/// </summary>
		public static string AutoUpdateStatic1 { get { return Instance.GetString("S141"); } }
		public static string AutoUpdateStatic2 { get { return Instance.GetString("S142"); } }
		public static string AutoUpdateStatic3 { get { return Instance.GetString("S143"); } }
		public static string AutoUpdateStatic4 { get { return Instance.GetString("S144"); } }
		/// <summary>
		/// UpdateDaysLabel is S145, and the next group starts at S147.
		/// </summary>
		public static string UpdateDaysLabel { get { return Instance.GetString("S145"); } }
		/// <summary>
		/// ToolbarStatic1 to ToolbarStatic5 run S147 to S151, so suffix n maps to S(146+n). For
		/// example, ToolbarStatic5 gives 146+5 = 151.
		/// </summary>
		public static string ToolbarStatic1 { get { return Instance.GetString("S147"); } }
		public static string ToolbarStatic2 { get { return Instance.GetString("S148"); } }
		public static string ToolbarStatic3 { get { return Instance.GetString("S149"); } }
		public static string ToolbarStatic4 { get { return Instance.GetString("S150"); } }
		public static string ToolbarStatic5 { get { return Instance.GetString("S151"); } }
		/// <summary>
		/// HomeScreenStatic1 to HomeScreenStatic3 run S152 to S154, continuing straight on from
		/// ToolbarStatic5 at S151, so suffix n maps to S(151+n).
		/// </summary>
		public static string HomeScreenStatic1 { get { return Instance.GetString("S152"); } }
		public static string HomeScreenStatic2 { get { return Instance.GetString("S153"); } }
		public static string HomeScreenStatic3 { get { return Instance.GetString("S154"); } }
		public static string NoCustomAutoUpdatesMsg { get { return Instance.GetString("S155"); } }
		public static string DataPlanMsg { get { return Instance.GetString("S156"); } }
		public static string English { get { return Instance.GetString("S157"); } }
		public static string Metric { get { return Instance.GetString("S158"); } }
		public static string NoPurchaseMsg { get { return Instance.GetString("S159"); } }
		public static string Custom { get { return Instance.GetString("S160"); } }
		/// <summary>
		/// These four are declared in the order 24, 12, 4, 6 hours and take S161 to S164 in that
		/// order. Key order therefore does not follow the number of hours: Every4Hours is S163 and
		/// Every6Hours is S164. Do not derive the key from the hour count.
		/// </summary>
		public static string Every24Hours { get { return Instance.GetString("S161"); } }
		public static string Every12Hours { get { return Instance.GetString("S162"); } }
		public static string Every4Hours { get { return Instance.GetString("S163"); } }
		public static string Every6Hours { get { return Instance.GetString("S164"); } }
		public static string NoAutoUpdates { get { return Instance.GetString("S165"); } }
		public static string Save { get { return Instance.GetString("S166"); } }
		public static string CancelSubscription { get { return Instance.GetString("S167"); } }
		public static string DirectionsTo { get { return Instance.GetString("S168"); } }
		public static string DirectionsFrom { get { return Instance.GetString("S169"); } }
		public static string LastResults { get { return Instance.GetString("S170"); } }
		public static string ZIPPostalCode { get { return Instance.GetString("S171"); } }
		/// <summary>
		/// SelectCarrier is S173, one above ZIPPostalCode at S171, so numbering gaps continue
		/// through this region.
		/// </summary>
		public static string SelectCarrier { get { return Instance.GetString("S173"); } }
		public static string AutoUpdatesMsg { get { return Instance.GetString("S174"); } }
		public static string WelcomeToExpress { get { return Instance.GetString("S176"); } }
		public static string SprintPhoneNumber { get { return Instance.GetString("S177"); } }
		public static string Sprint { get { return Instance.GetString("S178"); } }
		public static string Telus { get { return Instance.GetString("S179"); } }
		public static string TermsAndConditions { get { return Instance.GetString("S180"); } }
		public static string Alltel { get { return Instance.GetString("S181"); } }
		public static string ATTWireless { get { return Instance.GetString("S182"); } }
		public static string ATTCingular { get { return Instance.GetString("S183"); } }
		public static string Earthlink { get { return Instance.GetString("S184"); } }
		public static string Nextel { get { return Instance.GetString("S185"); } }
		public static string RogersWireless { get { return Instance.GetString("S186"); } }
		public static string TMobile { get { return Instance.GetString("S187"); } }
		public static string Verizon { get { return Instance.GetString("S188"); } }
		/// <summary>
		/// EMailRequiredMsg (S189), PostalCodeRequredMsg (S190) and CarrierRequiredMsg (S191) are
		/// three separate lookups. Callers reference each by its exact member name, and these
		/// getters add nothing to the returned text.
		/// </summary>
		public static string EMailRequiredMsg { get { return Instance.GetString("S189"); } }
		public static string PostalCodeRequredMsg { get { return Instance.GetString("S190"); } }
		public static string CarrierRequiredMsg { get { return Instance.GetString("S191"); } }
		/// <summary>
		/// PhoneNumberMsg is S193, while CarrierRequiredMsg above is S191. It is also a different
		/// member from PhoneNumber (S103) and PhoneNumberFormat (S337), which read other keys.
		/// </summary>
		public static string PhoneNumberMsg { get { return Instance.GetString("S193"); } }
		public static string VirginMobile { get { return Instance.GetString("S194"); } }
		public static string Other { get { return Instance.GetString("S195"); } }
		public static string IAgree { get { return Instance.GetString("S196"); } }
		public static string Exit { get { return Instance.GetString("S197"); } }
		public static string EMailAccounts { get { return Instance.GetString("S198"); } }
		public static string NoEMailMsg { get { return Instance.GetString("S199"); } }
		public static string NoContactsMsg { get { return Instance.GetString("S200"); } }
		public static string Contacts { get { return Instance.GetString("S201"); } }
		public static string RefreshContacts { get { return Instance.GetString("S202"); } }
		public static string EMailContacts { get { return Instance.GetString("S203"); } }
		public static string RecipientMsg { get { return Instance.GetString("S204"); } }
		public static string SelectRecipient { get { return Instance.GetString("S205"); } }
		public static string FromContacts { get { return Instance.GetString("S206"); } }
		/// <summary>
		/// FirstName through Address (S207 to S215) are label lookups like the rest. The getters
		/// hold no user data, only the key-to-text mapping.
		/// </summary>
		public static string FirstName { get { return Instance.GetString("S207"); } }
		public static string LastName { get { return Instance.GetString("S208"); } }
		public static string Password { get { return Instance.GetString("S209"); } }
		public static string CreditCard { get { return Instance.GetString("S210"); } }
		public static string CreditCardNumber { get { return Instance.GetString("S211"); } }
		public static string SecurityCode { get { return Instance.GetString("S212"); } }
		public static string ExpirationMonth { get { return Instance.GetString("S213"); } }
		public static string ExpirationYear { get { return Instance.GetString("S214"); } }
		public static string Address { get { return Instance.GetString("S215"); } }
		/// <summary>
		/// Month is S217, right after Address at S215. Year (S218) and SelectCardType (S219) follow
		/// consecutively.
		/// </summary>
		public static string Month { get { return Instance.GetString("S217"); } }
		public static string Year { get { return Instance.GetString("S218"); } }
		public static string SelectCardType { get { return Instance.GetString("S219"); } }
		public static string WhatsThis { get { return Instance.GetString("S220"); } }
		/// <summary>
		/// PurchaseStatic1 to PurchaseStatic7 run S221 to S227, so suffix n maps to S(220+n). For
		/// example, PurchaseStatic4 gives 220+4 = 224.
		/// </summary>
		public static string PurchaseStatic1 { get { return Instance.GetString("S221"); } }
		public static string PurchaseStatic2 { get { return Instance.GetString("S222"); } }
		public static string PurchaseStatic3 { get { return Instance.GetString("S223"); } }
		public static string PurchaseStatic4 { get { return Instance.GetString("S224"); } }
		public static string PurchaseStatic5 { get { return Instance.GetString("S225"); } }
		public static string PurchaseStatic6 { get { return Instance.GetString("S226"); } }
		public static string PurchaseStatic7 { get { return Instance.GetString("S227"); } }
		/// <summary>
		/// VerifyStatic1 and VerifyStatic2 (S228, S229) continue directly after PurchaseStatic7 at
		/// S227.
		/// </summary>
		public static string VerifyStatic1 { get { return Instance.GetString("S228"); } }
		public static string VerifyStatic2 { get { return Instance.GetString("S229"); } }
		/// <summary>
		/// CCEntryStatic1 to CCEntryStatic6 run S230 to S235, so suffix n maps to S(229+n). For
		/// example, CCEntryStatic6 gives 229+6 = 235. ShippingStatic1 to ShippingStatic3 then go on
		/// at S236 to S238.
		/// </summary>
		public static string CCEntryStatic1 { get { return Instance.GetString("S230"); } }
		public static string CCEntryStatic2 { get { return Instance.GetString("S231"); } }
		public static string CCEntryStatic3 { get { return Instance.GetString("S232"); } }
		public static string CCEntryStatic4 { get { return Instance.GetString("S233"); } }
		public static string CCEntryStatic5 { get { return Instance.GetString("S234"); } }
		public static string CCEntryStatic6 { get { return Instance.GetString("S235"); } }
		public static string ShippingStatic1 { get { return Instance.GetString("S236"); } }
		public static string ShippingStatic2 { get { return Instance.GetString("S237"); } }
		public static string ShippingStatic3 { get { return Instance.GetString("S238"); } }
		/// <summary>
		/// ChangeCreditCard, ChangeBilling, ChangeShipping and ChangePromotion take S239 to S242 in
		/// declaration order.
		/// </summary>
		public static string ChangeCreditCard { get { return Instance.GetString("S239"); } }
		public static string ChangeBilling { get { return Instance.GetString("S240"); } }
		public static string ChangeShipping { get { return Instance.GetString("S241"); } }
		public static string ChangePromotion { get { return Instance.GetString("S242"); } }
		/// <summary>
		/// PayByStatic1 to PayByStatic3 run S243 to S245, and PromoCodeStatic1 follows at S246. The
		/// four card-type members after that take S247 to S250.
		/// </summary>
		public static string PayByStatic1 { get { return Instance.GetString("S243"); } }
		public static string PayByStatic2 { get { return Instance.GetString("S244"); } }
		public static string PayByStatic3 { get { return Instance.GetString("S245"); } }
		public static string PromoCodeStatic1 { get { return Instance.GetString("S246"); } }
		public static string MasterCard { get { return Instance.GetString("S247"); } }
		public static string Visa { get { return Instance.GetString("S248"); } }
		public static string AmericanExpress { get { return Instance.GetString("S249"); } }
		public static string DinersClub { get { return Instance.GetString("S250"); } }
		/// <summary>
		/// January to December run S251 to S262, so month number m (1 to 12) maps to S(250+m). For
		/// example, March gives 250+3 = 253 and December gives 250+12 = 262. Nothing here accepts a
		/// month number, so callers have to choose the property themselves.
		/// </summary>
		public static string January { get { return Instance.GetString("S251"); } }
		public static string February { get { return Instance.GetString("S252"); } }
		public static string March { get { return Instance.GetString("S253"); } }
		public static string April { get { return Instance.GetString("S254"); } }
		public static string May { get { return Instance.GetString("S255"); } }
		public static string June { get { return Instance.GetString("S256"); } }
		public static string July { get { return Instance.GetString("S257"); } }
		public static string August { get { return Instance.GetString("S258"); } }
		public static string September { get { return Instance.GetString("S259"); } }
		public static string October { get { return Instance.GetString("S260"); } }
		public static string November { get { return Instance.GetString("S261"); } }
		public static string December { get { return Instance.GetString("S262"); } }
		public static string PhoneBill { get { return Instance.GetString("S263"); } }
		public static string Continue { get { return Instance.GetString("S264"); } }
		public static string ChangeInfo { get { return Instance.GetString("S265"); } }
		public static string Purchase { get { return Instance.GetString("S266"); } }
		public static string TryAgain { get { return Instance.GetString("S267"); } }
		public static string CreditCardBill { get { return Instance.GetString("S268"); } }
		public static string CancelThisOrder { get { return Instance.GetString("S269"); } }
		public static string ConfirmCancel { get { return Instance.GetString("S270"); } }
		/// <summary>
		/// ShellScreenStatic1 to ShellScreenStatic9 do not use a fixed offset. Their keys are S272,
		/// S273, S274, S276, S278, S279, S280, S281 and S282. A rule such as S(271+n) is right for
		/// 1 to 3 but wrong from 4 on: ShellScreenStatic4 is S276, not S275.
		/// </summary>
		public static string ShellScreenStatic1 { get { return Instance.GetString("S272"); } }
		public static string ShellScreenStatic2 { get { return Instance.GetString("S273"); } }
		public static string ShellScreenStatic3 { get { return Instance.GetString("S274"); } }
		public static string ShellScreenStatic4 { get { return Instance.GetString("S276"); } }
		public static string ShellScreenStatic5 { get { return Instance.GetString("S278"); } }
		public static string ShellScreenStatic6 { get { return Instance.GetString("S279"); } }
		public static string ShellScreenStatic7 { get { return Instance.GetString("S280"); } }
		public static string ShellScreenStatic8 { get { return Instance.GetString("S281"); } }
		public static string ShellScreenStatic9 { get { return Instance.GetString("S282"); } }
		/// <summary>
		/// ShellAUStatic1 to ShellAUStatic6 also skip numbers, using S284, S286, S287, S288, S290
		/// and S291. ShellAUStatic2 is S286, not S285, so each key in this group has to be read
		/// from its literal.
		/// </summary>
		public static string ShellAUStatic1 { get { return Instance.GetString("S284"); } }
		public static string ShellAUStatic2 { get { return Instance.GetString("S286"); } }
		public static string ShellAUStatic3 { get { return Instance.GetString("S287"); } }
		public static string ShellAUStatic4 { get { return Instance.GetString("S288"); } }
		public static string ShellAUStatic5 { get { return Instance.GetString("S290"); } }
		public static string ShellAUStatic6 { get { return Instance.GetString("S291"); } }
		public static string Options { get { return Instance.GetString("S292"); } }
		public static string Renew { get { return Instance.GetString("S293"); } }
		/// <summary>
		/// TVGuide through FlightStatus take S294 to S300 consecutively. StartingTrial (S301)
		/// follows, and TermsStatic1 and TermsStatic2 use S303 and S304.
		/// </summary>
		public static string TVGuide { get { return Instance.GetString("S294"); } }
		public static string Movies { get { return Instance.GetString("S295"); } }
		public static string Directories411 { get { return Instance.GetString("S296"); } }
		public static string Dictionary { get { return Instance.GetString("S297"); } }
		public static string MapsAndDirections { get { return Instance.GetString("S298"); } }
		public static string PortfolioManager { get { return Instance.GetString("S299"); } }
		public static string FlightStatus { get { return Instance.GetString("S300"); } }
		public static string StartingTrial { get { return Instance.GetString("S301"); } }
		public static string TermsStatic1 { get { return Instance.GetString("S303"); } }
		public static string TermsStatic2 { get { return Instance.GetString("S304"); } }
		public static string SecurityCodeText { get { return Instance.GetString("S305"); } }
		public static string FREE { get { return Instance.GetString("S306"); } }
		public static string RenewsFormat { get { return Instance.GetString("S307"); } }
		public static string ExpiresFormat { get { return Instance.GetString("S308"); } }
		public static string NoHistory { get { return Instance.GetString("S309"); } }
		/// <summary>
		/// Total is S313, while NoHistory above is S309, another jump in the numbering.
		/// </summary>
		public static string Total { get { return Instance.GetString("S313"); } }
		public static string MissingField1 { get { return Instance.GetString("S314"); } }
		public static string MissingField2 { get { return Instance.GetString("S315"); } }
		public static string PurchaseFailed { get { return Instance.GetString("S316"); } }
		public static string PurchaseSuccessful { get { return Instance.GetString("S317"); } }
		public static string Downloading { get { return Instance.GetString("S318"); } }
		/// <summary>
		/// The Message members use consecutive keys from S319 to S328 even though their suffixes do
		/// not count straight up. Message1 is S319, Message3A and Message3B are S321 and S322, and
		/// Message5 is S323. The suffix number is not the key offset.
		/// </summary>
		public static string Message1 { get { return Instance.GetString("S319"); } }
		public static string Message2 { get { return Instance.GetString("S320"); } }
		public static string Message3A { get { return Instance.GetString("S321"); } }
		public static string Message3B { get { return Instance.GetString("S322"); } }
		public static string Message5 { get { return Instance.GetString("S323"); } }
		public static string Message6 { get { return Instance.GetString("S324"); } }
		public static string Message7 { get { return Instance.GetString("S325"); } }
		public static string Message8 { get { return Instance.GetString("S326"); } }
		public static string Message9 { get { return Instance.GetString("S327"); } }
		public static string Message10 { get { return Instance.GetString("S328"); } }
		public static string ReviewOrder { get { return Instance.GetString("S329"); } }
		public static string ConfirmOrder { get { return Instance.GetString("S330"); } }
		public static string Shipping { get { return Instance.GetString("S331"); } }
		public static string PromotionDiscount { get { return Instance.GetString("S332"); } }
		public static string Tax { get { return Instance.GetString("S333"); } }
		public static string PromotionCodeFormat { get { return Instance.GetString("S334"); } }
		/// <summary>
		/// The member none is lower-case and reads S335. Callers must use that exact case, because
		/// C# member names are case-sensitive.
		/// </summary>
		public static string none { get { return Instance.GetString("S335"); } }
		public static string EMailFormat { get { return Instance.GetString("S336"); } }
		public static string PhoneNumberFormat { get { return Instance.GetString("S337"); } }
		public static string Billing { get { return Instance.GetString("S338"); } }
		public static string Name { get { return Instance.GetString("S339"); } }
		public static string BillTo { get { return Instance.GetString("S340"); } }
		public static string ReviewText { get { return Instance.GetString("S341"); } }
		public static string Initializing { get { return Instance.GetString("S342"); } }
		public static string Loading { get { return Instance.GetString("S343"); } }
		/// <summary>
		/// OutOfMemoryException (S344), TimeOutException (S345) and PhoneException (S346) are
		/// string properties that return text. They are not exception types, and reading them
		/// raises nothing.
		/// </summary>
		public static string OutOfMemoryException { get { return Instance.GetString("S344"); } }
		public static string TimeOutException { get { return Instance.GetString("S345"); } }
		public static string PhoneException { get { return Instance.GetString("S346"); } }
		public static string AccountCreationFailed { get { return Instance.GetString("S347"); } }
		public static string CannotSendEmail { get { return Instance.GetString("S348"); } }
		public static string SetupAccountMsg { get { return Instance.GetString("S349"); } }
		/// <summary>
		/// Alabama to Yukon form one alphabetical run on consecutive keys, S350 to S415, with U.S.
		/// states and Canadian provinces and territories mixed together. Alberta (S352) sits
		/// between Alaska and Arizona. In this run the key is S350 plus the entry's zero-based
		/// position, so Ontario, the 46th entry, gives 350+45 = 395.
		/// </summary>
		public static string Alabama { get { return Instance.GetString("S350"); } }
		public static string Alaska { get { return Instance.GetString("S351"); } }
		public static string Alberta { get { return Instance.GetString("S352"); } }
		public static string Arizona { get { return Instance.GetString("S353"); } }
		public static string Arkansas { get { return Instance.GetString("S354"); } }
		public static string BritishColumbia { get { return Instance.GetString("S355"); } }
		public static string California { get { return Instance.GetString("S356"); } }
		public static string Colorado { get { return Instance.GetString("S357"); } }
		public static string Connecticut { get { return Instance.GetString("S358"); } }
		public static string Delaware { get { return Instance.GetString("S359"); } }
		public static string DistrictOfColumbia { get { return Instance.GetString("S360"); } }
		public static string Florida { get { return Instance.GetString("S361"); } }
		public static string Georgia { get { return Instance.GetString("S362"); } }
		public static string Hawaii { get { return Instance.GetString("S363"); } }
		public static string Idaho { get { return Instance.GetString("S364"); } }
		public static string Illinois { get { return Instance.GetString("S365"); } }
		public static string Indiana { get { return Instance.GetString("S366"); } }
		public static string Iowa { get { return Instance.GetString("S367"); } }
		public static string Kansas { get { return Instance.GetString("S368"); } }
		public static string Kentucky { get { return Instance.GetString("S369"); } }
		public static string Louisiana { get { return Instance.GetString("S370"); } }
		public static string Maine { get { return Instance.GetString("S371"); } }
		public static string Manitoba { get { return Instance.GetString("S372"); } }
		public static string Maryland { get { return Instance.GetString("S373"); } }
		public static string Massachusetts { get { return Instance.GetString("S374"); } }
		public static string Michigan { get { return Instance.GetString("S375"); } }
		public static string Minnesota { get { return Instance.GetString("S376"); } }
		public static string Mississippi { get { return Instance.GetString("S377"); } }
		public static string Missouri { get { return Instance.GetString("S378"); } }
		public static string Montana { get { return Instance.GetString("S379"); } }
		public static string Nebraska { get { return Instance.GetString("S380"); } }
		public static string Nevada { get { return Instance.GetString("S381"); } }
		public static string NewBrunswick { get { return Instance.GetString("S382"); } }
		public static string NewHampshire { get { return Instance.GetString("S383"); } }
		public static string NewJersey { get { return Instance.GetString("S384"); } }
		public static string NewMexico { get { return Instance.GetString("S385"); } }
		public static string NewYork { get { return Instance.GetString("S386"); } }
		public static string Newfoundland { get { return Instance.GetString("S387"); } }
		public static string NorthCarolina { get { return Instance.GetString("S388"); } }
		public static string NorthDakota { get { return Instance.GetString("S389"); } }
		public static string NorthwestTerritories { get { return Instance.GetString("S390"); } }
		public static string NovaScotia { get { return Instance.GetString("S391"); } }
		public static string Nunavut { get { return Instance.GetString("S392"); } }
		public static string Ohio { get { return Instance.GetString("S393"); } }
		public static string Oklahoma { get { return Instance.GetString("S394"); } }
		public static string Ontario { get { return Instance.GetString("S395"); } }
		public static string Oregon { get { return Instance.GetString("S396"); } }
		public static string Pennsylvania { get { return Instance.GetString("S397"); } }
		public static string PrinceEdwardIsland { get { return Instance.GetString("S398"); } }
		public static string PuertoRico { get { return Instance.GetString("S399"); } }
		public static string Quebec { get { return Instance.GetString("S400"); } }
		public static string RhodeIsland { get { return Instance.GetString("S401"); } }
		public static string Saskatchewan { get { return Instance.GetString("S402"); } }
		public static string SouthCarolina { get { return Instance.GetString("S403"); } }
		public static string SouthDakota { get { return Instance.GetString("S404"); } }
		public static string Tennessee { get { return Instance.GetString("S405"); } }
		public static string Texas { get { return Instance.GetString("S406"); } }
		public static string Utah { get { return Instance.GetString("S407"); } }
		public static string Vermont { get { return Instance.GetString("S408"); } }
		public static string Virginia { get { return Instance.GetString("S409"); } }
		public static string VirginIslands { get { return Instance.GetString("S410"); } }
		public static string Washington { get { return Instance.GetString("S411"); } }
		public static string WestVirginia { get { return Instance.GetString("S412"); } }
		public static string Wisconsin { get { return Instance.GetString("S413"); } }
		public static string Wyoming { get { return Instance.GetString("S414"); } }
		public static string Yukon { get { return Instance.GetString("S415"); } }
		/// <summary>
		/// Country names run from Afghanistan at S416 to Zimbabwe at S654, in alphabetical order.
		/// Counting positions from S416 works only until Gambia (S494), because Germany below is
		/// S496. Canada, for example, is S453. The country entries are separate from the state
		/// entries above, so Georgia (S362) and the country Georgia have no shared member here.
		/// </summary>
		public static string Afghanistan { get { return Instance.GetString("S416"); } }
		public static string Albania { get { return Instance.GetString("S417"); } }
		public static string Algeria { get { return Instance.GetString("S418"); } }
		public static string AmericanSamoa { get { return Instance.GetString("S419"); } }
		public static string Andorra { get { return Instance.GetString("S420"); } }
		public static string Angola { get { return Instance.GetString("S421"); } }
		public static string Anguilla { get { return Instance.GetString("S422"); } }
		public static string Antarctica { get { return Instance.GetString("S423"); } }
		public static string AntiguaAndBarbuda { get { return Instance.GetString("S424"); } }
		public static string Argentina { get { return Instance.GetString("S425"); } }
		public static string Armenia { get { return Instance.GetString("S426"); } }
		public static string Aruba { get { return Instance.GetString("S427"); } }
		public static string Australia { get { return Instance.GetString("S428"); } }
		public static string Austria { get { return Instance.GetString("S429"); } }
		public static string Azerbaijan { get { return Instance.GetString("S430"); } }
		public static string Bahamas { get { return Instance.GetString("S431"); } }
		public static string Bahrain { get { return Instance.GetString("S432"); } }
		public static string Bangladesh { get { return Instance.GetString("S433"); } }
		public static string Barbados { get { return Instance.GetString("S434"); } }
		public static string Belarus { get { return Instance.GetString("S435"); } }
		public static string Belgium { get { return Instance.GetString("S436"); } }
		public static string Belize { get { return Instance.GetString("S437"); } }
		public static string Benin { get { return Instance.GetString("S438"); } }
		public static string Bermuda { get { return Instance.GetString("S439"); } }
		public static string Bhutan { get { return Instance.GetString("S440"); } }
		public static string Bolivia { get { return Instance.GetString("S441"); } }
		public static string Bosnia { get { return Instance.GetString("S442"); } }
		public static string Botswana { get { return Instance.GetString("S443"); } }
		public static string BouvetIsland { get { return Instance.GetString("S444"); } }
		public static string Brazil { get { return Instance.GetString("S445"); } }
		public static string BritishIndianOceanTerritory { get { return Instance.GetString("S446"); } }
		public static string BruneiDarussalam { get { return Instance.GetString("S447"); } }
		public static string Bulgaria { get { return Instance.GetString("S448"); } }
		public static string BurkinaFaso { get { return Instance.GetString("S449"); } }
		public static string Burundi { get { return Instance.GetString("S450"); } }
		public static string Cambodia { get { return Instance.GetString("S451"); } }
		public static string Cameroon { get { return Instance.GetString("S452"); } }
		public static string Canada { get { return Instance.GetString("S453"); } }
		public static string CapeVerde { get { return Instance.GetString("S454"); } }
		public static string CaymanIslands { get { return Instance.GetString("S455"); } }
		public static string CentralAfricanRepublic { get { return Instance.GetString("S456"); } }
		public static string Chad { get { return Instance.GetString("S457"); } }
		public static string Chile { get { return Instance.GetString("S458"); } }
		public static string China { get { return Instance.GetString("S459"); } }
		public static string ChristmasIsland { get { return Instance.GetString("S460"); } }
		public static string Cocos { get { return Instance.GetString("S461"); } }
		public static string Colombia { get { return Instance.GetString("S462"); } }
		public static string Comoros { get { return Instance.GetString("S463"); } }
		public static string Congo { get { return Instance.GetString("S464"); } }
		public static string CookIslands { get { return Instance.GetString("S465"); } }
		public static string CostaRica { get { return Instance.GetString("S466"); } }
		public static string CoteDivoire { get { return Instance.GetString("S467"); } }
		public static string Croatia { get { return Instance.GetString("S468"); } }
		public static string Cuba { get { return Instance.GetString("S469"); } }
		public static string Cyprus { get { return Instance.GetString("S470"); } }
		public static string CzechRepublic { get { return Instance.GetString("S471"); } }
		public static string Denmark { get { return Instance.GetString("S472"); } }
		public static string Djibouti { get { return Instance.GetString("S473"); } }
		public static string Dominica { get { return Instance.GetString("S474"); } }
		public static string DominicanRepublic { get { return Instance.GetString("S475"); } }
		public static string EastTimor { get { return Instance.GetString("S476"); } }
		public static string Ecuador { get { return Instance.GetString("S477"); } }
		public static string Egypt { get { return Instance.GetString("S478"); } }
		public static string ElSalvador { get { return Instance.GetString("S479"); } }
		public static string EquatorialGuinea { get { return Instance.GetString("S480"); } }
		public static string Eritrea { get { return Instance.GetString("S481"); } }
		public static string Estonia { get { return Instance.GetString("S482"); } }
		public static string Ethiopia { get { return Instance.GetString("S483"); } }
		public static string FalklandIslands { get { return Instance.GetString("S484"); } }
		public static string FaroeIslands { get { return Instance.GetString("S485"); } }
		public static string Fiji { get { return Instance.GetString("S486"); } }
		public static string Finland { get { return Instance.GetString("S487"); } }
		public static string France { get { return Instance.GetString("S488"); } }
		public static string FranceMetropolitan { get { return Instance.GetString("S489"); } }
		public static string FrenchGuiana { get { return Instance.GetString("S490"); } }
		public static string FrenchPolynesia { get { return Instance.GetString("S491"); } }
		public static string FrenchSouthernTerritories { get { return Instance.GetString("S492"); } }
		public static string Gabon { get { return Instance.GetString("S493"); } }
		public static string Gambia { get { return Instance.GetString("S494"); } }
		/// <summary>
		/// Germany is S496 and Gambia just above is S494, so from here on every key is one higher
		/// than plain counting from S416 would give.
		/// </summary>
		public static string Germany { get { return Instance.GetString("S496"); } }
		public static string Ghana { get { return Instance.GetString("S497"); } }
		public static string Gibraltar { get { return Instance.GetString("S498"); } }
		public static string Greece { get { return Instance.GetString("S499"); } }
		public static string Greenland { get { return Instance.GetString("S500"); } }
		public static string Grenada { get { return Instance.GetString("S501"); } }
		public static string Guadeloupe { get { return Instance.GetString("S502"); } }
		public static string Guam { get { return Instance.GetString("S503"); } }
		public static string Guatemala { get { return Instance.GetString("S504"); } }
		public static string Guinea { get { return Instance.GetString("S505"); } }
		public static string GuineaBissau { get { return Instance.GetString("S506"); } }
		public static string Guyana { get { return Instance.GetString("S507"); } }
		public static string Haiti { get { return Instance.GetString("S508"); } }
		public static string HeardAndMcDonaldIslands { get { return Instance.GetString("S509"); } }
		public static string Honduras { get { return Instance.GetString("S510"); } }
		public static string HongKong { get { return Instance.GetString("S511"); } }
		public static string Hungary { get { return Instance.GetString("S512"); } }
		public static string Iceland { get { return Instance.GetString("S513"); } }
		public static string India { get { return Instance.GetString("S514"); } }
		public static string Indonesia { get { return Instance.GetString("S515"); } }
		public static string Iran { get { return Instance.GetString("S516"); } }
		public static string Iraq { get { return Instance.GetString("S517"); } }
		public static string Ireland { get { return Instance.GetString("S518"); } }
		public static string Israel { get { return Instance.GetString("S519"); } }
		public static string Italy { get { return Instance.GetString("S520"); } }
		public static string Jamaica { get { return Instance.GetString("S521"); } }
		public static string Japan { get { return Instance.GetString("S522"); } }
		public static string Jordan { get { return Instance.GetString("S523"); } }
		public static string Kazakhstan { get { return Instance.GetString("S524"); } }
		public static string Kenya { get { return Instance.GetString("S525"); } }
		public static string Kiribati { get { return Instance.GetString("S526"); } }
		/// <summary>
		/// DemocraticPeoplesRepublicOfKorea (S527) and RepublicOfKorea (S528) are placed among the
		/// K names by key order. Scanning the member names for words starting with D or R will not
		/// find them in those places.
		/// </summary>
		public static string DemocraticPeoplesRepublicOfKorea { get { return Instance.GetString("S527"); } }
		public static string RepublicOfKorea { get { return Instance.GetString("S528"); } }
		public static string Kuwait { get { return Instance.GetString("S529"); } }
		public static string Kyrgyzstan { get { return Instance.GetString("S530"); } }
		public static string Laos { get { return Instance.GetString("S531"); } }
		public static string Latvia { get { return Instance.GetString("S532"); } }
		public static string Lebanon { get { return Instance.GetString("S533"); } }
		public static string Lesotho { get { return Instance.GetString("S534"); } }
		public static string Liberia { get { return Instance.GetString("S535"); } }
		public static string LibyanArabJamahiriya { get { return Instance.GetString("S536"); } }
		public static string Liechtenstein { get { return Instance.GetString("S537"); } }
		public static string Lithuania { get { return Instance.GetString("S538"); } }
		public static string Luxembourg { get { return Instance.GetString("S539"); } }
		public static string Macau { get { return Instance.GetString("S540"); } }
		public static string Macedonia { get { return Instance.GetString("S541"); } }
		public static string Madagascar { get { return Instance.GetString("S542"); } }
		public static string Malawi { get { return Instance.GetString("S543"); } }
		public static string Malaysia { get { return Instance.GetString("S544"); } }
		public static string Maldives { get { return Instance.GetString("S545"); } }
		public static string Mali { get { return Instance.GetString("S546"); } }
		public static string Malta { get { return Instance.GetString("S547"); } }
		public static string MarshallIslands { get { return Instance.GetString("S548"); } }
		public static string Martinique { get { return Instance.GetString("S549"); } }
		public static string Mauritania { get { return Instance.GetString("S550"); } }
		public static string Mauritius { get { return Instance.GetString("S551"); } }
		public static string Mayotte { get { return Instance.GetString("S552"); } }
		public static string Mexico { get { return Instance.GetString("S553"); } }
		public static string Micronesia { get { return Instance.GetString("S554"); } }
		public static string RepublicOfMoldova { get { return Instance.GetString("S555"); } }
		public static string Monaco { get { return Instance.GetString("S556"); } }
		public static string Mongolia { get { return Instance.GetString("S557"); } }
		public static string Montserrat { get { return Instance.GetString("S558"); } }
		public static string Morocco { get { return Instance.GetString("S559"); } }
		public static string Mozambique { get { return Instance.GetString("S560"); } }
		public static string Myanmar { get { return Instance.GetString("S561"); } }
		public static string Namibia { get { return Instance.GetString("S562"); } }
		public static string Nauru { get { return Instance.GetString("S563"); } }
		public static string Nepal { get { return Instance.GetString("S564"); } }
		public static string Netherlands { get { return Instance.GetString("S565"); } }
		public static string NetherlandsAntilles { get { return Instance.GetString("S566"); } }
		public static string NewCaledonia { get { return Instance.GetString("S567"); } }
		public static string NewZealand { get { return Instance.GetString("S568"); } }
		public static string Nicaragua { get { return Instance.GetString("S569"); } }
		public static string Niger { get { return Instance.GetString("S570"); } }
		public static string Nigeria { get { return Instance.GetString("S571"); } }
		public static string Niue { get { return Instance.GetString("S572"); } }
		public static string NorfolkIsland { get { return Instance.GetString("S573"); } }
		public static string NorthernMarianaIslands { get { return Instance.GetString("S574"); } }
		public static string Norway { get { return Instance.GetString("S575"); } }
		public static string Oceana { get { return Instance.GetString("S576"); } }
		public static string Oman { get { return Instance.GetString("S577"); } }
		public static string Pakistan { get { return Instance.GetString("S578"); } }
		public static string Palau { get { return Instance.GetString("S579"); } }
		public static string Panama { get { return Instance.GetString("S580"); } }
		public static string PapuaNewGuinea { get { return Instance.GetString("S581"); } }
		public static string Paraguay { get { return Instance.GetString("S582"); } }
		public static string Peru { get { return Instance.GetString("S583"); } }
		public static string Philippines { get { return Instance.GetString("S584"); } }
		public static string Pitcairn { get { return Instance.GetString("S585"); } }
		public static string Poland { get { return Instance.GetString("S586"); } }
		public static string Portugal { get { return Instance.GetString("S587"); } }
		/// <summary>
		/// Qatar is S589 and Portugal above is S587. From here on, keys are two higher than plain
		/// counting from S416 would give, for example UnitedStates is S638.
		/// </summary>
		public static string Qatar { get { return Instance.GetString("S589"); } }
		public static string Reunion { get { return Instance.GetString("S590"); } }
		public static string Romania { get { return Instance.GetString("S591"); } }
		public static string RussianFederation { get { return Instance.GetString("S592"); } }
		public static string Rwanda { get { return Instance.GetString("S593"); } }
		public static string SaintKitts { get { return Instance.GetString("S594"); } }
		public static string SaintLucia { get { return Instance.GetString("S595"); } }
		public static string SaintVincent { get { return Instance.GetString("S596"); } }
		public static string Samoa { get { return Instance.GetString("S597"); } }
		public static string SanMarino { get { return Instance.GetString("S598"); } }
		public static string SaoTome { get { return Instance.GetString("S599"); } }
		public static string SaudiArabia { get { return Instance.GetString("S600"); } }
		public static string Senegal { get { return Instance.GetString("S601"); } }
		public static string Seychelles { get { return Instance.GetString("S602"); } }
		public static string SierraLeone { get { return Instance.GetString("S603"); } }
		public static string Singapore { get { return Instance.GetString("S604"); } }
		public static string Slovakia { get { return Instance.GetString("S605"); } }
		public static string Slovenia { get { return Instance.GetString("S606"); } }
		public static string SolomonIslands { get { return Instance.GetString("S607"); } }
		public static string Somalia { get { return Instance.GetString("S608"); } }
		public static string SouthAfrica { get { return Instance.GetString("S609"); } }
		public static string Spain { get { return Instance.GetString("S610"); } }
		public static string SriLanka { get { return Instance.GetString("S611"); } }
		public static string StHelena { get { return Instance.GetString("S612"); } }
		public static string StPierreAndMiquelon { get { return Instance.GetString("S613"); } }
		public static string Sudan { get { return Instance.GetString("S614"); } }
		public static string Suriname { get { return Instance.GetString("S615"); } }
		public static string Svalbard { get { return Instance.GetString("S616"); } }
		public static string Swaziland { get { return Instance.GetString("S617"); } }
		public static string Sweden { get { return Instance.GetString("S618"); } }
		public static string Switzerland { get { return Instance.GetString("S619"); } }
		public static string Syria { get { return Instance.GetString("S620"); } }
		public static string Taiwan { get { return Instance.GetString("S621"); } }
		public static string Tajikistan { get { return Instance.GetString("S622"); } }
		public static string Thailand { get { return Instance.GetString("S623"); } }
		public static string Togo { get { return Instance.GetString("S624"); } }
		public static string Tokelau { get { return Instance.GetString("S625"); } }
		public static string Tonga { get { return Instance.GetString("S626"); } }
		public static string TrinidadAndTobago { get { return Instance.GetString("S627"); } }
		public static string Tunisia { get { return Instance.GetString("S628"); } }
		public static string Turkey { get { return Instance.GetString("S629"); } }
		public static string Turkmenistan { get { return Instance.GetString("S630"); } }
		public static string TurksAndCaicosIslands { get { return Instance.GetString("S631"); } }
		public static string Tuvalu { get { return Instance.GetString("S632"); } }
		public static string Uganda { get { return Instance.GetString("S633"); } }
		public static string Ukraine { get { return Instance.GetString("S634"); } }
		public static string UnitedArabEmirates { get { return Instance.GetString("S635"); } }
		public static string UnitedKingdom { get { return Instance.GetString("S636"); } }
		public static string UnitedRepublicOfTanzania { get { return Instance.GetString("S637"); } }
		/// <summary>
		/// UnitedStates (S638) is a different member from UnitedKingdom (S636) and
		/// USMinorOutlyingIslands (S639). Each has its own key.
		/// </summary>
		public static string UnitedStates { get { return Instance.GetString("S638"); } }
		public static string USMinorOutlyingIslands { get { return Instance.GetString("S639"); } }
		public static string Uruguay { get { return Instance.GetString("S640"); } }
		public static string Uzbekistan { get { return Instance.GetString("S641"); } }
		public static string Vanuatu { get { return Instance.GetString("S642"); } }
		public static string VaticanCity { get { return Instance.GetString("S643"); } }
		public static string Venezuela { get { return Instance.GetString("S644"); } }
		public static string Vietnam { get { return Instance.GetString("S645"); } }
		public static string VirginIslandsBritish { get { return Instance.GetString("S646"); } }
		public static string VirginIslandsUS { get { return Instance.GetString("S647"); } }
		public static string WallisIslands { get { return Instance.GetString("S648"); } }
		public static string WesternSahara { get { return Instance.GetString("S649"); } }
		public static string Yemen { get { return Instance.GetString("S650"); } }
		/// <summary>
		/// Yugoslavia (S651) and Zaire (S652) are ordinary entries in the same alphabetical run and
		/// are read like any other country.
		/// </summary>
		public static string Yugoslavia { get { return Instance.GetString("S651"); } }
		public static string Zaire { get { return Instance.GetString("S652"); } }
		public static string Zambia { get { return Instance.GetString("S653"); } }
		public static string Zimbabwe { get { return Instance.GetString("S654"); } }
		/// <summary>
		/// After the country run ends at S654, keys go back to general text: Info is S655, and
		/// Message11 and Message12 take S656 and S657, far from Message1 to Message10 at S319 to
		/// S328.
		/// </summary>
		public static string Info { get { return Instance.GetString("S655"); } }
		public static string Message11 { get { return Instance.GetString("S656"); } }
		public static string Message12 { get { return Instance.GetString("S657"); } }
		public static string UpgradeNow { get { return Instance.GetString("S658"); } }
		public static string TrialExpiration { get { return Instance.GetString("S659"); } }
		/// <summary>
		/// Message5t (S660) and Message6t (S661) are separate from Message5 (S323) and Message6
		/// (S324). The t suffix selects a different resource entry, not a variant of the same text.
		/// Message7t is further on at S676.
		/// </summary>
		public static string Message5t { get { return Instance.GetString("S660"); } }
		public static string Message6t { get { return Instance.GetString("S661"); } }
		/// <summary>
		/// AutoUpdateWarning is S663, while Message6t above is S661, so this region also skips
		/// numbers.
		/// </summary>
		public static string AutoUpdateWarning { get { return Instance.GetString("S663"); } }
		public static string Chart { get { return Instance.GetString("S664"); } }
		public static string USCellular { get { return Instance.GetString("S665"); } }
		public static string EMailEntryStatic1 { get { return Instance.GetString("S666"); } }
		public static string Confirm { get { return Instance.GetString("S667"); } }
		public static string PromoCode { get { return Instance.GetString("S668"); } }
		public static string StandardDataFeesApply { get { return Instance.GetString("S669"); } }
		/// <summary>
		/// EMailVerifyStatic1 is S674, while StandardDataFeesApply above is S669. Keys here are
		/// spread out, so checking the resource data is the only way to confirm a key exists.
		/// </summary>
		public static string EMailVerifyStatic1 { get { return Instance.GetString("S674"); } }
		public static string Message7t { get { return Instance.GetString("S676"); } }
		/// <summary>
		/// CountryNotAvailableMsg uses S677, the highest key in this class. A property added after
		/// it needs a key present in the resource data. The getter compiles either way, so an
		/// unmatched key only shows up when the property is read.
		/// </summary>
		public static string CountryNotAvailableMsg { get { return Instance.GetString("S677"); } }

		#endregion
	}
}
