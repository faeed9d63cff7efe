/*
 * Holds static lookup state shared by all users: the entered search word, the index entries listed
 * before and after it, and three definition entries.
 */
using System;
using System.Collections.Generic;

namespace Answers.Data
{
	public class DictionarySettings
	{
		#region Methods
		#region Constructor
		public DictionarySettings()
		{
		}
		#endregion
		#endregion

		#region Fields
		public static List<DictionaryIndexEntry> ItemsBefore = new List<DictionaryIndexEntry>();
		public static List<DictionaryIndexEntry> ItemsAfter = new List<DictionaryIndexEntry>();
		public static string SearchWord = String.Empty;
		/// <summary>
		/// Each entry starts with ID -1 and empty strings, which stands for an entry that has not
		/// been filled yet.
		/// </summary>
		public static DictionaryDefinitionEntry ClosestWord = new DictionaryDefinitionEntry(-1, String.Empty, String.Empty);
		public static DictionaryDefinitionEntry NOADWord = new DictionaryDefinitionEntry(-1, String.Empty, String.Empty);
		public static DictionaryDefinitionEntry AWTWord = new DictionaryDefinitionEntry(-1, String.Empty, String.Empty);
		#endregion
	}
}
