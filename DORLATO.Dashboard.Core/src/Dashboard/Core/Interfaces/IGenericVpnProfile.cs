/*
 * Combines the VPN profile, validation and cloning contracts and adds read-only basic VPN
 * information.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    using System;
    using BusinessEntities;

    public interface IGenericVpnProfile : IVpnProfile, IValidatedElement, ICloneable<IVpnProfile>
    {
        BasicVpnInfo Info { get; }
    }
}
