/*
 * Supplies the money module's localized text as static properties, each read by a fixed key from a
 * resource set. A lazily created single instance loads the "StringResources" assembly and a
 * ResourceManager for its "StringResources.Money.Resource" set the first time any property is
 * read. Every property then passes its key to the inherited GetString, so callers never touch the
 * resource manager directly.
 */
using RalleNix.Data;
using System.Reflection;
using System.Resources;

namespace Money.Data
{
	/// <summary>
	/// Strings for Money Module
	/// </summary>
	public class Strings:BaseStrings
	{
		/// <summary>
		/// Holds the single instance; it stays null until the first property read goes through
		/// Instance.
		/// </summary>
		private static Strings _Instance;
		private static Strings Instance
		{
			get
			{
				// Creation is deferred to the first access, so the resource assembly is not loaded
				// until some text is actually needed.
				if(_Instance==null)_Instance=new Strings();
				return _Instance;
			}
		}
		/// <summary>
		/// Private, so Instance is the only way to create one. Each resource field is assigned only
		/// while it is still null, so a value already set is kept rather than replaced.
		/// </summary>
		private Strings()
		{
			// Loads the assembly by name; if it cannot be found, Assembly.Load throws and no text
			// is available.
			if(_resourceAssembly==null)_resourceAssembly=Assembly.Load("StringResources");
			// The base name selects the money module's resource set inside that assembly.
			if(_resourceManager==null)_resourceManager=new ResourceManager("StringResources.Money.Resource",_resourceAssembly );
		}

		/// <summary>
		/// Each getter performs a fresh key lookup on every read; no text is cached in this class.
		/// </summary>
		public static string PortfolioTracking { get {return Instance.GetString("S1");} }
		public static string MarketNews { get {return Instance.GetString("S2");} }
		public static string BusinessFinancialNews { get {return Instance.GetString("S3");} }
		public static string ScottBurnsColumns { get {return Instance.GetString("S4");} }
		public static string UpdateToSeeMajorIndices { get {return Instance.GetString("S5");} }
		public static string TwentyMinDelay { get {return Instance.GetString("S6");} }
		public static string EditSymbol { get {return Instance.GetString("S7");} }
		public static string NewSymbol { get {return Instance.GetString("S8");} }
		public static string Symbol { get {return Instance.GetString("S9");} }
		public static string SymbolCannotBeEmpty { get {return Instance.GetString("S10");} }
		public static string SymbolAlreadySelected { get {return Instance.GetString("S11");} }
		public static string StocksSettings { get {return Instance.GetString("S12");} }
		public static string AutoUpdatePortfolioTracking { get {return Instance.GetString("S13");} }
		/// <summary>
		/// The keys are not a continuous run: this one reads "S15", the next "S16", then "S18". The
		/// key written in each getter is what counts, not the order of the properties.
		/// </summary>
		public static string ExpressStocks { get {return Instance.GetString("S15");} }
		public static string UpdateNowFormat { get {return Instance.GetString("S16");} }
		public static string ExpressPortfolio { get {return Instance.GetString("S18");} }
		public static string AddAnother { get {return Instance.GetString("S19");} }
		public static string Hot { get {return Instance.GetString("S20");} }
		public static string News { get {return Instance.GetString("S21");} }
		public static string BusinessNews { get {return Instance.GetString("S22");} }
		public static string ScottBurnsNews { get {return Instance.GetString("S23");} }
		public static string CompanyNews { get {return Instance.GetString("S24");} }
		public static string Confirm { get {return Instance.GetString("S25");} }
		public static string RemoveFormat { get {return Instance.GetString("S26");} }
		public static string NoStoriesExist { get {return Instance.GetString("S27");} }
		public static string NoRecentNews { get {return Instance.GetString("S28");} }
		public static string HotStocksNotDownloaded { get {return Instance.GetString("S29");} }
		public static string HotStocks { get {return Instance.GetString("S30");} }
		public static string UpdateToGetLastest { get {return Instance.GetString("S31");} }
		public static string UpdateFormat { get {return Instance.GetString("S32");} }
		public static string DeleteSymbol { get {return Instance.GetString("S33");} }
		public static string AddSymbol { get {return Instance.GetString("S34");} }
	}
}
