/*
 * Checks a bound value during WPF validation by turning it into text and matching it against
 * Pattern, with ErrorMessage as the error content.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Globalization;
using DORLATO.DashBoard.Core;

namespace DORLATO.DashBoard.Client.Rules
{
    class RegexValidationRule : ValidationRule
    {
        public string ErrorMessage { get; set; }

        public string Pattern { get; set; }

        #region ValidationRule Members

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // A null value becomes an empty string here before matching.
            String stringValue = Convert.ToString(value);
            return new ValidationResult(Utils.IsRegexMatch(stringValue,Pattern), ErrorMessage);
        }
        #endregion
    }
}
