using BradaBex;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;
using Factory = DORLATO.DashBoard.Core.Factory;
using DORLATO.Dashboard.Plugins.Mobile.Zte.Properties;
using System.Threading;

namespace DORLATO
{
    /// <summary>
    /// Manages ZTE native server module mechanism.
    /// </summary>
    internal sealed class NdisServerHost
    {
        #region Fields

        private NDISServer m_api;
        private ISingleThreadAppartementHelper m_helper;
        private int m_cookie;
        private NdisCallback m_callback;

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="NdisServerHost"/> class.
        /// </summary>
        public NdisServerHost()
        {
            SetHelper(Factory.Instance.Helpers.CreateSingleThreadAppartementHelper());
            InvokeInStaAndWait(new Procedure(InitializeApi));
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the core SMC calls api.
        /// </summary>
        /// <value>The api.</value>
        public NDISServer GetServer()
        {
            return m_api;
        }

        /// <summary>
        /// Sets the core SMC calls api.
        /// </summary>
        /// <value>The api.</value>
        public void SetServer(NDISServer value)
        {
            m_api = value;
        }

        /// <summary>
        /// Gets the helper.
        /// </summary>
        /// <value>The helper.</value>
        public ISingleThreadAppartementHelper GetThreadHelper()
        {
            return m_helper;
        }

        /// <summary>
        /// Sets the helper.
        /// </summary>
        /// <value>The helper.</value>
        private void SetHelper(ISingleThreadAppartementHelper value)
        {
            m_helper = value;
        }

        /// <summary>
        /// Gets the cookie.
        /// </summary>
        /// <value>The cookie.</value>
        public int GetAdviseCookie()
        {
            return m_cookie;
        }

        /// <summary>
        /// Sets the cookie.
        /// </summary>
        /// <value>The cookie.</value>
        private void SetCookie(int value)
        {
            m_cookie = value;
        }

        public NdisCallback GetCallback()
        {
            return m_callback;
        }

        public void SetCallback(NdisCallback value)
        {
            m_callback = value;
        }
        #endregion

        #region Destruction

        /// <summary>
        /// Finalizes an instance of the <see cref="NdisServerHost"/> class.
        /// </summary>
        ~NdisServerHost()
        {
            try
            {
                InvokeInStaAndWait(new Procedure(DestroyApi));
            }
            catch (System.Exception)
            {
                // The STA invoker passes on the native module's errors; a finalizer must not throw.
            }
        }
        #endregion

        #region Control management

        /// <summary>
        /// Launches the given procedure inside a STA and waits for it to return before continuing.
        /// </summary>
        /// <param name="procedure">The procedure to be launched.</param>
        private void InvokeInStaAndWait(Procedure procedure)
        {
            if (GetThreadHelper() != null)
            {
                GetThreadHelper().Invoke(procedure);
            }
        }

        #endregion

        #region Api Raw Methods

        /// <summary>
        /// Actually initializes the native module. Must be run inside a STA.
        /// </summary>
        private void InitializeApi()
        {           
            SetServer(new NDISServerClass());
            GetServer().InitializePELLALINModule();
            
            // Bind callbacks.
            SetCallback(new NdisCallback());
            SetCookie(Advise(GetCallback()));

            System.Threading.Thread.Sleep(SimSettings.Default.NdisInitializationWait);
        }

        /// <summary>
        /// Destroys the native module. Must be run inside a STA.
        /// </summary>
        private void DestroyApi()
        {
            if (GetServer() == null)
            {
                return;
            }

            GetServer().Unadvise(GetAdviseCookie());
            GetServer().UninitializePELLALINModule();
        }

        /// <summary>
        /// Registers a callback.
        /// </summary>
        /// <param name="caller">The consumer object.</param>
        /// <returns>Returns a callback registration cookie.</returns>
        internal int Advise(NdisCallback caller)
        {
            int cookie = 0;
            InvokeInStaAndWait(delegate
            {
                SetCallback(caller);
                cookie = GetServer().RegisterCallback(m_callback);
            });

            return cookie;
        }

        /// <summary>
        /// Sets the module name.
        /// </summary>
        /// <param name="value">The value.</param>
        internal void RunWithString(string value)
        {
            InvokeInStaAndWait(delegate
            {
                GetServer().SetModuleName(value);
            });
        }

        /// <summary>
        /// Gets the current SIM connection state.
        /// </summary>
        /// <returns>Returns the connection state.</returns>
        internal int GetConnectionStateCode()
        {
            int state = 0;

            InvokeInStaAndWait(delegate
            {
                state = GetServer().GetConState();
            });

            return state;
        }

        /// <summary>
        /// Connects to the network.
        /// </summary>
        /// <param name="linkType">Type of the connection.</param>
        /// <param name="connParms">The connection parameters.</param>
        /// <param name="apn">The apn.</param>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        internal void ConnectNdis(ushort linkType, ref _NDIS_Entry_Parma connParms, string apn, string username, string password)
        {
            _NDIS_Entry_Parma parameters = connParms;
            InvokeInStaAndWait(delegate
            {
                GetServer().Connect(linkType, ref parameters, apn, username, password);
            });
            connParms = parameters;
        }

        /// <summary>
        /// Disconnects module.
        /// </summary>
        internal void Disconnect()
        {
            InvokeInStaAndWait(delegate
            {
                GetServer().Disconnect();
            });
        }

        /// <summary>
        /// Aborts asynchroneous connect operation.
        /// </summary>
        internal void AbortConnect()
        {
            InvokeInStaAndWait(delegate
            {
                GetServer().AbortConnect();
            });
        }
        #endregion
    }
}
