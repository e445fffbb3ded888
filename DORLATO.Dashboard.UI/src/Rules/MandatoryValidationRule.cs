/*
 * Fails with ErrorMessage when the value converts to an empty string, which is the case for null.
 * A string of only spaces passes.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace DORLATO.Dashboard.UI.Rules {
    public class MandatoryValidationRule : ValidationRule {
        public string ErrorMessage { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo) {
            string text = Convert.ToString(value);

            return new ValidationResult(!String.IsNullOrEmpty(text), ErrorMessage);
        }
    }
}
