/*
 * Holds the scoring values: colors for the first three places, a button-press reward and penalty,
 * damage, accuracy, kill, momentum and per-round bonus amounts, a mission multiplier and two bonus
 * timings.
 */
using Microsoft.Xna.Framework;

namespace PaperCraft
{
    class Points_Config
    {
        public static Color FirstPlaceColor = Color.Lime;
        public static Color SecondPlaceColor = Color.Orange;
        public static Color ThirdPlaceColor = Color.Red;
        public const int CorrectButtonPress = 5000;
        /// <summary>
        /// An incorrect press costs twice what a correct one earns: -10000 against 5000.
        /// </summary>
        public const int IncorrectButtonPress = -10000;
        public const int DamageBaseline = 50;
        public const int PointsPerDamage = 100;
        public const int MaxAccuracyBonus = 10000;
        public const int BonusPerEnemyKilled = 250;
        public const int PointsPerMomentum = 125;
        public const int BaseLineForBonuses = 1000;
        public const int BonusPerRoundLarge = 750;
        public const int BonusPerRoundMedium = 500;
        public const int BonusPerRoundSmall = 250;
        public const int MissionBonusMultiplier = 2;
        public const float IndividualBonusTotalTime = 3.0f;
        public const float CompetitiveBonusTotalTime = 3.0f;
    }
}
