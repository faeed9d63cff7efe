/*
 * Binds the week-lite request to feed "bs_nhl" and loads the split reply into NHL weekly-lite
 * data, marking NHL dirty when that returns true.
 */
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;


namespace RalleNix.Server.Supercall
{
	public class SupercallSportsNhlWeekLite : SupercallSportsWeekLiteBase
	{
		public SupercallSportsNhlWeekLite()
            : base("bs_nhl")
		{
		}

        protected override void ProcessWeeklyLite(string[] data)
        {
            if (SportsCache.NHLWeeklyLite.LoadWeekLite(data))
            {
                SportsCache.Instance.SetDirty("NHL");
            }
        }
    }
}
