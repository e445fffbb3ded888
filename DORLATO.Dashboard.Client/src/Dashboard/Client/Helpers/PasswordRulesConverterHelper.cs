/*
 * Maps password rule values to localized resource strings for the password modification tooltip.
 * It provides a name for the password type, a label for the allowed characters, and a tooltip
 * format chosen from the minimum and maximum lengths. All three methods are static and keep no
 * state. They return a resource string for any input, including unlisted values, rather than
 * throwing.
 */
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Resources.Client;

namespace DORLATO.Dashboard.Client.Helpers
{
    /// <summary>
    /// Allows to analyze password rules value and build a ToolTip Message For Password Modification window.
    /// </summary>
    internal class PasswordRulesConverterHelper
    {
        #region Methods

        /// <summary>
        /// Gets the name of the password.
        /// </summary>
        public static string GetPasswordName(PasswordType passwordType)
        {
            // Any password type other than the four listed, including values outside the enum,
            // gets the generic password name.
            switch (passwordType)
            {
                case PasswordType.Pin:
                    {
                        return PasswordTypeRes.Pin;
                    }

                case PasswordType.Puk:
                    {
                        return PasswordTypeRes.Puk;
                    }

                case PasswordType.Flash:
                    {
                        return PasswordTypeRes.Flash;
                    }

                case PasswordType.Activation:
                    {
                        return PasswordTypeRes.Activation;
                    }

                default:
                    {
                        return PasswordTypeRes.Password;
                    }
            }
        }

        /// <summary>
        /// Gets the type of the input message.
        /// </summary>
        public static string GetInputTypeMessage(CharsTypes inputType)
        {
            // Values not listed, as well as All itself, get the unrestricted label.
            switch (inputType)
            {
                // Alphabetic
                case CharsTypes.Alpha:
                    {
                        return CharsTypesRes.Alphabetic;
                    }

                case CharsTypes.Num:
                    {
                        // Numeric
                        return CharsTypesRes.Numeric;
                    }

                case CharsTypes.Other:
                    {
                        // Others
                        return CharsTypesRes.Other;
                    }

                case CharsTypes.AlphaNum:
                    {
                        // Alphanumerical
                        return CharsTypesRes.AlphaNumeric;
                    }

                case CharsTypes.All:
                default:
                    {
                        // No Limit
                        return CharsTypesRes.All;
                    }
            }
        }

        /// <summary>
        /// Gets the ToolTip format matching the given minimum and maximum lengths.
        /// </summary>
        public static string GetToolTipFormat(int minLength, int maxLength)
        {
            // A length of zero means no bound on that side, and a negative minimum is treated like
            // zero. For example, 4 and 8 give PasswordFromTo, 4 and 4 give PasswordOf, and 4 and 0
            // give PasswordFrom. Only a format is returned, so the caller fills in the lengths.
            if (minLength > 0)
            {
                if (maxLength == 0)
                {
                    return PasswordRulesToolTipRes.PasswordFrom;
                }
                else
                {
                    return minLength == maxLength ? PasswordRulesToolTipRes.PasswordOf : PasswordRulesToolTipRes.PasswordFromTo;
                }
            }
            else
            {
                // For example, 0 and 0 give PasswordNoLimit, and 0 and 8 give PasswordTo. A
                // negative maximum with no minimum also gives PasswordTo.
                if (maxLength == 0)
                {
                    return PasswordRulesToolTipRes.PasswordNoLimit;
                }
                else
                {
                    return PasswordRulesToolTipRes.PasswordTo;
                }
            }
        }

        #endregion
    }
}
