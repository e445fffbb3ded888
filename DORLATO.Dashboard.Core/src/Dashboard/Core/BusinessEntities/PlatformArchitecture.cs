using System;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Processor architectures, as bits: a machine or process has one bit set, while an
    /// installation platform sets every architecture it supports (for example "X86 X64" in XML),
    /// and accepts a machine when all of the machine's bits are among its own.
    /// </summary>
    [Flags]
    public enum PlatformArchitecture
    {
        None = 0,
        X86 = 0x1,
        X64 = 0x2,
        IA64 = 0x4,
    }
}
