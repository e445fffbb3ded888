using System;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// Process access rights (PROCESS_*) asked for by OpenProcess.
    /// </summary>
    [Flags]
    internal enum NativeHandleKind : uint
    {
        VirtualMemoryRead = 0x0010,
    }
}
