/*
 * Extends exception handling with text formatting, questions, warnings, information messages and
 * popups. Each call is addressed by a group string, and dialog calls also take an owner window.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface INotificationHandler: IExceptionsHandler
    {
        object FormatText(string message);

        /// <summary>
        /// Shorter Ask overload: yes is the default answer unless stated, and there is no
        /// remember-answer reference.
        /// </summary>
        bool Ask(IWindow owner, string group, object question, bool defaultIsYes = true);
        bool Ask(IWindow owner, string group, object question, bool defaultIsYes, ref bool? shouldRememberAnswer);

        void Warn(IWindow owner, string group, object message);

        void Inform(IWindow owner, string group, object message);

        void Popup(string group, object content, bool? isPinned, bool waitForClose);

        /// <summary>
        /// Only group and message are required; the link text, command, parameter and pin state all
        /// default to null.
        /// </summary>
        void PopupMessage(string group, object message, string linkText = null, object command = null, object parameter = null, bool? isPinned = null);

        bool PopupAsk(string group, object message, string linkText, bool? isPinned = null);

        void PopupWindow(string group, object content, bool? isPinned, bool waitForClose);
    }
}
