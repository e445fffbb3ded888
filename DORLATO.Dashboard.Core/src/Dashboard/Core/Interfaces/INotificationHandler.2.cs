namespace DORLATO.DashBoard.Core.Interfaces
{
    /// <summary>
    /// Handles notifications<para/>
    /// 1.Formats text which needs to be converted.<para/>
    /// 2.Logs errors occured during the operation.<para/>
    /// 3.Log error if none listens to <see cref="ExceptionsHandler.UnhandledException"/><para/>
    /// 4.Asks questions to user and return responses.<para/>
    /// 5.Shows warnings and information messages to the user.<para/>
    /// 6.Justifies operations and shows BallonTips.<para/>
    /// </summary>
    public interface INotificationHandler : IExceptionsHandler
    {
        /// <summary>
        /// Formats the text.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <returns></returns>
        object FormatText(string message);

        /// <summary>
        /// Ask user this specified question.
        /// </summary>
        /// <param name="question">Question.</param>
        /// <returns>
        /// Equals true, if user responded yes
        /// </returns>
        bool Ask(object question);

        /// <summary>
        /// Ask user specified question with default response
        /// defined as: <paramref name="defaultIsYes"/>.
        /// </summary>
        /// <param name="question">Question.</param>
        /// <param name="defaultIsYes">If true, default is &quot;Yes&quot;, else, &quot;No&quot;.</param>
        /// <returns>
        /// Equals true, if user responded yes
        /// </returns>
        bool Ask(object question, bool defaultIsYes);
        
        /// <summary>
        /// Asks the specified question.
        /// </summary>
        /// <param name="question">The question.</param>
        /// <param name="defaultIsYes">if set to <c>true</c> [default is yes].</param>
        /// <param name="formatText">if set to <c>true</c> [format text].</param>
        /// <returns></returns>
        bool Ask(string question, bool defaultIsYes, bool formatText);

        /// <summary>
        /// Ask the specified question.
        /// </summary>
        /// <param name="question">Question.</param>
        /// <param name="defaultIsYes">If true, default is &quot;Yes&quot;, else, &quot;No&quot;.</param>
        /// <param name="shouldRememberAnswer">If true, we should remember the user
        /// preference for next time.</param>
        /// <returns>Yes if user responded positively.</returns>
        bool Ask(object question, bool defaultIsYes, ref bool? shouldRememberAnswer);

        /// <summary>
        /// Warn user a message.
        /// </summary>
        /// <param name="message">Message</param>
        void Warn(object message);

        /// <summary>
        /// Informs the user with specified message.
        /// </summary>
        /// <param name="message">Message.</param>
        void Inform(object message);

        /// <summary>
        /// Popup a quiet message user.
        /// </summary>
        /// <param name="message">Message.</param>
        void Popup(object message);

        /// <summary>
        /// Popup specified message and ask a question, specifying link text.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="linkText">Link text.</param>
        /// <returns></returns>
        bool PopupAsk(object message, string linkText);
        
    }
}
