/*
 * Lists momentum drop settings for seven enemy kinds, each as a triple of short constants: a
 * maximum, a bonus and a drop value in percent.
 */
namespace PaperCraft
{
    class Enemy_Drops_Config
    {
        /// <summary>
        /// Angel pairs the lowest drop percent of the seven, 10, with the highest bonus, also 10.
        /// </summary>
        public const short Angel_Momentum_Max = 6;
        public const short Angel_Momentum_Bonus = 10;
        public const short Angel_Momentum_Drop_Percent = 10;

        public const short ArcFlier_Momentum_Max = 10;
        public const short ArcFlier_Momentum_Bonus = 6;
        public const short ArcFlier_Momentum_Drop_Percent = 30;

        public const short Battleship_Momentum_Max = 40;
        public const short Battleship_Momentum_Bonus = 20;
        public const short Battleship_Momentum_Drop_Percent = 30;

        public const short Bowler_Momentum_Max = 10;
        public const short Bowler_Momentum_Bonus = 3;
        public const short Bowler_Momentum_Drop_Percent = 30;

        /// <summary>
        /// Bowler2 stands apart: its maximum is only 1, while its drop percent, 50, is the highest
        /// of the seven.
        /// </summary>
        public const short Bowler2_Momentum_Max = 1;
        public const short Bowler2_Momentum_Bonus = 3;
        public const short Bowler2_Momentum_Drop_Percent = 50;

        public const short Hulk_Momentum_Max = 20;
        public const short Hulk_Momentum_Bonus = 8;
        public const short Hulk_Momentum_Drop_Percent = 30;

        public const short SmallTurret_Momentum_Max = 20;
        public const short SmallTurret_Momentum_Bonus = 8;
        public const short SmallTurret_Momentum_Drop_Percent = 30;
    }
}
