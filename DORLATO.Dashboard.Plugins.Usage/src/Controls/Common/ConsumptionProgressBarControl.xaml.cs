/*
 * Holds a single bindable UsageStats value for the control's markup, which InitializeComponent
 * loads in the constructor; the code-behind itself never reads or changes that value.
 */
using System.Windows;
using DORLATO.Dashboard.Core.BusinessEntities.Usage;
using DORLATO.Dashboard.UI.Controls;


namespace DORLATO.Dashboard.Plugins.Usage.Controls.Common
{
    public partial class ConsumptionProgressBarControl : TSUserControl
    {
        public ConsumptionProgressBarControl()
        {
            InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// Registered with a null default, so bindings in the markup see null until a parent sets
        /// or binds UsageStats.
        /// </summary>
        public static readonly DependencyProperty UsageStatsProperty = DependencyProperty.Register("UsageStats", typeof(UsageStats), typeof(ConsumptionProgressBarControl), new UIPropertyMetadata(null));
        public UsageStats UsageStats
        {
            get { return (UsageStats)GetValue(UsageStatsProperty); }
            set { SetValue(UsageStatsProperty, value); }
        }

        #endregion Properties
    }
}
