/*
 * Extends the credential and validation contracts with a certificate string and a UseVendorGui
 * flag.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IProfileLaunchInfo : ICredential, IValidatedElement
    {
        string Certificate { get; }
        bool UseVendorGui { get; }
    }
}
