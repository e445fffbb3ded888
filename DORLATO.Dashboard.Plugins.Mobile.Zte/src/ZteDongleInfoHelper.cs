/*
 * Overrides only ICCID retrieval of the generic dongle-info helper. It issues the Viaport extended
 * command through the SIM executor, takes the first regex group on a match and otherwise returns
 * the unknown-ICCID placeholder.
 */
using System.Security.Permissions;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
using DORLATO.Dashboard.Plugins.Mobile.Generic.CommandsHelpers;
using DORLATO.Dashboard.Resources.Interop;

namespace DORLATO
{
    /// <summary>
    /// ZTE implementation of the <see cref="IATDongleInfoHelper"/> interface.
    /// </summary>
    [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
    [PermissionSet(SecurityAction.InheritanceDemand, Name = "FullTrust")]
    internal sealed class ZteDongleInfoHelper : GenericATDongleInfoHelper
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="ZteDongleInfoHelper"/> class.
        /// </summary>
        public ZteDongleInfoHelper()
            : base()
        {
        }

        #endregion

        #region GenericATDongleInfoHelper Members

        /// <summary>
        /// Gets the ICCID.
        /// </summary>
        /// <returns>Returns the ICCID if any, "unknown" otherwise.</returns>
        public override string GetIccid()
        {
            // ExecuteOptionalCommand gets the extended prefix alone as the command, ICCIDRegex to
            // parse the answer and UnkownValues.Iccid as its third argument.
            var answer = SimExecutor.ExecuteOptionalCommand(
                GenericCommands.ViaportExtendedCommandPrefix,
                ICCIDRegex,
                UnkownValues.Iccid);

            // Evaluate answer.
            if ((answer.PatternMatch.Success))
            {
                // Group 1 is returned, not the whole match, so ICCIDRegex must capture the ICCID
                // in its first group.
                return answer.PatternMatch.Groups[1].Value;
            }

            // No ICCID provided by the dongle.
            return UnkownValues.Iccid;
        }
        #endregion
    }
}
