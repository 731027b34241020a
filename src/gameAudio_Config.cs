/*
 * Names each music track and sound effect asset as a slash-separated path string. Songs come first
 * (background, boss, title, end encounter, base and credits), then effects grouped by player, by
 * enemy type, and for the refinery, player skills and UI. Many keys hold the same string, so one
 * asset can back several keys. NumberBackgroundSongs is meant to agree with the Song_BackGround
 * constants, of which there are three.
 */
namespace PaperCraft
{
    class gameAudio_Config
    {
        //Currently set to 3
        //This will trigger 3 conditionals in the Game1.cs to open the appropriate track
        //This is set this way to give us freedom to switch tracks during the game.
        public const int NumberBackgroundSongs = 3;

        /// <summary>
        /// The three numbered background tracks; their names contain spaces, and the strings keep
        /// them as written.
        /// </summary>
        public const string Song_BackGround1 = "Music/Papercraft music 1";
        public const string Song_BackGround2 = "Music/Papercraft music 2";
        public const string Song_BackGround3 = "Music/Papercraft music 3";

        /// <summary>
        /// The boss, title, end-encounter, base and credits songs have one track each.
        /// </summary>
        public const string Song_Boss1 = "Music/Boss1";
        public const string Song_Title = "Music/Papercraft Intro 2";

        public const string Song_EndEncounter = "Music/Papercraft end encounter";

        public const string Song_Base = "Music/Base";

        public const string Song_Credits = "Music/Credits";

        //PLAY SOUND SFX
        public const string SFX_PLAYER_FIREBULLET = "Sounds/Player/FireBullet1";
        /// <summary>
        /// The player effects cover missile lock and flight, firing, hull and shield hits, shield
        /// loss and recharge, and death, all in the same Player folder as the fire-bullet key
        /// above.
        /// </summary>
        public const string SFX_PLAYER_MISSILELOCK = "Sounds/Player/MissileLock";
        public const string SFX_PLAYER_MISSILEFLYING = "Sounds/Player/MissileFlying";
        public const string SFX_PLAYER_FIREMISSILE = "Sounds/Player/FireMissile";
        public const string SFX_PLAYER_HULLHIT = "Sounds/Player/HullHit";
        public const string SFX_PLAYER_SHIELDHIT = "Sounds/Player/ShieldHit";
        public const string SFX_PLAYER_SHIELDDOWN = "Sounds/Player/ShieldDown";
        public const string SFX_PLAYER_SHIELDRECHARGE = "Sounds/Player/ShieldRecharge";
        public const string SFX_PLAYER_DEATH = "Sounds/Player/Death";

        /// <summary>
        /// The BOWLER and ARC groups hold identical strings: the small death and hull sounds plus
        /// the shared enemy missile and shield sounds.
        /// </summary>
        public const string SFX_ENEMY_BOWLER_DEATH = "Sounds/Enemies/DeathSmall";
        public const string SFX_ENEMY_BOWLER_HULL = "Sounds/Enemies/HullSmall";
        /// <summary>
        /// Every SFX_ENEMY_ missile key in the class holds Sounds/Enemies/FireMissile, and every
        /// SFX_ENEMY_ shield key holds Sounds/Enemies/Shield.
        /// </summary>
        public const string SFX_ENEMY_BOWLER_MISSILE = "Sounds/Enemies/FireMissile";
        public const string SFX_ENEMY_BOWLER_SHIELD = "Sounds/Enemies/Shield";

        public const string SFX_ENEMY_ARC_DEATH = "Sounds/Enemies/DeathSmall";
        public const string SFX_ENEMY_ARC_HULL = "Sounds/Enemies/HullSmall";
        public const string SFX_ENEMY_ARC_MISSILE = "Sounds/Enemies/FireMissile";
        public const string SFX_ENEMY_ARC_SHIELD = "Sounds/Enemies/Shield";

        /// <summary>
        /// ANGEL, DUCK and HULK all use the medium death and hull sounds.
        /// </summary>
        public const string SFX_ENEMY_ANGEL_DEATH = "Sounds/Enemies/DeathMedium";
        public const string SFX_ENEMY_ANGEL_HULL = "Sounds/Enemies/HullMedium";
        public const string SFX_ENEMY_ANGEL_MISSILE = "Sounds/Enemies/FireMissile";
        public const string SFX_ENEMY_ANGEL_SHIELD = "Sounds/Enemies/Shield";

        public const string SFX_ENEMY_DUCK_DEATH = "Sounds/Enemies/DeathMedium";
        public const string SFX_ENEMY_DUCK_HULL = "Sounds/Enemies/HullMedium";
        public const string SFX_ENEMY_DUCK_MISSILE = "Sounds/Enemies/FireMissile";
        public const string SFX_ENEMY_DUCK_SHIELD = "Sounds/Enemies/Shield";

        /// <summary>
        /// DRILL reuses the medium death sound but has its own hull and alarm assets in a Drill
        /// folder, and it has no missile or shield key.
        /// </summary>
        public const string SFX_ENEMY_DRILL_DEATH = "Sounds/Enemies/DeathMedium";
        public const string SFX_ENEMY_DRILL_HULL = "Sounds/Drill/Hull";
        public const string SFX_ENEMY_DRILL_ALARM = "Sounds/Drill/Alarm";

        public const string SFX_ENEMY_HULK_DEATH = "Sounds/Enemies/DeathMedium";
        public const string SFX_ENEMY_HULK_HULL = "Sounds/Enemies/HullMedium";
        public const string SFX_ENEMY_HULK_MISSILE = "Sounds/Enemies/FireMissile";
        public const string SFX_ENEMY_HULK_SHIELD = "Sounds/Enemies/Shield";

        /// <summary>
        /// BATTLESHIP is the only group using the large death and hull sounds.
        /// </summary>
        public const string SFX_ENEMY_BATTLESHIP_DEATH = "Sounds/Enemies/DeathLarge";
        public const string SFX_ENEMY_BATTLESHIP_HULL = "Sounds/Enemies/HullLarge";
        public const string SFX_ENEMY_BATTLESHIP_MISSILE = "Sounds/Enemies/FireMissile";
        public const string SFX_ENEMY_BATTLESHIP_SHIELD = "Sounds/Enemies/Shield";

        /// <summary>
        /// CARGO keeps its chime, death and hull sounds in its own folder, while its missile and
        /// shield keys point back to the shared enemy assets.
        /// </summary>
        public const string SFX_ENEMY_CARGO_CHIME = "Sounds/Cargo/Chime";
        public const string SFX_ENEMY_CARGO_DEATH = "Sounds/Cargo/Death";
        public const string SFX_ENEMY_CARGO_HULL = "Sounds/Cargo/Hull";
        public const string SFX_ENEMY_CARGO_MISSILE = "Sounds/Enemies/FireMissile";
        public const string SFX_ENEMY_CARGO_SHIELD = "Sounds/Enemies/Shield";

        /// <summary>
        /// Four enemy sounds, each with a single key, kept in the EnemyOther folder.
        /// </summary>
        public const string SFX_ENEMY_DRONE_BUZZ = "Sounds/EnemyOther/Drone_Buzz";
        public const string SFX_ENEMY_KAMAKAZI = "Sounds/EnemyOther/Kamakazi";
        public const string SFX_ENEMY_VAMPIRE = "Sounds/EnemyOther/Vampire";
        public const string SFX_ENEMY_SCRAMBLER = "Sounds/EnemyOther/Scrambler";

        /// <summary>
        /// Miscellaneous gameplay sounds for the tactical triangle charge, the momentum power-up
        /// and missile reload.
        /// </summary>
        public const string SFX_TAC_TRIANGLE_CHARGE = "Sounds/Other/TacTriangleCharge";
        public const string SFX_POWERUP_MOMENTUM = "Sounds/Other/PowerupMomentum";
        public const string SFX_MISSILE_RELOAD = "Sounds/Other/MissileReload";

        /// <summary>
        /// Refinery sounds for shield and structure hits and destruction, three kinds of shot and a
        /// radar-down cue, all in the Refinery folder.
        /// </summary>
        public const string SFX_REFINERY_SHIELD_HIT = "Sounds/Refinery/ShieldHit";
        public const string SFX_REFINERY_SHIELD_DESTROYED = "Sounds/Refinery/ShieldDestroyed";
        public const string SFX_REFINERY_STRUCTURE_HIT = "Sounds/Refinery/StructureHit";
        public const string SFX_REFINERY_STRUCTURE_DESTROYED = "Sounds/Refinery/StructureDestroyed";
        public const string SFX_REFINERY_MISSILE_SHOT = "Sounds/Refinery/FireMissile";
        public const string SFX_REFINERY_BULLET_SHOT = "Sounds/Refinery/FireBullet";
        public const string SFX_REFINERY_BEAM_SHOT = "Sounds/Refinery/BeamShot";
        public const string SFX_REFINERY_RADAR_DOWN = "Sounds/Refinery/RadarDown";

        /// <summary>
        /// The beam skill has three keys (weapon, start and activate), while Crazy88 and the bomb
        /// have one each.
        /// </summary>
        public const string SFX_PLAYER_SKILL_BIG_BEAM_WEAPON = "Sounds/PlayerSkills/BigBeamWeapon";
        public const string SFX_PLAYER_SKILL_BEAM_START = "Sounds/PlayerSkills/BigBeamWeaponStart";
        public const string SFX_PLAYER_SKILL_BEAM_ACTIVATE = "Sounds/PlayerSkills/BigBeamWeaponActivate";
        public const string SFX_PLAYER_SKILL_CRAZY88_ACTIVATE = "Sounds/PlayerSkills/Crazy88Activate";
        public const string SFX_PLAYER_SKILL_BIG_BOMB = "Sounds/PlayerSkills/BigBomb";

        /// <summary>
        /// Menu navigation sounds; SFX_UI_BONUS points at an asset named Boof.
        /// </summary>
        public const string SFX_UI_MENU_UP = "Sounds/UI/Up";
        public const string SFX_UI_MENU_DOWN = "Sounds/UI/Down";
        public const string SFX_UI_MENU_START = "Sounds/UI/Start";
        public const string SFX_UI_MENU_CANCEL = "Sounds/UI/Cancel";
        public const string SFX_UI_MENU_CONFIRM = "Sounds/UI/Confirm";
        public const string SFX_UI_BONUS = "Sounds/UI/Boof";
    }
}
