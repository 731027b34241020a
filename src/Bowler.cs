/*
 * Drives an enemy that flies along the direction set by DetermineDirection, reverses its
 * horizontal direction once it has covered half of the distance from DetermineDistance, and is
 * marked dead once it then leaves the screen bounds. The constructor fills the inherited fields
 * from Enemy_Bowler_Config and fixed values, then calls ConfigureTurrets and DetermineDirection
 * last. Each Update moves the ship, adds to the covered distance, checks for the midpoint, checks
 * the bounds and then hands over to base.Update.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace PaperCraft
{
    // good enemy, bowl
    class Bowler : Enemy
    {
        /// <summary>
        /// Target length taken from DetermineDistance; the turn happens when the covered distance
        /// reaches half of it.
        /// </summary>
        private float m_fDistance;
        /// <summary>
        /// Starts at the default 0 and grows by m_fMaxMovementSpeed per second, not by the length
        /// of the offset actually applied.
        /// </summary>
        private float m_fCurDistance;
        /// <summary>
        /// Set once the midpoint turn has happened, which stops the turn from repeating and enables
        /// the off-screen check.
        /// </summary>
        private bool m_bMidPoint;

        public Bowler(
            Vector2 playerPos,
            Vector2 TextureProps)
        {
            // should be a public method for them to change....
            position = DeterminePosition();
            playerPosition = playerPos;

            m_fDistance = DetermineDistance();

            // misc init
            m_bInvalidShip = false;
            m_enemyType = EnemyType.BOWLER;
            m_ID = staticMembers.GetCounter();
            m_vDimensions = TextureProps;
            m_SpawnType = SpawnType.CONSTANT;

            // settings
            LoadSettings();

            m_nCurrentFrame = 5;
            // Source rectangle for frame 5 of a horizontal strip: with a 64-pixel-wide frame it
            // starts at x = 320.
            m_rCurrentFrame = new Rectangle((int)(m_nCurrentFrame * m_vDimensions.X), 0, (int) m_vDimensions.X,(int) m_vDimensions.Y);

            m_bMidPoint = false;

            m_fTimeTillNextShot = 0.5f; 
            m_fMaxMovementSpeed = 160.0f;
            m_turretConfig = TurretConfig.Default;
            bulletDamage = Enemy_Bowler_Config.BulletDamage;
            bulletSpeed = Enemy_Bowler_Config.BulletSpeed;

            shipColor = new Microsoft.Xna.Framework.Color(Enemy_Bowler_Config.rValue, Enemy_Bowler_Config.gValue, Enemy_Bowler_Config.bValue);
         
            m_cPrimaryCD = new Circle(Vector2.Zero, 57.875f, new Vector2(2.375f, 7.375f));
            m_cSecondaryCD = new List<Circle>
            {
                new Circle(Vector2.Zero, 8.25f, new Vector2(-18.5f, 8)),
                new Circle(Vector2.Zero, 8.25f, new Vector2(-1.25f, -10.0f)),
                new Circle(Vector2.Zero, 18.5f, new Vector2(0.375f, 11.625f)),
                new Circle(Vector2.Zero, 8.25f, new Vector2(19.75f, 9))
            };

            m_Offset = TextureProps / 2;

            // Runs after m_turretConfig and the turret count from LoadSettings are assigned, so
            // anything it reads from them holds this class's values.
            ConfigureTurrets();
            DetermineDirection();
        }

        private void LoadSettings()
        {
            m_iHealth = Enemy_Bowler_Config.Health;
            m_iPointValue = Enemy_Bowler_Config.PointValue;
            m_fFireRate = Enemy_Bowler_Config.FireRate;
            bulletColor = new Microsoft.Xna.Framework.Color(0.61960787f, 0.29411766f, 0.05882353f);
            m_iNumberOfTurrets = Enemy_Bowler_Config.NumberOfTurrets;
        }

        public override void Update(GameTime gameTime, float dir)
        {
            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // The int casts truncate each direction component toward zero, so a component of 0.7
            // contributes nothing and only whole components move the ship; Y is negated, so a
            // positive direction Y lowers position.Y.
            Vector2 offset = new Vector2((int)m_vDirection.X * m_vMoveSpeed.X * elapsedTime, (int)m_vDirection.Y * m_vMoveSpeed.Y * elapsedTime * -1);

            position += offset;
            // At 60 frames per second this adds about 2.67 per frame, so with a distance of 800
            // the midpoint comes after about 2.5 seconds.
            m_fCurDistance += m_fMaxMovementSpeed * elapsedTime;

            if (m_fCurDistance >= m_fDistance / 2 && !m_bMidPoint)
            {
                m_vDirection.X = m_vDirection.X * -1;
                m_bMidPoint = true;
            }

            // arbitrary get outside of the screen X Y

            if (m_bMidPoint)
                if ((position.X < 0 - m_vDimensions.Y) || (position.X > ScreenDimensions.BackBufferWidth + m_vDimensions.Y) ||
                    (position.Y < 0 - m_vDimensions.Y) || (position.Y > ScreenDimensions.BackBufferHeight + m_vDimensions.Y))
                {
                    // The margin is the frame height on all four sides, and the check is skipped
                    // until the midpoint, so a ship starting outside these bounds is not removed
                    // on its way in.
                    m_bInvalidShip = true;
                    Dead = true;
                }

            base.Update(gameTime, dir: dir);
        }
    }
}
