/*
 * Gives each piece a random outward velocity and an upward Z speed. Update pulls the Z speed down
 * and moves the piece until its height falls below 0, which marks it for deletion. Draw scales the
 * sprite by its current height, so a piece grows as it rises and shrinks as it falls.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace PaperCraft
{
    //Holds information and draws parts of an exploding ship.
    class ShipPiece
    {
        Vector3 m_vPos;
        public Vector3 m_vVelocity;
        Animation texture;
        Color color;
        Rectangle m_rDest;
        float rotation;

        AnimationPlayer m_AnimPlayer;

        bool m_bDelete;
        public bool Delete
        {
            get { return m_bDelete; }
        }

        public ShipPiece()
        {
        }

        public ShipPiece(Vector2 pos, Animation tex, Texture2D origTexture, Color color, float ZForce)
        {
            float Xdir = staticMembers.Random(256) - 128;
            float Ydir = staticMembers.Random(144) - 72;

            // The speed is the sum of the absolute axis values, applied along the normalised
            // direction. Example: Xdir 30, Ydir −40 gives magnitude 70, unit (0.6, −0.8) and
            // velocity (42, −56).
            float magnitude = Math.Abs(Xdir) + Math.Abs(Ydir);

            Vector2 mag = new Vector2(Xdir, Ydir);
            mag.Normalize();

            mag *= magnitude;

            m_vVelocity = new Vector3(mag.X, mag.Y, ZForce);// movement speed of piece

            m_AnimPlayer = new AnimationPlayer();
            m_AnimPlayer.PlayAnimation(tex);

            texture = tex;
            int pX;
            int pY;

            // The spread uses the smaller side of the ship texture. X is centred on pos, while Y
            // is shifted by the full length, which moves pieces upward.
            if (origTexture.Width <= origTexture.Height)
            {
                pX = (int)(pos.X + staticMembers.Random(origTexture.Width) - origTexture.Width/2);
                pY = (int)(pos.Y + staticMembers.Random(origTexture.Width) - origTexture.Width);
            }
            else
            {
                pX = (int)(pos.X + staticMembers.Random(origTexture.Height) - origTexture.Height / 2);
                pY = (int)(pos.Y + staticMembers.Random(origTexture.Height) - origTexture.Height);
            }

            // Height starts at 1, so a new piece is drawn at its animation's frame size.
            m_vPos = new Vector3(pX, pY, 1);
            this.color = color;

            m_bDelete = false;
            m_rDest = new Rectangle((int)m_vPos.X, (int)m_vPos.Y, (int)(texture.FrameWidth*m_vPos.Z), (int)(texture.FrameHeight*m_vPos.Z));

        }

        public ShipPiece(Vector2 pos, Animation tex, float radius, Color color, float ZForce)
        {
            float Xdir = staticMembers.Random(256) - 128;
            float Ydir = staticMembers.Random(144) - 72;

            float magnitude = Math.Abs(Xdir) + Math.Abs(Ydir);

            Vector2 mag = new Vector2(Xdir, Ydir);
            mag.Normalize();

            mag *= magnitude;

            m_vVelocity = new Vector3(mag.X, mag.Y, ZForce);// movement speed of piece

            m_AnimPlayer = new AnimationPlayer();
            m_AnimPlayer.PlayAnimation(tex);

            texture = tex;
            int pX;
            int pY;
            int size = (int)radius;

            // This overload spreads pieces by the radius and centres them on pos on both axes.
            pX = (int)(pos.X + staticMembers.Random(size) - size / 2);
            pY = (int)(pos.Y + staticMembers.Random(size) - size / 2);
            

            m_vPos = new Vector3(pX, pY, 1);
            this.color = color;

            m_bDelete = false;
            m_rDest = new Rectangle((int)m_vPos.X, (int)m_vPos.Y, (int)(texture.FrameWidth * m_vPos.Z), (int)(texture.FrameHeight * m_vPos.Z));
            // A random whole-degree angle is converted to radians. The other constructor leaves
            // rotation at 0.
            rotation = staticMembers.Random(359);
            rotation = rotation / 180 * (float)Math.PI;
        }

        public void Update(GameTime gameTime)
        {
            float timeDelta = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Gravity removes 4 from the Z speed per second, clamped at −2. A piece with Z speed
            // 1.5 stops rising after 0.375 s.
            m_vVelocity.Z -= (timeDelta * 4);//sets gravity
            if (m_vVelocity.Z < -2)
            {
                m_vVelocity.Z = -2;
            }
            // Z is moved too, so height follows the Z speed. When it goes below 0, the piece is
            // clamped and marked for removal.
            m_vPos = m_vPos + (m_vVelocity * timeDelta);

            if (m_vPos.Z < 0)
            {
                m_vPos.Z = 0;
                m_bDelete = true;
            }
        }

        public void Draw(SpriteBatch spriteBatch, GameTime gameTime, bool gamePaused)
        {
            // The destination rectangle is rebuilt every frame, with width and height scaled by
            // the current height.
            m_rDest.Width = (int)(texture.FrameWidth * m_vPos.Z);
            m_rDest.Height = (int)(texture.FrameHeight * m_vPos.Z);
            m_rDest.X = (int)m_vPos.X;
            m_rDest.Y = (int)m_vPos.Y;

            m_AnimPlayer.Draw(gameTime, spriteBatch, m_rDest, SpriteEffects.None, rotation, color, gamePaused);
        }
    }
}
