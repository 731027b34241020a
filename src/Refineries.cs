/*
 * Holds no state, and its constructor, Update and Draw have empty bodies, so calling them changes
 * and draws nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PaperCraft
{
    class Refineries
    {
        public Refineries()
        {

        }

        public void Update( GameTime gameTime )
        {

        }

        public void Draw( SpriteBatch spriteBatch )
        {

        }
    }
}
