/*
 * Saves and loads ISerializable objects in a binary file whose content starts with
 * Constants.CurrentVersion, which Load reads back with ReadString and passes to Deserialize. The
 * Writer and Reader fields hold a stream only for the length of one Save or Load call. The static
 * helpers build file and folder paths under the folder of the executing assembly, in the prefs,
 * cache or catalog subfolders.
 */
namespace RalleNix.Miscellaneous
{
	using RalleNix.Interfaces;
	using System;
	using System.IO;
	using System.Reflection;
	using RalleNix.Data;

	public class CacheFileTool 
	{
		public string FileName = string.Empty;

		protected BinaryWriter Writer;
		protected BinaryReader Reader; 

		public CacheFileTool(string fileName) 
		{
			FileName = fileName;
		}

		public bool Save(ISerializable obj) 
		{
			// OpenWriter swallows errors and returns null, so Save returns false when the file
			// cannot be created. FileMode.Create truncates any existing file.
			Writer = OpenWriter();
			if (Writer == null)
				return false;
			Writer.Write(Constants.CurrentVersion);
			bool ret = obj.Serialize(Writer);
			Writer.Flush();
			Writer.Close();
			return ret;
		}

		public bool Load(ISerializable obj) 
		{
			Reader = OpenReader();
			if (Reader == null)
				return false;
			bool ret = false;
			try 
			{
				// The version string must be read first, matching the order of writes in Save. Any
				// exception, including a truncated file, makes Load return false.
				string version = Reader.ReadString();
				ret = obj.Deserialize(Reader, version);
			} 
			catch 
			{
				ret = false;
			}
			// Reached after both success and a caught failure, so the file is closed in either
			// case.
			Reader.Close();
			return ret;
		}

		protected BinaryReader OpenReader() 
		{
			BinaryReader ret = null;
			try 
			{
				ret = new BinaryReader(File.OpenRead(FileName));
			} 
			catch 
			{
			}
			return ret;
		}
		
		protected BinaryWriter OpenWriter() 
		{
			BinaryWriter ret = null;
			try 
			{
				// FileShare.Read lets other readers open the file while it is being written.
				ret = new BinaryWriter(File.Open(FileName, FileMode.Create, FileAccess.Write, FileShare.Read));
			} 
			catch 
			{
			}
			return ret;
		}

		#region Static methods
		public static string CalcPreferencesFileName(string channelName)
		{
			string dir = string.Empty;
			dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().ManifestModule.FullyQualifiedName);
			// The backslash check keeps the path well formed, e.g. "\Program Files\App" becomes
			// "\Program Files\App\prefs\name.prefs".
			if (!dir.EndsWith(@"\"))
				dir += @"\";
			dir += @"prefs\";
			if (!Directory.Exists(dir))
				Directory.CreateDirectory(dir);
			dir = dir + channelName + ".prefs";
			return dir;
		}

		/// <summary>
		/// Unlike CalcPreferencesFileName, this does not create the folder.
		/// </summary>
		public static string GetPreferencesFolder()
		{
			string dir = string.Empty;
			dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().ManifestModule.FullyQualifiedName);
			if (!dir.EndsWith(@"\"))
				dir += @"\";
			dir += @"prefs\";
			return dir;
		}
		
		public static string CalcCacheFileName(string channelName)
		{
			string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().ManifestModule.FullyQualifiedName);
			if (!dir.EndsWith(@"\"))
				dir += @"\";
			dir += @"cache\";
			if (!Directory.Exists(dir))
				Directory.CreateDirectory(dir);
			dir = dir + channelName + ".data";
			// When the plugin is set to use the storage card, the path is rewritten, e.g.
			// "\Program Files\App\cache\news.data" becomes "\Storage Card\App\cache\news.data".
			// The cache folder under the original path has already been created by then. A path
			// without "Program Files" is left unchanged.
			RegisteredPlugin plugin = ExpressSettings.Instance.GetPlugin(channelName);
			if (plugin != null && plugin.CacheLoc == RegisteredPlugin.CacheLocationEnum.StorageCard)
			{
				dir = dir.Replace("Program Files","Storage Card");
				if (!Directory.Exists(Path.GetDirectoryName(dir)))
					Directory.CreateDirectory(Path.GetDirectoryName(dir));
			}
			return dir;
		}

		/// <summary>
		/// Returns the base cache folder with no storage card substitution and no folder creation.
		/// </summary>
		public static string GetCacheFileFolder()
		{
			string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().ManifestModule.FullyQualifiedName);
			if (!dir.EndsWith(@"\"))
				dir += @"\";
			dir += @"cache\";
			return dir;
		}

		public static string CalcCatalogFileName(string channelName)
		{
			string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().ManifestModule.FullyQualifiedName);
			if (!dir.EndsWith(@"\"))
				dir += @"\";
			dir += @"catalog\";
			if (!Directory.Exists(dir))
				Directory.CreateDirectory(dir);
			// Catalog files share the .data extension with cache files and are told apart only by
			// their folder.
			dir = dir + channelName + ".data";
			return dir;
		}
		
		public static string GetCatalogFolder()
		{
			string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().ManifestModule.FullyQualifiedName);
			if (!dir.EndsWith(@"\"))
				dir += @"\";
			dir += @"catalog\";
			return dir;
		}
		#endregion
	}
}
