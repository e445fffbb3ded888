/*
 * Supplies the fallback operator's texts. DefaultOperatorMessages takes its PIN messages from the
 * operator settings and its network-switch prompts from the client's global resources, while
 * WindowsTitles returns fixed English strings. Both are single shared instances reached through
 * GetCurrent. Every getter fetches its value anew on each access and caches nothing.
 */
using DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration;
using Settings = DashBoard.Operators.DORLATO.DefaultOperator;

namespace Localization
{
    /// <summary>
    /// The texts of the default operator configuration (the operator of an unknown SIM).
    /// </summary>
    internal static class FallbackStrings
    {
        /// <summary>
        /// Both names are the same fixed string, not read from the settings.
        /// </summary>
        public static string DefaultNetwork() { return "DORLATO"; }

        public static string DefaultQualityReports() { return "DORLATO"; }
    }

    /// <summary>
    /// The default operator's messages: the PIN messages of its settings, the switch prompts of the client.
    /// </summary>
    internal sealed class DefaultOperatorMessages : IOperatorMessages
    {
        /// <summary>
        /// Built once, on first use of the class. GetCurrent always returns this one instance,
        /// typed as the interface, so callers see only IOperatorMessages.
        /// </summary>
        private static readonly DefaultOperatorMessages current = new DefaultOperatorMessages();

        public static IOperatorMessages GetCurrent() { return current; }

        public string PinModificationMessage { get { return Settings.OperatorMessages.Default.PinModificationMessage; } }

        public string PinUnlockMessage { get { return Settings.OperatorMessages.Default.PinUnlockMessage; } }

        public string PinActivateMessage { get { return Settings.OperatorMessages.Default.PinActivateMessage; } }

        public string PinDeactivateMessage { get { return Settings.OperatorMessages.Default.PinDeactivateMessage; } }

        public string PinModificationWarning { get { return Settings.OperatorMessages.Default.PinModificationWarning; } }

        public string PinUnlockWarning { get { return Settings.OperatorMessages.Default.PinUnlockWarning; } }

        public string PinActivateWarning { get { return Settings.OperatorMessages.Default.PinActivateWarning; } }

        public string PinDeactivateWarning { get { return Settings.OperatorMessages.Default.PinDeactivateWarning; } }

        /// <summary>
        /// The switch prompts come from the client resources rather than the operator settings, so
        /// they do not follow the settings as the PIN texts do.
        /// </summary>
        public string SwitchToWifi { get { return DORLATO.Dashboard.Resources.Client.GlobalResources.SwitchToWifi; } }

        public string SwitchTo3G { get { return DORLATO.Dashboard.Resources.Client.GlobalResources.SwitchTo3G; } }

        public string SwitchTo3GFromWifi { get { return DORLATO.Dashboard.Resources.Client.GlobalResources.SwitchTo3GFromWifi; } }
    }

    internal static class DefaultAccountInfo
    {
        /// <summary>
        /// Hands out the settings object itself as the account info, so its values are the
        /// settings' values.
        /// </summary>
        public static DORLATO.Dashboard.Core.Interfaces.IOperatorAccountInfo Get() { return Settings.OperatorAccountInfo.Default; }
    }

    internal sealed class WindowsTitles : IWindowsTitles
    {
        private static readonly WindowsTitles current = new WindowsTitles();

        public static IWindowsTitles GetCurrent() { return current; }

        /// <summary>
        /// All titles and lines are hard-coded English, and the start-up and ending titles repeat
        /// the main title.
        /// </summary>
        public string MainWindowTitle { get { return "DORLATO Dashboard"; } }

        public string StartUpTitle { get { return "DORLATO Dashboard"; } }

        public string StartUpFirstLine { get { return "Starting the dashboard."; } }

        public string StartUpSecondLine { get { return "Looking for your modem."; } }

        public string StartUpThirdLine { get { return "Please wait."; } }

        public string EndingTitle { get { return "DORLATO Dashboard"; } }

        public string EndingFirstLine { get { return "Closing the dashboard."; } }

        public string EndingSecondLine { get { return "Please wait."; } }
    }
}
