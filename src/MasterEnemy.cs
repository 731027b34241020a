/*
 * Counts down an invasion and keeps a running total of stolen gribnacks. Update must be called
 * each frame: it adds the elapsed seconds to the timer and sets TimeUp once 3600 seconds have
 * passed. Nothing shown here resets TimeUp, and Timer reports the seconds left.
 */
using Microsoft.Xna.Framework;

namespace PaperCraft
{
    class MasterEnemy
    {
        private float m_nInvasionTime;
        private float m_nTimer;        
        private bool m_bTimeUp;
        private float m_nGribnacks;

        public float Timer
        {
            get
            {
                // Update keeps adding time after the limit, so this goes negative, e.g. -2 at 3602
                // seconds.
                return m_nInvasionTime - m_nTimer;
            }
        }
        public bool TimeUp
        {
            get
            {
                return m_bTimeUp;
            }
        }
        public float GribnacksStolen
        {
            get
            {
                return m_nGribnacks;
            }
            // The setter adds to the total rather than replacing it, so assigning 5 to a total of
            // 10 gives 15.
            set
            {
                m_nGribnacks += value;
            }
        }

        public MasterEnemy()
        {
            m_nTimer = 0.0f;            
            m_nGribnacks = 0.0f;
            m_nInvasionTime = 3600.0f;
            m_bTimeUp = false;
        }
        public void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            m_nTimer += elapsed;

            if (m_nTimer >= m_nInvasionTime) 
            {
                m_bTimeUp = true;
            }
        }
    }
}
