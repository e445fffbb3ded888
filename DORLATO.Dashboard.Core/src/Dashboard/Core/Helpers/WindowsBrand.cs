namespace DORLATO.Dashboard.Core.Helpers
{
    /// <summary>
    /// Listed newest first; numeric comparisons therefore run opposite to release order.
    /// </summary>
    public enum WindowsBrand
    {
        EightOne,
        Eight,
        Seven,
        Vista,
        Xp,

        // The names that Interop's Windows version checks use.
        WindowsVista = Vista,
        Windows7 = Seven,
        Win7 = Seven,
    }
}
