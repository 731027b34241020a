/*
 * Holds the XML settings file names for levels, the map, bullets, three enemy types and the player
 * as constants, which are compiled into each place that uses them.
 */
namespace PaperCraft
{
    public static class XMLFileLocations
    {
        public const string loc_level_xml = "level_settings.xml";
        public const string loc_map_xml = "map_settings.xml";
        public const string loc_bullet_xml = "bullet_settings.xml";
        public const string loc_enemy_bowler_xml = "enemy_bowler_settings.xml";
        public const string loc_enemy_arcfliers_xml = "enemy_arcfliers_settings.xml";
        public const string loc_enemy_blueangels_xml = "enemy_blueangels_settings.xml";
        public const string loc_player_xml = "player_settings.xml";
    }
}
