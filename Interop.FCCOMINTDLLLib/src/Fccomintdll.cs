/*
 * Declares the managed COM bindings for a VPN component and bridges its outgoing callbacks to .NET
 * events. Calls on IVPN or VPNClass are sent to the COM object by DISPID. When a handler is added
 * to a VPNClass event, the runtime finds _IVPNEvents_EventProvider through the
 * ComEventInterfaceAttribute on _IVPNEvents_Event and builds it around the COM object as its
 * connection point container. The provider looks up the connection point on the first add and
 * advises one new _IVPNEvents_SinkHelper per handler, keeping its cookie. The server then calls
 * the sink's _IVPNEvents methods, and the sink forwards each call to its stored delegate. Removing
 * the last handler, Dispose, or the finalizer unadvises the sinks and releases the connection
 * point.
 */
namespace FCCOMINTDLLLib
{
    
    /// <summary>
    /// Defines an outgoing interface for source code compatibility with different 
    /// releases.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("AFE4D906-E9DA-4431-9000-F58CFD115F76")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _IVPNEvents
    {
        
        /// <summary>
        /// Simple method OnConnect.
        /// </summary>
        /// <param name="bstrTunnelName">bstrTunnelName of type String.</param>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void OnConnect([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] 
                       string bstrTunnelName);

        /// <summary>
        /// Simple method OnDisconnect.
        /// </summary>
        /// <param name="bstrTunnelName">bstrTunnelName of type String.</param>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        void OnDisconnect([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] 
                          string bstrTunnelName);

        /// <summary>
        /// Simple method OnIdle.
        /// </summary>
        /// <param name="bstrTunnelName">bstrTunnelName of type String.</param>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        void OnIdle([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] 
                    string bstrTunnelName);

        /// <summary>
        /// Simple method OnOutOfCompliance.
        /// </summary>
        /// <param name="bAV">bAV of type Boolean.</param>
        /// <param name="bAS">bAS of type Boolean.</param>
        /// <param name="bFW">bFW of type Boolean.</param>
        /// <param name="bWF">bWF of type Boolean.</param>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        void OnOutOfCompliance([System.Runtime.InteropServices.InAttribute()] bool bAV, [System.Runtime.InteropServices.InAttribute()] bool bAS, [System.Runtime.InteropServices.InAttribute()] bool bFW, [System.Runtime.InteropServices.InAttribute()] 
                               bool bWF);

        /// <summary>
        /// Simple method OnXAuthRequest.
        /// </summary>
        /// <param name="bstrTunnelName">bstrTunnelName of type String.</param>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        void OnXAuthRequest([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] 
                            string bstrTunnelName);
    }
    

    /// <summary>
    /// Class VPNClass for COM Import.
    /// </summary>
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("FCCOMINTDLLLib._IVPNEvents\0")]
    [System.Runtime.InteropServices.GuidAttribute("248DA346-4BA5-4997-A534-B469C50326DA")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((System.Runtime.InteropServices.TypeLibTypeFlags)(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)))]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public class VPNClass : IVPN, VPN, _IVPNEvents_Event
    {
        
        /// <summary>
        /// Simple method Connect.
        /// </summary>
        /// <param name="bstrTunnelName">bstrTunnelName of type String.</param>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        public virtual extern void Connect([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] 
                                           string bstrTunnelName);
        
        /// <summary>
        /// Simple method Disconnect.
        /// </summary>
        /// <param name="bstrTunnelName">bstrTunnelName of type String.</param>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        public virtual extern void Disconnect([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] 
                                              string bstrTunnelName);
        
        /// <summary>
        /// Simple method IsConnected.
        /// </summary>
        /// <param name="bstrTunnelName">bstrTunnelName of type String.</param>
        /// <returns>Returns  value of type Boolean.</returns>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        public virtual extern bool IsConnected([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] 
                                               string bstrTunnelName);
        
        /// <summary>
        /// Simple method IsIdle.
        /// </summary>
        /// <param name="bstrTunnelName">bstrTunnelName of type String.</param>
        /// <returns>Returns  value of type Boolean.</returns>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        public virtual extern bool IsIdle([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] 
                                          string bstrTunnelName);
        
        /// <summary>
        /// Simple method GetRemainingKeyLife.
        /// </summary>
        /// <param name="bstrTunnelName">bstrTunnelName of type String.</param>
        /// <param name="pSecs">pSecs of type Int32.</param>
        /// <param name="pKBytes">pKBytes of type Int32.</param>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        public virtual extern void GetRemainingKeyLife([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] 
                                                       string bstrTunnelName, out int pSecs, out int pKBytes);
        
        /// <summary>
        /// Simple method GetPolicy.
        /// </summary>
        /// <param name="pbAV">pbAV of type Boolean.</param>
        /// <param name="pbAS">pbAS of type Boolean.</param>
        /// <param name="pbFW">pbFW of type Boolean.</param>
        /// <param name="pbWF">pbWF of type Boolean.</param>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        public virtual extern void GetPolicy(out bool pbAV, out bool pbAS, out bool pbFW, out bool pbWF);
        
        /// <summary>
        /// Simple method SetPolicy.
        /// </summary>
        /// <param name="bAV">bAV of type Boolean.</param>
        /// <param name="bAS">bAS of type Boolean.</param>
        /// <param name="bFW">bFW of type Boolean.</param>
        /// <param name="bWF">bWF of type Boolean.</param>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        public virtual extern void SetPolicy([System.Runtime.InteropServices.InAttribute()] bool bAV, [System.Runtime.InteropServices.InAttribute()] bool bAS, [System.Runtime.InteropServices.InAttribute()] bool bFW, [System.Runtime.InteropServices.InAttribute()] 
                                             bool bWF);
        
        /// <summary>
        /// Simple method GetActiveTunnel.
        /// </summary>
        /// <returns>Returns  value of type String.</returns>
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string GetActiveTunnel();
        
        /// <summary>
        /// Simple method GetTunnelList.
        /// </summary>
        /// <returns>Returns  value of type Object.</returns>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
        public virtual extern object GetTunnelList();
        
        /// <summary>
        /// Simple method SendXAuthResponse.
        /// </summary>
        /// <param name="tunnelName">tunnelName of type String.</param>
        /// <param name="userName">userName of type String.</param>
        /// <param name="password">password of type String.</param>
        /// <param name="savePassword">savePassword of type Boolean.</param>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        public virtual extern void SendXAuthResponse([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] 
                                                     string tunnelName, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] 
                                                     string userName, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] 
                                                     string password, [System.Runtime.InteropServices.InAttribute()] bool savePassword);
        
        /// <summary>
        /// Simple method MakeSystemPolicyCompliant.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        public virtual extern void MakeSystemPolicyCompliant();

        /// <summary>
        /// Event OnConnect.
        /// </summary>
        public virtual extern event _IVPNEvents_OnConnectEventHandler OnConnect;

        /// <summary>
        /// Event OnDisconnect.
        /// </summary>
        public virtual extern event _IVPNEvents_OnDisconnectEventHandler OnDisconnect;

        /// <summary>
        /// Event OnIdle.
        /// </summary>
        public virtual extern event _IVPNEvents_OnIdleEventHandler OnIdle;

        /// <summary>
        /// Event OnOutOfCompliance.
        /// </summary>
        public virtual extern event _IVPNEvents_OnOutOfComplianceEventHandler OnOutOfCompliance;

        /// <summary>
        /// Event OnXAuthRequest.
        /// </summary>
        public virtual extern event _IVPNEvents_OnXAuthRequestEventHandler OnXAuthRequest;
    }
    
    /// <summary>
    /// Delegate for the _IVPNEvents.OnConnect event.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IVPNEvents_OnConnectEventHandler([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrTunnelName);

    /// <summary>
    /// Delegate for the _IVPNEvents.OnDisconnect event.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IVPNEvents_OnDisconnectEventHandler([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrTunnelName);

    /// <summary>
    /// Delegate for the _IVPNEvents.OnIdle event.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IVPNEvents_OnIdleEventHandler([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrTunnelName);

    /// <summary>
    /// Delegate for the _IVPNEvents.OnOutOfCompliance event.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IVPNEvents_OnOutOfComplianceEventHandler([System.Runtime.InteropServices.InAttribute()] bool bAV, [System.Runtime.InteropServices.InAttribute()] bool bAS, [System.Runtime.InteropServices.InAttribute()] bool bFW, [System.Runtime.InteropServices.InAttribute()] bool bWF);

    /// <summary>
    /// Delegate for the _IVPNEvents.OnXAuthRequest event.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IVPNEvents_OnXAuthRequestEventHandler([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrTunnelName);

    /// <summary>
    /// IVPN Interface Header.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4160)))]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("F8A4D3F5-76E7-4B16-BD00-53925CE9B993")]
    public interface IVPN
    {
        /// <summary>
        /// The DISPIDs here run 1 to 11 and match the DispIdAttribute values on VPNClass's members
        /// one for one. With no InterfaceTypeAttribute, the interop default of a dual interface
        /// applies, so the order of declaration also fixes the vtable slots. Reordering, inserting
        /// or removing a member would make calls land on the wrong server method.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void Connect([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] 
                     string bstrTunnelName);
        /// <summary>
        /// Takes the tunnel name in the same BSTR form as Connect. The outcome is reported only
        /// through the server's behaviour or a failure HRESULT, which the runtime raises as an
        /// exception.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        void Disconnect([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] 
                        string bstrTunnelName);
        /// <summary>
        /// With no MarshalAs on the return, the bool follows the COM interop default of
        /// VARIANT_BOOL rather than a four-byte Win32 BOOL.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        bool IsConnected([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] 
                         string bstrTunnelName);
        /// <summary>
        /// Uses the same string-in, bool-out shape as IsConnected, at the next DISPID.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        bool IsIdle([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] 
                    string bstrTunnelName);
        /// <summary>
        /// The server fills both out integers. The caller has to declare two int variables and pass
        /// them with out. Neither value is checked or clamped on the managed side.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        void GetRemainingKeyLife([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] 
                                 string bstrTunnelName, out int pSecs, out int pKBytes);
        /// <summary>
        /// The four out flags come in the same order as SetPolicy's parameters and the
        /// OnOutOfCompliance callback's arguments. Code that carries values between these members
        /// must keep that position order.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        void GetPolicy(out bool pbAV, out bool pbAS, out bool pbFW, out bool pbWF);
        /// <summary>
        /// Takes four plain in booleans, so the whole policy is sent in one call rather than flag
        /// by flag.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        void SetPolicy([System.Runtime.InteropServices.InAttribute()] bool bAV, [System.Runtime.InteropServices.InAttribute()] bool bAS, [System.Runtime.InteropServices.InAttribute()] bool bFW, [System.Runtime.InteropServices.InAttribute()] 
                       bool bWF);
        /// <summary>
        /// The returned BSTR is turned into a managed string by the marshaler, and the native
        /// string is freed as part of that conversion.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetActiveTunnel();
        /// <summary>
        /// UnmanagedType.Struct on an object return means the server hands back a VARIANT. The
        /// runtime converts it to whatever managed type matches its contents, so callers must test
        /// the object's runtime type before casting it.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
        object GetTunnelList();
        /// <summary>
        /// All three strings cross as BSTRs and savePassword as a boolean. The managed side passes
        /// every argument through unchanged, with no validation.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        void SendXAuthResponse([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] 
                               string tunnelName, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] 
                               string userName, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] 
                               string password, [System.Runtime.InteropServices.InAttribute()] bool savePassword);
        /// <summary>
        /// Takes no arguments and has the highest DISPID, so it sits in the last vtable slot of
        /// IVPN.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        void MakeSystemPolicyCompliant();
    }


    /// <summary>
    /// Event Interface.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    [System.Runtime.InteropServices.ComEventInterfaceAttribute(typeof(_IVPNEvents), typeof(_IVPNEvents_EventProvider))]
    public interface _IVPNEvents_Event
    {
        /// <summary>
        /// Each event here matches the _IVPNEvents method of the same name and has a delegate type
        /// with the same parameters. The provider's accessors depend on that pairing when they
        /// choose which sink field to set.
        /// </summary>
        event _IVPNEvents_OnConnectEventHandler OnConnect;

        /// <summary>
        /// Routed to the provider's OnDisconnect accessors, which store the handler in the sink's
        /// m_OnDisconnectDelegate field.
        /// </summary>
        event _IVPNEvents_OnDisconnectEventHandler OnDisconnect;

        /// <summary>
        /// Routed to the provider's OnIdle accessors, which store the handler in m_OnIdleDelegate.
        /// </summary>
        event _IVPNEvents_OnIdleEventHandler OnIdle;

        /// <summary>
        /// This is the only event with four boolean arguments rather than a tunnel name, so its
        /// delegate type differs in shape from the other four.
        /// </summary>
        event _IVPNEvents_OnOutOfComplianceEventHandler OnOutOfCompliance;

        /// <summary>
        /// Routed to the provider's OnXAuthRequest accessors, which store the handler in
        /// m_OnXAuthRequestDelegate.
        /// </summary>
        event _IVPNEvents_OnXAuthRequestEventHandler OnXAuthRequest;
    }
    
    /// <summary>
    /// Event Interface Implementation.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((System.Runtime.InteropServices.TypeLibTypeFlags)(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)))]
    public sealed class _IVPNEvents_SinkHelper : _IVPNEvents
    {
        
        /// <summary>
        /// Holds the cookie that IConnectionPoint.Advise returned for this sink. The provider
        /// passes it back to Unadvise on removal or cleanup, and it stays 0 until Advise succeeds.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// In the provider's code each sink gets at most one of these five delegate fields set, and
        /// the rest stay null.
        /// </summary>
        public _IVPNEvents_OnConnectEventHandler m_OnConnectDelegate;
        
        /// <summary>
        /// Set only by the provider's OnDisconnect add accessor. The remove accessor searches on
        /// this field for the matching handler.
        /// </summary>
        public _IVPNEvents_OnDisconnectEventHandler m_OnDisconnectDelegate;
        
        /// <summary>
        /// Set only by the OnIdle add accessor. Sinks created for the other events leave it null.
        /// </summary>
        public _IVPNEvents_OnIdleEventHandler m_OnIdleDelegate;
        
        /// <summary>
        /// Set only by the OnOutOfCompliance add accessor, and it takes the four booleans
        /// unchanged.
        /// </summary>
        public _IVPNEvents_OnOutOfComplianceEventHandler m_OnOutOfComplianceDelegate;
        
        /// <summary>
        /// Set only by the OnXAuthRequest add accessor.
        /// </summary>
        public _IVPNEvents_OnXAuthRequestEventHandler m_OnXAuthRequestDelegate;
        /// <summary>
        /// The COM server calls this on every advised sink, because Advise registers a sink for the
        /// whole outgoing interface and not for a single method.
        /// </summary>
        public void OnConnect(string bstrTunnelName)
        {
            // Sinks created for other events have a null field here, so this check turns their
            // copy of the callback into a no-op. Without it they would throw a
            // NullReferenceException back to the server.
            if ((this.m_OnConnectDelegate != null))
            {
                // Any exception the handler throws passes back through the sink to the COM caller
                // as a failure HRESULT.
                this.m_OnConnectDelegate(bstrTunnelName);
                return;
            }
        }
        
        /// <summary>
        /// Reached on every advised sink when the server reports a disconnect. Only the sink made
        /// by the OnDisconnect add accessor has a non-null delegate here.
        /// </summary>
        public void OnDisconnect(string bstrTunnelName)
        {
            // A null field means this sink was advised for another event, so the call is dropped.
            if ((this.m_OnDisconnectDelegate != null))
            {
                // Forwards the tunnel name unchanged. If the same delegate was added twice, two
                // sinks exist and the delegate runs once for each.
                this.m_OnDisconnectDelegate(bstrTunnelName);
                return;
            }
        }
        
        /// <summary>
        /// Follows the same forward-if-set pattern for the idle callback.
        /// </summary>
        public void OnIdle(string bstrTunnelName)
        {
            // Sinks created for other events fall through this check and return without doing
            // anything.
            if ((this.m_OnIdleDelegate != null))
            {
                // The delegate runs on whatever thread the COM server uses to deliver the
                // callback.
                this.m_OnIdleDelegate(bstrTunnelName);
                return;
            }
        }
        
        /// <summary>
        /// The four arguments are passed straight through, in the same positions the server
        /// supplied them.
        /// </summary>
        public void OnOutOfCompliance(bool bAV, bool bAS, bool bFW, bool bWF)
        {
            // Only a sink created by the OnOutOfCompliance add accessor has this field set.
            if ((this.m_OnOutOfComplianceDelegate != null))
            {
                // Nothing is combined or reordered. The handler sees exactly the four values the
                // server sent.
                this.m_OnOutOfComplianceDelegate(bAV, bAS, bFW, bWF);
                return;
            }
        }
        
        /// <summary>
        /// Forwards the tunnel name to the OnXAuthRequest handler when this sink holds one.
        /// </summary>
        public void OnXAuthRequest(string bstrTunnelName)
        {
            // A null field here means the sink belongs to a different event.
            if ((this.m_OnXAuthRequestDelegate != null))
            {
                // The handler receives only the tunnel name. This method returns nothing to the
                // server.
                this.m_OnXAuthRequestDelegate(bstrTunnelName);
                return;
            }
        }

        /// <summary>
        /// Being internal, sinks can only be created inside this assembly, which here is done by
        /// the provider's add accessors.
        /// </summary>
        internal _IVPNEvents_SinkHelper()
        {
            // The cookie starts at 0 and is replaced by the value that Advise writes out.
            this.m_dwCookie = 0;
            // Every delegate field starts null, so a sink ignores callbacks until the add accessor
            // assigns one field.
            this.m_OnConnectDelegate = null;
            this.m_OnDisconnectDelegate = null;
            this.m_OnIdleDelegate = null;
            this.m_OnOutOfComplianceDelegate = null;
            this.m_OnXAuthRequestDelegate = null;
        }
    }
    
    /// <summary>
    /// Event Interface Implementation.
    /// </summary>
    internal sealed class _IVPNEvents_EventProvider : _IVPNEvents_Event, System.IDisposable
    {
        
        /// <summary>
        /// Holds one sink for each successful add. It is null before the first Init and again after
        /// the last handler is removed or Cleanup runs. It is non-null whenever m_ConnectionPoint
        /// is.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Also acts as the "needs Init" flag: each add accessor calls Init while this is null, so
        /// a failed lookup is retried on the next add.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Set once by the constructor and never cleared. This lets Init look up the connection
        /// point again after a release.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Finds the connection point for the event interface and starts an empty sink list. It is
        /// called only from the add accessors, with the lock held and m_ConnectionPoint null.
        /// </summary>
        private void Init()
        {
            // Receives the out result of FindConnectionPoint below.
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmpIConnectionPoint = null;
            // The interface ID is assembled here as a 16-byte array, one byte at a time.
            byte[] bGUID = new byte[0x10];
            bGUID[0] = ((byte)(6));
            bGUID[0x1] = ((byte)(217));
            bGUID[0x2] = ((byte)(228));
            bGUID[0x3] = ((byte)(175));
            bGUID[0x4] = ((byte)(218));
            bGUID[0x5] = ((byte)(233));
            bGUID[0x6] = ((byte)(49));
            bGUID[0x7] = ((byte)(68));
            bGUID[0x8] = ((byte)(144));
            bGUID[0x9] = ((byte)(0));
            bGUID[0xA] = ((byte)(245));
            bGUID[0xB] = ((byte)(140));
            bGUID[0xC] = ((byte)(253));
            bGUID[0xD] = ((byte)(17));
            bGUID[0xE] = ((byte)(95));
            bGUID[0xF] = ((byte)(118));
            // The Guid(byte[]) constructor needs exactly 16 bytes and throws ArgumentException for
            // any other length.
            System.Guid tmpIID = new System.Guid(bGUID);
            // The ComTypes declaration returns void, so a failure HRESULT, such as a container
            // without this connection point, is raised as an exception. The two assignments below
            // are then skipped, and both fields stay as they were.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref tmpIID, out tmpIConnectionPoint);
            this.m_ConnectionPoint = ((System.Runtime.InteropServices.ComTypes.IConnectionPoint)(tmpIConnectionPoint));
            // A new list is created only after the lookup succeeds, so the list and the connection
            // point become non-null together.
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Each add creates its own sink and Advise registration, and each remove undoes one of
        /// them. The other four events repeat this pattern with a different delegate field.
        /// </summary>
        public event _IVPNEvents_OnConnectEventHandler OnConnect
        {
            add
            {
                // All add and remove accessors and Cleanup lock on this same instance. That
                // serializes Init, the list changes and the release of the connection point.
                System.Threading.Monitor.Enter(this);
                try
                {
                    // This is true on the first add and again after the last handler has been
                    // removed, which released the connection point.
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    // A new sink is made even for a delegate that is already registered. Adding
                    // the same handler twice gives two sinks and two cookies, and each remove
                    // takes away one of them.
                    _IVPNEvents_SinkHelper tmpSinkHelper = new _IVPNEvents_SinkHelper();
                    int tmpCookie;
                    // If Advise throws, the sink never reaches the list, and the finally still
                    // releases the lock. A callback that arrives before the next two lines run
                    // finds a null delegate and is dropped.
                    this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                    // The cookie is the only handle Unadvise accepts, so it has to be stored with
                    // the sink.
                    tmpSinkHelper.m_dwCookie = tmpCookie;
                    tmpSinkHelper.m_OnConnectDelegate = value;
                    // Only sinks in this list can be found by remove or unadvised by Cleanup.
                    this.m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            // Finds the first sink whose OnConnect delegate equals value, unadvises it and drops
            // it. Once the list would be empty, the connection point is released as well.
            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    // A null list means nothing was added or everything was already removed, so
                    // removing then does nothing.
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        // cnt is read before anything is removed. The loop stops right after a
                        // removal, so the stale count is never used as a bound afterwards.
                        int cnt = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        // The do-while runs its body before testing, so this guard stops it from
                        // reading index 0 of an empty list.
                        if ((0 < cnt))
                        {
                            do
                            {
                                _IVPNEvents_SinkHelper tmpSinkHelper = ((_IVPNEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                                // Delegate Equals compares the target and the method. Two separate
                                // lambdas with the same body compare unequal, so a handler must be
                                // removed with the instance that was added.
                                if (((tmpSinkHelper.m_OnConnectDelegate != null) 
                                            && (tmpSinkHelper.m_OnConnectDelegate.Equals(value) == true)))
                                {
                                    // The sink leaves the list before Unadvise. If Unadvise
                                    // throws, the sink is already gone and will not be unadvised
                                    // again by Cleanup.
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                    // cnt is the count before RemoveAt. With one handler, cnt is 1
                                    // and the list is now empty, so the connection point is
                                    // released. With three, cnt is 3 and two sinks remain
                                    // attached.
                                    if ((cnt <= 1))
                                    {
                                        // After the release, the next add runs Init again through
                                        // the stored container.
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                        this.m_ConnectionPoint = null;
                                        this.m_aEventSinkHelpers = null;
                                    }
                                    // Only the first match is removed. If the same delegate was
                                    // added twice, one sink stays advised.
                                    break;
                                }
                                // If no sink matches, index reaches cnt and the loop ends without
                                // a change or an error.
                                index = (index + 1);
                            }
                            while ((index < cnt));
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Same add and remove scheme as OnConnect, matching on m_OnDisconnectDelegate instead.
        /// </summary>
        public event _IVPNEvents_OnDisconnectEventHandler OnDisconnect
        {
            add
            {
                // Uses the same lock as every other accessor, so a disconnect add cannot
                // interleave with another event's Init.
                System.Threading.Monitor.Enter(this);
                try
                {
                    // Whichever event is added first triggers Init, and all five events share one
                    // connection point and one list.
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    // A sink of its own, even when other events already have sinks advised on the
                    // same connection point.
                    _IVPNEvents_SinkHelper tmpSinkHelper = new _IVPNEvents_SinkHelper();
                    int tmpCookie;
                    // After this call the server sends all five callbacks to the new sink, but
                    // only OnDisconnect reaches a handler.
                    this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                    tmpSinkHelper.m_dwCookie = tmpCookie;
                    // Setting only this field is what ties the sink to the OnDisconnect event.
                    tmpSinkHelper.m_OnDisconnectDelegate = value;
                    this.m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            // Searches the shared list, and only sinks whose disconnect field is set can match.
            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    // Removing a handler that was never added is a no-op.
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        // The count includes sinks for every event, not just disconnect sinks.
                        int cnt = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if ((0 < cnt))
                        {
                            do
                            {
                                _IVPNEvents_SinkHelper tmpSinkHelper = ((_IVPNEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                                if (((tmpSinkHelper.m_OnDisconnectDelegate != null) 
                                            && (tmpSinkHelper.m_OnDisconnectDelegate.Equals(value) == true)))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                    // The connection point is released only when the list,
                                    // counting all events, becomes empty. Removing the last
                                    // disconnect handler leaves it alive while other events still
                                    // have sinks.
                                    if ((cnt <= 1))
                                    {
                                        // The shared connection point is released here, so every
                                        // other event's next add has to go through Init again.
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                        this.m_ConnectionPoint = null;
                                        this.m_aEventSinkHelpers = null;
                                    }
                                    // Leaves after the first match, which is also why the captured
                                    // cnt is never used again.
                                    break;
                                }
                                index = (index + 1);
                            }
                            while ((index < cnt));
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Same pattern for OnIdle, with sinks matched on m_OnIdleDelegate.
        /// </summary>
        public event _IVPNEvents_OnIdleEventHandler OnIdle
        {
            add
            {
                // The same instance lock as the other accessors.
                System.Threading.Monitor.Enter(this);
                try
                {
                    // A previous failure inside Init leaves this null, so Init is simply tried
                    // again.
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    // One sink per OnIdle handler.
                    _IVPNEvents_SinkHelper tmpSinkHelper = new _IVPNEvents_SinkHelper();
                    int tmpCookie;
                    // The cookie comes back through the out parameter, and the sink keeps it
                    // below.
                    this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                    tmpSinkHelper.m_dwCookie = tmpCookie;
                    // This assignment makes the new sink forward idle callbacks.
                    tmpSinkHelper.m_OnIdleDelegate = value;
                    this.m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            // Removes one OnIdle registration at most.
            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    // The list is null once the last handler of any event has been removed.
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        int cnt = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if ((0 < cnt))
                        {
                            do
                            {
                                _IVPNEvents_SinkHelper tmpSinkHelper = ((_IVPNEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                                // A sink created for another event has a null idle field and is
                                // skipped by the first operand.
                                if (((tmpSinkHelper.m_OnIdleDelegate != null) 
                                            && (tmpSinkHelper.m_OnIdleDelegate.Equals(value) == true)))
                                {
                                    // Removed by position, which is safe because the loop stops
                                    // right after.
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                    // Example: one idle handler and two connect sinks give cnt 3,
                                    // so the connection point stays. With the idle sink alone, cnt
                                    // is 1 and it is released.
                                    if ((cnt <= 1))
                                    {
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                        this.m_ConnectionPoint = null;
                                        this.m_aEventSinkHelpers = null;
                                    }
                                    // The first match wins.
                                    break;
                                }
                                index = (index + 1);
                            }
                            while ((index < cnt));
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Same pattern for the four-flag compliance callback, matched on
        /// m_OnOutOfComplianceDelegate.
        /// </summary>
        public event _IVPNEvents_OnOutOfComplianceEventHandler OnOutOfCompliance
        {
            add
            {
                // Locks on the provider instance, as every accessor does.
                System.Threading.Monitor.Enter(this);
                try
                {
                    // Lazy lookup of the shared connection point.
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    // A new sink, even if other handlers for this event already exist.
                    _IVPNEvents_SinkHelper tmpSinkHelper = new _IVPNEvents_SinkHelper();
                    int tmpCookie;
                    // The connection point records the sink and returns a cookie for it.
                    this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                    tmpSinkHelper.m_dwCookie = tmpCookie;
                    // This sink now forwards the four booleans to value.
                    tmpSinkHelper.m_OnOutOfComplianceDelegate = value;
                    this.m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            // Undoes one OnOutOfCompliance add.
            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    // Skipped entirely when no sinks exist.
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        int cnt = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if ((0 < cnt))
                        {
                            do
                            {
                                _IVPNEvents_SinkHelper tmpSinkHelper = ((_IVPNEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                                // Matched by delegate equality on the compliance field only.
                                if (((tmpSinkHelper.m_OnOutOfComplianceDelegate != null) 
                                            && (tmpSinkHelper.m_OnOutOfComplianceDelegate.Equals(value) == true)))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    // The stored cookie identifies this sink's registration to the
                                    // server.
                                    this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                    if ((cnt <= 1))
                                    {
                                        // Released only when no sink of any event remains.
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                        this.m_ConnectionPoint = null;
                                        this.m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }
                                index = (index + 1);
                            }
                            while ((index < cnt));
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Same pattern for OnXAuthRequest, matched on m_OnXAuthRequestDelegate.
        /// </summary>
        public event _IVPNEvents_OnXAuthRequestEventHandler OnXAuthRequest
        {
            add
            {
                // Shares the provider-wide lock.
                System.Threading.Monitor.Enter(this);
                try
                {
                    // Runs Init on the first add, or the first add after a full release.
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    // A new sink for this handler.
                    _IVPNEvents_SinkHelper tmpSinkHelper = new _IVPNEvents_SinkHelper();
                    int tmpCookie;
                    // If Advise fails, the exception leaves this accessor after the finally
                    // releases the lock.
                    this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                    tmpSinkHelper.m_dwCookie = tmpCookie;
                    // Binds the sink to the XAuth callback.
                    tmpSinkHelper.m_OnXAuthRequestDelegate = value;
                    this.m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            // Takes away the first XAuth sink whose delegate equals value.
            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    // Nothing to search once the list is null.
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        int cnt = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if ((0 < cnt))
                        {
                            do
                            {
                                _IVPNEvents_SinkHelper tmpSinkHelper = ((_IVPNEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                                // Matched only against the XAuth field of each sink.
                                if (((tmpSinkHelper.m_OnXAuthRequestDelegate != null) 
                                            && (tmpSinkHelper.m_OnXAuthRequestDelegate.Equals(value) == true)))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    // Unadvised after being taken out of the list.
                                    this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                    if ((cnt <= 1))
                                    {
                                        // The last sink overall was removed, so the connection
                                        // point is released.
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                        this.m_ConnectionPoint = null;
                                        this.m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }
                                index = (index + 1);
                            }
                            while ((index < cnt));
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Only stores the container. No lookup or Advise happens until the first handler is added.
        /// </summary>
        public _IVPNEvents_EventProvider(object pCPC)
        {
            // The cast on a COM object queries for IConnectionPointContainer and throws
            // InvalidCastException if the object does not support it.
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(pCPC));
        }
        
        /// <summary>
        /// Unadvises all remaining sinks and releases the connection point without waiting for
        /// finalization.
        /// </summary>
        public void Dispose()
        {
            // Cleanup takes the lock, so Dispose waits for any add or remove already running.
            this.Cleanup();
            // Cleanup has already run, so the finalizer would only repeat it.
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs only if Dispose was never called, on the finalizer thread. Cleanup catches
        /// exceptions so none escape from here.
        /// </summary>
        ~_IVPNEvents_EventProvider()
        {
            this.Cleanup();
        }

        /// <summary>
        /// Unadvises every sink still attached and releases the connection point.
        /// </summary>
        private void Cleanup()
        {
            // The same lock as the event accessors, so cleanup cannot overlap an add or remove.
            System.Threading.Monitor.Enter(this);
            try
            {
                // Both fields are set together by Init and cleared together, so a non-null
                // connection point also means the list below is non-null.
                if ((this.m_ConnectionPoint != null))
                {
                    // Covers sinks for all five events, since they share this list.
                    foreach (_IVPNEvents_SinkHelper tmpSinkHelper in this.m_aEventSinkHelpers)
                    {
                        // Each stored cookie ends that sink's registration with the server.
                        this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                    }
                    // Drops the reference to the connection point, as the remove path does when
                    // its last sink goes.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                    // Clearing both fields makes a second Cleanup call, from Dispose and then the
                    // finalizer, skip this block.
                    this.m_ConnectionPoint = null;
                    this.m_aEventSinkHelpers = null;
                }
            }
            catch (System.Exception)
            {
                // A finalizer must not throw; the COM server may already be gone.
            }
            finally
            {
                // Runs even after the catch above, so the lock is always released.
                System.Threading.Monitor.Exit(this);
            }
        }
    }
}
