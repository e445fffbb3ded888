/*
 * Builds the client's start-up state: InitializeFactories fills the shared Factory.Instance with
 * concrete factories and configuration paths. Initialize then creates the library services and
 * wires the notification handler, settings helper and UI culture helper into Root. After that it
 * applies command-line switches and rendering settings and selects the stored operator. Initialize
 * reads Factory.Instance.Library, Client and CoreUI, so InitializeFactories has to have run first.
 * InitializeThemes registers and selects the theme dictionaries kept in Root, and
 * InitializeServicesProps registers the XML serializers and finishes the services' properties.
 * Most steps write to static shared objects such as Factory.Instance, Root, ClientSettings,
 * WindowStyleInfo and TraceWriter, so the order of calls decides which value wins.
 */
using Utils = DORLATO.DashBoard.Core.Utils;
using DiagnosticSwitches = DORLATO.Dashboard.Client.Common.DiagnosticSwitches;
using CompositeDeviceIdentifier = DORLATO.DashBoard.Core.BusinessEntities.CompositeDeviceIdentifier;
using ListsFactory = DORLATO.Dashboard.Client.Factories.ListsFactory;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using DORLATO.Dashboard.Client.BusinessEntities;
using DORLATO.Dashboard.Client.BusinessEntities.Serialization;
using DORLATO.Dashboard.Client.BusinessEntities.Serialization.Collections;
using DORLATO.Dashboard.Client.BusinessEntities.Serialization.Nested;
using DORLATO.Dashboard.Client.Common;
using DORLATO.Dashboard.Client.Factories;
using DORLATO.Dashboard.Client.Helpers.Configuration;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Updates;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Helpers.Xml;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.CoreUI;
using DORLATO.Dashboard.CoreUI.Helpers;
using DORLATO.Dashboard.Interop;
using DORLATO.Dashboard.Library;
using DORLATO.Dashboard.Service.Helper;
using DORLATO.Dashboard.Settings.UserScope;
using DORLATO.Dashboard.UI.BusinessEntities;
using DORLATO.Dashboard.UI.Helpers;
using DORLATO.Dashboard.UI.Windows;
using DORLATO.SimEap.AuthLibrary;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Client.Helpers
{
    internal static class Initializer
    {
        /// <summary>
        /// Stays false unless an argument equal to AutoRun appears on the command line; only
        /// CheckAppArgs sets it.
        /// </summary>
        public static bool IsAutoRun { get; private set; }

        public static void Initialize()
        {
            // The handler must be on this services object before SettingsHelper copies it below
            // and before PluginsInitializer receives the services.
            IServices services = Factory.Instance.Library.CreateServices();

            // Assign notification handler
            services.NotificationHandler = Factory.Instance.Client.CreateNotificationHandler();
            services.NotificationHandler.OperatorService = services.OperatorConfigurationService;
            // Root keeps the same handler instance; InitializeServicesProps later hands it to the
            // devices service.
            Root.NotificationHandler = services.NotificationHandler;
            PluginsInitializer.Initialize(services);

            // Handle common exceptions
            services.OperatorConfigurationService.UnhandledException += ApplicationExceptionHandler.UnhandledDomainExceptionHandler;

            // Set before CheckAppArgs, whose english switch writes this helper's
            // CurrentCultureInfo.
            Root.UICultureHelper = Factory.Instance.CoreUI.UICultureHelper;
            Root.UICultureHelper.ThreadsHelper = services.TaskManager.ThreadsHelper;

            // One helper instance is shared by the services and the SettingsHelper, so the folder
            // assigned below applies to both.
            IMultiplePersistentsElementsHelper genericSettingsHelper = Factory.Instance.Library.CreateMultiplePersistentsElementsHelper();
            services.GenericSettingsHelper = genericSettingsHelper;
            Root.SettingsHelper = new SettingsHelper
            {
                NotificationHandler = services.NotificationHandler,
                GenericSettingsHelper = genericSettingsHelper
            };
            Root.SettingsHelper.GenericSettingsHelper.Folder = Client.Properties.GlobalSettings.Default.GenericSettingsFolder;

            // The choices depend on the lte command-line argument and are stored before the
            // culture section of the settings is loaded.
            Root.SettingsHelper.Settings.AllowedAccessTechnologiesChoices = GetAllowedAccessTechnologiesChoices();
            Root.SettingsHelper.LoadSettings(SettingsSection.Culture);

            // Default window transparency; the borders and borderless switches in CheckAppArgs run
            // afterwards and can replace it.
            WindowStyleInfo.Instance.AllowsTransparency = GetWindowsTransparency();

            // Check application arguments
            CheckAppArgs();
            // Follows CheckAppArgs so that the SoftwareOnlyRenderMode switch has already written
            // ClientSettings when the render mode is chosen.
            SetGraphicsPerformances();
            // Runs last so that a "GARRITRO" forced operator is already set before the stored operator
            // is selected.
            SelectLatestOperator();
        }

        /// <summary>
        /// Chooses the process render mode from ClientSettings and changes the default frame rate
        /// of every WPF Timeline to the configured animation rate. WPF throws when metadata for the
        /// same type is overridden a second time, so this may run only once per process.
        /// </summary>
        private static void SetGraphicsPerformances()
        {
            // Refresh rate for class MediaContext (default is 60Hz)
            if (ClientSettings.Default.UseSoftwareOnlyRenderMode)
            {
                GraphicsPerformancesHelper.ChangeProcessRenderMode(LocalRenderMode.SoftwareOnly);
            }
            else
            {
                GraphicsPerformancesHelper.ChangeProcessRenderMode(LocalRenderMode.Default);
            }

            // As a default, this value applies only to timelines that don't set DesiredFrameRate
            // themselves.
            System.Windows.PropertyMetadata metadata = new System.Windows.PropertyMetadata
            {
                DefaultValue = Client.Properties.GlobalSettings.Default.AnimationsFrameRate
            };

            System.Windows.Media.Animation.Timeline.DesiredFrameRateProperty.OverrideMetadata(typeof(System.Windows.Media.Animation.Timeline), metadata);
        }

        /// <summary>
        /// Returns the LTE list when any command-line element equals lte exactly, with matching
        /// case and as a whole argument; otherwise it returns the default list. Both lists come
        /// from GlobalSettings.
        /// </summary>
        private static System.Collections.Generic.List<MobileAccessTechnologyChoice> GetAllowedAccessTechnologiesChoices()
        {
            // Filtering of available setups
            var commandLineArgs = Environment.GetCommandLineArgs();
            bool isLteCarrier = commandLineArgs.Contains("lte");

            return isLteCarrier
                     ? Client.Properties.GlobalSettings.Default.LteAccessTechnologiesChoices
                     : Client.Properties.GlobalSettings.Default.DefaultAccessTechnologiesChoices;
        }

        /// <summary>
        /// A stored setting, when present, decides outright; for example, false gives
        /// AllowsTransparency false even on a newer system. Only when the setting is null does the
        /// Windows version decide, with Vista or later giving true.
        /// </summary>
        private static bool GetWindowsTransparency()
        {
            // Settings from installer for Windows uncapable of transparency
            bool? uncapable = ClientSettings.Default.UseTransparentWindows;
            if (uncapable != null)
            {
                return ClientSettings.Default.UseTransparentWindows.Value;
            }

            return WindowsVersions.IsEqualOrAbove(WindowsBrand.Vista);
        }

        private static void SelectLatestOperator()
        {
            OperatorSelectionKey key;
            var code = ClientSettings.Default.LatestOperator;
            // The operator saved is the one the SIM's IMSI starts with; an empty or missing one is
            // passed on as a null key rather than a key with an empty IMSI.
            if (string.IsNullOrEmpty(code))
            {
                key = null;
            }
            else
            {
                key = new OperatorSelectionKey { Imsi = code };
            }

            Factory.Instance.Library.Services
                                .OperatorConfigurationService
                                .Select(key);
        }

        /// <summary>
        /// Fills four ThemesHelper instances in Root with named resource dictionaries, then selects
        /// in each one the name stored in ClientSettings. In every group exactly one AddTheme call
        /// passes true.
        /// </summary>
        public static void InitializeThemes()
        {
            Root.RenderingSizeHelper = new ThemesHelper();
            Root.RenderingSizeHelper.AddTheme("SmallSize", "/DORLATO.Dashboard.Client;component/src/Dashboard/Client/Themes/RenderingSize/Small.xaml", false);
            Root.RenderingSizeHelper.AddTheme("NormalSize", "/DORLATO.Dashboard.Client;component/src/Dashboard/Client/Themes/RenderingSize/Normal.xaml", true);
            Root.RenderingSizeHelper.AddTheme("LargeSize", "/DORLATO.Dashboard.Client;component/src/Dashboard/Client/Themes/RenderingSize/Large.xaml", false);
            Root.RenderingSizeHelper.SelectTheme(ClientSettings.Default.ThemeRenderingSize);

            Root.ColorsHelper = new ThemesHelper();
            Root.ColorsHelper.AddTheme("LightColors", "/DORLATO.Dashboard.Client;component/src/Dashboard/Client/Themes/Colors/Default.xaml", true);
            Root.ColorsHelper.AddTheme("DarkColors", "/DORLATO.Dashboard.Client;component/src/Dashboard/Client/Themes/Colors/Fanciful.xaml", false);
            Root.ColorsHelper.SelectTheme(ClientSettings.Default.ThemeColors);

            // isStandardTheme is the inverse, so exactly one control theme gets true:
            // SecondaryTheme on Windows 7 or later, StandardTheme before it.
            bool isWindows7OrAbove = WindowsVersions.IsEqualOrAbove(WindowsBrand.Seven);
            bool isStandardTheme = !isWindows7OrAbove;

            Root.ThemesHelper = new ThemesHelper();
            Root.ThemesHelper.AddTheme("StandardTheme", "/DORLATO.Dashboard.Client;component/src/Dashboard/Client/Themes/Controls/Default/Global.xaml", isStandardTheme);
            Root.ThemesHelper.AddTheme("SecondaryTheme", "/DORLATO.Dashboard.Client;component/src/Dashboard/Client/Themes/Controls/Fanciful/Global.xaml", isWindows7OrAbove);
            Root.ThemesHelper.SelectTheme(ClientSettings.Default.ThemeTemplates);

            Root.IconsHelper = new ThemesHelper();
            Root.IconsHelper.AddTheme("StandardIcons", "/DORLATO.Dashboard.Client;component/src/Dashboard/Client/Themes/Icons/Default/Global.xaml", true);
            Root.IconsHelper.SelectTheme(ClientSettings.Default.ThemeIcons);
        }

        /// <summary>
        /// Fills the process-wide Factory.Instance in a fixed order: configuration paths first,
        /// then the concrete factories, then the helpers factory. The admin helpers come last and
        /// depend on whether the process runs as administrator. The local user path is an empty
        /// string when InitializeConfigDirectory fails.
        /// </summary>
        public static void InitializeFactories()
        {
            IFactory factory = Factory.Instance;
            factory.LocalUserConfigurationPath = InitializeLocalUserConfigDirectory();
            factory.AllUsersConfigurationPath = InitializeAllUsersConfigDirectory();

            factory.Client = new ClientFactory();
            factory.Lists = new ListsFactory();
            factory.WindowsFactory = new WindowsFactory();
            factory.MsgBoxFactory = new MsgBoxWindowHelper();
            factory.SingleInstance = new SingleInstanceFactory();
            factory.Authenticator = new AuthenticatorFactory();
            factory.SpecificHelpers = new Dashboard.Helpers.Specific.SpecificHelpersFactory();
            factory.Library = new LibraryFactory();
            factory.CoreUI = new CoreUIFactory();

            factory.Helpers = CreateHelpersFactory();

            InitializeAdminHelpersFactory(factory);
        }

        /// <summary>
        /// AdminProxyHelpers is always set. AdminHelpers is a separate admin-process factory only
        /// when the current Windows identity is in the Administrators role; otherwise it is the
        /// very same proxy instance.
        /// </summary>
        private static void InitializeAdminHelpersFactory(IFactory factory)
        {
            factory.AdminProxyHelpers = new ProxyAdminHelpersFactory();

            if (IsAdminProcess())
            {
                factory.AdminHelpers = new AdminProcessHelpersFactory();
            }
            else
            {
                factory.AdminHelpers = factory.AdminProxyHelpers;
            }
        }

        /// <summary>
        /// True when the current Windows identity belongs to the built-in Guest role.
        /// </summary>
        public static bool IsGuestProcess()
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            var principal = new WindowsPrincipal(identity);
            bool isGuest = principal.IsInRole(WindowsBuiltInRole.Guest);
            return isGuest;
        }

        private static bool IsAdminProcess()
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            var principal = new WindowsPrincipal(identity);
            bool isAdmin = principal.IsInRole(WindowsBuiltInRole.Administrator);
            return isAdmin;
        }

        /// <summary>
        /// Resolves the configured all-users path against the folder of the entry executable; a
        /// rooted setting makes Path.Combine return that setting unchanged. The folder is not
        /// created here.
        /// </summary>
        private static string InitializeAllUsersConfigDirectory()
        {
            Assembly assembly = Assembly.GetEntryAssembly();
            string directory = Path.GetDirectoryName(assembly.Location);

            directory = Path.Combine(directory, Client.Properties.GlobalSettings.Default.AllUsersConfigurationPath);

            return directory;
        }

        private static string InitializeLocalUserConfigDirectory()
        {
            return InitializeConfigDirectory(Environment.SpecialFolder.LocalApplicationData);
        }

        /// <summary>
        /// Builds the special folder, then the entry assembly's company, then its product as nested
        /// folders, creates them and returns the path. A missing attribute drops its level, so no
        /// company attribute gives the special folder followed by the product. Any exception is
        /// traced under the Initialization switch and yields an empty string instead of a path.
        /// </summary>
        private static string InitializeConfigDirectory(Environment.SpecialFolder root)
        {
            try
            {
                Assembly assembly = Assembly.GetEntryAssembly();
                string directory = Environment.GetFolderPath(root);

                // Only the first attribute found is used when several are returned.
                object[] result = assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), true);
                if (result.Length > 0)
                {
                    var companyAttr = (AssemblyCompanyAttribute)result[0];
                    directory = Utils.CombinePaths(directory, companyAttr.Company);
                }

                result = assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), true);
                if (result.Length > 0)
                {
                    var productAttr = (AssemblyProductAttribute)result[0];
                    directory = Utils.CombinePaths(directory, productAttr.Product);
                }

                // Creates every missing level and does nothing when the folder already exists.
                Directory.CreateDirectory(directory);

                return directory;
            }
            catch (Exception exception)
            {
                TraceWriter.WriteException(TraceWriterLevel.Error, DiagnosticSwitches.Initialization, exception);
                return string.Empty;
            }
        }

        /// <summary>
        /// Creates the helpers factory used app-wide, with ThreadsHelper set first. Its callbacks
        /// queue calls each queued IWaitingCallback and swallows the errors they throw. Thread
        /// checks and cross-thread invocation go through UIInvoker, and the factory's
        /// UnhandledException event is routed to ApplicationExceptionHandler.
        /// </summary>
        private static IHelpersFactory CreateHelpersFactory()
        {
            HelpersFactory factory = new HelpersFactory();

            factory.ThreadsHelper = factory.CreateThreadsHelper();

            var queueHelper = factory.CreateAsynchronousHelper<IWaitingCallback>();
            queueHelper.Action = c => c.Call();
            queueHelper.SwallowErrors = true;
            factory.CallbacksQueue = queueHelper;

            factory.CrossThreadChecker = UIInvoker.IsInAppUI;
            factory.CrossThreadInvoker = UIInvoker.InvokeInApp;
            factory.UnhandledException += ApplicationExceptionHandler.UnhandledThreadExceptionHandler;

            return factory;
        }

        /// <summary>
        /// Applies command-line switches in argument order. Each argument must match a case label
        /// exactly; unmatched ones, such as the executable path that GetCommandLineArgs returns
        /// first, fall through. Where switches write the same value, the later one wins, so borders
        /// followed by borderless leaves transparency on.
        /// </summary>
        private static void CheckAppArgs()
        {
            // Application is beta, debug file is forced
            if (Client.Properties.GlobalSettings.Default.IsBetaVersion)
            {
                TraceWriter.ActivateFileDebugOnly(TraceWriterLevel.Error);
                TraceWriter.WriteLine(TraceWriterLevel.Error, DiagnosticSwitches.Initialization, "Debug is activated due to beta mode");
            }

            var commandLineArgs = Environment.GetCommandLineArgs();

            foreach (var arg in commandLineArgs)
            {
                switch (arg)
                {
                    // USED ONLY FOR D&M
                    case "GARRITRO":
                        Factory.Instance.Library.Services.OperatorConfigurationService.ForceOperator("GARRITRO");
                        break;

                    // Argument used to launch traces through modal windows
                    case "windebug":
                        TraceWriter.ActivateVisualDebug(TraceWriterLevel.Error);
                        break;

                    case "debug":
                        TraceWriter.ActivateFileDebugOnly(TraceWriterLevel.Error);
                        break;

                    // Argument used to write all traces without tooltip backup in notification area
                    // This mode is prefered for formalization because no other data is written if this argument is passed
                    case "advanced":
                        TraceWriter.ActivateDebugLevel(TraceWriterLevel.Advanced);
                        break;

                    // Argument used to write all traces
                    case "expert":
                        TraceWriter.ActivateDebugLevel(TraceWriterLevel.Expert);
                        break;

                    // Argument used to write less traces
                    case "user":
                        TraceWriter.ActivateDebugLevel(TraceWriterLevel.User);
                        break;

                    case "borders":
                        WindowStyleInfo.Instance.AllowsTransparency = false;
                        break;

                    case "borderless":
                        WindowStyleInfo.Instance.AllowsTransparency = true;
                        break;

                    case "theme":
                        Root.IsRandomThemes = true;
                        break;

                    case "english":
                        Root.UICultureHelper.CurrentCultureInfo = new System.Globalization.CultureInfo("en-US");
                        break;

                    case "SoftwareOnlyRenderMode":
                        ClientSettings.Default.UseSoftwareOnlyRenderMode = true;
                        break;

                    case "AutoRun":
                        IsAutoRun = true;
                        break;

                    case "XmlConfigFilesOnly":
                        AbstractPersistentElement.EncryptionDisabled = true;
                        break;

                    case "NDIS":
                        // The flags are OR-ed in, so passing both NDIS and RAS allows both
                        // connection types.
                        Factory.Instance.Library.AdminAllowedMobileConnectionType |= MobileConnectionType.Ndis;
                        break;

                    case "RAS":
                        Factory.Instance.Library.AdminAllowedMobileConnectionType |= MobileConnectionType.Ras;
                        break;
                }
            }
        }

        /// <summary>
        /// Registers the XML serializers, lets the library fill the services, then sets the plugin
        /// list and the devices service's handler and drivers path. The handler is read from
        /// Root.NotificationHandler, which Initialize assigns.
        /// </summary>
        public static void InitializeServicesProps(IServices services)
        {
            RegisterSerializers();

            Factory.Instance.Library.InitializeServicesProps(services);

            services.PluginsHandler.SpecificPlugins = Client.Properties.GlobalSettings.Default.SpecificPlugins;

            services.DevicesService.NotificationHandler = Root.NotificationHandler;
            services.DevicesService.DriversPath = GetDriversPath();
        }

        /// <summary>
        /// The drivers stand beside the exe: the entry assembly's folder, which App also keeps as
        /// MainAssemblyDirectory (read here without App, the WPF application class, so that this
        /// part of the start runs without WPF).
        /// </summary>
        private static string GetDriversPath()
        {
            string mainAssemblyDirectory = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            return Utils.CombinePaths(mainAssemblyDirectory, Client.Properties.GlobalSettings.Default.DriversPath);
        }

        /// <summary>
        /// The nested registrations map NestedElement&lt;T&gt; to a concrete nested type through
        /// RegisterNestedSerializer. The others map collection or generic types directly to their
        /// serializable wrapper types.
        /// </summary>
        public static void RegisterSerializers()
        {
            RegisterNestedSerializer<Credentials, NestedCredentials>();
            RegisterNestedSerializer<WindowOptions, NestedWindowOptions>();
            RegisterNestedSerializer<System.Collections.Generic.List<string>, NestedStrings>();
            RegisterNestedSerializer<NamedElementsDictionary<PinContext>, NestedPinContexts>();
            RegisterNestedSerializer<NamedElementsDictionary<Interop.OrganizationsIds.Organization>, NestedOrganizations>();

            XmlSerializerHelper.RegisterSerializer<SimContainers<SimRepository>, SimContainersRepositories>();
            XmlSerializerHelper.RegisterSerializer<System.Collections.Generic.List<CompositeDeviceIdentifier>, CompositeDeviceIdentifiers>();
            XmlSerializerHelper.RegisterSerializer<System.Collections.Generic.List<Interop.OrganizationsIds.Organization>, Organizations>();
            XmlSerializerHelper.RegisterSerializer<ExtendedUpdateInfo<string>, StringExtendedUpdateInfo>();
        }

        /// <summary>
        /// The constraint requires the concrete type to derive from NestedElement&lt;TElement&gt;
        /// and have a parameterless constructor. Registration is keyed by the base type, so
        /// NestedElement&lt;Credentials&gt; maps to NestedCredentials.
        /// </summary>
        private static void RegisterNestedSerializer<TElement, TConcreteNestedElement>()
            where TConcreteNestedElement : NestedElement<TElement>, new()
        {
            XmlSerializerHelper.RegisterSerializer<NestedElement<TElement>, TConcreteNestedElement>();
        }
    }
}
