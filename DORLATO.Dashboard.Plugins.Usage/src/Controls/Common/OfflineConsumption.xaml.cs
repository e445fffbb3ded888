/*
 * Exposes four bindable inputs as dependency properties on a user control whose markup is loaded
 * in the constructor: usage statistics, the current session's connection stats, user settings and
 * consumption options. The code-behind only stores these values. All four default to null and none
 * has a change callback, so no code here reacts when one is set.
 */
using System.Windows;
using DORLATO.Dashboard.UI.Controls;
using DORLATO.Dashboard.Core.BusinessEntities.Usage;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core;
using ConnectionStats = DORLATO.DashBoard.Core.BusinessEntities.ConnectionStats;

namespace DORLATO.Dashboard.Plugins.Usage.Controls.Common
{
    public partial class OfflineConsumption : TSUserControl
    {
        public OfflineConsumption()
        {
            InitializeComponent();
        }

        #region Fields

        public static readonly DependencyProperty UsageStatsProperty = DependencyProperty.Register("UsageStats", typeof(UsageStats), typeof(OfflineConsumption), new UIPropertyMetadata(null));

        public static readonly DependencyProperty CurrentSessionProperty = DependencyProperty.Register("CurrentSession", typeof(ConnectionStats), typeof(OfflineConsumption), new UIPropertyMetadata(null));
        public static readonly DependencyProperty SettingsProperty = DependencyProperty.Register("Settings", typeof(UserSettings), typeof(OfflineConsumption), new UIPropertyMetadata(null));

        /// <summary>
        /// Registered with PropertyMetadata rather than UIPropertyMetadata; when only a null
        /// default is given, as here, the two behave the same.
        /// </summary>
        public static readonly DependencyProperty ConsumptionOptionsProperty = DependencyProperty.Register("ConsumptionOptions", typeof(ConsumptionOptions), typeof(OfflineConsumption), new PropertyMetadata(null));

        public ConnectionStats CurrentSession
        {
            get { return (ConnectionStats)GetValue(CurrentSessionProperty); }
            set { SetValue(CurrentSessionProperty, value); }
        }

        public UsageStats UsageStats
        {
            get { return (UsageStats)GetValue(UsageStatsProperty); }
            set { SetValue(UsageStatsProperty, value); }
        }

        public ConsumptionOptions ConsumptionOptions
        {
            get { return (ConsumptionOptions)GetValue(ConsumptionOptionsProperty); }
            set { SetValue(ConsumptionOptionsProperty, value); }
        }

        public UserSettings Settings
        {
            get { return (UserSettings)GetValue(SettingsProperty); }
            set { SetValue(SettingsProperty, value); }
        }

        #endregion Fields
    }
}
