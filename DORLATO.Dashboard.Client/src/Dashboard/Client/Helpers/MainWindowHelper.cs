/*
 * Owns the application's main window and rebuilds it when the window-mode setting changes.
 * SettingsHelper and Services must be assigned first. Initialize then subscribes to the mode
 * change, and Start creates the first window through the task manager's InvokeInUI. Each new
 * window gets a main view chosen by the mode. Setting Current points the shared tray icon and the
 * application's MainWindow at it, and the window's ClosingAccepted is relayed to this helper's
 * subscribers.
 */
using DORLATO.Dashboard.Client.Common;
using DORLATO.Dashboard.Client.Interfaces;
using System;
using DORLATO.Dashboard.Client.Controls;
using DORLATO.Dashboard.Client.Views.FullView;
using DORLATO.Dashboard.Client.Views.LightView;
using DORLATO.Dashboard.Client.Windows;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.CoreUI.Helpers;
using ViewMode = DORLATO.Dashboard.Core.BusinessEntities.ViewMode;

namespace DORLATO.Dashboard.Client.Helpers
{
    internal class MainWindowHelper : NotifyObject
    {
        public ISettingsHelper SettingsHelper { get; set; }
        public IServices Services { get; set; }

        private MainWindow _current;
        public MainWindow Current
        {
            get { return _current; }
            private set { this.SetProperty("Current", ref _current, value, OnCurrentChanged); }
        }

        public Controls.NotifyIconControl NotifyIcon { get; private set; }

        public void Initialize()
        {
            SettingsHelper.Settings.WindowModeChanged += Settings_WindowModeChanged;
        }

        public void Start()
        {
            Services.TaskManager.InvokeInUI(CreateMainWindow);
        }

        public event EventHandler ClosingAccepted;

        private void OnCurrentChanged(MainWindow window)
        {
            // The tray icon is created once and reused; later windows only become its command
            // target.
            if (NotifyIcon == null)
            {
                NotifyIcon = new NotifyIconControl();
            }
            NotifyIcon.CommandsTarget = window;
            window.NotifyIconHelper = NotifyIcon.NotifyIconHelper;
            System.Windows.Application.Current.MainWindow = window;
        }

        private void mainWindow_ClosingAccepted(object sender, EventArgs e)
        {
			if (ClosingAccepted != null)
			{
				ClosingAccepted(sender, EventArgs.Empty);
			}
        }

        private void Settings_WindowModeChanged(object sender, EventArgs e)
        {
            ShowNewMainWindow();
        }

        private void CreateMainWindow()
        {
            var mainWindow = new MainWindow
                                 {
                                     SettingsHelper = Root.SettingsHelper,
                                     GroupId = CoreWindowIdentifiers.MainWindow
                                 };

            UpdateMainView(mainWindow);
            mainWindow.ClosingAccepted += mainWindow_ClosingAccepted;
            Current = mainWindow;
        }

        /// <summary>
        /// The old window is hidden before the new one is built and shown. On success, previous
        /// still holds the old window and is closed. On failure, the old window is shown again and
        /// made Current, and any new window that was created is closed instead.
        /// </summary>
        private void ShowNewMainWindow()
        {
            MainWindow previous = Current;
            if (previous != null)
            {
                previous.Hide();
            }

            try
            {
                CreateMainWindow();

                WindowVisibilityHelper.Show(Current);
            }
            catch (Exception ex)
            {
                TraceWriter.WriteException(TraceWriterLevel.Warning, DiagnosticSwitches.Gui, ex);

                if (previous != null)
                {
                    WindowVisibilityHelper.Show(previous);
                }

                // If CreateMainWindow threw after assigning Current, Current differs from previous
                // and that new window is the one to close. If it threw earlier, Current is still
                // previous, so nothing is closed.
                MainWindow newMainWindow = Current != previous ? Current : null;
                Current = previous;
                previous = newMainWindow;
            }

            CloseSilently(previous);
        }

        private void CloseSilently(MainWindow window)
        {
            if (window != null)
            {
                window.CloseSilently = true;
                // Detaching before Close means a ClosingAccepted raised by a replaced window is
                // not relayed.
                window.ClosingAccepted -= mainWindow_ClosingAccepted;
                window.Close();
            }
        }

        public void UpdateMainView(MainWindow mainWindow)
        {
            IMainView mainView = CreateMainView(SettingsHelper.Settings.WindowMode);
            mainView.Services = Services;
            mainView.SettingsHelper = SettingsHelper;
            mainWindow.MainView = mainView;
        }

        /// <summary>
        /// Light mode gets the light view; Full and any other value fall through to the full view.
        /// </summary>
        private static IMainView CreateMainView(ViewMode viewMode)
        {
            switch (viewMode)
            {
                case ViewMode.Light:
                    return new Views.LightView.View();

                case ViewMode.Full:
                default:
                    return new Views.FullView.View();
            }
        }
    }
}
