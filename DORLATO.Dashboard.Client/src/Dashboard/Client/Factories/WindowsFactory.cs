using DORLATO.Dashboard.Core.Interfaces;
namespace DORLATO.Dashboard.Client.Factories
{
    /// <summary>
    /// Creates the client's login, password and password modification windows and the window helper.</summary>
    /// <seealso cref="DORLATO.Dashboard.Core.Interfaces.IWindowsFactory" />
    internal class WindowsFactory : IWindowsFactory
    {
        #region Methods

        /// <summary>
        /// Creates the login window.
        /// </summary>
        public ILoginWindow CreateLoginWindow()
        {
            // Each call returns a new window; nothing is cached, so every caller gets and owns its
            // own instance.
            return new Windows.LoginWindow();
        }

        /// <summary>
        /// Creates the password window.
        /// </summary>
        public IPasswordWindow CreatePasswordWindow()
        {
            return new Windows.PasswordWindow();
        }

        /// <summary>
        /// Creates the password modification window.
        /// </summary>
        public IPasswordModificationWindow CreatePasswordModificationWindow()
        {
            return new Windows.PasswordModificationWindow();
        }

        /// <summary>
        /// Creates the window helper.
        /// </summary>
        public IWindowHelper CreateWindowHelper()
        {
            // Like the window methods, this returns a fresh helper on every call.
            return new Helpers.WindowHelper();
        }

        #endregion
    }
}
