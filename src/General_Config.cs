/*
 * Holds global switches, all off here, plus a player speed multiplier of 2 and zero starting money
 * and tech points.
 */
namespace PaperCraft
{
    class General_Config
    {
        public const bool TrialMode = false;
        public const bool GodMode = false;
        public const bool DisableMusic = false;
        public const float PlayerSpeedMultiplier = 2f;
        public const bool DebugHitBoxes = false;
        public const int StartingMoney = 0;
        public const int StartingTechPoints = 0;
    }
}
