using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using RalleNix.Miscellaneous;

namespace RalleNix.Debug
{
	/// <summary>
	/// Profiler is supposed to provide some user feedback on what is going on in real time
	/// </summary>
	public class Profiler
	{
		/// <summary>
		/// When true, every AddItem blocks on a message box before the entry is timestamped.
		/// </summary>
		public static bool DisplayMessages = false;
		/// <summary>
		/// Entries are never removed, so the log keeps growing for the life of the process.
		/// </summary>
		private static List<ProfilerItem> log = new List<ProfilerItem>();

		/// <summary>
		/// Log an item
		/// </summary>
		/// <param name="description"></param>
		public static void AddItem(string description)
		{
			if (DisplayMessages)
				MessageBox.Show(description);

			log.Add(new ProfilerItem(description));
		}

		/// <summary>
		/// Dump the log
		/// </summary>
		public static void DumpLog()
		{
			try
			{
				// The file is rewritten from scratch on each dump, and any failure, including an
				// empty log, is silently swallowed.
				string fn = Utility.MakeLocalFilename("profiler.txt");

				if (File.Exists(fn))
					File.Delete(fn);

				// Each line shows elapsed milliseconds since the first entry and seconds since the
				// previous one.
				int st = log[0].time;
				int lt = st;
				TextWriter tw = File.CreateText(fn);

				foreach (ProfilerItem pi in log)
				{
					tw.WriteLine(pi.ToString(st, lt));
					lt = pi.time;
				}

				tw.Close();
			}

			catch
			{
			}
		}
	}
}
