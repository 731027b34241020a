/*
 * Sets up a large wave enemy whose stats come from Enemy_Carrier_Config, with health scaled by the
 * player count and fire rate by difficulty. Update adds a one-axis push whenever the ship is
 * within one sprite size of a screen edge, then hands the rest of the movement to the base Enemy
 * update.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace PaperCraft
{
    class Carrier : Enemy
    {
        public Carrier( Vector2 TextureProps, int numPlayers, float difficulty )
        {
            //ENUM
            m_enemyType = EnemyType.CARRIER;

            position = DeterminePosition();
            // A fixed target point at (640, 360).
            playerPosition = new Vector2( 640f, 360f );
            m_bInvalidShip = false;

            m_ID = staticMembers.GetCounter();

            m_vDimensions = TextureProps;

            LoadSettings( difficulty );

            //rect for the texture.
            m_nCurrentFrame = 0;
            m_rCurrentFrame = new Rectangle( (int)( m_nCurrentFrame * ( m_vDimensions.X ) ), 0, (int)m_vDimensions.X,
                (int)m_vDimensions.Y );

            //health of the enemy
            m_iHealth = Enemy_Carrier_Config.BaseHealth + ( Enemy_Carrier_Config.BonusHealth * numPlayers );
            m_SpawnType = SpawnType.WAVE;

            //number of seconds before it shoots again
            m_fTimeTillNextShot = 1.5f;

            //how fast this ship moves
            m_fMaxMovementSpeed = 160f;

            //damage bullet does 
            bulletDamage = Enemy_Carrier_Config.BulletDamage;

            //speed of the bullet
            bulletSpeed = Enemy_Carrier_Config.BulletSpeed;

            shipColor = new Color( Enemy_Carrier_Config.rValue, Enemy_Carrier_Config.gValue, Enemy_Carrier_Config.bValue );

            //set the turret mode
            m_turretConfig = TurretConfig.Carrier;

            m_cPrimaryCD = new Circle( Vector2.Zero, 161f, new Vector2( -1.5f, -1f ) );
            m_cSecondaryCD = new List<Circle>()
            {
                new Circle( Vector2.Zero, 37f, new Vector2( -6.5f, -121f ) ),
                new Circle( Vector2.Zero, 68.75f, new Vector2( -.75f, -73.25f ) ),
                new Circle( Vector2.Zero, 68.75f, new Vector2( -.75f, -37.75f ) ),
                new Circle( Vector2.Zero, 67f, new Vector2( -1.5f, 52.5f ) ),
                new Circle( Vector2.Zero, 69f, new Vector2( .5f, 93.5f ) )
            };
            m_Offset = TextureProps / 2f;

            ConfigureTurrets();

            DetermineDirection();
        }

        private void LoadSettings( float difficulty )
        {
            //points receieved from killing this enemy.
            m_iPointValue = Enemy_Carrier_Config.PointValue;

            //number of seconds before it shoots again
            m_fFireRate = Enemy_Carrier_Config.FireRate / difficulty;

            //color of the bullet.
            bulletColor = new Color( .61960787f, .29411766f, .05882353f );

            //number of turrets the enemy has
            m_iNumberOfTurrets = Enemy_Carrier_Config.NumberOfTurrets;
        }

        public override void Update( GameTime gameTime, float dir )
        {
            float Elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            Vector2 CurrentVelocity;

            // The margin on each axis is the sprite's own size on that axis, checked against the
            // back-buffer size.
            if( position.X <= m_vDimensions.X ||
                position.X >= ScreenDimensions.BackBufferWidth - m_vDimensions.X ||
                position.Y <= m_vDimensions.Y ||
                position.Y >= ScreenDimensions.BackBufferHeight - m_vDimensions.Y )
            {
                // The casts to int truncate each heading component, so only a full ±1 component
                // pushes; a heading of (0.7, -1) gives no X push and a Y push of MoveSpeed.Y times
                // elapsed, flipped to positive by the -1 factor.
                CurrentVelocity = new Vector2( ( int )m_vDirection.X * m_vMoveSpeed.X * Elapsed,
                                          ( int )m_vDirection.Y * m_vMoveSpeed.Y * Elapsed * -1.0f );
                position += CurrentVelocity;
            }

            // Runs after the edge push, so the base update starts from the pushed position.
            base.Update( gameTime, dir );
        }
    }
}
