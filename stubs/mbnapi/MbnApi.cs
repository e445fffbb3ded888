// Stand-in for Interop.MbnApi, the interop assembly of the Windows SDK's Mobile Broadband API
// type library (mbnapi.tlb), which no package registry serves and which needs COM. It declares
// the interfaces, structs and enums the Mobile Broadband plug-in uses, with the Windows IIDs, and
// managed coclasses that act for one modem: ready state, PIN with retries, registration and
// visible providers, signal, an SMS store and the connection state. Requests complete on a pool
// thread through the sinks advised on any coclass instance, as the COM server's events do.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace MbnApi
{
    public enum MBN_READY_STATE { MBN_READY_STATE_OFF, MBN_READY_STATE_INITIALIZED, MBN_READY_STATE_SIM_NOT_INSERTED, MBN_READY_STATE_BAD_SIM, MBN_READY_STATE_FAILURE, MBN_READY_STATE_NOT_ACTIVATED, MBN_READY_STATE_DEVICE_LOCKED, MBN_READY_STATE_DEVICE_BLOCKED }
    public enum MBN_ACTIVATION_STATE { MBN_ACTIVATION_STATE_NONE, MBN_ACTIVATION_STATE_ACTIVATED, MBN_ACTIVATION_STATE_ACTIVATING, MBN_ACTIVATION_STATE_DEACTIVATED, MBN_ACTIVATION_STATE_DEACTIVATING }
    public enum MBN_CONNECTION_MODE { MBN_CONNECTION_MODE_PROFILE, MBN_CONNECTION_MODE_TMP_PROFILE }
    public enum MBN_VOICE_CALL_STATE { MBN_VOICE_CALL_STATE_NONE, MBN_VOICE_CALL_STATE_IN_PROGRESS, MBN_VOICE_CALL_STATE_HANGUP }
    public enum MBN_REGISTER_STATE { MBN_REGISTER_STATE_NONE, MBN_REGISTER_STATE_DEREGISTERED, MBN_REGISTER_STATE_SEARCHING, MBN_REGISTER_STATE_HOME, MBN_REGISTER_STATE_ROAMING, MBN_REGISTER_STATE_PARTNER, MBN_REGISTER_STATE_DENIED }
    public enum MBN_REGISTER_MODE { MBN_REGISTER_MODE_NONE, MBN_REGISTER_MODE_AUTOMATIC, MBN_REGISTER_MODE_MANUAL }
    public enum MBN_PIN_STATE { MBN_PIN_STATE_NONE, MBN_PIN_STATE_ENTER, MBN_PIN_STATE_UNBLOCK }
    public enum MBN_PIN_TYPE { MBN_PIN_TYPE_NONE, MBN_PIN_TYPE_CUSTOM, MBN_PIN_TYPE_PIN1, MBN_PIN_TYPE_PIN2, MBN_PIN_TYPE_DEVICE_SIM_PIN, MBN_PIN_TYPE_DEVICE_FIRST_SIM_PIN, MBN_PIN_TYPE_NETWORK_PIN, MBN_PIN_TYPE_NETWORK_SUBSET_PIN, MBN_PIN_TYPE_SVC_PROVIDER_PIN, MBN_PIN_TYPE_CORPORATE_PIN, MBN_PIN_TYPE_SUBSIDY_LOCK }
    public enum MBN_PIN_MODE { MBN_PIN_MODE_ENABLED = 1, MBN_PIN_MODE_DISABLED = 2 }
    public enum MBN_CONTEXT_TYPE { MBN_CONTEXT_TYPE_NONE, MBN_CONTEXT_TYPE_INTERNET, MBN_CONTEXT_TYPE_VPN, MBN_CONTEXT_TYPE_VOICE, MBN_CONTEXT_TYPE_VIDEO_SHARE, MBN_CONTEXT_TYPE_CUSTOM }
    public enum MBN_COMPRESSION { MBN_COMPRESSION_NONE, MBN_COMPRESSION_ENABLE }
    public enum MBN_AUTH_PROTOCOL { MBN_AUTH_PROTOCOL_NONE, MBN_AUTH_PROTOCOL_PAP, MBN_AUTH_PROTOCOL_CHAP, MBN_AUTH_PROTOCOL_MSCHAPV2 }
    public enum MBN_MSG_STATUS { MBN_MSG_STATUS_NEW, MBN_MSG_STATUS_OLD, MBN_MSG_STATUS_DRAFT, MBN_MSG_STATUS_SENT }
    public enum MBN_SMS_FLAG { MBN_SMS_FLAG_ALL, MBN_SMS_FLAG_INDEX, MBN_SMS_FLAG_NEW, MBN_SMS_FLAG_OLD, MBN_SMS_FLAG_SENT, MBN_SMS_FLAG_DRAFT }
    public enum MBN_SMS_STATUS_FLAG { MBN_SMS_FLAG_NONE, MBN_SMS_FLAG_MESSAGE_STORE_FULL, MBN_SMS_FLAG_NEW_MESSAGE }
    public enum MBN_SMS_FORMAT { MBN_SMS_FORMAT_NONE, MBN_SMS_FORMAT_PDU, MBN_SMS_FORMAT_TEXT }
    public enum MBN_SMS_CAPS { MBN_SMS_CAPS_NONE, MBN_SMS_CAPS_PDU_RECEIVE, MBN_SMS_CAPS_PDU_SEND, MBN_SMS_CAPS_TEXT_RECEIVE = 4, MBN_SMS_CAPS_TEXT_SEND = 8 }
    public enum MBN_RADIO { MBN_RADIO_OFF, MBN_RADIO_ON }
    public enum MBN_PROVIDER_STATE { MBN_PROVIDER_STATE_NONE, MBN_PROVIDER_STATE_HOME, MBN_PROVIDER_STATE_FORBIDDEN, MBN_PROVIDER_STATE_PREFERRED = 4, MBN_PROVIDER_STATE_VISIBLE = 8, MBN_PROVIDER_STATE_REGISTERED = 16 }
    public enum MBN_DATA_CLASS { MBN_DATA_CLASS_NONE, MBN_DATA_CLASS_GPRS, MBN_DATA_CLASS_EDGE, MBN_DATA_CLASS_UMTS = 4, MBN_DATA_CLASS_HSDPA = 8, MBN_DATA_CLASS_HSUPA = 16, MBN_DATA_CLASS_LTE = 32 }

    public struct MBN_INTERFACE_CAPS
    {
        public uint cellularClass, voiceClass, dataClass;
        [MarshalAs(UnmanagedType.BStr)] public string customDataClass;
        public uint gsmBandClass, cdmaBandClass;
        [MarshalAs(UnmanagedType.BStr)] public string customBandClass;
        public uint smsCaps, controlCaps;
        [MarshalAs(UnmanagedType.BStr)] public string deviceID, manufacturer, model, firmwareInfo;
    }

    public struct MBN_PROVIDER
    {
        [MarshalAs(UnmanagedType.BStr)] public string providerID;
        public uint providerState;
        [MarshalAs(UnmanagedType.BStr)] public string providerName;
        public uint dataClass;
    }

    public struct MBN_PIN_INFO
    {
        public MBN_PIN_STATE pinState;
        public MBN_PIN_TYPE pinType;
        public uint attemptsRemaining;
    }

    public struct MBN_CONTEXT
    {
        public uint contextID;
        public MBN_CONTEXT_TYPE contextType;
        [MarshalAs(UnmanagedType.BStr)] public string accessString, userName, password;
        public MBN_COMPRESSION compression;
        public MBN_AUTH_PROTOCOL authType;
    }

    public struct MBN_SMS_FILTER { public MBN_SMS_FLAG flag; public uint messageIndex; }

    public struct MBN_SMS_STATUS_INFO { public uint flag; public uint messageIndex; }

    [ComImport, Guid("B196B284-BAB4-101A-B69C-00AA00341D07"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IConnectionPointContainer
    {
        void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP);
    }

    [ComImport, Guid("B196B286-BAB4-101A-B69C-00AA00341D07"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IConnectionPoint
    {
        void Advise([MarshalAs(UnmanagedType.IUnknown)] object pUnkSink, out uint pdwCookie);
        void Unadvise(uint dwCookie);
    }

    [ComImport, Guid("DCBBBAB6-201B-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMbnInterfaceManager
    {
        IMbnInterface GetInterface(string interfaceID);
        Array GetInterfaces();
    }

    [ComImport, Guid("DCBBBAB6-201C-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMbnInterfaceManagerEvents
    {
        void OnInterfaceArrival(IMbnInterface newInterface);
        void OnInterfaceRemoval(IMbnInterface oldInterface);
    }

    [ComImport, Guid("DCBBBAB6-2001-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMbnInterface
    {
        string InterfaceID { get; }
        MBN_INTERFACE_CAPS GetInterfaceCapability();
        IMbnSubscriberInformation GetSubscriberInformation();
        MBN_READY_STATE GetReadyState();
        bool InEmergencyMode();
        MBN_PROVIDER GetHomeProvider();
        Array GetVisibleProviders(out uint age);
        void ScanNetwork(out uint requestID);
        IMbnConnection GetConnection();
    }

    [ComImport, Guid("DCBBBAB6-2002-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMbnInterfaceEvents
    {
        void OnInterfaceCapabilityAvailable(IMbnInterface newInterface);
        void OnSubscriberInformationChange(IMbnInterface newInterface);
        void OnReadyStateChange(IMbnInterface newInterface);
        void OnEmergencyModeChange(IMbnInterface newInterface);
        void OnHomeProviderAvailable(IMbnInterface newInterface);
        void OnPreferredProvidersChange(IMbnInterface newInterface);
        void OnSetPreferredProvidersComplete(IMbnInterface newInterface, uint requestID, int status);
        void OnScanNetworkComplete(IMbnInterface newInterface, uint requestID, int status);
    }

    [ComImport, Guid("459ECC43-BCF5-11DC-A8A8-001321F1405F"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMbnSubscriberInformation
    {
        string SubscriberID { get; }
        string SimIccID { get; }
    }

    [ComImport, Guid("DCBBBAB6-200D-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMbnConnection
    {
        string ConnectionID { get; }
        string InterfaceID { get; }
        void Connect(MBN_CONNECTION_MODE connectionMode, string strProfile, out uint requestID);
        void Disconnect(out uint requestID);
        void GetConnectionState(out MBN_ACTIVATION_STATE connectionState, out string profileName);
        uint GetActivationNetworkError();
    }

    [ComImport, Guid("DCBBBAB6-200E-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMbnConnectionEvents
    {
        void OnConnectComplete(IMbnConnection newConnection, uint requestID, int status);
        void OnDisconnectComplete(IMbnConnection newConnection, uint requestID, int status);
        void OnConnectStateChange(IMbnConnection newConnection);
        void OnVoiceCallStateChange(IMbnConnection newConnection);
    }

    [ComImport, Guid("DCBBBAB6-2005-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMbnPinManager
    {
        IMbnPin GetPin(MBN_PIN_TYPE pinType);
        void GetPinState(out uint requestID);
    }

    [ComImport, Guid("DCBBBAB6-2006-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMbnPinManagerEvents
    {
        void OnPinListAvailable(IMbnPinManager pinManager);
        void OnGetPinStateComplete(IMbnPinManager pinManager, MBN_PIN_INFO pinInfo, uint requestID, int status);
    }

    [ComImport, Guid("DCBBBAB6-2007-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMbnPin
    {
        MBN_PIN_MODE PinMode { get; }
        void Enable(string pin, out uint requestID);
        void Disable(string pin, out uint requestID);
        void Enter(string pin, out uint requestID);
        void Change(string pin, string newPin, out uint requestID);
        void Unblock(string puk, string newPin, out uint requestID);
    }

    [ComImport, Guid("DCBBBAB6-2008-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMbnPinEvents
    {
        void OnEnableComplete(IMbnPin pin, ref MBN_PIN_INFO pinInfo, uint requestID, int status);
        void OnDisableComplete(IMbnPin pin, ref MBN_PIN_INFO pinInfo, uint requestID, int status);
        void OnEnterComplete(IMbnPin pin, ref MBN_PIN_INFO pinInfo, uint requestID, int status);
        void OnChangeComplete(IMbnPin pin, ref MBN_PIN_INFO pinInfo, uint requestID, int status);
        void OnUnblockComplete(IMbnPin pin, ref MBN_PIN_INFO pinInfo, uint requestID, int status);
    }

    [ComImport, Guid("DCBBBAB6-2009-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMbnRegistration
    {
        MBN_REGISTER_STATE GetRegisterState();
        MBN_REGISTER_MODE GetRegisterMode();
        string GetProviderID();
        string GetProviderName();
        uint GetAvailableDataClasses();
        uint GetCurrentDataClass();
        void SetRegisterMode(MBN_REGISTER_MODE registerMode, string providerID, uint dataClass, out uint requestID);
    }

    [ComImport, Guid("DCBBBAB6-200A-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMbnRegistrationEvents
    {
        void OnRegisterModeAvailable(IMbnRegistration newInterface);
        void OnRegisterStateChange(IMbnRegistration newInterface);
        void OnPacketServiceStateChange(IMbnRegistration newInterface);
        void OnSetRegisterModeComplete(IMbnRegistration newInterface, uint requestID, int status);
    }

    [ComImport, Guid("DCBBBAB6-2003-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMbnSignal
    {
        uint GetSignalStrength();
    }

    [ComImport, Guid("DCBBBAB6-2004-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMbnSignalEvents
    {
        void OnSignalStateChange(IMbnSignal newInterface);
    }

    [ComImport, Guid("DCBBBAB6-200B-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMbnConnectionContext
    {
        Array GetProvisionedContexts();
        void SetProvisionedContext(MBN_CONTEXT provisionedContexts, string providerID, out uint requestID);
    }

    [ComImport, Guid("DCBBBAB6-200C-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMbnConnectionContextEvents
    {
        void OnProvisionedContextListChange(IMbnConnectionContext newInterface);
        void OnSetProvisionedContextComplete(IMbnConnectionContext newInterface, uint requestID, int status);
    }

    [ComImport, Guid("DCBBBAB6-200F-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMbnConnectionProfileManager
    {
        Array GetConnectionProfiles(IMbnInterface mbnInterface);
    }

    [ComImport, Guid("DCBBBAB6-2010-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMbnConnectionProfile
    {
        string GetProfileXmlData();
    }

    [ComImport, Guid("DCBBBAB6-2012-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMbnSmsConfiguration
    {
        string ServiceCenterAddress { get; set; }
        uint MaxMessageIndex { get; }
        MBN_SMS_FORMAT SmsFormat { get; set; }
    }

    [ComImport, Guid("DCBBBAB6-2013-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMbnSmsReadMsgPdu
    {
        uint Index { get; }
        MBN_MSG_STATUS Status { get; }
        string PduData { get; }
    }

    [ComImport, Guid("DCBBBAB6-2015-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMbnSms
    {
        IMbnSmsConfiguration GetSmsConfiguration();
        void SetSmsConfiguration(IMbnSmsConfiguration smsConfiguration, out uint requestID);
        void SmsSendPdu(string pduData, byte size, out uint requestID);
        void SmsRead(ref MBN_SMS_FILTER smsFilter, MBN_SMS_FORMAT smsFormat, out uint requestID);
        void SmsDelete(ref MBN_SMS_FILTER smsFilter, out uint requestID);
        void GetSmsStatus(out MBN_SMS_STATUS_INFO smsStatusInfo);
    }

    [ComImport, Guid("DCBBBAB6-2016-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMbnSmsEvents
    {
        void OnSmsConfigurationChange(IMbnSms sms);
        void OnSetSmsConfigurationComplete(IMbnSms sms, uint requestID, int status);
        void OnSmsSendComplete(IMbnSms sms, uint requestID, int status);
        void OnSmsReadComplete(IMbnSms sms, MBN_SMS_FORMAT smsFormat, Array readMsgs, bool moreMsgs, uint requestID, int status);
        void OnSmsNewClass0Message(IMbnSms sms, MBN_SMS_FORMAT smsFormat, Array readMsgs);
        void OnSmsDeleteComplete(IMbnSms sms, uint requestID, int status);
        void OnSmsStatusChange(IMbnSms sms);
    }

    [ComImport, Guid("DCCCCAB6-201F-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMbnRadio
    {
        MBN_RADIO SoftwareRadioState { get; }
        MBN_RADIO HardwareRadioState { get; }
        void SetSoftwareRadioState(MBN_RADIO radioState, out uint requestID);
    }

    [ComImport, Guid("DCDDDAB6-201F-4BBB-AAEE-338E368AF6FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMbnRadioEvents
    {
        void OnRadioStateChange(IMbnRadio newInterface);
        void OnSetSoftwareRadioStateComplete(IMbnRadio newInterface, uint requestID, int status);
    }

    /// <summary>The stand-in modem's fixed identity and secrets, and its reset.</summary>
    public static class MbnStandIn
    {
        public const string InterfaceId = "{8B2E3F10-5C4D-4E6A-9F01-000000000001}";
        public const string Pin = "1234";
        public const string Puk = "12345678";

        /// <summary>Back to a SIM that asks for its PIN, disconnected, registered at home, empty store.</summary>
        public static void Reset()
        {
            Modem.Current = new Modem();
        }
    }

    internal static class Sinks
    {
        private static readonly Dictionary<uint, KeyValuePair<Guid, object>> advised = new Dictionary<uint, KeyValuePair<Guid, object>>();
        private static uint lastCookie;

        public static uint Advise(Guid iid, object sink)
        {
            lock (advised) { advised[++lastCookie] = new KeyValuePair<Guid, object>(iid, sink); return lastCookie; }
        }

        public static void Unadvise(uint cookie)
        {
            lock (advised) { advised.Remove(cookie); }
        }

        /// <summary>Calls each sink advised for T's events, on a pool thread, after the request has returned its id.</summary>
        public static void Raise<T>(Action<T> call) where T : class
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                Thread.Sleep(30);
                List<T> sinks = new List<T>();
                lock (advised)
                {
                    foreach (KeyValuePair<Guid, object> entry in advised.Values)
                    {
                        if (entry.Key == typeof(T).GUID && entry.Value is T) sinks.Add((T)entry.Value);
                    }
                }
                foreach (T sink in sinks) call(sink);
            });
        }
    }

    public abstract class ConnectionPointContainerBase : IConnectionPointContainer
    {
        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            // Returns a connection point for any IID, whereas a COM container returns
            // CONNECT_E_NOCONNECTION for an event interface it does not source.
            ppCP = new ConnectionPoint(riid);
        }

        private sealed class ConnectionPoint : IConnectionPoint
        {
            private readonly Guid iid;

            public ConnectionPoint(Guid iid) { this.iid = iid; }

            /// <summary>
            /// Stores any object as a sink without checking it. A COM connection point fails with
            /// CONNECT_E_CANNOTCONNECT when the sink lacks the event interface; here such a sink is
            /// simply never called.
            /// </summary>
            public void Advise(object pUnkSink, out uint pdwCookie) { pdwCookie = Sinks.Advise(iid, pUnkSink); }

            public void Unadvise(uint dwCookie) { Sinks.Unadvise(dwCookie); }
        }
    }

    public class MbnInterfaceManagerClass : ConnectionPointContainerBase, IMbnInterfaceManager
    {
        public IMbnInterface GetInterface(string interfaceID)
        {
            if (interfaceID != MbnStandIn.InterfaceId)
            {
                throw new COMException("No such interface", unchecked((int)0x80070057));
            }
            return Modem.Current;
        }

        public Array GetInterfaces() { return new IMbnInterface[] { Modem.Current }; }
    }

    /// <summary>
    /// In this stub this is only a connection-point container, while the Windows
    /// MbnConnectionManager coclass also implements IMbnConnectionManager.
    /// </summary>
    public class MbnConnectionManagerClass : ConnectionPointContainerBase
    {
    }

    public class MbnConnectionProfileManagerClass : ConnectionPointContainerBase, IMbnConnectionProfileManager
    {
        /// <summary>
        /// Always returns an empty array, whatever interface is passed, unlike the Windows profile
        /// manager, which returns the profiles stored for that interface.
        /// </summary>
        public Array GetConnectionProfiles(IMbnInterface mbnInterface) { return new IMbnConnectionProfile[0]; }
    }

    internal sealed class Modem : IMbnInterface, IMbnRadio, IMbnPinManager, IMbnPin, IMbnRegistration, IMbnSignal,
        IMbnConnectionContext, IMbnSms, IMbnSmsConfiguration, IMbnSubscriberInformation, IMbnConnection
    {
        private const int Failure = unchecked((int)0x80548212);          // E_MBN_FAILURE
        private const int ProviderNotVisible = unchecked((int)0x80548207); // E_MBN_PROVIDER_NOT_VISIBLE
        private const int InvalidArgument = unchecked((int)0x80070057);   // E_INVALIDARG

        public static volatile Modem Current = new Modem();
        private static int lastRequest;

        private readonly object sync = new object();
        private string pin = MbnStandIn.Pin;
        private MBN_PIN_INFO pinInfo = new MBN_PIN_INFO { pinState = MBN_PIN_STATE.MBN_PIN_STATE_ENTER, pinType = MBN_PIN_TYPE.MBN_PIN_TYPE_PIN1, attemptsRemaining = 3 };
        private MBN_PIN_MODE pinMode = MBN_PIN_MODE.MBN_PIN_MODE_ENABLED;
        private MBN_ACTIVATION_STATE activation = MBN_ACTIVATION_STATE.MBN_ACTIVATION_STATE_DEACTIVATED;
        private MBN_REGISTER_MODE registerMode = MBN_REGISTER_MODE.MBN_REGISTER_MODE_AUTOMATIC;
        private MBN_RADIO softwareRadio = MBN_RADIO.MBN_RADIO_ON;
        private readonly MBN_PROVIDER[] providers =
        {
            new MBN_PROVIDER { providerID = "20801", providerName = "Home Network", providerState = 1 | 8, dataClass = 4 | 8 },
            new MBN_PROVIDER { providerID = "20810", providerName = "Other Network", providerState = 8, dataClass = 1 | 2 },
            new MBN_PROVIDER { providerID = "20820", providerName = "Barred Network", providerState = 2 | 8, dataClass = 4 },
        };
        private int registered;
        private MBN_CONTEXT context = new MBN_CONTEXT { contextID = 1, contextType = MBN_CONTEXT_TYPE.MBN_CONTEXT_TYPE_INTERNET, accessString = "internet", userName = string.Empty, password = string.Empty };
        private string serviceCenter = "+10000000000";
        private MBN_SMS_FORMAT smsFormat = MBN_SMS_FORMAT.MBN_SMS_FORMAT_PDU;
        private readonly SortedDictionary<uint, Message> messages = new SortedDictionary<uint, Message>();

        private static uint NextRequest() { return (uint)Interlocked.Increment(ref lastRequest); }

        // IMbnInterface
        public string InterfaceID { get { return MbnStandIn.InterfaceId; } }

        public MBN_INTERFACE_CAPS GetInterfaceCapability()
        {
            return new MBN_INTERFACE_CAPS { cellularClass = 1, dataClass = 1 | 2 | 4 | 8, smsCaps = (uint)(MBN_SMS_CAPS.MBN_SMS_CAPS_PDU_RECEIVE | MBN_SMS_CAPS.MBN_SMS_CAPS_PDU_SEND), deviceID = "356938035643809", manufacturer = "Stand-in", model = "MBN modem", firmwareInfo = "1.0" };
        }

        public IMbnSubscriberInformation GetSubscriberInformation() { return this; }

        public MBN_READY_STATE GetReadyState()
        {
            lock (sync) return pinInfo.pinState == MBN_PIN_STATE.MBN_PIN_STATE_NONE ? MBN_READY_STATE.MBN_READY_STATE_INITIALIZED
                : pinInfo.pinState == MBN_PIN_STATE.MBN_PIN_STATE_ENTER ? MBN_READY_STATE.MBN_READY_STATE_DEVICE_LOCKED : MBN_READY_STATE.MBN_READY_STATE_DEVICE_BLOCKED;
        }

        /// <summary>
        /// Always false in this stub.
        /// </summary>
        public bool InEmergencyMode() { return false; }

        public MBN_PROVIDER GetHomeProvider() { return providers[0]; }

        public Array GetVisibleProviders(out uint age)
        {
            // age is always 0 here, whereas the Windows API reports how old the cached provider
            // list is.
            age = 0;
            lock (sync)
            {
                MBN_PROVIDER[] result = (MBN_PROVIDER[])providers.Clone();
                result[registered].providerState |= 16;
                return result;
            }
        }

        public void ScanNetwork(out uint requestID)
        {
            uint id = requestID = NextRequest();
            Sinks.Raise<IMbnInterfaceEvents>(s => s.OnScanNetworkComplete(this, id, 0));
        }

        public IMbnConnection GetConnection() { return this; }

        // IMbnSubscriberInformation
        public string SubscriberID { get { return "208010123456789"; } }

        public string SimIccID { get { return "8900100000000000001"; } }

        // IMbnConnection
        public string ConnectionID { get { return "mbn0"; } }

        /// <summary>
        /// connectionMode is ignored here, and strProfile is always searched as profile XML. In the
        /// Windows API, MBN_CONNECTION_MODE_PROFILE means strProfile names a stored profile
        /// instead.
        /// </summary>
        public void Connect(MBN_CONNECTION_MODE connectionMode, string strProfile, out uint requestID)
        {
            uint id = requestID = NextRequest();
            lock (sync)
            {
                if (activation == MBN_ACTIVATION_STATE.MBN_ACTIVATION_STATE_ACTIVATED)
                {
                    Sinks.Raise<IMbnConnectionEvents>(s => s.OnConnectComplete(this, id, 0));
                    return;
                }
                activation = MBN_ACTIVATION_STATE.MBN_ACTIVATION_STATE_ACTIVATING;
                // The profile must name the SIM's subscriber and an access string.
                bool accepted = strProfile != null && strProfile.Contains(SubscriberID) && strProfile.Contains("<AccessString>");
                Sinks.Raise<IMbnConnectionEvents>(s =>
                {
                    lock (sync) activation = accepted ? MBN_ACTIVATION_STATE.MBN_ACTIVATION_STATE_ACTIVATED : MBN_ACTIVATION_STATE.MBN_ACTIVATION_STATE_DEACTIVATED;
                    s.OnConnectComplete(this, id, accepted ? 0 : Failure);
                });
            }
        }

        public void Disconnect(out uint requestID)
        {
            uint id = requestID = NextRequest();
            lock (sync) activation = MBN_ACTIVATION_STATE.MBN_ACTIVATION_STATE_DEACTIVATED;
            Sinks.Raise<IMbnConnectionEvents>(s => s.OnDisconnectComplete(this, id, 0));
        }

        public void GetConnectionState(out MBN_ACTIVATION_STATE connectionState, out string profileName)
        {
            lock (sync) connectionState = activation;
            // The profile name is always empty here, whereas the Windows API returns the name of
            // the profile in use.
            profileName = string.Empty;
        }

        /// <summary>
        /// Always 0 in this stub, whatever the last connect attempt returned.
        /// </summary>
        public uint GetActivationNetworkError() { return 0; }

        // IMbnRadio
        public MBN_RADIO SoftwareRadioState { get { return softwareRadio; } }

        /// <summary>
        /// Always on in this stub, so a hardware radio switch is never reported as off.
        /// </summary>
        public MBN_RADIO HardwareRadioState { get { return MBN_RADIO.MBN_RADIO_ON; } }

        public void SetSoftwareRadioState(MBN_RADIO radioState, out uint requestID)
        {
            uint id = requestID = NextRequest();
            // Only the stored value changes here, and registration, ready state and an active
            // connection are left as they are. On a real modem, turning the radio off ends the
            // connection and registration.
            softwareRadio = radioState;
            Sinks.Raise<IMbnRadioEvents>(s => s.OnSetSoftwareRadioStateComplete(this, id, 0));
        }

        // IMbnPinManager and IMbnPin (PIN1 only)
        public IMbnPin GetPin(MBN_PIN_TYPE pinType) { return this; }

        public void GetPinState(out uint requestID)
        {
            uint id = requestID = NextRequest();
            MBN_PIN_INFO info;
            lock (sync) info = pinInfo;
            Sinks.Raise<IMbnPinManagerEvents>(s => s.OnGetPinStateComplete(this, info, id, 0));
        }

        public MBN_PIN_MODE PinMode { get { return pinMode; } }

        public void Enter(string value, out uint requestID)
        {
            PinRequest(out requestID, (s, id, info, status) => s.OnEnterComplete(this, ref info, id, status), delegate
            {
                if (pinInfo.pinState != MBN_PIN_STATE.MBN_PIN_STATE_ENTER) return Failure;
                return CheckPin(value);
            });
        }

        public void Change(string value, string newPin, out uint requestID)
        {
            PinRequest(out requestID, (s, id, info, status) => s.OnChangeComplete(this, ref info, id, status), delegate
            {
                int status = CheckPin(value);
                if (status == 0) pin = newPin;
                return status;
            });
        }

        public void Enable(string value, out uint requestID)
        {
            PinRequest(out requestID, (s, id, info, status) => s.OnEnableComplete(this, ref info, id, status), delegate
            {
                int status = CheckPin(value);
                if (status == 0) pinMode = MBN_PIN_MODE.MBN_PIN_MODE_ENABLED;
                return status;
            });
        }

        public void Disable(string value, out uint requestID)
        {
            PinRequest(out requestID, (s, id, info, status) => s.OnDisableComplete(this, ref info, id, status), delegate
            {
                int status = CheckPin(value);
                if (status == 0) pinMode = MBN_PIN_MODE.MBN_PIN_MODE_DISABLED;
                return status;
            });
        }

        public void Unblock(string puk, string newPin, out uint requestID)
        {
            PinRequest(out requestID, (s, id, info, status) => s.OnUnblockComplete(this, ref info, id, status), delegate
            {
                if (puk != MbnStandIn.Puk) return Failure;
                pin = newPin;
                pinInfo.pinState = MBN_PIN_STATE.MBN_PIN_STATE_NONE;
                pinInfo.attemptsRemaining = 3;
                return 0;
            });
        }

        private delegate void PinCompletion(IMbnPinEvents sink, uint id, MBN_PIN_INFO info, int status);

        private void PinRequest(out uint requestID, PinCompletion completion, Func<int> change)
        {
            uint id = requestID = NextRequest();
            int status;
            MBN_PIN_INFO info;
            lock (sync)
            {
                status = change();
                info = pinInfo;
            }
            Sinks.Raise<IMbnPinEvents>(s => completion(s, id, info, status));
        }

        /// <summary>A wrong PIN costs one attempt; the last one blocks the SIM until its PUK.</summary>
        private int CheckPin(string value)
        {
            if (pinInfo.pinState == MBN_PIN_STATE.MBN_PIN_STATE_UNBLOCK) return Failure;
            if (value == pin)
            {
                pinInfo.pinState = MBN_PIN_STATE.MBN_PIN_STATE_NONE;
                pinInfo.attemptsRemaining = 3;
                return 0;
            }
            pinInfo.attemptsRemaining--;
            if (pinInfo.attemptsRemaining == 0) pinInfo.pinState = MBN_PIN_STATE.MBN_PIN_STATE_UNBLOCK;
            return Failure;
        }

        // IMbnRegistration
        public MBN_REGISTER_STATE GetRegisterState()
        {
            return registered == 0 ? MBN_REGISTER_STATE.MBN_REGISTER_STATE_HOME : MBN_REGISTER_STATE.MBN_REGISTER_STATE_ROAMING;
        }

        public MBN_REGISTER_MODE GetRegisterMode() { return registerMode; }

        public string GetProviderID() { lock (sync) return providers[registered].providerID; }

        public string GetProviderName() { lock (sync) return providers[registered].providerName; }

        public uint GetAvailableDataClasses() { return 1 | 2 | 4 | 8; }

        public uint GetCurrentDataClass() { lock (sync) return providers[registered].dataClass; }

        public void SetRegisterMode(MBN_REGISTER_MODE mode, string providerID, uint dataClass, out uint requestID)
        {
            uint id = requestID = NextRequest();
            int status = 0;
            lock (sync)
            {
                int index = mode == MBN_REGISTER_MODE.MBN_REGISTER_MODE_AUTOMATIC ? 0
                    : string.IsNullOrEmpty(providerID) ? registered : Array.FindIndex(providers, p => p.providerID == providerID);
                if (index < 0 || (providers[index].providerState & 2) != 0)
                {
                    status = ProviderNotVisible;
                }
                else
                {
                    registerMode = mode;
                    registered = index;
                }
            }
            Sinks.Raise<IMbnRegistrationEvents>(s =>
            {
                s.OnSetRegisterModeComplete(this, id, status);
                if (status == 0) s.OnRegisterStateChange(this);
            });
        }

        // IMbnSignal: 0 to 31, as AT+CSQ
        public uint GetSignalStrength() { return 18; }

        // IMbnConnectionContext
        public Array GetProvisionedContexts() { lock (sync) return new MBN_CONTEXT[] { context }; }

        /// <summary>
        /// providerID is ignored, and the single stored context is replaced. The Windows API keeps
        /// provisioned contexts per provider.
        /// </summary>
        public void SetProvisionedContext(MBN_CONTEXT provisionedContexts, string providerID, out uint requestID)
        {
            uint id = requestID = NextRequest();
            lock (sync) context = provisionedContexts;
            Sinks.Raise<IMbnConnectionContextEvents>(s => s.OnSetProvisionedContextComplete(this, id, 0));
        }

        // IMbnSms and its configuration
        public IMbnSmsConfiguration GetSmsConfiguration() { return this; }

        public string ServiceCenterAddress { get { return serviceCenter; } set { serviceCenter = value; } }

        public uint MaxMessageIndex { get { return 20; } }

        public MBN_SMS_FORMAT SmsFormat { get { return smsFormat; } set { smsFormat = value; } }

        public void SetSmsConfiguration(IMbnSmsConfiguration smsConfiguration, out uint requestID)
        {
            uint id = requestID = NextRequest();
            serviceCenter = smsConfiguration.ServiceCenterAddress;
            smsFormat = smsConfiguration.SmsFormat;
            Sinks.Raise<IMbnSmsEvents>(s => s.OnSetSmsConfigurationComplete(this, id, 0));
        }

        /// <summary>A sent message is kept in the store, as a modem that saves sent messages does.</summary>
        public void SmsSendPdu(string pduData, byte size, out uint requestID)
        {
            uint id = requestID = NextRequest();
            int status = 0;
            lock (sync)
            {
                uint index = 1;
                while (messages.ContainsKey(index)) index++;
                // The TPDU length excludes the service-centre prefix, whose length is the first octet.
                bool wellFormed = pduData != null && pduData.Length >= 2
                    && pduData.Length == 2 * (size + 1 + Convert.ToInt32(pduData.Substring(0, 2), 16));
                if (!wellFormed || index > MaxMessageIndex) status = Failure;
                else messages[index] = new Message(index, MBN_MSG_STATUS.MBN_MSG_STATUS_SENT, pduData);
            }
            Sinks.Raise<IMbnSmsEvents>(s => s.OnSmsSendComplete(this, id, status));
        }

        public void SmsRead(ref MBN_SMS_FILTER smsFilter, MBN_SMS_FORMAT format, out uint requestID)
        {
            uint id = requestID = NextRequest();
            List<Message> found = Find(smsFilter);
            lock (sync)
            {
                foreach (Message message in found)
                {
                    if (message.Status == MBN_MSG_STATUS.MBN_MSG_STATUS_NEW) messages[message.Index] = new Message(message.Index, MBN_MSG_STATUS.MBN_MSG_STATUS_OLD, message.PduData);
                }
            }
            // All matches arrive in one callback with moreMsgs false. The Windows API may split a
            // read over several callbacks, setting moreMsgs on all but the last.
            Sinks.Raise<IMbnSmsEvents>(s => s.OnSmsReadComplete(this, format, found.ToArray(), false, id, 0));
        }

        public void SmsDelete(ref MBN_SMS_FILTER smsFilter, out uint requestID)
        {
            uint id = requestID = NextRequest();
            List<Message> found = Find(smsFilter);
            lock (sync)
            {
                foreach (Message message in found) messages.Remove(message.Index);
            }
            int status = found.Count == 0 && smsFilter.flag == MBN_SMS_FLAG.MBN_SMS_FLAG_INDEX ? InvalidArgument : 0;
            Sinks.Raise<IMbnSmsEvents>(s => s.OnSmsDeleteComplete(this, id, status));
        }

        public void GetSmsStatus(out MBN_SMS_STATUS_INFO smsStatusInfo)
        {
            smsStatusInfo = new MBN_SMS_STATUS_INFO();
            lock (sync)
            {
                foreach (Message message in messages.Values)
                {
                    if (message.Status == MBN_MSG_STATUS.MBN_MSG_STATUS_NEW)
                    {
                        smsStatusInfo.flag = (uint)MBN_SMS_STATUS_FLAG.MBN_SMS_FLAG_NEW_MESSAGE;
                        smsStatusInfo.messageIndex = message.Index;
                    }
                }
            }
        }

        private List<Message> Find(MBN_SMS_FILTER filter)
        {
            List<Message> found = new List<Message>();
            lock (sync)
            {
                foreach (Message message in messages.Values)
                {
                    bool match = filter.flag == MBN_SMS_FLAG.MBN_SMS_FLAG_ALL
                        || (filter.flag == MBN_SMS_FLAG.MBN_SMS_FLAG_INDEX && message.Index == filter.messageIndex)
                        || (filter.flag == MBN_SMS_FLAG.MBN_SMS_FLAG_NEW && message.Status == MBN_MSG_STATUS.MBN_MSG_STATUS_NEW)
                        || (filter.flag == MBN_SMS_FLAG.MBN_SMS_FLAG_OLD && message.Status == MBN_MSG_STATUS.MBN_MSG_STATUS_OLD)
                        || (filter.flag == MBN_SMS_FLAG.MBN_SMS_FLAG_SENT && message.Status == MBN_MSG_STATUS.MBN_MSG_STATUS_SENT);
                    if (match) found.Add(message);
                }
            }
            return found;
        }

        private sealed class Message : IMbnSmsReadMsgPdu
        {
            public Message(uint index, MBN_MSG_STATUS status, string pduData)
            {
                Index = index;
                Status = status;
                PduData = pduData;
            }

            public uint Index { get; private set; }

            public MBN_MSG_STATUS Status { get; private set; }

            public string PduData { get; private set; }
        }
    }
}
