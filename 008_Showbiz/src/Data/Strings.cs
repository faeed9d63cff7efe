/*
 * Localized text for the Showbiz screens. The first property read creates the single Strings
 * instance. Its constructor loads the StringResources assembly and a ResourceManager only where
 * the inherited fields are still null. Each property ties its name to a fixed key, so renaming a
 * property keeps its text, while changing a key changes which text it returns.
 */
using System.Reflection;

namespace Showbiz.Data
{
    /// <summary>
    /// Static front over the "StringResources.Showbiz.Resource" table in the StringResources
    /// assembly; every property looks up one key through GetString on one shared instance.
    /// </summary>
    public class Strings : RalleNix.Data.BaseStrings
    {
        /// <summary>
        /// Null until the first property is read.
        /// </summary>
        static private Strings _Instance;

        /// <summary>
        /// Creates the instance on first use and returns that same one afterwards; nothing else in
        /// this class calls the private constructor.
        /// </summary>
        static private Strings Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new Strings();
                }
                return _Instance;
            }
        }

        private Strings()
        {
            // Assembly.Load throws if the StringResources assembly can't be found, so the first
            // string read would fail with that exception.
            if (_resourceAssembly == null)
            {
                _resourceAssembly = Assembly.Load("StringResources");
            }
            // The base name must match the embedded resource name in that assembly;
            // ResourceManager reads the resources only when a string is first asked for.
            if (_resourceManager == null)
            {
                _resourceManager = new System.Resources.ResourceManager("StringResources.Showbiz.Resource", _resourceAssembly);
            }
        }

        /// <summary>
        /// The keys run from S1 to S37 in declaration order, and each one names an entry of the
        /// resource table.
        /// </summary>
        static public string ExpressEntertain { get { return Instance.GetString("S1"); } }
        static public string EntertainSettings { get { return Instance.GetString("S2"); } }
        static public string MovieShowtimesReviews { get { return Instance.GetString("S3"); } }
        static public string TVGuide { get { return Instance.GetString("S4"); } }
        static public string Astrology { get { return Instance.GetString("S5"); } }
        static public string DearAbby { get { return Instance.GetString("S6"); } }
        static public string WeirdNews { get { return Instance.GetString("S7"); } }
        static public string NewsOfTheWeird { get { return Instance.GetString("S8"); } }
        static public string TVNews { get { return Instance.GetString("S9"); } }
        static public string MusicNews { get { return Instance.GetString("S10"); } }
        static public string FilmNews { get { return Instance.GetString("S11"); } }
        static public string Horoscopes { get { return Instance.GetString("S12"); } }
        static public string Birthdays { get { return Instance.GetString("S13"); } }
        static public string MyTheaters { get { return Instance.GetString("S14"); } }
        static public string MovieSearch { get { return Instance.GetString("S15"); } }
        static public string TheaterSearch { get { return Instance.GetString("S16"); } }
        static public string Movie { get { return Instance.GetString("S17"); } }
        static public string Theater { get { return Instance.GetString("S18"); } }
        static public string AllMovies { get { return Instance.GetString("S19"); } }
        static public string ByName { get { return Instance.GetString("S20"); } }
        static public string ByLocation { get { return Instance.GetString("S21"); } }
        static public string or { get { return Instance.GetString("S22"); } }
        static public string PostalCodeRequired { get { return Instance.GetString("S23"); } }
        static public string CityStateOrPostalRequired { get { return Instance.GetString("S24"); } }
        static public string MovieLineFormat { get { return Instance.GetString("S25"); } }
        static public string BuyTickets { get { return Instance.GetString("S26"); } }
        static public string RunningTime { get { return Instance.GetString("S27"); } }
        static public string Rating { get { return Instance.GetString("S28"); } }
        static public string Advisory { get { return Instance.GetString("S29"); } }
        static public string Cast { get { return Instance.GetString("S30"); } }
        static public string Director { get { return Instance.GetString("S31"); } }
        static public string Writer { get { return Instance.GetString("S32"); } }
        static public string Producer { get { return Instance.GetString("S33"); } }
        static public string Distributor { get { return Instance.GetString("S34"); } }
        static public string ReleaseDate { get { return Instance.GetString("S35"); } }
        static public string Stars { get { return Instance.GetString("S36"); } }
        static public string Review { get { return Instance.GetString("S37"); } }
    }
}
