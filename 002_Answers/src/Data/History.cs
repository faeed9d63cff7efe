/*
 * Keeps a list of looked-up words, newest first and capped by screen layout, and saves it to a
 * cache file named from "noad_history". The list is static and shared. The single instance from
 * Instance exists so that CacheFileTool can call Serialize and Deserialize on it, and it loads the
 * cache on first access. The static helpers read and change the list directly, so they see only
 * what has been loaded by then.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace Answers.Data
{
	public class History : ISerializable
	{
		#region Methods

		#region Generic Wrappers
		public static History Instance
		{
			get
			{
				if (History._Instance == null)
				{
					History._Instance = new History();
					History._Instance.LoadFromCache();
				}

				return History._Instance;
			}
		}

		/// <summary>
		/// Matches on the NOAD entry's ID only and returns the first match, or null if none
		/// matches.
		/// </summary>
		public static HistoryItem FindItem(int id)
		{
			foreach (HistoryItem current in History.Items)
			{
				if (current.NOADWord.ID == id)
				{
					return current;
				}
			}
			return null;
		}

		public static int GetItemCount()
		{
			return History.Items.Count;
		}
		#endregion

		#region FindItem
		/// <summary>
		/// Returns the first item whose NOAD word or original search word equals str, ignoring
		/// case; index 0 is the newest, so the most recent match wins.
		/// </summary>
		public static HistoryItem FindItem(string str)
		{
			foreach (HistoryItem current in History.Items)
			{
				if (current.NOADWord.Word.Equals(str, StringComparison.CurrentCultureIgnoreCase))
				{
					return current;
				}
				if (current.SearchWord.Equals(str, StringComparison.CurrentCultureIgnoreCase))
				{
					return current;
				}
			}
			return null;
		}
		#endregion

		#region CanAddItem
		/// <summary>
		/// Blank or whitespace-only input is rejected. Otherwise only the newest item's NOAD word
		/// is compared, so an older duplicate passes and Add moves it to the front.
		/// </summary>
		public static bool CanAddItem(string str)
		{
			str = str.Trim();

			if (str.Length == 0)
			{
				return false;
			}

			if (History.GetItemCount() == 0)
			{
				return true;
			}
			HistoryItem current = History.Items[0];
			return !str.Equals(current.NOADWord.Word, StringComparison.CurrentCultureIgnoreCase);
		}
		#endregion


		#region GetItemAt
		public static HistoryItem GetItemAt(int ndx) 
		{
			if (ndx < 0 || ndx >= History.Items.Count)
			{
				return null;
			}
			return History.Items[ndx];
		}
		#endregion

		#region Clear
		public static void Clear() 
		{
			History.Items.Clear();
		}
		#endregion

		#region AddItem
		/// <summary>
		/// Example: with a limit of 5 and five items, a new ID is inserted at 0, making six, and
		/// the oldest is dropped. A known ID is removed first, so the count stays at five.
		/// </summary>
		public static void Add(HistoryItem item)
		{
			int limit = 0;
			if (Configuration.SupportsPortLand) // if PORTLAND layout
			{
				limit = 10;
			}
			else
			{
				if (Configuration.SupportsPortraitOrientation) // if portrait layout
				{
					limit = 7;
				}
				else // if SMARTPHONE layout
				{
					limit = 5;
				}
			}

			HistoryItem foundItem = History.FindItem(item.NOADWord.ID);
			if (foundItem != null)
			{
				History.Items.Remove(foundItem);
			}
			History.Items.Insert(0, item);
			if (History.Items.Count > limit)
			{
				History.Items.RemoveAt(History.Items.Count - 1);
			}
		}
		#endregion


		#region LoadFromCache
		public bool LoadFromCache()
		{
			CacheFileTool cft = new CacheFileTool(CacheFileTool.CalcCacheFileName("noad_history"));
			return cft.Load(this);
		}
		#endregion

		#region SaveToCache
		public bool SaveToCache()
		{
			CacheFileTool cft = new CacheFileTool(CacheFileTool.CalcCacheFileName("noad_history"));
			return cft.Save(this);
		}
		#endregion



		#region Serialize
		/// <summary>
		/// Writes an Int32 count followed by each item's own data; Deserialize reads them in the
		/// same order, and any exception makes either method return false.
		/// </summary>
		public bool Serialize(BinaryWriter writer)
		{
			try
			{
				// write out the length of the list
				writer.Write(Items.Count);

				// write out each individual object
				foreach (HistoryItem item in Items)
				{
					item.Serialize(writer);
				}
			}
			catch
			{
				return false;
			}
			return true;
		}
		#endregion

		#region Deserialized
		public bool Deserialize(BinaryReader reader, string version)
		{
			try
			{
				// clear the current list
				Items.Clear();
				// load the count
				int count = reader.ReadInt32();
				// load in each item, adding it to the list
				for (int i = 0; i < count; i++)
				{
					HistoryItem item = new HistoryItem();
					item.Deserialize(reader, version);
					Items.Add(item);
				}
			}
			catch
			{
				return false;
			}
			return true;
		}
		#endregion
		#endregion

		#region Fields
		protected static List<HistoryItem> Items = new List<HistoryItem>();
		protected static History _Instance = null;
		#endregion
	}
}
