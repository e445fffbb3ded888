/*
 * Maps MAC address bytes to a nullable organization id, and registers and looks up organization
 * names by id.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IOrganizationsIdsHelper
    {
        int? GetOrganizationId(byte[] macAddress);

        void RegisterOrganization(int id, string name);

        string GetOrganization(int id);
    }
}
