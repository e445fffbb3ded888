using System;
using System.Collections.Generic;
using DORLATO.Dashboard.Core.Interfaces;
using Microsoft.Win32;

namespace DORLATO.Dashboard.Library.Helpers
{
    /// <summary>
    /// Reads and writes registry values in one view of the registry (32-bit or 64-bit); the root
    /// key given names the hive (Registry.LocalMachine...). A missing key or value reads as
    /// absent, not as an error.
    /// </summary>
    public sealed class RegistryHelper : IRegistryHelper
    {
        private static readonly Dictionary<string, RegistryHive> Hives = new Dictionary<string, RegistryHive>(StringComparer.OrdinalIgnoreCase)
            {
                { "HKEY_CLASSES_ROOT", RegistryHive.ClassesRoot },
                { "HKEY_CURRENT_USER", RegistryHive.CurrentUser },
                { "HKEY_LOCAL_MACHINE", RegistryHive.LocalMachine },
                { "HKEY_USERS", RegistryHive.Users },
                { "HKEY_CURRENT_CONFIG", RegistryHive.CurrentConfig }
            };

        private readonly RegistryView view;

        public RegistryHelper(RegistryView view)
        {
            this.view = view;
        }

        public bool IsValueExists(RegistryKey rootKey, string keyName, string itemName)
        {
            object value;
            return TryGetValue(rootKey, keyName, itemName, out value);
        }

        public bool IsValueEquals(RegistryKey rootKey, string keyName, string itemName, object value)
        {
            object current;
            return TryGetValue(rootKey, keyName, itemName, out current) && AreEqual(current, value);
        }

        public bool TryGetValue(RegistryKey rootKey, string keyName, string itemName, out object value)
        {
            value = null;
            using (RegistryKey baseKey = OpenBaseKey(rootKey))
            using (RegistryKey key = baseKey.OpenSubKey(keyName ?? string.Empty))
            {
                if (key == null)
                {
                    return false;
                }

                value = key.GetValue(itemName);
                return value != null;
            }
        }

        /// <summary>
        /// The names of the sub-keys; empty when the key is missing.
        /// </summary>
        public string[] GetSubKeyNames(RegistryKey rootKey, string keyName)
        {
            using (RegistryKey baseKey = OpenBaseKey(rootKey))
            using (RegistryKey key = baseKey.OpenSubKey(keyName ?? string.Empty))
            {
                return key == null ? new string[0] : key.GetSubKeyNames();
            }
        }

        /// <summary>
        /// The value, or null when the key or the value is missing.
        /// </summary>
        public object GetValue(RegistryKey rootKey, string keyName, string itemName)
        {
            object value;
            TryGetValue(rootKey, keyName, itemName, out value);
            return value;
        }

        /// <summary>
        /// Writes the value (the key is created when missing) and returns the one it replaces, or
        /// null. A null value deletes it.
        /// </summary>
        public object SetElement(RegistryKey rootKey, string keyName, string itemName, object newValue)
        {
            using (RegistryKey baseKey = OpenBaseKey(rootKey))
            using (RegistryKey key = baseKey.CreateSubKey(keyName ?? string.Empty))
            {
                object previous = key.GetValue(itemName);
                if (newValue == null)
                {
                    key.DeleteValue(itemName, false);
                }
                else
                {
                    key.SetValue(itemName, newValue);
                }

                return previous;
            }
        }

        /// <summary>
        /// The kind of the value; Unknown when the key or the value is missing.
        /// </summary>
        public RegistryValueKind GetRegistryValueKind(RegistryKey rootKey, string keyName, string itemName)
        {
            using (RegistryKey baseKey = OpenBaseKey(rootKey))
            using (RegistryKey key = baseKey.OpenSubKey(keyName ?? string.Empty))
            {
                if (key == null || key.GetValue(itemName) == null)
                {
                    return RegistryValueKind.Unknown;
                }

                return key.GetValueKind(itemName);
            }
        }

        private RegistryKey OpenBaseKey(RegistryKey rootKey)
        {
            RegistryHive hive;
            string name = rootKey.Name;
            int separator = name.IndexOf('\\');
            if (separator >= 0 || !Hives.TryGetValue(name, out hive))
            {
                throw new ArgumentException("The root key must be a hive: " + name, "rootKey");
            }

            return RegistryKey.OpenBaseKey(hive, view);
        }

        /// <summary>
        /// Registry values compare by content: numbers by value, strings ordinally, binary and
        /// multi-string values item by item.
        /// </summary>
        internal static bool AreEqual(object current, object expected)
        {
            if (current == null || expected == null)
            {
                return current == expected;
            }

            var currentArray = current as Array;
            var expectedArray = expected as Array;
            if (currentArray != null || expectedArray != null)
            {
                if (currentArray == null || expectedArray == null || currentArray.Length != expectedArray.Length)
                {
                    return false;
                }

                for (int index = 0; index < currentArray.Length; index++)
                {
                    if (!AreEqual(currentArray.GetValue(index), expectedArray.GetValue(index)))
                    {
                        return false;
                    }
                }

                return true;
            }

            if (current is string || expected is string)
            {
                return string.Equals(Convert.ToString(current), Convert.ToString(expected), StringComparison.Ordinal);
            }

            try
            {
                return Convert.ToInt64(current) == Convert.ToInt64(expected);
            }
            catch (Exception)
            {
                return current.Equals(expected);
            }
        }
    }
}
