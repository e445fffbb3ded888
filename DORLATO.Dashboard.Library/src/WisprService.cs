namespace DORLATO.Dashboard.Library
{
    using System;
    using DORLATO.Dashboard.Core.BusinessEntities;
    using DORLATO.Dashboard.Core.Interfaces;
    using DORLATO.Dashboard.Core.EventArguments;
    using DORLATO.DashBoard.Core.BusinessEntities;

    /// <summary>
    /// A class which handles the user access for each Wi-Fi connection
    /// </summary>
    internal sealed class WisprService : IWisprService
    {
        /// <summary>
        /// Collection of <see cref="IWisprClient"/> selector
        /// </summary>
        private ISelector<WifiConnectionInfo, IWisprClient> wisprClients;

        /// <summary>
        /// Gets or sets the web helper plugin
        /// </summary>
        private IWebHelper webHelper;

        /// <summary>
        /// Initializes a new instance of the <see cref="WisprService"/> class.
        /// </summary>
        public WisprService()
        {
            // The web helper comes from the core factory and is passed to each matched client in
            // GetWisprClient.
            this.SetWebHelper(DORLATO.DashBoard.Core.Factory.Instance.Helpers.CreateWebHelper());
        }

        /// <summary>
        /// Connection are done through this property.
        /// Setting this property will allow to use the calls bellow like Login, LogOff etc ...
        /// First selector parameter is used to find the wispr client which share the same wifi connection info
        /// Second selector parameter, after a successful Login, allow to get the WISPr client profile dedicated to specific Authentication info
        /// </summary>
        /// <returns>The wispr handlers</returns>
        public ISelector<WifiConnectionInfo, IWisprClient> GetWisprClientSelector()
        {
            return this.wisprClients;
        }

        /// <summary>
        /// Connection are done through this property.
        /// Setting this property will allow to use the calls bellow like Login, LogOff etc ...
        /// First selector parameter is used to find the wispr client which share the same wifi connection info
        /// Second selector parameter, after a successful Login, allow to get the WISPr client profile dedicated to specific Authentication info
        /// </summary>
        /// <param name="value">The wispr handlers</param>
        public void SetWisprClientSelector(ISelector<WifiConnectionInfo, IWisprClient> value)
        {
            this.wisprClients = value;
        }

        /// <summary>
        /// Gets the web helper plugin.
        /// </summary>
        /// <value>The web helper instance</value>
        public IWebHelper GetWebHelper()
        {
            return this.webHelper;
        }

        /// <summary>
        /// Sets the web helper plugin.
        /// </summary>
        /// <value>The web helper instance</value>
        /// <param name="value">The value.</param>
        private void SetWebHelper(IWebHelper value)
        {
            this.webHelper = value;
        }

        /// <summary>
        /// Occurs when the browser is about to navigate to a new location.
        /// This is related to the login page "proxy" navigation
        /// </summary>
        public event EventHandler<CancelElementEventArgs<Uri>> Navigating
        {
            add
            {
                // Subscriptions are forwarded to the shared web helper, so handlers see navigation
                // from any client that uses it.
                this.GetWebHelper().Navigating += value;
            }

            remove
            {
                this.GetWebHelper().Navigating -= value;
            }
        }

        /// <summary>
        /// Determines whether this instance can access internet the specified connection information.
        /// </summary>
        /// <param name="connectionInfo">The connection information.</param>
        /// <param name="message">Returned message to use in case of failure.</param>
        /// <returns>
        /// <c>true</c> if this instance can access internet the specified connection information; otherwise, <c>false</c>.
        /// </returns>
        public bool CanAccessInternet(WifiConnectionInfo connectionInfo, out string message)
        {
            // Check internet acccess (use the wispr connection info to check if it is a known operator)
            IWisprClient wisprClient = this.GetWisprClient(connectionInfo);
            // If no client matches the connection, the result is false with a null message.
            // Callers cannot tell an unknown operator from a failed check by the message alone.
            if (wisprClient != null)
            {
                return wisprClient.CanAccessInternet(out message);
            }

            message = null;
            return false;
        }

        /// <summary>
        /// Asks the plugin to perform a wispr Login request
        /// </summary>
        /// <param name="connectionInfo">The connection information to use.</param>
        /// <param name="authenticationInfo">The authentication information to use in case of login success.</param>
        /// <param name="message">In case of failure returns the reason</param>
        /// <returns><c>true</c> if login using wispr succeeded, <c>false</c> otherwise.</returns>
        public bool Login(WifiConnectionInfo connectionInfo, AuthenticationInfo authenticationInfo, string message)
        {
            IWisprClient wisprClient = this.GetWisprClient(connectionInfo);
            // The short-circuit means Login is never attempted without a matching client, and in
            // that case it reports false.
            return wisprClient != null && wisprClient.Login(authenticationInfo, message);
        }

        /// <summary>
        /// Asks the plugin to perform a wispr LogOff request
        /// </summary>
        /// <param name="connectionInfo">The connection information to use.</param>
        /// <returns>
        /// <c>true</c> if LogOff successful; <c>false</c> if LogOff failed; <c>null</c> if not supported for the specified connection
        /// </returns>
        public bool? LogOff(WifiConnectionInfo connectionInfo)
        {
            IWisprClient wisprClient = this.GetWisprClient(connectionInfo);
            if (wisprClient != null)
            {
                // A null result is kept for connections with no matching client, which means
                // LogOff is not supported for them. This is separate from false, which means the
                // LogOff failed.
                return wisprClient.LogOff();
            }

            return null;
        }

        /// <summary>
        /// Gets the default user name format.
        /// </summary>
        /// <param name="connectionInfo">The connection information.</param>
        /// <returns>The default user name format.</returns>
        public string GetDefaultUserNameFormat(WifiConnectionInfo connectionInfo)
        {
            // The lookup here does not pass through GetWisprClient, so no web helper is attached.
            // Only a property is read.
            var wisprClient = this.GetWisprClientSelector().Find(connectionInfo);
            return wisprClient == null ? null : wisprClient.DefaultUserNameFormat;
        }

        /// <summary>
        /// Gets the wispr client which match the connection information.
        /// </summary>
        /// <param name="connectionInfo">The connection information.</param>
        /// <returns>Wispr client matching the connection information.</returns>
        private IWisprClient GetWisprClient(WifiConnectionInfo connectionInfo)
        {
            // SetWisprClientSelector must have been called first, because the selector field
            // starts unset.
            var wisprClient = this.GetWisprClientSelector().Find(connectionInfo);
            if (wisprClient != null)
            {
                // The service's web helper is assigned each time a client is looked up, so every
                // operation uses the same helper that raises the Navigating event.
                wisprClient.WebHelper = this.GetWebHelper();
            }

            return wisprClient;
        }
    }
}
