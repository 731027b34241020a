/*
 * Struct of parallel arrays holding PlayerScore's fields by index, with every array sized
 * HighScores.ScoreCount * 4.
 */
using System;

namespace PaperCraft
{
    public struct PlayerScores
    {
        public string[] Name;
        public long[] Score;
        public int[] Kills;
        public long[] Damage;
        public int[] Deaths;
        public int[] Players;
        public int[] ID;

        /// <summary>
        /// The argument is ignored. Without this constructor, the default struct value leaves every
        /// array null.
        /// </summary>
        public PlayerScores(int unused)
        {
            this.Name = new String[HighScores.ScoreCount * 4];
            this.Score = new long[HighScores.ScoreCount * 4];
            this.Kills = new int[HighScores.ScoreCount * 4];
            this.Damage = new long[HighScores.ScoreCount * 4];
            this.Deaths = new int[HighScores.ScoreCount * 4];
            this.Players = new int[HighScores.ScoreCount * 4];
            this.ID = new int[HighScores.ScoreCount * 4];
        }
    }
}
