/*
 * Supplies the shared logic for usage tab plugins: each subclass names a control type and a tab
 * header. This base class creates the control, wraps it in a TabItem that becomes the plugin's
 * Extension, and gives it the usage service and user settings. It turns IsActive on when the
 * plugin starts and off when the plugin is suspended or stopped.
 */
#region Using Directives

using System.Windows.Controls;

using DORLATO.Dashboard.Core;
using static DORLATO.DashBoard.Core.Factory;
using DORLATO.Dashboard.Core.Library;
using DORLATO.Dashboard.Plugins.Usage.Properties;
using DORLATO.Dashboard.Settings.ApplicationScope;

#endregion

namespace DORLATO.Dashboard.Plugins.Usage.Plugins
{
    public abstract class UsagePlugin<T> : Plugin
        where T : IUsageControl, new()
    {
        public abstract string TabHeader
        {
            get;
        }

        /// <summary>
        /// Runs once for each closed generic type, before its first instance is built, and
        /// registers the usage resources with the UI culture helper.
        /// </summary>
        static UsagePlugin()
        {
            Instance.CoreUI.UICultureHelper.TryRegister(
                Properties.Resources.ResourceManager, GlobalSettings.Default.ResourceUsageResName);
        }

        public UsagePlugin()
        {
            GroupName = PluginsGroups.Default.Usage;
        }

        public T UsageControl { get; set; }

        /// <summary>
        /// The control is created only when no Extension exists yet, and services are assigned only
        /// if UsageControl is set. Subclasses dereference UsageControl right after calling this
        /// method, so they rely on it being present by then.
        /// </summary>
        public override void Initialize()
        {
            if (Extension == null)
            {
                PluginHelper.TaskManager.InvokeInUI(InitializeExtension);
            }

            if (UsageControl != null)
            {
                UsageControl.UsageService = PluginHelper.Services.UsageService;
                UsageControl.Settings = PluginHelper.Services.UserSettings;
            }
        }

        protected override void OnPluginStarted()
        {
            if (UsageControl != null)
            {
                UsageControl.IsActive = true;
            }
        }

        protected override void OnPluginSuspended()
        {
            if (UsageControl != null)
            {
                UsageControl.IsActive = false;
            }
        }

        protected override void OnPluginStopped()
        {
            if (UsageControl != null)
            {
                UsageControl.IsActive = false;
            }
        }

        /// <summary>
        /// new T() relies on the parameterless constructor constraint. The tab header comes from
        /// the subclass's TabHeader.
        /// </summary>
        protected void InitializeExtension()
        {
            UsageControl = new T();
            TabItem tab = new TabItem();
            tab.Header = TabHeader;
            tab.Content = UsageControl;
            Extension = tab;
        }
    }
}
