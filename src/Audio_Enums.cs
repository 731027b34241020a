/*
 * Declares the sound identifiers: audioType names each background track and each player, enemy,
 * refinery, skill and menu sound, and enemySoundType gives the kinds of enemy sound.
 */
namespace PaperCraft
{
    /// <summary>
    /// Members are numbered implicitly from zero in declaration order, so inserting or reordering
    /// one changes the integer of every member after it; add new sounds at the end if those values
    /// are stored or used as indices.
    /// </summary>
    enum audioType
    {
        BG_LEVEL,
        BG_TITLE,
        BG_BASE,
        BG_BOSS,
        BG_ENDENCOUNTER,
        BG_CREDITS,
        PLAYER_FIREBULLET,
        PLAYER_MISSILELOCK,
        PLAYER_MISSILEFLYING,
        PLAYER_FIREMISSILE,
        PLAYER_SHIELDHIT,
        PLAYER_SHIELDDOWN,
        PLAYER_HULLHIT,
        PLAYER_SHIELDRECHARGE,
        PLAYER_DEATH,
        ENEMY_BOWLER_DEATH,
        ENEMY_BOWLER_HULL,
        ENEMY_BOWLER_MISSILE,
        ENEMY_BOWLER_SHIELD,
        ENEMY_ARC_DEATH,
        ENEMY_ARC_HULL,
        ENEMY_ARC_MISSILE,
        ENEMY_ARC_SHIELD,
        ENEMY_ANGEL_DEATH,
        ENEMY_ANGEL_HULL,
        ENEMY_ANGEL_MISSILE,
        ENEMY_ANGEL_SHIELD,
        ENEMY_DUCK_DEATH,
        ENEMY_DUCK_HULL,
        ENEMY_DUCK_MISSILE,
        ENEMY_DUCK_SHIELD,
        /// <summary>
        /// The drill has only death and hull entries here, with its alarm listed further down,
        /// unlike the fuller sets of most other enemies.
        /// </summary>
        ENEMY_DRILL_DEATH,
        ENEMY_DRILL_HULL,
        ENEMY_HULK_DEATH,
        ENEMY_HULK_HULL,
        ENEMY_HULK_MISSILE,
        ENEMY_HULK_SHIELD,
        ENEMY_BATTLESHIP_DEATH,
        ENEMY_BATTLESHIP_HULL,
        ENEMY_BATTLESHIP_MISSILE,
        ENEMY_BATTLESHIP_SHIELD,

        ENEMY_CARGO_CHIME,
        ENEMY_CARGO_DEATH,
        ENEMY_CARGO_HULL,
        ENEMY_CARGO_MISSILE,
        ENEMY_CARGO_SHIELD,

        ENEMY_DRONE_BUZZ,
        ENEMY_KAMAKAZI,
        ENEMY_VAMPIRE,
        ENEMY_SCRAMBLER,
        ENEMY_DRILL_ALARM,
        TAC_TRIANGLE_CHARGE,
        POWERUP_MOMENTUM,
        MISSILE_RELOAD,
        REFINERY_SHIELD_HIT,
        REFINERY_SHIELD_DESTROYED,
        REFINERY_STRUCTURE_HIT,
        REFINERY_STRUCTURE_DESTROYED,
        REFINERY_MISSILE_SHOT,
        REFINERY_BULLET_SHOT,
        REFINERY_BEAM_SHOT,
        REFINERY_RADAR_DOWN,
        PLAYER_SKILL_BIG_BEAM_WEAPON,
        PLAYER_SKILL_BEAM_ACTIVATE,
        PLAYER_SKILL_BEAM_START,
        PLAYER_SKILL_FREEZE_TIME,
        PLAYER_SKILL_BIG_BOMB,
        PLAYER_SKILL_EXPANDING_CIRCLE,
        PLAYER_SKILL_CHAIN_PLASMA,
        PLAYER_SKILL_CRAZY_88_ACTIVATE,
        UI_MENU_UP,
        UI_MENU_DOWN,
        UI_MENU_START,
        UI_MENU_CANCEL,
        UI_MENU_CONFIRM,
        UI_BONUS
    }

    /// <summary>
    /// The first four kinds match the per-enemy HULL, SHIELD, DEATH and MISSILE suffixes in
    /// audioType; OTHER is a fifth kind.
    /// </summary>
    enum enemySoundType
    {
        HULL,
        SHIELD,
        DEATH,
        MISSILE,
        OTHER
    }
}
