/*
 * Extends the single-instance helper contract with two cancelable events, one for closing and one
 * for showing.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    using System.ComponentModel;

    public interface IFirstAppInstance : ISingleInstanceHelper
    {
        event CancelEventHandler AskClose;
        event CancelEventHandler AskShow;
    }
}
