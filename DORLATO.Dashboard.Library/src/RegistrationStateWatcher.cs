/*
 * Watches the mobile network's registration state and reports when it stays in Searching too long.
 * Initialize registers the Searching timeout and subscribes to registration changes, and each
 * change is passed to the base watcher. The base watcher raises TimeoutOccured if no other state
 * follows within RasSettings.Default.RegistrationTimeout.
 */
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Library.Properties;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// Raises a timeout when the network stays in Searching (registering) for longer than the configured
    /// registration timeout.
    /// </summary>
    internal sealed class RegistrationStateWatcher : StateWatcher<RegistrationState>
    {
        /// <summary>
        /// Must be assigned before Initialize, which subscribes to its RegistrationStateChanged
        /// event.
        /// </summary>
        public IMobileNetworkInfoService MobileNetworkInfo { get; set; }

        public override void Initialize()
        {
            // The base call clears all timeouts, so it has to come before Register or the
            // Searching timeout would be wiped.
            base.Initialize();

            Register(RegistrationState.Searching, RasSettings.Default.RegistrationTimeout);

            // Removing the handler first means a repeated Initialize still leaves exactly one
            // subscription.
            MobileNetworkInfo.RegistrationStateChanged -= OnRegistrationStateChanged;
            MobileNetworkInfo.RegistrationStateChanged += OnRegistrationStateChanged;
        }

        private void OnRegistrationStateChanged(object sender, ElementEventArgs<MobileNetworkInformation> e)
        {
            GoState(e.Element.RegistrationState);
        }
    }
}
