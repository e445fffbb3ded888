using System;
using System.Windows;
using System.Windows.Controls;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.UI.Helpers;
using DiagnosticSwitches = DORLATO.DashBoard.Core.DiagnosticSwitches;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.UI.Controls
{
    /// <summary>
    /// Thread-safe user control: its dependency properties may be read and written from any thread
    /// (the access is sent to the control's dispatcher), and it reaches the task manager and the
    /// notification handler for the controls built on it.
    /// </summary>
    public class TSUserControl : UserControl
    {
        private static ITaskManager _taskManager;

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

        private static INotificationHandler NotificationHandler
        {
            get
            {
                ILibraryFactory library = Factory.Instance.Library;
                return (library == null || library.Services == null) ? null : library.Services.NotificationHandler;
            }
        }

        /// <summary>
        /// The window holding the control, as owner of its message boxes.
        /// </summary>
        private IWindow OwnerWindow
        {
            get { return Window.GetWindow(this) as IWindow; }
        }

        #region Thread-safe properties

        public new object GetValue(DependencyProperty dp)
        {
            if (Dispatcher.CheckAccess())
            {
                return base.GetValue(dp);
            }

            return Dispatcher.Invoke(new Func<object>(() => base.GetValue(dp)));
        }

        public new void SetValue(DependencyProperty dp, object value)
        {
            if (Dispatcher.CheckAccess())
            {
                base.SetValue(dp, value);
            }
            else
            {
                Dispatcher.Invoke(new Action(() => base.SetValue(dp, value)));
            }
        }

        /// <summary>
        /// Runs the procedure on the control's thread and waits for it.
        /// </summary>
        protected void Invoke(Procedure procedure)
        {
            if (Dispatcher.CheckAccess())
            {
                procedure();
            }
            else
            {
                Dispatcher.Invoke(procedure);
            }
        }

        protected object Invoke(Delegate method, params object[] args)
        {
            if (Dispatcher.CheckAccess())
            {
                return method.DynamicInvoke(args);
            }

            return Dispatcher.Invoke(method, args);
        }

        #endregion

        #region Notifications

        protected bool Ask(string group, object message, bool defaultIsYes = true)
        {
            INotificationHandler handler = NotificationHandler;
            if (handler != null)
            {
                return handler.Ask(OwnerWindow, group, message, defaultIsYes);
            }

            bool? rememberAnswer = null;
            return MsgBoxes.Ask(OwnerWindow, group, message, defaultIsYes, ref rememberAnswer);
        }

        protected void Warn(string group, object message)
        {
            INotificationHandler handler = NotificationHandler;
            if (handler != null)
            {
                handler.Warn(OwnerWindow, group, message);
            }
            else
            {
                MsgBoxes.Warn(OwnerWindow, group, message);
            }
        }

        /// <summary>
        /// Hands the exception to the notification handler; before the services exist it is only
        /// traced.
        /// </summary>
        protected void Handle(string group, Exception exception, ShowType showType)
        {
            INotificationHandler handler = NotificationHandler;
            if (handler != null)
            {
                handler.Handle(OwnerWindow, group, exception, showType);
            }
            else
            {
                TraceWriter.WriteException(TraceWriterLevel.Error, DiagnosticSwitches.Exceptions, exception);
            }
        }

        /// <summary>
        /// Shows a window modally over the window holding this control.
        /// </summary>
        protected bool ShowModalChild(IWindow child)
        {
            child.PreferredOwner = OwnerWindow;
            return child.ShowModal();
        }

        private static IMsgBoxFactory MsgBoxes
        {
            get { return Factory.Instance.MsgBoxFactory ?? new SafeMsgBoxWindowHelper(); }
        }

        #endregion

        /// <summary>
        /// The window that holds the control: the owner of the dialogs it opens.
        /// </summary>
        protected IWindow GetPreferredOwnerWindow()
        {
            return Window.GetWindow(this) as IWindow;
        }
    }
}
