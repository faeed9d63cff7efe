/*
 * Wraps one sport value so it can act as a scoreboard category. Equality and hashing both follow
 * the sport, so separate instances for the same sport behave as one key in a dictionary or hash
 * set, and GetItemKey returns the instance itself for that purpose. Two switches turn the sport
 * into text: CategoryDesc gives a short code and SportDesc a longer label, which is also the
 * ticker text. GetImage is static and maps a sport to a small icon. Each icon is loaded on first
 * request and then cached in static fields that every instance shares.
 */
using System;
using System.Drawing;

using static RalleNix.Data.SportsConstants;
using RalleNix.Miscellaneous;

namespace RalleNix.Data
{
	public class ScoreboardCategory : Interfaces.ISupportGetTickerText
	{
		#region Static Data
		/// <summary>
		/// Icon cache with one field per picture, filled lazily by GetImage. Null means not loaded
		/// yet, so a load that yields null is simply tried again on the next call.
		/// </summary>
		static Image imgF1 = null;
		static Image imgNASCAR = null;
		static Image imgBASEBALL = null;
		static Image imgHOCKEY = null;
		static Image imgFOOTBALL = null;
		static Image imgBASKETBALL = null;
		static Image imgSOCCER = null;
		static Image imgGOLF = null;
		#endregion	// Static Data

		#region Data
		/// <summary>
		/// Assigned only in the constructor, and Category has no setter, so the hash code stays
		/// stable while an instance is stored in a hash-based collection.
		/// </summary>
		SportsConstants.Sport _Category = SportsConstants.Sport.UNINITIALIZED;
		#endregion	// Data

		#region Lifetime
		public ScoreboardCategory(SportsConstants.Sport sport)
		{
			_Category = sport;
		}
		#endregion	// Lifetime

		#region Properties
		public SportsConstants.Sport Category
		{
			get { return _Category; }
		}
		#endregion	// Properties

		#region overloaded framework functions
		/// <summary>
		/// Hashing follows the sport, as Equals does, so two equal instances
		/// hash alike in a dictionary or hash set.
		/// </summary>
		public override int GetHashCode()
		{
			return _Category.GetHashCode();
		}
		/// <summary>
		/// The "as" cast turns null or any other type into null, so those cases return false.
		/// Otherwise the result is true only when both sports match.
		/// </summary>
		public override bool Equals(object obj)
		{
			bool r = false;
			ScoreboardCategory item = obj as ScoreboardCategory;
			if (item != null && item.Category == this.Category)
				r = true;
			return r;
		}
		#endregion	// overloaded framework functions

		#region GetImage
		/// <summary>
		/// Any sport without a case below, such as UNINITIALIZED, matches nothing in the switch and
		/// gets null back, so callers must allow for a missing image.
		/// </summary>
		public static Image GetImage(SportsConstants.Sport Category)
		{
			Image img = null;

			switch (Category)
			{
				case Sport.FORMULA1:
				{
					if (imgF1 == null)
						imgF1 = RalleNix.Miscellaneous.Utility.LoadImage("ExpressResources.Sports.formula_one_small.png");
					img = imgF1;
					break;
				}

				case Sport.NASCAR:
				{
					if (imgNASCAR == null)
						imgNASCAR = RalleNix.Miscellaneous.Utility.LoadImage("ExpressResources.Sports.nextel_cup_small.png");
					img = imgNASCAR;
					break;
				}

				case Sport.MLB:
				{
					if (imgBASEBALL == null)
						imgBASEBALL = RalleNix.Miscellaneous.Utility.LoadImage("ExpressResources.Sports.baseball_small.png");
					img = imgBASEBALL;
					break;
				}

				// The three basketball sports share one cached picture, so it is loaded once for
				// all of them. The same holds for the two football cases and the two golf cases.
				case Sport.NBA:
				case Sport.NCAAB:
				case Sport.NCAAW:
				{
					if (imgBASKETBALL == null)
						imgBASKETBALL = RalleNix.Miscellaneous.Utility.LoadImage("ExpressResources.Sports.basketball_small.png");
					img = imgBASKETBALL;
					break;
				}

				case Sport.NFL:
				case Sport.NCAAF:
				{
					if (imgFOOTBALL == null)
						imgFOOTBALL = RalleNix.Miscellaneous.Utility.LoadImage("ExpressResources.Sports.football_small.png");
					img = imgFOOTBALL;						
					break;
				}

				case Sport.NHL:
				{
					if (imgHOCKEY == null)
						imgHOCKEY = RalleNix.Miscellaneous.Utility.LoadImage("ExpressResources.Sports.hockey_small.png");
					img = imgHOCKEY;						
					break;
				}

				case Sport.PGA:
				case Sport.LPGA:
				{
					if (imgGOLF == null)
						imgGOLF = RalleNix.Miscellaneous.Utility.LoadImage("ExpressResources.Sports.golf_small.png");
					img = imgGOLF;						
					break;
				}

				case Sport.SOCCER:
				{
					if (imgSOCCER == null)
						imgSOCCER = RalleNix.Miscellaneous.Utility.LoadImage("ExpressResources.Sports.soccer_small.png");
					img = imgSOCCER;						
					break;
				}
			}

			return img;
		}
		#endregion //GetImage

		#region CategoryDesc
		/// <summary>
		/// Short code for the category. SOCCER gives "EPL" rather than a sport name, and any sport
		/// not listed gives an empty string.
		/// </summary>
		public string CategoryDesc
		{
			get 
			{
				switch (_Category)
				{
					case Sport.FORMULA1:
						return "F1";
					case Sport.MLB:
						return "MLB";
					case Sport.NASCAR:
						return "NASCAR";
					case Sport.NBA:
						return "NBA";
					case Sport.NCAAB:
						return "NCAAB";
					case Sport.NCAAF:
						return "NCAAF";
					case Sport.NCAAW:
						return "NCAAW";
					case Sport.NFL:
						return "NFL";
					case Sport.NHL:
						return "NHL";
					case Sport.PGA:
						return "PGA";
					case Sport.LPGA:
						return "LPGA";
					case Sport.SOCCER:
						return "EPL";
					default:
						return string.Empty;
				}
			}
		}
		#endregion CategoryDesc

		#region SportDesc

		/// <summary>
		/// Longer, readable label. Unknown sports give an empty string, so the ticker text is empty
		/// for them too.
		/// </summary>
		public string SportDesc
		{
			get
			{
				switch (_Category)
				{
					case Sport.FORMULA1:
						return "Formula One";
					case Sport.NHL:
						return "Hockey (NHL)";
					case Sport.MLB:
						return "Baseball (MLB)";
					case Sport.NBA:
						return "Basketball (NBA)";
					case Sport.NFL:
						return "Football (NFL)";
					case Sport.NCAAF:
						return "Football (NCAA)";
					case Sport.NCAAB:
						return "Basketball (NCAA Men's)";
					case Sport.NCAAW:
						return "Basketball (NCAA Women's)";
					case Sport.NASCAR:
						return "NASCAR Nextel Cup";
					case Sport.PGA:
						return "Golf (PGA)";
					case Sport.LPGA:
						return "Golf (LPGA)";
					case Sport.SOCCER:
						return "Soccer";
					default:
						return String.Empty;
				}
			}
		}
		#endregion SportDesc


		#region ISupportGetTickerText Members

		public string GetTickerText()
		{
			return this.SportDesc;
		}

		/// <summary>
		/// Because Equals and GetHashCode compare only the sport, two different ScoreboardCategory
		/// objects for NBA still produce keys that count as equal.
		/// </summary>
		public object GetItemKey()
		{
			return this;		// The Category object is the key.
		}

		#endregion
	}
}
