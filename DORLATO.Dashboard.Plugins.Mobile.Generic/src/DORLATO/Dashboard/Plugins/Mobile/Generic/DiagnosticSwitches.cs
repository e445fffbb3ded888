using System.Diagnostics;

namespace DORLATO.Dashboard.Plugins.Mobile.Generic
{
    /// <summary>
    /// The trace switch of the AT commands and their answers, read from the configuration by name.
    /// </summary>
    internal static class DiagnosticSwitches
    {
        internal static readonly BooleanSwitch Sim = new BooleanSwitch("Sim", "AT commands and answers of the modem");
    }
}
