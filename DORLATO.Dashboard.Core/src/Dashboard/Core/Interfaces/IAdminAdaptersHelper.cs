/*
 * Adapter operations by Guid: blacklist, unblacklist, and a gateway lookup returning bool with the
 * address through out.
 */
using System;
using System.Net;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IAdminAdaptersHelper
    {
        ActionStatus BlacklistAdapter(Guid id);

        ActionStatus UnblacklistAdapter(Guid id);

        bool TryGetGateway(Guid id, out IPAddress ip);
    }
}
