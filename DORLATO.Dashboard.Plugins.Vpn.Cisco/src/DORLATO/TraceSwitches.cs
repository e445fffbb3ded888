/*
 * Holds one static BooleanSwitch, configured by the name TraceOn, that this plugin passes to each
 * of its TraceWriter calls.
 */
namespace DORLATO
{
    internal sealed class TraceSwitches
    {
        /// <summary>
        /// The switch is created once and shared, so every trace call in the plugin reads the same
        /// setting.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("SonarLint", "S1104:Fields should not have public accessibility", Justification="<Pending>")]
        public static System.Diagnostics.BooleanSwitch TraceSwitch = new System.Diagnostics.BooleanSwitch("TraceOn", string.Empty);
    }
}
