/*
 * Holds the game's version strings as mutable static fields.
 */
namespace Assets.Scripts.Controllers
{
    public class GameVersionInfo
    {
        public static string CurrentVersion = "0.83";
        public static string GoogleStoreVersion = "33";
    }
}
