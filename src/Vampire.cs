/*
 * Drives an enemy that steers its heading toward a referenced player at a limited turn rate and
 * always flies forward at m_fMaxMovementSpeed, while tracking whether the player is within its
 * beam radius. Each Update counts down CheckCannon, scrolls BeamCannonPosition across the cannon
 * texture width, and turns Direction the shorter way toward the player while that player is alive.
 * It then moves the ship along Direction and calls base.Update. Distance and FiringDirection read
 * both primary collision circles on demand.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace PaperCraft
{
    // good enemy, vamp
    class Vampire : Enemy
    {
        public Player player;
        /// <summary>
        /// Displacement for one frame, already scaled by the elapsed time.
        /// </summary>
        private Vector2 m_vVelocity;

        /// <summary>
        /// Heading in radians, starting at a random whole degree from 0 to 359; it is not wrapped
        /// into a range anywhere in this class.
        /// </summary>
        public float Direction;

        /// <summary>
        /// Set to true while the player is not alive; nothing in this class clears it.
        /// </summary>
        public bool NewTarget;

        public float CheckCannon; // 1 second, for their weapons facing location cooldown.
        /// <summary>
        /// Scroll offset that grows by CannonSpeed per second and wraps at CannonTextureWidth.
        /// </summary>
        public float BeamCannonPosition;
        public float Distance
        {
            get { return Vector2.Distance(player.PrimaryCD.Center, PrimaryCD.Center); }
        }
        public Vector2 FiringDirection
        {
            // Not normalized: its length equals Distance.
            get { return new Vector2((player.PrimaryCD.Center.X - PrimaryCD.Center.X), (player.PrimaryCD.Center.Y - PrimaryCD.Center.Y)); }
        }
        public float ResetCannon = 1F;
        public float BeamRadius = 150F;
        /// <summary>
        /// Recomputed each Update from the primary circle centers, and false while the player is
        /// not alive.
        /// </summary>
        public bool WithinRange;
        
        public Vampire(
            Player p,
            Vector2 pos,
            Vector2 TextureProps)
        {
            // should be a public method for them to change....
            position = pos;

            // misc init
            m_bInvalidShip = false;
            m_enemyType = EnemyType.VAMPIRE;
            m_ID = staticMembers.GetCounter();
            m_vDimensions = TextureProps;
            m_SpawnType = SpawnType.CONSTANT;

            BeamCannonPosition = 0f;

            player = p;

            Direction = MathHelper.ToRadians(staticMembers.Random(360));

            // settings
            LoadSettings();

            m_nCurrentFrame = 5;
            m_rCurrentFrame = new Rectangle((int)(m_nCurrentFrame * m_vDimensions.X), 0, (int)m_vDimensions.X, (int)m_vDimensions.Y);

            m_fTimeTillNextShot = 3f;
            // Faster than the 160 set for the bowlers, the Hulk and the small turret.
            m_fMaxMovementSpeed = 400.0f;
            m_turretConfig = TurretConfig.Beam;
            bulletDamage = Enemy_Vampire_Config.BulletDamage;
            bulletSpeed = Enemy_Vampire_Config.BulletSpeed;

            shipColor = new Microsoft.Xna.Framework.Color(Enemy_Vampire_Config.rValue, Enemy_Vampire_Config.gValue, Enemy_Vampire_Config.bValue);
            m_cPrimaryCD = new Circle(Vector2.Zero, 57.875f, new Vector2(2.375f, 7.375f));
            
            m_cSecondaryCD = new List<Circle>
            {
                new Circle(Vector2.Zero, 8.25f, new Vector2(-18.5f, 8)),
                new Circle(Vector2.Zero, 8.25f, new Vector2(-1.25f, -10.0f)),
                new Circle(Vector2.Zero, 18.5f, new Vector2(0.375f, 11.625f)),
                new Circle(Vector2.Zero, 8.25f, new Vector2(19.75f, 9))
            };

            m_Offset = TextureProps / 2;
            ConfigureTurrets();
            DetermineDirection();
        }

        private void LoadSettings()
        {
            m_iHealth = Enemy_Vampire_Config.Health;
            m_iPointValue = Enemy_Vampire_Config.PointValue;
            m_fFireRate = Enemy_Vampire_Config.FireRate;
            bulletColor = new Microsoft.Xna.Framework.Color(Enemy_Vampire_Config.rValueBullet, Enemy_Vampire_Config.gValueBullet, Enemy_Vampire_Config.bValueBullet);
            m_iNumberOfTurrets = Enemy_Vampire_Config.NumberOfTurrets;
        }

        public override void Update(GameTime gameTime, float dir)
        {
            float delta = (float)gameTime.ElapsedGameTime.TotalSeconds;

            CheckCannon -= delta;

            // Clamped at 0, so the countdown never goes negative.
            if (CheckCannon < 0)
                CheckCannon = 0;

            BeamCannonPosition += delta * Enemy_Vampire_Config.CannonSpeed;

            if (BeamCannonPosition > Enemy_Vampire_Config.CannonTextureWidth)
                BeamCannonPosition -= Enemy_Vampire_Config.CannonTextureWidth;

            var absDir = 0.0f;
            var FoundAngle = 0.0f;

            if (player.IsAlive)
            {
                if (Vector2.Distance(PrimaryCD.Center, player.PrimaryCD.Center) < BeamRadius)
                    WithinRange = true;
                else
                    WithinRange = false;

                // The angle is measured from Position, while the range check above uses the
                // primary circle center.
                var PlayerAngle = (float)Math.Atan2(player.PrimaryCD.Center.Y - Position.Y, player.PrimaryCD.Center.X - Position.X);

                // Same steering as the small turret: both angles are mapped from (−π, π] onto a
                // reversed [0, 2π) scale, and the heading snaps to the player within 0.05 radians.
                // Otherwise it turns the shorter way, where subtracting from Direction raises
                // absDir.
                if (PlayerAngle <= 0)
                    FoundAngle = Math.Abs(PlayerAngle);
                else
                    FoundAngle = ((float)Math.PI * 2) - PlayerAngle;

                if (Direction <= 0)
                    absDir = Math.Abs(Direction);
                else
                    absDir = ((float)Math.PI * 2) - Direction;

                if (FoundAngle - .05 < absDir && FoundAngle + .05 > absDir)
                    Direction = PlayerAngle;
                else if (FoundAngle > absDir)
                {
                    // turn left
                    if (FoundAngle - absDir < ((float)Math.PI * 2 - FoundAngle + absDir))
                        Direction -= delta* Enemy_Vampire_Config.TurnSpeed;
                    else
                        Direction += delta * Enemy_Vampire_Config.TurnSpeed;
                }
                else
                {
                    //turn right
                    if (absDir - FoundAngle < ((float)Math.PI * 2 - absDir + FoundAngle))
                        Direction += delta * Enemy_Vampire_Config.TurnSpeed;
                    else
                        Direction -= delta * Enemy_Vampire_Config.TurnSpeed;
                }
            }
            else
            {
                NewTarget = true;
                WithinRange = false;
            }

            // Movement continues even after the player dies. With Direction 0 and a 1/60-second
            // frame this adds about (6.67, 0); Y is not negated here, so a positive sine moves the
            // ship down the screen.
            m_vVelocity.X = (float)Math.Cos(Direction) * delta * m_fMaxMovementSpeed;
            m_vVelocity.Y = (float)Math.Sin(Direction) * delta * m_fMaxMovementSpeed;

            this.position += m_vVelocity;

            base.Update(gameTime, dir: dir);

        }
    }
}
