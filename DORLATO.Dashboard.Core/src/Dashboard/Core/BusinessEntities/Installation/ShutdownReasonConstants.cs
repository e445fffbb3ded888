/*
 * Numeric flag sets for ending a Windows session: how to exit, and a reason code assembled from a
 * major part, a minor part and marker bits.
 */
using System;

namespace DORLATO.Dashboard.Core.BusinessEntities.Installation
{
    [Serializable]
    [Flags]
    public enum ExitWindowsFlag : uint
    {
        /// <summary>
        /// LogOff is 0, so it is the value left when no other exit flag is set, and HasFlag(LogOff)
        /// is true for every value.
        /// </summary>
        LogOff = 0,
        ShutDown = 1,
        Reboot = 2,
        PowerOff = 8,
        RestartApps = 64,
        Force = 4,
        ForceIfHung = 16,
    }


    /// <summary>
    /// Major reasons are counts in bits 16 to 18, not single bits, so HasFlag also matches majors
    /// that share bits: MajorLegacyApi (0x70000) HasFlag MajorHardware (0x10000). MajorApplication
    /// | MinorInstallation | FlagPlanned gives 0x80040002.
    /// </summary>
    [Flags]
    public enum ShutdownReasonFlag : uint
    {
        // Major reasons.
        MajorApplication = 0x00040000,
        MajorHardware = 0x00010000,
        MajorLegacyApi = 0x00070000,
        MajorOperatingSystem = 0x00020000,
        MajorOther = 0x00000000,
        MajorPower = 0x00060000,
        MajorSoftware = 0x00030000,
        MajorSystem = 0x00050000,
        // Minor reasons.
        MinorBlueScreen = 0x0000000F,
        MinorCordUnplugged = 0x0000000b,
        MinorDisk = 0x00000007,
        MinorEnvironment = 0x0000000c,
        MinorHardwareDriver = 0x0000000d,
        MinorHotfix = 0x00000011,
        MinorHung = 0x00000005,
        MinorInstallation = 0x00000002,
        MinorMaintenance = 0x00000001,
        MinorMMC = 0x00000019,
        MinorNetworkConnectivity = 0x00000014,
        MinorNetworkCard = 0x00000009,
        MinorOther = 0x00000000,
        MinorOtherDriver = 0x0000000e,
        MinorPowerSupply = 0x0000000a,
        MinorProcessor = 0x00000008,
        MinorReconfig = 0x00000004,
        MinorSecurity = 0x00000013,
        MinorSecurityFix = 0x00000012,
        MinorSecurityFixUninstall = 0x00000018,
        MinorServicePack = 0x00000010,
        MinorServicePackUninstall = 0x00000016,
        MinorTermSrv = 0x00000020,
        MinorUnstable = 0x00000006,
        MinorUpgrade = 0x00000003,
        MinorWMI = 0x00000015,
        // Flags that end up in the event log code.
        FlagUserDefined = 0x40000000,
        /// <summary>
        /// The enum is uint so that this top bit, 0x80000000, fits.
        /// </summary>
        FlagPlanned = 0x80000000
    }
}
