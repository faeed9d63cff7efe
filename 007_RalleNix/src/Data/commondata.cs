/*
 * Defines sport and standing-type enums plus seven stateless team lookups that implement
 * ISupportTeamLookup. Each lookup passes a team ID straight to its league's getter on SportsCache,
 * so callers can hold one lookup per league and call GetTeam alone.
 */
using RalleNix.Interfaces;
namespace RalleNix.Data
{

    public class SportsConstants
    {
        public enum StandingType
        {
            CONFERENCE,
            WILDCARD
        }

        /// <summary>
        /// Members count up from 0, so MLB is 0, SportsSettings 15 and UNINITIALIZED 16; inserting
        /// a member earlier shifts these and every alias set to them.
        /// </summary>
        public enum Sport
        {
            MLB,
            NHL,
            NBA,
            NFL,
            NCAAF,
            NCAAB,
            NCAAW,
            RACING,
            NASCAR,
            FORMULA1,
            SCOREBOARD,
            PGA,
            LPGA,
            SOCCER,
            Indycar,
            SportsSettings,
            UNINITIALIZED,

            // Other names the code uses: each is the same value as the member it is set to.
            NCAAFB = NCAAF,
            CFB = NCAAF,
            NCAABKB = NCAAB,
            NCAAMB = NCAAB,
            CBKB = NCAAB,
            NCAAWBKB = NCAAW,
            NCAAWB = NCAAW,
            CWBB = NCAAW,
            AUTO = RACING,
            Stockcar = NASCAR,
            Formula1 = FORMULA1,
            None = UNINITIALIZED,
            /// <summary>
            /// MAX is 16, the count of members declared before UNINITIALIZED, yet it also equals
            /// None.
            /// </summary>
            MAX = UNINITIALIZED
        }
    }

    public class MLBTeamLookup : ISupportTeamLookup
    {
        /// <summary>
        /// The ID is passed on unchanged, so SportsCache decides the result for unknown or null
        /// IDs.
        /// </summary>
        public Team GetTeam(string TeamID)
        {
            return SportsCache.GetMLBTeam(TeamID);
        }
    }

    public class NBATeamLookup : ISupportTeamLookup
    {
        public Team GetTeam(string TeamID)
        {
            return SportsCache.GetNBATeam(TeamID);
        }
    }

    public class NHLTeamLookup : ISupportTeamLookup
    {
        public Team GetTeam(string TeamID)
        {
            return SportsCache.GetNHLTeam(TeamID);
        }
    }

    public class NFLTeamLookup : ISupportTeamLookup
    {
        public Team GetTeam(string TeamID)
        {
            return SportsCache.GetNFLTeam(TeamID);
        }
    }

    public class NCAAFTeamLookup : ISupportTeamLookup
    {
        public Team GetTeam(string TeamID)
        {
            return SportsCache.GetNCAAFTeam(TeamID);
        }
    }

    public class NCAABTeamLookup : ISupportTeamLookup
    {
        public Team GetTeam(string TeamID)
        {
            return SportsCache.GetNCAABTeam(TeamID);
        }
    }

    public class NCAAWTeamLookup : ISupportTeamLookup
    {
        /// <summary>
        /// Uses the same pass-through pattern as the other lookups.
        /// </summary>
        public Team GetTeam(string TeamID)
        {
            return SportsCache.GetNCAAWTeam(TeamID);
        }
    }
}
