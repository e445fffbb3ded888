/*
 * Defines two attached Style properties, ValidStyle and InvalidStyle, which an input element uses
 * to supply the looks the input validators switch between. Neither property has metadata, so each
 * defaults to null when not set, and the validators then apply null as the element's Style, or its
 * PasswordStyle on a PasswordControl. The values are read from the element at each style change,
 * so a new value takes effect on the next validation.
 */
using System.Windows;

namespace DORLATO.Dashboard.UI.Rules {
    public class StylesDepository {
        public static readonly DependencyProperty InvalidStyleProperty =
            DependencyProperty.RegisterAttached(
                "InvalidStyle",
                typeof(Style),
                typeof(StylesDepository)
            );

        public static readonly DependencyProperty ValidStyleProperty =
            DependencyProperty.RegisterAttached(
                "ValidStyle",
                typeof(Style),
                typeof(StylesDepository)
            );

        public static Style GetValidStyle(DependencyObject obj) {
            return (Style)obj.GetValue(ValidStyleProperty);
        }

        public static void SetValidStyle(DependencyObject obj, Style value) {
            obj.SetValue(ValidStyleProperty, value);
        }

        public static Style GetInvalidStyle(DependencyObject obj) {
            return (Style)obj.GetValue(InvalidStyleProperty);
        }

        public static void SetInvalidStyle(DependencyObject obj, Style value) {
            obj.SetValue(InvalidStyleProperty, value);
        }
    }
}
