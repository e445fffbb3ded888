using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
using DORLATO.Dashboard.Core.Library;
using DORLATO.Dashboard.Settings.ApplicationScope;

namespace DORLATO.Dashboard.Plugins.Mobile.Generic.Plugins
{
    /// <summary>
    /// Base of the plug-ins of the SIM helpers group: each offers, as its extension, the AT helper
    /// that it creates, started and stopped with the plug-in. The SIM helper chooses among them
    /// by the support metric of their helpers for the device.
    /// </summary>
    public abstract class AbstractATSimHelperPlugin : Plugin, IPluginSupport<CompositeDevice>
    {
        protected AbstractATSimHelperPlugin()
        {
            GroupName = PluginsGroups.Default.SimHelpers;
        }

        public override string FriendlyName
        {
            get { return GetType().Name; }
        }

        protected override bool IsEnabled
        {
            get { return true; }
        }

        public override void Initialize()
        {
            Extension = CreateSimHelper();
        }

        protected abstract IATSimHelper CreateSimHelper();

        public int? GetSupportMetric(CompositeDevice key)
        {
            var helper = Extension as IATSimHelper;
            return helper == null ? null : helper.GetSupportMetric(key);
        }

        protected override void OnPluginStarted()
        {
            var helper = Extension as IService;
            if (helper != null)
            {
                helper.Start();
            }
        }

        protected override void OnPluginSuspended()
        {
            var helper = Extension as IService;
            if (helper != null)
            {
                helper.Suspend();
            }
        }

        protected override void OnPluginStopped()
        {
            var helper = Extension as IService;
            if (helper != null)
            {
                helper.Stop();
            }
        }
    }
}
