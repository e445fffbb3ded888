/*
 * Switch direction the switcher's events carry: Nothing, ToWifi or To3G.
 */
namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public enum SwitchType
    {
        Nothing,
        ToWifi,
        To3G
    }
}
