/*
 * Password dialog contract exposing one entered password and its rules.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    using BusinessEntities;

    public interface IPasswordWindow: IBasePasswordWindow
    {
        string Password { get; }

        PasswordRules PasswordRules { get; set; }
    }
}
