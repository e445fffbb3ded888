/*
 * Full-view subclass of the shared connection converter. It sets the plugin group that the base
 * Convert uses when a Generic entry is requested, and it maps Wifi, Mobile and Lan to new
 * full-view controls.
 */
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Settings.ApplicationScope;

namespace DORLATO.Dashboard.Client.Controls.Networks.Full
{
    class MainConnectionTypeConverter : Networks.MainConnectionTypeConverter
    {
        public MainConnectionTypeConverter()
        {
            this.GroupName = PluginsGroups.Default.FullViewNetworks;
        }

        protected override object GetContent(MainConnectionType type)
        {
            switch (type)
            {
                case MainConnectionType.Wifi:
                    return new Networks.Full.WifiControl();

                case MainConnectionType.Mobile:
                    return new Networks.Full.MobileControl();

                case MainConnectionType.Lan:
                    return new Networks.Full.LanControl();

                // Every other type, Generic included, yields null, and the base Convert skips null
                // instead of inserting it.
                default:
                    return null;
            }
        }
    }
}
