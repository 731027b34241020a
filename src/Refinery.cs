/*
 * Runs a map screen where the player picks a refinery to travel to from a home base, reads details
 * about that pick and about the ship, and advances each refinery's fill level and enemy countdown
 * between missions. Refinery owns a list of nested Location objects, built once by LoadContent
 * through AddLocations and AddLocation, or again by Reset. UpdateLocations advances them by a time
 * step, collects the cargo of any location whose countdown reaches zero, and recomputes which
 * locations fit in the current fuel. Each frame, Update reads the gamepad, moves the selection in
 * the thumbstick direction with a cooldown, and raises the GoToStore or StartMission flag for the
 * caller to read. Display text and its positions are cached by CreateStrings and CreateVectors,
 * which need the fonts and textures already loaded, and Draw only renders these cached values.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace PaperCraft
{
    /// <summary>
    /// Shared selection state: m_nTargetLevel is -1 when nothing is selected, 0 when the home base
    /// is selected, and the refinery tier otherwise, and both CreateStrings and Draw branch on it.
    /// m_vStartPos is the screen point the thumbstick search starts from. It follows the centre of
    /// the current or last chosen location. m_bAtBase follows whether the current location has
    /// energy 0.
    /// </summary>
    class Refinery
    {
        #region "Variables Used In Refinery.cs"
        #region "Pre-Determined Strings Using Along With Bools For Menu Control"
        /// <summary>
        /// String: Repair & Upgrade Button
        /// </summary>
        private const string m_sRepair = "Repair and Upgrade your Fleet";
        /// <summary>
        /// Int: Refinery Display Width
        /// </summary>
        private const int m_nRefineryDisplayWidth = 382;
        /// <summary>
        /// Int: General Display Width
        /// </summary>
        private const int m_nGeneralDisplayWidth = 206;
        /// <summary>
        /// Bool: Goto Store Bool
        /// </summary>
        private bool m_bGoToStore;
        /// <summary>
        /// Bool: Start Mission
        /// </summary>
        private bool m_bStartMission;
        #endregion
        #region "Textures Used in Refinery.cs"
        /// <summary>
        /// ContentManager
        /// </summary>
        private ContentManager m_Content;
        /// <summary>
        /// Texture2D: Map Overlay
        /// </summary>
        private Texture2D m_tMapOverlay;
        /// <summary>
        /// Texture2D: Small Refinery
        /// </summary>
        private Texture2D m_tRefinery1;
        /// <summary>
        /// Texture2D: Small Refinery (lits up)
        /// </summary>
        private Texture2D m_tRefinery1Fill;
        /// <summary>
        /// Texture2D: Medium Refinery
        /// </summary>
        private Texture2D m_tRefinery2;
        /// <summary>
        /// Texture2D: Medium Refinery (lits up)
        /// </summary>
        private Texture2D m_tRefinery2Fill;
        /// <summary>
        /// Texture2D: Large Refinery
        /// </summary>
        private Texture2D m_tRefinery3;
        /// <summary>
        /// Texture2D: Large Refinery (lits up)
        /// </summary>
        private Texture2D m_tRefinery3Fill;
        /// <summary>
        /// Texture2D: Huge Refinery
        /// </summary>
        private Texture2D m_tRefinery4;
        /// <summary>
        /// Texture2D: Huge Refinery (lits up)
        /// </summary>
        private Texture2D m_tRefinery4Fill;
        /// <summary>
        /// Texture2D: Massive Refinery
        /// </summary>
        private Texture2D m_tRefinery5;
        /// <summary>
        /// Texture2D: Massive Refinery (lits up)
        /// </summary>
        private Texture2D m_tRefinery5Fill;
        /// <summary>
        /// Texture2D: Home Refinery
        /// </summary>
        private Texture2D m_tHomebase;
        /// <summary>
        /// Texture2D: Start Mission
        /// </summary>
        private Texture2D m_tStartMission;
        /// <summary>
        /// Texture2D: Go To Store
        /// </summary>
        private Texture2D m_tGotoStore;
        /// <summary>
        /// Texture2D: Player Health Border
        /// </summary>
        private Texture2D m_tPlayerHealthEmpty;
        /// <summary>
        /// Texture2D: Player Health Filling In
        /// </summary>
        private Texture2D m_tPlayerHealthCurrent;
        /// <summary>
        /// Texture2D: Player Map
        /// </summary>
        private Texture2D m_tMap;
        /// <summary>
        /// Texture2D: Red Selection
        /// </summary>
        private Texture2D m_tSelectedLocation;
        /// <summary>
        /// Texture2D: Blue T for Tech Point
        /// </summary>
        private Texture2D m_tTechT;
        /// <summary>
        /// Texture2D: Enemy Patrol
        /// </summary>
        private Texture2D m_tEnemyLight;
        /// <summary>
        /// Texture2D: Texture of the Refinery Being Selected
        /// </summary>
        private Texture2D m_tSelectionTexture;
        #endregion
        #region "Fonts Used In Refinery.cs"
        /// <summary>
        /// SpriteFont: Big Font In the Refinery Menu
        /// </summary>
        private SpriteFont m_fMapFont;
        /// <summary>
        /// SpriteFont: Small Font In the Refinery Menu
        /// </summary>
        private SpriteFont m_fMapFontSmaller;
        #endregion
        #region "Rectangles Used In Refinery.cs"
        /// <summary>
        /// Rectangle: Start Mission
        /// </summary>
        private Rectangle m_rMenuPlay;
        /// <summary>
        /// Rectangle: Go To Store
        /// </summary>
        private Rectangle m_rMenuStore;
        /// <summary>
        /// Rectangle: The Whole Map With Refinery Slots
        /// </summary>
        private Rectangle m_rMapOverlay;
        /// <summary>
        /// Rectangle: Player Health Area
        /// </summary>
        private Rectangle m_rPlayerHealthCurrent;
        /// <summary>
        /// Rectangle: The Area With The Players Cargo
        /// </summary>
        private Rectangle m_rPlayerCargoCurrent;
        #endregion
        #region "Vectors Used In Refinery.cs"
        /// <summary>
        /// Vector2: Location on Map
        /// </summary>
        private Vector2 m_vLocationOnMap;
        /// <summary>
        /// Vector2: Hud Location
        /// </summary>
        private Vector2 m_vHudLocation;
        /// <summary>
        /// Vector2: Ship Information
        /// </summary>
        private Vector2 m_vShipInformation;
        /// <summary>
        /// Vector2: Refinery Information
        /// </summary>
        private Vector2 m_vRefineryInformation;
        /// <summary>
        /// Vector2: Map Position
        /// </summary>
        private Vector2 m_vMapPosition;
        /// <summary>
        /// Vector2: Current Players Location
        /// </summary>
        private Vector2 m_vCurrentPos;
        /// <summary>
        /// Vector2: Home Base Location
        /// </summary>
        private Vector2 m_vHomeBase;
        /// <summary>
        /// Vector2: The Location The Player Wants To Go
        /// </summary>
        private Vector2 m_vNextPos;
        /// <summary>
        /// Vector2: Header Text
        /// </summary>
        private Vector2 m_vHeaderText;
        /// <summary>
        /// Vector2: Percent of Cargo Full
        /// </summary>
        private Vector2 m_vPercentFull;
        /// <summary>
        /// Vector2: ETA On Reaching the Refinery
        /// </summary>
        private Vector2 m_vETA;
        /// <summary>
        /// Vector2: Enemy Retrieval Time
        /// </summary>
        private Vector2 m_vRetrievalTime;
        /// <summary>
        /// Vector2: If a Tech Point is There and Available to Get
        /// </summary>
        private Vector2 m_vTechPoint;
        /// <summary>
        /// Vector2: No Selection Made
        /// </summary>
        private Vector2 m_vNoSelection1;
        /// <summary>
        /// Second line of the no-selection prompt; CreateVectors centres it horizontally and places
        /// it one text line below m_vNoSelection1.
        /// </summary>
        private Vector2 m_vNoSelection2;
        /// <summary>
        /// Vector2: Enemy Arrival Time
        /// </summary>
        private Vector2 m_vEnemyArrivalTime;
        /// <summary>
        /// Vector2: Enemy Arrival Header
        /// </summary>
        private Vector2 m_vEnemyArrivalHeader;
        /// <summary>
        /// Vector2: The Cargo a Player Has
        /// </summary>
        private Vector2 m_vPlayerCargo;
        /// <summary>
        /// Vector2: Player Fuel Counter
        /// </summary>
        private Vector2 m_vPlayerFuel;
        /// <summary>
        /// Vector2: Player Health Percentage
        /// </summary>
        private Vector2 m_vPlayerHealthPercentage;
        /// <summary>
        /// Vector2: The Player Health Empty Location
        /// </summary>
        private Vector2 m_vPlayerHealthEmpty;
        /// <summary>
        /// Vector2: The Player Health Current Location
        /// </summary>
        private Vector2 m_vPlayerHealthCurrent;
        /// <summary>
        /// Vector2: Player Cargo Area
        /// </summary>
        private Vector2 m_vPlayerCargoCurrent;
        /// <summary>
        /// Vector2: Current Location
        /// </summary>
        private Vector2 m_vCurrentLocation;
        /// <summary>
        /// Vector2: Selected Location
        /// </summary>
        private Vector2 m_vSelectedLocation;
        /// <summary>
        /// Vector2: The Tech Location Area
        /// </summary>
        private Vector2 m_vTechLocation;
        /// <summary>
        /// Vector2: The Direction Picked
        /// </summary>
        private Vector2 m_vDirection;
        /// <summary>
        /// Vector2: Repair Area
        /// </summary>
        private Vector2 m_vRepair;
        /// <summary>
        /// Vector2: Cash With Cargo Returned Card
        /// </summary>
        private Vector2 m_vCashWithCargo;
        /// <summary>
        /// Vector2: The Cost to Next Upgrade
        /// </summary>
        private Vector2 m_vNextUpgradeCost;
        /// <summary>
        /// Vector2: Total Tech Points Collected
        /// </summary>
        private Vector2 m_vTechPointsCollected;
        /// <summary>
        /// List: List For Enemy Light
        /// </summary>
        private List<Vector2> m_vEnemyLights;
        /// <summary>
        /// Vector2: End Point of the Selection Line
        /// </summary>
        private Vector2 m_vEndPos = default(Vector2);
        /// <summary>
        /// Vector2: Start Point of the Selection Line
        /// </summary>
        private Vector2 m_vStartPos = default(Vector2);
        #endregion
        #region "Strings Used in Refinery.cs"
        /// <summary>
        /// String: Text To Display About a Refinery
        /// </summary>
        private string m_sTextToDisplay;
        /// <summary>
        /// String: Percent of The Cargo Full
        /// </summary>
        private string m_sPercentFull;
        /// <summary>
        /// String: Estimated Time to Destination
        /// </summary>
        private string m_sETA;
        /// <summary>
        /// String: Enemys Retrieval Time
        /// </summary>
        private string m_sRetrievalTime;
        /// <summary>
        /// String: Tech Point
        /// </summary>
        private string m_sTechPoint;
        /// <summary>
        /// String: No Selection Made on Map 1
        /// </summary>
        private string m_sNoSelection1;
        /// <summary>
        /// Drawn together with m_sNoSelection1 only while m_nTargetLevel is -1, in place of the
        /// refinery details.
        /// </summary>
        private string m_sNoSelection2;
        /// <summary>
        /// String: Enemy Arrival Time
        /// </summary>
        private string m_sEnemyArrivalTime;
        /// <summary>
        /// String: Enemy Arrival Header
        /// </summary>
        private string m_sEnemyArrivalHeader;
        /// <summary>
        /// String: Player Cargo
        /// </summary>
        private string m_sPlayerCargo;
        /// <summary>
        /// String: Player Fuel
        /// </summary>
        private string m_sPlayerFuel;
        /// <summary>
        /// String: Player Health Percentage
        /// </summary>
        private string m_sPlayerHealthPercentage;
        /// <summary>
        /// String: Cost To Next Upgrade Returned (CASH)
        /// </summary>
        private string m_sNextUpgradeCost;
        /// <summary>
        /// String: Tech Points Collected
        /// </summary>
        private string m_sTechPointsCollected;
        /// <summary>
        /// String: Cash with Cargo
        /// </summary>
        private string m_sCashWithCargo;
        #endregion
        #region "Buttons Used In the Refinery.cs"
        /// <summary>
        /// List - Locations For: List Of Refinery Locations
        /// </summary>
        public List<Location> m_lLocations = new List<Location>();
        /// <summary>
        /// Bool: Do An Action
        /// </summary>
        private bool m_bDoAction;
        #endregion
        #region "Variables Uses in Refinery.cs"
        #region "Ints Used In Refinery.cs"
        /// <summary>
        /// Int: Target Cargo
        /// </summary>
        private int m_nTargetCargo;
        /// <summary>
        /// Int: The Cost to Next Upgrade
        /// </summary>
        private int m_nNextUpgradeCost;
        /// <summary>
        /// Int: Target Level for Upgrade
        /// </summary>
        private int m_nTargetLevel;
        /// <summary>
        /// Int: Current Tech Points
        /// </summary>
        private int m_nCurrentTechPoints;
        /// <summary>
        /// Int: Players Boosters
        /// </summary>
        private int m_nPlayerBoosterJet;
        /// <summary>
        /// Int: Players Cargo
        /// </summary>
        private int m_nPlayerCargo;
        /// <summary>
        /// Int: Player Cargo Limit
        /// </summary>
        private int m_nPlayerCargoLimit;
        /// <summary>
        /// Int: The Total Cargo a Player Has
        /// </summary>
        private int m_nTotalCargo;
        /// <summary>
        /// Int: Distance To Target
        /// </summary>
        private int m_nDistanceToTarget;
        /// <summary>
        /// Int: When The Enemy Will Reach Home Base
        /// </summary>
        private int m_nEnemyCountdown;
        #endregion
        #region "Floats Used In Refinery.cs"
        /// <summary>
        /// Float: Height of the Ship
        /// </summary>
        private float m_nShipHeight;
        /// <summary>
        /// Float: Text To Display
        /// </summary>
        private float m_nTextToDisplay;
        /// <summary>
        /// Float: X Offset
        /// </summary>
        private float m_nXOffSet;
        /// <summary>
        /// Float: Y Offset
        /// </summary>
        private float m_nYOffSet;
        /// <summary>
        /// Float: Retrieval Time
        /// </summary>
        private float m_nRetrievalTime;
        /// <summary>
        /// Float: No Selection Made
        /// </summary>
        private float m_nNoSelection1;
        /// <summary>
        /// Pixel width of m_sNoSelection2 in m_fMapFont, used to centre it on the point 191 pixels
        /// into the refinery panel, half of m_nRefineryDisplayWidth.
        /// </summary>
        private float m_nNoSelection2;
        /// <summary>
        /// Float: Enemy Arrival Time
        /// </summary>
        private float m_nEnemyArrivalTime;
        /// <summary>
        /// Float: Enemy Arrival Header
        /// </summary>
        private float m_nEnemyArrivalHeader;
        /// <summary>
        /// Float: Selection Timer
        /// </summary>
        private float m_nSelectionTimer;
        /// <summary>
        /// Float: The Player Health
        /// </summary>
        private double m_nPlayerHealthPercentage;
        /// <summary>
        /// Float: The Distance to Home Base
        /// </summary>
        private double m_nDistanceHome;
        /// <summary>
        /// Float: Double Timer for Light Level
        /// </summary>
        private float m_nLightTimer;
        /// <summary>
        /// Float: The Amount Of Fuel the Player Has
        /// </summary>
        private float m_nPlayerFuel;
        /// <summary>
        /// Float: The Players Cargo Penalty
        /// </summary>
        private float m_nCargoPenalty;
        #endregion
        #region "Bools Used In Refinery.cs"
        /// <summary>
        /// Bool: Tutorial Finished
        /// </summary>
        private bool m_bTutorialFinished;
        /// <summary>
        /// Bool: Valid Selection
        /// </summary>
        private bool m_bValidSelection;
        /// <summary>
        /// Bool: At Base
        /// </summary>
        private bool m_bAtBase;
        /// <summary>
        /// Bool: Button Previously Pressed Y
        /// </summary>
        private bool m_bButtonPreviouslyPressedY;
        /// <summary>
        /// Bool: Button Previously Pressed Start
        /// </summary>
        private bool m_bButtonPreviouslyPressedStart;
        /// <summary>
        /// Bool: The Player is Getting TP
        /// </summary>
        private bool m_bTargetTP;
        #endregion
        #region "Lists Used In Refinery.cs"
        /// <summary>
        /// List: Debug Vectors
        /// </summary>
        private List<Vector2> m_vDebugList = new List<Vector2>();
        /// <summary>
        /// List: Booster Level
        /// </summary>
        private List<float> m_nBoostLevel = new List<float>();
        #endregion
        #region "Enums Used in Refinery.cs"
        /// <summary>
        /// Playerindex For Joystick Support
        /// </summary>
        private PlayerIndex m_Index;
        /// <summary>
        /// Audio Type for Gameaudio
        /// </summary>
        private gameAudio m_Audio;
        #endregion
        #region "Properties Used In Refinery.cs"
        /// <summary>
        /// Set to true by HandleInput when Y is pressed while the ship is at the home base; nothing
        /// in this class sets it back to false after the constructor, so the caller clears it
        /// through this setter.
        /// </summary>
        public bool GoToStore
        {
            get { return m_bGoToStore; }
            set { m_bGoToStore = value; }
        }
        /// <summary>
        /// Set to true by HandleInput when A is pressed with a valid selection and no store request
        /// pending; as with GoToStore, only the caller sets it back to false.
        /// </summary>
        public bool StartMission
        {
            get { return m_bStartMission; }
            set { m_bStartMission = value; }
        }
        public double PlayerHealthPercentage
        {
            get
            {
                return m_nPlayerHealthPercentage;
            }
            set
            {
                m_nPlayerHealthPercentage = value;
            }
        }
        /// <summary>
        /// Fuel is compared against the round trip (current location to refinery plus refinery to
        /// home) in UpdateScreen and UpdateLocations, so a new value changes availability only at
        /// the next call of either method.
        /// </summary>
        public float PlayerFuel
        {
            get
            {
                return m_nPlayerFuel;
            }
            set
            {
                m_nPlayerFuel = value;
            }
        }
        /// <summary>
        /// Divides travel time in CreateStrings: ETA seconds = distance / (booster * 2 /
        /// Store_Config.BoosterJetLevel[0]), so a booster value equal to the first store level
        /// gives distance / 2 seconds.
        /// </summary>
        public int PlayerBoosterJet
        {
            get
            {
                return m_nPlayerBoosterJet;
            }
            set
            {
                m_nPlayerBoosterJet = value;
            }
        }
        /// <summary>
        /// Shown as the first number of the "Cargo: x of y" text and as the green bar, whose height
        /// is PlayerCargo / PlayerCargoLimit of the bar texture in SetPlayerVectors.
        /// </summary>
        public int PlayerCargo
        {
            get
            {
                return m_nPlayerCargo;
            }
            set
            {
                m_nPlayerCargo = value;
            }
        }
        /// <summary>
        /// A limit of zero makes SetPlayerVectors draw an empty green bar rather than divide by
        /// zero, because cargoToDraw becomes the full texture height and the source rectangle
        /// height becomes 0.
        /// </summary>
        public int PlayerCargoLimit
        {
            get
            {
                return m_nPlayerCargoLimit;
            }
            set
            {
                m_nPlayerCargoLimit = value;
            }
        }
        /// <summary>
        /// Scales the shown cargo limit, the hull percentage and the red bar. For example, a limit
        /// of 200 and a penalty of 0.75 give "Cargo: x of 150" and "Hull: 75%". Reset sets it to
        /// 1.0; before that it keeps the float default of 0.
        /// </summary>
        public float CargoPenalty
        {
            get
            {
                return m_nCargoPenalty;
            }
            set
            {
                m_nCargoPenalty = value;
            }
        }
        /// <summary>
        /// Seconds until the enemy arrives. CreateStrings splits it into hours, minutes and
        /// seconds, so 3725 is shown as "1h 2m 5s".
        /// </summary>
        public int EnemyCountdown
        {
            get
            {
                return m_nEnemyCountdown;
            }
            set
            {
                m_nEnemyCountdown = value;
            }
        }
        /// <summary>
        /// Shown as "Cash with Cargo" only when the home base is the selected target; the text is
        /// rebuilt only on a CreateStrings call with target level 0.
        /// </summary>
        public int TotalCargo
        {
            get
            {
                return m_nTotalCargo;
            }
            set
            {
                m_nTotalCargo = value;
            }
        }
        /// <summary>
        /// Like TotalCargo, turned into text only when CreateStrings runs with the home base
        /// selected.
        /// </summary>
        public int NextUpgradeCost
        {
            get
            {
                return m_nNextUpgradeCost;
            }
            set
            {
                m_nNextUpgradeCost = value;
            }
        }
        /// <summary>
        /// Like TotalCargo, turned into text only when CreateStrings runs with the home base
        /// selected.
        /// </summary>
        public int CurrentTechPoints
        {
            get
            {
                return m_nCurrentTechPoints;
            }
            set
            {
                m_nCurrentTechPoints = value;
            }
        }
        /// <summary>
        /// Number of active enemy boost entries. UpdateLocations adds one each time a refinery's
        /// countdown runs out and drops those at or below zero.
        /// </summary>
        public int BoostLevel
        {
            get
            {
                // Capped at 5 to match the five enemy lights drawn by Draw; the list itself can
                // hold more.
                if (m_nBoostLevel.Count > 5)
                    return 5;
                return m_nBoostLevel.Count;
            }
        }
        #endregion
        #endregion
        #endregion
        /// <summary>
        /// Sets Initial Variables 
        /// </summary>
        /// <param name="audio">GameAudio Variable</param>
        public Refinery(gameAudio audio)
        {
            m_Audio = audio;
            m_bTutorialFinished = false;
            m_bAtBase = false;
            m_bGoToStore = false;
            m_bStartMission = false;
            m_nShipHeight = 0;
            m_vLocationOnMap = new Vector2(3, 3);
            m_nSelectionTimer = 0;
            // Both buttons start as already pressed, so a button still held when this screen opens
            // must be released for one frame before HandleInput reacts to it.
            m_bButtonPreviouslyPressedY = true;
            m_bButtonPreviouslyPressedStart = true;
            m_vEnemyLights = new List<Vector2>();
            m_nLightTimer = 0;
            // Draw reads indexes 0 to 4 of this list, so it must hold at least these five
            // positions in this order.
            m_vEnemyLights.Add(Refinery_Config.EnemyLight1);
            m_vEnemyLights.Add(Refinery_Config.EnemyLight2);
            m_vEnemyLights.Add(Refinery_Config.EnemyLight3);
            m_vEnemyLights.Add(Refinery_Config.EnemyLight4);
            m_vEnemyLights.Add(Refinery_Config.EnemyLight5);
            m_nDistanceToTarget = 0;
            m_nTargetCargo = 0;
            // -1 marks no selection, so Draw shows the "Select a Refinery" prompt until a location
            // is picked.
            m_nTargetLevel = -1;
            m_bTargetTP = false;
            m_nRetrievalTime = 0.0f;
            m_nEnemyCountdown = Refinery_Config.EnemyArrivalInSeconds;
            m_nPlayerFuel = 0;
            m_nPlayerBoosterJet = 0;
            // Multipliers that AddLocation applies to map coordinates to turn them into screen
            // offsets from m_vMapPosition.
            m_nXOffSet = 0.6675f;
            m_nYOffSet = 0.6676301f;
            m_vSelectedLocation = Vector2.Zero;
            m_vCurrentLocation = Vector2.Zero;
            m_vTechLocation = Vector2.Zero;
            m_vDirection = Vector2.Zero;
            // (-1, -1) marks an unset position until AddLocation adds the energy 0 location, which
            // sets both the home base and the current position.
            m_vCurrentPos = new Vector2(-1, -1);
            m_vHomeBase = new Vector2(-1, -1);
            m_vNextPos = new Vector2(-1, -1);
            m_vHudLocation = new Vector2(1024, 288);
            m_vShipInformation = new Vector2(Refinery_Config.ShipInformationX, Refinery_Config.ShipInformationY);
            m_vRefineryInformation = new Vector2(Refinery_Config.RefineryInformationX, Refinery_Config.RefineryInformationY);
            m_vMapPosition = new Vector2(Refinery_Config.MapPositionX, Refinery_Config.MapPositionY);
        }
        /// <summary>
        /// Loads Content in the Refinery.cs
        /// </summary>
        /// <param name="services"></param>
        public void LoadContent(IServiceProvider services)
        {
            // The content manager is created on the first call and reused afterwards.
            if (m_Content == null)
                m_Content = new ContentManager(services, "Content");
            // On later calls, Unload releases every asset previously loaded through this manager
            // before all of them are loaded again, so every texture and font field is reassigned
            // below.
            m_Content.Unload();
            m_tMap = m_Content.Load<Texture2D>("Map/map");
            m_tMapOverlay = m_Content.Load<Texture2D>("Backgrounds/mini-blacked-blank");
            m_tRefinery1 = m_Content.Load<Texture2D>("Backgrounds/Minimap/level1_outline");
            m_tRefinery1Fill = m_Content.Load<Texture2D>("Backgrounds/Minimap/level1_fill");
            m_tRefinery2 = m_Content.Load<Texture2D>("Backgrounds/Minimap/level2_outline");
            m_tRefinery2Fill = m_Content.Load<Texture2D>("Backgrounds/Minimap/level2_fill");
            m_tRefinery3 = m_Content.Load<Texture2D>("Backgrounds/Minimap/level3_outline");
            m_tRefinery3Fill = m_Content.Load<Texture2D>("Backgrounds/Minimap/level3_fill");
            m_tRefinery4 = m_Content.Load<Texture2D>("Backgrounds/Minimap/level4_outline");
            m_tRefinery4Fill = m_Content.Load<Texture2D>("Backgrounds/Minimap/level4_fill");
            m_tRefinery5 = m_Content.Load<Texture2D>("Backgrounds/Minimap/level5_outline");
            m_tRefinery5Fill = m_Content.Load<Texture2D>("Backgrounds/Minimap/level5_fill");
            m_tHomebase = m_Content.Load<Texture2D>("Backgrounds/Minimap/base");
            m_tStartMission = m_Content.Load<Texture2D>("Map/StartMission");
            m_tGotoStore = m_Content.Load<Texture2D>("Map/Store");
            m_tPlayerHealthEmpty = m_Content.Load<Texture2D>(Level_Config.Player_Health_Empty);
            m_tPlayerHealthCurrent = m_Content.Load<Texture2D>(Level_Config.Player_Health_Full);
            m_tSelectedLocation = m_Content.Load<Texture2D>("Map/redCross");
            m_tTechT = m_Content.Load<Texture2D>("Overlays/TechT");
            m_tEnemyLight = m_Content.Load<Texture2D>(Refinery_Config.EnemyLightTexture);
            m_fMapFont = m_Content.Load<SpriteFont>("Fonts/MapHud");
            m_fMapFontSmaller = m_Content.Load<SpriteFont>("Fonts/MapHudSmaller");
            // Order matters: SetOtherValues measures the line height and CreateStrings measures
            // text widths, and CreateVectors uses both of them together with texture sizes to
            // place everything.
            SetOtherValues();
            CreateStrings();
            CreateVectors();
            // Locations are built only on the first load, so reloading content keeps the existing
            // map state, fill levels and countdowns.
            if (m_lLocations.Count == 0)
            {
                AddLocations();
                UpdateRefineryLocations();
            }
            // Recomputes fill rectangles, reachability and distances for the current fuel, then
            // rebuilds the text.
            UpdateScreen();
        }
        /// <summary>
        /// Creates Needed Strings and Values to Display.
        /// </summary>
        private void CreateStrings()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Any level other than 0, including -1 for no selection, builds the "Level n" header;
            // with -1 Draw shows the prompt instead, so that header is not displayed.
            if (m_nTargetLevel != 0)
            {
                sb.AppendFormat("Level {0}", m_nTargetLevel);
                m_sTextToDisplay = sb.ToString();
                m_nTextToDisplay = m_fMapFont.MeasureString(m_sTextToDisplay).X;
            }
            else
            {
                m_sTextToDisplay = "Home Base";
                m_nTextToDisplay = m_fMapFont.MeasureString(m_sTextToDisplay).X;
                // The three home base lines are rebuilt only in this branch, so their values stay
                // as of the last time the home base was selected.
                sb.AppendFormat("Cash with Cargo: {0}", m_nTotalCargo);
                m_sCashWithCargo = sb.ToString();
                sb.Remove(0, sb.Length);
                sb.AppendFormat("Next Upgrade Cost: {0}", m_nNextUpgradeCost);
                m_sNextUpgradeCost = sb.ToString();
                sb.Remove(0, sb.Length);
                sb.AppendFormat("Tech Points Collected: {0}", m_nCurrentTechPoints);
                m_sTechPointsCollected = sb.ToString();
            }
            // Fill percentage of the target = cargo / (level * Gribnacks_Per_Level) * 100, rounded
            // to 2 places; for example, 150 cargo at level 2 with 100 per level gives 75. For
            // level 0 or -1 the text is built but Draw does not show it.
            double nPercent = Math.Round((((float)m_nTargetCargo / (m_nTargetLevel * Refinery_Config.Gribnacks_Per_Level)) * 100.0f), 2);
            sb.Remove(0, sb.Length);
            sb.AppendFormat("Cargo Available: {0} {1}%", m_nTargetCargo, nPercent);
            m_sPercentFull = sb.ToString();
            sb.Remove(0, sb.Length);
            // Travel time in whole seconds. For example, a distance of 300 with the booster at the
            // first store level divides by 2, giving 150 seconds, shown as "2m 30s".
            int distance = (int)(m_nDistanceToTarget / (m_nPlayerBoosterJet * 2.0f / Store_Config.BoosterJetLevel[0]));
            // The first number is the distance to the target, which UpdateScreen and
            // UpdateLocations store as the straight-line distance from the current position; fuel
            // is shown rounded to a whole number.
            sb.AppendFormat("Uses {0} of {1} Fuel, ETA {2}m {3:D1}s", m_nDistanceToTarget, (int)Math.Round(m_nPlayerFuel), distance / 60, distance % 60);
            m_sETA = sb.ToString();
            // A retrieval time still equal to EnemyCaptureTime means the location's countdown has
            // not started, which happens only once it is full, so a placeholder is shown instead
            // of a time.
            if (m_nRetrievalTime == Refinery_Config.EnemyCaptureTime)
                m_sRetrievalTime = "-:--";
            else
            {
                sb.Remove(0, sb.Length);
                // The minutes and seconds come from the truncated value, so 125.7 is shown as "2m
                // 5s".
                sb.AppendFormat("Enemy Retrieval in {0}m {1}s", (int)(m_nRetrievalTime / 60), ((int)m_nRetrievalTime) % 60);
                m_sRetrievalTime = sb.ToString();
            }
            m_sTechPoint = "Tech Available";
            m_sNoSelection1 = "Select a Refinery";
            m_sNoSelection2 = "for more information";
            m_nNoSelection1 = m_fMapFont.MeasureString(m_sNoSelection1).X;
            m_nNoSelection2 = m_fMapFont.MeasureString(m_sNoSelection2).X;
            int nHour;
            int nMinute;
            int nSecond;
            // Integer division splits the countdown: the hours first, then the minutes of what
            // remains, then the leftover seconds.
            nHour = m_nEnemyCountdown / 3600;
            nMinute = (m_nEnemyCountdown - (nHour * 3600)) / 60;
            nSecond = m_nEnemyCountdown - (nHour * 3600) - (nMinute * 60);
            sb.Remove(0, sb.Length);
            sb.AppendFormat("{0:D1}h {1:D1}m {2:D1}s", nHour, nMinute, nSecond);
            m_sEnemyArrivalTime = sb.ToString();
            // Measured in the smaller font because the ship panel draws these two lines with
            // m_fMapFontSmaller.
            m_nEnemyArrivalTime = m_fMapFontSmaller.MeasureString(m_sEnemyArrivalTime).X;
            m_sEnemyArrivalHeader = "Enemy Arrives in";
            m_nEnemyArrivalHeader = m_fMapFontSmaller.MeasureString(m_sEnemyArrivalHeader).X;
            sb.Remove(0, sb.Length);
            // The shown limit is the base limit scaled by CargoPenalty and rounded, so damage
            // shrinks the usable hold in the text.
            sb.AppendFormat("Cargo: {0} of {1}", m_nPlayerCargo, (int)Math.Round(m_nPlayerCargoLimit * CargoPenalty));
            m_sPlayerCargo = sb.ToString();
            sb.Remove(0, sb.Length);
            sb.AppendFormat("Fuel: {0}", (int)Math.Round(m_nPlayerFuel));
            m_sPlayerFuel = sb.ToString();
            sb.Remove(0, sb.Length);
            // Hull text uses CargoPenalty as the fraction of hull left, for example 0.9 gives
            // "Hull: 90%".
            sb.AppendFormat("Hull: {0}%", (int)Math.Round(CargoPenalty * 100.0f));
            m_sPlayerHealthPercentage = sb.ToString();
        }
        /// <summary>
        /// Creates Vector2(s) for the Refinery.cs.
        /// </summary>
        private void CreateVectors()
        {
            // Button rectangles take their size from the loaded textures, so this must run after
            // LoadContent has loaded them.
            m_rMenuPlay = new Rectangle(Refinery_Config.StartIconX, Refinery_Config.StartIconY, m_tStartMission.Width, m_tStartMission.Height);
            m_rMenuStore = new Rectangle(Refinery_Config.StoreIconX, Refinery_Config.StoreIconY, m_tGotoStore.Width, m_tGotoStore.Height);
            m_rMapOverlay = new Rectangle(Refinery_Config.MiniMapX, Refinery_Config.MiniMapY, Refinery_Config.MiniMapWidth, Refinery_Config.MiniMapHeight);
            // Vertical positions are multiples of m_nShipHeight, the line height, so 0.2, 1.2, 2.2
            // and so on stack the rows one line apart; 191 is half of the refinery panel width,
            // which centres the header.
            m_vHeaderText = m_vRefineryInformation + new Vector2(191.0f - (m_nTextToDisplay / 2), m_nShipHeight * 0.2f);
            // The home base rows reuse the same row slots as the refinery rows, and Draw picks
            // just one set by target level, so they never overlap on screen.
            if (m_nTargetLevel == 0)
            {
                m_vRepair = m_vRefineryInformation + new Vector2(10.0f, m_nShipHeight * 1.2f);
                m_vCashWithCargo = m_vRefineryInformation + new Vector2(10.0f, m_nShipHeight * 3.2f);
                m_vNextUpgradeCost = m_vRefineryInformation + new Vector2(10.0f, m_nShipHeight * 4.2f);
                m_vTechPointsCollected = m_vRefineryInformation + new Vector2(10.0f, m_nShipHeight * 5.2f);
            }
            m_vPercentFull = m_vRefineryInformation + new Vector2(10.0f, m_nShipHeight * 1.2f);
            m_vETA = m_vRefineryInformation + new Vector2(10.0f, m_nShipHeight * 2.2f);
            m_vRetrievalTime = m_vRefineryInformation + new Vector2(10.0f, m_nShipHeight * 3.2f);
            m_vTechPoint = m_vRefineryInformation + new Vector2(10.0f, m_nShipHeight * 4.2f);
            m_vNoSelection1 = m_vRefineryInformation + new Vector2(191.0f - (m_nNoSelection1 / 2), m_nShipHeight * 0.2f);
            m_vNoSelection2 = m_vRefineryInformation + new Vector2(191.0f - (m_nNoSelection2 / 2), m_nShipHeight * 1.2f);
            SetPlayerVectors();
            // 103 is half of m_nGeneralDisplayWidth, so these two lines are centred in the ship
            // panel.
            m_vEnemyArrivalHeader = m_vShipInformation + new Vector2(103.0f - (m_nEnemyArrivalHeader / 2), m_nShipHeight * 0.2f);
            m_vEnemyArrivalTime = m_vShipInformation + new Vector2(103.0f - (m_nEnemyArrivalTime / 2), m_nShipHeight * 1.2f);
        }
        /// <summary>
        /// This is to Set the Player Vectors IF You Get More Cargo For Better Space.
        /// </summary>
        public void SetPlayerVectors()
        {
            // Public so the caller can reposition and resize the ship bars after cargo or damage
            // changes without rebuilding the rest of the layout.
            m_vPlayerCargo = m_vShipInformation + new Vector2(10.0f, m_nShipHeight * 2.2f);
            m_vPlayerFuel = m_vShipInformation + new Vector2(10.0f, m_nShipHeight * 3.2f);
            m_vPlayerHealthPercentage = m_vShipInformation + new Vector2(10.0f, m_nShipHeight * 4.2f);
            // Red bar height in pixels is the part of the texture not covered by CargoPenalty,
            // measured from the top. With a 100-pixel texture and a penalty of 0.75 it is 25, so
            // the top quarter shows red.
            int healthToDraw = m_tPlayerHealthCurrent.Height - (int)(m_tPlayerHealthCurrent.Height * CargoPenalty);
            int cargoToDraw;
            if (PlayerCargoLimit == 0)
                cargoToDraw = m_tPlayerHealthCurrent.Height;
            else
                cargoToDraw = m_tPlayerHealthCurrent.Height - (int)(m_tPlayerHealthCurrent.Height * ((float)PlayerCargo / PlayerCargoLimit));
            m_vPlayerHealthEmpty = m_vShipInformation + new Vector2(50.0f, m_nShipHeight * 2.8f);
            // The fill is drawn at a fixed offset inside the border texture drawn at
            // m_vPlayerHealthEmpty.
            m_vPlayerHealthCurrent = m_vPlayerHealthEmpty + new Vector2(7.0f, 9.0f);
            m_rPlayerHealthCurrent = new Rectangle(0, 0, m_tPlayerHealthCurrent.Width, healthToDraw);
            // The green part is drawn lower by cargoToDraw and uses the matching source rows, so
            // it stays aligned with the bottom of the bar.
            m_vPlayerCargoCurrent = m_vPlayerHealthCurrent + new Vector2(0, cargoToDraw);
            m_rPlayerCargoCurrent = new Rectangle(0, cargoToDraw, m_tPlayerHealthCurrent.Width, m_tPlayerHealthCurrent.Height - cargoToDraw);
        }
        /// <summary>
        /// This is Used for Setting Values Not Set In Other Spot, Like MeasureString.
        /// </summary>
        private void SetOtherValues()
        {
            // The height of "M" in the large font serves as the line height for every vertical
            // offset in CreateVectors and SetPlayerVectors.
            m_nShipHeight = m_fMapFont.MeasureString("M").Y;
        }
        /// <summary>
        /// Resets a Selected Location to False if Not Chosen
        /// </summary>
        public void ResetSelection()
        {
            // Clears the selected flag on every location and all selected-target data, so Draw
            // falls back to the prompt. m_vStartPos is kept, so the next thumbstick search still
            // starts from the last chosen location.
            foreach (Location l in m_lLocations)
                l.SelectedLocation = false;
            m_bValidSelection = false;
            m_nDistanceToTarget = 0;
            m_nTargetCargo = 0;
            m_nTargetLevel = -1;
            m_nRetrievalTime = 0.0f;
            m_bTargetTP = false;
        }
        /// <summary>
        /// Updates Refinery.cs.
        /// </summary>
        /// <param name="tutorialFinished">If the Tutorial Is Finished</param>
        /// <param name="gameTime">Game Time for Events to Happen</param>
        /// <param name="index">Player Index for Controller Support</param>
        public void Update(bool tutorialFinished, GameTime gameTime, PlayerIndex index)
        {
            m_bTutorialFinished = tutorialFinished;
            float timeElapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            m_Index = index;
            // The light cycle lasts count / 2 + 0.5 seconds. With 3 boost entries it lasts 2.0 s:
            // lights 0, 1 and 2 come on at 0.5, 1.0 and 1.5 s in Draw, all three stay lit until
            // the wrap, and none are lit during the first half second. Subtracting the period,
            // rather than zeroing the timer, keeps the leftover time.
            m_nLightTimer += timeElapsed;
            if(m_nLightTimer > (m_nBoostLevel.Count / 2.0f) + 0.5f)
                m_nLightTimer -= (m_nBoostLevel.Count / 2.0f) + 0.5f;
            
            // Cooldown after a selection move; HandleInput returns before reading the stick or
            // buttons until it reaches zero, so a held stick steps one refinery per
            // playerSelectionTimer.
            if (m_nSelectionTimer > 0)
            {
                m_nSelectionTimer -= timeElapsed;
                if (m_nSelectionTimer < 0)
                    m_nSelectionTimer = 0;
            }
            // Cleared each frame; only a successful FindNextRefinery sets it, and the selected
            // location's data is then copied into the target fields in the same frame.
            m_bDoAction = false;
            HandleInput(gameTime);
            if (m_bDoAction)
            {
                UpdateRefineryOnClick();
            }
        }
        /// <summary>
        /// Handles Any Input for Refinery.cs.
        /// </summary>
        /// <param name="gameTime">GameTime for input.</param>
        private void HandleInput(GameTime gameTime)
        {
            GamePadState padState = GamePad.GetState(m_Index);
            // With the pad disconnected nothing changes, including the previous-press flags.
            if (!padState.IsConnected)
                return;
            GamePadThumbSticks thumbSticks = padState.ThumbSticks;
            // The cooldown blocks the buttons as well as the stick.
            if (m_nSelectionTimer != 0)
                return;
            // A deadzone of 0.5 on either axis; a push past it on just one axis is enough to
            // search in that direction.
            if (thumbSticks.Left.Y < -0.5f || thumbSticks.Left.Y > 0.5f || thumbSticks.Left.X < -0.5f|| thumbSticks.Left.X > 0.5f)
            {
                m_vDirection.X = thumbSticks.Left.X;
                m_vDirection.Y = thumbSticks.Left.Y;
                FindNextRefinery();
            }
            // Edge-triggered: Y must have been released on an earlier frame, and the store opens
            // only while the current location is the home base.
            if (m_bButtonPreviouslyPressedY == false && padState.Buttons.Y == ButtonState.Pressed && m_bAtBase)
            {
                m_bGoToStore = true;
                m_bButtonPreviouslyPressedY = true;
                // Both flags are set, so neither button can fire again until it is seen released.
                m_bButtonPreviouslyPressedStart = true;
                return;
            }
            // A starts a mission only when a location is selected and no store request is pending.
            if (m_bButtonPreviouslyPressedStart == false && padState.Buttons.A == ButtonState.Pressed && !m_bGoToStore && m_bValidSelection)
            {
                m_bStartMission = true;
                m_bButtonPreviouslyPressedY = true;
                m_bButtonPreviouslyPressedStart = true;
                return;
            }
            // Stores this frame's button states so the next frame can detect a fresh press.
            m_bButtonPreviouslyPressedY = (padState.Buttons.Y == ButtonState.Pressed) ? true : false;
            m_bButtonPreviouslyPressedStart = (padState.Buttons.A == ButtonState.Pressed) ? true : false;
        }
        /// <summary>
        /// Finds The Next Refinery Location With an Input
        /// </summary>
        private void FindNextRefinery()
        {
            float refineryDistance = -1.0f;
            int refineryIndex = -1;
            m_vDebugList.Clear();
            // Casts an 800-pixel ray from m_vStartPos in the stick direction; Y is negated because
            // stick up is positive while screen Y grows downward.
            m_vEndPos.X = m_vStartPos.X + 800.0f * m_vDirection.X;
            m_vEndPos.Y = m_vStartPos.Y + 800.0f * m_vDirection.Y * -1.0f;
            for(int i = 0; i < m_lLocations.Count; i++)
            {
                Location l = m_lLocations[i];
                // Only locations within fuel range that are neither the ship's current location
                // nor already selected can be picked.
                if (l.Available && !l.CurrentLocation && !l.SelectedLocation)
                {
                    m_tSelectionTexture = GetRefinery(l.Energy);
                    // The default hit area is a box grown by one texture size on every side, from
                    // -width to +2 width, tested through its two diagonals: Left to Right and
                    // Bottom to Top.
                    Vector2 Left = new Vector2(l.DrawLocation.X - m_tSelectionTexture.Width, l.DrawLocation.Y - m_tSelectionTexture.Height);
                    Vector2 Right = new Vector2(l.DrawLocation.X + m_tSelectionTexture.Width * 2, l.DrawLocation.Y + m_tSelectionTexture.Height * 2);
                    Vector2 Bottom = new Vector2(l.DrawLocation.X - m_tSelectionTexture.Width, l.DrawLocation.Y + m_tSelectionTexture.Height * 2);
                    Vector2 Top = new Vector2(l.DrawLocation.X + m_tSelectionTexture.Width * 2, l.DrawLocation.Y - m_tSelectionTexture.Height);
                    // The closer the search point is on either axis, the smaller the hit box:
                    // within 60 pixels of the centre on X or Y the texture's own bounds are used,
                    // and within 100 pixels a box grown by half a texture on each side is used.
                    if (Math.Abs(m_vStartPos.X - l.DrawLocation.X - m_tSelectionTexture.Width / 2) < 60 || Math.Abs(m_vStartPos.Y - l.DrawLocation.Y - m_tSelectionTexture.Height / 2) < 60)
                    {
                        Left = new Vector2(l.DrawLocation.X, l.DrawLocation.Y);
                        Right = new Vector2(l.DrawLocation.X + m_tSelectionTexture.Width, l.DrawLocation.Y + m_tSelectionTexture.Height);
                        Bottom = new Vector2(l.DrawLocation.X, l.DrawLocation.Y + m_tSelectionTexture.Height);
                        Top = new Vector2(l.DrawLocation.X + m_tSelectionTexture.Width, l.DrawLocation.Y);
                    }
                    else if (Math.Abs(m_vStartPos.X - l.DrawLocation.X - m_tSelectionTexture.Width / 2) < 100 || Math.Abs(m_vStartPos.Y - l.DrawLocation.Y - m_tSelectionTexture.Height / 2) < 100)
                    {
                        Left = new Vector2(l.DrawLocation.X - m_tSelectionTexture.Width / 2, l.DrawLocation.Y - m_tSelectionTexture.Height / 2);
                        Right = new Vector2(l.DrawLocation.X + m_tSelectionTexture.Width * 3 / 2, l.DrawLocation.Y + m_tSelectionTexture.Height * 3 / 2);
                        Bottom = new Vector2(l.DrawLocation.X - m_tSelectionTexture.Width / 2, l.DrawLocation.Y + m_tSelectionTexture.Height * 3 / 2);
                        Top = new Vector2(l.DrawLocation.X + m_tSelectionTexture.Width * 3 / 2, l.DrawLocation.Y - m_tSelectionTexture.Height / 2);
                    }
                    // A location is hit when the ray crosses either diagonal. Every diagonal built
                    // above runs from smaller to larger X, which CheckLine's range test relies on.
                    if (CheckLine(m_vStartPos, m_vEndPos, Left, Right) || CheckLine(m_vStartPos, m_vEndPos, Bottom, Top))
                    {
                        Vector2 Middle = new Vector2(l.DrawLocation.X + (m_tSelectionTexture.Width / 2), l.DrawLocation.Y + (m_tSelectionTexture.Height / 2));
                        // Squared distance from the search origin to the centre is enough for
                        // ordering and avoids a square root.
                        float distance = (float)(Math.Pow(Middle.X - m_vStartPos.X, 2) + Math.Pow(Middle.Y - m_vStartPos.Y, 2));
                        // A refineryDistance of -1 means no hit has been found yet, so the first
                        // hit is always taken.
                        if (refineryDistance == -1 || distance < refineryDistance)
                        {
                            refineryDistance = distance;
                            refineryIndex = i;
                        }
                    }
                }
            }
            // With no hit, the selection, the cooldown and the search origin stay unchanged.
            if (refineryIndex == -1)
                return;
            m_Audio.PlaySound(audioType.UI_MENU_UP);
            // Clears the previous target before marking the new one; UpdateRefineryOnClick refills
            // the target data in the same frame because m_bDoAction is set.
            ResetSelection();
            m_lLocations[refineryIndex].SelectedLocation = true;
            m_bDoAction = true;
            m_nSelectionTimer = Refinery_Config.playerSelectionTimer;
            m_tSelectionTexture = GetRefinery(m_lLocations[refineryIndex].Energy);
            // The search origin moves to the new selection's centre, so successive pushes walk
            // from one refinery to the next.
            m_vStartPos = new Vector2(m_lLocations[refineryIndex].DrawLocation.X + (m_tSelectionTexture.Width / 2), m_lLocations[refineryIndex].DrawLocation.Y + (m_tSelectionTexture.Height / 2));
        }
        /// <summary>
        /// Checks Two Lines to Determine if They Collide or Not
        /// </summary>
        /// <param name="Line1Start">Line1 Start Position</param>
        /// <param name="Line1End">Line1 End Position</param>
        /// <param name="Line2Start">Line2 Start Position</param>
        /// <param name="Line2End">Line2 End Position</param>
        /// <returns>True if they collide, false if not.</returns>
        private static bool CheckLine(Vector2 Line1Start, Vector2 Line1End, Vector2 Line2Start, Vector2 Line2End)
        {
            // A vertical ray has no finite slope, so it is tested directly: the second segment's
            // start Y must lie strictly between the ray's end Y values and its X endpoints must
            // lie on opposite sides of the ray.
            if (Line1End.X - Line1Start.X == 0)
            {
                if (((Line2Start.Y > Line1Start.Y && Line2Start.Y < Line1End.Y) || (Line2Start.Y < Line1Start.Y && Line2Start.Y > Line1End.Y)) &&
                    ((Line2End.X > Line1Start.X && Line2Start.X < Line1Start.X) || (Line2End.X < Line1Start.X && Line2Start.X > Line1Start.X)))
                    return true;
                return false;
            }
            float m1, m2, b1, b2, dotX;
            // Both lines are put in slope-intercept form y = m x + b.
            m1 = (Line1End.Y - Line1Start.Y) / (Line1End.X - Line1Start.X);
            m2 = (Line2End.Y - Line2Start.Y) / (Line2End.X - Line2Start.X);
            b1 = Line1Start.Y - m1 * Line1Start.X;
            b2 = Line2Start.Y - m2 * Line2Start.X;
            // Equal slopes count as a hit only when the intercepts also match, meaning the two
            // lines coincide.
            if (m1 == m2)
            {
                return b1 == b2;
            }
            // X coordinate where the two lines meet, from m1 x + b1 = m2 x + b2.
            dotX = (b1 - b2) / (m2 - m1);
            // The meeting point must lie within the ray's X range in either direction, and within
            // the second segment's X range taken in start-to-end order.
            if ((Line1Start.X <= dotX && dotX <= Line1End.X &&
                     Line2Start.X <= dotX && dotX <= Line2End.X) ||
                    (Line1End.X <= dotX && dotX <= Line1Start.X &&
                     Line2Start.X <= dotX && dotX <= Line2End.X))
                return true;
            return false;
        }
        /// <summary>
        /// Updates Refinery When a Click Happens
        /// </summary>
        private void UpdateRefineryOnClick()
        {
            // Copies the first selected location's data into the target fields, and stops there.
            foreach (Location l in m_lLocations)
            {
                if (l.SelectedLocation)
                {
                    m_vNextPos = l.Position;
                    m_bValidSelection = true;
                    m_nDistanceToTarget = (int)l.DistanceToTarget;
                    m_nTargetCargo = (int)l.Gribnacks;
                    m_nTargetLevel = l.Energy;
                    m_nRetrievalTime = l.TimeRemaining;
                    // The tech line is shown only for locations not yet visited.
                    m_bTargetTP = !(l.Visited);
                    m_tSelectionTexture = GetRefinery(l.Energy);
                    // Keeps the search origin on the selected location's centre.
                    m_vStartPos = new Vector2(l.DrawLocation.X + (m_tSelectionTexture.Width / 2), l.DrawLocation.Y + (m_tSelectionTexture.Height / 2));
                    var x = Math.Pow(l.Position.X - m_vHomeBase.X, 2);
                    var y = Math.Pow(l.Position.Y - m_vHomeBase.Y, 2);
                    m_nDistanceHome = Math.Sqrt(x + y);
                    // Strings come before vectors because CreateVectors centres the header using
                    // the width measured in CreateStrings.
                    CreateStrings();
                    CreateVectors();
                    break;
                }
            }
        }
        /// <summary>
        /// Updates List of Locations in the Refinery.cs.
        /// </summary>
        private void UpdateRefineryLocations()
        {
            foreach (Location l in m_lLocations)
            {
                // The selected location becomes the ship's current location and loses its selected
                // flag, and the search origin moves to its centre.
                if (l.SelectedLocation)
                {
                    m_vCurrentPos = l.Position;
                    l.CurrentLocation = true;
                    l.SelectedLocation = false;
                    m_tSelectionTexture = GetRefinery(l.Energy);
                    m_vStartPos = new Vector2(l.DrawLocation.X + (m_tSelectionTexture.Width / 2), l.DrawLocation.Y + (m_tSelectionTexture.Height / 2));
                    // m_bAtBase follows whether the new current location is the home base, which
                    // enables the store button.
                    if (l.Energy == 0)
                        m_bAtBase = true;
                    else
                        m_bAtBase = false;
                }
            }
        }
        /// <summary>
        /// Connector to Draw Refinery.cs.
        /// </summary>
        /// <param name="spriteBatch">Sprite Batch for Drawing</param>
        public void Draw(SpriteBatch spriteBatch)
        {
            // The map background is drawn first so every marker lands on top of it.
            spriteBatch.Draw(m_tMap, Vector2.Zero, Color.White);
            Texture2D current;
            Texture2D fill;
            foreach (Location l in m_lLocations)
            {
                current = GetRefinery(l.Energy);
                fill = GetRefineryFill(l.Energy);
                // Reachable is set once a location fits the fuel range and is cleared only when
                // Reset rebuilds the locations, so red marks places that were reachable before but
                // no longer are.
                if (l.Reachable && !l.Available)
                {
                    spriteBatch.Draw(current, l.DrawLocation, Color.Red);
                    // The fill is drawn through ResourceFillLine into DrawOverlay, so only the
                    // filled bottom part of the fill texture appears.
                    spriteBatch.Draw(fill, l.DrawOverlay, l.ResourceFillLine, Color.Red);
                }
                else if (!l.Available)
                {
                    // Never-reachable locations show the whole fill texture under a gray outline.
                    spriteBatch.Draw(fill, l.DrawLocation, Color.White);
                    spriteBatch.Draw(current, l.DrawLocation, Color.Gray);
                }
                else if (l.CurrentLocation)
                {
                    // The current location is drawn as an outline only.
                    spriteBatch.Draw(current, l.DrawLocation, Color.Aqua);
                }
                else
                {
                    spriteBatch.Draw(current, l.DrawLocation, Color.LimeGreen);
                    spriteBatch.Draw(fill, l.DrawOverlay, l.ResourceFillLine, Color.LimeGreen);
                    // Unvisited, available locations get a blue tech mark at their top-left
                    // corner.
                    if (!l.Visited)
                    {
                        m_vTechLocation.X = l.DrawLocation.X;
                        m_vTechLocation.Y = l.DrawLocation.Y;
                        spriteBatch.Draw(m_tTechT, m_vTechLocation, Color.Blue);
                    }
                }
                if (l.SelectedLocation)
                {
                    // Centres the red cross on the location's texture, whichever size the refinery
                    // texture is.
                    m_vSelectedLocation.X = l.DrawLocation.X - (m_tSelectedLocation.Width - current.Width) / 2;
                    m_vSelectedLocation.Y = l.DrawLocation.Y - (m_tSelectedLocation.Height - current.Height) / 2;
                    spriteBatch.Draw(m_tSelectedLocation, m_vSelectedLocation, Color.White);
                }
            }
            //Draw Refinery Information
            if (m_nTargetLevel != -1)
            {
                // Level 0 means the home base: it shows repair, ETA, cash, upgrade cost and tech
                // points instead of cargo and retrieval time.
                if (m_nTargetLevel == 0)
                {
                    spriteBatch.DrawString(m_fMapFont, m_sTextToDisplay, m_vHeaderText, Color.Black);
                    spriteBatch.DrawString(m_fMapFont, m_sRepair, m_vRepair, Color.Black);
                    spriteBatch.DrawString(m_fMapFont, m_sETA, m_vETA, Color.Black);
                    spriteBatch.DrawString(m_fMapFont, m_sCashWithCargo, m_vCashWithCargo, Color.Black);
                    spriteBatch.DrawString(m_fMapFont, m_sNextUpgradeCost, m_vNextUpgradeCost, Color.Black);
                    spriteBatch.DrawString(m_fMapFont, m_sTechPointsCollected, m_vTechPointsCollected, Color.Black);
                }
                else
                {
                    spriteBatch.DrawString(m_fMapFont, m_sTextToDisplay, m_vHeaderText, Color.Black);
                    spriteBatch.DrawString(m_fMapFont, m_sPercentFull, m_vPercentFull, Color.Black);
                    spriteBatch.DrawString(m_fMapFont, m_sETA, m_vETA, Color.Black);
                    spriteBatch.DrawString(m_fMapFont, m_sRetrievalTime, m_vRetrievalTime, Color.Red);
                    // The tech line appears only when the selected location was not visited.
                    if (m_bTargetTP)
                        spriteBatch.DrawString(m_fMapFont, m_sTechPoint, m_vTechPoint, Color.Blue);
                }
            }
            else
            {
                spriteBatch.DrawString(m_fMapFont, m_sNoSelection1, m_vNoSelection1, Color.Black);
                spriteBatch.DrawString(m_fMapFont, m_sNoSelection2, m_vNoSelection2, Color.Black);
            }
            //Draw Player Information
            spriteBatch.DrawString(m_fMapFontSmaller, m_sEnemyArrivalHeader, m_vEnemyArrivalHeader, Color.Black);
            spriteBatch.DrawString(m_fMapFontSmaller, m_sEnemyArrivalTime, m_vEnemyArrivalTime, Color.Black);
            // Any penalty other than exactly 1.0 draws the cargo text in red.
            if (CargoPenalty == 1.0f)
            {
                spriteBatch.DrawString(m_fMapFontSmaller, m_sPlayerCargo, m_vPlayerCargo, Color.Black);
            }
            else
            {
                spriteBatch.DrawString(m_fMapFontSmaller, m_sPlayerCargo, m_vPlayerCargo, Color.Red);
            }
            // Draw order: red lost-hull part, then green cargo part, then the border texture on
            // top of both.
            spriteBatch.Draw(m_tPlayerHealthCurrent, m_vPlayerHealthCurrent, m_rPlayerHealthCurrent, Color.Red);
            spriteBatch.Draw(m_tPlayerHealthCurrent, m_vPlayerCargoCurrent, m_rPlayerCargoCurrent, Color.Green);
            spriteBatch.Draw(m_tPlayerHealthEmpty, m_vPlayerHealthEmpty, Color.White);
            // The store button is drawn only at the home base; the start button is grayed out
            // until a location is selected.
            if (m_bAtBase)
                spriteBatch.Draw(m_tGotoStore, m_rMenuStore, Color.White);
            if (m_bValidSelection)
                spriteBatch.Draw(m_tStartMission, m_rMenuPlay, Color.White);
            else
                spriteBatch.Draw(m_tStartMission, m_rMenuPlay, Color.SlateGray);
            // Exactly five lights are drawn; lights at or beyond the boost count stay in the off
            // color.
            for (int i = 0; i < 5; i++)
            {
                Vector2 v = m_vEnemyLights[i];
                // Light i turns on once the cycle timer passes (i + 1) / 2 seconds, so active
                // lights come on one at a time every half second.
                if (i < m_nBoostLevel.Count && m_nLightTimer >= (i + 1) / 2.0f)
                {
                    spriteBatch.Draw(m_tEnemyLight, v, Refinery_Config.EnemyLightOnColor);
                }
                else
                {
                    spriteBatch.Draw(m_tEnemyLight, v, Refinery_Config.EnemyLightOffColor);
                }
            }
        }
        /// <summary>
        /// Updates Refinery Screen
        /// </summary>
        public void UpdateScreen()
        {
            Texture2D texture;
            float percent;
            int nDrawArea;
            foreach (Location l in m_lLocations)
            {
                // Fill source rectangle: with a 40-pixel texture at 0.25 full, nDrawArea is 30, so
                // source rows 30 to 39 are drawn.
                percent = l.CurrentPercentage();
                texture = GetRefinery(l.Energy);
                nDrawArea = texture.Height - (int)(texture.Height * percent);
                l.ResourceFillLine = new Rectangle(0, nDrawArea, texture.Width, texture.Height - nDrawArea);
                var x1 = Math.Pow(m_vCurrentPos.X - l.Position.X, 2);
                var y1 = Math.Pow(m_vCurrentPos.Y - l.Position.Y, 2);
                var dist1 = Math.Sqrt(x1 + y1);
                var x2 = Math.Pow(l.Position.X - m_vHomeBase.X, 2);
                var y2 = Math.Pow(l.Position.Y - m_vHomeBase.Y, 2);
                var dist2 = Math.Sqrt(x2 + y2);
                // A location is available when going from the current position to it and then home
                // costs less than the fuel, for example 120 + 90 = 210 against 250 fuel. For the
                // home base the second leg is 0.
                if (dist1 + dist2 < m_nPlayerFuel)
                {
                    l.Available = true;
                    l.Reachable = true;
                }
                else
                    l.Available = false;
                // Stored as the one-way distance from the current position, which the ETA and fuel
                // text show.
                l.DistanceToTarget = dist1;
            }
            // Only the text is rebuilt here; positions keep the last layout from CreateVectors.
            CreateStrings();
        }
        /// <summary>
        /// Updates Locations
        /// </summary>
        /// <param name="time">Game Time Used In Calculations</param>
        /// <returns>A Float Of Gribnacks</returns>
        public float UpdateLocations(float time)
        {
            Texture2D texture;
            float percent;
            int nDrawArea;
            float gribncks = 0;
            // Order matters: the selected location first becomes the current one, then
            // ResetSelection clears the selection flags that UpdateRefineryLocations reads.
            UpdateRefineryLocations();
            ResetSelection();
            // Drops boost entries at or below zero; i is decremented so the element that moved
            // into the freed index is checked too.
            for (int i = 0; i < m_nBoostLevel.Count; i++)
            {
                if (m_nBoostLevel[i] <= 0)
                {
                    m_nBoostLevel.Remove(m_nBoostLevel[i]);
                    i--;
                }
            }
            foreach (Location l in m_lLocations)
            {
                // Advances fill or countdown; the home base and locations never reachable do not
                // change.
                l.Update(time);
                // A countdown at exactly zero, which Location.Update clamps to, means the enemy
                // took the cargo. The amount is added to the returned total, the stock empties
                // (which also clears Full), the countdown restarts and one more enemy light comes
                // on.
                if (l.TimeRemaining == 0)
                {
                    gribncks += l.Gribnacks;
                    l.Gribnacks = 0;
                    l.TimeRemaining = Refinery_Config.EnemyCaptureTime;
                    m_nBoostLevel.Add(Refinery_Config.EnemyBoostTime);
                }
                percent = l.CurrentPercentage();
                texture = GetRefinery(l.Energy);
                nDrawArea = texture.Height - (int)(texture.Height * percent);
                // The screen overlay starts nDrawArea pixels below the location's top and is as
                // tall as the filled part, matching the source rectangle set below.
                int beginPoint = l.DrawLocation.Y + nDrawArea;
                l.ResourceFillLine = new Rectangle(0, nDrawArea, texture.Width, texture.Height - nDrawArea);
                int overlayLength = texture.Height - nDrawArea;
                l.DrawOverlay = new Rectangle(l.DrawLocation.X, beginPoint, texture.Width, overlayLength);
                var x1 = Math.Pow(m_vCurrentPos.X - l.Position.X, 2);
                var y1 = Math.Pow(m_vCurrentPos.Y - l.Position.Y, 2);
                var dist1 = Math.Sqrt(x1 + y1);
                var x2 = Math.Pow(l.Position.X - m_vHomeBase.X, 2);
                var y2 = Math.Pow(l.Position.Y - m_vHomeBase.Y, 2);
                var dist2 = Math.Sqrt(x2 + y2);
                if (dist1 + dist2 < m_nPlayerFuel)
                {
                    l.Available = true;
                    l.Reachable = true;
                }
                else
                    l.Available = false;
                l.DistanceToTarget = dist1;
            }
            // Both text and layout are rebuilt, since the header width or the fill values may have
            // changed.
            CreateStrings();
            CreateVectors();
            return gribncks;
        }
        /// <summary>
        /// Adds Locations
        /// </summary>
        /// <param name="startpos">Start Position</param>
        /// <param name="energy">Tier Level</param>
        public void AddLocation(Vector2 startpos, int energy)
        {
            Location l = new Location();
            Texture2D texture;
            Vector2 drawPos = m_vMapPosition;
            l.Position = startpos;
            // The Energy setter draws a random stock; the lines below replace it, with a fixed 375
            // for level 1 and a new random value in the energy * 1000 range otherwise.
            l.Energy = energy;
            if (energy == 1)
            {
                l.Gribnacks = 375f;
            }
            else
                l.Gribnacks = staticMembers.Random(energy * 1000);
            texture = GetRefinery(l.Energy);
            // The screen position is m_vMapPosition plus the scaled coordinate, moved back by half
            // the texture so the texture is centred on the point. For X = 100 and a 30-pixel
            // texture this adds 66.75 - 15 = 51.75, truncated when the rectangle is built.
            drawPos.X += (l.Position.X * m_nXOffSet - (texture.Width / 2));
            drawPos.Y += (l.Position.Y * m_nYOffSet - (texture.Height / 2));
            l.DrawLocation = new Rectangle((int)drawPos.X, (int)drawPos.Y, texture.Width, texture.Height);
            // For the home base CurrentPercentage returns 0, so nDrawArea equals the texture
            // height and the overlay has zero height.
            float percent = l.CurrentPercentage();
            int nDrawArea = texture.Height - (int)(texture.Height * percent);
            int beginPoint = l.DrawLocation.Y + nDrawArea;
            int overlayLength = texture.Height - nDrawArea;
            l.DrawOverlay = new Rectangle(l.DrawLocation.X, beginPoint, texture.Width, overlayLength);
            l.ResourceFillLine = new Rectangle(0, nDrawArea, texture.Width, texture.Height - nDrawArea);
            // The energy 0 location becomes the home base and the current location. It is marked
            // visited so it never shows a tech mark, and its centre becomes the first search
            // origin.
            if (energy == 0)
            {
                l.CurrentLocation = true;
                l.Visited = true;
                m_vHomeBase = l.Position;
                m_vCurrentPos = l.Position;
                m_bAtBase = true;
                m_vStartPos = new Vector2(l.DrawLocation.X + (texture.Width / 2), l.DrawLocation.Y + (texture.Height / 2));
            }
            m_lLocations.Add(l);
        }
        /// <summary>
        /// Adds the Locations in Predetermined Places in an Array
        /// </summary>
        private void AddLocations()
        {
            // Rebuilds the map from scratch: the home base first, then twenty refineries whose
            // positions and tiers come from Refinery_Config.
            m_lLocations.Clear();
            AddLocation(new Vector2(Refinery_Config.Base_X_MiniMap, Refinery_Config.Base_Y_MiniMap), 0);
            AddLocation(new Vector2(Refinery_Config.Refinery_X_MiniMap1, Refinery_Config.Refinery_Y_MiniMap1), Refinery_Config.Refinery_Level1);
            AddLocation(new Vector2(Refinery_Config.Refinery_X_MiniMap2, Refinery_Config.Refinery_Y_MiniMap2), Refinery_Config.Refinery_Level2);
            AddLocation(new Vector2(Refinery_Config.Refinery_X_MiniMap3, Refinery_Config.Refinery_Y_MiniMap3), Refinery_Config.Refinery_Level3);        
            AddLocation(new Vector2(Refinery_Config.Refinery_X_MiniMap4, Refinery_Config.Refinery_Y_MiniMap4), Refinery_Config.Refinery_Level4);
            AddLocation(new Vector2(Refinery_Config.Refinery_X_MiniMap5, Refinery_Config.Refinery_Y_MiniMap5), Refinery_Config.Refinery_Level5);
            AddLocation(new Vector2(Refinery_Config.Refinery_X_MiniMap6, Refinery_Config.Refinery_Y_MiniMap6), Refinery_Config.Refinery_Level6);
            AddLocation(new Vector2(Refinery_Config.Refinery_X_MiniMap7, Refinery_Config.Refinery_Y_MiniMap7), Refinery_Config.Refinery_Level7);
            AddLocation(new Vector2(Refinery_Config.Refinery_X_MiniMap8, Refinery_Config.Refinery_Y_MiniMap8), Refinery_Config.Refinery_Level8);
            AddLocation(new Vector2(Refinery_Config.Refinery_X_MiniMap9, Refinery_Config.Refinery_Y_MiniMap9), Refinery_Config.Refinery_Level9);
            AddLocation(new Vector2(Refinery_Config.Refinery_X_MiniMap10, Refinery_Config.Refinery_Y_MiniMap10), Refinery_Config.Refinery_Level10);
            AddLocation(new Vector2(Refinery_Config.Refinery_X_MiniMap11, Refinery_Config.Refinery_Y_MiniMap11), Refinery_Config.Refinery_Level11);
            AddLocation(new Vector2(Refinery_Config.Refinery_X_MiniMap12, Refinery_Config.Refinery_Y_MiniMap12), Refinery_Config.Refinery_Level12);
            AddLocation(new Vector2(Refinery_Config.Refinery_X_MiniMap13, Refinery_Config.Refinery_Y_MiniMap13), Refinery_Config.Refinery_Level13);
            AddLocation(new Vector2(Refinery_Config.Refinery_X_MiniMap14, Refinery_Config.Refinery_Y_MiniMap14), Refinery_Config.Refinery_Level14);
            AddLocation(new Vector2(Refinery_Config.Refinery_X_MiniMap15, Refinery_Config.Refinery_Y_MiniMap15), Refinery_Config.Refinery_Level15);
            AddLocation(new Vector2(Refinery_Config.Refinery_X_MiniMap16, Refinery_Config.Refinery_Y_MiniMap16), Refinery_Config.Refinery_Level16);
            AddLocation(new Vector2(Refinery_Config.Refinery_X_MiniMap17, Refinery_Config.Refinery_Y_MiniMap17), Refinery_Config.Refinery_Level17);
            AddLocation(new Vector2(Refinery_Config.Refinery_X_MiniMap18, Refinery_Config.Refinery_Y_MiniMap18), Refinery_Config.Refinery_Level18);
            AddLocation(new Vector2(Refinery_Config.Refinery_X_MiniMap19, Refinery_Config.Refinery_Y_MiniMap19), Refinery_Config.Refinery_Level19);
            AddLocation(new Vector2(Refinery_Config.Refinery_X_MiniMap20, Refinery_Config.Refinery_Y_MiniMap20), Refinery_Config.Refinery_Level20);
        }
        /// <summary>
        /// Gets a Refinery Texture.
        /// </summary>
        /// <param name="energy">Tier Level of the Refinery</param>
        /// <returns>Texture of the Refinery</returns>
        private Texture2D GetRefinery(int energy)
        {
            // Any energy outside 0 to 5 falls back to the smallest refinery texture, so sizes and
            // hit boxes stay defined.
            switch (energy)
            {
                case 0:
                    return m_tHomebase;
                case 1:
                    return m_tRefinery1;
                case 2:
                    return m_tRefinery2;
                case 3:
                    return m_tRefinery3;
                case 4:
                    return m_tRefinery4;
                case 5:
                    return m_tRefinery5;
                default:
                    return m_tRefinery1;
            }
        }
        /// <summary>
        /// Returns the Refinery Fill Texture
        /// </summary>
        /// <param name="energy">Tier Level, Determines What Color and Texture to Use.</param>
        /// <returns>Texture of the Refinery</returns>
        private Texture2D GetRefineryFill(int energy)
        {
            // The home base uses the same texture for outline and fill; other tiers outside 0 to 5
            // fall back to the smallest fill texture.
            switch (energy)
            {
                case 0:
                    return m_tHomebase;
                case 1:
                    return m_tRefinery1Fill;
                case 2:
                    return m_tRefinery2Fill;
                case 3:
                    return m_tRefinery3Fill;
                case 4:
                    return m_tRefinery4Fill;
                case 5:
                    return m_tRefinery5Fill;
                default:
                    return m_tRefinery1Fill;
            }
        }
        /// <summary>
        /// Resets Refinery Variables and Values
        /// </summary>
        public void Reset()
        {
            // Returns to the starting state for a new game: buttons need a fresh release, the
            // target is cleared, the countdown restarts, fuel and boosters are zero, the hull is
            // whole and every enemy boost is dropped.
            m_bButtonPreviouslyPressedY = true;
            m_bButtonPreviouslyPressedStart = true;
            m_nDistanceToTarget = 0;
            m_nTargetCargo = 0;
            m_nTargetLevel = -1;
            m_bTargetTP = false;
            m_nRetrievalTime = 0.0f;
            m_nEnemyCountdown = Refinery_Config.EnemyArrivalInSeconds;
            m_nPlayerFuel = 0;
            m_nPlayerBoosterJet = 0;
            // A penalty of 1.0 means no damage: the full cargo limit, 100% hull and black cargo
            // text.
            m_nCargoPenalty = 1.0f;
            m_nTotalCargo = 0;
            m_nBoostLevel.Clear();
            m_vSelectedLocation = Vector2.Zero;
            m_vCurrentLocation = Vector2.Zero;
            m_vTechLocation = Vector2.Zero;
            m_vDirection = Vector2.Zero;
            m_vCurrentPos = new Vector2(-1, -1);
            m_vHomeBase = new Vector2(-1, -1);
            m_vNextPos = new Vector2(-1, -1);
            // New Location objects replace the old ones, so fill, visited and reachable state
            // start over; their availability stays false until UpdateScreen or UpdateLocations
            // runs.
            AddLocations();
        }
        /// <summary>
        /// A Refinery Location on the Map
        /// </summary>
        public class Location
        {
            /// <summary>
            /// Vector2: Position on the Map
            /// </summary>
            private Vector2 m_vPosition;
            /// <summary>
            /// Int: Tier Level
            /// </summary>
            private int m_nEnergy;
            /// <summary>
            /// Rectangle: Draw Location
            /// </summary>
            private Rectangle m_rDrawLocation;
            /// <summary>
            /// Rectangle: Fill Overlay Area
            /// </summary>
            private Rectangle m_rDrawOverlay;
            /// <summary>
            /// Rectangle: Source Area of the Fill Texture
            /// </summary>
            private Rectangle m_rResourceFillLine;
            /// <summary>
            /// Bool: Available
            /// </summary>
            private bool m_bAvailable;
            /// <summary>
            /// Double: Distance To Target
            /// </summary>
            private double m_nDistanceToTarget;
            /// <summary>
            /// Float: Gribnacks Stored
            /// </summary>
            private float m_nGribnacks;
            /// <summary>
            /// Float: Time Remaining Before Retrieval
            /// </summary>
            private float m_nTimeRemaining;
            /// <summary>
            /// Bool: Current Location
            /// </summary>
            private bool m_bCurrentLocation;
            /// <summary>
            /// Bool: Selected Location
            /// </summary>
            private bool m_bSelectedLocation;
            /// <summary>
            /// Bool: Full
            /// </summary>
            private bool m_bFull;
            /// <summary>
            /// Bool: Visited
            /// </summary>
            private bool m_bVisited;
            /// <summary>
            /// Bool: Reachable
            /// </summary>
            private bool m_bReachable;
            public Vector2 Position
            {
                get { return m_vPosition; }
                set { m_vPosition = value; }
            }
            /// <summary>
            /// Setting the tier also draws a new random stock in the 1000 * tier range, so it
            /// discards whatever the location held.
            /// </summary>
            public int Energy
            {
                get
                {
                    return m_nEnergy;
                }
                set
                {
                    m_nEnergy = value;
                    m_nGribnacks = staticMembers.Random(1000 * m_nEnergy);
                }
            }
            public Rectangle DrawLocation
            {
                get { return m_rDrawLocation; }
                set { m_rDrawLocation = value; }
            }
            public Rectangle DrawOverlay
            {
                get { return m_rDrawOverlay; }
                set { m_rDrawOverlay = value; }
            }
            public Rectangle ResourceFillLine
            {
                get { return m_rResourceFillLine; }
                set { m_rResourceFillLine = value; }
            }
            public bool Available
            {
                get { return m_bAvailable; }
                set { m_bAvailable = value; }
            }
            public double DistanceToTarget
            {
                get { return m_nDistanceToTarget; }
                set { m_nDistanceToTarget = value; }
            }
            /// <summary>
            /// Any new stock clears Full, so Update resumes filling and the enemy countdown pauses
            /// until the location is full again.
            /// </summary>
            public float Gribnacks
            {
                get
                {
                    return m_nGribnacks;
                }
                set
                {
                    m_nGribnacks = value;
                    m_bFull = false;
                }
            }
            /// <summary>
            /// Counts down only while the location is full; UpdateLocations treats exactly 0 as
            /// captured and resets it to EnemyCaptureTime.
            /// </summary>
            public float TimeRemaining
            {
                get { return m_nTimeRemaining; }
                set { m_nTimeRemaining = value; }
            }
            /// <summary>
            /// Set when the ship is at this location; FindNextRefinery skips it, and Draw shows it
            /// in aqua.
            /// </summary>
            public bool CurrentLocation
            {
                get { return m_bCurrentLocation; }
                set { m_bCurrentLocation = value; }
            }
            public bool SelectedLocation
            {
                get { return m_bSelectedLocation; }
                set { m_bSelectedLocation = value; }
            }
            public bool Full
            {
                get { return m_bFull; }
                set { m_bFull = value; }
            }
            public bool Visited
            {
                get { return m_bVisited; }
                set { m_bVisited = value; }
            }
            /// <summary>
            /// Set once the location first fits the fuel range, and never cleared by this class
            /// afterwards; until then Update leaves the location unchanged.
            /// </summary>
            public bool Reachable
            {
                get { return m_bReachable; }
                set { m_bReachable = value; }
            }
            /// <summary>
            /// Sets Initial Variables
            /// </summary>
            public Location()
            {
                m_nEnergy = 0;
                // The countdown starts at the full capture time and begins only once the location
                // is full.
                m_nTimeRemaining = Refinery_Config.EnemyCaptureTime;
                m_bFull = false;
                m_bCurrentLocation = false;
                m_bSelectedLocation = false;
                m_bVisited = false;
                m_bReachable = false;
            }
            /// <summary>
            /// Fills the Refinery, Then Counts Down Once It Is Full
            /// </summary>
            /// <param name="time">Time Elapsed</param>
            public void Update(float time)
            {
                // The home base and locations never reachable neither fill nor count down.
                if (m_nEnergy == 0 || !m_bReachable)
                    return;
                if (m_bFull)
                {
                    m_nTimeRemaining -= time;
                    // Clamped at 0 so the capture test in UpdateLocations, which checks for
                    // exactly 0, is met.
                    if (m_nTimeRemaining <= 0)
                        m_nTimeRemaining = 0;
                }
                else
                {
                    // Fills at 2.0833333 per tier level per unit of time, so tier 2 gains about
                    // 41.67 over 10 units.
                    m_nGribnacks += 2.0833333f * m_nEnergy * time;
                    if (m_nGribnacks > Refinery_Config.Gribnacks_Per_Level * m_nEnergy)
                    {
                        // Stock past the cap is turned back into the time spent full and taken off
                        // the countdown, so a large step loses no countdown. With a cap of 200 and
                        // tier 2, reaching 220 gives 20 / 4.1666666 = 4.8 units.
                        float overflowTime = m_nGribnacks - Refinery_Config.Gribnacks_Per_Level * m_nEnergy;
                        overflowTime /= 2.0833333f * m_nEnergy;
                        m_nTimeRemaining -= overflowTime;
                        m_bFull = true;
                        // The stock is clamped to the cap, so CurrentPercentage tops out at 1.
                        m_nGribnacks = Refinery_Config.Gribnacks_Per_Level * m_nEnergy;
                    }
                }
            }
            /// <summary>
            /// Returns How Full the Refinery Is
            /// </summary>
            /// <returns>Fill Level From 0 to 1</returns>
            public float CurrentPercentage()
            {
                // The home base has no capacity, so it reports empty instead of dividing by zero.
                if (m_nEnergy == 0)
                    return 0;
                // Fraction of a capacity of tier * Gribnacks_Per_Level, from 0 up to 1 when full.
                return m_nGribnacks / (Refinery_Config.Gribnacks_Per_Level * m_nEnergy);
            }
        }
    }
}
