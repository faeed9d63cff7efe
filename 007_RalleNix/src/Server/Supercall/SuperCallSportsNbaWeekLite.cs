/*
 * Points the shared week-lite request at feed "bs_nba" and loads the split reply into NBA
 * weekly-lite data, marking NBA dirty when the load returns true.
 */
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;


namespace RalleNix.Server.Supercall
{
	public class SupercallSportsNbaWeekLite : SupercallSportsWeekLiteBase
	{
		public SupercallSportsNbaWeekLite()
            : base("bs_nba")
		{
		}

        protected override void ProcessWeeklyLite(string[] data)
        {
            if (SportsCache.NBAWeeklyLite.LoadWeekLite(data))
            {
                SportsCache.Instance.SetDirty("NBA");
            }
        }
    }
}
