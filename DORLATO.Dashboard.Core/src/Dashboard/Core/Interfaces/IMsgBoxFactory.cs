/*
 * Declares ask, inform and warn dialogs for an owner window and group. Ask returns the answer and
 * can update rememberAnswer by reference.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IMsgBoxFactory
    {
        bool Ask(IWindow owner, string group, object message, bool isYesDefaultButton, ref bool? rememberAnswer);

        void Inform(IWindow owner, string group, object message);

        void Warn(IWindow owner, string group, object message);
    }
}
