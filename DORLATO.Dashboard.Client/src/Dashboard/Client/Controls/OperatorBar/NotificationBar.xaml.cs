/*
 * A WPF user control whose code-behind only defines a bindable Services dependency property of
 * type IServices and loads its XAML content in the constructor, leaving any behaviour to the
 * markup and its bindings.
 */
using System.Windows;
using System.Windows.Controls;
using DORLATO.Dashboard.Client.Windows;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Settings;
using DORLATO.Dashboard.Client.Common;

namespace DORLATO.Dashboard.Client.Controls.OperatorBar
{
    public partial class NotificationBar : UserControl
    {
        #region Properties

        /// <summary>
        /// The metadata gives a null default and no change callback, so setting Services has no
        /// side effect beyond updating bindings.
        /// </summary>
        public static readonly DependencyProperty ServicesProperty = DependencyProperty.Register("Services", typeof(IServices), typeof(NotificationBar), new UIPropertyMetadata(null));
        public IServices Services
        {
            get
            {
                return (IServices)GetValue(ServicesProperty);
            }
            set
            {
                SetValue(ServicesProperty, value);
            }
        }

        #endregion
        #region Contructor
        public NotificationBar()
        {
            InitializeComponent();
        }

        #endregion       
    }
}
