/*
 * Declares the native Gobi calls as an interface, so helpers such as GobiATNetworksHelper use them
 * through whatever implementation NdisInteropHelper supplies. Callers treat a result of 0 as
 * success. Text outputs are filled into a caller-supplied StringBuilder whose size is passed
 * alongside it. Change notifications are delivered through the delegates given to the Set…Callback
 * methods.
 */
using System.Text;

namespace DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop
{
    /// <summary>
    /// The Gobi connection manager API (QCWWAN.dll for Gobi 1000, QCWWAN2K.dll for Gobi 2000): every
    /// call returns 0 or an error code.
    /// </summary>
    public interface INdisInterop
    {
        /// <summary>
        /// Whether a device of this friendly name is one the API drives.
        /// </summary>
        bool IsSupported(string deviceId);

        /// <summary>
        /// Takes the same device friendly name that IsSupported checks.
        /// </summary>
        uint OpenDevice(string deviceId);

        /// <summary>
        /// Takes no device argument.
        /// </summary>
        uint CloseDevice();

        /// <summary>
        /// GobiATNetworksHelper reads signalStrength as dBm and maps it to the 0–31 scale.
        /// </summary>
        uint GetSignalStrength(out sbyte signalStrength, out uint radioInterface);

        /// <summary>
        /// On entry, radioInterfaceCount must be the capacity of radioInterfaces. Likewise,
        /// nameSize must not exceed the capacity of name. ReadServingNetwork passes 8 and 255.
        /// </summary>
        uint GetServingNetwork(out NdisRegistrationState registrationState, out NdisAttachState circuitAttachState, out NdisAttachState packetAttachState, out NdisMobileType mobileType, ref byte radioInterfaceCount, NdisRadioInterfaceType[] radioInterfaces, out NdisRoamingType roaming, out ushort mobileCountryCode, out ushort mobileNetworkCode, byte nameSize, StringBuilder name);

        uint GetDataBearerTechnology(out NdisBearerTechnology bearerTechnology);

        uint SetNewSMSCallback(NdisNewSmsCallback callback);

        uint SetDataCapabilitiesCallback(NdisDataCapabilitiesCallback callback);

        uint SetDataBearerCallback(NdisDataBearerCallback callback);

        uint SetRoamingIndicatorCallback(NdisRoamingIndicatorCallback callback);

        /// <summary>
        /// The value of thresholdCount should equal the length of thresholds.
        /// </summary>
        uint SetSignalStrengthCallback(NdisSignalStrengthCallback callback, byte thresholdCount, sbyte[] thresholds);

        /// <summary>
        /// The sessionId returned here is the value StopDataSession takes.
        /// </summary>
        uint StartDataSession2(ref NdisConnectionTechnology technology, ref uint primaryDns, ref uint secondaryDns, ref uint primaryNbns, ref uint secondaryNbns, string accessPointName, ref uint ipAddress, ref AuthenticationMode authentication, string userName, string password, out uint sessionId, out uint failureReason);

        uint GetSessionState(out NdisConnectionState connectionState);

        uint StopDataSession(uint sessionId);

        uint SetSessionStateCallback(NdisConnectionCallback callback);

        /// <summary>
        /// The value of bufferSize should match the capacity of iccid.
        /// </summary>
        uint UIMGetICCID(byte bufferSize, StringBuilder iccid);
    }
}
