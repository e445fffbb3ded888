/*
 * Supplies the generic AT SIM helper plugin base with an Mf626AtHelpers object, and turns the
 * plugin on or off from the IsEnabled value in the Zte project's GlobalSettings.
 */
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
using DORLATO.Dashboard.Plugins.Mobile.Generic.Plugins;

namespace DORLATO.Dashboard.Plugins.Mobile.Zte.Plugins
{
    public class MF626ATSimHelperPlugin : AbstractATSimHelperPlugin
    {
        #region Constructeurs

        public MF626ATSimHelperPlugin()
        {
        }

        #endregion

        /// <summary>
        /// Détermine si le plugin doit s'activer ou non
        /// </summary>
        protected override bool IsEnabled
        {
            // ZteATSimHelperPlugin reads this same setting, so one flag enables or disables both
            // plugins together.
            get { return Dashboard.Plugins.Mobile.Zte.Properties.GlobalSettings.Default.IsEnabled; }
        }


        protected override IATSimHelper CreateSimHelper()
        {
            // A new helper is built on each call; nothing is cached here.
            return new Mf626AtHelpers();
        }
    }
}
