using DORLATO.DashBoard.Core;
using DORLATO.DashBoard.Core.Interfaces;
using DORLATO.Dashboard.UI.Windows;
using System;

namespace DORLATO.DashBoard.Client
{
    /// <summary>
    /// Handles communication to the user (questions, answers, infos, warnings, errors and other).
    /// </summary>
    public class NotificationHandler : ExceptionsHandler, INotificationHandler
    {

        /// <summary>
        /// Shows an open question and asks (default = yes) to the user.
        /// </summary>
        /// <param name="question">The question.</param>
        /// <returns></returns>
        public bool Ask(object question)
        {
            // A null remembered answer is passed because this overload offers no way to read back
            // what the user chose to remember.
            Nullable<bool> rememberAnswer = null;
            return MsgBoxWindow.Ask(question, true, PlaySound, ref rememberAnswer);
        }

        /// <summary>
        /// Shows an open question and asks (yes/no) to the user.
        /// </summary>
        /// <param name="question">The question.</param>
        /// <param name="defaultIsYes">if set to <c>true</c> [default is yes].</param>
        /// <returns></returns>
        public bool Ask(object question, bool defaultIsYes)
        {
            Nullable<bool> rememberAnswer = null;
            return MsgBoxWindow.Ask(question, defaultIsYes, PlaySound, ref rememberAnswer);
        }

        /// <summary>
        /// Shows an open question and asks (yes/no) to the user.
        /// </summary>
        /// <param name="question">The question.</param>
        /// <param name="defaultIsYes">if set to <c>true</c> [default is yes].</param>
        /// <param name="formatText">if set to <c>true</c> [format text].</param>
        /// <returns></returns>
        public bool Ask(String question, bool defaultIsYes, bool formatText)
        {
            Nullable<bool> rememberAnswer = null;
            // Without formatting the raw string is shown as is.
            object questionAsObject = formatText ? FormatText(question) : question;
            return MsgBoxWindow.Ask(questionAsObject, defaultIsYes, PlaySound, ref rememberAnswer);
        }

        /// <summary>
        /// Formats a text message into an XAML object.
        /// </summary>
        /// <param name="message">The message to format.</param>
        /// <returns></returns>
        public object FormatText(String message)
        {
            // If parsing never runs, the caller still gets the unformatted message.
            object result = message;
            // The message is placed into the resource's XAML template before parsing, so it must
            // not break that markup.
            String formattedMessage = String.Format(Properties.Resources.XamlTextFormat, message);
            // XAML objects have to be created on the UI thread; the assignment inside the callback
            // only replaces the plain string if the invoke has run before the return below.
            Root.Services.TaskManager.InvokeInUI(() =>
                {
                    result = XamlHelper.GetXamlObject(formattedMessage);
                });
            return result;
        }

        /// <summary>
        /// Shows an open question and asks (yes/no) to the user.
        /// </summary>
        /// <param name="question">The question.</param>
        /// <param name="defaultIsYes">if set to <c>true</c> [default is yes].</param>
        /// <param name="rememberAnswer">To check if the user want to remember its answer as default.</param>
        /// <returns></returns>
        public bool Ask(object question, bool defaultIsYes, ref Nullable<bool> rememberAnswer)
        {
            // The caller's rememberAnswer is passed through by reference, so the window can write
            // the user's choice back into it.
            return MsgBoxWindow.Ask(question, defaultIsYes, PlaySound, ref rememberAnswer);
        }

        /// <summary>
        /// Shows a warning message to the user.
        /// </summary>
        /// <param name="message">The message to show.</param>
        public void Warn(object message)
        {
            MsgBoxWindow.Warn(message, PlaySound);
        }

        /// <summary>
        /// Shows an information message to the user.
        /// </summary>
        /// <param name="message">The message to show.</param>
        public void Inform(object message)
        {
            MsgBoxWindow.Inform(message, PlaySound);
        }

        /// <summary>
        /// Shows a popup window with the message to show.
        /// </summary>
        /// <param name="message">The message to show.</param>
        public void Popup(object message)
        {
            // False marks a plain popup that asks nothing; only PopupAsk passes true.
            ShowSafePopup(message, false);
        }

        /// <summary>
        /// Shows a popup window with a link.
        /// </summary>
        /// <param name="message">The message to show.</param>
        /// <param name="linkText">the link text to displays in the clickable link.</param>
        /// <returns></returns>
        public bool PopupAsk(object message, string linkText)
        {
            // Wrapping the message with the link text lets the popup show a clickable link and
            // report whether it was used.
            PopupQuestion popupQuestion = new PopupQuestion { Element = message, LinkText = linkText };
            return ShowSafePopup(popupQuestion, true);                       
        }
    }
}
