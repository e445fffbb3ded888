/*
 * Holds the GARRITRO configuration's texts. Three provider classes each keep one registered
 * instance: it is stored through their private SetInstance and read by any caller through
 * GetInstance. Four static classes return fixed English strings for the operator name, the window
 * titles, the account panel and the operator messages. Some of these strings are XAML markup
 * rather than plain text.
 */
using DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration;

namespace DORLATO
{
    // The registered instance of each provider (set by its static constructor).
    sealed partial class WindowsTitlesProvider
    {
        public static IWindowsTitles GetInstance() { return instance; }

        /// <summary>
        /// This is private, so only members of this class, in any of its partial parts, can store
        /// the instance. Each call replaces the previous value.
        /// </summary>
        private static void SetInstance(IWindowsTitles value) { instance = value; }
    }

    sealed partial class AccountInfoProvider
    {
        public static DORLATO.Dashboard.Core.Interfaces.IOperatorAccountInfo GetInstance() { return instance; }

        private static void SetInstance(DORLATO.Dashboard.Core.Interfaces.IOperatorAccountInfo value) { instance = value; }
    }

    sealed partial class OperatorMessagesProvider
    {
        public static IOperatorMessages GetInstance() { return instance; }

        private static void SetInstance(IOperatorMessages value) { instance = value; }
    }

    /// <summary>
    /// The operator's texts for the GARRITRO configuration.
    /// </summary>
    static class OperatorNames
    {
        public static string Name() { return "GARRITRO"; }

        public static string QualityReportsName() { return "GARRITRO"; }
    }

    static class WindowsTitleTexts
    {
        /// <summary>
        /// The main, start-up and ending titles are one string, and the start-up and ending lines
        /// match the DORLATO defaults word for word.
        /// </summary>
        public static string MainWindowTitle() { return "GARRITRO Dashboard"; }

        public static string StartUpTitle() { return "GARRITRO Dashboard"; }

        public static string StartUpFirstLine() { return "Starting the dashboard."; }

        public static string StartUpSecondLine() { return "Looking for your modem."; }

        public static string StartUpThirdLine() { return "Please wait."; }

        public static string EndingTitle() { return "GARRITRO Dashboard"; }

        public static string EndingFirstLine() { return "Closing the dashboard."; }

        public static string EndingSecondLine() { return "Please wait."; }
    }

    static class AccountInfoTexts
    {
        public static string GroupHeader() { return "Your account"; }

        /// <summary>
        /// This is a complete TextBlock element that declares the WPF presentation namespace, so it
        /// can be loaded as XAML on its own.
        /// </summary>
        public static string GroupContent() { return "<TextBlock xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\">See your consumption and top up your line on the operator's website.</TextBlock>"; }
    }

    static class OperatorMessageTexts
    {
        /// <summary>
        /// Each warning mixes a Bold element with trailing plain text. It therefore has no single
        /// root element and cannot be loaded as XAML without a wrapping element.
        /// </summary>
        public static string PinModificationWarning() { return "<Bold>Important:</Bold> you have just changed the PIN code of your modem."; }

        public static string PinUnlockWarning() { return "<Bold>Important:</Bold> you have just unlocked the PIN code of your modem."; }

        public static string PinActivateWarning() { return "<Bold>Important:</Bold> you have just activated the PIN code of your modem."; }

        public static string SwitchTo3G() { return "The Wi-Fi connection is lost. Connect through the mobile network?"; }

        public static string SwitchTo3GFromWifi() { return "The Wi-Fi connection is poor. Connect through the mobile network?"; }

        public static string DongleConnectionFailed() { return "The connection failed: data roaming is not allowed on this network."; }
    }
}
