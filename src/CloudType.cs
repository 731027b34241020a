/*
 * Declares two cloud kinds, CUMULUS and CIRRUS, with values 0 and 1.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace PaperCraft
{
    enum CloudType
    {
        CUMULUS,
        CIRRUS,
    }
}
