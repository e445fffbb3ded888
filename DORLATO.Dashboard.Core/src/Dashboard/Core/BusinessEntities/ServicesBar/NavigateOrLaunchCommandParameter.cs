/*
 * Services bar command parameter carrying a command line plus three registry-related strings for
 * path, name and arguments; it holds data only and validates nothing.
 */
namespace DORLATO.Dashboard.Core.BusinessEntities.ServicesBar
{
    public class NavigateOrLaunchCommandParameter : ServicesBarItemCommandParameter
    {
        public string CommandLine { get; set; }

        public string RegistryAppPath { get; set; }

        public string RegistryAppName { get; set; }

        public string RegistryAppArgs { get; set; }
    }
}
