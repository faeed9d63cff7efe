/*
 * Draws one page of the static Pages table at a time. Each page shows its heading on the left and
 * "page/total" on the right, then a separator line, then each symbol in bold blue with its example
 * in a column a quarter of the width in. The page index is the only state: MoveFirst, MovePrevious
 * and MoveNext change it and repaint. MoveLeft and MoveRight return false at the first or last
 * page, so the caller can move focus elsewhere. Up, down, Action and keys are not handled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using RalleNix.Miscellaneous;
using RalleNix.Interfaces;

namespace Answers.Controls
{
	/// <summary>
	/// The key to the symbols of the dictionary's pronunciations, one page at a time; left and
	/// right (and the Previous / Next commands of the main form) turn the pages.
	/// </summary>
	public class PronunciationGuideControl : System.Windows.Forms.UserControl, ISupportTabbing
	{
		#region Guide pages
		/// <summary>
		/// Each page: its heading, then symbol / example pairs.
		/// </summary>
		private static readonly string[][] Pages = new string[][]
		{
			new string[] { "Vowels",
				"a", "hat", "\u0101", "day", "\u00E4", "car, lot", "e", "let", "\u0113", "see",
				"i", "fit", "\u012B", "by, guy" },
			new string[] { "Vowels and diphthongs",
				"\u014D", "go", "\u00F4", "law, for", "oi", "toy", "o\u035Do", "good", "o\u035Eo", "goo",
				"ou", "out", "\u0259", "ago, up", "\u0259r", "fur" },
			new string[] { "Consonants",
				"CH", "church", "NG", "sing", "SH", "shut", "TH", "thin", "T\u035FH", "then",
				"ZH", "vision", "KH", "loch" },
			new string[] { "Stress",
				"\u02C8", "primary stress: \u02C8nevər", "\u02CC", "secondary stress: \u02CCinfər\u02C8m\u0101SH\u0259n",
				"|  |", "a pronunciation is printed between bars" },
		};
		#endregion

		#region Fields
		/// <summary>
		/// Kept within 0 to Pages.Length - 1, because each method that changes it checks the bound
		/// first.
		/// </summary>
		private int page = 0;
		#endregion

		#region Constructor
		public PronunciationGuideControl()
		{
			this.BackColor = Color.White;
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.DoubleBuffer, true);
		}
		#endregion

		#region Paging
		public void MoveFirst()
		{
			page = 0;
			Invalidate();
		}

		public bool CanMovePrev()
		{
			return page > 0;
		}

		public void MovePrevious()
		{
			if (CanMovePrev())
			{
				page--;
				Invalidate();
			}
		}

		public bool CanMoveNext()
		{
			// With the four pages, the last index is 3, so this is true on pages 0, 1 and 2.
			return page < Pages.Length - 1;
		}

		public void MoveNext()
		{
			if (CanMoveNext())
			{
				page++;
				Invalidate();
			}
		}
		#endregion

		#region Drawing
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.FillRectangle(Constants.WhiteBrush, ClientRectangle);

			string[] current = Pages[page];
			int y = 4;

			g.DrawString(current[0], Constants.FontBold, Constants.BlackBrush, 4, y);
			// Page index 0 shows "1/4".
			string pageText = string.Format("{0}/{1}", page + 1, Pages.Length);
			SizeF pageSize = g.MeasureString(pageText, Constants.FontNormal);
			// The number is right-aligned by measuring it and placing it 4 pixels in from the
			// right edge.
			g.DrawString(pageText, Constants.FontNormal, Constants.BlackBrush, ClientSize.Width - pageSize.Width - 4, y);
			y += Constants.FontBoldHeight + 2;
			g.DrawLine(Constants.SeparatorLinePen, 0, y, ClientSize.Width, y);
			y += 4;

			// The symbol column is a quarter of the width; the example starts after it, and 12
			// pixels (8 left, 4 right) are taken for the margins.
			int symbolWidth = ClientSize.Width / 4;
			// Index 0 is the heading, so pairs start at 1. The i + 1 bound drops a last symbol
			// that has no example; 15 entries give 7 pairs, with i going from 1 to 13.
			for (int i = 1; i + 1 < current.Length; i += 2)
			{
				g.DrawString(current[i], Constants.FontBold, Constants.BlueBrush, 8, y);
				// The example's rectangle is two normal lines tall, so a long example can wrap
				// once.
				g.DrawString(current[i + 1], Constants.FontNormal, Constants.BlackBrush,
					new RectangleF(8 + symbolWidth, y, ClientSize.Width - symbolWidth - 12, Constants.FontNormalHeight * 2));
				y += Constants.FontBoldHeight + 4;
			}
		}
		#endregion

		#region ISupportTabbing Members
		public bool MoveDown()
		{
			return false;
		}

		public bool MoveUp()
		{
			return false;
		}

		public bool MoveLeft(bool bRocker)
		{
			// Returning false at the first page, without changing anything, lets the caller handle
			// the key.
			if (!CanMovePrev())
				return false;
			MovePrevious();
			return true;
		}

		public bool MoveRight(bool bRocker)
		{
			if (!CanMoveNext())
				return false;
			MoveNext();
			return true;
		}

		public bool Action()
		{
			return false;
		}

		public bool SetFocus()
		{
			return true;
		}

		public bool LoseFocus()
		{
			return true;
		}

		public bool HandleKey(KeyEventArgs e)
		{
			return false;
		}
		#endregion
	}
}
