/*
 * Places the main menu art: a position for the cover and a highlight position for each menu entry,
 * two background asset names, and the overlay's x and y.
 */
using Microsoft.Xna.Framework;

namespace PaperCraft
{
    class Main_Menu_Config
    {
        public static Vector2 Cover = new Vector2(339, 119);


        public static Vector2 StartGameHi = new Vector2(363, 122);

        public static Vector2 HighScoresHi = new Vector2(345, 189);

        public static Vector2 OptionsHi = new Vector2(420, 253);

        public static Vector2 CreditsHi = new Vector2(438, 315);

        public static Vector2 QuitHi = new Vector2(503, 384);

        /// <summary>
        /// Unlock is the only entry given both a Hi and a Lo position.
        /// </summary>
        public static Vector2 UnlockHi = new Vector2(343, 440);
        public static Vector2 UnlockLo = new Vector2(312, 455);

        public const string title = "Backgrounds/MainMenu/TitleBack";
        public const string overlay = "Backgrounds/MainMenu/MainMenuOverlay";

        public const int overlayX = 346;
        public const int overlayY = 172;
    }
}
