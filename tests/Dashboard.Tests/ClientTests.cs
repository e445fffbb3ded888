using System;
using System.CodeDom.Compiler;
using System.IO;
using Microsoft.CSharp;
using DORLATO.Dashboard.Client.BusinessEntities;
using DORLATO.Dashboard.Client.Helpers;
using DORLATO.Dashboard.Client.Interfaces;
using DORLATO.Dashboard.Client.Properties;
using DORLATO.Dashboard.Client.ViewModel;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Interop;
using DORLATO.Dashboard.Library;
using DORLATO.Dashboard.Library.Helpers;
using DORLATO.Dashboard.Settings.Helpers;
using Xunit;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace Dashboard.Tests
{
    public class ClientTests
    {
        /// <summary>
        /// The client's start as Initializer runs it, without its windows: the factories, the
        /// services, the plug-in loader joined to the client and the services' properties.
        /// </summary>
        [Fact]
        public void StartCreatesTheServicesWithTheHelpersOfTheClientFactory()
        {
            RunInClientDomain(StartCreatesTheServices);
        }

        /// <summary>
        /// The PIN the user asks to remember is kept per SIM in the generic settings, as the
        /// client's start registers their serializers; an unknown SIM gets the PIN saved with no
        /// SIM, nothing is given while remembering is off, and deleting forgets them all.
        /// </summary>
        [Fact]
        public void SavedPinsAreKeptPerSimWithTheOneOfNoSimAsFallback()
        {
            RunInClientDomain(SavedPinsAreKeptPerSim);
        }

        private static void SavedPinsAreKeptPerSim()
        {
            UseHttpAdminEndpoint();
            Initializer.InitializeFactories();
            string folder = Path.Combine(Path.GetTempPath(), "client-pins-" + Guid.NewGuid().ToString("N"));
            Factory.Instance.LocalUserConfigurationPath = folder;
            Initializer.RegisterSerializers();
            try
            {
                var pins = new PinViewModel { SettingsHelper = new GenericSettings() };
                pins.Save("SIM1", "1234");
                pins.Save(null, "0000");
                pins.Save("SIM1", "4321");

                var later = new PinViewModel { SettingsHelper = new GenericSettings() };
                Assert.Equal("4321", later.GetSavedPin("SIM1"));
                Assert.Equal("0000", later.GetSavedPin("SIM2"));
                Assert.Equal("0000", later.GetSavedPin(null));

                PasswordSettings.Default["CanRememberPin"] = false;
                Assert.Null(later.GetSavedPin("SIM1"));
                PasswordSettings.Default["CanRememberPin"] = true;

                later.DeleteSavedPinCode();
                Assert.Null(pins.GetSavedPin("SIM1"));
            }
            finally
            {
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
        }

        /// <summary>
        /// The settings helper of the client as far as the PIN memory uses it: the generic settings
        /// in their folder.
        /// </summary>
        private sealed class GenericSettings : ISettingsHelper
        {
            public GenericSettings()
            {
                GenericSettingsHelper = Factory.Instance.Library.CreateMultiplePersistentsElementsHelper();
                GenericSettingsHelper.Folder = GlobalSettings.Default.GenericSettingsFolder;
            }

            public UserSettings Settings { get; private set; }

            public IMultiplePersistentsElementsHelper GenericSettingsHelper { get; set; }

            public INotificationHandler NotificationHandler { get; set; }

            public void Initialize()
            {
            }

            public void LoadSettings(SettingsSection section)
            {
            }

            public void Reset(SettingsSection section)
            {
            }

            public void SaveSettings()
            {
            }

            public ActionStatus CanChangeSettings(SettingsChangesAction action, IWindow ownerWindow)
            {
                return ActionStatus.Failed;
            }
        }

        /// <summary>
        /// Runs the check in an application domain whose entry assembly stands for the client's
        /// exe (Mono has no WPF, so the exe itself cannot be its entry): the start reads its
        /// version and folder from the entry assembly.
        /// </summary>
        private static void RunInClientDomain(CrossAppDomainDelegate check)
        {
            string entry = Path.Combine(Path.GetTempPath(), "client-entry-" + Guid.NewGuid().ToString("N") + ".exe");
            var parameters = new CompilerParameters { OutputAssembly = entry, GenerateExecutable = true };
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(parameters,
                "[assembly: System.Reflection.AssemblyVersion(\"3.0.0.0\")] static class Entry { static void Main() { } }");
            Assert.False(results.Errors.HasErrors);

            var setup = new AppDomainSetup
                            {
                                ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                                ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile
                            };
            AppDomain domain = AppDomain.CreateDomain("client", null, setup);
            try
            {
                domain.ExecuteAssembly(entry);
                domain.DoCallBack(check);
            }
            finally
            {
                // The domain is left to the end of the run: once the start's code ran in it (the
                // Core's thread-safe collections are enough), Mono's AppDomain.Unload corrupts the
                // runtime, and the test host crashed (SIGSEGV) in a later test.
                File.Delete(entry);
            }
        }

        private static void StartCreatesTheServices()
        {
            UseHttpAdminEndpoint();
            Initializer.InitializeFactories();
            IServices services = Factory.Instance.Library.CreateServices();
            PluginsInitializer.Initialize(services);
            Initializer.InitializeServicesProps(services);

            Assert.IsType<HelpersFactory>(Factory.Instance.Helpers);
            Assert.IsType<TaskManager>(services.TaskManager);
            Assert.IsType<ProcessLauncherHelper>(services.Launcher);
            Assert.IsType<ProcessHelper>(services.ProcessHelper);
            Assert.IsType<RoutingService>(services.RoutingHelper);
            Assert.Same(services.RoutingHelper, services.AdaptersHelper);
            Assert.IsType<WindowsServicesHelper>(services.WindowsServicesHelper);
            Assert.IsType<UserAccountHelper>(services.UserAccountHelper);
            Assert.IsType<RemoteAssistanceLauncher>(services.RemoteAssistanceHelper);
            Assert.IsType<SimHelper>(services.DongleService.SimService.SimHelper);
            Assert.IsType<WifiHelper>(services.WifiService.WifiHelper);
            Assert.Same(services.TaskManager.ThreadsHelper, Factory.Instance.Helpers.ThreadsHelper);

            Assert.Equal(Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location), "Drivers"), services.DevicesService.DriversPath);
            var plugins = (PluginService)services.PluginsHandler;
            Assert.Equal(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins"), plugins.GetRootPath());
        }

        /// <summary>
        /// Mono has no named pipes, which the admin service's client uses by default: its setting
        /// points it at an HTTP address on this machine (nothing is called here).
        /// </summary>
        private static void UseHttpAdminEndpoint()
        {
            DORLATO.Dashboard.Service.Helper.Properties.Settings.Default["AdminServiceLimitedAddress"] = "http://127.0.0.1:1/AdminServiceWcfLimited";
        }
    }
}
