/*
 * Passes a value only if Convert.ToSingle can convert it with the binding's culture. A null value
 * converts to 0 and passes. An empty string throws, so it fails with ErrorMessage.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace DORLATO.Dashboard.UI.Rules {
    public class FloatValidationRule : ValidationRule {
        public string ErrorMessage { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo) {

            try {
                float val = Convert.ToSingle(value, cultureInfo);
            } catch {
                return new ValidationResult(false, ErrorMessage);
            }

            return new ValidationResult(true, "");
        }
    }
}
