/*
 * Holds two shared BooleanSwitch instances, built once at type initialization with looked-up names
 * and empty descriptions.
 */
namespace Core {
    using System.Diagnostics;

    internal static class DiagnosticSwitches
    {
        public static readonly BooleanSwitch SmsTraceSwitch = new BooleanSwitch(StringLookup.DecodeString(1767622997), string.Empty);

        public static readonly BooleanSwitch SmsDetailSwitch = new BooleanSwitch(StringLookup.DecodeString(1767623014), string.Empty);
    }
}
