using System;

namespace PaperCraft
{
    /// <summary>
    /// Angle constants in radians.
    /// </summary>
    static class Constant
    {
        public const double DOUBLEPI = Math.PI * 2.0;
        public const double HALFPI = Math.PI / 2.0;
    }
}
