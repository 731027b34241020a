/*
 * Drives a bowler variant that flies along its starting direction and, at half the distance from
 * DetermineDistance, turns its velocity by a quarter turn, one way for even IDs and the other way
 * for odd ones. Setup mirrors the other bowler but reads Enemy_Bowler2_Config, including the
 * bullet color. Each Update moves the ship, adds to the covered distance, performs the one-time
 * turn, marks the ship dead once it leaves the screen after the turn, then calls base.Update.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace PaperCraft
{
    // good enemy, bowl
    class Bowler2 : Enemy
    {
        private float m_fDistance;
        /// <summary>
        /// Grows from the default 0 by m_fMaxMovementSpeed per second and is compared with half of
        /// m_fDistance.
        /// </summary>
        private float m_fCurDistance;
        /// <summary>
        /// Guards the single turn and gates the off-screen removal below.
        /// </summary>
        private bool m_bMidPoint;

        public Bowler2(
            Vector2 playerPos,
            Vector2 TextureProps)
        {
            // should be a public method for them to change....
            position = DeterminePosition();
            playerPosition = playerPos;

            m_fDistance = DetermineDistance();

            // misc init
            m_bInvalidShip = false;
            m_enemyType = EnemyType.BOWLER2;
            // GetCounter hands out increasing values starting at 1; Update uses the parity of this
            // ID to pick the side of the turn.
            m_ID = staticMembers.GetCounter();
            m_vDimensions = TextureProps;
            m_SpawnType = SpawnType.CONSTANT;

            // settings
            LoadSettings();

            m_nCurrentFrame = 5;
            m_rCurrentFrame = new Rectangle((int)(m_nCurrentFrame * m_vDimensions.X), 0, (int)m_vDimensions.X, (int)m_vDimensions.Y);

            m_bMidPoint = false;

            m_fTimeTillNextShot = 3f;
            m_fMaxMovementSpeed = 160.0f;
            m_turretConfig = TurretConfig.Default;
            bulletDamage = Enemy_Bowler2_Config.BulletDamage;
            bulletSpeed = Enemy_Bowler2_Config.BulletSpeed;

            shipColor = new Microsoft.Xna.Framework.Color(Enemy_Bowler2_Config.rValue, Enemy_Bowler2_Config.gValue, Enemy_Bowler2_Config.bValue);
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
            m_iHealth = Enemy_Bowler2_Config.Health;
            m_iPointValue = Enemy_Bowler2_Config.PointValue;
            m_fFireRate = Enemy_Bowler2_Config.FireRate;
            bulletColor = new Microsoft.Xna.Framework.Color(Enemy_Bowler2_Config.rValueBullet, Enemy_Bowler2_Config.gValueBullet, Enemy_Bowler2_Config.bValueBullet);
            m_iNumberOfTurrets = Enemy_Bowler2_Config.NumberOfTurrets;
        }

        public override void Update(GameTime gameTime, float dir)
        {
            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // The direction is not truncated to int here, so fractional direction components scale
            // the move; Y is still negated, so a positive Y term raises the ship on screen.
            Vector2 offset = new Vector2(m_vDirection.X * m_vMoveSpeed.X * elapsedTime, m_vDirection.Y * m_vMoveSpeed.Y * elapsedTime * -1);

            position += offset;
            m_fCurDistance += m_fMaxMovementSpeed * elapsedTime;

            if (m_fCurDistance >= m_fDistance / 2 && !m_bMidPoint)
            {
                // The new velocity keeps the heading from V2ToAngle, shifts it by a quarter turn
                // and rescales it to m_fMaxMovementSpeed, so its speed is 160 whatever
                // m_vMoveSpeed was before.
                float angle = V2ToAngle(m_vMoveSpeed);
                if (m_ID % 2 == 0)
                {
                    angle += (float)(Math.PI / 2);
                }
                else
                {
                    angle -= (float)(Math.PI / 2);
                }
                // Example: a heading of 0 with an even ID gives an angle of π/2 and a velocity of
                // about (0, 160).
                m_vMoveSpeed.X = (float)Math.Cos(angle) * m_fMaxMovementSpeed;
                m_vMoveSpeed.Y = (float)Math.Sin(angle) * m_fMaxMovementSpeed;

                m_bMidPoint = true;
            }

            // arbitrary get outside of the screen X Y

            if (m_bMidPoint)
                if ((position.X < 0 - m_vDimensions.Y) || (position.X > ScreenDimensions.BackBufferWidth + m_vDimensions.Y) ||
                    (position.Y < 0 - m_vDimensions.Y) || (position.Y > ScreenDimensions.BackBufferHeight + m_vDimensions.Y))
                {
                    // With a frame 80 units tall, the ship is removed once its position lies more
                    // than 80 units past any screen edge; this only happens after the turn.
                    m_bInvalidShip = true;
                    Dead = true;
                }

            base.Update(gameTime,dir: dir);
        }
    }
}
