/*
 * Declares registry access in which each call names a root RegistryKey, a subkey path and a value
 * name. It covers existence and equality checks, TryGetValue with an out parameter, reads of
 * values, value kinds and subkey names, and SetElement, which returns an object.
 */
using Microsoft.Win32;

namespace DORLATO.Dashboard.Core.Interfaces
{
    /// <summary>
    /// Interface to use to manage an element from the registry
    /// </summary>
    public interface IRegistryHelper
    {
        bool IsValueExists(RegistryKey rootKey, string keyName, string itemName);
        bool IsValueEquals(RegistryKey rootKey, string keyName, string itemName, object value);
        bool TryGetValue(RegistryKey rootKey, string keyName, string itemName, out object value);
        string[] GetSubKeyNames(RegistryKey rootKey, string keyName);
        object GetValue(RegistryKey rootKey, string keyName, string itemName);
        object SetElement(RegistryKey rootKey, string keyName, string itemName, object newValue);
        RegistryValueKind GetRegistryValueKind(RegistryKey rootKey, string keyName, string itemName);
    }
}
