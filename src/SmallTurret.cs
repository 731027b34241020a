/*
 * Drives a turret structure that slides down from its spawn to a fixed Y, fires in bursts
 * separated by a cooldown, and turns its aim toward the player at a limited rate. Update clamps
 * the position, runs the cooldown countdown that CanFire reads, turns m_nDirection the shorter way
 * round, derives m_fShipAngle from it and rotates the collision circles about the turret position.
 * shotsFired is a public counter that Update compares with the configured burst size. GetPosition
 * and Target turn the current angle into points.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace PaperCraft
{
    class SmallTurret : Enemy
    {
        /// <summary>
        /// Y coordinate at which the downward slide stops.
        /// </summary>
        private int m_nEndPos;
        /// <summary>
        /// Aim angle in radians, using the same convention as Math.Atan2; m_fShipAngle is derived
        /// from it a quarter turn back.
        /// </summary>
        private float m_nDirection;
        /// <summary>
        /// Cooldown in seconds, counted down to exactly 0, which is the value CanFire tests.
        /// </summary>
        private float m_nDelay;
        private int ShotsBeforeDelay = Enemy_SmallTurret_Config.ShotsPerAttack;
        /// <summary>
        /// Reset to 0 here once it exceeds ShotsBeforeDelay; with a burst size of 3 the cooldown
        /// starts when it reaches 4.
        /// </summary>
        public int shotsFired;

        public bool CanFire
        {
            get
            {
                if (m_nDelay != 0)
                    return false;
                else
                    return true;
            }
        }
        public Vector2 Target()
        {
            Vector2 Place = Vector2.Zero;
            // A point 10 units from the origin along the aim: angle 0 gives (10, 0) and π/2 gives
            // about (0, 10); it is not offset by the turret position.
            Place.X =(float)Math.Cos(m_nDirection) * 10;
            Place.Y = (float)Math.Sin(m_nDirection) * 10;            

            return Place;
        }
             
        public SmallTurret(
            Vector2 spawnLoc,
            int endPos,
            Vector2 TextureProps,
            int numPlayers)
        {
            position = spawnLoc;

            // misc init
            m_bInvalidShip = false;
            m_enemyType = EnemyType.REF_SMALL_CANNON;
            m_ID = staticMembers.GetCounter();
            m_nEndPos = endPos;
            m_vDimensions = TextureProps;

            // Health grows geometrically with each extra player: base 100 with a scale of 1.5 and
            // 3 players gives 100 × 2.25 = 225, truncated by the int cast, while one player keeps
            // the base value. LoadSettings does not touch health, so this assignment stands.
            m_iHealth = (int) (Enemy_SmallTurret_Config.Health * Math.Pow(Enemy_SmallTurret_Config.healthPlayerScale, numPlayers - 1));

            // settings
            LoadSettings();

            m_nDelay = 0;
            m_rCurrentFrame = new Rectangle(
                0,
                0,
                (int)m_vDimensions.X,
                (int)m_vDimensions.Y);

            m_SpawnType = SpawnType.STRUCTURE;
            m_fTimeTillNextShot = 0.5f;
            m_fMaxMovementSpeed = 160.0f;
            m_turretConfig = TurretConfig.SingleShot;
            bulletDamage = Enemy_SmallTurret_Config.BulletDamage;
            bulletSpeed = Enemy_SmallTurret_Config.BulletSpeed;

            m_Offset = TextureProps / 2;
            shipColor = new Microsoft.Xna.Framework.Color(90, 90, 90);
            m_cPrimaryCD = new Circle(Vector2.Zero, 77.703f, new Vector2(0.609f, 28.999f));
            
            m_cSecondaryCD = new List<Circle>
            {
                new Circle(Vector2.Zero, 24.1395f, new Vector2(-18.3355f, -14.9405f)),
                new Circle(Vector2.Zero, 23.786f, new Vector2(23.365f, -14.587f)),
                new Circle(Vector2.Zero, 20.9575f, new Vector2(-20.1035f, 20.4155f)),
                new Circle(Vector2.Zero, 20.9575f, new Vector2(22.3225f, 20.7685f)),
                new Circle(Vector2.Zero, 11.7655f, new Vector2(0.7555f, 44.4565f)),
                new Circle(Vector2.Zero, 12.7655f, new Vector2(2.0995f, 65.7305f)),
                new Circle(Vector2.Zero, 12.7655f, new Vector2(1.7565f, 88.0045f))
            };

            ConfigureTurrets();
            DetermineDirection();
            // The starting aim is whatever m_fShipAngle holds after DetermineDirection.
            m_nDirection = m_fShipAngle;
        }
        // use load values
        private void LoadSettings()
        {
            m_iPointValue = Enemy_SmallTurret_Config.PointValue;
            m_fFireRate = Enemy_SmallTurret_Config.FireRate;
            bulletColor = new Microsoft.Xna.Framework.Color(0.61960787f, 0.29411766f, 0.05882353f);
            m_iNumberOfTurrets = Enemy_SmallTurret_Config.NumberOfTurrets;
        }

        /// <summary>
        /// This overload takes the player position directly and does not call base.Update; it
        /// places its own collision circles at the end instead.
        /// </summary>
        public override void Update(GameTime gameTime, Vector2 playerPosition, float dir)
        {
            this.playerPosition = playerPosition;

            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // The transition speed is negative, so the turret moves down the screen from its spawn
            // a screen above and stops at its end position.
            position.Y += elapsedTime * RefineryBattle_Config.TransitionSpeed * -1;

            // Clamping holds the turret at m_nEndPos once it arrives.
            if (position.Y >= m_nEndPos)
                position.Y = m_nEndPos;

            if (m_nDelay != 0)
            {
                m_nDelay -= elapsedTime;
                // Clamping to exactly 0 matters because CanFire and the checks below compare with
                // 0 rather than with a range.
                if (m_nDelay < 0)
                    m_nDelay = 0;
            }

            // The greater-than test lets a burst include one shot more than ShotsBeforeDelay
            // before the cooldown starts.
            if (shotsFired > ShotsBeforeDelay)
            {
                m_nDelay = Enemy_SmallTurret_Config.TimeBetweenAttacks;
                shotsFired = 0;
            }

            if (m_nDelay == 0)
                return;

            var PlayerAngle = (float)Math.Atan2((playerPosition.Y - Position.Y), (playerPosition.X - Position.X));
            var FoundAngle = 0.0f;
            var absDir = 0.0f;

            // Maps the Atan2 result from (−π, π] onto [0, 2π) in the opposite sense: π/2 becomes
            // 3π/2 and −π/2 becomes π/2. The aim is mapped the same way below, so both angles are
            // compared on one scale.
            if (PlayerAngle <= 0)
                FoundAngle = Math.Abs(PlayerAngle);
            else
                FoundAngle = ((float)Math.PI * 2) - PlayerAngle;

            if (m_nDirection <= 0)
                absDir = Math.Abs(m_nDirection);
            else
                absDir = ((float)Math.PI * 2) - m_nDirection;

            // Within 0.05 radians the aim snaps onto the player. Otherwise the direct gap is
            // compared with the gap going round the other way, and the aim turns the shorter way.
            // Because the scale is reversed, subtracting from m_nDirection raises absDir. Example:
            // FoundAngle 1.0 and absDir 0.5 give a gap of 0.5 against about 5.78, so m_nDirection
            // decreases and absDir climbs toward 1.0.
            if (FoundAngle - .05 < absDir && FoundAngle + .05 > absDir)
                m_nDirection = PlayerAngle;
            else if (FoundAngle > absDir)
            {
                // turn left
                if (FoundAngle - absDir < ((float)Math.PI * 2 - FoundAngle + absDir))
                    m_nDirection -= elapsedTime * Enemy_SmallTurret_Config.TurnSpeed;
                else
                    m_nDirection += elapsedTime * Enemy_SmallTurret_Config.TurnSpeed;
            }
            else
            {
                //turn right
                if (absDir - FoundAngle < ((float)Math.PI * 2 - absDir + FoundAngle))
                    m_nDirection += elapsedTime * Enemy_SmallTurret_Config.TurnSpeed;
                else
                    m_nDirection -= elapsedTime * Enemy_SmallTurret_Config.TurnSpeed;
            }

            // Only angles below −π are wrapped, so −3.3 becomes about 2.98; values above π are
            // left as they are.
            while (m_nDirection < (float)Math.PI * -1)
            {
                m_nDirection += (float)Math.PI * 2;
            }
            // The ship angle trails the aim by a quarter turn, so an aim of 0 gives a ship angle
            // of −π/2.
            m_fShipAngle = m_nDirection - (float)Math.PI / 2;

            var ShipPos = Position;

            PrimaryCD.Update(ShipPos);
            // NewOffSet measures each circle's Origin plus OldOffset from the turret position and
            // rotates that offset by the ship angle, so the collision shapes turn with the aim.
            PrimaryCD.Offset = staticMembers.NewOffSet(ShipPos, PrimaryCD.Origin + PrimaryCD.OldOffset, m_fShipAngle);
            Vector2 tmp;
            foreach (Circle c in SecondaryCD)
            {
                tmp = c.Origin + c.OldOffset;
                c.Offset = staticMembers.NewOffSet(ShipPos, tmp, m_fShipAngle);
            }
        }

        protected override void UpdateSecondaryPositions()
        {
            foreach (Circle c in m_cSecondaryCD)
            {
                c.Update(Position);
            }
        }
        /// <summary>
        /// Every read first calls Update with the current position before returning the circle.
        /// </summary>
        public override Circle PrimaryCD
        {
            get
            {
                m_cPrimaryCD.Update(Position);
                return m_cPrimaryCD;
            }
        }

        public override Vector2 GetPosition()
        {
            double angle = m_fShipAngle + (Math.PI / 2);
            Vector2 point = new Vector2(0, 0);

            // The square root of a square is simply half the frame height, so the point lies h/2
            // from position along m_fShipAngle plus a quarter turn, which is the aim angle. With h
            // = 120 and an aim of 0 the result is position + (60, 0).
            double distance = Math.Sqrt((m_vDimensions.Y / 2) * (m_vDimensions.Y / 2));
            double dx = Math.Cos(angle);
            double dy = Math.Sin(angle);

            // Both debug lines write on every call.
            System.Diagnostics.Debug.WriteLine("DirX: " + Math.Abs(dx) + "\nDirY" + Math.Abs(dy));

            float xp = (float)(dx * distance);
            float yp = (float)(dy * distance);

            System.Diagnostics.Debug.WriteLine("OffsetX: " + xp + "\nOffSetY" + yp);

            point.X = xp;
            point.Y = yp;

            point.X += position.X;
            point.Y += position.Y;
            return point;
        }
    }
}
