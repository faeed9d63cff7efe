/*
 * Supplies the Sports channel's localized text. Each static property asks one lazily created
 * instance for a fixed key, and that instance looks the key up through a ResourceManager bound to
 * the table StringResources.Sports.Resource in the assembly loaded by the name StringResources.
 * The first read of any property creates the instance, so callers such as MainForm just read
 * Strings.Story or Strings.ExpressSports with no setup call. Each property maps to its own key.
 */
using RalleNix.Data;
using System.Reflection;
using System.Resources;

namespace Sports.Data
{
	/// <summary>
	/// Strings for the Sports channel: every property reads one key of the table
	/// "StringResources.Sports.Resource" in the StringResources assembly.
	/// </summary>
	public class Strings:BaseStrings
	{
		/// <summary>
		/// Holds the only instance; it stays null until the first property read.
		/// </summary>
		private static Strings _Instance;
		/// <summary>
		/// Every property getter goes through here. The first read of any string builds the
		/// instance, and later reads reuse it, so the constructor's assembly load and manager
		/// creation happen once per instance.
		/// </summary>
		private static Strings Instance
		{
			get
			{
				// Creates on first use only; from then on the same object is returned.
				if(_Instance==null)_Instance=new Strings();
				return _Instance;
			}
		}
		/// <summary>
		/// Private, so the instance that Instance creates is the only one. The resource assembly
		/// and manager are not declared in this class; they come from BaseStrings, and GetString
		/// reads through them.
		/// </summary>
		private Strings()
		{
			// Loads by simple assembly name. Assembly.Load throws when the assembly cannot be
			// found, and since this runs inside Instance, that exception surfaces from whichever
			// property is read first.
			if(_resourceAssembly==null)_resourceAssembly=Assembly.Load("StringResources");
			// Must follow the assembly load, because the manager reads the base name
			// StringResources.Sports.Resource from that assembly. Each null check lets a value
			// that is already set stand rather than be replaced.
			if(_resourceManager==null)_resourceManager=new ResourceManager("StringResources.Sports.Resource",_resourceAssembly );
		}

		/// <summary>
		/// Each key is the literal string in its getter, running S1 to S146 with no gaps or
		/// repeats, one per property. Renaming a property keeps its text, and moving a line changes
		/// nothing. A new string would take S147. MainForm passes this one to the title bar setup
		/// as the channel title.
		/// </summary>
		public static string ExpressSports { get {return Instance.GetString("S1");} }
		/// <summary>
		/// Used as the text of MainForm's Sports Settings menu item, which is enabled only in the
		/// entry and league views.
		/// </summary>
		public static string SportsSettings { get {return Instance.GetString("S2");} }
		/// <summary>
		/// Shown as the banner's status line when SportsSettings.DateLastUpdated is still
		/// DateTime.MinValue, meaning no update has been recorded.
		/// </summary>
		public static string PleaseUpdate { get {return Instance.GetString("S3");} }
		/// <summary>
		/// MainForm passes this to String.Format with the last update time as the only argument.
		/// The resource text may therefore use {0} but no higher index; {1} would make
		/// String.Format throw FormatException.
		/// </summary>
		public static string UpdateFormat { get {return Instance.GetString("S4");} }
		public static string Scoreboard { get {return Instance.GetString("S5");} }
		/// <summary>
		/// The title MainForm gives the SPORTSNEWS story list, stored in its CategoryItem.
		/// </summary>
		public static string SportsNews { get {return Instance.GetString("S6");} }
		public static string AutoRacing { get {return Instance.GetString("S7");} }
		/// <summary>
		/// The title of the AUTORACINGNEWS story list in MainForm.
		/// </summary>
		public static string AutoRacingNews { get {return Instance.GetString("S8");} }
		/// <summary>
		/// The title of the NASCARINSIDER story list, the one MainForm fills from ProxyUCL rather
		/// than ProxyAP.
		/// </summary>
		public static string NASCARInsider { get {return Instance.GetString("S9");} }
		public static string NASCARNextelCup { get {return Instance.GetString("S10");} }
		public static string FormulaOne { get {return Instance.GetString("S11");} }
		public static string FootballNFL { get {return Instance.GetString("S12");} }
		public static string BaseballMLB { get {return Instance.GetString("S13");} }
		public static string BasketballNBA { get {return Instance.GetString("S14");} }
		public static string HockeyNHL { get {return Instance.GetString("S15");} }
		public static string GolfPGA { get {return Instance.GetString("S16");} }
		public static string FootballNCAA { get {return Instance.GetString("S17");} }
		public static string BasketballNCAAM { get {return Instance.GetString("S18");} }
		public static string BasketballNCAAW { get {return Instance.GetString("S19");} }
		public static string Category { get {return Instance.GetString("S20");} }
		public static string Team { get {return Instance.GetString("S21");} }
		public static string Conference { get {return Instance.GetString("S22");} }
		public static string Conf { get {return Instance.GetString("S23");} }
		public static string Schedule { get {return Instance.GetString("S24");} }
		public static string WeeklyGames { get {return Instance.GetString("S25");} }
		public static string Standings { get {return Instance.GetString("S26");} }
		public static string Polls { get {return Instance.GetString("S27");} }
		/// <summary>
		/// Label of the command bar button shown in the game details view; pressing it turns
		/// GameView to the game story.
		/// </summary>
		public static string Story { get {return Instance.GetString("S28");} }
		/// <summary>
		/// Label of the button shown in the game story view; pressing it turns GameView back to the
		/// box score.
		/// </summary>
		public static string Details { get {return Instance.GetString("S29");} }
		public static string at { get {return Instance.GetString("S30");} }
		public static string Total { get {return Instance.GetString("S31");} }
		public static string Totals { get {return Instance.GetString("S32");} }
		public static string NoStoryAvailable { get {return Instance.GetString("S33");} }
		public static string TeamStatistics { get {return Instance.GetString("S34");} }
		/// <summary>
		/// Named as a format string; any placeholders it holds must match the arguments of whatever
		/// String.Format call uses it.
		/// </summary>
		public static string PlayerStatsFormat { get {return Instance.GetString("S35");} }
		public static string Player { get {return Instance.GetString("S36");} }
		public static string Top { get {return Instance.GetString("S37");} }
		public static string Bottom { get {return Instance.GetString("S38");} }
		public static string Middle { get {return Instance.GetString("S39");} }
		public static string FirstPeriod { get {return Instance.GetString("S40");} }
		public static string SecondPeriod { get {return Instance.GetString("S41");} }
		public static string ThirdPeriod { get {return Instance.GetString("S42");} }
		public static string Overtime { get {return Instance.GetString("S43");} }
		public static string Shootout { get {return Instance.GetString("S44");} }
		public static string FirstHalf { get {return Instance.GetString("S45");} }
		public static string SecondHalf { get {return Instance.GetString("S46");} }
		public static string FirstQuarter { get {return Instance.GetString("S47");} }
		public static string SecondQuarter { get {return Instance.GetString("S48");} }
		public static string ThirdQuarter { get {return Instance.GetString("S49");} }
		public static string FourthQuarter { get {return Instance.GetString("S50");} }
		public static string Batter { get {return Instance.GetString("S51");} }
		public static string Pitchers { get {return Instance.GetString("S52");} }
		public static string FieldGoals { get {return Instance.GetString("S53");} }
		public static string FreeThrows { get {return Instance.GetString("S54");} }
		public static string ThreePTFGs { get {return Instance.GetString("S55");} }
		public static string OffRebounds { get {return Instance.GetString("S56");} }
		public static string TotRebounds { get {return Instance.GetString("S57");} }
		public static string Rebounds { get {return Instance.GetString("S58");} }
		public static string Assists { get {return Instance.GetString("S59");} }
		public static string Fouls { get {return Instance.GetString("S60");} }
		public static string Steals { get {return Instance.GetString("S61");} }
		public static string Turnovers { get {return Instance.GetString("S62");} }
		public static string REB { get {return Instance.GetString("S63");} }
		public static string AST { get {return Instance.GetString("S64");} }
		public static string PTS { get {return Instance.GetString("S65");} }
		public static string FirstDowns { get {return Instance.GetString("S66");} }
		public static string Passing { get {return Instance.GetString("S67");} }
		public static string Rushing { get {return Instance.GetString("S68");} }
		public static string Receiving { get {return Instance.GetString("S69");} }
		public static string Penalty { get {return Instance.GetString("S70");} }
		public static string DownEff3 { get {return Instance.GetString("S71");} }
		public static string DownEff4 { get {return Instance.GetString("S72");} }
		public static string TotalYards { get {return Instance.GetString("S73");} }
		public static string Plays { get {return Instance.GetString("S74");} }
		public static string AvgGain { get {return Instance.GetString("S75");} }
		public static string YardsRushing { get {return Instance.GetString("S76");} }
		public static string Rushes { get {return Instance.GetString("S77");} }
		public static string AvgRush { get {return Instance.GetString("S78");} }
		public static string YardsPassing { get {return Instance.GetString("S79");} }
		public static string CompAtt { get {return Instance.GetString("S80");} }
		public static string AvgPass { get {return Instance.GetString("S81");} }
		public static string SacksYdsLost { get {return Instance.GetString("S82");} }
		public static string Int { get {return Instance.GetString("S83");} }
		public static string PuntsAvg { get {return Instance.GetString("S84");} }
		public static string PuntsYds { get {return Instance.GetString("S85");} }
		public static string ReturnYards { get {return Instance.GetString("S86");} }
		public static string PuntReturns { get {return Instance.GetString("S87");} }
		public static string KickoffRtrnYds { get {return Instance.GetString("S88");} }
		public static string IntRtrnYds { get {return Instance.GetString("S89");} }
		public static string PenaltiesYdsLost { get {return Instance.GetString("S90");} }
		public static string PenaltiesYds { get {return Instance.GetString("S91");} }
		public static string FumblesLost { get {return Instance.GetString("S92");} }
		public static string Att { get {return Instance.GetString("S93");} }
		public static string Yds { get {return Instance.GetString("S94");} }
		public static string Avg { get {return Instance.GetString("S95");} }
		public static string FumL { get {return Instance.GetString("S96");} }
		public static string Cmp { get {return Instance.GetString("S97");} }
		public static string FL { get {return Instance.GetString("S98");} }
		public static string Rec { get {return Instance.GetString("S99");} }
		public static string Punting { get {return Instance.GetString("S100");} }
		public static string No { get {return Instance.GetString("S101");} }
		public static string I20 { get {return Instance.GetString("S102");} }
		public static string KickReturns { get {return Instance.GetString("S103");} }
		public static string Shots { get {return Instance.GetString("S104");} }
		public static string PowerPlays { get {return Instance.GetString("S105");} }
		public static string Penalties { get {return Instance.GetString("S106");} }
		public static string Goals { get {return Instance.GetString("S107");} }
		public static string Goaltenders { get {return Instance.GetString("S108");} }
		public static string Saves { get {return Instance.GetString("S109");} }
		public static string Date { get {return Instance.GetString("S110");} }
		public static string Race { get {return Instance.GetString("S111");} }
		public static string Driver { get {return Instance.GetString("S112");} }
		public static string Start { get {return Instance.GetString("S113");} }
		public static string Money { get {return Instance.GetString("S114");} }
		public static string Led { get {return Instance.GetString("S115");} }
		public static string Laps { get {return Instance.GetString("S116");} }
		public static string Lap { get {return Instance.GetString("S117");} }
		public static string InProgress { get {return Instance.GetString("S118");} }
		/// <summary>
		/// Named as a format string; as with UpdateFormat, the resource text must not reference
		/// more arguments than its caller supplies.
		/// </summary>
		public static string ScheduleFormat { get {return Instance.GetString("S119");} }
		public static string Rank { get {return Instance.GetString("S120");} }
		public static string PreviousRank { get {return Instance.GetString("S121");} }
		public static string Points { get {return Instance.GetString("S122");} }
		public static string PointsBack { get {return Instance.GetString("S123");} }
		public static string Winnings { get {return Instance.GetString("S124");} }
		public static string Starts { get {return Instance.GetString("S125");} }
		public static string Wins { get {return Instance.GetString("S126");} }
		public static string Poles { get {return Instance.GetString("S127");} }
		public static string Top5 { get {return Instance.GetString("S128");} }
		public static string Top10 { get {return Instance.GetString("S129");} }
		public static string Top15 { get {return Instance.GetString("S130");} }
		public static string Top20 { get {return Instance.GetString("S131");} }
		public static string DidNotFinish { get {return Instance.GetString("S132");} }
		public static string LapsLed { get {return Instance.GetString("S133");} }
		public static string LapsCompleted { get {return Instance.GetString("S134");} }
		public static string Bonus { get {return Instance.GetString("S135");} }
		public static string PointsPenalized { get {return Instance.GetString("S136");} }
		public static string Select { get {return Instance.GetString("S137");} }
		public static string SelectConference { get {return Instance.GetString("S138");} }
		public static string ManageConferences { get {return Instance.GetString("S139");} }
		public static string ManageTeams { get {return Instance.GetString("S140");} }
		public static string DisplayFollowingCategories { get {return Instance.GetString("S141");} }
		public static string UpdateStandingsFor { get {return Instance.GetString("S142");} }
		public static string UpdateFullSchedulesFor { get {return Instance.GetString("S143");} }
		public static string ConferenceStandingsAllTeams { get {return Instance.GetString("S144");} }
		public static string DivisionStandingsFor { get {return Instance.GetString("S145");} }
		public static string ConferenceStandingsFor { get {return Instance.GetString("S146");} }
	}
}
