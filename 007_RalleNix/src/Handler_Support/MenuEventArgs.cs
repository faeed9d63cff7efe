/*
 * Carries a menu item's name and position, defaulting to empty and -1.
 */
using System;

namespace RalleNix.Handler_Support
{
	public class MenuEventArgs 
	{
		public string ItemName = string.Empty;
		public int Index = -1;

		public MenuEventArgs(string itemName, int index)
		{
			ItemName = itemName;
			Index = index;
		}
	}
}
