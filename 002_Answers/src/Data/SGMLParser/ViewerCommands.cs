/*
 * Integer command codes, grouped by range: -1 to 8 are display styles with a DS_ prefix, 10 to 38
 * are layout, colour and numbering commands, 50 to 60 print single punctuation or fixed pieces,
 * and 70 to 74 print named section headings. Values between the groups, such as 9, 23 to 29 and 39
 * to 49, are not assigned. The class holds only constants and an empty constructor.
 */
namespace Answers.Data.SGMLParser
{
#region ViewerCommands
	/// <summary>
	/// Viewer commands.
	/// </summary>
	internal class ViewerCommands
	{
		/// <summary>
		/// DS_IGNORE and DS_STOPIGNORE form a pair of style codes, with -1 lying outside the 0 to 8
		/// range of the other styles.
		/// </summary>
		public const int DS_IGNORE			= -1;
		public const int DS_TALLBOLD		= 0;
		public const int DS_PLAIN			= 1;
		public const int DS_ITALIC			= 2;
		public const int DS_BOLD			= 3;
		public const int DS_BOLDITALIC		= 4;
		public const int DS_HYPERLINK		= 5;
		public const int DS_BOLDUNDERLINE	= 6;
		public const int DS_STOPIGNORE		= 7;
		public const int DS_UNDERLINE		= 8;

		public const int PrintText			= 10;
		public const int NewLine			= 11;
		public const int Headword			= 12;
		public const int DrawLine			= 13;
		public const int NextNumber			= 14;
		public const int DisplayBarSeparator = 15;
		public const int DrawBullet			= 16;
		public const int DrawBullet1		= 17;
		public const int DrawBullet2		= 18;
		public const int SetColorBlack		= 19;
		public const int SetColorBlue		= 20;
		public const int SetColorGreen		= 21;
		public const int SetColorRed		= 22;
		public const int MakeCaps			= 30;
		public const int NoMargin			= 31;

		public const int Pronunciation		= 32;
		public const int EndPronunciation	= 33;

		/// <summary>
		/// IncrementHyperlinkIndex and DecrementHyperlinkIndex are paired codes with adjacent
		/// values, 34 and 35.
		/// </summary>
		public const int IncrementHyperlinkIndex = 34;
		public const int DecrementHyperlinkIndex = 35;
		public const int ResetNumbers = 36;
		public const int ForceNewLine = 37;
		public const int StopCaps = 38;

		public const int PrintSpace			= 50;
		public const int PrintClosingSquareBracket= 51;
		public const int PrintApostrophe	= 52;
		public const int PrintClosingParen	= 53;
		public const int PrintUsage			= 54;
		public const int PrintOpenSquareBracket= 55;
		public const int PrintSlash			= 56;
		public const int PrintDashDerivatives= 57;
		public const int PrintSquareOrigin	= 58;
		public const int PrintDashOrigin	= 59;
		public const int PrintOpeningParen	= 60;

		public const int PrintPhrasalVerbs = 70;
		public const int PrintPhrases = 71;
		public const int PrintTheRightWord = 72;
		public const int PrintUsageNote = 73;
		public const int PrintEasilyConfusedWords = 74;

		/// <summary>
		/// Constructor
		/// </summary>
		public ViewerCommands()
		{
		}
	}
#endregion
}
