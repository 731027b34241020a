/*
 * Declares four values, A, B, X and Y, numbered 0 to 3.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PaperCraft
{
    enum ButtonOptions
    {
        A,
        B,
        X,
        Y,
    }
}
