using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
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
    /// thread (no application runs, so it is null, as in a program without windows), and its
    /// UserControl, the base of the router plug-in's settings control (022), so that the plug-in
    /// loader can list that assembly's types.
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
        /// Runs the type's static method in a new process (under Mono, as the test host, with its
        /// environment) whose entry assembly, beside the tests, stands for the client's exe: under
        /// Mono the plug-ins and operator configurations, loaded from their bytes, load in one
        /// application domain of a process only, and the other tests load them in theirs.
        /// </summary>
        public static void InProcess(Type type, string method)
        {
            string entry = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "client-" + Guid.NewGuid().ToString("N") + ".exe");
            var parameters = new CompilerParameters { OutputAssembly = entry, GenerateExecutable = true };
            parameters.ReferencedAssemblies.Add(type.Assembly.Location);
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(parameters,
                "[assembly: System.Reflection.AssemblyVersion(\"3.0.0.0\")] static class Entry { static void Main(string[] a) { try {" +
                " System.Type.GetType(a[0]).GetMethod(a[1], System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, null);" +
                " System.Environment.Exit(0); } catch (System.Exception e) { System.Console.Error.WriteLine(e); System.Environment.Exit(1); } } }");
            Assert.False(results.Errors.HasErrors);
            // The client's saved data and user settings in a folder of this run's own, so that no
            // earlier run's state takes part.
            string data = Path.Combine(Path.GetTempPath(), "client-data-" + Guid.NewGuid().ToString("N"));
            var start = new ProcessStartInfo("mono", "\"" + entry + "\" \"" + type.AssemblyQualifiedName + "\" " + method)
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
            };
            start.EnvironmentVariables["XDG_DATA_HOME"] = Path.Combine(data, "data");
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(data, "config");
            try
            {
                using (Process client = Process.Start(start))
                {
                    Task<string> errors = client.StandardError.ReadToEndAsync();
                    bool exited = client.WaitForExit(180000);
                    if (!exited)
                    {
                        client.Kill();
                    }
                    Assert.True(exited && client.ExitCode == 0, exited ? errors.Result : "timed out");
                }
            }
            finally
            {
                File.Delete(entry);
                if (Directory.Exists(data))
                {
                    Directory.Delete(data, true);
                }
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

        /// <summary>
        /// Waits up to 30 s for what the started services do in the background.
        /// </summary>
        public static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 300 && !condition(); i++)
            {
                System.Threading.Thread.Sleep(100);
            }

            return condition();
        }

        private static Assembly PresentationFramework()
        {
            return presentationFramework ?? (presentationFramework = CompileStandIn("PresentationFramework",
                "namespace System.Windows { public class Application : System.Windows.Threading.DispatcherObject { public static Application Current { get { return null; } } } }" +
                "namespace System.Windows.Controls { public class UserControl : System.Windows.DependencyObject { } }"));
        }

        private static Assembly PresentationCore()
        {
            return presentationCore ?? (presentationCore = CompileStandIn("PresentationCore",
                "namespace System.Windows.Interop { public enum RenderMode { Default, SoftwareOnly } }" +
                "namespace System.Windows.Media { public static class RenderOptions { public static System.Windows.Interop.RenderMode ProcessRenderMode { get; set; } } }" +
                "namespace System.Windows.Media.Animation { public abstract class Timeline : System.Windows.DependencyObject {" +
                " public static readonly System.Windows.DependencyProperty DesiredFrameRateProperty = System.Windows.DependencyProperty.RegisterAttached(\"DesiredFrameRate\", typeof(int?), typeof(Timeline), new System.Windows.PropertyMetadata(null)); } }"));
        }

        /// <summary>
        /// The stand-in of a WPF assembly (over Mono's WindowsBase), compiled from its source.
        /// </summary>
        private static Assembly CompileStandIn(string name, string source)
        {
            var parameters = new CompilerParameters { OutputAssembly = Path.Combine(Path.GetTempPath(), name + "-" + Guid.NewGuid().ToString("N") + ".dll") };
            parameters.ReferencedAssemblies.Add("WindowsBase.dll");
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(parameters, source);
            Assert.False(results.Errors.HasErrors);
            return Assembly.LoadFrom(parameters.OutputAssembly);
        }
    }
}
