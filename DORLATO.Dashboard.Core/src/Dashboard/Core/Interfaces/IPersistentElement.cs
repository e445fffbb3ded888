/*
 * The non-generic form offers delete, load, save and untyped element access. The generic form adds
 * a name and a typed Element.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IPersistentElement
    {
        void Delete();

        void Load();

        void Save();

        object GetElement();
    }

    public interface IPersistentElement<T> : IPersistentElement, INamedElement
    {
        T Element { get; set; }
    }
}
