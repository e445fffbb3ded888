/*
 * Converts phone numbers between local form (leading "0") and international form (country code
 * digits, optionally behind "+" or "00"). It also produces display strings with digit groups. All
 * conversions hinge on the InternationalCode string set on the instance. When that code matches
 * the digits right after a "+" or "00" prefix, the number is rewritten as local, otherwise it is
 * treated as foreign. FormatNumber picks local grouping through FormatLocal or a "+"-prefixed
 * international string. FormatLocal splits digits into groups of two, three or four through
 * FormatByOcset.
 */
using System;
using System.Collections.Generic;
using System.Text;

using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Interop.Properties;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Interop
{
    internal sealed class PhoneNumberFormatter : IPhoneNumberHelper
    {
        /// <summary>
        /// Country code digits with no "+" or "00", such as "33"; when null or empty, ToLocalNumber
        /// returns its input unchanged, ToInternationalNumber keeps a leading "0", and FormatNumber
        /// skips its code check.
        /// </summary>
        private string _internationalCode;

        public PhoneNumberFormatter()
        {
        }

        #region IPhoneNumberHelper Members

        public string PhoneNumberPattern
        {
            get
            {
                // Patterns are read from the shared NumbersSettings singleton on each access; none
                // of the conversion or formatting methods here use them.
                return Singleton<NumbersSettings>.Instance.PhoneNumberPattern;
            }
        }

        public string LocalNumberPattern
        {
            get
            {
                return Singleton<NumbersSettings>.Instance.LocalNumberPattern;
            }
        }

        public string SpecialNumberPattern
        {
            get
            {
                return Singleton<NumbersSettings>.Instance.SpecialNumberPattern;
            }
        }

        public string InternationalCode
        {
            get
            {
                return this._internationalCode;
            }
            set
            {
                this._internationalCode = value;
            }
        }

        public string ToLocalNumber(string internationalOrLocalOrSpecialNumber)
        {
            if (internationalOrLocalOrSpecialNumber == null)
            {
                return string.Empty;
            }
            if (string.IsNullOrEmpty(this.InternationalCode))
            {
                return internationalOrLocalOrSpecialNumber;
            }

            int offset;
            // With code "33", "+33612345678" (offset 1) and "0033612345678" (offset 2) both become
            // "0612345678"; a number with no prefix, or whose digits after the prefix are another
            // code, is returned as given.
            if (internationalOrLocalOrSpecialNumber.StartsWith("00"))
            {
                offset = 2;
            }
            else if (internationalOrLocalOrSpecialNumber.StartsWith("+"))
            {
                offset = 1;
            }
            else
            {
                return internationalOrLocalOrSpecialNumber;
            }

            // The match must start exactly at the offset, so the code is compared only against the
            // digits right after the prefix.
            if (internationalOrLocalOrSpecialNumber.IndexOf(this.InternationalCode, offset) == offset)
            {
                return "0" + internationalOrLocalOrSpecialNumber.Substring(offset + this.InternationalCode.Length);
            }
            return internationalOrLocalOrSpecialNumber;
        }

        public string ToInternationalNumber(string localNumber)
        {
            if (localNumber == null)
            {
                return string.Empty;
            }

            // remove non-necessary characters
            localNumber = localNumber.Replace(" ", string.Empty);
            localNumber = PhoneNumberFormatter.RemoveSubString(localNumber, '#', '#'); // crypted phone numbers

            if (localNumber.Length == 0)
            {
                return string.Empty;
            }

            // The result never carries "+" or "00"; FormatInternational adds the "+" back.
            if (localNumber.StartsWith("+"))
            {
                return localNumber.Substring(1);
            }
            if (localNumber.StartsWith("00"))
            {
                return localNumber.Substring(2);
            }
            if (localNumber.StartsWith("0") && !string.IsNullOrEmpty(this.InternationalCode))
            {
                return this.InternationalCode + localNumber.Substring(1);
            }
            return localNumber;
        }

        #endregion

        /// <summary>
        /// Removes from the first begin character through the next end character inclusive, so
        /// "12#ab#34" gives "1234"; only the first pair is removed, and without a closing character
        /// everything from the begin character onward is dropped.
        /// </summary>
        private static string RemoveSubString(string localNumber, char begin, char end)
        {
            int beginIndex;
            if ((beginIndex = localNumber.IndexOf(begin)) == -1)
            {
                return localNumber;
            }
            int endIndex = -1;
            // Guards the search start when the begin character is the last one; endIndex then
            // stays -1 and only that character is removed.
            if (beginIndex < localNumber.Length - 1)
            {
                endIndex = localNumber.IndexOf(end, beginIndex + 1);
            }
            if (endIndex == -1)
            {
                // on pourrait generer une exception a la place
                endIndex = localNumber.Length - 1;
            }
            return localNumber.Remove(beginIndex, endIndex - beginIndex + 1);
        }

        /// <summary>
        /// formats as phone number, in international format, or local
        /// </summary>
        public string FormatNumber(string phoneNumber)
        {
            if (phoneNumber == null)
            {
                return string.Empty;
            }

            // Up to five characters are treated as a short local number and only grouped.
            if (phoneNumber.Length <= 5)
            {
                return this.FormatLocal(phoneNumber);
            }

            int offset;
            if (phoneNumber.StartsWith("00"))
            {
                offset = 2;
            }
            else if (phoneNumber.StartsWith("+"))
            {
                offset = 1;
            }
            else
            {
                offset = 0;
            }

            // When the number carries this instance's own code, it is rewritten to local form and
            // offset reset to 0, e.g. "+33612345678" becomes "0612345678", which FormatLocal
            // groups as "06 12 34 56 78".
            if (!string.IsNullOrEmpty(this.InternationalCode) && phoneNumber.IndexOf(this.InternationalCode, offset) == offset)
            {
                // apparence d'international
                phoneNumber = "0" + phoneNumber.Substring(offset + this.InternationalCode.Length);
                offset = 0;
            }

            // Offset 2 is excluded because "00"-prefixed foreign numbers also begin with "0"; with
            // code "33", "00441234567" becomes "+441234567" instead of being grouped locally.
            if (phoneNumber.StartsWith("0") && offset != 2)
            {
                return this.FormatLocal(phoneNumber);
            }
            else
            {
                return "+" + phoneNumber.Substring(offset);
            }
        }

        public string FormatInternational(string phoneNumber)
        {
            string formated = this.ToInternationalNumber(phoneNumber);
            // The "+" decision uses the length of the raw input, taken before spaces and any #…#
            // segment are removed.
            if (phoneNumber.Length > 5)
            {
                return "+" + formated;
            }
            return formated;
        }

        public string FormatLocal(string phoneNumber)
        {
            // Lengths divisible by three are tested before even lengths, so six digits give "123
            // 456" and twelve give four triples. Other even lengths become pairs. Remaining odd
            // lengths leave length % 3 equal to 1 or 2.
            if (phoneNumber.Length < 3)
            {
                return phoneNumber;
            }
            if (phoneNumber.Length % 3 == 0)
            {
                return PhoneNumberFormatter.FormatByOcset(phoneNumber, 3);
            }
            if (phoneNumber.Length % 2 == 0)
            {
                return PhoneNumberFormatter.FormatByOcset(phoneNumber, 2);
            }
            int off = phoneNumber.Length % 3;

            string s1;
            string s2;
            // Remainder 1 ends with a four-digit group: "1234567" becomes "123 4567", and thirteen
            // digits give three triples plus four.
            if (off == 1)
            {
                s1 = phoneNumber.Substring(0, phoneNumber.Length - 4);
                s2 = phoneNumber.Substring(phoneNumber.Length - 4, 4);
                return PhoneNumberFormatter.FormatByOcset(s1, 3) + ' ' + s2;
            }
            else
            {
                // Remainder 2 starts with a two-digit group: "12345678901" becomes "12 345 678
                // 901".
                s1 = phoneNumber.Substring(0, 2);
                s2 = phoneNumber.Substring(2, phoneNumber.Length - 2);
                return s1 + ' ' + PhoneNumberFormatter.FormatByOcset(s2, 3);
            }
        }

        /// <summary>
        /// Emits groups of ocset characters separated by single spaces with no trailing space; the
        /// last group may be shorter, so "12345" in pairs gives "12 34 5", and an empty string
        /// gives an empty result.
        /// </summary>
        private static string FormatByOcset(string phoneNumber, int ocset)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < phoneNumber.Length;)
            {
                for (int j = 0; j < ocset && i < phoneNumber.Length; j++)
                {
                    sb.Append(phoneNumber[i++]);
                }
                if (i < phoneNumber.Length)
                {
                    sb.Append(' ');
                }
            }
            return sb.ToString();
        }
    }
}
