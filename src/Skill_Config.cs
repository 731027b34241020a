/*
 * Tunes three player skills, Crazy88, the beam cannon and the bomb, each with a cooldown and a
 * cost, together with shared missile timings and each skill's own damage, size or sprite settings.
 */
using Microsoft.Xna.Framework;

namespace PaperCraft
{
    class Skill_Config
    {
        public const int TacComputerReduces = 2;
        public const float DelayBetweenMissiles = .3f;
        public const float DelayBetweenCrazy88Missiles = 1f;
        public const float Crazy88Cooldown = 10;
        public const int Crazy88Cost = 15;
        public const int Crazy88MissileCount = 6;

        public const float BeamCannonCooldown = 10.0f;
        public const int BeamCannonCost = 15;
        public const float BeamCannonTime = 5.0f;
        public const int BeamDamageBase = 2;
        public const float CheckBaseline = 0.2f;

        public const string CannonTexture = "Skills/blueBeam";
        public const int CannonTextureWidth = 842;
        public const float CannonSpeed = 550.0f;

        public const float BombCooldown = 10;
        public const int BombCost = 15;
        /// <summary>
        /// Both radius and damage come as a base plus a per-level bonus constant: 75 with 25 for
        /// the radius, and 50 with 10 for the damage.
        /// </summary>
        public const int BombRadius = 75;
        public const int BombBonusRadiusPerLevel = 25;
        public const int BombDamage = 50;
        public const int BonusDmgPerLevel = 10;
        public const string BombTexture = "Skills/Decimator";
        public const float TimeToMaxRadius = .5f;
        public const float HoldAtMaxRadius = .5f;
        /// <summary>
        /// spinrate is TwoPi, one full turn in radians.
        /// </summary>
        public const float spinrate = MathHelper.TwoPi;
    }
}
