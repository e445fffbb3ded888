/*
 * Reads, sets and deactivates packet-data context 1 of the modem by sending AT commands through
 * SimExecutor. Every command reports failure with the network-registration error messages. Each
 * method stands alone and keeps no state, so they can be called in any order.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
using DORLATO.Dashboard.Resources.Interop;

namespace DORLATO.Dashboard.Plugins.Mobile.Generic.CommandsHelpers
{
    /// <summary>
    /// The packet-data context of the modem (context 1): its access point name (AT+CGDCONT) and
    /// its deactivation (AT+CGACT).
    /// </summary>
    public class GenericATConnectionHelper : EmptyATHelper, IATConnectionHelper
    {
        public override string FriendlyName
        {
            get { return "Connection"; }
        }

        public virtual string GetAccessPointName()
        {
            // The pattern matches only the context-1 line and captures its third quoted field. For
            // example, +CGDCONT: 1,"IP","internet" gives "internet", while a line for context 2 is
            // skipped.
            Match match = SimExecutor.ExecuteRegexCommand("AT+CGDCONT?", "\\+CGDCONT:\\s*1,\"[^\"]*\",\"([^\"]*)\"", SimErrorMessages.NetworkRegistration, 1);
            // Null when the reply has no context-1 line or the command fails, so callers must
            // handle a missing name.
            return match.Success ? match.Groups[1].Value : null;
        }

        public virtual bool SetPacketDomain(string apn)
        {
            // The PDP type is always "IP". The apn is inserted between the quotes as given, so
            // "internet" yields AT+CGDCONT=1,"IP","internet". The invariant culture keeps the
            // formatting independent of the user's locale.
            string command = String.Format(CultureInfo.InvariantCulture, "AT+CGDCONT=1,\"IP\",\"{0}\"", apn);
            return SimExecutor.ExecuteSimpleCommand(command, SimErrorMessages.NetworkRegistration, null);
        }

        public virtual bool DeactivateContext()
        {
            // State 0 deactivates the context, and the second parameter names context 1, the same
            // context the other two methods read and write.
            return SimExecutor.ExecuteSimpleCommand("AT+CGACT=0,1", SimErrorMessages.NetworkRegistration, null);
        }
    }
}
