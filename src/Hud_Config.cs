/*
 * Holds the HUD layout constants: content paths for the slim shield and momentum overlays and the
 * four power-up icons, the shield bar colors, and pixel positions for four player panels across
 * the top of the screen. Each panel has an anchor (PlayerNX, PlayerNY) and uses a shared set of
 * offsets. Each player also has a block of absolute coordinates, and each of those equals the
 * anchor plus the matching offset.
 */
#region Using Statements
using Microsoft.Xna.Framework;
#endregion

namespace PaperCraft
{
    class Hud_Config
    {
        //player shields and momentum
        public const string Player_Shield = "Overlays/ShieldSlim";
        public const string Player_Momentum = "Overlays/MomentumSlim";

        // The colors for each of the different shields
        public static Color shieldFront = Color.LimeGreen;
        /// <summary>
        /// The colors and fudge vectors are static fields, not const or readonly, so any code can
        /// reassign them at runtime and every reader sees the change.
        /// </summary>
        public static Color shieldBack = Color.DarkSlateGray;

        // Adjustments needed to make the shield image fit next to the player icon
        public static Vector2 Shield_Fudge = new Vector2(-31, -31);
        /// <summary>
        /// Both overlays are shifted by the same (-31, -31) pixels relative to the player icon
        /// position.
        /// </summary>
        public static Vector2 Momentum_Fudge = new Vector2(-31, -31);

        // powerup icons
        public const string Crazy88Icon = "Overlays/Crazy88Icon";
        public const string BeamIcon = "Overlays/BeamIcon";
        public const string BombIcon = "Overlays/BombIcon";
        public const string MissileIcon = "Overlays/MissileIcon";

        // Where to draw the icons on screen
        public const int Player1X = 140;
        public const int Player1Y = 48;
        /// <summary>
        /// Panel anchors step about 287 pixels apart in X (140, 427, 713, 1000), and all four share
        /// Y = 48.
        /// </summary>
        public const int Player2X = 427;
        public const int Player2Y = 48;
        public const int Player3X = 713;
        public const int Player3Y = 48;
        public const int Player4X = 1000;
        public const int Player4Y = 48;

        // positional offsets
        public const int NameOffsetX = 69;
        /// <summary>
        /// Each offset is added to a player's anchor to get that player's element position; for
        /// player 1 the name lands at 140 + 69 = 209 and 48 + 0 = 48.
        /// </summary>
        public const int NameOffsetY = 0;
        public const int ScoreOffsetX = 15;
        public const int ScoreOffsetY = 30;
        public const int MissileIconOffsetX = 0;
        public const int MissileIconOffsetY = 73;
        public const int MissileNumOffsetX = 8;
        public const int MissileNumOffsetY = 58;
        public const int Crazy88OffsetX = 25;
        public const int Crazy88OffsetY = 53;
        public const int BeamOffsetX = 62;
        public const int BeamOffsetY = 42;
        public const int BombOffsetX = 100;
        public const int BombOffsetY = 53;

        // Player 1
        public const int P1NameX = 209;
        /// <summary>
        /// These absolute positions are written as literals rather than computed from the anchor
        /// and offsets, so editing either set leaves the other unchanged; keep them matched. For
        /// example, the score sits at 140 + 15 = 155 and 48 + 30 = 78.
        /// </summary>
        public const int P1NameY = 48;
        public const int P1ScoreX = 155;
        public const int P1ScoreY = 78;
        public const int P1MissileIconX = 140;
        public const int P1MissileIconY = 121;
        public const int P1MissileNumX = 148;
        public const int P1MissileNumY = 106;
        public const int P1Crazy88X = 165;
        public const int P1Crazy88Y = 101;
        public const int P1BeamX = 202;
        public const int P1BeamY = 90;
        public const int P1BombX = 240;
        public const int P1BombY = 101;

        // Player 2
        public const int P2NameX = 496;
        /// <summary>
        /// Player 2 uses the same offsets from the 427, 48 anchor; for example, the bomb sits at
        /// 427 + 100 = 527 and 48 + 53 = 101.
        /// </summary>
        public const int P2NameY = 48;
        public const int P2ScoreX = 442;
        public const int P2ScoreY = 78;
        public const int P2MissileIconX = 427;
        public const int P2MissileIconY = 121;
        public const int P2MissileNumX = 435;
        public const int P2MissileNumY = 106;
        public const int P2Crazy88X = 452;
        public const int P2Crazy88Y = 101;
        public const int P2BeamX = 489;
        public const int P2BeamY = 90;
        public const int P2BombX = 527;
        public const int P2BombY = 101;

        // Player 3
        public const int P3NameX = 782;
        public const int P3NameY = 48;
        public const int P3ScoreX = 728;
        public const int P3ScoreY = 78;
        public const int P3MissileIconX = 713;
        public const int P3MissileIconY = 121;
        public const int P3MissileNumX = 721;
        public const int P3MissileNumY = 106;
        public const int P3Crazy88X = 738;
        public const int P3Crazy88Y = 101;
        public const int P3BeamX = 775;
        public const int P3BeamY = 90;
        public const int P3BombX = 813;
        public const int P3BombY = 101;

        // Player 4
        public const int P4NameX = 1069;
        /// <summary>
        /// Player 4 follows the same rule from the 1000, 48 anchor; for example, the beam sits at
        /// 1062, 90.
        /// </summary>
        public const int P4NameY = 48;
        public const int P4ScoreX = 1015;
        public const int P4ScoreY = 78;
        public const int P4MissileIconX = 1000;
        public const int P4MissileIconY = 121;
        public const int P4MissileNumX = 1008;
        public const int P4MissileNumY = 106;
        public const int P4Crazy88X = 1025;
        public const int P4Crazy88Y = 101;
        public const int P4BeamX = 1062;
        public const int P4BeamY = 90;
        public const int P4BombX = 1100;
        public const int P4BombY = 101;
    }
}
