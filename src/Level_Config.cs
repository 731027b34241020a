namespace PaperCraft
{
    /// <summary>
    /// The values here are constants shared by level code; the start positions are read as X and Y
    /// pairs.
    /// </summary>
    internal class Level_Config
    {
        // Variables that affect how fast the player's momentum gauge goes down (the tiles go down)
        public const float TileSpeed = 25f;

        // How to momentum a player can have
        public const int MomentumMax = 50;

        // Amount of momentum to medal, based on time to circle around the planet
        public const int momentumPerCircle = 60;

        // How many levels momentum drop per second
        public const float momentumPerSecond = 1f;

        // How many buttons will there first be before upgrades are applied
        public const int StartingNumberOfButtons = 1;

        // The maximum number of buttons someone can have
        public const int MaxNumberOfButtons = 8;

        // How long, at max, for did until the player gets a bonus
        public const float TotalSecondsAllowed = 10f; 

        // How much credits to deduct from the player if the player fails a revival
        public const float PenaltyForFailingRevival = .05f;

        // Textures for the player health icon
        public const string Player_Health_Empty = "Overlays/Health_Empty";
        /// <summary>
        /// The empty and full textures are drawn as a pair, so both paths must exist.
        /// </summary>
        public const string Player_Health_Full = "Overlays/Health_Full";

        // Where should the players start in3 the battle
        public const int StartX = 300, StartY = 200,
                         Start1X = 300, Start1Y = 200, 
                         Start2X = 1000, Start2Y = 200,
                         Start3X = 300, Start3Y = 600,
                         Start4X = 1000, Start4Y = 600;
    }
}
