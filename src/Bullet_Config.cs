/*
 * Holds bullet tuning values: one shared speed, slash-separated asset names for the player and
 * enemy bullet sprites, two enemy tint colors, two spin rates and an enemy fade rate.
 */
using Microsoft.Xna.Framework;
namespace PaperCraft
{
    class Bullet_Config
    {
        public const float BulletSpeed = 1024f;
        public const string PlayerBullet = "Bullets/bullet";
        public static Color  EnemyBulletColor = Color.Orange;
        public static Color EnemyBulletColor2 = Color.Red;
        public const float PlayerBulletRotationSpeed = 0.1f;
        public const string EnemyBullet = "Bullets/EnemyBullet";
        public const float EnemyBulletRotationSpeed = 0.05f;
        public const float EnemyBulletFadeSpeed = 11f;
    }
}
