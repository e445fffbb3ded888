/*
 * Exposes one read-only name string and is a base of IPersistentElement<T>.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface INamedElement
    {
        string Name { get; }
    }
}
