/*
 * Reads and changes the SIM's PIN lock through AT commands sent via SimExecutor. GetPinState
 * parses the +CPIN? reply into a SimLockState, and the CLCK methods query or toggle the PIN
 * requirement. The remaining methods send PIN, PUK or PIN-change commands and return the
 * executor's boolean result.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
using DORLATO.Dashboard.Plugins.Mobile.Generic.Properties;

namespace DORLATO.Dashboard.Plugins.Mobile.Generic.CommandsHelpers
{
    public class GenericPinCommandsHelper : EmptyATHelper, IATPinHelper
    {
        public GenericPinCommandsHelper()
        { }

        public override string FriendlyName { get { return "Pin"; } }

        #region IATPinHelper Members

        /// <summary>
        /// Throws SimGeneralException when the reply has no +CPIN: text. Otherwise the captured
        /// words become the state, so +CPIN: SIM PUK gives SimPuk.
        /// </summary>
        public virtual PinInfo GetPinState()
        {
            const string answerRegEx = "\\+CPIN:\\s*([\\w ]+)";
            Match result = SimExecutor.ExecuteRegexCommand("AT+CPIN?", answerRegEx, Dashboard.Resources.Interop.SimErrorMessages.PinState, 2);

            if (!result.Success)
            {
                throw new SimGeneralException(Dashboard.Resources.Interop.SimErrorMessages.PinState);
            }

            return new PinInfo { State = GetPinState(result.Groups[1].Captures[0].Value) };
        }

        /// <summary>
        /// Matches the exact text, case and spacing included, so any unlisted or differently
        /// written value gives Unknown.
        /// </summary>
        protected static SimLockState GetPinState(string result)
        {
            switch (result)
            {
                case "READY":
                    return SimLockState.NotLocked;
                case "SIM PIN":
                    return SimLockState.SimPin;
                case "SIM PUK":
                    return SimLockState.SimPuk;
                case "PH-SIM PIN":
                    return SimLockState.SimLock;
                case "SIM PIN2":
                    return SimLockState.SimPin2;
                default:
                    return SimLockState.Unknown;
            }
        }

        public bool EnterPin(string pin)
        {
            string command = String.Format(CultureInfo.InvariantCulture, "AT+CPIN=\"{0}\"", pin);

            // Stays null unless masking is on; then it carries the command text with the PIN
            // masked for tracing.
            string debugMessage = null;
            if (TraceWriter.MaskSensitiveData)
            {
                debugMessage = String.Format(CultureInfo.InvariantCulture, "Sending AT+CPIN=\"{0}\"", TraceWriter.Mask(pin));
            }

            return SimExecutor.ExecuteSimpleCommand(command, Dashboard.Resources.Interop.SimErrorMessages.PinEnter, debugMessage);
        }

        /// <summary>
        /// Mode 2 of +CLCK queries the lock, and only a captured 1 counts as active. A failed match
        /// has an empty group value, which gives false.
        /// </summary>
        public bool GetPinActivation()
        {
            const string command = "AT+CLCK=\"SC\",2";
            const string answerRegEx = "\\+CLCK:\\s*([\\d+])";

            Match result = SimExecutor.ExecuteRegexCommand(command, answerRegEx, Dashboard.Resources.Interop.SimErrorMessages.PinState, 2);

            return result.Groups[1].Value == "1";
        }

        public bool SetPinActivation(bool isActivated, string pin)
        {
            // Convert.ToInt32 turns the flag into 1 or 0, so enabling with PIN 1234 sends
            // AT+CLCK="SC",1,"1234".
            string command = String.Format(CultureInfo.InvariantCulture, "AT+CLCK=\"SC\",{0},\"{1}\"", Convert.ToInt32(isActivated), pin);
            string errorMessage = isActivated ? Dashboard.Resources.Interop.SimErrorMessages.PinActivating : Dashboard.Resources.Interop.SimErrorMessages.PinDeactivating;

            return SimExecutor.ExecuteSimpleCommand(command, errorMessage, null);
        }

        public bool ChangePin(string oldPin, string newPin)
        {
            string command = String.Format(CultureInfo.InvariantCulture, "AT+CPWD=\"SC\",\"{0}\",\"{1}\"", oldPin, newPin);
            return SimExecutor.ExecuteSimpleCommand(command, Dashboard.Resources.Interop.SimErrorMessages.PinChange, null);
        }

        /// <summary>
        /// Sends the PUK followed by the new PIN in a single +CPIN set; errors are reported with
        /// the PIN change message.
        /// </summary>
        public bool UnlockPin(string puk, string newPin)
        {
            string command = String.Format(CultureInfo.InvariantCulture, "AT+CPIN=\"{0}\",\"{1}\"", puk, newPin);
            return SimExecutor.ExecuteSimpleCommand(command, Dashboard.Resources.Interop.SimErrorMessages.PinChange, null);
        }

        #endregion
    }
}
