using System;
using System.Text;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop;
using DORLATO.Dashboard.Plugins.Mobile.Generic;
using DORLATO.Dashboard.Plugins.Mobile.Gobi;

namespace DORLATO
{
    // Interface class to native functions

    internal static class QcWwanNative
    {

        /// <summary>
        /// Enumerates Qualcomm Gobi API Network Devices.
        /// </summary>
        /// <param name="deviceNodeCount">InOut - On Input, specifies the
        ///                         maximum number of Network Device Names to retrieve.
        ///                         On Output, returns the number of devices enumerated.</param>
        /// <param name="deviceNodes">Out - The structured array of device names.</param>
        /// <returns>A result code from the native library.</returns>
        [DllImport("QCWWAN2K.dll", EntryPoint = "QCWWAN2kEnumerateDevices")]
        internal static extern UInt32 NdisEnumerateDevices(ref UInt32 deviceNodeCount, [Out] DeviceIdentifier[] deviceNodes);

        /// <summary>
        /// Gets the Name of the currently connected device
        /// </summary>
        /// <param name="bufferSize">In - The size of the buffer where the result is stored</param>
        /// <param name="buffer">Out - Returns the ConnectedDevice</param>
        /// <returns>A result code from the native library.</returns>
        [DllImport("QCWWAN2K.dll", EntryPoint = "QCWWANGetConnectedDeviceID")]
        [Browsable(false)]
        internal static extern UInt32 QCWWANGetConnectedDeviceID(int bufferSize, StringBuilder buffer);

        /// <summary>
        /// This binds the parameterless export, while QCWWAN2kConnect below takes a device key and
        /// node from enumeration; both attach through the same library.
        /// </summary>
        [DllImport("QCWWAN2K.dll", EntryPoint = "QCWWANConnect")]
        [Browsable(false)]
        internal static extern UInt32 QCWWANConnect();

        /// <summary>
        /// Connects the host PC to the Gobi Device. 
        /// </summary>
        /// <param name="deviceKey">In - Key for specific device.</param>
        /// <param name="deviceNode">In - Selected Device Name from the device enumeration.</param>
        /// <returns>A result code from the native library.</returns>
        [DllImport("QCWWAN2K.dll", EntryPoint = "QCWWAN2kConnect")]
        internal static extern UInt32 QCWWAN2kConnect(string deviceKey,
                                                      string deviceNode);

        /// <summary>
        /// Disconnects the host PC from the Gobi Device.
        /// </summary>
        /// <returns>A result code from the native library.</returns>
        [DllImport("QCWWAN2K.dll", EntryPoint = "QCWWANDisconnect")]
        internal static extern UInt32 QCWWANDisconnect();

        /// <summary>
        /// signalStrength is a signed byte, so negative readings come through as negative values
        /// rather than wrapping to large positive numbers.
        /// </summary>
        [DllImport("QCWWAN2K.dll", EntryPoint = "GetSignalStrength")]
        internal static extern UInt32 GetSignalStrength(out SByte signalStrength, out UInt32 radioInterface);

        /// <summary>
        /// radioInterfaceCount is in and out: on input it should not exceed the length of
        /// radioInterfaces, and on output it holds how many entries were filled. networkCodeSize
        /// tells the native side how many characters networkName may take, so the StringBuilder
        /// needs at least that capacity before the call.
        /// </summary>
        [DllImport("QCWWAN2K.dll", EntryPoint = "GetServingNetwork")]
        internal static extern UInt32 GetServingNetwork(out NdisRegistrationState registrationState,
                                                        out NdisAttachState cSAttachState,
                                                        out NdisAttachState pSattachState,
                                                        out NdisMobileType networkType,
                                                        ref Byte radioInterfaceCount,
                                                        [Out] NdisRadioInterfaceType[] radioInterfaces,
                                                        out NdisRoamingType roaming,
                                                        out UInt16 mobileCountryCode,
                                                        out UInt16 mobileNetworkCode,
                                                        Byte networkCodeSize,
                                                        [Out] StringBuilder networkName);

        /// <summary>
        /// As with GetSessionState, check the result code before reading the out value.
        /// </summary>
        [DllImport("QCWWAN2K.dll", EntryPoint = "GetDataBearerTechnology")]
        internal static extern UInt32 GetDataBearerTechnology(out NdisBearerTechnology dataBearerTechnology);

        /// <summary>
        /// The delegate passed here must stay referenced on the managed side while registered,
        /// because the native library calls back into it after this call returns.
        /// </summary>
        [DllImport("QCWWAN2K.dll", EntryPoint = "SetNewSMSCallback")]
        internal static extern UInt32 SetNewSMSCallback(NdisNewSmsCallback callback);

        /// <summary>
        /// Keep the delegate referenced while it is registered.
        /// </summary>
        [DllImport("QCWWAN2K.dll", EntryPoint = "SetDataCapabilitiesCallback")]
        internal static extern UInt32 SetDataCapabilitiesCallback(NdisDataCapabilitiesCallback callback);

        /// <summary>
        /// Keep the delegate referenced while it is registered.
        /// </summary>
        [DllImport("QCWWAN2K.dll", EntryPoint = "SetDataBearerCallback")]
        internal static extern UInt32 SetDataBearerCallback(NdisDataBearerCallback callback);

        /// <summary>
        /// Keep the delegate referenced while it is registered.
        /// </summary>
        [DllImport("QCWWAN2K.dll", EntryPoint = "SetRoamingIndicatorCallback")]
        internal static extern UInt32 SetRoamingIndicatorCallback(NdisRoamingIndicatorCallback callback);

        /// <summary>
        /// The native side keeps this delegate after the call returns, so the caller must hold a
        /// managed reference to it for as long as it is registered; otherwise the garbage collector
        /// can collect it and a later callback lands on freed memory. thresholdsSize must equal the
        /// number of entries in thresholds.
        /// </summary>
        [DllImport("QCWWAN2K.dll", EntryPoint = "SetSignalStrengthCallback")]
        internal static extern UInt32 SetSignalStrengthCallback(NdisSignalStrengthCallback callback, byte thresholdsSize, sbyte[] thresholds);


        /// <summary>
        /// Requests the start of a network connection session on the Gobi device.
        /// </summary>
        [DllImport("QCWWAN2K.dll", EntryPoint = "StartDataSession2")]
        internal static extern UInt32 StartDataSession2(ref NdisConnectionTechnology connectionTechnology,
                                                        ref UInt32 profileIndex3GPP,
                                                        ref UInt32 profileIndex3GPP2,
                                                        ref UInt32 roamingPreference,
                                                        ref UInt32 profileIndexSize,
                                                        string domain,
                                                        ref UInt32 profileIndices3GPP,
                                                        ref AuthenticationMode authentication3GPP,
                                                        string username3GPP,
                                                        string password3GPP,
                                                        out UInt32 itemsInProfileIndices,
                                                        out UInt32 itemsInProfileIndicesIndex3GPP2);


        /// <summary>
        /// The result code should be checked before ndisConnectionState is used, because the out
        /// value is only written by the native side.
        /// </summary>
        [DllImport("QCWWAN2K.dll", EntryPoint = "GetSessionState")]
        internal static extern UInt32 GetSessionState(out NdisConnectionState ndisConnectionState);

        /// <summary>
        /// sessionIdentifier is passed by value as a 32-bit unsigned integer.
        /// </summary>
        [DllImport("QCWWAN2K.dll", EntryPoint = "StopDataSession")]
        internal static extern UInt32 StopDataSession(uint sessionIdentifier);

        /// <summary>
        /// As with the other callback setters, keep the delegate referenced for as long as it stays
        /// registered.
        /// </summary>
        [DllImport("QCWWAN2K.dll", EntryPoint = "SetSessionStateCallback")]
        internal static extern UInt32 SetSessionStateCallback(NdisConnectionCallback callback);

        /// <summary>
        /// iccid is filled in place, so the StringBuilder must have enough capacity allocated
        /// before the call; its size is not passed to the native side.
        /// </summary>
        [DllImport("QCWWAN2K.dll", EntryPoint = "UIMGetICCID")]
        internal static extern UInt32 UIMGetICCID(Byte numberInstance, [Out] StringBuilder iccid);


    }
}
