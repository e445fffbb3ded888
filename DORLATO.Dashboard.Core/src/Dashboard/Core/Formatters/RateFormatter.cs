/*
 * Scales a raw value up through a list of unit labels, dividing by DivideBy while the result stays
 * at least 1. It then returns either the bare number or a culture-formatted string with up to two
 * decimals, optionally followed by the unit label.
 */
using System;
using System.Globalization;

namespace DORLATO.Dashboard.Core.Formatters
{
    public class RateFormatter
    {
        #region Public Methods
        
        public static object Format(double elementValue, RateParams elementRateParams, CultureInfo culture, bool isUnitVisible)
        {
            int i;

            // The loop begins at StartUnit and never passes the last unit. For example, 1536000
            // with DivideBy 1024 from unit 0 becomes 1500 and then about 1.46; it stops at index 2
            // because the next division falls below 1.
            for (i = elementRateParams.StartUnit; i < elementRateParams.Units.Count - 1; i++)
            {
                double calculatedValue = elementValue / elementRateParams.DivideBy;

                if (calculatedValue < 1)
                {
                    break;
                }

                elementValue = calculatedValue;
            }

            if (elementRateParams.RoundResult)
            {
                elementValue = Math.Round(elementValue);
            }
            
            // This only matters when StartUnit already lies past the last index, since the loop
            // itself stops at Count - 1.
            if (i >= elementRateParams.Units.Count)
            {
                i = elementRateParams.Units.Count - 1;
            }

            // A null label makes the method return the raw double instead of a string.
            if (elementRateParams.Units[i] == null)
            {
                return elementValue;
            }
            
            if (isUnitVisible)
            {
                return string.Format(culture, "{0:0.##} {1}", elementValue, elementRateParams.Units[i].Value);
            }

            return string.Format(culture, "{0:0.##}", elementValue);
        }
        #endregion
    }
}
