/*
 * First-instance helper whose close and show requests can be cancelled by handlers.
 */
using System.ComponentModel;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IFirstAppInstance : ISingleInstanceHelper
    {
        event CancelEventHandler AskClose;

        event CancelEventHandler AskShow;
    }
}
