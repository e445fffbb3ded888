using DORLATO.Dashboard.Core.BusinessEntities;
using System;
using System.Threading;
using DORLATO.Dashboard.Client.BusinessEntities;
using DORLATO.Dashboard.Client.Common;
using DORLATO.Dashboard.Client.PrerequistesVerifier;
using DORLATO.Dashboard.Client.Windows;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.CoreUI.Helpers;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Client.Helpers
{
    /// <summary>
    /// Runs the client's start once App has set up the factories, and its end: a splash screen
    /// shows while the services are created (Initializer), joined and started on a background
    /// thread; then the single-instance check, the after-install verification and the main
    /// window (MainWindowHelper). When the user closes the main window, the services are stopped
    /// behind the stop splash screen and the application exits. A failure goes to
    /// ApplicationExceptionHandler, which reads State to know whether the start was under way.
    /// </summary>
    public class ApplicationLoader
    {
        private MainWindowHelper _mainWindowHelper;

        public ApplicationState State { get; set; }

        /// <summary>
        /// Raised once the services exist, before they are joined and started.
        /// </summary>
        public event EventHandler Initializing;

        public void RunAsync()
        {
            State = ApplicationState.Initializing;
            object splash = ShowSplashScreen();
            var thread = new Thread(() => Run(splash)) { IsBackground = true, Name = "ApplicationLoader" };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        private static object ShowSplashScreen()
        {
            var splash = new SplashScreenStart();
            splash.Show();
            return splash;
        }

        private void Run(object splash)
        {
            try
            {
                Initializer.Initialize();
                IServices services = Factory.Instance.Library.Services;
                OnInitializing();

                // A copy already running is brought to front and this one ends.
                if (!services.SingleInstanceService.RunSingleInstance())
                {
                    State = ApplicationState.Closing;
                    App.SafeExit(0);
                    return;
                }

                Initializer.InitializeServicesProps(services);
                services.Initialize();
                Root.SettingsHelper.LoadSettings(SettingsSection.Global | SettingsSection.SmsCenterNumber);
                Root.SettingsHelper.Initialize();
                services.Start();

                VerifyAfterInstall();

                _mainWindowHelper = new MainWindowHelper { Services = services, SettingsHelper = Root.SettingsHelper };
                _mainWindowHelper.ClosingAccepted += MainWindowHelper_ClosingAccepted;
                _mainWindowHelper.Initialize();
                _mainWindowHelper.Start();
                services.TaskManager.InvokeInUI(ShowMainWindow);
                State = ApplicationState.Loaded;
            }
            catch (Exception exception)
            {
                ApplicationExceptionHandler.UnhandledThreadExceptionHandler(this, new ThreadExceptionEventArgs(exception));
            }
            finally
            {
                UIInvoker.InvokeInApp(((SplashScreenStart)splash).Close);
            }
        }

        /// <summary>
        /// Started by Windows at logon ("AutoRun") with the silent start chosen, the client waits
        /// in the notification area; otherwise its main window shows.
        /// </summary>
        private void ShowMainWindow()
        {
            if (Initializer.IsAutoRun && Root.SettingsHelper.Settings.SilentRunAtWindowsStart)
            {
                _mainWindowHelper.NotifyIcon.NotifyIconHelper.NotifyIcon.Visible = true;
            }
            else
            {
                WindowVisibilityHelper.Show(_mainWindowHelper.Current);
            }
        }

        private void OnInitializing()
        {
            EventHandler handler = Initializing;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Registers the USB autorun and installs the drivers of the devices plugged in, each step
        /// traced.
        /// </summary>
        private static void VerifyAfterInstall()
        {
            var verifier = new AfterInstallVerifier();
            foreach (string step in verifier.DoWork())
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Medium, DiagnosticSwitches.Initialization, "After install: {0}", step);
            }
        }

        private void MainWindowHelper_ClosingAccepted(object sender, EventArgs e)
        {
            State = ApplicationState.Closing;
            var splash = new SplashScreenStop();
            splash.Show();
            IServices services = Factory.Instance.Library.Services;
            services.TaskManager.ExecuteBackground(() => Stop(services));
        }

        private static void Stop(IServices services)
        {
            try
            {
                services.Stop();
                services.SingleInstanceService.EndSingleInstance();
            }
            finally
            {
                App.SafeExit(0);
            }
        }
    }
}
