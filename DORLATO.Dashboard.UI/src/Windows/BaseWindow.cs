using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.UI.Helpers;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.UI.Windows
{
    /// <summary>
    /// Base of the Dashboard's windows: a modal result that does not depend on DialogResult, a
    /// preferred owner, the closing state, an optional hook on the window messages and message
    /// boxes owned by the window.
    /// </summary>
    public class BaseWindow : Window, IWindow
    {
        private static ITaskManager _taskManager;
        private DispatcherTimer _autoCloseTimer;

        public BaseWindow()
        {
            InstanceId = Guid.NewGuid();
        }

        #region IWindow

        public string GroupId { get; set; }

        public Guid InstanceId { get; private set; }

        /// <summary>
        /// Becomes the owner when the window is shown, if it is a visible window; otherwise the
        /// application's main window is used.
        /// </summary>
        public IWindow PreferredOwner { get; set; }

        void IWindow.Show()
        {
            AttachOwner();
            Show();
        }

        /// <summary>
        /// Shows the window as a dialog and gives back ModalResult, which is false unless the
        /// window set it (CloseDialog) before closing.
        /// </summary>
        public virtual bool ShowModal()
        {
            ModalResult = false;
            AttachOwner();
            ShowDialog();
            return ModalResult;
        }

        /// <summary>
        /// Closes the window when the timeout has passed, unless it was closed before.
        /// </summary>
        public void AutoClose(TimeSpan timeout)
        {
            StopAutoClose();
            _autoCloseTimer = new DispatcherTimer(DispatcherPriority.Normal, Dispatcher) { Interval = timeout };
            _autoCloseTimer.Tick += AutoCloseTimer_Tick;
            _autoCloseTimer.Start();
        }

        #endregion

        #region Properties

        public bool ModalResult { get; set; }

        /// <summary>
        /// True from the start of a close until it is cancelled or done.
        /// </summary>
        public bool IsClosing { get; private set; }

        /// <summary>
        /// Already true when the Closed handlers and the OnClosed overrides run.
        /// </summary>
        public bool IsClosed { get; private set; }

        protected IServices Services
        {
            get { return Factory.Instance.Library == null ? null : Factory.Instance.Library.Services; }
        }

        protected static ITaskManager TaskManager
        {
            get
            {
                if (_taskManager == null && Factory.Instance.Helpers != null)
                {
                    _taskManager = Factory.Instance.Helpers.CreateTaskManager();
                }

                return _taskManager;
            }
        }

        #endregion

        #region Dialogs

        /// <summary>
        /// Sets the result given back by ShowModal and closes the window.
        /// </summary>
        public void CloseDialog(bool result)
        {
            ModalResult = result;
            Close();
        }

        /// <summary>
        /// Shows a window modally over this one.
        /// </summary>
        public bool ShowModalChild(IWindow child)
        {
            child.PreferredOwner = this;
            return child.ShowModal();
        }

        protected bool Ask(string group, object message, bool defaultIsYes = true)
        {
            INotificationHandler handler = Services == null ? null : Services.NotificationHandler;
            if (handler != null)
            {
                return handler.Ask(this, group, message, defaultIsYes);
            }

            bool? rememberAnswer = null;
            return MsgBoxes.Ask(this, group, message, defaultIsYes, ref rememberAnswer);
        }

        protected void Warn(string group, object message)
        {
            INotificationHandler handler = Services == null ? null : Services.NotificationHandler;
            if (handler != null)
            {
                handler.Warn(this, group, message);
            }
            else
            {
                MsgBoxes.Warn(this, group, message);
            }
        }

        /// <summary>
        /// The message boxes used before the services exist: the application's factory, or the
        /// plain WPF message box.
        /// </summary>
        private static IMsgBoxFactory MsgBoxes
        {
            get { return Factory.Instance.MsgBoxFactory ?? new SafeMsgBoxWindowHelper(); }
        }

        #endregion

        #region Closing

        protected override void OnClosing(CancelEventArgs e)
        {
            IsClosing = true;
            OnInternalClosing(e);
            base.OnClosing(e);
            if (e.Cancel)
            {
                IsClosing = false;
            }
        }

        /// <summary>
        /// Lets a window refuse to close (e.Cancel) before the Closing handlers run.
        /// </summary>
        protected virtual void OnInternalClosing(CancelEventArgs e)
        {
        }

        protected override void OnClosed(EventArgs e)
        {
            IsClosed = true;
            IsClosing = false;
            StopAutoClose();
            base.OnClosed(e);
        }

        private void AutoCloseTimer_Tick(object sender, EventArgs e)
        {
            StopAutoClose();
            if (!IsClosed && !IsClosing)
            {
                Close();
            }
        }

        private void StopAutoClose()
        {
            if (_autoCloseTimer != null)
            {
                _autoCloseTimer.Stop();
                _autoCloseTimer.Tick -= AutoCloseTimer_Tick;
                _autoCloseTimer = null;
            }
        }

        #endregion

        #region Window messages

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            if (ShouldHookWindowMessages())
            {
                HwndSource source = GetWindowSource(this);
                if (source != null)
                {
                    source.AddHook(WindowProc);
                }
            }
        }

        /// <summary>
        /// A window that answers true gets every message of its handle through WindowProc.
        /// </summary>
        protected virtual bool ShouldHookWindowMessages()
        {
            return false;
        }

        protected virtual IntPtr WindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            return IntPtr.Zero;
        }

        /// <summary>
        /// The window's Win32 source, null until the window has a handle.
        /// </summary>
        public static HwndSource GetWindowSource(Window window)
        {
            return window == null ? null : PresentationSource.FromVisual(window) as HwndSource;
        }

        #endregion

        /// <summary>
        /// The preferred owner when it is a visible window other than this one, else the visible
        /// main window; a window that already has an owner keeps it.
        /// </summary>
        private void AttachOwner()
        {
            if (Owner != null)
            {
                return;
            }

            Window owner = PreferredOwner as Window;
            if (!CanOwn(owner))
            {
                owner = Application.Current == null ? null : Application.Current.MainWindow;
            }

            if (CanOwn(owner))
            {
                Owner = owner;
            }
        }

        private bool CanOwn(Window owner)
        {
            return owner != null && owner != this && owner.IsVisible;
        }
    }
}
