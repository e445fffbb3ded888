/*
 * Services bar command parameter whose only added datum is a command line string.
 */
namespace DORLATO.Dashboard.Core.BusinessEntities.ServicesBar
{
    public class NavigateCommandParameter : ServicesBarItemCommandParameter
    {
        public string CommandLine { get; set; }
    }
}
