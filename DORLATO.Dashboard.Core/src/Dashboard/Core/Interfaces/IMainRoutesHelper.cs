/*
 * Declares try-style route lookups by index, one for IPv4 and one for IPv6, each returning the
 * route through an out parameter.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    using DORLATO.Dashboard.Core.BusinessEntities;

    public interface IMainRoutesHelper
    {
        bool TryGetMainRoutesV4(int index, out RouteInfo route);

        bool TryGetMainRoutesV6(int index, out RouteInfo route);
    }
}
