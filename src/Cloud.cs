using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PaperCraft
{
    /// <summary>
    /// Create a cloud class that the clouds class can use to create a layer of clouds.
    /// </summary>
    class Cloud
    {
        //Scene/Map based variables
        private Vector2 m_vPosition;
        private Vector2 m_vDirection;
        private Vector2 m_vMoveSpeed;
        private Vector2 m_vOrigin;
        
        /// <summary>
        /// Stored from the constructor but not read by the movement code shown.
        /// </summary>
        private float m_nPlayerDirection;
        private Texture2D m_tTexture;
        private int m_nLevel;
        private CloudType m_ctType;
        private float m_fSizeModifier;
        private float m_fSpeedModifier;
        private bool m_bOffScreen;
        private bool m_bOnScreen;

        /// <summary>
        /// Get the level this cloud is suppose to be drawn at, this should match the size.
        /// </summary>
        public int Level
        {
            get { return m_nLevel; }
        }

        /// <summary>
        /// Is the cloud offscreen and ready to be purged?
        /// </summary>
        public bool OffScreen
        {
            get { return m_bOffScreen; }
        }

        /// <summary>
        /// Create a single cloud just off screen, moving against the player's direction.
        /// </summary>
        /// <param name="cloudType">Based on the type of cloud the direction the player is moving add it to the screen.</param>
        /// <param name="level">Set the size and add this layers.  Smaller is more depth deeper in the screen.</param>
        /// <param name="texture">Which cloud texture to use.</param>
        /// <param name="direction">Direction the player is going.</param>
        /// <param name="playerVelocity">Player's total velocity.</param>
        /// <param name="playerDirection">Player's current direction.</param>
        /// <param name="boostSpeed">Player's booster speed.</param>
        public Cloud(CloudType cloudType, int level, Texture2D texture, float direction, Vector2 playerVelocity, Vector2 playerDirection, float boostSpeed)
        {
            m_ctType = cloudType;
            m_nLevel = level;
            m_tTexture = texture;
            m_nPlayerDirection = direction;

            // Speed is taken as an absolute value so the sign of travel comes only from
            // m_vDirection in Update.
            m_vMoveSpeed.X = Math.Abs(Cloud_Config.CumulusMaxSpeed * playerVelocity.X * boostSpeed);
            m_vMoveSpeed.Y = Math.Abs(Cloud_Config.CumulusMaxSpeed * playerVelocity.Y * boostSpeed);

            m_bOnScreen = false;

            m_vOrigin = new Vector2(texture.Width / 2f, texture.Height / 2f);

            // Direction must be set before DeterminePosition, which reads m_vDirection to pick the
            // spawn side.
            DetermineDirection(playerVelocity, playerDirection);

            // Position needs the texture and direction already set; size and speed are applied
            // afterwards.
            m_vPosition = DeterminePosition(direction, playerVelocity);
            DetermineSizeAndSpeed();

        }//Cloud

        public void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Direction components are truncated to int, so only whole values move the cloud; for
            // example 0.7 becomes 0 and that axis does not move.
            Vector2 sMove = new Vector2((int)m_vDirection.X * m_vMoveSpeed.X * m_fSpeedModifier * elapsed * -1, (int)m_vDirection.Y * m_vMoveSpeed.Y *  m_fSpeedModifier * elapsed * -1);
            
            
            m_vPosition += sMove;

            // A cloud counts as off screen only after it has first been on screen, so clouds
            // spawned outside the 1280 by 720 view are not purged straight away.
            if (!m_bOnScreen)
            {
                // The view is widened by one texture size on every side so partly visible clouds
                // still count as on screen.
                if ((m_vPosition.X > (m_tTexture.Width * -1)) && (m_vPosition.X < (m_tTexture.Width + ScreenDimensions.BackBufferWidth)) &&
                    (m_vPosition.Y > (m_tTexture.Height * -1)) && (m_vPosition.Y < m_tTexture.Height + ScreenDimensions.BackBufferHeight))
                {
                    m_bOnScreen = true;
                }
            }
            else
            {
                if ((m_vPosition.X < (m_tTexture.Width * -1)) || (m_vPosition.X > (m_tTexture.Width + ScreenDimensions.BackBufferWidth)) ||
                    (m_vPosition.Y < (m_tTexture.Height * -1)) || (m_vPosition.Y > m_tTexture.Height + ScreenDimensions.BackBufferHeight))
                {
                    m_bOffScreen = true;
                }
            }

        }//Update

        /// <summary>
        /// Draw single instance of a cloud.
        /// </summary>
        /// <param name="spriteBatch">Current passed in spritebatch.</param>
        public void Draw(SpriteBatch spriteBatch)
        {

            // The origin is the texture centre, so the position is the cloud's centre and scaling
            // keeps it centred.
            spriteBatch.Draw(m_tTexture, m_vPosition, null, Color.White, 0.0f, m_vOrigin, m_fSizeModifier, SpriteEffects.None, 0.0f);

        }//Draw

        /// <summary>
        /// Setup the size and speed of the new cloud.
        /// </summary>
        private void DetermineSizeAndSpeed()
        {
            // Level 1 is full size and speed, level 2 half and any other level a quarter, giving
            // nearer layers more size and motion.
            switch(m_ctType)
            {
                case CloudType.CIRRUS:
                    if(m_nLevel == 1)
                    {
                        m_fSizeModifier = Cloud_Config.CirrusL1Ratio;
                        m_fSpeedModifier = 1.0f;
                    }
                    else if(m_nLevel == 2)
                    {
                        m_fSizeModifier = Cloud_Config.CirrusL2Ratio;
                        m_fSpeedModifier = 0.5f;
                    }
                    else
                    {
                        m_fSizeModifier = Cloud_Config.CirrusL3Ratio;
                        m_fSpeedModifier = 0.25f;
                    }
                    break;
                case CloudType.CUMULUS:
                    if (m_nLevel == 1)
                    {
                        m_fSizeModifier = Cloud_Config.CumulusL1Ratio;
                        m_fSpeedModifier = Cloud_Config.CumulusL1Speed;
                    }
                    else if (m_nLevel == 2)
                    {
                        m_fSizeModifier = Cloud_Config.CumulusL2Ratio;
                        m_fSpeedModifier = Cloud_Config.CumulusL2Speed;
                    }
                    else
                    {
                        m_fSizeModifier = Cloud_Config.CumulusL3Ratio;
                        m_fSpeedModifier = Cloud_Config.CumulusL3Speed;
                    }
                    break;
                default:
                    break;
            }//switch   
        }//DetermineSizeAndSpeed

        /// <summary>
        /// Determine which direction the cloud should take to get used for the next direction.
        /// </summary>
        /// <param name="playerVelocity">Player's total velocity.</param>
        /// <param name="playerDirection">Player's direction over time.</param>
        private void DetermineDirection(Vector2 playerVelocity, Vector2 playerDirection)
        {
            m_vDirection.X = playerDirection.X;
            m_vDirection.Y = playerDirection.Y;
        
        }//DetermineDirection

        /// <summary>
        /// Determine the position the cloud should be drawn at off screen so that it can then move on screen.
        /// </summary>
        /// <param name="direction">Direction the player is going.</param>
        /// <param name="playerVelocity">Player's total velocity.</param>
        /// <returns>Position on screen to draw at based on direction of travel.</returns>
        private Vector2 DeterminePosition(float direction, Vector2 playerVelocity)
        {
            // Truncated to int so only direction components of exactly 1, -1 or 0 pick a spawn
            // side.
            int direct = (int)m_vDirection.X;
            int directy = (int)m_vDirection.Y;
            
            int xmod = 0;
            int ymod = 0;
            Vector2 position;

            // With no horizontal direction the cloud is spread along X; with no vertical
            // direction, along Y; otherwise along one axis chosen at random.
            if (direct == 0)
            {
                xmod = staticMembers.Random(ScreenDimensions.BackBufferWidth);
            }
            else if (directy == 0)
            {
                ymod = staticMembers.Random(ScreenDimensions.BackBufferHeight);
            }
            else
            {
                if (staticMembers.Random() % 2 == 0)
                {
                    ymod = staticMembers.Random(ScreenDimensions.BackBufferHeight);
                }
                else
                {
                    xmod = staticMembers.Random(ScreenDimensions.BackBufferWidth);
                }
            }

            //Find the max we would ever need to travel.
            float max = (float)Math.Sqrt(m_tTexture.Width * m_tTexture.Width + m_tTexture.Height * m_tTexture.Height);
            // The offset scales with velocity, so zero velocity on an axis places the cloud at
            // zero on that axis before the half-size shift.
            position.X = playerVelocity.X * max * direct;
            position.Y = playerVelocity.Y * max * directy;

            // Half a texture size is added or subtracted by direction so the cloud's centre-origin
            // image sits fully on one side.
            if (direct == 1)
            {
                position.X = position.X + (m_tTexture.Width / 2);
            }
            else
            {
                position.X = position.X - (m_tTexture.Width / 2);
            }

            if (directy == 1)
            {
                position.Y = position.Y + (m_tTexture.Height / 2);
            }
            else
            {
                position.Y = position.Y - (m_tTexture.Height / 2);
            }

            position.X = position.X + xmod;
            position.Y = position.Y + ymod;
            return position;
        }//DeterminePosition
    }
}
