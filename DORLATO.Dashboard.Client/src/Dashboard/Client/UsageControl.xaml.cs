/*
 * Holds three service references as dependency properties so they can be bound from markup, and
 * handles a command whose binding enables it only when a Current object is reachable through
 * Connection3GService. Executing the command replaces that Current object's TotalStats with a
 * newly created MinimalConnectionStats.
 */
using System.Windows;
using System.Windows.Input;
using DORLATO.DashBoard.Core.Interfaces;

namespace DORLATO.DashBoard.Client {

    public partial class UsageControl : TSUserControl {

        public UsageControl() {
            InitializeComponent();
        }

        #region ProfileUpdater property

        /// <summary>
        /// Each of the three properties defaults to null, so the control holds no service until a
        /// binding or caller assigns one.
        /// </summary>
        public static readonly DependencyProperty ProfileUpdaterProperty = DependencyProperty.Register("ProfileUpdater", typeof(IProfileUpdaterService), typeof(UsageControl), new UIPropertyMetadata(null));

        public IProfileUpdaterService ProfileUpdater {
            get { return (IProfileUpdaterService)GetValue(ProfileUpdaterProperty); }
            set { SetValue(ProfileUpdaterProperty, value); }
        }

        #endregion

        #region Connection3GService property

        public static readonly DependencyProperty Connection3GServiceProperty = DependencyProperty.Register("Connection3GService", typeof(IConnection3GService), typeof(UsageControl), new UIPropertyMetadata(null));

        public IConnection3GService Connection3GService {
            get { return (IConnection3GService)GetValue(Connection3GServiceProperty); }
            set { SetValue(Connection3GServiceProperty, value); }
        }

        #endregion

        #region OperatorConfigService property

        public static readonly DependencyProperty OperatorConfigServiceProperty = DependencyProperty.Register("OperatorConfigService", typeof(IOperatorConfigurationService), typeof(UsageControl), new UIPropertyMetadata(null));

        public IOperatorConfigurationService OperatorConfigService {
            get { return (IOperatorConfigurationService)GetValue(OperatorConfigServiceProperty); }
            set { SetValue(OperatorConfigServiceProperty, value); }
        }

        #endregion

        #region Commandes Command Binding

        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
            // Only Connection3GService and Current are null-checked, so SimService and
            // SimRepositoriesService must be non-null whenever the service is set. Marking the
            // event handled stops it from reaching ancestor command bindings.
            e.CanExecute = this.Connection3GService != null && this.Connection3GService.SimService.SimRepositoriesService.Current != null;
            e.Handled = true;
        }
        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e) {
            // This relies on CanExecute having passed, because with no service or no Current this
            // dereference throws.
            this.Connection3GService.SimService.SimRepositoriesService.Current.TotalStats = Core.BusinessEntities.MinimalConnectionStats.New();
        }

        #endregion
    }
}
