/*
 * Gathers the refinery battle's content paths and level data as public static fields. These cover
 * texture paths for bases, cannons and hangars. Each wave also gets a set of numbered phase
 * texture paths, a phase count, an ID and a flat structure array. The fields are static and not
 * readonly, so they can be reassigned while the game runs.
 */
namespace PaperCraft
{
    class RefineryBattle_Config
    {
        /// <summary>
        /// Every member is static, so an instance created through this empty constructor carries no
        /// state of its own.
        /// </summary>
        public RefineryBattle_Config() { }

        public static int TransitionSpeed = -120;

        public static float FadeOutTime = 1f;

        #region Planets
        // Planet texture(s)
        // 125 x 75 each
        public static string SmallBase = "RefineryBattle/base1";
        // 517 x 364 each
        public static string LargeBase = "RefineryBattle/bigBase1";
        #endregion

        #region Hands
        // Hand texture(s) (big and small)
        public static string SmallCannon = "RefineryBattle/TurretWithCannon";
        public static string LargeCannon = "RefineryBattle/bigTurretWithCannon";
        #endregion

        #region Hangars
        // Hangars
        public static string BigHangar = "RefineryBattle/hangar";
        /// <summary>
        /// Hangar and BigHangar share one texture path, and all three door fields share another, so
        /// each group names the same asset.
        /// </summary>
        public static string Hangar = "RefineryBattle/hangar";
        public static string BigHangarDoorLeft = "RefineryBattle/hangarDoor";
        public static string BigHangarDoorRight = "RefineryBattle/hangarDoor";
        public static string HangarDoor = "RefineryBattle/hangarDoor";
        #endregion

        #region Wave Components
        // Phase 1
        public static string Level1B_0 = "RefineryBattle/Level1B/0";
        public static string Level1B_1 = "RefineryBattle/Level1B/1";
        public static string Level1B_2 = "RefineryBattle/Level1B/2";
        public static string Level1B_3 = "RefineryBattle/Level1B/3";
        /// <summary>
        /// In each wave the number of phase texture paths is PhaseCount + 1; here there are four
        /// paths (0 to 3) for a count of 3.
        /// </summary>
        public static int Level1B_PhaseCount = 3;
        public static int Level1B_ID = 1;
        /// <summary>
        /// Structure arrays are laid out three integers per entry, so their length must stay a
        /// multiple of three; this one holds 9 values, which makes 3 entries.
        /// </summary>
        public static int[] Level1B_1Structures = { 173, 423, 0, 652, 86, 0, 1108, 423, 0 };

        public static string Level2A_1 = "RefineryBattle/Level2A/1";
        public static string Level2A_2 = "RefineryBattle/Level2A/2";
        public static string Level2A_3 = "RefineryBattle/Level2A/3";
        public static string Level2A_4 = "RefineryBattle/Level2A/4";
        public static string Level2A_5 = "RefineryBattle/Level2A/5";
        public static int Level2A_PhaseCount = 4;
        public static int Level2A_ID = 2;
        /// <summary>
        /// This array has ten entries, and the third member is 0 in all of them except the fourth
        /// (3) and the last (1).
        /// </summary>
        public static int[] Level2A_1Structures ={
            236, 861, 0, 
            416, 853, 0, 
            1124, 846, 0,
            916, 845, 3,
            1104, 546, 0, 
            1104, 310, 0, 
            1104, 80, 0, 
            922, 80, 0, 
            752, 80, 0, 
            477, 80, 1 };

        public static string Level3A_1 = "RefineryBattle/Level3A/1";
        public static string Level3A_2 = "RefineryBattle/Level3A/2";
        public static string Level3A_3 = "RefineryBattle/Level3A/3";
        public static string Level3A_4 = "RefineryBattle/Level3A/4";
        public static string Level3A_5 = "RefineryBattle/Level3A/5";
        public static int Level3A_PhaseCount = 4;
        /// <summary>
        /// Wave IDs are not consecutive across waves (1, 2, 6, 10).
        /// </summary>
        public static int Level3A_ID = 6;
        /// <summary>
        /// This array has twelve entries, and each has a third member of 0.
        /// </summary>
        public static int[] Level3A_1Structures ={
             370  ,   1796 ,  0, 
             587  ,   1793 ,  0, 
             1032 ,   1576 ,  0, 
             184  ,   1306 ,  0, 
             1034 ,   1261 ,  0, 
             1034 ,   1036 ,  0, 
             186  ,   855  ,  0, 
             179  ,   411  ,  0, 
             179  ,   197  ,  0, 
             396  ,   186  ,  0, 
             733  ,   191  ,  0, 
             1065 ,   181  ,  0 };

        public static string Level4A_1 = "RefineryBattle/Level4A/1";
        public static string Level4A_2 = "RefineryBattle/Level4A/2";
        public static string Level4A_3 = "RefineryBattle/Level4A/3";
        public static string Level4A_4 = "RefineryBattle/Level4A/4";
        public static string Level4A_5 = "RefineryBattle/Level4A/5";
        public static string Level4A_6 = "RefineryBattle/Level4A/6";
        public static string Level4A_7 = "RefineryBattle/Level4A/7";
        /// <summary>
        /// There are seven paths, 1 to 7, for six phases.
        /// </summary>
        public static int Level4A_PhaseCount = 6;
        public static int Level4A_ID = 10;
        /// <summary>
        /// This array has twenty-two entries (66 integers), all with a third member of 0; its
        /// second member reaches 2298, the largest such value in this file.
        /// </summary>
        public static int[] Level4A_1Structures = { 
             197,    2233,   0,
             419,    2236,   0,
             633,    2236,   0,   
            1206,    2298,   0,  
            1200,    1966,   0,   
              90,    1870,   0,   
              88,    1641,   0,   
            1206,    1408,   0,   
             771,    1504,   0,   
            1203,    1284,   0,   
            1201,    1068,   0,   
             304,    1190,   0,   
            1202,     849,   0,   
              85,    1190,   0,   
              88,     970,   0,   
              85,     513,   0,   
              86,     299,   0,   
              86,      80,   0,
             309,      80,   0,
             527,      80,   0,
             755,      80,   0,
             973,      80,   0};

        #endregion
    }
}
