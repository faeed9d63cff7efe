using System;
using System.Drawing;
using System.Windows.Forms;

using RalleNix.Miscellaneous;
using RalleNix.Interfaces;
using Answers.Data;

namespace Answers.Controls
{
	/// <summary>
	/// Shows one dictionary or thesaurus entry, drawn by a DefinitionRenderingEngine; up and down
	/// scroll it by a line and report false at either end so focus can move on.
	/// </summary>
	public class DictionaryDefinitionControl : System.Windows.Forms.UserControl, ISupportTabbing
	{
		#region Fields
		private DefinitionRenderingEngine engine = new DefinitionRenderingEngine();
		private int scrollY = 0;
		private int contentHeight = 0;
		#endregion

		#region Constructor
		public DictionaryDefinitionControl()
		{
			this.BackColor = Color.White;
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw, true);
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Shows the entry's SGML from the top; an empty entry shows the no-results message.
		/// </summary>
		public void SetDefinition(string sgml, bool isThesaurus)
		{
			engine.Load(sgml, isThesaurus);
			scrollY = 0;
			contentHeight = 0;
			Invalidate();
		}
		#endregion

		#region Drawing
		private Rectangle TextRect
		{
			get { return new Rectangle(4, 2 - scrollY, Math.Max(1, ClientSize.Width - 8), ClientSize.Height); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.FillRectangle(Constants.WhiteBrush, ClientRectangle);

			if (engine.IsEmpty)
			{
				StringFormat fmt = new StringFormat();
				fmt.Alignment = StringAlignment.Center;
				g.DrawString(RalleNix.Data.SharedStrings.Message8, Constants.FontBold, Constants.BlackBrush,
					new RectangleF(4, 8, ClientSize.Width - 8, ClientSize.Height - 8), fmt);
				return;
			}

			// the height of the entry, for scrolling, is known from its last drawing
			contentHeight = engine.Render(g, TextRect, true) + 4;
		}
		#endregion

		#region ISupportTabbing Members
		public bool MoveDown()
		{
			if (scrollY + ClientSize.Height >= contentHeight)
				return false;

			scrollY = Math.Min(scrollY + Constants.FontNormalHeight * 2, contentHeight - ClientSize.Height);
			Invalidate();
			return true;
		}

		public bool MoveUp()
		{
			if (scrollY <= 0)
				return false;

			scrollY = Math.Max(0, scrollY - Constants.FontNormalHeight * 2);
			Invalidate();
			return true;
		}

		public bool MoveLeft(bool bRocker)
		{
			return false;
		}

		public bool MoveRight(bool bRocker)
		{
			return false;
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
