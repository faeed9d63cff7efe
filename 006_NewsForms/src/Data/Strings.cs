/*
 * Serves the news screens' localized strings from the "StringResources.News.Resource" table. The
 * first property read creates one private instance, whose constructor loads the StringResources
 * assembly and a ResourceManager into fields inherited from BaseStrings. Every later read reuses
 * that instance. Each static property passes one fixed key to GetString.
 */
using System.Reflection;

namespace News.Data
{
    /// <summary>
    /// Static front over the "StringResources.News.Resource" table in the StringResources
    /// assembly; every property looks up one key through GetString on one shared instance.
    /// </summary>
    public class Strings : RalleNix.Data.BaseStrings
    {
        static private Strings _Instance;

        /// <summary>
        /// Built on the first property read; every later read returns the same instance.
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
        /// The constructor is private, so only Instance creates it. The null checks keep an
        /// assembly or resource manager already held in the inherited fields instead of replacing
        /// it.
        /// </summary>
        private Strings()
        {
            if (_resourceAssembly == null)
            {
                _resourceAssembly = Assembly.Load("StringResources");
            }
            if (_resourceManager == null)
            {
                // ResourceManager finds the table by this base name inside the loaded assembly.
                _resourceManager = new System.Resources.ResourceManager("StringResources.News.Resource", _resourceAssembly);
            }
        }

        /// <summary>
        /// Any property can be read first; whichever one is read first triggers the loading.
        /// </summary>
        static public string ExpressNews { get { return Instance.GetString("S1"); } }
        static public string NewsSettings { get { return Instance.GetString("S2"); } }
        static public string UpdateNowMsg { get { return Instance.GetString("S3"); } }
        static public string PleaseUpdate { get { return Instance.GetString("S4"); } }
        static public string UpdateFormat { get { return Instance.GetString("S5"); } }
        static public string StoriesPerCategory { get { return Instance.GetString("S6"); } }
        static public string FullStoryOrSummary { get { return Instance.GetString("S7"); } }
        static public string General { get { return Instance.GetString("S8"); } }
        static public string Categories { get { return Instance.GetString("S9"); } }
        static public string NewsSettingsStatic1 { get { return Instance.GetString("S10"); } }
        static public string NewsSettingsStatic2 { get { return Instance.GetString("S11"); } }
        static public string ThreeStories { get { return Instance.GetString("S12"); } }
        static public string FiveStories { get { return Instance.GetString("S13"); } }
        static public string TenStories { get { return Instance.GetString("S14"); } }
        static public string Summary { get { return Instance.GetString("S15"); } }
    }
}
