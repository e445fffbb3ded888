using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.Interfaces
{
    /// <summary>
    /// DongleService is set by the caller.
    /// </summary>
    public interface IBasePasswordWindow :IWindow, IWindowIdentifier
    {
        PasswordInfo PasswordInfo { get; set; }
        
        bool CanRememberAnswer { get; set; }

        /// <summary>
        /// Indicates user answer
        /// </summary>
        /// <remarks>
        /// Depending on the return value from ShowDialog <see cref="IWindow"/> this property can be true even if <see cref="IWindow.ShowDialog"/> returned false
        /// True means that the pincode has been reset by user
        /// </remarks>
        bool RememberAnswer { get; }

        IDongleService DongleService { get; set; }
    }
}
