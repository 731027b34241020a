/*
 * Orders PlayerScore entries best first: higher score, then higher damage, then more kills, then
 * fewer deaths. Entries equal on all four compare as 0.
 */
using System.Collections.Generic;

namespace PaperCraft
{
    public class PlayerScoreComparer : IComparer<PlayerScore>
    {
        /// <summary>
        /// The parameters are swapped, so x is the second argument. Returning 1 when x is higher
        /// makes List.Sort put higher values first, e.g. scores 50 and 80 sort as 80, 50.
        /// </summary>
        public int Compare(PlayerScore y, PlayerScore x)
        {
            if (x.Score > y.Score)
            {
                return 1;
            }
            if (x.Score < y.Score)
            {
                return -1;
            }

            if (x.Damage > y.Damage)
            {
                return 1;
            }
            if (x.Damage < y.Damage)
            {
                return -1;
            }

            if (x.Kills > y.Kills)
            {
                return 1;
            }
            if (x.Kills < y.Kills)
            {
                return -1;
            }

            // The deaths test is reversed so that fewer deaths rank higher.
            if (x.Deaths < y.Deaths)
            {
                return 1;
            }
            if (x.Deaths > y.Deaths)
            {
                return -1;
            }

            return 0;
        }
    }
}
