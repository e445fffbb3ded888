/*
 * Names the two window display modes: full and light.
 */
namespace DORLATO.DashBoard.Client
{
    public enum WindowMode
    {
        Full,
        Light
    }
}
