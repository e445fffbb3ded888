/*
 * VPN actions a services-bar command carries in TargetVpnAction: Switch, Start, Stop.
 */
namespace DORLATO.Dashboard.Core.BusinessEntities.ServicesBar
{
    public enum VpnAction
    {
        Switch,
        Start,
        Stop
    }
}
