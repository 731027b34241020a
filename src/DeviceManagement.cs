/*
 * Static storage settings shared game-wide: an async save device that starts null, plus the
 * options file name and high-score container name.
 */
using EasyStorage;


namespace PaperCraft
{
    public class DeviceManagement
    {
        public static IAsyncSaveDevice SaveDevice = null;

        public static string fileName_options = "PaperCraft_Options";
        public static string containerName = "PaperCraft_HighScores";       
        
        public DeviceManagement()
        {
          
        }
    }
}
