/*
 * Plugs ZteAtHelpers into the generic AT SIM helper plugin base, using the same GlobalSettings
 * IsEnabled flag that MF626ATSimHelperPlugin reads.
 */
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
using DORLATO.Dashboard.Plugins.Mobile.Generic.Plugins;

namespace DORLATO.Dashboard.Plugins.Mobile.Zte.Plugins
{
    public class ZteATSimHelperPlugin : AbstractATSimHelperPlugin
    {
        public ZteATSimHelperPlugin()
        {
        }

        /// <summary>
        /// Détermine si le plugin doit s'activer ou non
        /// </summary>
        protected override bool IsEnabled
        {
            get { return Dashboard.Plugins.Mobile.Zte.Properties.GlobalSettings.Default.IsEnabled; }
        }



        protected override IATSimHelper CreateSimHelper()
        {
            // Each call returns a fresh ZteAtHelpers object; no instance is kept between calls.
            return new ZteAtHelpers();
        }
    }
}
