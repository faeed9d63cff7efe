/*
 * Exposes localized interface text as static properties, each returning the string stored under
 * one fixed resource key. All properties share one lazily created instance. The first property
 * access builds that instance, whose constructor loads the StringResources assembly and creates a
 * ResourceManager over the PageOne resource set, storing both in fields inherited from the base
 * class. Later accesses reuse those fields, and each lookup goes through the base class's
 * GetString.
 */
using System.Reflection;

namespace PageOne.Data {
    public class Strings : RalleNix.Data.BaseStrings {
        static private Strings _Instance;

        /// <summary>
        /// The first call to any property creates the single instance here, and every later call
        /// returns that same object.
        /// </summary>
        static private Strings Instance {
            get {
                if( _Instance == null ) {
                    _Instance = new Strings();
                }
                return _Instance;
            }
        }

        /// <summary>
        /// Each step runs only while its field is still null, so an assembly or manager already
        /// stored in these inherited fields is kept and not replaced.
        /// </summary>
        private Strings()
        {
            if (_resourceAssembly == null)
            {
                // Assembly.Load throws if no assembly with this name can be found, so the first
                // property access would fail with it.
                _resourceAssembly = Assembly.Load("StringResources");
            }
            if (_resourceManager == null)
            {
                // The base name must match the namespace-qualified name of the resource set
                // embedded in the loaded assembly, or lookups will not find the strings.
                _resourceManager = new System.Resources.ResourceManager("StringResources.PageOne.Resource", _resourceAssembly);
            }
        }
        /// <summary>
        /// The mapping from property to resource key exists only in these lines, so renaming a
        /// property keeps its key, and changing a key changes which text is shown.
        /// </summary>
        static public string Share { get { return Instance.GetString("S1"); } }
        static public string CheckForUpgrades { get { return Instance.GetString("S2"); } }
        static public string Exit { get { return Instance.GetString("S3"); } }
        static public string InboxBANG { get { return Instance.GetString("S4"); } }
        static public string Inbox { get { return Instance.GetString("S5"); } }
        static public string UpgradeSoftware { get { return Instance.GetString("S6"); } }
        static public string UpdateRunning { get { return Instance.GetString("S7"); } }
        static public string ProductNotAvailable { get { return Instance.GetString("S8"); } }
        static public string FakeTitle { get { return Instance.GetString("S9"); } }
        static public string TopStoriesFormat { get { return Instance.GetString("S10"); } }
        static public string UpdateHeadlines { get { return Instance.GetString("S11"); } }
        static public string SelectHere { get { return Instance.GetString("S12"); } }
        static public string RequiredUpgradeMsg { get { return Instance.GetString("S13"); } }
        static public string OptionalUpgradeMsg { get { return Instance.GetString("S14"); } }
        static public string DownladFailedMsg { get { return Instance.GetString("S15"); } }
        static public string DownloadCompleteMsg { get { return Instance.GetString("S16"); } }
        static public string AlertNotAvailable { get { return Instance.GetString("S17"); } }
        static public string ViewProduct { get { return Instance.GetString("S18"); } }
        static public string ViewChannel { get { return Instance.GetString("S19"); } }
        static public string ChannelNotAvailable { get { return Instance.GetString("S20"); } }
        static public string PhoneNumeberMsg { get { return Instance.GetString("S21"); } }
        static public string CannotDeliverSMS { get { return Instance.GetString("S22"); } }
        static public string MessageSentTo { get { return Instance.GetString("S23"); } }
        static public string PhoneNumberLabel { get { return Instance.GetString("S24"); } }
        static public string FromLabel { get { return Instance.GetString("S25"); } }
        static public string ContactsEllipsis { get { return Instance.GetString("S26"); } }
        static public string DataRatesApply { get { return Instance.GetString("S27"); } }
        static public string SelectContact { get { return Instance.GetString("S28"); } }
        static public string NoMessagesAvailable { get { return Instance.GetString("S29"); } }
    }
}
