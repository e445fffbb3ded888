/*
 * Central factory for low-level helpers. A few shared pieces are read-only properties: the Windows
 * service names, the threads helper and the callback queue. Everything else comes from a Create
 * method that returns a new helper through its interface. Some helpers depend on others; the NDIS
 * helper, for example, needs an INdisApiHelper to be built first.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    using BusinessEntities;
    using Microsoft.Win32;

    public interface IHelpersFactory
    {
        string[] WindowsServices { get; }

        IThreadsHelper ThreadsHelper { get; }

        /// <summary>
        /// The queue type is fixed to IWaitingCallback here, while CreateAsynchronousHelper below
        /// produces a queue handler for any element type.
        /// </summary>
        IQueueHandlerHelper<IWaitingCallback> CallbacksQueue { get; }

        ITaskManager CreateTaskManager();

        IProcessLauncherHelper CreateProcessLauncherHelper();

        IDevicesHelper CreateDeviceHelper();

        IWifiHelper CreateWifiHelper();

        IRasHelper CreateRasHelper();

        /// <summary>
        /// Returns the same IRasHelper type as CreateRasHelper, so callers can use either result
        /// through the same interface.
        /// </summary>
        IRasHelper CreateRtcHelper();

        ILockHelper CreateLockHelper();

        ITimeoutMethodHelper CreateTimeoutMethodHelper();

        ISimHelper CreateSimHelper();

        ISmsStoreHelper CreateSmsStoreHelper();

        IWebHelper CreateWebHelper();

        /// <summary>
        /// RegistryView chooses between the default, 32-bit and 64-bit views of the Windows
        /// registry.
        /// </summary>
        IRegistryHelper CreateRegistryHelper(RegistryView view);

        IAdaptersHelper CreateAdaptersHelper();

        IRoutingHelper CreateRoutingHelper();

        IProcessHelper CreateProcessHelper();

        IShutdownWindowsHelper CreateShutdownHelper();

        IQueueHandlerHelper<T> CreateAsynchronousHelper<T>();

        IOverflowHandler CreateOverflowHandler();

        IPhoneNumberHelper CreatePhoneNumberHelper();

        IFrameworkInfoHelper CreateFrameworkInfosHelper();

        IRemoteAssistanceHelper CreateRemoteAssistanceHelper();

        /// <summary>
        /// Takes an already-built INdisApiHelper, which INdisApiHelperFactory.CreateNdisApiHelper
        /// can supply for a device and adapter.
        /// </summary>
        INdisHelper CreateNdisHelper(INdisApiHelper ndisApiHelper);

        IProcessVerifierHelper CreateProcessVerifier();

        IActionsLoop CreateActionsLoop();

        IWebClient CreateWebClient();

        ISingleThreadAppartementHelper CreateSingleThreadAppartementHelper();

        IFilesHelper CreateFilesHelper();

        IPortsHelper CreatePortsHelper();

        IVCardHelper CreateVCardHelper();

        IWindowsServicesHelper CreateWindowsServicesHelper();

        ICommandLineHelper CreateCommandLineHelper();

        IUserAccountHelper CreateUserAccountHelper();

        IOrganizationsIdsHelper CreateOrganizationsIdsHelper();

        /// <summary>
        /// This and the next two methods all return IExecuteLatestHelper, so callers use the same
        /// ExecuteLatest call whichever one builds the helper.
        /// </summary>
        IExecuteLatestHelper CreateExecuteLatestHelper();

        IExecuteLatestHelper CreateExecuteLatestUsingHandlesHelper();

        IExecuteLatestHelper CreateExecuteLatestUsingTimersHelper();

        IPathsHelper CreatePathsHelper();
    }
}
