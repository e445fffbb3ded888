/*
 * Holds the patterns that recognise unsolicited modem lines and routes each recognised line to a
 * delegate property. The constructor builds every answer once and puts those to be tried in
 * Answers in priority order. The handlers read the delegate properties only when a line arrives,
 * so callbacks can be set or replaced after construction.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;

namespace DORLATO.Dashboard.Plugins.Mobile.Generic.CommandsHelpers
{
    /// <summary>
    /// The answers that a modem may give besides the reply of a command: registration changes,
    /// the arrival (+CMTI) and sending (+CMGS) of messages, and the error lines. Each hands its
    /// line to the callback that the SIM helper sets; an answer without one is only recognised.
    /// </summary>
    public class ATAsyncAnswers : IATAsyncAnswers
    {
        /// <summary>
        /// Kept as a field so OnSmsArrival can take the groups; for +CMTI: "SM", 3 the storage name
        /// is SM and the index 3.
        /// </summary>
        private static readonly Regex SmsArrivalPattern = new Regex("^\\+CMTI:\\s*\"(\\w+)\",\\s*(\\d+)", RegexOptions.IgnoreCase);

        public ATAsyncAnswers()
        {
            CmeError = new AsyncSimAnswer("^\\+CME ERROR:", OnCmeError);
            CmsError = new AsyncSimAnswer("^\\+CMS ERROR:", line => Call(SmsErrorAction, line));
            // Also matches the general CME pattern, which is why it is placed ahead of CmeError in
            // Answers.
            ElementNotFoundError = new AsyncSimAnswer("^\\+CME ERROR:\\s*(22|not found)", null);
            ErrorAnswer = new AsyncSimAnswer("^ERROR$", null);
            // This and InformativeCommands are exposed as properties but left out of Answers, so
            // they are never tried from that list.
            IgnoreNonAtCommands = new AsyncSimAnswer("^[^+^*$]", null);
            InformativeCommands = new AsyncSimAnswer("^[+^*$]\\w+:", null);
            InvalidCharacterError = new AsyncSimAnswer("^\\+CME ERROR:\\s*(25|invalid characters)", null);
            RegistrationAnswer = new AsyncSimAnswer("^\\+CREG:", line => Call(RegistrationNotification, line));
            DataRegistrationAnswer = new AsyncSimAnswer("^\\+CGREG:", line => Call(DataRegistrationNotification, line));
            // Matches only when 14 ends the line, so error 140 is not taken for a busy SIM.
            SimBusyCode = new AsyncSimAnswer("^\\+CME ERROR:\\s*14$", null);
            SimBusyText = new AsyncSimAnswer("^\\+CME ERROR:\\s*SIM busy", null);
            SmsSentCommand = new AsyncSimAnswer("^\\+CMGS:", line => Call(SmsSent, line));
            // Built from the same pattern text as the field, so a line it accepts can be parsed
            // again in OnSmsArrival.
            var smsArrival = new AsyncSimAnswer(SmsArrivalPattern.ToString(), OnSmsArrival);

            // The specific error answers come before the general ones that would take their lines.
            Answers = new List<AsyncSimAnswer>
            {
                RegistrationAnswer, DataRegistrationAnswer, smsArrival, SmsSentCommand, ElementNotFoundError,
                InvalidCharacterError, SimBusyCode, SimBusyText, CmeError, CmsError, ErrorAnswer,
            };
        }

        public AsyncSimAnswer CmeError { get; private set; }
        public AsyncSimAnswer CmsError { get; private set; }
        public AsyncSimAnswer ElementNotFoundError { get; private set; }
        public AsyncSimAnswer ErrorAnswer { get; private set; }
        public AsyncSimAnswer IgnoreNonAtCommands { get; private set; }
        public AsyncSimAnswer InformativeCommands { get; private set; }
        public AsyncSimAnswer InvalidCharacterError { get; private set; }
        public AsyncSimAnswer RegistrationAnswer { get; private set; }
        public AsyncSimAnswer DataRegistrationAnswer { get; private set; }
        public AsyncSimAnswer SimBusyCode { get; private set; }
        public AsyncSimAnswer SimBusyText { get; private set; }
        public AsyncSimAnswer SmsSentCommand { get; private set; }
        public IList<AsyncSimAnswer> Answers { get; private set; }

        public Procedure<string> PinRequired { get; set; }
        public Procedure<string> PukRequired { get; set; }
        public Procedure<string> RegistrationNotification { get; set; }
        public Procedure<string> DataRegistrationNotification { get; set; }
        public Procedure<SmsContainerPosition> SmsArrived { get; set; }
        public Procedure<string> SmsErrorAction { get; set; }
        public Procedure<string> SmsSent { get; set; }
        public Procedure<string> ThrowException { get; set; }

        /// <summary>
        /// A command refused because the SIM waits for its PIN (error 11) or PUK (error 12) tells
        /// the SIM helper that the SIM is locked.
        /// </summary>
        private void OnCmeError(string line)
        {
            // Takes the trimmed text after the first colon, so +CME ERROR: 11 gives 11; the
            // pattern that leads here always has a colon.
            string error = line.Substring(line.IndexOf(':') + 1).Trim();
            // Both the numeric and the text forms are accepted; any other CME error calls no
            // callback.
            if (error == "11" || error.StartsWith("SIM PIN required", System.StringComparison.OrdinalIgnoreCase))
            {
                Call(PinRequired, line);
            }
            else if (error == "12" || error.StartsWith("SIM PUK required", System.StringComparison.OrdinalIgnoreCase))
            {
                Call(PukRequired, line);
            }
        }

        private void OnSmsArrival(string line)
        {
            Match match = SmsArrivalPattern.Match(line);
            // The delegate is read once, so the null check and the call use the same value.
            var arrived = SmsArrived;
            if (match.Success && arrived != null)
            {
                // int.Parse throws OverflowException for an index with too many digits.
                arrived(new SmsContainerPosition { StorageName = match.Groups[1].Value, Index = int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture) });
            }
        }

        private static void Call(Procedure<string> procedure, string line)
        {
            // A null delegate means no one listens, so the line is dropped.
            if (procedure != null)
            {
                procedure(line);
            }
        }
    }
}
