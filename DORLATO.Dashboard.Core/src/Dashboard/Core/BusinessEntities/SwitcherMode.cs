/*
 * Modes of the connection switcher, set through IConnectionSwitcherService.Mode.
 */
namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public enum SwitcherMode
    {
        SemiAutomatic,
        Automatic,
        Manual,
        UMTSOnly,
        MultiMode,
        Artemis,
    }
}
