using System;

namespace DORLATO.DashBoard.Core.BusinessEntities
{
    /// <summary>
    /// The Runing, Paused and Done values follow the connection values, so their numbers depend on
    /// this order; values may be stored or compared as integers.
    /// </summary>
    public enum ConnectionState
    {
        Disconnected,
        Connected,
        Connecting,
        Authenticating,
        Notification,
        GettingInformation,
        Authenticated,
        Disconnecting,
        Error,
        Unknown,
		Runing,
        Paused,
        Done,
        // A hotspot connection whose login was tried and did not succeed, or was logged off.
        NotAuthenticated,
        // A device interface not selected or not found yet, one whose radio is off, and a data
        // session that the device holds but does not carry.
        NotInitialized,
        Unavailable,
        Suspended,
    }

    /// <summary>
    /// Interface error and discard counter kinds, listed in the order they are reported.
    /// </summary>
    public enum ConnectionErrorType
    {
        InError,
        OutError,
        InDiscard,
        OutDiscard,
        CrcError,
        TimeoutError,
        AlignmentError,
        HardwareOverrunError,
        FramingError,
        BufferOverrunError,
        UnknownProtocol,

        // The names that Interop's connection statistics use: the incoming errors, discards and
        // unknown-protocol packets, the outgoing errors and discards, the CRC errors of RAS.
        Errors = InError,
        Discards = InDiscard,
        Unknown = UnknownProtocol,
        Interrupted = OutError,
        OutOfRange = OutDiscard,
        CrcErr = CrcError,
    }

    /// <summary>
    /// Numbers come from declaration order; inserting a value shifts every later state.
    /// </summary>
    public enum RegistrationState
    {
        NotRegistred,
        Registred,
        Searching,
        RegistrationDenied,
        Unknown,
        Roaming,
        Initializing,
        Locked,

        // The names the generic AT networks helper uses for the registration codes 1 and 0.
        HomeCircuitSwitched = Registred,
        UnknownOrNotSearching = NotRegistred
    }

    public enum NetworkSelectionStatus
    {
        Unknown,
        Available,
        Current,
        Forbidden,
    }

    /// <summary>
    /// Non-negative values are radio technologies in increasing speed order; the negative values
    /// are selection modes and must not be compared by speed.
    /// </summary>
    public enum AccessTechnology
    {
        Automatic = -2,
        Unknown = -1,
        Gprs = 0,
        Edge = 1,
        ThreeG = 2,
		ThreeGPlus = 3,
    }

    /// <summary>
    /// Network preference for the modem: prefer or restrict to 3G or GPRS.
    /// </summary>
    public enum AccessTechnologyChoice
    {
        ThreeGFavorite,
        ThreeGOnly,
        GprsFavorite,
        GprsOnly
    }

    /// <summary>
    /// Which code the SIM is waiting for; Ready means none.
    /// </summary>
    public enum SimLockState
    {
        Ready,
        Pin,
        Puk,
        Pin2,
        Puk2,
        Other
    }

    /// <summary>
    /// EapSim is pinned to 4, leaving 3 and below to the earlier modes.
    /// </summary>
    public enum AuthenticationMode
    {
        None,
        Unknown,
        AlreadyConnected,
        Basic,
        EapSim = 4,
    }

    /// <summary>
    /// Operations on a SIM code; Unlock answers the code currently requested.
    /// </summary>
    public enum PinAction
    {
        Unlock,
        Modify,
        Activate,
        Deactivate
    }

    public enum ParrotState
    {
        Initializing,
        Sending,
        WaitingResponse,
        NoAction,
        ForbiddenAbroad,
        ForbiddenUnknownOperator
    }

    /// <summary>
    /// Type-of-number field shifted into bits 4 to 6; Range (112) equals Reserverd and is the mask,
    /// so numberType &amp; Range gives one of these values.
    /// </summary>
    public enum SmsNumberType
    {
        Unknown = 0,
        International = 16,
        National = 32,
        SubscriberNumber = 64,
        NetworkSpecific = 48,
        AlphaNumeric = 80,
        Short = 96,
        Reserverd = 112,
        Range = 112
    }

    /// <summary>
    /// Unread and Read are fixed at 0 and 1; Sent and Draft follow as 3 and 4.
    /// </summary>
    public enum SmsState
    {
        Unread = 0,
        Read = 1,
        Unsent = 2,
        Sent,
        Draft,
    }

    public enum SmsSentResult
    {
        Sent,
        NotSent,
        NotAllowed,
    }

    /// <summary>
    /// Alphabet bits of the data coding scheme; Range (0x0C) is the mask, so for example 0x08 &amp;
    /// Range gives Ucs2.
    /// </summary>
    public enum SmsEncoding
    {
        Default = 0,
        EightBit = 0x04,
        Ucs2 = 0x08,
        Reserved = 0x0C,
        Range = 0x0C,
    }

    /// <summary>
    /// High two bits of the coding scheme; Range (0xC0) masks them.
    /// </summary>
    public enum SmsCodingScheme
    {
        Default = 0x00,
        Waiting = 0xC0,
        Unknown = 0x40,
        Range = 0xC0,
    }

    /// <summary>
    /// Message type held in the two low header bits; Range doubles as the largest value.
    /// </summary>
    public enum SmsType: byte
    {
        Deliver = 0x00,
        Submit = 0x01,
        StatusReport = 0x02,
        Range = 0x02,
    }

    /// <summary>
    /// Numbering plan nibble; the values from 0x09 up are plain codes and not bit combinations
    /// despite the Flags attribute, and Range (0x0f) masks the nibble.
    /// </summary>
    [Flags]
    public enum SmsNumberingPlan
    {
        Unknown = 0x00,
        Isdn = 0x01,
        Unspecified = 0x02,
        Telex = 0x04,
        National = 0x08,
        Data = Isdn | Unspecified,
        Private = 0x09,
        Ermes = 0x0a,
        Reserved = 0x0f,
        Range = 0x0f,
    }

    /// <summary>
    /// Integer ids of the built-in message folders; kept as constants so they can act as indexes or
    /// be stored.
    /// </summary>
    public static class DefaultSmsCollections
    {
        public const int Inbox = 0;
        public const int Draft = 1;
        public const int Outbox = 2;
        public const int Sent = 3;
        public const int Deleted = 4;
    }

    /// <summary>
    /// The link currently chosen for traffic, if any. WiFi is another name of Wifi; Data, MBB and
    /// Cellular are other names of Mobile (they share its value, so they compare equal to it).
    /// </summary>
    public enum MainConnectionType
    {
        None,
        Wifi,
        Mobile,
        Lan,
        Generic,
        Unknown,
        Other,
        ONFI,
        WiFi = Wifi,
        Data = Mobile,
        MBB = Mobile,
        Cellular = Mobile,
    }

    /// <summary>
    /// How far an adapter reaches, from no usable address to full internet.
    /// </summary>
    public enum AdapterState
    {
		InvalidIp,
        Local,
        Internet,

        // The name that Interop's routing service uses for an adapter that reaches the internet.
        Connected = Internet
    }

    /// <summary>
    /// Where a Wi-Fi profile comes from: saved by the user (Favorite), the company's (Corporate),
    /// none (Other), or one of the kinds the operator's Wi-Fi configuration lists.
    /// </summary>
    public enum ProfileType
    {
        Favorite,
        Corporate,
        Other,
        Partner,
        Public,
        Generic,
        Dorlato,
        Retail,
        Users,
        WebTrotter,
        NDIS,
        Cie,
    }

    /// <summary>
    /// How the switcher acts on a proposed change between Wi-Fi and 3G.
    /// </summary>
    public enum SwitcherMode
    {
        SemiAutomatic,
        Automatic,
        Manual
    }

    public enum SwitchType
    {
        Nothing,
        ToWifi,
        To3G,
    }

    public enum NetworkType
    {
        Infrastructure,
        AdHoc,

        // The names that the Wi-Fi profile mapper of Interop uses.
        InfrastructureNetwork = Infrastructure,
        AdHocNetwork = AdHoc,
    }

    /// <summary>
    /// Kind of a sub-device of a composite device. Other names share a value: ModemPort,
    /// BetType1, MobileModem, DataModem and Gobi are Modem; InterfacePort, COMPort and BetType3
    /// are InteractivePort; Wifi is NetworkCard.
    /// </summary>
    public enum DeviceType
    {
        Modem,
        InteractivePort,
        UsbHub,
        MassStorage,
        Unknown,
        NetworkCard,
        Vpn,
        ModemPort = Modem,
        BetType1 = Modem,
        MobileModem = Modem,
        DataModem = Modem,
        Gobi = Modem,
        InterfacePort = InteractivePort,
        COMPort = InteractivePort,
        BetType3 = InteractivePort,
        Wifi = NetworkCard,
    }

    public enum InstallState
    {
        Installed,
        NeedsReinstall,
        FailedInstall,
        Installing,
        // A device in error in the device manager: its installation failed.
        Error = FailedInstall,
        // The states of the driver installation window: nothing installed yet, and a finished
        // installation that waits for the device to come back.
        NotInstalled,
        InstallationPending,
        InstallationRunning = Installing,
    }

    public enum UpdateState
    {
        None,
        InProgress,
        VerificationFailed,
        Success,
        Canceled,
    }

    public enum WebRequestTypes
    {
        TextXml,
        FormData,
        DataStream,
    }

    public enum WifiAuthenticationAlgorithm
    {
        Open,
        Shared,
        WPA,
        WPA_PSK,
        WPA2,
        WPA2_PSK,
    }

    /// <summary>
    /// Based on uint, so values cast straight to and from unsigned native fields.
    /// </summary>
    public enum WifiCipherAlgorithm : uint
    {
        None = 0,
        WEP = 1,
        TKIP = 2,
        AES = 3,
    }

    /// <summary>
    /// Device problem codes shown by the device manager; NUM_CM_PROB is one past the last code, not
    /// a problem.
    /// </summary>
    public enum DeviceProblem
    {
        None = 0,
        CM_PROB_NOT_CONFIGURED = 0x01,
        CM_PROB_DEVLOADER_FAILED = 0x02,
        CM_PROB_OUT_OF_MEMORY = 0x03,
        CM_PROB_ENTRY_IS_WRONG_TYPE = 0x04,
        CM_PROB_LACKED_ARBITRATOR = 0x05,
        CM_PROB_BOOT_CONFIG_CONFLICT = 0x06,
        CM_PROB_FAILED_FILTER = 0x07,
        CM_PROB_DEVLOADER_NOT_FOUND = 0x08,
        CM_PROB_INVALID_DATA = 0x09,
        CM_PROB_FAILED_START = 0x0A,
        CM_PROB_LIAR = 0x0B,
        CM_PROB_NORMAL_CONFLICT = 0x0C,
        CM_PROB_NOT_VERIFIED = 0x0D,
        CM_PROB_NEED_RESTART = 0x0E,
        CM_PROB_REENUMERATION = 0x0F,
        CM_PROB_PARTIAL_LOG_CONF = 0x10,
        CM_PROB_UNKNOWN_RESOURCE = 0x11,
        CM_PROB_REINSTALL = 0x12,
        CM_PROB_REGISTRY = 0x13,
        CM_PROB_VXDLDR = 0x14,
        CM_PROB_WILL_BE_REMOVED = 0x15,
        CM_PROB_DISABLED = 0x16,
        CM_PROB_DEVLOADER_NOT_READY = 0x17,
        CM_PROB_DEVICE_NOT_THERE = 0x18,
        CM_PROB_MOVED = 0x19,
        CM_PROB_TOO_EARLY = 0x1A,
        CM_PROB_NO_VALID_LOG_CONF = 0x1B,
        CM_PROB_FAILED_INSTALL = 0x1C,
        CM_PROB_HARDWARE_DISABLED = 0x1D,
        CM_PROB_CANT_SHARE_IRQ = 0x1E,
        CM_PROB_FAILED_ADD = 0x1F,
        CM_PROB_DISABLED_SERVICE = 0x20,
        CM_PROB_TRANSLATION_FAILED = 0x21,
        CM_PROB_NO_SOFTCONFIG = 0x22,
        CM_PROB_BIOS_TABLE = 0x23,
        CM_PROB_IRQ_TRANSLATION_FAILED = 0x24,
        CM_PROB_FAILED_DRIVER_ENTRY = 0x25,
        CM_PROB_DRIVER_FAILED_PRIOR_UNLOAD = 0x26,
        CM_PROB_DRIVER_FAILED_LOAD = 0x27,
        CM_PROB_DRIVER_SERVICE_KEY_INVALID = 0x28,
        CM_PROB_LEGACY_SERVICE_NO_DEVICES = 0x29,
        CM_PROB_DUPLICATE_DEVICE = 0x2A,
        CM_PROB_FAILED_POST_START = 0x2B,
        CM_PROB_HALTED = 0x2C,
        CM_PROB_PHANTOM = 0x2D,
        CM_PROB_SYSTEM_SHUTDOWN = 0x2E,
        CM_PROB_HELD_FOR_EJECT = 0x2F,
        CM_PROB_DRIVER_BLOCKED = 0x30,
        CM_PROB_REGISTRY_TOO_LARGE = 0x31,
        CM_PROB_SETPROPERTIES_FAILED = 0x32,
        NUM_CM_PROB = 0x33,
        // Code 10, the device cannot start: the device manager's "device failed".
        DeviceFailed = CM_PROB_FAILED_START,
    }

    /// <summary>
    /// Device node status bits; the last four names reuse existing bits, so one bit can match two
    /// names.
    /// </summary>
    [Flags]
    public enum DeviceStatus : uint
    {
        Unknown = 0,
        DN_ROOT_ENUMERATED = 0x00000001,
        DN_DRIVER_LOADED = 0x00000002,
        DN_ENUM_LOADED = 0x00000004,
        DN_STARTED = 0x00000008,
        DN_MANUAL = 0x00000010,
        DN_NEED_TO_ENUM = 0x00000020,
        DN_NOT_FIRST_TIME = 0x00000040,
        DN_HARDWARE_ENUM = 0x00000080,
        DN_LIAR = 0x00000100,
        DN_HAS_MARK = 0x00000200,
        DN_HAS_PROBLEM = 0x00000400,
        DN_FILTERED = 0x00000800,
        DN_MOVED = 0x00001000,
        DN_DISABLEABLE = 0x00002000,
        DN_REMOVABLE = 0x00004000,
        DN_PRIVATE_PROBLEM = 0x00008000,
        DN_MF_PARENT = 0x00010000,
        DN_MF_CHILD = 0x00020000,
        DN_WILL_BE_REMOVED = 0x00040000,
        DN_NOT_FIRST_TIMEE = 0x00080000,
        DN_STOP_FREE_RES = 0x00100000,
        DN_REBAL_CANDIDATE = 0x00200000,
        DN_BAD_PARTIAL = 0x00400000,
        DN_NT_ENUMERATOR = 0x00800000,
        DN_NT_DRIVER = 0x01000000,
        DN_NEEDS_LOCKING = 0x02000000,
        DN_ARM_WAKEUP = 0x04000000,
        DN_APM_ENUMERATOR = 0x08000000,
        DN_APM_DRIVER = 0x10000000,
        DN_SILENT_INSTALL = 0x20000000,
        DN_NO_SHOW_IN_DM = 0x40000000,
        DN_BOOT_LOG_PROB = 0x80000000,
        DN_NEED_RESTART = DN_LIAR,
        DN_DRIVER_BLOCKED = DN_NOT_FIRST_TIME,
        DN_LEGACY_DRIVER = DN_MOVED,
        DN_CHILD_WITH_INVALID_ID = DN_HAS_MARK,
    }
}
