/*
 * Declares the single boolean switch that the editor control passes to each of its TraceWriter
 * calls.
 */
using System.Diagnostics;

namespace DORLATO
{
    internal sealed class TraceSwitches
    {
        #region Properties

        public static readonly BooleanSwitch Switch = new BooleanSwitch("DORLATO.Dashboard.Plugins.Vpn.Juniper.Debug", string.Empty);

        #endregion
    }
}
