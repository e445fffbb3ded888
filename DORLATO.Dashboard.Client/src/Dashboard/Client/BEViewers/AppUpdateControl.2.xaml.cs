/*
 * A WPF user control that exposes one bindable property, Info, holding an ApplicationUpdateInfo.
 * The property is stored in the WPF property system through InfoProperty, so XAML bindings, styles
 * and code all set the same value.
 */
using System.Windows;
using System.Windows.Controls;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.DashBoard.Client.BEViewers
{
    /// <summary>
    ///     Interaction logic for AppUpdateControl.xaml
    /// </summary>
    public partial class AppUpdateControl : UserControl
    {
        /// <summary>
        /// The default metadata value is null, so Info stays null until something assigns or binds
        /// it.
        /// </summary>
        public static readonly DependencyProperty InfoProperty = DependencyProperty.Register("Info",
                                                                                             typeof (
                                                                                                 ApplicationUpdateInfo),
                                                                                             typeof (AppUpdateControl),
                                                                                             new UIPropertyMetadata(null));

        public AppUpdateControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// WPF bindings call SetValue directly and skip this wrapper, so any logic added here would
        /// not run for bound values.
        /// </summary>
        public ApplicationUpdateInfo Info
        {
            get { return (ApplicationUpdateInfo)GetValue(InfoProperty); }
            set { SetValue(InfoProperty, value); }
        }
    }
}
