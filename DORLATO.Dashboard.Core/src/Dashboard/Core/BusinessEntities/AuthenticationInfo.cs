using System;
using System.Collections.Generic;

namespace DORLATO.DashBoard.Core.BusinessEntities
{
    /// <summary>
    /// Identity values, each of them optional in the shown code.
    /// </summary>
    public class AuthenticationParams
    {
        public string Imsi { get; set; }
        public string PhoneNumber { get; set; }
        public string MacAddress { get; set; }

        /// <summary>
        /// The operator's description of the hotspot being logged in to; not persisted.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public DORLATO.Dashboard.Core.BusinessEntities.WifiConnectionInfo ConnectionInfo { get; set; }
    }

    public class AuthenticationInfo
    {
        #region Properties

        /// <summary>
        /// Gets or sets the mode.
        /// </summary>
        /// <value>
        /// The mode.
        /// </value>
        public AuthenticationMode Mode { get; set; }

        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        /// <value>
        /// The name of the user.
        /// </value>
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        public string Password { get; set; }

        /// <summary>
        /// Exceptions collected during authentication; nothing here initializes the list, so it may
        /// be null.
        /// </summary>
        public IList<Exception> Exceptions { get; set; }

        /// <summary>
        /// Gets the already connected value.
        /// </summary>
        public static AuthenticationInfo AlreadyConnected { get; private set; }

        #endregion Properties

        /// <summary>
        /// One shared instance: every caller receives the same object, so changing its properties
        /// affects them all.
        /// </summary>
        static AuthenticationInfo()
        {
            AlreadyConnected = new AuthenticationInfo() { Mode = AuthenticationMode.AlreadyConnected };
        }
    }
}
