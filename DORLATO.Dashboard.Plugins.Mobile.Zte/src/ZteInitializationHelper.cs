/*
 * Supplies the MF626 initialization helper, which differs from the generic one only in its SIM
 * hook: OnBeforeSimReady blocks for a configured wait.
 */
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
using DORLATO.Dashboard.Plugins.Mobile.Generic.CommandsHelpers;
using DORLATO.Dashboard.Plugins.Mobile.Zte.Properties;
using System.Threading;

namespace DORLATO
{
    /// <summary>
    /// ZTE MFxxx specific initialization helper.
    /// </summary>
    internal sealed class ZteInitializationHelper : GenericATInitializationHelper
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="ZteInitializationHelper"/> class.
        /// </summary>
        public ZteInitializationHelper()
        {
        }

        #endregion

        #region ATApiInitializationHelper Members

        /// <summary>
        /// On before SIM ready.
        /// </summary>
        public override void OnBeforeSimReady()
        {
            // Sleeps the calling thread for SimSettings.Default.SimReadyWait; a larger setting
            // lengthens initialization, and nothing is checked during the wait.
            Thread.Sleep(SimSettings.Default.SimReadyWait);
        }

        #endregion
    }
}
