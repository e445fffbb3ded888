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
    /// The plug-ins of out/app/Plugins/, loaded once in the test host (an assembly already loaded is
    /// not loaded again, so every test that needs plug-ins shares one plug-in service), and a
    /// Library factory whose services hold them.
    /// </summary>
    internal static class PluginsHost
    {
        public static readonly string Plugins = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../out/app/Plugins"));

        public static readonly Lazy<LibraryFactory> Library = new Lazy<LibraryFactory>(Load);

        [DllImport("__Internal")]
        private static extern void mono_dllmap_insert(IntPtr assembly, string dll, string func, string tdll, string tfunc);

        /// <summary>
        /// The loader loads plug-ins from their bytes, so Mono reads no dll.config beside them: the
        /// mappings of RalroNex's dll.config are registered for the process, before it loads.
        /// </summary>
        public static void Prepare()
        {
            foreach (var map in XDocument.Load(Path.Combine(Plugins, "DORLATO.Dashboard.Plugins.RalroNex.dll.config")).Descendants("dllmap"))
                mono_dllmap_insert(IntPtr.Zero, (string)map.Attribute("dll"), null, Path.Combine(Plugins, (string)map.Attribute("target")), null);
        }

        /// <summary>
        /// The plug-in service of the operator tests' application, which wires what every plug-in
        /// of the folder needs, under a Library factory of its own; the caller's factory settings
        /// are kept.
        /// </summary>
        private static LibraryFactory Load()
        {
            var factory = Factory.Instance;
            var saved = Tuple.Create(factory.Helpers, factory.Lists, factory.SpecificHelpers, factory.LocalUserConfigurationPath, factory.AllUsersConfigurationPath);
            IPluginsService plugins;
            using (new OperatorServicesTests())
                plugins = OperatorServicesTests.Application.Get().Plugins;
            factory.Helpers = saved.Item1;
            factory.Lists = saved.Item2;
            factory.SpecificHelpers = saved.Item3;
            factory.LocalUserConfigurationPath = saved.Item4;
            factory.AllUsersConfigurationPath = saved.Item5;

            var library = new LibraryFactory();
            factory.Library = library;
            IServices services = library.CreateServices();
            services.PluginsHandler = plugins;
            services.WebHelper = new WebHelper();
            return library;
        }
    }
}
