/*
 * Carries the WifiProfile checked by WifiKeyValidationRule as a dependency property; being a
 * FrameworkElement lets Profile be a binding target, which a plain ValidationRule property cannot
 * be.
 */
using System.Windows;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Client.Rules
{
    public class WifiKeyValidationParams : FrameworkElement
    {
        public static readonly DependencyProperty ProfileProperty = DependencyProperty.Register(
            "Profile",
            typeof (WifiProfile),
            typeof (WifiKeyValidationParams),
            new UIPropertyMetadata(null));

        public WifiProfile Profile
        {
            get { return (WifiProfile) GetValue(ProfileProperty); }
            set { SetValue(ProfileProperty, value); }
        }
    }
}
