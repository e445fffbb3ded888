/*
 * A user control whose only code-behind is an IServices dependency property, so markup or a parent
 * can bind a services object into it; it loads its XAML layout on construction.
 */
using System.Windows;
using System.Windows.Controls;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.Interfaces;
using DORLATO.DashBoard.Core.Interfaces.Atol;

namespace DORLATO.DashBoard.Client
{
    /// <summary>
    /// MainWindowControlLight.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindowControlLight : UserControl
    {
        /// <summary>
        /// Registered with a null default, so Services reads null until a value is set or bound.
        /// </summary>
        public static readonly DependencyProperty ServicesProperty =
          DependencyProperty.Register(
        "Services",
        typeof(IServices),
        typeof(MainWindowControlLight),
        new UIPropertyMetadata(null));

        public IServices Services
        {
            get { return (IServices)GetValue(ServicesProperty); }
            set { SetValue(ServicesProperty, value); }
        }

        public MainWindowControlLight()
        {
            InitializeComponent();
        }
    }
}
