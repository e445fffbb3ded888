/*
 * Holds the constraints a modem states for a password entry: type, length bounds, a validation
 * pattern and the allowed character kinds. The constructor defaults to a plain password that
 * accepts all character kinds. TryGuessInputType then replaces InputType based on InputPattern, so
 * it has to be called after InputPattern is set.
 */
using DORLATO.Dashboard.Core.Helpers;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Represents the password rules returned by a modem when a password is requested.
    /// </summary>
    public class PasswordRules
    {
        /// <summary>
        /// PasswordRules constructor.
        /// </summary>
        public PasswordRules()
        {
            this.PasswordType = BusinessEntities.PasswordType.Password;

            this.InputType = CharsTypes.All;
        }

        /// <summary>
        /// Gets or sets the password type.
        /// </summary>
        public PasswordType PasswordType { get; set; }

        /// <summary>
        /// Gets or sets the minimum size of the password to enter.
        /// </summary>
        public int MinLength { get; set; }

        /// <summary>
        /// Gets or sets the maximum size of the password to enter.
        /// </summary>
        public int MaxLength { get; set; }

        /// <summary>
        /// Gets or sets the ValidationPattern as a Regular Expression.
        /// The value entered by the user should be checked against this pattern.
        /// </summary>
        public string ValuePattern { get; set; }

        /// <summary>
        /// Gets or sets the type of character to enter.
        /// </summary>
        public CharsTypes InputType { get; set; }

        /// <summary>
        /// Gets or sets the input pattern as a Regular Expression.
        /// This is how <see cref="TryGuessInputType"/> is deducted.
        /// </summary>
        public string InputPattern { get; set; }


        /// <summary>
        /// Deduce <see cref="InputType"/> from <see cref="InputPattern"/>.
        /// </summary>
        public void TryGuessInputType()
        {
            // With no input pattern there is nothing to restrict, so every character kind is
            // allowed again, undoing any earlier guess.
            if (null == this.InputPattern)
            {
                this.InputType = CharsTypes.All;
                return;
            }

            // Starts from no kinds and adds one flag for each fixed test that matches, so the
            // result can combine flags. If none of the three tests matches, InputType ends as
            // None, not All.
            CharsTypes type = CharsTypes.None;
            // Each test passes a fixed pattern together with the input pattern to
            // RegexHelper.IsRegexMatch. The three tests are independent, and their order does not
            // affect the result.
            if (RegexHelper.IsRegexMatch("u", this.InputPattern))
                type |= CharsTypes.Alphabetic;

            if (RegexHelper.IsRegexMatch("7", this.InputPattern))
                type |= CharsTypes.Numeric;

            if (RegexHelper.IsRegexMatch(";", this.InputPattern))
                type |= CharsTypes.Other;

            this.InputType = type;
        }
    }
}
