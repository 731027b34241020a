/*
 * Runs an options dialog in which one gamepad switches between two volume rows and moves the
 * shared volumes in staticMembers up or down by 0.05. LoadContent must run before Draw, because it
 * loads the font and background and works out every text position. Update then reads the pad each
 * frame through HandleInput, and Draw shows the highlighted row and both percentages. A countdown
 * timer throttles stick and D-pad moves, while the B button sets Exit.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace PaperCraft
{
    class Options
    {
        private const string m_sEffectVolume = "Effect Volume";
        private const string m_sMusicVolume = "Music Volume";
        private const string m_sOptions = "Options";

        /// <summary>
        /// Once set, Exit stays true; nothing in this class clears it except the public setter.
        /// </summary>
        private bool m_bExit;
        public bool Exit
        {
            get { return m_bExit; }
            set { m_bExit = value; }
        }

        private ContentManager Content;

        private gameAudio m_Audio;
        private Players m_Players;
        /// <summary>
        /// Seconds the input timer is reset to after each accepted move, so a held stick acts at
        /// most four times a second.
        /// </summary>
        private float m_InputTimerReset = .25f;

        /// <summary>
        /// Starts true so that a B press still held when the dialog opens does not exit at once. It
        /// turns false on the first frame B is up, and from then on any B press exits.
        /// </summary>
        private bool PreviouslyPressedB;

        private OptionsMain m_Selection;

        private SpriteFont m_HudFont;

        private float m_InputTimer;

        private float m_Height;

        private Texture2D m_Background;

        private string m_sEffectNumber;
        /// <summary>
        /// Index is the gamepad HandleInput reads. While SetIndex is true, the next Update copies
        /// it from the first entry in the player list and then clears SetIndex.
        /// </summary>
        public PlayerIndex Index;

        private string m_sMusicNumber;
        public bool SetIndex;
        
        private Vector2 m_vCenter;
        private Vector2 m_vMusicNumber;
        private Vector2 m_vMusicString;
        private Vector2 m_vSoundEffectsNumber;
        private Vector2 m_vSoundEffectsString;
        private Vector2 m_vOptions;


        public Options( gameAudio audio, Players players )
        {
            m_Selection = OptionsMain.SOUND_EFFECT;
            
            m_Players = players;
            m_Audio = audio;
            m_bExit = false;
            m_InputTimer = 0;
            PreviouslyPressedB = true;
            SetIndex = true;

            // Volumes are fractions shown as percentages, so 0.75 displays as 75. The step
            // branches keep them between 0 and 1.
            m_sEffectNumber = ( staticMembers.SoundEffectsVolume * 100 ).ToString();
            m_sMusicNumber = ( staticMembers.MusicVolume * 100 ).ToString();
        }

        public void LoadContent( IServiceProvider services )
        {
            // The ContentManager is created only on the first call, and later calls reuse it.
            if ( Content == null )
            {
                Content = new ContentManager( services, "Content" );
            }
            m_HudFont = Content.Load< SpriteFont >( "Fonts/Hud" );
            m_Height = m_HudFont.MeasureString( m_sOptions ).Y;

            m_Background = Content.Load< Texture2D >( "Dialog/OptionsBack" );
            // Centers the background on (640, 360) by subtracting half its width and height.
            m_vCenter = new Vector2( 640 - ( m_Background.Width / 2 ), 360 - ( m_Background.Height / 2 ) );

            float xLength = m_HudFont.MeasureString( m_sOptions ).X;
            // The title sits one text line below the background's top edge, centered on x = 640.
            m_vOptions = new Vector2( 640 - ( xLength / 2 ), m_vCenter.Y + m_Height );

            xLength = m_HudFont.MeasureString( m_sMusicVolume ).X;
            // Each label is centered on x = 640 and shifted 25 left, and its number starts 25 past
            // the label's unshifted right edge. For a 200-wide label that gives x = 515 and x =
            // 765. The music row is three lines below the title and the effects row is four.
            m_vMusicString = new Vector2( 640 - ( xLength / 2 ) - 25, m_vOptions.Y + ( m_Height * 3 ) );
            m_vMusicNumber = new Vector2( 640 + ( xLength / 2 ) + 25, m_vMusicString.Y );

            xLength = m_HudFont.MeasureString( m_sEffectVolume ).X;
            m_vSoundEffectsString = new Vector2( 640 - ( xLength / 2 ) - 25, m_vOptions.Y + ( m_Height * 4 ) );
            m_vSoundEffectsNumber = new Vector2( 640 + ( xLength / 2 ) + 25, m_vSoundEffectsString.Y );
        }

    

        public void Update( GameTime gameTime )
        {
            // The timer counts down by elapsed seconds and is clamped to zero below, because
            // HandleInput only accepts moves when it equals exactly zero.
            m_InputTimer -= ( float )gameTime.ElapsedGameTime.TotalSeconds;

            if ( SetIndex )
            {
                Index = m_Players.PlayerList[ 0 ].Index;
                SetIndex = false;
            }

            if ( m_InputTimer < 0 )
            {
                m_InputTimer = 0;
            }
            HandleInput( gameTime );
        }

        private void HandleInput( GameTime gameTime )
        {
            GamePadState p1 = GamePad.GetState( Index );

            // B is checked every frame, whatever the input timer holds.
            if ( p1.Buttons.B == ButtonState.Pressed )
            {
                if ( PreviouslyPressedB == false )
                {
                    m_bExit = true;
                }
            }
            else
            {
                PreviouslyPressedB = false;
            }

            if ( m_InputTimer == 0 )
            {
                GamePadThumbSticks Thumbs = p1.ThumbSticks;

                // With only two rows, up and down both toggle the selection. Vertical input wins
                // over horizontal because the branches form an else-if chain.
                if ( Thumbs.Left.Y < -.5f || p1.DPad.Down == ButtonState.Pressed || Thumbs.Left.Y > .5f || p1.DPad.Up == ButtonState.Pressed )
                {
                    if ( m_Selection == OptionsMain.SOUND_EFFECT )
                    {
                        m_Selection = OptionsMain.MUSIC;
                    }
                    else
                    {
                        m_Selection = OptionsMain.SOUND_EFFECT;
                    }
                    m_InputTimer = m_InputTimerReset;
                    m_Audio.PlaySound( audioType.UI_MENU_UP );
                }
                else if ( Thumbs.Left.X > .5f || p1.DPad.Right == ButtonState.Pressed )
                {
                    if ( m_Selection == OptionsMain.SOUND_EFFECT )
                    {
                        // Rounding to two decimals keeps the value on exact 0.05 steps, so 0.95 +
                        // 0.05 lands on 1.00 and this check stops further increases. At the limit
                        // no sound plays.
                        if ( staticMembers.SoundEffectsVolume != 1.00 )
                        {
                            staticMembers.SoundEffectsVolume = Math.Round( staticMembers.SoundEffectsVolume + .05, 2 );
                            m_Audio.PlaySound( audioType.UI_MENU_CONFIRM );
                            // G15 trims binary noise from the product, so 0.55 * 100 shows as 55
                            // rather than 55.00000000000001.
                            m_sEffectNumber = ( staticMembers.SoundEffectsVolume * 100 ).ToString( "G15" );
                        }
                    }
                    else
                    {
                        if ( staticMembers.MusicVolume != 1.00 )
                        {
                            staticMembers.MusicVolume = Math.Round( staticMembers.MusicVolume + .05, 2 );
                            m_Audio.PlaySound( audioType.UI_MENU_CONFIRM );
                            m_sMusicNumber = ( staticMembers.MusicVolume * 100 ).ToString( "G15" );
                            m_Audio.PlayMusic( audioType.UI_MENU_CONFIRM );
                        }
                    }
                    // The timer resets even when the volume is already at its limit, so a held
                    // stick stays throttled.
                    m_InputTimer = m_InputTimerReset;
                }
                else if ( Thumbs.Left.X < -.5f || p1.DPad.Left == ButtonState.Pressed )
                {
                    if ( m_Selection == OptionsMain.SOUND_EFFECT )
                    {
                        // Mirrors the increase branch: it stops at 0.00 and rounds each step to
                        // two decimals.
                        if ( staticMembers.SoundEffectsVolume != 0.00 )
                        {
                            staticMembers.SoundEffectsVolume = Math.Round( staticMembers.SoundEffectsVolume - .05, 2 );
                            m_Audio.PlaySound( audioType.UI_MENU_CONFIRM );
                            m_sEffectNumber = ( staticMembers.SoundEffectsVolume * 100 ).ToString( "G15" );
                        }
                    }
                    else
                    {
                        if ( staticMembers.MusicVolume != 0.00 )
                        {
                            staticMembers.MusicVolume = Math.Round( staticMembers.MusicVolume - .05, 2 );
                            m_Audio.PlaySound( audioType.UI_MENU_CONFIRM );
                            m_sMusicNumber = ( staticMembers.MusicVolume * 100 ).ToString( "G15" );
                            m_Audio.PlayMusic( audioType.UI_MENU_CONFIRM );
                        }
                    }
                    m_InputTimer = m_InputTimerReset;
                }
            }
        }

        /// <summary>
        /// The caller must already have begun the SpriteBatch. The selected label is drawn red and
        /// the other white, and both numbers are always white.
        /// </summary>
        public void Draw( SpriteBatch spriteBatch )
        {
            spriteBatch.Draw( m_Background, m_vCenter, Color.White );

            if ( m_Selection == OptionsMain.SOUND_EFFECT )
            {
                spriteBatch.DrawString( m_HudFont, m_sMusicVolume, m_vMusicString, Color.White );
                spriteBatch.DrawString( m_HudFont, m_sEffectVolume, m_vSoundEffectsString, Color.Red );
            }
            else
            {
                spriteBatch.DrawString( m_HudFont, m_sMusicVolume, m_vMusicString, Color.Red );
                spriteBatch.DrawString( m_HudFont, m_sEffectVolume, m_vSoundEffectsString, Color.White  );
            }

            spriteBatch.DrawString( m_HudFont, m_sEffectNumber, m_vSoundEffectsNumber, Color.White );
            spriteBatch.DrawString( m_HudFont, m_sMusicNumber, m_vMusicNumber, Color.White );
        }
    }
}
