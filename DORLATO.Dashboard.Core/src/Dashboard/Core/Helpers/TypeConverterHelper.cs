/*
 * Converts a stored setting value to the requested type according to its serialization mode.
 * String values go through the type's TypeConverter, XML through XmlSerializerHelper, and binary
 * values are decoded from Base64 and passed to BinaryFormatter.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

using DORLATO.Dashboard.Core.Helpers.Xml;

namespace DORLATO.Dashboard.Core.Helpers
{
    /// <summary>
    /// Helper class to convert a string value to a object.
    /// Mainly used by the user settings.
    /// </summary>
    public class TypeConverterHelper
    {
        /// <summary>
        /// Gets the object.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="value">The value.</param>
        /// <param name="serializeAs">The serializeAs.</param>
        /// <returns>Converted object.</returns>
        public static object GetObject(Type type, object value, SettingsSerializeAs serializeAs)
        {
            // A value that is already of the target type is returned unchanged, with no
            // conversion.
            if (type.IsInstanceOfType(value))
            {
                return value;
            }

            // Convert.ToString gives an empty string for null, so null and empty values fall
            // through to the final null.
            string valueAsString = Convert.ToString(value);

            if (!string.IsNullOrEmpty(valueAsString))
            {
                switch (serializeAs)
                {
                    case SettingsSerializeAs.String:
                        TypeConverter converter = TypeDescriptor.GetConverter(type);
                        if (converter != null && converter.CanConvertTo(typeof(string)) && converter.CanConvertFrom(typeof(string)))
                        {
                            // Uses the invariant culture, so "1.5" for a double parses the same on
                            // every machine. A type whose converter cannot go both to and from
                            // string raises ArgumentException.
                            return converter.ConvertFromInvariantString(valueAsString);
                        }
                        throw new ArgumentException("Unable_to_convert_type_from_string");

                    case SettingsSerializeAs.Xml:
                        return XmlSerializerHelper.Deserialize(type, valueAsString);

                    case SettingsSerializeAs.Binary:
                        // The text must be Base64; otherwise Convert.FromBase64String throws
                        // FormatException.
                        var data = Convert.FromBase64String(valueAsString);
                        using (MemoryStream ms = new MemoryStream(data))
                        {
                            return new BinaryFormatter().Deserialize(ms);
                        }
                }
            }

            // Also reached for any serialization mode not handled above, such as ProviderSpecific.
            // For a value-type target the caller gets null, not a default value.
            return null;
        }
    }
}
