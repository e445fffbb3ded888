/*
 * Declares an empty internal class whose constructor does nothing.
 */
namespace DORLATO
{
    // Class PluginPlaceholder
    internal sealed class PluginPlaceholder
    {
        public PluginPlaceholder()
        {
        }
    }
}
