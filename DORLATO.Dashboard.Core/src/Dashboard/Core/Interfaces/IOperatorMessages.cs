/*
 * Read-only texts for PIN operations: for each of modify, unlock, activate and deactivate there is
 * one message and one warning string, eight in all.
 */
namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IOperatorMessages
    {
        string PinModificationMessage { get; }
        
        string PinUnlockMessage { get; }
        
        string PinActivateMessage { get; }
        
        string PinDeactivateMessage { get; }

        string PinModificationWarning { get; }

        string PinUnlockWarning { get; }

        string PinActivateWarning { get; }

        string PinDeactivateWarning { get; }
    }
}
