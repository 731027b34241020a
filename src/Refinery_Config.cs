#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
#endregion

namespace PaperCraft
{
    /// <summary>
    /// In MapTable, each cell holds a refinery number from 1 to 20, 0 for the base, or -1 for an
    /// empty cell; each number appears in one or more cells.
    /// </summary>
    class Refinery_Config
    {
        //////////////// Looping variables on the menu screen ////////////////
        // How long does the player have to decide a battle location
        public const float playerSelectionTimer = 0.25f;

        // When does the next wave of enemies arrive
        public const int EnemyArrivalInSeconds = 1 * 60 * 60;         // Seconds from midnight or noon

        // The boost the enemies receive in refinery battle for getting revived
        public const float EnemyBoostTime = 5f * 60f;
        /// <summary>
        /// 8 × 60 = 480 seconds, the same as Seconds_To_Fill.
        /// </summary>
        public const float EnemyCaptureTime = 8f*60f;

        // How much value does a single structure give
        public const float Gribnacks_Per_Level = 1000f;

        // How long it takes for the menubase wheel to fill up with red
        public const float Seconds_To_Fill = 8f * 60f;

        // Stat table positions
        public const int ShipInformationX = 954;
        /// <summary>
        /// These are screen pixel positions for the stat tables.
        /// </summary>
        public const int ShipInformationY = 382;
        /// <summary>
        /// The refinery information sits above the ship information, at Y 62 against 382.
        /// </summary>
        public const int RefineryInformationX = 756;
        /// <summary>
        /// This Y places the refinery table near the top of the screen.
        /// </summary>
        public const int RefineryInformationY = 62;

        // Main map positions
        public const int MapPositionX = 150;
        /// <summary>
        /// This is the main map's screen offset.
        /// </summary>
        public const int MapPositionY = 90;

        // MiniMap positions
        public const int MiniMapX = 125;
        /// <summary>
        /// The minimap rectangle is 534 × 462 pixels with its origin at (125, 82).
        /// </summary>
        public const int MiniMapY = 82;
        /// <summary>
        /// Refinery minimap coordinates can run past this width, for example 693 + 1 = 694.
        /// </summary>
        public const int MiniMapWidth = 534;
        /// <summary>
        /// Refinery minimap coordinates can run past this height, for example 604.
        /// </summary>
        public const int MiniMapHeight = 462;

        // UI Positions for Shop / Play
        public const int StoreIconX = 13 + 125;
        /// <summary>
        /// 13 + 125 = 138; the - 0 leaves the Y at 591.
        /// </summary>
        public const int StoreIconY = 591 - 0;
        /// <summary>
        /// The start icon shares Y 591 with the store icon.
        /// </summary>
        public const int StartIconX = 400;
        /// <summary>
        /// 591 - 0 = 591, the same row as the store icon.
        /// </summary>
        public const int StartIconY = 591-0;

        // Minimap multiplier for repositioning the table rendering
        public const float mmResizer = 0.907f;

        // Graphical effects to show the level of enemies encroachment
        public static string EnemyLightTexture = "Map/EnemyLight";
        /// <summary>
        /// The five lights step up and to the right, about 17 to 20 pixels in X and 28 to 29 in Y
        /// each.
        /// </summary>
        public static Vector2 EnemyLight1 = new Vector2(95, 279);
        /// <summary>
        /// 113 − 95 = 18 to the right and 279 − 251 = 28 up.
        /// </summary>
        public static Vector2 EnemyLight2 = new Vector2(113, 251);
        /// <summary>
        /// 130 − 113 = 17 to the right and 251 − 223 = 28 up.
        /// </summary>
        public static Vector2 EnemyLight3 = new Vector2(130, 223);
        /// <summary>
        /// 146 − 130 = 16 to the right and 223 − 195 = 28 up.
        /// </summary>
        public static Vector2 EnemyLight4 = new Vector2(146, 195);
        /// <summary>
        /// 166 − 146 = 20 to the right and 195 − 166 = 29 up.
        /// </summary>
        public static Vector2 EnemyLight5 = new Vector2(166, 166);

        // How bright should the light look rendered
        public static Color EnemyLightOffColor = new Color(105, 105, 105, 255);
        /// <summary>
        /// A lit light is drawn in red, against the grey of an unlit one.
        /// </summary>
        public static Color EnemyLightOnColor = Color.Red;

        #region Mini Map Positions
        // Base position
        public const int Base_X_MiniMap = 361;
        /// <summary>
        /// The base sits at (361, 312), near the middle of the refinery layout.
        /// </summary>
        public const int Base_Y_MiniMap = 312;

        // Refinery Atom String positions
        public const int Refinery_X_MiniMap1 = 289 - 3;
        /// <summary>
        /// 289 − 3 = 286; refinery 1 is level 1.
        /// </summary>
        public const int Refinery_Y_MiniMap1 = 316;
        public const int Refinery_Level1 = 1;

        /// <summary>
        /// Refineries 1 and 2 are the only level-1 entries and sit either side of the base.
        /// </summary>
        public const int Refinery_X_MiniMap2 = 437;
        public const int Refinery_Y_MiniMap2 = 315;
        public const int Refinery_Level2 = 1;

        /// <summary>
        /// 362 - 0 = 362, directly above the base at (361, 312).
        /// </summary>
        public const int Refinery_X_MiniMap3 = 362 - 0;
        public const int Refinery_Y_MiniMap3 = 190;
        public const int Refinery_Level3 = 2;

        /// <summary>
        /// 247 - 0 = 247; refineries 4 and 5 share Y 403.
        /// </summary>
        public const int Refinery_X_MiniMap4 = 247 - 0;
        public const int Refinery_Y_MiniMap4 = 403;
        public const int Refinery_Level4 = 2;

        /// <summary>
        /// 485 + 0 = 485; this mirrors refinery 4 across the base.
        /// </summary>
        public const int Refinery_X_MiniMap5 = 485 + 0;
        public const int Refinery_Y_MiniMap5 = 403;
        public const int Refinery_Level5 = 2;

        /// <summary>
        /// 173 + 1 - 0 = 174.
        /// </summary>
        public const int Refinery_X_MiniMap6 = 173 + 1 - 0;
        public const int Refinery_Y_MiniMap6 = 376;
        public const int Refinery_Level6 = 3;

        /// <summary>
        /// 302 + 0 = 302.
        /// </summary>
        public const int Refinery_X_MiniMap7 = 302 + 0;
        public const int Refinery_Y_MiniMap7 = 124;
        public const int Refinery_Level7 = 3;

        /// <summary>
        /// 550 + 0 = 550.
        /// </summary>
        public const int Refinery_X_MiniMap8 = 550 + 0;
        public const int Refinery_Y_MiniMap8 = 249;
        public const int Refinery_Level8 = 3;

        /// <summary>
        /// 421 + 1 = 422.
        /// </summary>
        public const int Refinery_X_MiniMap9 = 421 + 1;
        public const int Refinery_Y_MiniMap9 = 492;
        public const int Refinery_Level9 = 3;

        /// <summary>
        /// 165 - 0 = 165; refineries 10 and 11 share the same X.
        /// </summary>
        public const int Refinery_X_MiniMap10 = 165 - 0;
        public const int Refinery_Y_MiniMap10 = 165;
        public const int Refinery_Level10 = 4;

        /// <summary>
        /// 165 + 0 = 165, the same X as refinery 10.
        /// </summary>
        public const int Refinery_X_MiniMap11 = 165 + 0;
        public const int Refinery_Y_MiniMap11 = 477;
        public const int Refinery_Level11 = 4;

        /// <summary>
        /// Refinery 12 is level 4.
        /// </summary>
        public const int Refinery_X_MiniMap12 = 454;
        public const int Refinery_Y_MiniMap12 = 569;
        public const int Refinery_Level12 = 4;

        /// <summary>
        /// 630 + 0 = 630.
        /// </summary>
        public const int Refinery_X_MiniMap13 = 630 + 0;
        public const int Refinery_Y_MiniMap13 = 319;
        public const int Refinery_Level13 = 4;

        /// <summary>
        /// Refinery 14 is level 4.
        /// </summary>
        public const int Refinery_X_MiniMap14 = 463;
        public const int Refinery_Y_MiniMap14 = 69;
        public const int Refinery_Level14 = 4;

        /// <summary>
        /// 196 + 0 = 196; refinery 15 is level 5.
        /// </summary>
        public const int Refinery_X_MiniMap15 = 196 + 0;
        public const int Refinery_Y_MiniMap15 = 32;
        public const int Refinery_Level15 = 5;

        /// <summary>
        /// Refinery 16 is level 5.
        /// </summary>
        public const int Refinery_X_MiniMap16 = 528;
        public const int Refinery_Y_MiniMap16 = 30;
        public const int Refinery_Level16 = 5;

        /// <summary>
        /// 693 + 1 = 694, beyond MiniMapWidth 534.
        /// </summary>
        public const int Refinery_X_MiniMap17 = 693 + 1;
        public const int Refinery_Y_MiniMap17 = 317;
        public const int Refinery_Level17 = 5;

        /// <summary>
        /// Refinery 18 is level 5.
        /// </summary>
        public const int Refinery_X_MiniMap18 = 26;
        public const int Refinery_Y_MiniMap18 = 314;
        public const int Refinery_Level18 = 5;

        /// <summary>
        /// Refineries 19 and 20 share Y 604, past MiniMapHeight 462.
        /// </summary>
        public const int Refinery_X_MiniMap19 = 193;
        public const int Refinery_Y_MiniMap19 = 604;
        public const int Refinery_Level19 = 5;

        /// <summary>
        /// Refinery 20 is level 5.
        /// </summary>
        public const int Refinery_X_MiniMap20 = 527;
        public const int Refinery_Y_MiniMap20 = 604;
        public const int Refinery_Level20 = 5;

        
#endregion
        // Polygon for lighting the refineries: Believe it or not, this is the third method used
        // to generate this mapping:
        // The first method was to generate it algorithically, but it was slow (set QaudMap.EnablePointNavigation to see numbers)
        // The second method was to just generate the edges (thanks to PerQuad.cs for the connections),
        // which I did by hand (values looping around through starting connection). Then I just filled in with
        // the edge values.  This was the fastest, but IIRC I had problems fullpath (I forgot how it worked...)
        // and getting the edges (although I still havea routine that generates the edge neighbors as a value)
        // There also was some problem with the adding an instance of the player (new Vector2)
        // The third way: was just a simple matrix of positions, with -1 for no connection, and left over
        // some position = 1 - positions taken (Refinery and Base positions).  Obviously, this is the largest
        // method of stroage, but was the easiest to get to work (so far)
        public static int[][] MapTable = new int[][]
        {
            new[]{ -1, 15, 15, 15, 16, 16, -1, -1},
            new[]{ -1, 10, 7, 7, 14, 14, -1, -1},
            new[]{ -1, 10, 3, 3, 3, 8, -1, -1},
            new[]{ 18, 6, 1, 0, 2, 8, 13, 17},
            new[]{ -1, 11, 4, -1, 5, 5, -1, -1},
            new[]{ -1, 11, -1, 9, 9, -1, -1, -1},
            new[]{ -1, -1, -1, 12, 12, -1, -1, -1},
            new[]{ -1, 19, 19, 20, 20, 20, 20, 20}
        };
    }
}
