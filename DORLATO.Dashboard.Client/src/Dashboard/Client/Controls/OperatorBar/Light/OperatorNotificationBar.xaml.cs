/*
 * Code-behind for a WPF control exposing a single dependency property, Services, which holds an
 * IServices instance.
 */
using System.Windows;
using System.Windows.Controls;
using DORLATO.Dashboard.Client.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.UI.Controls;

namespace DORLATO.Dashboard.Client.Controls.OperatorBar.Light
{
    public partial class OperatorNotificationBar
    {
        /// <summary>
        /// Registered with a null default and no change callback, so assigning it only stores the
        /// value.
        /// </summary>
        public static readonly DependencyProperty ServicesProperty =
            DependencyProperty.Register("Services", typeof(IServices),
                typeof(OperatorNotificationBar), new UIPropertyMetadata(null));

        public IServices Services
        {
            // The getter casts the stored value and returns null when nothing has been set.
            get { return (IServices)GetValue(ServicesProperty); }
            set { SetValue(ServicesProperty, value); }
        }

        /// <summary>
        /// Constructeur
        /// </summary>
        public OperatorNotificationBar()
        {
            InitializeComponent();
        }
    }
}
