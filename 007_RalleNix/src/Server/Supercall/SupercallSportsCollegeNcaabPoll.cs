/*
 * Binds the college poll request to feed "bs_ncaab" and loads the reply into NCAAB polls from
 * index 0, marking NCAAB dirty when that returns true.
 */
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Server.Supercall
{
	public class SupercallSportsCollegeNcaabPoll : SupercallSportsCollegePollBase
	{
		public SupercallSportsCollegeNcaabPoll() 
            : base("bs_ncaab")
		{
		}

		protected override void ProcessPolls(string[] data)
		{
			int index = 0;
			if (SportsCache.NCAABPolls.LoadNCAABWPolls(data, ref index))
			{
				SportsCache.Instance.SetDirty("NCAAB");
			}
		}
    }
}
