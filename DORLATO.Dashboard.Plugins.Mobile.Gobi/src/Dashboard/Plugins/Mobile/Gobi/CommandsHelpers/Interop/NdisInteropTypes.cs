using System;
using System.Runtime.InteropServices;

namespace DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop
{
    // The Gobi connection manager API's values, as its C declarations give them: ULONG values,
    // a BYTE per radio interface.

    public enum NdisRegistrationState : uint
    {
        NotRegistered = 0,
        Registered = 1,
        Searching = 2,
        Denied = 3,
        Unknown = 4
    }

    public enum NdisAttachState : uint
    {
        Unknown = 0,
        Attached = 1,
        Detached = 2
    }

    public enum NdisMobileType : uint
    {
        Unknown = 0,
        Cdma2000 = 1,
        Umts = 2
    }

    public enum NdisRadioInterfaceType : byte
    {
        None = 0,
        Cdma1X = 1,
        CdmaEvdo = 2,
        Amps = 3,
        Gsm = 4,
        Umts = 5
    }

    public enum NdisRoamingType : uint
    {
        Roaming = 0,
        Home = 1,
        RoamingPartner = 2
    }

    /// <summary>
    /// The data bearer of a session.
    /// </summary>
    public enum NdisBearerTechnology : uint
    {
        Unknown = 0,
        Cdma1X = 1,
        EvdoRev0 = 2,
        Gprs = 3,
        Wcdma = 4,
        EvdoRevA = 5,
        Edge = 6,
        Hsdpa = 7,
        Hsupa = 8,
        HsdpaHsupa = 9
    }

    /// <summary>
    /// The technology a session is asked on.
    /// </summary>
    public enum NdisConnectionTechnology : uint
    {
        Umts = 1,
        Cdma = 2
    }

    public enum NdisConnectionState : uint
    {
        Unknown = 0,
        Disconnected = 1,
        Connected = 2,
        Suspended = 3,
        Authenticating = 4
    }

    [Flags]
    public enum AuthenticationMode : uint
    {
        None = 0,
        Pap = 1,
        Chap = 2
    }

    /// <summary>
    /// One device the API enumerates: its identifier and the key it is opened with.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct DeviceIdentifier
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Id;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string Key;
    }

    public delegate void NdisConnectionCallback(NdisConnectionState state, uint sessionEndReason);

    public delegate void NdisNewSmsCallback(uint storageType, uint messageIndex);

    public delegate void NdisDataCapabilitiesCallback(byte capabilitiesCount, IntPtr capabilities);

    public delegate void NdisDataBearerCallback(NdisBearerTechnology bearerTechnology);

    public delegate void NdisRoamingIndicatorCallback(NdisRoamingType roaming);

    public delegate void NdisSignalStrengthCallback(sbyte signalStrength, uint radioInterface);
}
