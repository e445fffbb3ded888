using System;
using System.Globalization;
using System.Text;
using DORLATO.Dashboard.Core.Helpers;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// Turns a phone number into what the update requests may carry: never the number itself, but
    /// a keyed MD5 token (to recognise the same subscriber) or a keyed masked code (which only the
    /// holder of the key can turn back into the number).
    /// </summary>
    internal sealed class NumberMasker
    {
        /// <summary>
        /// Uppercase hex MD5 of the digits of the number followed by the key.
        /// </summary>
        public string CreateMd5Token(string number, long key)
        {
            return HashHelper.GetMD5Hash(GetDigits(number) + key.ToString(CultureInfo.InvariantCulture), false);
        }

        /// <summary>
        /// The operator code, a colon, then each digit of the number shifted by the matching digit
        /// of the key (repeated), modulo 10. For example operator "20801", number "0612" and key 35
        /// give "20801:3147".
        /// </summary>
        public string CreateMaskedCode(string operatorCode, string number, long key)
        {
            string digits = GetDigits(number);
            string keyDigits = Math.Abs(key).ToString(CultureInfo.InvariantCulture);
            var masked = new StringBuilder(digits.Length);

            for (int index = 0; index < digits.Length; index++)
            {
                int digit = digits[index] - '0';
                int shift = keyDigits[index % keyDigits.Length] - '0';
                masked.Append((char)('0' + ((digit + shift) % 10)));
            }

            return (operatorCode ?? string.Empty) + ":" + masked;
        }

        /// <summary>
        /// The digits of the number, so that "+33 6 12" and "33612" give the same result.
        /// </summary>
        private static string GetDigits(string number)
        {
            var digits = new StringBuilder();
            foreach (char character in number ?? string.Empty)
            {
                if (character >= '0' && character <= '9')
                {
                    digits.Append(character);
                }
            }

            return digits.ToString();
        }
    }
}
