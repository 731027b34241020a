/*
 * Names four loading cases, MENUS, GAME, BASE and ENDGAME, valued 0 to 3.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace PaperCraft
{
    enum LoadingScreens
    {
        MENUS,
        GAME,
        BASE,
        ENDGAME,
    }
}
