/*
 * Implements the INdisInterop device interface by passing almost every call straight to the
 * matching QcwwanInterop method, returning its uint status code and out values unchanged. Only
 * opening and closing carry logic of their own. OpenDevice avoids reconnecting when the requested
 * device is already open, CloseDevice disconnects and marks the device closed, and IsSupported
 * turns an open attempt into a yes-or-no answer. The open state they rely on is read and written
 * through IsDeviceOpen, IsCurrentDevice, SetDeviceOpen and ConnectDevice.
 */
namespace DORLATO
{
    internal sealed partial class NdisInteropAdapter : DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop.INdisInterop
    {
        private bool deviceOpen;

        public NdisInteropAdapter()
        : base()
        {
            return;
        }

        /// <summary>
        /// Traces the disconnect status and clears the open state whatever that status was, then
        /// returns the same status to the caller.
        /// </summary>
        public uint CloseDevice()
        {
            uint result;
            result = QcwwanInterop.QCWWANDisconnect();
            DORLATO.Dashboard.Core.TraceWriter.WriteLine(DORLATO.Dashboard.Core.BusinessEntities.TraceWriterLevel.Verbose, DORLATO.Dashboard.Core.Common.DiagnosticSwitches.Sim, string.Concat(IntegrityChecks.GetString(542669151), result));
            this.SetDeviceOpen(false);
            return result;
        }

        public uint GetSignalStrength(out sbyte signalStrength, out uint radioInterface)
        {
            return QcwwanInterop.GetSignalStrength(out signalStrength, out radioInterface);
        }

        /// <summary>
        /// Forwards every argument in order. radioInterfaceCount is by ref, so the call can both
        /// read and update it. radioInterfaces and name are supplied by the caller, with their
        /// sizes passed alongside.
        /// </summary>
        public uint GetServingNetwork(out DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop.NdisRegistrationState registrationState, out DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop.NdisAttachState circuitAttachState, out DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop.NdisAttachState packetAttachState, out DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop.NdisMobileType mobileType, ref byte radioInterfaceCount, DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop.NdisRadioInterfaceType[] radioInterfaces, out DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop.NdisRoamingType roaming, out ushort mobileCountryCode, out ushort mobileNetworkCode, byte nameSize, System.Text.StringBuilder name)
        {
            return QcwwanInterop.GetServingNetwork(out registrationState, out circuitAttachState, out packetAttachState, out mobileType, ref radioInterfaceCount, radioInterfaces, out roaming, out mobileCountryCode, out mobileNetworkCode, nameSize, name);
        }

        public uint GetDataBearerTechnology(out DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop.NdisBearerTechnology bearerTechnology)
        {
            return QcwwanInterop.GetDataBearerTechnology(out bearerTechnology);
        }

        public uint SetNewSMSCallback(DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop.NdisNewSmsCallback callback)
        {
            return QcwwanInterop.SetNewSMSCallback(callback);
        }

        public uint SetDataCapabilitiesCallback(DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop.NdisDataCapabilitiesCallback callback)
        {
            return QcwwanInterop.SetDataCapabilitiesCallback(callback);
        }

        public uint SetDataBearerCallback(DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop.NdisDataBearerCallback callback)
        {
            return QcwwanInterop.SetDataBearerCallback(callback);
        }

        public uint SetRoamingIndicatorCallback(DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop.NdisRoamingIndicatorCallback callback)
        {
            return QcwwanInterop.SetRoamingIndicatorCallback(callback);
        }

        /// <summary>
        /// thresholdCount is forwarded as given; this method does not check it against the length
        /// of thresholds.
        /// </summary>
        public uint SetSignalStrengthCallback(DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop.NdisSignalStrengthCallback callback, byte thresholdCount, sbyte[] thresholds)
        {
            return QcwwanInterop.SetSignalStrengthCallback(callback, thresholdCount, thresholds);
        }

        /// <summary>
        /// The ref parameters travel both ways: the values the caller sets are sent, and the call
        /// may write new ones back.
        /// </summary>
        public uint StartDataSession2(ref DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop.NdisConnectionTechnology technology, ref uint primaryDns, ref uint secondaryDns, ref uint primaryNbns, ref uint secondaryNbns, string accessPointName, ref uint ipAddress, ref DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop.AuthenticationMode authentication, string userName, string password, out uint sessionId, out uint failureReason)
        {
            return QcwwanInterop.StartDataSession2(ref technology, ref primaryDns, ref secondaryDns, ref primaryNbns, ref secondaryNbns, accessPointName, ref ipAddress, ref authentication, userName, password, out sessionId, out failureReason);
        }

        public uint GetSessionState(out DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop.NdisConnectionState connectionState)
        {
            return QcwwanInterop.GetSessionState(out connectionState);
        }

        public uint StopDataSession(uint sessionId)
        {
            return QcwwanInterop.StopDataSession(sessionId);
        }

        public uint SetSessionStateCallback(DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop.NdisConnectionCallback callback)
        {
            return QcwwanInterop.SetSessionStateCallback(callback);
        }

        /// <summary>
        /// bufferSize tells the callee how much room iccid offers; nothing is checked here.
        /// </summary>
        public uint UIMGetICCID(byte bufferSize, System.Text.StringBuilder iccid)
        {
            return QcwwanInterop.UIMGetICCID(bufferSize, iccid);
        }

        /// <summary>
        /// Support means the device could be opened: the status code from OpenDevice is discarded
        /// and IsDeviceOpen decides. The device is left in whatever state the attempt produced, so
        /// a later OpenDevice with the same id can take the shortcut.
        /// </summary>
        public bool IsSupported(string deviceId)
        {
            this.OpenDevice(deviceId);
            return this.IsDeviceOpen();
        }

        /// <summary>
        /// Returns 0 without reconnecting only when a device is already open and it is the one
        /// requested; a different id, or no open device, goes to ConnectDevice and returns its
        /// status.
        /// </summary>
        public uint OpenDevice(string deviceId)
        {
            if (this.IsDeviceOpen() && (this.IsCurrentDevice(deviceId)))
            {
                DORLATO.Dashboard.Core.TraceWriter.WriteLine(DORLATO.Dashboard.Core.BusinessEntities.TraceWriterLevel.Verbose, DORLATO.Dashboard.Core.Common.DiagnosticSwitches.Sim, IntegrityChecks.GetString(542669113));
                return 0;
            }
            else
            {
                return this.ConnectDevice(deviceId);
            }
        }
    }
}
