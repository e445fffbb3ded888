/*
 * Maps the generic network-selection logic onto ZTE's Viaport extended commands. Each query or set
 * command is the extended prefix plus a command name, and each answer pattern is the bare name
 * followed by SingleAnswerPattern. ConvertFromAccessTechnoChoice builds the set command's argument
 * tail from a technology choice and a data-call flag. ConvertToAccessTechno maps the captured
 * answer code back to a MobileAccessTechnology.
 */
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Plugins.Mobile.Generic;
using DORLATO.Dashboard.Plugins.Mobile.Generic.CommandsHelpers;
using DORLATO.Dashboard.Resources.Interop;
using System.Text.RegularExpressions;

namespace DORLATO
{
    /// <summary>
    /// ZTE implementation of the <see cref="SpecificNetworksHelper"/>
    /// </summary>
    internal sealed class ZteNetworksHelper : SpecificNetworksHelper
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="ZteNetworksHelper"/> class.
        /// </summary>
        public ZteNetworksHelper()
        {
        }

        #endregion

        #region Base Class Override

        /// <summary>
        /// Value containing the command to be issued for querying the technology selection command.
        /// </summary>
        /// <value>The technology selection query command.</value>
        protected override string TechnoSelectionQueryCommand
        {
            // The query uses WSTSRADR while the set command uses WSTSRA; the answer pattern below
            // must use the same name as this query.
            get { return (GenericCommands.ViaportExtendedCommandPrefix + WSTSRADR); }
        }

        /// <summary>
        /// Value containing the pattern to be matched when parsing the technology selection command answer.
        /// </summary>
        /// <value>The technology selection query answer pattern.</value>
        protected override string TechnoSelectionQueryAnswerPattern
        {
            get { return (WSTSRADR + SingleAnswerPattern); }
        }

        /// <summary>
        /// Command used to set up the access technology.
        /// </summary>
        protected override string TechnoSelectionSetCommand
        {
            get { return (GenericCommands.ViaportExtendedCommandPrefix + WSTSRA); }
        }

        /// <summary>
        /// Value containing the command to be issued for querying the current technology.
        /// </summary>
        /// <value>The current techno query command.</value>
        protected override string CurrentTechnoQueryCommand
        {
            get { return (GenericCommands.ViaportExtendedCommandPrefix + WRVEXTCURRWS); }
        }

        /// <summary>
        /// Value containing the pattern to be matched when parsing and the current technology command answer.
        /// </summary>
        /// <value>The current techno query answer pattern.</value>
        protected override string CurrentTechnoQueryAnswerPattern
        {
            // The pattern starts with the bare command name, without the extended prefix the
            // command itself carries.
            get { return (WRVEXTCURRWS + SingleAnswerPattern); }
        }

        /// <summary>
        /// Converts access technology choice to the format used by the device.
        /// </summary>
        /// <param name="arg">The device agnostic access technology.</param>
        /// <param name="dataCall">Indicates if the called wants a packet, data or both choice.</param>
        /// <returns>Returns the converted techno choice.</returns>
        protected override string ConvertFromAccessTechnoChoice(MobileAccessTechnologyChoice arg, bool dataCall)
        {
            // dataCall true selects PacketSwitchedDataCall, false CircuitSwitchedDataCall; its
            // position in the tail depends on the technology.
            string dataCallParam = dataCall ? PacketSwitchedDataCall : CircuitSwitchedDataCall;

            switch (arg)
            {
                case MobileAccessTechnologyChoice.GsmOnly:
                    // E.g. GsmOnly with dataCall true yields ";," + PacketSwitchedDataCall +
                    // ",0,0", the call type first after ";,"; the UMTS choices move it to second.
                    return ";," + dataCallParam + ",0,0";
                case MobileAccessTechnologyChoice.UmtsOnly:
                    return ";,0," + dataCallParam + ",0";
                case MobileAccessTechnologyChoice.UmtsGsmOnly:
                    return ";,0," + dataCallParam + ",2";
                case MobileAccessTechnologyChoice.LteOnly:
                    // LTE uses a longer tail, with 4 in the fourth field after ";," and the call
                    // type in the fifth.
                    return ";,0,0,0,4," + dataCallParam + ",0";
            }

            // No hard-coded value found.
            return ";,0,0,0,255," + dataCallParam + ",0"; // Default, scan for everything.
        }

        /// <summary>
        /// Converts device access technology to an <see cref="MobileAccessTechnology"/> value.
        /// </summary>
        /// <param name="groups">The matching regex groups.</param>
        /// <returns>Returns the mobile access technology.</returns>
        protected override MobileAccessTechnology ConvertToAccessTechno(GroupCollection groups)
        {
            // Reads the first capture of group 1; if that group captured nothing, this indexer
            // throws instead of reaching the default case.
            switch (groups[1].Captures[0].Value)
            {
                case WsTechnoGsmOnly: { return (MobileAccessTechnology.GsmOnly); }
                // GPRS and EGPRS codes collapse to GsmOnly and HSDPA to UmtsOnly, so the result
                // reports the technology family, not the exact bearer.
                case WsTechnoGprsOnly: { return (MobileAccessTechnology.GsmOnly); }
                case WsTechnoUmtsOnly: { return (MobileAccessTechnology.UmtsOnly); }
                case WsTechnoEgprsOnly: { return (MobileAccessTechnology.GsmOnly); }
                case WsTechnoHsdpaOnly: { return (MobileAccessTechnology.UmtsOnly); }
                case WsTechnoLteOnly: { return (MobileAccessTechnology.LteOnly); }
                // Unknown codes yield (MobileAccessTechnology)(-1) rather than an exception.
                default: { return ((MobileAccessTechnology)(-1)); }
            }
        }
        #endregion
    }
}
