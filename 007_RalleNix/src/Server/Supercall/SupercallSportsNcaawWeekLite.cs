/*
 * Gives the shared week-lite request the NCAAW feed, a filter of selected NCAAW conferences, and
 * the loader for the reply.
 */
using System.Text;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Server.Supercall
{
	public class SupercallSportsNcaawWeekLite : SupercallSportsWeekLiteBase
	{
        public SupercallSportsNcaawWeekLite()
            : base("bs_ncaaw")
        {
        }

        /// <summary>
        /// Joins the selected NCAAW conferences with commas. The base appends ":" and this text
        /// only when it is non-empty, so one conference X gives "week_lite:X".
        /// </summary>
        protected override string GetSelectedConferences()
        {
            StringBuilder sb = new StringBuilder();
            for (short i = 0; i < SportsSettings.NCAAWSelectedConferenceList.Count; i++)
            {
                string c = SportsSettings.NCAAWSelectedConferenceList[i];
                sb.Append(c);
                if (i < SportsSettings.NCAAWSelectedConferenceList.Count - 1)
                {
                    sb.Append(",");
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// NCAAW is marked dirty only when the load returns true.
        /// </summary>
        protected override void ProcessWeeklyLite(string[] data)
        {
            if (SportsCache.NCAAWWeeklyLite.LoadWeekLite(data))
            {
                SportsCache.Instance.SetDirty("NCAAW");
            }
        }

    }
}
