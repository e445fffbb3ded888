/*
 * Formats a number with a scaled unit for one-way bindings by dividing it by RateParams.DivideBy
 * until it drops below 1 or the last unit is reached.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace DORLATO.DashBoard.Client.Converters
{
	public class RateConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A null value returns RateParams.NullValue without reading the parameter.
			if (value == null)
				return RateParams.NullValue;

			var sourceValue = System.Convert.ToDouble(value);
			var names = parameter as RateParams;

			int index = 0;
			// With DivideBy 1024 and units B, KB, MB, the value 1536000 becomes 1500 (index 1),
			// then 1.46484375 (index 2); the loop stops at the last unit, giving "1.46 MB".
			while (index < names.Units.Count - 1)
			{
				var converted = sourceValue / names.DivideBy;
				if (converted < 1)
					break;

				sourceValue = converted;
				index++;
			}

			if (names.RoundResult)
				sourceValue = System.Math.Round(sourceValue);

			// Defensive clamp so the index never passes the last unit.
			if (index >= names.Units.Count)
				index = names.Units.Count - 1;

			// An empty unit name returns the bare double rather than a string.
			if (string.IsNullOrEmpty(names.Units[index]))
				return sourceValue;

			return string.Format(culture, "{0:0.##} {1}", sourceValue, names.Units[index]);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
