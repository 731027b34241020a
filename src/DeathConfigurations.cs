/*
 * Keeps the three death-screen dialog asset names and the death tuning numbers: a 200000-point
 * penalty, a rotation rate, a button movement rate and PowerUpWeakafier.
 */
namespace PaperCraft
{
    class OnDeath_Config
    {
        public const string MainImage = "Dialog/ohshit";
        public const string RetryLevel = "Dialog/DeathAgain";
        public const string ReturnToBase = "Dialog/DeathQuit";
    }

    class Death_Config
    {
        /* Change Death Consts */
        public const int PointsLostOnDeath = 200000;
        public const float RotationSpeed = 0.3f;
        public const float ButtonMovementSpeed = 60f;
        public const float PowerUpWeakafier = 2f;
    }
}
