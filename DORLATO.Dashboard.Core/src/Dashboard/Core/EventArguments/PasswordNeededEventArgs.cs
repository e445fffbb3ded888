/*
 * Cancelable request for a password, carrying PIN attempt information along with fields for the
 * old and new passwords.
 */
using System.ComponentModel;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.DashBoard.Core.EventArguments
{
    public class PasswordNeededEventArgs : CancelEventArgs
    {
        public PinInfo Info { get; set; }

        public string OldPassword { get; set; }

        public string Password { get; set; }
    }
}
