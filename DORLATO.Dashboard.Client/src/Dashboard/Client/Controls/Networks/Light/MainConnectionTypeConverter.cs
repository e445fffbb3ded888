/*
 * Builds the same Wifi, Mobile and Lan controls as the full view, but from the Light namespace,
 * and wraps each one in a HeaderedControl with culture-aware short and long headers. The base
 * Convert calls GetContent once per requested type.
 */
using DORLATO.DashBoard.Core.BusinessEntities;
using System.Windows.Controls;

using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Settings.ApplicationScope;
using DORLATO.Dashboard.UI.Controls;
using DORLATO.Dashboard.Client.Controls.Networks;

using Control = System.Windows.Controls.Control;

namespace DORLATO.Dashboard.Client.Controls.Networks.Light
{
    class MainConnectionTypeConverter : Networks.MainConnectionTypeConverter
    {
        public MainConnectionTypeConverter()
        {
            this.GroupName = PluginsGroups.Default.LightViewNetworks;
        }

        protected override object GetContent(MainConnectionType type)
        {
            Control internalControl = GetInternalControl(type);

            // Returning null here, rather than an empty wrapper, lets the base Convert drop the
            // type, as happens for Generic.
            if (internalControl == null)
                return null;

            // Both labels use the enum name as their resource key. For example, Lan looks up the
            // key "Lan" in the MainConnectionType file for the header and in
            // MainConnectionTypeLong for the long header.
            return new HeaderedControl()
            {
                Header = new CultureAwareLabel()
                {
                    ResourceKey = type.ToString(),
                    ResourceFile = "MainConnectionType",
                },
                LongHeader = new CultureAwareLabel()
                {
                    ResourceKey = type.ToString(),
                    ResourceFile = "MainConnectionTypeLong",
                },
                Content = internalControl
            };
        }

        private static Control GetInternalControl(MainConnectionType type)
        {
            switch (type)
            {
                case MainConnectionType.Wifi:
                    return new WifiControl();

                case MainConnectionType.Mobile:
                    return new MobileControl();

                case MainConnectionType.Lan:
                    return new LanControl();

                default:
                    return null;
            }
        }
    }
}
