/*
 * Lays out a four-player selection screen: a palette of ten colors, a name font, three artwork
 * names, and x and y positions for each player's icon, name and crown.
 */
using Microsoft.Xna.Framework;

namespace PaperCraft
{
    class Player_Select_Config
    {
        /// <summary>
        /// The explicit size of 10 must match the ten initializers or the array will not compile;
        /// entries mix RGB byte triples with named XNA colors.
        /// </summary>
        public static Color[] AvailableColors = new Color[10]
        {
            new Color(255, 33, 33), new Color(255, 33, 173), Color.Purple, new Color(33, 33, 90), new Color(33, 33, 210),
            Color.Green, new Color(255, 210, 0), new Color(255, 105, 0), Color.White, new Color(180, 180, 180)
        };

        public const string playerNameFont = "Fonts/StoreDetailHeader";

        public const string background = "Backgrounds/Player Selection/playerSelectBackground";
        public const string playerIcon = "Backgrounds/Player Selection/playerIcon";
        public const string crown = "Backgrounds/Player Selection/playerSelectCrown";


        /// <summary>
        /// Player slots repeat every 277 on x: icons at 128, 405, 682 and 959, all at y 172.
        /// </summary>
        public const int p1IconX = 128;
        public const int p1IconY = 172;
        public const int p2IconX = 405;
        public const int p2IconY = 172;
        public const int p3IconX = 682;
        public const int p3IconY = 172;
        public const int p4IconX = 959;
        public const int p4IconY = 172;

        /// <summary>
        /// Names sit 96 right of and 216 below their icon, e.g. 128 + 96 = 224 and 172 + 216 = 388.
        /// </summary>
        public const int p1NameX = 224;
        public const int p1NameY = 388;
        public const int p2NameX = 501;
        public const int p2NameY = 388;
        public const int p3NameX = 778;
        public const int p3NameY = 388;
        public const int p4NameX = 1055;
        public const int p4NameY = 388;

        /// <summary>
        /// Crowns sit 36 right of and 85 above their icon: 128 + 36 = 164 and 172 - 85 = 87.
        /// </summary>
        public const int p1CrownX = 164;
        public const int p1CrownY = 87;
        public const int p2CrownX = 441;
        public const int p2CrownY = 87;
        public const int p3CrownX = 718;
        public const int p3CrownY = 87;
        public const int p4CrownX = 995;
        public const int p4CrownY = 87;
    }
}
