/*
 * Declares an empty sealed internal class with no members.
 */
namespace Core {

    internal sealed class ReservedMarker
    {
    }
}
