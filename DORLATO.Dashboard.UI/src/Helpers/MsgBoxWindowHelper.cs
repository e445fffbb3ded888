/*
 * Shows question, information and warning message boxes through the dashboard's own MsgBoxWindow,
 * run on the application thread. Whenever that attempt throws, it falls back to a
 * SafeMsgBoxWindowHelper with the same arguments. Ask, Inform and Warn all go through ShowTS,
 * which switches threads, and Show, which builds and runs the modal window and reads back the
 * remember-answer choice.
 */
using System;
using System.Windows;

using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.CoreUI.Helpers;
using DORLATO.Dashboard.UI.Windows;

using Titles = DORLATO.Dashboard.Resources.UI.Titles;
using DiagnosticSwitches = DORLATO.DashBoard.Core.DiagnosticSwitches;

namespace DORLATO.Dashboard.UI.Helpers
{
    public class MsgBoxWindowHelper : IMsgBoxFactory
    {
        private IMsgBoxFactory _coreMsgBoxWindowHelper;

        #region Public Properties
        public IMsgBoxFactory CoreMsgBoxWindowHelper { get => _coreMsgBoxWindowHelper; private set => _coreMsgBoxWindowHelper = value; }
        #endregion

        public MsgBoxWindowHelper()
        {
            CoreMsgBoxWindowHelper = new SafeMsgBoxWindowHelper();
        }

        /// <summary>
        /// Returns the modal result, which is true for Yes. rememberAnswer goes in as the window's
        /// initial choice and comes back with the user's final one. If showing fails, the fallback
        /// receives the caller's original value.
        /// </summary>
        public bool Ask(IWindow owner, string group, object message, bool isYesDefaultButton, ref bool? rememberAnswer)
        {
            try
            {
                var defaultButton = (isYesDefaultButton ? MessageBoxResult.Yes : MessageBoxResult.No);
                return ShowTS(owner, group, MessageBoxImage.Question, message, MessageBoxButton.YesNo, defaultButton, ref rememberAnswer);
            }
            catch (Exception ex)
            {
                TraceError(ex);

                return CoreMsgBoxWindowHelper.Ask(owner, group, message, isYesDefaultButton, ref rememberAnswer);
            }
        }

        public void Inform(IWindow owner, string group, object message)
        {
            try
            {
                bool? result = null;
                // The bool result and the remember-answer value are not used for an OK-only box.
                ShowTS(owner, group, MessageBoxImage.Information, message, MessageBoxButton.OK, MessageBoxResult.OK, ref result);
            }
            catch (Exception ex)
            {
                TraceError(ex);

                CoreMsgBoxWindowHelper.Inform(owner, group, message);
            }
        }

        public void Warn(IWindow owner, string group, object message)
        {
            try
            {
                bool? result = null;
                ShowTS(owner, group, MessageBoxImage.Warning, message, MessageBoxButton.OK, MessageBoxResult.OK, ref result);
            }
            catch (Exception ex)
            {
                TraceError(ex);

                CoreMsgBoxWindowHelper.Warn(owner, group, message);
            }
        }

        /// <summary>
        /// A lambda cannot capture a ref parameter, so the value is copied to a local, updated by
        /// Show inside the delegate, and copied back only after InvokeInApp returns. If the
        /// invocation throws, the caller's value stays unchanged.
        /// </summary>
        private bool ShowTS(IWindow owner, string group, MessageBoxImage type, object message, MessageBoxButton buttons, MessageBoxResult defaultButton, ref bool? rememberAnswer)
        {
            var shouldRememberAnswer = rememberAnswer;
            Function<bool> func = () => Show(owner, group, type, message, buttons, defaultButton, ref shouldRememberAnswer);
            var result = UIInvoker.InvokeInApp(func);
            rememberAnswer = shouldRememberAnswer;
            return result;
        }

        private bool Show(IWindow owner, string group, MessageBoxImage type, object message, MessageBoxButton buttons, MessageBoxResult defaultButton, ref bool? rememberAnswer)
        {
            var title = GetTitle(type);
            var msgBox  = new MsgBoxWindow
                              {
                                  PreferredOwner = owner,
                                  Image = type,
                                  Title = title,
                                  Message = message,
                                  Buttons = GetButtons(buttons),
                                  DefaultButton = defaultButton,
                                  RememberAnswer = rememberAnswer
                              };

            if (!string.IsNullOrEmpty(group))
            { msgBox.GroupId = group; }

            // Blocks until the window closes. RememberAnswer is read afterwards so the user's
            // choice reaches the caller.
            var result = msgBox.ShowModal();
            rememberAnswer = msgBox.RememberAnswer;
            return result;
        }

        /// <summary>
        /// Tracing failures are swallowed so that the fallback box in the calling catch blocks
        /// still gets shown.
        /// </summary>
        private static void TraceError(Exception e)
        {
            try
            {
                TraceWriter.WriteException(TraceWriterLevel.Error, DiagnosticSwitches.Gui, e);
            }
            catch { }
        }

        /// <summary>
        /// Question and Warning get their own titles. None, Information and any other image, such
        /// as Error, use the Information title.
        /// </summary>
        private static string GetTitle(MessageBoxImage type)
        {
            switch (type)
            {
                case MessageBoxImage.None:
                    break;

                case MessageBoxImage.Question:
                    return Titles.Question;

                case MessageBoxImage.Warning:
                    return Titles.Warning;

                case MessageBoxImage.Information:
                    break;
            }

            return Titles.Information;
        }

        /// <summary>
        /// Maps the button set to the results the window offers, in display order. OK and any
        /// unrecognised value give a single OK button.
        /// </summary>
        private static MessageBoxResult[] GetButtons(MessageBoxButton buttons)
        {
            switch (buttons)
            {
                case MessageBoxButton.OK:
                    break;

                case MessageBoxButton.OKCancel:
                    return new[] { MessageBoxResult.OK, MessageBoxResult.Cancel };

                case MessageBoxButton.YesNoCancel:
                    return new[] { MessageBoxResult.Yes, MessageBoxResult.No, MessageBoxResult.Cancel };

                case MessageBoxButton.YesNo:
                    return new[] { MessageBoxResult.Yes, MessageBoxResult.No };
            }

            return new[] { MessageBoxResult.OK };
        }

        /// <summary>
        /// OK and Yes count as a positive answer; No, Cancel and None count as negative.
        /// </summary>
        internal static bool GetDialogResult(MessageBoxResult button)
        {
            return (button == MessageBoxResult.OK || button == MessageBoxResult.Yes);
        }
    }
}
