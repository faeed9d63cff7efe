using System;
using System.Text;

namespace RalleNix.Debug
{
    /// <summary>
    /// A timed entry in the profiler log.
    /// </summary>
	internal class ProfilerItem
	{
		/// <summary>
		/// The timestamp is taken when the item is created, so a blocking message box in AddItem
		/// comes before it.
		/// </summary>
		public int time = Environment.TickCount;
		public string Description = string.Empty;

		/// <summary>
		/// Constructor
		/// </summary>
		public ProfilerItem(string description)
		{
			Description = description;
		}

		/// <summary>
		/// Convert this instance to string
		/// </summary>
		/// <returns></returns>
		public string ToString(int startTime, int lastTime)
		{
			StringBuilder s = new StringBuilder();
			// diff1 is in milliseconds; diff2 is in seconds, e.g. a 1500 ms gap prints as 1.5.
			int diff1 = this.time - startTime;
			float diff2 = (this.time - lastTime) / 1000f;

			return s.Append(diff1).Append(" (").Append(diff2).Append(" secs) ").Append(this.Description).ToString();
		}
    }
}
