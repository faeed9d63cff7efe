/*
 * Gives the shared week-lite request the NCAAF feed, a filter of selected NCAAF conferences, and
 * the loader for the reply.
 */
using System.Text;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;


namespace RalleNix.Server.Supercall
{
	public class SupercallSportsNcaafWeekLite : SupercallSportsWeekLiteBase
	{
        public SupercallSportsNcaafWeekLite()
            : base("bs_ncaaf")
        {
        }

        /// <summary>
        /// Joins the selected NCAAF conferences with commas. The base class adds ":" and this text
        /// after "week_lite" only when it is non-empty, so X and Y give "week_lite:X,Y".
        /// </summary>
        protected override string GetSelectedConferences()
        {
            StringBuilder sb = new StringBuilder();
            for (short i = 0; i < SportsSettings.NCAAFSelectedConferenceList.Count; i++)
            {
                string c = SportsSettings.NCAAFSelectedConferenceList[i];
                sb.Append(c);
                if (i < SportsSettings.NCAAFSelectedConferenceList.Count - 1)
                {
                    sb.Append(",");
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// NCAAF is marked dirty only if the load returns true.
        /// </summary>
        protected override void ProcessWeeklyLite(string[] data)
        {
            if (SportsCache.NCAAFWeeklyLite.LoadWeekLite(data))
            {
                SportsCache.Instance.SetDirty("NCAAF");
            }
        }

    }
}
