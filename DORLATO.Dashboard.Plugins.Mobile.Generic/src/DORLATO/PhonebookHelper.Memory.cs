using System;
using System.Collections.Generic;
using System.Globalization;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Plugins.Mobile.Generic.CommandsHelpers;
using DORLATO.Dashboard.Resources.Interop;

namespace DORLATO
{
    /// <summary>
    /// The phone-book memories of the SIM through AT+CPBS, AT+CPBR and AT+CPBW.
    /// </summary>
    internal sealed partial class PhonebookHelper
    {
        private const string PrincipalMemoryName = "SM";

        public override string FriendlyName
        {
            get { return "Phonebook"; }
        }

        public bool IsSupported
        {
            get { return true; }
        }

        public string GetPrincipalMemoryName()
        {
            return PrincipalMemoryName;
        }

        /// <summary>
        /// Selects the memory, then reads its index range and the longest number and name it
        /// takes ("+CPBR: (1-250),40,18").
        /// </summary>
        public bool SelectMemory(PhonebookMemory memory)
        {
            string command = String.Format(CultureInfo.InvariantCulture, "AT+CPBS=\"{0}\"", memory.Name);
            if (!SimExecutor.ExecuteSimpleCommand(command, SimErrorMessages.PhonebookReading, null))
            {
                return false;
            }

            var range = SimExecutor.ExecuteRegexCommand("AT+CPBR=?", @"\+CPBR:\s*\((\d+)-(\d+)\)(,(\d+))?(,(\d+))?", SimErrorMessages.PhonebookReading, 1);
            if (!range.Success)
            {
                return false;
            }
            memory.RangeStart = int.Parse(range.Groups[1].Value, CultureInfo.InvariantCulture);
            memory.RangeEnd = int.Parse(range.Groups[2].Value, CultureInfo.InvariantCulture);
            memory.MaxNumberLength = range.Groups[4].Success ? int.Parse(range.Groups[4].Value, CultureInfo.InvariantCulture) : (int?)null;
            memory.MaxNameLength = range.Groups[6].Success ? int.Parse(range.Groups[6].Value, CultureInfo.InvariantCulture) : (int?)null;
            return true;
        }

        public IEnumerable<PhoneContact> GetContacts(PhonebookMemory memory)
        {
            return ReadContactsUsingRange(new PhonebookRange(memory));
        }

        /// <summary>
        /// Writes the contact at its index. PhoneContact keeps an international number as its
        /// digits without '+', a local one with its leading '0', a short one in five characters
        /// or fewer (as PhoneNumberFormatter tells them apart): an international number is
        /// written with its '+' (145), any other is of unknown type (129).
        /// </summary>
        public void UpdateContact(PhoneContact contact, PhonebookMemory memory)
        {
            string number = contact.Number ?? string.Empty;
            bool international = number.Length > 5 && !number.StartsWith("0", StringComparison.Ordinal);
            int type = international ? 145 : 129;
            string command = String.Format(CultureInfo.InvariantCulture, "AT+CPBW={0},\"{1}\",{2},\"{3}\"", contact.Index, international ? "+" + number : number, type, EncodeText(contact.Name ?? string.Empty));
            SimExecutor.ExecuteSimpleCommand(new CmdExecutionParams { Command = command, SpecificErrorMessage = SimErrorMessages.PhonebookReading });
            contact.Type = type;
        }

        public void RemoveContact(PhoneContact contact)
        {
            string command = String.Format(CultureInfo.InvariantCulture, "AT+CPBW={0}", contact.Index);
            SimExecutor.ExecuteSimpleCommand(new CmdExecutionParams { Command = command, SpecificErrorMessage = SimErrorMessages.PhonebookReading });
        }
    }
}
