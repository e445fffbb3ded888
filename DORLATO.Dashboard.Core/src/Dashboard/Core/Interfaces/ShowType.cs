/*
 * Defines four display modes with explicit integer values zero through three.
 */
namespace DORLATO.DashBoard.Core.Interfaces
{
    public enum ShowType
    {
        DontShow = 0,
        Popup = 1,
        Show=2,
        Auto=3,
    }
}
