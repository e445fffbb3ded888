/*
 * Code-behind for a WPF control whose only code-level state is the Items dependency property, a
 * list of ServicesBarItem values that starts out null; the constructor just loads the XAML.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DORLATO.Dashboard.Client.Helpers;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities.ServicesBar;
using DORLATO.Dashboard.UI.Controls;

namespace DORLATO.Dashboard.Client.Controls.ServicesBar.Light
{
    /// <summary>
    /// Interaction logic for ServicesBarViewer.xaml
    /// </summary>
    public partial class ServicesBarViewer
    {
        #region DependencyProperty

        /// <summary>
        /// No change callback is registered, so replacing the list only stores it, and adding or
        /// removing items inside an existing list raises no property change.
        /// </summary>
        public static readonly DependencyProperty ItemsProperty =
            DependencyProperty.Register("Items", typeof(IList<ServicesBarItem>),
                typeof(ServicesBarViewer), new UIPropertyMetadata(null));

        public IList<ServicesBarItem> Items
        {
            get { return (IList<ServicesBarItem>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }

        }

        #endregion DependencyProperty

        #region Constructeurs

        /// <summary>
        /// Constructeur
        /// </summary>
        public ServicesBarViewer()
        {
            InitializeComponent();
        }

        #endregion Constructeurs
    }
}
