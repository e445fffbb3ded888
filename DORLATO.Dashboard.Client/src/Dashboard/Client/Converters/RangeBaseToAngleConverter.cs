/*
 * Maps a value and a maximum to an angle between 0 and 180, in proportion to where the value lies
 * in the range from 0 to max.
 */
using System;
using System.Windows.Data;

namespace DORLATO.Dashboard.Client.Converters
{
    class RangeBaseToAngleConverter : IMultiValueConverter
    {
        /// <summary>
        /// Expects exactly two values, the value first and the maximum second. For example, t = 25
        /// and max = 100 gives 25 * 180 / 100 = 45.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
                if (values == null || values.Length != 2)
                    return null;

                double t = System.Convert.ToDouble(values[0]);

                double max = System.Convert.ToDouble(values[1]);
                 // A zero or negative maximum gives 0, which also keeps the division below from
                 // dividing by zero.
                 if (max <= .0)
                    return 0;

                // t should be inside [0, max]
                if (t < .0) return 0;
                if (t > max) return 180;

                return t * 180.0 / max;
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotImplementedException();
        }
    }
}
