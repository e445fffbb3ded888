using System;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// RASCN_* flags: which events of a connection RasConnectionNotification signals.
    /// </summary>
    [Flags]
    internal enum WaitFlags : uint
    {
        Connection = 0x1,
        Disconnection = 0x2,
    }
}
