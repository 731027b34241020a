namespace PaperCraft
{
    /// <summary>
    /// Contains the data to start an enemy on the battlefield after a certain interval of time has past.
    /// </summary>
    class QueuedEnemy
    {
        /// <summary>
        /// The amount of time to elapse before the enemy spawns.
        /// </summary>
        public float Time;
        /// <summary>
        /// The type of enemy to spawn.
        /// </summary>
        public EnemyType    enemyType;
        /// <summary>
        /// Reference to the ship that the folowing ships should follow.
        /// Can be null if not used in BattleField.cs;
        /// </summary>
        public Battleship Friend;
        /// <summary>
        /// The start location of the ship.
        /// </summary>
        public int StartLocation;

        /// <summary>
        /// The simple constructor
        /// </summary>
        public QueuedEnemy(float time, EnemyType et)
        {
            // The simple form has no ship to follow, so Friend is left null and StartLocation
            // defaults to 0. Code that reads Friend must handle null.
            Time = time;
            enemyType = et;
            Friend = null;
            StartLocation = 0;
        }
        /// <summary>
        /// A constructor given a refernce to some ship.
        /// </summary>
        public QueuedEnemy(float time, EnemyType et, Battleship friend, int startLocation)
        {
            // The friend reference is stored as given, not copied, so the queued enemy follows the
            // same ship object. It may also be null.
            Time = time;
            enemyType = et;
            Friend = friend;
            StartLocation = startLocation;
        }
    }
}
