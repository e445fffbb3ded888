using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace BradaBex
{
    /// <summary>
    /// Coclass interface of NDISServerClass: its default interface INDISServer (same IID, the same
    /// slots in the same order) under the names its callers use, and its event source ICallBack.
    /// Advise, Open_device, PELLALIN_GetConnectState, PELLALIN_Connect, PELLALIN_Disconnect and
    /// PELLALIN_Abortconnect are RegisterCallback, SetModuleName, GetConState, Connect, Disconnect
    /// and AbortConnect here (an [out, retval] parameter is the return value).
    /// </summary>
    [ComImport()]
    [Guid("55D20C45-41A8-4E9B-8303-6F06FE1131DB")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [CoClass(typeof(NDISServerClass))]
    public interface NDISServer : ICallBack_Event
    {
        int RegisterCallback([In, MarshalAs(UnmanagedType.Interface)] ICallBack pCallBack);

        void Unadvise([In] int dwCookie);

        void SetModuleName([In, MarshalAs(UnmanagedType.BStr)] string deviceName);

        void Connect([In] ushort checkedParam, [In] ref _NDIS_Entry_Parma con_param, [In, MarshalAs(UnmanagedType.BStr)] string m_apnname, [In, MarshalAs(UnmanagedType.BStr)] string m_username, [In, MarshalAs(UnmanagedType.BStr)] string m_password);

        void Disconnect();

        void AbortConnect();

        void PELLALIN_CreatNewProfile();

        void PELLALIN_EditProfile([In] int idx, [In] int type);

        void PELLALIN_DelProfile([In] int idx, [In] int type);

        void InitializePELLALINModule();

        void UninitializePELLALINModule();

        int GetConState();

        void test([In] int param1, [In] int param2, out int real);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetVersion(out int len);

        void PELLALIN_GetIpAdd([MarshalAs(UnmanagedType.BStr)] out string IpAddress);

        void PELLALIN_GetRxTxCount(out double pTxCount, out double pRxCount);
    }

    public partial class NDISServerClass
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public extern virtual int RegisterCallback([In, MarshalAs(UnmanagedType.Interface)] ICallBack pCallBack);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public extern virtual void SetModuleName([In, MarshalAs(UnmanagedType.BStr)] string deviceName);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public extern virtual void Connect([In] ushort checkedParam, [In] ref _NDIS_Entry_Parma con_param, [In, MarshalAs(UnmanagedType.BStr)] string m_apnname, [In, MarshalAs(UnmanagedType.BStr)] string m_username, [In, MarshalAs(UnmanagedType.BStr)] string m_password);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public extern virtual void Disconnect();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public extern virtual void AbortConnect();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public extern virtual int GetConState();
    }

    /// <summary>
    /// Managed event view of the ICallBack connection point, served by ICallBack_EventProvider.
    /// </summary>
    [ComVisible(false)]
    [ComEventInterface(typeof(ICallBack), typeof(ICallBack_EventProvider))]
    public interface ICallBack_Event
    {
        event ICallBack_Fire_ResultEventHandler Fire_Result;
    }

    internal sealed partial class ICallBack_EventProvider
    {
        event ICallBack_Fire_ResultEventHandler ICallBack_Event.Fire_Result
        {
            add { add_Fire_Result(value); }
            remove { remove_Fire_Result(value); }
        }

        ~ICallBack_EventProvider()
        {
            Cleanup();
        }

        /// <summary>
        /// Unadvises every sink still attached and releases the connection point.
        /// </summary>
        private void Cleanup()
        {
            lock (this) {
                try {
                    if (m_ConnectionPoint != null) {
                        foreach (ICallBack_SinkHelper helper in m_aEventSinkHelpers)
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                        Marshal.ReleaseComObject(m_ConnectionPoint);
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                    }
                }
                catch (System.Exception) {
                    // A finalizer must not throw; the COM server may already be gone.
                }
            }
        }
    }
}
