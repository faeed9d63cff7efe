/*
 * Binds the college poll request to feed "bs_ncaaw" and loads the reply into NCAAW polls from
 * index 0, marking NCAAW dirty when that returns true.
 */
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Server.Supercall
{
	public class SupercallSportsCollegeNcaawPoll : SupercallSportsCollegePollBase
	{
		public SupercallSportsCollegeNcaawPoll() 
            : base("bs_ncaaw")
		{
		}

		protected override void ProcessPolls(string[] data)
		{
			int index = 0;
			if (SportsCache.NCAAWPolls.LoadNCAABWPolls(data, ref index))
			{
				SportsCache.Instance.SetDirty("NCAAW");
			}
		}
    }
}
