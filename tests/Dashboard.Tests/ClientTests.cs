using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using DORLATO.Dashboard.Service.Helper;
using Microsoft.CSharp;
using DORLATO.Dashboard.Client.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Interop;
using DORLATO.Dashboard.Library;
using DORLATO.Dashboard.Library.Helpers;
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
        /// Runs the check in an application domain whose entry assembly stands for the client's
        /// exe (Mono has no WPF, so the exe itself cannot be its entry): the start reads its
        /// version and folder from the entry assembly. The domain stays loaded until the test host
        /// ends: after the start's code ran in it (the Core's thread-safe collections are enough),
        /// Mono's AppDomain.Unload leaves the runtime corrupted, and the host crashes (SIGSEGV)
        /// in a later test.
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
        /// Mono has no named pipes, which the admin service's client uses: it is pointed at an
        /// HTTP address on this machine, as the admin-service tests do (nothing is called here).
        /// </summary>
        private static void UseHttpAdminEndpoint()
        {
            const BindingFlags Static = BindingFlags.Static | BindingFlags.NonPublic;
            var endpoints = typeof(AdminServiceWcfClient).Assembly.GetType("DORLATO.ServiceEndpoints", true);
            endpoints.GetProperty("Binding", Static).SetValue(null, new BasicHttpBinding());
            endpoints.GetProperty("EndpointAddress", Static).SetValue(null, new EndpointAddress("http://127.0.0.1:1/AdminServiceWcf"));
        }
    }
}
