/*
 * Sets up and runs the WPF dashboard client. The static constructor runs once, before the first
 * App instance exists, and does the process-wide setup in a fixed order: it hooks exit and unload
 * logging, captures the UI dispatcher, validates the settings file, sets the working directory,
 * initializes the factories and finally launches any pending updater. Helpers from
 * Factory.Instance can only be created after InitializeFactories. The instance constructor creates
 * the ApplicationLoader, whose Initializing event logs environment details. Startup applies
 * themes, rejects guest processes and then runs the loader. SafeExit and the ProcessExit handler
 * both wait for critical thread regions before the process ends.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Configuration;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using DORLATO.Dashboard.Client.Common;
using DORLATO.Dashboard.Client.Helpers;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.BusinessEntities.Updates;
using DORLATO.Dashboard.CoreUI.Helpers;
using DORLATO.Dashboard.Interop;
using DORLATO.Dashboard.Resources.Client;
using DORLATO.Dashboard.Settings.UserScope;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Client
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        
        
        static App()
        {
            try
            {
                // Hooked first so that an exit triggered by a later step, such as SafeExit during
                // the settings check, still runs CurrentDomain_ProcessExit.
                InitializeAppEvents();
                // Initialisation de la classe UIInvoker qui permet à de s'executer une methode en ayant accès aux objets
                // de la WPF sans pour cela avoir sa méthode dans UIDispatcher et avoir de nombreux lock/transtypage
                UIInvoker.UIDispatcher = Dispatcher.CurrentDispatcher;

                // Comes from the static helper factory because Factory.Instance is not initialized
                // yet; its ProcessHelper is set later, only when an updater is about to run.
                IProcessLauncherHelper launcher = HelpersFactory.StaticCreateProcessLauncherHelper();

                CheckSettingsFile(launcher);

                // Runs before the factories are initialized, so anything they resolve against the
                // current directory uses the entry assembly's folder.
                InitializeEnvironmentDirectories();

                // Initialisation des autres fabriques
                Initializer.InitializeFactories();

                // Reinitialisation de timeOutHelper pour prendre en compte la fabrique
                UIInvoker.TimeoutMethodHelper = Factory.Instance.Helpers.CreateTimeoutMethodHelper();

                // A non-null UpdaterInfo marks a pending update; StartUpdater clears it before
                // launching.
                if (ClientSettings.Default.UpdaterInfo != null)
                {
                    // Before starting the updater, ensure the processHelper is initialized
                    launcher.ProcessHelper = Factory.Instance.Helpers.CreateProcessHelper();
                    StartUpdater(launcher);
                }
            
            }
            catch (Exception ex)
            {
                // The exception is shown and then swallowed, so the type initializer does not
                // fail; the application continues with whatever steps had completed.
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// If the process runs under a guest account, warns and exits with code 8. Any error during
        /// the check is only traced, and startup continues.
        /// </summary>
        private void CheckAccount()
        {
            try
            {
                if (Initializer.IsGuestProcess())
                {
                    Factory.Instance.MsgBoxFactory.Warn(null, WindowIdentifiers.DefaultWarn, UITextRes.GuestAccountForbidden);
                    SafeExit(8);
                }
            }
            catch (Exception ex)
            {
                TraceWriter.WriteException(TraceWriterLevel.Error, DiagnosticSwitches.Exceptions, ex);
            }
        }

        /// <summary>
        /// Classe principale de l'application
        /// </summary>
        public App()
        {
            // The loader must be stored through SetLoader first, because the handlers below
            // receive it through the Loader property.
            ApplicationLoader appLoader = new ApplicationLoader();
            SetLoader(appLoader);
            // Instantier ici toutes les classes qui demandent à référer à l'objet Loader
            AdminServiceRunningHandler.SetLoader(Loader);
            ApplicationExceptionHandler.SetLoader(Loader);

        }
        
        /// <summary>
        /// Permet que des methodes soit appelées lors de certains évènements de l'application.
        /// </summary>
        private static void InitializeAppEvents()
        {
            // ProcessExit flushes the trace output, while DomainUnload only writes a line.
            AppDomain.CurrentDomain.ProcessExit += CurrentDomain_ProcessExit;
            AppDomain.CurrentDomain.DomainUnload += CurrentDomain_DomainUnload;

            ApplicationExceptionHandler.ListenForAppDomain();
        }

        static private void InitializeEnvironmentDirectories()
        {
            MainAssembly = Assembly.GetEntryAssembly();
            // MainAssemblyDirectory and MainAssembly stay null until this runs.
            MainAssemblyDirectory = Path.GetDirectoryName(MainAssembly.Location);

            // Needed to prevent failure of finding content by assemblies that are only on AppDomain base directory
            Environment.CurrentDirectory = MainAssemblyDirectory;
        }

        /// <summary>
        /// Outcomes: a readable file does nothing. A corrupt file with Yes deletes the files and
        /// restarts. A corrupt file with No exits with code 2. A failure while deleting or
        /// restarting exits with code 3.
        /// </summary>
        static private void CheckSettingsFile(IProcessLauncherHelper launcher)
        {
            // Reading any setting forces the configuration file to load, so a malformed file
            // surfaces here as a ConfigurationException instead of later.
            try
            {
                // Check if file is corrupted
                string foo = ClientSettings.Default.AccessPointName;
            }
            catch (ConfigurationException configurationException)
            {
                // Offer to delete it
                MessageBoxResult deleteFile = MessageBox.Show(GlobalResources.CorruptedConfigFile, GlobalResources.CorruptedSettingsTitle, MessageBoxButton.YesNo);

                if (deleteFile == MessageBoxResult.Yes)
                {
                    try
                    {
                        // The iterator is lazy, so each File.Exists check in GetAllfilenames runs
                        // after the previous file has been deleted.
                        foreach (string filename in GetAllfilenames(configurationException))
                        {
                            File.Delete(filename);
                        }

                        // Restarts through the launcher so the settings are read again without the
                        // deleted files.
                        launcher.QuickRestart();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                        SafeExit(3);
                    }
                }
                else
                {
                    SafeExit(2);
                }
            }
           
        }

        /// <summary>
        /// Walks the InnerException chain recursively for as long as each inner exception is a
        /// ConfigurationException, and yields each Filename that exists. If an inner exception
        /// names a file that was already deleted, it is skipped. A null Filename fails File.Exists
        /// and is skipped too.
        /// </summary>
        private static IEnumerable<string> GetAllfilenames(ConfigurationException e)
        {
            if (File.Exists(e.Filename))
            {
                yield return e.Filename;
            }

            var innerConfigurationException = e.InnerException as ConfigurationException;

            if (innerConfigurationException != null)
            {
                foreach (string filename in GetAllfilenames(innerConfigurationException))
                {
                    yield return filename;
                }
            }
        }

        /// <summary>
        /// Instance de l'application utilisée pour afficher les fenêtres en foreground et les centrer.
        /// Instanciée au chargement de la première fenêtre.
        /// </summary>
        private ApplicationLoader Loader { get; set; }

        /// <summary>
        /// Subscribes to Initializing only for a non-null loader; a null loader just clears the
        /// property.
        /// </summary>
        private void SetLoader(ApplicationLoader loader)
        {
            Loader = loader;
            if (loader != null)
            {
                Loader.Initializing += Loader_Initializing;
            }
        }

    

        /// <summary>
        /// Writes the environment to the trace at Always level: the entry assembly, file version,
        /// working directory, OS, the three cultures, CLR, installed .NET versions, machine and
        /// process platforms, and the type of the specific helpers.
        /// </summary>
        private void Loader_Initializing(object sender, EventArgs e)
        {
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Always, DiagnosticSwitches.Infos, "Application: {0}", Assembly.GetEntryAssembly().FullName);
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Always, DiagnosticSwitches.Infos, "File Version: {0}", Factory.Instance.Library.EntryAssemblyVersionInfo.CurrentVersion);
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Always, DiagnosticSwitches.Infos, "Current Dir: {0}", Environment.CurrentDirectory);
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Always, DiagnosticSwitches.Infos, "OS: {0}", Environment.OSVersion);
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Always, DiagnosticSwitches.Infos, "Culture: Current {0}, Current UI {1}, Installed UI {2}", CultureInfo.CurrentCulture, CultureInfo.CurrentUICulture, CultureInfo.InstalledUICulture);
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Always, DiagnosticSwitches.Infos, "CLR: {0}", Environment.Version);
            IFrameworkInfoHelper frameworkHelper = Factory.Instance.Helpers.CreateFrameworkInfosHelper();
            string[] foo = frameworkHelper.GetVersions();
            // For example, versions {"4.0", "4.8"} are logged as "4.0, 4.8".
            string netFramework = string.Join(", ", foo);
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Always, DiagnosticSwitches.Infos, ".NET: {0}", netFramework);
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Always, DiagnosticSwitches.Infos, "Machine: {0}, Process: {1}",
                                            frameworkHelper.MachinePlatform, frameworkHelper.ProcessPlatform);
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Always, DiagnosticSwitches.Infos, "Specific Helpers: {0}", 
                                           Factory.Instance.SpecificHelpers.GetType().AssemblyQualifiedName);
        }

        /// <summary>
        /// Themes are applied before CheckAccount, so the guest warning box is already styled.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            Initializer.InitializeThemes();
            CheckAccount();

    
            Loader.RunAsync();
        }

        private static void CurrentDomain_DomainUnload(object sender, EventArgs e)
        {
            TraceWriter.WriteLine(TraceWriterLevel.Error, DiagnosticSwitches.Infos, "Unloading AppDomain");
        }

        private void Application_SessionEnding(object sender, SessionEndingCancelEventArgs e)
        {
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Error, DiagnosticSwitches.Infos, "User session ending: {0}", e.ReasonSessionEnding);
        }


        /// <summary>
        /// Waits for critical threads before logging the exit code, then flushes so the last trace
        /// lines are written before the process ends.
        /// </summary>
        static private void CurrentDomain_ProcessExit(object sender, EventArgs e)
        {
            // Ensure that we don't exit while others threads (ie: logging) are running
            WaitForCriticalThreads();

            TraceWriter.WriteFormattedLine(TraceWriterLevel.Warning, DiagnosticSwitches.Infos, "Process exiting with code = {0}", Environment.ExitCode);
            TraceWriter.Flush();
        }

        /// <summary>
        /// Looks for the pending updater's file. If it is missing, nothing happens and the setting
        /// is kept, so the check repeats at the next start.
        /// </summary>
        static private void StartUpdater(IProcessLauncherHelper launcher)
        {
            // Start the updater
            UpdateLauncherInfo updaterInfo = ClientSettings.Default.UpdaterInfo;

            try
            {
                // Avoid restart loop: remove updater from settings anyway
                if (File.Exists(updaterInfo.FileName))
                {
                  
                    // Cleared and saved before launching. If the updater restarts the client, the
                    // next static constructor finds no UpdaterInfo and does not start it again.
                    ClientSettings.Default.UpdaterInfo = null;
                    ClientSettings.Default.Save();

                    Update(launcher, updaterInfo);
                }
            }
            catch (Exception ex)
            {
                // A failed launch is only traced, so the client still starts.
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Always, DiagnosticSwitches.Infos, "Error starting updater {0} application will continue starting.", updaterInfo.FileName);
                TraceWriter.WriteException(TraceWriterLevel.Error, DiagnosticSwitches.Infos, ex);
            }
        }

        /// <summary>
        /// CloseDashboard chooses between restarting the client through the updater and starting
        /// the updater alongside the client. In the second case WaitForExit is forced to true
        /// first.
        /// </summary>
        private static void Update(IProcessLauncherHelper launcher, UpdateLauncherInfo updaterInfo)
        {
            if (updaterInfo.CloseDashboard)
            {
                launcher.QuickRestartAndBypassUac(updaterInfo);
            }
            else
            {
                updaterInfo.WaitForExit = true;
                launcher.StartAndBypassUac(updaterInfo);
            }
        }

        /// <summary>
        /// Ends the application with the given code. When Application.Current exists, Shutdown is
        /// invoked with exitCode through UIInvoker. Otherwise, for example before any App instance
        /// has been created, or when that call throws, the process ends with Environment.Exit.
        /// </summary>
        public static void SafeExit(int exitCode)
        {
            // Ensure that we don't exit while others threads (ie: logging) are running
            WaitForCriticalThreads();
                
            try
            {
                if (Current != null)
                {
                    UIInvoker.InvokeInApp(Current.Shutdown, exitCode);
                    return;
                }
            }
            catch (Exception ex)
            {
                TraceWriter.WriteException(TraceWriterLevel.Error, DiagnosticSwitches.Gui,ex);
            }
            Environment.Exit(exitCode);
        }

        /// <summary>
        /// Each link of Factory.Instance is checked, because SafeExit can run during the settings
        /// check, before InitializeFactories.
        /// </summary>
        private static void WaitForCriticalThreads()
        {
            if (Factory.Instance != null && Factory.Instance.Helpers != null && Factory.Instance.Helpers.ThreadsHelper != null)
            {
                Factory.Instance.Helpers.ThreadsHelper.WaitForCriticalThreadsRegions();
            }
        }

        public static Assembly MainAssembly { get; private set; }

        public static string MainAssemblyDirectory { get; private set; }
    }
}
