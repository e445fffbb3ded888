namespace DORLATO.DashBoard.Core.Interfaces
{
    /// <summary>
    /// Allow to Create Helpers.
    /// </summary>
    public interface IHelpersFactory : IAdminHelpersFactory
    {
        /// <summary>
        /// Creates the <see cref="IDevicesHelper"/>.
        /// </summary>
        /// <returns></returns>
        IDevicesHelper CreateDeviceHelper();

        /// <summary>
        /// Creates the <see cref="IWifiHelper"/>.
        /// </summary>
        /// <returns></returns>
        IWifiHelper CreateWifiHelper();

        /// <summary>
        /// Creates the <see cref="IRasHelper"/>.
        /// </summary>
        /// <returns></returns>
        IRasHelper CreateRasHelper();

        /// <summary>
        /// Creates the ILockHelper used to run work one caller at a time under a timeout.
        /// </summary>
        ILockHelper CreateLockHelper();

        /// <summary>
        /// Creates the <see cref="ISimHelper"/>.
        /// </summary>
        /// <returns></returns>
        ISimHelper CreateSimHelper();

        /// <summary>
        /// Creates the <see cref="ISmsStoreHelper"/>.
        /// </summary>
        /// <returns></returns>
        ISmsStoreHelper CreateSmsStoreHelper();

        /// <summary>
        /// Creates the web helper.
        /// </summary>
        /// <returns></returns>
        IWebHelper CreateWebHelper();

        /// <summary>
        /// Creates the registry helper.
        /// </summary>
        /// <returns></returns>
        IRegistryHelper CreateRegistryHelper();

        /// <summary>
        /// Creates the adapters helper.
        /// </summary>
        /// <returns></returns>
        IAdaptersHelper CreateAdaptersHelper();

        /// <summary>
        /// Creates the routing helper.
        /// </summary>
        /// <returns></returns>
        IRoutingHelper CreateRoutingHelper();

        /// <summary>
        /// Creates the process helper, which also exposes the admin process operations it inherits.
        /// </summary>
        IProcessHelper CreateProcessHelper();

        IShutdownWindowsHelper CreateShutdownHelper();

        /// <summary>
        /// Creates a queue helper for elements of type T; each call gives a helper bound to that
        /// element type.
        /// </summary>
        IQueueHandlerHelper<T> CreateAsynchronousHelper<T>();

        /// <summary>
        /// Creates the handler that raises an event when too many signals arrive within an
        /// interval.
        /// </summary>
        IOverflowHandler CreateOverflowHandler();

        IPhoneNumberHelper CreatePhoneNumberHelper();

        IFrameworkInfosHelper CreateFrameworkInfosHelper();

        /// <summary>
        /// Creates the remote assistance helper; its admin process helper is a settable property.
        /// </summary>
        IRemoteAssistanceHelper CreateRemoteAssistanceHelper();
    }
}
