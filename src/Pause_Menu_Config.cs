/*
 * Positions the pause-menu prompts: for each of five screens (HUD, map, controller, store and
 * overview) a Start and a Back vector, plus a font and three dialog asset names.
 */
using Microsoft.Xna.Framework;

namespace PaperCraft
{
    class Pause_Menu_Config
    {
        public static Vector2 HUDStart = new Vector2(693, 438);
        public static Vector2 HUDBack = new Vector2(692, 434);

        public static Vector2 MapBack = new Vector2(592, 358);
        public static Vector2 MapStart = new Vector2(551, 360);

        public static Vector2 ControllerBack = new Vector2(618, 370);
        public static Vector2 ControllerStart = new Vector2(575, 374);

        public static Vector2 StoreStart = new Vector2(548, 357);
        public static Vector2 StoreBack = new Vector2(596, 353);

        /// <summary>
        /// The overview pair sits farthest right and lowest, near 850, 530, while the other four
        /// pairs stay between about 550 and 700 on x.
        /// </summary>
        public static Vector2 OverviewStart = new Vector2(843, 552);
        public static Vector2 OverviewBack = new Vector2(869, 520);

        public const string font = "Fonts/Hud";

        public const string background = "Dialog/PauseMenu/PauseBack";
        public const string bBack = "Dialog/bBack";
        public const string startContinue = "Dialog/startContinue";
    }
}
