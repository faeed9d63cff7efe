/*
 * Keeps the last string and integer values of data-entry fields between runs, keyed by control
 * name plus field index, and stores them in a cache file named from "controlscache". The single
 * instance loads that file on first access. AddControl binds each live field to its entry and
 * fills empty fields from stored values. UpdateControl copies edits back into the entry, and
 * RefreshControls pushes stored values out to bound fields. Saving writes a bound field's current
 * values where one exists, so edits reach disk only after SaveCache runs.
 */
using System;
using System.IO;
using System.Collections.Generic;

using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Controls.DataEntry
{
	internal class ControlCache : ISerializable
	{
		/// <summary>
		/// Created on first read and filled from the cache file before it is returned, so callers
		/// see the loaded entries.
		/// </summary>
		public static ControlCache Instance
		{
			get
			{
				if(_SingleInstance == null)
				{
					_SingleInstance = new ControlCache();
					_SingleInstance.LoadCache();
				}
				return _SingleInstance;
			}
		}
		protected static ControlCache _SingleInstance;

		protected class ControlItem
		{
			public string Name = String.Empty;
			public string StrValue = string.Empty;
			public int IntValue = -1;
			public RenderedField field = null;
		}

		/// <summary>
		/// Keys have the form name_index, e.g. "Address" with field index 3 gives "Address_3".
		/// </summary>
		protected Dictionary<string, ControlItem> Controls = new Dictionary<string, ControlItem>();

		public ControlCache()
		{
		}

		protected void LoadCache()
		{
			CacheFileTool cacheFile = new CacheFileTool(CacheFileTool.CalcCacheFileName("controlscache"));
			cacheFile.Load(this);
		}

		public void SaveCache()
		{
			CacheFileTool cacheFile = new CacheFileTool(CacheFileTool.CalcCacheFileName("controlscache"));
			cacheFile.Save(this);
		}

		/// <summary>
		/// For an existing entry the field is overwritten only when its string is empty, so a value
		/// already on the field wins. Either way the entry is rebound to this field, so later
		/// refreshes and saves use it.
		/// </summary>
		public void AddControl(ref RenderedField field, string RenderedControl_name)
		{
			string name = RenderedControl_name + "_" + field.Index.ToString();
			ControlItem item = null;
			if(this.Controls.ContainsKey(name) == true)
			{
				item = this.Controls[name];

				//to fix crash..
				//if same control is requested mutliple times, item.field need to be 
				//updated to this field.
				if(field.StrFieldValue.Equals(string.Empty))
				{
					field.StrFieldValue = item.StrValue;
					field.IntFieldValue = item.IntValue;
				}

				item.field = field;

				return;
			}

			item = new ControlItem();
			item.StrValue = field.StrFieldValue;
			item.IntValue = field.IntFieldValue;
			item.Name = name;
			item.field = field;
			this.Controls[name] = item;
		}

		/// <summary>
		/// Does nothing for a key that AddControl never created and the cache file did not contain.
		/// </summary>
		public void UpdateControl(ref RenderedField field, string RenderedControl_name)
		{
			string name = RenderedControl_name + "_" + field.Index.ToString();
			if(this.Controls.ContainsKey(name) == true)
			{
				ControlItem item = this.Controls[name];
				item.StrValue = field.StrFieldValue;
				item.IntValue = field.IntFieldValue;
			}
		}
		public void RefreshControls(string RenderedControl_name)
		{
			foreach(ControlItem item in this.Controls.Values)
			{
				// Matches by prefix, so every key beginning with the given text is refreshed.
				// Entries loaded from disk but not yet bound have no field and are skipped.
				if(item.field != null && item.Name.StartsWith(RenderedControl_name) == true)
				{
					item.field.StrFieldValue = item.StrValue;
					item.field.IntFieldValue = item.IntValue;
				}
			}
		}

		#region ISerializable Members

		/// <summary>
		/// Writes a count, then each entry's name, string and 32-bit integer, in the same order
		/// Deserialize reads them back.
		/// </summary>
		public bool Serialize(BinaryWriter writer)
		{
			writer.Write(this.Controls.Count);
			foreach(ControlItem item in this.Controls.Values)
			{
				writer.Write(item.Name);
				if(item.field != null)
				{
					writer.Write(item.field.StrFieldValue);
					writer.Write(item.field.IntFieldValue);
				}
				else
				{
					writer.Write(item.StrValue);
					writer.Write(item.IntValue);
				}
			}
			return true;
		}

		public bool Deserialize(BinaryReader reader, string version)
		{
			int count = reader.ReadInt32();
			for(int i=0; i < count; i++)
			{
				ControlItem item = new ControlItem();
				item.Name = reader.ReadString();
				item.StrValue = reader.ReadString();
				item.IntValue = reader.ReadInt32();
				// A loaded entry has no field until AddControl binds one. If a name repeats, the
				// last record wins.
				this.Controls[item.Name] = item;
			}
			return true;
		}

		#endregion
	}

}
