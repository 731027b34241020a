using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace PaperCraft
{
    /// <summary>
    /// Holds the whole background state: the tile grid, the scratch lists used while generating
    /// tiles, the travel values derived from the start and end points, and the refinery stage
    /// textures. The generation helpers all share PrimaryTiles, SecondaryTiles, PrimaryBackup and
    /// RequiresPrimaryToMatch, so ResetTile must finish one cell before it is called for the next.
    /// </summary>
    class Map
    {
        //number of rows and columns to have on the map

        private const int COLUMNS = 6;
        /// <summary>
        /// The grid is indexed [column, row]: i runs 0 to 5 from left to right and j runs 0 to 4
        /// from top to bottom, because Draw places cell (i, j) at Position plus (i * 256, j * 256).
        /// With 256 pixel tiles the grid covers 1536 by 1280 pixels.
        /// </summary>
        private const int ROWS = 5;

        #region Textures

        // Sprite Textures

        private Texture2D m_tSmallBase;
        private Texture2D m_tSmallCannon;

        //Map Tile Textures

        private Texture2D m_tTexturePrimary;
        /// <summary>
        /// Scratch holders for the primary and corner texture of the cell Draw is currently
        /// drawing. They are reassigned for every cell, so the value they hold between frames
        /// carries no meaning.
        /// </summary>
        private Texture2D m_tTextureSecondary;

        /// <summary>
        /// Each terrain has a full-square texture that PrimaryTexture uses as a primary and four
        /// corner overlays that SecondaryTexture uses, all loaded in LoadContent. Water has only
        /// the full texture, which matches TileSecondaryFull having no water entries.
        /// </summary>
        private Texture2D m_tDesert;                // 0
        private Texture2D m_tDesert_BackLeft;       // 1 b l
        private Texture2D m_tDesert_BackRight;      // 2 b r
        private Texture2D m_tDesert_TopLeft;        // 3 t l
        private Texture2D m_tDesert_TopRight;       // 4 t r

        private Texture2D m_tForest;                // 0
        private Texture2D m_tForest_BackLeft;       // 5 b l
        private Texture2D m_tForest_BackRight;      // 6 b r
        private Texture2D m_tForest_TopLeft;        // 7 t l
        private Texture2D m_tForest_TopRight;       // 8 t r

        private Texture2D m_tGrass;                 // 0
        private Texture2D m_tGrass_BackLeft;        // 9 b l
        private Texture2D m_tGrass_BackRight;       // 10 b r
        private Texture2D m_tGrass_TopLeft;         // 11 t l
        private Texture2D m_tGrass_TopRight;        // 12 t r

        private Texture2D m_tMountain;              // 0
        private Texture2D m_tMountain_BackLeft;     // 13 b l
        private Texture2D m_tMountain_BackRight;    // 14 b r
        private Texture2D m_tMountain_TopLeft;      // 15 t l
        private Texture2D m_tMountain_TopRight;     // 16 t r

        /// <summary>
        /// Besides serving as the water primary, this texture is the fallback for any unmatched
        /// type or corner in PrimaryTexture and SecondaryTexture. Its Width and Height are the step
        /// by which Update wraps Position and shifts the grid.
        /// </summary>
        private Texture2D m_tWater;                 // 0

        

        #endregion

        #region PrivateFields

        /// <summary>
        /// Selects which stage set LoadRefineryBattle loads when the fade-out finishes. Level 0
        /// loads a floor and a set of base parts sized by the player's cash, levels 1 to 5 load
        /// stage textures, and any other value loads nothing. NewGame sets it back to 0.
        /// </summary>
        private int m_refLevel;

        // the angle that the player is heading on the screen
        private float m_fAngle;

        // the speed at which the player is traveling
        private float m_fPlayerSpeed;

        // the intial location of the player a the start of the boss
        // round this is set through RefineryBattleManager's NewGame function
        // this is called before the main menu is called and advanced through the game
        private Vector2 m_vStartPos;

        // the end location of the player a the start of the boss
        // round this is set through RefineryBattleManager's NewGame function
        // this is called before the main menu is called and advanced through the game
        private Vector2 m_vEndPos;

        // a reference to the end object that used to calculate a player's position
        // through the end results screen
        private Vector2 m_vOrigEndPos;

        // the current location of the player used to determine when the map should load
        // the next tile
        private Vector2 m_vCurrentPos;

        // The movement speed of the player
        private Vector2 m_vPlayerMoveSpeed;

        // used to determine which direction north, south, east, and west the player is traveling
        private Vector2 m_vPlayerDirection;

        // the position in which the map should be drawn on
        // the screen
        private Vector2 Position;

        // used to determine the direction the player shuold travel
        private Vector2 m_vPlayerVelocity;

        // an internal variable used to mark the velocity at which
        // the map should travel
        private float m_fSpeedVar;

        // Used to load content for the backgrounds
        private ContentManager content;

        // determines when the map should switch to the boss battle
        private float m_fDistanceTraveled;

        // the total distance the player needs to travel until the boss battle
        // should commence
        private float m_fTotalDistance;

        // when set to true, the menu should switch over to the boss battle menu
        private bool m_bBeginBossBattle;

        // used to determine how much of a boost the player is recieving
        // if this is 1 then the player has no boost
        private float m_nPlayerBoost;

        // used to determine if the background should transition to the next
        // phase of the boss battle map
        private bool m_bTransition;

        // used to determine which layer of the boss battle map we shuold draw
        private int m_nPhase;

        /// <summary>
        /// Set by UpdateRefineryBattle once Phase equals the number of loaded stages. It is cleared
        /// by UpdateCoordinates, NewGame and Reset. While it is true, DrawRefineryBattle draws only
        /// the last stage.
        /// </summary>
        private bool m_bEndOfLevel;

        /// <summary>
        /// Identifier of the loaded stage set: 0 for level 0 and a RefineryBattle_Config value for
        /// the other levels. A level with no matching case leaves the previous value in place.
        /// </summary>
        private int m_ID;

        /// <summary>
        /// Set by Transition together with m_bTransition and cleared at the end of every
        /// DrawRefineryBattle call. As a result, the first battle draw after each Transition shows
        /// the stage being left whole, before the sliding draw starts.
        /// </summary>
        private bool m_bSkipRound;

        /// <summary>
        /// Holds seconds of fade, not a fraction. Update adds frame time while FadingOut is 1 and
        /// clamps the total to RefineryBattle_Config.FadeOutTime; UpdateRefineryBattle then
        /// subtracts frame time down to 0. The FadeOut property divides by FadeOutTime to expose a
        /// value from 0 to 1.
        /// </summary>
        private float m_nFadeOut;

        /// <summary>
        /// Seconds accumulated by Update in every state except the battle, where Update returns
        /// before adding. The constructor, NewGame and Reset set it back to 0.
        /// </summary>
        private float m_nTimeElapsed;

        /// <summary>
        /// Stage of the end-of-journey sequence that Update drives: -1 while travelling, 0 once the
        /// distance is covered but enemies remain, 1 while fading out, and 2 after
        /// LoadRefineryBattle has run. Update and Draw switch to the refinery methods only at 2,
        /// and the travelled distance grows only at -1. The field is public, so outside code can
        /// also change it.
        /// </summary>
        public int FadingOut;

        /// <summary>
        /// Full back-buffer rectangle, captured when the constructor or NewGame runs. It reads
        /// ScreenDimensions at that moment, so a later change of back-buffer size does not reach
        /// it.
        /// </summary>
        private Rectangle m_DefaultRect;

        /// <summary>
        /// Primary terrain that VerifySelection asks ResetTile to use instead of the random one. It
        /// is meaningful only while RequiresPrimaryToMatch is true.
        /// </summary>
        private Map.TileType PrimaryBackup;

        /// <summary>
        /// Out-of-band result of VerifySelection: true means the chosen corner fits only if the
        /// cell's primary becomes PrimaryBackup. ResetTile clears it before each search and
        /// VerifySelection clears it again on entry, so a true value from an earlier cell never
        /// carries over.
        /// </summary>
        private bool RequiresPrimaryToMatch;

        /// <summary>
        /// Cash total set through totalPlayerCash. Only LoadRefineryBattle reads it, when it builds
        /// the level 0 base, so it must be set before the fade-out completes.
        /// </summary>
        private int m_nTotalPlayerCash;

        //Rectangle used to determine what to draw with the background texture
        private Rectangle sourceRect = new Rectangle();

        //The list of all things that need to be loaded for the refinery battles.
        private List<Texture2D> m_tRefineryStages = new List<Texture2D>();

        /// <summary>
        /// Textures of the level 0 base parts, in draw order. Index i pairs with position i in
        /// m_vBaseStuff, so the two lists are always added to and cleared together.
        /// </summary>
        private List<Texture2D> m_tBaseStuff = new List<Texture2D>();

        /// <summary>
        /// Screen positions for m_tBaseStuff, taken from End_Game_Config. DrawRefineryBattle adds a
        /// vertical offset to them during a stage slide.
        /// </summary>
        private List<Vector2> m_vBaseStuff = new List<Vector2>();

        //The current map that need to be drawn
        private MapTile[,] m_MapTiles = new MapTile[COLUMNS, ROWS];

        //For internal purposes, a list of objects
        private List<MapTile> m_Tiles = new List<MapTile>();

        private List<Vector2> m_Results = new List<Vector2>();

        /// <summary>
        /// Scratch candidate list that FindValidTile rebuilds on each call and RemovePrimaryTiles
        /// narrows once per placed neighbour. SecondaryTiles plays the same role for
        /// FindValidSecondaryTile.
        /// </summary>
        private List<Map.TileType> PrimaryTiles = new List<Map.TileType>();

        //For internal purposes, a list of objects
        private List<Map.TileSecondaryFull> SecondaryTiles = new List<Map.TileSecondaryFull>();

        #endregion

        /// <summary>
        /// LoadRefineryBattle reads it when the fade-out ends, and DrawRefineryBattle reads it to
        /// decide whether base parts are drawn. Changing it after the battle has loaded therefore
        /// changes drawing but not the loaded stage textures.
        /// </summary>
        public int RefineryLevel
        {
            get { return m_refLevel; }
            set { m_refLevel = value; }
        }

        // The angle the player is heading on the screen
        public float Angle
        {
            // Heading in radians, measured clockwise from straight up on a screen where Y grows
            // downward: 0 when the end lies directly above the start, π/2 to the right, π below
            // and 3π/2 to the left. Only UpdateCoordinates recomputes it.
            get { return m_fAngle; }
        }


        // Set the player's speed; generated through the sprite manager based on conveyor belt
        public float PlayerSpeed
        {
            // Takes effect at once on the travelled distance and on the slide-time distance
            // growth. The per-axis scroll speed, however, is derived from it only inside
            // DetermineDirection, so set it before UpdateCoordinates if the map should scroll at
            // the new speed.
            set { m_fPlayerSpeed = value; }
        }

        public Vector2 StartPosition
        {
            get { return m_vStartPos; }
        }

        /// <summary>
        /// Equals the start until Update snaps it to the end position on arrival. During stage
        /// slides UpdateRefineryBattle moves its Y, and DrawRefineryBattle uses EndPos.Y minus this
        /// Y as the slide offset in pixels.
        /// </summary>
        public Vector2 CurrentPosition
        {
            get { return m_vCurrentPos; }
        }

        /// <summary>
        /// After UpdateCoordinates each component is +1 or -1, with ties going to +1. Before that
        /// it is the zero vector, which matches none of VerifySelection's branches.
        /// </summary>
        public Vector2 PlayerDirection
        {
            get { return m_vPlayerDirection; }
        }

        /// <summary>
        /// Returns the heading as a non-negative per-axis unit vector (the cosine and sine of the
        /// angle above the horizontal) scaled by the boost ratio; the signs are in PlayerDirection.
        /// For a 3-4-5 heading and boost 1.5 this returns (0.9, 1.2).
        /// </summary>
        public Vector2 PlayerVelocity
        {
            get { return m_vPlayerVelocity * PlayerBoosterSpeed; }
        }

        /// <summary>
        /// Grows only while FadingOut is -1, and again during stage slides. When the fade begins,
        /// Update clamps it to TotalDistance.
        /// </summary>
        public float DistanceTraveled
        {
            get { return m_fDistanceTraveled; }
        }

        /// <summary>
        /// Straight-line distance from start to end, computed by DetermineDistance. The journey is
        /// over once DistanceTraveled reaches it.
        /// </summary>
        public float TotalDistance
        {
            get { return m_fTotalDistance; }
        }

        /// <summary>
        /// Update sets it to true in the frame the fade completes, the same frame
        /// LoadRefineryBattle runs. UpdateCoordinates, NewGame and Reset set it back to false, and
        /// the public setter lets outside code clear it after reacting.
        /// </summary>
        public bool BossBattle
        {
            get { return m_bBeginBossBattle; }
            set { m_bBeginBossBattle = value; }
        }

        public float PlayerBoosterSpeed
        {
            get { return m_nPlayerBoost; }
            // The stored value is a ratio to the base booster level: setting
            // Store_Config.BoosterJetLevel[0] stores 1, and setting twice that stores 2. The
            // getter returns this ratio, not the value that was set. Update multiplies both the
            // scroll speed and the distance growth by it.
            set { m_nPlayerBoost = value / Store_Config.BoosterJetLevel[0]; }
        }

        /// <summary>
        /// True from Transition until UpdateRefineryBattle has moved CurrentPosition a full screen
        /// height. Reset and NewGame also clear it.
        /// </summary>
        public bool IsTransitioning
        {
            get { return m_bTransition; }
        }

        /// <summary>
        /// Index of the current stage texture. Update sets it to 0 when the fade begins, and each
        /// Transition adds 1. When it equals the stage count, the last stage (index Phase - 1) is
        /// drawn and EndOfLevel is set.
        /// </summary>
        public int Phase
        {
            get { return m_nPhase; }
            set { m_nPhase = value; }
        }

        public bool EndOfLevel
        {
            get { return m_bEndOfLevel; }
        }

        /// <summary>
        /// Meaningful only after LoadRefineryBattle has run for the current battle.
        /// </summary>
        public int ID
        {
            get { return m_ID; }
        }

        public float FadeOut
        {
            // Returns the fade as a fraction of RefineryBattle_Config.FadeOutTime: it rises from 0
            // to 1 while fading out and falls back to 0 during the battle. The setter, by
            // contrast, stores raw seconds. For example, with FadeOutTime 2, setting 1 reads back
            // as 0.5.
            get { return m_nFadeOut / RefineryBattle_Config.FadeOutTime; }
            set { m_nFadeOut = value; }
        }

        public float TimeElapsed
        {
            get { return m_nTimeElapsed; }
            set { m_nTimeElapsed = value; }
        }

        /// <summary>
        /// Write-only; LoadRefineryBattle reads the stored value once, to size the level 0 base.
        /// </summary>
        public int totalPlayerCash
        {
            set { m_nTotalPlayerCash = value; }
        }

        //Constructor
        public Map(float playerspeed)
        {
            // Added a refinery level
            m_refLevel = 0;

            // Used to keep track of the states of the refinery battles
            // 1 = fading out
            // 0 = not fading out
            // 2 = set up the refinery battle
            FadingOut = -1;

            // Load in the player's speed
            m_fPlayerSpeed = playerspeed;

            // When the map has traveled enough the boss battle menu should be set to the next menu
            m_bBeginBossBattle = false;

            // Set the player's boost to default
            m_nPlayerBoost = (float)Store_Config.BoosterJetLevel[0] / Store_Config.BoosterJetLevel[0];

            // Set the transition to false
            m_bTransition = false;

            // Set the end of level to false
            m_bEndOfLevel = false;

            // This determines if the first round should be drawn or if the last
            // round should be skipped
            m_bSkipRound = false;

            // Starting the fade timer at zero makes FadeOut read 0 until Update starts the fade.
            // The direction vector is still zero at this point, so the ResetTiles call below fills
            // columns and rows in ascending order and VerifySelection changes nothing.
            m_nFadeOut = 0.0f;

            m_nTimeElapsed = 0.0f;

            // This is the default rect used to determine how much of the
            // background image should be drawn
            m_DefaultRect = new Rectangle(0, 0, ScreenDimensions.BackBufferWidth, ScreenDimensions.BackBufferHeight);

            // Load in the inital position of the player
            Position = Vector2.Zero;

            // Load in the velocity of the player
            m_fSpeedVar = 25.0f;

            // Clear the list of map tiles
            System.Array.Clear(m_MapTiles, 0, m_MapTiles.Length);

            // Determine the intial set of colors that we should draw
            ResetTiles();
        }
        
        // This is used to reset all the elements in the list
        private void ResetTiles()
        {
            // top right
            if (m_vPlayerDirection.X > 0 && m_vPlayerDirection.Y < 0)
            {
                // Columns go left to right and rows bottom to top, for X > 0 and Y < 0. The order
                // matters because each ResetTile checks only against cells already filled, and
                // VerifySelection for this heading looks at the left and lower neighbours, which
                // this order fills first.
                for (int i = 0; i < COLUMNS; ++i)
                {
                    for (int j = ROWS - 1; j >= 0; --j)
                    {
                        ResetTile(i, j);
                    }
                }
            }
            // bottom right
            else if (m_vPlayerDirection.X < 0 && m_vPlayerDirection.Y < 0)
            {
                // For X < 0 and Y < 0, columns go right to left and rows bottom to top. This fills
                // first the right and lower neighbours that VerifySelection checks for this
                // heading.
                for (int i = COLUMNS - 1; i >= 0; --i)
                {
                    for (int j = ROWS - 1; j >= 0; --j)
                    {
                        ResetTile(i, j);
                    }
                }
            }
            // top left
            else if (m_vPlayerDirection.X < 0 && m_vPlayerDirection.Y > 0)
            {
                // For X < 0 and Y > 0, columns go right to left and rows top to bottom, matching
                // VerifySelection's use of the right and upper neighbours.
                for (int i = COLUMNS - 1; i >= 0; --i)
                {
                    for (int j = 0; j < ROWS; ++j)
                    {
                        ResetTile(i, j);
                    }
                }
            }
            // bottom left
            else
            {
                // Reached for X > 0 and Y > 0, and also when either direction component is zero,
                // as in the constructor. Columns go left to right and rows top to bottom, so the
                // left and upper neighbours are filled first.
                for (int i = 0; i < COLUMNS; ++i)
                {
                    for (int j = 0; j < ROWS; ++j)
                    {
                        ResetTile(i, j);
                    }
                }
            }
        }

        /// <summary>
        /// Builds one cell and stores it in the grid, overwriting whatever was there. It first
        /// draws a primary from the terrains the neighbours allow, then a corner piece. If
        /// VerifySelection found that the corner needs a different primary, the primary becomes
        /// PrimaryBackup; if ValidSwap then rejects the corner for the new primary, a second corner
        /// search runs with that primary. Callers clear or null the cells ahead in the fill order
        /// first; otherwise stale tiles there would constrain the result.
        /// </summary>
        private void ResetTile(int i, int j)
        {
            // This always yields a terrain: FindValidTile's candidate list can shrink, but WATER
            // is never removed from it.
            Map.TileType primaryTile = FindValidTile(i, j);
            Map.TileSecondary secondaryPos = Map.TileSecondary.NONE;
            Map.TileType secondaryType = Map.TileType.NONE;

            // Cleared before the search so that only this cell's VerifySelection can request a
            // primary change.
            RequiresPrimaryToMatch = false;

            // Returns either NONE, in which case VerifySelection did not run and the flag stays
            // false, or a corner that VerifySelection may have rewritten to match the neighbours.
            Map.TileSecondaryFull full = FindValidSecondaryTile(i, j, primaryTile);

            // make changes to fix the texture because your texture is invalid
            if (RequiresPrimaryToMatch)
            {
                // Adopts the primary derived from the neighbours. For example, a random WATER
                // primary whose random corner was GRASS_TL, beside a left GRASS edge and a lower
                // FOREST edge, with X > 0 and Y < 0, becomes a GRASS primary with a FOREST_BR
                // corner, which ValidSwap accepts.
                primaryTile = PrimaryBackup;

                // if after you've made the requested change to the primary tile it 
                // causes the secondary to be invalid then we should pick another secondary tile.
                if (!ValidSwap(primaryTile, full))
                {
                    // find a valid secondary tile
                    full = FindValidSecondaryTile(i, j, primaryTile);
                }

            }

            // Splits the combined value into corner and terrain. For NONE, both outputs keep their
            // NONE starting values, which is how Draw later knows to skip the overlay.
            GetSecondaryValues(full, ref secondaryPos, ref secondaryType);
            m_MapTiles[i, j] = new MapTile(primaryTile, secondaryPos, secondaryType);
        }

        //Determine what pieces to draw to create our primary and secondary tiles.
        private void GetSecondaryValues(Map.TileSecondaryFull input, ref Map.TileSecondary secondaryPos, ref Map.TileType secondaryType)
        {
            // Pure lookup from the combined corner enum to its two parts. The default branch
            // returns without writing anything, so callers must preset both outputs; they use
            // NONE.
            switch (input) //Sets some important information about what parts we need to draw.
            {
                case Map.TileSecondaryFull.DESERT_BL:
                    secondaryPos = Map.TileSecondary.BOTTOM_LEFT;
                    secondaryType = Map.TileType.DESERT;
                    break;
                case Map.TileSecondaryFull.DESERT_BR:
                    secondaryPos = Map.TileSecondary.BOTTOM_RIGHT;
                    secondaryType = Map.TileType.DESERT;
                    break;
                case Map.TileSecondaryFull.DESERT_TL:
                    secondaryPos = Map.TileSecondary.TOP_LEFT;
                    secondaryType = Map.TileType.DESERT;
                    break;
                case Map.TileSecondaryFull.DESERT_TR:
                    secondaryPos = Map.TileSecondary.TOP_RIGHT;
                    secondaryType = Map.TileType.DESERT;
                    break;
                case Map.TileSecondaryFull.FOREST_BL:
                    secondaryPos = Map.TileSecondary.BOTTOM_LEFT;
                    secondaryType = Map.TileType.FOREST;
                    break;
                case Map.TileSecondaryFull.FOREST_BR:
                    secondaryPos = Map.TileSecondary.BOTTOM_RIGHT;
                    secondaryType = Map.TileType.FOREST;
                    break;
                case Map.TileSecondaryFull.FOREST_TL:
                    secondaryPos = Map.TileSecondary.TOP_LEFT;
                    secondaryType = Map.TileType.FOREST;
                    break;
                case Map.TileSecondaryFull.FOREST_TR:
                    secondaryPos = Map.TileSecondary.TOP_RIGHT;
                    secondaryType = Map.TileType.FOREST;
                    break;
                case Map.TileSecondaryFull.GRASS_BL:
                    secondaryPos = Map.TileSecondary.BOTTOM_LEFT;
                    secondaryType = Map.TileType.GRASS;
                    break;
                case Map.TileSecondaryFull.GRASS_BR:
                    secondaryPos = Map.TileSecondary.BOTTOM_RIGHT;
                    secondaryType = Map.TileType.GRASS;
                    break;
                case Map.TileSecondaryFull.GRASS_TL:
                    secondaryPos = Map.TileSecondary.TOP_LEFT;
                    secondaryType = Map.TileType.GRASS;
                    break;
                case Map.TileSecondaryFull.GRASS_TR:
                    secondaryPos = Map.TileSecondary.TOP_RIGHT;
                    secondaryType = Map.TileType.GRASS;
                    break;
                case Map.TileSecondaryFull.MOUNTAIN_BL:
                    secondaryPos = Map.TileSecondary.BOTTOM_LEFT;
                    secondaryType = Map.TileType.MOUNTAIN;
                    break;
                case Map.TileSecondaryFull.MOUNTAIN_BR:
                    secondaryPos = Map.TileSecondary.BOTTOM_RIGHT;
                    secondaryType = Map.TileType.MOUNTAIN;
                    break;
                case Map.TileSecondaryFull.MOUNTAIN_TL:
                    secondaryPos = Map.TileSecondary.TOP_LEFT;
                    secondaryType = Map.TileType.MOUNTAIN;
                    break;
                case Map.TileSecondaryFull.MOUNTAIN_TR:
                    secondaryPos = Map.TileSecondary.TOP_RIGHT;
                    secondaryType = Map.TileType.MOUNTAIN;
                    break;
                default:
                    return;
            }
        }

        //Make sure that our primary is equal to the secondary that we select for our new tile.
        private bool ValidSwap(Map.TileType primary, Map.TileSecondaryFull secondary)
        {
            // No corner at all fits under any primary.
            if (secondary == Map.TileSecondaryFull.NONE)
            {
                return true;
            }

            // Returns true when the corner's terrain ranks above the primary in TileType order,
            // the same rule FindValidSecondaryTile uses to build its candidates. A MOUNTAIN
            // primary therefore accepts no corner piece, while WATER, NONE and any other value
            // accept every one. For example, DESERT with FOREST_TL is true and DESERT with
            // GRASS_TL is false.
            switch (primary)
            {
                case Map.TileType.MOUNTAIN:
                    return false;
                case Map.TileType.FOREST:
                    {
                        if (secondary == Map.TileSecondaryFull.MOUNTAIN_BL
                            || secondary == Map.TileSecondaryFull.MOUNTAIN_BR
                            || secondary == Map.TileSecondaryFull.MOUNTAIN_TL
                            || secondary == Map.TileSecondaryFull.MOUNTAIN_TR)
                        {
                            return true;
                        }
                        return false;
                    }
                case Map.TileType.DESERT:
                    {
                        if (secondary == Map.TileSecondaryFull.MOUNTAIN_BL
                            || secondary == Map.TileSecondaryFull.MOUNTAIN_BR
                            || secondary == Map.TileSecondaryFull.MOUNTAIN_TL
                            || secondary == Map.TileSecondaryFull.MOUNTAIN_TR
                            || secondary == Map.TileSecondaryFull.FOREST_BL
                            || secondary == Map.TileSecondaryFull.FOREST_BR
                            || secondary == Map.TileSecondaryFull.FOREST_TL
                            || secondary == Map.TileSecondaryFull.FOREST_TR)
                        {
                            return true;
                        }
                        return false;
                    }
                case Map.TileType.GRASS:
                    {
                        if (secondary == Map.TileSecondaryFull.MOUNTAIN_BL
                                || secondary == Map.TileSecondaryFull.MOUNTAIN_BR
                                || secondary == Map.TileSecondaryFull.MOUNTAIN_TL
                                || secondary == Map.TileSecondaryFull.MOUNTAIN_TR
                                || secondary == Map.TileSecondaryFull.FOREST_BL
                                || secondary == Map.TileSecondaryFull.FOREST_BR
                                || secondary == Map.TileSecondaryFull.FOREST_TL
                                || secondary == Map.TileSecondaryFull.FOREST_TR
                                || secondary == Map.TileSecondaryFull.DESERT_BL
                                || secondary == Map.TileSecondaryFull.DESERT_BR
                                || secondary == Map.TileSecondaryFull.DESERT_TL
                                || secondary == Map.TileSecondaryFull.DESERT_TR)
                        {
                            return true;
                        }
                        return false;
                    }
                case Map.TileType.WATER:
                    return true;
                case Map.TileType.NONE:
                    return true;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Returns one corner piece (terrain plus corner) that can sit on baseType at cell (i, j),
        /// or NONE. The candidates start as every corner of a higher-ranked terrain. Each existing
        /// neighbour then removes the corners whose touching side would not match its edge terrain.
        /// A random survivor goes to VerifySelection, which may swap it or request a new primary
        /// through PrimaryBackup and RequiresPrimaryToMatch.
        /// </summary>
        private Map.TileSecondaryFull FindValidSecondaryTile(int i, int j, Map.TileType baseType)
        {
            // SecondaryTiles is shared scratch, so it must be emptied before this cell's
            // candidates are added.
            SecondaryTiles.Clear();

            // The gotos fall through from lower to higher terrains, so each base gets the corners
            // of every terrain above it: WATER gets 16, GRASS 12, DESERT 8 and FOREST 4, while
            // MOUNTAIN and NONE get none.
            switch (baseType)
            {
                case Map.TileType.WATER:
                    SecondaryTiles.Add(Map.TileSecondaryFull.GRASS_BL);
                    SecondaryTiles.Add(Map.TileSecondaryFull.GRASS_BR);
                    SecondaryTiles.Add(Map.TileSecondaryFull.GRASS_TL);
                    SecondaryTiles.Add(Map.TileSecondaryFull.GRASS_TR);
                    goto case Map.TileType.GRASS;
                case Map.TileType.GRASS:
                    SecondaryTiles.Add(Map.TileSecondaryFull.DESERT_BL);
                    SecondaryTiles.Add(Map.TileSecondaryFull.DESERT_BR);
                    SecondaryTiles.Add(Map.TileSecondaryFull.DESERT_TL);
                    SecondaryTiles.Add(Map.TileSecondaryFull.DESERT_TR);
                    goto case Map.TileType.DESERT;
                case Map.TileType.DESERT:
                    SecondaryTiles.Add(Map.TileSecondaryFull.FOREST_BL);
                    SecondaryTiles.Add(Map.TileSecondaryFull.FOREST_BR);
                    SecondaryTiles.Add(Map.TileSecondaryFull.FOREST_TL);
                    SecondaryTiles.Add(Map.TileSecondaryFull.FOREST_TR);
                    goto case Map.TileType.FOREST;
                case Map.TileType.FOREST:
                    SecondaryTiles.Add(Map.TileSecondaryFull.MOUNTAIN_BL);
                    SecondaryTiles.Add(Map.TileSecondaryFull.MOUNTAIN_BR);
                    SecondaryTiles.Add(Map.TileSecondaryFull.MOUNTAIN_TL);
                    SecondaryTiles.Add(Map.TileSecondaryFull.MOUNTAIN_TR);
                    break;
            }

            // A MOUNTAIN base, or any type without a case, has no candidates, so the cell gets no
            // corner.
            if (SecondaryTiles.Count == 0)
            {
                return Map.TileSecondaryFull.NONE;
            }

            //left check
            if (i > 0)
            {
                // The edge the left neighbour shows toward this cell is its corner terrain when
                // that corner sits on its right side, and its primary otherwise. The same rule,
                // mirrored, applies to each of the four neighbours. A null neighbour, one not yet
                // generated in the current fill order, imposes nothing.
                if (m_MapTiles[i - 1, j] != null)
                {
                    MapTile temp = m_MapTiles[i - 1, j];
                    if (temp.SecondaryLocation == Map.TileSecondary.TOP_RIGHT || temp.SecondaryLocation == Map.TileSecondary.BOTTOM_RIGHT)
                    {
                        // we want to remove the secondary set types
                        RemoveSecondaryTiles(temp.SecondaryTile, Map.FACE.LEFT);
                    }
                    else
                    {
                        RemoveSecondaryTiles(temp.PrimaryTile, Map.FACE.LEFT);
                    }
                }

            }

            //right check
            if (i + 1 < COLUMNS)
            {
                // For the right neighbour, its left-side corners (TOP_LEFT, BOTTOM_LEFT) are the
                // ones that face this cell.
                if (m_MapTiles[i + 1, j] != null)
                {
                    MapTile temp = m_MapTiles[i + 1, j];
                    if (temp.SecondaryLocation == Map.TileSecondary.TOP_LEFT || temp.SecondaryLocation == Map.TileSecondary.BOTTOM_LEFT)
                    {
                        // we want to remove the secondary set types
                        RemoveSecondaryTiles(temp.SecondaryTile, Map.FACE.RIGHT);
                    }
                    else
                    {
                        RemoveSecondaryTiles(temp.PrimaryTile, Map.FACE.RIGHT);
                    }
                }
            }

            // bottom check
            if (j + 1 < ROWS)
            {
                // For the lower neighbour (row j + 1), its top corners are the ones that face this
                // cell.
                if (m_MapTiles[i, j + 1] != null)
                {
                    MapTile temp = m_MapTiles[i, j + 1];
                    if (temp.SecondaryLocation == Map.TileSecondary.TOP_LEFT || temp.SecondaryLocation == Map.TileSecondary.TOP_RIGHT)
                    {
                        // we want to remove the secondary set types
                        RemoveSecondaryTiles(temp.SecondaryTile, Map.FACE.BOTTOM);
                    }
                    else
                    {
                        RemoveSecondaryTiles(temp.PrimaryTile, Map.FACE.BOTTOM);
                    }
                }
            }

            // top check
            if (j > 0)
            {
                // For the upper neighbour (row j - 1), its bottom corners are the ones that face
                // this cell.
                if (m_MapTiles[i, j - 1] != null)
                {
                    MapTile temp = m_MapTiles[i, j - 1];
                    if (temp.SecondaryLocation == Map.TileSecondary.BOTTOM_LEFT || temp.SecondaryLocation == Map.TileSecondary.BOTTOM_RIGHT)
                    {
                        // we want to remove the secondary set types
                        RemoveSecondaryTiles(temp.SecondaryTile, Map.FACE.TOP);
                    }
                    else
                    {
                        RemoveSecondaryTiles(temp.PrimaryTile, Map.FACE.TOP);
                    }
                }
            }

            // Pruning can remove every candidate. For example, a WATER cell between WATER edges on
            // its left and right loses every left-side corner to one neighbour and every
            // right-side corner to the other.
            if (SecondaryTiles.Count == 0)
            {
                return Map.TileSecondaryFull.NONE;
            }

            // staticMembers.Random receives the list size and its result is used as an index, so
            // it must return a value from 0 to Count - 1.
            Map.TileSecondaryFull selection = SecondaryTiles[staticMembers.Random(SecondaryTiles.Count)];

            // VerifySelection may replace the selection through the ref parameter, so the returned
            // value is not necessarily one of the pruned candidates.
            VerifySelection(baseType, ref selection, i, j);
            return selection;
        }

        /// <summary>
        /// Checks the chosen corner against the one or two neighbours already placed behind the
        /// current fill direction, and repairs it when it does not fit. A side of the cell matches
        /// a neighbour when the terrain shown on that side equals the neighbour's edge terrain;
        /// that terrain is the corner's if the corner touches the side, and the primary's
        /// otherwise. A repair either moves the corner to one in the neighbours' terrain or
        /// reports, through PrimaryBackup and RequiresPrimaryToMatch, that the primary must change.
        /// With a zero direction component no branch runs.
        /// </summary>
        private void VerifySelection(Map.TileType primary, ref Map.TileSecondaryFull secondarySelection, int i, int j)
        {
            // Cleared on entry, so any path below that does not set it leaves the random primary
            // in place.
            RequiresPrimaryToMatch = false;

            Map.TileSecondary position = Map.TileSecondary.NONE;
            Map.TileType type = Map.TileType.NONE;
            // For a NONE selection, position and type stay NONE, so every side is judged by the
            // primary alone.
            GetSecondaryValues(secondarySelection, ref position, ref type);

            MapTile inputX1, inputY1;
            Map.TileType resultX, resultY;

            // top right direction
            if (m_vPlayerDirection.X > 0 && m_vPlayerDirection.Y < 0)
            {
                // both directions are checked
                if (i > 0 && (m_MapTiles[i - 1, j] != null) && j + 1 < ROWS && m_MapTiles[i, j + 1] != null)
                {
                    // The left and lower neighbours both exist; for X > 0 and Y < 0, these are the
                    // two cells filled first.
                    inputX1 = m_MapTiles[i - 1, j];
                    inputY1 = m_MapTiles[i, j + 1];


                    // resultX is the terrain the left neighbour shows on its right edge; resultY
                    // is the terrain the lower neighbour shows on its top edge.
                    if (inputX1.SecondaryLocation == Map.TileSecondary.BOTTOM_RIGHT || inputX1.SecondaryLocation == Map.TileSecondary.TOP_RIGHT)
                    {
                        resultX = inputX1.SecondaryTile;
                    }
                    else
                    {
                        resultX = inputX1.PrimaryTile;
                    }

                    if (inputY1.SecondaryLocation == Map.TileSecondary.TOP_LEFT || inputY1.SecondaryLocation == Map.TileSecondary.TOP_RIGHT)
                    {
                        resultY = inputY1.SecondaryTile;
                    }
                    else
                    {
                        resultY = inputY1.PrimaryTile;
                    }

                    // The selection passes when its left side and its bottom side both show the
                    // neighbours' terrains. A left corner (TL or BL) shows its own type on the
                    // left and a bottom corner (BL or BR) shows it on the bottom; other sides show
                    // the primary. For example, a GRASS primary with FOREST_BL passes when resultX
                    // and resultY are both FOREST.
                    if (((position == Map.TileSecondary.TOP_LEFT || position == Map.TileSecondary.BOTTOM_LEFT) && resultX == type) ||
                        (position != Map.TileSecondary.TOP_LEFT && position != Map.TileSecondary.BOTTOM_LEFT && resultX == primary))
                    {
                        if (((position == Map.TileSecondary.BOTTOM_LEFT || position == Map.TileSecondary.BOTTOM_RIGHT) && resultY == type) ||
                            (position != Map.TileSecondary.BOTTOM_LEFT && position != Map.TileSecondary.BOTTOM_RIGHT && resultY == primary))
                        {
                            return;
                        }
                    }

                    // When both neighbours show the same terrain and it equals the primary, the
                    // cell already matches. Otherwise the corner that touches both neighbours,
                    // bottom-left for this heading, is wanted in that terrain.
                    if (resultX == resultY)
                    {
                        if (resultX == primary)
                        {
                            // tile is valid continue
                            return;
                        }
                        else
                        {
                            // replace the secondary
                            bool FoundValid = false;
                            // changeTile stays NONE for a WATER edge, since no water corner
                            // exists, so that case goes straight to requesting a water primary.
                            Map.TileSecondaryFull changeTile = Map.TileSecondaryFull.NONE;
                            switch (resultX)
                            {
                                case Map.TileType.DESERT:
                                    changeTile = Map.TileSecondaryFull.DESERT_BL;
                                    break;
                                case Map.TileType.FOREST:
                                    changeTile = Map.TileSecondaryFull.FOREST_BL;
                                    break;
                                case Map.TileType.GRASS:
                                    changeTile = Map.TileSecondaryFull.GRASS_BL;
                                    break;
                                case Map.TileType.MOUNTAIN:
                                    changeTile = Map.TileSecondaryFull.MOUNTAIN_BL;
                                    break;
                            }

                            // The replacement is taken only if it is still in SecondaryTiles,
                            // which means it survived neighbour pruning and ranks above the
                            // primary.
                            if (changeTile != Map.TileSecondaryFull.NONE)
                            {
                                foreach (Map.TileSecondaryFull full in SecondaryTiles)
                                {
                                    if (full == changeTile)
                                    {
                                        secondarySelection = full;
                                        FoundValid = true;
                                        break;
                                    }
                                }
                            }

                            if (FoundValid)
                            {
                                return;
                            }

                            // No suitable corner was found, so ResetTile is asked to make the
                            // primary equal the shared neighbour terrain. The selection stays as
                            // it was, and ResetTile uses ValidSwap to decide whether it can
                            // remain.
                            PrimaryBackup = resultX;
                            RequiresPrimaryToMatch = true;
                            return;
                        }

                    }
                    else
                    {
                        // When the neighbours differ, the lower-ranked terrain becomes the primary
                        // and the higher one becomes a corner on the side of the neighbour that
                        // showed it, without touching the other neighbour. A higher left neighbour
                        // gives a TOP_LEFT corner; a higher lower neighbour gives a BOTTOM_RIGHT
                        // corner. For example, resultX FOREST and resultY GRASS give a GRASS
                        // primary with FOREST_TL. Equal terrains never reach this point, because
                        // they took the branch above.
                        if (resultX > resultY)
                        {
                            PrimaryBackup = resultY;
                            RequiresPrimaryToMatch = true;
                            switch (resultX)
                            {
                                case Map.TileType.DESERT:
                                    secondarySelection = Map.TileSecondaryFull.DESERT_TL;
                                    break;
                                case Map.TileType.FOREST:
                                    secondarySelection = Map.TileSecondaryFull.FOREST_TL;
                                    break;
                                case Map.TileType.GRASS:
                                    secondarySelection = Map.TileSecondaryFull.GRASS_TL;
                                    break;
                                case Map.TileType.MOUNTAIN:
                                    secondarySelection = Map.TileSecondaryFull.MOUNTAIN_TL;
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            PrimaryBackup = resultX;
                            RequiresPrimaryToMatch = true;
                            switch (resultY)
                            {
                                case Map.TileType.DESERT:
                                    secondarySelection = Map.TileSecondaryFull.DESERT_BR;
                                    break;
                                case Map.TileType.FOREST:
                                    secondarySelection = Map.TileSecondaryFull.FOREST_BR;
                                    break;
                                case Map.TileType.GRASS:
                                    secondarySelection = Map.TileSecondaryFull.GRASS_BR;
                                    break;
                                case Map.TileType.MOUNTAIN:
                                    secondarySelection = Map.TileSecondaryFull.MOUNTAIN_BR;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
                else if ((i > 0) && (m_MapTiles[i - 1, j] != null))
                {
                    // Only the left neighbour exists, as for bottom-row cells when X > 0 and Y <
                    // 0. If its side does not match, the primary is asked to become the
                    // neighbour's edge terrain whenever the two differ; the selection itself is
                    // kept.
                    inputX1 = m_MapTiles[i - 1, j];

                    if (inputX1.SecondaryLocation == Map.TileSecondary.BOTTOM_RIGHT || inputX1.SecondaryLocation == Map.TileSecondary.TOP_RIGHT)
                    {
                        resultX = inputX1.SecondaryTile;
                    }
                    else
                    {
                        resultX = inputX1.PrimaryTile;
                    }

                    if ((position == Map.TileSecondary.TOP_LEFT || position == Map.TileSecondary.BOTTOM_LEFT) && resultX == type)
                    {
                        // tile is valid continue
                        return;
                    }
                    else if (position != Map.TileSecondary.TOP_LEFT && position != Map.TileSecondary.BOTTOM_LEFT && resultX == primary)
                    {
                        // tile is valid continue
                        return;
                    }
                    else
                    {

                        if (inputX1.SecondaryLocation == Map.TileSecondary.BOTTOM_RIGHT || inputX1.SecondaryLocation == Map.TileSecondary.TOP_RIGHT)
                        {
                            if (inputX1.SecondaryTile != primary)
                            {
                                PrimaryBackup = inputX1.SecondaryTile;
                                RequiresPrimaryToMatch = true;
                            }
                        }
                        else
                        {
                            if (inputX1.PrimaryTile != primary)
                            {
                                PrimaryBackup = inputX1.PrimaryTile;
                                RequiresPrimaryToMatch = true;
                            }
                        }
                    }
                }
                else if ((j + 1 < ROWS) && (m_MapTiles[i, j + 1] != null))
                {
                    // Only the lower neighbour exists, as in the first column; the same rule
                    // applies to the bottom side.
                    inputY1 = m_MapTiles[i, j + 1];

                    if (inputY1.SecondaryLocation == Map.TileSecondary.TOP_LEFT || inputY1.SecondaryLocation == Map.TileSecondary.TOP_RIGHT)
                    {
                        resultY = inputY1.SecondaryTile;
                    }
                    else
                    {
                        resultY = inputY1.PrimaryTile;
                    }

                    if (((position == Map.TileSecondary.BOTTOM_LEFT || position == Map.TileSecondary.BOTTOM_RIGHT) && resultY == type) ||
                        (position != Map.TileSecondary.BOTTOM_LEFT && position != Map.TileSecondary.BOTTOM_RIGHT && resultY == primary))
                    {
                        // tile is valid continue
                        return;
                    }
                    else
                    {
                        if (inputY1.SecondaryLocation == Map.TileSecondary.TOP_LEFT || inputY1.SecondaryLocation == Map.TileSecondary.TOP_RIGHT)
                        {
                            if (inputY1.SecondaryTile != primary)
                            {
                                PrimaryBackup = inputY1.SecondaryTile;
                                RequiresPrimaryToMatch = true;
                            }
                        }
                        else
                        {
                            if (inputY1.PrimaryTile != primary)
                            {
                                PrimaryBackup = inputY1.PrimaryTile;
                                RequiresPrimaryToMatch = true;
                            }
                        }
                    }
                }
            }
            // bottom right direction
            else if (m_vPlayerDirection.X > 0 && m_vPlayerDirection.Y > 0)
            {
                // both directions are checked
                if (i > 0 && (m_MapTiles[i - 1, j] != null) && j > 0 && m_MapTiles[i, j - 1] != null)
                {
                    // For X > 0 and Y > 0, the left and upper neighbours are checked, and the
                    // upper one's bottom-side corners face this cell. The logic mirrors the branch
                    // above with top and bottom swapped: a shared terrain is sought as a TOP_LEFT
                    // corner, and differing neighbours yield BOTTOM_LEFT for a higher left
                    // neighbour or TOP_RIGHT for a higher upper neighbour.
                    inputX1 = m_MapTiles[i - 1, j];
                    inputY1 = m_MapTiles[i, j - 1];


                    if (inputX1.SecondaryLocation == Map.TileSecondary.BOTTOM_RIGHT || inputX1.SecondaryLocation == Map.TileSecondary.TOP_RIGHT)
                    {
                        resultX = inputX1.SecondaryTile;
                    }
                    else
                    {
                        resultX = inputX1.PrimaryTile;
                    }

                    if (inputY1.SecondaryLocation == Map.TileSecondary.BOTTOM_LEFT || inputY1.SecondaryLocation == Map.TileSecondary.BOTTOM_RIGHT)
                    {
                        resultY = inputY1.SecondaryTile;
                    }
                    else
                    {
                        resultY = inputY1.PrimaryTile;
                    }

                    if (((position == Map.TileSecondary.TOP_LEFT || position == Map.TileSecondary.BOTTOM_LEFT) && resultX == type) ||
                        (position != Map.TileSecondary.TOP_LEFT && position != Map.TileSecondary.BOTTOM_LEFT && resultX == primary))
                    {
                        if (((position == Map.TileSecondary.TOP_RIGHT || position == Map.TileSecondary.TOP_LEFT) && resultY == type) ||
                            (position != Map.TileSecondary.TOP_RIGHT && position != Map.TileSecondary.TOP_LEFT && resultY == primary))
                        {
                            return;
                        }
                    }

                    if (resultX == resultY)
                    {
                        if (resultX == primary)
                        {
                            // tile is valid continue
                            return;
                        }
                        else
                        {
                            // replace the secondary
                            bool FoundValid = false;
                            Map.TileSecondaryFull changeTile = Map.TileSecondaryFull.NONE;
                            switch (resultX)
                            {
                                case Map.TileType.DESERT:
                                    changeTile = Map.TileSecondaryFull.DESERT_TL;
                                    break;
                                case Map.TileType.FOREST:
                                    changeTile = Map.TileSecondaryFull.FOREST_TL;
                                    break;
                                case Map.TileType.GRASS:
                                    changeTile = Map.TileSecondaryFull.GRASS_TL;
                                    break;
                                case Map.TileType.MOUNTAIN:
                                    changeTile = Map.TileSecondaryFull.MOUNTAIN_TL;
                                    break;
                            }

                            if (changeTile != Map.TileSecondaryFull.NONE)
                            {
                                foreach (Map.TileSecondaryFull full in SecondaryTiles)
                                {
                                    if (full == changeTile)
                                    {
                                        secondarySelection = full;
                                        FoundValid = true;
                                        break;
                                    }
                                }
                            }

                            if (FoundValid)
                            {
                                return;
                            }

                            PrimaryBackup = resultX;
                            RequiresPrimaryToMatch = true;
                            return;
                        }

                    }
                    else
                    {
                        if (resultX > resultY)
                        {
                            PrimaryBackup = resultY;
                            RequiresPrimaryToMatch = true;
                            switch (resultX)
                            {
                                case Map.TileType.DESERT:
                                    secondarySelection = Map.TileSecondaryFull.DESERT_BL;
                                    break;
                                case Map.TileType.FOREST:
                                    secondarySelection = Map.TileSecondaryFull.FOREST_BL;
                                    break;
                                case Map.TileType.GRASS:
                                    secondarySelection = Map.TileSecondaryFull.GRASS_BL;
                                    break;
                                case Map.TileType.MOUNTAIN:
                                    secondarySelection = Map.TileSecondaryFull.MOUNTAIN_BL;
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            PrimaryBackup = resultX;
                            RequiresPrimaryToMatch = true;
                            switch (resultY)
                            {
                                case Map.TileType.DESERT:
                                    secondarySelection = Map.TileSecondaryFull.DESERT_TR;
                                    break;
                                case Map.TileType.FOREST:
                                    secondarySelection = Map.TileSecondaryFull.FOREST_TR;
                                    break;
                                case Map.TileType.GRASS:
                                    secondarySelection = Map.TileSecondaryFull.GRASS_TR;
                                    break;
                                case Map.TileType.MOUNTAIN:
                                    secondarySelection = Map.TileSecondaryFull.MOUNTAIN_TR;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
                else if ((i > 0) && (m_MapTiles[i - 1, j] != null))
                {
                    // Only the left neighbour exists, as for top-row cells with this heading.
                    inputX1 = m_MapTiles[i - 1, j];

                    if (inputX1.SecondaryLocation == Map.TileSecondary.BOTTOM_RIGHT || inputX1.SecondaryLocation == Map.TileSecondary.TOP_RIGHT)
                    {
                        resultX = inputX1.SecondaryTile;
                    }
                    else
                    {
                        resultX = inputX1.PrimaryTile;
                    }

                    if ((position == Map.TileSecondary.TOP_LEFT || position == Map.TileSecondary.BOTTOM_LEFT) && resultX == type)
                    {
                        // tile is valid continue
                        return;
                    }
                    else if (position != Map.TileSecondary.TOP_LEFT && position != Map.TileSecondary.BOTTOM_LEFT && resultX == primary)
                    {
                        // tile is valid continue
                        return;
                    }
                    else
                    {
                        // tile is invalid
                        if (inputX1.SecondaryLocation == Map.TileSecondary.BOTTOM_RIGHT || inputX1.SecondaryLocation == Map.TileSecondary.TOP_RIGHT)
                        {
                            if (inputX1.SecondaryTile != primary)
                            {
                                PrimaryBackup = inputX1.SecondaryTile;
                                RequiresPrimaryToMatch = true;
                            }
                        }
                        else
                        {
                            if (inputX1.PrimaryTile != primary && (position != Map.TileSecondary.TOP_LEFT || position != Map.TileSecondary.BOTTOM_LEFT))
                            {
                                PrimaryBackup = inputX1.PrimaryTile;
                                RequiresPrimaryToMatch = true;
                            }
                        }
                    }
                }
                else if ((j > 0) && m_MapTiles[i, j - 1] != null)
                {
                    // Only the upper neighbour exists, as in the first column.
                    inputY1 = m_MapTiles[i, j - 1];

                    if (inputY1.SecondaryLocation == Map.TileSecondary.BOTTOM_LEFT || inputY1.SecondaryLocation == Map.TileSecondary.BOTTOM_RIGHT)
                    {
                        resultY = inputY1.SecondaryTile;
                    }
                    else
                    {
                        resultY = inputY1.PrimaryTile;
                    }

                    if (((position == Map.TileSecondary.TOP_RIGHT || position == Map.TileSecondary.TOP_LEFT) && resultY == type) ||
                        (position != Map.TileSecondary.TOP_RIGHT && position != Map.TileSecondary.TOP_LEFT && resultY == primary))
                    {
                        return;
                    }
                    else
                    {
                        if (inputY1.SecondaryLocation == Map.TileSecondary.BOTTOM_LEFT || inputY1.SecondaryLocation == Map.TileSecondary.BOTTOM_RIGHT)
                        {
                            if (inputY1.SecondaryTile != primary)
                            {
                                PrimaryBackup = inputY1.SecondaryTile;
                                RequiresPrimaryToMatch = true;
                            }
                        }
                        else
                        {
                            if (inputY1.PrimaryTile != primary && (position != Map.TileSecondary.TOP_RIGHT || position != Map.TileSecondary.TOP_LEFT))
                            {
                                PrimaryBackup = inputY1.PrimaryTile;
                                RequiresPrimaryToMatch = true;
                            }
                        }
                    }
                }
            }
            // bottom left direction
            else if (m_vPlayerDirection.X < 0 && m_vPlayerDirection.Y < 0)
            {
                // both directions are checked
                if (i + 1 < COLUMNS && (m_MapTiles[i + 1, j] != null) && j + 1 < ROWS && m_MapTiles[i, j + 1] != null)
                {
                    // For X < 0 and Y < 0, the right neighbour, whose left-side corners face this
                    // cell, and the lower neighbour are checked. A shared terrain is sought as a
                    // BOTTOM_RIGHT corner; differing neighbours yield TOP_RIGHT for a higher right
                    // neighbour or BOTTOM_LEFT for a higher lower neighbour.
                    inputX1 = m_MapTiles[i + 1, j];
                    inputY1 = m_MapTiles[i, j + 1];


                    if (inputX1.SecondaryLocation == Map.TileSecondary.BOTTOM_LEFT || inputX1.SecondaryLocation == Map.TileSecondary.TOP_LEFT)
                    {
                        resultX = inputX1.SecondaryTile;
                    }
                    else
                    {
                        resultX = inputX1.PrimaryTile;
                    }

                    if (inputY1.SecondaryLocation == Map.TileSecondary.TOP_LEFT || inputY1.SecondaryLocation == Map.TileSecondary.TOP_RIGHT)
                    {
                        resultY = inputY1.SecondaryTile;
                    }
                    else
                    {
                        resultY = inputY1.PrimaryTile;
                    }

                    if (((position == Map.TileSecondary.TOP_RIGHT || position == Map.TileSecondary.BOTTOM_RIGHT) && resultX == type) ||
                        (position != Map.TileSecondary.TOP_RIGHT && position != Map.TileSecondary.BOTTOM_RIGHT && resultX == primary))
                    {
                        if (((position == Map.TileSecondary.BOTTOM_LEFT || position == Map.TileSecondary.BOTTOM_RIGHT) && resultY == type) ||
                            (position != Map.TileSecondary.BOTTOM_LEFT && position != Map.TileSecondary.BOTTOM_RIGHT && resultY == primary))
                        {
                            return;
                        }
                    }

                    if (resultX == resultY)
                    {
                        if (resultX == primary)
                        {
                            // tile is valid continue
                            return;
                        }
                        else
                        {
                            // replace the secondary
                            bool FoundValid = false;
                            Map.TileSecondaryFull changeTile = Map.TileSecondaryFull.NONE;
                            switch (resultX)
                            {
                                case Map.TileType.DESERT:
                                    changeTile = Map.TileSecondaryFull.DESERT_BR;
                                    break;
                                case Map.TileType.FOREST:
                                    changeTile = Map.TileSecondaryFull.FOREST_BR;
                                    break;
                                case Map.TileType.GRASS:
                                    changeTile = Map.TileSecondaryFull.GRASS_BR;
                                    break;
                                case Map.TileType.MOUNTAIN:
                                    changeTile = Map.TileSecondaryFull.MOUNTAIN_BR;
                                    break;
                            }

                            if (changeTile != Map.TileSecondaryFull.NONE)
                            {
                                foreach (Map.TileSecondaryFull full in SecondaryTiles)
                                {
                                    if (full == changeTile)
                                    {
                                        secondarySelection = full;
                                        FoundValid = true;
                                        break;
                                    }
                                }
                            }

                            if (FoundValid)
                            {
                                return;
                            }

                            PrimaryBackup = resultX;
                            RequiresPrimaryToMatch = true;
                            return;
                        }

                    }
                    else
                    {
                        if (resultX > resultY)
                        {
                            PrimaryBackup = resultY;
                            RequiresPrimaryToMatch = true;
                            switch (resultX)
                            {
                                case Map.TileType.DESERT:
                                    secondarySelection = Map.TileSecondaryFull.DESERT_TR;
                                    break;
                                case Map.TileType.FOREST:
                                    secondarySelection = Map.TileSecondaryFull.FOREST_TR;
                                    break;
                                case Map.TileType.GRASS:
                                    secondarySelection = Map.TileSecondaryFull.GRASS_TR;
                                    break;
                                case Map.TileType.MOUNTAIN:
                                    secondarySelection = Map.TileSecondaryFull.MOUNTAIN_TR;
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            PrimaryBackup = resultX;
                            RequiresPrimaryToMatch = true;
                            switch (resultY)
                            {
                                case Map.TileType.DESERT:
                                    secondarySelection = Map.TileSecondaryFull.DESERT_BL;
                                    break;
                                case Map.TileType.FOREST:
                                    secondarySelection = Map.TileSecondaryFull.FOREST_BL;
                                    break;
                                case Map.TileType.GRASS:
                                    secondarySelection = Map.TileSecondaryFull.GRASS_BL;
                                    break;
                                case Map.TileType.MOUNTAIN:
                                    secondarySelection = Map.TileSecondaryFull.MOUNTAIN_BL;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
                else if ((i + 1 < COLUMNS) && (m_MapTiles[i + 1, j] != null))
                {
                    // Only the right neighbour exists, as for bottom-row cells with this heading.
                    inputX1 = m_MapTiles[i + 1, j];

                    if (inputX1.SecondaryLocation == Map.TileSecondary.BOTTOM_LEFT || inputX1.SecondaryLocation == Map.TileSecondary.TOP_LEFT)
                    {
                        resultX = inputX1.SecondaryTile;
                    }
                    else
                    {
                        resultX = inputX1.PrimaryTile;
                    }

                    if ((position == Map.TileSecondary.BOTTOM_RIGHT || position == Map.TileSecondary.TOP_RIGHT) && resultX == type)
                    {
                        // tile is valid continue
                        return;
                    }
                    else if (position != Map.TileSecondary.BOTTOM_RIGHT && position != Map.TileSecondary.TOP_RIGHT && resultX == primary)
                    {
                        // tile is valid continue
                        return;
                    }
                    else
                    {
                        // tile is invalid
                        if (inputX1.SecondaryLocation == Map.TileSecondary.BOTTOM_LEFT || inputX1.SecondaryLocation == Map.TileSecondary.TOP_LEFT)
                        {
                            if (inputX1.SecondaryTile != primary)
                            {
                                PrimaryBackup = inputX1.SecondaryTile;
                                RequiresPrimaryToMatch = true;
                            }
                        }
                        else
                        {
                            if (inputX1.PrimaryTile != primary)
                            {
                                PrimaryBackup = inputX1.PrimaryTile;
                                RequiresPrimaryToMatch = true;
                            }
                        }
                    }
                }
                else if ((j + 1 < ROWS) && (m_MapTiles[i, j + 1] != null))
                {
                    // Only the lower neighbour exists, as in the last column.
                    inputY1 = m_MapTiles[i, j + 1];

                    if (inputY1.SecondaryLocation == Map.TileSecondary.TOP_LEFT || inputY1.SecondaryLocation == Map.TileSecondary.TOP_RIGHT)
                    {
                        resultY = inputY1.SecondaryTile;
                    }
                    else
                    {
                        resultY = inputY1.PrimaryTile;
                    }

                    if ((position == Map.TileSecondary.BOTTOM_RIGHT || position == Map.TileSecondary.BOTTOM_LEFT) && resultY == type ||
                        (position != Map.TileSecondary.BOTTOM_RIGHT && position != Map.TileSecondary.BOTTOM_LEFT && resultY == primary))
                    {
                        return;
                    }
                    else
                    {
                        if (inputY1.SecondaryLocation == Map.TileSecondary.TOP_LEFT || inputY1.SecondaryLocation == Map.TileSecondary.TOP_RIGHT)
                        {
                            if (inputY1.SecondaryTile != primary)
                            {
                                PrimaryBackup = inputY1.SecondaryTile;
                                RequiresPrimaryToMatch = true;
                            }
                        }
                        else
                        {
                            if (inputY1.PrimaryTile != primary)
                            {
                                PrimaryBackup = inputY1.PrimaryTile;
                                RequiresPrimaryToMatch = true;
                            }
                        }
                    }
                }
            }
            // top left direction
            else if (m_vPlayerDirection.X < 0 && m_vPlayerDirection.Y > 0)
            {
                // both directions are checked
                if (i + 1 < COLUMNS && (m_MapTiles[i + 1, j] != null) && j > 0 && m_MapTiles[i, j - 1] != null)
                {
                    // For X < 0 and Y > 0, the right and upper neighbours are checked. A shared
                    // terrain is sought as a TOP_RIGHT corner; differing neighbours yield
                    // BOTTOM_RIGHT for a higher right neighbour or TOP_LEFT for a higher upper
                    // neighbour.
                    inputX1 = m_MapTiles[i + 1, j];
                    inputY1 = m_MapTiles[i, j - 1];


                    if (inputX1.SecondaryLocation == Map.TileSecondary.BOTTOM_LEFT || inputX1.SecondaryLocation == Map.TileSecondary.TOP_LEFT)
                    {
                        resultX = inputX1.SecondaryTile;
                    }
                    else
                    {
                        resultX = inputX1.PrimaryTile;
                    }

                    if (inputY1.SecondaryLocation == Map.TileSecondary.BOTTOM_LEFT || inputY1.SecondaryLocation == Map.TileSecondary.BOTTOM_RIGHT)
                    {
                        resultY = inputY1.SecondaryTile;
                    }
                    else
                    {
                        resultY = inputY1.PrimaryTile;
                    }

                    if (((position == Map.TileSecondary.TOP_RIGHT || position == Map.TileSecondary.BOTTOM_RIGHT) && resultX == type) ||
                        (position != Map.TileSecondary.TOP_RIGHT && position != Map.TileSecondary.BOTTOM_RIGHT && resultX == primary))
                    {
                        if (((position == Map.TileSecondary.TOP_RIGHT || position == Map.TileSecondary.TOP_LEFT) && resultY == type) ||
                            (position != Map.TileSecondary.TOP_RIGHT && position != Map.TileSecondary.TOP_LEFT && resultY == primary))
                        {
                            return;
                        }
                    }

                    if (resultX == resultY)
                    {
                        if (resultX == primary)
                        {
                            // tile is valid continue
                            return;
                        }
                        else
                        {
                            // replace the secondary
                            bool FoundValid = false;
                            Map.TileSecondaryFull changeTile = Map.TileSecondaryFull.NONE;
                            switch (resultX)
                            {
                                case Map.TileType.DESERT:
                                    changeTile = Map.TileSecondaryFull.DESERT_TR;
                                    break;
                                case Map.TileType.FOREST:
                                    changeTile = Map.TileSecondaryFull.FOREST_TR;
                                    break;
                                case Map.TileType.GRASS:
                                    changeTile = Map.TileSecondaryFull.GRASS_TR;
                                    break;
                                case Map.TileType.MOUNTAIN:
                                    changeTile = Map.TileSecondaryFull.MOUNTAIN_TR;
                                    break;
                            }

                            if (changeTile != Map.TileSecondaryFull.NONE)
                            {
                                foreach (Map.TileSecondaryFull full in SecondaryTiles)
                                {
                                    if (full == changeTile)
                                    {
                                        secondarySelection = full;
                                        FoundValid = true;
                                        break;
                                    }
                                }
                            }

                            if (FoundValid)
                            {
                                return;
                            }

                            PrimaryBackup = resultX;
                            RequiresPrimaryToMatch = true;
                            return;
                        }

                    }
                    else
                    {
                        if (resultX > resultY)
                        {
                            PrimaryBackup = resultY;
                            RequiresPrimaryToMatch = true;
                            switch (resultX)
                            {
                                case Map.TileType.DESERT:
                                    secondarySelection = Map.TileSecondaryFull.DESERT_BR;
                                    break;
                                case Map.TileType.FOREST:
                                    secondarySelection = Map.TileSecondaryFull.FOREST_BR;
                                    break;
                                case Map.TileType.GRASS:
                                    secondarySelection = Map.TileSecondaryFull.GRASS_BR;
                                    break;
                                case Map.TileType.MOUNTAIN:
                                    secondarySelection = Map.TileSecondaryFull.MOUNTAIN_BR;
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            PrimaryBackup = resultX;
                            RequiresPrimaryToMatch = true;
                            switch (resultY)
                            {
                                case Map.TileType.DESERT:
                                    secondarySelection = Map.TileSecondaryFull.DESERT_TL;
                                    break;
                                case Map.TileType.FOREST:
                                    secondarySelection = Map.TileSecondaryFull.FOREST_TL;
                                    break;
                                case Map.TileType.GRASS:
                                    secondarySelection = Map.TileSecondaryFull.GRASS_TL;
                                    break;
                                case Map.TileType.MOUNTAIN:
                                    secondarySelection = Map.TileSecondaryFull.MOUNTAIN_TL;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
                else if ((i + 1 < COLUMNS) && (m_MapTiles[i + 1, j] != null))
                {
                    // Only the right neighbour exists, as for top-row cells with this heading.
                    inputX1 = m_MapTiles[i + 1, j];

                    if (inputX1.SecondaryLocation == Map.TileSecondary.TOP_LEFT || inputX1.SecondaryLocation == Map.TileSecondary.BOTTOM_LEFT)
                    {
                        resultX = inputX1.SecondaryTile;
                    }
                    else
                    {
                        resultX = inputX1.PrimaryTile;
                    }

                    if ((position == Map.TileSecondary.TOP_RIGHT || position == Map.TileSecondary.BOTTOM_RIGHT) && resultX == type)
                    {
                        // tile is valid continue
                        return;
                    }
                    else if (position != Map.TileSecondary.TOP_RIGHT && position != Map.TileSecondary.BOTTOM_RIGHT && resultX == primary)
                    {
                        // tile is valid continue
                        return;
                    }
                    else
                    {
                        // tile is invalid
                        if (inputX1.SecondaryLocation == Map.TileSecondary.TOP_LEFT || inputX1.SecondaryLocation == Map.TileSecondary.BOTTOM_LEFT)
                        {
                            if (inputX1.SecondaryTile != primary)
                            {
                                PrimaryBackup = inputX1.SecondaryTile;
                                RequiresPrimaryToMatch = true;
                            }
                        }
                        else
                        {
                            if (inputX1.PrimaryTile != primary)
                            {
                                PrimaryBackup = inputX1.PrimaryTile;
                                RequiresPrimaryToMatch = true;
                            }
                        }
                    }
                }
                else if ((j > 0) && m_MapTiles[i, j - 1] != null)
                {
                    // Only the upper neighbour exists, as in the last column.
                    inputY1 = m_MapTiles[i, j - 1];

                    if ((inputY1.SecondaryLocation == Map.TileSecondary.BOTTOM_LEFT || inputY1.SecondaryLocation == Map.TileSecondary.BOTTOM_RIGHT))
                    {
                        resultY = inputY1.SecondaryTile;
                    }
                    else
                    {
                        resultY = inputY1.PrimaryTile;
                    }

                    if (((position == Map.TileSecondary.TOP_LEFT || position == Map.TileSecondary.TOP_RIGHT) && resultY == type) ||
                        (position != Map.TileSecondary.TOP_LEFT && position != Map.TileSecondary.TOP_RIGHT && resultY == primary))
                    {
                        return;
                    }
                    else
                    {
                        if ((inputY1.SecondaryLocation == Map.TileSecondary.BOTTOM_LEFT || inputY1.SecondaryLocation == Map.TileSecondary.BOTTOM_RIGHT))
                        {
                            if (inputY1.SecondaryTile != primary)
                            {
                                PrimaryBackup = inputY1.SecondaryTile;
                                RequiresPrimaryToMatch = true;
                            }
                        }
                        else
                        {
                            if (inputY1.PrimaryTile != primary)
                            {
                                PrimaryBackup = inputY1.PrimaryTile;
                                RequiresPrimaryToMatch = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prunes SecondaryTiles for one neighbour whose edge terrain is type and which lies on
        /// side dir of the cell. On the facing side, only corners of that same terrain survive;
        /// corners of that terrain on the far side are removed too. For example, a DESERT edge on
        /// the left keeps DESERT_BL, DESERT_TL and every right-side corner except DESERT_BR and
        /// DESERT_TR. List.Remove ignores absent values, so the list need not contain every entry
        /// named.
        /// </summary>
        private void RemoveSecondaryTiles(Map.TileType type, Map.FACE dir)
        {
            // NONE, COUNT and any other type match no case and remove nothing.
            switch (type)
            {
                case Map.TileType.DESERT:
                    switch (dir)
                    {
                        case Map.FACE.LEFT: // left
                            {
                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_BR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_TR);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_BL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_TL);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_BL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_TL);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_BL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_TL);
                            }
                            break;
                        // The lower neighbour meets this cell's bottom corners, so the non-desert
                        // BL and BR corners go, along with desert's own top corners.
                        case Map.FACE.BOTTOM: // bottom
                            {
                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_TL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_TR);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_BL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_BR);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_BL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_BR);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_BL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_BR);
                            }
                            break;
                        case Map.FACE.RIGHT: // right
                            {
                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_TL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_BL);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_TR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_BR);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_TR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_BR);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_TR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_BR);
                            }
                            break;
                        case Map.FACE.TOP: // top
                            {
                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_BR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_BL);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_TR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_TL);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_TR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_TL);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_TR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_TL);
                            }
                            break;

                    }
                    break;
                case Map.TileType.FOREST:
                    switch (dir)
                    {
                        case Map.FACE.LEFT: // left
                            {
                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_BR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_TR);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_BL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_TL);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_BL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_TL);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_BL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_TL);
                            }
                            break;
                        case Map.FACE.BOTTOM: // bottom
                            {
                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_TL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_TR);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_BL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_BR);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_BL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_BR);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_BL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_BR);
                            }
                            break;
                        case Map.FACE.RIGHT: // right
                            {
                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_TL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_BL);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_TR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_BR);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_TR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_BR);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_TR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_BR);
                            }
                            break;
                        case Map.FACE.TOP: // top
                            {
                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_BL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_BR);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_TR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_TL);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_TR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_TL);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_TR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_TL);
                            }
                            break;
                    }
                    break;
                case Map.TileType.GRASS:
                    switch (dir)
                    {
                        case Map.FACE.LEFT: // left
                            {
                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_BR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_TR);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_BL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_TL);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_BL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_TL);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_BL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_TL);
                            }
                            break;
                        case Map.FACE.BOTTOM: // bottom
                            {
                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_TR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_TL);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_BR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_BL);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_BR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_BL);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_BR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_BL);
                            }
                            break;
                        case Map.FACE.RIGHT: // right
                            {
                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_BL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_TL);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_TR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_BR);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_TR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_BR);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_TR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_BR);
                            }
                            break;
                        case Map.FACE.TOP: // top
                            {
                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_BL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_BR);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_TR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_TL);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_TR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_TL);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_TR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_TL);
                            }
                            break;
                    }
                    break;
                case Map.TileType.MOUNTAIN:
                    switch (dir)
                    {
                        case Map.FACE.LEFT: // left
                            {
                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_BR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_TR);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_BL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_TL);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_BL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_TL);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_BL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_TL);
                            }
                            break;
                        case Map.FACE.BOTTOM: // bottom
                            {
                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_TR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_TL);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_BL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_BR);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_BL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_BR);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_BL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_BR);
                            }
                            break;
                        case Map.FACE.RIGHT: // right
                            {
                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_TL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_BL);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_TR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_BR);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_TR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_BR);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_TR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_BR);
                            }
                            break;
                        case Map.FACE.TOP: // top
                            {
                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_BL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_BR);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_TR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_TL);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_TR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_TL);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_TR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_TL);
                            }
                            break;
                    }
                    break;
                // WATER has no corner pieces, so every corner on the facing side is removed and
                // the far side is left alone.
                case Map.TileType.WATER:
                    switch (dir)
                    {
                        case Map.FACE.LEFT: // left
                            {
                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_BL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_TL);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_BL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_TL);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_BL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_TL);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_BL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_TL);
                            }
                            break;
                        case Map.FACE.BOTTOM: // bottom
                            {
                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_BL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_BR);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_BL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_BR);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_BL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_BR);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_BL);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_BR);
                            }
                            break;
                        case Map.FACE.RIGHT: // right
                            {
                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_TR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_BR);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_TR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_BR);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_TR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_BR);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_TR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_BR);
                            }
                            break;
                        case Map.FACE.TOP: // top
                            {
                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_TR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.MOUNTAIN_TL);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_TR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.GRASS_TL);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_TR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.FOREST_TL);

                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_TR);
                                SecondaryTiles.Remove(Map.TileSecondaryFull.DESERT_TL);
                            }
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Picks a random primary terrain for cell (i, j) from those its placed neighbours allow.
        /// Each neighbour contributes the terrain on its side facing this cell and caps the choice
        /// at that terrain's rank, so the primary never ranks above any neighbour edge. For
        /// example, beside a DESERT edge and a FOREST edge the choices are WATER, GRASS and DESERT.
        /// </summary>
        private Map.TileType FindValidTile(int i, int j)
        {
            // PrimaryTiles is shared scratch, rebuilt from all five terrains for each cell.
            PrimaryTiles.Clear();

            
            PrimaryTiles.Add(Map.TileType.DESERT);
            PrimaryTiles.Add(Map.TileType.FOREST);
            PrimaryTiles.Add(Map.TileType.GRASS);
            PrimaryTiles.Add(Map.TileType.MOUNTAIN);
            PrimaryTiles.Add(Map.TileType.WATER);

            // left check
            if (i > 0)
            {
                if (m_MapTiles[i - 1, j] != null)
                {
                    // A corner on the neighbour's right side counts as its edge toward this cell;
                    // otherwise its primary does.
                    if (m_MapTiles[i - 1, j].SecondaryLocation == Map.TileSecondary.TOP_RIGHT || m_MapTiles[i - 1, j].SecondaryLocation == Map.TileSecondary.BOTTOM_RIGHT)
                    {
                        RemovePrimaryTiles(m_MapTiles[i - 1, j].SecondaryTile);
                    }
                    else
                    {
                        RemovePrimaryTiles(m_MapTiles[i - 1, j].PrimaryTile);
                    }
                }
                
            }

            // right check
            if (i + 1 < COLUMNS)
            {
                if (m_MapTiles[i + 1, j] != null)
                {
                    if (m_MapTiles[i + 1, j].SecondaryLocation == Map.TileSecondary.TOP_LEFT || m_MapTiles[i + 1, j].SecondaryLocation == Map.TileSecondary.BOTTOM_LEFT)
                    {
                        RemovePrimaryTiles(m_MapTiles[i + 1, j].SecondaryTile);
                    }
                    else
                    {
                        RemovePrimaryTiles(m_MapTiles[i + 1, j].PrimaryTile);
                    }
                }

                
            }

            // top check
            if (j > 0)
            {
                if (m_MapTiles[i, j - 1] != null)
                {
                    if (m_MapTiles[i, j - 1].SecondaryLocation == Map.TileSecondary.BOTTOM_LEFT || m_MapTiles[i, j - 1].SecondaryLocation == Map.TileSecondary.BOTTOM_RIGHT)
                    {
                        RemovePrimaryTiles(m_MapTiles[i, j - 1].SecondaryTile);
                    }
                    else
                    {
                        RemovePrimaryTiles(m_MapTiles[i, j - 1].PrimaryTile);
                    }
                }
                
            }

            // bottom check
            if (j + 1 < ROWS)
            {
                if (m_MapTiles[i, j + 1] != null)
                {
                    if (m_MapTiles[i, j + 1].SecondaryLocation == Map.TileSecondary.TOP_LEFT || m_MapTiles[i, j + 1].SecondaryLocation == Map.TileSecondary.TOP_RIGHT)
                    {
                        RemovePrimaryTiles(m_MapTiles[i, j + 1].SecondaryTile);
                    }
                    else
                    {
                        RemovePrimaryTiles(m_MapTiles[i, j + 1].PrimaryTile);
                    }
                }
                
            }

            // The list is never empty, because RemovePrimaryTiles never removes WATER and its
            // WATER case puts it back, so Count is at least 1.
            return PrimaryTiles[staticMembers.Random(PrimaryTiles.Count)];
        }


        /// <summary>
        /// Caps the candidate primaries at the rank of a neighbour's edge terrain. Removing an
        /// entry that is already gone has no effect, so several neighbours combine to the lowest
        /// cap.
        /// </summary>
        private void RemovePrimaryTiles(Map.TileType type)
        {
            switch (type)
            {
                // A water neighbour forces water: the list is reduced to WATER alone, even if
                // other neighbours had allowed more.
                case Map.TileType.WATER:
                    PrimaryTiles.Clear();
                    PrimaryTiles.Add(Map.TileType.WATER);
                    return;
                case Map.TileType.GRASS:
                    PrimaryTiles.Remove(Map.TileType.MOUNTAIN);
                    PrimaryTiles.Remove(Map.TileType.FOREST);
                    PrimaryTiles.Remove(Map.TileType.DESERT);
                    return;
                case Map.TileType.DESERT:
                    PrimaryTiles.Remove(Map.TileType.MOUNTAIN);
                    PrimaryTiles.Remove(Map.TileType.FOREST);
                    return;
                case Map.TileType.FOREST:
                    PrimaryTiles.Remove(Map.TileType.MOUNTAIN);
                    return;
                // MOUNTAIN is the highest rank and caps nothing.
                case Map.TileType.MOUNTAIN:
                    return;
                default:
                    break;
            }
        }

        // loads the map properties
        // keep this in mind when you are setting up the primary textures
        public void LoadContent(IServiceProvider services)
        {
            // The ContentManager is created once, with root directory Content, and reused on later
            // calls.
            if (content == null)
            {
                content = new ContentManager(services, "Content");
            }

            // Update and Draw both read these textures, so LoadContent must be called before
            // either of them.
            m_tDesert               = content.Load<Texture2D>("Backgrounds/Tiles/DesertFull");
            m_tDesert_BackLeft      = content.Load<Texture2D>("Backgrounds/Tiles/DesertBL");
            m_tDesert_BackRight     = content.Load<Texture2D>("Backgrounds/Tiles/DesertBR");
            m_tDesert_TopLeft       = content.Load<Texture2D>("Backgrounds/Tiles/DesertTL");
            m_tDesert_TopRight      = content.Load<Texture2D>("Backgrounds/Tiles/DesertTR");

            m_tForest               = content.Load<Texture2D>("Backgrounds/Tiles/ForestFull");
            m_tForest_BackLeft      = content.Load<Texture2D>("Backgrounds/Tiles/ForestBL");
            m_tForest_BackRight     = content.Load<Texture2D>("Backgrounds/Tiles/ForestBR");
            m_tForest_TopLeft       = content.Load<Texture2D>("Backgrounds/Tiles/ForestTL");
            m_tForest_TopRight      = content.Load<Texture2D>("Backgrounds/Tiles/ForestTR");

            m_tGrass                = content.Load<Texture2D>("Backgrounds/Tiles/GrassFull");
            m_tGrass_BackLeft       = content.Load<Texture2D>("Backgrounds/Tiles/GrassBL");
            m_tGrass_BackRight      = content.Load<Texture2D>("Backgrounds/Tiles/GrassBR");
            m_tGrass_TopLeft        = content.Load<Texture2D>("Backgrounds/Tiles/GrassTL");
            m_tGrass_TopRight       = content.Load<Texture2D>("Backgrounds/Tiles/GrassTR");

            m_tMountain             = content.Load<Texture2D>("Backgrounds/Tiles/MountainFull");
            m_tMountain_BackLeft    = content.Load<Texture2D>("Backgrounds/Tiles/MountainBL");
            m_tMountain_BackRight   = content.Load<Texture2D>("Backgrounds/Tiles/MountainBR");
            m_tMountain_TopLeft     = content.Load<Texture2D>("Backgrounds/Tiles/MountainTL");
            m_tMountain_TopRight    = content.Load<Texture2D>("Backgrounds/Tiles/MountainTR");

            // m_tWater's size sets the wrap step in Update and the rectangle in LoadSettings, so
            // it must be loaded before LoadSettings runs.
            m_tWater                = content.Load<Texture2D>("Backgrounds/Tiles/WaterFull");

            LoadSettings();
        }

        /// <summary>
        /// Sets sourceRect to the full water texture. Because it reads m_tWater, it works only
        /// after LoadContent has loaded that texture.
        /// </summary>
        private void LoadSettings()
        {
            // load in a default rectangle to draw based on the water's width and height
            sourceRect = new Rectangle(0, 0, m_tWater.Width, m_tWater.Height);
        }

        // used to load content for the small base and small cannon
        // that will go in the refinery
        private void LoadRefineryBattle()
        {
            // sprites that go on top the graphic
            m_tSmallBase = content.Load<Texture2D>(RefineryBattle_Config.SmallBase);
            // Update calls this in the frame the fade-out completes, so these loads happen during
            // a frame. ContentManager.Load returns its cached asset for a name it has already
            // loaded, so a later battle does not reload repeated names. The stage list is cleared
            // next, so no stage from an earlier battle remains in it.
            m_tSmallCannon = content.Load<Texture2D>(RefineryBattle_Config.SmallCannon);


            // clear all the main graphics
            m_tRefineryStages.Clear();

            // Load in all the textures based on the refinery level
            switch (m_refLevel)
            {
                // Level 0 builds a two-stage set, a blank stage then a floor, plus base parts
                // drawn over it. It is the only case that rebuilds m_tBaseStuff and m_vBaseStuff.
                case 0:

                    m_tBaseStuff.Clear();
                    m_vBaseStuff.Clear();

                    // load in a blank
                    m_tRefineryStages.Add(content.Load<Texture2D>(RefineryBattle_Config.Level1B_0));
                    // load in a general floor background
                    m_tRefineryStages.Add(content.Load<Texture2D>("Backgrounds/EndGame/concrete"));

                    // determines how much of the base to draw
                    int amount = (int)(((float)m_nTotalPlayerCash / Store_Config.BigBoomDevicePrice) * End_Game_Config.numDefenseParts);

                    // amount is the share of the device price that the player's cash covers,
                    // scaled to End_Game_Config.numDefenseParts and truncated. For example, cash
                    // 450, price 1000 and 10 parts give (int)4.5 = 4, which loads reactors 1 to 4.
                    // Zero or negative cash gives 0 or less, so only the base is added.
                    if (amount > 0)
                    {
                        m_tBaseStuff.Add(content.Load<Texture2D>("Backgrounds/EndGame/reactor1"));
                        m_vBaseStuff.Add(End_Game_Config.reactor1);
                    }

                    if (amount > 1)
                    {
                        m_tBaseStuff.Add(content.Load<Texture2D>("Backgrounds/EndGame/reactor2"));
                        m_vBaseStuff.Add(End_Game_Config.reactor2);
                    }

                    if (amount > 2)
                    {
                        m_tBaseStuff.Add(content.Load<Texture2D>("Backgrounds/EndGame/reactor3"));
                        m_vBaseStuff.Add(End_Game_Config.reactor3);
                    }

                    if (amount > 3)
                    {
                        m_tBaseStuff.Add(content.Load<Texture2D>("Backgrounds/EndGame/reactor4"));
                        m_vBaseStuff.Add(End_Game_Config.reactor4);
                    }

                    if (amount > 4)
                    {
                        m_tBaseStuff.Add(content.Load<Texture2D>("Backgrounds/EndGame/reactor5"));
                        m_vBaseStuff.Add(End_Game_Config.reactor5);
                    }

                    if (amount > 5)
                    {
                        m_tBaseStuff.Add(content.Load<Texture2D>("Backgrounds/EndGame/reactor6"));
                        m_vBaseStuff.Add(End_Game_Config.reactor6);
                    }


                    // The base is always added, after the reactors and before the turret, so it is
                    // drawn over the reactors and under the turret.
                    m_tBaseStuff.Add(content.Load<Texture2D>("Backgrounds/EndGame/base"));
                    m_vBaseStuff.Add(End_Game_Config.theBase);
                    

                    // Above 6, the turret is added as two layers, back then front, sharing one
                    // position so they stack.
                    if (amount > 6)
                    {
                        m_tBaseStuff.Add(content.Load<Texture2D>("Backgrounds/EndGame/turret-back"));
                        m_tBaseStuff.Add(content.Load<Texture2D>("Backgrounds/EndGame/turret"));
                        m_vBaseStuff.Add(End_Game_Config.turret_top_left);
                        m_vBaseStuff.Add(End_Game_Config.turret_top_left);
                        
                    }

                    m_ID = 0;
                    break;
                // Levels 1 to 5 only replace the stage list. The base-part lists keep whatever
                // they held, and DrawRefineryBattle draws them only for level 0.
                case 1:
                    // load in a blank or failure
                    m_tRefineryStages.Add(content.Load<Texture2D>(RefineryBattle_Config.Level1B_0));
                    // load in the grungy background
                    m_tRefineryStages.Add(content.Load<Texture2D>(RefineryBattle_Config.Level1B_1));
                    // load in the dirty machines
                    m_tRefineryStages.Add(content.Load<Texture2D>(RefineryBattle_Config.Level1B_2));
                    // load in the volcano
                    m_tRefineryStages.Add(content.Load<Texture2D>(RefineryBattle_Config.Level1B_3));

                    m_ID = RefineryBattle_Config.Level1B_ID;
                    break;
                case 2:
                    // large platform with the fire
                    m_tRefineryStages.Add(content.Load<Texture2D>(RefineryBattle_Config.Level2A_1));
                    // middle platform with the middle fire
                    m_tRefineryStages.Add(content.Load<Texture2D>(RefineryBattle_Config.Level2A_2));
                    // small platform with the refinery building
                    m_tRefineryStages.Add(content.Load<Texture2D>(RefineryBattle_Config.Level2A_3));
                    // level 1 fire
                    m_tRefineryStages.Add(content.Load<Texture2D>(RefineryBattle_Config.Level2A_4));
                    // level 2 fire
                    m_tRefineryStages.Add(content.Load<Texture2D>(RefineryBattle_Config.Level2A_5));

                    m_ID = RefineryBattle_Config.Level2A_ID;
                    break;
                case 3:
                    // small platform in water
                    m_tRefineryStages.Add(content.Load<Texture2D>(RefineryBattle_Config.Level3A_1));
                    // small dock
                    m_tRefineryStages.Add(content.Load<Texture2D>(RefineryBattle_Config.Level3A_2));
                    // large expensive building
                    m_tRefineryStages.Add(content.Load<Texture2D>(RefineryBattle_Config.Level3A_3));
                    // orange boost
                    m_tRefineryStages.Add(content.Load<Texture2D>(RefineryBattle_Config.Level3A_4));
                    // red boost
                    m_tRefineryStages.Add(content.Load<Texture2D>(RefineryBattle_Config.Level3A_5));

                    m_ID = RefineryBattle_Config.Level3A_ID;
                    break;
                // Levels 4 and 5 share the same seven-stage set and ID.
                case 4:
                case 5:
                    // beginning of the refinery
                    m_tRefineryStages.Add(content.Load<Texture2D>(RefineryBattle_Config.Level4A_1));
                    // blue conveyor belt
                    m_tRefineryStages.Add(content.Load<Texture2D>(RefineryBattle_Config.Level4A_2));
                    // green conveyor belt
                    m_tRefineryStages.Add(content.Load<Texture2D>(RefineryBattle_Config.Level4A_3));
                    // machinery bouncing
                    m_tRefineryStages.Add(content.Load<Texture2D>(RefineryBattle_Config.Level4A_4));
                    // pipes 1 
                    m_tRefineryStages.Add(content.Load<Texture2D>(RefineryBattle_Config.Level4A_5));
                    // pipes 2
                    m_tRefineryStages.Add(content.Load<Texture2D>(RefineryBattle_Config.Level4A_6));
                    // end of the refinery
                    m_tRefineryStages.Add(content.Load<Texture2D>(RefineryBattle_Config.Level4A_7));

                    m_ID = RefineryBattle_Config.Level4A_ID;
                    break;
                // Any other level loads no stages, leaving m_tRefineryStages empty and m_ID
                // unchanged.
                default:
                    break;
            }

        }

        // used to load in the inital values the map needs for drawing
        // the map
        public void UpdateCoordinates(Vector2 start, Vector2 end)
        {
            // reset the internal values
            m_vStartPos = start;
            // The end is stored twice: each stage slide moves m_vEndPos up a screen height, while
            // m_vOrigEndPos keeps the original so that Reset can restore it.
            m_vEndPos = end;
            m_vOrigEndPos = end;
            m_vCurrentPos = start;

            // Clearing these flags returns the sequence to the travelling state, so a fresh
            // journey can start even after a battle.
            m_bBeginBossBattle = false;
            m_bSkipRound = false;
            m_bEndOfLevel = false;
            FadingOut = -1;

            
            // Direction must be computed before ResetTiles, because it sets both the fill order
            // and the neighbours VerifySelection checks.
            DetermineDirection();
            // Besides computing the total distance, this zeroes the travelled distance for the new
            // journey.
            DetermineDistance();

            // clear the map
            System.Array.Clear(m_MapTiles, 0, m_MapTiles.Length);

            // Set the colors
            ResetTiles();
        }

        // need to use this function when you are playing against the boss
        // game then go back
        public void NewGame()
        {
            // Added a refinery level
            m_refLevel = 0;

            // Used to keep track of the states of the refinery battles
            // 1 = fading out
            // 0 = not fading out
            // 2 = set up the refinery battle
            FadingOut = -1;

            // When the map has traveled enough the boss battle menu should be set to the next menu
            m_bBeginBossBattle = false;

            // Set the player's boost to default
            m_nPlayerBoost = (float)Store_Config.BoosterJetLevel[0] / Store_Config.BoosterJetLevel[0];

            // Set the transition to false
            m_bTransition = false;

            // Set the end of level to false
            m_bEndOfLevel = false;

            // This determines if the first round should be drawn or if the last
            // round should be skipped
            m_bSkipRound = false;

            // Unlike UpdateCoordinates and Reset, this leaves positions, direction and travelled
            // distance unchanged, but it sets the refinery level to 0 and the boost back to 1. The
            // grid is refilled using whatever direction was last computed.
            m_nFadeOut = 0.0f;

            m_nTimeElapsed = 0.0f;

            // This is the default rect used to determine how much of the
            // background image should be drawn
            m_DefaultRect = new Rectangle(0, 0, ScreenDimensions.BackBufferWidth, ScreenDimensions.BackBufferHeight);

            // Load in the inital position of the player
            Position = Vector2.Zero;

            // Load in the velocity of the player
            m_fSpeedVar = 25.0f;

            // Clear the list of map tiles
            System.Array.Clear(m_MapTiles, 0, m_MapTiles.Length);

            // Determine the intial set of colors that we should draw
            ResetTiles();
        }

        // this function resets the map to start a new game,
        // the start positions and end positions are reset as well as the player
        public void Reset()
        {
            // we need to reset the current position
            m_vCurrentPos = m_vStartPos;

            // Returns to the travelling state of the last journey without recomputing direction;
            // the start and the restored end are the points DetermineDirection last used, so
            // heading and scroll speed still hold.
            m_bBeginBossBattle = false;
            m_bSkipRound = false;
            m_bEndOfLevel = false;
            m_bTransition = false;
            FadingOut = -1;
            m_nFadeOut = 0.0f;
            m_nTimeElapsed = 0.0f;

            // Undoes the upward shifts of the end position made by stage slides.
            m_vEndPos = m_vOrigEndPos;

            // Recomputed from the restored end; this also zeroes DistanceTraveled.
            DetermineDistance();

            Position = Vector2.Zero;

            // Clear the list of map tiles
            System.Array.Clear(m_MapTiles, 0, m_MapTiles.Length);

            // Determine the intial set of colors that we should draw
            ResetTiles();
        }


        // returns the speed of the player
        public Vector2 Velocity()
        {
            // Returns the per-axis scroll speed multiplied by itself component-wise, not its
            // length: a move speed of (6, 8) gives (36, 64).
            return (m_vPlayerMoveSpeed * m_vPlayerMoveSpeed);
        }
		
        /// <summary>
        /// Used internally to determine the distance for the boss
        /// </summary>
        private void DetermineDistance()
        {
            // Euclidean distance from start to end: start (0, 0) and end (3, -4) give sqrt(9 + 16)
            // = 5.
            double XCoord = Math.Pow(m_vEndPos.X - m_vStartPos.X, 2);
            double YCoord = Math.Pow(m_vEndPos.Y - m_vStartPos.Y, 2);
            m_fTotalDistance = (float)Math.Sqrt(XCoord + YCoord);

            // Zeroing here means every caller of this method restarts the journey's distance
            // count.
            m_fDistanceTraveled = 0.0f;
        }
      

        // Update changes the drawing position
        public void Update(GameTime gameTime, int enemiesAlive)
        {
            
            // Get how much time has elapsed since the last frame
            float time = (float)gameTime.ElapsedGameTime.TotalSeconds;


            // The fade-out state is handled first and then lets the map keep scrolling below. Once
            // the accumulated time passes FadeOutTime, it is clamped so FadeOut reads exactly 1,
            // the stage textures are loaded and BossBattle is raised, all in the same frame.
            if (FadingOut == 1)
            {
                m_nFadeOut += time;
                if (m_nFadeOut > RefineryBattle_Config.FadeOutTime)
                {
                    m_nFadeOut = RefineryBattle_Config.FadeOutTime;
                    FadingOut = 2;

                    LoadRefineryBattle();

                    m_bBeginBossBattle = true;

                }

            }
            else if (m_fDistanceTraveled >= m_fTotalDistance && FadingOut == 2)
            {
                // In the battle state the tile map no longer moves or regenerates; only the
                // fade-in and the stage slide are updated.
                UpdateRefineryBattle(gameTime);
                return;
            }

            m_nTimeElapsed += time;


            // Determine how far in the X and Y direction the map should move
            Position.X -= m_vPlayerMoveSpeed.X * time * m_vPlayerDirection.X * m_fSpeedVar * m_nPlayerBoost;
            // The per-frame scroll is the axis speed times the elapsed seconds, the direction
            // sign, m_fSpeedVar and the boost; subtracting it moves the tiles opposite to travel.
            // With an axis speed of 6, a 1/60 s frame, direction +1, m_fSpeedVar 25 and boost 1,
            // Position.X drops by 2.5 pixels.
            Position.Y -= m_vPlayerMoveSpeed.Y * time * m_vPlayerDirection.Y * m_fSpeedVar * m_nPlayerBoost;

            // Determine the current location of the map based on the speed
            if (FadingOut == -1) 
            {
                // Distance grows only while travelling. In states 0 and 1 the map keeps scrolling,
                // but the journey is already complete.
                m_fDistanceTraveled += m_fPlayerSpeed * time * m_nPlayerBoost;
            }
            


            // The map is larger than a screen's width, when the player moves
            // off one side add a new tile to the other side to give the
            // impression of an infinite map
            if (m_vPlayerDirection.X > 0 && Position.X < -m_tWater.Width)
            {
                // Once the grid has scrolled a full tile to the left, every column moves one place
                // left, the leftmost is dropped and the rightmost is nulled and then regenerated.
                // Ascending i reads each column before it is overwritten. Nulling the new column
                // first keeps its stale tiles from constraining the new ones, since null
                // neighbours are ignored.
                for (int i = 0; i < COLUMNS; i++)
                {
                    for (int j = 0; j < ROWS; j++)
                    {
                        if (i == COLUMNS - 1)
                        {
                            m_MapTiles[i, j] = null;
                        }
                        else
                        {
                            m_MapTiles[i, j] = m_MapTiles[i + 1, j];
                        }
                        
                    }
                }

                // Rows are refilled in the same order ResetTiles uses for this heading, so the
                // neighbour VerifySelection checks within this column (above for Y > 0, below
                // otherwise) is already generated.
                if (m_vPlayerDirection.Y > 0)
                {
                    for (int j = 0; j < ROWS; j++)
                    {
                        ResetTile(COLUMNS - 1, j);
                    }
                }
                else
                {
                    for (int j = ROWS - 1; j >= 0; --j)
                    {
                        ResetTile(COLUMNS - 1, j);
                    }
                }

                
                
                // Reset the Image position on the screen
                Position.X += m_tWater.Width;
            }
            else if (m_vPlayerDirection.X < 0 && Position.X > 0)
            {
                // Mirror case for leftward travel: descending i lets each column take its left
                // neighbour's tiles before that neighbour is overwritten, and column 0 is nulled
                // and regenerated.
                for (int i = COLUMNS - 1; i >= 0; i--)
                {
                    for (int j = 0; j < ROWS; j++)
                    {
                        if (i == 0)
                        {
                            m_MapTiles[i, j] = null;
                        }
                        else
                        {
                            m_MapTiles[i, j] = m_MapTiles[i - 1, j];
                        }

                    }
                }

                if (m_vPlayerDirection.Y > 0)
                {
                    for (int j = 0; j < ROWS; j++)
                    {
                        ResetTile(0, j);
                    }
                }
                else
                {
                    for (int j = ROWS - 1; j >= 0; --j)
                    {
                        ResetTile(0, j);
                    }
                }

                

                // Reset the Image position on the screen
                Position.X -= m_tWater.Width;
            }


            // Do the same operation in the Y-axis
            if (m_vPlayerDirection.Y > 0 && Position.Y < -m_tWater.Height)
            {
                // Vertical counterpart: once the map has moved up a full tile, the rows shift up
                // and the bottom row (j = 4) is regenerated, with the column order following the X
                // heading for the same neighbour reason. Each frame wraps at most one column and
                // one row, so a very large step catches up over the following frames.
                for (int i = 0; i < COLUMNS; i++)
                {
                    for (int j = 0; j < ROWS; j++)
                    {
                        if (j == ROWS - 1)
                        {
                            m_MapTiles[i, j] = null;
                        }
                        else
                        {
                            m_MapTiles[i, j] = m_MapTiles[i, j + 1];
                        }
                    }
                }

                if (m_vPlayerDirection.X > 0)
                {
                    for (int i = 0; i < COLUMNS; ++i)
                    {
                        ResetTile(i, ROWS - 1);
                    }
                }
                else
                {
                    for (int i = COLUMNS - 1; i >= 0; --i)
                    {
                        ResetTile(i, ROWS - 1);
                    }
                }
                
                // Reset the Image position on the screen
                Position.Y += m_tWater.Height;
            }
            else if (m_vPlayerDirection.Y < 0 && Position.Y > 0)
            {
                // Downward counterpart: descending j copies each row from the one above it before
                // that row is overwritten, and row 0 is regenerated.
                for (int i = 0; i < COLUMNS; i++)
                {
                    for (int j = ROWS - 1; j >= 0; j--)
                    {
                        if (j == 0)
                        {
                            m_MapTiles[i, j] = null;
                        }
                        else
                        {
                            m_MapTiles[i, j] = m_MapTiles[i, j - 1];
                        }
                    }
                }


                if (m_vPlayerDirection.X > 0)
                {
                    for (int i = 0; i < COLUMNS; ++i)
                    {
                        ResetTile(i, 0);
                    }
                }
                else
                {
                    for (int i = COLUMNS - 1; i >= 0; --i)
                    {
                        ResetTile(i, 0);
                    }
                }

                

                // Reset the Image position on the screen
                Position.Y -= m_tWater.Height;
            }

            
            // if it isn't fading out then
            if (FadingOut == -1 && m_fDistanceTraveled >= m_fTotalDistance)
            {
                // Arrival alone moves to state 0; the fade waits until enemiesAlive reaches 0.
                // Both checks run in the same frame, so with no enemies alive the state goes from
                // -1 straight to 1.
                FadingOut = 0;
            }

            // Time to update to the refinery battle, the player must kill all the enemies first
            if (m_fDistanceTraveled >= m_fTotalDistance && enemiesAlive == 0 && FadingOut == 0)
            {
                // Snaps to the exact end, discarding the last frame's overshoot, so
                // DistanceTraveled equals TotalDistance and CurrentPosition equals the end, which
                // the stage slides later measure from.
                m_vCurrentPos.X = m_vEndPos.X;
                m_vCurrentPos.Y = m_vEndPos.Y;
                m_fDistanceTraveled = m_fTotalDistance;
                FadingOut = 1;
                // The stage sequence always begins at the first stage texture.
                m_nPhase = 0;
            }

        }


        /// <summary>
        /// Starts a slide to the next stage: Phase advances at once, while the slide itself runs in
        /// UpdateRefineryBattle and DrawRefineryBattle. Calling it again during a slide advances
        /// Phase again, and the slide continues from its current offset.
        /// </summary>
        public void Transition()
        {
            m_bTransition = true;
            m_bSkipRound = true;
            m_nPhase += 1;
        }

        // Updates the refinery battle background and its transitions
        public void UpdateRefineryBattle(GameTime gameTime)
        {
            


                // The fade timer counts back down and is clamped at 0, so FadeOut falls from 1 to
                // 0 over FadeOutTime seconds after the battle loads.
                float time = (float)gameTime.ElapsedGameTime.TotalSeconds;
                m_nFadeOut -= time;

                if (m_nFadeOut <= 0)
                {
                    m_nFadeOut = 0.0f;
                }


                // During a slide the travelled distance keeps growing, scaled by m_fSpeedVar, and
                // CurrentPosition.Y moves by TransitionSpeed pixels per second. The slide starts
                // with CurrentPosition.Y equal to EndPos.Y and ends once it is a back-buffer
                // height less, so it finishes only if TransitionSpeed is negative. With a height
                // of 720 and a speed of -1440, it takes half a second.
                if (m_bTransition)
                {
                    // Used to make the conveyor belt faster
                    m_fDistanceTraveled += m_fPlayerSpeed * time * m_fSpeedVar;

                    // Determine how far in the X and Y direction the map should move
                    m_vCurrentPos.Y += time * RefineryBattle_Config.TransitionSpeed;

                    // On completion the end moves up a screen height and the current position
                    // snaps onto it, so the next slide again starts from a zero offset and the
                    // last frame's overshoot is dropped.
                    if (m_vCurrentPos.Y <= m_vEndPos.Y - ScreenDimensions.BackBufferHeight)
                    {
                        // We need to pop back to the original location
                        m_vEndPos.Y = m_vEndPos.Y - ScreenDimensions.BackBufferHeight;
                        m_vCurrentPos.Y = m_vEndPos.Y;
                        m_bTransition = false;
                    }
                }


                // Checked every battle frame, so EndOfLevel turns true as soon as Phase reaches
                // the stage count, even while a slide is still running.
                if (m_nPhase == m_tRefineryStages.Count)
                {
                    m_bEndOfLevel = true;
                }
            
        }

        // internal function used to determine the speed of the map and the direction the player
        // should be looking at
        private void DetermineDirection()
        {
            #region Find Angle
            // Construct an imaginary 90-degree triangle using the start and end positions

            // Determine which positions should be placed in the horizontal
            // and vertical values
            Vector2 endResult = new Vector2(m_vEndPos.X, m_vStartPos.Y);

            // Determine the distance in the vertical axis
            double dXAxis1 = Math.Sqrt(Math.Pow(endResult.X - m_vEndPos.X, 2) + Math.Pow(endResult.Y - m_vEndPos.Y, 2));

            // Determine the diagonal distance
            double dDistance = Math.Sqrt(Math.Pow(m_vStartPos.X - m_vEndPos.X, 2) + Math.Pow(m_vStartPos.Y - m_vEndPos.Y, 2));

            double angle;

            // For a zero-length journey (start equals end), dividing 0 by 0 would give NaN. Angle
            // 0 is used instead, which the quadrant tests below turn into a heading of 90 degrees,
            // with direction (1, 1) and move speed (speed, 0).
            if (dDistance == 0)
            {
                angle = 0;
            }
            else
            {
                // Get the angle
                angle = Math.Asin(dXAxis1 / dDistance);
            }

            // angle is the angle of the travel line above or below the horizontal, from 0 to π/2
            // radians, since it is the arcsine of the vertical leg over the diagonal. For example,
            // start (0, 0) and end (3, -4) give asin(4 / 5) ≈ 0.927 rad ≈ 53.13 degrees.
            float fAngle = (float)((angle * 180) / Math.PI);

            // The quadrant turns that angle into a clockwise heading from straight up. The example
            // end lies right of and above the start, giving 90 - 53.13 = 36.87 degrees. Ties on X
            // or Y go to the first matching branch, so an end directly below gives 90 + 90 = 180.
            if (m_vEndPos.X >= m_vStartPos.X && m_vEndPos.Y <= m_vStartPos.Y)
            {
                fAngle = 90 - fAngle;
            }
            else if (m_vEndPos.X >= m_vStartPos.X && m_vEndPos.Y >= m_vStartPos.Y)
            {
                fAngle = 90 + fAngle;
            }
            else if (m_vEndPos.X <= m_vStartPos.X && m_vEndPos.Y >= m_vStartPos.Y)
            {
                fAngle = 270 - fAngle;
            }
            else
            {
                fAngle = 270 + fAngle;
            }

            // convert back to radians
            fAngle = (float)((fAngle / 180.0f) * Math.PI);
            m_fAngle = fAngle;
            #endregion

            #region Determine Speed
            /**** Determine the Speed the player is traveling in *****/

            m_vPlayerMoveSpeed.X = (float)(Math.Cos(angle)) * m_fPlayerSpeed;
            // Both components are non-negative magnitudes, since angle lies between 0 and π/2; the
            // signs come from m_vPlayerDirection. With a speed of 10, the 3-4-5 example gives a
            // move speed of (6, 8).
            m_vPlayerMoveSpeed.Y = (float)(Math.Sin(angle)) * m_fPlayerSpeed;

            // The same split without the speed, a unit-length vector such as (0.6, 0.8), exposed
            // through PlayerVelocity.
            m_vPlayerVelocity.X = (float)(Math.Cos(angle));
            m_vPlayerVelocity.Y = (float)(Math.Sin(angle));
            #endregion

            #region Determine Direction
            /**** Determine Direction the player is traveling in ****/
            // This is used to probe the direction the player should be looking at
            if (m_vEndPos.X >= m_vStartPos.X)
            {
                // Ties go to +1, so even a purely vertical journey gets X = 1, and after this
                // method both components are non-zero for the tile code.
                m_vPlayerDirection.X = 1;
            }
            else
            {
                m_vPlayerDirection.X = -1;
            }

            if (m_vEndPos.Y >= m_vStartPos.Y)
            {
                m_vPlayerDirection.Y = 1;
            }
            else
            {
                m_vPlayerDirection.Y = -1;
            }
            #endregion

        }
		
        /// <summary>
        /// Draws the 6 by 5 tile grid, or hands over to DrawRefineryBattle in the battle state.
        /// Every cell is dereferenced, which works because ResetTiles and Update's refills fill
        /// every cell after each clear or shift.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {

            // Same test as in Update, so drawing and updating switch to the battle together.
            if (m_fDistanceTraveled >= m_fTotalDistance && FadingOut == 2)
            {
                DrawRefineryBattle(spriteBatch);
                return;
            }

            Vector2 draw = Position;

            for (int i = 0; i < COLUMNS; i++)
            {
                for (int j = 0; j < ROWS; j++)
                {
                    // Cells are placed 256 pixels apart whatever the texture size, while Update
                    // wraps by the water texture's size, so the tile textures are expected to be
                    // 256 by 256 for the grid to stay seamless.
                    draw.X = Position.X + i * 256;
                    draw.Y = Position.Y + j * 256;

                    // The corner overlay is drawn after the primary at the same position, so it
                    // appears on top of it.
                    m_tTexturePrimary = PrimaryTexture(m_MapTiles[i, j].PrimaryTile);

                    spriteBatch.Draw(m_tTexturePrimary, draw, Color.White);


                    // Cells without a corner carry NONE from GetSecondaryValues and get only the
                    // primary.
                    if (m_MapTiles[i, j].SecondaryTile != Map.TileType.NONE)
                    {
                        m_tTextureSecondary = SecondaryTexture(m_MapTiles[i, j].SecondaryTile, m_MapTiles[i, j].SecondaryLocation);
                        spriteBatch.Draw(m_tTextureSecondary, draw, Color.White);
                    }

                }
            }
        }

        /// <summary>
        /// Draws the current stage, or the slide between two stages. Because Transition raises
        /// Phase before the slide begins, Phase - 1 is the stage being left and Phase is the one
        /// arriving. Level 0 base parts are drawn over the last stage and slide in with an arriving
        /// stage.
        /// </summary>
        public void DrawRefineryBattle(SpriteBatch spriteBatch)
        {

            // Draw the background normally
            if (!m_bTransition || m_bSkipRound)
            {
                // Phase equal to the stage count would index past the end, so the last stage
                // (Phase - 1) is drawn. On the first draw after Transition, m_bSkipRound also
                // selects Phase - 1, the stage being left, before any slide offset exists.
                if (m_nPhase == m_tRefineryStages.Count || m_bSkipRound)
                {
                    spriteBatch.Draw(m_tRefineryStages[m_nPhase - 1], new Vector2(0, 0), Color.White);

                    if (m_refLevel == 0)
                    {
                        for (int i = 0; i < m_tBaseStuff.Count; i++)
                        {
                            spriteBatch.Draw(m_tBaseStuff[i], m_vBaseStuff[i], Color.White);
                        }
                        
                    }
                }
                else
                {
                    // Normal case between slides: the stage at Phase is shown whole.
                    spriteBatch.Draw(m_tRefineryStages[m_nPhase], new Vector2(0, 0), Color.White);
                }
            }
            // Draw the background based on the transition between levels
            else
            {
                // Draw the current backgroud then transition to the other
                if (m_bEndOfLevel)
                {
                    // Once every stage has been passed, only the last stage is drawn, and the
                    // slide is not.
                    spriteBatch.Draw(m_tRefineryStages[m_nPhase - 1], new Vector2(0, 0), Color.White);
                    return;
                }

                // posY is how many pixels the slide has advanced, from 0 at the start to the
                // back-buffer height at the end. For example, with a height of 720 and posY 180,
                // the leaving stage's top 540 rows are drawn from y 180 down, and the arriving
                // stage's bottom 180 rows fill y 0 to 180.
                int posY = (int)(m_vEndPos.Y - m_vCurrentPos.Y);

                // Destination and source for the leaving stage: its top part, shortened by posY,
                // is pushed down by posY.
                Rectangle newPos = new Rectangle(0,  posY, ScreenDimensions.BackBufferWidth, ScreenDimensions.BackBufferHeight - posY);
                Rectangle oldPos = new Rectangle(0,  0, ScreenDimensions.BackBufferWidth, ScreenDimensions.BackBufferHeight - posY);
                // oldScreen is the top strip of the screen with height posY, since its height
                // expression reduces to posY; amount is the matching bottom strip of the arriving
                // texture.
                Rectangle oldScreen = new Rectangle(0, 0, ScreenDimensions.BackBufferWidth, ScreenDimensions.BackBufferHeight - (ScreenDimensions.BackBufferHeight - posY));
                Rectangle amount = new Rectangle(0, ScreenDimensions.BackBufferHeight - posY, ScreenDimensions.BackBufferWidth, posY);

                spriteBatch.Draw(m_tRefineryStages[m_nPhase - 1],
                    newPos, oldPos, Color.White);

                spriteBatch.Draw(m_tRefineryStages[m_nPhase],
                    oldScreen, amount, Color.White);


                if (m_refLevel == 0)
                {
                    // Base parts ride with the arriving stage: the offset posY minus the height
                    // places them a full screen up at the start and at their configured positions
                    // once posY reaches the height.
                    Vector2 temp = new Vector2(0, posY - ScreenDimensions.BackBufferHeight);
                    for (int i = 0; i < m_tBaseStuff.Count; i++)
                    {
                        spriteBatch.Draw(m_tBaseStuff[i], m_vBaseStuff[i] + temp, Color.White);
                    }
                }
            }


            // Cleared after every battle draw, so the skip lasts for one draw per Transition call.
            m_bSkipRound = false;
        }

        // determines the texture it needs to draw
        private Texture2D PrimaryTexture(Map.TileType type)
        {
            // NONE, COUNT and any other value fall back to the water texture.
            switch (type)
            {
                case Map.TileType.DESERT:
                    return m_tDesert;
                case Map.TileType.FOREST:
                    return m_tForest;
                case Map.TileType.GRASS:
                    return m_tGrass;
                case Map.TileType.MOUNTAIN:
                    return m_tMountain;
                case Map.TileType.WATER:
                    return m_tWater;
                default:
                    return m_tWater;
            }
        }

        // determines what piece you should draw in addition to the primary tile
        // IE GRASS_BL_DESERT means draw grass in the background and draw desert
        // in the bottom-left corner
        private Texture2D SecondaryTexture(Map.TileType type, Map.TileSecondary pos)
        {
            // Looks up the overlay by terrain and corner. A NONE corner, a WATER terrain or any
            // unlisted value falls back to the water texture; Draw calls this only when the
            // terrain is not NONE.
            switch (type)
            {
                case Map.TileType.DESERT:
                    switch (pos)
                    {
                        case Map.TileSecondary.BOTTOM_LEFT:
                            return m_tDesert_BackLeft;
                        case Map.TileSecondary.BOTTOM_RIGHT:
                            return m_tDesert_BackRight;
                        case Map.TileSecondary.TOP_LEFT:
                            return m_tDesert_TopLeft;
                        case Map.TileSecondary.TOP_RIGHT:
                            return m_tDesert_TopRight;
                        default:
                            return m_tWater;
                    }
                case Map.TileType.FOREST:

                    switch (pos)
                    {
                        case Map.TileSecondary.BOTTOM_LEFT:
                            return m_tForest_BackLeft;
                        case Map.TileSecondary.BOTTOM_RIGHT:
                            return m_tForest_BackRight;
                        case Map.TileSecondary.TOP_LEFT:
                            return m_tForest_TopLeft;
                        case Map.TileSecondary.TOP_RIGHT:
                            return m_tForest_TopRight;
                        default:
                            return m_tWater;
                    }
                case Map.TileType.GRASS:
                    switch (pos)
                    {
                        case Map.TileSecondary.BOTTOM_LEFT:
                            return m_tGrass_BackLeft;
                        case Map.TileSecondary.BOTTOM_RIGHT:
                            return m_tGrass_BackRight;
                        case Map.TileSecondary.TOP_LEFT:
                            return m_tGrass_TopLeft;
                        case Map.TileSecondary.TOP_RIGHT:
                            return m_tGrass_TopRight;
                        default:
                            return m_tWater;
                    }
                case Map.TileType.MOUNTAIN:
                    switch (pos)
                    {
                        case Map.TileSecondary.BOTTOM_LEFT:
                            return m_tMountain_BackLeft;
                        case Map.TileSecondary.BOTTOM_RIGHT:
                            return m_tMountain_BackRight;
                        case Map.TileSecondary.TOP_LEFT:
                            return m_tMountain_TopLeft;
                        case Map.TileSecondary.TOP_RIGHT:
                            return m_tMountain_TopRight;
                        default:
                            return m_tWater;
                    }
                default:
                    return m_tWater;
            }
        }

        // a single tile of the map: its base terrain and an optional corner piece
        private class MapTile
        {
            /// <summary>
            /// Terrain covering the whole square, drawn first.
            /// </summary>
            public Map.TileType PrimaryTile;
            /// <summary>
            /// Corner the overlay occupies, or NONE. Neighbour checks read it to decide whether
            /// this tile's edge toward them shows SecondaryTile or PrimaryTile.
            /// </summary>
            public Map.TileSecondary SecondaryLocation;
            /// <summary>
            /// Terrain of the corner overlay. It is NONE exactly when SecondaryLocation is NONE,
            /// because GetSecondaryValues sets both or neither and both start as NONE.
            /// </summary>
            public Map.TileType SecondaryTile;

            public MapTile(Map.TileType primary, Map.TileSecondary secondaryLoc, Map.TileType secondaryTile)
            {
                PrimaryTile = primary;
                SecondaryLocation = secondaryLoc;
                SecondaryTile = secondaryTile;
            }
        }

        // side of a tile that a neighbour is on
        private enum FACE
        {
            /// <summary>
            /// Side of the cell being generated on which a neighbour lies; RemoveSecondaryTiles
            /// uses it to find which corners touch that neighbour.
            /// </summary>
            TOP,
            LEFT,
            BOTTOM,
            RIGHT
        }

        // corner in which a secondary piece is drawn
        private enum TileSecondary
        {
            /// <summary>
            /// NONE is last, so this enum's default value is BOTTOM_LEFT; that is why each local
            /// that receives a corner is set to NONE explicitly.
            /// </summary>
            BOTTOM_LEFT,
            BOTTOM_RIGHT,
            TOP_LEFT,
            TOP_RIGHT,
            NONE
        }

        // terrain and corner of a secondary piece
        private enum TileSecondaryFull
        {
            /// <summary>
            /// NONE comes first, so default(TileSecondaryFull) is NONE. There are no water entries
            /// because no water corner textures exist.
            /// </summary>
            NONE,
            DESERT_BL,
            DESERT_BR,
            DESERT_TL,
            DESERT_TR,
            FOREST_BL,
            FOREST_BR,
            FOREST_TL,
            FOREST_TR,
            GRASS_BL,
            GRASS_BR,
            GRASS_TL,
            GRASS_TR,
            MOUNTAIN_BL,
            MOUNTAIN_BR,
            MOUNTAIN_TL,
            MOUNTAIN_TR
        }

        // terrain types, ordered from lowest to highest
        private enum TileType
        {
            /// <summary>
            /// The declaration order is a rank the generator relies on. RemovePrimaryTiles caps
            /// primaries at a neighbour's rank, FindValidSecondaryTile and ValidSwap allow only
            /// corners ranked above the primary, and VerifySelection compares ranks with &gt; to
            /// decide which terrain becomes the corner. Reordering these members changes the
            /// generated maps.
            /// </summary>
            WATER,
            GRASS,
            DESERT,
            FOREST,
            MOUNTAIN,
            COUNT,
            NONE
        }
    }
}
