using System.Diagnostics;
using System.Windows;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration;
using DORLATO.Dashboard.Core.Interfaces;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Plugins.Usage
{
    /// <summary>
    /// The operator configurations (qualifications) some usage plug-ins are tied to.
    /// </summary>
    internal static class ApplicationConstants
    {
        /// <summary>The DORLATO configuration (Dashboard.Operators.DORLATO).</summary>
        public const string QualificationDORLATO = "3123";

        /// <summary>The Free configuration, which no operator assembly of the tree provides.</summary>
        public const string QualificationFree = "FREE";
    }
}

namespace DORLATO.Dashboard.Plugins.Usage.Properties
{
    /// <summary>
    /// The plug-ins' names, as the settings hold them.
    /// </summary>
    internal static class Translations
    {
        public static string MobileUsagePlugin_FriendlyName { get { return Settings.Default.MobileUsageFriendlyName; } }

        public static string WifiUsagePlugin_FriendlyName { get { return Settings.Default.WifiUsageFriendlyName; } }

        public static string DorlatoMobileUsagePlugin_FriendlyName { get { return Settings.Default.DorlatoMobileUsageFriendlyName; } }
    }
}

namespace DORLATO.Dashboard.Plugins.Usage.Plugins
{
    public partial class DorlatoMobileUsagePlugin
    {
        /// <summary>
        /// The control skips refreshes while hidden: shown again, it asks for the consumption.
        /// </summary>
        private void OnUsageControlVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue && UsageControl.ConsumptionService != null)
            {
                UsageControl.ConsumptionService.Refresh();
            }
        }
    }
}

namespace DORLATO.Dashboard.Plugins.Usage.Controls.DORLATOUsage
{
    /// <summary>
    /// The notifications the usage controls raise (the notification group).
    /// </summary>
    public enum ClientNotificationEvent
    {
        UsageConnectionUsage
    }

    /// <summary>
    /// The online consumption shown by the usage notification, with what it reads beside it.
    /// </summary>
    public class ConnectionUsageNotification
    {
        public UserConsumptionInfo Consumption { get; set; }

        public IOperatorConfigurationService OperatorConfigService { get; set; }

        public ISimRepositoriesService SimRepositoriesService { get; set; }

        public UserSettings Settings { get; set; }
    }

    internal static class NotificationExtensions
    {
        /// <summary>
        /// Shows a notification of the group over the element's window.
        /// </summary>
        public static void Inform(this FrameworkElement element, ClientNotificationEvent notification, object message)
        {
            Factory.Instance.MsgBoxFactory.Inform(Window.GetWindow(element) as IWindow, notification.ToString(), message);
        }
    }

    internal static class CoreTranslations
    {
        public static readonly BooleanSwitch NotificationManager_CannotNotifyOnlineUsageFailed = new BooleanSwitch("NotificationManager_CannotNotifyOnlineUsageFailed", string.Empty);
    }
}
