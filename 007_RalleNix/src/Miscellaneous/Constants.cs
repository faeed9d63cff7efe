/*
 * Holds shared application settings: names, category identifiers, help page names, a date format,
 * and one set of fonts, brushes and pens used by drawing code across the program. Each drawing
 * object is a static created once when the type initializes and shared, so callers draw with them
 * but never dispose them. Static field initializers run in textual order, which is why normalSize
 * and the colours come before the fonts and brushes built from them. The two font-height
 * properties measure on first use and cache the result.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace RalleNix.Miscellaneous
{
    // Some constants that we like to use here and there...
	public class Constants
	{
		// EULA URL
        public const string EULA_URL = "http://express.dranerel.com/eula/eula.html";

		// Application name
		public const string AppName = "Pocket Express";

        // Application name - shorter
        public const string AppNameShort = "Express";

        public static string CurrentVersion = "4.20";
        public static string Ref_Id = "ex_hndmrk";
        
		// Starting Express Home Category
		public const string strHomeNews = "{8783A169-A7C9-426d-8EC6-F189A2026714}";
        /// <summary>
        /// Each Guid is parsed from the string constant above it when the type initializes, which
        /// keeps the string and the Guid in step. A malformed string would make the whole class
        /// fail to initialize.
        /// </summary>
        public static Guid guidHomeNews = new Guid(strHomeNews);

        // Stocks Expres Home Category
        public const string strHomeStocks = "{12FD7EDF-E232-4bd2-A036-72D525B11522}";
        public static Guid guidHomeStocks = new Guid(strHomeStocks);

        // Weather Express Home Category
        public const string strHomeWeather = "{B3332592-A7F3-41cc-991C-753AF8247882}";
        public static Guid guidHomeWeather = new Guid(strHomeWeather);

		/// <summary>
		/// The base from which application-defined Windows message numbers start.
		/// </summary>
		public const int WM_USER = 0x400;

        public static string SN = "2";

        public static int DisplayPremiumInfo = 0;
        public static int SupportTestFlag = 0;
        public static int AutoUpdateStagger = 30;

        #region Style information
        /// <summary>
        /// ShadingBrush, InactiveShadingBrush, SeparatorLinePen and ShadingPen copy these colour
        /// values when the type initializes, so reassigning a colour later does not change them.
        /// </summary>
        public static Color ColorInactiveShading = Color.LightGray;
        public static Color ColorShading = Color.Khaki;
        public static Color ColorSeparatorLine = Color.LightGray;
        public static Color ColorPalmControlFocus = Color.FromArgb(42, 105, 205);
        #endregion

        #region Font information
        // Font variables
        static protected float normalSize = 8.0f;

        // Font variables
        public static Font FontSmall = new Font("Arial",
            6.5f,
            FontStyle.Regular);
        /// <summary>
        /// Sizes derive from normalSize, which is 8 points. FontTallBold adds 4 to that, giving 12.
        /// </summary>
        public static Font FontBold = new Font("Arial",
            normalSize,
            FontStyle.Bold);
        public static Font FontBoldItalic = new Font("Arial",
            normalSize,
            FontStyle.Bold |
            FontStyle.Italic);
        public static Font FontBoldUnderline = new Font("Arial",
            normalSize,
            FontStyle.Bold | FontStyle.Underline);
        public static Font FontNormal = new Font("Arial",
            normalSize,
            FontStyle.Regular);
        public static Font FontNormalUnderline = new Font("Arial",
            normalSize,
            FontStyle.Underline);
        public static Font FontNormalEdit = new Font("Arial",
            normalSize,
            FontStyle.Regular);
        public static Font FontItalic = new Font("Arial",
            normalSize,
            FontStyle.Italic);
        public static Font FontTallBold = new Font("Arial",
            normalSize + 4,
            FontStyle.Bold);
        #endregion

        #region Color Variables

        public static SolidBrush BlackBrush = new SolidBrush(Color.Black);
        public static SolidBrush WhiteBrush = new SolidBrush(Color.White);
        public static SolidBrush RedBrush = new SolidBrush(Color.Red);
        public static SolidBrush BlueBrush = new SolidBrush(Color.Blue);
        public static SolidBrush GreenBrush = new SolidBrush(Color.DarkGreen);
        public static SolidBrush DkGreenBrush = new SolidBrush(Color.Green);
        public static SolidBrush DkBluBrush = new SolidBrush(Color.DarkBlue);
        public static SolidBrush GrayBrush = new SolidBrush(Color.FromArgb(192, 192, 192));
        /// <summary>
        /// The list handlers fill the selected row with this brush when their control has focus,
        /// and with InactiveShadingBrush when it does not.
        /// </summary>
        public static SolidBrush ShadingBrush = new SolidBrush(Constants.ColorShading);
        public static SolidBrush InactiveShadingBrush = new SolidBrush(Constants.ColorInactiveShading);

        public static Pen SeparatorLinePen = new Pen(Constants.ColorSeparatorLine);
        public static Pen ShadingPen = new Pen(Constants.ColorShading);
        public static Pen BlackPen = new Pen(Color.Black);
        public static Pen WhitePen = new Pen(Color.White);
        public static Pen GrayPen = new Pen(Color.Gray);
        public static Pen DkBluePen = new Pen(Color.DarkBlue);
        #endregion

        /// <summary>
        /// Help page file names, one per feature.
        /// </summary>
        public const string NewsHelp = "news.htm";
        public const string SportsHelp = "sports.htm";
        public const string CatalogHelp = "catalog.htm";
        public const string DearAbbyHelp = "dearabby.htm";
        public const string NewsOfTheWeirdHelp = "newsoftheweird.htm";
        public const string AstrologyHelp = "astrology.htm";
        public const string AnswersHelp = "answers.htm";
        public const string Four11Help = "411.htm";
        public const string MoneyHelp = "money.htm";
        public const string MapsHelp = "maps.htm";
        public const string HollywoodHelp = "hollywood.htm";
        public const string DictionaryHelp = "dictionary.htm";
        public const string TVGuideHelp = "tvguide.htm";
        public const string SnapHelp = "snap.htm";
        public const string PageOneHelp = "pageone.htm";
        public const string WeatherHelp = "weather.htm";
        public const string InboxHelp = "inbox.htm";
        public const string TravelHelp = "travel.htm";

        /// <summary>
        /// A fixed-width pattern with a four-digit year and a 24-hour clock, for exact parsing and
        /// formatting of date-time strings.
        /// </summary>
        public const string DateTimeParseFormat = "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        /// Zero marks a height that has not been measured yet. A measurement that came out as 0
        /// would be redone on every read.
        /// </summary>
        private static int _FontBoldHeight = 0;
        private static int _FontNormalHeight = 0;

        public static int FontBoldHeight
        {
            get
            {
                if (_FontBoldHeight == 0)
                {
                    // No Graphics is passed in, so a temporary control supplies one for measuring.
                    // The Graphics is disposed before the control.
                    using (Control ctrl = new Control())
                    {
                        Graphics g = ctrl.CreateGraphics();
                        // This is the height of a sample with a capital and a descender, truncated
                        // to whole pixels. DefaultListHandler multiplies it by the line count: a
                        // height of 12 with three lines gives 12 * 3 + 8 = 44.
                        _FontBoldHeight = (int)g.MeasureString("Aj", Constants.FontBold).Height;
                        g.Dispose();
                    }
                }

                return _FontBoldHeight;
            }
        }

        public static int FontNormalHeight
        {
            get
            {
                if (_FontNormalHeight == 0)
                {
                    using (Control ctrl = new Control())
                    {
                        Graphics g = ctrl.CreateGraphics();
                        // The same measurement for FontNormal. It sets the height of each stacked
                        // line in multi-line list rows.
                        _FontNormalHeight = (int)g.MeasureString("Aj", Constants.FontNormal).Height;
                        g.Dispose();
                    }
                }

                return _FontNormalHeight;
            }
        }
    }
}
