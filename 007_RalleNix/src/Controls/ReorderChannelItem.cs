/*
 * Holds one channel row for reordering: its current position (-1 until set), its title, whether an
 * update checkbox is shown and whether it is ticked.
 */
using RalleNix.Data;
using RalleNix.Miscellaneous;

namespace RalleNix.Controls
{
	public class ReorderChannelItem
	{
		public int CurrentIndex = -1;
		public bool ShowUpdateCheckbox = true;
		public bool Update = true;
		public string ChannelTitle = string.Empty;
		
		public ReorderChannelItem(int currentIndex, bool showUpdateCheckbox, bool update, string channelTitle)
		{
			CurrentIndex = currentIndex;
			ShowUpdateCheckbox = showUpdateCheckbox;
			Update = update;
			ChannelTitle = channelTitle;
		}
	}
}
