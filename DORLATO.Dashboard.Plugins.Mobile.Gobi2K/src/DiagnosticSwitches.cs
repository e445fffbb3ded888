using System.Diagnostics;

namespace DORLATO.Dashboard.Core.Common
{
    /// <summary>
    /// Trace switches of the Gobi 2000 plug-in, read from the application configuration by name.
    /// </summary>
    internal static class DiagnosticSwitches
    {
        internal static readonly BooleanSwitch Sim = new BooleanSwitch("Sim", "AT commands and answers of the modem");
    }
}
