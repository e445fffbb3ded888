/*
 * Exposes a header string and a content string for one group.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IOperatorAccountInfo
    {
        string GroupHeader { get; }
        string GroupContent { get; }
    }
}
