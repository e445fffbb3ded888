/*
 * Converts gesture text of the form "Modifiers+Key1,Key2" into a MultiKeysGesture. The text before
 * the last '+' is split on '+', and each modifier is OR-ed in. The text after it is split on ','
 * into ordered keys. For example, "Ctrl+Shift+A,B" gives Control|Shift with keys A then B.
 * Non-string values are returned unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Input;

namespace DORLATO.Dashboard.Client.Input
{
    class MultiKeysGestureConverter : TypeConverter
    {
        public ModifierKeysConverter ModifierKeysConverter { get; set; }
        public KeyConverter KeyConverter { get; set; }

        public MultiKeysGestureConverter()
        {
            KeyConverter = new KeyConverter();
            ModifierKeysConverter = new ModifierKeysConverter();
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var stringValue = value as string;
            if (stringValue == null)
                return value;
            // The last '+' is used so that several modifiers stay on the left side.
            var plusIndex = stringValue.LastIndexOf('+');

            // Text with no modifier, such as "A,B", gives null instead of a gesture.
            if (plusIndex == -1)
            {
                return null;
            }

            var modifierKeys = ModifierKeys.None;
            var parts = stringValue.Substring(0, plusIndex);
            foreach (var part in parts.Split('+'))
            {
                modifierKeys |= (ModifierKeys)ModifierKeysConverter.ConvertFrom(context, culture, part);
            }

            var keys = new List<Key>();
            var keyParts = stringValue.Substring(plusIndex + 1);
            foreach (var part in keyParts.Split(','))
            {
                keys.Add((Key)KeyConverter.ConvertFrom(context, culture, part));
            }

            return new MultiKeysGesture(keys, modifierKeys, string.Empty);
        }
    }
}
