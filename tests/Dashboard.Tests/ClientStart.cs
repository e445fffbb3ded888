using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Reflection;
using DORLATO.Dashboard.Client.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Library.Properties;
using Microsoft.CSharp;
using Xunit;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace Dashboard.Tests
{
    /// <summary>
    /// The client's start under Mono, as ApplicationLoader runs it, in an application domain of its
    /// own. The one WPF piece swapped: PresentationCore, which Mono lacks, whose
    /// RenderOptions.ProcessRenderMode and Timeline.DesiredFrameRateProperty Initializer's
    /// SetGraphicsPerformances sets; a stand-in of those two, compiled here, answers for it. And
    /// PresentationFramework's Application.Current, which UI's thread-safe lists ask for the UI
    /// thread: no application runs, so it is null, as in a program without windows.
    /// </summary>
    internal static class ClientStart
    {
        public static readonly string AppFolder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../out/app"));

        private static Assembly presentationCore;
        private static Assembly presentationFramework;

        /// <summary>
        /// Runs the check in an application domain whose entry assembly stands for the client's
        /// exe (Mono has no WPF, so the exe itself cannot be its entry): the start reads its
        /// version and folder from the entry assembly.
        /// </summary>
        public static void InDomain(CrossAppDomainDelegate check)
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

        /// <summary>
        /// Mono has no named pipes, which the admin service's client uses by default: its setting
        /// points it at an HTTP address on this machine (nothing answers there unless a test
        /// sets another).
        /// </summary>
        public static void UseHttpAdminEndpoint()
        {
            DORLATO.Dashboard.Service.Helper.Properties.Settings.Default["AdminServiceLimitedAddress"] = "http://127.0.0.1:1/AdminServiceWcfLimited";
        }

        /// <summary>
        /// In the client's domain: the start of ApplicationLoader.Run up to services.Start(), with
        /// the plug-ins and operator configurations of out/app/ (the single-instance check, a WCF
        /// host over named pipes, and the windows after it are left out). Settings that point at
        /// stand-ins are set by the caller before.
        /// </summary>
        public static IServices Start()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) => args.Name.StartsWith("PresentationCore,", StringComparison.Ordinal) ? PresentationCore()
                : args.Name.StartsWith("PresentationFramework,", StringComparison.Ordinal) ? PresentationFramework() : null;
            if (((string)DORLATO.Dashboard.Service.Helper.Properties.Settings.Default["AdminServiceLimitedAddress"]).StartsWith("net.pipe:", StringComparison.Ordinal))
            {
                UseHttpAdminEndpoint();
            }

            ExternalAssembliesSettings.Default["PluginsPath"] = Path.Combine(AppFolder, "Plugins");
            ExternalAssembliesSettings.Default["OperatorsPath"] = Path.Combine(AppFolder, "Operators");

            Initializer.InitializeFactories();
            Initializer.Initialize();
            IServices services = Factory.Instance.Library.Services;
            Initializer.InitializeServicesProps(services);
            services.Initialize();
            services.Start();
            return services;
        }

        private static Assembly PresentationFramework()
        {
            if (presentationFramework == null)
            {
                var parameters = new CompilerParameters { OutputAssembly = Path.Combine(Path.GetTempPath(), "PresentationFramework-" + Guid.NewGuid().ToString("N") + ".dll") };
                parameters.ReferencedAssemblies.Add("WindowsBase.dll");
                CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(parameters,
                    "namespace System.Windows { public class Application : System.Windows.Threading.DispatcherObject { public static Application Current { get { return null; } } } }");
                Assert.False(results.Errors.HasErrors);
                presentationFramework = Assembly.LoadFrom(parameters.OutputAssembly);
            }

            return presentationFramework;
        }

        private static Assembly PresentationCore()
        {
            if (presentationCore == null)
            {
                var parameters = new CompilerParameters { OutputAssembly = Path.Combine(Path.GetTempPath(), "PresentationCore-" + Guid.NewGuid().ToString("N") + ".dll") };
                parameters.ReferencedAssemblies.Add("WindowsBase.dll");
                CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(parameters,
                    "namespace System.Windows.Interop { public enum RenderMode { Default, SoftwareOnly } }" +
                    "namespace System.Windows.Media { public static class RenderOptions { public static System.Windows.Interop.RenderMode ProcessRenderMode { get; set; } } }" +
                    "namespace System.Windows.Media.Animation { public abstract class Timeline : System.Windows.DependencyObject {" +
                    " public static readonly System.Windows.DependencyProperty DesiredFrameRateProperty = System.Windows.DependencyProperty.RegisterAttached(\"DesiredFrameRate\", typeof(int?), typeof(Timeline), new System.Windows.PropertyMetadata(null)); } }");
                Assert.False(results.Errors.HasErrors);
                presentationCore = Assembly.LoadFrom(parameters.OutputAssembly);
            }

            return presentationCore;
        }
    }
}
