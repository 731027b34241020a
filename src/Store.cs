/*
 * Runs the upgrade store screen, where each entry in m_PlayerItems is one gamepad-driven panel
 * that shows an item and buys its next level. Update is called each frame: it refreshes the trial
 * flag and resets the entries once when the tutorial ends, then HandleInput polls every entry's
 * pad. Moving the stick or D-pad changes the selection, A calls UpdateSelection to buy, B calls
 * ReplaceWithOldValues to undo from m_PlayerItemsBackup, and Y on entry 0 raises GoToMap. The ship
 * point cost and tech point cost are store-wide, so every purchase by one entry changes the price
 * all entries see. LoadContent must run before Draw, and m_PlayerItemsBackup must line up with
 * m_PlayerItems by index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace PaperCraft
{
    /// <summary>
    /// Holds two kinds of state: store-wide numbers (costs, limits, level counters, flags) kept in
    /// this class, and per-player StoreValues entries kept in the two public lists that callers
    /// fill.
    /// </summary>
    class Store
    {
        /// <summary>
        /// Set from the safearea argument of LoadContent.
        /// </summary>
        private Rectangle m_RectTitleSafeArea;

        //ship points
        private short m_nShipPoints;
        /// <summary>
        /// Taken from Store_Config.ShipPointLimit by the constructor and by Reset.
        /// </summary>
        private short m_nShipLimit;
        /// <summary>
        /// Cash price of the next fuel, cargo or booster level, shared by all entries;
        /// NextShipPoint moves it one step along Store_Config.ShipPointLevel after each such
        /// purchase.
        /// </summary>
        private int m_nShipPointCost;
        /// <summary>
        /// Price that ReplaceWithOldValues writes back into m_nShipPointCost on B; in this class it
        /// is written only by the constructor, Reset and the OldShipPointCost setter.
        /// </summary>
        private int m_nOldShipPointCost;

        //fuel tank
        private int m_nFuelTank;
        /// <summary>
        /// Index into Store_Config.FuelTankLevel of the next level; it starts at 1 while
        /// m_nFuelTank holds element 0, so CreateStrings shows element 1 as the next value.
        /// </summary>
        private short m_nFuelTankLevel;

        //cargo bay - limits the amount of cargo your ship can carry
        private int m_nCargoBay;
        /// <summary>
        /// Next-level index into Store_Config.CargoBayLevel, starting at 1 like the fuel tank
        /// counter.
        /// </summary>
        private short m_nCargoBayLevel;

        //booster jet - propulsion system
        private int m_nBoosterJet;
        /// <summary>
        /// Next-level index into Store_Config.BoosterJetLevel, starting at 1.
        /// </summary>
        private short m_nBoosterJetLevel;

        //tech poins
        private short m_nTechPoints;
        /// <summary>
        /// Taken from Store_Config.TechPointLimit by the constructor and by Reset.
        /// </summary>
        private short m_nTechLimit;
        /// <summary>
        /// Cash price of one tech point, shared by all entries; each TECH_POINT purchase moves it
        /// to the next element of Store_Config.TechPointLevel.
        /// </summary>
        private int m_nTechPointCost;
        /// <summary>
        /// Price that ReplaceWithOldValues writes back into m_nTechPointCost on B.
        /// </summary>
        private int m_nOldTechPointCost;

        //Powerup Magnet - magnetises the crystals when in proximity, to the player.
        private float m_nPowerUpMagnet;
        /// <summary>
        /// Next-level index into Store_Config.PowerUpMagnetLevel, starting at 1.
        /// </summary>
        private short m_nPowerUpMagnetLevel;

        //Reactor core - determines the blast radius of the projectile.
        private float m_nReactor;
        /// <summary>
        /// Next-level index into Store_Config.ReactorLevel, starting at 1.
        /// </summary>
        private short m_nReactorLevel;

        //Tactical Computers - Determines the homing rate of your projectiles.
        private float m_nTacticalComputer;
        /// <summary>
        /// Next-level index into Store_Config.TacticalComputerLevel, starting at 1.
        /// </summary>
        private short m_nTacticalComputerLevel;

        //content
        private ContentManager m_Content;

        //Graphics
        SpriteFont hudFont;

        //Text 
        SpriteFont titleFont;
        /// <summary>
        /// In Draw, costFont prints the Cost and Cash strings, descriptionFont prints each
        /// description line, and detailsFont prints the IsNow and WillBe strings.
        /// </summary>
        SpriteFont costFont;
        SpriteFont descriptionFont;
        SpriteFont detailsFont;

        /// <summary>
        /// Background drawn first in Draw, at the screen origin.
        /// </summary>
        Texture2D store;
        Texture2D m_tFrame;
        /// <summary>
        /// Drawn over each entry's SelectionBox and tinted with that entry's colour.
        /// </summary>
        Texture2D m_tRect;
        /// <summary>
        /// A small white texture stretched over a rectangle behind each frame, so that the tint
        /// colour alone sets its look.
        /// </summary>
        Texture2D m_tFrameRect;
        /// <summary>
        /// Drawn over the BlackBox rectangle of every entry except index 0.
        /// </summary>
        Texture2D m_tBlackBox;
        /// <summary>
        /// Drawn only for entry 0, beside its selection box.
        /// </summary>
        Texture2D m_tCrown;
        //icons
        Texture2D m_tIconFuelTank;
        Texture2D m_tIconBoosterJet;
        Texture2D m_tIconCargoBay;
        Texture2D m_tIconReactorCore;
        Texture2D m_tIconTacticalComputer;
        Texture2D m_tIconPowerupMagnet;

        /// <summary>
        /// Item icons. Draw picks one of these per entry from its current StoreSelection.
        /// </summary>
        Texture2D m_tIconBeamCannon;
        Texture2D m_tIconCrazy88;
        Texture2D m_tIconMOAB;
        Texture2D m_tIconTechPoint;
        Texture2D m_tIconPlanetaryDefenseArray;


        //Strings and Vectors
        Vector2 m_vDefaultMousePosition;
        /// <summary>
        /// Zero vector that Draw uses both as the background position and as its origin.
        /// </summary>
        Vector2 m_vDefaultStorePosition;

        //ship point string
        Vector2 m_vShipPoints;
        /// <summary>
        /// These position pairs hold screen coordinates for a current value and its next-level
        /// value. CreateVectors reads them from Store_Config.
        /// </summary>
        Vector2 m_vShipPointCost;

        //tech point string
        Vector2 m_vTechPoints;
        Vector2 m_vTechPointCost;
        

        //fuel tank string
        Vector2 m_vShipFuelTank;
        Vector2 m_vShipFuelTankNext;

        //cargo bay string
        Vector2 m_vShipCargo;
        Vector2 m_vShipCargoNext;

        //booster jet string
        Vector2 m_vShipBooster;
        Vector2 m_vShipBoosterNext;
        
        //powerup magnet string
        Vector2 m_vTechMagnet;
        Vector2 m_vTechMagnetNext;

        //reactor core string
        Vector2 m_vTechReactor;
        Vector2 m_vTechReactorNext;

        //tactical computer string
        Vector2 m_vTechComputer;
        Vector2 m_vTechComputerNext;

        //your cash string
        public List<StoreValues> m_PlayerItems = new List<StoreValues>();
        /// <summary>
        /// Snapshot entries matched to m_PlayerItems by index. ReplaceWithOldValues reads element
        /// i, so this list needs at least as many entries as m_PlayerItems whenever B can be
        /// pressed.
        /// </summary>
        public List<StoreValues> m_PlayerItemsBackup = new List<StoreValues>();
        /// <summary>
        /// Position read from Store_Config.YourCashX and YourCashY.
        /// </summary>
        Vector2 m_vCargo;
        //Variables for text
        String m_sMaxValue;

        /// <summary>
        /// Text forms of the numbers above. They are rebuilt only by CreateStrings, so they keep
        /// their old text after a number changes until LoadContent or Reset runs again.
        /// </summary>
        String m_sShipPoints;
        String m_sShipPointCost;
        String m_sTechPoints;
        String m_sTechPointCost;

        String m_sShipFuelTank;
        String m_sShipFuelTankNext;

        String m_sShipCargo;
        String m_sShipCargoNext;

        String m_sShipBooster;
        String m_sShipBoosterNext;

        String m_sTechMagnet;
        String m_sTechMagnetNext;

        String m_sTechReactor;
        String m_sTechReactorNext;

        String m_sTechComputer;
        String m_sTechComputerNext;

        String m_sCargo;

        //selections and button checks
        gameAudio m_Audio;
        /// <summary>
        /// Last tutorialFinished value passed to Update, kept to detect the frame on which it turns
        /// from false to true.
        /// </summary>
        bool m_bTutorialFinished;
        /// <summary>
        /// Y state from the previous frame for entry 0. It starts true so that a Y still held when
        /// the store opens does not count as a new press.
        /// </summary>
        bool m_bButtonPreviouslyPressedY;

        //update values bool
        bool m_bValuesChanged;
        /// <summary>
        /// Set true on a fresh Y press by entry 0. Within this class it is cleared only by the
        /// constructor, Reset and the GoToMap setter.
        /// </summary>
        bool m_bGoToMap;
        /// <summary>
        /// Set true when any entry buys PLANETARY_DEFENSE_ARRAY.
        /// </summary>
        bool m_bWinGame;

        /// <summary>
        /// Overwritten from the argument on every Update. UpdateSelection uses it to cap upgrade
        /// indices at the Store_Config.Trial_ limits.
        /// </summary>
        bool m_bTrialMode;
        //resource
        uint m_nCargo;

        //Access
        public int ShipPointCost
        {
            get { return m_nShipPointCost; }
            set { m_nShipPointCost = value; }
        }
        /// <summary>
        /// Copied back into ShipPointCost by ReplaceWithOldValues.
        /// </summary>
        public int OldShipPointCost
        {
            get { return m_nOldShipPointCost; }
            set { m_nOldShipPointCost = value; }
        }
        /// <summary>
        /// Returns the store-wide fuel tank value, which starts at FuelTankLevel[0]. It is not any
        /// entry's Fuel_Tank.
        /// </summary>
        public int FuelLimit
        {
            get { return m_nFuelTank; }
        }
        public int CargoLimit
        {
            get { return m_nCargoBay; }
        }
        public int BoosterJet
        {
            get { return m_nBoosterJet; }
        }
        /// <summary>
        /// Setter only, and it adds: the value is truncated to short and added to the stored count.
        /// Setting 3 twice from 0 leaves 6.
        /// </summary>
        public int TechPoints
        {
            set { m_nTechPoints += (short)value; }
        }
        public int TechPointCost
        {
            get { return m_nTechPointCost; }
            set { m_nTechPointCost = value; }
        }
        public int OldTechPointCost
        {
            get { return m_nOldTechPointCost; }
            set { m_nOldTechPointCost = value; }
        }
        public float PowerUpMagnet
        {
            get { return m_nPowerUpMagnet; }
        }
        public float Reactor
        {
            get { return m_nReactor; }
        }
        public float TacticalComputer
        {
            get { return m_nTacticalComputer; }
        }
        /// <summary>
        /// Exposes a flag that this class clears in the constructor and in Reset but never sets
        /// itself.
        /// </summary>
        public bool UpdateValues
        {
            get { return m_bValuesChanged; }
            set { m_bValuesChanged = value; }
        }
        /// <summary>
        /// HandleInput only ever sets this to true; clearing it goes through this setter or through
        /// Reset.
        /// </summary>
        public bool GoToMap
        {
            get { return m_bGoToMap; }
            set { m_bGoToMap = value; }
        }
        public bool WinGame
        {
            get { return m_bWinGame; }
        }
        /// <summary>
        /// Update overwrites this from its trialMode argument on every frame, so a value set here
        /// lasts only until the next Update.
        /// </summary>
        public bool TrialMode
        {
            get { return m_bTrialMode; }
            set 
            {
                m_bTrialMode = value;
            }

        }




        /// <summary>
        /// Starts the store values from element 0 of each Store_Config level table, with every
        /// level counter at 1. Vectors, strings and player entries are not built here; LoadContent
        /// builds the first two. Unlike Reset, this also starts the trial flag as true and clears
        /// the tutorial flag.
        /// </summary>
        public Store(gameAudio audio)
        {
            m_Audio = audio;
            m_bValuesChanged = false;
            m_bGoToMap = false;
            m_bWinGame = false;
            m_bTutorialFinished = false;
            m_bButtonPreviouslyPressedY = true;
            m_bTrialMode = true;

            m_nCargo = 0;

            //ship points
            m_nShipPoints = 0;
            m_nShipLimit = Store_Config.ShipPointLimit;
            // The current and old ship costs start equal, so a B press before any snapshot leaves
            // the price unchanged.
            m_nShipPointCost = Store_Config.ShipPointLevel[0];
            m_nOldShipPointCost = Store_Config.ShipPointLevel[0];

            //fuel tank
            m_nFuelTank = Store_Config.FuelTankLevel[0];
            m_nFuelTankLevel = 1;

            //cargo bay
            m_nCargoBay = Store_Config.CargoBayLevel[0];
            m_nCargoBayLevel = 1;

            //booster jet
            m_nBoosterJet = Store_Config.BoosterJetLevel[0];
            m_nBoosterJetLevel = 1;

            //tech poins
            m_nTechPoints = 0;
            m_nTechLimit = Store_Config.TechPointLimit;
            m_nTechPointCost = Store_Config.TechPointLevel[0];
            m_nOldTechPointCost = Store_Config.TechPointLevel[0];

            //Powerup Magnet
            m_nPowerUpMagnet = Store_Config.PowerUpMagnetLevel[0];
            m_nPowerUpMagnetLevel = 1;

            //Reactor core
            m_nReactor = Store_Config.ReactorLevel[0];
            m_nReactorLevel = 1;

            //Tactical Computers
            m_nTacticalComputer = Store_Config.TacticalComputerLevel[0];
            m_nTacticalComputerLevel = 1;
        }
        /// <summary>
        /// Creates the ContentManager only on the first call, so later calls reuse it and the
        /// assets it has already loaded. It then loads every texture and font and builds the
        /// positions and text. Draw depends on everything loaded here.
        /// </summary>
        public void LoadContent(IServiceProvider services, Rectangle safearea)
        {
            if (m_Content == null)
            {
                // Asset names below are resolved relative to the "Content" root directory.
                m_Content = new ContentManager(services, "Content");
            }

            m_RectTitleSafeArea = safearea;


            
            m_tFrame = m_Content.Load<Texture2D>(Store_Config.DetailFrame);
            m_tRect = m_Content.Load<Texture2D>(Store_Config.Selector);
            m_tFrameRect = m_Content.Load<Texture2D>("Overlays/whiteDot");
            m_tBlackBox = m_Content.Load<Texture2D>("Overlays/BlackDot");
            m_tCrown = m_Content.Load<Texture2D>(Store_Config.Crown);

            store = m_Content.Load<Texture2D>(Store_Config.Store);
            m_tIconFuelTank = m_Content.Load<Texture2D>(Store_Config.FuelTankIcon);
            m_tIconBoosterJet = m_Content.Load<Texture2D>(Store_Config.BoosterJetIcon);
            m_tIconCargoBay = m_Content.Load<Texture2D>(Store_Config.CargoBayIcon);
            m_tIconReactorCore = m_Content.Load<Texture2D>(Store_Config.ReactorIcon);
            m_tIconTacticalComputer = m_Content.Load<Texture2D>(Store_Config.TacticalComputerIcon);
            m_tIconPowerupMagnet = m_Content.Load<Texture2D>(Store_Config.PowerupMagnetIcon);

            m_tIconBeamCannon = m_Content.Load<Texture2D>(Store_Config.BeamCannonIcon);
            m_tIconCrazy88 = m_Content.Load<Texture2D>(Store_Config.Crazy88Icon);
            m_tIconMOAB = m_Content.Load<Texture2D>(Store_Config.BigBombIcon);
            m_tIconTechPoint = m_Content.Load<Texture2D>(Store_Config.TechPointIcon);
            m_tIconPlanetaryDefenseArray = m_Content.Load<Texture2D>(Store_Config.PlanetaryDefenseArrayIcon);
            

            hudFont = m_Content.Load<SpriteFont>(Store_Config.Font);
            titleFont = m_Content.Load<SpriteFont>(Store_Config.detailTitleFont);
            costFont = m_Content.Load<SpriteFont>(Store_Config.detailCostFont);
            descriptionFont = m_Content.Load<SpriteFont>(Store_Config.detailDescriptionFont);
            detailsFont = m_Content.Load<SpriteFont>(Store_Config.detailValuesFont);


            // Both builders read only Store_Config and the current numbers, so they can be rerun
            // at any time, as Reset does.
            CreateVectors();
            CreateStrings();
        }
        /// <summary>
        /// Copies fixed screen coordinates from Store_Config. It reads no instance state, so
        /// repeated calls give identical vectors.
        /// </summary>
        private void CreateVectors()
        {
            //Default mouse position
            m_vDefaultMousePosition = new Vector2(0, 0);
            m_vDefaultStorePosition = new Vector2(0, 0);

            //ship point
            m_vShipPoints = new Vector2(Store_Config.NumSPX, Store_Config.NumSPY);
            m_vShipPointCost = new Vector2(Store_Config.CurrentSPCostX, Store_Config.CurrentSPCostY);

            //tech point
            m_vTechPoints = new Vector2(Store_Config.NumTPX, Store_Config.NumTPY);
            m_vTechPointCost = new Vector2(Store_Config.CurrentTPCostX, Store_Config.CurrentTPCostY);
            

            //fuel tank position
            m_vShipFuelTank = new Vector2(Store_Config.FuelTankCurrentX, Store_Config.FuelTankCurrentY);
            m_vShipFuelTankNext = new Vector2(Store_Config.FuelTankNextX, Store_Config.FuelTankNextY);

            //cargo bay position
            m_vShipCargo = new Vector2(Store_Config.CargoBayCurrentX, Store_Config.CargoBayCurrentY);
            m_vShipCargoNext = new Vector2(Store_Config.CargoBayNextX, Store_Config.CargoBayNextY);

            //booster jet position
            m_vShipBooster = new Vector2(Store_Config.BoosterJetCurrentX, Store_Config.BoosterJetCurrentY);
            m_vShipBoosterNext = new Vector2(Store_Config.BoosterJetNextX, Store_Config.BoosterJetNextY);

            //Powerup Magnet position
            m_vTechMagnet = new Vector2(Store_Config.PowerupMagnetCurrentX, Store_Config.PowerupMagnetCurrentY);
            m_vTechMagnetNext = new Vector2(Store_Config.PowerupMagnetNextX, Store_Config.PowerupMagnetNextY);

            //Reactor core position
            m_vTechReactor = new Vector2(Store_Config.ReactorCurrentX, Store_Config.ReactorCurrentY);
            m_vTechReactorNext = new Vector2(Store_Config.ReactorNextX, Store_Config.ReactorNextY);

            //Tactical Computers position
            m_vTechComputer = new Vector2(Store_Config.TacComputerCurrentX, Store_Config.TacComputerCurrentY);
            m_vTechComputerNext = new Vector2(Store_Config.TacComputerNextX, Store_Config.TacComputerNextY);

            //cargo
            m_vCargo = new Vector2(Store_Config.YourCashX, Store_Config.YourCashY);
        }
        /// <summary>
        /// Converts the current numbers into display text. Each Next string indexes its level table
        /// by the matching level counter, so with counters at their starting value of 1 every table
        /// needs at least two elements, or an IndexOutOfRangeException is thrown.
        /// </summary>
        private void CreateStrings()
        {
            //ship points
            m_sShipPoints = m_nShipPoints.ToString();
            m_sShipPointCost = m_nShipPointCost.ToString();

            //tech points
            m_sTechPoints = m_nTechPoints.ToString();
            m_sTechPointCost = m_nTechPointCost.ToString();

            // Text taken straight from Store_Config; no count here produces it.
            m_sMaxValue = Store_Config.MaxValue;
            

            //fuel tank
            m_sShipFuelTank = m_nFuelTank.ToString();
            // Reads the element at the level counter; with the counter at 1, this is element 1 of
            // FuelTankLevel.
            m_sShipFuelTankNext = Store_Config.FuelTankLevel[m_nFuelTankLevel].ToString();

            //Cargo Bay
            m_sShipCargo = m_nCargoBay.ToString();
            m_sShipCargoNext = Store_Config.CargoBayLevel[m_nCargoBayLevel].ToString();

            //Booster Jet
            m_sShipBooster = m_nBoosterJet.ToString();
            m_sShipBoosterNext = Store_Config.BoosterJetLevel[m_nBoosterJetLevel].ToString();

            //Powerup Magnet
            m_sTechMagnet = m_nPowerUpMagnet.ToString();
            m_sTechMagnetNext = Store_Config.PowerUpMagnetLevel[m_nPowerUpMagnetLevel].ToString();

            //Reactor core
            m_sTechReactor = m_nReactor.ToString() ;
            m_sTechReactorNext = Store_Config.ReactorLevel[m_nReactorLevel].ToString();

            //Tactical Computers
            m_sTechComputer = m_nTacticalComputer.ToString();
            m_sTechComputerNext = Store_Config.TacticalComputerLevel[m_nTacticalComputerLevel].ToString();

            //cargo 
            m_sCargo = m_nCargo.ToString();
        }
        /// <summary>
        /// Returns the store numbers and flags to their starting values, rebuilds vectors and
        /// strings, then puts every entry back on its first menu item. It does not change
        /// m_bTrialMode, m_bTutorialFinished or m_PlayerItemsBackup, and it does not restore any
        /// entry's bought values or cash itself.
        /// </summary>
        public void Reset()
        {
            m_bValuesChanged = false;
            m_bGoToMap = false;
            m_bWinGame = false;
            m_bButtonPreviouslyPressedY = true;
            m_nCargo = 0;

            //ship points
            m_nShipPoints = 0;
            m_nShipLimit = Store_Config.ShipPointLimit;
            m_nShipPointCost = Store_Config.ShipPointLevel[0];
            m_nOldShipPointCost = Store_Config.ShipPointLevel[0];

            //fuel tank
            m_nFuelTank = Store_Config.FuelTankLevel[0];
            m_nFuelTankLevel = 1;

            //cargo bay
            m_nCargoBay = Store_Config.CargoBayLevel[0];
            m_nCargoBayLevel = 1;

            //booster jet
            m_nBoosterJet = Store_Config.BoosterJetLevel[0];
            m_nBoosterJetLevel = 1;

            //tech poins
            m_nTechPoints = 0;
            m_nTechLimit = Store_Config.TechPointLimit;
            m_nTechPointCost = Store_Config.TechPointLevel[0];
            m_nOldTechPointCost = Store_Config.TechPointLevel[0];

            //Powerup Magnet
            m_nPowerUpMagnet = Store_Config.PowerUpMagnetLevel[0];
            m_nPowerUpMagnetLevel = 1;

            //Reactor core
            m_nReactor = Store_Config.ReactorLevel[0];
            m_nReactorLevel = 1;

            //Tactical Computers
            m_nTacticalComputer = Store_Config.TacticalComputerLevel[0];
            m_nTacticalComputerLevel = 1;


            CreateVectors();
            CreateStrings();

            // Entry 0 starts on FUEL_TANK and every other entry starts on REACTOR_CORE, the first
            // item of the range each can scroll through in HandleInput. PressedA and PressedB are
            // set true so that a button still held from the previous screen must be released
            // before it acts.
            for (int i = 0; i < m_PlayerItems.Count; i++)
            {
                if (i == 0)
                {
                    m_PlayerItems[i].StoreSelection = eStoreSelection.FUEL_TANK;
                }
                else
                {
                    m_PlayerItems[i].StoreSelection = eStoreSelection.REACTOR_CORE;
                }

                m_PlayerItems[i].SetItemSelection(m_nShipPointCost, m_nTechPointCost, TrialMode);
                m_PlayerItems[i].PressedA = true;
                m_PlayerItems[i].PressedB = true;
            }
        }
        /// <summary>
        /// Records the trial flag, resets every entry's selection on the one frame where
        /// tutorialFinished first becomes true, then processes gamepad input. If tutorialFinished
        /// flips back to false and true again, the reset runs again.
        /// </summary>
        public void Update(bool tutorialFinished, GameTime gameTime, bool trialMode)
        {
            m_bTrialMode = trialMode;
            // Both conditions together catch the false-to-true edge. A caller passing true on
            // every frame triggers the reset only on the first such frame.
            if (!m_bTutorialFinished)
            {
                if (tutorialFinished)
                {
                    for (int i = 0; i < m_PlayerItems.Count; i++)
                    {
                        if (i == 0)
                        {
                            m_PlayerItems[i].StoreSelection = eStoreSelection.FUEL_TANK;
                        }
                        else
                        {
                            m_PlayerItems[i].StoreSelection = eStoreSelection.REACTOR_CORE;
                        }

                        m_PlayerItems[i].SetItemSelection(m_nShipPointCost, m_nTechPointCost, TrialMode);
                        m_PlayerItems[i].PressedA = true;
                        m_PlayerItems[i].PressedB = true;
                    }
                }
            }
            // Saved after the check, so the check compares this frame's value with the previous
            // frame's.
            m_bTutorialFinished = tutorialFinished;

            
            HandleInput(gameTime);
        }
        /// <summary>
        /// Performs the same per-entry selection reset as Reset and Update without touching any
        /// store numbers; it reads the current shared costs and trial flag.
        /// </summary>
        public void UpdatePlayerItems()
        {
            for (int i = 0; i < m_PlayerItems.Count; i++)
            {
                if (i == 0)
                {
                    m_PlayerItems[i].StoreSelection = eStoreSelection.FUEL_TANK;
                }
                else
                {
                    m_PlayerItems[i].StoreSelection = eStoreSelection.REACTOR_CORE;
                }

                m_PlayerItems[i].SetItemSelection(m_nShipPointCost, m_nTechPointCost, TrialMode);
                m_PlayerItems[i].PressedA = true;
                m_PlayerItems[i].PressedB = true;
            }
        }
        /// <summary>
        /// Polls each entry's pad using that entry's own Index. A disconnected pad skips the whole
        /// body, so its timer does not count down and its button flags keep their last values.
        /// </summary>
        private void HandleInput(GameTime gameTime)
        {
            for (int i = 0; i < m_PlayerItems.Count; i++)
            {
                GamePadState currentState = GamePad.GetState(m_PlayerItems[i].Index);
                if (!currentState.IsConnected) continue;
                // Navigation runs only when Timer is exactly zero. Each move sets Timer to
                // Store_Config.ResetTimer, and later frames subtract elapsed seconds, clamped at
                // zero, so holding the stick repeats once per ResetTimer. For example, a
                // ResetTimer of 0.2 at 60 frames a second gives a move about every 12 frames.
                GamePadThumbSticks JoyStick = currentState.ThumbSticks;

                //vertical selector
                if (m_PlayerItems[i].Timer == 0f)
                {
                    // Stick Y below -0.5 or D-pad down moves forward. Down is tested first, so
                    // when down and up are both held, only down counts.
                    if (JoyStick.Left.Y < -0.5f || currentState.DPad.Down == ButtonState.Pressed)
                    {
                        // Entry 0 wraps between FUEL_TANK and TECH_POINT, and other entries wrap
                        // between REACTOR_CORE and MOAB. ++ and -- step by the enum's numeric
                        // value, so the items visited between those ends follow the enum's
                        // declaration order.
                        if (i == 0)
                        {
                            if (m_PlayerItems[i].StoreSelection == eStoreSelection.TECH_POINT)
                            {
                                m_PlayerItems[i].StoreSelection = eStoreSelection.FUEL_TANK;
                            }
                            else
                            {
                                m_PlayerItems[i].StoreSelection++;
                            }
                        }
                        else
                        {
                            if (m_PlayerItems[i].StoreSelection == eStoreSelection.MOAB)
                            {
                                m_PlayerItems[i].StoreSelection = eStoreSelection.REACTOR_CORE;
                            }
                            else
                            {
                                m_PlayerItems[i].StoreSelection++;
                            }
                        }

                        m_PlayerItems[i].SetItemSelection(m_nShipPointCost, m_nTechPointCost, TrialMode);

                        // Moving restarts the repeat delay, and the timer is left untouched when
                        // the stick is idle. A stick held only slightly, within 0.5 of centre,
                        // never moves the selection.
                        m_PlayerItems[i].Timer = Store_Config.ResetTimer;
                        m_Audio.PlaySound(audioType.UI_MENU_DOWN);
                    }
                    else
                        if (JoyStick.Left.Y > 0.5f || currentState.DPad.Up == ButtonState.Pressed)
                        {
                            // Mirror of the down branch: at the first item of its range, the
                            // selection wraps to the last item.
                            if (i == 0)
                            {
                                if (m_PlayerItems[i].StoreSelection == eStoreSelection.FUEL_TANK)
                                {
                                    m_PlayerItems[i].StoreSelection = eStoreSelection.TECH_POINT;
                                }
                                else
                                {
                                    m_PlayerItems[i].StoreSelection--;
                                }
                            }
                            else
                            {
                                if (m_PlayerItems[i].StoreSelection == eStoreSelection.REACTOR_CORE)
                                {
                                    m_PlayerItems[i].StoreSelection = eStoreSelection.MOAB;
                                }
                                else
                                {
                                    m_PlayerItems[i].StoreSelection--;
                                }
                            }
                            m_PlayerItems[i].SetItemSelection(m_nShipPointCost, m_nTechPointCost, TrialMode);
                            m_PlayerItems[i].Timer = Store_Config.ResetTimer;
                            m_Audio.PlaySound(audioType.UI_MENU_UP);
                        }
                        
                }
                else
                {
                    // Counts down by frame time; the clamp keeps Timer at exactly zero, which the
                    // equality test above requires.
                    m_PlayerItems[i].Timer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                    if (m_PlayerItems[i].Timer < 0)
                    {
                        m_PlayerItems[i].Timer = 0;
                    }
                }


               
                // A acts only on its press edge: PressedA stores the previous frame's state, so
                // holding A buys one level, not one per frame.
                if (currentState.Buttons.A == ButtonState.Pressed)
                {
                    if (!m_PlayerItems[i].PressedA)
                        UpdateSelection(i);
                    m_PlayerItems[i].PressedA = true;
                }
                else
                {
                    m_PlayerItems[i].PressedA = false;
                }

                // B follows the same edge rule and undoes the entry's purchases back to its
                // snapshot, with the cancel sound.
                if (currentState.Buttons.B == ButtonState.Pressed)
                {
                    if (!m_PlayerItems[i].PressedB)
                    {
                        ReplaceWithOldValues(i);
                        m_Audio.PlaySound(audioType.UI_MENU_CANCEL);
                    }
                    m_PlayerItems[i].PressedB = true;
                }
                else
                {
                    m_PlayerItems[i].PressedB = false;
                }

                // Only entry 0 can leave for the map with Y. Its previous state is a single store
                // field rather than a per-entry flag, so only one pad is tracked.
                if (i == 0)
                {
                    if (!m_bButtonPreviouslyPressedY)
                    {
                        if (currentState.Buttons.Y == ButtonState.Pressed)
                        {
                            m_bGoToMap = true;
                        }
                    }
                    // Stored on every frame for entry 0, including frames where GoToMap was just
                    // set.
                    m_bButtonPreviouslyPressedY = (currentState.Buttons.Y == ButtonState.Pressed);
                }
            }
        }
        /// <summary>
        /// Copies every bought value, tech points and Cash for entry i from the same index of
        /// m_PlayerItemsBackup, then restores both shared costs from their Old fields. Because the
        /// costs are store-wide, one entry's B press also puts back the prices that the other
        /// entries see, while their own bought values stay as they are.
        /// </summary>
        private void ReplaceWithOldValues(int i)
        {
            StoreValues current = m_PlayerItems[i];
            StoreValues old = m_PlayerItemsBackup[i];

            current.Fuel_Tank = old.Fuel_Tank;
            current.Booster_Jet = old.Booster_Jet;
            current.Cargo_Bay = old.Cargo_Bay;
            current.Reactor_Core = old.Reactor_Core;
            current.Tactical_Computer = old.Tactical_Computer;
            current.Powerup_Magnet = old.Powerup_Magnet;
            current.Beam_Cannon = old.Beam_Cannon;
            current.Crazy_88 = old.Crazy_88;
            current.MOAB = old.MOAB;
            current.Tech_Points = old.Tech_Points;
            current.Cash = old.Cash;

            // Going through the properties writes the same fields as direct assignment.
            TechPointCost = OldTechPointCost;
            ShipPointCost = OldShipPointCost;
            m_PlayerItems[i].SetItemSelection(m_nShipPointCost, m_nTechPointCost, TrialMode);
        }
        /// <summary>
        /// Buys one level of entry i's selected item. Weapon and tech upgrades cost one tech point.
        /// Fuel, cargo and booster cost the shared ship cost in Cash and then raise it. Tech points
        /// cost the shared tech cost and raise that. PLANETARY_DEFENSE_ARRAY costs a fixed price. A
        /// refusal plays the cancel sound and returns before the refresh; other paths end by
        /// refreshing the entry and playing the confirm sound.
        /// </summary>
        private void UpdateSelection(int i)
        {
            switch (m_PlayerItems[i].StoreSelection)
            {
                case eStoreSelection.BEAM_CANNON:
                    if (m_PlayerItems[i].Tech_Points < 1)
                    {
                        m_Audio.PlaySound(audioType.UI_MENU_CANCEL);
                        return;
                    }
                    // Finds the entry's current value in the level table and stores the next
                    // element. The loop stops one before the end, so a value equal to the last
                    // element is not raised. For example, with levels {1, 2, 3} and Beam_Cannon at
                    // 2, j = 1 matches and Beam_Cannon becomes 3; at 3 no j matches.
                    for (int j = 0; j < Store_Config.BeamCannonLevel.Length - 1; j++)
                    {
                        if (Store_Config.BeamCannonLevel[j] == m_PlayerItems[i].Beam_Cannon)
                        {
                            // In trial mode, a current index at or above Trial_BeamCannon is
                            // refused. For example, with a cap of 2, indices 0 and 1 can still be
                            // upgraded, so level index 2 is the highest reachable.
                            if (TrialMode && j >= Store_Config.Trial_BeamCannon)
                            {
                                m_Audio.PlaySound(audioType.UI_MENU_CANCEL);
                                return;
                            }
                            m_PlayerItems[i].Beam_Cannon = Store_Config.BeamCannonLevel[j + 1];
                            m_PlayerItems[i].Tech_Points -= 1;
                            break;
                        }
                    }
                    break;

                case eStoreSelection.BOOSTER_JET:
                    // Cash is checked against the shared ship cost before the level search, so the
                    // price is the same whichever of the three ship items is chosen.
                    if (m_PlayerItems[i].Cash < m_nShipPointCost)
                    {
                        m_Audio.PlaySound(audioType.UI_MENU_CANCEL);
                        return;
                    }
                    for (int j = 0; j < Store_Config.BoosterJetLevel.Length - 1; j++)
                    {
                        if (Store_Config.BoosterJetLevel[j] == m_PlayerItems[i].Booster_Jet)
                        {
                            if (TrialMode && j >= Store_Config.Trial_BoosterJet)
                            {
                                m_Audio.PlaySound(audioType.UI_MENU_CANCEL);
                                return;
                            }
                            m_PlayerItems[i].Booster_Jet = Store_Config.BoosterJetLevel[j + 1];
                            m_PlayerItems[i].Cash -= m_nShipPointCost;
                            // Payment is taken before the shared cost advances, so the price on
                            // screen before the press is the price paid. Each ship upgrade by any
                            // entry raises the next price for all entries.
                            NextShipPoint(i);
                            break;
                        }
                    }
                    break;

                case eStoreSelection.CARGO_BAY:
                    if (m_PlayerItems[i].Cash < m_nShipPointCost)
                    {
                        m_Audio.PlaySound(audioType.UI_MENU_CANCEL);
                        return;
                    }
                    // Same search and trial cap as the booster branch, keyed on Cargo_Bay and
                    // Trial_CargoBay.
                    for (int j = 0; j < Store_Config.CargoBayLevel.Length - 1; j++)
                    {
                        if (Store_Config.CargoBayLevel[j] == m_PlayerItems[i].Cargo_Bay)
                        {
                            if (TrialMode && j >= Store_Config.Trial_CargoBay)
                            {
                                m_Audio.PlaySound(audioType.UI_MENU_CANCEL);
                                return;
                            }
                            m_PlayerItems[i].Cargo_Bay = Store_Config.CargoBayLevel[j + 1];
                            m_PlayerItems[i].Cash -= m_nShipPointCost;
                            NextShipPoint(i);
                            break;
                        }
                    }
                    break;

                case eStoreSelection.CRAZY_88:
                    if (m_PlayerItems[i].Tech_Points < 1)
                    {
                        m_Audio.PlaySound(audioType.UI_MENU_CANCEL);
                        return;
                    }
                    // Same search as the beam cannon branch, keyed on Crazy_88 and Trial_Crazy88,
                    // and paid with one tech point.
                    for (int j = 0; j < Store_Config.Crazy88Level.Length - 1; j++)
                    {
                        if (Store_Config.Crazy88Level[j] == m_PlayerItems[i].Crazy_88)
                        {
                            if (TrialMode && j >= Store_Config.Trial_Crazy88)
                            {
                                m_Audio.PlaySound(audioType.UI_MENU_CANCEL);
                                return;
                            }
                            m_PlayerItems[i].Crazy_88 = Store_Config.Crazy88Level[j + 1];
                            m_PlayerItems[i].Tech_Points -= 1;
                            break;
                        }
                    }
                    break;

                case eStoreSelection.FUEL_TANK:
                    if (m_PlayerItems[i].Cash < m_nShipPointCost)
                    {
                        m_Audio.PlaySound(audioType.UI_MENU_CANCEL);
                        return;
                    }
                    // The fuel tank search is keyed on the entry's Fuel_Tank, not on the
                    // store-wide m_nFuelTank.
                    for (int j = 0; j < Store_Config.FuelTankLevel.Length - 1; j++)
                    {
                        if (Store_Config.FuelTankLevel[j] == m_PlayerItems[i].Fuel_Tank)
                        {
                            if (TrialMode && j >= Store_Config.Trial_FuelTank)
                            {
                                m_Audio.PlaySound(audioType.UI_MENU_CANCEL);
                                return;
                            }
                            m_PlayerItems[i].Fuel_Tank = Store_Config.FuelTankLevel[j + 1];
                            m_PlayerItems[i].Cash -= m_nShipPointCost;
                            NextShipPoint(i);
                            break;
                        }
                    }
                    break;

                case eStoreSelection.MOAB:
                    if (m_PlayerItems[i].Tech_Points < 1)
                    {
                        m_Audio.PlaySound(audioType.UI_MENU_CANCEL);
                        return;
                    }
                    // MOAB values are looked up in Store_Config.BigBombLevel and capped by
                    // Trial_BigBomb.
                    for (int j = 0; j < Store_Config.BigBombLevel.Length - 1; j++)
                    {
                        if (Store_Config.BigBombLevel[j] == m_PlayerItems[i].MOAB)
                        {
                            if (TrialMode && j >= Store_Config.Trial_BigBomb)
                            {
                                m_Audio.PlaySound(audioType.UI_MENU_CANCEL);
                                return;
                            }
                            m_PlayerItems[i].MOAB = Store_Config.BigBombLevel[j + 1];
                            m_PlayerItems[i].Tech_Points -= 1;
                            break;
                        }
                    }
                    break;

                // This item has no level table and no trial check: any entry with at least
                // BigBoomDevicePrice in Cash can buy it, which sets the store-wide win flag, takes
                // the price and advances the shared ship cost.
                case eStoreSelection.PLANETARY_DEFENSE_ARRAY:
                    if (m_PlayerItems[i].Cash < Store_Config.BigBoomDevicePrice)
                    {
                        m_Audio.PlaySound(audioType.UI_MENU_CANCEL);
                        return;
                    }
                    m_bWinGame = true;
                    m_PlayerItems[i].Cash -= Store_Config.BigBoomDevicePrice;
                    
                    NextShipPoint(i);

                    break;

                case eStoreSelection.POWERUP_MAGNET:
                    if (m_PlayerItems[i].Tech_Points < 1)
                    {
                        m_Audio.PlaySound(audioType.UI_MENU_CANCEL);
                        return;
                    }
                    // Powerup_Magnet is compared with == against the level table, so the value
                    // must equal a table element exactly for the upgrade to happen.
                    for (int j = 0; j < Store_Config.PowerUpMagnetLevel.Length - 1; j++)
                    {
                        if (Store_Config.PowerUpMagnetLevel[j] == m_PlayerItems[i].Powerup_Magnet)
                        {
                            if (TrialMode && j >= Store_Config.Trial_PowerupMagnet)
                            {
                                m_Audio.PlaySound(audioType.UI_MENU_CANCEL);
                                return;
                            }
                            m_PlayerItems[i].Powerup_Magnet = Store_Config.PowerUpMagnetLevel[j + 1];
                            m_PlayerItems[i].Tech_Points -= 1;
                            break;
                        }
                    }
                    break;

                case eStoreSelection.REACTOR_CORE:
                    if (m_PlayerItems[i].Tech_Points < 1)
                    {
                        m_Audio.PlaySound(audioType.UI_MENU_CANCEL);
                        return;
                    }
                    // Reactor_Core and Tactical_Computer, below, use the same exact-match search
                    // with their own trial caps.
                    for (int j = 0; j < Store_Config.ReactorLevel.Length - 1; j++)
                    {
                        if (Store_Config.ReactorLevel[j] == m_PlayerItems[i].Reactor_Core)
                        {
                            if (TrialMode && j >= Store_Config.Trial_ReactorCore)
                            {
                                m_Audio.PlaySound(audioType.UI_MENU_CANCEL);
                                return;
                            }
                            m_PlayerItems[i].Reactor_Core = Store_Config.ReactorLevel[j + 1];
                            m_PlayerItems[i].Tech_Points -= 1;
                            break;
                        }
                    }
                    break;

                case eStoreSelection.TACTICAL_COMPUTER:
                    if (m_PlayerItems[i].Tech_Points < 1)
                    {
                        m_Audio.PlaySound(audioType.UI_MENU_CANCEL);
                        return;
                    }
                    for (int j = 0; j < Store_Config.TacticalComputerLevel.Length - 1; j++)
                    {
                        if (Store_Config.TacticalComputerLevel[j] == m_PlayerItems[i].Tactical_Computer)
                        {

                            if (TrialMode && j >= Store_Config.Trial_TacticalComputer)
                            {
                                m_Audio.PlaySound(audioType.UI_MENU_CANCEL);
                                return;
                            }
                            m_PlayerItems[i].Tactical_Computer = Store_Config.TacticalComputerLevel[j + 1];
                            m_PlayerItems[i].Tech_Points -= 1;
                            break;
                        }
                    }
                    break;

                case eStoreSelection.TECH_POINT:
                    // Affordability uses the shared tech cost, and this branch has no trial cap.
                    if (m_PlayerItems[i].Cash < m_nTechPointCost)
                    {
                        m_Audio.PlaySound(audioType.UI_MENU_CANCEL);
                        return;
                    }
                    for (int j = 0; j < Store_Config.TechPointLevel.Length - 1; j++)
                    {
                        // The search is keyed on the shared cost, not on anything the entry owns.
                        // Once the cost equals the last element of TechPointLevel, no j matches,
                        // so nothing is bought or charged even when Cash covers the price.
                        if (Store_Config.TechPointLevel[j] == m_nTechPointCost)
                        {
                            m_PlayerItems[i].Cash -= m_nTechPointCost;
                            m_PlayerItems[i].Tech_Points += 1;
                            m_nTechPointCost = Store_Config.TechPointLevel[j + 1];
                            break;
                        }
                    }
                    break;

                // Buys nothing; control falls through to the refresh and confirm sound below.
                case eStoreSelection.TUTORIAL:
                     
                    break;

            }

            // Runs after every branch that did not return early, so the entry sees the costs as
            // they stand after the purchase.
            m_PlayerItems[i].SetItemSelection(m_nShipPointCost, m_nTechPointCost, TrialMode);
            m_Audio.PlaySound(audioType.UI_MENU_CONFIRM);
        }
        /// <summary>
        /// Moves the shared ship cost to the element after its current value in
        /// Store_Config.ShipPointLevel. If the cost already equals the last element, or is absent
        /// from the table, it stays as it is.
        /// </summary>
        private void NextShipPoint(int player)
        {
            for (int j = 0; j < Store_Config.ShipPointLevel.Length - 1; j++)
            {
                if (Store_Config.ShipPointLevel[j] == m_nShipPointCost)
                {
                    m_nShipPointCost = Store_Config.ShipPointLevel[j + 1];
                    break;
                }
            }
        }
        /// <summary>
        /// Draws the background, then layers each entry's panel: tinted backing, frame, selection
        /// box, title, description, cost, item icon, tech points, cash, then the overlay or crown,
        /// and the IsNow and WillBe text. It uses assets from LoadContent and must run between the
        /// SpriteBatch's Begin and End.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            // Position and origin are both the zero vector at scale 1, so the texture's top-left
            // corner sits at the screen's top-left corner.
            spriteBatch.Draw(store, m_vDefaultStorePosition, null, Color.White, 0, m_vDefaultStorePosition, 1, SpriteEffects.None, 0);

            for (int i = 0; i < m_PlayerItems.Count; i++)
            {
                Color c = m_PlayerItems[i].color;
                // The entry's colour with its alpha byte set to 50 out of 255 tints the backing
                // rectangle, which is offset from FrameLocation by Store_Config amounts.
                c.A = 50;
                Rectangle r = new Rectangle((int)m_PlayerItems[i].FrameLocation.X + Store_Config.coloredBackX,
                                (int)m_PlayerItems[i].FrameLocation.Y + Store_Config.coloredBackY,
                                            Store_Config.coloredBackWidth, Store_Config.coloredBackHeight);


                spriteBatch.Draw(m_tFrameRect, r, null, c);
                spriteBatch.Draw(m_tFrame, m_PlayerItems[i].FrameLocation, Color.White);

                spriteBatch.Draw(m_tRect, m_PlayerItems[i].SelectionBox, null, m_PlayerItems[i].color);

                spriteBatch.DrawString(titleFont, m_PlayerItems[i].Title, m_PlayerItems[i].TitleLocation, Color.Black);
                // Each description line sits 0.6 of the measured height of "X" below the one
                // before it. For example, if "X" measures 30 pixels high, the lines are offset by
                // 0, 18 and 36 pixels.
                for (int j = 0; j < m_PlayerItems[i].Description.Length; j++)
                {
                    spriteBatch.DrawString(descriptionFont, m_PlayerItems[i].Description[j],
                    m_PlayerItems[i].DescriptionLocation + new Vector2(0, descriptionFont.MeasureString("X").Y * j * 0.6f), Color.Black);
                }


 
                // buyType picks which balance applies: 1 compares Cash with the shared ship cost,
                // 0 requires a tech point, and 2 compares Cash with BigBoomDevicePrice. These
                // match the refusal checks in UpdateSelection. When the relevant balance falls
                // short, the cost is drawn red; any other buyType always draws black.
                if ((m_PlayerItems[i].buyType == 1 && m_PlayerItems[i].Cash < m_nShipPointCost) || (m_PlayerItems[i].buyType == 0 && m_PlayerItems[i].Tech_Points < 1) || (m_PlayerItems[i].buyType == 2 && m_PlayerItems[i].Cash < Store_Config.BigBoomDevicePrice))
                {
                    spriteBatch.DrawString(costFont, m_PlayerItems[i].Cost, m_PlayerItems[i].CostLocation, Color.Red);
                }
                else
                {
                    spriteBatch.DrawString(costFont, m_PlayerItems[i].Cost, m_PlayerItems[i].CostLocation, Color.Black);
                }



                // Draws the icon for the current selection; TUTORIAL draws none.
                switch (m_PlayerItems[i].StoreSelection)
                {
                    case eStoreSelection.BEAM_CANNON:
                        spriteBatch.Draw(m_tIconBeamCannon, m_PlayerItems[i].IconLocation, Color.White);
                        break;
                    case eStoreSelection.BOOSTER_JET:
                        spriteBatch.Draw(m_tIconBoosterJet, m_PlayerItems[i].IconLocation, Color.White);
                        break;
                    case eStoreSelection.CARGO_BAY:
                        spriteBatch.Draw(m_tIconCargoBay, m_PlayerItems[i].IconLocation, Color.White);
                        break;
                    case eStoreSelection.CRAZY_88:
                        spriteBatch.Draw(m_tIconCrazy88, m_PlayerItems[i].IconLocation, Color.White);
                        break;
                    case eStoreSelection.FUEL_TANK:
                        spriteBatch.Draw(m_tIconFuelTank, m_PlayerItems[i].IconLocation, Color.White);
                        break;
                    case eStoreSelection.MOAB:
                        spriteBatch.Draw(m_tIconMOAB, m_PlayerItems[i].IconLocation, Color.White);
                        break;
                    case eStoreSelection.PLANETARY_DEFENSE_ARRAY:
                        spriteBatch.Draw(m_tIconPlanetaryDefenseArray, m_PlayerItems[i].IconLocation, Color.White);
                        break;
                    case eStoreSelection.POWERUP_MAGNET:
                        spriteBatch.Draw(m_tIconPowerupMagnet, m_PlayerItems[i].IconLocation, Color.White);
                        break;
                    case eStoreSelection.REACTOR_CORE:
                        spriteBatch.Draw(m_tIconReactorCore, m_PlayerItems[i].IconLocation, Color.White);
                        break;
                    case eStoreSelection.TACTICAL_COMPUTER:
                        spriteBatch.Draw(m_tIconTacticalComputer, m_PlayerItems[i].IconLocation, Color.White);
                        break;
                    case eStoreSelection.TECH_POINT:
                        spriteBatch.Draw(m_tIconTechPoint, m_PlayerItems[i].IconLocation, Color.White);
                        break;
                    case eStoreSelection.TUTORIAL:

                        break;
                }
               

                
                spriteBatch.DrawString(titleFont, m_PlayerItems[i].Tech_Points_String, m_PlayerItems[i].TechPointsLocation, Color.Black);
                spriteBatch.DrawString(costFont, m_PlayerItems[i].Cash_String, m_PlayerItems[i].CashLocation, Color.Black);

                // Every entry other than 0 gets the black overlay. Entry 0 instead gets the crown,
                // drawn 22 pixels left of and 3 pixels below its selection box's top-left corner.
                if (i != 0)
                {
                    spriteBatch.Draw(m_tBlackBox, m_PlayerItems[i].BlackBox, Color.White);
                }
                else
                {
                    Vector2 crownLocation = new Vector2(
                        m_PlayerItems[i].SelectionBox.X - 22,
                        m_PlayerItems[i].SelectionBox.Y + 3);
                    spriteBatch.Draw(m_tCrown, crownLocation, Color.White);
                }

                spriteBatch.DrawString(detailsFont, m_PlayerItems[i].IsNow, m_PlayerItems[i].IsNowLocation, Color.Black);
                spriteBatch.DrawString(detailsFont, m_PlayerItems[i].WillBe, m_PlayerItems[i].WillBeLocation, Color.Black);
            }
          
        }
        /// <summary>
        /// Adds to the store's cargo total after a cast to uint. A negative argument wraps under
        /// C#'s default unchecked arithmetic: -1 becomes 4294967295, which lowers a positive total
        /// by one and turns 0 into 4294967295. m_sCargo changes only when CreateStrings runs.
        /// </summary>
        public void DropOffCargo(int cargo)
        {
            m_nCargo += (uint)cargo;
        }
        private bool isSelected(Rectangle text)
        {
            return false;
        }

        /// <summary>
        /// Marks A and B as held for every entry and Y as held for the store. After this call, a
        /// button still down when HandleInput next runs does nothing until it is released and
        /// pressed again.
        /// </summary>
        public void PressedButtons()
        {
            m_bButtonPreviouslyPressedY = true;
            foreach(StoreValues value in m_PlayerItems)
            {
                value.PressedA = true;
                value.PressedB = true;
            }
        }
    }
}
