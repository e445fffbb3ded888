/*
 * Builds the application's object graph at startup in two phases. InitializeFactories fills the
 * shared Factory.Instance with concrete factories and the per-user config directory. Initialize
 * then creates Root.Services and the notification handler from those factories, hooks the
 * unhandled-exception events, applies the transparency setting and command-line switches, and
 * selects the last operator. Initialize calls Factory.Instance.Library and Client, so
 * InitializeFactories must run first. InitializeServices reads Root.NotificationHandler, so it
 * belongs after Initialize.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Serialization;

using DORLATO.DashBoard.Core;
using DORLATO.DashBoard.Core.ApplicationModelComponents;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.Interfaces;
using DORLATO.DashBoard.Interop;
using DORLATO.DashBoard.Library;

namespace DORLATO.DashBoard.Client
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Initializer")]
    static class Initializer
    {
        public static void Initialize()
        {
            // Services come first: the exception handler on the next line is built from them, and
            // the subscriptions below need PluginsHandler and OperatorConfigurationService.
            Root.Services = Factory.Instance.Library.CreateServices();
            Root.NotificationHandler = Factory.Instance.Client.CreateExceptionHandler(Root.Services);
            Root.Services.PluginsHandler.UnhandledException += ApplicationExceptionHandler.UnhandledDomainExceptionHandler;
            Root.Services.OperatorConfigurationService.UnhandledException += ApplicationExceptionHandler.UnhandledDomainExceptionHandler;
            WindowStyleInfo.Instance.AllowsTransparency = Properties.Settings.Default.AllowsTransparency;
            // Runs after the stored transparency setting is copied, so a "borders" argument
            // overrides it.
            CheckAppArgs();
            // Handlers are attached and switches applied before the operator is selected, so an
            // UnhandledException raised by OperatorConfigurationService here already reaches the
            // handler.
            Root.Services.OperatorConfigurationService.Select(Properties.Settings.Default.LatestOperator);
        }

        public static void InitializeFactories()
        {
            IFactory factory = Factory.Instance;
            // Resolved first, and the directory is created on disk as a side effect.
            factory.ConfigurationPath = InitializeConfigDirectory();
            factory.Client = new ClientFactory();
            factory.Library = CreateLibraryFactory();
            factory.SingleInstance = new Service.Helper.SingleInstanceFactory();
            factory.Authenticator = new SimEap.AuthLibrary.AuthenticatorFactory();
            // factory is the same object as Factory.Instance, so this line must follow the Library
            // assignment above, which CreateTaskManager depends on.
            factory.Helpers = new HelpersFactory { TaskManager = Factory.Instance.Library.CreateTaskManager() };
            if (Properties.Settings.Default.UseDorlatoServiceProxy)
            {
                factory.AdminHelpers = new Service.Helper.AdminHelpersFactory();
            }
            else
            {
                // With the proxy setting off, the helpers factory also serves as the admin
                // helpers. The cast throws InvalidCastException if it does not implement
                // IAdminHelpersFactory.
                factory.AdminHelpers = (IAdminHelpersFactory)factory.Helpers;
            }
        }

        /// <summary>
        /// Initializes the config directory.
        /// </summary>
        /// <returns>The config directory.</returns>
        private static string InitializeConfigDirectory()
        {
            Assembly currentAssembly = Assembly.GetEntryAssembly();
            // Example: with company attribute "Company" and product attribute "Product", the
            // result is <LocalApplicationData>\Company\Product. A missing attribute leaves that
            // level out.
            string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // Specific company information.
            object[] attributes = currentAssembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), true);
            if (attributes.Length > 0)
            {
                // Build companyInformation from defined attribute
                AssemblyCompanyAttribute companyInfo = (AssemblyCompanyAttribute)attributes[0];
                path = Utils.CombinePaths(path, companyInfo.Company);
            }
            // Specific product information.
            attributes = currentAssembly.GetCustomAttributes(typeof(AssemblyProductAttribute), true);
            if (attributes.Length > 0)
            {
                // Build productInformation from defined attribute
                AssemblyProductAttribute productInfo = (AssemblyProductAttribute)attributes[0];
                path = Utils.CombinePaths(path, productInfo.Product);
            }

            // Creates every missing level and does nothing if the directory already exists.
            Directory.CreateDirectory(path);
            return path;
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Library")]
        private static ILibraryFactory CreateLibraryFactory()
        {
            LibraryFactory factory = new LibraryFactory();
            // Captured now, on the calling thread, so work passed to CrossThreadInvoker later runs
            // on this thread's dispatcher. This method must therefore be called from the UI
            // thread.
            var currentDispatcher = Dispatcher.CurrentDispatcher;
            factory.CrossThreadInvoker = delegate(Procedure method)
            {
                InvokeWithDispatcher(currentDispatcher, method);
            };
            // Exceptions the library reports from its threads go to the same application handler.
            factory.UnhandledException += new System.Threading.ThreadExceptionEventHandler(ApplicationExceptionHandler.UnhandledThreadExceptionHandler);
            return factory;
        }

        private static void InvokeWithDispatcher(Dispatcher dispatcher, Procedure method)
        {
            // On the target thread, the method runs directly without going through the queue.
            // Otherwise Invoke blocks the caller until that dispatcher's thread has run the method
            // at Normal priority.
            if (dispatcher != Dispatcher.CurrentDispatcher)
            {
                dispatcher.Invoke
                    (
                        DispatcherPriority.Normal,
                        method
                    );
            }
            else
            {
                method();
            }
        }

        private static void CheckAppArgs()
        {
            // The first element is the program path. Each argument is compared exactly and
            // case-sensitively, unknown ones are ignored, and several switches can be combined.
            string[] args = Environment.GetCommandLineArgs();
            foreach (string arg in args)
            {
                switch (arg)
                {
                    case "debug":
                        TraceWriter.ActivateDebug();
                        break;
                    case "fileDebugOnly":
                        TraceWriter.ActivateFileDebugOnly();
                        break;
                    case "borders":
                        WindowStyleInfo.Instance.AllowsTransparency = false;
                        break;
                }
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "loader")]
        public static void InitializeServices(IServices services)
        {
            // Library-side setup runs first. The device service then gets the client's
            // notification handler, set in Initialize, and the absolute drivers folder.
            Factory.Instance.Library.InitializeServices(services);
            services.DevicesService.NotificationHandler = Root.NotificationHandler;
            services.DevicesService.DriversPath = GetDriversPath();
            // The extra type list lets the serializer handle SmsCollection objects inside
            // SimRepositories. The serializer is static, so one instance serves every
            // PersistentElement<SimRepositories>.
            PersistentElement<SimRepositories>.Serializer = new XmlSerializer(typeof(SimRepositories), new[] { typeof(SmsCollection) });
        }

        private static string GetDriversPath()
        {
            // A relative DriversPath setting resolves under the main assembly directory.
            return Utils.CombinePaths(App.MainAssemblyDirectory, Properties.Settings.Default.DriversPath);
        }
    }
}
