/*
 * Raises a MouseHover event when the cursor rests over a tray icon. Each MouseMove on the icon
 * records the cursor position and restarts a one-shot timer. When the timer fires, the event is
 * raised only if the cursor has not moved since that move. InitializeEvents hooks application
 * exit, process exit and the launcher's kill notice. Each of these disposes the icon, the timer
 * and those subscriptions.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Threading;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.CoreUI.Helpers;

namespace DORLATO.Dashboard.Client.Helpers
{
    internal class NotifyIconHelper : NotifyObject, IDisposable
    {
        #region Field(s)

        private NotifyIcon _notifyIcon;
        private event EventHandler MouseHoverEvent;

        #endregion /Field(s)

        #region Constructeur(s)

        public NotifyIconHelper()
        {
            // Built without a due time, so the timer stays idle until the first MouseMove calls
            // Change.
            NotificationsTimer = new System.Threading.Timer(RaiseMouseHoverEvent);
        }

        ~NotifyIconHelper()
        {
            Dispose(false);
        }

        #endregion /Constructeur(s)

        #region Propriété(s)

        protected System.Threading.Timer NotificationsTimer { get; private set; }

        protected System.Drawing.Point PreviousMousePoint { get; private set; }

        /// <summary>
        /// Defaults to TimeSpan.Zero, in which case the hover check runs right after each move.
        /// </summary>
        public TimeSpan MouseHoverDelay { get; set; }

        public IProcessLauncherHelper ProcessLauncher { get; set; }

        public NotifyIcon NotifyIcon
        {
            get { return _notifyIcon; }
            set { SetProperty(nameof(NotifyIcon), ref _notifyIcon, value, OnNotifyIconChanging, OnNotifyIconChanged); }
        }

        #endregion /Propriété(s)

        #region Event(s)

        public event EventHandler MouseHover
        {
            add { MouseHoverEvent += value; }
            remove { MouseHoverEvent -= value; }
        }

        #endregion /Event(s)

        #region Method(s)

        /// <summary>
        /// Call this after ProcessLauncher is set, or the kill notice is never subscribed.
        /// Application.Current must be non-null here.
        /// </summary>
        public void InitializeEvents()
        {
            System.Windows.Application.Current.Exit += Application_Exit;
            AppDomain.CurrentDomain.ProcessExit += CurrentDomain_ProcessExit;

            if (ProcessLauncher != null)
            {
                ProcessLauncher.KillingCurrentProcess += ProcessLauncher_KillingCurrentProcess;
            }
        }

        private void Application_Exit(object sender, ExitEventArgs e)
        {
            // Dispose can run more than once, for example on Exit and then ProcessExit; each step
            // only unsubscribes or disposes.
            Dispose();
        }

        private void CurrentDomain_ProcessExit(object sender, EventArgs e)
        {
            Dispose();
        }

        private void ProcessLauncher_KillingCurrentProcess(object sender, EventArgs e)
        {
            Dispose();
        }

        private void OnNotifyIconChanging(NotifyIcon notifyIcon)
        {
            if (notifyIcon != null)
            {
                NotifyIcon.MouseMove -= NotifyIcon_MouseMove;
            }
        }

        private void OnNotifyIconChanged(NotifyIcon notifyIcon)
        {
            if (notifyIcon != null)
            {
                NotifyIcon.MouseMove += NotifyIcon_MouseMove;
            }
        }

        private void NotifyIcon_MouseMove(object sender, MouseEventArgs e)
        {
            PreviousMousePoint = Cursor.Position;

            // A period of -1 ms means the timer fires once. Each move pushes the deadline back:
            // with a 500 ms delay and moves at 0 and 300 ms, it fires at 800 ms.
            NotificationsTimer.Change(MouseHoverDelay, TimeSpan.FromMilliseconds(-1));
        }

        /// <summary>
        /// Runs on a thread-pool thread, so handlers are invoked off the UI thread.
        /// </summary>
        public void RaiseMouseHoverEvent(object state)
        {
            if (MouseHoverEvent != null && PreviousMousePoint == Cursor.Position)
            {
                MouseHoverEvent(this, EventArgs.Empty);
            }
        }

        protected void Dispose(bool disposing)
        {
            // The finalizer passes false, so only an explicit Dispose releases anything.
            if (disposing)
            {
                if (System.Windows.Application.Current != null)
                {
                    // Application.Current can be null once the WPF application has shut down,
                    // hence the check; removal goes through UIInvoker.
                    UIInvoker.InvokeInApp(RemoveAppExitListener);
                }

                if (AppDomain.CurrentDomain != null)
                {
                    AppDomain.CurrentDomain.ProcessExit -= CurrentDomain_ProcessExit;
                }

                if (ProcessLauncher != null)
                {
                    ProcessLauncher.KillingCurrentProcess -= ProcessLauncher_KillingCurrentProcess;
                }

                if (NotifyIcon != null)
                {
                    NotifyIcon.Dispose();
                }

                NotificationsTimer.Dispose();
            }
        }

        private void RemoveAppExitListener()
        {
            System.Windows.Application.Current.Exit -= Application_Exit;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion /Method(s)
    }
}
