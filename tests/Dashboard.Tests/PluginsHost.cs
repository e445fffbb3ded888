using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Library;
using DORLATO.Dashboard.Library.Helpers;
using DORLATO.Dashboard.Library.Properties;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace Dashboard.Tests
{
    /// <summary>
    /// The plug-ins of out/app/Plugins/, loaded once in the test host as the Library's factory wires
    /// them (an assembly already loaded is not loaded again, so every test that needs plug-ins shares
    /// these services). The caller sets the factory's helpers first.
    /// </summary>
    internal static class PluginsHost
    {
        public static readonly string Plugins = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../out/app/Plugins"));

        public static readonly Lazy<LibraryFactory> Library = new Lazy<LibraryFactory>(Load);

        [DllImport("__Internal")]
        private static extern void mono_dllmap_insert(IntPtr assembly, string dll, string func, string tdll, string tfunc);

        private static LibraryFactory Load()
        {
            // The loader loads plug-ins from their bytes, so Mono reads no dll.config beside them:
            // the mapping of RalroNex's dll.config is registered for the process.
            foreach (var map in XDocument.Load(Path.Combine(Plugins, "DORLATO.Dashboard.Plugins.RalroNex.dll.config")).Descendants("dllmap"))
                mono_dllmap_insert(IntPtr.Zero, (string)map.Attribute("dll"), null, Path.Combine(Plugins, (string)map.Attribute("target")), null);

            ExternalAssembliesSettings.Default["OperatorsPath"] = Path.Combine(Factory.Instance.LocalUserConfigurationPath, "Operators");
            ExternalAssembliesSettings.Default["PluginsPath"] = Plugins;
            ExternalAssembliesSettings.Default["DiscoverElementsUsingCustomAttributes"] = false;
            ExternalAssembliesSettings.Default["PluginsAvoidQuickRefresh"] = false;
            var library = new LibraryFactory();
            Factory.Instance.Library = library;
            IServices services = library.CreateServices();
            services.WebHelper = new WebHelper();
            var pluginHelper = new PluginHelper();
            pluginHelper.SetServices(services);
            services.PluginsHandler.PluginHelper = pluginHelper;
            services.PluginsHandler.Initialize();
            services.PluginsHandler.Start();
            return library;
        }
    }
}
