using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace PaperCraft
{
    /// <summary>
    /// Create a cloud layer that the player can fly through to blur together multiple race screens.
    /// </summary>
    class Clouds
    {
        //Used to add new clouds
        private float m_fLayerMax;
        /// <summary>
        /// Countdown timers in seconds per layer; a cloud is spawned when a timer reaches zero or
        /// below.
        /// </summary>
        private float m_fCumulusL1;
        private float m_fCumulusL2;
        private float m_fCumulusL3;
        /// <summary>
        /// Cirrus timers are counted down and reset but no cirrus cloud is ever spawned by Update.
        /// </summary>
        private float m_fCirrusL1;
        private float m_fCirrusL2;
        private float m_fCirrusL3;
        private ContentManager content;

        private List<Cloud> m_Clouds = new List<Cloud>();

        private List<Texture2D> m_ltCumulus = new List<Texture2D>();
        private List<Texture2D> m_ltCirrus = new List<Texture2D>();

        private Vector2 m_vMapVelocity;
        private Vector2 m_vMapDirection;

        private float m_nPlayerBoost;

        /// <summary>
        /// Sets/Returns the map velocity.
        /// </summary>
        public Vector2 MapVelocity
        {
            get { return m_vMapVelocity; }
            set { m_vMapVelocity = value; }
        }

        /// <summary>
        /// Sets/Returns the map direction.
        /// </summary>
        public Vector2 MapDirection
        {
            get { return m_vMapDirection; }
            set { m_vMapDirection = value; }
        }

        public float PlayerBoosterSpeed
        {
            get { return m_nPlayerBoost; }
            // The value is stored relative to the first booster level, so the base booster gives
            // 1.0 and spawn rate and cloud speed scale from there.
            set { m_nPlayerBoost = value / Store_Config.BoosterJetLevel[0]; }
        }

        /// <summary>
        /// Construct the Clouds 
        /// </summary>
        public Clouds()
        {
            // Starts at the base booster ratio of 1.0; a zero first booster level would make this
            // a division by zero.
            m_nPlayerBoost = Store_Config.BoosterJetLevel[0] / Store_Config.BoosterJetLevel[0];
            m_fLayerMax = Cloud_Config.LayerMax;
            m_fCumulusL1 = Cloud_Config.CumulusL1;
            m_fCumulusL2 = Cloud_Config.CumulusL2;
            m_fCumulusL3 = Cloud_Config.CumulusL3;

            m_fCirrusL1 = Cloud_Config.CirrusL1;
            m_fCirrusL2 = Cloud_Config.CirrusL2;
            m_fCirrusL3 = Cloud_Config.CirrusL3;
        }

        /// <summary>
        /// Load all the required textures;
        /// </summary>
        /// <param name="serviceprovider">Reusable current serviceProvider.</param>
        public void LoadContent(IServiceProvider serviceprovider)
        {
            // A separate ContentManager rooted at "Content" owns these cloud textures.
            content = new ContentManager(serviceprovider, "Content");

            m_ltCumulus.Add(content.Load<Texture2D>(Cloud_Config.CumulusTexture1));
            m_ltCumulus.Add(content.Load<Texture2D>(Cloud_Config.CumulusTexture2));
            m_ltCirrus.Add(content.Load<Texture2D>(Cloud_Config.CirrusTexture3));
            m_ltCirrus.Add(content.Load<Texture2D>(Cloud_Config.CirrusTexture4));
            m_ltCirrus.Add(content.Load<Texture2D>(Cloud_Config.CirrusTexture5));

        }//LoadContent

        /// <summary>
        /// Allow the cloud level to speed up as the player goes faster.
        /// </summary>
        /// <param name="boosterJets">Current player boost.</param>
        public void UpdateBoosterSpeed(float boosterJets)
        {
            // For example, a first level of 2 and a current boost of 4 gives a factor of 2,
            // halving the spawn interval and doubling cloud speed.
            m_nPlayerBoost = boosterJets / Store_Config.BoosterJetLevel[0];

        }//UpdateBoosterSpeed

        /// <summary>
        /// Reset the clouds to zero.
        /// </summary>
        public void Reset()
        {
            // Clearing timers to zero makes the next Update spawn one cloud on each cumulus layer
            // at once.
            m_Clouds.Clear();
            m_fCumulusL1 = 0;
            m_fCumulusL2 = 0;
            m_fCumulusL3 = 0;

            m_fCirrusL1 = 0;
            m_fCirrusL2 = 0;
            m_fCirrusL3 = 0;

        }

        /// <summary>
        /// Add new clouds.  
        /// </summary>
        /// <param name="gameTime">Current game time.</param>
        /// <param name="direction">Current player direction.</param>
        public void Update(GameTime gameTime, float direction)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            //Layer 1
            m_fCumulusL1 -= elapsed;

            //Layer 2
            m_fCumulusL2 -= elapsed;

            //Layer 3
            m_fCumulusL3 -= elapsed;
            
            //Layer 1
            m_fCirrusL1 -= elapsed;

            //Layer 2
            m_fCirrusL2 -= elapsed;

            //Layer 3
            m_fCirrusL3 -= elapsed;

            if (m_fCumulusL1 <= 0)
            {
                int cloud = staticMembers.Random(m_ltCumulus.Count);
                m_Clouds.Add(new Cloud(CloudType.CUMULUS, 1, m_ltCumulus[cloud], direction, m_vMapVelocity, m_vMapDirection, m_nPlayerBoost));
                // With a 25 second base, a boost factor of 2 respawns this layer every 12.5
                // seconds; a zero boost factor would make the interval infinite.
                m_fCumulusL1 = m_fLayerMax / m_nPlayerBoost;
            }

            if (m_fCumulusL2 <= 0)
            {
                int cloud = staticMembers.Random(m_ltCumulus.Count);
                m_Clouds.Add(new Cloud(CloudType.CUMULUS, 2, m_ltCumulus[cloud], direction, m_vMapVelocity, m_vMapDirection, m_nPlayerBoost));
                m_fCumulusL2 = m_fLayerMax / m_nPlayerBoost;
            }

            if (m_fCumulusL3 <= 0)
            {
                int cloud = staticMembers.Random(m_ltCumulus.Count);
                m_Clouds.Add(new Cloud(CloudType.CUMULUS, 3, m_ltCumulus[cloud], direction, m_vMapVelocity, m_vMapDirection, m_nPlayerBoost));
                m_fCumulusL3 = m_fLayerMax / m_nPlayerBoost;
            }

            // Off-screen clouds are collected first and removed after the loop, because removing
            // from a List while enumerating it throws.
            List<Cloud> Remove = new List<Cloud>();
            foreach (Cloud c in m_Clouds)
            {
                c.Update(gameTime);
                if (c.OffScreen)
                {
                    Remove.Add(c);
                }
            }

            foreach (Cloud c in Remove)
            {
                m_Clouds.Remove(c);
            }


        }//Update

        /// <summary>
        /// Draw all clouds currently on screen.
        /// </summary>
        /// <param name="spriteBatch">Current spriteBatch</param>
        /// <param name="direction">Current player direction.</param>
        public void Draw(SpriteBatch spriteBatch, float direction)
        {
            // One pass per level, farthest (3) first, so nearer clouds are drawn over farther
            // ones whatever their spawn order.
            foreach (Cloud c in m_Clouds)
            {
                if (c.Level == 3)
                {
                    c.Draw(spriteBatch);
                }
            }
            foreach (Cloud c in m_Clouds)
            {
                if (c.Level == 2)
                {
                    c.Draw(spriteBatch);
                }
            }
            foreach (Cloud c in m_Clouds)
            {
                if (c.Level == 1)
                {
                    c.Draw(spriteBatch);
                }
            }
        }//Draw
    }
}
