using System;
using System.Collections.Generic;
using System.Drawing;

using RalleNix.Miscellaneous;
using Answers.Data.SGMLParser;

namespace Answers.Data
{
	/// <summary>
	/// Reads the SGML of a dictionary or thesaurus entry (entities already decoded by
	/// SGMLParser.DecodeString) into a list of viewer commands, then lays the entry out and draws
	/// it, wrapping words to the width it is given.
	/// The elements: hw headword, pr pronunciation (between bars), ps part of speech (numbering
	/// restarts), sn sense (next number), ss subsense (bullet), df definition, ex example,
	/// lbl label, xr cross reference, b/i/u/bi bold/italic/underline/bold italic, sc small caps,
	/// syn synonyms, core core synonym, dr derivatives, etym origin, phr phrases, phv phrasal
	/// verbs, usage usage note, rw the right word, ecw easily confused words, br line break,
	/// hr rule; unknown elements show their text in the surrounding style.
	/// </summary>
	public class TextRenderingEngine
	{
		#region Nested types
		/// <summary>
		/// One viewer command; PrintText carries the range of the source it prints and the style
		/// in force there.
		/// </summary>
		private class Command
		{
			public int Code;
			public SubString Text;
			public OxfordDefinitionElement Style;

			public Command(int code, SubString text, OxfordDefinitionElement style)
			{
				Code = code;
				Text = text;
				Style = style;
			}
		}
		#endregion

		#region Methods
		#region Constructor
		public TextRenderingEngine()
		{
		}
		#endregion

		/// <summary>
		/// True when the last Load found nothing to show.
		/// </summary>
		public bool IsEmpty
		{
			get { return commands.Count == 0; }
		}

		/// <summary>
		/// Parses an entry. The thesaurus draws its headwords green, the dictionary blue.
		/// </summary>
		public void Load(string sgml, bool isThesaurus)
		{
			source = (sgml == null) ? string.Empty : sgml;
			commands.Clear();

			List<KeyValuePair<string, OxfordDefinitionElement>> stack = new List<KeyValuePair<string, OxfordDefinitionElement>>();
			OxfordDefinitionElement style = new OxfordDefinitionElement();
			style.displayStyle = ViewerCommands.DS_PLAIN;

			// a part of speech after senses starts a new line (not one inside another element)
			bool sensesShown = false;

			int ndx = 0;
			while (ndx < source.Length)
			{
				int tagStart = source.IndexOf('<', ndx);
				int tagEnd = (tagStart < 0) ? -1 : source.IndexOf('>', tagStart);
				if (tagStart < 0 || tagEnd < 0)
				{
					AddText(ndx, source.Length, style);
					break;
				}

				AddText(ndx, tagStart, style);
				ndx = tagEnd + 1;

				string tag = source.Substring(tagStart + 1, tagEnd - tagStart - 1).Trim().ToLower();
				bool closing = tag.StartsWith("/");
				bool empty = tag.EndsWith("/");
				tag = tag.Trim('/', ' ');
				int space = tag.IndexOf(' ');
				if (space >= 0)
					tag = tag.Substring(0, space);

				if (closing)
				{
					// Back to the style in force before the element opened; a stray closing tag
					// changes nothing.
					for (int i = stack.Count - 1; i >= 0; i--)
					{
						if (stack[i].Key == tag)
						{
							style = stack[i].Value;
							stack.RemoveRange(i, stack.Count - i);
							break;
						}
					}
					if (tag == "pr")
						AddCommand(ViewerCommands.DisplayBarSeparator, style);
					continue;
				}

				OxfordDefinitionElement next = Copy(style);
				switch (tag)
				{
					case "hw":
						AddCommand(ViewerCommands.Headword, style);
						sensesShown = false;
						next.displayStyle = ViewerCommands.DS_TALLBOLD;
						next.crTextColor = isThesaurus ? Color.DarkGreen : Color.DarkBlue;
						break;
					case "pr":
						AddCommand(ViewerCommands.DisplayBarSeparator, style);
						next.displayStyle = ViewerCommands.DS_PLAIN;
						next.crTextColor = Color.Black;
						break;
					case "ps":
						if (sensesShown && stack.Count == 0)
							AddCommand(ViewerCommands.NewLine, style);
						AddCommand(ViewerCommands.ResetNumbers, style);
						next.displayStyle = ViewerCommands.DS_ITALIC;
						next.crTextColor = Color.Black;
						break;
					case "sn":
						AddCommand(ViewerCommands.NewLine, style);
						AddCommand(ViewerCommands.NextNumber, style);
						sensesShown = true;
						break;
					case "ss":
						AddCommand(ViewerCommands.NewLine, style);
						AddCommand(ViewerCommands.DrawBullet, style);
						break;
					case "df":
					case "syn":
						next.displayStyle = ViewerCommands.DS_PLAIN;
						break;
					case "ex":
					case "lbl":
					case "i":
						next.displayStyle = ViewerCommands.DS_ITALIC;
						break;
					case "xr":
						next.displayStyle = ViewerCommands.DS_HYPERLINK;
						next.crTextColor = Color.Blue;
						break;
					case "b":
					case "core":
						next.displayStyle = ViewerCommands.DS_BOLD;
						break;
					case "bi":
						next.displayStyle = ViewerCommands.DS_BOLDITALIC;
						break;
					case "u":
						next.displayStyle = ViewerCommands.DS_UNDERLINE;
						break;
					case "sc":
						next.smallCaps = true;
						break;
					case "dr":
						AddCommand(ViewerCommands.NewLine, style);
						AddCommand(ViewerCommands.PrintDashDerivatives, style);
						next.displayStyle = ViewerCommands.DS_BOLD;
						break;
					case "etym":
						AddCommand(ViewerCommands.NewLine, style);
						AddCommand(ViewerCommands.PrintSquareOrigin, style);
						next.displayStyle = ViewerCommands.DS_PLAIN;
						break;
					case "phr":
						AddCommand(ViewerCommands.NewLine, style);
						AddCommand(ViewerCommands.PrintPhrases, style);
						break;
					case "phv":
						AddCommand(ViewerCommands.NewLine, style);
						AddCommand(ViewerCommands.PrintPhrasalVerbs, style);
						break;
					case "usage":
						AddCommand(ViewerCommands.NewLine, style);
						AddCommand(ViewerCommands.PrintUsageNote, style);
						break;
					case "rw":
						AddCommand(ViewerCommands.NewLine, style);
						AddCommand(ViewerCommands.PrintTheRightWord, style);
						break;
					case "ecw":
						AddCommand(ViewerCommands.NewLine, style);
						AddCommand(ViewerCommands.PrintEasilyConfusedWords, style);
						break;
					case "br":
						AddCommand(ViewerCommands.ForceNewLine, style);
						empty = true;
						break;
					case "hr":
						AddCommand(ViewerCommands.DrawLine, style);
						empty = true;
						break;
				}

				if (!empty)
				{
					stack.Add(new KeyValuePair<string, OxfordDefinitionElement>(tag, style));
					style = next;
				}
			}
		}

		/// <summary>
		/// Lays the entry out in rc (its Top may be above the visible area when scrolled) and,
		/// when draw is true, draws it. Returns the height the entry takes.
		/// </summary>
		public int Render(Graphics g, Rectangle rc, bool draw)
		{
			int x = rc.Left;
			int y = rc.Top;
			int lineHeight = Constants.FontNormalHeight;
			int number = 0;

			foreach (Command cmd in commands)
			{
				switch (cmd.Code)
				{
					case ViewerCommands.PrintText:
						PrintWords(g, rc, source.Substring(cmd.Text.ndxStart, cmd.Text.Width), cmd.Style, cmd.Style.smallCaps, draw, ref x, ref y, ref lineHeight);
						break;
					case ViewerCommands.Headword:
					case ViewerCommands.NewLine:
						if (x > rc.Left)
							NewLine(rc, ref x, ref y, ref lineHeight);
						break;
					case ViewerCommands.ForceNewLine:
						NewLine(rc, ref x, ref y, ref lineHeight);
						break;
					case ViewerCommands.DrawLine:
						if (x > rc.Left)
							NewLine(rc, ref x, ref y, ref lineHeight);
						if (draw)
							g.DrawLine(Constants.SeparatorLinePen, rc.Left, y + 2, rc.Right, y + 2);
						y += 5;
						break;
					case ViewerCommands.ResetNumbers:
						number = 0;
						break;
					case ViewerCommands.NextNumber:
						number++;
						PrintWords(g, rc, number.ToString() + " ", Bold(cmd.Style), false, draw, ref x, ref y, ref lineHeight);
						break;
					case ViewerCommands.DrawBullet:
						PrintWords(g, rc, "\u2022 ", cmd.Style, false, draw, ref x, ref y, ref lineHeight);
						break;
					case ViewerCommands.DisplayBarSeparator:
						PrintWords(g, rc, "|", cmd.Style, false, draw, ref x, ref y, ref lineHeight);
						break;
					default:
						string label = Label(cmd.Code);
						if (label.Length > 0)
							PrintWords(g, rc, label + " ", Bold(cmd.Style), false, draw, ref x, ref y, ref lineHeight);
						break;
				}
			}

			if (x > rc.Left)
				y += lineHeight;

			return y - rc.Top;
		}

		#region Private helpers
		private void AddText(int start, int end, OxfordDefinitionElement style)
		{
			if (end > start)
				commands.Add(new Command(ViewerCommands.PrintText, new SubString(start, end), style));
		}

		private void AddCommand(int code, OxfordDefinitionElement style)
		{
			commands.Add(new Command(code, new SubString(), style));
		}

		private static OxfordDefinitionElement Copy(OxfordDefinitionElement style)
		{
			OxfordDefinitionElement copy = new OxfordDefinitionElement();
			copy.smallCaps = style.smallCaps;
			copy.crTextColor = style.crTextColor;
			copy.displayStyle = style.displayStyle;
			return copy;
		}

		private static OxfordDefinitionElement Bold(OxfordDefinitionElement style)
		{
			OxfordDefinitionElement bold = Copy(style);
			bold.displayStyle = ViewerCommands.DS_BOLD;
			bold.crTextColor = Color.Black;
			return bold;
		}

		/// <summary>
		/// The fixed text of the label and section commands.
		/// </summary>
		private static string Label(int code)
		{
			switch (code)
			{
				case ViewerCommands.PrintSpace: return " ";
				case ViewerCommands.PrintClosingSquareBracket: return "]";
				case ViewerCommands.PrintApostrophe: return "'";
				case ViewerCommands.PrintClosingParen: return ")";
				case ViewerCommands.PrintUsage: return "USAGE";
				case ViewerCommands.PrintOpenSquareBracket: return "[";
				case ViewerCommands.PrintSlash: return "/";
				case ViewerCommands.PrintDashDerivatives: return "\u2014 DERIVATIVES";
				case ViewerCommands.PrintSquareOrigin: return "\u25A0 ORIGIN";
				case ViewerCommands.PrintDashOrigin: return "\u2014 ORIGIN";
				case ViewerCommands.PrintOpeningParen: return "(";
				case ViewerCommands.PrintPhrasalVerbs: return "PHRASAL VERBS";
				case ViewerCommands.PrintPhrases: return "PHRASES";
				case ViewerCommands.PrintTheRightWord: return "THE RIGHT WORD";
				case ViewerCommands.PrintUsageNote: return "USAGE";
				case ViewerCommands.PrintEasilyConfusedWords: return "EASILY CONFUSED WORDS";
			}
			return string.Empty;
		}

		private static Font FontOf(OxfordDefinitionElement style, bool caps)
		{
			if (caps)
				return Constants.FontSmall;

			switch (style.displayStyle)
			{
				case ViewerCommands.DS_TALLBOLD: return Constants.FontTallBold;
				case ViewerCommands.DS_ITALIC: return Constants.FontItalic;
				case ViewerCommands.DS_BOLD: return Constants.FontBold;
				case ViewerCommands.DS_BOLDITALIC: return Constants.FontBoldItalic;
				case ViewerCommands.DS_HYPERLINK: return Constants.FontNormalUnderline;
				case ViewerCommands.DS_BOLDUNDERLINE: return Constants.FontBoldUnderline;
				case ViewerCommands.DS_UNDERLINE: return Constants.FontNormalUnderline;
			}
			return Constants.FontNormal;
		}

		private static void NewLine(Rectangle rc, ref int x, ref int y, ref int lineHeight)
		{
			x = rc.Left;
			y += lineHeight;
			lineHeight = Constants.FontNormalHeight;
		}

		/// <summary>
		/// Prints text word by word, starting a new line where the next word would pass the right
		/// edge; a word wider than the whole line is printed on a line of its own.
		/// </summary>
		private static void PrintWords(Graphics g, Rectangle rc, string text, OxfordDefinitionElement style, bool caps,
			bool draw, ref int x, ref int y, ref int lineHeight)
		{
			if (caps)
				text = text.ToUpper();
			text = text.Replace('\r', ' ').Replace('\n', ' ').Replace('\t', ' ');

			Font font = FontOf(style, caps);
			int height = (int)Math.Ceiling(g.MeasureString("Xg", font).Height);
			int spaceWidth = Math.Max(2, (int)(g.MeasureString("X X", font).Width - g.MeasureString("XX", font).Width));

			using (SolidBrush brush = new SolidBrush(style.crTextColor))
			{
				int ndx = 0;
				while (ndx < text.Length)
				{
					if (text[ndx] == ' ')
					{
						if (x > rc.Left)
							x += spaceWidth;
						ndx++;
						continue;
					}

					int end = text.IndexOf(' ', ndx);
					if (end < 0)
						end = text.Length;
					string word = text.Substring(ndx, end - ndx);
					ndx = end;

					int width = (int)Math.Ceiling(g.MeasureString(word, font, int.MaxValue, StringFormat.GenericTypographic).Width);
					if (x > rc.Left && x + width > rc.Right)
						NewLine(rc, ref x, ref y, ref lineHeight);

					if (height > lineHeight)
						lineHeight = height;

					if (draw)
						g.DrawString(word, font, brush, x, y, StringFormat.GenericTypographic);
					x += width;
				}
			}
		}
		#endregion
		#endregion

		#region Fields
		private string source = string.Empty;
		private List<Command> commands = new List<Command>();
		#endregion
	}
}
