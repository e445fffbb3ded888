/*
 * A WPF user control that shows general configuration information. Its only code-behind state is
 * the Services dependency property, which has a default of null. Because it is a dependency
 * property, it can receive its value from a binding, style or code, and the markup can bind to it.
 */
using DORLATO.Dashboard.Client.Common;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Resources.Client;
using DORLATO.Dashboard.UI.Common;
using DORLATO.Dashboard.UI.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace DORLATO.Dashboard.Client.Controls.Configuration
{
    /// <summary>
    /// Interaction logic for GeneralInfoControl.xaml
    /// </summary>
    public partial class GeneralInfoControl : UserControl
    {
        #region Dependency properties
        /// <summary>
        /// Services dependency property.
        /// </summary>
        public static readonly DependencyProperty ServicesProperty = DependencyProperty.Register("Services", typeof(IServices), typeof(GeneralInfoControl), new PropertyMetadata(null));


        /// <summary>
        /// Gets or sets services.
        /// </summary>
        public IServices Services
        {
            // Reads the value stored in the dependency property system, so a value supplied by a
            // binding is returned here too.
            get { return (IServices)GetValue(ServicesProperty); }
            set { SetValue(ServicesProperty, value); }
        }
        #endregion


        #region Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public GeneralInfoControl()
        {
            // Loads the companion XAML and wires its named elements, so it must run before any of
            // them are used.
            InitializeComponent();
        }
        #endregion
    }
}
