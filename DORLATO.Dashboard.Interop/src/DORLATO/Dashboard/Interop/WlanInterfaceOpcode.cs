/*
 * Opcodes naming what WlanQueryInterface reads; each unnumbered member is one more than the one
 * before it, so CurrentConnection is 7. The Start and End pairs bound the value range of each
 * group.
 */
namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// WLAN_INTF_OPCODE: what WlanQueryInterface reads.
    /// </summary>
    internal enum WlanInterfaceOpcode : uint
    {
        AutoconfStart = 0x00000000,
        AutoconfEnabled,
        BackgroundScanEnabled,
        MediaStreamingMode,
        RadioState,
        BssType,
        InterfaceState,
        CurrentConnection,
        ChannelNumber,
        SupportedInfrastructureAuthCipherPairs,
        SupportedAdhocAuthCipherPairs,
        SupportedCountryOrRegionStringList,
        CurrentOperationMode,
        SupportedSafeMode,
        CertifiedSafeMode,
        HostedNetworkCapable,
        ManagementFrameProtectionCapable,
        AutoconfEnd = 0x0fffffff,
        MsmStart = 0x10000100,
        /// <summary>
        /// Statistics is 0x10000101 and Rssi 0x10000102, counting on from MsmStart.
        /// </summary>
        Statistics,
        Rssi,
        MsmEnd = 0x1fffffff,
        SecurityStart = 0x20010000,
        SecurityEnd = 0x2fffffff,
        IhvStart = 0x30000000,
        IhvEnd = 0x3fffffff,
    }
}
