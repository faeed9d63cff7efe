/*
 * Supplies the NCAAB feed, the selected conferences and the cache loader to the shared week-lite
 * request.
 */
using System.Text;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;


namespace RalleNix.Server.Supercall
{
	public class SupercallSportsNcaabWeekLite : SupercallSportsWeekLiteBase
	{
        public SupercallSportsNcaabWeekLite()
            : base("bs_ncaab")
        {
        }

        /// <summary>
        /// Joins the selected NCAAB conferences with commas, so X and Y give "X,Y". The base
        /// appends ":" and this text only when it is non-empty, making "week_lite:X,Y".
        /// </summary>
        protected override string GetSelectedConferences()
        {
            StringBuilder sb = new StringBuilder();
            for (short i = 0; i < SportsSettings.NCAABSelectedConferenceList.Count; i++)
            {
                string c = SportsSettings.NCAABSelectedConferenceList[i];
                sb.Append(c);
                if (i < SportsSettings.NCAABSelectedConferenceList.Count - 1)
                {
                    sb.Append(",");
                }
            }

            return sb.ToString();
        }
        /// <summary>
        /// NCAAB is marked dirty only when the load returns true.
        /// </summary>
        protected override void ProcessWeeklyLite(string[] data)
        {
            if (SportsCache.NCAABWeeklyLite.LoadWeekLite(data))
            {
                SportsCache.Instance.SetDirty("NCAAB");
            }
        }

    }
}
