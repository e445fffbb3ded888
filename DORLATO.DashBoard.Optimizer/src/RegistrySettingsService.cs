/*
 * Connects the generic settings updater to registry values by giving it the registry converter and
 * the registry persistence helper in its constructor.
 */
using System;
using System.Xml.Serialization;
using System.Xml.XPath;
using Microsoft.Win32;

namespace DORLATO.DashBoard.Optimizer
{
    internal class RegistrySettingsService : SettingsUpdaterService<RegistryValue>
    {
        public RegistrySettingsService()
        {
            this.Converter = new RegistryValueConverter();
            this.Helper = new RegistryPersistanceService();
        }
    }
}
