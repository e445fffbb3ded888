/*
 * Binding rule for an optional IP address. Empty text passes. Otherwise IPAddress.TryParse must
 * succeed and the first address byte must be checked.
 */
using System;
using System.Globalization;
using System.Net;
using System.Windows.Controls;

namespace DORLATO.Dashboard.UI.Rules {
    public class IpAddressValidationRule : ValidationRule {
        public string ErrorMessage { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo) {
            string text = Convert.ToString(value);

            if (String.IsNullOrEmpty(text)) return new ValidationResult(true, "");

            return new ValidationResult(IsValidIp(text), ErrorMessage);
        }

        public static bool IsValidIp(string text) {
            IPAddress ip;
            if (!IPAddress.TryParse(text, out ip)) return false;

            //check network address
            byte[] ipBytes = ip.GetAddressBytes();
            if (ipBytes[0] == 0 || ipBytes[0] > byte.MaxValue - 32) return false;

            return true;
        }
    }
}
