/*
 * Sets the power-up drift speed, the momentum tint and texture name, and two static, non-constant
 * effect levels named shimmer and jiggle.
 */
using Microsoft.Xna.Framework;

namespace PaperCraft
{
    class Powerup_Config
    {
        public const float PowerupSpeed = 20f;
        public static Color momentumColor = new Color(1.0f, 0.5f, 0.5f);
        public const string Texture_Momentum = "PowerUps/a_momentum";
        public static int shimmerLevel = 40;
        public static int jiggleLevel = 2;
    }
}
