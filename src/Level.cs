/*
 * Runs one level of play for up to four players. It owns the level's bullets, missiles, pickups,
 * explosions, clouds and death sequence, and drives the enemy phase held in Phases. LoadContent
 * must run after construction so the shared ContentManager exists before the helpers draw or
 * Dispose unloads it. Each Update moves the players, applies their skills, turns turret and
 * missile input into projectiles, steps enemies and their turrets, then resolves hits. Bullet
 * checks alternate with missile and pickup checks on successive frames. Enemy and projectile lists
 * are edited while they are walked, so each RemoveAt inside those loops steps its index back by
 * one.
 */
using EasyStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PaperCraft {

    /// <summary>
    /// Ties the per-level helpers together and carries the level-wide counters. Players, enemies
    /// and projectiles are held by helper objects, and this class decides when each of them
    /// updates, collides and draws.
    /// </summary>
    class Level : IDisposable {

        //  using Point.Zero for this value is no-good so I've opted for (-1, -1) which signifies
        //  an invalid tile and totally should be used instead of 'null' for tidyness and practical
        //  reasons when checking an unset point.

        static readonly Point InvalidPosition = new Point(-1, -1);
        private const int PointsPerSecond = 5;
        private Phases m_Phase;
        public Phases Phase { get { return m_Phase; } }
        // Physical structure of the level.
        private List<Player> players = new List<Player>();  //  For Drawing/Dying Purposes
        public List<Player> Players { get { return this.players; } }
        /// <summary>
        /// Every sound cue in the level goes through this object. PlaySound fires one-shot effects,
        /// and PlayLoopingSound takes a count or a 0/1 flag, where the code passes 0 to stop a
        /// loop.
        /// </summary>
        public gameAudio m_Audio;

        /// <summary>
        /// Cloud layer, advanced with the level's Direction in Update. It is hidden in Draw while a
        /// boss is active, and cleared and relaunched by Reset.
        /// </summary>
        private Clouds      m_Clouds;
        public Clouds Cloud { get { return m_Clouds; } }

        /// <summary>
        /// Heading used by player updates, enemy updates, clouds, missile launch angles and HUD
        /// drawing. FaceUp sets it back to 0.
        /// </summary>
        private float m_fDirection;

        /// <summary>
        /// Counts only turret shots fired by players in Update. Missiles, bombs and beam shots
        /// raise the per-player ShotsFired but not this total.
        /// </summary>
        private int m_iBulletsTotal;
        public int BulletsFired { get { return m_iBulletsTotal; } }

        /// <summary>
        /// Raised once per player bullet that strikes an enemy in UpdateBullets. Player missile
        /// hits do not add to it.
        /// </summary>
        private int m_iBulletsHit;
        public int BulletsHit { get { return m_iBulletsHit; } }

        public int TotalBullets { get { return m_lBullets.Count; } }

        private int m_iKills;
        public int Kills { get { return m_iKills; } }

        private int m_iDamageTaken;
        public int DamageTaken { get { return m_iDamageTaken; } }

        /// <summary>
        /// Bounds of the refinery stretch, handed to m_Phase.SetPath by UpdatePhase and Reset. Set
        /// them before either call.
        /// </summary>
        public short RefineryStart;
        public short RefineryFinish;

        public float Direction { get { return m_fDirection; } set { m_fDirection = value; } }

        // Entities in the level.

        List<Powerup>   m_lPowerUps     = new List<Powerup>();  // All Powerups currently spawned
        List<Bullet>    m_lBullets      = new List<Bullet>();   // All active bullets
        List<Bullet>    m_lBulletsRemove = new List<Bullet>();   // All obsole bullets pending removal

        TimeSpan timeRemaining;
        ContentManager content;

        Point exit = InvalidPosition;

        Random random = new Random(354668); // Arbitrary, but constant seed

        public TimeSpan TimeRemaining { get { return timeRemaining; } }

        public ContentManager Content {
            get { return content; }
        }

        /// <summary>
        /// Offset from a player's Position to the ship's centre, taken as half of Width and Height.
        /// It is filled lazily the first time any player fires, locks on or uses the beam while X
        /// is still 0. After that it is shared by every player for bullet origins, missile origins
        /// and beam rays.
        /// </summary>
        Vector2 m_vPlayer;

        /// <summary>
        /// Flag that callers read and write. Reset clears it together with the phase's boss flags.
        /// </summary>
        private bool m_bBossBattle;
        public bool BossBattle { get { return m_bBossBattle; } set { m_bBossBattle = value; } }
        /// <summary>
        /// Written at the end of every Update as the inverse of "any player alive this frame".
        /// Update returns early right after setting it true.
        /// </summary>
        private bool m_bAllPlayersDead;
        public bool AllPlayersAreDead { get { return m_bAllPlayersDead; } set { m_bAllPlayersDead = value; } }

        private ShipExplosion   m_ShipExplosion;
        private Bullets         m_Bullets;
        private Missiles        m_Missiles;
        private Powerups        m_Powerups;
        private Players         m_Players;


        /// <summary>
        /// Holds the death buttons and the per-player slots read as m_lCurrentDB. Update advances
        /// it only while someone is alive. UpdateDeathButtons pulls and captures its buttons.
        /// </summary>
        private PlayerDeathSequence m_DeathSequence;
        public PlayerDeathSequence DeathSequence { get { return m_DeathSequence; } set { m_DeathSequence = value; } }

        // Constructor and Deconstructors.

        public Level(ref gameAudio audio, ref Players players) {
            
            //  Initialize member variables
            m_Audio = audio;
            // All counters start at zero. CheckCollisions starts true, but Update flips it before
            // use, so the first frame runs the missile and pickup pass, not the bullet pass.
            m_iBulletsTotal = 0;
            m_iBulletsHit = 0;
            m_iKills = 0;
            m_fDirection = 0.0f;
            m_iDamageTaken = 0;
            RefineryStart = 0;
            RefineryFinish = 0;
            CheckCollisions = true;
            m_bAllPlayersDead = false;
            m_bBossBattle = false;

            // The Players object passed in is kept for content loading, drawing and PlayerList
            // walks. The other helpers are created fresh, and the death sequence gets the same
            // players and audio.
            m_Players = players;
            m_ShipExplosion = new ShipExplosion();
            m_Bullets = new Bullets();
            m_Missiles = new Missiles();
            m_Powerups = new Powerups();
            m_Phase = new Phases();
            m_DeathSequence = new PlayerDeathSequence(players, audio);
            m_Phase.numPlayers = players.Count();

            int numPlayers = players.Count();

            // Enemy difficulty grows by 0.3 for each extra player: one player gives 1.0 and four
            // give 1.9. Any other count leaves the multiplier at whatever Phases starts with.
            switch (numPlayers) {
                case 1:
                    m_Phase.MAGICALDIFFICULTYDECIDER = 1.0f;
                    break;
                case 2:
                    m_Phase.MAGICALDIFFICULTYDECIDER = 1.3f;
                    break;
                case 3:
                    m_Phase.MAGICALDIFFICULTYDECIDER = 1.6f;
                    break;
                case 4:
                    m_Phase.MAGICALDIFFICULTYDECIDER = 1.9f;
                    break;
            }

            //  Set a copy of the players to this class and set their starting positions
            this.players = players.PlayerList;

            // Each ship is put at its configured start point by PlayerIndex, not by its place in
            // the list. StartNewLife later uses list position through
            // staticMembers.GetStartingPosition instead.
            foreach( Player player in players.PlayerList ) {
                switch( player.Index ) {
                    case PlayerIndex.One:
		                player.Position = new Vector2(Level_Config.Start1X, Level_Config.Start1Y);
                        break;
                    case PlayerIndex.Two:
                        player.Position = new Vector2(Level_Config.Start2X, Level_Config.Start2Y);
                        break;
                    case PlayerIndex.Three:
                        player.Position = new Vector2(Level_Config.Start3X, Level_Config.Start3Y);
                        break;
                    case PlayerIndex.Four:
                        player.Position = new Vector2(Level_Config.Start4X, Level_Config.Start4Y);
                        break;
                }
            }

            // On a newly built Level m_Clouds is still null at this point, so a new cloud layer is
            // made.
            if (m_Clouds == null) {
                m_Clouds = new Clouds();
            } else {
                m_Clouds.Reset();
            }
            
        }

        /// <summary>
        /// Loads graphics content for this level through its own ContentManager.
        /// </summary>
        public void LoadContent(IServiceProvider serviceProvider) {
            // The ContentManager is made once and reused, so calling LoadContent again reloads the
            // helpers through the same manager without creating a second one. Every helper loads
            // through this one manager, so Dispose's single Unload releases all of their assets
            // together.
            if (content == null)
                content = new ContentManager( serviceProvider, "Content" );

            // Inner-classes Load their content thru
            //  content manager set to level

            m_ShipExplosion.LoadContent(ref content);
            m_Bullets.LoadContent(ref content);
            m_Missiles.LoadContent(ref content);
            m_Powerups.LoadContent(ref content);
            m_Phase.LoadContent(ref content);
            m_Players.LoadContent(ref content);
            m_DeathSequence.LoadContent(ref content);
        }

        /// <summary>
        /// Passes the current RefineryStart/RefineryFinish pair to the phase. Call it again after
        /// changing either value.
        /// </summary>
        public void UpdatePhase() {
            m_Phase.SetPath(RefineryStart, RefineryFinish);
        }
        //  Load all projectiles to be fired
        private void LoadBullet(Vector2 PlayerPosition, Vector2 MousePosition, Color color, bool player, int offset, float bulletSpeed, int bulletDamage, int playerPos) {
            // Sends a shot to the right list. Player bullets carry playerPos, the shooter's index
            // in Players, which UpdateBullets uses to credit hits and kills. Enemy bullets take no
            // owner.
            if (player) {
                m_Bullets.AddPlayerBullet(PlayerPosition, MousePosition, offset, color, bulletSpeed, bulletDamage, playerPos);
            } else {
                m_Bullets.AddEnemyBullet(PlayerPosition, MousePosition, offset, color, bulletSpeed, bulletDamage);
            }
        }
        /// <summary>
        /// Unloads everything loaded through the manager created in LoadContent.
        /// </summary>
        public void Dispose() {
            Content.Unload();
        }

        /// <summary>
        /// Toggled at the start of every Update to split collision work across frames. On true
        /// frames enemy bullets hit players and player bullets hit enemies. On false frames
        /// missiles and pickups are resolved.
        /// </summary>
        private bool CheckCollisions;
        /// <summary>
        /// Per-frame driver. Players act first, so new shots join the lists before the projectile,
        /// enemy and collision steps. fadeout equal to 1.0 wipes projectiles, and distanceTraveled
        /// is passed straight to the phase.
        /// </summary>
        public void Update(GameTime gameTime, float fadeout, float distanceTraveled) {
            
            bool anyLife = false;
            CheckCollisions = !CheckCollisions;

            // The clock is reduced even when everyone is dead. It is clamped at zero only in the
            // alive branch further down.
            timeRemaining -= gameTime.ElapsedGameTime;
           
            m_Players.Update(gameTime, Direction);

            //  Update each player
            bool player_TwocannonFiring = false;
            // Dead players are skipped entirely: no skills, no firing, no sounds. If the loop
            // finds no living player, anyLife stays false and the rest of the frame is cut short.
            for( int i = 0; i < Players.Count; ++i ) {
                Player player = Players[i];
                
                if( player.IsAlive ) {
                    anyLife = true;
                    // The second argument is true when the death sequence holds an entry in this
                    // player's slot, matched by list index i.
                    player.Update(gameTime, (m_DeathSequence.m_lCurrentDB[i] != null));

                    if (player.PlayMissileReloadSound)
                        m_Audio.PlaySound(audioType.MISSILE_RELOAD);

                    if (player.CannonActivated)
                        m_Audio.PlaySound(audioType.PLAYER_SKILL_BEAM_ACTIVATE);

                    if (player.Crazy88Activated)
                        m_Audio.PlaySound(audioType.PLAYER_SKILL_CRAZY_88_ACTIVATE);

                    if (player.Recharging)
                        m_Audio.PlaySound(audioType.PLAYER_SHIELDRECHARGE);

                    // BigBomb and Crazy88 check the player's own trigger flags and return at once
                    // if the skill is not firing. Calling them every frame is therefore harmless.
                    BigBomb(player);

                    Crazy88(i);	//player index

                    // Beam damage is applied only on frames where NextCannonCheck exactly equals
                    // CannonBaseLine. Resetting it to 0 starts the next interval, so the beam
                    // hurts in ticks, while player_TwocannonFiring keeps the looping beam sound on
                    // during every firing frame.
                    if (player.FireCannon) {
                        if (player.NextCannonCheck == player.CannonBaseLine) {
                            BeamCannon(player);
                            player.NextCannonCheck = 0.0f;
                        }
                        player_TwocannonFiring = true;
                    }
                    
                    //enemies lock up on missile rather than velocity
                    
                    if (!CheckForMissiles(i)) {//player index
                        
                        // Reached only when the player is neither locking on nor launching
                        // missiles, so missile use suppresses turret fire for that frame. cont
                        // records whether any turret fired, so the firing sound plays once however
                        // many turrets shot.
                        bool cont = false;
                        
                        foreach (Turret firingBullet in player.Turrets) {
                            
                            // A turret raises FiringShot, and the level consumes it here by
                            // clearing it. Each shot leaves from the ship's centre toward centre
                            // plus FiringDirection, shifted sideways by the turret's OffSet.
                            if( firingBullet.FiringShot ) {
                                if (m_vPlayer.X == 0.0f) {
                                    m_vPlayer = new Vector2(player.Width / 2, player.Height / 2);
                                }
                                cont = true;
                                LoadBullet(player.Position + m_vPlayer, player.Position + player.FiringDirection + m_vPlayer, player.BulletColor, true,
                                    firingBullet.OffSet, player.BulletSpeed, player.BulletDamage, i);
                                firingBullet.FiringShot = false;
                                ++player.ShotsFired;
                                ++m_iBulletsTotal;
                            }
                        }
                        if (cont)
                            m_Audio.PlaySound(audioType.PLAYER_FIREBULLET);
                    }
                }
            }

            // The death sequence is updated once a frame while anyone is alive.
            if (anyLife)
                m_DeathSequence.Update(gameTime);

            // The beam loop is driven from the flag gathered over all players: 1 while any
            // player's cannon fires this frame, otherwise 0, which stops it.
            if (player_TwocannonFiring)
                m_Audio.PlayLoopingSound(audioType.PLAYER_SKILL_BIG_BEAM_WEAPON, 1);
            else
                m_Audio.PlayLoopingSound(audioType.PLAYER_SKILL_BIG_BEAM_WEAPON, 0);
            
            m_bAllPlayersDead = !anyLife;

            // Once every player is dead, projectiles, enemies, explosions, the phase and the
            // clouds all freeze until the players are reset.
            if (m_bAllPlayersDead) {
                return;
            } else {
                // Projectiles
                m_Bullets.Update(gameTime);
                m_Missiles.Update(gameTime);

                // The flying-missile loop gets the live missile count, which drops to 0 when the
                // last missile is gone.
                m_Audio.PlayLoopingSound(audioType.PLAYER_MISSILEFLYING, m_Missiles.MissileCount);

                // Powerups
                UpdateDeathButtons(gameTime);
                m_Powerups.Update(gameTime);

                // Enemies
                UpdateEnemies(gameTime);

                // Because CheckCollisions flips every frame, each collision pass runs at half the
                // frame rate. For example, at 60 frames a second bullets are tested 30 times a
                // second and missiles and pickups the other 30.
                if (CheckCollisions)
                    UpdateBullets(gameTime, fadeout);
                // Collision checking
                if ( !CheckCollisions ) {
                    UpdateMissiles(gameTime, fadeout);
                    UpdatePowerups(gameTime);
                }

                // Explosions
                m_ShipExplosion.Update(gameTime);

                // The phase gets the centre of a player picked at random from the whole list,
                // alive or not, as its aim point for this frame.
                m_Phase.Update(gameTime, Players[staticMembers.Random(Players.Count)].PrimaryCD.Center, Direction, distanceTraveled);
                // While the fade is complete, the phase's spawn delay is held at its reset value
                // and every bullet and missile is discarded each frame.
                if (fadeout == 1.0f) {
                    m_Phase.ResetDelay();
                    m_Bullets.EnemyBullets.Clear();
                    m_Bullets.PlayerBullets.Clear();
                    m_Missiles.EnemyMissiles.Clear();
                    m_Missiles.PlayerMissiles.Clear();
                }
                // Clouds scroll with the current Direction after everything else has moved.
                m_Clouds.Update(gameTime, m_fDirection);
                    
                //  We have to monitor the remaining time so the value does not go negative.
                //  Even though we will have perished by this point.
                if (timeRemaining < TimeSpan.Zero)
                    timeRemaining = TimeSpan.Zero;            
            }
        }

        // method is called to resolve out most of the persistent variable to their initial state
        // when a level is ended incrementally. (After every wave) If waves are longer this will 
        // also occur if boss was defeated and we're starting the next boss fight. This must also
        // be for individually played levels. (if user completes full mission we should resolve everything
        // to zero except for win amount)

        public void EndOfLevel() {
            //  Stop sounds
            m_Audio.PlayLoopingSound(audioType.PLAYER_MISSILEFLYING, 0);
            m_Audio.PlayLoopingSound(audioType.PLAYER_SKILL_BIG_BEAM_WEAPON, 0);

            // Both sides' projectiles and the phase's contents are dropped, then each player runs
            // its own end-of-level cleanup. The looping sounds are stopped first so nothing keeps
            // playing across the break.
            m_Bullets.EnemyBullets.Clear();
            m_Bullets.PlayerBullets.Clear();
            m_Missiles.EnemyMissiles.Clear();
            m_Missiles.PlayerMissiles.Clear();
            m_Phase.Clear();

            foreach( Player player in m_Players.PlayerList ) {
                player.EndOfLevel();
            }
        }

        /// <summary>
        /// Lighter variant of EndOfLevel: player bullets stay in flight and the players' own
        /// EndOfLevel is not called. Enemy bullets, all missiles and the phase are still cleared.
        /// </summary>
        public void EndOfBossBattle() {
            m_Audio.PlayLoopingSound(audioType.PLAYER_MISSILEFLYING, 0);
            m_Audio.PlayLoopingSound(audioType.PLAYER_SKILL_BIG_BEAM_WEAPON, 0);
            m_Bullets.EnemyBullets.Clear();
            m_Missiles.EnemyMissiles.Clear();
            m_Missiles.PlayerMissiles.Clear();
            m_Phase.Clear();
        }


        /// <summary>
        /// Handles both halves of the missile skill for the player at index and returns true when
        /// either ran this frame. Locking on uses a ray test to queue targets, and firing launches
        /// the whole queue. A false result tells Update the turrets may fire instead.
        /// </summary>
        private bool CheckForMissiles(int index) {
            Player player = Players[index];
            // Lock-on mode: a 2000-unit ray is cast along FiringDirection from the ship's centre,
            // and the first on-screen enemy it touches is queued. At most one lock is taken per
            // frame because of the break, and the method reports true even when nothing was hit.
            if (player.CheckForMissileIntersection) {

                if (m_vPlayer.X == 0.0f) {
                    m_vPlayer = new Vector2(player.Width / 2, player.Height / 2);
                }

                Vector2 playerstart = player.Position + m_vPlayer;
                // The end point is the ship's centre plus FiringDirection scaled by 2000, so the
                // reach is 2000 units only when FiringDirection has unit length.
                Vector2 playerend = new Vector2(player.Position.X + m_vPlayer.X + player.FiringDirection.X * 2000.0f,
                    player.Position.Y + m_vPlayer.Y + player.FiringDirection.Y * 2000.0f);

                for (int j = 0; j < m_Phase.Enemies.Count; ++j) {
                    Enemy enemy = m_Phase.Enemies[j];
                    // An enemy is skipped when its position plus half its size is left of or above
                    // the screen, or its position is past the back-buffer's right or bottom edge.
                    // This keeps locks on enemies that can be seen.
                    if (enemy.Position.X + enemy.Dimensions.X / 2 < 0 || enemy.Position.X > ScreenDimensions.BackBufferWidth || enemy.Position.Y + enemy.Dimensions.Y / 2 < 0 || enemy.Position.Y > ScreenDimensions.BackBufferHeight) {
                        continue;
                    }
                    // obtain vector from centre of sphere to test point[step 1]
                    Vector2 v = enemy.PrimaryCD.Center;
                    v -= playerstart;

                    // obtain vector from line start to end[step 2]
                    Vector2 d = new Vector2(playerend.X, playerend.Y);
                    d -= playerstart;

                    // project[3] v onto d[2] to determine the distance along the line
                    float d1 = Vector2.Dot(d, d);
                    // Closest point on segment to circle. For example, take start (0,0), end
                    // (0,-2000) and an enemy centre (30,-500) with radius 40. Then d=(0,-2000),
                    // v=(30,-500), d1=4,000,000 and dv=1,000,000, so t=0.25. If d1 is zero the
                    // start point alone is tested.
                    float dv = Vector2.Dot(v, d);

                    // normalizing variable
                    float t = 0.0f;
                    if (d1 != 0.0f) {
                        t = dv / d1;
                    }

                    // bounded within [0.0, 1.0]
                    if (t < 0.0)
                        t = 0.0f;
                    else if (t > 1.0)
                        t = 1.0f;

                    // step[4]: d * t is the closest point[6] to our circle[1](directionPoint * t gets the point on the vector closest to the center of a circle)
                    Vector2 vecSomething = new Vector2(d.X, d.Y);
                    // With t=0.25 the closest point is (0,-500). It lies (-30,0) from the centre,
                    // so the squared distance is 900, which is no more than 40²=1600, and the lock
                    // is taken.
                    vecSomething *= t;
                    vecSomething += playerstart;

                    Vector2 v2 = new Vector2(vecSomething.X, vecSomething.Y);

                    v2 -= enemy.PrimaryCD.Center;
                    double lengthsquared = Vector2.Dot(v2, v2);
                    double radiussqrd = enemy.PrimaryCD.Radius * enemy.PrimaryCD.Radius;

                    // A lock spends one available missile and restarts the player's missile timer
                    // at DelayPerMissile. The target is stored in a Missile entry that the firing
                    // branch reads later.
                    if (lengthsquared <= radiussqrd) {
                        player.MissileQueue.Add(new Missile(enemy));
                        player.AvailableMissiles--;
                        player.MissileTimer = player.DelayPerMissile;
                        m_Audio.PlaySound(audioType.PLAYER_MISSILELOCK);
                        break;
                    }
                }

                // We used our Missile already
                return true;
            } else if (player.FireMissiles) {
                // Fire mode: every queued lock is launched at once. An empty queue still returns
                // true, so holding fire with nothing locked keeps the turrets silent.
                float rotationModifier = 0.0f;
                int direction = 1;

                //  Wait patiently for you shot to be ready.
                if (player.MissileQueue.Count <= 0)
                    return true;

                // The fan starts a quarter turn behind Direction, and each missile widens the step
                // by a further π/4. With Direction π/2 the launch angles are 0, π/4, 3π/4 and then
                // 3π/2.
                float launchAngle = Direction - (float)(Math.PI / 2);
                for (int i = 0; i < player.MissileQueue.Count; ++i) {
                    Missile target = player.MissileQueue[i];
                    // The missile just added is the last one in PlayerMissiles, so its size and
                    // rotation are copied from the queued lock entry that aimed it. index travels
                    // with the missile so UpdateMissiles can credit the right player.
                    m_Missiles.AddPlayerMissile(player.Position + m_vPlayer, target.EnemyTarget, launchAngle, player.ShipColor, index);
                    m_Missiles.PlayerMissiles[m_Missiles.PlayerMissiles.Count - 1].sizeModifier = target.sizeModifier;
                    m_Missiles.PlayerMissiles[m_Missiles.PlayerMissiles.Count - 1].Rotation = target.Rotation;

                    // RemoveAt(i--) brings i back to 0 after the loop's ++i, so each pass launches
                    // and removes the queue head until the queue is empty.
                    player.MissileQueue.RemoveAt(i--);

                    rotationModifier += (float)(Math.PI / 4.0f);
                    direction *= -1;
                    launchAngle += rotationModifier;

                    player.ShotsFired++;
                }
                m_Audio.PlaySound(audioType.PLAYER_FIREMISSILE);
                return true;
            }
            return false;
        }

        //  Big Bomb skill implementation
        private void BigBomb(Player player) {
            //  Fire when concussed or needed
            if (!player.FireBomb)
                return;

            //  Specify the bomb size from power level
            float scale = (player.curRadius / Skill_Config.TimeToMaxRadius) * (Skill_Config.BombRadius + (Skill_Config.BombBonusRadiusPerLevel * player.MOAB));
            // The blast radius grows with charge and upgrade. Say curRadius is half of
            // TimeToMaxRadius, BombRadius is 100, BombBonusRadiusPerLevel is 20 and MOAB is 2: the
            // circle radius is then 0.5 × (100 + 40) = 70 around the ship's centre.
            Circle circle = new Circle(player.PrimaryCD.Center, scale);
            // Damage is MOAB cut to an integer, so 2.7 deals 2, and a MOAB of 0 lands hits that
            // deal no damage.
            int bombDamage = (int)player.MOAB;

            // One bomb counts as a single shot however many enemies it reaches, while ShotsHit
            // rises once per enemy caught.
            ++player.ShotsFired;    //  Bomb damage will reset curBombStrength
            // An enemy is caught only if the blast circle meets both its primary and its secondary
            // collision shapes, the same two-stage rule used for bullets and missiles.
            for (int i = 0; i < m_Phase.Enemies.Count; ++i) {
                Enemy enemy = m_Phase.Enemies[i];

                //  If bomb "reaches" enemy
                if (circle.Intersects(enemy.PrimaryCD) && circle.Intersects(enemy.SecondaryCD)) {
                    enemy.Health -= bombDamage; 
                    ++player.ShotsHit;

                    //  If enemy was destroyed by the blow
                    if (enemy.Health <= 0) {                        
                        enemy.Dead = true;

                        //  Give points/stats and check progress
                        int damageDealt = bombDamage + enemy.Health;
                        // Health has gone to zero or below, so bombDamage + Health is the damage
                        // the kill actually absorbed. For example, 5 damage on an enemy with 3
                        // health leaves -2 and credits 3. Score is that damage times the type's
                        // point value.
                        player.DamageDealt += damageDealt;
                        ++player.EnemiesKilled;
                        player.MissionScore += (damageDealt * ScoreModifier(enemy.enemyType));
                        // Wave and structure kills lower the phase's matching remaining counts.
                        // Other spawn types change neither count.
                        if (enemy.spawnType == SpawnType.WAVE) {
                            m_Phase.DecreaseWaveCount();
                        } else if (enemy.spawnType == SpawnType.STRUCTURE) {
                            m_Phase.DecreaseStructureCount();
                        }
                        PlaySound(enemy.enemyType, enemySoundType.DEATH);

                        //  Create the explosion
                        if (enemy.enemyType == EnemyType.REF_SMALL_CANNON)
                            m_ShipExplosion.Explosion(enemy.Position, enemy.enemyType, enemy.ShipColor);
                        else
                            m_ShipExplosion.Explosion(enemy.PrimaryCD.Center, enemy.enemyType, enemy.ShipColor);

                        // Each kill drops as many momentum pickups as
                        // staticMembers.NumberOfMomentumPUs gives for the enemy's type, all at the
                        // enemy's centre.
                        for (int j = 0, count = staticMembers.NumberOfMomentumPUs(enemy.enemyType); j < count; ++j)
                            m_Powerups.AddPowerup(enemy.CenterPosition);

                        //  Remove the enemy
                        m_Phase.Enemies.RemoveAt(i--);
                    } else {    //  Damage dealt, but not killed

                        //  Give damage deat and progress stat
                        player.DamageDealt += bombDamage;
                        // Non-lethal hits earn score on the full bomb damage.
                        player.MissionScore += (bombDamage * ScoreModifier(enemy.enemyType));

                        //  Create the explosion at the secondary spot hit
                        foreach (Circle sCircle in enemy.SecondaryCD) {
                            // The explosion is drawn at the first secondary circle flagged
                            // CollisionFound. Clearing the flag stops an old hit from marking
                            // where the next explosion goes.
                            if (sCircle.CollisionFound) {
                                m_ShipExplosion.Explosion(sCircle.Center, sCircle.Radius, bombDamage, enemy.ShipColor);
                                sCircle.CollisionFound = false;
                                break;
                            }
                        }
                        
                        PlaySound(enemy.enemyType, enemySoundType.HULL);
                    }
                }
            }

            //  Bomb also removed nearby enemy fire
            for (int i = 0; i < m_Bullets.EnemyBullets.Count; ++i) {
                // Enemy bullets whose bounding circle meets the blast are removed, stepping i back
                // so the next bullet is not skipped.
                Bullet bullet = m_Bullets.EnemyBullets[i];
                if (circle.Intersects(bullet.BoundingCircle)) {
                    m_Bullets.EnemyBullets.RemoveAt(i--);
                }
            }
        }

        /// <summary>
        /// Crazy88 fires in waves. A wave goes off only on frames where MissileCurrentTime exactly
        /// equals DelayBetweenCrazy88Missiles, and MissileWaves counts the waves left before
        /// FireWave is turned off.
        /// </summary>
        private void Crazy88(int index) {
            Player player = Players[index];
            if (player.FireWave) {
                if (player.MissileCurrentTime == Skill_Config.DelayBetweenCrazy88Missiles) {
                    // With no enemies on the field the wave is held rather than spent: the timer
                    // and wave count stay as they are until a target appears.
                    if (m_Phase.Enemies.Count == 0) return;

                    // Dropping to zero waves ends the skill at once, though this last wave still
                    // fires below.
                    player.MissileWaves -= 1;
                    player.MissileCurrentTime = 0.0f;

                    if (player.MissileWaves == 0)
                        player.FireWave = false;

                    float rotationOffset = Direction;
                    int direction = 1;

                    float temp = 25.0f;
                    for (int i = 0; i < Skill_Config.Crazy88MissileCount; ++i) {
                        // Random(Count) picks the target index, any enemy of the wave.
                        int random = staticMembers.Random(m_Phase.Enemies.Count);
                        // Each missile aims at an enemy chosen at random, so several may chase the
                        // same one. Missiles start from the ship's centre and carry the player's
                        // list index for hit credit.
                        m_Missiles.AddPlayerMissile(player.Position + m_vPlayer, m_Phase.Enemies[random], rotationOffset, player.ShipColor, index);

                        // Launch angles fan out by π/6 from Direction. With Direction 0 the
                        // missiles leave at 0, π/6, π/3 and so on, one step per missile in
                        // Crazy88MissileCount.
                        rotationOffset += (float)(Math.PI / 6.0f);
                        direction *= -1;
                        temp += rotationOffset;

                        player.ShotsFired++;
                    }

                    
                }
            }
        }

        /// <summary>
        /// Instant ray weapon. It uses the same off-screen skip and segment-circle test as the
        /// lock-on in CheckForMissiles, but every enemy the 2000-unit ray touches is damaged, not
        /// just the first.
        /// </summary>
        private void BeamCannon(Player player) {
            if (m_vPlayer.X == 0.0f) {
                m_vPlayer = new Vector2(player.Width / 2, player.Height / 2);
            }

            Vector2 playerstart = player.Position + m_vPlayer;
            Vector2 playerend = new Vector2(player.Position.X + m_vPlayer.X + player.FiringDirection.X * 2000.0f,
                player.Position.Y + m_vPlayer.Y + player.FiringDirection.Y * 2000.0f);

            // One firing counts as one shot, and each enemy struck adds a hit, so a beam through
            // three ships adds three hits.
            ++player.ShotsFired;

            for (int j = 0; j < m_Phase.Enemies.Count; ++j) {
                Enemy enemy = m_Phase.Enemies[j];
                if (enemy.Position.X + enemy.Dimensions.X / 2 < 0f || enemy.Position.X > ScreenDimensions.BackBufferWidth || enemy.Position.Y + enemy.Dimensions.Y / 2 < 0f || enemy.Position.Y > ScreenDimensions.BackBufferHeight)
                {
                    continue;
                }
                // obtain vector from centre of sphere to test point[step 1]
                Vector2 v = enemy.PrimaryCD.Center;
                v -= playerstart;

                // obtain vector from line start to end[step 2]
                Vector2 d = new Vector2(playerend.X, playerend.Y);
                d -= playerstart;

                // project[3] v onto d[2] to determine the distance along the line
                float d1 = Vector2.Dot(d, d);
                float dv = Vector2.Dot(v, d);

                // normalizing variable
                float t = 0.0f;
                if (d1 != 0.0f) {
                    t = dv / d1;
                }

                // bounded within [0.0, 1.0]
                if (t < 0.0)
                    t = 0.0f;
                else if (t > 1.0)
                    t = 1.0f;

                // step[4]: d * t is the closest point to our circle(directionPoint * t gets the point on the vector closest to the center of a circle)
                Vector2 vecSomething = new Vector2(d.X, d.Y);
                vecSomething *= t;
                vecSomething += playerstart;

                Vector2 v2 = new Vector2(vecSomething.X, vecSomething.Y);
                v2 -= enemy.PrimaryCD.Center;
                double lengthsquared = Vector2.Dot(v2, v2);
                double radiussqrd = enemy.PrimaryCD.Radius * enemy.PrimaryCD.Radius;

                if (lengthsquared <= radiussqrd) {
                    // Each touched enemy loses BeamDamageBase. The kill path then credits only the
                    // damage actually absorbed, as in BigBomb.
                    int beamDamage = Skill_Config.BeamDamageBase;
                    enemy.Health -= beamDamage;
                    ++player.ShotsHit;

                    if (enemy.Health <= 0) {
                        enemy.Dead = true;
                        // The enemy is removed before its kill bookkeeping. The local variable
                        // still holds it, and stepping j back keeps the next enemy in the scan.
                        m_Phase.Enemies.RemoveAt(j--);

                        int damageDealt = beamDamage + enemy.Health;
                        player.DamageDealt += damageDealt;
                        ++player.EnemiesKilled;
                        player.MissionScore += (damageDealt * ScoreModifier(enemy.enemyType));

                        if (enemy.spawnType == SpawnType.WAVE) {
                            m_Phase.DecreaseWaveCount();
                        } else if (enemy.spawnType == SpawnType.STRUCTURE) {
                            m_Phase.DecreaseStructureCount();
                        }

                        PlaySound(enemy.enemyType, enemySoundType.DEATH);

                        if (enemy.enemyType == EnemyType.REF_SMALL_CANNON)
                            m_ShipExplosion.Explosion(enemy.Position, enemy.enemyType, enemy.ShipColor);
                        else
                            m_ShipExplosion.Explosion(enemy.PrimaryCD.Center, enemy.enemyType, enemy.ShipColor);

                        for (int i = 0, count = staticMembers.NumberOfMomentumPUs(enemy.enemyType); i < count; ++i)
                        {
                            m_Powerups.AddPowerup(enemy.CenterPosition);
                        }
                    } else {
                        player.DamageDealt += beamDamage;
                        player.MissionScore += (beamDamage * ScoreModifier(enemy.enemyType));
                        m_ShipExplosion.Explosion(enemy.PrimaryCD.Center, enemy.PrimaryCD.Radius, beamDamage, enemy.ShipColor);
                        PlaySound(enemy.enemyType, enemySoundType.HULL);
                    }
                }
            }
        }

        /// <summary>
        /// Runs only while the death sequence is active. Each button not yet captured can be picked
        /// up by a living player whose two collision shapes it meets, and is pulled toward every
        /// living player whose PowerMagnet radius reaches it.
        /// </summary>
        private void UpdateDeathButtons( GameTime gameTime) {

            if( !m_DeathSequence.Active )
                return;

            // The pulls are velocities in units per second, so the summed pull is scaled by frame
            // time to give movement that does not depend on frame rate.
            float secondsElapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            foreach( DeathButton button in m_DeathSequence.m_DeathButtons ) {
                Vector2 magnetDirection = Vector2.Zero;

                foreach( Player player in m_Players.PlayerList ) {
                    if( player.IsAlive && !button.Captured ) {
                        if (button.BoundingCircle.Intersects(player.PrimaryCD)
                            && button.BoundingCircle.Intersects(player.SecondaryCD)) {
                            // Captured by!
                            button.Capture(player.Index);
                        }

                        // A PowerMagnet of 0 means no pull. Otherwise the pull falls off linearly
                        // with distance, at half the strength used for momentum pickups.
                        if( player.PowerMagnet != 0.0f ) {
                            float distanceFromPlayer = (button.BoundingCircle.Center - player.PrimaryCD.Center).Length();
                            if( player.PowerMagnet >= distanceFromPlayer ) {
                                Vector2 directionToPlayer = new Vector2( player.PrimaryCD.Center.X - button.BoundingCircle.Center.X,
                                                                         player.PrimaryCD.Center.Y - button.BoundingCircle.Center.Y );

                                directionToPlayer.Normalize();
                                // For example, with magnet radius 200, distance 50 and
                                // PowerMagnetStrength 100, the speed toward that player is 50 ×
                                // (150/200) = 37.5 units a second.
                                directionToPlayer *= (player.PowerMagnetStrength/2) * ((player.PowerMagnet - distanceFromPlayer) / player.PowerMagnet );

                                magnetDirection += directionToPlayer;
                            }
                        }
                    }
                }

                // Pulls from several players add together, so a button between two players can be
                // tugged both ways at once.
                button.Position += magnetDirection * secondsElapsed;
            }
        }

        /// <summary>
        /// Runs on frames where CheckCollisions is false. A pickup touching a living player is
        /// collected, raising that player's Momentum by 1. Other pickups drift toward players whose
        /// magnet reaches them. The pickup sound plays at most once a frame.
        /// </summary>
        private void UpdatePowerups(GameTime gameTime) {
            bool momentumObtained = false;
            float secondsElapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            int i = 0;
            for (; i < m_Powerups.AllPowerups.Count; ++i) {
                Powerup powerup = m_Powerups.AllPowerups[i];
                Vector2 magnetDirection = Vector2.Zero;
                
                foreach (Player player in Players) {
                    if (player.IsAlive) {
                        if (powerup.BoundingCircle.Intersects(player.PrimaryCD)
                            && powerup.BoundingCircle.Intersects(player.SecondaryCD)) {
                            // Once collected, the pickup is gone, so the player loop breaks and no
                            // second player can claim it.
                            m_Powerups.AllPowerups.RemoveAt(i--);
                            player.Momentum += 1;
                            momentumObtained = true;

                            break;
                        } else if( player.PowerMagnet != 0.0f ) {
                            float distanceFromPlayer = (powerup.BoundingCircle.Center - player.PrimaryCD.Center).Length();
                            if( player.PowerMagnet >= distanceFromPlayer ) {
                                Vector2 directionToPlayer = new Vector2( player.PrimaryCD.Center.X - powerup.BoundingCircle.Center.X,
                                                                         player.PrimaryCD.Center.Y - powerup.BoundingCircle.Center.Y );

                                directionToPlayer.Normalize();
                                // Same falloff as the death buttons but at full strength. With
                                // radius 200, distance 50 and strength 100 the drift is 75 units a
                                // second.
                                directionToPlayer *= player.PowerMagnetStrength * ((player.PowerMagnet - distanceFromPlayer) / player.PowerMagnet );

                                magnetDirection += directionToPlayer;
                            }
                        }  
                    }
                }

            
                powerup.Position += magnetDirection * secondsElapsed;
			}

            // A single flag covers every pickup collected this frame, so grabbing several at once
            // plays one sound.
            if( momentumObtained ) {
                m_Audio.PlaySound(audioType.POWERUP_MOMENTUM);
            }
        }

        /// <summary>
        /// Returns the list index of a living player. It makes up to three random picks, then scans
        /// from the front, and returns 0 when no one is alive. For example, with [dead, alive,
        /// dead] and three unlucky picks, the scan returns 1.
        /// </summary>
        private int GetPlayerTarget() {
            bool targetFound = false;
            for (int attempts = 3, i = 0; !targetFound && i < attempts; i++) {
                int randomIndex = staticMembers.Random(Players.Count);

                if( Players[randomIndex].IsAlive ) {
                    return randomIndex;
                }
            }

            for( int i = 0; i < Players.Count; ++i ) {
                if( Players[i].IsAlive )
                    return i;
            }
   
            return 0;
        }

        /// <summary>
        /// Steps every enemy, fires its turrets by configuration, and removes ships that report
        /// DestroyShip. Runs before the collision passes in Update, so shots fired here are tested
        /// against players on a later collision frame.
        /// </summary>
        private void UpdateEnemies(GameTime gameTime) {
            for (int i = 0; i < m_Phase.Enemies.Count; ++i) {
                Enemy enemy = m_Phase.Enemies[i];

                switch(enemy.spawnType)
                {
                    case SpawnType.STRUCTURE:
                        // Structures keep a player target by PlayerIndex. The first time, a living
                        // player is chosen.
                        if (!enemy.TargetSet) {
                            //  Target a player, checking also for isAlive, if player CanBeTargeted, ...
                            enemy.Target = Players[GetPlayerTarget()].Index;
                        }
                        
                        // If the targeted player has died, a new living target is picked and used
                        // at once, so structures track a live ship whenever one exists.
                        foreach (Player player in Players) {
                            if (enemy.Target == player.Index) {
                                if (player.IsAlive) {
                                    enemy.Update(gameTime, player.PrimaryCD.Center, Direction);
                                } else {
                                    int index = GetPlayerTarget();
                                    enemy.Target = Players[index].Index;
                                    enemy.Update(gameTime, Players[index].PrimaryCD.Center, Direction);
                                }
                                break;
                            }
                        }
                        break;
                    case SpawnType.WAVE:
                    case SpawnType.CONSTANT:
                        // Wave and constant enemies move with the level's Direction alone and do
                        // not track any player.
                        enemy.Update(gameTime, Direction);
                        break;
                }
                

                // A ship flagged DestroyShip is dropped without any score, sound or explosion, and
                // its turrets do not fire this frame.
                if (!enemy.DestroyShip) {
                    foreach (Turret turret in enemy.Turrets) {

                        turret.Update(gameTime);

                        // Each turret updates its own timer and raises FireShot when ready.
                        // FiredShot at the end of this block acknowledges it, whatever the
                        // configuration did.
                        if (turret.FireShot) {                            

                            #region Various Shots per Configuration / Enemy
                            switch (enemy.TurretConfiguration) {
                                
                                case TurretConfig.Default:
                                    // Default turrets aim at a living player's centre. Refinery
                                    // cannons fire from GetPosition, and every other type fires
                                    // from its centre position.
                                    if (enemy.enemyType == EnemyType.REF_SMALL_CANNON || enemy.enemyType == EnemyType.REF_BIG_CANNON) {
                                        LoadBullet(enemy.GetPosition(), Players[GetPlayerTarget()].PrimaryCD.Center, enemy.BulletColor, false,
                                            turret.OffSet, enemy.BulletSpeed, enemy.BulletDamage, -1);
                                    } else if (enemy.enemyType == EnemyType.ARC) {
                                        LoadBullet(enemy.CenterPosition, Players[GetPlayerTarget()].PrimaryCD.Center, enemy.BulletColor, false,
                                            turret.OffSet, enemy.BulletSpeed, enemy.BulletDamage, -1);
                                    } else {    //  Bowler, Bowler2, Vampire, Hulk, Kamakazi, Drill, Duck
                                        LoadBullet(enemy.CenterPosition, Players[GetPlayerTarget()].PrimaryCD.Center, enemy.BulletColor, false,
                                            turret.OffSet, enemy.BulletSpeed, enemy.BulletDamage, -1);
                                    }
                                    break;
                                    
                                case TurretConfig.CircleSpray:
                                    // CircleSpray aims at a point 50 units above the enemy's
                                    // Position while firing from its centre. The turret OffSet
                                    // then fans the shots.
                                    Vector2 LocationAbove = new Vector2(enemy.Position.X, enemy.Position.Y - 50);
                                    LoadBullet(enemy.CenterPosition, LocationAbove, enemy.BulletColor, false, turret.OffSet, enemy.BulletSpeed, enemy.BulletDamage, -1);
                                    break;

                                case TurretConfig.Beam:
                                    #region Battleship
                                    if (enemy.enemyType == EnemyType.BATTLESHIP) {
                                        Battleship battleShip = (Battleship)enemy;
                                        // The beam target lies 100 units from the battleship's
                                        // centre on the side opposite FiringDirection. For
                                        // example, FiringDirection (1,0) gives an angle of π and
                                        // an offset of (-100,0).
                                        float angle = (float)(Math.Atan2(battleShip.FiringDirection.Y, battleShip.FiringDirection.X) + Math.PI);
                                        Vector2 offset = Vector2.Zero;
                                        offset.X = (float)Math.Cos(angle) * 100;
                                        offset.Y = (float)Math.Sin(angle) * 100;
                                        Vector2 other = battleShip.PrimaryCD.Center + offset;
                                        LoadBullet(enemy.CenterPosition, other, enemy.BulletColor, false, turret.OffSet, enemy.BulletSpeed, enemy.BulletDamage, -1);
                                    }
                                    #endregion
                                    break;

                                case TurretConfig.Carrier:
                                    //  Tell the phase manager to spawn a wave of enemies somewhere.
                                    m_Phase.SpawnConstant(m_Players.PlayerList[GetPlayerTarget()], enemy.PrimaryCD.Center);
                                    break;

                                case TurretConfig.MultiShot:
                                    #region Battleship
                                    if (enemy.enemyType == EnemyType.BATTLESHIP) {
                                        Battleship battleShip = (Battleship)enemy;
                                        if (battleShip.CanFire) {
                                            // MultiShot aims at Vector2.Zero, and each shot it
                                            // lets through adds to the battleship's shotsFired.
                                            LoadBullet(enemy.CenterPosition, Vector2.Zero, enemy.BulletColor, false, turret.OffSet, enemy.BulletSpeed, enemy.BulletDamage, -1);
                                            ++battleShip.shotsFired;
                                        }
                                    }
                                    #endregion
                                    break;

                                case TurretConfig.SingleShot:
                                    
                                    #region Small Cannon
                                    if (enemy.enemyType == EnemyType.REF_SMALL_CANNON) {
                                        SmallTurret smallCannon = (SmallTurret)enemy;
                                        if (smallCannon.CanFire) {
                                            // The small cannon fires from GetPosition toward
                                            // GetPosition plus its own Target vector, counting
                                            // shots only when CanFire allows.
                                            LoadBullet(enemy.GetPosition(), enemy.GetPosition() + smallCannon.Target(), enemy.BulletColor, false, turret.OffSet, enemy.BulletSpeed, enemy.BulletDamage, -1);
                                            ++smallCannon.shotsFired;
                                        }
                                    }
                                    #endregion

                                    break;
                            }
                            #endregion

                            turret.FiredShot();
                        }
                        
                        
                    }
                } else {
                    // The removed ship is marked Dead, and i is stepped back so the enemy that
                    // slid into this slot is still updated this frame.
                    enemy.Dead = true;
                    m_Phase.Enemies.RemoveAt(i--);
                }   
            }              
        }
        
        /// <summary>
        /// Runs on frames where CheckCollisions is true. It applies enemy bullets and enemy beams
        /// to each living player, then player bullets to enemies, and finally sets the vampire
        /// drain loop on or off.
        /// </summary>
        private void UpdateBullets( GameTime gameTime, float fadeout ) {
            // A finished fade discards both bullet lists before any hit is tested.
            if( fadeout == 1.0f ) {
                m_Bullets.EnemyBullets.Clear();
                m_Bullets.PlayerBullets.Clear();
            }

            bool vamp = false;
            //  Check Bullet Collisions
            #region Enemy Bullets that hit us
            foreach( Player player in Players ) {
                if( player.IsAlive ) {
                    // Rumble is switched off once the player's Vibrate value has reached exactly
                    // 0, which ends the shake started by an earlier hit.
                    if (player.Vibrate == 0.0f) {
                        GamePad.SetVibration(player.Index, 0.0f, 0.0f);
                    }
                    for (int i = 0; i < m_Bullets.EnemyBullets.Count; ++i) {
                        Bullet bullet = m_Bullets.EnemyBullets[i];
                        if (bullet.BoundingCircle.Intersects(player.PrimaryCD)
                                && bullet.BoundingCircle.Intersects(player.SecondaryCD)) {
                            m_Bullets.EnemyBullets.RemoveAt(i--);
                            player.PlayerHit = true;
                            player.DamageTaken += bullet.Power;
                            // The shield soaks a hit only when it is strictly larger than the
                            // damage. DamageTaken counts the full bullet power either way.
                            if( player.Shield > bullet.Power ) {
                                player.Shield -= bullet.Power;
                                m_Audio.PlaySound(audioType.PLAYER_SHIELDHIT);
                            } else {
                                if (player.Shield > 0) {
                                    m_Audio.PlaySound(audioType.PLAYER_SHIELDDOWN);
                                }
                                // For example, shield 3 against power 5 leaves 2 damage for the
                                // hull and the shield at 0. Shield 5 against power 5 gives 0 hull
                                // damage but still empties the shield and plays the hull sound.
                                int bulletDamage = bullet.Power - player.Shield;
                                player.Shield = 0;
                                player.Health -= bulletDamage;

                                m_Audio.PlaySound(audioType.PLAYER_HULLHIT);
                                player.Vibrate = Player_Config.VibrationOnHit;
                                // The rumble side follows where the bullet came from. A bullet at
                                // or left of the ship's centre drives the first (left) motor, and
                                // otherwise the second (right).
                                if (bullet.BoundingCircle.Center.X <= player.PrimaryCD.Center.X) {
                                    GamePad.SetVibration(player.Index, 1.0f, 0.0f);
                                } else {
                                    GamePad.SetVibration(player.Index, 0.0f, 1.0f);
                                }
                                if (player.Health <= 0) {
                                    player.Health = 0;
                                    m_Audio.PlaySound(audioType.PLAYER_DEATH);
                                    player.Vibrate = 0.2f;
                                    GamePad.SetVibration(player.Index, 1.0f, 1.0f);
                                }
                            }

                            // A dead player stops taking bullets this frame. The remaining bullets
                            // stay in the list for later frames.
                            if( player.Health <= 0 ) {
                                OnPlayerKilled(null, player.Index);
                                break;
                            }
                        }
                    }
                    #region looking at + vampire collisions
                    // Beam hazards from enemies. A battleship beam is the segment from the ship's
                    // centre to its Friend's centre, tested against the player's primary circle. A
                    // vampire beam drains while the vampire reports WithinRange.
                    for (int i = 0; i < m_Phase.Enemies.Count; ++i) {
                        Enemy enemy = m_Phase.Enemies[i];
                        if (enemy.enemyType == EnemyType.BATTLESHIP) {
                            Battleship ship = (Battleship)enemy;
                            if (ship.TurretConfiguration == TurretConfig.Beam) {
                                // Beam damage is applied only on frames where CheckCannon is
                                // exactly 0, which spaces out the ticks; it is reset once every
                                // player has been checked.
                                if (ship.CheckCannon == 0) {
                                    #region spooky math
                                    //logic copied from /PaperCraft/PaperCraft/Bullets.cs 
                                    //see AddEnemyBullet method for more details
                                    #region enemylinesegmentplayer

                                    Vector2 playerstart = ship.PrimaryCD.Center;
                                    // The same closest-point test as the player beam, with the
                                    // player's circle as the target. For example, ship centre
                                    // (0,0), friend (400,0) and player at (200,20) with radius 25:
                                    // t=0.5, distance 20, which counts as a hit.
                                    Vector2 playerend = ship.Friend.PrimaryCD.Center;

                                    #region projectionstuff
                                    Vector2 vectToBullet = player.PrimaryCD.Center;
                                    vectToBullet -= playerstart;

                                    // obtain vector from line start to end[step 2]
                                    Vector2 d = new Vector2(playerend.X, playerend.Y);
                                    d -= playerstart;

                                    // project[3] v onto d[2] to determine the distance along the line
                                    float d1 = Vector2.Dot(d, d);
                                    float dv = Vector2.Dot(vectToBullet, d);

                                    // normalizing variable
                                    float t = 0.0f;
                                    if (d1 != 0.0f) {
                                        t = dv / d1;
                                    }

                                    // bounded within [0.0, 1.0]
                                    if (t < 0.0)
                                        t = 0.0f;
                                    else if (t > 1.0)
                                        t = 1.0f;

                                    Vector2 Projection = new Vector2(d.X, d.Y);
                                    Projection *= t;
                                    Projection += playerstart;

                                    Vector2 unAnd = new Vector2(Projection.X, Projection.Y);
                                    unAnd -= player.PrimaryCD.Center;

                                    double lengthsquared = Vector2.Dot(unAnd, unAnd);
                                    double radiussqrd = player.PrimaryCD.Radius * player.PrimaryCD.Radius;
                                    #endregion

                                    // Beam ticks deal 1 damage and do not add to DamageTaken. A
                                    // shield of exactly 1 is emptied with no hull loss, since 1 is
                                    // not greater than 1.
                                    if (lengthsquared <= radiussqrd) {
                                        int cannonDamage = 1;
                                        if (player.Shield > cannonDamage) {
                                            player.Shield -= cannonDamage;
                                            m_Audio.PlaySound(audioType.PLAYER_SHIELDHIT);
                                        } else {
                                            if (player.Shield > 0) {
                                                m_Audio.PlaySound(audioType.PLAYER_SHIELDDOWN);
                                            }
                                            int bulletDamage = cannonDamage - player.Shield;
                                            player.Shield = 0;
                                            player.Health -= bulletDamage;

                                            m_Audio.PlaySound(audioType.PLAYER_HULLHIT);
                                            player.Vibrate = Player_Config.VibrationOnHit;
                                            GamePad.SetVibration(player.Index, 0.5f, 0.5f);

                                            if (player.Health <= 0) {
                                                player.Health = 0;
                                                m_Audio.PlaySound(audioType.PLAYER_DEATH);
                                                player.Vibrate = 0.2f;
                                                GamePad.SetVibration(player.Index, 1.0f, 1.0f);
                                                OnPlayerKilled(null, player.Index);
                                                // This break leaves the enemy loop for the dead
                                                // player, so no other enemy beams touch that player
                                                // this frame.
                                                break;
                                            }
                                        }
                                    }
                                    #endregion
                                    #endregion

                                }
                            }
                        } else if (enemy.enemyType == EnemyType.VAMPIRE) {
                            Vampire vampire = (Vampire)enemy;
                            if (vampire.TurretConfiguration == TurretConfig.Beam) {
                                // vamp stays true for the frame if any vampire beam is in range,
                                // whether or not it deals damage.
                                if (vampire.WithinRange) {
                                    vamp = true;
                                    // Momentum is drained before shield or health.
                                    if (vampire.CheckCannon == 0.0f) {
                                        // The vampire's timer is re-armed on the first living
                                        // player reached at a ready tick. Players later in the
                                        // loop see a nonzero CheckCannon, so one tick drains one
                                        // player.
                                        vampire.CheckCannon = vampire.ResetCannon;

                                        // Momentum is spent one point per tick first, and shield
                                        // and health are hit only once it has run out.
                                        if (player.Momentum > 0) {
                                            player.Momentum -= 1;
                                        } else {
                                            int cannonDamage = 1;
                                            if (player.Shield > cannonDamage) {
                                                player.Shield -= cannonDamage;
                                                m_Audio.PlaySound(audioType.PLAYER_SHIELDHIT);
                                            } else {
                                                if (player.Shield > 0) {
                                                    m_Audio.PlaySound(audioType.PLAYER_SHIELDDOWN);
                                                }
                                                int bulletDamage = cannonDamage - player.Shield;
                                                player.Shield = 0;
                                                player.Health -= bulletDamage;

                                                m_Audio.PlaySound(audioType.PLAYER_HULLHIT);
                                                player.Vibrate = Player_Config.VibrationOnHit;
                                                GamePad.SetVibration(player.Index, 0.5f, 0.5f);

                                                if (player.Health <= 0) {
                                                    player.Health = 0;
                                                    m_Audio.PlaySound(audioType.PLAYER_DEATH);
                                                    player.Vibrate = 0.2f;
                                                    GamePad.SetVibration(player.Index, 1.0f, 1.0f);
                                                    OnPlayerKilled(null, player.Index);
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                }
            }
            // Battleship beam timers are re-armed here, after every player has been tested. This
            // lets one tick strike every player in the beam, unlike the vampire's per-tick single
            // drain.
            foreach (Enemy enemy in m_Phase.Enemies) {
                Battleship ship = enemy as Battleship;
                if (ship != null && ship.TurretConfiguration == TurretConfig.Beam && ship.CheckCannon == 0)
                    ship.CheckCannon = ship.ResetCannon;
            }

            // Each player bullet is tested against the enemy list until it hits. Enemies use the
            // same two-shape test as players.
            for (int i = 0; i < m_Bullets.PlayerBullets.Count; ++i) {
                Bullet bullet = m_Bullets.PlayerBullets[i];
                for (int j = 0; j < m_Phase.Enemies.Count; ++j) {
                    Enemy enemy = m_Phase.Enemies[j];
                    if (bullet.BoundingCircle.Intersects(enemy.PrimaryCD)
                        && bullet.BoundingCircle.Intersects(enemy.SecondaryCD)) {
                        enemy.Health -= bullet.Power;
                        // PlayerPosition is the shooter's list index given to LoadBullet, so hits,
                        // damage, kills and score are credited to the player who fired.
                        Players[bullet.PlayerPosition].ShotsHit++;
                        if (enemy.Health <= 0) {
                            enemy.Dead = true;
                            m_Phase.Enemies.RemoveAt(j--);
                            
                            if (enemy.spawnType == SpawnType.WAVE) {
                                m_Phase.DecreaseWaveCount();
                            }
                            else if (enemy.spawnType == SpawnType.STRUCTURE)
                            {
                                m_Phase.DecreaseStructureCount();
                            }

                            // As with the bomb, a kill credits only the health the enemy had left.
                            // For example, power 4 against 1 health leaves -3, so 1 is credited
                            // and scored.
                            int damageDealt = bullet.Power + enemy.Health;
                            Players[bullet.PlayerPosition].DamageDealt += damageDealt;
                            Players[bullet.PlayerPosition].EnemiesKilled++;
                            Players[bullet.PlayerPosition].MissionScore += (damageDealt * ScoreModifier(enemy.enemyType));

                            PlaySound(enemy.enemyType, enemySoundType.DEATH);

                            if (enemy.enemyType == EnemyType.REF_SMALL_CANNON)
                                m_ShipExplosion.Explosion(enemy.Position, enemy.enemyType, enemy.ShipColor);
                            else
                                m_ShipExplosion.Explosion(enemy.PrimaryCD.Center, enemy.enemyType, enemy.ShipColor);

                            for (int k = 0, count = staticMembers.NumberOfMomentumPUs(enemy.enemyType); k < count; ++k)
                            {
                                m_Powerups.AddPowerup(enemy.PrimaryCD.Center);
                            }
                        } else {
                            Players[bullet.PlayerPosition].DamageDealt += bullet.Power;
                            Players[bullet.PlayerPosition].MissionScore += (bullet.Power * ScoreModifier(enemy.enemyType));
                            // A surviving enemy shows the explosion at the first flagged secondary
                            // circle, sized by that circle's radius and the bullet's power.
                            foreach (Circle sCircle in enemy.SecondaryCD) {
                                if (sCircle.CollisionFound) {
                                    m_ShipExplosion.Explosion(sCircle.Center, sCircle.Radius, bullet.Power, enemy.ShipColor);
                                    sCircle.CollisionFound = false;
                                    break;
                                }
                            }
                            PlaySound(enemy.enemyType, enemySoundType.HULL);
                        }
                        // A player bullet hits at most one enemy.
                        m_Bullets.PlayerBullets.RemoveAt(i--);
                        // The bullet is removed and i stepped back in the line above. The
                        // level-wide hit counter rises, and the break stops this bullet from
                        // reaching a second enemy.
                        ++m_iBulletsHit;
                        break;
                    }
                }
            }

            // The vampire drain loop runs while any vampire beam was in range of any living player
            // this frame, and is stopped otherwise.
            if (vamp) {
                m_Audio.PlayLoopingSound(audioType.ENEMY_VAMPIRE, 1);
            } else {
                m_Audio.PlayLoopingSound(audioType.ENEMY_VAMPIRE, 0);
            }
            #endregion
        }

        //  Check Missile Collisions
        private void UpdateMissiles(GameTime gameTime, float fadeout) {
            // A finished fade clears both bullet lists here as well.
            if( fadeout == 1.0f ) {
                m_Bullets.EnemyBullets.Clear();
                m_Bullets.PlayerBullets.Clear();
            }

            #region Missiles
            foreach (Player player in Players) {
                if( player.IsAlive ) {
                    // Enemy missiles follow the same strictly-greater shield rule as bullets. They
                    // set no rumble, and the loop does not break when the player dies.
                    for (int i = 0; i < m_Missiles.EnemyMissiles.Count; ++i) {
                        Missile missile = m_Missiles.EnemyMissiles[i];

                        if (missile.BoundingCircle.Intersects(player.PrimaryCD)
                            && missile.BoundingCircle.Intersects(player.SecondaryCD)) {
                            m_Missiles.EnemyMissiles.RemoveAt(i--);
                            player.PlayerHit = true;
                            player.DamageTaken += missile.Power;
                            // For example, shield 10 against a power 4 missile leaves shield 6 and
                            // no hull damage, while shield 2 against power 4 drops shield to 0 and
                            // takes 2 from health.
                            if( player.Shield > missile.Power ) {
                                player.Shield -= missile.Power;
                                m_Audio.PlaySound(audioType.PLAYER_SHIELDHIT);
                            } else {
                                if (player.Shield > 0) {
                                    m_Audio.PlaySound(audioType.PLAYER_SHIELDDOWN);
                                }
                                int missileDamage = missile.Power - player.Shield;
                                player.Shield = 0;
                                player.Health -= missileDamage;

                                m_Audio.PlaySound(audioType.PLAYER_HULLHIT);
                                if( player.Health <= 0 ) {
                                    player.Health = 0;
                                    m_Audio.PlaySound(audioType.PLAYER_DEATH);
                                }
                            }
                            // The death check sits outside the shield branch, so it also fires if
                            // health was already at 0 when the missile landed.
                            if (player.Health <= 0) {
                                OnPlayerKilled(null, player.Index);
                            }
                        }

                        
                    }
                }
            }

            // Player missiles resolve like player bullets. The owner's list index is credited,
            // each missile strikes at most one enemy, and the hit is not added to BulletsHit.
            for (int i = 0; i < m_Missiles.PlayerMissiles.Count; ++i) {
                Missile missile = m_Missiles.PlayerMissiles[i];
                for (int j = 0; j < m_Phase.Enemies.Count; ++j) {
                    Enemy enemy = m_Phase.Enemies[j];
                    if (missile.BoundingCircle.Intersects(enemy.PrimaryCD)
                        && missile.BoundingCircle.Intersects(enemy.SecondaryCD)) {
                        enemy.Health -= missile.Power;
                        Players[missile.PlayerPosition].ShotsHit++;
                        if (enemy.Health <= 0) {

                            enemy.Dead = true;
                            m_Phase.Enemies.RemoveAt(j--);

                            int damageDealt = missile.Power + enemy.Health;
                            Players[missile.PlayerPosition].DamageDealt += damageDealt;
                            Players[missile.PlayerPosition].EnemiesKilled++;
                            Players[missile.PlayerPosition].MissionScore += (damageDealt * ScoreModifier(enemy.enemyType));

                            if (enemy.spawnType == SpawnType.WAVE) {
                                m_Phase.DecreaseWaveCount();
                            }
                            else if (enemy.spawnType == SpawnType.STRUCTURE) {
                                m_Phase.DecreaseStructureCount();
                            }

                            PlaySound(enemy.enemyType, enemySoundType.DEATH);

                            if (enemy.enemyType == EnemyType.REF_SMALL_CANNON)
                                m_ShipExplosion.Explosion(enemy.Position, enemy.enemyType, enemy.ShipColor);
                            else
                                m_ShipExplosion.Explosion(enemy.PrimaryCD.Center, enemy.enemyType, enemy.ShipColor);

                            for (int k = 0, count = staticMembers.NumberOfMomentumPUs(enemy.enemyType); k < count; ++k)
                            {
                                m_Powerups.AddPowerup(enemy.CenterPosition);
                            }
                        } else {
                            Players[missile.PlayerPosition].DamageDealt += missile.Power;
                            Players[missile.PlayerPosition].MissionScore += (missile.Power * ScoreModifier(enemy.enemyType));
                            foreach (Circle sCircle in enemy.SecondaryCD) {
                                if (sCircle.CollisionFound) {
                                    m_ShipExplosion.Explosion(sCircle.Center, sCircle.Radius, missile.Power, enemy.ShipColor);
                                    sCircle.CollisionFound = false;
                                    break;
                                }
                            }
                            PlaySound(enemy.enemyType, enemySoundType.HULL);
                        }
                        // The missile is spent on its first enemy, and i steps back so the next
                        // missile is not skipped.
                        m_Missiles.PlayerMissiles.RemoveAt(i--);
                        break;
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Maps an enemy type and event to a sound cue. Vampires share the bowler sounds,
        /// battleships and carriers share one set, and the small refinery cannon uses refinery
        /// sounds except for MISSILE, which borrows the hulk cue.
        /// </summary>
        private void PlaySound(EnemyType eType, enemySoundType sdType) {
            switch (eType) {
                #region Bowler2 and Bowler
                case EnemyType.BOWLER2:
                case EnemyType.BOWLER:
                case EnemyType.VAMPIRE:
                {
                    switch (sdType) {
                        case enemySoundType.HULL:
                            m_Audio.PlaySound(audioType.ENEMY_BOWLER_HULL);
                            break;

                        case enemySoundType.SHIELD:
                            m_Audio.PlaySound(audioType.ENEMY_BOWLER_SHIELD);
                            break;

                        case enemySoundType.MISSILE:
                            m_Audio.PlaySound(audioType.ENEMY_BOWLER_MISSILE);
                            break;

                        case enemySoundType.DEATH:
                            m_Audio.PlaySound(audioType.ENEMY_BOWLER_DEATH);
                            break;
                    }
                    break;
                }
                #endregion

                #region Arc
                case EnemyType.ARC:
                {
                    switch (sdType) {
                        case enemySoundType.HULL:
                            m_Audio.PlaySound(audioType.ENEMY_ARC_HULL);
                            break;

                        case enemySoundType.SHIELD:
                            m_Audio.PlaySound(audioType.ENEMY_ARC_SHIELD);
                            break;

                        case enemySoundType.MISSILE:
                            m_Audio.PlaySound(audioType.ENEMY_ARC_MISSILE);
                            break;

                        case enemySoundType.DEATH:
                            m_Audio.PlaySound(audioType.ENEMY_ARC_DEATH);
                            break;
                    }
                    break;
                }
                #endregion

                #region Hulk
                case EnemyType.HULK:
                {
                    switch (sdType) {
                        case enemySoundType.HULL:
                            m_Audio.PlaySound(audioType.ENEMY_HULK_HULL);
                            break;

                        case enemySoundType.SHIELD:
                            m_Audio.PlaySound(audioType.ENEMY_HULK_SHIELD);
                            break;

                        case enemySoundType.MISSILE:
                            m_Audio.PlaySound(audioType.ENEMY_HULK_MISSILE);
                            break;

                        case enemySoundType.DEATH:
                            m_Audio.PlaySound(audioType.ENEMY_HULK_DEATH);
                            break;
                    }
                    break;
                }
                #endregion

                #region Refinery Guns
                case EnemyType.REF_SMALL_CANNON:
                {
                    switch (sdType) {
                        case enemySoundType.HULL:
                            m_Audio.PlaySound(audioType.REFINERY_STRUCTURE_HIT);
                            break;

                        case enemySoundType.SHIELD:
                            m_Audio.PlaySound(audioType.REFINERY_SHIELD_HIT);
                            break;

                        case enemySoundType.MISSILE:
                            m_Audio.PlaySound(audioType.ENEMY_HULK_MISSILE);
                            break;

                        case enemySoundType.DEATH:
                            m_Audio.PlaySound(audioType.REFINERY_STRUCTURE_DESTROYED);
                            break;
                    }
                    break;
                }
                #endregion

                #region ShipInGeneral
            case EnemyType.BATTLESHIP:
            case EnemyType.CARRIER:
                {
                    switch (sdType) {
                        case enemySoundType.HULL:
                            m_Audio.PlaySound(audioType.ENEMY_BATTLESHIP_HULL);
                            break;

                        case enemySoundType.SHIELD:
                            m_Audio.PlaySound(audioType.ENEMY_BATTLESHIP_SHIELD);
                            break;

                        case enemySoundType.MISSILE:
                            m_Audio.PlaySound(audioType.ENEMY_BATTLESHIP_MISSILE);
                            break;

                        case enemySoundType.DEATH:
                            m_Audio.PlaySound(audioType.ENEMY_BATTLESHIP_DEATH);
                            break;
                    }
                    break;
                }
                #endregion

                // Any enemy type not listed makes no sound for any event.
                default:
                    return;
            }
        }

        /// <summary>
        /// Passes the death to the first player whose PlayerIndex matches. Every call here passes
        /// null as killedBy.
        /// </summary>
        private void OnPlayerKilled(Enemy killedBy, PlayerIndex index) {
            foreach (Player player in Players) {
                if (index == player.Index) {
                    player.OnKilled(killedBy);
                    break;
                }
            }
        }

        /// <summary>
        /// Respawns the player at list position i at staticMembers.GetStartingPosition(i), which is
        /// looked up by list index rather than PlayerIndex.
        /// </summary>
        public void StartNewLife(int i) {
            Vector2 position = staticMembers.GetStartingPosition(i);
            Players[i].Reset( position ); 
        }
        /// <summary>
        /// Called between levels: each player's stats are reset and momentum is zeroed, while the
        /// level's projectiles and phase stay as they are.
        /// </summary>
        public void StartNewLevel() {
            foreach( Player player in Players ) {
                player.ResetStats();
                player.Momentum = 0;
            }
        }
        /// <summary>
        /// Full restart of the current level. Boss flags are cleared, the phase is reset and its
        /// path set again from the refinery bounds, every effect and projectile list is emptied,
        /// and each player is respawned. The death sequence is reset last.
        /// </summary>
        public void Reset() {
            Phase.BossActive = false;
            Phase.BossDefeated = false;
            m_bBossBattle = false;
            Phase.ResetDelay();
            // Reset runs before SetPath, so the path is laid onto a freshly reset phase.
            m_Phase.Reset();
            m_Phase.SetPath(RefineryStart, RefineryFinish);
            m_Phase.TotalDistance = m_Phase.TotalDistance;
            m_Clouds.Reset(); // Clear waves and launch next for clouds
            m_Powerups.AllPowerups.Clear();
            m_ShipExplosion.Clear();
            m_Bullets.EnemyBullets.Clear();
            m_Bullets.PlayerBullets.Clear();
            m_Missiles.PlayerMissiles.Clear();
            m_Missiles.EnemyMissiles.Clear();
            // Queued missile locks are dropped with momentum, so nothing locked before the restart
            // can be launched after it.
            foreach( Player player in Players ) {
                player.Momentum = 0;
                player.MissileQueue.Clear();
            }

            for( int i = 0; i < Players.Count; ++i ) {
                StartNewLife(i);
            }
            m_DeathSequence.Reset();
        }
        public void FaceUp() {
            m_fDirection = 0.0f;
        }

        /// <summary>
        /// Points per damage for each enemy type. Types not listed score 1 point per damage.
        /// </summary>
        private int ScoreModifier(EnemyType type) {
            switch (type) {
                case EnemyType.ARC:
                    return Enemy_ArcFliers_Config.PointValue;
                case EnemyType.BATTLESHIP:
                    return Enemy_Battleship_Config.PointValue;
                case EnemyType.BOWLER:
                    return Enemy_Bowler_Config.PointValue;
                case EnemyType.BOWLER2:
                    return Enemy_Bowler2_Config.PointValue;
                case EnemyType.HULK:
                    return Enemy_Hulk_Config.PointValue;
                case EnemyType.REF_SMALL_CANNON:
                    return Enemy_SmallTurret_Config.PointValue;
                default:
                    return 1;
            }
        }

        /// <summary>
        /// Draws in call order: clouds, structures, projectiles, lower explosions, enemy beams,
        /// ships, missile HUD, skills, upper explosions, pickups, players, death sequence, and last
        /// the optional player HUD.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, bool gamePaused, bool drawHUD) {

            // Clouds are left out while a boss is active.
            if( !m_Phase.BossActive )
                m_Clouds.Draw(spriteBatch, m_fDirection);

            m_Phase.DrawStructures(spriteBatch);

            m_Bullets.Draw(spriteBatch, gameTime, gamePaused);
            m_Missiles.Draw(spriteBatch);
            // Explosions are drawn in two layers: the lower one before the ships and the upper one
            // after the skills, so explosion effects can sit under or over the ships.
            m_ShipExplosion.DrawBottom(spriteBatch, gameTime, gamePaused);
            m_Phase.DrawBeamCannons(spriteBatch);
            m_Phase.DrawShips(spriteBatch);
            m_Missiles.DrawHud(spriteBatch);

            m_Players.DrawSkills( spriteBatch );

            m_ShipExplosion.DrawTop(spriteBatch, gameTime, gamePaused);
            
            m_Powerups.Draw(spriteBatch, gameTime, gamePaused);
            m_Players.Draw(spriteBatch, Direction);

            m_DeathSequence.Draw(spriteBatch, gameTime, gamePaused);

            if (drawHUD)
                m_Players.DrawHud(spriteBatch, Direction);
        }
        

        //  We need the angle to rotate the player anyway, so we will cash this handy function for later
        public void DetermineAngle(Vector2 A, Vector2 B) {
            // c shares B's X and A's Y, so c and B form the vertical leg of a right triangle with
            // hypotenuse AB.
            Vector2 c = new Vector2(B.X, A.Y);

            // adjacent is |A.Y - B.Y| and hypotenuse is the distance from A to B. For example, A
            // (0,0) and B (3,4) give 4 and 5.
            double adjacent = Math.Sqrt(Math.Pow(c.X - B.X, 2) + Math.Pow(c.Y - B.Y, 2));
            double hypotenuse = Math.Sqrt(Math.Pow(A.X - B.X, 2) + Math.Pow(A.Y - B.Y, 2));

            // Coincident points give a zero hypotenuse, and the method returns before dividing by
            // it.
            if (hypotenuse == 0)
                return;

            // For the example above, asin(4/5) is about 0.927 radians, the angle of AB measured
            // from the horizontal.
            double rads = Math.Asin(adjacent / hypotenuse);
        }

        /// <summary>
        /// Counts the same m_lBullets list as the TotalBullets property.
        /// </summary>
        public int Bullets() {
            return m_lBullets.Count;
        }
    }
}
