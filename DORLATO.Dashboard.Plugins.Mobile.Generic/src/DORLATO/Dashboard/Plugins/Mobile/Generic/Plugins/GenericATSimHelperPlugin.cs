/*
 * Supplies the generic AT command helpers to the abstract SIM helper plugin through its factory
 * override, adding no other behaviour.
 */
namespace DORLATO.Dashboard.Plugins.Mobile.Generic.Plugins
{
    public class GenericATSimHelperPlugin : AbstractATSimHelperPlugin
    {
        public GenericATSimHelperPlugin() : base()
        {
        }
        
        protected override DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers.IATSimHelper CreateSimHelper()
        {
            return new DORLATO.Dashboard.Plugins.Mobile.Generic.CommandsHelpers.GenericATHelpers();
        }
    }
}
