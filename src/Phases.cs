/*
 * Runs enemy spawning and enemy drawing for one level. A path of grid indices is tied to distance
 * thresholds, and as the player passes each threshold the spawn phase changes. The spawn phase
 * picks the wave patterns in SpawnWave and the percentage column in SpawnConstants. Both of those
 * only add timed QueuedEnemy entries; Update or EndGameUpdate counts each entry down and turns due
 * entries into Enemy objects in m_lEnemies. The three Draw methods then render structures, beams
 * and ships from that list. LoadContent must run before any spawn or draw, because texture sizes
 * become ship dimensions. SetPath must run before TotalDistance is set.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace PaperCraft
{
    /// <summary>
    /// All spawn state lives in instance fields. The lists, counters and timers below are shared by
    /// every method, so the spawn, update and draw calls must all go through the same instance.
    /// </summary>
    class Phases
    {
        /// <summary>
        /// Player count, forwarded to the Battleship, Carrier and SmallTurret constructors.
        /// </summary>
        public int numPlayers;
        /// <summary>
        /// Live enemies. Update and EndGameUpdate append to it, the Draw methods read it, and
        /// Clear, Reset and the end-of-level branch empty it. The Enemies property hands out this
        /// same list.
        /// </summary>
        List<Enemy> m_lEnemies = new List<Enemy>();
        /// <summary>
        /// Pending spawns. Each entry's Time counts down by the frame's elapsed seconds, and the
        /// entry becomes an enemy once Time reaches 0 or below. SpawnConstants adds entries with
        /// Time 0, so they appear on the next queue pass.
        /// </summary>
        List<QueuedEnemy> m_lEnemyQueue = new List<QueuedEnemy>();

        /// <summary>
        /// When true, Update still spawns due queue entries but returns before the delay timers
        /// tick and before any wave or constant is queued.
        /// </summary>
        bool m_bStopSpawning;
        /// <summary>
        /// Set by SpawnRefineryObjects. While true, SpawnWave is not called, and it is half of the
        /// end-of-level test in Update.
        /// </summary>
        bool m_bBossActive;
        bool m_bBossDefeated;
        /// <summary>
        /// Last refinery phase handled, stored as the caller's phase plus one. It starts at -1 so
        /// the first SpawnRefineryObjects call always proceeds.
        /// </summary>
        int m_nPhase;
        /// <summary>
        /// Selects the SpawnWave case (0 to 10) and the column read from the spawn percentage
        /// arrays. It is -1 until SetPath sets it to 0, and SetEndGameValues forces it to 10.
        /// </summary>
        int m_nSpawnPhase;
        /// <summary>
        /// Also overwritten by SpawnRefineryObjects with the refinery's own phase count. A value of
        /// -1 means no path or an unknown refinery ID.
        /// </summary>
        int m_nPhaseCount;                  //The number of grids in the map
        /// <summary>
        /// Popped from the front in Update in lockstep with m_lDistances, so entry k is the spawn
        /// phase that applies once threshold k is passed.
        /// </summary>
        List<int> m_lPhases = new List<int>();      //An array of phases used to store the path enemy structures should path along
        List<int> m_lPhasesBackup = new List<int>();//An array of phases used to store the path enemy structures should path along
        /// <summary>
        /// Scales every threshold in SpawnConstants and is passed to each Carrier. For example, a
        /// percentage of 20 with a value of 1.5 gives a threshold of 30, so rolls 0 to 29 spawn.
        /// </summary>
        public float MAGICALDIFFICULTYDECIDER = 1f;
        /// <summary>
        /// Once set, every later Update empties m_lEnemies and returns before spawning.
        /// </summary>
        public bool m_bEndOfLevel;

        float m_nTotalDistance;                      //How far the player has travelled
        /// <summary>
        /// Filled by the TotalDistance setter with m_nPhaseCount+1 ascending thresholds starting at
        /// 0.
        /// </summary>
        List<float> m_lDistances = new List<float>();//How far for each phase space
        /// <summary>
        /// The constructor stores it already divided by the boost, and Update divides it by the
        /// boost again when comparing.
        /// </summary>
        float m_nRespawnTimer;              //The max the timer can be
        /// <summary>
        /// Seconds accumulated toward the next SpawnConstants call. It is reset to 0 only after a
        /// spawn actually happens.
        /// </summary>
        float m_nCurTime;                   //Time in seconds
        /// <summary>
        /// Raised by SpawnWave by the number of entries it queues and lowered through
        /// DecreaseWaveCount. Update queues a new wave only when it is exactly 0.
        /// </summary>
        int m_nWaveCount;                   //The amount of enemies to kill
        /// <summary>
        /// Raised once per SmallTurret placed by SpawnRefineryObjects and lowered through
        /// DecreaseStructureCount. Zero with the boss active means the refinery is cleared.
        /// </summary>
        int m_nStructureCount;
        float m_nDelayConst;                //Delay before spawning large open space enemies
        float m_nDelayWave;                 //Delay before spawning a wave of enemies
        /// <summary>
        /// The dir value last passed to Update. DrawShips applies it as the rotation of every
        /// non-structure ship.
        /// </summary>
        float m_nRotation;
        /// <summary>
        /// Map position recorded at the last SpawnRefineryObjects or BossBattleStart call.
        /// </summary>
        Vector2 m_mapOldPos;

        //Beam cannon drawing
        Rectangle rectCannon = new Rectangle();
        /// <summary>
        /// Destination rectangle for battleship beam pieces, reused and moved along the beam for
        /// every piece drawn each frame.
        /// </summary>
        Rectangle rectCannonLocation = new Rectangle();
        /// <summary>
        /// Rotation origin for beam pieces. LoadContent sets its Y to half the texture height, so
        /// pieces pivot about the middle of their left edge.
        /// </summary>
        Vector2 vector2BCannon = Vector2.Zero;
        /// <summary>
        /// The same three values sized for the vampire beam texture.
        /// </summary>
        Rectangle rectCannonMini = new Rectangle();
        Rectangle rectCannonMiniLocation = new Rectangle();
        Vector2 vector2MiniBCannon = Vector2.Zero;

        /// <summary>
        /// Stores the booster level as a ratio to BoosterJetLevel[0], so the base level gives 1. If
        /// BoosterJetLevel[0] were B, assigning 2B stores 2, and every delay later divided by
        /// m_nPlayerBoost halves. The getter returns the ratio, not the assigned value.
        /// </summary>
        public float PlayerBoosterSpeed
        {
            get { return m_nPlayerBoost; }
            set { m_nPlayerBoost = value / Store_Config.BoosterJetLevel[0]; }
        }

        public bool StopSpawning
        {
            get { return m_bStopSpawning; }
            set { m_bStopSpawning = value; }
        }
        /// <summary>
        /// Returns the live list itself, so callers see and can change the same enemies this class
        /// draws and clears.
        /// </summary>
        public List<Enemy> Enemies
        {
            get { return m_lEnemies; }
        }

        /// <summary>
        /// Returns the live queue itself. Entries added by callers are spawned by the next Update
        /// pass like any other.
        /// </summary>
        public List<QueuedEnemy> EnemyQueue
        {
            get { return m_lEnemyQueue; }
        }

        //Other
        ContentManager m_Content;

        //Textures
        Texture2D m_tShip_Battleship;
        Texture2D m_tShip_Bowler;
        Texture2D m_tShip_Bowler2;
        Texture2D m_tShip_ArcFlier;
        Texture2D m_tShip_Hulk;
        Texture2D m_tShip_Vampire;
        Texture2D m_tShip_Carrier;
        Texture2D m_tStructure_SmallCannon;
        Texture2D m_tHitBox;
        /// <summary>
        /// Beam textures are tiled along the firing direction by DrawBeamCannons; their widths set
        /// the tile length.
        /// </summary>
        Texture2D m_tBattleshipBeamCannon;
        Texture2D m_tVampireBeamCannon;
        /// <summary>
        /// Divisor for every spawn delay and timer in this class, so it must not be 0. It is set
        /// through PlayerBoosterSpeed.
        /// </summary>
        float m_nPlayerBoost;

        /// <summary>
        /// Grid indices for the ends of the path. SetPath writes them, and Reset reuses them to
        /// rebuild the path.
        /// </summary>
        public short Start { get;set; }
        public short End { get;set; }
        public bool BossActive
        {
            get { return m_bBossActive; }
            set { m_bBossActive = value; }
        }

        /// <summary>
        /// Set by Update once the wave delay has run out while the boss is active and no structures
        /// remain. Nothing in this class clears it except the setter.
        /// </summary>
        public bool BossDefeated
        {
            get { return m_bBossDefeated; }
            set { m_bBossDefeated = value; }
        }
        /// <summary>
        /// The setter splits the distance into m_nPhaseCount+1 equal steps and records where each
        /// step begins. With a total of 1000 and m_nPhaseCount of 3, the step is 250, giving
        /// thresholds 0, 250, 500 and 750. Because the first threshold is 0, Update moves to the
        /// first path entry as soon as the distance travelled exceeds 0. It reads m_nPhaseCount, so
        /// SetPath must already have run.
        /// </summary>
        public float TotalDistance
        {
            get { return m_nTotalDistance; }
            set
            {
                m_nTotalDistance= value;
                m_lDistances.Clear();

                // If m_nPhaseCount is still -1 the divisor is 0. The loop below then adds nothing,
                // the list stays empty and Update never advances the phase.
                float DistanceToPhase = m_nTotalDistance/(m_nPhaseCount+1);

                float tracker = 0f;
                // The loop runs m_nPhaseCount+1 times, matching the number of entries SetPath puts
                // in m_lPhases.
                for(int i=0; i <= m_nPhaseCount; i++)
                {
                    m_lDistances.Add(tracker);
                    tracker += DistanceToPhase;
                }
            }
        }

        public int StructureCount
        {
            get { return m_nStructureCount; }
        }

        public float Rotation
        {
            get { return m_nRotation; }
            set
            {
                m_nRotation = value;
            }
        }

        /// <summary>
        /// The ID last passed to SpawnRefineryObjects, or -1. A value of 0 while the boss is active
        /// stops constant spawns in both update methods.
        /// </summary>
        int RefineryLevel;
        /// <summary>
        /// Sets up a level with no path. m_nSpawnPhase stays at -1 until SetPath, so neither spawn
        /// method can be used before that call.
        /// </summary>
        public Phases()
        {
            // Must come first, because the timers below are divided by m_nPlayerBoost. Assigning
            // the base level makes the ratio 1, so each timer starts at its configured value.
            PlayerBoosterSpeed = Store_Config.BoosterJetLevel[0];
            m_bBossActive = false;
            m_bBossDefeated = false;
            m_bStopSpawning = false;
            // The -1 values mark no refinery phase, no spawn phase and no path yet.
            m_nPhase = -1;
            m_nSpawnPhase = -1;
            m_nPhaseCount = -1;

            m_nWaveCount = 0;
            m_nStructureCount = 0;
            m_nRotation = 0f;
            Start = 0;
            RefineryLevel = -1;
            End = 0;
            m_bEndOfLevel = false;
            m_nRespawnTimer = Phases_Config.ConstRespawnTimer/m_nPlayerBoost;
            m_nCurTime = Phases_Config.ConstRespawnTimer/m_nPlayerBoost;

            m_nDelayConst = Phases_Config.ConstDelay/m_nPlayerBoost;
            m_nDelayWave = Phases_Config.WaveDelay/m_nPlayerBoost;
        }

        /// <summary>
        /// Builds m_lPhases as every grid index from start to end inclusive, one step at a time.
        /// For start 3 and end 1 the count is 2 and the direction -1, giving 3, 2, 1. For equal
        /// ends the count is 0 and the list holds only that index. It also makes spawn phase 0
        /// active before the first threshold is passed.
        /// </summary>
        public void SetPath(short start, short end)
        {
            Start = start;
            End = end;
            m_lPhases.Clear();
            m_nPhaseCount = Math.Abs(Start - End);      //Ex: start at 3, end at 1; 2 phases
            // Gives SpawnWave and SpawnConstants a valid index from the first frame, before Update
            // pops the first path entry.
            m_nSpawnPhase = 0;

            int direction = Start < End ? 1 : -1;
            int temp = start;

            // When the ends are equal the loop runs once, so only the start index is added.
            if (Start == End)
                direction = 0;

            for (int i = 0; i <= m_nPhaseCount; i++)
            {
                m_lPhases.Add(temp);
                temp = temp + direction;
            }
        }
        /// <summary>
        /// Keeps the first ContentManager it receives and ignores any different one passed later.
        /// All textures are reloaded on each call. The loaded sizes feed the ship dimensions, so
        /// this must run before Update, EndGameUpdate, SpawnConstant, SpawnRefineryObjects or any
        /// Draw method.
        /// </summary>
        public void LoadContent(ref ContentManager content)
        {
            if (m_Content == null)
            {
                m_Content = content;
            }

            m_tShip_Battleship = m_Content.Load<Texture2D>(Enemy_Battleship_Config.Animation_Ship);
            m_tShip_Bowler = m_Content.Load<Texture2D>(Enemy_Bowler_Config.Animation_Ship);
            m_tShip_Bowler2 = m_Content.Load<Texture2D>(Enemy_Bowler2_Config.Animation_Ship);
            m_tShip_ArcFlier = m_Content.Load<Texture2D>(Enemy_ArcFliers_Config.Animation_Ship);
            m_tShip_Hulk = m_Content.Load<Texture2D>(Enemy_Hulk_Config.Animation_Ship);
            m_tShip_Vampire = m_Content.Load<Texture2D>(Enemy_Vampire_Config.Animation_Ship);
            m_tShip_Carrier = m_Content.Load<Texture2D>(Enemy_Carrier_Config.Animation_Ship);
            m_tStructure_SmallCannon = m_Content.Load<Texture2D>(Enemy_SmallTurret_Config.Texture_SmallTurret);
            m_tHitBox = m_Content.Load<Texture2D>("Overlays/whiteDot");
            m_tBattleshipBeamCannon = m_Content.Load<Texture2D>("Bullets/redBeam");
            m_tVampireBeamCannon = m_Content.Load<Texture2D>("Bullets/vampBeam");

            // Source rectangles cover the whole texture, while destination heights are half the
            // texture height, so beams draw at half thickness. The origin sits at half height in
            // source pixels, which centres the beam on the cannon point. The integer division
            // happens before the cast, so an odd height rounds down.
            rectCannon = new Rectangle(0, 0, m_tBattleshipBeamCannon.Width, m_tBattleshipBeamCannon.Height);
            rectCannonLocation = new Rectangle(0, 0, m_tBattleshipBeamCannon.Width, m_tBattleshipBeamCannon.Height / 2);
            vector2BCannon = new Vector2(0f, (float)(m_tBattleshipBeamCannon.Height / 2));

            rectCannonMini = new Rectangle(0, 0, m_tVampireBeamCannon.Width, m_tVampireBeamCannon.Height);
            rectCannonMiniLocation = new Rectangle(0, 0, m_tVampireBeamCannon.Width, m_tVampireBeamCannon.Height / 2);
            vector2MiniBCannon = new Vector2(0f, (float)(m_tVampireBeamCannon.Height / 2));
        }

        //Resets the game back to its original settings
        public void Reset()
        {
            m_lEnemies.Clear();
            m_lEnemyQueue.Clear();
            m_bStopSpawning = false;

            // This also puts m_nSpawnPhase back to 0.
            SetPath(Start, End);    //Creates a new path in the event the route changes
            m_nWaveCount = 0;
            m_nStructureCount = 0;
            RefineryLevel = -1;
        }

        /// <summary>
        /// Restores the delays and the constant-spawn timer, scaled by the current boost, so it
        /// should follow any change to PlayerBoosterSpeed. m_nRespawnTimer keeps its constructor
        /// value.
        /// </summary>
        public void ResetDelay()
        {
            m_nDelayConst = Phases_Config.ConstDelay/m_nPlayerBoost;
            m_nDelayWave = Phases_Config.WaveDelay/m_nPlayerBoost;
            m_nCurTime = Phases_Config.ConstRespawnTimer/m_nPlayerBoost;
        }

        /// <summary>
        /// Prepares EndGameUpdate. It uses spawn phase 10 for the percentage tables, spawns
        /// constants once per second, and waits 22 seconds before the first spawn.
        /// </summary>
        public void SetEndGameValues()
        {
            m_nSpawnPhase = 10;
            m_nRespawnTimer = 1.0f;
            m_nDelayConst = 22f;
        }

        /// <summary>
        /// A reduced Update used after SetEndGameValues. There is no distance path, no SpawnWave
        /// and no end-of-level check. Constants spawn at the fixed point (640, 360) rather than at
        /// the player, and the respawn time is not divided by the boost here.
        /// </summary>
        public void EndGameUpdate(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            
            m_nDelayConst -= elapsed;
            if (m_nDelayConst <= 0f)
            {
                m_nDelayConst = 0f;
            }

            // Unlike Update, the timer also accumulates during the delay. If at least
            // m_nRespawnTimer seconds have passed, the first spawn happens on the frame the delay
            // reaches 0.
            m_nCurTime += elapsed;

            if (m_nDelayConst == 0f)
            {
                if (m_nCurTime >= m_nRespawnTimer)
                {
                    // While suppressed, m_nCurTime keeps growing, so a spawn fires on the first
                    // frame the condition no longer holds.
                    if (!(m_bBossActive && RefineryLevel == 0))
                    {
                        // Fixed screen point used here in place of the player position that Update
                        // passes.
                        SpawnConstants(new Vector2(640f,360f));
                        m_nCurTime = 0f;
                    }
                }
            }

            // The same paired battleship rule as in Update applies here, using the two counters
            // below.
            int battleshipCount = 0;
            int enemyCount = 0;
            for (int i = 0; i < m_lEnemyQueue.Count; i++)
            {
                // Every entry is decremented before any spawning. The first pass must finish
                // before the second, because the pairing rule needs the full count of battleships
                // that are due.
                QueuedEnemy temp = m_lEnemyQueue[i];
                temp.Time -= elapsed;
                if (temp.enemyType == EnemyType.BATTLESHIP && temp.Time <= 0)
                {
                    battleshipCount++;
                }
            }

            for (int i = 0; i < m_lEnemyQueue.Count; i++)
            {
                QueuedEnemy temp = m_lEnemyQueue[i];
                if (temp.Time <= 0)
                {
                    switch (temp.enemyType)
                    {
                        case EnemyType.ANGEL:
                        case EnemyType.ARC:
                            {
                                // Both sides come from the texture height, so the ship's box is
                                // square.
                                Vector2 dimensions = Vector2.Zero;
                                dimensions.X = m_tShip_ArcFlier.Height;
                                dimensions.Y = m_tShip_ArcFlier.Height;

                                ArcFliers tempShip = new ArcFliers(new Vector2(640f, 360f), dimensions);
                                m_lEnemies.Add(tempShip);
                                // The i-- offsets the RemoveAt shift, so the entry that moves into
                                // slot i is still checked.
                                m_lEnemyQueue.RemoveAt(i--);
                                break;
                            }
                        case EnemyType.BATTLESHIP:
                            {
                                if (enemyCount < battleshipCount)
                                {
                                    if (enemyCount + 2 <= battleshipCount)
                                    {
                                        Vector2 dimensions = Vector2.Zero;
                                        // Battleships use the full texture width and height.
                                        dimensions.X = m_tShip_Battleship.Width;
                                        dimensions.Y = m_tShip_Battleship.Height;

                                        int tempLocation = 0;
                                        // The partner gets the opposite start location: 0 pairs
                                        // with 2 and 1 pairs with 3. For StartLocation 1 the
                                        // partner is created at 3. A value outside 0 to 3 leaves
                                        // the partner at 0.
                                        switch (temp.StartLocation)
                                        {
                                            case 0:
                                                {
                                                    tempLocation = 2;
                                                    break;
                                                }

                                            case 1:
                                                {
                                                    tempLocation = 3;
                                                    break;
                                                }

                                            case 2:
                                                {
                                                    tempLocation = 0;
                                                    break;
                                                }

                                            case 3:
                                                {
                                                    tempLocation = 1;
                                                    break;
                                                }
                                        }

                                        Battleship tempShip = new Battleship(dimensions, null, temp.StartLocation,numPlayers);
                                        Battleship tempShip2 = new Battleship(dimensions, null, tempLocation,numPlayers);
                                        // The two-way link is what DrawBeamCannons checks: a beam
                                        // is drawn only while a battleship and its Friend are both
                                        // alive.
                                        tempShip.Friend = tempShip2;
                                        tempShip2.Friend = tempShip;

                                        m_lEnemies.Add(tempShip);
                                        m_lEnemies.Add(tempShip2);
                                        m_lEnemyQueue.RemoveAt(i--);
                                        enemyCount += 2;
                                    }

                                    else
                                    {
                                        Vector2 dimensions = Vector2.Zero;
                                        dimensions.X = m_tShip_Battleship.Width;
                                        dimensions.Y = m_tShip_Battleship.Height;

                                        Battleship tempShip = new Battleship(dimensions, null, temp.StartLocation,numPlayers);
                                        m_lEnemies.Add(tempShip);
                                        m_lEnemyQueue.RemoveAt(i--);

                                        enemyCount++;
                                    }
                                }
                                else
                                {
                                    // A due battleship beyond the count already covered by pairs
                                    // is removed without spawning.
                                    m_lEnemyQueue.RemoveAt(i--);
                                }

                                break;
                            }
                        case EnemyType.BOWLER:
                            {
                                Vector2 dimensions = Vector2.Zero;
                                dimensions.X = m_tShip_Bowler.Height;
                                dimensions.Y = m_tShip_Bowler.Height;

                                Bowler tempShip = new Bowler(new Vector2(640f, 360f), dimensions);
                                m_lEnemies.Add(tempShip);
                                m_lEnemyQueue.RemoveAt(i--);
                                break;
                            }

                        case EnemyType.BOWLER2:
                            {
                                Vector2 dimensions = Vector2.Zero;
                                dimensions.X = m_tShip_Bowler2.Height;
                                dimensions.Y = m_tShip_Bowler2.Height;

                                Bowler2 tempShip = new Bowler2(new Vector2(640f, 360f), dimensions);
                                m_lEnemies.Add(tempShip);
                                m_lEnemyQueue.RemoveAt(i--);
                                break;
                            }

                        case EnemyType.CARRIER:
                            {
                                Vector2 dimensions = Vector2.Zero;
                                dimensions.X = m_tShip_Carrier.Width;
                                dimensions.Y = m_tShip_Carrier.Height;

                                // The carrier takes its spawn placement from its own constructor;
                                // only its size, the player count and the difficulty scale are
                                // passed.
                                Carrier tempShip = new Carrier(dimensions,numPlayers,MAGICALDIFFICULTYDECIDER);
                                m_lEnemies.Add(tempShip);
                                m_lEnemyQueue.RemoveAt(i--);
                                break;
                            }

                        // CARGO, DRILL and DUCK entries all become Hulk ships with the Hulk
                        // texture size.
                        case EnemyType.HULK:
                        case EnemyType.CARGO:
                        case EnemyType.DRILL:
                        case EnemyType.DUCK:
                            {
                                Vector2 dimensions = Vector2.Zero;
                                dimensions.X = m_tShip_Hulk.Height;
                                dimensions.Y = m_tShip_Hulk.Height;

                                Hulk tempShip = new Hulk(dimensions);
                                m_lEnemies.Add(tempShip);
                                m_lEnemyQueue.RemoveAt(i--);
                                break;
                            }

                        // Entries of these types, and of any unlisted type, are not removed. They
                        // stay in the queue and are checked again every frame.
                        case EnemyType.KAMAKAZI:
                            break;
                        case EnemyType.VAMPIRE:
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        //Updates the spawning system
        public void Update(GameTime gameTime, Vector2 playerPos, float dir, float distanceTraveled)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Stored only for DrawShips.
            m_nRotation = dir;

            if (m_lDistances.Count > 0 && distanceTraveled > m_lDistances[0])    //Check if the player has traveled a certain distance by
            {
                // At most one threshold is consumed per frame. For path 3, 2, 1 with thresholds 0,
                // 250 and 500, the spawn phase becomes 3 past 0, 2 past 250 and 1 past 500.
                m_nSpawnPhase = m_lPhases[0];
                m_lDistances.RemoveAt(0);
                m_lPhases.RemoveAt(0);
            }

            int battleshipCount = 0;
            int enemyCount = 0;
            // The first pass over the queue applies the frame's time to every entry and counts the
            // battleships that are due.
            for (int i = 0; i < m_lEnemyQueue.Count; i++)
            {
                QueuedEnemy temp = m_lEnemyQueue[i];
                temp.Time -= elapsed;
                if (temp.enemyType == EnemyType.BATTLESHIP && temp.Time <= 0)
                {
                    battleshipCount++;
                }
            }

            // The second pass spawns each due entry at the player position, where the type allows
            // one.
            for (int i = 0; i < m_lEnemyQueue.Count; i++)
            {
                QueuedEnemy temp = m_lEnemyQueue[i];
                if (temp.Time <= 0)
                {
                    switch (temp.enemyType)
                    {
                        case EnemyType.ANGEL:
                        case EnemyType.ARC:
                            {
                                Vector2 dimensions = Vector2.Zero;
                                dimensions.X = m_tShip_ArcFlier.Height;
                                dimensions.Y = m_tShip_ArcFlier.Height;

                                ArcFliers tempShip = new ArcFliers(playerPos, dimensions);
                                m_lEnemies.Add(tempShip);
                                m_lEnemyQueue.RemoveAt(i--);
                                break;
                            }
                        case EnemyType.BATTLESHIP:
                            {
                                // Paired spawning: battleshipCount counts the battleship entries that are
                                // due this frame. While at least two remain unspawned, one entry
                                // spawns two linked ships. Once enemyCount reaches battleshipCount, any
                                // further due battleship entry is dropped without spawning.
                                // Example: with 2 due, the first entry spawns a pair (enemyCount =
                                // 2) and the second is removed, so two entries still give exactly
                                // two ships. With 3 due, you get a pair and then a single.
                                if (enemyCount < battleshipCount)
                                {
                                    if (enemyCount + 2 <= battleshipCount)
                                    {
                                        Vector2 dimensions = Vector2.Zero;
                                        dimensions.X = m_tShip_Battleship.Width;
                                        dimensions.Y = m_tShip_Battleship.Height;

                                        int tempLocation = 0;
                                        switch (temp.StartLocation)
                                        {
                                            case 0:
                                                {
                                                    tempLocation = 2;
                                                    break;
                                                }

                                            case 1:
                                                {
                                                    tempLocation =3;
                                                    break;
                                                }

                                            case 2:
                                                {
                                                    tempLocation =0;
                                                    break;
                                                }

                                            case 3:
                                                {
                                                    tempLocation =1;
                                                    break;
                                                }
                                        }

                                        Battleship tempShip = new Battleship(dimensions,null, temp.StartLocation,numPlayers);
                                        Battleship tempShip2 = new Battleship(dimensions, null, tempLocation,numPlayers);
                                        tempShip.Friend = tempShip2;
                                        tempShip2.Friend = tempShip;

                                        m_lEnemies.Add(tempShip);
                                        m_lEnemies.Add(tempShip2);
                                        m_lEnemyQueue.RemoveAt(i--);
                                        enemyCount += 2;
                                    }
                                    
                                    else
                                    {
                                        Vector2 dimensions = Vector2.Zero;
                                        dimensions.X = m_tShip_Battleship.Width;
                                        dimensions.Y = m_tShip_Battleship.Height;

                                        Battleship tempShip = new Battleship(dimensions, null, temp.StartLocation,numPlayers);
                                        m_lEnemies.Add(tempShip);
                                        m_lEnemyQueue.RemoveAt(i--);

                                        enemyCount++;
                                    }
                                }
                                else
                                {
                                    m_lEnemyQueue.RemoveAt(i--);
                                }
                                
                                break;
                            }
                        case EnemyType.BOWLER:
                            {
                                Vector2 dimensions = Vector2.Zero;
                                dimensions.X = m_tShip_Bowler.Height;
                                dimensions.Y = m_tShip_Bowler.Height;

                                Bowler tempShip = new Bowler(playerPos, dimensions);
                                m_lEnemies.Add(tempShip);
                                m_lEnemyQueue.RemoveAt(i--);
                                break;
                            }

                        case EnemyType.BOWLER2:
                            {
                                Vector2 dimensions = Vector2.Zero;
                                dimensions.X = m_tShip_Bowler2.Height;
                                dimensions.Y = m_tShip_Bowler2.Height;

                                Bowler2 tempShip = new Bowler2(playerPos, dimensions);
                                m_lEnemies.Add(tempShip);
                                m_lEnemyQueue.RemoveAt(i--);
                                break;
                            }

                        case EnemyType.CARRIER:
                            {
                                Vector2 dimensions = Vector2.Zero;
                                dimensions.X = m_tShip_Carrier.Width;
                                dimensions.Y = m_tShip_Carrier.Height;

                                Carrier tempShip = new Carrier(dimensions,numPlayers,MAGICALDIFFICULTYDECIDER);
                                m_lEnemies.Add(tempShip);
                                m_lEnemyQueue.RemoveAt(i--);
                                break;
                            }

                        case EnemyType.HULK:
                        case EnemyType.CARGO:
                        case EnemyType.DRILL:
                        case EnemyType.DUCK:
                            {
                                Vector2 dimensions = Vector2.Zero;
                                dimensions.X = m_tShip_Hulk.Height;
                                dimensions.Y = m_tShip_Hulk.Height;

                                Hulk tempShip = new Hulk(dimensions);
                                m_lEnemies.Add(tempShip);
                                m_lEnemyQueue.RemoveAt(i--);
                                break;
                            }

                        case EnemyType.KAMAKAZI:
                            break;
                        case EnemyType.VAMPIRE:
                            break;
                        default:
                            break;
                    }
                }
            }

            // && binds tighter than ||. So once m_bEndOfLevel is true, every later Update clears
            // all enemies and returns before any spawning, whatever the boss state. The boss
            // condition needs the last refinery phase reached (m_nPhase == m_nPhaseCount) and no
            // structures left.
            if (m_bBossActive && m_nPhaseCount == m_nPhase && (m_nStructureCount == 0) || m_bEndOfLevel == true)
            {
                // Enemies are dropped here without being marked Dead, unlike Clear.
                m_lEnemies.Clear();
                m_bEndOfLevel = true;
                return;
            }

            // Returning here also freezes both delays and the constant-spawn timer.
            if (m_bStopSpawning)
            {
                return;
            }

            // Both delays are clamped at 0 below, so the equality tests that follow become true
            // and stay true.
            m_nDelayConst -= elapsed;
            m_nDelayWave -= elapsed;

            if (m_nDelayConst <= 0f)
            {
                m_nDelayConst = 0f;
            }
            if(m_nDelayWave <= 0f)
            {
                m_nDelayWave = 0f;
            }

            // Once the wave delay is spent, this runs every frame. A new wave is queued whenever
            // m_nWaveCount is back to 0. Some random rolls queue nothing; for example, phase 0
            // with roll 3 leaves the count at 0, so another roll is made on the next frame.
            if (m_nDelayWave == 0f)
            {
                if (m_nWaveCount == 0 && m_bBossActive == false)
                {
                    SpawnWave(playerPos);
                }
                else if (m_nStructureCount == 0 && m_bBossActive == true)
                {
                    m_bBossDefeated = true;
                }
            }

            // Here the timer only advances after the constant delay is spent.
            if (m_nDelayConst == 0f)
            {
                m_nCurTime += elapsed;
                // The comparison divides by the boost a second time. With ConstRespawnTimer T and
                // boost 2, the constructor stores T/2, and spawns occur every T/4 seconds.
                if (m_nCurTime >= m_nRespawnTimer/m_nPlayerBoost)
                {
                    if (!(m_bBossActive && RefineryLevel == 0))
                    {
                        SpawnConstants(playerPos);
                        m_nCurTime = 0f;
                    }
                }
            }
        }

        /// <summary>
        /// Draws only STRUCTURE enemies. Cannon types are drawn from the whole texture, rotated by
        /// ShipAngle about the texture centre, so Position is their centre. Other structures draw
        /// their current frame unrotated, with Position as the top-left corner.
        /// </summary>
        public void DrawStructures(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < m_lEnemies.Count; i++)
            {
                if (m_lEnemies[i].spawnType == SpawnType.STRUCTURE)
                {
                    if (m_lEnemies[i].enemyType == EnemyType.REF_SMALL_CANNON || m_lEnemies[i].enemyType == EnemyType.REF_BIG_CANNON)
                    {
                        Texture2D tex = GetTexture(m_lEnemies[i].enemyType);
                        spriteBatch.Draw(tex, m_lEnemies[i].Position, null, m_lEnemies[i].ShipColor, m_lEnemies[i].ShipAngle, new Vector2((float)(tex.Width / 2), (float)(tex.Height / 2)), 1f, SpriteEffects.None, 0f);
                    }

                    else
                    {
                        Texture2D tex = GetTexture(m_lEnemies[i].enemyType);
                        spriteBatch.Draw(tex, m_lEnemies[i].Position, m_lEnemies[i].CurrentFrame, m_lEnemies[i].ShipColor, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    }
                }
            }
        }

        /// <summary>
        /// Draws each beam as a strip of texture pieces starting at the cannon point. The first
        /// piece is cut from the right end of the texture, then up to three whole textures follow,
        /// then a final partial piece. The total length is the enemy's Distance, but no more than
        /// the first piece plus three texture widths is drawn.
        /// </summary>
        public void DrawBeamCannons(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < m_lEnemies.Count; i++)
            {
                Enemy temp = m_lEnemies[i];

                // The cast relies on every BATTLESHIP entry in the list being a Battleship
                // instance.
                if (temp.enemyType == EnemyType.BATTLESHIP && temp.TurretConfiguration == TurretConfig.Beam)
                {
                    Battleship modTemp = (Battleship)temp;

                    if (!modTemp.Dead && modTemp.Friend != null && !modTemp.Friend.Dead)
                    {
                        float distance = modTemp.Distance;
                        rectCannonLocation.X = (int)modTemp.CannonLocation.X;
                        rectCannonLocation.Y = (int)modTemp.CannonLocation.Y;

                        vector2BCannon.X = 0f;

                        // The angle rotates each piece. The normalized direction steps the
                        // destination rectangle forward by the width of the piece just drawn.
                        float realAngle = (float)Math.Atan2(modTemp.FiringDirection.Y, modTemp.FiringDirection.X);
                        Vector2 realDir = modTemp.FiringDirection;
                        realDir.Normalize();

                        float extra = 0f;

                        // The offset is the cosine of the angle for top and bottom ships and the
                        // sine otherwise, so it lies between -1 and 1. With BeamCannonPosition 40,
                        // angle 0 and side TOP, cannonPos is 41.
                        if (modTemp.GetSide == Side.BOTTOM || modTemp.GetSide == Side.TOP)
                        {
                            extra = (float)Math.Cos(realAngle);
                        }

                        else
                            extra = (float)Math.Sin(realAngle);

                        int cannonPos = (int)(modTemp.BeamCannonPosition + extra);

                        // The first piece is limited to the remaining beam length. With a
                        // 128-pixel texture and cannonPos 40, the source starts at x 88 and is 40
                        // pixels wide, showing the texture's right end.
                        if (cannonPos > distance)
                        {
                            rectCannon.Width = (int)distance;
                            rectCannon.X = m_tBattleshipBeamCannon.Width - (int)distance;
                        }

                        else
                        {
                            rectCannon.Width = cannonPos;
                            rectCannon.X = m_tBattleshipBeamCannon.Width - cannonPos;
                        }

                        rectCannonLocation.Width = rectCannon.Width;
                        // What remains of the beam length is covered by the whole-texture pieces
                        // below.
                        distance -= rectCannon.Width;

                        spriteBatch.Draw(m_tBattleshipBeamCannon, rectCannonLocation, rectCannon, Color.White, realAngle, vector2BCannon, SpriteEffects.None, 0);

                        // The step is truncated to whole pixels, so on diagonal beams the pieces
                        // can land up to a pixel off the exact line.
                        rectCannonLocation.X += (int)(realDir.X * rectCannon.Width);
                        rectCannonLocation.Y += (int)(realDir.Y * rectCannon.Width);

                        // The later pieces use the whole texture width again.
                        rectCannon.X = 0;
                        rectCannon.Width = rectCannonLocation.Width = m_tBattleshipBeamCannon.Width;

                        //Render 3 full beams and 1 partial beam in one direction
                        for (int j = 0; j < 3; j++)
                        {
                            if (distance >= m_tBattleshipBeamCannon.Width)
                            {
                                spriteBatch.Draw(m_tBattleshipBeamCannon, rectCannonLocation, rectCannon, Color.White, realAngle, vector2BCannon, SpriteEffects.None, 0);

                                rectCannonLocation.X += (int)(realDir.X * m_tBattleshipBeamCannon.Width);
                                rectCannonLocation.Y += (int)(realDir.Y * m_tBattleshipBeamCannon.Width);

                                distance -= m_tBattleshipBeamCannon.Width;
                            }

                            else
                            {
                                // The last piece is shortened to whatever length is left.
                                rectCannon.Width = rectCannonLocation.Width = (int)distance;

                                spriteBatch.Draw(m_tBattleshipBeamCannon, rectCannonLocation, rectCannon, Color.White, realAngle, vector2BCannon, SpriteEffects.None, 0);

                                // Setting j past the loop bound ends the loop right after the
                                // partial piece.
                                j = 4;
                            }
                        }
                    }
                }

                else if (temp.enemyType == EnemyType.VAMPIRE)
                {
                    // Vampires use the same piece scheme with the smaller texture. The beam starts
                    // at the centre of PrimaryCD with no side offset, and it is drawn whenever
                    // WithinRange is true; there is no partner check.
                    Vampire modTemp = (Vampire)temp;

                    if (modTemp.WithinRange)
                    {
                        float distance = modTemp.Distance;
                        rectCannonMiniLocation.X = (int)modTemp.PrimaryCD.Center.X;
                        rectCannonMiniLocation.Y = (int)modTemp.PrimaryCD.Center.Y;

                        vector2MiniBCannon.X = 0f;

                        float angle = (float)Math.Atan2(modTemp.FiringDirection.Y, modTemp.FiringDirection.X);
                        Vector2 dir = modTemp.FiringDirection;
                        dir.Normalize();

                        int cannonPos = (int)modTemp.BeamCannonPosition;

                        if (cannonPos > distance)
                        {
                            rectCannonMini.Width = (int)distance;
                            rectCannonMini.X = m_tVampireBeamCannon.Width - (int)distance;
                        }

                        else
                        {
                            rectCannonMini.Width = cannonPos;
                            rectCannonMini.X = m_tVampireBeamCannon.Width - cannonPos;
                        }

                        rectCannonMiniLocation.Width = rectCannonMini.Width;
                        distance -= rectCannonMini.Width;

                        spriteBatch.Draw(m_tVampireBeamCannon, rectCannonMiniLocation, rectCannonMini, Color.White, angle, vector2MiniBCannon, SpriteEffects.None, 0);

                        rectCannonMiniLocation.X += (int)(dir.X * rectCannonMini.Width);
                        rectCannonMiniLocation.Y += (int)(dir.Y * rectCannonMini.Width);

                        rectCannonMini.X = 0;
                        rectCannonMini.Width = rectCannonMiniLocation.Width = m_tVampireBeamCannon.Width;

                        //Render 3 full beams and 1 partial beam in one direction
                        for (int j = 0; j < 3; j++)
                        {
                            if (distance >= m_tVampireBeamCannon.Width)
                            {
                                spriteBatch.Draw(m_tVampireBeamCannon, rectCannonMiniLocation, rectCannonMini, Color.White, angle, vector2MiniBCannon, SpriteEffects.None, 0);

                                rectCannonMiniLocation.X += (int)(dir.X * m_tVampireBeamCannon.Width);
                                rectCannonMiniLocation.Y += (int)(dir.Y * m_tVampireBeamCannon.Width);

                                distance -= m_tVampireBeamCannon.Width;
                            }

                            else
                            {
                                rectCannonMini.Width = rectCannonMiniLocation.Width = (int)distance;

                                spriteBatch.Draw(m_tVampireBeamCannon, rectCannonMiniLocation, rectCannonMini, Color.White, angle, vector2MiniBCannon, SpriteEffects.None, 0);

                                j = 4;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws every non-structure enemy rotated by the shared m_nRotation about the centre of
        /// its Dimensions box, so Position is the box's top-left corner. Battleships and carriers
        /// draw the whole texture in white; the others draw CurrentFrame tinted with ShipColor.
        /// </summary>
        public void DrawShips(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < m_lEnemies.Count; i++)
            {
                Enemy temp = m_lEnemies[i];

                if (temp.spawnType != SpawnType.STRUCTURE)
                {
                    Texture2D tex = GetTexture(temp.enemyType);

                    switch (temp.enemyType)
                    {
                        case EnemyType.BATTLESHIP:
                        case EnemyType.CARRIER:
                            {
                                spriteBatch.Draw(tex, temp.Position + temp.Dimensions / 2, null, Color.White, m_nRotation, temp.Dimensions / 2, 1f, SpriteEffects.None, 0f);
                                break;
                            }

                        default:
                            {
                                spriteBatch.Draw(tex, temp.Position + temp.Dimensions / 2, temp.CurrentFrame, temp.ShipColor, m_nRotation, temp.Dimensions / 2, 1f, SpriteEffects.None, 0f);
                                break;
                            }
                    }
                }
            }
        }
        /// <summary>
        /// Queues one randomly chosen pattern for the current spawn phase. The inner cases cover
        /// rolls 0 to 3. Each delay is a number of seconds divided by the boost, and m_nWaveCount
        /// rises by the number of entries added. Entries queued with equal delays fall due in the
        /// same frame. A spawn phase outside 0 to 10 queues nothing.
        /// </summary>
        private void SpawnWave(Vector2 playerPos)
        {
            switch (m_nSpawnPhase)
            {
                case 0:
                    {
                        int randomNum = staticMembers.Random(4);
                        switch (randomNum)
                        {
                            case 0:
                                // With a boost of 2, this hulk appears 2.5 seconds after the wave
                                // is queued.
                                m_lEnemyQueue.Add(new QueuedEnemy((5f/m_nPlayerBoost), EnemyType.HULK));
                                m_nWaveCount++;
                                break;

                            case 1:
                                m_lEnemyQueue.Add(new QueuedEnemy((3f/m_nPlayerBoost), EnemyType.HULK));
                                m_nWaveCount++;
                                break;

                            case 2:
                                m_lEnemyQueue.Add(new QueuedEnemy((6f/m_nPlayerBoost), EnemyType.HULK));
                                m_nWaveCount++;
                                break;

                            case 3:
                                break;
                        }


                        break;
                    }

                case 1:
                    {
                        int randomNum = staticMembers.Random(4);
                        switch (randomNum)
                        {
                            case 0:
                                m_lEnemyQueue.Add(new QueuedEnemy((5f/m_nPlayerBoost), EnemyType.HULK));
                                m_lEnemyQueue.Add(new QueuedEnemy((3f/m_nPlayerBoost), EnemyType.HULK));
                                m_nWaveCount += 2;
                                break;

                            case 1:
                                m_lEnemyQueue.Add(new QueuedEnemy((4f/m_nPlayerBoost), EnemyType.HULK));
                                m_lEnemyQueue.Add(new QueuedEnemy((3f/m_nPlayerBoost), EnemyType.HULK));
                                m_nWaveCount += 2;
                                break;

                            case 2:
                                m_lEnemyQueue.Add(new QueuedEnemy((3f/m_nPlayerBoost), EnemyType.HULK));
                                m_nWaveCount++;
                                break;

                            case 3:
                                m_lEnemyQueue.Add(new QueuedEnemy((3f/m_nPlayerBoost), EnemyType.HULK));
                                m_nWaveCount++;
                                break;
                        }
                        break;
                    }

                case 2:
                    {
                        int randomNum = staticMembers.Random(4);
                        switch (randomNum)
                        {
                            case 0:
                                m_lEnemyQueue.Add(new QueuedEnemy((5f/m_nPlayerBoost), EnemyType.HULK));
                                m_lEnemyQueue.Add(new QueuedEnemy((5f/m_nPlayerBoost), EnemyType.HULK));
                                m_lEnemyQueue.Add(new QueuedEnemy((3f/m_nPlayerBoost), EnemyType.HULK));
                                m_nWaveCount += 3;
                                break;

                            case 1:
                                m_lEnemyQueue.Add(new QueuedEnemy((4f/m_nPlayerBoost), EnemyType.HULK));
                                m_lEnemyQueue.Add(new QueuedEnemy((3f/m_nPlayerBoost), EnemyType.HULK));
                                m_nWaveCount += 2;
                                break;

                            case 2:
                                m_lEnemyQueue.Add(new QueuedEnemy((3f/m_nPlayerBoost), EnemyType.HULK));
                                m_nWaveCount++;
                                break;

                            case 3:
                                m_lEnemyQueue.Add(new QueuedEnemy((3f/m_nPlayerBoost), EnemyType.HULK));
                                m_nWaveCount++;
                                break;
                        }
                        break;
                    }

                case 3:
                    {
                        int randomNum = staticMembers.Random(4);
                        switch (randomNum)
                        {
                            case 0:
                                m_lEnemyQueue.Add(new QueuedEnemy((5f/m_nPlayerBoost), EnemyType.HULK));
                                m_lEnemyQueue.Add(new QueuedEnemy((5f/m_nPlayerBoost), EnemyType.HULK));
                                m_lEnemyQueue.Add(new QueuedEnemy((5f/m_nPlayerBoost), EnemyType.HULK));
                                m_lEnemyQueue.Add(new QueuedEnemy((3f/m_nPlayerBoost), EnemyType.HULK));
                                m_nWaveCount += 4;
                                break;

                            case 1:
                                m_lEnemyQueue.Add(new QueuedEnemy((4f/m_nPlayerBoost), EnemyType.HULK));
                                m_lEnemyQueue.Add(new QueuedEnemy((3f/m_nPlayerBoost), EnemyType.HULK));
                                m_lEnemyQueue.Add(new QueuedEnemy((3f/m_nPlayerBoost), EnemyType.HULK));
                                m_nWaveCount += 3;
                                break;

                            case 2:
                                break;

                            case 3:
                                m_lEnemyQueue.Add(new QueuedEnemy((3f/m_nPlayerBoost), EnemyType.HULK));
                                m_lEnemyQueue.Add(new QueuedEnemy((3f/m_nPlayerBoost), EnemyType.HULK));
                                m_nWaveCount += 2;
                                break;
                        }
                        break;
                    }

                case 4:
                    {
                        int randomNum = staticMembers.Random(4);
                        switch (randomNum)
                        {
                            case 0:
                                m_lEnemyQueue.Add(new QueuedEnemy((5f/m_nPlayerBoost), EnemyType.HULK));
                                m_lEnemyQueue.Add(new QueuedEnemy((5f/m_nPlayerBoost), EnemyType.HULK));
                                m_lEnemyQueue.Add(new QueuedEnemy((5f/m_nPlayerBoost), EnemyType.HULK));
                                m_lEnemyQueue.Add(new QueuedEnemy((3f/m_nPlayerBoost), EnemyType.HULK));
                                m_lEnemyQueue.Add(new QueuedEnemy((3f/m_nPlayerBoost), EnemyType.HULK));
                                m_nWaveCount += 5;
                                break;

                            case 1:
                                m_lEnemyQueue.Add(new QueuedEnemy((4f/m_nPlayerBoost), EnemyType.HULK));
                                m_lEnemyQueue.Add(new QueuedEnemy((3f/m_nPlayerBoost), EnemyType.HULK));
                                m_lEnemyQueue.Add(new QueuedEnemy((3f/m_nPlayerBoost), EnemyType.HULK));
                                m_nWaveCount += 3;
                                break;

                            case 2:
                            case 3:
                                m_lEnemyQueue.Add(new QueuedEnemy((2f/m_nPlayerBoost), EnemyType.HULK));
                                m_lEnemyQueue.Add(new QueuedEnemy((2f/m_nPlayerBoost), EnemyType.HULK));
                                m_lEnemyQueue.Add(new QueuedEnemy((2f/m_nPlayerBoost), EnemyType.HULK));
                                m_nWaveCount += 3;
                                break;
                        }
                        break;
                    }

                case 5:
                    {
                        int randomNum = staticMembers.Random(4);
                        switch (randomNum)
                        {
                            case 0:
                                // This battleship entry is due alone, so it spawns as a single
                                // ship with no Friend, and DrawBeamCannons never draws its beam.
                                m_lEnemyQueue.Add(new QueuedEnemy((6f/m_nPlayerBoost), EnemyType.BATTLESHIP));
                                m_nWaveCount++;
                                break;

                            case 1:
                                m_lEnemyQueue.Add(new QueuedEnemy((4f/m_nPlayerBoost), EnemyType.HULK));
                                m_lEnemyQueue.Add(new QueuedEnemy((3f/m_nPlayerBoost), EnemyType.HULK));
                                m_lEnemyQueue.Add(new QueuedEnemy((2f/m_nPlayerBoost), EnemyType.HULK));
                                m_nWaveCount += 3;
                                break;

                            case 2:
                                m_lEnemyQueue.Add(new QueuedEnemy((5f/m_nPlayerBoost), EnemyType.HULK));
                                m_lEnemyQueue.Add(new QueuedEnemy((5f/m_nPlayerBoost), EnemyType.HULK));
                                m_lEnemyQueue.Add(new QueuedEnemy((5f/m_nPlayerBoost), EnemyType.HULK));
                                m_lEnemyQueue.Add(new QueuedEnemy((3f/m_nPlayerBoost), EnemyType.HULK));
                                m_lEnemyQueue.Add(new QueuedEnemy((3f/m_nPlayerBoost), EnemyType.HULK));
                                m_nWaveCount += 5;
                                break;

                            case 3:
                                break;
                        }
                        break;
                    }

                case 6:
                    {
                        int randomNum = staticMembers.Random(4);
                        switch (randomNum)
                        {
                            case 0:
                                // The start location is drawn at random, and the battleship spawns
                                // from that side.
                                m_lEnemyQueue.Add(new QueuedEnemy((3f/m_nPlayerBoost), EnemyType.BATTLESHIP, null, staticMembers.Random(4)));
                                m_nWaveCount++;
                                break;
                            case 1:
                                m_lEnemyQueue.Add(new QueuedEnemy((6f/m_nPlayerBoost), EnemyType.BATTLESHIP, null, staticMembers.Random(4)));
                                m_nWaveCount++;
                                m_lEnemyQueue.Add(new QueuedEnemy((4f/m_nPlayerBoost), EnemyType.HULK));
                                m_lEnemyQueue.Add(new QueuedEnemy((3f/m_nPlayerBoost), EnemyType.HULK));
                                m_nWaveCount += 2;
                                break;
                            case 2:
                                m_lEnemyQueue.Add(new QueuedEnemy((4f/m_nPlayerBoost), EnemyType.HULK));
                                m_lEnemyQueue.Add(new QueuedEnemy((5f/m_nPlayerBoost), EnemyType.HULK));
                                m_nWaveCount += 2;
                                break;
                            case 3:
                                m_lEnemyQueue.Add(new QueuedEnemy((6f/m_nPlayerBoost), EnemyType.CARRIER));
                                m_nWaveCount++;
                                m_lEnemyQueue.Add(new QueuedEnemy((3f/m_nPlayerBoost), EnemyType.HULK));
                                m_lEnemyQueue.Add(new QueuedEnemy((2f/m_nPlayerBoost), EnemyType.HULK));
                                m_nWaveCount += 2;
                                break;
                        }

                        break;
                    }

                case 7:
                    {
                        int randomNum = staticMembers.Random(4);
                        switch (randomNum)
                        {
                            case 0:
                                {
                                    m_lEnemyQueue.Add(new QueuedEnemy((4f / m_nPlayerBoost), EnemyType.HULK));
                                    m_lEnemyQueue.Add(new QueuedEnemy((5f / m_nPlayerBoost), EnemyType.HULK));
                                    m_nWaveCount += 2;
                                    m_lEnemyQueue.Add(new QueuedEnemy((6f / m_nPlayerBoost), EnemyType.BATTLESHIP, null, staticMembers.Random(4)));
                                    m_nWaveCount++;
                                    break;
                                }
                            case 2:
                                {
                                    m_lEnemyQueue.Add(new QueuedEnemy((5f / m_nPlayerBoost), EnemyType.BATTLESHIP, null, staticMembers.Random(4)));
                                    m_nWaveCount++;
                                    m_lEnemyQueue.Add(new QueuedEnemy((3f / m_nPlayerBoost), EnemyType.HULK));
                                    m_lEnemyQueue.Add(new QueuedEnemy((2f / m_nPlayerBoost), EnemyType.HULK));
                                    m_nWaveCount += 2;
                                    break;
                                }
                            case 3:
                                {
                                    m_lEnemyQueue.Add(new QueuedEnemy((6f / m_nPlayerBoost), EnemyType.CARRIER));
                                    m_nWaveCount++;
                                    m_lEnemyQueue.Add(new QueuedEnemy((4f / m_nPlayerBoost), EnemyType.HULK));
                                    m_lEnemyQueue.Add(new QueuedEnemy((5f / m_nPlayerBoost), EnemyType.HULK));
                                    m_lEnemyQueue.Add(new QueuedEnemy((3f / m_nPlayerBoost), EnemyType.HULK));
                                    m_nWaveCount += 3;
                                    break;
                                }
                            case 1:
                                break;
                        }
                        break;
                    }

                case 8:
                    {
                        int randomNum = staticMembers.Random(4);
                        switch (randomNum)
                        {
                            case 0:
                                {
                                    m_lEnemyQueue.Add(new QueuedEnemy((3f / m_nPlayerBoost), EnemyType.BATTLESHIP, null, staticMembers.Random(4)));
                                    m_nWaveCount++;
                                    m_lEnemyQueue.Add(new QueuedEnemy((3f / m_nPlayerBoost), EnemyType.HULK));
                                    m_lEnemyQueue.Add(new QueuedEnemy((3f / m_nPlayerBoost), EnemyType.HULK));
                                    m_lEnemyQueue.Add(new QueuedEnemy((3f / m_nPlayerBoost), EnemyType.HULK));
                                    m_nWaveCount += 3;
                                    break;
                                }
                            case 1:
                                {
                                    // The two carriers share a delay, so both spawn in the same
                                    // frame.
                                    m_lEnemyQueue.Add(new QueuedEnemy((3f / m_nPlayerBoost), EnemyType.CARRIER));
                                    m_lEnemyQueue.Add(new QueuedEnemy((3f / m_nPlayerBoost), EnemyType.CARRIER));
                                    m_nWaveCount += 2;
                                    break;
                                }
                            case 2:
                                {
                                    m_lEnemyQueue.Add(new QueuedEnemy((4f / m_nPlayerBoost), EnemyType.HULK));
                                    m_lEnemyQueue.Add(new QueuedEnemy((3f / m_nPlayerBoost), EnemyType.HULK));
                                    m_lEnemyQueue.Add(new QueuedEnemy((3f / m_nPlayerBoost), EnemyType.HULK));
                                    m_lEnemyQueue.Add(new QueuedEnemy((4f / m_nPlayerBoost), EnemyType.HULK));
                                    m_lEnemyQueue.Add(new QueuedEnemy((4f / m_nPlayerBoost), EnemyType.HULK));
                                    m_nWaveCount += 5;
                                    m_lEnemyQueue.Add(new QueuedEnemy((3f / m_nPlayerBoost), EnemyType.BATTLESHIP, null, staticMembers.Random(4)));
                                    m_nWaveCount++;
                                    break;
                                }
                            case 3:
                                {
                                    m_lEnemyQueue.Add(new QueuedEnemy((4f/m_nPlayerBoost), EnemyType.HULK));
                                    m_lEnemyQueue.Add(new QueuedEnemy((4f/m_nPlayerBoost), EnemyType.HULK));
                                    m_lEnemyQueue.Add(new QueuedEnemy((4f/m_nPlayerBoost), EnemyType.HULK));
                                    m_nWaveCount += 3;
                                    break;
                                }
                        }
                        break;
                    }

                case 9:
                    {
                        int randomNum = staticMembers.Random(4);
                        switch (randomNum)
                        {
                            case 0:
                                {
                                    // These two entries share a delay and use opposite locations.
                                    // When they fall due together, the first spawns a linked pair
                                    // at 1 and 3, and the second is dropped. That gives two ships,
                                    // matching the count of 2 added below.
                                    m_lEnemyQueue.Add(new QueuedEnemy((3f / m_nPlayerBoost), EnemyType.BATTLESHIP, null, 1));
                                    m_lEnemyQueue.Add(new QueuedEnemy((3f / m_nPlayerBoost), EnemyType.BATTLESHIP, null, 3));
                                    m_nWaveCount += 2;
                                    m_lEnemyQueue.Add(new QueuedEnemy((3f / m_nPlayerBoost), EnemyType.HULK));
                                    m_lEnemyQueue.Add(new QueuedEnemy((3f / m_nPlayerBoost), EnemyType.HULK));
                                    m_lEnemyQueue.Add(new QueuedEnemy((3f / m_nPlayerBoost), EnemyType.HULK));
                                    m_lEnemyQueue.Add(new QueuedEnemy((3f / m_nPlayerBoost), EnemyType.HULK));
                                    m_nWaveCount += 4;
                                    break;
                                }
                            case 1:
                                {
                                    m_lEnemyQueue.Add(new QueuedEnemy((3f / m_nPlayerBoost), EnemyType.CARRIER));
                                    m_lEnemyQueue.Add(new QueuedEnemy((3f / m_nPlayerBoost), EnemyType.CARRIER));
                                    m_nWaveCount += 2;
                                    m_lEnemyQueue.Add(new QueuedEnemy((5f / m_nPlayerBoost), EnemyType.HULK));
                                    m_lEnemyQueue.Add(new QueuedEnemy((3f / m_nPlayerBoost), EnemyType.HULK));
                                    m_nWaveCount += 2;
                                    break;
                                }
                            case 2:
                                {
                                    m_lEnemyQueue.Add(new QueuedEnemy((5f / m_nPlayerBoost), EnemyType.HULK));
                                    m_lEnemyQueue.Add(new QueuedEnemy((3f / m_nPlayerBoost), EnemyType.HULK));
                                    m_lEnemyQueue.Add(new QueuedEnemy((3f / m_nPlayerBoost), EnemyType.HULK));
                                    m_lEnemyQueue.Add(new QueuedEnemy((5f / m_nPlayerBoost), EnemyType.HULK));
                                    m_nWaveCount += 4;
                                    m_lEnemyQueue.Add(new QueuedEnemy((5f / m_nPlayerBoost), EnemyType.HULK));
                                    m_lEnemyQueue.Add(new QueuedEnemy((3f / m_nPlayerBoost), EnemyType.HULK));
                                    m_nWaveCount += 2;
                                    break;
                                }
                            case 3:
                                {
                                    m_lEnemyQueue.Add(new QueuedEnemy((3f / m_nPlayerBoost), EnemyType.BATTLESHIP, null, 1));
                                    m_lEnemyQueue.Add(new QueuedEnemy((3f / m_nPlayerBoost), EnemyType.BATTLESHIP, null, 3));
                                    m_nWaveCount += 2;
                                    break;
                                }
                        }
                        break;
                    }
                case 10:
                    {
                        int randomNum = staticMembers.Random(4);
                        switch (randomNum)
                        {
                            case 0:
                                {
                                    m_lEnemyQueue.Add(new QueuedEnemy((4f / m_nPlayerBoost), EnemyType.CARRIER));
                                    m_nWaveCount++;
                                    // Locations 0 and 2 are mirror partners, so the same pairing
                                    // gives one linked pair here.
                                    m_lEnemyQueue.Add(new QueuedEnemy((6f / m_nPlayerBoost), EnemyType.BATTLESHIP, null, 0));
                                    m_lEnemyQueue.Add(new QueuedEnemy((6f / m_nPlayerBoost), EnemyType.BATTLESHIP, null, 2));
                                    m_nWaveCount += 2;
                                    m_lEnemyQueue.Add(new QueuedEnemy((2f / m_nPlayerBoost), EnemyType.HULK));
                                    m_lEnemyQueue.Add(new QueuedEnemy((2f / m_nPlayerBoost), EnemyType.HULK));
                                    m_nWaveCount += 2;
                                    break;
                                }
                            case 1:
                                {
                                    m_lEnemyQueue.Add(new QueuedEnemy((3f / m_nPlayerBoost), EnemyType.CARRIER));
                                    m_lEnemyQueue.Add(new QueuedEnemy((3f / m_nPlayerBoost), EnemyType.CARRIER));
                                    m_nWaveCount += 2;
                                    m_lEnemyQueue.Add(new QueuedEnemy((6f / m_nPlayerBoost), EnemyType.BATTLESHIP, null, 1));
                                    m_lEnemyQueue.Add(new QueuedEnemy((6f / m_nPlayerBoost), EnemyType.BATTLESHIP, null, 3));
                                    m_nWaveCount += 2;
                                    break;
                                }
                            case 2:
                                {
                                    m_lEnemyQueue.Add(new QueuedEnemy((4f / m_nPlayerBoost), EnemyType.HULK));
                                    m_lEnemyQueue.Add(new QueuedEnemy((3f / m_nPlayerBoost), EnemyType.HULK));
                                    m_lEnemyQueue.Add(new QueuedEnemy((3f / m_nPlayerBoost), EnemyType.HULK));
                                    m_lEnemyQueue.Add(new QueuedEnemy((4f / m_nPlayerBoost), EnemyType.HULK));
                                    m_lEnemyQueue.Add(new QueuedEnemy((4f / m_nPlayerBoost), EnemyType.HULK));
                                    m_lEnemyQueue.Add(new QueuedEnemy((4f / m_nPlayerBoost), EnemyType.HULK));
                                    m_lEnemyQueue.Add(new QueuedEnemy((4f / m_nPlayerBoost), EnemyType.HULK));
                                    m_lEnemyQueue.Add(new QueuedEnemy((3f / m_nPlayerBoost), EnemyType.BATTLESHIP, null, staticMembers.Random(4)));
                                    // Seven hulks and one battleship account for the eight.
                                    m_nWaveCount += 8;
                                    break;
                                }
                            case 3:
                                {
                                    m_lEnemyQueue.Add(new QueuedEnemy((3f / m_nPlayerBoost), EnemyType.CARRIER));
                                    m_lEnemyQueue.Add(new QueuedEnemy((3f / m_nPlayerBoost), EnemyType.CARRIER));
                                    m_nWaveCount += 2;
                                    m_lEnemyQueue.Add(new QueuedEnemy((3f / m_nPlayerBoost), EnemyType.HULK));
                                    m_lEnemyQueue.Add(new QueuedEnemy((3f / m_nPlayerBoost), EnemyType.HULK));
                                    m_lEnemyQueue.Add(new QueuedEnemy((5f / m_nPlayerBoost), EnemyType.HULK));
                                    m_lEnemyQueue.Add(new QueuedEnemy((5f / m_nPlayerBoost), EnemyType.HULK));
                                    m_lEnemyQueue.Add(new QueuedEnemy((5f / m_nPlayerBoost), EnemyType.HULK));
                                    m_lEnemyQueue.Add(new QueuedEnemy((5f / m_nPlayerBoost), EnemyType.HULK));
                                    m_nWaveCount += 6;
                                    break;
                                }
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Makes three independent rolls, one each for Bowler, Bowler2 and ArcFliers entries. Each
        /// roll is tested against three thresholds taken from the current spawn phase's column, so
        /// up to three of each type can be queued at once. If the three percentages were 60, 30 and
        /// 10 with a scale of 1, a roll of 25 would pass the first two and queue two bowlers.
        /// m_nSpawnPhase must be a valid index into these arrays.
        /// </summary>
        private void SpawnConstants(Vector2 playerPos)
        {
            int spawnChance = staticMembers.Random(100);

            if (spawnChance < Enemy_Bowler_Config.SpawnPercentage1[m_nSpawnPhase]*MAGICALDIFFICULTYDECIDER)
            {
                // A delay of 0 means the next queue pass spawns the enemy.
                m_lEnemyQueue.Add(new QueuedEnemy(0f, EnemyType.BOWLER));
            }
            if (spawnChance < Enemy_Bowler_Config.SpawnPercentage2[m_nSpawnPhase]*MAGICALDIFFICULTYDECIDER)
            {
                m_lEnemyQueue.Add(new QueuedEnemy(0f, EnemyType.BOWLER));
            }
            if (spawnChance < Enemy_Bowler_Config.SpawnPercentage3[m_nSpawnPhase]*MAGICALDIFFICULTYDECIDER)
            {
                m_lEnemyQueue.Add(new QueuedEnemy(0f, EnemyType.BOWLER));
            }

            spawnChance = staticMembers.Random(100);

            if (spawnChance < Enemy_Bowler2_Config.SpawnPercentage1[m_nSpawnPhase]*MAGICALDIFFICULTYDECIDER)
            {
                m_lEnemyQueue.Add(new QueuedEnemy(0f, EnemyType.BOWLER2));
            }
            if (spawnChance < Enemy_Bowler2_Config.SpawnPercentage2[m_nSpawnPhase]*MAGICALDIFFICULTYDECIDER)
            {
                m_lEnemyQueue.Add(new QueuedEnemy(0f, EnemyType.BOWLER2));
            }
            if (spawnChance < Enemy_Bowler2_Config.SpawnPercentage3[m_nSpawnPhase]*MAGICALDIFFICULTYDECIDER)
            {
                m_lEnemyQueue.Add(new QueuedEnemy(0f, EnemyType.BOWLER2));
            }

            spawnChance = staticMembers.Random(100);

            if (spawnChance < Enemy_ArcFliers_Config.SpawnPercentage1[m_nSpawnPhase]*MAGICALDIFFICULTYDECIDER)
            {
                m_lEnemyQueue.Add(new QueuedEnemy(0f, EnemyType.ARC));
            }
            if (spawnChance < Enemy_ArcFliers_Config.SpawnPercentage2[m_nSpawnPhase]*MAGICALDIFFICULTYDECIDER)
            {
                m_lEnemyQueue.Add(new QueuedEnemy(0f, EnemyType.ARC));
            }
            if (spawnChance < Enemy_ArcFliers_Config.SpawnPercentage3[m_nSpawnPhase]*MAGICALDIFFICULTYDECIDER)
            {
                m_lEnemyQueue.Add(new QueuedEnemy(0f, EnemyType.ARC));
            }
        }

        /// <summary>
        /// Bypasses the queue and puts a Vampire straight into the live list at pos, tied to the
        /// given player. Its box is square, sized from the vampire texture height.
        /// </summary>
        public void SpawnConstant(Player player, Vector2 pos)
        { 
            Vector2 dimensions = Vector2.Zero;
            dimensions.X = m_tShip_Vampire.Height;
            dimensions.Y = m_tShip_Vampire.Height;

            Vampire vamp = new Vampire(player, pos, dimensions);
            m_lEnemies.Add(vamp);
        }

        /// <summary>
        /// Places the refinery structures for one phase and marks the boss as active. RefineryLevel
        /// is updated before the repeat check, so a repeated call with the same phase changes only
        /// that value. The ID chooses the structure table and overwrites m_nPhaseCount. ID 0 leaves
        /// the table empty and the count unchanged. The table is read as triples of x, y and
        /// structure type.
        /// </summary>
        public void SpawnRefineryObjects(int refinerylevel, int option, Vector2 pos, int ID, int phase)
        {
            RefineryLevel = ID;
            // Phase is stored one higher than given, so the first phase never equals the initial
            // m_nPhase of -1.
            phase++;
            if (m_nPhase == phase)
                return;

            m_bBossActive = true;
            m_nPhase = phase;

            Texture2D tex;
            Vector2 dimensions;
            int[] array = new int[0];

            switch (ID)
            {
                case 0:
                    break;
                case 1:
                    array = RefineryBattle_Config.Level1B_1Structures;
                    m_nPhaseCount = RefineryBattle_Config.Level1B_PhaseCount;
                    break;
                case 2:
                case 3:
                    array = RefineryBattle_Config.Level2A_1Structures;
                    m_nPhaseCount = RefineryBattle_Config.Level2A_PhaseCount;
                    break;
                case 4:
                case 5:
                case 6:
                    array = RefineryBattle_Config.Level3A_1Structures;
                    m_nPhaseCount = RefineryBattle_Config.Level3A_PhaseCount;
                    break;
                case 7:
                case 8:
                case 9:
                case 10:
                    array = RefineryBattle_Config.Level4A_1Structures;
                    m_nPhaseCount = RefineryBattle_Config.Level4A_PhaseCount;
                    break;
                default:
                    m_nPhaseCount = -1;   //Easy way to tell that something goes wrong, will crash the game if needed. 
                    break;
            }

            for (int i = 0; i < array.Length; i += 3)
            {
                Vector2 tempPos = new Vector2(array[i], array[i + 1]);
                // Only structures whose y lies inside one screen-height band are placed. With a
                // count of 4 and phase 0 passed in (now 1), and a height of 720, the band runs
                // from 2160 to 2880.
                if (tempPos.Y < (m_nPhaseCount-phase)*ScreenDimensions.BackBufferHeight || tempPos.Y > (m_nPhaseCount-(phase-1))*ScreenDimensions.BackBufferHeight)
                    continue;

                RefineryStuctures type = (RefineryStuctures)array[i + 2];
                tex = GetTexture(type);

                switch (type)
                {
                    case RefineryStuctures.SMALLCANNON:
                        {
                            dimensions = new Vector2(tex.Width, tex.Height);
                            // The start y is shifted up by (count minus phase plus one) screen
                            // heights. In the example above, y 2500 becomes -380, above the
                            // screen. The second argument, 2500 minus 2160, is 340, which falls
                            // within one screen height.
                            Vector2 vector2Pos = new Vector2(tempPos.X, tempPos.Y - (m_nPhaseCount - (phase-1)) * ScreenDimensions.BackBufferHeight);
                            SmallTurret temp = new SmallTurret(vector2Pos, (int)tempPos.Y-((m_nPhaseCount-phase)*ScreenDimensions.BackBufferHeight), dimensions,numPlayers);
                            m_lEnemies.Add(temp);
                            // Each turret counts toward the structures that must be destroyed
                            // before Update can end the level.
                            m_nStructureCount++;
                            break;
                        }

                    // These structure types create nothing and add nothing to the structure count.
                    case RefineryStuctures.BIGCANNON:
                        break;

                    case RefineryStuctures.SHIELD:
                        break;

                    case RefineryStuctures.HANGAR:
                        break;
                    case RefineryStuctures.BIGHANGAR:
                        break;
                    case RefineryStuctures.RADAR:
                        break;
                    default:
                        break;
                }
            }

            // Recorded for the offset that BossBattleStart takes.
            m_mapOldPos = pos;
        }

        /// <summary>
        /// Takes the difference between pos and the stored map position, then stores pos as the new
        /// m_mapOldPos.
        /// </summary>
        public void BossBattleStart(int stage, Vector2 pos)
        {
            Vector2 tempVector = new Vector2();

            tempVector.X = pos.X - (m_mapOldPos.X);
            tempVector.Y = pos.Y - (m_mapOldPos.Y);
            m_mapOldPos = pos;
        }

        //Get the texture given the enemy type
        Texture2D GetTexture(EnemyType type)
        {
            // Any type not listed falls back to the bowler texture. That includes REF_BIG_CANNON,
            // which DrawStructures passes in.
            switch (type)
            {
                case EnemyType.ARC:
                    return m_tShip_ArcFlier;

                case EnemyType.BATTLESHIP:
                    return m_tShip_Battleship;

                case EnemyType.BOWLER:
                    return m_tShip_Bowler;

                case EnemyType.BOWLER2:
                    return m_tShip_Bowler2;

                case EnemyType.CARRIER:
                    return m_tShip_Carrier;

                case EnemyType.HULK:
                    return m_tShip_Hulk;

                case EnemyType.REF_SMALL_CANNON:
                    return m_tStructure_SmallCannon;

                case EnemyType.VAMPIRE:
                    return m_tShip_Vampire;

                default:
                    return m_tShip_Bowler;
            }
        }

        Texture2D GetTexture(RefineryStuctures type)
        {
            // Every structure type maps to the small cannon texture. SpawnRefineryObjects uses it
            // only for its size.
            switch (type)
            {
                case RefineryStuctures.SMALLCANNON:
                    return m_tStructure_SmallCannon;

                default:
                    return m_tStructure_SmallCannon;
            }
        }

        /// <summary>
        /// Marks each enemy Dead before removing it, so anything still holding a reference sees it
        /// as dead. The i-- keeps the index at 0, so every element is visited. The wave and
        /// structure counters are left unchanged.
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < m_lEnemies.Count; i++)
            {
                Enemy temp = m_lEnemies[i];
                temp.Dead = true;
                m_lEnemies.RemoveAt(i--);
            }
            m_lEnemyQueue.Clear();
        }


        /// <summary>
        /// Shifts an angle in radians. Values from 0 to π lose π/2, so π/2 becomes 0. Any other
        /// value has 5π/2 subtracted, so -1 becomes about -8.854.
        /// </summary>
        private float NewDir(float dir)
        {
            if (dir >= 0f && dir <= 3.14159265f)
            {
                dir -= 3.14159265f / 2;
            }

            else
            {
                dir = -3.14159265f + (dir - (3.14159265f * (3f / 2)));
            }

            return dir;
        }


        /// <summary>
        /// There is no floor. A new wave is queued only when the calls exactly balance the
        /// increments made by SpawnWave and the count lands on 0.
        /// </summary>
        public void DecreaseWaveCount() { m_nWaveCount--; }
        /// <summary>
        /// The end-of-level and BossDefeated tests in Update wait for this count to reach exactly
        /// 0.
        /// </summary>
        public void DecreaseStructureCount() { m_nStructureCount--; }
    }
}
