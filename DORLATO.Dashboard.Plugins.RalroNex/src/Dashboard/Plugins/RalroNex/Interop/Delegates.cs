/*
 * Signature of the URL callback handed to the native WISPr library.
 */
namespace DORLATO.Dashboard.Plugins.RalroNex.Interop
{
    public delegate bool NavigationCallback(string url);
}
