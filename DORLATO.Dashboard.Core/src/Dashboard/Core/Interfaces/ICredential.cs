/*
 * User name and password pair, both settable strings.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface ICredential
    {
        string UserName { get; set; }
        string Password { get; set; }
    }
}
