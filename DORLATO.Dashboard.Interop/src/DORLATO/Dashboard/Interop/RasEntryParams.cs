/*
 * Managed image of a phone-book entry passed to the RAS API by marshalling. Sequential layout with
 * Pack 4 and Unicode strings puts each field at the offset Windows reads, so fields must keep
 * their order, types and sizes. Each ByValTStr field is a fixed inline character array whose
 * SizeConst counts the terminating null. The dw-prefixed properties give the same fields under
 * their Windows names and share storage with them.
 */
using System;
using System.Runtime.InteropServices;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// RASENTRY of Windows XP and later (WINVER 0x501, 5616 bytes): one phone-book entry. Size
    /// must hold the marshalled size, which tells Windows the structure version. The properties
    /// at the end give the Windows member names of the fields that the entry defaults set.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
    internal struct RasEntryParams
    {
        /// <summary>
        /// Must equal Marshal.SizeOf(typeof(RasEntryParams)); a size that matches no structure
        /// version Windows knows makes it reject the entry.
        /// </summary>
        public int Size;
        public RasEntryOptions Options;
        public int CountryId;
        public int CountryCode;
        /// <summary>
        /// SizeConst 11 leaves room for 10 characters plus the null; a longer area code is cut to
        /// 10 when marshalled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string AreaCode;
        /// <summary>
        /// 129 characters: a phone number keeps at most 128 after marshalling.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
        public string PhoneNumber;
        public int AlternateOffset;
        /// <summary>
        /// The five addresses are RasIpAddr values laid inline one after another, in the order
        /// Windows expects.
        /// </summary>
        public RasIpAddr IpAddress;
        public RasIpAddr DnsAddress;
        public RasIpAddr DnsAddressAlt;
        public RasIpAddr WinsAddress;
        public RasIpAddr WinsAddressAlt;
        public int FrameSize;
        public RasIpMode NetProtocols;
        public RasMediaFlag FramingProtocol;
        /// <summary>
        /// Script, AutodialDll, AutodialFunc and CustomDialDll each hold 260 characters, so a path
        /// of up to 259 characters fits.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string Script;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string AutodialDll;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string AutodialFunc;
        /// <summary>
        /// 17 characters: the device type keeps at most 16.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
        public string DeviceType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
        public string DeviceName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
        public string X25PadType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 201)]
        public string X25Address;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 201)]
        public string X25Facilities;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 201)]
        public string X25UserData;
        public int Channels;
        /// <summary>
        /// Reserved1 and Reserved2 are never given meaning here; they keep the fields after them at
        /// their offsets.
        /// </summary>
        public int Reserved1;
        public int Reserved2;
        public int SubEntries;
        public int DialMode;
        public int DialExtraPercent;
        public int DialExtraSampleSeconds;
        public int HangUpExtraPercent;
        public int HangUpExtraSampleSeconds;
        /// <summary>
        /// -1 (RASIDS_Disabled) never hangs up an idle connection; 0 uses the user's default.
        /// </summary>
        public int IdleDisconnectSeconds;
        public RasEntryType EntryType;
        public RasSecurityMode EncryptionType;
        public int CustomAuthKey;
        public Guid Id;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string CustomDialDll;
        public int VpnStrategy;
        /// <summary>
        /// Typed as RasDialFlags; dwfOptions2 reads and writes this same field.
        /// </summary>
        public RasDialFlags Options2;
        public int Options3;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string DnsSuffix;
        public int TcpWindowSize;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string PrerequisitePbk;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
        public string PrerequisiteEntry;
        /// <summary>
        /// RedialCount and RedialPause end the structure; a field added after them changes the
        /// marshalled size and thus the version Windows reads from Size.
        /// </summary>
        public int RedialCount;
        public int RedialPause;

        /// <summary>
        /// Each alias property reads and writes its field directly, so setting dwSize changes Size
        /// and either name can be used.
        /// </summary>
        public int dwSize
        {
            get { return this.Size; }
            set { this.Size = value; }
        }

        public string szDeviceType
        {
            get { return this.DeviceType; }
            set { this.DeviceType = value; }
        }

        public RasEntryType dwType
        {
            get { return this.EntryType; }
            set { this.EntryType = value; }
        }

        public RasSecurityMode dwEncryptionType
        {
            get { return this.EncryptionType; }
            set { this.EncryptionType = value; }
        }

        public RasIpMode dwfNetProtocols
        {
            get { return this.NetProtocols; }
            set { this.NetProtocols = value; }
        }

        public int dwIdleDisconnectSeconds
        {
            get { return this.IdleDisconnectSeconds; }
            set { this.IdleDisconnectSeconds = value; }
        }

        public RasMediaFlag dwFramingProtocol
        {
            get { return this.FramingProtocol; }
            set { this.FramingProtocol = value; }
        }

        public RasEntryOptions dwfOptions
        {
            get { return this.Options; }
            set { this.Options = value; }
        }

        public RasDialFlags dwfOptions2
        {
            get { return this.Options2; }
            set { this.Options2 = value; }
        }
    }
}
