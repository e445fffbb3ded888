/*
 * Two-valued lock strategy: NotInUI or Everywhere, chosen by whoever uses it.
 */
namespace DORLATO.Dashboard.Core.BusinessEntities.Collections
{
    public enum LockStartegy
    {
        NotInUI,
        Everywhere
    }
}
