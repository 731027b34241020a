/*
 * Keeps the player and enemy bullet lists, moves every bullet each frame and drops any that leave
 * the screen. It also spawns new bullets aimed from a shooter toward a target point. LoadContent
 * must run before either Add method, because new bullets take their animation texture and square
 * size from the loaded textures. Each Add call first runs DetermineDirection, which writes shared
 * scratch fields that the Add call then hands to the Bullet constructor.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace PaperCraft
{
    // Class for creating the bullets  themselves.
    class Bullets
    {
        // Variable for Player and Enemy(s) bullets
        private ContentManager m_Content;
        private List<Bullet> m_lPlayerBullets = new List<Bullet>();
        public List<Bullet> PlayerBullets
        {
            get { return m_lPlayerBullets; }
        }
        private List<Bullet> m_lEnemyBullets = new List<Bullet>();
        public List<Bullet> EnemyBullets
        {
            get { return m_lEnemyBullets; }
        }

        // Textures for Bullets:
        Texture2D m_PlayerBullet;
        Texture2D m_EnemyBullet;

        // Vectors for the Props of the Bullet
        private Vector2 m_vPlayerOrigin;
        private Vector2 m_vEnemyOrigin;

        /// <summary>
        /// Scratch values filled by DetermineDirection and read straight after by the Add methods;
        /// they hold only the most recent shot.
        /// </summary>
        private Vector2 m_vMidPos = new Vector2();
        private Vector2 m_vPlayerTextureProps;
        private Vector2 m_vEnemyTextureProps;
        private Vector2 m_vMoveSpeed = new Vector2();
        private Vector2 m_vDirection = new Vector2();

        // Bullet angle and bouncing effect
        private float m_nBulletAngle = 0.0f;
        private Color m_BulletColor = new Color();
        /// <summary>
        /// Total game seconds at the last Draw call. It is stamped onto each new bullet as its fire
        /// time, so bullets added between two draws share one value.
        /// </summary>
        private double m_dFireTime;

        private float m_nBounce;

        public Bullets()
        {
            m_nBounce = 0.0f;
        }

        public void LoadContent(ref ContentManager cm)
        {
            m_Content = cm;

            m_PlayerBullet = m_Content.Load<Texture2D>(Bullet_Config.PlayerBullet);
            m_EnemyBullet = m_Content.Load<Texture2D>(Bullet_Config.EnemyBullet);
            // Origin and size both come from the texture height alone, so a bullet counts as a
            // height-by-height square whatever the texture width. The Bullet takes a quarter of
            // that height as its collision radius.
            m_vPlayerOrigin = new Vector2((float)m_PlayerBullet.Height / 2,
                                           (float)m_PlayerBullet.Height / 2);
            m_vEnemyOrigin = new Vector2((float)m_EnemyBullet.Height / 2,
                                          (float)m_EnemyBullet.Height / 2);
            m_vPlayerTextureProps = new Vector2(m_PlayerBullet.Height, m_PlayerBullet.Height);
            m_vEnemyTextureProps = new Vector2(m_EnemyBullet.Height, m_EnemyBullet.Height);
        }

        public void Clear()
        {
            m_lEnemyBullets.Clear();
            m_lPlayerBullets.Clear();
        }

        public void Update(GameTime gameTime)
        {
            float elapsed = (float)(gameTime.ElapsedGameTime.TotalSeconds);

            // For every player bullet
            for (int i = 0; i < m_lPlayerBullets.Count; ++i)
            {
                Bullet bTempBullet = m_lPlayerBullets[i];
                bTempBullet.Update(elapsed);

                // Delete the bullets when they have gone off the screen
                if (bTempBullet.OffScreen)
                {
                    // Stepping i back after RemoveAt makes the loop revisit this index, which now
                    // holds the next bullet; without it that bullet would miss its update this
                    // frame.
                    m_lPlayerBullets.RemoveAt(i--);
                }
            }
            // for every enemy bullet

            for (int i = 0; i < m_lEnemyBullets.Count; ++i)
            {
                Bullet bTempBullet = m_lEnemyBullets[i];
                bTempBullet.Update(elapsed);
                
                if (bTempBullet.OffScreen)
                {
                    m_lEnemyBullets.RemoveAt(i--);
                }
            }
        }
      
        public void Draw(SpriteBatch spriteBatch, GameTime gameTime, bool gamePaused)
        {
            // The sine runs from -1 to 1, and halving then adding 0.5 moves it into 0 to 1. At
            // sine 1 the colour is fully EnemyBulletColor2, and at -1 it is fully
            // EnemyBulletColor. While paused the colour is left alone, so enemy bullets hold their
            // last shade.
            if (!gamePaused)
            {
                // Perform a little pulsing on the enemy bullets
                m_nBounce = (float)Math.Sin(gameTime.TotalGameTime.TotalSeconds * Bullet_Config.EnemyBulletFadeSpeed) / 2.0f + 0.5f;
                m_BulletColor = Color.Lerp(Bullet_Config.EnemyBulletColor, Bullet_Config.EnemyBulletColor2, m_nBounce);
            }

           
                // For every one of our Enemy Bullets
                foreach (Bullet bul in m_lEnemyBullets)
                {
                    // Enemy bullets use the shared pulsing colour, not the colour they were
                    // created with.
                    bul.m_AnimPlayer.Draw(gameTime, spriteBatch, bul.Position, SpriteEffects.None, 0.0f, m_BulletColor, gamePaused);
                }
              

            // For every one of our Player Bullets
            foreach (Bullet bul in m_lPlayerBullets)
            {
                // Draw Bullets
                bul.m_AnimPlayer.Draw(gameTime, spriteBatch, bul.Position, SpriteEffects.None, 0.0f, bul.BulletColor, gamePaused);
            }

            m_dFireTime = gameTime.TotalGameTime.TotalSeconds;
        }
      
        public void AddPlayerBullet(Vector2 player, Vector2 mouse,
                                     int offset, Color color, float bulletSpeed,
                                     int bulletDamage, int playerPos)
        {
            // Must run first, since it sets m_vMoveSpeed, m_nBulletAngle and m_vDirection, which
            // the constructor call below reads.
            DetermineDirection(player, mouse, offset, bulletSpeed);
            Animation tex = new Animation(m_PlayerBullet, Bullet_Config.PlayerBulletRotationSpeed, true);
            m_lPlayerBullets.Add(new Bullet(player, m_vMoveSpeed, m_vPlayerTextureProps, color,
                                    m_nBulletAngle, m_vDirection, bulletDamage, playerPos, tex, m_dFireTime));
        }
        public void AddEnemyBullet(Vector2 enemy, Vector2 player, int offset, Color color, float bulletSpeed, int bulletDamage)
        {
            DetermineDirection(enemy, player, offset, bulletSpeed);
            Animation tex = new Animation(m_EnemyBullet, Bullet_Config.EnemyBulletRotationSpeed, true);
            m_lEnemyBullets.Add(new Bullet(enemy, m_vMoveSpeed, m_vEnemyTextureProps, color,
                                           m_nBulletAngle, m_vDirection, bulletDamage, -1, tex, m_dFireTime));
        }

        // Determine the direction of the bullets
        private void DetermineDirection(Vector2 player, Vector2 mouse, int offset, float speed) 
                {
                    // The mid point takes the target's X and the shooter's Y, forming a right
                    // triangle. Its vertical leg is nAdjacent and its hypotenuse is the
                    // shooter-to-target distance, so the arcsine gives the angle from horizontal,
                    // 0 to 90 degrees. Example: shooter (0,0), target (3,-4) gives leg 4,
                    // hypotenuse 5 and asin(0.8), about 53.13 degrees.
                    m_vMidPos.X = mouse.X;
                    m_vMidPos.Y = player.Y;

                    double angleBetweenPlayer;

                    double nAdjacent = Math.Sqrt(Math.Pow(m_vMidPos.X - mouse.X, 2) + Math.Pow(m_vMidPos.Y - mouse.Y, 2));
                    double nHypotenuse = Math.Sqrt(Math.Pow(player.X - mouse.X, 2) + Math.Pow(player.Y - mouse.Y, 2));
                    
                    // A target on the shooter's own spot gives angle 0 instead of dividing by
                    // zero. The quadrant test then yields 90 degrees and all the speed goes along
                    // X, so the bullet flies right.
                    if(nHypotenuse == 0)
                        angleBetweenPlayer = 0;
                    else
                        angleBetweenPlayer = Math.Asin(nAdjacent / nHypotenuse);

                    // Convert radians to degrees directly
                    m_nBulletAngle = (float)(angleBetweenPlayer * 180 / Math.PI);

                    // Get the angle in degrees
                    if (mouse.X >= player.X && mouse.Y <= player.Y)
                        m_nBulletAngle = 90 - m_nBulletAngle;
                    else if (mouse.X >= player.X && mouse.Y >= player.Y)
                        m_nBulletAngle = 90 + m_nBulletAngle;
                    else if (mouse.X <= player.X && mouse.Y >= player.Y)
                        m_nBulletAngle = 270 - m_nBulletAngle;
                    else
                        m_nBulletAngle = 270 + m_nBulletAngle;

                    // convert to radians
                    m_nBulletAngle = (float)((m_nBulletAngle / 180) * Math.PI);

                    // m_nBulletAngle above is now a full-circle angle: 0 points up and it grows
                    // clockwise on screen, with 90 right, 180 down and 270 left. The 53.13 degree
                    // example becomes 36.87. The offset, given in degrees, is added only to the 0
                    // to 90 degree angle used for speed, so a positive offset tilts the shot away
                    // from horizontal in whichever quadrant it heads.
                    angleBetweenPlayer += offset * Math.PI / 180;

                    // For angles from 0 to 90 degrees both parts are non-negative and give only
                    // the speed's size on each axis. The signs come from m_vDirection, which the
                    // Bullet multiplies in. With speed 10 in the example, speed is (6, 8) and
                    // direction (1, -1), so the velocity is (6, -8), toward the target.
                    m_vMoveSpeed.X = (float)Math.Cos(angleBetweenPlayer) * speed;
                    m_vMoveSpeed.Y = (float)Math.Sin(angleBetweenPlayer) * speed;

                    if (mouse.X >= player.X)
                        m_vDirection.X = 1.0f;
                    else
                        m_vDirection.X = -1.0f;

                    if (mouse.Y >= player.Y)
                        m_vDirection.Y = 1.0f;
                    else
                        m_vDirection.Y = -1.0f;
                }
    }
}
