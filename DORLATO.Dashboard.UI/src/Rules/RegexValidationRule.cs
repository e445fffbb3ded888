/*
 * Binding rule that passes the value only if RegexHelper.IsRegexMatch accepts the text against
 * Pattern and the text does not begin with a space.
 */
using DORLATO.Dashboard.Core.Helpers;
using System;
using System.Globalization;
using System.Windows.Controls;

namespace DORLATO.Dashboard.UI.Rules {
    public class RegexValidationRule : ValidationRule {
        public string ErrorMessage { get; set; }
        public string Pattern { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo) {
            string text = Convert.ToString(value);

            return new ValidationResult(RegexHelper.IsRegexMatch(text, Pattern) && !text.StartsWith(" "), ErrorMessage);
        }
    }
}
