/*
 * Adds a settable user name to the password window contract.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface ILoginWindow: IPasswordWindow
    {
        string Username { get; set; }
    }
}
