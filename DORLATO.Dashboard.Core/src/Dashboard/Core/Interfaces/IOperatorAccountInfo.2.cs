/*
 * Read-only header and content strings describing an operator's account group.
 */
namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IOperatorAccountInfo
    {
        string GroupHeader { get; }

        string GroupContent { get; }
    }
}
