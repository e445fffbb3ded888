/*
 * Reads phonebook entries from the SIM with one AT+CPBR query over an index range. Each reply line
 * that matches the pattern becomes a contact, and lines that do not match are skipped. Contacts
 * are produced lazily as the caller enumerates them.
 */
using System;
using System.Collections.Generic;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Resources.Interop;
using DORLATO.Dashboard.Plugins.Mobile.Generic.CommandsHelpers;
using DORLATO.Dashboard.Plugins.Mobile.Generic.Properties;

namespace DORLATO
{
    /// <summary>
    /// Contains helpers and commands generator for the AT helpers
    /// </summary>
    internal sealed partial class PhonebookHelper : ATCharachtersHelper, IService, IATHelper, IATPhonebookHelper
    {
        #region IATPhonebookHelper

        #region Reading contacts
        IEnumerable<PhoneContact> ReadContactsUsingRange(PhonebookRange range)
        {
            var cmd = new CmdExecutionParams()
            {
                Command = string.Format("AT+CPBR={0}, {1}", range.RangeStart, range.RangeEnd),
                Pattern = @"\+CPBR:\s+(\d+),\s*""(\+?\d*)""(,(\d{3}))?,\s*""(.*)""",
                Timeout = SimSettings.Default.LongCommandTimeout,
                SpecificErrorMessage = SimErrorMessages.PhonebookReading
            };
            cmd.DisabledAsyncAnswers.Add(AsyncAnswersHelper.InvalidCharacterError);
            // Because this is an iterator, the command is sent only when enumeration begins, and
            // it is sent again on every new enumeration.
            foreach (var rsp in SimExecutor.ExecuteCommandMultiReplies(cmd))
            {
                var match = RegexHelper.RegexMatch(rsp, cmd.Pattern);
                if (!match.Success)
                    continue;
                // For example, the reply +CPBR: 3,"+123",145,"Bob" gives Index 3, Number "+123",
                // Type 145, and the name "Bob" passed through the hex-name conversion for this
                // range.
                yield return new PhoneContact()
                {
                    Index = int.Parse(match.Groups[1].Value),
                    Number = match.Groups[2].Value,
                    Type = int.Parse(match.Groups[4].Value),
                    Name = ConvertIfHexaBasedContactName(match.Groups[5].Value, range)
                };
            }
        }
        #endregion
        #endregion
    }
}
