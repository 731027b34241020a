/*
 * Drives an enemy with a circle-spray turret that moves along its starting direction until its
 * position enters an inner region inset by twice its frame size from each screen edge, then stops
 * there while base.Update keeps running. It uses a fixed player position and is marked as a wave
 * spawn.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace PaperCraft
{
    // bad enemy, spray
    class Hulk : Enemy
    {
        public Hulk(
            Vector2 TextureProps)
        {
            // should be a public method for them to change....
            position = DeterminePosition();
            // A fixed point is used because the constructor takes no player position.
            playerPosition = new Vector2(640, 360);

            // misc init
            m_bInvalidShip = false;
            m_enemyType = EnemyType.HULK;
            m_ID = staticMembers.GetCounter();
            m_vDimensions = TextureProps;

            // settings
            LoadSettings();

            m_nCurrentFrame = 5;
            m_rCurrentFrame = new Rectangle((int)(m_nCurrentFrame * m_vDimensions.X), 0, (int)m_vDimensions.X, (int)m_vDimensions.Y);

            m_SpawnType = SpawnType.WAVE;

            m_fTimeTillNextShot = 1.5f; 
            m_fMaxMovementSpeed = 160.0f;
            bulletDamage = Enemy_Hulk_Config.BulletDamage;
            bulletSpeed = Enemy_Hulk_Config.BulletSpeed;

            shipColor = new Microsoft.Xna.Framework.Color(Enemy_Hulk_Config.rValue, Enemy_Hulk_Config.gValue, Enemy_Hulk_Config.bValue);
            m_turretConfig = TurretConfig.CircleSpray;
            m_cPrimaryCD = new Circle(Vector2.Zero, 57.875f, new Vector2(2.375f, 7.375f));
            
            // Six secondary circles, against the four used by the bowler-shaped enemies.
            m_cSecondaryCD = new List<Circle>
            {
                new Circle(Vector2.Zero, 16.375f, new Vector2(1.125f, -33.125f)),
                new Circle(Vector2.Zero, 15.0f, new Vector2(1.625f, -0.875f)),
                new Circle(Vector2.Zero, 7.125f, new Vector2(-33.0f, 38.25f)),
                new Circle(Vector2.Zero, 17.375f, new Vector2(-14.75f, 25.75f)),
                new Circle(Vector2.Zero, 17.375f, new Vector2(18.5f, 26.5f)),
                new Circle(Vector2.Zero, 7.125f, new Vector2(36.0f, 37.25f))
            };

            m_Offset = TextureProps / 2;
                       
            ConfigureTurrets();
            DetermineDirection();
        }

        private void LoadSettings()
        {
            m_iHealth = Enemy_Hulk_Config.Health;
            m_iPointValue = Enemy_Hulk_Config.PointValue;
            m_fFireRate = Enemy_Hulk_Config.FireRate;
            bulletColor = new Microsoft.Xna.Framework.Color(0.61960787f, 0.29411766f, 0.05882353f);
            m_iNumberOfTurrets = Enemy_Hulk_Config.NumberOfTurrets;
        }

        public override void Update(GameTime gameTime, float dir)
        {
            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Inner region test: with a 1280-wide back buffer and a 100-wide frame, X must lie
            // strictly between 200 and 1080, and Y is tested the same way using the frame height.
            if (position.X > m_vDimensions.X * 2 && position.X < ScreenDimensions.BackBufferWidth - m_vDimensions.X * 2 && position.Y > m_vDimensions.Y * 2 && position.Y < ScreenDimensions.BackBufferHeight - m_vDimensions.Y * 2)
            {
                // Zeroing the direction stops all movement, and nothing in this class restores it,
                // so once inside the region the ship stays where it is.
                m_vDirection = Vector2.Zero;
            }
            else
            {
                // Same truncating int casts and negated Y as the first bowler.
                Vector2 offset = new Vector2((int)m_vDirection.X * m_vMoveSpeed.X * elapsedTime, (int)m_vDirection.Y * m_vMoveSpeed.Y * elapsedTime * -1);

                position += offset;
            }

            // Unlike the bowlers, nothing here marks the ship dead when it is off screen.
            base.Update(gameTime, dir: dir);
        }
    }
}
