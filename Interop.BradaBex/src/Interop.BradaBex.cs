/*
 * Declares the managed view of a COM server and its event callback, so .NET code can drive the
 * server and receive its notifications. A caller creates NDISServerClass, which carries no managed
 * code: each extern member is dispatched by the runtime into the COM object behind INDISServer. A
 * client passes an ICallBack implementation to Advise, keeps the returned cookie, and later hands
 * that cookie to Unadvise. Incoming Fire_Result calls can go through ICallBack_SinkHelper, which
 * forwards them to a delegate of the matching signature. _NDIS_Entry_Parma is the fixed-layout
 * block that Connect passes by reference.
 */
#pragma warning disable 1591

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace BradaBex
{

    /// <summary>
    /// Because the interface is IUnknown-based, the runtime calls its method by vtable position
    /// rather than by name, so the signature and order must match the native interface exactly.
    /// </summary>
    [ComImport()]
    [Guid("E8DDDBE2-6D6C-497F-AA4A-E6CDC3A81B15")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICallBack
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Fire_Result([In()] int EventType, [In()] uint nDataLen, [In()] ref byte Event_information);
    }

    [ComImport()]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("BradaBex.ICallBack\0\0")]
    [Guid("04C21FD5-8E46-4FED-B28A-98C39071CC93")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public partial class NDISServerClass : INDISServer, NDISServer, ICallBack_Event
    {
        /// <summary>
        /// Advise registers a caller-supplied ICallBack with the server and returns an int cookie
        /// through pdwCookie; that cookie is the only handle Unadvise accepts for removing the same
        /// registration.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern virtual void Advise([In()] [MarshalAs(UnmanagedType.Interface)] ICallBack pCallBack, out int pdwCookie);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern virtual void Unadvise([In()] int dwCookie);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern virtual void Open_device([In()] [MarshalAs(UnmanagedType.BStr)] string deviceName);

        /// <summary>
        /// con_param is passed by reference, so the native side reads the struct in place using the
        /// sequential layout declared below, while the three strings are marshaled as BSTRs.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern virtual void PELLALIN_Connect([In()] ushort checkedParam, [In()] ref _NDIS_Entry_Parma con_param, [In()] [MarshalAs(UnmanagedType.BStr)] string m_apnname, [In()] [MarshalAs(UnmanagedType.BStr)] string m_username, [In()] [MarshalAs(UnmanagedType.BStr)] string m_password);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern virtual void PELLALIN_Disconnect();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern virtual void PELLALIN_Abortconnect();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern virtual void PELLALIN_CreatNewProfile();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern virtual void PELLALIN_EditProfile([In()] int idx, [In()] int type);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern virtual void PELLALIN_DelProfile([In()] int idx, [In()] int type);

        /// <summary>
        /// Nothing on the managed side enforces calling Initialize before other members or
        /// Uninitialize at the end; any such order is decided by the COM server.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern virtual void InitializePELLALINModule();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern virtual void UninitializePELLALINModule();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern virtual void PELLALIN_GetConnectState(out int state);

        /// <summary>
        /// The result comes back through the out parameter, because the method itself returns void
        /// like the other members.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern virtual void test([In()] int param1, [In()] int param2, out int real);

        /// <summary>
        /// The string comes back as a BSTR return value, and a separate int comes back through len.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public extern virtual string GetVersion(out int len);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern virtual void PELLALIN_GetIpAdd([MarshalAs(UnmanagedType.BStr)] out string IpAddress);

        /// <summary>
        /// Both counts come back as doubles through out parameters rather than as integer types.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern virtual void PELLALIN_GetRxTxCount(out double pTxCount, out double pRxCount);

        /// <summary>
        /// This event is wired through the source interface named in ComSourceInterfaces on the
        /// class, separately from the explicit Advise and Unadvise pair.
        /// </summary>
        public virtual extern event ICallBack_Fire_ResultEventHandler Fire_Result;
    }

    /// <summary>
    /// For an IUnknown-based ComImport interface, declaration order defines the vtable slots, so
    /// reordering, inserting or removing members here shifts every later call to the wrong native
    /// method.
    /// </summary>
    [ComImport()]
    [Guid("55D20C45-41A8-4E9B-8303-6F06FE1131DB")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface INDISServer
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Advise([In, MarshalAs(UnmanagedType.Interface)] ICallBack pCallBack, out int pdwCookie);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Unadvise([In] int dwCookie);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Open_device([In, MarshalAs(UnmanagedType.BStr)] string deviceName);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void PELLALIN_Connect([In] ushort checkedParam, [In] ref _NDIS_Entry_Parma con_param, [In, MarshalAs(UnmanagedType.BStr)] string m_apnname, [In, MarshalAs(UnmanagedType.BStr)] string m_username, [In, MarshalAs(UnmanagedType.BStr)] string m_password);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void PELLALIN_Disconnect();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void PELLALIN_Abortconnect();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void PELLALIN_CreatNewProfile();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void PELLALIN_EditProfile([In] int idx, [In] int type);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void PELLALIN_DelProfile([In] int idx, [In] int type);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void InitializePELLALINModule();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void UninitializePELLALINModule();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void PELLALIN_GetConnectState(out int state);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void test([In] int param1, [In] int param2, out int real);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetVersion(out int len);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void PELLALIN_GetIpAdd([MarshalAs(UnmanagedType.BStr)] out string IpAddress);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void PELLALIN_GetRxTxCount(out double pTxCount, out double pRxCount);
    }

    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class ICallBack_SinkHelper : ICallBack
    {
        // Fields
        public ICallBack_Fire_ResultEventHandler m_Fire_ResultDelegate;
        /// <summary>
        /// Starts at 0 from the constructor and has the same int type that Advise returns and
        /// Unadvise takes.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// The constructor is internal, so only code in this assembly can create a sink.
        /// </summary>
        internal ICallBack_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_Fire_ResultDelegate = null;
        }

        // Methods
        public void Fire_Result(int a, uint b, ref byte c)
        {
            // When no delegate is attached the call returns silently, which drops the event.
            // Otherwise the byte is passed on by reference, so the handler sees the same location
            // the server passed.
            if (this.m_Fire_ResultDelegate != null) this.m_Fire_ResultDelegate(a, b, ref  c);
        }
    }

    /// <summary>
    /// The delegate is hidden from COM and mirrors ICallBack.Fire_Result parameter for parameter,
    /// which lets the sink forward arguments unchanged.
    /// </summary>
    [ComVisible(false)]
    public delegate void ICallBack_Fire_ResultEventHandler([In] int EventType, [In] uint nDataLen, [In] ref byte Event_information);

    /// <summary>
    /// With Pack = 4 and these field types, the native layout is: m_techpref at offset 0, ProfileId
    /// at 4, the five 16-byte arrays at 8, 24, 40, 56 and 72, and AuthPref at 88, for 92 bytes in
    /// total.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _NDIS_Entry_Parma
    {
        public int m_techpref;

        public int ProfileId;

        /// <summary>
        /// ByValArray embeds 16 bytes inline in the struct rather than a pointer, so each array
        /// field should be allocated with 16 elements to match the fixed native size.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 0x10, ArraySubType = (UnmanagedType)0x50)]
        public byte[] PrimaryDnsPref;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 0x10, ArraySubType = (UnmanagedType)0x50)]
        public byte[] SecondaryDnsPref;
        
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 0x10, ArraySubType = (UnmanagedType)0x50)]
        public byte[] PrimaryNbnsPref;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 0x10, ArraySubType = (UnmanagedType)0x50)]
        public byte[] SecondaryNbnsPref;
        
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 0x10, ArraySubType = (UnmanagedType)0x50)]
        public byte[] Ipv4AddrPref;

        /// <summary>
        /// This field follows the last 16-byte array directly, because offset 88 already lies on a
        /// 4-byte boundary.
        /// </summary>
        public uint AuthPref;
    }

}
#pragma warning restore 1591
