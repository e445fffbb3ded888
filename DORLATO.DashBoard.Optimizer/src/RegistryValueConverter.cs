/*
 * Converts between raw objects and RegistryValue instances, and compares two RegistryValue
 * instances by kind and content. GetRegistryValue(object) infers the registry kind from the
 * runtime type. The overload that takes a kind fills only the slot that kind selects. AreEqual
 * compares only that slot, checking byte and string arrays element by element.
 */
using System;
using Microsoft.Win32;

namespace DORLATO.DashBoard.Optimizer
{
    public class RegistryValueConverter : IValueConverter<RegistryValue>
    {
        /// <summary>
        /// Tries each supported type in a fixed order and returns on the first match. For example,
        /// a boxed 5 becomes a DWord with IntValue 5, while a boxed 5L fails the int check and
        /// becomes a QWord. Null input gives null, and any other type, such as a short or a uint,
        /// throws.
        /// </summary>
        public RegistryValue GetRegistryValue(object o)
        {
            if (o == null)
                return null;

            var result = new RegistryValue();

            result.IntValue = o as int?;
            if (result.IntValue.HasValue)
            {
                result.Kind = RegistryValueKind.DWord;
                return result;
            }

            result.Int64Value = o as long?;
            if (result.Int64Value.HasValue)
            {
                result.Kind = RegistryValueKind.QWord;
                return result;
            }

            result.Bytes = o as byte[];
            if (result.Bytes != null)
            {
                result.Kind = RegistryValueKind.Binary;
                return result;
            }

            result.StringValue = o as string;
            if (result.StringValue != null)
            {
                result.Kind = RegistryValueKind.String;
                return result;
            }

            result.MultiString = o as string[];
            if (result.MultiString != null)
            {
                result.Kind = RegistryValueKind.MultiString;
                return result;
            }

            throw new Exception("Unable to cast item");
        }

        /// <summary>
        /// Sets Kind as given even when value is not of the matching type; the as casts then leave
        /// the slot null instead of throwing, so DWord with a boxed long yields a DWord whose
        /// IntValue is null.
        /// </summary>
        internal RegistryValue GetRegistryValue(RegistryValueKind kind, object value)
        {
            var result = new RegistryValue();
            result.Kind = kind;

            switch (kind)
            {
                case RegistryValueKind.Binary:
                    result.Bytes = value as byte[];
                    break;
                case RegistryValueKind.DWord:
                    result.IntValue = value as int?;
                    break;
                case RegistryValueKind.String:
                case RegistryValueKind.ExpandString:
                    result.StringValue = value as string;
                    break;
                case RegistryValueKind.MultiString:
                    result.MultiString = value as string[];
                    break;
                case RegistryValueKind.QWord:
                    result.Int64Value = value as long?;
                    break;
                case RegistryValueKind.Unknown:
                default:
                    result.StringValue = value as string;
                    break;
            }

            return result;
        }

        public bool AreEqual(RegistryValue first, RegistryValue second)
        {
            if (object.ReferenceEquals(first, second))
                return true;

            if ((first == null) || (second == null))
                return false;

            // Values of different kinds are never equal, even when a String and an ExpandString
            // hold the same text.
            if (first.Kind != second.Kind)
                return false;

            switch (first.Kind)
            {
                case RegistryValueKind.Binary:
                    return AreArraysEquals(first.Bytes, second.Bytes);
                case RegistryValueKind.DWord:
                    return first.IntValue == second.IntValue;
                case RegistryValueKind.QWord:
                    return first.Int64Value == second.Int64Value;
                case RegistryValueKind.String:
                case RegistryValueKind.ExpandString:
                    return first.StringValue == second.StringValue;
                case RegistryValueKind.MultiString:
                    return AreArraysEquals(first.MultiString, second.MultiString);
                case RegistryValueKind.Unknown:
                default:
                    return first.StringValue == second.StringValue;
            }
        }

        /// <summary>
        /// Compares element by element with object.Equals, so two null arrays match, one null array
        /// does not, and arrays of different lengths fail before any element is checked.
        /// </summary>
        private bool AreArraysEquals<T>(T[] first, T[] second)
        {
            if (object.ReferenceEquals(first, second))
                return true;

            if ((first == null) || (second == null))
                return false;

            if (first.Length != second.Length)
                return false;

            for (int i = 0; i < first.Length; i++)
            {
                if (!object.Equals(first[i], second[i]))
                    return false;
            }

            return true;
        }
    }
}
