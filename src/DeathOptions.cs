/*
 * Lists two choices, RETRY and QUIT, numbered 0 and 1 in order.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace PaperCraft
{
    enum DeathOptions
    {
        RETRY,
        QUIT,
    }
}
