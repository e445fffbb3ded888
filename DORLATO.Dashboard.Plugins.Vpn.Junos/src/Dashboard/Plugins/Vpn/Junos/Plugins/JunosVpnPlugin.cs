/*
 * Registers JunosVpnClient as a VPN client plugin and, when initialized, registers its satellite
 * resource file with the core UI culture helper so localized texts can be found.
 */
using Factory = DORLATO.DashBoard.Core.Factory;
using DORLATO.Dashboard.Plugins.Vpn.Junos.Clients;
using DORLATO.Dashboard.Plugins.VpnClient.Plugins;

namespace DORLATO.Dashboard.Plugins.Vpn.Junos.Plugins {
    public class JunosVpnPlugin : VpnClientPlugin<JunosVpnClient> {
        public override string FriendlyName {
            get {
                return Resources.Text.Plugins.JunosVpnPlugin_FriendlyName;
            }
        }

        /// <summary>
        /// This is the same value that Initialize passes to the culture helper as the resource file
        /// name.
        /// </summary>
        public override string ResourceFileName {
            get {
                return Resources.Text.Plugins.ResourceFileName;
            }
        }

        public override void Initialize() {
            // The base setup runs first, and the resource registration follows it.
            base.Initialize();
            // Define the satellite resource file for globalization
            Factory.Instance.CoreUI.UICultureHelper.Register(
                Resources.Text.Plugins.ResourcesNamespace,
                Resources.Text.Plugins.ResourceFileName);
        }
    }
}
