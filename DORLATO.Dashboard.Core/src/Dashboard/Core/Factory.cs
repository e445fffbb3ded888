using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.DashBoard.Core
{
    /// <summary>
    /// Factory of interface implementations.
    /// </summary>
    public class Factory : IFactory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Factory"/> class.
        /// </summary>
        private Factory()
        {
            // The path starts empty rather than null, so string operations on it do not throw
            // before configuration.
            this.ConfigurationPath = string.Empty;
        }

        /// <summary>
        /// Gets an instance of <see cref="Factory"/> class.
        /// </summary>
        /// <value>Value (Instance) of instance indicating the singleton factory instance.</value>
        public static IFactory Instance { get; private set; }

        /// <summary>
        /// Gets or sets static helpers interface implementation entity.
        /// </summary>
        public IHelpersFactory Helpers { get; set; }

        /// <summary>
        /// Gets or sets a value (AdminHelpersFactory) indicating the admin helpers factory instance.
        /// </summary>
        public IAdminHelpersFactory AdminHelpers { get; set; }

        /// <summary>
        /// Gets or sets client interface implementation entity.
        /// </summary>
        public IClientFactory Client { get; set; }

        /// <summary>
        /// Gets or sets library factory instance.
        /// </summary>
        /// <value>Library Factory instance.</value>
        public ILibraryFactory Library { get; set; }

        /// <summary>
        /// Gets or sets authenticator interface implementation.
        /// </summary>
        public IAuthenticatorFactory Authenticator { get; set; }

        /// <summary>
        /// Gets or sets instance of <see cref="ISingleInstanceFactory"/> interface implementation.
        /// </summary>
        public ISingleInstanceFactory SingleInstance { get; set; }

        /// <summary>
        /// Gets or sets a settings path folder.
        /// </summary>
        /// <value>Path setttings path folder.</value>
        public string ConfigurationPath { get; set; }

        public IAdminHelpersFactory AdminProxyHelpers { get; set; }

        public ISpecificHelpersFactory SpecificHelpers { get; set; }

        public IListsFactory Lists { get; set; }

        public IWindowsFactory WindowsFactory { get; set; }

        public IMsgBoxFactory MsgBoxFactory { get; set; }

        public ICoreUIFactory CoreUI { get; set; }

        public string LocalUserConfigurationPath { get; set; }

        public string AllUsersConfigurationPath { get; set; }

        private UserSettings userSettings;

        /// <summary>
        /// The user's options, one instance for the whole program, made on first use.
        /// </summary>
        public UserSettings UserSettings
        {
            get { return userSettings ?? (userSettings = new UserSettings()); }
        }

        #region ctor

        /// <summary>
        /// Initializes static members of the "Factory" class.
        /// </summary>
        static Factory()
        {
            // The static constructor creates the single instance once, before first use, and the
            // private instance constructor keeps others from creating more.
            Instance = new Factory();
        }
        #endregion
    }
}
