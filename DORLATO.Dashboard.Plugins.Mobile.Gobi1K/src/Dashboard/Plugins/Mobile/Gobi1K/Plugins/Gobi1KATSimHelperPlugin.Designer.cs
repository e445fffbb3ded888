namespace DORLATO.Dashboard.Plugins.Mobile.Gobi1K.Plugins
{
    public class Gobi1KATSimHelperPlugin : DORLATO.Dashboard.Plugins.Mobile.Generic.Plugins.AbstractATSimHelperPlugin
    {
        public Gobi1KATSimHelperPlugin()
        : base()
        {
            return;
        }

        protected override bool IsEnabled
        {
            get
            {
                return DORLATO.Dashboard.Plugins.Mobile.Gobi1K.Properties.GlobalSettings.Default.IsEnabled;
            }
        }

        protected override DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers.IATSimHelper CreateSimHelper()
        {
            return new GobiPlugin();
        }
    }
}
