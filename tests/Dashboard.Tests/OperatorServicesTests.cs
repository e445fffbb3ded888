using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration;
using DORLATO.Dashboard.Library;
using DORLATO.Dashboard.Library.Helpers;
using DORLATO.Dashboard.Library.Properties;
using Xunit;
using Factory = DORLATO.DashBoard.Core.Factory;
using MainConnectionType = DORLATO.DashBoard.Core.BusinessEntities.MainConnectionType;

namespace Dashboard.Tests
{
    /// <summary>
    /// The operator configurations (001, 002) and the service plug-ins, loaded from out/app/ as
    /// the program loads them, with the operator's web services stood in by stubs/operatorweb.
    /// </summary>
    public class OperatorServicesTests : IDisposable
    {
        private static readonly string AppFolder = FindAppFolder();
        private readonly string _directory;

        public OperatorServicesTests()
        {
            _directory = Path.Combine(Path.GetTempPath(), "dashboard-operators-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_directory);
            Factory.Instance.LocalUserConfigurationPath = _directory;
            Factory.Instance.AllUsersConfigurationPath = _directory;
            Factory.Instance.Lists = new ListsFactory();
            Factory.Instance.SpecificHelpers = new DORLATO.Dashboard.Helpers.Specific.SpecificHelpersFactory();
            Factory.Instance.Helpers = new Fake<IHelpersFactory>()
                .On("CreateLockHelper", a => new LockHelper())
                .On("CreateWebHelper", a => new WebHelper())
                .On("CreateWebClient", a => new DORLATO.Dashboard.Library.Helpers.WebClient())
                .On("CreateActionsLoop", a => new DORLATO.Dashboard.Interop.ActionsLoop())
                .On("CreateRegistryHelper", a => new RegistryHelper((Microsoft.Win32.RegistryView)a[0]))
                .Object;
            Factory.Instance.Library = new Fake<ILibraryFactory>()
                .On("get_ApplicationId", a => "test-installation")
                .On("get_EntryAssemblyVersionInfo", a => new VersionInfo { CurrentVersion = new Version(3, 0, 0, 0) })
                .Object;
            ExternalAssembliesSettings.Default["OperatorsPath"] = Path.Combine(AppFolder, "Operators");
            ExternalAssembliesSettings.Default["PluginsPath"] = Path.Combine(AppFolder, "Plugins");
            ExternalAssembliesSettings.Default["PluginsAvoidQuickRefresh"] = false;
        }

        public void Dispose()
        {
            ExternalAssembliesSettings.Default.Reload();
            UpdaterSettings.Default.Reload();
            try
            {
                Directory.Delete(_directory, true);
            }
            catch (IOException)
            {
            }
        }

        // --- Operator selection (D43) ---------------------------------------------------------

        [Fact]
        public void OperatorIsSelectedFromTheImsiOrForced()
        {
            var host = new MinimalServiceHost();
            host.Start();
            Assert.Equal(new[] { "3123", "GARRITRO" }, host.Operators.Select(o => o.Code).OrderBy(c => c));

            IOperatorConfiguration garritro = host.Select(new OperatorSelectionKey { Imsi = "208100123456789" });
            Assert.Equal("GARRITRO", garritro.Code);
            Assert.Equal("/Dashboard.Operators.GARRITRO;component/Resources/Logo.png", garritro.Logo);
            Assert.Equal("^20810", garritro.ImsiMetricsOf().Single());

            // The DORLATO configuration by its code, and as the defaults of an unknown SIM.
            Assert.Equal("3123", host.Select(new OperatorSelectionKey { Code = "3123" }).Code);
            IOperatorConfiguration unknown = host.Select(new OperatorSelectionKey { Imsi = "234150000000000" });
            Assert.Equal("3123", unknown.Code);
            Assert.Equal("DORLATO", unknown.Name);
            Assert.Equal(string.Empty, unknown.Urls.Consumption);
            Assert.Equal(string.Empty, unknown.MsisdnRetrievalConfiguration.MobileWebServiceUrl);

            // The GARRITRO switch wins over the SIM.
            host.ForceOperator("GARRITRO");
            Assert.Equal("GARRITRO", host.Current.Code);
            Assert.Equal("GARRITRO", host.Select(new OperatorSelectionKey { Imsi = "234150000000000" }).Code);
        }

        // --- Bearer publisher (D35) -----------------------------------------------------------

        [Fact]
        public void BearerIsPublishedWhenTheMainConnectionChanges()
        {
            var type = MainConnectionType.None;
            var main = new Fake<IMainConnectionService>().On("get_MainConnectionType", a => type);
            var dongle = new CompositeDevice();
            var services = new DashboardServices
                               {
                                   MainConnectionService = main.Object,
                                   DongleService = new Fake<IDongleService>().On("get_CurrentDongle", a => dongle).Object
                               };
            PluginService plugins = StartPlugins(services, "GARRITRO");
            Assert.Equal(0, ReadBearer());

            type = MainConnectionType.Wifi;
            main.Raise("MainConnectionChanged", this, EventArgs.Empty);
            Assert.Equal(1, ReadBearer());

            type = MainConnectionType.Mobile;
            dongle.NetworkInformation.IsRoaming = true;
            main.Raise("MainConnectionChanged", this, EventArgs.Empty);
            Assert.Equal(4, ReadBearer());

            // Stopped: the value is taken away.
            plugins.Stop();
            Assert.Null(ReadBearer());
        }

        private static object ReadBearer()
        {
            using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\DORLATO\Dashboard"))
            {
                return key == null ? null : key.GetValue("Bearer");
            }
        }

        // --- Building blocks ------------------------------------------------------------------

        /// <summary>
        /// The plug-ins of out/app/Plugins/ loaded and started for an operator, as LibraryFactory
        /// wires the plug-in service.
        /// </summary>
        private static PluginService StartPlugins(DashboardServices services, string operatorCode)
        {
            var host = new MinimalServiceHost();
            host.Start();
            host.Select(new OperatorSelectionKey { Code = operatorCode });
            services.TaskManager = services.TaskManager ?? new TaskManager(null);
            var helper = new PluginHelper();
            helper.SetServices(services);
            var plugins = new PluginService { TaskManager = services.TaskManager, PluginHelper = helper, DongleService = services.DongleService };
            plugins.SetOperatorConfigurationService(host);
            plugins.Initialize();
            plugins.Start();
            return plugins;
        }

        private static T Plugin<T>(PluginService plugins, string typeName)
        {
            return plugins.GetLoadedPlugins().OfType<T>().Single(p => p.GetType().Name == typeName);
        }

        /// <summary>
        /// out/app/ of the build: the operators and plug-ins are loaded from there.
        /// </summary>
        private static string FindAppFolder()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            while (folder != null && !File.Exists(Path.Combine(folder, "Dashboard.sln")))
            {
                folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
            }

            return Path.Combine(folder, "out", "app");
        }

        /// <summary>
        /// Stand-in for an interface: a call runs the handler given for its method name, or gives
        /// the default value of its type; handlers added to events are kept to be raised.
        /// </summary>
        internal sealed class Fake<T> : RealProxy
        {
            private readonly Dictionary<string, Func<object[], object>> _calls = new Dictionary<string, Func<object[], object>>();
            public readonly Dictionary<string, Delegate> Events = new Dictionary<string, Delegate>();

            public Fake() : base(typeof(T)) { }

            public T Object { get { return (T)GetTransparentProxy(); } }

            public Fake<T> On(string method, Func<object[], object> handler) { _calls[method] = handler; return this; }

            public void Raise(string name, object sender, EventArgs e)
            {
                Delegate handler;
                if (Events.TryGetValue(name, out handler))
                {
                    handler.DynamicInvoke(sender, e);
                }
            }

            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                var method = (MethodInfo)call.MethodBase;
                Func<object[], object> handler;
                object result = null;
                if (method.Name.StartsWith("add_", StringComparison.Ordinal))
                {
                    Delegate existing;
                    Events.TryGetValue(method.Name.Substring(4), out existing);
                    Events[method.Name.Substring(4)] = Delegate.Combine(existing, (Delegate)call.Args[0]);
                }
                else if (method.Name.StartsWith("remove_", StringComparison.Ordinal))
                {
                    Delegate existing;
                    if (Events.TryGetValue(method.Name.Substring(7), out existing))
                    {
                        Events[method.Name.Substring(7)] = Delegate.Remove(existing, (Delegate)call.Args[0]);
                    }
                }
                else if (_calls.TryGetValue(method.Name, out handler))
                {
                    result = handler(call.Args);
                }
                else if (method.ReturnType.IsValueType && method.ReturnType != typeof(void))
                {
                    result = Activator.CreateInstance(method.ReturnType);
                }

                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }
    }

    internal static class OperatorTestExtensions
    {
        public static IEnumerable<string> ImsiMetricsOf(this IOperatorConfiguration configuration)
        {
            return ((DORLATO.Dashboard.Core.Library.OperatorPlugin)configuration).ImsiMetrics.Select(m => m.Pattern);
        }
    }
}
