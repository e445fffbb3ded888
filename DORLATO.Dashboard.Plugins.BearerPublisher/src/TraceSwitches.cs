namespace DORLATO
{
    using System.Diagnostics;

    /// <summary>
    /// Trace switches used by the plugin.
    /// </summary>
    internal static class TraceSwitches
    {
        /// <summary>
        /// Switch controling the level of details of the log.
        /// </summary>
        /// <remarks>
        /// The types of switches are listed at http://msdn.microsoft.com/en-us/library/system.diagnostics.switch.aspx
        /// </remarks>
        public static readonly BooleanSwitch DebugSwitch = new BooleanSwitch(LocalizedStrings.PluginFriendlyName, string.Empty);
    }

}
