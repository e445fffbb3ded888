/*
 * Points the generic PIN helper's retry-count query at the Viaport extended command
 * WRVEXTPINPUKCNT and parses its answer with the shared multi-count pattern; all other PIN
 * behaviour comes from SpecificPinCommandsHelper.
 */
using DORLATO.Dashboard.Plugins.Mobile.Generic;
using DORLATO.Dashboard.Plugins.Mobile.Generic.CommandsHelpers;
using DORLATO.Dashboard.Resources.Interop;

namespace DORLATO
{
    /// <summary>
    /// ZTE specific implementation of the PIN commands helper. Inherit from generic one.
    /// </summary>
    internal sealed class ZtePinHelper : SpecificPinCommandsHelper
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="ZtePinHelper"/> class.
        /// </summary>
        public ZtePinHelper()
        {
        }
        #endregion

        #region Protected Overrides

        /// <summary>
        /// Command used to retrieve the amount of remaining tries for SIM/FSIM/PIN1/PIN2/PUK1/PUK2 codes.
        /// If only PIN1/PIN2 are provided, device doesn't answer.
        /// </summary>
        protected override string PinPukCountCommand
        {
            // Sent with the extended prefix; the answer pattern below matches the name without it.
            get { return (GenericCommands.ViaportExtendedCommandPrefix + WRVEXTPINPUKCNT); }
        }

        /// <summary>
        /// Pattern used to retrieve the amount of remaining tries for SIM/FSIM/PIN1/PIN2/PUK1/PUK2 codes.
        /// </summary>
        protected override string PinPukCountAnswerPattern
        {
            // Uses PinPukMultiCountPattern because one answer carries several counters rather than
            // a single value.
            get { return (WRVEXTPINPUKCNT + SpecificPinCommandsHelper.PinPukMultiCountPattern); }
        }
        #endregion
    }
}
