using System;
using System.Collections.ObjectModel;

namespace DORLATO.Dashboard.Core.BusinessEntities.Plugins
{
    /// <summary>
    /// Operator-specific plugins, keyed by assembly name. Assembly names are compared without
    /// regard to case, as the loader does; adding a second entry for one assembly throws
    /// ArgumentException.
    /// </summary>
    public class PluginsCompatibility : KeyedCollection<string, PluginCompatibility>
    {
        public PluginsCompatibility()
            : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        protected override string GetKeyForItem(PluginCompatibility item)
        {
            return item.AssemblyName;
        }
    }
}
