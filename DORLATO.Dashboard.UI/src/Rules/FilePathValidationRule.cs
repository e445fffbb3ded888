/*
 * Binding rule that passes only non-empty text that does not start with a space and names a file
 * that exists on disk when the rule runs. A null value converts to an empty string and fails.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Controls;

namespace DORLATO.Dashboard.UI.Rules {
    public class FilePathValidationRule : ValidationRule {
        public string ErrorMessage { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo) {
            string text = Convert.ToString(value);

            return new ValidationResult(
                !String.IsNullOrEmpty(text) && !text.StartsWith(" ") && File.Exists(text),
                ErrorMessage
            );
        }
    }
}
