using System.Diagnostics;

namespace DORLATO
{
    /// <summary>
    /// Switches that gate the trace lines of the interop assembly, one per area; each is turned on
    /// by its name in the application configuration's system.diagnostics switches.
    /// </summary>
    internal static class TraceSwitches
    {
        public static readonly BooleanSwitch Debugging = new BooleanSwitch("Debugging", "Process and signature checks");
        public static readonly BooleanSwitch Routing = new BooleanSwitch("Routing", "Routes and network adapters");
        public static readonly BooleanSwitch Ras = new BooleanSwitch("Ras", "Dial-up (RAS) connections");
        public static readonly BooleanSwitch DeviceIo = new BooleanSwitch("DeviceIo", "Serial device input and output");
        public static readonly BooleanSwitch NativeApi = new BooleanSwitch("NativeApi", "Native API calls");
        public static readonly BooleanSwitch CategoryException = new BooleanSwitch("CategoryException", "Exceptions of the worker loops");
        public static readonly BooleanSwitch CategoryLibraryInterop = new BooleanSwitch("CategoryLibraryInterop", "Adapter list refreshes");
        public static readonly BooleanSwitch Switch = new BooleanSwitch("SingleInstance", "Single instance requests");

        /// <summary>
        /// Short message encoding and decoding.
        /// </summary>
        public static readonly BooleanSwitch ShortMessages = new BooleanSwitch("ShortMessages", "Short message encoding and decoding");
    }
}
