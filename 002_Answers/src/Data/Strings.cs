/*
 * Creates its single instance on first use, so the StringResources assembly is loaded only when a
 * string is first needed. The constructor puts the assembly and a ResourceManager into the
 * inherited _resourceAssembly and _resourceManager fields. Every property then calls the inherited
 * GetString with its own key each time it is read; this class keeps no looked-up text.
 */
using System.Reflection;

namespace Answers.Data
{
    /// <summary>
    /// Static front over the "StringResources.Answers.Resource" table in the StringResources
    /// assembly; every property looks up one key through GetString on one shared instance.
    /// </summary>
    public class Strings : RalleNix.Data.BaseStrings
    {
        /// <summary>
        /// Stays null until a property is first read, and is never reset.
        /// </summary>
        static private Strings _Instance;

        static private Strings Instance
        {
            get
            {
                // The first property read creates the instance; every later read reuses it.
                if (_Instance == null)
                {
                    _Instance = new Strings();
                }
                return _Instance;
            }
        }

        /// <summary>
        /// Private, so Instance is the only place an instance is made.
        /// </summary>
        private Strings()
        {
            // Values already in the inherited fields are kept; only null fields are filled.
            if (_resourceAssembly == null)
            {
                // Assembly.Load uses the simple name and throws when no assembly of that name can
                // be found.
                _resourceAssembly = Assembly.Load("StringResources");
            }
            if (_resourceManager == null)
            {
                // The base name has to match the namespace-qualified name of the embedded
                // resources. ResourceManager picks the culture from the current UI culture at each
                // lookup.
                _resourceManager = new System.Resources.ResourceManager("StringResources.Answers.Resource", _resourceAssembly);
            }
        }

        /// <summary>
        /// Keys run S1 to S46 in the order of the properties and are not tied to the property
        /// names. For example, AddToAddressBook reads "S1" and YellowPages411 reads "S46". Changing
        /// a key here changes which resource text the property returns.
        /// </summary>
        static public string AddToAddressBook { get { return Instance.GetString("S1"); } }
        static public string AddressIntersectionAirportCode { get { return Instance.GetString("S2"); } }
        static public string AddressRequired { get { return Instance.GetString("S3"); } }
        static public string AtLeast10Digits { get { return Instance.GetString("S4"); } }
        static public string BeginsWith { get { return Instance.GetString("S5"); } }
        static public string Clear { get { return Instance.GetString("S6"); } }
        static public string Directories { get { return Instance.GetString("S7"); } }
        static public string Exactly { get { return Instance.GetString("S8"); } }
        static public string ExpressSearch { get { return Instance.GetString("S9"); } }
        static public string Find { get { return Instance.GetString("S10"); } }
        static public string FindBusiness { get { return Instance.GetString("S11"); } }
        static public string FindNeighbor { get { return Instance.GetString("S12"); } }
        static public string FindPerson { get { return Instance.GetString("S13"); } }
        static public string FindRequired { get { return Instance.GetString("S14"); } }
        static public string First { get { return Instance.GetString("S15"); } }
        static public string Index { get { return Instance.GetString("S16"); } }
        static public string Information411 { get { return Instance.GetString("S17"); } }
        static public string KiloAbbrFormat { get { return Instance.GetString("S18"); } }
        static public string Last { get { return Instance.GetString("S19"); } }
        static public string LastNameRequired { get { return Instance.GetString("S20"); } }
        static public string MapAll { get { return Instance.GetString("S21"); } }
        static public string MilesAbbrFormat { get { return Instance.GetString("S22"); } }
        static public string NameRequired { get { return Instance.GetString("S23"); } }
        static public string Next20 { get { return Instance.GetString("S24"); } }
        static public string NextPage { get { return Instance.GetString("S25"); } }
        static public string NoPreviousResultsExist { get { return Instance.GetString("S26"); } }
        static public string OxfordReference { get { return Instance.GetString("S27"); } }
        static public string PhoneNumberRequired { get { return Instance.GetString("S28"); } }
        static public string Previous { get { return Instance.GetString("S29"); } }
        static public string Previous20 { get { return Instance.GetString("S30"); } }
        static public string PreviousPage { get { return Instance.GetString("S31"); } }
        static public string PreviousResults { get { return Instance.GetString("S32"); } }
        static public string Pronounce { get { return Instance.GetString("S33"); } }
        static public string PronunciationGuide { get { return Instance.GetString("S34"); } }
        static public string Recommended { get { return Instance.GetString("S35"); } }
        static public string ResultsFor { get { return Instance.GetString("S36"); } }
        static public string ReverseAddress { get { return Instance.GetString("S37"); } }
        static public string ReversePhone { get { return Instance.GetString("S38"); } }
        /// <summary>
        /// The three sample-entry texts are separate keys, S39 to S41.
        /// </summary>
        static public string SampleEntries1 { get { return Instance.GetString("S39"); } }
        static public string SampleEntries2 { get { return Instance.GetString("S40"); } }
        static public string SampleEntries3 { get { return Instance.GetString("S41"); } }
        static public string StateRequired { get { return Instance.GetString("S42"); } }
        static public string Thesaurus { get { return Instance.GetString("S43"); } }
        static public string WhitePages411 { get { return Instance.GetString("S44"); } }
        static public string YellowPages { get { return Instance.GetString("S45"); } }
        static public string YellowPages411 { get { return Instance.GetString("S46"); } }
    }
}
