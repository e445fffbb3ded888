/*
 * Turns string values into objects with XamlHelper.GetXamlObject and passes every other value
 * through unchanged; ConvertBack throws, so bindings must be one-way.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DORLATO.DashBoard.Client.Converters
{
	class XamlFormatter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var xml = value as string;
			if (xml != null)
				return XamlHelper.GetXamlObject(xml);

			return value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
