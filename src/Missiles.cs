/*
 * Keeps separate player and enemy missile lists. Each missile is advanced every frame and removed
 * once it reports it has left the screen. LoadContent must run before drawing or adding, because
 * the texture size it reads is handed to every new Missile. Draw renders the missiles themselves,
 * while DrawHud draws a lock marker over the target of each player missile.
 */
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
    class Missiles
    {
        ContentManager m_Content;

        // List of Player Missiles
        List<Missile> m_lPlayerMissiles = new List<Missile>();
        public List<Missile> PlayerMissiles
        {
            get { return m_lPlayerMissiles; }
        }

        // List of Enemy Missiles
        List<Missile> m_lEnemyMissiles = new List<Missile>();
        public List<Missile> EnemyMissiles
        {
            get { return m_lEnemyMissiles; }
        }

        // Missile Textures
        Texture2D m_Texture;
        Texture2D m_tHitBox;
        Texture2D m_tMissileLock;

        // Variables for the Props of the Missile
        Vector2 m_vOrigin;
        Vector2 m_vTextureProps;

        Vector2 m_vMissileLock;

        Rectangle m_rTargetRect;

        /// <summary>
        /// Counts missiles from both sides together.
        /// </summary>
        public int MissileCount
        {
            get { return m_lPlayerMissiles.Count + m_lEnemyMissiles.Count; }
        }

        public Missiles()
        {
        }

        // Load the Missile textures AND create the orgin and textureProp variables
        public void LoadContent(ref ContentManager cm)
        {
            m_Content = cm;

            // Load
            m_Texture = m_Content.Load<Texture2D>(Missile_Config.Texture);
            // The lock overlay's centre becomes the rotation origin in DrawHud, so the marker
            // spins about its middle.
            m_tMissileLock = m_Content.Load<Texture2D>("Overlays/MissileLock");

            // Load missile origin
            m_vOrigin = new Vector2((float)m_Texture.Width / 2,
                                      (float)m_Texture.Height / 2);
            // Load missile texture props
            m_vTextureProps = new Vector2(m_Texture.Width, m_Texture.Height);

            // Load missile lock indicator
            m_vMissileLock = new Vector2((float)(m_tMissileLock.Width / 2), (float)(m_tMissileLock.Height / 2));
            m_rTargetRect = new Rectangle(1, 1, 2, 2);

        }
      
        public void Update(GameTime gameTime)
        {
            float elapsed = (float)(gameTime.ElapsedGameTime.TotalSeconds);

            // For every player missile
            for (int i = 0; i < m_lPlayerMissiles.Count; ++i)
            {
                Missile mTempMissile = m_lPlayerMissiles[i];
                mTempMissile.Update(elapsed);

                // Delete the missiles when they have gone off the screen
                if (mTempMissile.OffScreen)
                {
                    // Stepping i back after RemoveAt makes the loop recheck the index that now
                    // holds the next missile, so none misses its update.
                    m_lPlayerMissiles.RemoveAt(i--);
                }
            }
            // for every enemy missile

            for (int i = 0; i < m_lEnemyMissiles.Count; ++i)
            {
                Missile mTempMissile = m_lEnemyMissiles[i];
                mTempMissile.Update(elapsed);

                // Delete the missiles when they have gone off the screen
                if (mTempMissile.OffScreen)
                {
                    m_lEnemyMissiles.RemoveAt(i--);
                }
            }
        }

        public void Clear()
        {
            m_lEnemyMissiles.Clear();
            m_lPlayerMissiles.Clear();
        }
      
        /// <summary>
        /// Enemy missiles are always purple and rotated by their Direction alone. Player missiles
        /// use their own colour and add a quarter turn to Direction. Both rotate about the texture
        /// centre.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            // For each of our Enemy Missiles
            foreach (Missile mis in m_lEnemyMissiles)
            {
                // Draw a Missile
                spriteBatch.Draw(m_Texture, mis.Position, null, Color.Purple,
                    mis.Direction, m_vOrigin, 1.0f, SpriteEffects.None, 0.0f);

            }

            foreach (Missile mis in m_lPlayerMissiles)
            {
                spriteBatch.Draw(m_Texture, mis.Position, null, mis.MissileColor,
                    mis.Direction + MathHelper.PiOver2, m_vOrigin,
                    1.0f, SpriteEffects.None, 0);
            }

        }

        public void DrawHud(SpriteBatch spriteBatch)
        {
            // draw missile lock indicators
            Rectangle rTarget = new Rectangle();
            int nLockWidth, nLockHeight;

            foreach (Missile mis in m_lPlayerMissiles)
            {
                // Missiles whose target is dead get no marker.
                if (!mis.EnemyTarget.Dead)
                {
                    // The marker shrinks as sizeModifier grows: a 64-pixel-wide overlay with
                    // sizeModifier 0.25 is drawn 48 pixels wide, and at 1 it has zero size.
                    nLockWidth = (int)(m_tMissileLock.Width * (1.0f - mis.sizeModifier));
                    nLockHeight = (int)(m_tMissileLock.Height * (1.0f - mis.sizeModifier));

                    // With a destination rectangle and an origin at the overlay centre, the
                    // rectangle's X and Y mark where that centre lands. The marker therefore sits
                    // centred on the target's PrimaryCD point.
                    rTarget.X = (int)mis.EnemyTarget.PrimaryCD.Center.X;
                    rTarget.Y = (int)mis.EnemyTarget.PrimaryCD.Center.Y;
                    rTarget.Width = nLockWidth;
                    rTarget.Height = nLockHeight;

                    spriteBatch.Draw(m_tMissileLock, rTarget, null, mis.MissileColor,
                        mis.Rotation, m_vMissileLock, SpriteEffects.None, 0);
                }
            }

        }
      
        /// <summary>
        /// Player missiles get the Enemy they chase and the firing player's position. Enemy
        /// missiles get the Player instead and no position.
        /// </summary>
        public void AddPlayerMissile(Vector2 player, Enemy enemy, float dir, Color color, int playerPos)
        {

            m_lPlayerMissiles.Add(new Missile(player, enemy, dir, m_vTextureProps, color, playerPos));
        }

        public void AddEnemyMissile(Vector2 enemy, Player player, float dir, Color color)
        {
            m_lEnemyMissiles.Add(new Missile(enemy, player, dir, m_vTextureProps, color));
        }

    }
}
