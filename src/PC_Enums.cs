namespace PaperCraft
{
    // For when the game tells the code what screen to go to
    enum ScreenOptions
    {
        LOGO,
        MAIN_MENU,
        NEW_GAME,
        CONTINUE_GAME,
        GAME,
        HIGHSCORES,
        TACTRIANGLE,
        QUICKMAP,
        SETTINGS,
        CREDITS,
        STORE,
        MAP,
        ENDENCOUNTER,
        ENDGAME
    }

    // For when screens need to tell the game what menu items they are at
    enum MenuSelected
    {
        NONE,
        NEWGAME,
        HIGH_SCORES,
        OPTIONS,
        EXITGAME,
        MAP,
        PLAY,
        EXPORT,
        STORE,
        CANCEL,
        CREDITSCONTINUE,
        CREDITSQUIT,
        DIEQUIT,
        DIECONTINUE
    }
    // For when the game needs to show the tutorial for the first time. This refers to the context sensitive prompts.
    enum TutorialStage //This is ordered to be transitional with the flow of a game.
    {
        NONE,
        MAP,
        SHIP,
        STORE
    }

    enum NumberOfPlayers
    {
        One,
        Two,
        Three,
        Four
    }

    enum Side
    {
        TOP,
        RIGHT,
        BOTTOM,
        LEFT
    }

    enum RefineryStuctures
    {
        SMALLCANNON,
        BIGCANNON,
        SHIELD,
        HANGAR,
        BIGHANGAR,
        RADAR
    }

    /// <summary>
    /// The values are set explicitly and in sequence from zero, so they can serve as indexes into
    /// store data. TUTORIAL holds zero and is not an upgrade.
    /// </summary>
    enum eStoreSelection
    {
        TUTORIAL = 0, FUEL_TANK = 1, BOOSTER_JET = 2, CARGO_BAY = 3, PLANETARY_DEFENSE_ARRAY = 4,
        REACTOR_CORE = 5, TACTICAL_COMPUTER = 6, POWERUP_MAGNET = 7, BEAM_CANNON = 8, CRAZY_88 = 9, MOAB = 10, TECH_POINT = 11,
    }

    enum OptionsMain
    {
        SOUND_EFFECT,
        MUSIC
    }

    enum MainMenuOptions
    {
        START,
        HIGH_SCORES,
        SETTINGS,
        CREDITS,
        EXIT,
        TRIAL
    }

    /// <summary>
    /// The values are fixed, which suggests they may match numbers read from the settings files.
    /// </summary>
    enum SpawnType
    {
        WAVE = 0,
        CONSTANT = 1,
        STRUCTURE = 2
    }

    enum PointType
    {
        SHIP = 0,
        TECH = 1
    }

    /// <summary>
    /// Values run from zero to eight. A number outside that range still casts to this enum without
    /// error.
    /// </summary>
    enum TurretConfig
    {
        Default = 0,  //Spawns one turret with one (forward) shot
        CircleSpray = 1, // totally spray turret.
        Beam = 2,
        MultiShot = 3,
        Carrier = 4,
        SingleShot = 5,
        Type2 = 6,
        Type3 = 7,
        Type4 = 8
    }
}
