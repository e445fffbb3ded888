/*
 * Declares the members that UsagePlugin<T> sets on every control it hosts: the active flag, the
 * user settings and the usage service.
 */
#region Using Directives

using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;

#endregion

namespace DORLATO.Dashboard.Plugins.Usage
{
    public interface IUsageControl
    {
        bool IsActive
        {
            get;
            set;
        }

        UserSettings Settings
        {
            get;
            set;
        }

        IUsageService UsageService
        {
            get;
            set;
        }
    }
}
