using System;
using System.Collections.Generic;
using System.Linq;

namespace PaperCraft
{
    /// <summary>
    /// Static tuning values for the upgrade shop: prices, per-level values, description text and
    /// screen coordinates for each item.
    /// </summary>
    class Store_Config
    {
        public static float ResetTimer = .25f;
        // SECTION: Device loadouts and limits
        public static int BigBoomDevicePrice = 50000;
        /// <summary>
        ///  Max value and all level values.
        /// </summary>
        /// <remarks> DO NOT ALTER LIMIT! scales are based off ship specs.</remarks>
        public static short ShipPointLimit = 18;
        /// <summary>
        /// Indexed by level. Eighteen entries, one per level up to ShipPointLimit, so an index of
        /// ShipPointLimit - 1 reads the last value, 20000.
        /// </summary>
        public static int[] ShipPointLevel = { 250, 500, 750, 1000, 1500, 2000, 2500, 3000, 4000, 5000, 6000, 7000, 8000, 10000, 12500, 15000, 17500, 20000 };
        /// <summary>
        ///  Max value and all level values.
        /// </summary>
        /// <remarks> DO NOT ALTER LIMIT! scales are based off ship specs.</remarks>
        public static short TechPointLimit = 25;
        /// <summary>
        /// Holds five entries while TechPointLimit is 25, so this array cannot be indexed by a
        /// level that runs up to the limit.
        /// </summary>
        public static int[] TechPointLevel = { 10000, 15000, 20000, 25000, 30000 };
        /// <summary>
        ///  Max value and all level values.
        /// </summary>
        /// <remarks> DO NOT ALTER LIMIT! scales are based off ship specs.</remarks>
        public static short FuelTankLimit = 7;
        /// <summary>
        /// Seven entries, matching FuelTankLimit. Values rise with each level, from 180 up to 1300.
        /// </summary>
        public static int[] FuelTankLevel = { 180, 360, 460, 620, 780, 950, 1300 };
        /// <summary>
        ///  Max value and all level values.
        /// </summary>
        /// <remarks> DO NOT ALTER LIMIT! scales are based off ship specs.</remarks>
        public static short CargoBayLimit = 7;
        /// <summary>
        /// Seven entries, matching CargoBayLimit.
        /// </summary>
        public static int[] CargoBayLevel = { 1000, 2000, 4000, 6000, 10000, 13000, 16000 };
        /// <summary>
        ///  Max value and all level values.
        /// </summary>
        /// <remarks> DO NOT ALTER LIMIT! scales are based off ship specs.</remarks>
        public static short BoosterJetLimit = 6;
        /// <summary>
        /// Six entries, matching BoosterJetLimit.
        /// </summary>
        public static int[] BoosterJetLevel = { 13, 18, 25, 32, 40, 48 };
        /// <summary>
        ///  Max value and all level values.
        /// </summary>
        /// <remarks> DO NOT ALTER LIMIT! </remarks>
        public static short PowerUpMagnetLimit = 6;
        /// <summary>
        /// Six entries, matching PowerUpMagnetLimit. Level 0 is 0f, so the first slot gives no
        /// range.
        /// </summary>
        public static float[] PowerUpMagnetLevel = { 0f, 90f, 115f, 140f, 165f, 190f };

        /// <summary>
        /// Parallel to PowerUpMagnetLevel and indexed the same way. Level 0 has no pull, then it
        /// climbs by 100 per level.
        /// </summary>
        public static float[] PowerUpMagnetStrength = { 0f, 400f, 500f, 600f, 700f, 800f };
        /// <summary>
        ///  Max value and all level values.
        /// </summary>
        /// <remarks> DO NOT ALTER LIMIT! scales are based off ship specs.</remarks>
        public static short ReactorLimit = 10;
        /// <summary>
        /// Ten entries, matching ReactorLimit.
        /// </summary>
        public static float[] ReactorLevel = { 155, 185, 215, 260, 310, 375, 450, 540, 645, 775 };
        /// <summary>
        ///  Max value and all level values.
        /// </summary>
        /// <remarks> DO NOT ALTER LIMIT! scales are based off ship specs.</remarks>
        public static short TacticalComputerLimit = 6;
        /// <summary>
        /// Six entries, matching TacticalComputerLimit. Values fall as the level rises (15 down to
        /// 5), in line with the description that upgrades lower the cost of special weapons.
        /// </summary>
        public static float[] TacticalComputerLevel = { 15f, 13f, 11f, 9f, 7f, 5f };


        /// <summary>
        /// The three device arrays below simply map level n to n, each with six entries to match
        /// its limit of 6.
        /// </summary>
        public static short BeamCannonLimit = 6;
        public static int[] BeamCannonLevel = { 0, 1, 2, 3, 4, 5 };
        public static short Crazy88Limit = 6;
        public static int[] Crazy88Level = { 0, 1, 2, 3, 4, 5 };
        public static short BigBombLimit = 6;
        public static int[] BigBombLevel = { 0, 1, 2, 3, 4, 5 };



        // SECTION: Graphics Assets
        public static string DetailFrame = "Store/frame";
        /// <summary>
        /// Content paths, relative to the content root.
        /// </summary>
        public static string Store = "Store/store";
        public static string Crown = "Store/crown";
        public static string Selector = "Store/Selector";
        // Max item notifier
        public static string MaxValue = "MAX";
        //SECTION: Positions in the Upgrade List
        public static int itemListSelectorX = 978;
        public static int itemListSelectorWidth = 168;
        public static int itemListSelectorHeight = 27;
        // ITEM: Fuel Tank
        public static int FuelTankY = 94;
        // Fuel Tank Details
        public static string FuelTankTitle = "Fuel Tank";
        /// <summary>
        /// Descriptions use '|' as a line break inside the details pane, so each segment is one
        /// drawn line. Keep each segment short enough to fit the pane width.
        /// </summary>
        public static string FuelTankDescription = "Upgrades allow you to" + '|' + "spend more time away" + '|' + "from the base without" + '|' + "needing to refuel.";
        public static string FuelTankIcon = "Store/icons/fuel";
        // ITEM: Booster Jet
        public static int BoosterJetY = 118;
        // Booster Jet Details
        public static string BoosterJetTitle = "Booster Jet";
        public static string BoosterJetDescription = "Don't let the enemy get" + '|' + "valuable cargo before" + '|' + "you do. Upgrades" + '|' + "decrease travel time to" + '|' + "refineries.";
        public static string BoosterJetIcon = "Store/icons/BoosterJet";
        // ITEM: Cargo Bay
        public static int CargoBayY = 142;
        // Cargo Bay Details
        public static string CargoBayTitle = "Cargo Bay";
        public static string CargoBayDescription = "Carry more cargo" + '|' + "from enemy refineries" + '|' + "without having to" + '|' + "return to base.";
        public static string CargoBayIcon = "Store/icons/cargobay";
        // ITEM: Reactor
        public static int ReactorY = 261;
        public static string ReactorTitle = "Reactor Core";
        public static string ReactorDescription = "Upgrades to the reactor" + '|' + "increase the amount of" + '|' + "energy to your Tactical" + '|' + "Triangle.";
        public static string ReactorIcon = "Store/icons/reactor";
        // ITEM: Tactical Computer
        public static int TacticalComputerY = 284;
        public static string TacticalComputerTitle = "Tactical Computer";
        public static string TacticalComputerDescription = "Upgrades decrease the" + '|' + "isotope cost of" + '|' + "Special Weapons";
        public static string TacticalComputerIcon = "Store/icons/tacTriangle";
        // ITEM: Powerup Magnet
        public static int PowerupMagnetY = 308;
        public static string PowerupMagnetTitle = "Powerup Magnet";
        public static string PowerupMagnetDescription = "Brings energy dropped" + '|' + "by downed enemies to" + '|' + "you. Higher levels" + '|' + "increase attraction.";
        public static string PowerupMagnetIcon = "Store/icons/PUPmag";
        // ITEM: Device1
        public static int BeamCannonY = 373;

        public static string BeamCannonTitle = "Beam Cannon";
        public static string BeamCannonDescription = "Nasty weapon that " + '|'+"cuts through enemys." + '|' + "Upgrade to increase " + '|' + "damage." + '|' + "Y button to activate.";
        public static string BeamCannonIcon = "Store/icons/BeamCannon";
        // ITEM: Device2
        public static int Crazy88Y = 396;
                
        public static string Crazy88Title = "Crazy 88";
        public static string Crazy88Description = "Fires a volley of homing" + '|' + "missiles. Higher levels" + '|' + "fire more volleys." + '|' + "X button to activate.";
        public static string Crazy88Icon = "Store/icons/Crazy88";

        // ITEM: Device3
        public static int BigBombY = 420;
        public static string BigBombTitle = "Bomb Shield";
        public static string BigBombDescription = "Destroys everything near" + '|' + "you. Level up to" + '|' + "increase the size." + '|' + "B button to activate.";
        public static string BigBombIcon = "Store/icons/devastator";



        // ITEM: Tech Point Purchase
        public static int TechPointY = 475;
        // Tech Point Purchase Details
        public static string TechPointTitle = "Tech point";
        public static string TechPointDescription = "Purchase additional" + '|' + "research for upgrading" + '|' + "your tech and weapons.";
        /// <summary>
        /// Points at the same icon as the cargo bay.
        /// </summary>
        public static string TechPointIcon = "Store/icons/cargobay";

        // ITEM: Planetary Defense Array
        public static int PlanetaryDefenseArrayY = 190;

        public static string PlanetaryDefenseArrayTitle = "Beam Defense Tower";
        /// <summary>
        /// Uses the same '|' line-break format as the other descriptions.
        /// </summary>
        public static string PlanetaryDefenseArrayDescription = "A formidable enemy" + '|' +
            "force approaches. You" + '|' +
            "must buy this to" + '|' +
            "protect your base.";
        public static string PlanetaryDefenseArrayIcon = "Store/icons/PDG";

        // Selection Details

        public static string NotInTrial = "Upgrade Not Available" + '|' + "in Trial Mode." + '|' + ":(";


        // SECTION: Trial Mode
        // ITEM: Fuel Tank
        public static int Trial_FuelTank = 1;
        // ITEM: Booster Jet
        public static int Trial_BoosterJet = 20;
        // ITEM: Cargo Bay
        public static int Trial_CargoBay = 20;
        // ITEM: Reactor
        public static int Trial_ReactorCore = 1;
        // ITEM: Tactical Computer
        public static int Trial_TacticalComputer = 0;
        // ITEM: Powerup Magnet
        public static int Trial_PowerupMagnet = 0;

        // ITEM: Device1
        public static int Trial_BeamCannon = 0;
        // ITEM: Device2
        public static int Trial_Crazy88 = 1;
        // ITEM: Device3
        public static int Trial_BigBomb = 1;


        // SECTION: Details Pane

        public static string DefaultCost = "Cost: 1 Tech point";
        /// <summary>
        /// Prefix only; the amount is appended after it.
        /// </summary>
        public static string Cost = "Cost: ";
        public static string IsNow = "Current:";
        /// <summary>
        /// The leading spaces are part of the text and shift the "Next:" label when it is drawn.
        /// </summary>
        public static string WillBe = "    Next:";

        // Gamertag Coordinates
        // Player 1
        public static int PlayerOneFrameX = 505;
        public static int PlayerOneFrameY = 57;
        // Player 2
        public static int PlayerTwoFrameX = 507;
        public static int PlayerTwoFrameY = 376;
        // Player 3
        public static int PlayerThreeFrameX = 92;
        public static int PlayerThreeFrameY = 57;
        // Player 4
        public static int PlayerFourFrameX = 92;
        public static int PlayerFourFrameY = 376;

        public static string detailTitleFont = "Fonts/StoreDetailHeader";
        public static int detailTitleTextX = 39;
        public static int detailTitleTextY = 31;

        public static string detailCostFont = "Fonts/StoreDetailCost";
        public static int detailCostTextX = 180;
        public static int detailCostTextY = 79;

        public static string detailDescriptionFont = "Fonts/StoreDetailDescription";
        public static int detailDescriptionTextX = 176;
        public static int detailDescriptionTextY = 106;

        public static int detailIconX = 34;
        public static int detailIconY = 72;

        public static string detailValuesFont = "Fonts/StoreDetailValues";
        public static int detailValuesNowX = 32;
        public static int detailValuesNowY = 167;
        public static int detailValuesNextX = 32;
        public static int detailValuesNextY = 192;

        public static int detailCashX = 125;
        public static int detailCashY = 240;

        public static int detailTechPointsX = 362;
        public static int detailTechPointsY = 231;

        // Values for drawing the highlighted and blacked out details
        public static int coloredBackX = 21;
        public static int coloredBackY = 13;
        public static int coloredBackWidth = 377;
        public static int coloredBackHeight = 255;
        /// <summary>
        /// Alpha for the highlighted backing rectangle, from 0 (clear) to 1 (opaque).
        /// </summary>
        public static float coloredBackOpacity = .15f;

        public static int blackBarX = 21;
        public static int blackBarY = 225;
        public static int blackBarWidth = 177;
        public static int blackBarHeight = 50;


        // SECTION: Top Hud
        public static string BuySP = "Store/buySP";
        public static string BuyTP = "Store/buyTP";
        public static string UpgradeSP = "Store/upgradeSP";
        public static string UpgradeTP = "Store/upgradeTP";
        // Return to Refinery Map
        public static string ReturnToMap = "Store/map";
        public static string EndGame = "Store/endGame";

        public static string Font = "Fonts/StoreHud";

        // X and Y for the Hud Option formatting.
        public static int CurrentSPCostX = 276;
        public static int CurrentSPCostY = 96;

        public static int BuyShipPointX = 70;
        public static int BuyShipPointY = 136;

        public static int CurrentTPCostX = 1130;
        public static int CurrentTPCostY = 96;

        public static int BuyTechPointX = 922;
        public static int BuyTechPointY = 137;

        public static int NumSPX = 321;
        public static int NumSPY = 137;

        public static int NumTPX = 1173;
        public static int NumTPY = 137;

        public static int YourCashX = 690;
        public static int YourCashY = 27;


        // Upgrade Display Starting X and Y

        public static int FuelTankCurrentX = 77;
        public static int FuelTankCurrentY = 306;
        public static int FuelTankNextX = 149;
        public static int FuelTankNextY = 306;
        public static int UpgradeFTX = 68;
        public static int UpgradeFTY = 338;

        public static int CargoBayCurrentX = 235;
        public static int CargoBayCurrentY = 306;
        public static int CargoBayNextX = 305;
        public static int CargoBayNextY = 306;
        public static int UpgradeCBX = 226;
        public static int UpgradeCBY = 338;

        public static int BoosterJetCurrentX = 77;
        public static int BoosterJetCurrentY = 505;
        public static int BoosterJetNextX = 149;
        public static int BoosterJetNextY = 505;
        public static int UpgradeBJX = 68;
        public static int UpgradeBJY = 539;

        public static int PowerupMagnetCurrentX = 932;
        public static int PowerupMagnetCurrentY = 306;
        public static int PowerupMagnetNextX = 1003;
        public static int PowerupMagnetNextY = 306;
        public static int UpgradePMX = 922;
        public static int UpgradePMY = 341;

        public static int ReactorCurrentX = 1088;
        public static int ReactorCurrentY = 306;
        public static int ReactorNextX = 1160;
        public static int ReactorNextY = 306;
        public static int UpgradeRX = 1080;
        public static int UpgradeRY = 341;

        public static int TacComputerCurrentX = 1088;
        public static int TacComputerCurrentY = 505;
        public static int TacComputerNextX = 1160;
        public static int TacComputerNextY = 505;
        public static int UpgradeTCX = 1080;
        public static int UpgradeTCY = 539;

        // Return to Refinery Map X and Y
        public static int MapX = 955;
        public static int MapY = 636;

        public static int endGameX = 833;
        public static int endGameY = 637;

    }
}
