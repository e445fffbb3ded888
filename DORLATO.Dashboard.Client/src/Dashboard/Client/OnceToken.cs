/*
 * Holds fourteen static fields, each set to its own new object, so every field is a separate
 * reference that other code can use as a distinct identity. The fields are public and not
 * readonly, so any code can replace one.
 */
namespace DORLATO.DashBoard.Client
{
    static class OnceToken
    {
        public static object Initialization = new object();
        public static object WifiRefresh = new object();
        public static object NetworkInfoRefresh = new object();
        public static object AdaptersRefresh = new object();
        public static object RasConnection = new object();
        public static object Qos = new object();
        public static object LaunchLink = new object();
        public static object PinHandling = new object();
        public static object ServiceLock = new object();
        public static object AutoInstall = new object();
        public static object ResendSms = new object();
        public static object ApnChanges = new object();
        public static object OperatorsSearch = new object();
        public static object RemoteAssistance = new object();
    }
}
