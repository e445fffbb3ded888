namespace DORLATO.Dashboard.Client.Common
{
    /// <summary>
    /// Each field is an identity key passed to TaskManager.ExecuteOnce; only the object reference
    /// matters, so the fields must stay distinct instances and must not be reassigned while a task
    /// holds one.
    /// </summary>
    internal static class OnceToken
    {
        /// <summary>
        /// Ecran de demarrage
        /// </summary>
        public static object Initialization = new object();

        /// <summary>
        /// Rafraichissement des services
        /// </summary>
        /// <remarks>Background Only!</remarks>
        public static object RefreshServices = new object();

        /// <summary>
        /// Connexion mobile
        /// </summary>
        public static object MobileConnection = new object();

        /// <summary>
        /// Déconnexion Mobile
        /// </summary>
        public static object MobileDisconnection = new object();

        /// <summary>
        /// Connection auto du Mobile
        /// </summary>
        public static object MobileAutoConnectMode = new object();

        /// <summary>
        /// Acces par Wifi du Mobile
        /// </summary>
        public static object MobileWifiAccessMode = new object();

        /// <summary>
        /// Connexion Wifi
        /// </summary>
        public static object WifiConnection = new object();

        /// <summary>
        /// Déconnexion Wifi
        /// </summary>
        public static object WifiDisconnection = new object();

        /// <summary>
        /// Switch Wifi
        /// </summary>
        public static object WifiSwitch = new object();

        /// <summary>
        /// Déconnexion Wifi
        /// </summary>
        public static object WifiLogOff = new object();

        /// <summary>
        /// QoS
        /// </summary>
        public static object Qos = new object();

        /// <summary>
        /// Gestion du Pin
        /// </summary>
        public static object PinHandling = new object();

        /// <summary>
        /// Service lock
        /// </summary>
        public static object ServiceLock = new object();

        /// <summary>
        /// Renvoi de SMs
        /// </summary>
        public static object ResendSms = new object();

        /// <summary>
        /// Changements d'APN
        /// </summary>
        public static object ApnChanges = new object();

        public static object OperatorsSearch = new object();
        
        public static object RemoteAssistance = new object();

        public static object DriversInstallation = new object();

        public static object DriversAutoInstallation = new object();

        public static object SimulatedDevicesRefresh = new object();

        public static object DashboardPopupView = new object();

        public static object TcpOptimization = new object();

        public static object AutoDisconnectOnVpnLost = new object();
        
        public static object AutoDisconnectOnVpnDisconnected = new object();

        public static object AutoDisconnectOnVpnCallUnsuccessful = new object();

        public static object WifiAccessWebTrotterCheck = new object();

        public static object HandlingCaptivePortal = new object();
    }
}
