using System.Globalization;
using System.Text;
using System.Windows.Controls;

namespace DORLATO.Dashboard.Client.Rules
{
    /// <summary>
    /// A Wi-Fi network name as 802.11 allows it: 1 to 32 bytes once encoded in UTF-8.
    /// </summary>
    public class SsidValidationRule : ValidationRule
    {
        private const int MaximumLength = 32;

        public string ErrorMessage { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string ssid = value as string;
            bool isValid = !string.IsNullOrEmpty(ssid) && Encoding.UTF8.GetByteCount(ssid) <= MaximumLength;
            return new ValidationResult(isValid, isValid ? null : ErrorMessage);
        }
    }
}
