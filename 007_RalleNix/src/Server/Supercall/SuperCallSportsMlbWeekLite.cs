/*
 * Binds the week-lite request to feed "bs_mlb" and loads the split reply into MLB weekly-lite
 * data, marking MLB dirty when the load returns true.
 */
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;


namespace RalleNix.Server.Supercall
{
	public class SupercallSportsMlbWeekLite : SupercallSportsWeekLiteBase
	{
		public SupercallSportsMlbWeekLite() 
            : base ("bs_mlb")
		{
		}

        protected override void ProcessWeeklyLite(string[] data)
        {
            if (SportsCache.MLBWeeklyLite.LoadWeekLite(data))
            {
                SportsCache.Instance.SetDirty("MLB");
            }
        }

    }

}
