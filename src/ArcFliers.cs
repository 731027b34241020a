/*
 * Runs an enemy that travels around a circle at a steady angular speed. The constructor picks the
 * centre and radius, places the ship at a random angle on that circle outside the screen, and
 * loads its stats from Enemy_ArcFliers_Config. Update then advances the angle each frame and
 * recomputes position from cos and sin. A Midpoint flag records that the ship has entered the
 * padded screen area, so a later exit removes it instead of the initial off-screen start.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace PaperCraft
{
    class ArcFliers : Enemy
    {
        Vector2 m_vCenter;
        float m_nRadius;
        double m_nCurrentAngle;
        /// <summary>
        /// False until the ship first comes within the padded screen bounds; Update uses it to tell
        /// an approach from an exit.
        /// </summary>
        bool Midpoint;

        public ArcFliers( Vector2 position, Vector2 TextureProps )
        {
            // The centre and radius must be set before FindStartingLocation runs, because it
            // places the ship on the circle they define.
            m_vCenter = DeterminePosition();
            // The radius is the DetermineDistance result between the new centre and the point
            // (640, 360).
            m_nRadius = DetermineDistance( m_vCenter, new Vector2( 640f, 360f ) );
            FindStartingLocation();
            Midpoint = false;
            m_bInvalidShip = false;

            m_enemyType = EnemyType.ARC;

            m_ID = staticMembers.GetCounter();

            m_vDimensions = TextureProps;
            m_SpawnType = SpawnType.CONSTANT;

            LoadSettings();

            //rect for the texture.
            m_nCurrentFrame = 5;
            m_rCurrentFrame = new Rectangle( (int)(m_nCurrentFrame * (m_vDimensions.X)), 0, (int)m_vDimensions.X,
                (int)m_vDimensions.Y );

            //number of seconds before it shoots again
            m_fTimeTillNextShot = 3.0f;

            m_fMaxMovementSpeed = Enemy_ArcFliers_Config.MaxMovementSpeed;

            //set the turret mode
            m_turretConfig = TurretConfig.Default;

            //damage bullet does 
            bulletDamage = Enemy_ArcFliers_Config.BulletDamage;

            //speed of the bullet
            bulletSpeed = Enemy_ArcFliers_Config.BulletSpeed;

            shipColor = new Color( Enemy_ArcFliers_Config.rValue, Enemy_ArcFliers_Config.gValue, Enemy_ArcFliers_Config.bValue );

            m_cPrimaryCD = new Circle( Vector2.Zero, 57.875f, new Vector2( 2.375f, 7.375f ) );
            m_cSecondaryCD = new List<Circle>()
            {
                new Circle( Vector2.Zero, 8.25f, new Vector2( -18.5f, 8f ) ),
                new Circle( Vector2.Zero, 8.25f, new Vector2( -1.25f, -10f ) ),
                new Circle( Vector2.Zero, 18.5f, new Vector2( 0.375f, 11.625f ) ),
                new Circle( Vector2.Zero, 8.25f, new Vector2( 19.75f, 9f ) )
            };

            // Half the texture size, so drawing and collision can work from the sprite's middle.
            m_Offset = TextureProps / 2f;

            ConfigureTurrets();

            DetermineDirection();
        }

        private void LoadSettings()
        {
            m_iHealth = Enemy_ArcFliers_Config.Health;
            m_iPointValue = Enemy_ArcFliers_Config.PointValue;
            m_fFireRate = Enemy_ArcFliers_Config.FireRate;

            //color of the bullet.
            bulletColor = new Color( Enemy_ArcFliers_Config.rValueBullet,
                Enemy_ArcFliers_Config.gValueBullet,
                Enemy_ArcFliers_Config.bValueBullet );

            //number of turrets the enemy has
            m_iNumberOfTurrets = Enemy_ArcFliers_Config.NumberOfTurrets;
        }

        /// <summary>
        /// Ignores the dir argument and does not call base.Update; all motion comes from the angle
        /// advanced here.
        /// </summary>
        public override void Update( GameTime gameTime, float dir )
        {
            float Elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // The angle grows by elapsed seconds times the movement speed and ConversionModifier,
            // so one speed value controls how fast the ship sweeps the circle.
            m_nCurrentAngle += Elapsed * m_fMaxMovementSpeed * Enemy_ArcFliers_Config.ConversionModifier;
            // Wraps with a single subtraction, so an angle of 6.4 becomes about 0.117; a step over
            // a full turn in one frame would leave it above 2π until the next frame.
            if( m_nCurrentAngle > 2.0 * Math.PI )
            {
                m_nCurrentAngle -= 2.0 * Math.PI;
            }

            // The bounds are the screen padded by the sprite height on every side; with a height
            // of 64 the X range is -64 to width + 64.
            if( !Midpoint && ( position.X > 0 - m_vDimensions.Y && position.X < ScreenDimensions.BackBufferWidth + m_vDimensions.Y &&
                position.Y > 0 - m_vDimensions.Y && position.Y < ScreenDimensions.BackBufferHeight + m_vDimensions.Y ) )
            {
                Midpoint = true;
            }
            else if( Midpoint && ( position.X < 0 - m_vDimensions.Y || position.X > ScreenDimensions.BackBufferWidth + m_vDimensions.Y ||
                position.Y < 0 - m_vDimensions.Y || position.Y > ScreenDimensions.BackBufferHeight + m_vDimensions.Y ) )
            {
                m_bInvalidShip = true;
                Dead = true;
            }

            //position is based on the cos and sin of radiants left for circle
            position.X = m_vCenter.X + (float)Math.Cos( m_nCurrentAngle ) * m_nRadius;
            position.Y = m_vCenter.Y + (float)Math.Sin( m_nCurrentAngle ) * m_nRadius;
        }

        /// <summary>
        /// Retries random angles until the point falls outside the strict screen rectangle, so the
        /// ship spawns off-screen or on its edge.
        /// </summary>
        private void FindStartingLocation()
        {
            // Random(100) divided by 100 is scaled into a fraction of a full turn in radians.
            m_nCurrentAngle = staticMembers.Random( 100 ) / 100.0 * Math.PI * 2.0;

            position.X = m_vCenter.X + (float)Math.Cos( m_nCurrentAngle ) * m_nRadius;
            position.Y = m_vCenter.Y + (float)Math.Sin( m_nCurrentAngle ) * m_nRadius;

            while( position.X > 0 && position.X < ScreenDimensions.BackBufferWidth && position.Y > 0 && position.Y < ScreenDimensions.BackBufferHeight )
            {
                m_nCurrentAngle = staticMembers.Random( 100 ) / 100.0 * Math.PI * 2.0;
                position.X = m_vCenter.X + (float)Math.Cos( m_nCurrentAngle ) * m_nRadius;
                position.Y = m_vCenter.Y + (float)Math.Sin( m_nCurrentAngle ) * m_nRadius;
            }
        }
    }

}
