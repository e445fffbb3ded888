/*
 * Reformats a bound string for display: it can upper-case the first character and can keep only
 * the text before the first line break. Null, empty and non-string values pass through untouched.
 */
using System;
using System.Globalization;


using IValueConverter = System.Windows.Data.IValueConverter;

namespace DORLATO.Dashboard.UI.Converters
{
    public class TextConverter : IValueConverter

    {
        #region Public Properties

        public bool IsFirstLetterCapitalized { get; set; }

        public bool IsSingleLine { get; set; }

        #endregion

        #region Public methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var result = value as string;

            if (string.IsNullOrEmpty(result))
            { return value; }

            if (IsFirstLetterCapitalized)
            {
                var firstLetter = result[0];

                if (!char.IsUpper(firstLetter))
                {
                    // char.ToUpper here uses the current culture, not the culture argument.
                    result = char.ToUpper(firstLetter) + result.Substring(1);
                }
            }

            if (IsSingleLine)
            {
                // Only the platform newline sequence counts as a break. On Windows "disk
                // full\r\nretry" with both flags set becomes "Disk full", while a lone "\n" is not
                // cut.
                var index = result.IndexOf(Environment.NewLine);

                if (index >= 0)
                { result = result.Substring(0, index); }
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        { throw new NotImplementedException(); }

        #endregion
    }
}
