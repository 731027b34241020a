/*
 * Runs a gamepad-driven pause screen with two menu levels: a main list of Options, How to Play and
 * Main Menu, plus Buy Game in trial mode, and a how-to-play list whose entries each open a
 * full-screen tutorial image. Update takes the trial flag, counts down a repeat delay, then reads
 * the pad chosen by Activate. HandleInput and Draw share the three menu-state enums: HandleInput
 * moves the selection and raises public flags such as Exit, Settings, DisplayMainMenu and BuyGame
 * for the owner to read, and Draw renders whatever that state selects. LoadContent must run before
 * Draw, because the textures, their positions and the row height all come from it.
 */
namespace PaperCraft
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using System;

    internal class Pause
    {
        /// <summary>
        /// Backing field for Exit. It is raised when B is pressed on the main list and cleared by
        /// Activate.
        /// </summary>
        private bool m_bExit;
        public bool Active;
        /// <summary>
        /// Raised when A confirms the Main Menu entry; within this class only Activate and the
        /// constructor reset it.
        /// </summary>
        public bool DisplayMainMenu;
        public bool DisplayOptions;
        /// <summary>
        /// The highlighted main-list entry. Outside trial mode it stays within OPTIONS to MAINMENU,
        /// and in trial mode it can also reach BUYGAME.
        /// </summary>
        private PauseMain m_PauseMenu;
        /// <summary>
        /// NONE means the main list is showing. Any other value means the how-to-play list is open
        /// with that topic highlighted.
        /// </summary>
        private PauseHTP m_PauseHowToPlay;
        /// <summary>
        /// NONE means no tutorial image is open. Any other value names the image on screen, which
        /// replaces the how-to-play list in Draw.
        /// </summary>
        private PauseDescriptions m_PauseDescriptions;
        private ContentManager Content;

        private gameAudio m_Audio;

        /// <summary>
        /// Starting true means a button already held when the menu appears is not taken as a press.
        /// A press only counts on the frame the button goes from released to pressed.
        /// </summary>
        private bool PreviouslyPressedB = true;
        private bool PreviouslyPressedA = true;
        public PlayerIndex Index;
        /// <summary>
        /// Menu labels, measured and drawn in Draw. The height of m_sOptions also sets the spacing
        /// of every row.
        /// </summary>
        private string m_sOptions = "Options";
        private string m_sHowToPlay = "How to Play";
        private string m_sMainMenu = "Main Menu";
        private string m_sBuyGame = "Buy Game";
        private string m_sOverview = "Overview";
        private string m_sLaboratory = "Laboratory";
        private string m_sBriefingRoom = "Briefing Room";
        private string m_sMission = "Mission";
        private string m_sHUD = "HUD";
        /// <summary>
        /// Fixed at the middle of a 1280x720 screen and used to centre each label horizontally.
        /// </summary>
        private Vector2 m_vCenter;
        private Texture2D m_tMainBackground;
        private Texture2D m_tOverview;
        private Texture2D m_tController;
        private Texture2D m_tStore;
        private Texture2D m_tMap;
        private Texture2D m_tHUD;
        private Texture2D m_tBackButton;
        /// <summary>
        /// Top-left corners worked out in LoadContent so that each texture is centred on (640,
        /// 360).
        /// </summary>
        private Vector2 m_vMainBackground;
        private Vector2 m_vOverview;
        private Vector2 m_vController;
        private Vector2 m_vStore;
        private Vector2 m_vMap;
        private Vector2 m_vHUD;
        private SpriteFont m_HudFont;
        /// <summary>
        /// Seconds left before the stick or d-pad may move the selection again. After each move it
        /// is set to the 0.25 reset value, so holding a direction steps at most about four times
        /// per second.
        /// </summary>
        private float m_InputTimer;
        private float m_InputTimerReset = 0.25f;
        /// <summary>
        /// The height of one text line in the HUD font, used as the gap between menu rows.
        /// </summary>
        private float m_Height;
        public bool BuyGame;
        /// <summary>
        /// Backing field for Settings, raised when A confirms Options.
        /// </summary>
        private bool m_bSettings;

        /// <summary>
        /// A copy of the flag last passed to Update. HandleInput uses it to decide where the main
        /// list wraps, and Draw uses it to decide whether the Buy Game row is shown.
        /// </summary>
        private bool Trial;

        /// <summary>
        /// Starts inactive with Options highlighted. No content is loaded here, so LoadContent is
        /// still needed before Draw.
        /// </summary>
        public Pause(gameAudio audio)
        {
            m_Audio = audio;
            DisplayMainMenu = false;
            DisplayOptions = false;
            Active = false;
            BuyGame = false;
            m_bSettings = false;

            m_InputTimer = 0.0f;
            m_PauseMenu = PauseMain.OPTIONS;
            m_PauseHowToPlay = PauseHTP.NONE;
            m_PauseDescriptions = PauseDescriptions.NONE;
            m_vCenter = new Vector2(640, 360);
            m_bExit = false;

            PreviouslyPressedB = true;
            PreviouslyPressedA = true;
        }

        public bool Exit
        {
            get { return m_bExit; }
            set { m_bExit = value; }
        }

        /// <summary>
        /// The setter re-arms PreviouslyPressedB, so a B press still held when the owner changes
        /// Settings does not also raise Exit on the next Update.
        /// </summary>
        public bool Settings
        {
            get { return m_bSettings; }
            set { m_bSettings = value; PreviouslyPressedB = true; }
        }
      
        

        /// <summary>
        /// Order matters because HandleInput steps through these values with ++ and --. BUYGAME
        /// comes last so that outside trial mode the wrap at MAINMENU leaves it out.
        /// </summary>
        private enum PauseMain
        {
            OPTIONS,
            HOWTOPLAY,
            MAINMENU,
            BUYGAME
        }

        /// <summary>
        /// OVERVIEW to HUD form the navigation cycle. NONE comes last, so wrapping at HUD never
        /// lands on it.
        /// </summary>
        private enum PauseHTP
        {
            OVERVIEW,
            LABORATORY,
            BRIEFINGROOM,
            MISSION,
            HUD,
            NONE
        }

        /// <summary>
        /// Matches PauseHTP entry for entry; HandleInput turns the highlighted topic into its image
        /// through a switch.
        /// </summary>
        private enum PauseDescriptions
        {
            OVERVIEW,
            LABORATORY,
            BRIEFINGROOM,
            MISSION,
            HUD,
            NONE
        }

        /// <summary>
        /// Puts the menu back at the top of the main list for the given pad and clears every result
        /// flag. The previous-press flags and m_InputTimer keep their old values.
        /// </summary>
        public void Activate(PlayerIndex index)
        {
            Active = true;
            Exit = false;
            Index = index;
            m_PauseHowToPlay = PauseHTP.NONE;
            m_PauseDescriptions = PauseDescriptions.NONE;
            m_PauseMenu = PauseMain.OPTIONS;
            DisplayMainMenu = false;
            DisplayOptions = false;
            m_bSettings = false;
            BuyGame = false;
        }

        public void LoadContent(IServiceProvider services)
        {
            // we only want to create the ContentManager once
            if (Content == null)
                Content = new ContentManager(services, "Content");

            m_tMainBackground = Content.Load<Texture2D>(Pause_Menu_Config.background);
            m_tOverview = Content.Load<Texture2D>(Tutorial_Config.StoreTutorial1);
            m_tController = Content.Load<Texture2D>(Tutorial_Config.ShipTutorial1);
            m_tStore = Content.Load<Texture2D>(Tutorial_Config.StoreTutorial2);
            m_tMap = Content.Load<Texture2D>(Tutorial_Config.MapTutorial1);
            m_tHUD = Content.Load<Texture2D>(Tutorial_Config.ShipTutorial2);

            m_tBackButton = Content.Load<Texture2D>(Pause_Menu_Config.bBack);
            // Each texture is centred by halving its size. For example, an 800x600 background
            // lands at (240, 60). Width / 2 is integer division, so an odd size rounds down.
            m_vMainBackground = new Vector2(640 - (m_tMainBackground.Width / 2), 360 - (m_tMainBackground.Height / 2));
            m_vOverview = new Vector2(640 - (m_tOverview.Width / 2), 360 - (m_tOverview.Height / 2));
            m_vController = new Vector2(640 - (m_tController.Width / 2), 360 - (m_tController.Height / 2));
            m_vStore = new Vector2(640 - (m_tStore.Width / 2), 360 - (m_tStore.Height / 2));
            m_vMap = new Vector2(640 - (m_tMap.Width / 2), 360 - (m_tMap.Height / 2));
            m_vHUD = new Vector2(640 - (m_tHUD.Width / 2), 360 - (m_tHUD.Height / 2));

            // load the heads up display font face
            m_HudFont = Content.Load<SpriteFont>(Pause_Menu_Config.font);

            // Every row in both lists is spaced by this one measured height.
            m_Height = m_HudFont.MeasureString(m_sOptions).Y;
            
        }

        /// <summary>
        /// Records the trial flag, lowers the input timer, then handles the pad for this frame.
        /// </summary>
        public void Update(GameTime gameTime, bool trial)
        {
            Trial = trial;
            m_InputTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                
            // Clamping to exactly zero is what lets the == 0.0f checks in HandleInput pass.
            if(m_InputTimer < 0.0f)
                m_InputTimer = 0.0f;

            // Once trial mode ends, a highlighted Buy Game moves to Options, since that row is no
            // longer drawn or reachable.
            if (!trial)
            {
                if (m_PauseMenu == PauseMain.BUYGAME)
                    m_PauseMenu = PauseMain.OPTIONS;
            }
           

            HandleInput(gameTime);
        }

        /// <summary>
        /// Reads the pad once and works with that one snapshot for the whole frame.
        /// </summary>
        private void HandleInput(GameTime gameTime)
        {
            GamePadState gpState = GamePad.GetState(Index);

            if (m_PauseHowToPlay == PauseHTP.NONE)
            {
                // Fires only on the frame B goes down, so holding B raises Exit once.
                if (gpState.Buttons.B == ButtonState.Pressed && !PreviouslyPressedB)
                {
                    Exit = true;
                    m_Audio.PlaySound(audioType.UI_MENU_CANCEL);
                }

                // Confirms the highlighted entry by raising its flag, or by opening the
                // how-to-play list at Overview. The confirm sound plays whatever the entry.
                if (gpState.Buttons.A == ButtonState.Pressed && !PreviouslyPressedA)
                {
                    switch (m_PauseMenu)
                    {
                        case PauseMain.OPTIONS:
                            m_bSettings = true;
                            break;
                        case PauseMain.HOWTOPLAY:
                            m_PauseHowToPlay = PauseHTP.OVERVIEW;
                            break;
                        case PauseMain.MAINMENU:
                            DisplayMainMenu = true;
                            break;
                        case PauseMain.BUYGAME:
                            BuyGame = true;
                            break;
                        default:
                            break;
                    }

                    m_Audio.PlaySound(audioType.UI_MENU_CONFIRM);
                }

                // Recorded after the press checks so that the next frame compares against this
                // frame's state.
                PreviouslyPressedB = gpState.Buttons.B == ButtonState.Pressed ? true : false;
                PreviouslyPressedA = gpState.Buttons.A == ButtonState.Pressed ? true : false;

                // Unlike the buttons, navigation repeats while held, limited only by the timer.
                // Either stick axis past 0.5 counts as a direction, as does the d-pad.
                if (m_InputTimer == 0.0f)
                {
                    // Down or right moves one row forward, and up or left moves one row back.
                    if(gpState.ThumbSticks.Left.Y < -0.5f ||
                        gpState.ThumbSticks.Left.X > 0.5f ||
                        gpState.DPad.Right == ButtonState.Pressed ||
                        gpState.DPad.Down == ButtonState.Pressed)
                    {
                        // In trial mode the list wraps after BUYGAME; otherwise it wraps after
                        // MAINMENU. For example, outside trial, pressing down on Main Menu goes to
                        // Options.
                        if (Trial)
                        {

                            if (m_PauseMenu == PauseMain.BUYGAME)
                                m_PauseMenu = PauseMain.OPTIONS;
                            else
                                m_PauseMenu++;
                        }
                        else
                        {
                            if (m_PauseMenu == PauseMain.MAINMENU)
                                m_PauseMenu = PauseMain.OPTIONS;
                            else
                                m_PauseMenu++;

                        }

                        m_InputTimer = m_InputTimerReset;
                        m_Audio.PlaySound(audioType.UI_MENU_DOWN);
                    }
                    else if (gpState.ThumbSticks.Left.Y > 0.5f ||
                        gpState.ThumbSticks.Left.X < -0.5f ||
                        gpState.DPad.Left == ButtonState.Pressed ||
                        gpState.DPad.Up == ButtonState.Pressed)
                    {
                        // Going up from Options wraps to the last visible row: Buy Game in trial
                        // mode, Main Menu otherwise.
                        if (Trial)
                        {
                            if (m_PauseMenu == PauseMain.OPTIONS)
                                m_PauseMenu = PauseMain.BUYGAME;
                            else
                                m_PauseMenu--;
                        }
                        else
                        {
                            if (m_PauseMenu == PauseMain.OPTIONS)
                                m_PauseMenu = PauseMain.MAINMENU;
                            else
                                m_PauseMenu--;
                        }

                        m_InputTimer = m_InputTimerReset;
                        m_Audio.PlaySound(audioType.UI_MENU_UP);
                    }
                }

            }
            else
            {
                // B goes back one level. It closes an open image first, and otherwise returns to
                // the main list.
                if (gpState.Buttons.B == ButtonState.Pressed && !PreviouslyPressedB)
                {

                    if (m_PauseDescriptions != PauseDescriptions.NONE)
                        m_PauseDescriptions = PauseDescriptions.NONE;
                    else
                        m_PauseHowToPlay = PauseHTP.NONE;

                    m_Audio.PlaySound(audioType.UI_MENU_CANCEL);
                }

                if (gpState.Buttons.A == ButtonState.Pressed && !PreviouslyPressedA)
                {
                    // While an image is open A does nothing. The early return also skips recording
                    // B and skips navigation for this frame.
                    if (m_PauseDescriptions != PauseDescriptions.NONE)
                    {
                        PreviouslyPressedA = true;
                        return;
                    }

                    // Opens the image that belongs to the highlighted topic.
                    switch (m_PauseHowToPlay)
                    {
                        case PauseHTP.OVERVIEW:                            
                            m_PauseDescriptions = PauseDescriptions.OVERVIEW;
                            break;
                        case PauseHTP.LABORATORY:                            
                            m_PauseDescriptions = PauseDescriptions.LABORATORY;
                            break;
                        case PauseHTP.BRIEFINGROOM:                            
                            m_PauseDescriptions = PauseDescriptions.BRIEFINGROOM;
                            break;
                        case PauseHTP.MISSION:                            
                            m_PauseDescriptions = PauseDescriptions.MISSION;
                            break;
                        case PauseHTP.HUD:                           
                            m_PauseDescriptions = PauseDescriptions.HUD;
                            break;
                    }
                    m_Audio.PlaySound(audioType.UI_MENU_CONFIRM);
                }

                PreviouslyPressedB = gpState.Buttons.B == ButtonState.Pressed ? true : false;
                PreviouslyPressedA = gpState.Buttons.A == ButtonState.Pressed ? true : false;

                if (m_InputTimer == 0.0f)
                {
                    // While an image is open the stick and d-pad are ignored, so the highlighted
                    // topic behind the image stays where it is.
                    if(m_PauseDescriptions != PauseDescriptions.NONE)
                        return;

                    if (gpState.ThumbSticks.Left.Y < -0.5f ||
                        gpState.ThumbSticks.Left.X > 0.5f ||
                        gpState.DPad.Right == ButtonState.Pressed ||
                        gpState.DPad.Down == ButtonState.Pressed)
                    {
                        // Topics wrap from HUD back to Overview, and from Overview up to HUD.
                        if (m_PauseHowToPlay == PauseHTP.HUD)
                            m_PauseHowToPlay = PauseHTP.OVERVIEW;
                        else
                            m_PauseHowToPlay++;

                        m_InputTimer = m_InputTimerReset;
                        m_Audio.PlaySound(audioType.UI_MENU_DOWN);
                    }
                    else if (gpState.ThumbSticks.Left.Y > 0.5f ||
                        gpState.ThumbSticks.Left.X < -0.5f ||
                        gpState.DPad.Left == ButtonState.Pressed ||
                        gpState.DPad.Up == ButtonState.Pressed)
                    {
                        if (m_PauseHowToPlay == PauseHTP.OVERVIEW)
                            m_PauseHowToPlay = PauseHTP.HUD;
                        else
                            m_PauseHowToPlay--;

                        m_InputTimer = m_InputTimerReset;
                        m_Audio.PlaySound(audioType.UI_MENU_UP);
                    }
                }
            }

        }

        /// <summary>
        /// Draws from the current menu state without changing it. Its SpriteBatch calls need the
        /// caller to have begun the batch.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            float fMin;
            Vector2 vText;
            // The first row sits 60 pixels below the top of the background.
            int iTextHeight = 60;
            
            if(m_PauseHowToPlay == PauseHTP.NONE)
            {
                spriteBatch.Draw(m_tMainBackground, m_vMainBackground, Color.White);
                

                // Each label is centred at x = 640 minus half its width and stacked m_Height
                // apart. For example, with a background top of 60 and m_Height of 30, the rows
                // fall at y 120, 150, 180 and 210.
                fMin = m_HudFont.MeasureString(m_sOptions).X;
                vText = new Vector2(m_vCenter.X - fMin / 2.0f, m_vMainBackground.Y + iTextHeight);

                
                // The highlighted row is drawn in red and the others in white.
                if (m_PauseMenu == PauseMain.OPTIONS)
                    spriteBatch.DrawString(m_HudFont, m_sOptions, vText, Color.Red);
                else
                    spriteBatch.DrawString(m_HudFont, m_sOptions, vText, Color.White);

                
                fMin = m_HudFont.MeasureString(m_sHowToPlay).X;
                vText = new Vector2(m_vCenter.X - fMin / 2.0f, m_vMainBackground.Y + iTextHeight + m_Height);

                
                
                if (m_PauseMenu == PauseMain.HOWTOPLAY)
                    spriteBatch.DrawString(m_HudFont, m_sHowToPlay, vText, Color.Red);
                else
                    spriteBatch.DrawString(m_HudFont, m_sHowToPlay, vText, Color.White);


                fMin = m_HudFont.MeasureString(m_sMainMenu).X;
                vText = new Vector2(m_vCenter.X - fMin / 2.0f, m_vMainBackground.Y + iTextHeight + m_Height * 2);

                
                if (m_PauseMenu == PauseMain.MAINMENU)
                    spriteBatch.DrawString(m_HudFont, m_sMainMenu, vText, Color.Red);
                else
                    spriteBatch.DrawString(m_HudFont, m_sMainMenu, vText, Color.White);

                // The Buy Game position is always worked out, but the row is drawn only in trial
                // mode.
                fMin = m_HudFont.MeasureString(m_sBuyGame).X;
                vText = new Vector2(m_vCenter.X - fMin / 2.0f, m_vMainBackground.Y + iTextHeight + m_Height * 3);

                if (Trial)
                {
                    if (m_PauseMenu == PauseMain.BUYGAME)
                        spriteBatch.DrawString(m_HudFont, m_sBuyGame, vText, Color.Red);
                    else
                        spriteBatch.DrawString(m_HudFont, m_sBuyGame, vText, Color.White);
                }
            }
            else
            {
                // The topic list uses the same layout as the main list, with five rows.
                if(m_PauseDescriptions == PauseDescriptions.NONE)
                {
                    spriteBatch.Draw(m_tMainBackground, m_vMainBackground, Color.White);
                    

                    fMin = m_HudFont.MeasureString(m_sOverview).X;
                    vText = new Vector2(m_vCenter.X - fMin / 2.0f, m_vMainBackground.Y + iTextHeight);

                    
                    if(m_PauseHowToPlay == PauseHTP.OVERVIEW)
                        spriteBatch.DrawString(m_HudFont, m_sOverview, vText, Color.Red);
                    else
                        spriteBatch.DrawString(m_HudFont, m_sOverview, vText, Color.White);

                    fMin = m_HudFont.MeasureString(m_sLaboratory).X;
                    vText = new Vector2(m_vCenter.X - fMin / 2.0f, m_vMainBackground.Y + iTextHeight + m_Height);
                    

                    if(m_PauseHowToPlay == PauseHTP.LABORATORY)
                        spriteBatch.DrawString(m_HudFont, m_sLaboratory, vText, Color.Red);
                    else
                        spriteBatch.DrawString(m_HudFont, m_sLaboratory, vText, Color.White);

                    fMin = m_HudFont.MeasureString(m_sBriefingRoom).X;
                    vText = new Vector2(m_vCenter.X - fMin / 2.0f, m_vMainBackground.Y + iTextHeight + m_Height * 2);


                    if(m_PauseHowToPlay == PauseHTP.BRIEFINGROOM)
                        spriteBatch.DrawString(m_HudFont, m_sBriefingRoom, vText, Color.Red);
                    else
                        spriteBatch.DrawString(m_HudFont, m_sBriefingRoom, vText, Color.White);

                    fMin = m_HudFont.MeasureString(m_sMission).X;
                    vText = new Vector2(m_vCenter.X - fMin / 2.0f, m_vMainBackground.Y + iTextHeight + m_Height * 3);

                    
                    if(m_PauseHowToPlay == PauseHTP.MISSION)
                        spriteBatch.DrawString(m_HudFont, m_sMission, vText, Color.Red);
                    else
                        spriteBatch.DrawString(m_HudFont, m_sMission, vText, Color.White);

                    fMin = m_HudFont.MeasureString(m_sHUD).X;
                    vText = new Vector2(m_vCenter.X - fMin / 2.0f, m_vMainBackground.Y + iTextHeight + m_Height * 4);

                    
                    if(m_PauseHowToPlay == PauseHTP.HUD)
                        spriteBatch.DrawString(m_HudFont, m_sHUD, vText, Color.Red);
                    else
                        spriteBatch.DrawString(m_HudFont, m_sHUD, vText, Color.White);
                }
                else
                {
                    // The image is drawn alone, with the back button placed at an offset from its
                    // top-left corner. Laboratory shows m_tStore, Briefing Room shows m_tMap, and
                    // Mission shows m_tController.
                    switch(m_PauseDescriptions)
                    {
                        case PauseDescriptions.OVERVIEW:

                            spriteBatch.Draw(m_tOverview, m_vOverview, Color.White);
                            spriteBatch.Draw(m_tBackButton, m_vOverview + Pause_Menu_Config.OverviewBack, Color.White);
                            break;
                        case PauseDescriptions.LABORATORY: 
                            spriteBatch.Draw(m_tStore, m_vStore, Color.White);
                            spriteBatch.Draw(m_tBackButton, m_vStore + Pause_Menu_Config.StoreBack, Color.White);
                            break;
                        case PauseDescriptions.BRIEFINGROOM:
                            spriteBatch.Draw(m_tMap, m_vMap, Color.White);
                            spriteBatch.Draw(m_tBackButton, m_vMap + Pause_Menu_Config.MapBack, Color.White);
                            break;
                        case PauseDescriptions.MISSION:
                            spriteBatch.Draw(m_tController, m_vController, Color.White);
                            spriteBatch.Draw(m_tBackButton, m_vController + Pause_Menu_Config.ControllerBack, Color.White);
                            break;
                        case PauseDescriptions.HUD:
                            spriteBatch.Draw(m_tHUD, m_vHUD, Color.White);
                            spriteBatch.Draw(m_tBackButton, m_vHUD + Pause_Menu_Config.HUDBack, Color.White);
                            break;
                    }
                }
            }

        }
    }
}
