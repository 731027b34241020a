using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace PaperCraft
{
    // The properties for each bullet
    class Bullet
    {
        // Properties for specific Bullets
        private int m_nDamage;
        public int Power
        {
            get { return m_nDamage; }
        }

        // Has the bullet left the screen?
        private bool m_bOffScreen;
        public bool OffScreen
        {
            get { return m_bOffScreen; }
        }

        // The position of a specific Bullet
        private Vector2 m_vPosition;
        public Vector2 Position
        {
            get { return m_vPosition; }
        }

        // The angle of a specific Bullet
        private float m_nAngle;
        public float Angle
        {
            get { return m_nAngle; }
        }

        // The color of a specific bullet
        private Color m_Color;
        public Color BulletColor
        {
            get { return m_Color; }
        }

        // The Bounding Circle of a specific Bullet
        private Circle m_BoundingCircle;
        public Circle BoundingCircle
        {
            get { return m_BoundingCircle; }
        }

        // FireTime of bullet
        private double m_fireTime;
        public double fireTime
        {
            get { return m_fireTime; }
        }

        // the velocity of the bullet
        private Vector2 m_vVelocity;

        // the dimensions of the bullet
        private Vector2 m_vDimensions;

        // the animation of the bullet
        public AnimationPlayer m_AnimPlayer;

        public int PlayerPosition;

        public Bullet(Vector2 position, Vector2 speed, Vector2 tProperties,
                       Color color, float angle, Vector2 direction,
                       int bulletDamage, int playerPos, Animation tex, double fireTime)
        {
            m_AnimPlayer = new AnimationPlayer();
            m_AnimPlayer.PlayAnimation(tex);

            m_vVelocity = new Vector2();

            m_vPosition = position;
            m_vDimensions = tProperties;
            m_Color = color;
            m_nDamage = bulletDamage;
            m_nAngle = angle;
            m_bOffScreen = false;
            // Radius is a quarter of the texture height, e.g. 16 for a 64 px bullet.
            m_BoundingCircle = new Circle(position, m_vDimensions.Y / 4);

            // Speed components arrive non-negative from Bullets, and direction carries only the
            // sign. For example, speed (6,8) with direction (1,-1) moves by (6,-8) per second.
            m_vVelocity.X = direction.X * speed.X;
            m_vVelocity.Y = direction.Y * speed.Y;

            m_fireTime = fireTime;

            PlayerPosition = playerPos;
        }

        /// <summary>
        /// Elapsed is in seconds, so velocity is in pixels per second.
        /// </summary>
        public void Update(float elapsed)
        {
            m_vPosition += m_vVelocity * elapsed;
            // The position is the sprite's centre (it is drawn about its middle), and so is the
            // circle's.
            m_BoundingCircle.Center = m_vPosition;

            // Off the screen?
            if (m_vPosition.X < m_vDimensions.X * -1 || m_vPosition.X > m_vDimensions.X + ScreenDimensions.BackBufferWidth ||
               m_vPosition.Y < m_vDimensions.Y * -1 || m_vPosition.Y > m_vDimensions.Y + ScreenDimensions.BackBufferHeight)
                m_bOffScreen = true;
        }
    }
}
