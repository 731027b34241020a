/*
 * Base class for enemy ships. It holds position, health, points, bullet and ship appearance
 * settings, collision circles and a list of turrets that subclasses fill in. The collision circles
 * are moved to Position plus m_Offset each time PrimaryCD or SecondaryCD is read. The Update
 * overloads recompute circle offsets only when the facing direction changes. Spawn and steering
 * helpers pick a start point just outside one screen edge and turn the player position into a ship
 * angle, per-axis speeds and axis signs. ConfigureTurrets gives each turret an OffSet value from
 * the turret configuration.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;


namespace PaperCraft
{
    class Enemy
    {
        protected const short m_nMaxFrames = 11;
        private bool m_Dead;
        public bool Dead
        {
            get { return m_Dead; }
            set { m_Dead = value; }
        }

        protected const float MoveSpeed = 128;
        #region Variables
        protected Vector2 position;
        public Vector2 Position
        {
            get { return position; }
        }
         
        protected int m_iHealth;

        public int Health
        {
            get { return m_iHealth; }
            set { m_iHealth = value; }
        }

         
        protected List<Turret> m_Turrets = new List<Turret>();
        public List<Turret> Turrets
        {
            get { return m_Turrets; }
        }

        protected int m_iPointValue;
        public int Points
        {
            get { return m_iPointValue; }
        }

        protected bool m_bInvalidShip;

        /// <summary>
        /// Reports m_bInvalidShip, which the constructor sets to false; nothing shown here sets it
        /// true.
        /// </summary>
        public bool DestroyShip
        {
            get { return m_bInvalidShip; }
        }

        PlayerIndex m_Target;
        public PlayerIndex Target
        {
            get { return m_Target; }
            // Assigning a target also sets TargetSet, so code reading Target can tell a chosen
            // target from the default PlayerIndex.
            set
            {
                m_Target = value;
                TargetSet = true;
            }
        }
        public bool TargetSet;

        protected Circle m_cPrimaryCD;

        virtual public Circle PrimaryCD
        {
            // Reading this property moves the circle to Position plus m_Offset as a side effect,
            // so every read also refreshes the circle.
            get
            {
                m_cPrimaryCD.Update(Position+m_Offset);
                return m_cPrimaryCD;
            }
        }

        protected List<Circle> m_cSecondaryCD;
        public List<Circle> SecondaryCD
        {
            // Like PrimaryCD, each read first moves every secondary circle to Position plus
            // m_Offset.
            get 
            {
                UpdateSecondaryPositions();      
                return m_cSecondaryCD; }
        }

        protected virtual void UpdateSecondaryPositions()
        {
            foreach (Circle circle in m_cSecondaryCD)
            {
                circle.Update(Position+m_Offset);
            }
        }
        #endregion

        protected Vector2 m_Offset;
        #region Virtual class methods

        protected float m_fShipAngle;
        public float ShipAngle
        {
            get { return m_fShipAngle; }
        }

        protected float m_fMaxMovementSpeed;
        protected float m_fFireRate;

        protected float m_fTimeTillNextShot;

        protected Vector2 playerPosition;
        protected Vector2 m_vMoveSpeed;
        protected Vector2 m_vDirection;
        protected int OffSet = 100;
        protected int OffSet2 = 320;

        protected EnemyType m_enemyType;

        public EnemyType enemyType
        {
            get { return m_enemyType; }
        }

        protected int m_ID;
        protected TurretConfig m_turretConfig;

        public TurretConfig TurretConfiguration
        {
            get { return m_turretConfig; }
        }
        protected int m_iNumberOfTurrets;

        protected Color bulletColor;
        public Color BulletColor
        {
            get
            {
                return bulletColor;
            }

        }

        protected int bulletDamage;

        public int BulletDamage
        {
            get
            {
                return bulletDamage;
            }

        }
        

        protected float bulletSpeed;

        public float BulletSpeed
        {
            get { return bulletSpeed; }
        }

        protected SpawnType m_SpawnType;

        public SpawnType spawnType
        {
            get { return m_SpawnType; }
        }

        protected short m_nCurrentFrame;

        protected Rectangle m_rCurrentFrame;

        public Rectangle CurrentFrame
        {
            get { return m_rCurrentFrame; }
        }

        protected Color shipColor;
        public Color ShipColor
        {
            get { return shipColor; }
            set { shipColor = value; }
        }

        protected Vector2 m_vDimensions;

        public Vector2 Dimensions
        {
            get { return m_vDimensions; }
        }

        protected float m_nDir;
        public Enemy()
        {
        }

        /// <summary>
        /// ConfigureTurrets uses whatever m_iNumberOfTurrets, m_fFireRate and m_turretConfig hold
        /// at this point. Subclasses that set these later rebuild the list through SetTurretCount.
        /// </summary>
        public Enemy(Vector2 position, Vector2 TextureProps)
        {
            this.position = position;
            m_bInvalidShip = false;
            bulletColor = Color.White;
            m_vDimensions = TextureProps;
            ConfigureTurrets();
        }
        //---------------------------------------------------------------------------------------------------
        virtual public void Update(GameTime gameTime, float dir)
        {
            // An unchanged direction skips the work. Because m_nDir starts at 0, a first call with
            // dir 0 also returns here.
            if (m_nDir == dir)
            {
                return;
            }
            m_nDir = dir;

            //update spawn direction for movement to player.
            Vector2 Center = Position + (m_vDimensions / 2);

            // The new offset comes from staticMembers.NewOffSet, given the ship centre, the
            // circle's base point (Origin plus OldOffset) and dir. Starting from OldOffset rather
            // than the current Offset keeps repeated calls from building on each other. Each read
            // of PrimaryCD here also calls the circle's Update.
            PrimaryCD.Offset = staticMembers.NewOffSet(Center, PrimaryCD.Origin + PrimaryCD.OldOffset, dir);

            foreach (Circle c in SecondaryCD)
            {
                Vector2 org = c.Origin + c.OldOffset;
                    c.Offset = staticMembers.NewOffSet(Center, org, dir);
            }
        }

        /// <summary>
        /// This overload also skips unchanged directions, but it re-offsets only the secondary
        /// circles. The playerPosition argument is not used in this body.
        /// </summary>
        virtual public void Update(GameTime gameTime, Vector2 playerPosition, float dir)
        {
            if (m_nDir == dir)
            {
                    return;
            }
            m_nDir = dir;

            Vector2 Center = Position + (m_vDimensions / 2);
            
            foreach (Circle c in SecondaryCD)
            {
                Vector2 org = c.Origin + c.OldOffset;
                c.Offset = staticMembers.NewOffSet(Center, org, dir);
            }
        }
        //---------------------------------------------------------------------------------------------------
        protected void ConfigureTurrets()
        {
            // The list is emptied first, so calling this again replaces the turrets instead of
            // adding to them.
            m_Turrets.Clear();
            Turret temp = new Turret(position, m_fFireRate, m_turretConfig);
            // Each turret is built with the ship's position at this moment, the fire rate and the
            // configuration.
            for (int i = 0; i < m_iNumberOfTurrets; i++)
            {
                m_Turrets.Add(temp);
                temp = new Turret(position, m_fFireRate, m_turretConfig);
            }
            int count = m_Turrets.Count;
            for (int i = 0; i < count; i++)
            {
                switch (m_turretConfig)
                {
                    case TurretConfig.Default:
                         
                        // Default spreads turrets in alternating pairs. With count 4 the offsets
                        // are i=0→1, i=1→-1, i=2→2, i=3→-2. A single turret gets 0.
                        if (count == 1)
                        {
                            m_Turrets[i].OffSet = 0;
                        }
                        else if (i % 2 == 0)
                        {
                            m_Turrets[i].OffSet = (i / 2) + 1;
                        }
                        else
                        {
                            m_Turrets[i].OffSet = -1 * ((i + 1) / 2);
                        }
                        break;
                    case TurretConfig.CircleSpray:
                        
                        // CircleSpray sets the offset to i*5, made negative for odd i. With count
                        // 4 this gives 0, -5, 10, -15.
                        if (count == 1)
                        {
                            m_Turrets[i].OffSet = 0;
                        }
                        else if (i % 2 == 0)
                        {
                            m_Turrets[i].OffSet = (i) * 5;
                        }
                        else
                        {
                            m_Turrets[i].OffSet = -1 * (i * 5);
                        }
                        break;
                    case TurretConfig.Beam:
                        // Beam follows the same pattern with step 15. With count 4 this gives 0,
                        // -15, 30, -45.
                        if (count == 1)
                        {
                            m_Turrets[i].OffSet = 0;
                        }
                        else if (i % 2 == 0)
                        {
                            m_Turrets[i].OffSet = (i) * 15;
                        }
                        else
                        {
                            m_Turrets[i].OffSet = -1 * (i * 15);
                        }
                        break;
                    case TurretConfig.MultiShot:
                        // MultiShot gives each turret its own value from
                        // staticMembers.Random(360), so offsets differ between calls.
                        m_Turrets[i].OffSet = staticMembers.Random(360);
                        break;
                    case TurretConfig.SingleShot:
                        m_Turrets[i].OffSet = 0;
                        break;
                    default:
                        break;
                }
                
            }
        }

        /// <summary>
        /// Changing the count rebuilds the whole turret list, so existing Turret objects are
        /// replaced.
        /// </summary>
        public void SetTurretCount(int count)
        {
            m_iNumberOfTurrets = count;
            ConfigureTurrets();
        }

        #endregion

        #region physics Methods 

        protected float V2ToAngle(Vector2 direction)
        {
            return (float)Math.Atan2(direction.Y, direction.X);
        }

        /// <summary>
        /// Works from playerPosition and position, so callers must set playerPosition first. It
        /// writes m_fShipAngle (radians), m_vMoveSpeed and m_vDirection.
        /// </summary>
        protected void DetermineDirection()
        {
            // This point shares the player's X and the enemy's Y, so PerpendicularSide is the
            // vertical gap |position.Y − playerPosition.Y|.
            Vector2 PerpendicularBase = new Vector2(playerPosition.X, position.Y);

            double theta;
            double PerpendicularSide = Math.Sqrt(Math.Pow(PerpendicularBase.X - playerPosition.X, 2) + Math.Pow(PerpendicularBase.Y - playerPosition.Y, 2));
            double HypotenuseSide = Math.Sqrt(Math.Pow(position.X - playerPosition.X, 2) + Math.Pow(position.Y - playerPosition.Y, 2));
            // When the two positions coincide, theta is forced to 0 so Asin is not given a
            // division by zero.
            if (HypotenuseSide == 0)
            {
                theta = 0;
            }
            else
            {
                // Asin of vertical gap over distance gives theta between 0 and π/2. Example: enemy
                // (100,100), player (0,200): gap 100, distance about 141.4, so theta is 45°.
                theta = Math.Asin(PerpendicularSide / HypotenuseSide); //Angle Theta
            }

            m_fShipAngle = (float)(theta * 180 / Math.PI);//convert theta to angle

            // The quadrant test turns theta into a full-circle angle. In the example the player
            // has X ≤ 100 and Y ≥ 100, so the angle becomes 90 − 45 = 45°. Ties on X or Y fall
            // into the first matching branch.
            if (playerPosition.X <= position.X && playerPosition.Y >= position.Y)//QUAD I
            {
                m_fShipAngle = 90 - m_fShipAngle;
            }
            else if (playerPosition.X <= position.X && playerPosition.Y <= position.Y)//QUAD II
            {
                m_fShipAngle = 90 + m_fShipAngle;
            }
            else if (playerPosition.X >= position.X && playerPosition.Y <= position.Y)
            {
                m_fShipAngle = 270 - m_fShipAngle;
            }
            else
            {
                m_fShipAngle = 270 + m_fShipAngle;
            }


            // The degree angle from the quadrant step is converted back to radians for ShipAngle.
            m_fShipAngle = (float)((m_fShipAngle / 180) * Math.PI);


            // The movement uses the raw theta plus π/180 (one degree), not the quadrant-corrected
            // angle.
            theta = theta + (0.017453292519943295);

            // Both speed components come from an angle between 0 and just over 90°, so they are
            // not negative. m_vDirection carries the signs instead. In the example, about cos 46°
            // and sin 46° times m_fMaxMovementSpeed.
            m_vMoveSpeed.X = (float)Math.Cos(theta) * m_fMaxMovementSpeed;
            m_vMoveSpeed.Y = (float)Math.Sin(theta) * m_fMaxMovementSpeed;

            // determines X & Y direction so that the ship sprite does not upside down


            if (playerPosition.X >= position.X)
                m_vDirection.X = 1;
            else
                m_vDirection.X = -1;
            // Y gets −1 when the player is at or below the enemy in screen coordinates (larger Y),
            // and +1 otherwise.
            if (playerPosition.Y >= position.Y)
                m_vDirection.Y = -1;
            else
                m_vDirection.Y = 1;

        }

        /// <summary>
        /// Picks a spawn point by mapping one random number onto a path around the screen border,
        /// pushed outward by StartPending. Carriers use OffSet2 (320) and all other types use
        /// OffSet (100).
        /// </summary>
        protected Vector2 DeterminePosition()
        {
            int temp = 0;
            Vector2 pos; // spawn point position
            pos = new Vector2(); // the spawn point is updated

            temp = staticMembers.Random() % staticMembers.TotalDimensions();
            int StartPending;

            if (enemyType == EnemyType.CARRIER)
                StartPending = OffSet2;
            else
                StartPending = OffSet;

            // Up to BackBufferWidth the number is an X along the top edge, with Y above the
            // screen.
            if (temp <= ScreenDimensions.BackBufferWidth)
            {
                pos.X = temp;
                pos.Y = -1 * (StartPending);
            }
            else if (temp <= 2000)
            {
                pos.X = ScreenDimensions.BackBufferWidth + (StartPending);
                pos.Y = temp - ScreenDimensions.BackBufferWidth;
            }
            else if (temp <= 3280)
            {
                temp = temp - 2000;
                pos.X = temp;
                pos.Y = ScreenDimensions.BackBufferHeight + (StartPending);
            }
            else
            {
                // Any larger value goes on the left side, with Y equal to temp − 3280.
                temp = temp - 3280;
                pos.X = -1 * (StartPending);
                pos.Y = temp;
            }
            return pos;
        }

        /// <summary>
        /// Euclidean distance from this enemy to the stored playerPosition; the overloads below
        /// measure to a given target or between two given points.
        /// </summary>
        protected float DetermineDistance()
        {
            double distance = Math.Pow((playerPosition.X - position.X), 2) + Math.Pow((playerPosition.Y - position.Y), 2);
            distance = Math.Sqrt(distance);
            return (float)distance;
        }

        protected float DetermineDistance(Vector2 target)
        {
            double distance = Math.Pow((target.X - position.X), 2) + Math.Pow((target.Y - position.Y), 2);
            distance = Math.Sqrt(distance);
            return (float)distance;
        }

        protected float DetermineDistance(Vector2 start, Vector2 target)
        {
            double distance = Math.Pow((target.X - start.X), 2) + Math.Pow((target.Y - start.Y), 2);
            distance = Math.Sqrt(distance);
            return (float)distance;
        }
        #endregion

        #region position getter

        public Vector2 CenterPosition
        {
            get
            {
                // Adds half of m_vDimensions to the top-left position, so a 64×32 ship at (10,10)
                // has its centre at (42,26).
                return Vector2.Add(position, Vector2.Divide(m_vDimensions, 2));
            }
        }

        /// <summary>
        /// The base class returns the origin; subclasses may override this.
        /// </summary>
        public virtual Vector2 GetPosition()
        {
            return new Vector2(0, 0);
        }


        #endregion

    }
}
