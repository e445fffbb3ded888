/*
 * Declares the native entry points of QCWWAN.dll for a Gobi WWAN modem: enumerating and connecting
 * devices, reading signal, serving-network, bearer and session state, starting and stopping data
 * sessions, registering notification callbacks and reading the SIM ICCID. Each function returns a
 * uint status code from the library, and query results come back through out, ref or
 * caller-allocated buffer parameters.
 */
namespace DORLATO
{
    using System.Runtime.InteropServices;
    using System.ComponentModel;
    using System.Text;
    using DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop;

    internal static class QcwwanInterop
    {
        /// <summary>
        /// Every declaration below binds to this one library name, which the loader resolves on the
        /// first call into it.
        /// </summary>
        private const string QcWwanDll = "QCWWAN.dll";

        /// <summary>
        /// The ref size lets the native side both read the capacity of the caller-allocated
        /// deviceKeys array and write back a count.
        /// </summary>
        [DllImport(QcWwanDll, EntryPoint = "QCWWAN2kEnumerateDevices")]
        internal static extern uint QCWWAN2kEnumerateDevices(
            ref uint deviceKeySarraySize,
            [Out] DeviceIdentifier[] deviceKeys);

        /// <summary>
        /// The native side writes into the builder, so its capacity must be at least
        /// deviceKeyBufferSize.
        /// </summary>
        [DllImport(QcWwanDll, EntryPoint = "QCWWANGetConnectedDeviceID")]
        [Browsable(false)]
        internal static extern uint QCWWANGetConnectedDeviceID(
            int deviceKeyBufferSize,
            StringBuilder deviceKey);

        [DllImport(QcWwanDll, EntryPoint = "QCWWANConnect")]
        [Browsable(false)]
        internal static extern uint QCWWANConnect();

        /// <summary>
        /// With no CharSet given, both strings are marshalled as ANSI.
        /// </summary>
        [DllImport(QcWwanDll, EntryPoint = "QCWWAN2kConnect")]
        internal static extern uint QCWWAN2kConnect(string deviceKey, string applicationId);

        [DllImport(QcWwanDll, EntryPoint = "QCWWANDisconnect")]
        internal static extern uint QCWWANDisconnect();

        /// <summary>
        /// The signal is an sbyte, so dBm readings fit -128 to 127.
        /// </summary>
        [DllImport(QcWwanDll, EntryPoint = "GetSignalStrength")]
        internal static extern uint GetSignalStrength(
            out sbyte signaldBm,
            out uint radioInterface);

        /// <summary>
        /// The radioIf array and networkName builder are allocated by the caller, and nameSize
        /// should not exceed the builder's capacity; roamingStatus is ref, so its value is both
        /// sent and returned.
        /// </summary>
        [DllImport(QcWwanDll, EntryPoint = "GetServingNetwork")]
        internal static extern uint GetServingNetwork(
            out NdisRegistrationState registrationState,
            out NdisAttachState domainAttachState,
            out NdisAttachState gprsAttachState,
            out NdisMobileType networkType,
            ref byte roamingStatus,
            [Out] NdisRadioInterfaceType[] radioIf,
            out NdisRoamingType isInHomeNetwork,
            out ushort homeMcc,
            out ushort homeMnc,
            byte nameSize,
            [Out] StringBuilder networkName);

        [DllImport(QcWwanDll, EntryPoint = "GetDataBearerTechnology")]
        internal static extern uint GetDataBearerTechnology(out NdisBearerTechnology currentDataBearer);

        /// <summary>
        /// The delegate stays callable from native code only while the managed side keeps a
        /// reference to it, so callers must hold it for as long as it is registered.
        /// </summary>
        [DllImport(QcWwanDll, EntryPoint = "SetNewSMSCallback")]
        internal static extern uint SetNewSMSCallback(NdisNewSmsCallback callback);

        [DllImport(QcWwanDll, EntryPoint = "SetDataCapabilitiesCallback")]
        internal static extern uint SetDataCapabilitiesCallback(NdisDataCapabilitiesCallback callback);

        [DllImport(QcWwanDll, EntryPoint = "SetDataBearerCallback")]
        internal static extern uint SetDataBearerCallback(NdisDataBearerCallback callback);

        [DllImport(QcWwanDll, EntryPoint = "SetRoamingIndicatorCallback")]
        internal static extern uint SetRoamingIndicatorCallback(NdisRoamingIndicatorCallback callback);

        /// <summary>
        /// The thresholds array is marshalled in for the call.
        /// </summary>
        [DllImport(QcWwanDll, EntryPoint = "SetSignalStrengthCallback")]
        internal static extern uint SetSignalStrengthCallback(NdisSignalStrengthCallback callback, byte unused, sbyte[] thresholds);

        /// <summary>
        /// Each ref preference is passed in and may be overwritten by the library; profileIdUsed
        /// and failureCode are only written by it.
        /// </summary>
        [DllImport(QcWwanDll, EntryPoint = "StartDataSession2")]
        internal static extern uint StartDataSession2(
            ref NdisConnectionTechnology technology,
            ref uint ipPreference,
            ref uint ipv6Preference,
            ref uint dataBearerTech,
            ref uint authPreference,
            string preferredProfileName,
            ref uint profileIdSize,
            ref AuthenticationMode profileId,
            string username,
            string password,
            out uint profileIdUsed,
            out uint failureCode);

        [DllImport(QcWwanDll, EntryPoint = "GetSessionState")]
        internal static extern uint GetSessionState(out NdisConnectionState currentState);

        [DllImport(QcWwanDll, EntryPoint = "StopDataSession")]
        internal static extern uint StopDataSession(uint sessionID);

        [DllImport(QcWwanDll, EntryPoint = "SetSessionStateCallback")]
        internal static extern uint SetSessionStateCallback(NdisConnectionCallback callback);

        /// <summary>
        /// cardParam is passed through unchanged, and the ICCID is written into the caller's
        /// builder.
        /// </summary>
        [DllImport(QcWwanDll, EntryPoint = "UIMGetICCID")]
        internal static extern uint UIMGetICCID(byte cardParam, [Out] StringBuilder ICCID);
    }
}
