using System.Diagnostics;

namespace DORLATO.Dashboard.CoreUI
{
    /// <summary>
    /// Trace switches of the CoreUI assembly. Each switch takes its on/off state from the
    /// system.diagnostics switches section of the application config file, by the name given here;
    /// a switch with no entry stays off.
    /// </summary>
    internal static class DiagnosticSwitches
    {
        /// <summary>
        /// Exceptions caught while dispatching work to the UI thread.
        /// </summary>
        public static readonly BooleanSwitch Exceptions = new BooleanSwitch("Exceptions", "");

        /// <summary>
        /// Images loaded for AsyncImage.
        /// </summary>
        public static readonly BooleanSwitch Images = new BooleanSwitch("Images", "");

        /// <summary>
        /// Translations and UI culture changes.
        /// </summary>
        public static readonly BooleanSwitch Translate = new BooleanSwitch("Translate", "");
    }
}
