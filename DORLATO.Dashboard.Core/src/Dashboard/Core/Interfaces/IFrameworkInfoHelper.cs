/*
 * Reports an array of version strings and two platform architecture values, one for the machine
 * and one for the process.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    using BusinessEntities;
    public interface IFrameworkInfoHelper
    {
        string[] GetVersions();

        PlatformArchitecture MachinePlatform { get; }

        PlatformArchitecture ProcessPlatform { get; }
    }
}
