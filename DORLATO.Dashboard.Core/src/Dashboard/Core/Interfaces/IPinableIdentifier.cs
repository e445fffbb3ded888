/*
 * Window identifier that also reports whether it is pinned.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IPinableIdentifier : IWindowIdentifier
    {
        bool IsPinned { get; }
    }
}
