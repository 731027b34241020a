/*
 * Manages pickups that drift in a straight line at a random angle and are discarded once they are
 * fully outside the back buffer. Powerups owns the list and the shared texture. It creates each
 * Powerup with a randomised speed, and each frame it updates every pickup and removes those
 * flagged off screen. Each Powerup keeps its own position, velocity and bounding circle, which
 * outside code can read through AllPowerups. LoadContent must run before AddPowerup, because every
 * pickup's animation and size come from the loaded texture.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace PaperCraft
{
    class Powerups
    {
        ContentManager m_Content;
        private List<Powerup> m_lPowerups = new List<Powerup>();
        Texture2D m_TextureMomentum;
        Vector2 m_vTexturePropsMomentum;
        float m_nSpeedMomentum;

        public List<Powerup> AllPowerups
        {
            get
            {
                return m_lPowerups;
            }
        }

        public Powerups()
        {
            m_nSpeedMomentum = Powerup_Config.PowerupSpeed;
        }

        public void LoadContent(ref ContentManager cm)
        {
            m_Content = cm;

            m_TextureMomentum = m_Content.Load<Texture2D>(Powerup_Config.Texture_Momentum);
            m_vTexturePropsMomentum = new Vector2(m_TextureMomentum.Width, m_TextureMomentum.Height);
        }

        public void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            int i;
            Powerup p;
            for (i = 0; i < m_lPowerups.Count; i++)
            {
                p = m_lPowerups[i];
                p.Update(elapsed);

                if (p.OffScreen)
                {
                    // The post-decrement makes the next iteration look at the same index again,
                    // where the following element now sits after the removal.
                    m_lPowerups.RemoveAt(i--);
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch, GameTime gameTime, bool gamePaused)
        {
            foreach (Powerup p in m_lPowerups)
            {
                p.Draw(spriteBatch, gameTime, gamePaused);
            }
        }

        public void AddPowerup(Vector2 position)
        {
            Animation a;
            a = new Animation(m_TextureMomentum, 0.1f, true);
            // The speed is PowerupSpeed scaled by 0.1 times a value from staticMembers.Random(6,
            // 14). For example, a value of 10 gives exactly PowerupSpeed.
            m_lPowerups.Add(new Powerup(position, a, m_vTexturePropsMomentum, (m_nSpeedMomentum * 0.1f * staticMembers.Random(6, 14))));
        }
    }

    class Powerup
    {
        public Animation animate;
        AnimationPlayer m_AnimPlayer;
        Vector2 m_vPosition;
        bool m_bOffScreen;
        Circle m_BoundingCircle;
        float m_nMovementSpeed;
        Vector2 m_vVelocity;
        Vector2 m_vDimensions;

        public Vector2 Position
        {
            get { return m_vPosition; }
            set { m_vPosition = value; }
        }

        public bool OffScreen
        {
            get
            {
                return m_bOffScreen;
            }
        }

        public Circle BoundingCircle
        {
            get
            {
                return m_BoundingCircle;
            }
        }
        public Powerup(Vector2 position, Animation anim, Vector2 dimensions, float movementSpeed)
        {
            m_vPosition = position;
            m_nMovementSpeed = movementSpeed;
            // Both dimensions are taken from the texture height, so the hit area is square. The
            // circle's radius is half that height.
            m_vDimensions = new Vector2(dimensions.Y, dimensions.Y);
            m_bOffScreen = false;
            m_vVelocity = new Vector2();

            // Turns a degree value into radians. For example, 90 gives π/2, so the velocity
            // becomes (0, speed) and the pickup moves straight down the screen, since Y grows
            // downward.
            double angle = (double)staticMembers.Random(360) / 180 * Math.PI;
            m_AnimPlayer = new AnimationPlayer();
            m_AnimPlayer.PlayAnimation(anim);
            animate = anim;
            m_vVelocity.X = (float)Math.Cos(angle) * m_nMovementSpeed;
            m_vVelocity.Y = (float)Math.Sin(angle) * m_nMovementSpeed;

            m_BoundingCircle = new Circle(Position + new Vector2(m_vDimensions.X / 2, m_vDimensions.Y / 2), m_vDimensions.X/2);
        }

        public void Update(float elapsed)
        {
            m_vPosition += m_vVelocity * elapsed;
            m_BoundingCircle.Center = m_vPosition;

            // The pickup is flagged only after it passes one full dimension beyond an edge, so it
            // has left the view entirely before removal.
            if (m_vPosition.X < m_vDimensions.X * -1 || m_vPosition.X > m_vDimensions.X + ScreenDimensions.BackBufferWidth ||
                m_vPosition.Y < m_vDimensions.Y * -1 || m_vPosition.Y > m_vDimensions.Y + ScreenDimensions.BackBufferHeight)
            {
                m_bOffScreen = true;
            }
        }

        public void Draw(SpriteBatch spritebatch, GameTime gameTime, bool gamePaused)
        {
            Color color;
            color = new Color();
            // Each channel gets 255 minus shimmerLevel plus a random amount, redrawn every frame,
            // which makes the pickup flicker near white.
            color.R = (byte)(255 - Powerup_Config.shimmerLevel + staticMembers.Random(Powerup_Config.shimmerLevel));
            color.G = (byte)(255 - Powerup_Config.shimmerLevel + staticMembers.Random(Powerup_Config.shimmerLevel));
            color.B = (byte)(255 - Powerup_Config.shimmerLevel + staticMembers.Random(Powerup_Config.shimmerLevel));
            color.A = (byte)(255 - Powerup_Config.shimmerLevel + staticMembers.Random(Powerup_Config.shimmerLevel));
            color.A = 255;

            // The jiggle offset affects only where the sprite is drawn. The stored position and
            // the bounding circle stay unchanged.
            m_AnimPlayer.Draw(gameTime, spritebatch, m_vPosition + new Vector2(staticMembers.Random(Powerup_Config.jiggleLevel * 2) - Powerup_Config.jiggleLevel,
                staticMembers.Random(Powerup_Config.jiggleLevel * 2) - Powerup_Config.jiggleLevel), 
                SpriteEffects.None, 0, color, gamePaused);
        }
    }
}
