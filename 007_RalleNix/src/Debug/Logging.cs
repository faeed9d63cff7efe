/*
 * Appends timestamped lines to a local logs.txt, opening the file on the first Log call and
 * keeping it open until Close. One static lock serializes every write and the close. Each line
 * holds the wall-clock time and the milliseconds since the previous entry.
 */
using System;
using System.IO;
using System.Diagnostics;
using RalleNix.Miscellaneous;

namespace RalleNix.Debug
{
	public class Logging
	{
		protected static TextWriter writer = null;
		protected static Object csLock = new object();
		protected static int LastTickCount = Environment.TickCount;

		public static void Log(string msg)
		{
			lock (csLock)
			{
				if (writer == null)
				{
					// If the file cannot be opened, the message is dropped and the next call tries
					// again.
					try
					{
						string fileName = Utility.MakeLocalFilename("logs.txt");
						writer = new StreamWriter(fileName, true);
					}
					catch 
					{
					}
				}
				if (writer != null)
				{
					DateTime time = DateTime.Now;
					int tc = Environment.TickCount;
					writer.WriteLine("{0,2:00}:{1,2:00}:{2,2:00}, {3,5:00000} \t{4}", time.Hour, time.Minute, time.Second, tc-LastTickCount, msg);     
					LastTickCount = tc;
					writer.Flush();
				}
			}
		}
		public static void Close()
		{
			lock (csLock)
			{
				if (writer != null)
				{
					writer.Flush();
					writer.Close();
					writer = null;
				}
			}
		}
	}
}
