/*
 * Names three operator actions: set, search, or nothing.
 */
namespace DORLATO.Dashboard.Client
{
    public enum OperatorsAction
    {
        Set,
        Search,
        Nothing
    }
}
