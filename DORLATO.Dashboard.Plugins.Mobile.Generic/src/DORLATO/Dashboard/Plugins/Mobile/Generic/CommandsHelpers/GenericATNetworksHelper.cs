/*
 * Drives a modem's network registration and operator selection with AT commands sent through
 * SimExecutor. Each reply is parsed with a regular expression, and the numbers in it are mapped to
 * the dashboard's registration, access technology and selection enums. NotifyRegistrationChanges
 * asks which unsolicited +CREG/+CGREG levels the modem supports and turns on the highest one.
 * GetRegistrationInfo reads the circuit-switched state and lets the packet-data state replace it
 * when that is home or unknown. Register and the access technology methods build +COPS set
 * commands from Context.AccessTechnologyToUse, while GetNetworkName and GetNetworkInfo read +COPS
 * back. Operator search lists networks with +COPS=?, and SetManualOperator selects one by its
 * numeric code.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.EventArguments;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
using DORLATO.Dashboard.Plugins.Mobile.Generic.Properties;
using NetworkSelectionStatus = DORLATO.DashBoard.Core.BusinessEntities.NetworkSelectionStatus;
using RegistrationState = DORLATO.DashBoard.Core.BusinessEntities.RegistrationState;

namespace DORLATO.Dashboard.Plugins.Mobile.Generic.CommandsHelpers
{
    public class GenericATNetworksHelper : EmptyATHelper, IATNetworksHelper
    {
        /// <summary>
        /// Both capabilities start on, and derived classes can turn them off through the protected
        /// setters. Turning off SupportsManualOperators makes GetNetworksOperators throw.
        /// </summary>
        public GenericATNetworksHelper()
        {
            SupportsManualOperators = true;
            SupportsRegistrationAutoNotifications = true;
            OperatorsNames = new Dictionary<int, string>();
        }

        public override string FriendlyName
        {
            get
            {
                return "Net";
            }
        }

        /// <summary>
        /// Read by Register and the access technology methods for AccessTechnologyToUse, so it must
        /// be set before they run.
        /// </summary>
        public SimContext Context { get; set; }
        public bool SupportsRegistrationAutoNotifications { get; protected set; }
        public bool SupportsManualOperators { get; protected set; }
        public bool ShouldRefreshApnEveryTime { get; protected set; }
        /// <summary>
        /// Keyed by numeric operator code; an entry here replaces the name the modem reports when
        /// operators are listed.
        /// </summary>
        public IDictionary<int, string> OperatorsNames { get; set; }

        #region IATNetworksHelper Members

        public event EventHandler RegistrationStateChanged;
        public event EventHandler<ElementEventArgs<MobileAccessTechnology>> AccessTechnologyChanged;
        public event EventHandler<ElementEventArgs<uint>> SignalQualityChanged;

        /// <summary>
        /// Enables unsolicited reports for circuit-switched (+CREG) and then packet (+CGREG)
        /// registration, each only when its test command yields a usable level. It returns true
        /// whatever the modem answers.
        /// </summary>
        public virtual bool NotifyRegistrationChanges()
        {
            int? level = GetAutoNotificationLevel("AT+CREG=?", "\\+CREG:\\s*\\((\\d),(\\d)\\)", AsyncAnswersHelper.RegistrationAnswer);
            if (level.HasValue)
            {
                ExecuteSilentCommand("AT+CREG={0}", level.Value);
            }

            level = GetAutoNotificationLevel("AT+CGREG=?", "\\+CGREG:\\s*\\((\\d),(\\d)\\)", AsyncAnswersHelper.DataRegistrationAnswer);
            if (level.HasValue)
            {
                ExecuteSilentCommand("AT+CGREG={0}", level.Value);
            }
            return true;
        }

        /// <summary>
        /// Sends the test form of the command and returns the highest level, counting down from 2
        /// to 0, that lies inside the advertised range. For the reply +CREG: (0,2) it returns 2,
        /// for (0,1) it returns 1, and for (3,4) nothing fits, so it returns null. The pattern
        /// accepts only a parenthesised pair of single digits, so any other reply form, or any
        /// exception, also gives null.
        /// </summary>
        private int? GetAutoNotificationLevel(string command, string pattern, AsyncSimAnswer answer)
        {
            try
            {
                var parameters = new CmdExecutionParams
                {
                    Command = command,
                    Pattern = pattern,
                    SwallowErrors = true,
                };
                // Turns off the handler for the matching notification while the test reply is
                // read, because the reply and the notification start with the same prefix.
                parameters.DisabledAsyncAnswers.Add(answer);

                var answerCommand = SimExecutor.ExecuteSimpleCommand(parameters);
                var match = answerCommand.PatternMatch;
                if (match.Success)
                {
                    int lowerbound = int.Parse(match.Groups[1].Value);
                    int upperbound = int.Parse(match.Groups[2].Value);

                    for (int i = 2; i >= 0; i--)
                    {
                        if (i <= upperbound && i >= lowerbound)
                        {
                            return i;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                TraceWriter.WriteException(TraceWriterLevel.Warning, DiagnosticSwitches.Sim, exc);
            }

            return null;
        }

        /// <summary>
        /// Fills the single level into the command text, so AT+CREG={0} with 2 becomes AT+CREG=2.
        /// It sends the command without parsing any reply.
        /// </summary>
        private void ExecuteSilentCommand(string command, int parameter)
        {
            string fullCommand;
            fullCommand = String.Format(CultureInfo.InvariantCulture, command, parameter);
            SimExecutor.ExecuteSilentCommand(fullCommand);
        }

        /// <summary>
        /// First sends an automatic-mode +COPS set for the chosen technology. It then applies the
        /// technology through ApplyAccessTechnology unless the modem already matches; in this class
        /// only an Automatic choice can count as matching. The result is true when either send
        /// returned an empty answer line.
        /// </summary>
        public virtual bool Register()
        {
            bool shouldClose = HandleCOPSSetCommand(Context.AccessTechnologyToUse, true);
            if (!HasSameAccessTechnologyPreferences(true))
            {
                shouldClose |= ApplyAccessTechnology(true);
            }
            return shouldClose;
        }

        public virtual RegistrationState GetRegistrationInfo(out string lac, out string cellInfo)
        {
            // For +CREG: 2,1,"1A2B","0000ABCD" the stat value 1 is cast to the state, lac becomes
            // 1A2B and cellInfo becomes 0000ABCD.
            var state = GetRegistrationState("AT+CREG?", "\\+CREG:\\s*(\\d),?(\\d)?\\,?(\\\"(\\d?[0-9A-Fa-f]{4})\\\")\\,?(\\\".{8}\\\")?", AsyncAnswersHelper.RegistrationAnswer, out lac, out cellInfo);

            // The second call resets lac and cellInfo and refills them from the +CGREG reply,
            // whichever state is kept in the end.
            if (state == RegistrationState.HomeCircuitSwitched || state == RegistrationState.UnknownOrNotSearching)
            {
                var gprsState = GetRegistrationState("AT+CGREG?",
                    "\\+CGREG:\\s*(\\d),?(\\d)?\\,?(\\\"(\\d?[0-9A-Fa-f]{4})\\\")\\,?(\\\".{8}\\\")?",
                    AsyncAnswersHelper.DataRegistrationAnswer,
                    out lac, out cellInfo);

                //if GPRS registration is unknown, we still keep the standard registration state.
                if (gprsState != RegistrationState.UnknownOrNotSearching)
                {
                    state = gprsState;
                }
            }

            return state;
        }

        /// <summary>
        /// The stat field is cast straight to RegistrationState, so the enum values must follow
        /// the numeric codes the modem sends: group 2 in a reply to the read command ("+CREG:
        /// n,stat"), group 1 in a notification ("+CREG: stat"). Any failure or missing stat gives
        /// UnknownOrNotSearching, with lac and cellInfo left null.
        /// </summary>
        private RegistrationState GetRegistrationState(string command, string pattern, AsyncSimAnswer answer, out string lac, out string cellInfo)
        {
            lac = null;
            cellInfo = null;

            var parameters = new CmdExecutionParams
            {
                Command = command,
                Pattern = pattern,
                SpecificErrorMessage = Dashboard.Resources.Interop.SimErrorMessages.NetworkRegistration,
            };
            parameters.DisabledAsyncAnswers.Add(answer);

            try
            {
                var answerCommand = SimExecutor.ExecuteSimpleCommand(parameters);
                var match = answerCommand.PatternMatch;
                if (match.Success && match.Groups[1].Captures.Count > 0)
                {
                    // Group 3 keeps the surrounding quotes while group 4 holds the bare hex
                    // digits of the location area; group 5 is the quoted cell id. Both end up
                    // without their quotes in lac and cellInfo.
                    if (match.Groups[4].Captures.Count > 0)
                    {
                        lac = match.Groups[4].Captures[0].Value;
                    }

                    if (match.Groups[5].Captures.Count > 0)
                    {
                        cellInfo = match.Groups[5].Captures[0].Value.Trim('"');
                    }

                    Group stat = match.Groups[2].Success ? match.Groups[2] : match.Groups[1];
                    return (RegistrationState)Convert.ToInt32(stat.Value, CultureInfo.InvariantCulture);
                }
            }
            catch (Exception exc)
            {
                TraceWriter.WriteException(TraceWriterLevel.Warning, DiagnosticSwitches.Sim, exc);
            }

            return RegistrationState.UnknownOrNotSearching;
        }

        /// <summary>
        /// Compares the modem against Context.AccessTechnologyToUse; derived classes change the
        /// test by overriding HasSameAccessTechnology.
        /// </summary>
        public bool HasSameAccessTechnologyPreferences(bool isAutomatic)
        {
            return HasSameAccessTechnology(Context.AccessTechnologyToUse, isAutomatic);
        }

        public bool ApplyAccessTechnology(bool isAutomatic)
        {
            return InitAccessTechnology(Context.AccessTechnologyToUse, isAutomatic);
        }

        /// <summary>
        /// Passes '2' into the COPS read and compares only the selection mode, not the technology;
        /// isAutomatic decides whether Automatic or Manual counts as a match. Any choice other than
        /// Automatic reports no match.
        /// </summary>
        protected virtual bool HasSameAccessTechnology(MobileAccessTechnologyChoice value, bool isAutomatic)
        {
            if (value == MobileAccessTechnologyChoice.Automatic)
            {
                BrutNetworkInfo readValue = SimQueryCOPSRead('2');
                if (isAutomatic)
                {
                    return readValue.Mode == SwitcherMode.Automatic;
                }
                else
                {
                    return readValue.Mode == SwitcherMode.Manual;
                }
            }
            return false;
        }

        /// <summary>
        /// Hook for derived classes; the base version just sends the +COPS set command.
        /// </summary>
        protected virtual bool InitAccessTechnology(MobileAccessTechnologyChoice value, bool isAutomatic)
        {
            return HandleCOPSSetCommand(value, isAutomatic);
        }

        /// <summary>
        /// Builds a +COPS set with the selection mode, numeric operator format 2 and a fixed
        /// operator code. GSM adds access technology 0 and UMTS adds 2. For example, UMTS in manual
        /// mode gives AT+COPS=1,2,"20801",2, while Automatic leaves the technology field out.
        /// </summary>
        private bool HandleCOPSSetCommand(MobileAccessTechnologyChoice value, bool isAutomatic)
        {
            char mode = isAutomatic ? '0' : '1';
            string command;
            switch (value)
            {
                case MobileAccessTechnologyChoice.GSM:
                    command = "AT+COPS={0},2,\"20801\",0";
                    break;
                case MobileAccessTechnologyChoice.UMTS:
                    command = "AT+COPS={0},2,\"20801\",2";
                    break;
                default:
                    command = "AT+COPS={0},2,\"20801\"";
                    break;
            }

            command = String.Format(CultureInfo.InvariantCulture, command, mode);
            return ExecuteInitAccessTechonlogy(command);
        }

        /// <summary>
        /// Waits up to SimSettings.Default.BearerChangesTimeout and reports true when the answer's
        /// Line is null or empty.
        /// </summary>
        protected bool ExecuteInitAccessTechonlogy(string command)
        {
            var parameters = new CmdExecutionParams()
            {
                Command = command,
                Timeout = SimSettings.Default.BearerChangesTimeout,
                SpecificErrorMessage = Dashboard.Resources.Interop.SimErrorMessages.CopsSelect,
            };
            var answer = SimExecutor.ExecuteSimpleCommand(parameters);
            return String.IsNullOrEmpty(answer.Line);
        }

        /// <summary>
        /// Passes '1' into the COPS_Read template, where GetNetworkInfo and HasSameAccessTechnology
        /// pass '2'. Only the operator name is kept.
        /// </summary>
        public virtual string GetNetworkName()
        {
            string networkName = SimQueryCOPSRead('1').Name;
            return networkName;
        }

        public virtual BrutNetworkInfo GetNetworkInfo()
        {
            BrutNetworkInfo readValue = SimQueryCOPSRead('2');
            return readValue;
        }

        /// <summary>
        /// Fills mode into the COPS_Read resource text and parses the reply: group 1 is the
        /// selection mode, group 3 the operator and group 4 the technology digit. +COPS:
        /// 1,2,"12345",2 gives Manual, name 12345 and UMTS, while +COPS: 0 gives Automatic and
        /// leaves the name and technology at their defaults. An unmatched reply returns a new
        /// BrutNetworkInfo untouched.
        /// </summary>
        private BrutNetworkInfo SimQueryCOPSRead(char mode)
        {
            string command = String.Format(CultureInfo.InvariantCulture, Dashboard.Plugins.Mobile.Generic.Properties.Resources.COPS_Read, mode);
            var parameters = new CmdExecutionParams()
            {
                Command = command,
                Pattern = "\\+COPS:\\s*(\\d),?(\\d)?,?\"?([^\"]+)?\"?,?(\\d?)",
                AcceptAnyLine = true,
                SpecificErrorMessage = Dashboard.Resources.Interop.SimErrorMessages.OperatorReading,
            };

            var answer = SimExecutor.ExecuteSimpleCommand(parameters);

            var value = new BrutNetworkInfo();

            Match match = answer.PatternMatch;
            if (match.Success)
            {
                if (match.Groups[1].Captures.Count > 0)
                {
                    value.Mode = ConvertModeToSwitcherMode(match.Groups[1].Captures[0].Value);
                }

                // Group 3 is the operator, group 4 its access technology (empty when the modem
                // gives none).
                if (match.Groups[4].Value.Length > 0)
                {
                    value.AccessTechno = ConvertSpeed(Int32.Parse(match.Groups[4].Value, CultureInfo.InvariantCulture));
                }

                if (match.Groups[3].Captures.Count > 0)
                {
                    value.Name = match.Groups[3].Value;
                }
            }
            return value;
        }

        /// <summary>
        /// Only "1" means Manual; "0" and any other value, such as "2", fall back to Automatic.
        /// </summary>
        private static SwitcherMode ConvertModeToSwitcherMode(string modeString)
        {
            switch (modeString)
            {
                case "1":
                    return SwitcherMode.Manual;
                case "0":
                    return SwitcherMode.Automatic;
            }
            return SwitcherMode.Automatic;
        }

        /// <summary>
        /// Maps the access technology number found in +COPS replies: 0 and 1 give GSM, 2 gives
        /// UMTS, 3 gives EDGE, 4 to 6 give HSPA, and anything else, such as 7, gives None.
        /// </summary>
        private static MobileAccessTechnology ConvertSpeed(int speed)
        {
            switch (speed)
            {
                case 0:
                    return MobileAccessTechnology.GSM;
                case 1:
                    return MobileAccessTechnology.GSM;
                case 2:
                    return MobileAccessTechnology.UMTS;
                case 3:
                    return MobileAccessTechnology.EDGE;
                case 4:
                    return MobileAccessTechnology.HSPA;
                case 5:
                    return MobileAccessTechnology.HSPA;
                case 6:
                    return MobileAccessTechnology.HSPA;
                default:
                    return MobileAccessTechnology.None;
            }
        }

        /// <summary>
        /// Returns the first capture of group 1 of the Signal_Response pattern as a number, or 0
        /// when the reply does not match. A non-numeric capture makes Convert throw.
        /// </summary>
        public virtual uint GetSignalQuality()
        {
            var parameters = new CmdExecutionParams()
            {
                Command = "AT+CSQ",
                Pattern = Dashboard.Plugins.Mobile.Generic.Properties.Resources.Signal_Response,
                AcceptAnyLine = true,
                SpecificErrorMessage = Dashboard.Resources.Interop.SimErrorMessages.SignalQuality,
            };
            var answer = SimExecutor.ExecuteSimpleCommand(parameters);

            Match match = answer.PatternMatch;
            if (match.Success)
            {
                return Convert.ToUInt32(match.Groups[1].Captures[0].Value, CultureInfo.InvariantCulture);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns an empty array rather than null when the search reply does not match.
        /// </summary>
        public IList<NetworkOperator> GetNetworksOperators()
        {
            var match = SearchOperators();

            if (match.Success)
            {
                return ParseOperators(match);
            }

            return new NetworkOperator[0];
        }

        /// <summary>
        /// Throws NotSupportedException before contacting the modem when manual operators are off.
        /// The search waits up to OperatorsSearchTimeout.
        /// </summary>
        private Match SearchOperators()
        {
            if (!SupportsManualOperators)
            {
                throw new NotSupportedException(Dashboard.Resources.Interop.ErrorMessages.OperatorsSearchNotSupported);
            }

            var parameters = new CmdExecutionParams
            {
                Command = "AT+COPS=?",
                Pattern = Dashboard.Plugins.Mobile.Generic.Properties.Resources.AT_CopsList_Response,
                SpecificErrorMessage = Dashboard.Resources.Interop.SimErrorMessages.CopsSearch,
                Timeout = SimSettings.Default.OperatorsSearchTimeout,
            };

            var result = SimExecutor.ExecuteSimpleCommand(parameters);

            return result.PatternMatch;
        }

        /// <summary>
        /// Each listed operator adds one capture to the repeated groups, so index i across groups 2
        /// to 5 describes the same entry, and group 2 sets the count. Entries whose group 5 is not
        /// an integer are skipped, so the list can be shorter than that count. Group 7 is
        /// bounds-checked because it can hold fewer captures than group 2.
        /// </summary>
        private IList<NetworkOperator> ParseOperators(Match match)
        {
            int operatorCount = match.Groups[2].Captures.Count;
            var operators = new List<NetworkOperator>(operatorCount);

            // seach operators found
            for (int i = 0; i < operatorCount; i++)
            {
                int shortName;
                if (Int32.TryParse(match.Groups[5].Captures[i].Value, out shortName))
                {
                    var ope = new NetworkOperator { Code = shortName, CurrentTechnology = MobileAccessTechnology.None };

                    string newName;
                    // A name from OperatorsNames takes precedence. Otherwise the long name from
                    // group 3 is used, falling back to group 4 when group 3 is empty.
                    if (!OperatorsNames.TryGetValue(shortName, out newName))
                    {
                        newName = match.Groups[3].Captures[i].Value;

                        if (String.IsNullOrEmpty(newName))
                        {
                            newName = match.Groups[4].Captures[i].Value;
                        }
                    }
                    ope.Name = newName;

                    int status;
                    if (Int32.TryParse(match.Groups[2].Captures[i].Value, out status))
                    {
                        // The status number is cast directly, so NetworkSelectionStatus must
                        // follow the modem's numbering; an unparsable status leaves the default.
                        ope.Status = (NetworkSelectionStatus)status;
                    }

                    // AccTech index
                    if (match.Groups[7].Captures.Count > i
                        && Int32.TryParse(match.Groups[7].Captures[i].Value, out status))
                    {
                        // Reuses the +COPS mapping, so 2 gives UMTS and 5 gives HSPA. The same
                        // value becomes the current technology and is also added to Technologies.
                        MobileAccessTechnology tech = ConvertSpeed(status);
                        ope.CurrentTechnology = tech;
                        ope.Technologies.Add(tech);
                    }

                    operators.Add(ope);
                }
            }

            return operators;
        }

        /// <summary>
        /// Uses the COPS_Select_NoTech template with just the code when no technology is set.
        /// Otherwise it uses COPS_Select with the code and a mapped technology number. It waits up
        /// to LongCommandTimeout, and the executor's answer is not inspected.
        /// </summary>
        public virtual void SetManualOperator(NetworkOperator networkOperator)
        {
            if (networkOperator == null)
            {
                throw new ArgumentNullException("networkOperator");
            }

            string command;

            if (networkOperator.CurrentTechnology == MobileAccessTechnology.None)
            {
                // no techno, use code only
                command = String.Format(CultureInfo.InvariantCulture, Dashboard.Plugins.Mobile.Generic.Properties.Resources.COPS_Select_NoTech, networkOperator.Code);
            }
            else
            {
                int acct = MapAccessTechnology(networkOperator.CurrentTechnology);
                command = String.Format(CultureInfo.InvariantCulture, Dashboard.Plugins.Mobile.Generic.Properties.Resources.COPS_Select, networkOperator.Code, acct);
            }

            var parameters = new CmdExecutionParams
            {
                Command = command,
                Timeout = SimSettings.Default.LongCommandTimeout,
                SpecificErrorMessage = Dashboard.Resources.Interop.SimErrorMessages.CopsSelect,
            };
            SimExecutor.ExecuteSimpleCommand(parameters);
        }

        /// <summary>
        /// GSM and EDGE give 0, UMTS gives 2, and every other value, HSPA included, also gives 2.
        /// </summary>
        private int MapAccessTechnology(MobileAccessTechnology technology)
        {
            switch (technology)
            {
                case MobileAccessTechnology.GSM:
                case MobileAccessTechnology.EDGE:
                    // GSM
                    return 0;
                case MobileAccessTechnology.UMTS:
                    // 3G
                    return 2;
                default:
                    break;
            }

            return 2;
        }

        #endregion

        #region EVENTS

        /// <summary>
        /// Copies the delegate to a local first, so a handler removed on another thread between the
        /// null test and the call cannot cause a NullReferenceException. The other two raisers do
        /// the same.
        /// </summary>
        protected void OnRegistrationStateChanged()
        {
            var handler = RegistrationStateChanged;
            if (null != handler)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected void OnAccessTechnologyChanged(MobileAccessTechnology technology)
        {
            EventHandler<ElementEventArgs<MobileAccessTechnology>> handler = AccessTechnologyChanged;
            if (null != handler)
            {
                handler(this, new ElementEventArgs<MobileAccessTechnology>(technology));
            }
        }

        protected void OnSignalQualityChanged(uint signalQuality)
        {
            var handler = SignalQualityChanged;
            if (null != handler)
            {
                handler(this, new ElementEventArgs<uint>(signalQuality));
            }
        }

        #endregion
    }
}
