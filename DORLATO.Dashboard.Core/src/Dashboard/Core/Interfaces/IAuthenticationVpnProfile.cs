/*
 * VPN profile that is validated, cloneable to IVpnProfile, and carries launch info.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IAuthenticationVpnProfile : IGenericVpnProfile, IValidatedElement, ICloneable<IVpnProfile>
    {
        IProfileLaunchInfo LaunchInfo{get;}
    }
}
