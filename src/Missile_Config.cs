/*
 * Sets missile speeds and turning, the missile texture name, and the crosshair spin and lock
 * rates.
 */
namespace PaperCraft
{
    class Missile_Config
    {
        public const float EnemyMissileSpeed = 100f;
        public const float PlayerMissileSpeed = 600f;
        public const string Texture = "Bullets/Missile";
        /// <summary>
        /// MathHelper.Pi is a float but 1.5 is a double, so the product is a double and needs the
        /// cast; the result is about 4.71.
        /// </summary>
        public const float TurnSpeed = (float)(Microsoft.Xna.Framework.MathHelper.Pi * 1.5);
        public const float CrosshairRotationSpeedFast = -9f;
        /// <summary>
        /// Both crosshair spin rates are negative, so they turn the opposite way to a positive
        /// rate.
        /// </summary>
        public const float CrosshairRotationSpeedSlow = -4f;
        public const float CrosshairLockSpeed = 3f;
    }
}
