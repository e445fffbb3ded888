#region using directives

using System;
using System.Collections.Generic;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.Instruments.Services;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
using DORLATO.Dashboard.Plugins.Mobile.Generic.CommandsHelpers;
using DORLATO.Dashboard.Plugins.Mobile.Generic.Properties;
using DORLATO.Dashboard.Resources.Interop;

#endregion

namespace Dashboard.Phonebook
{
    /// <summary>
    /// Class that acts as a helper for reading the SIM phonebook through AT commands.
    /// </summary>
    internal sealed partial class SimPhonebookHelper : ATCharachtersHelper, IService, IATHelper, IATPhonebookHelper
    {
        /// <summary>
        /// Reads the phonebook asynchronously using an Enumerable elaboration of the answers.
        /// </summary>
        /// <param name="Adapter">The adapter used to read the phonebook.</param>
        /// <returns>The contacts read from the phonebook.</returns>
        IEnumerable<PhoneContact> IATPhonebookHelper.ReadPhonebookAsync(PhonebookMemory Adapter)
        {
            // Asks the device for every entry from RangeStart to RangeEnd in one command, so the
            // replies come back as several lines and the longer timeout is used.
            var cmd = new CmdExecutionParams
                {
                    Command = "AT+CPBR=" + Adapter.RangeStart + "," + Adapter.RangeEnd,
                    Pattern = @"\+?CPBR: (\d{1,4}),""(.*)"",(\d+),""(.*)""", // index, number, type, name
                    Timeout = SimSettings.Default.LongCommandTimeout,
                    SpecificErrorMessage = SimErrorMessages.PhonebookReading
                };
            // Turns off the invalid-character async answer for this command, so that reply does
            // not interrupt the read of the entries.
            cmd.DisabledAsyncAnswers.Add(AsyncAnswersHelper.InvalidCharacterError);
            var lines = SimExecutor.ExecuteCommandMultiReplies(cmd);
            foreach (var line in lines)
            {
                // Only lines matching the entry pattern become contacts, so any other reply line
                // in the output is skipped.
                var match = RegexHelper.RegexMatch(line, cmd.Pattern);
                if (match.Success)
				{
                    // Entries are yielded one at a time, so a caller that stops early never
                    // decodes the remaining lines.
                    yield return new PhoneContact
                    {
                        Index = int.Parse(match.Groups[1].Value),
                        Number = match.Groups[2].Value,
                        Type = int.Parse(match.Groups[3].Value),
                        Name = DecodeContactText(match.Groups[4].Value, Adapter)
                    };
				}
            }
        }
    }
}
