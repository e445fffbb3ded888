/*
 * Binds the profile's state-tracking and cloning logic to GenericVpnInfo and adds nothing further.
 */
using System.Xml.Serialization;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Plugins.VpnClient.BusinessEntities
{
    public class GenericVpnProfile : BasicVpnProfile<GenericVpnInfo>
    {
    }
}
