/*
 * Holds one player's tactical-triangle data: identity, colour, current and original attribute
 * sets, crosshair positions, paired percentage and difference values, and power figures.
 */
using Microsoft.Xna.Framework;

namespace PaperCraft
{
    class PlayerTacProfile
    {
        public string GamerTag = "";

        public Microsoft.Xna.Framework.PlayerIndex PlayerIndex;

        public Color Color = Color.Gray;

        public TacTriangleAttributes Attributes = new TacTriangleAttributes();

        /// <summary>
        /// Kept next to Attributes so the starting values stay available after changes.
        /// </summary>
        public TacTriangleAttributes OriginalAttributes = new TacTriangleAttributes();

        public Vector2 CrosshairPosition = Tac_Triangle_Config.StartingTacCoordinate;
        public float AttackPercent;
        public float AttackPercentDifference;

        public float ShieldPercent;
        public float ShieldPercentDifference;

        public float ImpulsePercent;
        public float ImpulsePercentDifference;

        public float Reactor;
        public float Momentum;

        /// <summary>
        /// The total power figure is the sum of Reactor and Momentum.
        /// </summary>
        public float GetTotalMW()
        {
            return Reactor + Momentum;
        }

        public int TurretCount;

        public bool MiniTac = false;

        public Vector2 MiniCrosshairPosition;
    }
}
