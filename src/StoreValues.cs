/*
 * Holds one player's store-screen state: owned upgrade levels, tech points and cash with cached
 * display strings, input flags, and the screen positions of that player's frame. The constructor
 * picks starting detail text by player index, lays out every text and icon position relative to
 * the frame through SetFrameLocation, then calls SetItemSelection. SetItemSelection rebuilds
 * Title, Description, Cost, IsNow, WillBe, SelectionBox and buyType from the current
 * StoreSelection, looking up the owned value in the matching Store_Config level table. Costs come
 * in as arguments rather than being computed here.
 */
using System;
using Microsoft.Xna.Framework;

namespace PaperCraft
{
    /// <summary>
    /// Get the values of the players upgrades.
    /// </summary>
    class StoreValues
    {
        #region Member Variables

        /// <summary>
        /// Owned upgrade values. SetItemSelection looks each one up by exact equality in its
        /// Store_Config level table, so it must hold a value that appears in that table for IsNow
        /// and WillBe to be filled.
        /// </summary>
        public int Fuel_Tank;
        public float Booster_Jet;
        public int Cargo_Bay;
        public float Reactor_Core;
        public float Tactical_Computer;
        public float Powerup_Magnet;
        public float Beam_Cannon;
        public float Crazy_88;
        public float MOAB;
        /// <summary>
        /// Backing field for Tech_Points; write through the property so Tech_Points_String is
        /// refreshed at the same time.
        /// </summary>
        private int m_nTechPoints;
        /// <summary>
        /// Refreshed only by the Tech_Points setter, so assigning it directly lets it drift from
        /// the numeric value.
        /// </summary>
        public string Tech_Points_String;
        private int m_nCash;
        public string Cash_String;
        public float Timer;
        public PlayerIndex Index;
        public Color color;
        /// <summary>
        /// One entry per '|'-separated segment of a config description; a string with no '|' yields
        /// a one-element array.
        /// </summary>
        public string[] Description;
        public string Title;
        /// <summary>
        /// Either a fixed config text (DefaultCost) or Store_Config.Cost followed by a price, built
        /// in SetItemSelection.
        /// </summary>
        public string Cost;
        /// <summary>
        /// Current-level text; SetItemSelection does not clear it first, so if the owned value is
        /// not found in the table it keeps the previous item's text.
        /// </summary>
        public string IsNow;
        /// <summary>
        /// Next-level text, or MaxValue when the owned value is the last table entry; it is not
        /// cleared between selections either.
        /// </summary>
        public string WillBe;
        public bool PreviouslySelected;
        /// <summary>
        /// Set by SetItemSelection: 0 for items shown with DefaultCost and for Tech Point, 1 for
        /// Booster Jet, Cargo Bay and Fuel Tank whose Cost shows a cash price, 2 for the Planetary
        /// Defense Array.
        /// </summary>
        public short buyType;

        /// <summary>
        /// Chooses which case SetItemSelection fills. It starts as TUTORIAL, which that switch has
        /// no case for.
        /// </summary>
        public eStoreSelection StoreSelection;

        //x/y positions
        public Vector2 FrameLocation;
        /// <summary>
        /// These positions are Store_Config offsets added to FrameLocation in SetFrameLocation, so
        /// moving the frame moves them all together.
        /// </summary>
        public Vector2 TitleLocation;
        public Vector2 DescriptionLocation;
        public Vector2 CostLocation;
        public Vector2 IconLocation;
        public Vector2 TechPointsLocation;
        public Vector2 CashLocation;
        public Vector2 IsNowLocation;
        public Vector2 WillBeLocation;
        /// <summary>
        /// Shares X, width and height across items and takes its Y from the selected item's config
        /// entry; it stays an empty Rectangle until a handled item is selected.
        /// </summary>
        public Rectangle SelectionBox;
        /// <summary>
        /// Frame-relative position with a fixed size from config.
        /// </summary>
        public Rectangle BlackBox;

        /// <summary>
        /// Input flags, both false after construction.
        /// </summary>
        public bool PressedA;
        public bool PressedB;

        #endregion

        /// <summary>
        /// Access tech points as an integer and find the string representation.
        /// </summary>
        public int Tech_Points
        {
            get { return m_nTechPoints; }
            set 
            { 
                m_nTechPoints = value;
                // Keeps the cached string equal to the last value assigned through this property;
                // for example, setting 12 stores 12 and "12".
                Tech_Points_String = m_nTechPoints.ToString();
            }
        }

        /// <summary>
        /// Access Cash as an integer and find the string representation.
        /// </summary>
        public int Cash
        {
            get { return m_nCash; }
            set
            {
                m_nCash = value;
                // Same caching as Tech_Points: setting 250 stores 250 and "250".
                Cash_String = m_nCash.ToString();
            }
        }

        /// <summary>
        /// index selects the player frame, where 0 to 3 are the four frames.
        /// </summary>
        public StoreValues(int index)
        {
            Timer = 0.0f;
            PreviouslySelected = false;
            PressedA = false;
            PressedB = false;
            StoreSelection = eStoreSelection.TUTORIAL;
            // The display strings start empty rather than null, so they can be concatenated or
            // measured before Tech_Points or Cash is first assigned.
            Tech_Points_String = "";
            Cash_String = "";
            IsNow = "";
            WillBe = "";

            string description;
            // Index 0 starts on the Fuel Tank text with Store_Config.Cost, and every other index
            // starts on the Reactor text with DefaultCost.
            if (index == 0)
            {
                //Player 1
                description = Store_Config.FuelTankDescription;
                Description = description.Split('|');
                Title = Store_Config.FuelTankTitle;
                Cost = Store_Config.Cost;
            }
            else
            {
                //2 - 4 are the same.
                description = Store_Config.ReactorDescription;
                Description = description.Split('|');
                Title = Store_Config.ReactorTitle;
                Cost = Store_Config.DefaultCost;
            }

            // Positions are computed first because they depend only on the index.
            SetFrameLocation(index);
            // With StoreSelection at TUTORIAL no switch case matches, so this call only resets
            // buyType to 0 and leaves the index-based Title, Description and Cost in place.
            SetItemSelection(0, 0, true);
        }

        /// <summary>
        /// Get the location of where the frame containing the players information should be displayed.
        /// </summary>
        /// <param name="index">Index of the frame to use.</param>
        private void SetFrameLocation(int index)
        {
            // Any index outside 0 to 3 falls to the default and shares player one's frame
            // position.
            switch (index)
            {
                case 0:
                    FrameLocation = new Vector2(Store_Config.PlayerOneFrameX, Store_Config.PlayerOneFrameY);
                    break;
                case 1:
                    FrameLocation = new Vector2(Store_Config.PlayerTwoFrameX, Store_Config.PlayerTwoFrameY);
                    break;
                case 2:
                    FrameLocation = new Vector2(Store_Config.PlayerThreeFrameX, Store_Config.PlayerThreeFrameY);
                    break;
                case 3:
                    FrameLocation = new Vector2(Store_Config.PlayerFourFrameX, Store_Config.PlayerFourFrameY);
                    break;
                default:
                    FrameLocation = new Vector2(Store_Config.PlayerOneFrameX, Store_Config.PlayerOneFrameY);
                    break;
            }

            // Each detail position is its config offset plus the frame origin; for example, a
            // frame at (100, 50) with a title offset of (20, 10) puts the title at (120, 60).
            TitleLocation = new Vector2(Store_Config.detailTitleTextX + FrameLocation.X, Store_Config.detailTitleTextY + FrameLocation.Y);
            DescriptionLocation = new Vector2(Store_Config.detailDescriptionTextX + FrameLocation.X, Store_Config.detailDescriptionTextY + FrameLocation.Y);
            CostLocation = new Vector2(Store_Config.detailCostTextX + FrameLocation.X, Store_Config.detailCostTextY + FrameLocation.Y);
            IconLocation = new Vector2(Store_Config.detailIconX + FrameLocation.X, Store_Config.detailIconY + FrameLocation.Y);
            TechPointsLocation = new Vector2(Store_Config.detailTechPointsX + FrameLocation.X, Store_Config.detailTechPointsY + FrameLocation.Y);
            CashLocation = new Vector2(Store_Config.detailCashX + FrameLocation.X, Store_Config.detailCashY + FrameLocation.Y);
            IsNowLocation = new Vector2(Store_Config.detailValuesNowX + FrameLocation.X, Store_Config.detailValuesNowY + FrameLocation.Y);
            WillBeLocation = new Vector2(Store_Config.detailValuesNextX + FrameLocation.X, Store_Config.detailValuesNextY + FrameLocation.Y);
            // The sums are cast to int for the Rectangle, so any fractional frame coordinate is
            // truncated, while width and height come straight from config.
            BlackBox = new Rectangle((int)(Store_Config.blackBarX + FrameLocation.X), (int)(Store_Config.blackBarY + FrameLocation.Y), Store_Config.blackBarWidth, Store_Config.blackBarHeight);
        
        }//SetFrameLocation

        /// <summary>
        /// Mark the upgrade the player currently has selected in the store.
        /// </summary>
        /// <param name="ShipPointCost">Find cash cost for upgrade.</param>
        /// <param name="TechPointCost">Find tech point cost for upgrade.</param>
        /// <param name="trial">If true and the upgrade is changed to a purchaseable state, update to the trial version of the description.</param>
        public void SetItemSelection(int ShipPointCost, int TechPointCost, bool trial)
        {
            //Default as not a buy, but a selection.
            buyType = 0;
            string description;
            // With no default case, a StoreSelection without a case (such as TUTORIAL) changes
            // nothing except buyType, which was just reset to 0.
            switch(StoreSelection)
            {
                case eStoreSelection.BEAM_CANNON:
                    SelectionBox = new Rectangle(Store_Config.itemListSelectorX, Store_Config.BeamCannonY, Store_Config.itemListSelectorWidth, Store_Config.itemListSelectorHeight);
                    description = Store_Config.BeamCannonDescription;
                    Description = description.Split('|');
                    Title = Store_Config.BeamCannonTitle;
                    Cost = Store_Config.DefaultCost;

                    // Scans the level table for the owned value. On a match at index i, IsNow
                    // shows entry i and WillBe shows entry i + 1. For example, with a table of {1,
                    // 2, 3} and Beam_Cannon 2, i is 1, IsNow ends in 2 and WillBe in 3. At the
                    // last index, WillBe is MaxValue. The loop does not stop at the first match,
                    // so a repeated table value lets the later index win.
                    for (int i = 0; i < Store_Config.BeamCannonLevel.Length; i++)
                    {
                        if (Store_Config.BeamCannonLevel[i] == Beam_Cannon)
                        {
                            // When trial is true and the owned level's index has reached the
                            // Trial_ threshold, only the description switches to NotInTrial;
                            // Title, Cost, IsNow and WillBe are still filled normally.
                            if (i >= Store_Config.Trial_BeamCannon)
                            {
                                if (trial)
                                {
                                    description = Store_Config.NotInTrial;
                                    Description = description.Split('|');
                                }
                            }
                            IsNow = Store_Config.IsNow + Store_Config.BeamCannonLevel[i];
                            if (Store_Config.BeamCannonLevel.Length - 1 == i)
                            {
                                WillBe = Store_Config.MaxValue;
                            }
                            else
                            {
                                WillBe = Store_Config.WillBe + Store_Config.BeamCannonLevel[i + 1];
                            }
                        }
                    }
                    break;
                case eStoreSelection.BOOSTER_JET:
                    SelectionBox = new Rectangle(Store_Config.itemListSelectorX, Store_Config.BoosterJetY, Store_Config.itemListSelectorWidth, Store_Config.itemListSelectorHeight);
                    description = Store_Config.BoosterJetDescription;
                    Description = description.Split('|');
                    Title = Store_Config.BoosterJetTitle;
                    // Cost shows the caller's ShipPointCost; for example, 500 produces
                    // Store_Config.Cost + "500 Cash".
                    Cost = Store_Config.Cost + ShipPointCost.ToString() + " Cash";
                    // Marks this item as bought with cash.
                    buyType = 1;

                    // Same lookup as the Beam Cannon case, using BoosterJetLevel and the
                    // Trial_BoosterJet threshold.
                    for (int i = 0; i < Store_Config.BoosterJetLevel.Length; i++)
                    {
                        if (Store_Config.BoosterJetLevel[i] == Booster_Jet)
                        {
                            if (i >= Store_Config.Trial_BoosterJet)
                            {
                                if (trial)
                                {
                                    description = Store_Config.NotInTrial;
                                    Description = description.Split('|');
                                }
                            }
                            IsNow = Store_Config.IsNow + Store_Config.BoosterJetLevel[i];
                            if (Store_Config.BoosterJetLevel.Length - 1 == i)
                            {
                                WillBe = Store_Config.MaxValue;
                            }
                            else
                            {
                                WillBe = Store_Config.WillBe + Store_Config.BoosterJetLevel[i + 1];
                            }
                        }
                    }
                    break;
                case eStoreSelection.CARGO_BAY:
                    SelectionBox = new Rectangle(Store_Config.itemListSelectorX, Store_Config.CargoBayY, Store_Config.itemListSelectorWidth, Store_Config.itemListSelectorHeight);
                    description = Store_Config.CargoBayDescription;
                    Description = description.Split('|');
                    Title = Store_Config.CargoBayTitle;
                    // Cargo Bay is one of the three cash-priced items, so ShipPointCost appears in
                    // Cost and buyType is 1.
                    Cost = Store_Config.Cost + ShipPointCost.ToString() + " Cash";
                    buyType = 1;


                    // Same lookup against CargoBayLevel, with Cargo_Bay as the owned value.
                    for (int i = 0; i < Store_Config.CargoBayLevel.Length; i++)
                    {
                        if (Store_Config.CargoBayLevel[i] == Cargo_Bay)
                        {
                            if (i >= Store_Config.Trial_CargoBay)
                            {
                                if (trial)
                                {
                                    description = Store_Config.NotInTrial;
                                    Description = description.Split('|');
                                }
                            }
                            IsNow = Store_Config.IsNow + Store_Config.CargoBayLevel[i];
                            if (Store_Config.CargoBayLevel.Length - 1 == i)
                            {
                                WillBe = Store_Config.MaxValue;
                            }
                            else
                            {
                                WillBe = Store_Config.WillBe + Store_Config.CargoBayLevel[i + 1];
                            }
                        }
                    }
                    break;
                case eStoreSelection.CRAZY_88:
                    SelectionBox = new Rectangle(Store_Config.itemListSelectorX, Store_Config.Crazy88Y, Store_Config.itemListSelectorWidth, Store_Config.itemListSelectorHeight);
                    description = Store_Config.Crazy88Description;
                    Description = description.Split('|');
                    Title = Store_Config.Crazy88Title;
                    // Crazy 88 uses DefaultCost, so ShipPointCost is ignored and buyType stays 0.
                    Cost = Store_Config.DefaultCost;

                    // Same lookup against Crazy88Level and Trial_Crazy88.
                    for (int i = 0; i < Store_Config.Crazy88Level.Length; i++)
                    {
                        if (Store_Config.Crazy88Level[i] == Crazy_88)
                        {
                            if (i >= Store_Config.Trial_Crazy88)
                            {
                                if (trial)
                                {
                                    description = Store_Config.NotInTrial;
                                    Description = description.Split('|');
                                }
                            }
                            IsNow = Store_Config.IsNow + Store_Config.Crazy88Level[i];
                            if (Store_Config.Crazy88Level.Length - 1 == i)
                            {
                                WillBe = Store_Config.MaxValue;
                            }
                            else
                            {
                                WillBe = Store_Config.WillBe + Store_Config.Crazy88Level[i + 1];
                            }
                        }
                    }
                    break;
                case eStoreSelection.FUEL_TANK:
                    SelectionBox = new Rectangle(Store_Config.itemListSelectorX, Store_Config.FuelTankY, Store_Config.itemListSelectorWidth, Store_Config.itemListSelectorHeight);
                    description = Store_Config.FuelTankDescription;
                    Description = description.Split('|');
                    Title = Store_Config.FuelTankTitle;
                    // Fuel Tank is cash-priced like Booster Jet and Cargo Bay.
                    Cost = Store_Config.Cost + ShipPointCost.ToString() + " Cash";
                    buyType = 1;


                    // Same lookup against FuelTankLevel and Trial_FuelTank.
                    for (int i = 0; i < Store_Config.FuelTankLevel.Length; i++)
                    {
                        if (Store_Config.FuelTankLevel[i] == Fuel_Tank)
                        {
                            if (i >= Store_Config.Trial_FuelTank)
                            {
                                if (trial)
                                {
                                    description = Store_Config.NotInTrial;
                                    Description = description.Split('|');
                                }
                            }
                            IsNow = Store_Config.IsNow + Store_Config.FuelTankLevel[i];
                            if (Store_Config.FuelTankLevel.Length - 1 == i)
                            {
                                WillBe = Store_Config.MaxValue;
                            }
                            else
                            {
                                WillBe = Store_Config.WillBe + Store_Config.FuelTankLevel[i + 1];
                            }
                        }
                    }
                    break;
                case eStoreSelection.MOAB:
                    // The MOAB entry reads its layout, text and levels from the BigBomb config
                    // names.
                    SelectionBox = new Rectangle(Store_Config.itemListSelectorX, Store_Config.BigBombY, Store_Config.itemListSelectorWidth, Store_Config.itemListSelectorHeight);
                    description = Store_Config.BigBombDescription;
                    Description = description.Split('|');
                    Title = Store_Config.BigBombTitle;
                    Cost = Store_Config.DefaultCost;

                    // Same lookup against BigBombLevel, with MOAB as the owned value.
                    for (int i = 0; i < Store_Config.BigBombLevel.Length; i++)
                    {
                        if (Store_Config.BigBombLevel[i] == MOAB)
                        {
                            if (i >= Store_Config.Trial_BigBomb)
                            {
                                if (trial)
                                {
                                    description = Store_Config.NotInTrial;
                                    Description = description.Split('|');
                                }
                            }
                            IsNow = Store_Config.IsNow + Store_Config.BigBombLevel[i];
                            if (Store_Config.BigBombLevel.Length - 1 == i)
                            {
                                WillBe = Store_Config.MaxValue;
                            }
                            else
                            {
                                WillBe = Store_Config.WillBe + Store_Config.BigBombLevel[i + 1];
                            }
                        }
                    }
                    break;
                case eStoreSelection.PLANETARY_DEFENSE_ARRAY:
                    SelectionBox = new Rectangle(Store_Config.itemListSelectorX, Store_Config.PlanetaryDefenseArrayY, Store_Config.itemListSelectorWidth, Store_Config.itemListSelectorHeight);
                    description = Store_Config.PlanetaryDefenseArrayDescription;
                    Description = description.Split('|');
                    Title = Store_Config.PlanetaryDefenseArrayTitle;
                    // The price comes from BigBoomDevicePrice in config, not from ShipPointCost.
                    // There is no level table, so IsNow and WillBe are fixed text and no trial
                    // check applies.
                    Cost = Store_Config.Cost + Store_Config.BigBoomDevicePrice.ToString() + " Cash";
                    // buyType 2 marks this purchase apart from the cash-priced upgrades.
                    buyType = 2;
                    IsNow = "Free Win";
                    WillBe = "With Purchase";
                    break;
                case eStoreSelection.POWERUP_MAGNET:
                    SelectionBox = new Rectangle(Store_Config.itemListSelectorX, Store_Config.PowerupMagnetY, Store_Config.itemListSelectorWidth, Store_Config.itemListSelectorHeight);
                    description = Store_Config.PowerupMagnetDescription;
                    Description = description.Split('|');
                    Title = Store_Config.PowerupMagnetTitle;
                    Cost = Store_Config.DefaultCost;

                    // Same lookup against PowerUpMagnetLevel and Trial_PowerupMagnet.
                    for (int i = 0; i < Store_Config.PowerUpMagnetLevel.Length; i++)
                    {
                        if (Store_Config.PowerUpMagnetLevel[i] == Powerup_Magnet)
                        {
                            if (i >= Store_Config.Trial_PowerupMagnet)
                            {
                                if (trial)
                                {
                                    description = Store_Config.NotInTrial;
                                    Description = description.Split('|');
                                }
                            }
                            IsNow = Store_Config.IsNow + Store_Config.PowerUpMagnetLevel[i];
                            if (Store_Config.PowerUpMagnetLevel.Length - 1 == i)
                            {
                                WillBe = Store_Config.MaxValue;
                            }
                            else
                            {
                                WillBe = Store_Config.WillBe + Store_Config.PowerUpMagnetLevel[i + 1];
                            }
                        }
                    }
                    break;
                case eStoreSelection.REACTOR_CORE:
                    SelectionBox = new Rectangle(Store_Config.itemListSelectorX, Store_Config.ReactorY, Store_Config.itemListSelectorWidth, Store_Config.itemListSelectorHeight);
                    description = Store_Config.ReactorDescription;
                    Description = description.Split('|');
                    Title = Store_Config.ReactorTitle;
                    Cost = Store_Config.DefaultCost;

                    // Same lookup against ReactorLevel and Trial_ReactorCore.
                    for (int i = 0; i < Store_Config.ReactorLevel.Length; i++)
                    {
                        if (Store_Config.ReactorLevel[i] == Reactor_Core)
                        {
                            if (i >= Store_Config.Trial_ReactorCore)
                            {
                                if (trial)
                                {
                                    description = Store_Config.NotInTrial;
                                    Description = description.Split('|');
                                }
                            }
                            IsNow = Store_Config.IsNow + Store_Config.ReactorLevel[i];
                            if (Store_Config.ReactorLevel.Length - 1 == i)
                            {
                                WillBe = Store_Config.MaxValue;
                            }
                            else
                            {
                                WillBe = Store_Config.WillBe + Store_Config.ReactorLevel[i + 1];
                            }
                        }
                    }
                    break;
                case eStoreSelection.TACTICAL_COMPUTER:
                    SelectionBox = new Rectangle(Store_Config.itemListSelectorX, Store_Config.TacticalComputerY, Store_Config.itemListSelectorWidth, Store_Config.itemListSelectorHeight);
                    description = Store_Config.TacticalComputerDescription;
                    Description = description.Split('|');
                    Title = Store_Config.TacticalComputerTitle;
                    Cost = Store_Config.DefaultCost;

                    // Same lookup against TacticalComputerLevel and Trial_TacticalComputer.
                    for (int i = 0; i < Store_Config.TacticalComputerLevel.Length; i++)
                    {
                        if (Store_Config.TacticalComputerLevel[i] == Tactical_Computer)
                        {
                            if (i >= Store_Config.Trial_TacticalComputer)
                            {
                                if (trial)
                                {
                                    description = Store_Config.NotInTrial;
                                    Description = description.Split('|');
                                }
                            }
                            IsNow = Store_Config.IsNow + Store_Config.TacticalComputerLevel[i];
                            if (Store_Config.TacticalComputerLevel.Length - 1 == i)
                            {
                                WillBe = Store_Config.MaxValue;
                            }
                            else
                            {
                                WillBe = Store_Config.WillBe + Store_Config.TacticalComputerLevel[i + 1];
                            }
                        }
                    }
                    break;
                case eStoreSelection.TECH_POINT:
                    SelectionBox = new Rectangle(Store_Config.itemListSelectorX, Store_Config.TechPointY, Store_Config.itemListSelectorWidth, Store_Config.itemListSelectorHeight);
                    description = Store_Config.TechPointDescription;
                    Description = description.Split('|');
                    Title = Store_Config.TechPointTitle;
                    // Cost uses TechPointCost with no " Cash" suffix, and this case has no level
                    // table or trial check.
                    Cost = Store_Config.Cost + TechPointCost.ToString();
                    // Reads the cached string, so it reflects the last value assigned through
                    // Tech_Points.
                    IsNow = Store_Config.IsNow + Tech_Points_String;
                    // The next value is the current count plus one; for example, 4 tech points
                    // gives WillBe ending in "5".
                    WillBe = Store_Config.WillBe + (Tech_Points + 1).ToString();
                    break;
            }
        }//SetItemSelection
    }
}
