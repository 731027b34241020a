/*
 * Shows a credits board centred on a fixed point and raises the Exit flag once the first player
 * presses B on the gamepad. The caller polls Exit to leave the screen. LoadContent must run before
 * Draw, because Draw reads the board texture's size.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace PaperCraft
{
    class Credits
    {
        private bool m_bExit;

        public bool Exit
        {
            get { return m_bExit; }
            set { m_bExit = value; }
        }
        ContentManager Content;

        private gameAudio m_Audio;
        private Players m_Players;

        
        private bool PreviouslyPressedB;

        private Vector2 m_vCenter;

        Texture2D m_tCreditsBoard;

        public Credits(gameAudio audio, Players players)
        {
            m_Players = players;
            m_Audio = audio;
            m_vCenter = new Vector2(640, 360);
            m_bExit = false;
            // Starting as true means a B press still held from the previous screen cannot exit at
            // once; B must be released first, which clears this flag.
            PreviouslyPressedB = true;

        }

        public void LoadContent(IServiceProvider services)
        {
            // The content manager is created only on the first call, so later calls reuse it for
            // the board texture.
            if (Content == null)
                Content = new ContentManager(services, "Content");

            m_tCreditsBoard = Content.Load<Texture2D>("Dialog/credits");
        }

        public void Update(GameTime gameTime)
        {
            HandleInput(gameTime);
        }

        void HandleInput(GameTime gameTime)
        {
            // Only the gamepad of PlayerList[0] is read. Exit is set while B is down, but only
            // after at least one update in which B was up.
            if (GamePad.GetState(m_Players.PlayerList[0].Index).Buttons.B == ButtonState.Pressed)
            {
                if (PreviouslyPressedB == false)
                {
                    Exit = true;
                }
            }
            else
            {
                PreviouslyPressedB = false;
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // The top-left corner is half the texture size back from m_vCenter. Integer division
            // drops the odd pixel, so a 301-pixel-wide board starts 150 left of centre.
            Vector2 Position = new Vector2(m_vCenter.X - (m_tCreditsBoard.Width / 2), m_vCenter.Y - (m_tCreditsBoard.Height / 2));
            spriteBatch.Draw(m_tCreditsBoard, Position, Color.White);
        }

    }
}
