/*
 * Keeps one process-wide table of Game objects shared by all callers through static methods. Each
 * game is keyed by sport, date and the two team IDs. GetHashKey builds the key that GetGame,
 * IsGameCached and CacheGame all use, so a lookup matches only when every part equals the one
 * given when the game was cached. CacheGame replaces any earlier entry and flags the sport as
 * dirty in SportsCache. Serialize and Deserialize handle a stream of a count followed by per-game
 * records.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;

namespace RalleNix.Data
{
    public class GameCache
    {
        private static Hashtable _Hashtable = new Hashtable();

        /// <summary>
        /// Splits a key built by GetHashKey on underscores and returns the second token; for
        /// "NBA_d_a_h" that is "d".
        /// </summary>
        private static string GetDateFromKey(string Key)
        {
            Regex r = new Regex("_");

            string [] Tokens = r.Split(Key);

            return Tokens[1];
        }

        /// <summary>
        /// Joins the parts with underscores in a fixed order: sport NBA, date "d", away "a" and
        /// home "h" give "NBA_d_a_h".
        /// </summary>
        private static string GetHashKey(SportsConstants.Sport sport, string Date, string AwayTeamId, string HomeTeamId)
        {
            string HashKey = string.Format("{0}_{1}_{2}_{3}", sport.ToString(), Date, AwayTeamId, HomeTeamId);

            return HashKey;
        }

        /// <summary>
        /// Returns null when nothing is stored under the key, and also when the stored value is not
        /// a Game, because of the "as" cast.
        /// </summary>
        public static Game GetGame(SportsConstants.Sport sport, string Date, string AwayTeamId, string HomeTeamId)
        {
            string HashKey = GetHashKey(sport,Date, AwayTeamId, HomeTeamId);

            if (_Hashtable.ContainsKey(HashKey))
                return _Hashtable[HashKey] as Game;

            return null;

        }


        public static bool IsGameCached(SportsConstants.Sport sport, string Date, string AwayTeamId, string HomeTeamId)
        {
            string HashKey = GetHashKey(sport, Date, AwayTeamId, HomeTeamId);

            return _Hashtable.ContainsKey(HashKey);
        }

        /// <summary>
        /// Both teams of g must be non-null, since their TeamIDs form the key.
        /// </summary>
        public static void CacheGame(SportsConstants.Sport sport, Game g, string Date)
        {
            string HashKey = GetHashKey(sport, Date, g.AwayTeam.TeamID, g.HomeTeam.TeamID);
            
            
            // Hashtable.Add throws on an existing key, so the earlier entry is removed first and
            // the new game replaces it.
            if (_Hashtable.ContainsKey(HashKey))
            {
                _Hashtable.Remove(HashKey);
            }

            SportsCache.Instance.SetDirty(sport.ToString());

            _Hashtable.Add(HashKey, g);




        }



    #region serialization

		public bool Serialize(System.IO.BinaryWriter writer, string category)
		{
            int retval = 0;

            // Writes a count of zero, which Deserialize reads as a stream with no game records.
            writer.Write(retval);

            return true;
		}

        public  bool Deserialize(System.IO.BinaryReader reader, string version)
        {
            // Each record is the sport name string, a date string, then the game's own data read
            // by its Deserialize. An unrecognized sport name throws ApplicationException.
            int iNumObjects = reader.ReadInt32();

            for (int item = 0; item < iNumObjects; item ++)
            {
                string sport = reader.ReadString();

                SportsConstants.Sport SportType;


                if (sport == "NBA")
                {
                    SportType = SportsConstants.Sport.NBA;
                }
                else if (sport == "MLB")
                {
                    SportType = SportsConstants.Sport.MLB;
                }
                else if (sport == "NFL")
                {
                    SportType = SportsConstants.Sport.NFL;
                }
                else if (sport == "NHL")
                {
                    SportType = SportsConstants.Sport.NHL;
                }
                else if (sport == "NCAAB")
                {
                    SportType = SportsConstants.Sport.NCAAB;
                }
                else if (sport == "NCAAW")
                {
                    SportType = SportsConstants.Sport.NCAAW;
                }
                else if (sport == "NCAAF")
                {
                    SportType = SportsConstants.Sport.NCAAF;
                }
                else
                {
                    throw (new System.ApplicationException("Unknown sport type: " + sport + " in GameCache.Deserialize"));
                }



                string date = reader.ReadString();

                Game g = Game.CreateGameFromType(SportType);

                g.Deserialize(reader, version);



            }
            return true;
        }



        #endregion


       
    }

}
