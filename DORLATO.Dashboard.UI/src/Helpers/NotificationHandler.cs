/*
 * Routes user notifications to message boxes and popup windows. Ask, Warn and Inform each play a
 * system sound matched to the message kind and then delegate to MsgBoxWindowHelper. The shorter
 * Ask overloads lead into the one that takes rememberAnswer. The popup methods hand off to the
 * inherited safe-popup routines and choose ExtendedPopup or PopupWindow as the window type.
 * FormatText turns plain text into a XAML object for rich display.
 */
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.Interfaces;
using System.Windows;
using DORLATO.Dashboard.Resources.UI;
using DORLATO.Dashboard.CoreUI.Helpers;
using DORLATO.Dashboard.UI.Properties;


namespace DORLATO.Dashboard.UI.Helpers
{
    public class NotificationHandler : ExceptionsHandler, INotificationHandler
    {
        public bool Ask(IWindow owner, string group, object question, bool defaultIsYes)
        {
            // A local null is passed, so callers of this overload get no remembered-answer state
            // back.
            bool? rememberAnswer = null;
            return Ask(owner, group, question, defaultIsYes, ref rememberAnswer);
        }

        public bool Ask(IWindow owner, string group, string question, bool defaultIsYes, bool formatText)
        {
            bool? rememberAnswer = null;
            object _message = formatText ? FormatText(question) : question;
            return Ask(owner, group, _message, defaultIsYes, ref rememberAnswer);
        }

        public bool Ask(IWindow owner, string group, object question, bool defaultIsYes, ref bool? rememberAnswer)
        {
            TryPlaySound(MessageBoxImage.Question);
            return MsgBoxWindowHelper.Ask(owner, group, question, defaultIsYes, ref rememberAnswer);
        }

        public void Warn(IWindow owner, string group, object message)
        {
            TryPlaySound(MessageBoxImage.Exclamation);
            MsgBoxWindowHelper.Warn(owner, group, message);
        }

        public void Inform(IWindow owner, string group, object message)
        {
            TryPlaySound(MessageBoxImage.Asterisk);
            MsgBoxWindowHelper.Inform(owner, group, message);
        }

        public void Popup(string group, object content, bool? isPinned, bool waitForClose)
        {
            ShowSafePopup<Windows.ExtendedPopup>(group, content, isPinned, waitForClose);
        }

        public void PopupMessage(string group, object message, string linkText, object command, object parameter, bool? isPinned)
        {
            ShowSafePopupContent(group, message, linkText, command as System.Windows.Input.ICommand, parameter, isPinned, false);
        }
        public bool PopupAsk(string group, object message, string linkText, bool? isPinned)
        {
            // Binds the link to Gui.Apply, which PopupBehaviorHelper handles by setting the
            // popup's Result to true and closing it; the final argument is true here, where
            // PopupMessage passes false.
            return ShowSafePopupContent(group, message, linkText, CoreUI.Commands.Gui.Apply, null, isPinned, true);
        }

        public void PopupWindow(string group, object content, bool? isPinned, bool waitForClose)
        {
            ShowSafePopup<Windows.PopupWindow>(group, content, isPinned, waitForClose);
        }

        public object FormatText(string message)
        {
            // GlobalResources.XamlTextFormat supplies the surrounding markup and the message fills
            // its format placeholder; parsing runs on the UI thread through TaskManager.InvokeInUI
            // because the result is a UI object.
            string formattedMessage = string.Format(GlobalResources.XamlTextFormat, message);
            return TaskManager.InvokeInUI<object>(() => XamlHelper.GetXamlObject(formattedMessage));
        }

    }
}
