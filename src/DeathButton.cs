/*
 * Models one bouncing button spawned when a player dies. It flies off in a random direction and
 * reflects off a fixed screen rectangle. Capture records which player claimed it, and Activate,
 * called by the sequence when a captured button becomes a player's current prompt, picks a random
 * face button. The sequence moves it with Update each frame and writes PressedCorrectly itself
 * once the right button is hit.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;


namespace PaperCraft
{
    class DeathButton
    {
        #region Member Variables

        //animations
        public AnimationPlayer AnimPlayer;

        //locations
        public PlayerIndex Index;
        Vector2 m_vDimensions;
        Vector2 m_vVelocity;
        public Vector2 Position;
        public Circle BoundingCircle;

        //attributes
        public bool Activated;
        public bool Captured;
        public ButtonOptions Button;
        public Color ButtonColor;
        /// <summary>
        /// DeathIndex is the dead player this button belongs to, while Index is the player who
        /// captured it.
        /// </summary>
        public PlayerIndex DeathIndex;
        /// <summary>
        /// Starts at -1 (untouched); the sequence sets it to 1 on a correct press and tests only
        /// for those two values.
        /// </summary>
        public int PressedCorrectly;

        #endregion

        public DeathButton(Vector2 pos, Vector2 dimensions, Animation tex, Color color, PlayerIndex index)
        {
            AnimPlayer.PlayAnimation(tex);

            ButtonColor = color;
            DeathIndex = index;
            Activated = false;
            Captured = false;
            PressedCorrectly = -1;

            Position = pos;
            m_vVelocity = Vector2.Zero;
            // Converts degrees to radians as value / 180 * pi; for example, 90 gives pi/2, so the
            // velocity becomes (0, speed), straight down in screen coordinates.
            double rad = (staticMembers.Random(360)/180.0f)*Math.PI;

            m_vDimensions = dimensions;
            m_vVelocity.X = (float)Math.Cos(rad) * Death_Config.ButtonMovementSpeed;
            m_vVelocity.Y = (float)Math.Sin(rad) * Death_Config.ButtonMovementSpeed;
            // The circle sits half the height in from Position on both axes with radius half the
            // height, which fits a square button; Update recomputes the centre from both
            // dimensions.
            BoundingCircle = new Circle(Position + new Vector2(m_vDimensions.Y / 2.0f, m_vDimensions.Y / 2.0f), m_vDimensions.Y / 2.0f);
        }

        public void Update(float elapsed)
        {
            Position += m_vVelocity * elapsed;
            BoundingCircle.Center = Position + (m_vDimensions / 2.0f);

            // Playfield bounds; the max values subtract the button's size so the whole button
            // stays inside.
            float min_Y = 72.0f;
            float max_Y = 648.0f - m_vDimensions.Y;
            float min_X = 64.0f + 64.0f;
            float max_X = 1152.0f - m_vDimensions.X;

            // On crossing an edge, snap back to it and reverse that axis; for example, X at 120
            // becomes 128 and velocity X changes sign.
            if (Position.X < min_X)
            {
                Position.X = min_X;
                m_vVelocity.X *= -1.0f;
            }
            else if (Position.X > max_X)
            {
                Position.X = max_X;
                m_vVelocity.X *= -1.0f;
            }
            if (Position.Y < min_Y)
            {
                Position.Y = min_Y;
                m_vVelocity.Y *= -1.0f;
            }
            else if (Position.Y > max_Y)
            {
                Position.Y = max_Y;
                m_vVelocity.Y *= -1.0f;
            }
        }

        public void Capture(PlayerIndex index)
        {
            Index = index;
            Captured = true;
        }

        public void Activate()
        {
            // Casting Random(4) to ButtonOptions picks the enum member with that numeric value.
            Button = (ButtonOptions)(staticMembers.Random(4));
            Activated = true;
        }
    }
}
