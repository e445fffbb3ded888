/*
 * Parses a command line into a Pair of two strings.
 */
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface ICommandLineHelper
    {
        Pair<string, string> Parse(string commandLine);
    }
}
