/*
 * Checks, reads and writes registry values addressed by a root key, a subkey name and an item
 * name; SetElement returns an object.
 */
using Microsoft.Win32;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IRegistryHelper
    {
        bool IsValueExists(RegistryKey rootKey, string keyName, string itemName);

        bool IsValueEquals(RegistryKey rootKey, string keyName, string itemName, object value);

        object GetValue(RegistryKey rootKey, string keyName, string itemName);

        object SetElement(RegistryKey rootKey, string keyName, string itemName, object newValue);
    }
}
