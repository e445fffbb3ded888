/*
 * Formats a TimeSpan for display through TimeSpanFormatter, using a TimeUnit passed as the
 * converter parameter. The private helpers build RateParams from per-type unit lists and turn a
 * number in a given unit into a TimeSpan.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DORLATO.Dashboard.Core.Formatters;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.CoreUI.Converters
{
    /// <summary>
    /// Converts a timespan value into a format which the user can easily read.
    /// </summary>
    public class TimeConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both tests check the runtime types, so a parameter supplied as a string, as markup
            // text is, fails and the value is returned unchanged.
            if ((value is TimeSpan) && (parameter is TimeUnit))
            {
                var valueTimeSpan = (TimeSpan)value;
                TimeUnit unit = (TimeUnit)parameter;
                return TimeSpanFormatter.ToLongString(valueTimeSpan, unit);
            }

            return value;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion

        /// <summary>
        /// Units receives the list chosen for unitType, and StartUnit receives the integer value of
        /// factor.
        /// </summary>
        private static RateParams GetRateParams(UnitFactor factor, UnitType unitType)
        {   
            RateParams p = new RateParams();
            p.Units.AddRange(GetUnits(unitType)); 
            p.StartUnit = GetStartPosition(factor);
            return p;
        }

        /// <summary>
        /// Unlisted unit types get an empty array, so the resulting RateParams holds no units.
        /// </summary>
        private static System.Collections.Generic.IList<CultureAwareLabel> GetUnits(UnitType type)
        {
            switch (type)
            {
                case UnitType.Volume:                    
                    return Units.VolumeBytes;           
                case UnitType.BytesSpeed:
                    return Units.SpeedBytes;
                case UnitType.BitsSpeed:
                    return Units.SpeedBits;
                default:
                    return new CultureAwareLabel[0];
            }
        }

        private static int GetStartPosition(UnitFactor factor)
        {
            return (int)factor;
        }

        private static TimeSpan GetTimeSpan(double elementValue, TimeUnit unit)
        {
            // Seconds and any unlisted unit both fall through to FromSeconds. For example, 1.5
            // with TimeUnit.Hours gives 1 hour 30 minutes, and 90 with TimeUnit.Seconds gives 1
            // minute 30 seconds.
            switch (unit)
            {
                case TimeUnit.Seconds:
                    break;
                case TimeUnit.Minutes:
                    return TimeSpan.FromMinutes(elementValue);                    
                case TimeUnit.Hours:
                    return TimeSpan.FromHours(elementValue);                       
                case TimeUnit.Days:
                    return TimeSpan.FromDays(elementValue);                        
                default:
                   break;
            }

            return (TimeSpan.FromSeconds(elementValue));
        }
    }
}
