/*
 * Keeps up to five images in a static cache shared by the whole process and keyed by string. When
 * the cache is full, adding a new key evicts the earliest-added one, because lookups do not change
 * the order.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

namespace RalleNix.Miscellaneous
{
	public class ImageCache
	{
		private static int cacheSize = 5;
		private static Dictionary<string, Image> cache = new Dictionary<string, Image>();
		private static List<string> keys = new List<string>(); 

		public static void Empty()
		{
			cache.Clear();
			keys.Clear();
		}

		public static Image GetImage(string key)
		{
			if(cache.ContainsKey(key))
			{
				return cache[key];
			}

			return null;
		}

		/// <summary>
		/// Null images and keys already present are ignored, so an existing entry is never
		/// replaced. With A through E cached, adding F removes A and leaves B through F.
		/// </summary>
		public static void AddImage(string key, Image img)
		{
			if(img == null)
				return;

			if(cache.ContainsKey(key))
				return;

			if(keys.Count < cacheSize)
			{
				cache[key] = img;
				keys.Add(key);
				return;
			}

			string nextKeyToRemove = keys[0];
			cache.Remove(nextKeyToRemove);
			keys.Remove(nextKeyToRemove);

			cache[key] = img;
			keys.Add(key);
		}
	}
}
