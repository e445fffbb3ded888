using System.Collections.Generic;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Library
{
    internal abstract partial class PluginLoader<T>
    {
        /// <summary>
        /// Puts exported types that were set aside (for example those of another operator) through
        /// the registration again: the ones that now pass are created and added, the others are
        /// set aside once more by RegisterPlugin.
        /// </summary>
        /// <param name="exportedTypes">The exported types to register again.</param>
        protected void ReplaceExportedTypes(IList<ExportedPluginAttribute> exportedTypes)
        {
            if (exportedTypes == null || exportedTypes.Count == 0)
            {
                return;
            }

            LoadElementsFromExportedTypes(exportedTypes);
        }
    }
}
