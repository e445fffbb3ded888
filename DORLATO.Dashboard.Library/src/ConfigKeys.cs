/*
 * Holds three static string keys, each fetched through StringResolver.GetString when the class is
 * first used.
 */
namespace DORLATO.Dashboard.Library
{
    internal sealed class ConfigKeys
    {
        public static string ProductKey = StringResolver.GetString(-940371549);

        public static string ConfigKey = StringResolver.GetString(-940371495);

        public static string SettingKey = StringResolver.GetString(-940371498);
    }
}
