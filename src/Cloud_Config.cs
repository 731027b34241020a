/*
 * Gathers cloud layer constants: a layer range from 5 to 25, per-layer offsets for the Cumulus and
 * Cirrus kinds, per-layer ratios and speeds, a top speed and five sprite names.
 */
namespace PaperCraft
{
    class Cloud_Config
    {
        public const float LayerMin = 5f;
        public const float LayerMax = 25f;

        /// <summary>
        /// All six per-layer offsets are zero.
        /// </summary>
        public const float CumulusL1 = 0f;
        public const float CumulusL2 = 0f;
        public const float CumulusL3 = 0f;

        public const float CirrusL1 = 0f;
        public const float CirrusL2 = 0f;
        public const float CirrusL3 = 0f;


        /// <summary>
        /// Each ratio is half the one before it, 1.0, 0.50 and 0.25, and the Cirrus ratios and
        /// Cumulus speeds repeat those same three steps.
        /// </summary>
        public const float CumulusL1Ratio = 1.0f;
        public const float CumulusL2Ratio = 0.50f;
        public const float CumulusL3Ratio = 0.25f;


        public const float CirrusL1Ratio = 1.0f;
        public const float CirrusL2Ratio = 0.50f;
        public const float CirrusL3Ratio = 0.25f;

        public const float CumulusMaxSpeed = 800f;
        public const float CumulusL1Speed = 1f;
        public const float CumulusL2Speed = 0.50f;
        public const float CumulusL3Speed = 0.25f;

        public const string CumulusTexture1 = "Sprites/Clouds/cumulus1";
        public const string CumulusTexture2 = "Sprites/Clouds/cumulus2";
        public const string CirrusTexture3 = "Sprites/Clouds/cirrus3";
        public const string CirrusTexture4 = "Sprites/Clouds/cirrus4";
        public const string CirrusTexture5 = "Sprites/Clouds/cirrus5";
    }
}
