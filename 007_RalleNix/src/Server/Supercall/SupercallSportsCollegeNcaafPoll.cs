/*
 * Binds the college poll request to feed "bs_ncaaf" and loads the split reply into the NCAAF polls
 * from index 0.
 */
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Server.Supercall
{
	public class SupercallSportsCollegeNcaafPoll : SupercallSportsCollegePollBase
	{
		public SupercallSportsCollegeNcaafPoll() 
            : base("bs_ncaaf")
		{
		}

		protected override void ProcessPolls(string[] data)
		{
			int index = 0;
			SportsCache.NCAAFPolls_.LoadNCAAFPolls(data, ref index);
		}
    }
}
