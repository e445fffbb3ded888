namespace DORLATO.DashBoard.Client.Converters
{
    using System;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// Converter between choices and values
    /// </summary>
    class ValuesConverter : IValueConverter
    {
        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.A return value of <see cref="T:System.Windows.DependencyProperty"/>.<see cref="F:System.Windows.DependencyProperty.UnsetValue"/> indicates that the converter did not produce a value, and that the binding will use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue"/> if it is available, or else will use the default value.A return value of <see cref="T:System.Windows.Data.Binding"/>.<see cref="F:System.Windows.Data.Binding.DoNothing"/> indicates that the binding does not transfer the value or use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue"/> or the default value.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A parameter that is not a ValuesConversion, including null, makes the converter pass
            // the value through unchanged in both directions.
            ValuesConversion conversion = parameter as ValuesConversion;
            if (conversion == null) { return value; }

            // Entries are tried in order and the first match wins, so with duplicate source values
            // later entries are never reached.
            foreach (ValueConversion vs in conversion)
            {
                // object.Equals is used so a null value can match an entry whose Value is null,
                // and boxed values compare by value rather than by reference.
                if (object.Equals(value, vs.Value))
                {
                    return vs.Conversion;
                }
            }

            // When nothing matches, Default is used if set, otherwise the original value goes
            // through unchanged.
            return conversion.Default ?? value;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.A return value of <see cref="T:System.Windows.DependencyProperty"/>.<see cref="F:System.Windows.DependencyProperty.UnsetValue"/> indicates that the converter did not produce a value, and that the binding will use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue"/> if it is available, or else will use the default value.A return value of <see cref="T:System.Windows.Data.Binding"/>.<see cref="F:System.Windows.Data.Binding.DoNothing"/> indicates that the binding does not transfer the value or use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue"/> or the default value.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ValuesConversion conversion = parameter as ValuesConversion;
            if (conversion == null) { return value; }

            // Reverse lookup by Conversion; if several entries share a Conversion, the first one's
            // Value is returned.
            foreach (ValueConversion vs in conversion)
            {
                if (object.Equals(value, vs.Conversion))
                {
                    return vs.Value;
                }
            }

            // Unlike Convert, no Default applies here: an unmatched display value goes back to the
            // source as is.
            return value;
        }
    }
}
