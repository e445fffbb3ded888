/*
 * Renders a TimeSpan as amount-and-label pairs from days down to minimumUnit, using the labels of
 * Units.Time.
 */
using System;
using System.Text;
using DORLATO.Dashboard.Core.BusinessEntities;
using System.Collections.Generic;

namespace DORLATO.Dashboard.Core.Formatters
{
    public class TimeSpanFormatter
    {
        #region Public Methods

        public static string ToLongString(TimeSpan value, TimeUnit minimumUnit)
        {
            StringBuilder builder = new StringBuilder();

            // Index 0 is seconds and index 3 is days, matching Units.Time; the index is also cast
            // to TimeUnit for comparison. Only component parts are read, so milliseconds are
            // dropped.
            double[] amounts = new double[] { value.Seconds, value.Minutes, value.Hours, value.Days };
            IList<CultureAwareLabel> units = Units.Time;

            for (int i = amounts.Length - 1; i >= 0; i--)
            {
                if (amounts[i] != 0)
                {
                    // Zero parts are skipped without ending the loop. For example, 2 days, 0
                    // hours, 5 minutes with minimumUnit Minutes prints days and then minutes. If
                    // the minimumUnit part is zero, the loop goes on down to seconds.
                    bool isMinimumUnit = (minimumUnit == (TimeUnit)i);

                    Add(builder, amounts[i], units[i].Value);

                    if (isMinimumUnit)
                    {
                        break;
                    }
                }
            }

            // A TimeSpan in which every part is zero still prints something: 0 with the seconds
            // label.
            if (builder.Length == 0)
                Add(builder, amounts[0], units[0].Value);

            return builder.ToString();
        }
        #endregion

        #region Private Helper Methods

        private static void Add(StringBuilder sb, double value, string unit)
        {
            sb.Append(value);
            sb.Append(unit);
        }

        #endregion
    }
}
