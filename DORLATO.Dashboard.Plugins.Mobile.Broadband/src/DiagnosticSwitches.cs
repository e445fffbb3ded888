using System.Diagnostics;

namespace DORLATO.Dashboard.Plugins.Mobile.Broadband
{
    /// <summary>
    /// Trace switches of the Mobile Broadband plug-in, read from the application configuration by
    /// name.
    /// </summary>
    internal static class DiagnosticSwitches
    {
        public static BooleanSwitch MobileBroadband = new BooleanSwitch("MobileBroadband", "");
        public static BooleanSwitch MobileBroadbandConnection = new BooleanSwitch("MobileBroadbandConnection", "");
    }
}
