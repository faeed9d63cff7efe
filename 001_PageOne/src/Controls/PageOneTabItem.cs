using System.Drawing;

namespace PageOne.Controls
{
	/// <summary>
	/// One tab of PageOneTabControl: the names of its images, the images once the control has loaded
	/// them, and the vertical span (Start, End) the tab was last drawn at.
	/// </summary>
	public class PageOneTabItem
	{
		public string Text;
		public string SelectedTabName;
		public string UnselectedTabName;
		public string FocusedTabName;

		public Image Selected;
		public Image Unselected;
		public Image Focused;
		public Image FocusedUnsel;

		public int Start;
		public int End;

		public PageOneTabItem(string text, string selImg, string unselImg, string focImg)
		{
			Text = text;
			SelectedTabName = selImg;
			UnselectedTabName = unselImg;
			FocusedTabName = focImg;
		}
	}
}
