/*
 * Runs a large enemy ship through a state machine driven from Update: it enters from one of four
 * corners, then either sweeps the screen edges alongside a partner ship or heads for the centre
 * and attacks. A paired ship and its Friend aim a beam at each other, using each other's cannon
 * points. When the partner is missing or dead, the ship drops to the centre-and-attack path. Every
 * frame ends by moving position along m_vDirection and adding the same step length to a
 * travelled-distance counter, which the centre approach compares with the length of its path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace PaperCraft
{
    class Battleship : Enemy
    {
        /// <summary>
        /// The partner ship; null for a ship that works alone, which sends it straight to the
        /// centre once on screen.
        /// </summary>
        Battleship m_OtherBS;
        /// <summary>
        /// Corner index 0–3 chosen by the caller; FindStartingLocation and the MOVETOSTART checks
        /// both branch on it.
        /// </summary>
        int startLocation;
        public AttackState State;
        Side side;
        /// <summary>
        /// distance is the length travelled since it was last reset, and targetdistance is the
        /// straight-line length to the centre target; MOVETOCENTER ends when the first reaches the
        /// second.
        /// </summary>
        float distance, targetdistance;
        /// <summary>
        /// CheckCannon counts down in ROTATE and is clamped at zero; ResetCannon is a public value
        /// not read elsewhere in this class.
        /// </summary>
        public float ResetCannon = .2f;
        public float CheckCannon = 0f;
        /// <summary>
        /// Non-zero means the ship may not fire; MOVETOCENTER pins it at 1, and ASSAULT counts it
        /// down.
        /// </summary>
        float m_nDelay = 0f;
        /// <summary>
        /// Overwritten in LoadSettings with the per-turret total, so this initial value only holds
        /// until the constructor runs.
        /// </summary>
        int ShotsBeforeDelay = Enemy_Battleship_Config.ShotsPerAttack;
        /// <summary>
        /// Public and not incremented in this class; ASSAULT compares it with ShotsBeforeDelay and
        /// resets it to zero.
        /// </summary>
        public int shotsFired;

        /// <summary>
        /// Scroll offset for the beam, advanced in ROTATE and wrapped at the cannon texture width.
        /// </summary>
        public float BeamCannonPosition;

        public Battleship Friend
        {
            get { return m_OtherBS; }
            set { m_OtherBS = value; }
        }

        public Vector2 Direction
        {
            get { return m_vDirection; }
        }

        public Side GetSide
        {
            get { return side; }
        }

        /// <summary>
        /// True only when no delay is pending, so a ship moving to the centre or between attack
        /// bursts reports it cannot fire.
        /// </summary>
        public bool CanFire
        {
            get
            {
                if( m_nDelay != 0f )
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// The vector from this ship's cannon point to the partner's target point; it needs a
        /// non-null Friend, or the property access throws.
        /// </summary>
        public Vector2 FiringDirection
        {
            get { return new Vector2( Friend.CannonTarget.X - CannonLocation.X, Friend.CannonTarget.Y - CannonLocation.Y ); }
        }

        /// <summary>
        /// A point 10 units ahead of the collision centre along the heading; CannonTarget is the
        /// mirror point 10 units behind. With centre (100, 50) and heading (1, 0) they are (110,
        /// 50) and (90, 50).
        /// </summary>
        public Vector2 CannonLocation
        {
            get { return PrimaryCD.Center + (m_vDirection * new Vector2( 10f, 10f )); }
        }

        public Vector2 CannonTarget
        {
            get { return PrimaryCD.Center - (m_vDirection * new Vector2( 10f, 10f )); }
        }

        /// <summary>
        /// The distance between the two ships' collision centres; like FiringDirection it needs
        /// Friend to be set.
        /// </summary>
        public float Distance
        {
            get { return Vector2.Distance( Friend.PrimaryCD.Center, PrimaryCD.Center ); }
        }

        /// <summary>
        /// The order matters: health is set before LoadSettings, dimensions before
        /// FindStartingLocation, which reads them, and the turret mode before ConfigureTurrets.
        /// </summary>
        public Battleship( Vector2 TextureProps, Battleship friend, int start, int numPlayers )
        {
            m_OtherBS = friend;
            State = AttackState.MOVETOSTART;
            startLocation = start;
            distance = 0f;
            m_nDelay = 0f;
            targetdistance = 0f;
            m_bInvalidShip = false;
            m_enemyType = EnemyType.BATTLESHIP;

            m_ID = staticMembers.GetCounter();

            m_vDimensions = TextureProps;
            m_SpawnType = SpawnType.WAVE;

            //Decides where the beam cannon hits
            BeamCannonPosition = 0f;

            //health of the enemy
            m_iHealth = Enemy_Battleship_Config.BaseHealth + ( Enemy_Battleship_Config.BonusHealth * numPlayers );
            LoadSettings();

            //rect for the texture.
            m_nCurrentFrame = 5;
            m_rCurrentFrame = new Rectangle( (int)( m_nCurrentFrame * ( m_vDimensions.X ) ), 0, (int)m_vDimensions.X,
                (int)m_vDimensions.Y );

            //number of seconds before it shoots again
            m_fTimeTillNextShot = 3.0f;

            //how fast this ship moves
            m_fMaxMovementSpeed = Enemy_Battleship_Config.MaxMovementSpeed;

            //set the turret mode
            m_turretConfig = TurretConfig.Type2;

            //damage bullet does 
            bulletDamage = Enemy_Battleship_Config.BulletDamage;

            //speed of the bullet
            bulletSpeed = Enemy_Battleship_Config.BulletSpeed;

            shipColor = new Color( Enemy_Battleship_Config.rValue, Enemy_Battleship_Config.gValue, Enemy_Battleship_Config.bValue );

            m_cPrimaryCD = new Circle( Vector2.Zero, 126f, new Vector2( -1f, -.23f ) );
            m_cSecondaryCD = new List<Circle>()
            {
                new Circle( Vector2.Zero, 34.5f, new Vector2( -1.3f, 89.3f ) ),
                new Circle( Vector2.Zero, 41.5f, new Vector2( -1.5f, 39f ) ),
                new Circle( Vector2.Zero, 47.8f, new Vector2( -.5f, -19.5f ) ),
                new Circle( Vector2.Zero, 32.25f, new Vector2( .25f, -90.25f ) ),
                new Circle( Vector2.Zero, 12.7655f, new Vector2( -229.2435f, 112.5045f ) )
            };

            m_Offset = TextureProps / 2f;

            // Sets the corner position, the normalized diagonal heading and the initial side for
            // ROTATE.
            FindStartingLocation();

            ConfigureTurrets();
        }

        private void LoadSettings()
        {
            m_iPointValue = Enemy_Battleship_Config.PointValue;
            m_fFireRate = Enemy_Battleship_Config.FireRate;
            bulletColor = new Color( .61960787f, .29411766f, .05882353f );

            m_iNumberOfTurrets = Enemy_Battleship_Config.NumberOfTurrets;
            // Allows ShotsPerAttack shots per turret before a pause; three shots with two turrets
            // gives six.
            ShotsBeforeDelay = Enemy_Battleship_Config.ShotsPerAttack * m_iNumberOfTurrets;
        }

        public override void Update( GameTime gameTime, float dir )
        {
            float Elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Each branch only changes state, heading, targets or turrets; the shared movement
            // step after the switch moves the ship in every state.
            switch( State )
            {
                case AttackState.MOVETOSTART:
                    #region State = Move To Start
                    {
                        // Each case waits until the ship has crossed far enough in from its corner
                        // before it leaves MOVETOSTART; until then it keeps its diagonal heading.
                        switch( startLocation )
                        {
                            case 0://coming from top
                                if( position.X >= 0 + 128 && position.Y >= 0 + 72 )
                                {
                                    // A solo ship aims at the screen centre, offset by half its
                                    // height, and records the straight-line length to it so the
                                    // travelled counter can tell when it arrives.
                                    if( m_OtherBS == null )
                                    {
                                        State = AttackState.MOVETOCENTER;
                                        // playerPosition is reused here as the movement target
                                        // rather than a player location.
                                        playerPosition = new Vector2( ( ScreenDimensions.BackBufferWidth / 2f ) - m_vDimensions.Y / 2f, ( ScreenDimensions.BackBufferHeight / 2f ) - m_vDimensions.Y / 2f );
                                        // The angle from V2ToAngle is turned back into a unit
                                        // heading with cos and sin.
                                        m_fShipAngle = V2ToAngle( playerPosition - position );
                                        m_vDirection.X = (float)Math.Cos( m_fShipAngle );
                                        m_vDirection.Y = (float)Math.Sin( m_fShipAngle );
                                        targetdistance = Vector2.Distance( position, playerPosition );
                                        // Reset so MOVETOCENTER measures only the travel from this
                                        // point.
                                        distance = 0f;
                                        m_turretConfig = TurretConfig.MultiShot;
                                    }
                                    else
                                    {
                                        // A paired ship turns to run along its starting side and
                                        // switches to the beam turret; ConfigureTurrets applies
                                        // the new mode.
                                        SetRotatingDirection();
                                        State = AttackState.ROTATE;
                                        distance = position.X - m_vDimensions.Y;
                                        m_turretConfig = TurretConfig.Beam;
                                        ConfigureTurrets();
                                    }
                                }
                                break;
                            case 1://coming from right
                                if( position.X <= 1152 - m_vDimensions.Y && position.Y >= 0 + 72 )
                                {
                                    if( m_OtherBS == null )
                                    {
                                        State = AttackState.MOVETOCENTER;
                                        playerPosition = new Vector2( ( ScreenDimensions.BackBufferWidth / 2f ) - m_vDimensions.Y / 2f, ( ScreenDimensions.BackBufferHeight / 2f ) - m_vDimensions.Y / 2f );
                                        m_fShipAngle = V2ToAngle( playerPosition - position );
                                        m_vDirection.X = (float)Math.Cos( m_fShipAngle );
                                        m_vDirection.Y = (float)Math.Sin( m_fShipAngle );
                                        targetdistance = Vector2.Distance( position, playerPosition );
                                        distance = 0f;
                                        m_turretConfig = TurretConfig.MultiShot;
                                    }
                                    else
                                    {
                                        SetRotatingDirection();
                                        State = AttackState.ROTATE;
                                        distance = position.Y - m_vDimensions.Y;
                                        m_turretConfig = TurretConfig.Beam;
                                        ConfigureTurrets();
                                    }
                                }
                                break;
                            case 2://coming from bottom
                                if( position.X <= 1152 - m_vDimensions.Y && position.Y <= 648 - m_vDimensions.Y )
                                {
                                    if( m_OtherBS == null )
                                    {
                                        State = AttackState.MOVETOCENTER;
                                        playerPosition = new Vector2( ( ScreenDimensions.BackBufferWidth / 2f ) - m_vDimensions.Y / 2f, ( ScreenDimensions.BackBufferHeight / 2f ) - m_vDimensions.Y / 2f );
                                        m_fShipAngle = V2ToAngle( playerPosition - position );
                                        m_vDirection.X = (float)Math.Cos( m_fShipAngle );
                                        m_vDirection.Y = (float)Math.Sin( m_fShipAngle );
                                        targetdistance = Vector2.Distance( position, playerPosition );
                                        distance = 0f;
                                        m_turretConfig = TurretConfig.MultiShot;
                                    }
                                    else
                                    {
                                        SetRotatingDirection();
                                        State = AttackState.ROTATE;
                                        distance = 1152 - position.X + m_vDimensions.Y;
                                        m_turretConfig = TurretConfig.Beam;
                                        ConfigureTurrets();
                                    }
                                }
                                break;
                            case 3://coming from left
                                if( position.X > 0 + 128 && position.Y <= 648 - m_vDimensions.Y )
                                {
                                    if( m_OtherBS == null )
                                    {
                                        State = AttackState.MOVETOCENTER;
                                        playerPosition = new Vector2( ( ScreenDimensions.BackBufferWidth / 2f ) - m_vDimensions.Y / 2f, ( ScreenDimensions.BackBufferHeight / 2f ) - m_vDimensions.Y / 2f );
                                        m_fShipAngle = V2ToAngle( playerPosition - position );
                                        m_vDirection.X = (float)Math.Cos( m_fShipAngle );
                                        m_vDirection.Y = (float)Math.Sin( m_fShipAngle );
                                        targetdistance = Vector2.Distance( position, playerPosition );
                                        distance = 0f;
                                        m_turretConfig = TurretConfig.MultiShot;
                                    }
                                    else
                                    {
                                        SetRotatingDirection();
                                        State = AttackState.ROTATE;
                                        distance = ScreenDimensions.BackBufferHeight - position.Y + m_vDimensions.Y;
                                        m_turretConfig = TurretConfig.Beam;
                                        ConfigureTurrets();
                                    }
                                }
                                break;
                        }
                        break;
                    }
                    #endregion
                case AttackState.ROTATE:
                    #region State = Rotate
                    {
                        CheckCannon -= Elapsed;

                        if( CheckCannon < 0f )
                        {
                            CheckCannon = 0f;
                        }

                        BeamCannonPosition += (Elapsed * Enemy_Battleship_Config.CannonSpeed);
                        if( BeamCannonPosition > Enemy_Battleship_Config.CannonTextureWidth )
                        {
                            BeamCannonPosition -= Enemy_Battleship_Config.CannonTextureWidth;
                        }

                        // If the partner is gone, the beam has no target, so the ship heads for
                        // the centre with zero turrets and cannot fire on the way.
                        if( m_OtherBS == null || m_OtherBS.Dead )
                        {
                            #region Nulls
                            State = AttackState.MOVETOCENTER;
                            playerPosition = new Vector2( ( ScreenDimensions.BackBufferWidth / 2f ) - m_vDimensions.Y / 2f, ( ScreenDimensions.BackBufferHeight / 2f ) - m_vDimensions.Y / 2f );
                            m_fShipAngle = V2ToAngle( playerPosition - position );
                            m_vDirection.X = (float)Math.Cos( m_fShipAngle );
                            m_vDirection.Y = (float)Math.Sin( m_fShipAngle );
                            targetdistance = Vector2.Distance( position, playerPosition );
                            distance = 0f;
                            // Restored to the configured count when the ship reaches ASSAULT.
                            m_iNumberOfTurrets = 0;

                            ConfigureTurrets();
                            #endregion
                        }
                        else
                        {
                            // Each side has an end threshold just short of the next corner;
                            // crossing it turns the ship onto the next side and heading.
                            switch( side )
                            {
                                case Side.TOP:
                                    if( position.X > ScreenDimensions.BackBufferWidth - 64 - m_vDimensions.Y )
                                    {
                                        NextSide();
                                    }
                                    break;
                                case Side.RIGHT:
                                    if( position.Y > ScreenDimensions.BackBufferHeight - 36 - m_vDimensions.Y )
                                    {
                                        NextSide();
                                    }
                                    break;
                                case Side.BOTTOM:
                                    if( position.X < 0 + 64 )
                                    {
                                        NextSide();
                                    }
                                    break;
                                case Side.LEFT:
                                    if( position.Y < 0 + 36 )
                                    {
                                        NextSide();
                                    }
                                    break;
                            }
                        }
                        break;
                    }
                    #endregion
                case AttackState.MOVETOCENTER:
                    #region State = Move to center
                    {
                        // Reasserted every frame, so CanFire stays false for the whole approach.
                        m_nDelay = 1f;
                        // The check runs before this frame's move, so the ship can pass the target
                        // by up to one frame's step before it stops.
                        if( distance >= targetdistance )
                        {//done moving
                            m_nDelay = 0f;
                            State = AttackState.ASSAULT;
                            // A zero heading stops the ship; the shared step then adds nothing to
                            // position, though distance still grows.
                            m_vDirection = Vector2.Zero;
                            m_turretConfig = TurretConfig.MultiShot;
                            m_iNumberOfTurrets = Enemy_Battleship_Config.NumberOfTurrets;

                            ConfigureTurrets();
                        }
                        break;
                    }
                    #endregion
                case AttackState.ASSAULT:
                    #region State = Assault
                    {
                        // Counts down the pause between bursts and clamps at zero, so CanFire
                        // turns true again exactly when the delay is used up.
                        if( m_nDelay != 0f )
                        {
                            m_nDelay -= Elapsed;
                            if( m_nDelay < 0f )
                            {
                                m_nDelay = 0f;
                            }
                        }

                        // A strict comparison: with a limit of six, the pause starts once seven
                        // shots are recorded.
                        if( shotsFired > ShotsBeforeDelay )
                        {
                            m_nDelay = Enemy_Battleship_Config.TimeBetweenAttacks;
                            shotsFired = 0;
                            // Reapplies the turret setup at the start of each pause.
                            ConfigureTurrets();
                        }
                        break;
                    }
                    #endregion
            }
            // The step is speed times elapsed seconds along the heading; at speed 100 and 0.016 s
            // the ship moves 1.6 units, and distance grows by 1.6 whatever the heading.
            position += m_vDirection * m_fMaxMovementSpeed * Elapsed;
            distance += m_fMaxMovementSpeed * Elapsed;
        }

        /// <summary>
        /// Moves to the next Side value and wraps LEFT back to TOP; the order of the cycle follows
        /// the enum's declared order. It then resets the heading for the new side.
        /// </summary>
        private void NextSide()
        {
            if( side == Side.LEFT )
            {
                side = Side.TOP;
            }
            else
            {
                side = (Side)( ( (int)side ) + 1 );
            }
            SetRotatingDirection();
        }

        /// <summary>
        /// Gives each side a unit heading along it: TOP goes right, RIGHT goes down, BOTTOM goes
        /// left and LEFT goes up.
        /// </summary>
        private void SetRotatingDirection()
        {
            switch( side )
            {
                case Side.TOP:
                    m_vDirection.X = 1f;
                    m_vDirection.Y = 0f;
                    break;
                case Side.RIGHT:
                    m_vDirection.X = 0f;
                    m_vDirection.Y = 1f;
                    break;
                case Side.BOTTOM:
                    m_vDirection.X = -1f;
                    m_vDirection.Y = 0f;
                    break;
                case Side.LEFT:
                    m_vDirection.X = 0f;
                    m_vDirection.Y = -1f;
                    break;
            }
        }

        /// <summary>
        /// Places the ship just outside the chosen corner, measured by its height, with a diagonal
        /// heading toward the screen.
        /// </summary>
        private void FindStartingLocation()
        {
            switch( startLocation )
            {
                case 0:
                    position = new Vector2( 0 - m_vDimensions.Y, 0 - m_vDimensions.Y );
                    m_vDirection = new Vector2( 1, 1 );
                    side = Side.TOP;
                    break;
                case 1:
                    position = new Vector2( ScreenDimensions.BackBufferWidth, 0 - m_vDimensions.Y );
                    m_vDirection = new Vector2( -1, 1 );
                    side = Side.RIGHT;
                    break;
                case 2:
                    position = new Vector2( ScreenDimensions.BackBufferWidth, ScreenDimensions.BackBufferHeight );
                    m_vDirection = new Vector2( -1, -1 );
                    side = Side.BOTTOM;
                    break;
                case 3:
                    position = new Vector2( 0 - m_vDimensions.Y, ScreenDimensions.BackBufferHeight );
                    m_vDirection = new Vector2( 1, -1 );
                    side = Side.LEFT;
                    break;
            }
            // Normalizing turns the diagonal (1, 1) into about (0.707, 0.707), so the ship moves
            // at its set speed along both axes together.
            m_vDirection.Normalize();
        }

        public enum AttackState { MOVETOSTART, ROTATE, MOVETOCENTER, ASSAULT }
    }
}
