namespace RalleNix.Handler_Support
{
	/// <summary>
	/// One entry of a PopupMenuHandler menu: the text it draws (ToString) and the id of the
	/// command it stands for.
	/// </summary>
	public class PopupItem
	{
		public string Text = string.Empty;
		public int ID = -1;

		public PopupItem(string text, int id)
		{
			Text = text;
			ID = id;
		}

		public override string ToString()
		{
			return Text;
		}
	}
}
