/*
 * Defines an attached string Pattern. Setting a non-empty pattern registers the FrameworkElement
 * with one shared RegexValidator using that pattern. Setting null or an empty string unregisters
 * it and restores its valid style. Each typed, spaced or pasted fragment is checked against the
 * pattern on its own, not the field's full text. A rejected fragment is blocked and the element
 * shows its invalid style for up to 3 seconds.
 */
using System;
using System.Windows.Controls;
using System.Windows;

namespace DORLATO.Dashboard.UI.Rules {
    public class RegexInput {
        public static readonly DependencyProperty PatternProperty =
            DependencyProperty.RegisterAttached(
                "Pattern",
                typeof(string),
                typeof(RegexInput),
                new UIPropertyMetadata(null, PatternChanged)
            );

        #region Private Fields

        static RegexValidator Validator { get; set; }

        #endregion


        #region Static Constructor

        static RegexInput() {
            Validator = new RegexValidator();
        }

        #endregion

        #region DependencyProperties Accesors

        public static string GetPattern(DependencyObject obj) {
            return (string)obj.GetValue(PatternProperty);
        }

        public static void SetPattern(DependencyObject obj, string value) {
            obj.SetValue(PatternProperty, value);
        }

        #endregion

        #region Event Handlers

        private static void PatternChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            FrameworkElement frameworkElement = d as FrameworkElement;

            if (frameworkElement != null) {
                // Changing from one non-empty pattern to another registers again, which replaces
                // the stored pattern.
                string regexPattern = Convert.ToString(e.NewValue);
                if (String.IsNullOrEmpty(regexPattern))
                    Validator.Unregister(frameworkElement);
                else
                    Validator.Register(frameworkElement, regexPattern);
            }
        }
        #endregion
    }
}
