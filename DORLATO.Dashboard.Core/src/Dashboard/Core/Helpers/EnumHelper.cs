/*
 * Offers two enum helpers: a name-only parse that reports failure instead of throwing, and a flag
 * test done on int values.
 */
using System;

namespace DORLATO.Dashboard.Core.Helpers
{
    public static class EnumHelper
    {
        /// <summary>
        /// Tries to convert a <see cref="string"/> to an <see cref="Enum" /> of type <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T">Type of the enum.</typeparam>
        /// <param name="value">Value to convert.</param>
        /// <param name="result">Enum that has been converted.</param>
        /// <returns><c>true</c> if the conversion succeded. Otherwise, <c>false</c>.</returns>
        public static bool TryParse<T>(string value, out T result)
		{
            // Enum.IsDefined with a string accepts only an exact, case-sensitive member name, so
            // numeric text such as "1" and combined names such as "A, B" are rejected. A T that is
            // not an enum makes it throw.
            if ((value != null) && Enum.IsDefined(typeof(T), value))
            {
                result = (T) Enum.Parse(typeof(T), value);
                return true;
            }
            result = default(T);
            return false;
        }

        /// <summary>
        /// Indicates whether an <paramref name="value"/> contains a flag <paramref name="flag"/>
        /// whithout using the Enum's interface boxing.
        /// </summary>
        /// <param name="value">The value to analyse</param>
        /// <param name="flag">The flag to check.</param>
        /// <returns><c>true</c> if <paramref name="value"/> contains <paramref name="flag"/>. Otherwise, <c>false</c>.</returns>
        public static bool HasFlag(Enum value, Enum flag)
        {
            var val = Convert.ToInt32(flag);
            // Every bit of flag must be set: value 6 with flag 4 gives true, and with flag 1 gives
            // false. A zero flag is always contained. Enum values that do not fit in an int make
            // Convert.ToInt32 throw.
            return (Convert.ToInt32(value) & val) == val;
        }
    }
}
