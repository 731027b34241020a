/*
 * Fixes the back buffer at 1280 by 720, a 16:9 ratio.
 */
using Microsoft.Xna.Framework;

namespace PaperCraft
{
    class ScreenDimensions
    {
        public const int BackBufferWidth = 1280;
        public const int BackBufferHeight = 720;
    }
}
