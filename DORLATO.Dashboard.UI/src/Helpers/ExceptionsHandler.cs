/*
 * Handles exceptions raised in the dashboard UI. Handle unwraps an exception, traces it, decides
 * whether to show nothing, a popup or a warning dialog, and then counts it with an overflow
 * handler. That handler raises ExceptionOverflow when too many exceptions arrive within the
 * configured interval. Before anything is shown, ExceptionShowing subscribers may replace or
 * suppress the element. Popups are opened on the UI thread through the task manager, and the
 * caller can optionally block until the popup closes.
 */
using System;
using System.Media;
using System.Reflection;
using System.Threading;
using System.Windows;

using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Collections;
using DORLATO.Dashboard.Core.Common;
using DORLATO.DashBoard.Core.EventArguments;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.UI.BusinessEntities;
using DORLATO.Dashboard.UI.Properties;
using DORLATO.Dashboard.UI.Windows;

using ICommand = System.Windows.Input.ICommand;
using DiagnosticSwitches = DORLATO.DashBoard.Core.DiagnosticSwitches;
using Factory = DORLATO.DashBoard.Core.Factory;
using MultipleExceptions = DORLATO.DashBoard.Core.Exceptions.MultipleExceptions;
using Resources = DORLATO.Dashboard.Resources.UI;
using UIWindowIdentifiers = DORLATO.Dashboard.UI.Common.UIWindowIdentifiers;
using UiCommands = DORLATO.Dashboard.CoreUI.Commands;

namespace DORLATO.Dashboard.UI.Helpers
{
    public class ExceptionsHandler : IExceptionsHandler
    {
        #region Fields

        private EventHandler _exceptionOverflow;
        private EventHandler<ElementEventArgs<object>> _exceptionShowing;
        private ITaskManager _taskManager;
        private bool _playSound;
        private IOverflowHandler _overflowHandler;
        private IOperatorConfigurationService _operatorService;

        #endregion

        #region Public Properties
        public ITaskManager TaskManager { get => _taskManager; private set => _taskManager = value; }

        public bool PlaySound { get => _playSound; set => _playSound = value; }

        /// <summary>
        /// Passes straight through to the overflow handler, so OverflowHandler must be set before
        /// this is used; the constructor seeds it from GlobalSettings.
        /// </summary>
        public int MaxExceptions
        {
            get { return OverflowHandler.MaxSignalsCount; }

            set { OverflowHandler.MaxSignalsCount = value; }
        }

        public IOverflowHandler OverflowHandler { get => _overflowHandler; set => _overflowHandler = value; }
        public IOperatorConfigurationService OperatorService { get => _operatorService; set => _operatorService = value; }
        protected IMsgBoxFactory MsgBoxWindowHelper => Factory.Instance.MsgBoxFactory;

        #endregion

        #region Events

        public event EventHandler ExceptionOverflow { add { _exceptionOverflow += value; } remove { _exceptionOverflow -= value; } }

        public event EventHandler<ElementEventArgs<object>> ExceptionShowing { add { _exceptionShowing += value; } remove { _exceptionShowing -= value; } }

        #endregion

        #region Initialize

        /// <summary>
        /// The overflow handler gets its limit, interval and overflow subscription before
        /// Initialize starts it. Sound is on by default.
        /// </summary>
        public ExceptionsHandler()
        {
            OverflowHandler = Factory.Instance.Helpers.CreateOverflowHandler();
            OverflowHandler.MaxSignalsCount = GlobalSettings.Default.MaxExceptions;
            OverflowHandler.SignalInterval = GlobalSettings.Default.ExceptionsDuration;
            OverflowHandler.SignalsOverflow += OverflowHandler_SignalsOverflow;
            PlaySound = true;
            TaskManager = Factory.Instance.Helpers.CreateTaskManager();
            Initialize();
        }

        private void OverflowHandler_SignalsOverflow(object sender, EventArgs e)
        {
            if (_exceptionOverflow != null)
            { _exceptionOverflow(this, EventArgs.Empty); }
        }

        public void Initialize()
        { OverflowHandler.Initialize(); }

        #endregion

        #region Public methods

        /// <summary>
        /// The finally block counts the exception toward overflow even if showing it throws, except
        /// when it resolved to Shut or is a BaseException. If an earlier step throws, showType can
        /// still be ShowDepends, and that also counts.
        /// </summary>
        public void Handle(IWindow owner, string group, Exception exception, ShowType showType = ShowType.ShowDepends)
        {
            try
            {
                exception = ExtractExceptionToShow(exception);

                TraceWriter.WriteException(TraceWriterLevel.Error, DiagnosticSwitches.Exceptions, exception);

                if (showType == ShowType.ShowDepends)
                { showType = GetExceptionShowType(exception); }

                ShowException(owner, group, exception, showType);
            }
            finally
            {
                if (showType != ShowType.Shut && !(exception is BaseException))
                { OverflowHandler.Signal(); }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Shut shows nothing, and Popup shows a popup. Every other value, including Dialog, opens
        /// a warning box. In both showing branches a null decorated element suppresses display.
        /// </summary>
        private void ShowException(IWindow owner, string group, Exception exception, ShowType showType)
        {
            switch (showType)
            {
                case ShowType.Shut:
                    break;

                case ShowType.Popup:
                    {
                        var decorated = GetDecorated(exception);
                        if (decorated == null)
                        { break; }
                        string linkText;
                        ICommand linkCommand;
                        GetLinkInfo(decorated, out linkText, out linkCommand);

                        // The popup text is always the exception's own message, while the
                        // decorated element becomes the parameter of the link command.
                        ShowSafePopupContent(group, exception.Message, linkText, linkCommand, decorated, null, false);
                        break;
                    }

                default:
                    {
                        var decorated = GetDecorated(exception);
                        if (decorated == null)
                        { break; }
                        MsgBoxWindowHelper.Warn(owner, UIWindowIdentifiers.DefaultWarn, decorated);
                    }
                    break;
            }
        }

        /// <summary>
        /// The "more info" link is left out only for an Exception element with no inner exception
        /// while visual tracing is off. A decorated element that is not an exception always gets
        /// the link.
        /// </summary>
        private void GetLinkInfo(object element, out string linkText, out ICommand linkCommand)
        {
            var ex = element as Exception;

            if ((ex != null) && (ex.InnerException == null) && (TraceWriter.VisualTraceEnabled == false))
            {
                linkText = null;
                linkCommand = null;
            }
            else
            {
                linkText = Resources.UI.Messages.MoreInfo;
                linkCommand = UiCommands.Gui.MsgBox;
            }
        }

        /// <summary>
        /// An ExceptionShowing subscriber substitutes the element by setting Handled, and whatever
        /// Element it leaves, even null, is used. Without subscribers, or without Handled, the
        /// exception itself is shown.
        /// </summary>
        private object GetDecorated(Exception exception)
        {
            if (_exceptionShowing != null)
            {
                ElementEventArgs<object> arg = new ElementEventArgs<object>(exception);
                _exceptionShowing(this, arg);
                if (arg.Handled)
                { return arg.Element; }
            }

            return exception;
        }

        /// <summary>
        /// First every nested TargetInvocationException is peeled off; one with no inner exception
        /// yields null. Then MultipleExceptions are unwrapped to their first entry, repeating while
        /// that entry is itself a MultipleExceptions. An empty one yields null. With several
        /// entries, the LoopUntil check over AreSame decides whether the whole MultipleExceptions
        /// is returned instead. For example, a TargetInvocationException wrapping a
        /// MultipleExceptions that holds one TimeoutException yields the TimeoutException.
        /// </summary>
        public static Exception ExtractExceptionToShow(Exception e)
        {
            // Extract the exception for target invocation
            var targetInvocationException = e as TargetInvocationException;
            while (targetInvocationException != null)
            {
                e = targetInvocationException.InnerException;
                targetInvocationException = e as TargetInvocationException;
            }

            // Extract the exception from Multiple exceptions
            var multException = e as MultipleExceptions;
            while (multException != null)
            {
                if (multException.Exceptions.Count < 1)
                { return null; }

                e = multException.Exceptions[0];

                if (multException.Exceptions.Count > 1)
                {
                    var result = multException.Exceptions.LoopUntil(se => AreSame(e, se), false);

                    if (result)
                    { return multException; }
                }

                multException = e as MultipleExceptions;
            }

            return e;
        }

        /// <summary>
        /// Two exceptions match only when both the message text and the exact runtime type are
        /// equal; a subclass does not match its base type.
        /// </summary>
        private static bool AreSame(Exception e, Exception e2)
        { return (e.Message == e2.Message) && (e.GetType() == e2.GetType()); }

        /// <summary>
        /// Checks run in order and the first match wins: silent types, then IsPopupException, then
        /// the SimException priority rule. Anything left becomes Dialog.
        /// </summary>
        public ShowType GetExceptionShowType(Exception exception)
        {
            if (IsDontShowException(exception))
            {
                return ShowType.Shut;
            }

            if (IsPopupException(exception))
            {
                return ShowType.Popup;
            }

            var simException = exception as SimException;
            if (simException != null)
            {
                // A priority below 3 pops up, so Priority 2 gives Popup and 3 gives Dialog. A
                // SerialPortException gets a dialog whatever its priority.
                if ((simException.Priority < 3) && !(simException is SerialPortException))
                {
                    return ShowType.Popup;
                }

                return ShowType.Dialog;
            }

            return ShowType.Dialog;
        }

        /// <summary>
        /// Handle still traces these types, but they are never shown, and Shut keeps them out of
        /// the overflow count.
        /// </summary>
        private static bool IsDontShowException(Exception exception)
        {
            return ((exception is TimeoutException) ||
                    (exception is ThreadAbortException) ||
                    (exception is ObjectDisposedException) ||
                    (exception is SynchronizationLockException) ||
                    (exception is AccessViolationException)
                   );
        }

        /// <summary>
        /// This is equivalent to: not a BaseException, or an UpdateException, VpnClientException or
        /// PopupException. So any exception outside BaseException pops up.
        /// </summary>
        private static bool IsPopupException(Exception exception)
        {
            return (!(exception is BaseException && !(exception is UpdateException) && !(exception is VpnClientException)) ||
                    (exception is PopupException)
                   );
        }

        /// <summary>
        /// Bundles the message, link and command with the operator service and shows them as an
        /// ExtendedPopup. It returns the popup's Result, or false if no popup came back.
        /// </summary>
        protected bool ShowSafePopupContent(string group, object message, string linkText, ICommand command, object parameter, bool? isPinned, bool waitForClose)
        {
            var content = new PopupContent
            {
                Element = message,
                LinkText = linkText,
                Command = command,
                CommandParameter = parameter,
                OperatorService = OperatorService
            };

            return ShowSafePopup<ExtendedPopup>(group, content, isPinned, waitForClose);
        }

        /// <summary>
        /// Null content returns false without showing anything. With waitForClose, the calling
        /// thread blocks on an AutoResetEvent that the popup's Closed handler sets, so the method
        /// returns only after the popup closes.
        /// </summary>
        protected bool ShowSafePopup<T>(string group, object content, bool? isPinned, bool waitForClose) where T : IPopupWindow, new()
        {
            if (content == null)
            { return false; }

            var waitPopup = waitForClose ? new AutoResetEvent(false) : null;
            var popup = TaskManager.InvokeInUI(() =>
                                               {
                                                   return ShowPopup<T>(group, content, isPinned, waitPopup);
                                               }
                                              );

            if (waitForClose)
            { waitPopup.WaitOne(); }

            if (popup == null)
            { return false; }

            return popup.Result;
        }

        /// <summary>
        /// A null isPinned keeps the popup's own pin settings, and an empty group keeps its default
        /// GroupId.
        /// </summary>
        private IPopupWindow ShowPopup<T>(string group, object content, bool? isPinned, EventWaitHandle closeHandle) where T : IPopupWindow, new()
        {
            var popup = new T { PopupContent = content };

            if (isPinned != null)
            {
                popup.CanPin = true;
                popup.IsPinned = isPinned.Value;
            }

            if (!string.IsNullOrEmpty(group))
            { popup.GroupId = group; }

            {
                // Capture
                var capturedHandle = closeHandle;

                if (capturedHandle != null)
                {
                    popup.Closed += (s, e) => { capturedHandle.Set(); };
                }
            }

            TryPlaySound(MessageBoxImage.Information);
            popup.IsOpen = true;

            return popup;
        }

        protected void TryPlaySound(MessageBoxImage type)
        {
            if (PlaySound)
            {
                var sound = GetSystemSound(type);
                sound.Play();
            }
        }

        /// <summary>
        /// Question maps to the Question sound and Warning to Exclamation. None, Information and
        /// every other value, such as Error, fall back to Asterisk.
        /// </summary>
        private static SystemSound GetSystemSound(MessageBoxImage type)
        {
            switch (type)
            {
                case MessageBoxImage.None:
                    break;
                case MessageBoxImage.Question:
                    return SystemSounds.Question;
                case MessageBoxImage.Warning:
                        return SystemSounds.Exclamation;
                case MessageBoxImage.Information:
                    break;
            }
            return SystemSounds.Asterisk;
        }

        #endregion
    }
}
