using System.Threading;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Interop;
using DORLATO.Dashboard.Library;
using DORLATO.Dashboard.Library.Helpers;
using Microsoft.Win32;

namespace DORLATO.Dashboard.Client.Helpers
{
    /// <summary>
    /// The client's helpers factory (Factory.Instance.Helpers): each Create method hands out a new
    /// instance of the Library's or Interop's helper for that job; the threads helper and the
    /// callbacks queue are shared (Initializer.CreateHelpersFactory sets them).
    /// </summary>
    internal class HelpersFactory : IHelpersFactory
    {
        public string[] WindowsServices { get; set; }

        public IThreadsHelper ThreadsHelper { get; set; }

        public IQueueHandlerHelper<IWaitingCallback> CallbacksQueue { get; set; }

        /// <summary>
        /// Tells whether the caller runs on the UI thread; handed to every task manager.
        /// </summary>
        public Function<bool> CrossThreadChecker { get; set; }

        /// <summary>
        /// Runs a procedure on the UI thread; handed to every task manager.
        /// </summary>
        public Procedure<Procedure> CrossThreadInvoker { get; set; }

        /// <summary>
        /// Raised for an exception that a helper's thread did not handle.
        /// </summary>
        public event ThreadExceptionEventHandler UnhandledException;

        /// <summary>
        /// The launcher that App needs before the factories exist (a corrupted settings file is
        /// handled first); its process helper is given once the factories are set.
        /// </summary>
        public static IProcessLauncherHelper StaticCreateProcessLauncherHelper()
        {
            return new ProcessLauncherHelper();
        }

        public IThreadsHelper CreateThreadsHelper()
        {
            var threadsHelper = new ThreadsHelper();
            threadsHelper.UnhandledException += (sender, e) => OnUnhandledException(e);
            return threadsHelper;
        }

        private void OnUnhandledException(ThreadExceptionEventArgs e)
        {
            ThreadExceptionEventHandler handler = UnhandledException;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public ITaskManager CreateTaskManager()
        {
            return new TaskManager(ThreadsHelper)
                       {
                           CrossThreadChecker = CrossThreadChecker,
                           CrossThreadInvoker = CrossThreadInvoker
                       };
        }

        public IProcessLauncherHelper CreateProcessLauncherHelper()
        {
            return new ProcessLauncherHelper(CreateProcessHelper());
        }

        public IDevicesHelper CreateDeviceHelper()
        {
            return new DevicesHelper();
        }

        public IWifiHelper CreateWifiHelper()
        {
            return new WifiHelper();
        }

        public IRasHelper CreateRasHelper()
        {
            return new RasConnectionService();
        }

        public IRasHelper CreateRtcHelper()
        {
            return new RasConnectionService();
        }

        public ILockHelper CreateLockHelper()
        {
            return new LockHelper();
        }

        public ITimeoutMethodHelper CreateTimeoutMethodHelper()
        {
            return new TimeoutMethodHelper();
        }

        public ISimHelper CreateSimHelper()
        {
            return new SimHelper();
        }

        public ISmsStoreHelper CreateSmsStoreHelper()
        {
            return new SmsStoreHelper();
        }

        public IWebHelper CreateWebHelper()
        {
            return new WebHelper();
        }

        public IRegistryHelper CreateRegistryHelper(RegistryView view)
        {
            return new RegistryHelper(view);
        }

        public IAdaptersHelper CreateAdaptersHelper()
        {
            return new AdapterMonitor();
        }

        /// <summary>
        /// The routes are read in this process and written through the admin service.
        /// </summary>
        public IRoutingHelper CreateRoutingHelper()
        {
            var routingService = new RoutingService();
            routingService.SetAdminRoutingHelper(DORLATO.DashBoard.Core.Factory.Instance.AdminHelpers.CreateAdminRoutingHelper());
            return routingService;
        }

        public IProcessHelper CreateProcessHelper()
        {
            return new ProcessHelper();
        }

        public IShutdownWindowsHelper CreateShutdownHelper()
        {
            return new ShutdownWindowsHelper();
        }

        public IQueueHandlerHelper<T> CreateAsynchronousHelper<T>()
        {
            return new QueueWorker<T>(ThreadsHelper);
        }

        public IOverflowHandler CreateOverflowHandler()
        {
            return new SignalThrottle();
        }

        public IPhoneNumberHelper CreatePhoneNumberHelper()
        {
            return new PhoneNumberFormatter();
        }

        public IFrameworkInfoHelper CreateFrameworkInfosHelper()
        {
            return new FrameworkInfoHelper();
        }

        public IRemoteAssistanceHelper CreateRemoteAssistanceHelper()
        {
            return new RemoteAssistanceLauncher();
        }

        public INdisHelper CreateNdisHelper(INdisApiHelper ndisApiHelper)
        {
            return new NdisHelper(ndisApiHelper);
        }

        public IProcessVerifierHelper CreateProcessVerifier()
        {
            return new ProcessVerifier();
        }

        public IActionsLoop CreateActionsLoop()
        {
            return new ActionsLoop();
        }

        public IWebClient CreateWebClient()
        {
            return new WebClient();
        }

        public ISingleThreadAppartementHelper CreateSingleThreadAppartementHelper()
        {
            return new ApartmentQueueInvoker(ThreadsHelper);
        }

        /// <summary>
        /// File copies into protected folders are the admin service's work.
        /// </summary>
        public IFilesHelper CreateFilesHelper()
        {
            return DORLATO.DashBoard.Core.Factory.Instance.AdminHelpers.CreateAdminFilesHelper();
        }

        public IPortsHelper CreatePortsHelper()
        {
            return new PortsHelper();
        }

        public IVCardHelper CreateVCardHelper()
        {
            return new VCardSerializer();
        }

        public IWindowsServicesHelper CreateWindowsServicesHelper()
        {
            return new WindowsServicesHelper();
        }

        public ICommandLineHelper CreateCommandLineHelper()
        {
            return new CommandLineParser();
        }

        public IUserAccountHelper CreateUserAccountHelper()
        {
            return new UserAccountHelper();
        }

        public IOrganizationsIdsHelper CreateOrganizationsIdsHelper()
        {
            return new OrganizationRegistry();
        }

        public IExecuteLatestHelper CreateExecuteLatestHelper()
        {
            return new ExecuteLatestHelper { TaskManager = CreateTaskManager() };
        }

        /// <summary>
        /// The task manager's latest-only scheduling serves the handle- and timer-based variants
        /// as well: one implementation stands in the tree.
        /// </summary>
        public IExecuteLatestHelper CreateExecuteLatestUsingHandlesHelper()
        {
            return CreateExecuteLatestHelper();
        }

        public IExecuteLatestHelper CreateExecuteLatestUsingTimersHelper()
        {
            return CreateExecuteLatestHelper();
        }

        public IPathsHelper CreatePathsHelper()
        {
            return new PathsHelper();
        }
    }
}
