/*
 * Sends unhandled exceptions from the WPF dispatcher, and optionally from the AppDomain and other
 * threads, into one Handle path. Handle drops exception types listed in a settings file and
 * reports the rest. It then acts on the loader state: during startup it asks the user to continue,
 * restart or stop, and while closing it exits. SetLoader hooks the dispatcher at once, but waits
 * for the loader's Initializing event to hook exception overflow and power mode changes. Suspend
 * and resume toggle a shared SilentRestart flag that lets an overflow restart the application
 * without asking.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using Microsoft.Win32;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Client.BusinessEntities;
using DORLATO.Dashboard.Client.Common;
using DORLATO.Dashboard.Client.Properties;
using DORLATO.Dashboard.Client.Windows;
using DORLATO.Dashboard.UI.Helpers;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Resources.UI;
using DORLATO.Dashboard.Resources.Client;
using System.Windows.Threading;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Client.Helpers
{
    public class ApplicationExceptionHandler
    {
        private static IServices Services { get { return Factory.Instance.Library.Services; } }

        private static IProcessLauncherHelper Launcher { get { return Services == null ? null : Services.Launcher; } }

        /// <summary>
        /// Null until SetLoader runs; Handle then treats the state as None.
        /// </summary>
        private static ApplicationLoader Loader { get; set; }

        public static void SetLoader(ApplicationLoader loader)
        {
            Loader = loader;
            ListenForApplication();
            if (loader != null)
            {
                loader.Initializing += Loader_Initializing;
            }
        }

        private static void Loader_Initializing(object sender, EventArgs e)
        {
            ListenForOverflow();
        }

        /// <summary>
        /// Permet de surveiller les exceptions lancées en dehors de notre contrôle.
        /// </summary>
        public static void ListenForAppDomain()
        {
            AppDomain.CurrentDomain.UnhandledException += UnhandledDomainExceptionHandler;
        }

        private static void ListenForApplication()
        {
            Application.Current.DispatcherUnhandledException += UnhandledDispatcherExceptionHandler;
        }

        private static void ListenForOverflow()
        {
            Root.NotificationHandler.ExceptionOverflow += NotificationHandler_ExceptionOverflow;
            SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
        }

        public static void UnhandledDomainExceptionHandler(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                // ExceptionObject need not be an Exception, so any other object is wrapped with
                // its string form as the message.
                Exception ex = e.ExceptionObject as Exception;
                if (ex == null)
                {
                    ex = new ApplicationException(Convert.ToString(e.ExceptionObject));
                }
                Handle(ex);
            }
            catch
            {
                //Pantalonnade d'usage
            }
        }

        public static void UnhandledThreadExceptionHandler(object sender, ThreadExceptionEventArgs e)
        {
            try
            {
                Handle(e.Exception);
            }
            catch
            {
                //Pantalonnade d'usage
            }
        }

        public static void UnhandledDispatcherExceptionHandler(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            try
            {
                Handle(e.Exception);
            }
            catch
            {
                //Pantalonnade d'usage
            }
            // Marking the exception handled keeps the dispatcher from ending the application once
            // it has been reported.
            e.Handled = true;
        }

        private static void Handle(Exception e)
        {
            // Ignored types are still written to the trace log, but they are never shown and never
            // trigger the restart question.
            if (IsIgnoredException(e))
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Error, DiagnosticSwitches.Exceptions, "Ignored exception {0}", e.Message);
                TraceWriter.WriteException(TraceWriterLevel.Critical, DiagnosticSwitches.Exceptions, e);
                return;
            }

            // Without a notification handler, the exception is traced and shown in a plain message
            // box instead.
            if (Root.NotificationHandler != null)
            {
                Root.NotificationHandler.Handle(null, WindowIdentifiers.DefaultPopupException, e);
            }
            else
            {
                TraceWriter.WriteException(TraceWriterLevel.Critical, DiagnosticSwitches.Exceptions, e);
                MessageBox.Show(e.Message, Titles.Warning);
            }

            // Only None and Initializing lead to the restart question, and only Closing leads to
            // an exit; any other state stops after the report above.
            ApplicationState state = Loader == null ? ApplicationState.None : Loader.State;

            switch (state)
            {
                case ApplicationState.None:
                case ApplicationState.Initializing:
                    if (Loader != null)
                    {
                        // The state moves to AskingClose before the prompt, so an exception raised
                        // while the question is open skips this branch.
                        Loader.State = ApplicationState.AskingClose;
                    }
                    switch (AskRestart(e))
                    {
                        case StartAction.Continue:
                            // Continue returns without restoring the state, so the loader stays in
                            // AskingClose.
                            return;
                        case StartAction.Restart:
                            // Launcher is null only when Services is null, and in that case
                            // AskRestart used the message box fallback, which never returns
                            // Restart.
                            Launcher.QuickRestart();
                            break;
                        case StartAction.Stop:
                            App.SafeExit(5);
                            break;
                    }
                    break;
                case ApplicationState.Closing:
                    App.SafeExit(4);
                    break;
            }
        }

        private static bool IsIgnoredException(Exception e)
        {
            if (Root.SettingsHelper == null)
            {
                return false;
            }
            // The list is read again on every call, so types added by IgnoreException apply from
            // the next exception on.
            List<string> ignoredList = Root.SettingsHelper.GenericSettingsHelper.Get<List<string>>(GlobalSettings.Default.IgnoredExceptionsFile);
            // The match uses the type of the exception chosen for display, falling back to e
            // itself when the extraction yields null.
            string exceptionType = (ExceptionsHandler.ExtractExceptionToShow(e) ?? e).GetType().FullName;
            return ignoredList != null && ignoredList.Contains(exceptionType);
        }

        private static void IgnoreException(Exception e)
        {
            if (Root.SettingsHelper == null)
            {
                return;
            }
            List<string> ignoredList = Root.SettingsHelper.GenericSettingsHelper.Get<List<string>>(GlobalSettings.Default.IgnoredExceptionsFile);
            if (ignoredList == null)
            {
                ignoredList = new List<string>();
            }
            // Here e is the exception the user was shown in the restart window, so its type is the
            // one recorded.
            string exceptionType = e.GetType().FullName;
            // A type already in the list is not added again, and the settings file is written only
            // when the list changes.
            if (!ignoredList.Contains(exceptionType))
            {
                ignoredList.Add(exceptionType);
                Root.SettingsHelper.GenericSettingsHelper.Set<List<string>>(GlobalSettings.Default.IgnoredExceptionsFile, ignoredList);
            }
        }

        private static StartAction AskRestart(Exception e)
        {
            e = ExceptionsHandler.ExtractExceptionToShow(e);
            if (Services != null)
            {
                // The window is shown through the task manager's InvokeInUI, and the action
                // returned by the delegate becomes the result.
                return Services.TaskManager.InvokeInUI(delegate
                {
                    return ShowAskRestartWindow(e);
                });
            }
            else
            {
                return AskRestartFallback(e);
            }
        }

        private static StartAction AskRestartFallback(Exception e)
        {
            // Yes, the default button, maps to Continue; any other answer maps to Stop.
            MessageBoxResult confirm = MessageBox.Show(Messages.AskContinueStartOnError, Titles.Question, MessageBoxButton.YesNo, MessageBoxImage.Error, MessageBoxResult.Yes);
            if (confirm == MessageBoxResult.Yes)
            {
                return StartAction.Continue;
            }
            else
            {
               return StartAction.Stop;
            }
        }

        private static StartAction ShowAskRestartWindow(Exception e)
        {
            AskRestartWindow askRestart = new AskRestartWindow() { Exception = e };
            askRestart.ShowModal();
            // Ticking the ignore option adds the type to the ignore list, so later exceptions of
            // that type are only traced.
            if (askRestart.IgnoreNextTime)
            {
                IgnoreException(e);
            }
            return askRestart.Action;
        }

        /// <summary>
        /// Set on suspend and cleared by Resume; while it is true, an exception overflow restarts
        /// without asking.
        /// </summary>
        private static bool SilentRestart { get; set; }

        private static void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Critical, DiagnosticSwitches.Infos, "Power mode changed to {0}", e.Mode);
            switch (e.Mode)
            {
                case PowerModes.Resume:
                    // The resume work runs in the background after the StartServicesAfterResume
                    // delay, or at once when no services exist.
                    MethodExecutionContext context = new MethodExecutionContext { Action = Resume, StartDelay = GlobalSettings.Default.StartServicesAfterResume }; 
                    if (Services != null)
                    {
                        Services.TaskManager.ExecuteBackground(context);
                    }
                    else
                    {
                        Resume();
                    }
                    break;
                case PowerModes.Suspend:
                    // After a suspend, the exception limit switches to MaxExceptionsAfterResume,
                    // and overflows restart silently until Resume clears the flag.
                    Root.NotificationHandler.MaxExceptions = GlobalSettings.Default.MaxExceptionsAfterResume;
                    SilentRestart = true;
                    break;
            }
        }

        public static void Resume()
        {
            Root.NotificationHandler.Initialize();
            SilentRestart = false;
        }

        private static void NotificationHandler_ExceptionOverflow(object sender, EventArgs e)
        {
            TraceWriter.WriteLine(TraceWriterLevel.Critical, DiagnosticSwitches.Exceptions, "Exceptions Overflow");
            // In silent mode the question is skipped; otherwise the user must confirm before the
            // quick restart.
            if (SilentRestart || Root.NotificationHandler.Ask(null, WindowIdentifiers.DefaultAsk, GlobalResources.RestartAfterExceptions, true))
            {
                Launcher.QuickRestart();
            }
        }
    }
}
