/*
 * Enumerates enemy kinds, numbered from zero in declaration order, ending with six REF_ entries.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace PaperCraft
{
    enum EnemyType
    {
        ANGEL,
        ARC,
        BATTLESHIP,
        BOWLER,
        BOWLER2,
        CARRIER,
        CARGO,
        DRILL,
        DUCK,
        HULK,
        KAMAKAZI,
        VAMPIRE,
        REF_SMALL_CANNON,
        REF_BIG_CANNON,
        REF_SHIELD,
        REF_HANGAR,
        REF_BIG_HANGAR,
        REF_RADAR,
        /// <summary>
        /// COUNT is 18, the number of entries above it.
        /// </summary>
        COUNT,
    }
}
