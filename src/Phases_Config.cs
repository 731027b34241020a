/*
 * Holds three phase timing values: a wave delay, a constant delay and a respawn timer.
 */
namespace PaperCraft
{
    class Phases_Config
    {
        public const float WaveDelay = 3.5f;
        public const float ConstDelay = 2f;

        public const float ConstRespawnTimer = 3;
    }
}
