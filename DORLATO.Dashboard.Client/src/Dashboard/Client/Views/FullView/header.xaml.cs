/*
 * Code-behind for a header user control that exposes a bindable Services property, which defaults
 * to null until the host sets it, and loads its layout from XAML when constructed.
 */
using System.Windows;
using System.Windows.Controls;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Client.Views.FullView
{
    public partial class Header : UserControl
    {
        #region Dependency Properties
        /// <summary>
        /// Registered with Header as owner so the XAML can bind to the services; no change callback
        /// is attached, so setting it triggers nothing here.
        /// </summary>
        public static readonly DependencyProperty ServicesProperty = DependencyProperty.Register(nameof(Services),
            typeof(IServices), typeof(Header), new UIPropertyMetadata(null));
        #endregion

        public IServices Services
        {
            get => (IServices)GetValue(ServicesProperty);
            set => SetValue(ServicesProperty, value);
        }

        public Header()
        {
            InitializeComponent();
        }
    }
}
