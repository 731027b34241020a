/*
 * Runs the game as a screen state machine on the XNA Game loop: screen is the screen being shown
 * and nextScreen the one requested by input or logic. When they differ, Update picks an asset
 * group with SetLoadingStatus, lets Draw show a loading icon for one frame, reloads that group
 * through LoadContent, applies setup keyed on the pair, and makes nextScreen current. HandleInput
 * turns gamepad presses into flags such as OptionSelected, PressedA and PressedX, which Update and
 * Draw read in the same frame; Draw clears OptionSelected at the end. Banked cash, ship upgrades
 * and refinery state are copied between the store, map, level and summary objects at each
 * transition.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using EasyStorage;


namespace PaperCraft
{
    ////<summary>
    //////This is the main type for your game
    ////</summary>
    public class PlatformerGame : Game
    {
        /// <summary>
        /// Cooldown in seconds between repeated main-menu moves, and between colour or ready
        /// changes on one pad. At 60 updates a second, a held stick moves the highlight roughly
        /// once every 16 frames, because the timer has to count down to exactly zero before the
        /// next move.
        /// </summary>
        private const float m_InputTimerReset = 0.25f;
        private const int TargetFrameRate = 60;
        /// <summary>
        /// Refreshed from Guide.IsTrialMode in the constructor, in OnActivated, on the first Start
        /// press on the main menu and, while still true, during menu updates and transitions. It
        /// adds the TRIAL entry to main-menu navigation and is passed to the store, pause and
        /// tutorial objects.
        /// </summary>
        private bool TrialMode;                                 //Determines whether or not the game is being played in trial mode

        private GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        Effect m_testEffect;

        /// <summary>
        /// Shared roster of joined players. Entry 0 in PlayerList is the lead player: its pad
        /// drives the single-pad menus, and its cargo, fuel, booster and health are what the map
        /// and refinery screens use.
        /// </summary>
        Players m_Players;

        SpriteFont hudFont, hudFontBold, mapFont;

        #region Other Hud Images
        Texture2D backTile;
        Texture2D logo;
        Texture2D mainmenubg;
        Texture2D Cover;
        Texture2D StartGameHi;
        Texture2D HighScoresHi;
        Texture2D OptionsHi;
        Texture2D CreditsHi;
        Texture2D QuitHi;
        Texture2D UnlockHi;
        Texture2D UnlockLo;
        Texture2D m_tReady;
        Texture2D m_tPurchaseWarning;
        /// <summary>
        /// Pad whose signed-in profile BuyGame uses, and whose B button dismisses the purchase
        /// warning. It is set by the first Start press on the title prompt, or to the pad that
        /// opened the pause menu when a purchase is asked for from there.
        /// </summary>
        PlayerIndex PurchaseIndex;
        Texture2D playerLost;
        Texture2D playerWon;
        /// <summary>
        /// True once some pad has pressed Start on the title prompt. While it is false, the main
        /// menu shows the press-start message and polls all four pads. It drops back to false when
        /// the last joined player backs out or disconnects.
        /// </summary>
        bool presskey;

        Texture2D shipBackground;

        Texture2D m_tDiedOverlay, m_tDiedRetry, m_tDiedQuit;
        Texture2D blackOverlay, refineryApproach, baseApproach;
        Texture2D m_tLoading;
        #endregion

        //Tac Triangle and level's direction
        TacTriangle tacTriangle;
        float m_fLevelDirection;                  //stores the direction in which the level will travel
        /// <summary>
        /// Filled by SetMapSettings from the current and selected refinery positions just before
        /// the map route is rebuilt for a run.
        /// </summary>
        Vector2 m_PlayerStart;                    //the starting point of the player
        Vector2 m_PlayerEnd;                      //the ending point of the player
        Vector2 m_vCenter;                        //the center of the screen

        /// <summary>
        /// Top-left position that centres the purchase warning image on (640, 360). While
        /// PurchaseWarning is true, Draw shows the warning over every screen until B is pressed on
        /// PurchaseIndex's pad.
        /// </summary>
        Vector2 m_vPurchaseWarning;
        bool PurchaseWarning;

        //variables for screen transition
        MenuSelected OldMenu;
        /// <summary>
        /// DrawMainMenuHud sets CurrentMenu to match the highlighted entry, and each Draw copies it
        /// into OldMenu before drawing starts.
        /// </summary>
        MenuSelected CurrentMenu;
        /// <summary>
        /// screen is the state that Update, HandleInput and Draw act on; nextScreen is the
        /// requested state. Setting nextScreen never changes the view by itself: Update performs
        /// the switch, which may take an extra frame when assets must be loaded.
        /// </summary>
        ScreenOptions screen;
        ScreenOptions nextScreen;
        /// <summary>
        /// Asset group that the next LoadContent loads. SetLoadingStatus chooses it from the pair
        /// of screens.
        /// </summary>
        LoadingScreens loadingScreen;

        MainMenuOptions m_MainMenu;
        /// <summary>
        /// Loading handshake: loadScreen asks for a reload, Draw sets drawLoadingScreen once it has
        /// drawn the loading icon, and only then does Update call LoadContent, so the icon is on
        /// screen during the blocking load. loadGetDevice and drawGetDevice run the same two-step
        /// wait for the save-device prompt.
        /// </summary>
        bool loadScreen;
        bool drawLoadingScreen;
        bool drawGetDevice;
        bool loadGetDevice;
        /// <summary>
        /// Top-left position that centres the loading icon on (640, 360).
        /// </summary>
        Vector2 m_vLoading;

        static readonly TimeSpan WarningTime = TimeSpan.FromSeconds(30);

        //variables for storing memory between menus
        float m_nCargo;
        /// <summary>
        /// m_nCargo above holds the banked cash kept between runs; it is a float and is truncated
        /// to int whenever it is copied into a store item's Cash. m_nRefineryLevel is the Energy of
        /// the last destination read by SetMapSettings.
        /// </summary>
        int m_nRefineryLevel;
        List<Bonuses> PlayerBonuses = new List<Bonuses>();

        //Tutorial Variables
        bool m_bTutorialMap;
        /// <summary>
        /// Each flag turns true when the matching tutorial's Draw reports it has been dismissed.
        /// Until then, that screen only feeds OptionSelected to the tutorial and skips its own
        /// update logic.
        /// </summary>
        bool m_bTutorialShip;
        bool m_bTutorialStore;

        //Each game object class declared here
        Level level;
        /// <summary>
        /// When the game returns to the main menu, level, m_Enemy, m_EndEncounter and tacTriangle
        /// are rebuilt, while the store, refineries, map and end screen are reset in place.
        /// </summary>
        Map m_Map;
        Refinery m_Refineries;                    //stores all of the refinery objects and their information
        gameAudio m_Audio;
        Store m_Store;
        MasterEnemy m_Enemy;
        Tutorials m_Tutorial;
        EndEncounter m_EndEncounter;
        Credits m_Credits;
        Options m_Options;
        HighScores m_HighScores;
        Pause m_Pause;
        EndGame m_EndGame;

        /// <summary>
        /// Set to the selected refinery when the map fade value reaches 1. The boss phase then
        /// spawns structures from its Energy.
        /// </summary>
        Refinery.Location m_Location = new Refinery.Location();               //stores the location of the current refinery   

        //Input timer variables
        float m_InputTimer;                                 //local timer to keep player from selecting to fast
        //Press start variables
        bool PreviouslySelected;                                //determine if the player already selected for menu change
        /// <summary>
        /// OptionSelected is a one-frame selection flag: HandleInput sets it on a fresh A or Start
        /// press, Update and the tutorial Draw read it, and Draw clears it at the end of every
        /// frame. PreviouslySelected records the last press, so a held button selects only once.
        /// </summary>
        bool OptionSelected;                                    //end result of the press start
        /// <summary>
        /// PressedA and PressedX latch the retry and return-to-base choices on the death screen.
        /// The Previously* flags hold last frame's button state for edge detection, and they are
        /// set to true on screen changes so a button already held on arrival is ignored until it is
        /// released.
        /// </summary>
        bool PressedX;
        bool PreviouslyPressedX;
        bool PressedA;
        bool PreviouslyPressedA;
        bool PreviouslyPressedB;
        bool PreviouslyPressedStart;
        /// <summary>
        /// Previous A state per pad on the ship-select screen, indexed by PlayerIndex. All entries
        /// start true, so an A still held from the main menu does not instantly ready the lead
        /// player.
        /// </summary>
        bool[] m_lPreviouslyPressedA = { true, true, true, true };

        //Color Select
        float[] m_ColorTimers = new float[4];
        /// <summary>
        /// Colours currently owned on the ship-select screen. SetColor only hands out
        /// AvailableColors entries that are absent from this list, so it never gives two players
        /// the same entry.
        /// </summary>
        List<Color> SelectedColors = new List<Color>();
        /// <summary>
        /// Ready flags kept parallel to m_Players.PlayerList: m_Ready[i] belongs to PlayerList[i],
        /// so every addition or removal must be mirrored in both lists.
        /// </summary>
        List<bool> m_Ready = new List<bool>();

        //Saved to disc
        bool LoadDevice;
        /// <summary>
        /// LoadDevice makes the save-device prompt happen once, on the first Start press.
        /// LoadRefineriesOnce stops refinery assets from reloading on each GAME load within one
        /// game; it is cleared on return to the main menu.
        /// </summary>
        bool LoadRefineriesOnce;
        IAsyncSaveDevice saveDevice;
        /// <summary>
        /// While this is true, Update retries m_HighScores.LoadScores every frame and Draw keeps
        /// the loading icon up. GetDevice sets it, and it clears when LoadScores returns false.
        /// </summary>
        bool LoadScores;
        
        //TitleSafeArea
        Rectangle titleSafeArea;
        /// <summary>
        /// titleSafeArea above is read at the end of LoadContent and used by DrawGameHud;
        /// m_rTitleSafeArea is read at the start of LoadContent and handed to the store.
        /// </summary>
        Rectangle m_rTitleSafeArea = new Rectangle();


        /// <summary>
        /// Builds every long-lived object once and leaves the first LoadContent to load the MENUS
        /// group for the logo screen. Order matters: the audio wrapper comes first because most
        /// other objects take it, and tacTriangle must exist before Players, which receives it by
        /// reference.
        /// </summary>
        public PlatformerGame()
            : base()
        {
            //Graphics
            graphics = new GraphicsDeviceManager(this);

            //preferred back buffer values
            graphics.PreferredBackBufferWidth = ScreenDimensions.BackBufferWidth;
            graphics.PreferredBackBufferHeight = ScreenDimensions.BackBufferHeight;

            //Screen transition variables
            m_MainMenu = MainMenuOptions.START;
            // The game starts on the logo with loadScreen already set, so the LoadContent call the
            // framework makes at startup loads the menu assets.
            screen = ScreenOptions.LOGO;
            loadingScreen = LoadingScreens.MENUS;
            loadScreen = true;
            LoadDevice = true;

            presskey = false;

            // These previous-press flags start true, so a button held during startup is not read
            // as a new press.
            PreviouslyPressedX = true;
            PressedX = false;
            PreviouslyPressedA = true;
            PressedA = false;
            PreviouslyPressedStart = true;

            drawLoadingScreen = false;
            drawGetDevice = false;
            loadGetDevice = false;

            PurchaseWarning = false;
            PurchaseIndex = PlayerIndex.One;

            m_bTutorialMap = false;
            m_bTutorialShip = false;
            m_bTutorialStore = false;


            //Resources Explorer
            Content.RootDirectory = "Content";

            //Audio
            m_Audio = new gameAudio(Content);



            //memory variables
            m_Store = new Store(m_Audio);

            tacTriangle = new TacTriangle();
            m_Players = new Players(ref tacTriangle);

            //Main game objects
            level = new Level(ref m_Audio, ref m_Players);
            m_Enemy = new MasterEnemy();
            m_Tutorial = new Tutorials();
            m_Refineries = new Refinery(m_Audio);
            m_Map = new Map(2);

            m_EndEncounter = new EndEncounter(m_Audio);

            //Menu Objects
            m_Credits = new Credits(m_Audio, m_Players);
            m_Options = new Options(m_Audio, m_Players);
            m_HighScores = new HighScores(m_Audio, m_Players);
            m_Pause = new Pause(m_Audio);
            m_EndGame = new EndGame(m_Audio, m_Players);

            //Input Timer
            m_nCargo = 0.0f;
            m_InputTimer = 0.0f;

            m_Ready.Clear();

            //Startgame variables
            OptionSelected = false;
            PreviouslySelected = false;
            m_PlayerEnd = new Vector2();
            m_PlayerStart = new Vector2();

            // 166666 ticks of 100 ns each is about 16.67 ms, which is one frame at 60 updates per
            // second.
            TargetElapsedTime = TimeSpan.FromTicks(166666);          //Framerate is 60 frames per second

            //Check if in trial mode
            Guide.SimulateTrialMode = false;
            TrialMode = Guide.IsTrialMode;
        }
        /// <summary>
        /// Reloads one asset group per screen change. XNA calls it once at startup, and Update
        /// calls it again when a transition needs assets from a different group. It returns at once
        /// unless loadScreen is set.
        /// </summary>
        protected override void LoadContent()
        {
            // Load all of your content.
            if (!loadScreen)
                return;
            // Everything loaded through Content is unloaded first. Because of that, each group
            // reloads the shared fonts, overlays and UI sounds below, and assets left over from
            // the previous group are disposed.
            Content.Unload();

            m_Tutorial.LoadContent(Services, TrialMode);

            //Clear out any leftover sounds
            m_Audio.StopMusic();
            m_Audio.Clear();

            //Store the title safe area
            m_rTitleSafeArea = GraphicsDevice.Viewport.TitleSafeArea;
            // Centre of the title safe area: for example, a safe area at (64, 36) sized 1152x648
            // gives (640, 360).
            float x = m_rTitleSafeArea.X;
            float y = m_rTitleSafeArea.Y;
            float width = m_rTitleSafeArea.Width;
            float height = m_rTitleSafeArea.Height;
            m_vCenter = new Vector2(x + width / 2, y + height / 2);

            // Cleared before the group loads, so Update's next check sees the request as served.
            // SetLoadingStatus sets it again on the next transition that needs a different group.
            loadScreen = false;

            //Create a new SpriteBatch, which can be used to draw textures
            spriteBatch = new SpriteBatch(GraphicsDevice);

            //Load fonts
            hudFont = Content.Load<SpriteFont>("Fonts/Hud");
            hudFontBold = Content.Load<SpriteFont>("Fonts/HudBold");
            mapFont = Content.Load<SpriteFont>("Fonts/MapHud");

            //Loading icon
            m_tLoading = Content.Load<Texture2D>("Dialog/loadingGuy");
            // Centres the loading icon on (640, 360): for example, a 200x100 image is drawn at
            // (540, 310).
            m_vLoading = new Vector2(640 - m_tLoading.Width / 2, 360 - m_tLoading.Height / 2);

            m_tPurchaseWarning = Content.Load<Texture2D>("Dialog/PurchaseWarning");
            m_vPurchaseWarning = new Vector2(640 - m_tPurchaseWarning.Width / 2, 360 - m_tPurchaseWarning.Height / 2);
            
            //Load basic sound variables
            m_Audio.LoadUISounds();

            blackOverlay = Content.Load<Texture2D>("Overlays/BlackDot");

            // Only the chosen group's assets exist after this switch, because everything else was
            // unloaded above.
            switch (loadingScreen)
            {
                case LoadingScreens.MENUS:
                    #region Load Menus
                    logo = Content.Load<Texture2D>("Backgrounds/Logo/realLogo");
                    backTile = Content.Load<Texture2D>("Backgrounds/Logo/backTile");
                    mainmenubg = Content.Load<Texture2D>(Main_Menu_Config.title);
                    Cover = Content.Load<Texture2D>("Backgrounds/MainMenu/Cover");
                    StartGameHi = Content.Load<Texture2D>("Backgrounds/MainMenu/StartGameHi");
                    HighScoresHi = Content.Load<Texture2D>("Backgrounds/MainMenu/HighScoresHi");
                    OptionsHi = Content.Load<Texture2D>("Backgrounds/MainMenu/OptionsHi");
                    CreditsHi = Content.Load<Texture2D>("Backgrounds/MainMenu/CreditsHi");
                    QuitHi = Content.Load<Texture2D>("Backgrounds/MainMenu/QuitHi");
                    UnlockHi = Content.Load<Texture2D>("Backgrounds/MainMenu/UnlockHi");
                    UnlockLo = Content.Load<Texture2D>("Backgrounds/MainMenu/UnlockLo");
                    m_tReady = Content.Load<Texture2D>("Overlays/check");
                    shipBackground = Content.Load<Texture2D>("Backgrounds/Ship/NewShip");
                    playerLost = Content.Load<Texture2D>("Backgrounds/EndGame/failure");
                    playerWon = Content.Load<Texture2D>("Backgrounds/EndGame/success");

                    m_testEffect = Content.Load<Effect>("Effects/RotMask");

                    // The triangle is loaded but left disabled, so it stays off until a player
                    // asks for it during play.
                    tacTriangle.LoadContent(Services);
                    tacTriangle.Disable();                                                          //For Tutorial Screen
                    m_Credits.LoadContent(Services);
                    m_Options.LoadContent(Services);
                    m_HighScores.LoadContent(Services);

                    //music and sound for this area of the game

                    m_Audio.LoadTitleMusic();
                    m_Audio.LoadCreditsMusic();
                    m_Audio.LoadPlayerSkillSounds();
                    m_Audio.PlayMusic(audioType.BG_TITLE);
                    #endregion
                    break;
                case LoadingScreens.GAME:
                    #region Load Game
                    // Refinery assets load only on the first GAME load of a game; the BASE group
                    // loads them by itself.
                    if (!LoadRefineriesOnce)
                    {
                        m_Refineries.LoadContent(Services);
                        LoadRefineriesOnce = true;
                    }
                    level.LoadContent(Services);
                    level.Cloud.LoadContent(Services);
                    m_Map.LoadContent(Services);
                    m_EndEncounter.LoadContent(Services);
                    m_Pause.LoadContent(Services);

                    foreach (Player player in m_Players.PlayerList)
                        player.LoadContent(Services);

                    //music and sound for this area of the game

                    m_Audio.LoadGameMusic();
                    m_Audio.LoadPlayerSounds();
                    m_Audio.LoadPlayerSkillSounds();
                    m_Audio.LoadEnemyBowlerSounds();
                    m_Audio.LoadEnemyArcSounds();
                    m_Audio.LoadEnemyHulkSounds();
                    m_Audio.LoadEnemyBattleShipSounds();
                    m_Audio.LoadOtherLevelSounds();
                    m_Audio.LoadRefinerySounds();

                    baseApproach = Content.Load<Texture2D>("Dialog/ApproachingBase");
                    refineryApproach = Content.Load<Texture2D>("Dialog/ApproachingRefinery");

                    m_tDiedOverlay = Content.Load<Texture2D>(OnDeath_Config.MainImage);
                    m_tDiedRetry = Content.Load<Texture2D>(OnDeath_Config.RetryLevel);
                    m_tDiedQuit = Content.Load<Texture2D>(OnDeath_Config.ReturnToBase);

                    tacTriangle.LoadContent(Services);
                    tacTriangle.Disable();                                                              //For Tutorial Screen

                    // A fresh Level is built only on the way into GAME. Entering ENDENCOUNTER or
                    // TACTRIANGLE from another group reloads the assets but keeps the existing
                    // level object.
                    if (nextScreen == ScreenOptions.GAME)
                        LoadNextLevel();

                    m_Audio.PlayMusic(audioType.BG_LEVEL);
                    #endregion
                    break;
                case LoadingScreens.BASE:
                    #region Load Base
                    // The BASE group serves both the store and the map screens.
                    m_Audio.LoadBaseMusic();
                    m_Store.LoadContent(Services, m_rTitleSafeArea);
                    m_Refineries.LoadContent(Services);
                    m_Pause.LoadContent(Services);
                    m_Audio.PlayMusic(audioType.BG_BASE);

                    #endregion 
                    break;
                case LoadingScreens.ENDGAME:
                    #region Load End Game
                    m_EndGame.LoadContent(Services);
                    m_HighScores.LoadContent(Services);
                    m_Audio.LoadTitleMusic();
                    m_Audio.PlayMusic(audioType.BG_TITLE);
                    m_Audio.LoadEnemyBowlerSounds();
                    m_Audio.LoadEnemyHulkSounds();
                    m_Audio.LoadEnemyBattleShipSounds();
                    m_Audio.LoadOtherLevelSounds();
                    m_Audio.LoadRefinerySounds();
                    m_Audio.LoadPlayerSkillSounds();
                    #endregion
                    break;
                default:
                    break;
            }

            // Captured after loading, for the death and approach overlays drawn by DrawGameHud.
            titleSafeArea = GraphicsDevice.Viewport.TitleSafeArea;
        }        
        /// <summary>
        /// Runs when the window regains focus, for example after a Guide overlay closes. Gamer tags
        /// are refreshed in case a player signed in or out. If the trial state changed, such as
        /// after a purchase, the highlight returns to START, because the TRIAL entry can only be
        /// reached in trial mode.
        /// </summary>
        protected override void OnActivated(Object sender, EventArgs args)
        {
            base.OnActivated(sender, args);

            CheckGamerTag();

            bool Trial = TrialMode;
            TrialMode = Guide.IsTrialMode;
            if (Trial != TrialMode)
                m_MainMenu = MainMenuOptions.START;
        }

        /// <summary>
        /// Opens the Marketplace for the profile on PurchaseIndex's pad, with three possible
        /// outcomes. With no signed-in profile on that pad, the purchase warning appears. A profile
        /// that is not on Live or lacks the purchase privilege only gets the cancel sound.
        /// Otherwise the Marketplace opens and the confirm sound plays.
        /// </summary>
        private void BuyGame()
        {
            if(Gamer.SignedInGamers[PurchaseIndex] != null)
            {
                if (Gamer.SignedInGamers[PurchaseIndex].IsSignedInToLive &&
                    Gamer.SignedInGamers[PurchaseIndex].Privileges.AllowPurchaseContent)
                {
                    Guide.ShowMarketplace(PurchaseIndex);
                    m_Audio.PlaySound(audioType.UI_MENU_CONFIRM);
                }
                else
                {
                    m_Audio.PlaySound(audioType.UI_MENU_CANCEL);
                }
            }
            else
            {
                PurchaseWarning = true;
                m_Audio.PlaySound(audioType.UI_MENU_CANCEL);
            }
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // base.Update runs first, so game components such as the save device and gamer
            // services keep updating even when the rest of this method returns early.
            base.Update(gameTime);

            // Without focus nothing else runs, so the game stands still while a Guide overlay is
            // open.
            if (!IsActive)
                return;

            #region Purchase Warning
            // While the warning is up, B on the purchasing pad closes it. PreviouslyPressedB is
            // set so the main menu does not also read that B as removing the player.
            if (PurchaseWarning)
            {
                if (GamePad.GetState(PurchaseIndex).Buttons.B == ButtonState.Pressed)
                {
                    PurchaseWarning = false;
                    PreviouslyPressedB = true;
                }
            }
            #endregion

            // Returning to the main menu from gameplay or an end screen starts a fresh game:
            // banked cash, refineries, store and players are reset, and the level objects are
            // rebuilt. This runs ahead of the loading handshake below.
            if (nextScreen == ScreenOptions.MAIN_MENU)
            {
                if (screen == ScreenOptions.GAME || screen == ScreenOptions.MAP || screen == ScreenOptions.STORE ||
                    screen == ScreenOptions.ENDENCOUNTER || screen == ScreenOptions.ENDGAME)
                {
                    m_MainMenu = MainMenuOptions.START;
                    loadingScreen = LoadingScreens.MENUS;
                    presskey = false;

                    PreviouslyPressedX = true;
                    PressedX = false;
                    PreviouslyPressedA = true;
                    PressedA = false;
                    PreviouslyPressedStart = true;

                    // Cleared so that the next GAME load reloads the refinery assets.
                    LoadRefineriesOnce = false;
                    m_nCargo = 0.0f;

                    m_Store.Reset();
                    // A new TacTriangle is created and passed by reference into the player roster
                    // and the new Level, matching the wiring in the constructor.
                    tacTriangle = new TacTriangle();
                    m_Players.Reset(ref tacTriangle);
                    level = new Level(ref m_Audio, ref m_Players);
                    m_Enemy = new MasterEnemy();
                    m_Refineries.Reset();
                    m_EndEncounter = new EndEncounter(m_Audio);
                    m_Options.SetIndex = true;
                    m_EndGame.Reset();

                    m_Map.NewGame();
                    m_nCargo = 0.0f;
                    m_InputTimer = 0.0f;

                    SelectedColors.Clear();

                    //Startgame variables
                    OptionSelected = false;
                    PreviouslySelected = false;
                    m_PlayerEnd = new Vector2();
                    m_PlayerStart = new Vector2();
                }
            }

            // Save-device handshake: once Draw has shown the loading icon for a frame, GetDevice
            // runs, and because it returns false the wait ends. Until then, Update stops here so
            // nothing else runs while the prompt is pending.
            if (loadGetDevice && drawGetDevice)
            {
                loadGetDevice = GetDevice();
                drawGetDevice = false;
                LoadDevice = false;
            }
            else if(loadGetDevice)
            {
                return;
            }

            // LoadScores stays true, and the loading icon stays up, until m_HighScores.LoadScores
            // returns false.
            if (LoadScores)
            {
                LoadScores = m_HighScores.LoadScores();
            }

            // A screen change happens in three steps: choose the asset group, load it (after one
            // frame of loading icon if a load is needed), then run the setup keyed on the screen
            // being left and the one entered. Pairs that share a group, such as MAIN_MENU to
            // CREDITS, switch on the same frame.
            if (nextScreen != screen)
            {
                SetLoadingStatus();

                // Trial status is polled on transitions only while the game is still in trial, and
                // the result is also pushed to the store.
                if (TrialMode)
                {
                    TrialMode = Guide.IsTrialMode;
                    m_Store.TrialMode = TrialMode;
                }

                // If loadScreen is set but Draw has not yet drawn the loading icon, Update returns
                // and waits one frame; the next Update performs the blocking load.
                if (loadScreen && drawLoadingScreen)
                {
                    LoadContent();
                    drawLoadingScreen = false;
                }
                else if (loadScreen)
                    return;

                // This switch is on the screen being left; each case checks nextScreen for the
                // destination.
                switch (screen)
                {
                    case ScreenOptions.MAIN_MENU:

                        #region Main -> Credits
                        // Clearing the target screen's Exit flag stops a leftover exit from
                        // sending the player straight back to the main menu.
                        if (nextScreen == ScreenOptions.CREDITS)
                            m_Credits.Exit = false;
                        #endregion
                        #region Main -> Options
                        if (nextScreen == ScreenOptions.SETTINGS)
                            m_Options.Exit = false;
                        #endregion
                        #region Main -> HighScores
                        if (nextScreen == ScreenOptions.HIGHSCORES)
                            m_HighScores.Exit = false;
                        #endregion
                        #region Main -> New Game
                        if (nextScreen == ScreenOptions.NEW_GAME)
                        {
                            // All pads' previous-A flags are set, so the A or Start used to pick
                            // START does not ready or add anyone on arrival.
                            for (int i = 0; i < m_lPreviouslyPressedA.Length; i++)
                                m_lPreviouslyPressedA[i] = true;
                            PreviouslyPressedStart = true;

                            CheckGamerTag();
                        }
                        #endregion
                        break;
                    case ScreenOptions.NEW_GAME:

                        #region NewGame -> Main Menu
                        if (nextScreen == ScreenOptions.MAIN_MENU)
                        {
                            PreviouslyPressedB = true;
                            m_MainMenu = MainMenuOptions.START;
                        }
                        #endregion
                        #region NewGameMenu -> Game
                        else if (nextScreen == ScreenOptions.GAME)
                        {
                            // Starting a run seeds the store from each player's ship stats, and
                            // every item gets the same shared banked cash. m_PlayerItemsBackup
                            // receives separate objects made by CopyOf, so later edits to
                            // m_PlayerItems do not change it.
                            OptionSelected = false;
                            PreviouslySelected = true;
                            #region Prep Store
                            m_Store.m_PlayerItems.Clear();
                            for (int i = 0; i < m_Players.PlayerList.Count; i++)
                            {
                                Player player = m_Players.PlayerList[i];
                                StoreValues item = new StoreValues(i);
                                item.Fuel_Tank = player.FuelLimit;
                                item.Booster_Jet = player.BoosterJet;
                                item.Cargo_Bay = player.CargoLimit;
                                item.Reactor_Core = player.Reactor;
                                item.Tactical_Computer = player.TacticalComputer;
                                item.Powerup_Magnet = player.PowerMagnet;
                                item.Beam_Cannon = player.BeamCannon;
                                item.Crazy_88 = player.Crazy88;
                                item.MOAB = player.MOAB;
                                item.Tech_Points = player.TechPoints;
                                item.Cash = (int)m_nCargo;
                                item.color = player.ShipColor;
                                item.Index = player.Index;
                                item.Timer = 0.0f;
                                m_Store.OldShipPointCost = m_Store.ShipPointCost;
                                m_Store.OldTechPointCost = m_Store.TechPointCost;
                                m_Store.m_PlayerItems.Add(item);
                            }
                            m_Store.UpdatePlayerItems();
                            m_Store.m_PlayerItemsBackup.Clear();
                            foreach (StoreValues item in m_Store.m_PlayerItems)
                            {
                                m_Store.m_PlayerItemsBackup.Add(CopyOf(item));
                            }
                            #endregion

                            // The first run follows a fixed route: both points share X 399 and
                            // differ by 80 in Y. Refinery location 0 is marked as the destination
                            // below.
                            m_Map.UpdateCoordinates(new Vector2(399.0f, 425.0f),
                                                    new Vector2(399.0f, 345.0f));
                            m_Map.Reset();
                            m_fLevelDirection = m_Map.Angle;
                            level.Phase.TotalDistance = m_Map.TotalDistance;
                            level.Direction = m_fLevelDirection;
                            level.Cloud.MapVelocity = m_Map.PlayerVelocity;
                            level.Cloud.MapDirection = m_Map.PlayerDirection;
                            level.StartNewLevel();

                            m_Map.RefineryLevel = 0;

                            // Marking location 0 as selected makes it the destination that the
                            // end-of-encounter logic pays out.
                            m_Refineries.m_lLocations[0].SelectedLocation = true;
                        }
                        #endregion

                        break;
                    case ScreenOptions.MAP:

                        if (nextScreen == ScreenOptions.GAME)
                        {
                            // m_nRefineryLevel still holds the previous destination's Energy here,
                            // because SetMapSettings runs on the next line. Energy zero is the
                            // value that elsewhere banks cargo, so in that case the store items
                            // are resynced from the players first.
                            if (m_nRefineryLevel == 0)
                                UpdateStoreValues();
                            // Route setup: start and end come from the current and selected
                            // refineries, the lead player's BoosterJet sets map and level speed,
                            // and the map's angle, distance and velocity go into the level before
                            // StartNewLevel. LoadContent already built a fresh Level during this
                            // transition, so these values land on the new object.
                            SetMapSettings();
                            m_Map.PlayerBoosterSpeed = m_Players.PlayerList[0].BoosterJet;
                            m_Map.UpdateCoordinates(m_PlayerStart, m_PlayerEnd);
                            m_Map.Reset();
                            m_fLevelDirection = m_Map.Angle;
                            level.Phase.TotalDistance = m_Map.TotalDistance;
                            level.Phase.PlayerBoosterSpeed = m_Players.PlayerList[0].BoosterJet;
                            level.Direction = m_fLevelDirection;
                            level.Cloud.MapVelocity = m_Map.PlayerVelocity;
                            level.Cloud.MapDirection = m_Map.PlayerDirection;
                            level.StartNewLevel();

                            m_Map.RefineryLevel = m_nRefineryLevel;
                        }
                        break;

                    case ScreenOptions.ENDENCOUNTER:
                        #region End Encounter -> Map (or Store)
                        if (nextScreen == ScreenOptions.MAP || nextScreen == ScreenOptions.STORE)
                        {
                            // On arrival at the store or map, this run's damage and kill counts
                            // are added to the totals and the game is saved before refinery
                            // payouts are applied.
                            PreviouslyPressedStart = true;
                            m_Map.BossBattle = false;

                            //Maintain player kill counts
                            foreach (Player player in m_Players.PlayerList)
                            {
                                player.TotalDamageDealt += player.DamageDealt;
                                player.TotalEnemiesKilled += player.EnemiesKilled;
                                player.TotalDamageTaken += player.DamageTaken;
                            }
                            m_HighScores.SaveGame();

                            foreach (Refinery.Location location in m_Refineries.m_lLocations)
                            {
                                if (location.SelectedLocation)
                                {
                                    // Cargo cap example: with CargoLimit 100, CargoPenalty 0.5,
                                    // Cargo 30 and Gribnacks 40, the sum 70 exceeds 50, so Cargo
                                    // becomes 50. With Gribnacks 10, Cargo becomes 40 instead.
                                    if (m_Players.PlayerList[0].Cargo + location.Gribnacks > m_Players.PlayerList[0].CargoLimit * level.DeathSequence.CargoPenalty)
                                        m_Players.PlayerList[0].Cargo = (int)Math.Round(m_Players.PlayerList[0].CargoLimit * level.DeathSequence.CargoPenalty);
                                    else
                                        m_Players.PlayerList[0].Cargo += (int)location.Gribnacks;
                                    // The location is emptied, its TimeRemaining is reset to
                                    // EnemyCaptureTime and it becomes the current location. Fuel
                                    // for the route's total distance is charged to the lead
                                    // player.
                                    location.Gribnacks = 0;
                                    location.TimeRemaining = Refinery_Config.EnemyCaptureTime;
                                    location.CurrentLocation = true;
                                    m_Players.PlayerList[0].UseFuel(m_Map.TotalDistance);
                                    // A first visit to a location with nonzero Energy gives every
                                    // player one tech point. MissionTechPoints counts them for the
                                    // lead player's refinery screen.
                                    if (!location.Visited && location.Energy != 0)
                                    {
                                        location.Visited = true;
                                        foreach (Player player in m_Players.PlayerList)
                                            player.TechPoints += 1;
                                        m_Players.PlayerList[0].MissionTechPoints += 1;     //for screen
                                    }
                                    // Energy 0 marks the location where cargo is banked: carried
                                    // cargo moves into m_nCargo, mission tech points clear, the
                                    // lead ship refuels and the store items are resynced.
                                    if (location.Energy == 0)
                                    {
                                        m_nCargo += m_Players.PlayerList[0].Cargo;              //basecargo
                                        m_Players.PlayerList[0].Cargo = 0;
                                        m_Players.PlayerList[0].MissionTechPoints = 0;

                                        m_Players.PlayerList[0].ReFuel();

                                        UpdateStoreValues();
                                    }
                                }
                                else
                                    location.CurrentLocation = false;
                            }

                            // Refinery values are refreshed using the map's elapsed time, and the
                            // amount returned is stored on m_Enemy.GribnacksStolen.
                            m_Enemy.GribnacksStolen = UpdateRefineryValues(m_Map.TimeElapsed);

                            // Only on the way to the store are dead players restored to their
                            // starting slots, the death sequence's CargoPenalty reset to 1 and its
                            // button counts cleared.
                            if (nextScreen == ScreenOptions.STORE)
                            {
                                //Reset Dead Players
                                for (int i = 0; i < m_Players.PlayerList.Count; i++)
                                {
                                    if(!m_Players.PlayerList[i].IsAlive)
                                        m_Players.PlayerList[i].Reset(staticMembers.GetStartingPosition(i));
                                }
                                level.DeathSequence.CargoPenalty = 1;
                                level.DeathSequence.ResetButtonCounts();
                            }
                        }
                        #endregion
                        #region End Encounter -> End Game
                        // The lead player's ship colour is passed to the end screen.
                        if (nextScreen == ScreenOptions.ENDGAME)
                        {
                            m_EndGame.BeamColor = m_Players.PlayerList[0].ShipColor;
                        }
                        #endregion
                        break;


                    case ScreenOptions.GAME:
                        #region Game -> Store
                        // Quitting to base from the death screen: carried cargo is lost, the lead
                        // ship refuels, the penalty clears and dead players respawn. Every
                        // Energy-0 location becomes selected, and no location stays current.
                        if (nextScreen == ScreenOptions.STORE)
                        {
                            PreviouslyPressedStart = true;
                            m_Map.BossBattle = false;

                            m_Players.PlayerList[0].Cargo = 0;
                            m_Players.PlayerList[0].ReFuel();
                            level.DeathSequence.CargoPenalty = 1;
                            level.DeathSequence.ResetButtonCounts();

                            for (int i = 0; i < m_Players.PlayerList.Count; i++)
                            {
                                if (!m_Players.PlayerList[i].IsAlive)
                                    m_Players.PlayerList[i].Reset(staticMembers.GetStartingPosition(i));
                            }

                            m_Refineries.ResetSelection();
                            foreach (Refinery.Location location in m_Refineries.m_lLocations)
                            {
                                location.CurrentLocation = false;
                                if (location.Energy == 0)
                                    location.SelectedLocation = true;
                                else
                                    location.SelectedLocation = false;
                            }
                            m_Enemy.GribnacksStolen = UpdateRefineryValues(m_Map.TimeElapsed);
                            UpdateStoreValues();
                        }
                        #endregion

                        #region Game -> End Encounter
                        // Runs the end-of-level steps again and hands the cargo penalty,
                        // refineries, map and players to the encounter summary.
                        if (nextScreen == ScreenOptions.ENDENCOUNTER)
                        {
                            m_EndEncounter.EndEncounterScreen = EndEncounterScreens.BASE;
                            level.EndOfLevel();
                            m_EndEncounter.LevelOver(level.DeathSequence.CargoPenalty, m_Refineries, m_Map, m_Players.PlayerList);
                        }
                        #endregion
                        break;


                    case ScreenOptions.STORE:
                        #region Store -> Map *World Check*
                        if (nextScreen == ScreenOptions.MAP)
                        {
                            PreviouslyPressedStart = true;

                            // Purchases flow back from the store. Every player takes reactor,
                            // computer, magnet, weapons and tech points; only the lead player
                            // takes cash, fuel tank, booster and cargo bay.
                            for (int i = 0; i < m_Players.PlayerList.Count; i++)
                            {
                                Player player = m_Players.PlayerList[i];
                                StoreValues item = m_Store.m_PlayerItems[i];
                                player.Reactor = item.Reactor_Core;
                                player.TacticalComputer = item.Tactical_Computer;
                                player.PowerMagnet = item.Powerup_Magnet;
                                // Magnet strength comes from the parallel PowerUpMagnetStrength
                                // array, at the index whose PowerUpMagnetLevel equals the bought
                                // level. If no entry matches, the strength is left unchanged.
                                for (int j = 0; j < Store_Config.PowerUpMagnetLevel.Length; j++)
                                {
                                    if (item.Powerup_Magnet == Store_Config.PowerUpMagnetLevel[j])
                                    {
                                        player.PowerMagnetStrength = Store_Config.PowerUpMagnetStrength[j];
                                        break;
                                    }
                                }
                                player.BeamCannon = item.Beam_Cannon;
                                player.Crazy88 = item.Crazy_88;
                                player.MOAB = item.MOAB;
                                player.TechPoints = item.Tech_Points;

                                if (i == 0)
                                {
                                    m_nCargo = item.Cash;
                                    player.FuelLimit = item.Fuel_Tank;
                                    player.ReFuel();
                                    player.BoosterJet = item.Booster_Jet;
                                    player.CargoLimit = item.Cargo_Bay;

                                    //Refinery Store
                                    m_Refineries.PlayerBoosterJet = (int)player.BoosterJet;
                                    // The refinery screen mirrors the lead player's state:
                                    // TotalCargo adds carried cargo to banked cash, and the enemy
                                    // timer is truncated to an int.
                                    m_Refineries.PlayerCargo = player.Cargo;
                                    m_Refineries.TotalCargo = (int)(player.Cargo + m_nCargo);
                                    m_Refineries.CurrentTechPoints = player.MissionTechPoints;                                      //for screen
                                    m_Refineries.NextUpgradeCost = m_Store.ShipPointCost;
                                    m_Refineries.PlayerCargoLimit = player.CargoLimit;
                                    m_Refineries.CargoPenalty = level.DeathSequence.CargoPenalty;
                                    m_Refineries.PlayerFuel = player.FuelLimit;
                                    m_Refineries.PlayerHealthPercentage = player.Health/player.MaxHealth;
                                    m_Refineries.EnemyCountdown = (int)m_Enemy.Timer;
                                    m_Refineries.SetPlayerVectors();
                                }
                            }

                            m_Refineries.UpdateScreen();
                            
                        }
                        #endregion
                        #region Store -> End Game
                        else if (nextScreen == ScreenOptions.ENDGAME)
                        {
                            m_EndGame.BeamColor = m_Players.PlayerList[0].ShipColor;
                        }
                        #endregion

                        break;

                    case ScreenOptions.TACTRIANGLE:
                        // Leaving the triangle editor for play disables the triangle, so the GAME
                        // update does not send players straight back to the editor.
                        if (nextScreen == ScreenOptions.GAME)
                            tacTriangle.Disable();
                        break;

                    default:
                        break;
                }

                // The new screen becomes current only after loading and setup, so HandleInput and
                // the screen update below already act on it in this frame.
                screen = nextScreen;
            }

            // Input runs before the screen logic, so the flags it sets are read in the same frame.
            HandleInput(gameTime);

            switch (screen)
            {
                case ScreenOptions.LOGO:
                case ScreenOptions.MAIN_MENU:
                    #region Main Menu
                    if (TrialMode)
                        TrialMode = Guide.IsTrialMode;
                    // OptionSelected acts on the highlighted entry: EXIT unloads content and
                    // quits, TRIAL tries to buy, and the other entries set nextScreen, which the
                    // next Update turns into a transition. Settings also takes the lead player's
                    // pad index.
                    if (OptionSelected)
                    {
                        if (m_MainMenu == MainMenuOptions.START)
                        {
                            m_Audio.PlaySound(audioType.UI_MENU_START);
                            nextScreen = ScreenOptions.NEW_GAME;
                            OptionSelected = false;
                        }
                        if (m_MainMenu == MainMenuOptions.CREDITS)
                        {
                            m_Audio.PlaySound(audioType.UI_MENU_START);
                            nextScreen = ScreenOptions.CREDITS;
                            OptionSelected = false;
                        }
                        if (m_MainMenu == MainMenuOptions.SETTINGS)
                        {
                            m_Audio.PlaySound(audioType.UI_MENU_START);
                            nextScreen = ScreenOptions.SETTINGS;
                            OptionSelected = false;
                            m_Options.Index = m_Players.PlayerList[0].Index;
                        }
                        if (m_MainMenu == MainMenuOptions.HIGH_SCORES)
                        {
                            m_Audio.PlaySound(audioType.UI_MENU_START);
                            nextScreen = ScreenOptions.HIGHSCORES;
                            OptionSelected = false;
                        }
                        if (m_MainMenu == MainMenuOptions.EXIT)
                        {
                            m_Audio.PlaySound(audioType.UI_MENU_START);
                            Content.Unload();
                            this.Exit();
                        }

                        if (m_MainMenu == MainMenuOptions.TRIAL)
                        {
                            m_Audio.PlaySound(audioType.UI_MENU_START);
                            BuyGame();
                            OptionSelected = false;
                        }
                    }
                    #endregion
                    break;
                case ScreenOptions.NEW_GAME:
                    #region New Game
                    // OptionSelected is raised here only when every joined player is ready and
                    // someone presses Start. Each player is then registered with the triangle
                    // using their reactor, momentum and turret count, and their starting stats are
                    // read back from it.
                    if (OptionSelected)
                    {
                        m_Audio.PlaySound(audioType.UI_MENU_START);
                        nextScreen = ScreenOptions.GAME;
                        foreach (Player player in m_Players.PlayerList)
                        {
                            tacTriangle.TrackPlayer(player.Index, player.GamerTag, player.ShipColor);
                            tacTriangle.SetPlayerTacAttributes(player.Index, player.Reactor, player.Momentum, player.Turrets.Count);
                            player.SetInitialTacStats(tacTriangle.GetTacAttributesForPlayer(player.Index));
                        }
                        // Clearing drawLoadingScreen forces a fresh loading-icon frame before the
                        // GAME assets load.
                        drawLoadingScreen = false;
                    }
                    #endregion
                    break;
                case ScreenOptions.ENDGAME:
                    #region End Game
                    // The high-score list updates only once the end screen shows it. B then
                    // returns to the main menu, which also triggers the new-game reset at the top
                    // of Update.
                    m_EndGame.Update(gameTime);
                    if (m_EndGame.DisplayScores)
                        m_HighScores.Update(gameTime);
                    if (OptionSelected)
                    {
                        nextScreen = ScreenOptions.MAIN_MENU;
                        m_HighScores.Exit = false;
                    }
                    #endregion
                    break;
                case ScreenOptions.STORE:
                    #region Store
                    // When the enemy timer runs out on the store screen, the game ends. Banked
                    // cash at or above BigBoomDevicePrice is a win and adds 2,000,000 to each
                    // player's score; less is a loss. Either way the game is saved.
                    if (m_Enemy.Timer <= 0.0f)
                    {
                        nextScreen = ScreenOptions.ENDGAME;
                        if (m_nCargo < Store_Config.BigBoomDevicePrice)
                            m_EndGame.PlayerWon = false;
                        else
                        {
                            m_EndGame.PlayerWon = true;
                            foreach (Player player in m_Players.PlayerList)
                                player.Score += 2000000;
                        }
                        m_HighScores.SaveGame();
                    }

                    // While paused, only the pause menu or its settings page updates, and break
                    // skips the store itself. The settings page uses the pad that opened the
                    // pause, and closing it returns to the pause menu.
                    if (m_Pause.Active)
                    {
                        if (m_Pause.Settings)
                        {
                            m_Options.Index = m_Pause.Index;
                            m_Options.Update(gameTime);
                            if (m_Options.Exit)
                            {
                                m_Pause.Settings = false;
                                m_Options.Exit = false;
                                m_Audio.PlaySound(audioType.UI_MENU_START);
                            }
                        }
                        else
                            m_Pause.Update(gameTime, TrialMode);

                        if (m_Pause.DisplayMainMenu)
                        {
                            m_Pause.Active = false;
                            nextScreen = ScreenOptions.MAIN_MENU;
                        }
                        else if (m_Pause.Exit)
                        {
                            m_Pause.Active = false;
                            m_Pause.Exit = false;
                            m_Store.PressedButtons();
                        }

                        // A buy request from the pause menu uses the pausing pad as the purchase
                        // profile.
                        if (m_Pause.BuyGame)
                        {
                            PurchaseIndex = m_Pause.Index;
                            BuyGame();
                            m_Pause.BuyGame = false;
                        }
                        break;
                    }

                    // The store does not update until Draw has seen its tutorial dismissed.
                    if (!m_bTutorialStore)
                        break;

                    // GoToMap leads to the map. WinGame ends the game as a win with the same
                    // 2,000,000 bonus as a timeout win, followed by a save.
                    m_Store.Update(m_bTutorialStore, gameTime, TrialMode);
                    if (m_Store.GoToMap)
                    {
                        m_Audio.PlaySound(audioType.UI_MENU_START);
                        m_Store.GoToMap = false;
                        nextScreen = ScreenOptions.MAP;
                    }
                    else if (m_Store.WinGame)
                    {
                        m_Audio.PlaySound(audioType.UI_MENU_START);
                        nextScreen = ScreenOptions.ENDGAME;
                        m_EndGame.PlayerWon = true;
                        m_EndGame.BeamColor = m_Players.PlayerList[0].ShipColor;
                        foreach (Player player in m_Players.PlayerList)
                            player.Score += 2000000;
                        m_HighScores.SaveGame();
                    }
                    #endregion
                    break;
                case ScreenOptions.MAP:
                    #region Map
                    // Same timeout rule as on the store screen: banked cash decides between a win
                    // and a loss.
                    if (m_Enemy.Timer <= 0.0f)
                    {
                        nextScreen = ScreenOptions.ENDGAME;
                        if (m_nCargo < Store_Config.BigBoomDevicePrice)
                            m_EndGame.PlayerWon = false;
                        else
                        {
                            m_EndGame.PlayerWon = true;
                            foreach (Player player in m_Players.PlayerList)
                                player.Score += 2000000;
                        }
                        m_HighScores.SaveGame();
                    }

                    if (m_Pause.Active)
                    {
                        if (m_Pause.Settings)
                        {
                            m_Options.Index = m_Pause.Index;
                            m_Options.Update(gameTime);
                            if (m_Options.Exit)
                            {
                                m_Pause.Settings = false;
                                m_Options.Exit = false;
                                m_Audio.PlaySound(audioType.UI_MENU_START);
                            }
                        }
                        else
                            m_Pause.Update(gameTime, TrialMode);

                        if (m_Pause.DisplayMainMenu)
                        {
                            m_Pause.Active = false;
                            nextScreen = ScreenOptions.MAIN_MENU;
                        }
                        else if (m_Pause.Exit)
                        {
                            m_Pause.Active = false;
                            m_Pause.Exit = false;
                        }

                        if (m_Pause.BuyGame)
                        {
                            PurchaseIndex = m_Pause.Index;
                            BuyGame();
                            m_Pause.BuyGame = false;
                        }
                        break;
                    }

                    // The map waits for its tutorial, then updates with the lead pad; GoToStore or
                    // StartMission picks the next screen.
                    if (!m_bTutorialMap)
                        break;

                    m_Refineries.Update(m_bTutorialMap, gameTime, m_Players.PlayerList[0].Index);
                    if (m_Refineries.GoToStore)
                    {
                        m_Audio.PlaySound(audioType.UI_MENU_START);
                        m_Refineries.GoToStore = false;
                        nextScreen = ScreenOptions.STORE;
                    }
                    else if (m_Refineries.StartMission)
                    {
                        m_Audio.PlaySound(audioType.UI_MENU_START);
                        nextScreen = ScreenOptions.GAME;
                        m_Refineries.StartMission = false;
                    }
                    #endregion
                    break;
                case ScreenOptions.TACTRIANGLE:
                    #region Tac Triangle Edit
                    // The pause menu in the editor has no settings page; otherwise it behaves like
                    // the other pause handlers.
                    if (m_Pause.Active)
                    {
                        m_Pause.Update(gameTime, TrialMode);
                        if (m_Pause.DisplayMainMenu)
                        {
                            m_Pause.Active = false;
                            nextScreen = ScreenOptions.MAIN_MENU;
                        }
                        else if (m_Pause.Exit)
                        {
                            m_Pause.Active = false;
                            m_Pause.Exit = false;
                        }

                        if (m_Pause.BuyGame)
                        {
                            PurchaseIndex = m_Pause.Index;
                            BuyGame();
                            m_Pause.BuyGame = false;
                        }
                        break;
                    }

                    // Each player's full-size thumbstick input steers their point on the triangle.
                    // Once HandleInput has disabled the triangle because nobody is editing, play
                    // resumes.
                    float fTacElapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
                    if (tacTriangle.Enabled)
                    {
                        foreach (Player player in m_Players.PlayerList)
                            tacTriangle.UpdateTacInputForPlayer(player.Index, player.TacThumbstickInput, fTacElapsed, false);
                    }
                    else
                        nextScreen = ScreenOptions.GAME;
                    #endregion
                    break;
                case ScreenOptions.CREDITS:
                    #region Credits
                    m_Credits.Update(gameTime);
                    if (m_Credits.Exit)
                    {
                        m_Audio.PlaySound(audioType.UI_MENU_START);
                        nextScreen = ScreenOptions.MAIN_MENU;
                        // PreviouslyPressedB is set here and on the settings and high-score exits,
                        // so the B that closed the screen is not read by the main menu as removing
                        // the lead player.
                        PreviouslyPressedB = true;
                    }
                    #endregion
                    break;
                case ScreenOptions.SETTINGS:
                    #region Settings
                    m_Options.Update(gameTime);
                    if (m_Options.Exit)
                    {
                        m_Audio.PlaySound(audioType.UI_MENU_START);
                        nextScreen = ScreenOptions.MAIN_MENU;
                        PreviouslyPressedB = true;
                        m_Options.Exit = false;
                    }
                    #endregion
                    break;
                case ScreenOptions.HIGHSCORES:
                    #region High Scores
                    m_HighScores.Update(gameTime);
                    if (m_HighScores.Exit)
                    {
                        m_Audio.PlaySound(audioType.UI_MENU_START);
                        nextScreen = ScreenOptions.MAIN_MENU;
                        PreviouslyPressedB = true;
                    }
                    #endregion
                    break;
                case ScreenOptions.GAME:
                    #region Game
                    // Play is held until Draw has seen the ship tutorial dismissed.
                    if (!m_bTutorialShip)
                        break;

                    // While paused, each joined player's pad has its vibration stopped every
                    // frame. Resuming lowers BombCooldown by one for the player who paused.
                    if (m_Pause.Active)
                    {
                        if (m_Pause.Settings)
                        {
                            m_Options.Index = m_Pause.Index;
                            m_Options.Update(gameTime);
                            if (m_Options.Exit)
                            {
                                m_Pause.Settings = false;
                                m_Options.Exit = false;
                                m_Audio.PlaySound(audioType.UI_MENU_START);
                            }
                        }
                        else
                            m_Pause.Update(gameTime, TrialMode);

                        if (m_Pause.BuyGame)
                        {
                            PurchaseIndex = m_Pause.Index;
                            BuyGame();
                            m_Pause.BuyGame = false;
                        }

                        if (m_Pause.DisplayMainMenu)
                        {
                            m_Pause.Active = false;
                            nextScreen = ScreenOptions.MAIN_MENU;
                        }
                        else if (m_Pause.Exit)
                        {
                            m_Pause.Active = false;
                            m_Pause.Exit = false;
                            foreach (Player player in m_Players.PlayerList)
                            {
                                if (player.Index == m_Pause.Index)
                                    player.BombCooldown--;
                            }
                        }

                        foreach (Player player in m_Players.PlayerList)
                            GamePad.SetVibration(player.Index, 0.0f, 0.0f);
                        break;
                    }

                    // If any player asks for the triangle, it is enabled and the game switches to
                    // the editor, with vibration stopped first.
                    foreach (Player player in m_Players.PlayerList)
                        if (player.bWantsToUseTacTriangle && !tacTriangle.Enabled)
                            tacTriangle.Enable();
                    if (tacTriangle.Enabled)
                    {
                        foreach (Player player in m_Players.PlayerList)
                            GamePad.SetVibration(player.Index, 0.0f, 0.0f);
                        nextScreen = ScreenOptions.TACTRIANGLE;
                        break;
                    }

                    // The level updates before the death checks, using the map's fade and the
                    // distance travelled.
                    level.Update(gameTime, m_Map.FadeOut, m_Map.DistanceTraveled);

                    // With everyone dead, the death screen waits on the lead pad: A (PressedA)
                    // retries through ResetLevel, and X (PressedX) returns to the store. Both
                    // latches are cleared once used.
                    if (level.AllPlayersAreDead)
                    {
                        foreach (Player player in m_Players.PlayerList)
                            GamePad.SetVibration(player.Index, 0.0f, 0.0f);

                        if (PressedA)
                        {
                            ResetLevel();
                            PressedA = false;
                            PressedX = false;
                        }
                        else if (PressedX)
                        {
                            nextScreen = ScreenOptions.STORE;
                            PressedA = false;
                            PressedX = false;
                        }
                        break;
                    }

                    // Players using the mini triangle steer it with MiniTacThumbstickInput. Each
                    // player's attributes are then recomputed from reactor, momentum and turret
                    // count and applied as destination values.
                    float fElapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
                    foreach (Player player in m_Players.PlayerList)
                    {
                        if (player.UseTac)
                            tacTriangle.UpdateTacInputForPlayer(player.Index, player.MiniTacThumbstickInput, fElapsed, true);
                        tacTriangle.SetPlayerTacAttributes(player.Index, player.Reactor, player.Momentum, player.Turrets.Count);
                        player.SetDestinationAttributes(tacTriangle.GetTacAttributesForPlayer(player.Index));
                    }

                    // The map advances using the count of active enemies plus queued enemies.
                    m_Map.Update(gameTime, level.Phase.Enemies.Count + level.Phase.EnemyQueue.Count);

                    // When FadingOut is 0 or 1, spawning stops; at 1 the selected refinery is kept
                    // in m_Location for the boss phase. Any other value lets spawning continue.
                    if (m_Map.FadingOut == 0 || m_Map.FadingOut == 1)
                    {
                        level.Phase.StopSpawning = true;
                        if (m_Map.FadingOut == 1)
                        {
                            foreach (Refinery.Location location in m_Refineries.m_lLocations)
                            {
                                if (location.SelectedLocation)
                                {
                                    m_Location = location;
                                    break;
                                }
                            }
                        }
                    }
                    else
                        level.Phase.StopSpawning = false;

                    m_Enemy.Update(gameTime);

                    if (level.Phase.m_bEndOfLevel)
                        level.EndOfBossBattle();

                    // Reaching the end of the map switches the music, stops vibration and moves to
                    // the encounter summary on its BASE page.
                    if (m_Map.EndOfLevel)
                    {
                        PreviouslyPressedA = true;
                        m_Audio.StopMusic();
                        m_Audio.PlayMusic(audioType.BG_ENDENCOUNTER);
                        nextScreen = ScreenOptions.ENDENCOUNTER;
                        m_EndEncounter.EndEncounterScreen = EndEncounterScreens.BASE;
                        level.EndOfLevel();
                        foreach (Player player in m_Players.PlayerList)
                            GamePad.SetVibration(player.Index, 0.0f, 0.0f);
                    }
                    else if (m_Map.BossBattle)
                    {
                        // Boss phase: structures are spawned from the destination's Energy plus
                        // the refinery BoostLevel. Once none remain, the map starts its
                        // transition, and the IsTransitioning check keeps it from starting twice.
                        level.FaceUp();
                        level.Phase.SpawnRefineryObjects(m_Location.Energy + m_Refineries.BoostLevel, 0, Vector2.Zero, m_Map.ID, m_Map.Phase);
                        if (level.Phase.StructureCount == 0 && !m_Map.IsTransitioning)
                            m_Map.Transition();
                    }
                    #endregion
                    break;
                case ScreenOptions.ENDENCOUNTER:
                    #region End Encounter
                    // When the summary finishes, the selected destination decides where to go:
                    // Energy 0 leads to the store with its values refreshed, and any other Energy
                    // leads to the map. If no location is selected, nextScreen stays unchanged.
                    if (m_EndEncounter.Finished)
                    {
                        m_Map.totalPlayerCash = m_Refineries.TotalCargo;
                        foreach (Refinery.Location location in m_Refineries.m_lLocations)
                        {
                            if (location.SelectedLocation)
                            {
                                if (location.Energy == 0)
                                {
                                    nextScreen = ScreenOptions.STORE;
                                    m_Store.UpdateValues = true;
                                    break;
                                }
                                nextScreen = ScreenOptions.MAP;
                                break;
                            }
                        }
                    }
                    else
                        m_EndEncounter.Update(gameTime);
                    #endregion
                    break;
                default:
                        break;
            }
        }

        /// <summary>
        /// Rewrites each player's store item from their current ship stats, using the shared banked
        /// cash as Cash, and fully heals and recharges every ship. The current costs then become
        /// the old costs, and the backup list is rebuilt from copies. m_PlayerItems is indexed by
        /// player position, so it needs one item per player, as created when a run starts.
        /// </summary>
        private void UpdateStoreValues()
        {
            for (int i = 0; i < m_Players.PlayerList.Count; i++)
            {
                Player player = m_Players.PlayerList[i];
                StoreValues item = m_Store.m_PlayerItems[i];
                item.Fuel_Tank = player.FuelLimit;
                item.Booster_Jet = player.BoosterJet;
                item.Cargo_Bay = player.CargoLimit;
                item.Reactor_Core = player.Reactor;
                item.Tactical_Computer = player.TacticalComputer;
                item.Powerup_Magnet = player.PowerMagnet;
                item.Beam_Cannon = player.BeamCannon;
                item.Crazy_88 = player.Crazy88;
                item.MOAB = player.MOAB;
                item.Tech_Points = player.TechPoints;
                // Cash is the banked total truncated to int, and the map's displayed cash is set
                // from it.
                item.Cash = (int)m_nCargo;
                m_Map.totalPlayerCash = item.Cash;
                item.color = player.ShipColor;
                item.Index = player.Index;
                item.Timer = 0.0f;
                player.Health = player.MaxHealth;
                player.Shield = player.MaxShield;
            }
            m_Store.OldTechPointCost = m_Store.TechPointCost;
            m_Store.OldShipPointCost = m_Store.ShipPointCost;
            m_Store.m_PlayerItemsBackup.Clear();
            foreach (StoreValues item in m_Store.m_PlayerItems)
            {
                m_Store.m_PlayerItemsBackup.Add(CopyOf(item));
            }
        }

        /// <summary>
        /// Creates a new StoreValues with the same stats, cash, colour and index as val and Timer
        /// reset to zero, so the backup list never shares objects with the working list.
        /// </summary>
        private StoreValues CopyOf(StoreValues val)
        {
            StoreValues copy = new StoreValues((int)val.Index);
            copy.Fuel_Tank = val.Fuel_Tank;
            copy.Booster_Jet = val.Booster_Jet;
            copy.Cargo_Bay = val.Cargo_Bay;
            copy.Reactor_Core = val.Reactor_Core;
            copy.Tactical_Computer = val.Tactical_Computer;
            copy.Powerup_Magnet = val.Powerup_Magnet;
            copy.Beam_Cannon = val.Beam_Cannon;
            copy.Crazy_88 = val.Crazy_88;
            copy.MOAB = val.MOAB;
            copy.Tech_Points = val.Tech_Points;
            copy.Cash = val.Cash;
            copy.color = val.color;
            copy.Index = val.Index;
            copy.Timer = 0.0f;
            return copy;
        }

        /// <summary>
        /// Maps the screen being left and the one requested to an asset group: MENUS (main menu,
        /// new game, settings, credits), GAME (play, triangle editor, quick map, encounter
        /// summary), BASE (store, map) and ENDGAME. A load is requested only when the screens fall
        /// in different groups. For example, MAP to GAME sets GAME, while STORE to MAP sets
        /// nothing. Unlisted screens such as HIGHSCORES never request a load.
        /// </summary>
        private void SetLoadingStatus()
        {
            switch (screen)
            {
                // Leaving the end screen, every listed destination requests a load, including
                // other menu screens.
                case ScreenOptions.ENDGAME:
                    switch (nextScreen)
                    {
                        case ScreenOptions.MAIN_MENU:
                        case ScreenOptions.NEW_GAME:
                        case ScreenOptions.CONTINUE_GAME:
                        case ScreenOptions.SETTINGS:
                        case ScreenOptions.CREDITS:
                            loadingScreen = LoadingScreens.MENUS;
                            loadScreen = true;
                            break;
                        case ScreenOptions.GAME:
                        case ScreenOptions.TACTRIANGLE:
                        case ScreenOptions.QUICKMAP:
                        case ScreenOptions.ENDENCOUNTER:
                            loadingScreen = LoadingScreens.GAME;
                            loadScreen = true;
                            break;
                        case ScreenOptions.STORE:
                        case ScreenOptions.MAP:
                            loadingScreen = LoadingScreens.BASE;
                            loadScreen = true;
                            break;
                        default:
                            break;
                    }
                    break;
                case ScreenOptions.LOGO:
                case ScreenOptions.MAIN_MENU:
                case ScreenOptions.NEW_GAME:
                case ScreenOptions.CONTINUE_GAME:
                case ScreenOptions.SETTINGS:
                case ScreenOptions.CREDITS:
                    switch (nextScreen)
                    {
                        case ScreenOptions.GAME:
                        case ScreenOptions.TACTRIANGLE:
                        case ScreenOptions.QUICKMAP:
                        case ScreenOptions.ENDENCOUNTER:
                            loadingScreen = LoadingScreens.GAME;
                            loadScreen = true;
                            break;
                        case ScreenOptions.STORE:
                        case ScreenOptions.MAP:
                            loadingScreen = LoadingScreens.BASE;
                            loadScreen = true;
                            break;
                        default:
                            break;
                    }
                    break;
                case ScreenOptions.GAME:
                case ScreenOptions.TACTRIANGLE:
                case ScreenOptions.QUICKMAP:
                case ScreenOptions.ENDENCOUNTER:
                    switch (nextScreen)
                    {
                        case ScreenOptions.ENDGAME:
                            loadingScreen = LoadingScreens.ENDGAME;
                            loadScreen = true;
                            break;
                        case ScreenOptions.MAIN_MENU:
                        case ScreenOptions.NEW_GAME:
                        case ScreenOptions.CONTINUE_GAME:
                        case ScreenOptions.SETTINGS:
                        case ScreenOptions.CREDITS:
                            loadingScreen = LoadingScreens.MENUS;
                            loadScreen = true;
                            break;
                        case ScreenOptions.STORE:
                        case ScreenOptions.MAP:
                            loadingScreen = LoadingScreens.BASE;
                            loadScreen = true;
                            break;
                        default:
                            break;
                    }
                    break;
                case ScreenOptions.STORE:
                case ScreenOptions.MAP:
                    switch (nextScreen)
                    {
                        case ScreenOptions.ENDGAME:
                            loadingScreen = LoadingScreens.ENDGAME;
                            loadScreen = true;
                            break;
                        case ScreenOptions.MAIN_MENU:
                        case ScreenOptions.NEW_GAME:
                        case ScreenOptions.CONTINUE_GAME:
                        case ScreenOptions.SETTINGS:
                        case ScreenOptions.CREDITS:
                            loadingScreen = LoadingScreens.MENUS;
                            loadScreen = true;
                            break;
                        case ScreenOptions.GAME:
                        case ScreenOptions.TACTRIANGLE:
                        case ScreenOptions.QUICKMAP:
                        case ScreenOptions.ENDENCOUNTER:
                            loadingScreen = LoadingScreens.GAME;
                            loadScreen = true;
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Reads the gamepads for the current screen and turns fresh presses into flags or
        /// nextScreen requests; the screen logic itself runs in Update. Most screens listen only to
        /// the lead player's pad and use the Previously* fields for edge detection.
        /// </summary>
        private void HandleInput(GameTime gameTime)
        {
            switch (screen)
            {
                case ScreenOptions.LOGO:
                    #region Logo
                    // On the logo, Start or A on any of the four pads skips to the main menu. A
                    // Start press also sets PreviouslySelected, so the same press does not join a
                    // player.
                    for (int i = 0; i < 4; i++)
                    {
                        GamePadState Padstate = GamePad.GetState((PlayerIndex)i);
                        if (Padstate.Buttons.Start == ButtonState.Pressed || Padstate.Buttons.A == ButtonState.Pressed)
                        {
                            screen = ScreenOptions.MAIN_MENU;
                            nextScreen = ScreenOptions.MAIN_MENU;
                            if (Padstate.Buttons.Start == ButtonState.Pressed)
                                PreviouslySelected = true;
                        }
                    }
                    #endregion
                    break;
                case ScreenOptions.MAIN_MENU:
                    #region Main Menu
                    // Once someone has pressed Start, only the lead player's pad drives the menu.
                    if (presskey)
                    {
                        GamePadState Padstate;

                        Padstate = GamePad.GetState(m_Players.GetPlayer(0).Index);

                        // A disconnected lead pad removes that player; if nobody is left, the
                        // title prompt returns.
                        if (!Padstate.IsConnected)
                        {
                            m_Players.RemovePlayer(m_Players.GetPlayer(0).Index);
                            if (m_Players.Count() == 0)
                                presskey = false;
                            return;
                        }

                        GamePadThumbSticks Stick = Padstate.ThumbSticks;

                        // Moves happen only when the cooldown is exactly zero. Down moves to the
                        // next enum value and wraps from the last entry (TRIAL in trial mode, EXIT
                        // otherwise) back to START; up does the reverse.
                        if (m_InputTimer == 0.0f)
                        {
                            if (Stick.Left.Y < -0.5f || Padstate.DPad.Down == ButtonState.Pressed)
                            {
                                if (TrialMode)
                                {
                                    if (m_MainMenu == MainMenuOptions.TRIAL)
                                        m_MainMenu = MainMenuOptions.START;
                                    else
                                        m_MainMenu++;
                                }
                                else
                                {
                                    if (m_MainMenu == MainMenuOptions.EXIT)
                                        m_MainMenu = MainMenuOptions.START;
                                    else
                                        m_MainMenu++;
                                }
                                m_InputTimer = m_InputTimerReset;

                                m_Audio.PlaySound(audioType.UI_MENU_DOWN);
                            }
                            else if (Stick.Left.Y > 0.5f || Padstate.DPad.Up == ButtonState.Pressed)
                            {
                                if (TrialMode)
                                {
                                    if (m_MainMenu == MainMenuOptions.START)
                                        m_MainMenu = MainMenuOptions.TRIAL;
                                    else
                                        m_MainMenu--;
                                }
                                else
                                {
                                    if (m_MainMenu == MainMenuOptions.START)
                                        m_MainMenu = MainMenuOptions.EXIT;
                                    else
                                        m_MainMenu--;
                                }
                                m_InputTimer = m_InputTimerReset;

                                m_Audio.PlaySound(audioType.UI_MENU_UP);
                            }
                        }
                        else
                        {
                            // Counts the cooldown down and clamps it at zero, so the equality test
                            // above can pass again.
                            m_InputTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                            if (m_InputTimer < 0.0f)
                                m_InputTimer = 0.0f;
                        }

                        // A fresh B removes the lead player and backs out toward the title prompt.
                        // PreviouslySelected blocks a held A or Start from selecting on return.
                        if (Padstate.Buttons.B == ButtonState.Pressed && !PreviouslyPressedB)
                        {
                            m_InputTimer = m_InputTimerReset;
                            m_Players.RemovePlayer(m_Players.GetPlayer(0).Index);
                            if (m_Players.Count() == 0)
                                presskey = false;

                            PreviouslySelected = true;

                            m_Audio.PlaySound(audioType.UI_MENU_CANCEL);
                            return;
                        }

                        // A or Start selects once per press; releasing both buttons re-arms
                        // selection.
                        if ((Padstate.Buttons.A == ButtonState.Pressed || Padstate.Buttons.Start == ButtonState.Pressed) && !PreviouslySelected)
                        {
                            OptionSelected = true;
                            PreviouslySelected = true;
                            PreviouslyPressedA = true;
                        }
                        else if (Padstate.Buttons.A != ButtonState.Pressed && Padstate.Buttons.Start != ButtonState.Pressed)
                        {
                            PreviouslySelected = false;
                        }

                        PreviouslyPressedB = (Padstate.Buttons.B == ButtonState.Pressed);
                    }
                    else
                    {
                        // Before anyone has joined, the first pad in order One to Four that
                        // presses Start becomes the lead player and the purchase profile. A Start
                        // still held from the logo or from backing out (PreviouslySelected) is
                        // ignored until it is released.
                        bool StartPressed = false;
                        foreach (PlayerIndex i in new PlayerIndex[]{PlayerIndex.One, PlayerIndex.Two, PlayerIndex.Three, PlayerIndex.Four})
                        {
                            if (GamePad.GetState(i).Buttons.Start == ButtonState.Pressed)
                            {
                                StartPressed = true;
                                if (PreviouslySelected)
                                    break;

                                PurchaseIndex = i;

                                m_Audio.PlaySound(audioType.UI_MENU_START);
                                m_Players.AddPlayer(i);
                                // m_Ready is reset to a single entry for this one player.
                                m_Ready.Clear();
                                m_Ready.Add(false);
                                SetGamerTag(i);
                                // Passing the new player's current colour to SetColor gives them
                                // the first free colour when that colour is Cornsilk.
                                SetColor(i, m_Players.PlayerList[m_Players.PlayerList.Count - 1].ShipColor, true);

                                PreviouslySelected = true;

                                TrialMode = Guide.IsTrialMode;
                                m_Store.TrialMode = TrialMode;

                                presskey = true;

                                // The save-device prompt is queued once here; Update runs it after
                                // Draw has shown the loading icon.
                                if (LoadDevice)
                                {
                                    loadGetDevice = true;
                                    LoadDevice = false;
                                }
                                break;
                            }
                        }

                        if (!StartPressed)
                            PreviouslySelected = false;
                    }
                    #endregion
                    break;
                case ScreenOptions.NEW_GAME:
                    #region New Game
                    // On this screen OptionSelected starts false each frame and is set only by the
                    // Start check below.
                    OptionSelected = false;
                    for (int i = 0; i < 4; i++)
                    {
                        // Each pad has its own cooldown, so one player's colour scrolling does not
                        // slow the others.
                        m_ColorTimers[i] -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                        if (m_ColorTimers[i] < 0.0f)
                            m_ColorTimers[i] = 0.0f;

                        PlayerIndex index = (PlayerIndex)i;
                        GamePadState Padstate = GamePad.GetState(index);
                        if (Padstate.IsConnected)
                        {
                            if (!m_Players.IsPlaying(index))
                            {
                                // A connected pad that is not yet playing joins with A once its
                                // cooldown is zero, and gets a Ready slot, a gamer tag and a free
                                // colour.
                                if (Padstate.Buttons.A == ButtonState.Pressed && m_ColorTimers[i] == 0.0f)
                                {
                                    m_Players.AddPlayer(index);
                                    m_Ready.Add(false);
                                    SetGamerTag(index);
                                    SetColor(index, m_Players.PlayerList[m_Players.PlayerList.Count - 1].ShipColor, true);
                                    m_Audio.PlaySound(audioType.UI_MENU_CONFIRM);
                                    foreach (Player player in m_Players.PlayerList)
                                        if (player.Index == index)
                                        {
                                            m_ColorTimers[i] = m_InputTimerReset;
                                            break;
                                        }
                                }
                                m_lPreviouslyPressedA[i] = (Padstate.Buttons.A == ButtonState.Pressed);
                            }
                            else
                            {
                                // PlayerNum is the position of this pad's player in PlayerList,
                                // which is also its index in m_Ready.
                                int PlayerNum = 0;
                                for (; PlayerNum < m_Players.PlayerList.Count; PlayerNum++)
                                    if (index == m_Players.PlayerList[PlayerNum].Index)
                                        break;

                                // A readies a player once the cooldown allows it. The lead player
                                // must first release the A carried over from the main menu, which
                                // m_lPreviouslyPressedA tracks.
                                if (Padstate.Buttons.A == ButtonState.Pressed && !m_Ready[PlayerNum])
                                {
                                    if (PlayerNum == 0 && m_lPreviouslyPressedA[i])
                                        continue;
                                    else
                                    {
                                        if (m_ColorTimers[i] != 0.0f)
                                            continue;

                                        m_Ready[PlayerNum] = true;
                                        m_ColorTimers[i] = m_InputTimerReset;
                                        
                                        m_Audio.PlaySound(audioType.UI_MENU_CONFIRM);
                                    }
                                }
                                else if (Padstate.Buttons.A != ButtonState.Pressed && !m_Ready[PlayerNum] && PlayerNum == 0 && m_lPreviouslyPressedA[i])
                                    m_lPreviouslyPressedA[i] = false;
                                else if (Padstate.Buttons.B == ButtonState.Pressed && m_ColorTimers[i] == 0.0f)
                                {
                                    // B un-readies a player who is ready. Otherwise it makes the
                                    // player leave, freeing their colour and Ready slot; if they
                                    // are the only player, the screen returns to the main menu
                                    // instead.
                                    if (m_Ready[PlayerNum])
                                    {
                                        m_Ready[PlayerNum] = false;
                                        m_ColorTimers[i] = m_InputTimerReset;

                                        m_Audio.PlaySound(audioType.UI_MENU_CANCEL);
                                    }
                                    else
                                    {
                                        if (m_Players.Count() == 1)
                                        {
                                            nextScreen = ScreenOptions.MAIN_MENU;
                                            m_Audio.PlaySound(audioType.UI_MENU_CANCEL);
                                            return;
                                        }
                                        ReleaseColor(m_Players.PlayerList[PlayerNum].ShipColor);
                                        m_Players.RemovePlayer(index);
                                        m_Ready.RemoveAt(PlayerNum);
                                        m_Audio.PlaySound(audioType.UI_MENU_CANCEL);
                                        foreach (Player player in m_Players.PlayerList)
                                            if (player.Index == index)
                                            {
                                                m_ColorTimers[i] = m_InputTimerReset;
                                                break;
                                            }
                                    }
                                }
                                else if (Padstate.DPad.Right == ButtonState.Pressed || Padstate.ThumbSticks.Left.X > 0.4f)
                                {
                                    // Right and left cycle through the free colours while the
                                    // player is not ready, and each step restarts the pad's
                                    // cooldown.
                                    if (m_ColorTimers[i] == 0.0f && !m_Ready[PlayerNum])
                                    {
                                        foreach (Player player in m_Players.PlayerList)
                                            if (player.Index == index)
                                            {
                                                SetColor(index, player.ShipColor, true);
                                                m_ColorTimers[i] = m_InputTimerReset;
                                                m_Audio.PlaySound(audioType.UI_MENU_UP);
                                            }
                                    }
                                }
                                else if (Padstate.DPad.Left == ButtonState.Pressed || Padstate.ThumbSticks.Left.X < -0.4f)
                                {
                                    if (m_ColorTimers[i] == 0.0f && !m_Ready[PlayerNum])
                                    {
                                        foreach (Player player in m_Players.PlayerList)
                                            if (player.Index == index)
                                            {
                                                SetColor(index, player.ShipColor, false);
                                                m_ColorTimers[i] = m_InputTimerReset;
                                                m_Audio.PlaySound(audioType.UI_MENU_DOWN);
                                            }
                                    }
                                }
                                else if (Padstate.Buttons.Start == ButtonState.Pressed && !PreviouslySelected && m_ColorTimers[i] == 0.0f)
                                {
                                    // Start from any player launches only if every entry in
                                    // m_Ready is true; otherwise a cancel sound plays. Either way
                                    // the press is latched until Start is released.
                                    bool go = true;
                                    foreach (bool rdy in m_Ready)
                                        if (!rdy)
                                            go = false;
                                    if (go)
                                    {
                                        OptionSelected = true;
                                        m_Audio.PlaySound(audioType.UI_MENU_START);
                                    }
                                    else
                                    {
                                        m_Audio.PlaySound(audioType.UI_MENU_CANCEL);
                                    }
                                    PreviouslySelected = true;
                                    m_ColorTimers[i] = m_InputTimerReset;
                                }
                                else if (Padstate.Buttons.Start != ButtonState.Pressed)
                                    PreviouslySelected = false;
                            }
                        }
                    }
                    #endregion
                    break;
                case ScreenOptions.STORE:
                    #region Store
                    // Before the store tutorial ends, the lead pad's A or Start sets
                    // OptionSelected, which Draw passes to the tutorial.
                    if (!m_bTutorialStore)
                    {
                        GamePadState currentState1 = GamePad.GetState(m_Players.GetPlayer(0).Index);
                        if (!currentState1.IsConnected)
                            return;
                        GamePadThumbSticks thumbsticks = currentState1.ThumbSticks;
                        if (currentState1.Buttons.A == ButtonState.Pressed || currentState1.Buttons.Start == ButtonState.Pressed)
                        {
                            if (!PreviouslySelected)
                            {
                                OptionSelected = true;
                                PreviouslySelected = true;
                            }
                        }
                        else if (currentState1.Buttons.A != ButtonState.Pressed && currentState1.Buttons.Start != ButtonState.Pressed)
                            PreviouslySelected = false;
                        this.PreviouslyPressedStart = currentState1.Buttons.Start == ButtonState.Pressed;
                    }
                    else
                    {
                        // After the tutorial, Start on any player's pad opens the pause menu for
                        // that pad. The lead player's press must be fresh, tracked by
                        // PreviouslyPressedStart, so a Start still held on arrival does not pause;
                        // other pads pause on any press.
                        for (int i = 0; i < m_Players.PlayerList.Count; i++)
                        {
                            Player player = m_Players.PlayerList[i];
                            GamePadState currentState1 = GamePad.GetState(player.Index);
                            if (currentState1.Buttons.Start == ButtonState.Pressed && !m_Pause.Active)
                            {
                                if (i != 0 || !PreviouslyPressedStart)
                                {
                                    m_Pause.Activate(player.Index);
                                    break;
                                }
                            }
                            if (i == 0)
                                this.PreviouslyPressedStart = currentState1.Buttons.Start == ButtonState.Pressed;
                        }

                        if (m_Pause.Active)
                            return;
                    }
                    #endregion
                    break;
                case ScreenOptions.MAP:
                    #region Map

                    // The map screen works like the store: tutorial input comes from the lead pad,
                    // and after the tutorial Start opens the pause menu.
                    if (!m_bTutorialMap)
                    {
                        GamePadState Padstate = GamePad.GetState(m_Players.GetPlayer(0).Index);
                        if (!Padstate.IsConnected)
                            return;

                        GamePadThumbSticks sticks = Padstate.ThumbSticks;

                        if (Padstate.Buttons.A == ButtonState.Pressed || Padstate.Buttons.Start == ButtonState.Pressed)
                        {
                            if (!PreviouslySelected)
                            {
                                OptionSelected = true;
                                PreviouslySelected = true;
                            }
                        }
                        else if (Padstate.Buttons.A != ButtonState.Pressed && Padstate.Buttons.Start != ButtonState.Pressed)
                            PreviouslySelected = false;
                        PreviouslyPressedStart = (Padstate.Buttons.Start == ButtonState.Pressed);
                    }
                    else
                    {
                        for (int i = 0; i < m_Players.PlayerList.Count; i++)
                        {
                            Player player = m_Players.PlayerList[i];
                            GamePadState Padstate = GamePad.GetState(player.Index);
                            if (Padstate.Buttons.Start == ButtonState.Pressed && !m_Pause.Active)
                            {
                                if (i != 0 || !PreviouslyPressedStart)
                                {
                                    m_Pause.Activate(player.Index);
                                    break;
                                }
                            }
                            if (i == 0)
                                PreviouslyPressedStart = (Padstate.Buttons.Start == ButtonState.Pressed);
                        }

                        if (m_Pause.Active)
                            return;
                    }
                    #endregion
                    break;
                case ScreenOptions.GAME:
                    #region Game
                    if (!m_bTutorialShip)
                    {
                        GamePadState Padstate = GamePad.GetState(m_Players.GetPlayer(0).Index);
                        if (!Padstate.IsConnected)
                            return;

                        GamePadThumbSticks thumbsticks = Padstate.ThumbSticks;

                        if (Padstate.Buttons.A == ButtonState.Pressed || Padstate.Buttons.Start == ButtonState.Pressed)
                        {
                            if (!PreviouslySelected)
                            {
                                OptionSelected = true;
                                PreviouslySelected = true;
                            }
                        }
                        else if (Padstate.Buttons.A != ButtonState.Pressed && Padstate.Buttons.Start != ButtonState.Pressed)
                            PreviouslySelected = false;
                        m_Players.PlayerList[0].PreviouslyPressedStart = (Padstate.Buttons.Start == ButtonState.Pressed);
                    }
                    else
                    {
                        // During play each player has their own PreviouslyPressedStart, so every
                        // pad needs a fresh Start to pause.
                        foreach (Player player in m_Players.PlayerList)
                        {
                            GamePadState Padstate = GamePad.GetState(player.Index);
                            if (Padstate.Buttons.Start == ButtonState.Pressed && !m_Pause.Active && !player.PreviouslyPressedStart)
                            {
                                m_Pause.Activate(player.Index);
                                break;
                            }
                            player.PreviouslyPressedStart = (Padstate.Buttons.Start == ButtonState.Pressed);
                        }

                        if (m_Pause.Active)
                            return;

                        // On the death screen, the lead pad's A and X are edge-detected into
                        // PressedA and PressedX for Update.
                        if (level.AllPlayersAreDead)
                        {
                            Player player = m_Players.PlayerList[0];
                            GamePadState GamepadState = GamePad.GetState(player.Index);
                            if (!GamepadState.IsConnected)
                                return;

                            if (GamepadState.Buttons.A == ButtonState.Pressed && !PreviouslyPressedA)
                                PressedA = true;
                            PreviouslyPressedA = (GamepadState.Buttons.A == ButtonState.Pressed);
                            if (GamepadState.Buttons.X == ButtonState.Pressed && !PreviouslyPressedX)
                                PressedX = true;
                            PreviouslyPressedX = (GamepadState.Buttons.X == ButtonState.Pressed);
                        }
                        else
                        {
                            // Otherwise, players with UseTac read their mini triangle input.
                            foreach (Player player in m_Players.PlayerList)
                            {
                                if(player.UseTac)
                                player.UpdateMiniTacTriangleInput(gameTime);
                            }
                        }
                    }
                    #endregion
                    break;
                case ScreenOptions.TACTRIANGLE:
                    #region Tac Triangle Edit
                    // The editor stays open while any player still wants it; when none do, the
                    // triangle is disabled and Update returns to GAME.
                    bool bStopEditing = true;

                    foreach (Player player in m_Players.PlayerList)
                    {
                        player.UpdateTacTriangleInput(gameTime);
                        if (player.bWantsToUseTacTriangle)
                            bStopEditing = false;
                    }

                    if (bStopEditing)
                    {
                        tacTriangle.Disable();
                        CurrentMenu = MenuSelected.NONE;
                        break;
                    }

                    #endregion
                    break;
                case ScreenOptions.ENDGAME:
                    #region End Game
                    Player player0 = m_Players.PlayerList[0];
                    GamePadState GamepadState1 = GamePad.GetState(player0.Index);
                    // B on the lead pad leaves the end screen, but only once the scores are
                    // showing.
                    if (GamepadState1.Buttons.B == ButtonState.Pressed && m_EndGame.DisplayScores)
                    {
                        OptionSelected = true;
                    }
                    #endregion
                    break;
                default:
                        break;
            }
        }

        /// <summary>
        /// Refreshes each joined player's name from the profile signed in on the same pad, or uses
        /// Guest if there is none. Characters outside codes 33 to 122 ('!' to 'z'), such as spaces,
        /// braces or non-ASCII letters, become '^'; for example, "Ace Pilot" becomes "Ace^Pilot".
        /// Errors are logged per player, so one failure does not stop the rest.
        /// </summary>
        private void CheckGamerTag()
        {
            bool set = false;
            foreach (Player player in m_Players.PlayerList)
            {
                try
                {
                    foreach (SignedInGamer gamer in Gamer.SignedInGamers)
                    {
                        if (gamer.PlayerIndex == player.Index && gamer.Gamertag != null)
                        {
                            string gamerTag = gamer.Gamertag;
                            for (int i = 0; i < gamerTag.Length; i++)
                            {
                                if (gamerTag[i] < 33 || gamerTag[i] > 122)
                                {
                                    gamerTag = gamerTag.Replace(gamerTag[i], '^');
                                }
                            }
                            player.GamerTag = gamerTag;
                            set = true;
                            break;
                        }
                    }
                    if (!set)
                        player.GamerTag = "Guest";
                    // set is cleared after each player, so the next player can fall back to Guest.
                    set = false;
                }
                catch (Exception e)
                {
                    Logger.WriteLine("Exception in PlatformerGame: " + e.Message);
                }
            }
        }

        /// <summary>
        /// Applies the same name rule as CheckGamerTag, but only to the player added last, which is
        /// why callers run it right after AddPlayer.
        /// </summary>
        private void SetGamerTag(PlayerIndex index)
        {
            bool set = false;

            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
            {
                if (gamer.PlayerIndex == index && gamer.Gamertag != null)
                {
                    string gamerTag = gamer.Gamertag;
                    for (int i = 0; i < gamerTag.Length; i++)
                    {
                        if (gamerTag[i] < 33 || gamerTag[i] > 122)
                        {
                            gamerTag = gamerTag.Replace(gamerTag[i], '^');
                        }
                    }
                    m_Players.PlayerList[m_Players.PlayerList.Count - 1].GamerTag = gamerTag;
                    set = true;
                }
            }

            if (!set)
                m_Players.PlayerList[m_Players.PlayerList.Count - 1].GamerTag = "Guest";
        }

        /// <summary>
        /// Gives the player on pad index a colour from AvailableColors that SelectedColors does not
        /// hold. Cornsilk counts as no colour yet and gets the first free entry. Otherwise the
        /// search runs forward or back from the current colour and wraps around the list; the new
        /// colour is added to SelectedColors and the old one removed. If nothing is free, or the
        /// current colour is not in the list, nothing changes.
        /// </summary>
        private void SetColor(PlayerIndex index, Color current, bool Forward)
        {
            if (current == Color.Cornsilk)
            {
                for (int i = 0; i < Player_Select_Config.AvailableColors.Length; i++)
                {
                    // NewColor is true when this entry is already taken.
                    bool NewColor = false;
                    foreach (Color c in SelectedColors)
                    {
                        if (Player_Select_Config.AvailableColors[i] == c)
                        {
                            NewColor = true;
                            break;
                        }
                    }

                    if (!NewColor)
                    {
                        for (int count = 0; count < m_Players.PlayerList.Count; count++)
                        {
                            if (m_Players.PlayerList[count].Index == index)
                            {
                                m_Players.PlayerList[count].ShipColor = Player_Select_Config.AvailableColors[i];
                                SelectedColors.Add(Player_Select_Config.AvailableColors[i]);
                                break;
                            }
                        }
                        break;
                    }
                }
                return;
            }

            int index1 = -1;

            for (int i = 0; i < Player_Select_Config.AvailableColors.Length; i++)
            {
                if (Player_Select_Config.AvailableColors[i] == current)
                {
                    index1 = i;
                    break;
                }
            }

            if (index1 == -1)
                return;


            if (Forward)
            {
                bool ColorSet = false;
                // Example with colours A, B, C, D, current colour B and C taken: the forward
                // search tries C, which is taken, then picks D. Had D also been taken, the wrap
                // loop below would try A.
                for (int i = index1 + 1; i < Player_Select_Config.AvailableColors.Length; i++)
                {
                    bool NewColor = false;
                    foreach (Color c in SelectedColors)
                    {
                        if (Player_Select_Config.AvailableColors[i] == c)
                        {
                            NewColor = true;
                            break;
                        }
                    }

                    if (!NewColor)
                    {
                        for (int count = 0; count < m_Players.PlayerList.Count; count++)
                        {
                            if (m_Players.PlayerList[count].Index == index)
                            {
                                m_Players.PlayerList[count].ShipColor = Player_Select_Config.AvailableColors[i];
                                SelectedColors.Add(Player_Select_Config.AvailableColors[i]);
                                SelectedColors.Remove(current);
                                ColorSet = true;
                                break;
                            }
                        }
                        break;
                    }
                }

                if (ColorSet)
                    return;

                // Wrap-around half of the forward search, running from the start of the list up to
                // the current colour.
                for (int i = 0; i < index1; i++)
                {
                    bool NewColor = false;
                    foreach (Color c in SelectedColors)
                    {
                        if (Player_Select_Config.AvailableColors[i] == c)
                        {
                            NewColor = true;
                            break;
                        }
                    }

                    if (!NewColor)
                    {
                        for (int count = 0; count < m_Players.PlayerList.Count; count++)
                        {
                            if (m_Players.PlayerList[count].Index == index)
                            {
                                m_Players.PlayerList[count].ShipColor = Player_Select_Config.AvailableColors[i];
                                SelectedColors.Add(Player_Select_Config.AvailableColors[i]);
                                SelectedColors.Remove(current);
                                break;
                            }
                        }
                        break;
                    }
                }
            }
            else
            {
                bool ColorSet = false;
                // The backward search mirrors the forward one: first toward index 0, then from the
                // end of the list down to just after the current colour.
                for (int i = index1 - 1; i >= 0; i--)
                {
                    bool NewColor = false;
                    foreach (Color c in SelectedColors)
                    {
                        if (Player_Select_Config.AvailableColors[i] == c)
                        {
                            NewColor = true;
                            break;
                        }
                    }

                    if (!NewColor)
                    {
                        for (int count = 0; count < m_Players.PlayerList.Count; count++)
                        {
                            if (m_Players.PlayerList[count].Index == index)
                            {
                                m_Players.PlayerList[count].ShipColor = Player_Select_Config.AvailableColors[i];
                                SelectedColors.Add(Player_Select_Config.AvailableColors[i]);
                                SelectedColors.Remove(current);
                                ColorSet = true;
                                break;
                            }
                        }
                        break;
                    }
                }
                if (ColorSet)
                    return;

                for (int i = Player_Select_Config.AvailableColors.Length - 1; i > index1; i--)
                {
                    bool NewColor = false;
                    foreach (Color c in SelectedColors)
                    {
                        if (Player_Select_Config.AvailableColors[i] == c)
                        {
                            NewColor = true;
                            break;
                        }
                    }

                    if (!NewColor)
                    {
                        for (int count = 0; count < m_Players.PlayerList.Count; count++)
                        {
                            if (m_Players.PlayerList[count].Index == index)
                            {
                                m_Players.PlayerList[count].ShipColor = Player_Select_Config.AvailableColors[i];
                                SelectedColors.Add(Player_Select_Config.AvailableColors[i]);
                                SelectedColors.Remove(current);
                                break;
                            }
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Frees a colour for other players by removing one matching entry from SelectedColors.
        /// </summary>
        private void ReleaseColor(Color color)
        {
            SelectedColors.Remove(color);
        }

        /// <summary>
        /// Replaces the level with a fresh one and loads its content. It is called from LoadContent
        /// on the way into GAME, before Update's transition code sets the route on the new level.
        /// The start and finish values are the current and selected refineries' Energy plus
        /// BoostLevel, narrowed to short.
        /// </summary>
        private void LoadNextLevel()
        {   // Creates a new instance of the level class.
            level = new Level(ref m_Audio, ref m_Players);
            level.LoadContent(Services);

            level.Cloud.LoadContent(Services);

            // A location that is both current and selected sets only RefineryStart; if several are
            // flagged, the last one in the list wins.
            foreach (Refinery.Location location in m_Refineries.m_lLocations)
            {
                if (location.CurrentLocation)
                    level.RefineryStart = (short)(location.Energy + m_Refineries.BoostLevel);
                else if (location.SelectedLocation)
                    level.RefineryFinish = (short)(location.Energy + m_Refineries.BoostLevel);
            }
            level.UpdatePhase();
        }

        private void ReloadCurrentLevel()
        {
            LoadNextLevel();
        }

        /// <summary>
        /// Retry after a wipe: the map route and the level restart in place, and the direction is
        /// read again from the map after its reset.
        /// </summary>
        private void ResetLevel()
        {
            m_Map.Reset();
            level.Reset();
            m_fLevelDirection = m_Map.Angle;
            level.Direction = m_fLevelDirection;
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // OldMenu keeps last frame's highlighted entry before DrawMainMenuHud overwrites
            // CurrentMenu.
            OldMenu = CurrentMenu;
            graphics.GraphicsDevice.Clear(Color.Black);
            // Immediate sort mode draws each sprite in call order, so the later calls here (pause
            // menu, warning, loading icon) appear on top.
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null);

            switch (screen)
            {
                case ScreenOptions.LOGO:
                    #region Logo
                    DrawLogo(gameTime);
                    #endregion
                    break;
                case ScreenOptions.MAIN_MENU:
                    #region Main Menu
                    DrawMainMenuHud();
                    #endregion
                    break;
                case ScreenOptions.NEW_GAME:
                    #region New Game
                    DrawMainMenuHud();
                    DrawNewShipHud();
                    #endregion
                    break;
                case ScreenOptions.STORE:
                    #region Store
                    m_Store.Draw(spriteBatch);

                    // The tutorial's Draw returns true once it is dismissed, using the
                    // OptionSelected raised this frame. That result sets the flag that unlocks
                    // this screen's logic in Update and HandleInput.
                    if (!m_bTutorialStore)
                        m_bTutorialStore = m_Tutorial.Draw(spriteBatch, TutorialStage.STORE, OptionSelected);


                    if (m_Pause.Active)
                    {
                        m_Pause.Draw(spriteBatch);
                        if (m_Pause.Settings)
                            m_Options.Draw(spriteBatch);
                    }

                    #endregion
                    break;
                case ScreenOptions.MAP:
                    #region Planet Select
                    m_Refineries.Draw(spriteBatch);
                    
                    if (!m_bTutorialMap)
                            m_bTutorialMap = m_Tutorial.Draw(spriteBatch, TutorialStage.MAP, OptionSelected);

                    if (m_Pause.Active)
                    {
                        m_Pause.Draw(spriteBatch);
                        if (m_Pause.Settings)
                            m_Options.Draw(spriteBatch);
                    }

                    #endregion
                    break;
                case ScreenOptions.CREDITS:
                    #region Credits
                    DrawMainMenuHud();
                    m_Credits.Draw(spriteBatch);
                    #endregion
                    break;
                case ScreenOptions.SETTINGS:
                    #region Setting
                    DrawMainMenuHud();
                    m_Options.Draw(spriteBatch);
                    #endregion
                    break;
                case ScreenOptions.HIGHSCORES:
                    #region High Scores
                    DrawMainMenuHud();
                    m_HighScores.Draw(spriteBatch, true);
                    #endregion
                    break;
                case ScreenOptions.GAME:
                    #region Game
                    
                    m_Map.Draw(spriteBatch);

                    if (!m_bTutorialShip)
                    {
                        m_bTutorialShip = m_Tutorial.Draw(spriteBatch, TutorialStage.SHIP, OptionSelected);
                    }
                    else
                    {
                        // level.Draw gets true as its third argument when all players are dead or
                        // the game is paused, and false during normal play.
                        if (level.AllPlayersAreDead)
                        {
                            level.Draw(gameTime, spriteBatch, true, true);
                        }
                        else if (m_Pause.Active)
                        {
                            level.Draw(gameTime, spriteBatch, true, true);
                        }
                        else
                        {
                            level.Draw(gameTime, spriteBatch, false, true);
                        }

                        DrawGameHud();

                        if (m_Pause.Active)
                        {
                            m_Pause.Draw(spriteBatch);
                            if (m_Pause.Settings)
                                m_Options.Draw(spriteBatch);
                        }
                    }
                    #endregion
                    break;
                case ScreenOptions.TACTRIANGLE:
                    #region Game
                    m_Map.Draw(spriteBatch);

                    level.Draw(gameTime, spriteBatch, true, true);

                    DrawGameHud();

                    tacTriangle.Draw(spriteBatch);
                    
                    if (m_Pause.Active)
                    {
                        m_Pause.Draw(spriteBatch);
                    }
                    #endregion
                    break;
                case ScreenOptions.ENDENCOUNTER:
                    #region End Encounter
                    m_Map.Draw(spriteBatch);
                    level.Draw(gameTime, spriteBatch, true, false);
                    DrawGameHud();
                    m_EndEncounter.Draw(spriteBatch);
                    if (m_Pause.Active)
                        m_Pause.Draw(spriteBatch);
                    #endregion
                    break;
                case ScreenOptions.ENDGAME:
                    #region End Game
                    m_EndGame.Draw(spriteBatch, gameTime);
                    if (m_EndGame.DisplayScores)
                        m_HighScores.Draw(spriteBatch, false);
                    #endregion
                    break;
                default: break;
            }
            // The purchase warning is drawn after the screen, so it covers whatever is showing.
            if (PurchaseWarning)
                spriteBatch.Draw(m_tPurchaseWarning, m_vPurchaseWarning, Color.White);
            // Drawing the loading icon arms the handshakes: drawLoadingScreen for a pending asset
            // load, otherwise drawGetDevice. Update checks these flags before doing the slow work
            // on the next frame.
            if (loadScreen || loadGetDevice || LoadScores)
            {
                if (loadScreen)
                    drawLoadingScreen = true;
                else
                {
                    drawGetDevice = true;
                }
                spriteBatch.Draw(m_tLoading, m_vLoading, Color.White);
            }
            spriteBatch.End();

            // OptionSelected lives for one frame; clearing it here stops a selection from carrying
            // into the next update.
            OptionSelected = false;
            base.Draw(gameTime);
        }

        /// <summary>
        /// Tiles the background, centres the logo on (640, 360), then draws a black overlay whose
        /// alpha follows total game time. Alpha falls from 1 to 0 over the first second, stays 0
        /// until 4 s and rises back to 1 by 5 s, after which the screen switches to the main menu.
        /// For example, at t = 0.25 alpha is 0.75, and at t = 4.5 it is 0.5.
        /// </summary>
        private void DrawLogo(GameTime gameTime)
        {
            //Draw background tiles 
            for (int x = 0; x < ScreenDimensions.BackBufferWidth; x += backTile.Width)
            {
                for (int y = 0; y < ScreenDimensions.BackBufferHeight; y += backTile.Height)
                {
                    spriteBatch.Draw(backTile, new Vector2(x, y), Color.White);
                }
            }

            //Draw Logo
            spriteBatch.Draw(logo, new Vector2(640 - logo.Width / 2, 360 - logo.Height / 2), Color.White);

            //Fade In, Wait, Fade Out
            float t = (float)gameTime.TotalGameTime.TotalSeconds;
            float fadeIn = 1.0f;
            float wait = 3.0f;
            float fadeOut = 1.0f;

            float alpha = 0.0f;

            if (t < fadeIn)
                alpha = 1.0f - (t / (fadeIn));
            else if (t > (fadeIn + wait + fadeOut))
            {
                screen = ScreenOptions.MAIN_MENU;
                nextScreen = ScreenOptions.MAIN_MENU;
                alpha = 1.0f;
            }
            else if (t > (fadeIn + wait))
                alpha = (t - wait - fadeIn) / fadeOut;


            Rectangle Boundaries = new Rectangle(0, 0, ScreenDimensions.BackBufferWidth, ScreenDimensions.BackBufferHeight);
            spriteBatch.Draw(blackOverlay, Boundaries, new Color(0.0f, 0.0f, 0.0f, alpha));
        }

        /// <summary>
        /// Draws the menu backdrop, then either the cover art with a shadowed press-start prompt or
        /// the highlight image for the chosen entry. The prompt is centred on X 640 with its bottom
        /// at the bottom of the title safe area; for example, a 300x30 string in a safe area ending
        /// at Y 684 is drawn at (490, 654). It also records the highlighted entry in CurrentMenu,
        /// or NONE when nothing matches.
        /// </summary>
        private void DrawMainMenuHud()
        {
            Rectangle titleSafeArea = GraphicsDevice.Viewport.TitleSafeArea;
            Vector2 vCenter = new Vector2(640, titleSafeArea.Y + titleSafeArea.Height);

            spriteBatch.Draw(mainmenubg, new Vector2(0, 0), Color.White);

            String message = "Press Start to Continue";
            vCenter.X -= hudFontBold.MeasureString(message).X / 2f;
            vCenter.Y -= (hudFontBold.MeasureString(message).Y);
            bool CurrentlySelecting = false;
            if (!presskey)
            {
                spriteBatch.Draw(Cover, Main_Menu_Config.Cover, Color.White);
                DrawShadowedString(hudFontBold, message, vCenter, Color.White);
            }
            else
            {
                switch (m_MainMenu)
                {
                    case MainMenuOptions.START:
                        spriteBatch.Draw(StartGameHi, Main_Menu_Config.StartGameHi, Color.White);
                        CurrentMenu = MenuSelected.NEWGAME;
                        CurrentlySelecting = true;
                        break;
                    case MainMenuOptions.HIGH_SCORES:
                        spriteBatch.Draw(HighScoresHi, Main_Menu_Config.HighScoresHi, Color.White);
                        CurrentMenu = MenuSelected.HIGH_SCORES;
                        CurrentlySelecting = true;
                        break;
                    case MainMenuOptions.SETTINGS:
                        spriteBatch.Draw(OptionsHi, Main_Menu_Config.OptionsHi, Color.White);
                        CurrentMenu = MenuSelected.OPTIONS;
                        CurrentlySelecting = true;
                        break;
                    case MainMenuOptions.CREDITS:
                        spriteBatch.Draw(CreditsHi, Main_Menu_Config.CreditsHi, Color.White);
                        CurrentMenu = MenuSelected.CREDITSCONTINUE;
                        CurrentlySelecting = true;
                        break;
                    case MainMenuOptions.EXIT:
                        spriteBatch.Draw(QuitHi, Main_Menu_Config.QuitHi, Color.White);
                        CurrentMenu = MenuSelected.EXITGAME;
                        CurrentlySelecting = true;
                        break;

                    default:
                        break;
                }
                // In trial mode the unlock entry is always drawn: bright when highlighted, dim
                // otherwise.
                if (TrialMode)
                {
                    if (m_MainMenu == MainMenuOptions.TRIAL)
                    {
                        spriteBatch.Draw(UnlockHi, Main_Menu_Config.UnlockHi, Color.White);
                        CurrentMenu = MenuSelected.CREDITSCONTINUE;
                        CurrentlySelecting = true;
                    }
                    else
                    {
                        spriteBatch.Draw(UnlockLo, Main_Menu_Config.UnlockLo, Color.White);
                    }
                }
                if (!CurrentlySelecting)
                    CurrentMenu = MenuSelected.NONE;
            }
        }

        /// <summary>
        /// Draws one slot per joined player at the position fixed for its pad: the icon tinted with
        /// the ship colour, a ready check, the centred gamer tag, and a crown for the first entry
        /// in PlayerList. Content.Load runs every frame here, but the content manager caches loaded
        /// assets, so repeat calls return the same objects.
        /// </summary>
        private void DrawNewShipHud()
        {
            Vector2 SelectCenter = new Vector2(512,432);

            SpriteFont Font = Content.Load<SpriteFont>(Player_Select_Config.playerNameFont);
            Vector2 Zero = new Vector2(0, 0);

            Texture2D PlayerBoxBackground = Content.Load<Texture2D>(Player_Select_Config.background);
            Texture2D PlayerBox = Content.Load<Texture2D>(Player_Select_Config.playerIcon);
            Texture2D PlayerCrown = Content.Load<Texture2D>(Player_Select_Config.crown);
            
            spriteBatch.Draw(PlayerBoxBackground, Zero, Color.White);

            for (int i = 0; i < m_Players.Count(); i++)
            {
                switch (m_Players.GetPlayer(i).Index)
                {
                    case PlayerIndex.One:

                        SelectCenter = new Vector2(Player_Select_Config.p1IconX, Player_Select_Config.p1IconY);
                        spriteBatch.Draw(PlayerBox, SelectCenter, m_Players.PlayerList[i].ShipColor);

                        if (m_Ready[i])
                        {
                            // The check mark is centred horizontally on the icon and sits on its
                            // bottom edge; for example, a 200x150 icon at (100, 50) with a 40x40
                            // check puts the check at (180, 160).
                            Vector2 v = new Vector2(SelectCenter.X + PlayerBox.Width / 2 - m_tReady.Width / 2, SelectCenter.Y + PlayerBox.Height - m_tReady.Height);
                            spriteBatch.Draw(m_tReady, v, Color.White);
                        }

                        Vector2 vUserName = new Vector2(Player_Select_Config.p1NameX, Player_Select_Config.p1NameY);
                        vUserName.X -= Font.MeasureString(m_Players.PlayerList[i].GamerTag).X / 2f; // Nasty kludge because SpriteFont doesn't support draw strings centered on a point
                        spriteBatch.DrawString(Font, m_Players.PlayerList[i].GamerTag, vUserName, Color.White);

                        // Entry 0 in PlayerList is the lead player, marked by the crown.
                        if (i == 0)
                        {
                            spriteBatch.Draw(PlayerCrown, new Vector2(Player_Select_Config.p1CrownX, Player_Select_Config.p1CrownY), Color.White);
                        }

                        break;
                    case PlayerIndex.Two:

                        SelectCenter = new Vector2(Player_Select_Config.p2IconX, Player_Select_Config.p2IconY);
                        spriteBatch.Draw(PlayerBox, SelectCenter, m_Players.PlayerList[i].ShipColor);

                        if (m_Ready[i])
                        {
                            Vector2 v = new Vector2(SelectCenter.X + PlayerBox.Width / 2 - m_tReady.Width / 2, SelectCenter.Y + PlayerBox.Height - m_tReady.Height);
                            spriteBatch.Draw(m_tReady, v, Color.White);
                        }

                        Vector2 vUserName1 = new Vector2(Player_Select_Config.p2NameX, Player_Select_Config.p2NameY);
                        vUserName1.X -= Font.MeasureString(m_Players.PlayerList[i].GamerTag).X / 2f; // Nasty kludge because SpriteFont doesn't support draw strings centered on a point
                        spriteBatch.DrawString(Font, m_Players.PlayerList[i].GamerTag, vUserName1, Color.White);

                        if (i == 0)
                        {
                            spriteBatch.Draw(PlayerCrown, new Vector2(Player_Select_Config.p2CrownX, Player_Select_Config.p2CrownY), Color.White);
                        }
                        break;
                    case PlayerIndex.Three:

                        SelectCenter = new Vector2(Player_Select_Config.p3IconX, Player_Select_Config.p3IconY);
                        spriteBatch.Draw(PlayerBox, SelectCenter, m_Players.PlayerList[i].ShipColor);

                        if (m_Ready[i])
                        {
                            Vector2 v = new Vector2(SelectCenter.X + PlayerBox.Width / 2 - m_tReady.Width / 2, SelectCenter.Y + PlayerBox.Height - m_tReady.Height);
                            spriteBatch.Draw(m_tReady, v, Color.White);
                        }

                        Vector2 vUserName2 = new Vector2(Player_Select_Config.p3NameX, Player_Select_Config.p3NameY);
                        vUserName2.X -= Font.MeasureString(m_Players.PlayerList[i].GamerTag).X / 2f; // Nasty kludge because SpriteFont doesn't support draw strings centered on a point
                        spriteBatch.DrawString(Font, m_Players.PlayerList[i].GamerTag, vUserName2, Color.White);

                        if (i == 0)
                        {
                            spriteBatch.Draw(PlayerCrown, new Vector2(Player_Select_Config.p3CrownX, Player_Select_Config.p3CrownY), Color.White);
                        }
                        break;
                    case PlayerIndex.Four:

                        SelectCenter = new Vector2(Player_Select_Config.p4IconX, Player_Select_Config.p4IconY);
                        spriteBatch.Draw(PlayerBox, SelectCenter, m_Players.PlayerList[i].ShipColor);

                        if (m_Ready[i])
                        {
                            Vector2 v = new Vector2(SelectCenter.X + PlayerBox.Width / 2 - m_tReady.Width / 2, SelectCenter.Y + PlayerBox.Height - m_tReady.Height);
                            spriteBatch.Draw(m_tReady, v, Color.White);
                        }

                        Vector2 vUserName3 = new Vector2(Player_Select_Config.p4NameX, Player_Select_Config.p4NameY);
                        vUserName3.X -= Font.MeasureString(m_Players.PlayerList[i].GamerTag).X / 2f; // Nasty kludge because SpriteFont doesn't support draw strings centered on a point
                        spriteBatch.DrawString(Font, m_Players.PlayerList[i].GamerTag, vUserName3, Color.White);

                        if (i == 0)
                        {
                            spriteBatch.Draw(PlayerCrown, new Vector2(Player_Select_Config.p4CrownX, Player_Select_Config.p4CrownY), Color.White);
                        }
                        break;
                    default: break;
                }
            }
        }

        /// <summary>
        /// Draws the death overlay with its retry and quit images when all players are dead. During
        /// a map fade it draws a black layer plus an approach banner: the base image when the
        /// selected destination has Energy 0, otherwise the refinery image, both faded by FadeOut
        /// in every colour channel.
        /// </summary>
        private void DrawGameHud()
        {
            Vector2 titleSafeCorner = new Vector2(titleSafeArea.X, titleSafeArea.Y);
            Vector2 vCenter = new Vector2(titleSafeArea.X + titleSafeArea.Width / 2f, titleSafeArea.Y + titleSafeArea.Height / 2f);


            if (level.AllPlayersAreDead)
            {
                Vector2 size = new Vector2(m_tDiedOverlay.Width, m_tDiedOverlay.Height);
                spriteBatch.Draw(m_tDiedOverlay, vCenter - size / 2, Color.White);
                // Retry is placed from the overlay's top-left: 10 to the left, and down by half
                // the overlay height plus its own height minus 10. Quit mirrors it from the
                // top-right, 10 in from its own width, and uses the same vertical rule with its
                // own height.
                Vector2 vRetry = vCenter - size / 2;
                vRetry.X -= 10;
                vRetry.Y += m_tDiedOverlay.Height/2 + m_tDiedRetry.Height - 10;
                Vector2 vQuit = vCenter + size / 2;
                vQuit.X -= (m_tDiedQuit.Width - 10);
                vQuit.Y -= size.Y;
                vQuit.Y += m_tDiedOverlay.Height / 2 + m_tDiedQuit.Height - 10;
                spriteBatch.Draw(m_tDiedRetry, vRetry, Color.White);
                spriteBatch.Draw(m_tDiedQuit, vQuit, Color.White);
            }

            if (m_Map.FadeOut != 0)
            {
                Rectangle Boundaries = new Rectangle(0, 0, ScreenDimensions.BackBufferWidth, ScreenDimensions.BackBufferHeight);
                spriteBatch.Draw(blackOverlay, Boundaries, new Color(0.0f, 0.0f, 0.0f, m_Map.FadeOut));
                bool location = false;

                foreach (Refinery.Location l in m_Refineries.m_lLocations)
                {
                    if (l.SelectedLocation && l.Energy == 0)
                        location = true;
                }
                if (!location)
                {
                    Rectangle Boundaries2 = new Rectangle(640 - refineryApproach.Width / 2, 360 - refineryApproach.Height / 2, refineryApproach.Width, refineryApproach.Height);
                    spriteBatch.Draw(refineryApproach, Boundaries2, new Color(m_Map.FadeOut, m_Map.FadeOut, m_Map.FadeOut, m_Map.FadeOut));
                }
                else
                {
                    Rectangle Boundaries1 = new Rectangle(640 - baseApproach.Width / 2, 360 - baseApproach.Height / 2, baseApproach.Width, baseApproach.Height);
                    spriteBatch.Draw(baseApproach, Boundaries1, new Color(m_Map.FadeOut, m_Map.FadeOut, m_Map.FadeOut, m_Map.FadeOut));
                }
            }
        }

        /// <summary>
        /// Shows the win or loss backdrop according to m_Store.WinGame.
        /// </summary>
        private void DrawEndGameHud()
        {
            if (m_Store.WinGame)
                spriteBatch.Draw(playerWon, new Vector2(0, 0), Color.White);
            else
                spriteBatch.Draw(playerLost, new Vector2(0, 0), Color.White);
        }

        /// <summary>
        /// Draws the text in black one pixel down and to the right, then in the given colour on
        /// top, which gives a drop shadow.
        /// </summary>
        private void DrawShadowedString(SpriteFont font, string value, Vector2 position, Color color)
        {
            spriteBatch.DrawString(font, value, position + new Vector2(1.0f, 1.0f), Color.Black);
            spriteBatch.DrawString(font, value, position, color);
        }

        private void DrawString(SpriteFont font, string value, Vector2 position, Color color)
        {
            spriteBatch.DrawString(font, value, position, color);
        }

        /// <summary>
        /// Reads the route from the refinery list: the selected location gives the end point and
        /// m_nRefineryLevel, and the current location gives the start. A location that is both
        /// selected and current sets only the end.
        /// </summary>
        private void SetMapSettings()
        {
            foreach (Refinery.Location location in m_Refineries.m_lLocations)
            {
                if (location.SelectedLocation)
                {
                    m_PlayerEnd = location.Position;
                    m_nRefineryLevel = location.Energy;
                }
                else if (location.CurrentLocation)
                    m_PlayerStart = location.Position;
            }
        }
       
        /// <summary>
        /// Pushes the lead player's ship state, the banked cash and the upgrade cost into the
        /// refinery screen, advances the refineries by time, and returns the amount UpdateLocations
        /// reports as stolen. TotalCargo is carried cargo plus banked cash, truncated; for example,
        /// 30 + 120.7 becomes 150.
        /// </summary>
        private float UpdateRefineryValues(float time)
        {
            float GribnacksStolen = 0;
            m_Refineries.PlayerBoosterJet = (int)m_Players.PlayerList[0].BoosterJet;
            m_Refineries.PlayerCargo = m_Players.PlayerList[0].Cargo;
            m_Refineries.TotalCargo = (int)(m_Players.PlayerList[0].Cargo + m_nCargo);
            m_Refineries.CurrentTechPoints = m_Players.PlayerList[0].MissionTechPoints;                //for screen
            m_Refineries.NextUpgradeCost = m_Store.ShipPointCost;
            m_Refineries.PlayerCargoLimit = m_Players.PlayerList[0].CargoLimit;
            m_Refineries.CargoPenalty = level.DeathSequence.CargoPenalty;
            m_Refineries.PlayerFuel = m_Players.PlayerList[0].Fuel;
            // The cast makes this a double division, so for example 50 of 100 gives 0.5.
            m_Refineries.PlayerHealthPercentage = (double)m_Players.PlayerList[0].Health / m_Players.PlayerList[0].MaxHealth;
            m_Refineries.EnemyCountdown = (int)m_Enemy.Timer;
            GribnacksStolen = m_Refineries.UpdateLocations(time);
            m_Refineries.SetPlayerVectors();
            return GribnacksStolen;
        }

        /// <summary>
        /// Sets up the EasyStorage shared save device and prompts for a storage device. Cancelling
        /// the selector or losing the device answers Prompt, so the player is asked again. The
        /// chosen device goes into DeviceManagement.SaveDevice, gamer services are registered, and
        /// LoadScores is raised so Update starts loading high scores. It returns false, which
        /// Update stores in loadGetDevice to end the device wait.
        /// </summary>
        private bool GetDevice()
        {
            SharedSaveDevice saveDevice = new SharedSaveDevice();

            // Added to Components so base.Update drives it, including frames where IsActive is
            // false and the rest of Update is skipped.
            Components.Add(saveDevice);

            this.saveDevice = saveDevice;

            saveDevice.DeviceSelectorCanceled +=
                delegate(object s, SaveDeviceEventArgs e)
                { e.Response = SaveDeviceEventResponse.Prompt; };
            saveDevice.DeviceDisconnected +=
                delegate(object s, SaveDeviceEventArgs e)
                { e.Response = SaveDeviceEventResponse.Prompt; };
            
            saveDevice.PromptForDevice();

            // Once the user selects a device, this event should be thrown
            saveDevice.DeviceSelected += delegate(object s, EventArgs e)
            {
                DeviceManagement.SaveDevice = (EasyStorage.SaveDevice)s;
            };

            Components.Add(new GamerServicesComponent(this));

            LoadScores = true;
            return false;
        }
    }
}
