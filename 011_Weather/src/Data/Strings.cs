/*
 * Serves the Weather module's localized text through static properties backed by one lazily
 * created instance. Nothing is built until a property is first read. That first read runs the
 * private constructor, which fills the inherited assembly and resource-manager fields. Every later
 * read then reuses the same instance and fields.
 */
using System.Reflection;

namespace Weather.Data
{
    /// <summary>
    /// Static front over the "StringResources.Weather.Resource" table in the StringResources
    /// assembly; every property looks up one key through GetString on one shared instance.
    /// </summary>
    public class Strings : RalleNix.Data.BaseStrings
    {
        /// <summary>
        /// Stays null until the first property read creates the instance.
        /// </summary>
        static private Strings _Instance;

        /// <summary>
        /// Every static property goes through this getter, so the constructor runs on first use
        /// rather than when the class loads.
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

        /// <summary>
        /// Private, so only Instance creates it. Each field is set only while it is null, and a
        /// value already present is kept.
        /// </summary>
        private Strings()
        {
            // The assembly is loaded first because the ResourceManager below is built from it.
            if (_resourceAssembly == null)
            {
                _resourceAssembly = Assembly.Load("StringResources");
            }
            if (_resourceManager == null)
            {
                // The base name must match the embedded resource table's full name inside
                // StringResources, or lookups through this manager find nothing.
                _resourceManager = new System.Resources.ResourceManager("StringResources.Weather.Resource", _resourceAssembly);
            }
        }

        /// <summary>
        /// Properties hold no cached text, so each read calls GetString again with its fixed key,
        /// S1 through S28 in declaration order.
        /// </summary>
        static public string Current { get { return Instance.GetString("S1"); } }
        static public string SpecialMessage { get { return Instance.GetString("S2"); } }
        static public string TempFormat { get { return Instance.GetString("S3"); } }
        static public string HighTempFormat { get { return Instance.GetString("S4"); } }
        static public string LowTempFormat { get { return Instance.GetString("S5"); } }
        static public string HumidityFormat { get { return Instance.GetString("S6"); } }
        static public string ComfortFormat { get { return Instance.GetString("S7"); } }
        static public string DewPointFormat { get { return Instance.GetString("S8"); } }
        static public string WindFormat { get { return Instance.GetString("S9"); } }
        static public string UVIndexFormat { get { return Instance.GetString("S10"); } }
        static public string PrecipFormat { get { return Instance.GetString("S11"); } }
        static public string VisibilityFormat { get { return Instance.GetString("S12"); } }
        static public string PressureFormat { get { return Instance.GetString("S13"); } }
        static public string SeaFormat { get { return Instance.GetString("S14"); } }
        static public string SurfFormat { get { return Instance.GetString("S15"); } }
        static public string WaveHeightFormat { get { return Instance.GetString("S16"); } }
        static public string MeanWaveFormat { get { return Instance.GetString("S17"); } }
        static public string WindWaveFormat { get { return Instance.GetString("S18"); } }
        static public string PeakWaveFormat { get { return Instance.GetString("S19"); } }
        static public string IssuedFormat { get { return Instance.GetString("S20"); } }
        static public string ExpiresFormat { get { return Instance.GetString("S21"); } }
        static public string ExpressWeather { get { return Instance.GetString("S22"); } }
        static public string Marine { get { return Instance.GetString("S23"); } }
        static public string Radar { get { return Instance.GetString("S24"); } }
        static public string UpdateNowMsg { get { return Instance.GetString("S25"); } }
        static public string PleaseUpdate { get { return Instance.GetString("S26"); } }
        static public string UpdateFormat { get { return Instance.GetString("S27"); } }
        static public string SkiReportFormat { get { return Instance.GetString("S28"); } }
    }
}
