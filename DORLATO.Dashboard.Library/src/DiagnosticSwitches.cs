/*
 * Declares 23 named diagnostic switches, DiagnosticSwitch01 through DiagnosticSwitch23, each a
 * System.Diagnostics.BooleanSwitch with an empty description. Their display names come from
 * StringResolver.GetString at static initialization.
 */
using System.Diagnostics;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// All fields are static readonly, so their StringResolver lookups run once, when the class is
    /// first used, and the switches cannot be replaced afterwards.
    /// </summary>
    internal static class DiagnosticSwitches
    {
        /// <summary>
        /// A BooleanSwitch reads its Enabled value from the application's diagnostics configuration
        /// by matching this display name, and stays disabled when no entry matches.
        /// </summary>
        public static readonly BooleanSwitch DiagnosticSwitch01 = new BooleanSwitch(StringResolver.GetString(-940369642), string.Empty);
        public static readonly BooleanSwitch DiagnosticSwitch02 = new BooleanSwitch(StringResolver.GetString(-940369660), string.Empty);
        public static readonly BooleanSwitch DiagnosticSwitch03 = new BooleanSwitch(StringResolver.GetString(-940369621), string.Empty);
        public static readonly BooleanSwitch DiagnosticSwitch04 = new BooleanSwitch(StringResolver.GetString(-940369577), string.Empty);
        public static readonly BooleanSwitch DiagnosticSwitch05 = new BooleanSwitch(StringResolver.GetString(-940369594), string.Empty);
        public static readonly BooleanSwitch DiagnosticSwitch06 = new BooleanSwitch(StringResolver.GetString(-940369555), string.Empty);
        public static readonly BooleanSwitch DiagnosticSwitch07 = new BooleanSwitch(StringResolver.GetString(-940369263), string.Empty);
        public static readonly BooleanSwitch DiagnosticSwitch08 = new BooleanSwitch(StringResolver.GetString(-940369268), string.Empty);
        public static readonly BooleanSwitch DiagnosticSwitch09 = new BooleanSwitch(StringResolver.GetString(-940369222), string.Empty);
        public static readonly BooleanSwitch DiagnosticSwitch10 = new BooleanSwitch(StringResolver.GetString(-940369227), string.Empty);
        public static readonly BooleanSwitch DiagnosticSwitch11 = new BooleanSwitch(StringResolver.GetString(-940369191), string.Empty);
        public static readonly BooleanSwitch DiagnosticSwitch12 = new BooleanSwitch(StringResolver.GetString(-940369204), string.Empty);
        public static readonly BooleanSwitch DiagnosticSwitch13 = new BooleanSwitch(StringResolver.GetString(-940369158), string.Empty);
        public static readonly BooleanSwitch DiagnosticSwitch14 = new BooleanSwitch(StringResolver.GetString(-940369175), string.Empty);
        public static readonly BooleanSwitch DiagnosticSwitch15 = new BooleanSwitch(StringResolver.GetString(-940369380), string.Empty);
        public static readonly BooleanSwitch DiagnosticSwitch16 = new BooleanSwitch(StringResolver.GetString(-940369404), string.Empty);
        public static readonly BooleanSwitch DiagnosticSwitch17 = new BooleanSwitch(StringResolver.GetString(-940369367), string.Empty);
        public static readonly BooleanSwitch DiagnosticSwitch18 = new BooleanSwitch(StringResolver.GetString(-940369369), string.Empty);
        public static readonly BooleanSwitch DiagnosticSwitch19 = new BooleanSwitch(StringResolver.GetString(-940371488), string.Empty);
        public static readonly BooleanSwitch DiagnosticSwitch20 = new BooleanSwitch(StringResolver.GetString(-940369330), string.Empty);
        public static readonly BooleanSwitch DiagnosticSwitch21 = new BooleanSwitch(StringResolver.GetString(-940369296), string.Empty);
        public static readonly BooleanSwitch DiagnosticSwitch22 = new BooleanSwitch(StringResolver.GetString(-940369000), string.Empty);
        /// <summary>
        /// Any new switch needs its own distinct display name, because switches with the same name
        /// pick up the same configured value.
        /// </summary>
        public static readonly BooleanSwitch DiagnosticSwitch23 = new BooleanSwitch(StringResolver.GetString(-940369009), string.Empty);

    }
}
