/*
 * Exposes the Maps strings as static properties, each fetched by a short key through one lazily
 * made instance. The first property read creates that instance. Its constructor loads the
 * "StringResources" assembly and builds a ResourceManager over the Maps table, unless the
 * inherited fields are already set. The lookup itself happens in the inherited GetString, on every
 * property read. Each property is tied to its key only by the pairs written below, so changing a
 * key changes which text the property returns.
 */
using System.Reflection;

namespace Maps.Data {
    /// <summary>
    /// Static front over the "StringResources.Maps.Resource" table in the StringResources
    /// assembly, for MapRouteForm and MapsRouteViewControl.
    /// </summary>
    public class Strings : RalleNix.Data.BaseStrings {
        static private Strings _Instance;

        /// <summary>
        /// Built on the first property read, not when the type loads, and kept from then on.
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
        /// Private, so only Instance creates it. If Assembly.Load cannot find the assembly it
        /// throws, and the exception surfaces from the first property read.
        /// </summary>
        private Strings()
        {
            // An assembly or manager that is already set is kept as it is.
            if (_resourceAssembly == null)
            {
                _resourceAssembly = Assembly.Load("StringResources");
            }
            if (_resourceManager == null)
            {
                // The manager resolves each key against the current UI culture, falling back to
                // the neutral resources.
                _resourceManager = new System.Resources.ResourceManager("StringResources.Maps.Resource", _resourceAssembly);
            }
        }

        /// <summary>
        /// Nothing is cached here, so each read goes through the ResourceManager again.
        /// </summary>
        static public string AddressBookElipsis { get { return Instance.GetString("S1"); } }
        static public string Clear { get { return Instance.GetString("S2"); } }
        static public string Dest { get { return Instance.GetString("S3"); } }
        static public string Destination { get { return Instance.GetString("S4"); } }
        static public string Directions { get { return Instance.GetString("S5"); } }
        static public string DirectionsBodyFormat { get { return Instance.GetString("S6"); } }
        static public string DirectionsSubjectFormat { get { return Instance.GetString("S7"); } }
        static public string East { get { return Instance.GetString("S8"); } }
        static public string ErrorMsg { get { return Instance.GetString("S9"); } }
        static public string ExpressMaps { get { return Instance.GetString("S10"); } }
        static public string FullScreen { get { return Instance.GetString("S11"); } }
        static public string Location { get { return Instance.GetString("S12"); } }
        static public string MapDestination { get { return Instance.GetString("S13"); } }
        static public string MapOrigin { get { return Instance.GetString("S14"); } }
        static public string Mapping { get { return Instance.GetString("S15"); } }
        static public string MappingBodyFormat { get { return Instance.GetString("S16"); } }
        static public string MappingSubjectFormat { get { return Instance.GetString("S17"); } }
        static public string MapsRouteFormat1_EN { get { return Instance.GetString("S18"); } }
        static public string MapsRouteFormat1_M { get { return Instance.GetString("S19"); } }
        static public string MapsRouteFormat2_EN { get { return Instance.GetString("S20"); } }
        static public string MapsRouteFormat2_M { get { return Instance.GetString("S21"); } }
        static public string MapsRouteFormat3_EN { get { return Instance.GetString("S22"); } }
        static public string MapsRouteFormat3_M { get { return Instance.GetString("S23"); } }
        static public string Move { get { return Instance.GetString("S24"); } }
        static public string North { get { return Instance.GetString("S25"); } }
        static public string Origin { get { return Instance.GetString("S26"); } }
        static public string Route { get { return Instance.GetString("S27"); } }
        static public string SampleStatic1 { get { return Instance.GetString("S28"); } }
        static public string SampleStatic2 { get { return Instance.GetString("S29"); } }
        static public string SampleStatic3 { get { return Instance.GetString("S30"); } }
        static public string SampleStatic4 { get { return Instance.GetString("S31"); } }
        static public string SampleStatic5 { get { return Instance.GetString("S32"); } }
        static public string SearchElipsis { get { return Instance.GetString("S33"); } }
        static public string SelectContact { get { return Instance.GetString("S34"); } }
        static public string South { get { return Instance.GetString("S35"); } }
        static public string West { get { return Instance.GetString("S36"); } }
        static public string ZoomIn { get { return Instance.GetString("S37"); } }
        static public string ZoomInPlus { get { return Instance.GetString("S38"); } }
        static public string ZoomOut { get { return Instance.GetString("S39"); } }
        static public string ZoomOutMinus { get { return Instance.GetString("S40"); } }
    }
}
