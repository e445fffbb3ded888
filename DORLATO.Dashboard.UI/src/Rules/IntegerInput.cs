/*
 * Defines an attached boolean IsValidated that puts a FrameworkElement under one shared
 * IntegerValidator. Setting it to true registers the element, so any typed, spaced or pasted
 * fragment that int.TryParse rejects is blocked and the element shows its invalid style. Setting
 * it to false unregisters the element. The check is applied per fragment: typing "-" on its own is
 * blocked, while pasting "-5" is accepted. Space is always blocked.
 */
using System;
using System.Windows.Controls;
using System.Windows;

namespace DORLATO.Dashboard.UI.Rules {
    public class IntegerInput {
        public static readonly DependencyProperty IsValidatedProperty =
            DependencyProperty.RegisterAttached(
                "IsValidated",
                typeof(bool),
                typeof(IntegerInput),
                new UIPropertyMetadata(false, IsValidatedChanged)
            );

        #region Private Fields

        static IntegerValidator Validator { get; set; }

        #endregion


        #region Static Constructor

        static IntegerInput() {
            Validator = new IntegerValidator();
        }

        #endregion

        #region DependencyProperties Accesors

        public static bool GetIsValidated(DependencyObject obj) {
            return (bool)obj.GetValue(IsValidatedProperty);
        }

        public static void SetIsValidated(DependencyObject obj, bool value) {
            obj.SetValue(IsValidatedProperty, value);
        }

        #endregion


        #region Event Handlers

        private static void IsValidatedChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e) {
            FrameworkElement frameworkElement = d as FrameworkElement;

            if (frameworkElement != null) {
                bool validate = Convert.ToBoolean(e.NewValue);
                // The validator ignores its int parameter, so 0 is passed only to satisfy the
                // signature.
                if (validate)
                    Validator.Register(frameworkElement, 0);
                else
                    Validator.Unregister(frameworkElement);
            }
        }

        #endregion
    }
}
