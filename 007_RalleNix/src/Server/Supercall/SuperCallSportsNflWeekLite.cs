/*
 * Points the shared week-lite request at feed "bs_nfl" and loads the split reply into NFL
 * weekly-lite data, marking NFL dirty when the load returns true.
 */
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;


namespace RalleNix.Server.Supercall
{
	public class SupercallSportsNflWeekLite : SupercallSportsWeekLiteBase
	{
        public SupercallSportsNflWeekLite()
            : base("bs_nfl")
        {
        }

        protected override void ProcessWeeklyLite(string[] data)
        {
            if (SportsCache.NFLWeeklyLite.LoadWeekLite(data))
            {
                SportsCache.Instance.SetDirty("NFL");
            }
        }
    }
}
