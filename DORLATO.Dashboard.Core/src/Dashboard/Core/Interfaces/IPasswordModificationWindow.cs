/*
 * Password dialog contract exposing old and new passwords, each with its own settable rules.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    using BusinessEntities;

    public interface IPasswordModificationWindow : IBasePasswordWindow
    {
        string OldPassword { get; }

        string NewPassword { get; }

        PasswordRules OldPasswordRules { get; set; }

        PasswordRules NewPasswordRules { get; set; }
    }
}
