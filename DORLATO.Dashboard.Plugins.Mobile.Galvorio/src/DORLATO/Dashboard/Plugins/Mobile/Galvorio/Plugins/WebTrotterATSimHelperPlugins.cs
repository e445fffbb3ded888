using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
using DORLATO.Dashboard.Plugins.Mobile.Generic.Plugins;

namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.Plugins
{
    /// <summary>
    /// Offers the SIM helper of the router reached over its Wi-Fi network.
    /// </summary>
    public class WebTrotterWifiATSimHelperPlugin : AbstractATSimHelperPlugin
    {
        protected override bool IsEnabled
        {
            get { return Properties.GlobalSettings.Default.IsEnabled && Properties.WebTrotterSettings.Default.IsEnabled; }
        }

        protected override IATSimHelper CreateSimHelper()
        {
            return new global::Core.WifiPlugin();
        }
    }

    /// <summary>
    /// Offers the SIM helper of the router plugged in as a network card.
    /// </summary>
    public class WebTrotterNetworkPortATSimHelperPlugin : AbstractATSimHelperPlugin
    {
        protected override bool IsEnabled
        {
            get { return Properties.GlobalSettings.Default.IsEnabled && Properties.WebTrotterSettings.Default.IsEnabled; }
        }

        protected override IATSimHelper CreateSimHelper()
        {
            return new global::Core.NetworkPortPlugin();
        }
    }

    /// <summary>
    /// Offers the SIM helper of the router plugged in with an interactive port.
    /// </summary>
    public class WebTrotterInteractivePortATSimHelperPlugin : AbstractATSimHelperPlugin
    {
        protected override bool IsEnabled
        {
            get { return Properties.GlobalSettings.Default.IsEnabled && Properties.WebTrotterSettings.Default.IsEnabled; }
        }

        protected override IATSimHelper CreateSimHelper()
        {
            return new global::Core.InteractivePortPlugin();
        }
    }
}
