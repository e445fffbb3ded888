/*
 * Extends IService with a list of services-bar items that can be switched between operator and
 * user services and saved, along with a read-only CanEdit flag.
 */
using DORLATO.Dashboard.Core.BusinessEntities.ServicesBar;
using System.Collections.Generic;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IServicesBarItemsService : IService
    {
        bool CanEdit { get; }
        IList<ServicesBarItem> Items { get; }
        void Initialize();
        void UseOperatorServices();
        void UseUserServices();
        void Save();
    }
}
