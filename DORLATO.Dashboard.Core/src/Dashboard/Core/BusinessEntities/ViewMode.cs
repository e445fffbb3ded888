/*
 * Two display modes, Full and Light.
 */
namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public enum ViewMode
    {
        Full,
        Light
    }
}
