/*
 * Reads, lists, sends and deletes the SIM's messages through AT commands, in PDU mode when the
 * modem offers it and in text mode otherwise. InitializeMessagesStore sets _isPduSmsSupported;
 * listing, parsing and plain-text sending branch on it, so it should run before them. Listing and
 * single reads both go through ParseMessages, which pairs each header line with the line after it.
 * NotifySmsArrival hands OnSmsReceived to the asynchronous-answer helper so that SmsReceived is
 * raised for each announced message.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
using DORLATO.Dashboard.Interop;
using DORLATO.Dashboard.Plugins.Mobile.Generic.Properties;
using DORLATO.Dashboard.Resources.Interop;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.Dashboard.Plugins.Mobile.Generic.CommandsHelpers
{
    /// <summary>
    /// The messages of the SIM through the 3GPP SMS commands: in PDU mode (AT+CMGF=0, coded and
    /// decoded by Interop's PDU coder) when the modem offers it, otherwise in text mode
    /// (AT+CMGF=1). Messages are listed (AT+CMGL), read (AT+CMGR), sent (AT+CMGS, the PDU or
    /// text after the prompt) and deleted (AT+CMGD) in the storage selected with AT+CPMS; the
    /// centre number is read with AT+CSCA, and a new message is announced by +CMTI (AT+CNMI).
    /// </summary>
    public class GenericSmsCommandsHelper : ATCharachtersHelper, IATSmsHelper
    {
        /// <summary>
        /// Group 1 is the index (empty in a +CMGR reply), group 2 the numeric status, group 3 the
        /// length after the skipped alpha field. "+CMGL: 3,1,,24" gives 3, 1, 24; "+CMGR: 1,,24"
        /// backtracks to an empty index, status 1, length 24.
        /// </summary>
        private const string PduListHeader = "\\+CMG[LR]:\\s*(\\d*),?\\s*(\\d+),[^,]*,\\s*(\\d+)";
        /// <summary>
        /// Group 1 is the optional index, group 2 the quoted status, group 3 the quoted sender:
        /// "+CMGL: 2,"REC READ","123"" gives 2, REC READ, 123.
        /// </summary>
        private const string TextListHeader = "\\+CMG[LR]:\\s*(\\d*),?\\s*\"([^\"]+)\",\"([^\"]*)\"";

        /// <summary>
        /// Starts true, so PDU mode is assumed until InitializeMessagesStore, the only method that
        /// changes it, has run.
        /// </summary>
        private bool _isPduSmsSupported = true;

        public GenericSmsCommandsHelper()
        {
            SupportsSingleSmsRead = true;
        }

        public event EventHandler<ElementEventArgs<SmsContainerPosition>> SmsReceived;

        public override string FriendlyName
        {
            get { return "Sms"; }
        }

        public bool SupportsSingleSmsRead { get; protected set; }

        public bool IsPduSmsSupported
        {
            get { return _isPduSmsSupported; }
        }

        /// <summary>
        /// Chooses PDU mode when AT+CMGF=? offers it (mode 0), text mode otherwise.
        /// </summary>
        public virtual bool InitializeMessagesStore()
        {
            Match modes = SimExecutor.ExecuteRegexCommand("AT+CMGF=?", "\\+CMGF:\\s*\\(([^)]*)\\)", SimErrorMessages.ReadingSms, 1);
            // An unmatched test reply keeps PDU mode; otherwise any "0" in the offered list
            // chooses it, so "(0,1)" gives PDU and "(1)" text.
            _isPduSmsSupported = !modes.Success || modes.Groups[1].Value.Contains("0");
            return SimExecutor.ExecuteSimpleCommand(_isPduSmsSupported ? "AT+CMGF=0" : "AT+CMGF=1", SimErrorMessages.ReadingSms, null);
        }

        /// <summary>
        /// Asks the modem to announce each message stored (+CMTI: "SM",3) and raises SmsReceived
        /// for it.
        /// </summary>
        public virtual bool NotifySmsArrival()
        {
            if (AsyncAnswersHelper != null)
            {
                // Replaces any handler set before; without an AsyncAnswersHelper the indication is
                // still asked for, but SmsReceived is never raised.
                AsyncAnswersHelper.SmsArrived = OnSmsReceived;
            }
            // The second parameter, 1, asks for a +CMTI indication with the storage and index
            // rather than the message itself.
            return SimExecutor.ExecuteSimpleCommand("AT+CNMI=2,1,0,0,0", SimErrorMessages.ReadingSms, null);
        }

        public SmsNumber GetCenterNumber()
        {
            Match match = SimExecutor.ExecuteRegexCommand("AT+CSCA?", "\\+CSCA:\\s*\"([^\"]*)\"(,\\s*(\\d+))?", SimErrorMessages.UndefinedCenterService, 1);
            // An unmatched reply or an empty number gives null; SendPlainTextSms passes that on to
            // the coder when the message has no centre.
            if (!match.Success || match.Groups[1].Value.Length == 0)
            {
                return null;
            }
            var number = new SmsNumber();
            // The type after the number is optional, as in ","145""; without it the number keeps
            // SmsNumber's own type.
            if (match.Groups[3].Success)
            {
                number.SetType(byte.Parse(match.Groups[3].Value, CultureInfo.InvariantCulture));
            }
            number.Number = match.Groups[1].Value;
            return number;
        }

        public IList<string> GetSmsStorages()
        {
            var storages = new List<string>();
            Match match = SimExecutor.ExecuteRegexCommand("AT+CPMS=?", "\\+CPMS:\\s*\\(([^)]*)\\)", SimErrorMessages.ReadingSms, 1);
            if (match.Success)
            {
                foreach (string name in match.Groups[1].Value.Split(','))
                {
                    // From "+CPMS: ("SM","ME"),..." only the first parenthesis is read, giving SM
                    // and ME; with no match the list is empty.
                    storages.Add(name.Trim().Trim('"'));
                }
            }
            return storages;
        }

        /// <summary>
        /// The storages that messages are read from, written to and received in, with their use.
        /// </summary>
        public SmsStorages GetSmsStoragesInfo()
        {
            // Name, used count and capacity of one storage; the three copies make groups 1-3 the
            // read storage, 4-6 the write one and 7-9 the receive one.
            const string storage = "\"(\\w+)\",\\s*(\\d+),\\s*(\\d+)";
            Match match = SimExecutor.ExecuteRegexCommand("AT+CPMS?", "\\+CPMS:\\s*" + storage + ",\\s*" + storage + ",\\s*" + storage, SimErrorMessages.ReadingSms, 1);
            if (!match.Success)
            {
                return null;
            }
            return new SmsStorages { Read = ToStorage(match, 1), Write = ToStorage(match, 4), Receive = ToStorage(match, 7) };
        }

        public SmsStorage SelectSmsStorage(string name)
        {
            string command = String.Format(CultureInfo.InvariantCulture, "AT+CPMS=\"{0}\"", name);
            // The reply starts with the selected storage's used count and capacity; on no match
            // the storage is returned with its name only.
            Match match = SimExecutor.ExecuteRegexCommand(command, "\\+CPMS:\\s*(\\d+),\\s*(\\d+)", SimErrorMessages.ReadingSms, 1);
            var selected = new SmsStorage { Name = name };
            if (match.Success)
            {
                selected.SmsCount = int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
                selected.MaximumSms = int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture);
            }
            return selected;
        }

        public IList<SmsContainer> ReadAllSms()
        {
            // In PDU mode status 4 lists every message, in text mode "ALL" does; the long timeout
            // allows for a full storage.
            var cmd = new CmdExecutionParams
            {
                Command = _isPduSmsSupported ? "AT+CMGL=4" : "AT+CMGL=\"ALL\"",
                Timeout = SimSettings.Default.LongCommandTimeout,
                SpecificErrorMessage = SimErrorMessages.ReadingSms,
            };
            // -1 stands only where a header carries no index, which list replies do.
            return ParseMessages(SimExecutor.ExecuteCommandMultiReplies(cmd), -1);
        }

        public SmsContainer ReadSms(int index)
        {
            var cmd = new CmdExecutionParams
            {
                Command = String.Format(CultureInfo.InvariantCulture, "AT+CMGR={0}", index),
                SpecificErrorMessage = SimErrorMessages.ReadingSms,
            };
            IList<SmsContainer> read = ParseMessages(SimExecutor.ExecuteCommandMultiReplies(cmd), index);
            // Null when no header and body pair was parsed.
            return read.Count > 0 ? read[0] : null;
        }

        /// <summary>
        /// In PDU mode the message is coded in as many PDUs as it needs, with the centre number of
        /// the message or, without one, that of the SIM; in text mode its text is sent as it is.
        /// </summary>
        public void SendPlainTextSms(Sms sms)
        {
            // Text mode: the quoted number goes in the command and the text follows the prompt as
            // the suffix.
            if (!_isPduSmsSupported)
            {
                SimExecutor.ExecuteSimpleCommand(new CmdExecutionParams
                {
                    Command = String.Format(CultureInfo.InvariantCulture, "AT+CMGS=\"{0}\"", sms.User.Number),
                    CmdSuffix = sms.Message,
                    Timeout = SimSettings.Default.LongCommandTimeout,
                });
                return;
            }

            var coder = new MessageSplitter();
            // The SIM's centre is asked for only when the message has none, and may still be null.
            coder.SetServiceCenter(sms.Center ?? GetCenterNumber());
            foreach (string pdu in coder.SplitMessage(sms))
            {
                // The value sent as AT+CMGS's length is what GetTpduOffset returns for that PDU.
                SendPduSms(pdu, coder.GetTpduOffset(pdu));
            }
        }

        public void SendPduSms(string pdu, int pduContentLength)
        {
            SimExecutor.ExecuteSimpleCommand(new CmdExecutionParams
            {
                Command = String.Format(CultureInfo.InvariantCulture, "AT+CMGS={0}", pduContentLength),
                CmdSuffix = pdu,
                Timeout = SimSettings.Default.LongCommandTimeout,
            });
        }

        public bool DeleteSms(int index)
        {
            return SimExecutor.ExecuteSimpleCommand(String.Format(CultureInfo.InvariantCulture, "AT+CMGD={0}", index), SimErrorMessages.SmsDelete, null);
        }

        protected void OnSmsReceived(SmsContainerPosition position)
        {
            // The local copy keeps a handler removed between the test and the call from giving a
            // null call.
            var handler = SmsReceived;
            if (handler != null)
            {
                handler(this, new ElementEventArgs<SmsContainerPosition>(position));
            }
        }

        /// <summary>
        /// Each message is a header line (+CMGL or +CMGR) followed by its PDU or its text; a
        /// single read has no index in its header, so the one asked for is given.
        /// </summary>
        private IList<SmsContainer> ParseMessages(IList<string> lines, int index)
        {
            var containers = new List<SmsContainer>();
            var coder = new MessageSplitter();
            // Stopping at Count - 1 ensures each header has a body line; a header on the last line
            // is ignored.
            for (int i = 0; i + 1 < lines.Count; i++)
            {
                Match header = Regex.Match(lines[i], _isPduSmsSupported ? PduListHeader : TextListHeader);
                if (!header.Success)
                {
                    continue;
                }
                // Advancing i here consumes the body, so it is never tested as a header.
                string body = lines[++i];
                // The header's index is used when present, otherwise the one the caller gave.
                var container = new SmsContainer
                {
                    Index = header.Groups[1].Value.Length > 0 ? int.Parse(header.Groups[1].Value, CultureInfo.InvariantCulture) : index,
                };
                if (_isPduSmsSupported)
                {
                    // 0 unread, 2 stored unsent, 3 stored sent; anything else is read.
                    container.State = ToState(int.Parse(header.Groups[2].Value, CultureInfo.InvariantCulture));
                    container.Pdu = body;
                    container.Sms = coder.DecodeSms(body);
                }
                else
                {
                    container.State = ToState(header.Groups[2].Value);
                    container.Sms = new Sms { User = new SmsNumber { Number = header.Groups[3].Value }, Message = body };
                }
                // Only Unread counts as unread; stored sent and unsent messages are marked read.
                container.Sms.IsRead = container.State != SmsState.Unread;
                containers.Add(container);
            }
            return containers;
        }

        private static SmsState ToState(int stat)
        {
            switch (stat)
            {
                case 0:
                    return SmsState.Unread;
                case 2:
                    return SmsState.Unsent;
                case 3:
                    return SmsState.Sent;
                default:
                    // Covers 1 (received read) and any value outside 0-3.
                    return SmsState.Read;
            }
        }

        private static SmsState ToState(string stat)
        {
            switch (stat)
            {
                case "REC UNREAD":
                    return SmsState.Unread;
                case "STO UNSENT":
                    return SmsState.Unsent;
                case "STO SENT":
                    return SmsState.Sent;
                default:
                    // Covers "REC READ" and any status not listed, such as "ALL".
                    return SmsState.Read;
            }
        }

        /// <summary>
        /// group is the first of three consecutive groups: name, used count, capacity.
        /// </summary>
        private static SmsStorage ToStorage(Match match, int group)
        {
            return new SmsStorage
            {
                Name = match.Groups[group].Value,
                SmsCount = int.Parse(match.Groups[group + 1].Value, CultureInfo.InvariantCulture),
                MaximumSms = int.Parse(match.Groups[group + 2].Value, CultureInfo.InvariantCulture),
            };
        }
    }
}
