/*
 * Loads images from a .resources file beside the executing assembly into a Hashtable keyed by
 * resource name. CalcResourceFileName picks the file variant that matches the layout flags in
 * Configuration. LoadImages then copies every entry of that file into ImageDictionary.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Resources;

namespace RalleNix.Miscellaneous
{
	/// <summary>
	/// Summary description for ImageManager.
	/// </summary>
	public class ImageManager
	{
		public Hashtable		ImageDictionary			= new Hashtable();
	
		public ImageManager()
		{
		}

		public void LoadImages(string file)
		{
			
			IResourceReader reader;
			
			string fileToLoad = CalcResourceFileName(file);

			// An empty name means no variant exists, so nothing is loaded and no error is raised.
			if (fileToLoad != string.Empty)
			{
				reader = new ResourceReader(fileToLoad);
								
				if (reader != null)
				{
					IDictionaryEnumerator dictEnumerator =  reader.GetEnumerator();
						
					while (dictEnumerator.MoveNext())
					{
						// Hashtable.Add throws on a key already present, so loading two files with
						// shared names, or one file twice, fails partway.
						ImageDictionary.Add(dictEnumerator.Key, dictEnumerator.Value);
					}
            
					reader.Close();
					reader.Dispose();
				}
			}

		}


		/// <summary>
		/// Suffixes are tried in fixed order: _PortLand, _176x180, _240x320 and _320x240, each only
		/// when its flag is set, then _240x240 unconditionally. With only portrait supported,
		/// "icons" yields dir\icons_240x320.resources if present, else dir\icons_240x240.resources,
		/// else an empty string.
		/// </summary>
		public string CalcResourceFileName(string file)
		{
			string		configImgDir			= "";
						
			configImgDir							= Path.GetDirectoryName(Assembly.GetExecutingAssembly().
														ManifestModule.FullyQualifiedName);

			// Ensures the file name can be appended directly to the directory.
			if (!configImgDir.EndsWith(@"\"))
				configImgDir += @"\";
		string path = configImgDir;

			if (Configuration.SupportsPortLand)
			{
				path = configImgDir + file + "_PortLand.resources";
				if (File.Exists(path))
					return path;
			}

			if (Configuration.SupportsSmartphoneOrientation)
			{
				path = configImgDir + file + "_176x180.resources";
				if (File.Exists(path))
					return path;
			}
			
			if (Configuration.SupportsPortraitOrientation)
			{
				path = configImgDir + file + "_240x320.resources";
				if (File.Exists(path))
					return path;
			}
			
			if (Configuration.SupportsLandscapeOrientation)
			{
				path = configImgDir + file + "_320x240.resources";
				if (File.Exists(path))
						return path;
			}

			path	= configImgDir + file + "_240x240.resources";

			if (File.Exists(path))
				return path;

			return string.Empty;
		}

	}
}
