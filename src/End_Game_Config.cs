using Microsoft.Xna.Framework;

namespace PaperCraft
{
    class End_Game_Config
    {
        /// <summary>
        /// Seven defence parts: six reactors plus the base.
        /// </summary>
        public const int numDefenseParts = 7;
        //Relative to const build vector {North: 520, East: 340}
        public static Vector2 reactor1 = new Vector2(673, 301);
        //Relative to const build vector {North: 520, East: 340}
        public static Vector2 reactor3 = new Vector2(676, 398);
        //Relative to const build vector {North: 520, East: 340}
        public static Vector2 reactor4 = new Vector2(294, 393);
        //Relative to const build vector {North: 520, East: 340}
        public static Vector2 reactor2 = new Vector2(199, 297);
        //Relative to const build vector {North: 520, East: 340}
        public static Vector2 reactor5 = new Vector2(310, 31);
        //Relative to const build vector {North: 520, East: 340}
        public static Vector2 reactor6 = new Vector2(683, 41);

        //Theseproperties are relative to TheBase
        
        //Relative to const build vector {North: 520, East: 340}
        public static Vector2 theBase = new Vector2(515, 246);
        //Relative to TheBase
        public static Vector2 turret_center = new Vector2(668, 345);
        //Relative to TheBase
        public static Vector2 turret_top_left = new Vector2(464, 157);
        //Relative to Turret Center
        public static Vector2 cannon1 = new Vector2(-126, -81);
        //Relative to Turret Center
        public static Vector2 cannon2 = new Vector2(134, -74);
        //Relative to Turret Center
        public static Vector2 cannon3 = new Vector2(3, 154);
    }
}
