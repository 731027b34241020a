/*
 * Runs a shot cooldown. Update counts m_fTimeTillNextShot down by frame seconds and raises the
 * ready flag, read through FireShot, once it reaches zero. FiredShot then rearms the timer from
 * FireRate. Callers check FireShot after Update and call FiredShot when they shoot.
 */
using Microsoft.Xna.Framework;

namespace PaperCraft
{
    class Turret
    {
        public float FireRate
        {
            get { return m_fFireRate; }
            set { m_fFireRate = value; }
        }

        public float TimeTillNextShot
        {
            get { return m_fTimeTillNextShot; }
            set { m_fTimeTillNextShot = value; }
        }

        public bool FiringShot
        {
            get { return m_bFiringShot; }
            set { m_bFiringShot = value; }
        }

        /// <summary>
        /// Exposes m_bCanFire, the flag that Update sets.
        /// </summary>
        public bool FireShot
        {
            get { return m_bCanFire; }
            set { m_bCanFire = value; }
        }

        public int OffSet
        {
            get { return m_iOffSet; }
            set { m_iOffSet = value; }
        }


        public Vector2 Position
        {
            get { return m_vPosition; }
            set { m_vPosition = value; }
        }

        //Varaibles
        private float m_fFireRate;
        private float m_fTimeTillNextShot;

        private bool m_bFiringShot;
        private bool m_bCanFire;
        private int m_iOffSet;

        private Vector2 m_vPosition;
        private TurretConfig m_TurretConfig;

        /// <summary>
        /// The timer starts at zero, so the first Update already reports ready, and m_TurretConfig
        /// keeps its default value.
        /// </summary>
        public Turret(Vector2 position)
        {
            m_vPosition = position;
            m_fFireRate = 0.2f;
            m_fTimeTillNextShot = 0;
            m_bFiringShot = false;
        }

        public Turret(Vector2 position, float FireRate, TurretConfig turretconfig)
        {
            m_vPosition = position;
            m_fFireRate = FireRate;
            m_fTimeTillNextShot = 0.5f;
            m_TurretConfig = turretconfig;
            m_bFiringShot = false;
        }

        public void Update(GameTime gameTime)
        {
            // Cleared first so the flag is true only while the timer is spent.
            m_bCanFire = false;

            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Returns without decrementing, so the turret stays ready on every frame until
            // FiredShot rearms it.
            if (m_fTimeTillNextShot <= 0)
            {
                m_fTimeTillNextShot = 0.0f;
                m_bCanFire = true;
                return;
            }
            m_fTimeTillNextShot -= elapsedTime;
        }

        public void FiredShot()
        {
            m_bCanFire = false;
            m_fTimeTillNextShot = m_fFireRate;

            // With FireRate 0.2 the spray fires every 0.02 s while OffSet climbs 18, 36 ... 378;
            // the call after that resets OffSet to 0 and pauses for 3 s.
            if (m_TurretConfig == TurretConfig.CircleSpray)
            {
                if (OffSet > 360)
                {
                    OffSet = 0;
                    m_fTimeTillNextShot = 3.0f;
                }
                else
                {
                    m_fTimeTillNextShot /= 10;
                    OffSet += 18;
                }
            }
        }
    }
}
