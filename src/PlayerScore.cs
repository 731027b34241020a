/*
 * A plain record for one high-score entry, built either blank or from explicit values for every
 * field.
 */
namespace PaperCraft
{
    public class PlayerScore
    {
        public string Name;
        public long Score;
        public int Kills;
        public long Damage;
        public int Deaths;
        public int Players;
        public int ID;

        /// <summary>
        /// The int argument is ignored. The entry gets an empty name, zero stats, one player and ID
        /// -1.
        /// </summary>
        public PlayerScore(int unused)
        {
            this.Name = "";
            this.Score = 0;
            this.Kills = 0;
            this.Damage = 0;
            this.Deaths = 0;
            this.Players = 1;
            this.ID = -1;
        }
        /// <summary>
        /// Stores each argument unchanged, with no range checks.
        /// </summary>
        public PlayerScore(string name, int id, long score, int kills, long damage, int deaths, int players)
        {
            this.Name = name;
            this.ID = id;
            this.Score = score;
            this.Kills = kills;
            this.Damage = damage;
            this.Deaths = deaths;
            this.Players = players;
        }
    }
}
