/*
 * Fixes the high-score table layout: the row height, the first row's y, and the horizontal centers
 * of the name, kills, deaths, damage and score columns.
 */
namespace PaperCraft
{
    class High_Scores_Config
    {
        //Relative to delta_Height = 0
        public const int RowHeight = 40;

        //Relative to delta_Height = 475
        public const int FirstRowY = 95;
        public const int NameCenter = 203;
        public const int KillsCenter = 360;
        public const int DeathsCenter = 453;
        public const int DamageCenter = 586;
        public const int ScoreCenter = 777;
    }
}
