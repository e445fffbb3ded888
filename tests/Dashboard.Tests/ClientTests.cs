using System;
using System.Diagnostics;
using System.IO;
using DORLATO.Dashboard.Client.BusinessEntities;
using DORLATO.Dashboard.Client.Helpers;
using DORLATO.Dashboard.Client.Interfaces;
using DORLATO.Dashboard.Client.Properties;
using DORLATO.Dashboard.Client.ViewModel;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Installation;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Interop;
using DORLATO.Dashboard.Library;
using DORLATO.Dashboard.Library.Helpers;
using DORLATO.Dashboard.Settings.Helpers;
using DORLATO.Dashboard.Settings.UserScope;
using Microsoft.Win32;
using Xunit;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace Dashboard.Tests
{
    public class ClientTests
    {
        /// <summary>
        /// The client's start as Initializer runs it, without its windows: the factories, the
        /// services, the plug-in loader joined to the client and the services' properties. The
        /// operator saved at the last run (LatestOperator: the one the SIM's IMSI starts with, as
        /// the main window's IMSI handler saves it) selects its configuration again.
        /// </summary>
        [Fact]
        public void StartCreatesTheServicesWithTheHelpersOfTheClientFactory()
        {
            ClientStart.InDomain(StartCreatesTheServices);
        }

        /// <summary>
        /// The PIN the user asks to remember is kept per SIM in the generic settings, as the
        /// client's start registers their serializers; an unknown SIM gets the PIN saved with no
        /// SIM, nothing is given while remembering is off, and deleting forgets them all.
        /// </summary>
        [Fact]
        public void SavedPinsAreKeptPerSimWithTheOneOfNoSimAsFallback()
        {
            ClientStart.InDomain(SavedPinsAreKeptPerSim);
        }

        /// <summary>
        /// Remote assistance starts the program its installer registered under
        /// HKLM\SOFTWARE\DORLATO\RemoteAssistance, as the client's start joins its launcher, and
        /// answers false for a registered program that is missing. In a
        /// process of its own, whose registry is a folder of the test's (MONO_REGISTRY_PATH).
        /// </summary>
        [Fact]
        public void RemoteAssistanceStartsTheProgramItsInstallerRegistered()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "client-assistance-" + Guid.NewGuid().ToString("N"))).FullName;
            string saved = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH");
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(folder, "registry"));
            try
            {
                ClientStart.InProcess(typeof(ClientTests), "LaunchesRemoteAssistance");
            }
            finally
            {
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", saved);
                Directory.Delete(folder, true);
            }
        }

        private static void LaunchesRemoteAssistance()
        {
            string program = Path.Combine(Path.GetDirectoryName(Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH")), "assistance.exe");
            File.WriteAllText(program, "#!/bin/sh\ntouch \"$0.ran\"\n");
            Process.Start("chmod", "+x \"" + program + "\"").WaitForExit();
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\DORLATO\RemoteAssistance", "InstallPath", program);

            IServices services = ClientStart.Start();
            Assert.True(services.RemoteAssistanceHelper.LaunchRemoteAssistance());
            Assert.True(ClientStart.WaitFor(() => File.Exists(program + ".ran")));
            // A registered program that is missing starts nothing: false, the tab's failure message.
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\DORLATO\RemoteAssistance", "InstallPath", program + ".missing");
            Assert.False(services.RemoteAssistanceHelper.LaunchRemoteAssistance());
            services.Stop();
        }

        private static void SavedPinsAreKeptPerSim()
        {
            ClientStart.UseHttpAdminEndpoint();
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

        private static void StartCreatesTheServices()
        {
            ClientSettings.Default.LatestOperator = "20810";
            IServices services = ClientStart.Start();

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
            Assert.Equal(Path.Combine(ClientStart.AppFolder, "Plugins"), plugins.GetRootPath());
            Assert.Equal("GARRITRO", services.OperatorConfigurationService.Current.Code);
            services.Stop();
        }

        /// <summary>
        /// The first launch: the start tells it from the mark the installation left pending
        /// at the admin service (its stand-in), and the VPN manager turns the profile's
        /// auto-selection on; the mark is pending no more, the other marks stay.
        /// </summary>
        [Fact]
        public void FirstLaunchPendingAtTheAdminServiceTurnsVpnAutoSelectionOn()
        {
            ClientStart.InProcess(typeof(ClientTests), "FirstLaunch");
        }

        private static void FirstLaunch()
        {
            Process admin = HotspotTests.AdminService();
            try
            {
                var installer = new DORLATO.Dashboard.Service.Helper.AdminServiceWcfClient();
                installer.MarkFinishInstall(FinishInstallReason.FirstLaunch | FinishInstallReason.Reboot);
                Assert.False(LibrarySettings.Default.AutoSelectVpnProfile);

                IServices services = ClientStart.Start();
                Assert.True(services.IsFirstLaunch);
                Assert.True(LibrarySettings.Default.AutoSelectVpnProfile);
                Assert.Equal(FinishInstallReason.Reboot, installer.ShouldFinishInstall(FinishInstallReason.All));
                services.Stop();
            }
            finally
            {
                HotspotTests.Stop(admin);
            }
        }
    }
}
