using System.Diagnostics;

namespace DORLATO
{
    /// <summary>
    /// Trace switches of the ZTE plug-in, read from the application configuration by name.
    /// </summary>
    internal static class DiagnosticSwitches
    {
        internal static readonly BooleanSwitch Ndis = new BooleanSwitch("Ndis", "The ZTE NDIS server's calls and events");
    }
}
