/*
 * Validates a WiFi key entered for the profile held in Parameters and returns a WPF
 * ValidationResult whose error content is the InvalidKey resource. The profile's authentication
 * algorithm picks the check: open, shared, or WPA/WPA2 pre-shared key. A null profile or any other
 * algorithm fails.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows.Controls;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Resources.Client;

namespace DORLATO.Dashboard.Client.Rules
{
    public class WifiKeyValidationRule : ValidationRule
    {
        public WifiKeyValidationParams Parameters { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Convert.ToString turns null into an empty string, so the checks below never see
            // null.
            var key = Convert.ToString(value);

            if (Parameters.Profile != null)
            {
                switch (Parameters.Profile.AuthAlgorithm)
                {
                    case WifiAuthenticationAlgorithm.None:
                        return ValidateOpen(key);

                    case WifiAuthenticationAlgorithm.Shared:
                        return ValidateShared(key);

                    case WifiAuthenticationAlgorithm.WpaPreSharedKey:
                    case WifiAuthenticationAlgorithm.Wpa2PreSharedKey:
                        return ValidateWpaPsk(key);
                }
            }

            // None of the validation passed so return a failed
            var failedValidationResult = new ValidationResult(false, GlobalResources.InvalidKey);
            return failedValidationResult;
        }

        private ValidationResult ValidateWpaPsk(string key)
        {
            // Only keys of 8 to 63 characters are considered; a 7-character key fails at once.
            if (key.Length >= 8 && key.Length <= 63)
            {
                // The ASCII encoder accepts every character from 0 to 127, so an all-ASCII key
                // passes here without the printable-range check below.
                bool asciiValidation = IsValid(key, Encoding.ASCII);
                if (asciiValidation)
                {
                    return new ValidationResult(true, (string) null);
                }

                bool utfValidation = IsValid(key, Encoding.UTF8);
                if (utfValidation)
                {
                    // Verify that characters are in the range 0x20 to 0x7E (32 - 126)
                    foreach (char c in key)
                    {
                        if (c < 32 || c > 126)
                        {
                            return new ValidationResult(false, GlobalResources.InvalidKey);
                        }
                    }

                    return new ValidationResult(true, (string)null);
                }
            }

            return new ValidationResult(false, GlobalResources.InvalidKey);
        }

        private ValidationResult ValidateShared(string key)
        {
            // Only WEP-40 is handled, so any other cipher fails. Lengths 5 or 13 must encode as
            // UTF-8, and lengths 10 or 26 must be hexadecimal digits; a 12-character key fails.
            if (Parameters.Profile.CipherAlgorithm == WifiCipherAlgorithm.Wep40Enabled)
            {
                if (key.Length == 5 || key.Length == 13)
                {
                    return new ValidationResult(IsValid(key, Encoding.UTF8), GlobalResources.InvalidKey);
                }
                else if (key.Length == 10 || key.Length == 26)
                {
                    return new ValidationResult(IsHex(key), GlobalResources.InvalidKey);
                }
            }

            return new ValidationResult(false, GlobalResources.InvalidKey);
        }

        private bool IsHex(string key)
        {
            foreach (var c in key)
            {
                if (!(Char.IsDigit(c) || (c >= 'A' && c <= 'F') || (c >= 'a' && c <= 'f')))
                {
                    return false;
                }
            }
            return true;
        }

        private ValidationResult ValidateOpen(string key)
        {
            // With no cipher, any key, even an empty one, is valid; otherwise open authentication
            // falls back to the shared WEP checks.
            if (Parameters.Profile.CipherAlgorithm == WifiCipherAlgorithm.None)
            {
                return new ValidationResult(true, null);
            }
            else
            {
                return ValidateShared(key);
            }
        }

        /// <summary>
        /// The exception fallback makes GetByteCount throw at the first character the encoding
        /// cannot encode, such as an unpaired surrogate under UTF-8, and that exception becomes
        /// false. An empty key returns true.
        /// </summary>
        private static bool IsValid(string key, Encoding encoding)
        {
            try
            {
                var encoder = encoding.GetEncoder();
                encoder.Fallback = new EncoderExceptionFallback();

                var charValues = key.ToCharArray();
                encoder.GetByteCount(charValues, 0, charValues.Length, true);
                
                return true;
            }
            catch (EncoderFallbackException)
            {
                return false;
            }
        }
    }
}
