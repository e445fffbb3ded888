using DORLATO.Dashboard.Core;
using DORLATO.DashBoard.Core.BusinessEntities.Installation;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Gets the InstallationScript instances of the installations found in a list of paths.
/// </summary>
sealed internal partial class InstallationScriptLoader
{
    /// <summary>Enumerates the installation scripts found in the list of install paths.</summary>
    /// <param name="listOfInstallPaths">The list of install paths.</param>
    /// <returns></returns>
    internal IEnumerable<InstallationScript> LoadInstallationScripts(string listOfInstallPaths)
    {
        // Lazy iterator: paths are split and scripts loaded only as the caller enumerates, so
        // stopping early skips the rest.
        foreach (var path in SplitInstallPaths(listOfInstallPaths))
        {
            var script = LoadInstallationScript(path);

            // A path without a loadable script is skipped silently and gets no trace line.
            if (script == null) continue;

            // The script is stamped with the folder it came from before it reaches the caller.
            script.Path = path;

            TraceWriter.WriteLine(TraceLevel.Info, string.Concat("Installation exists at ", path));

            yield return script;
        }

        // Written only when enumeration runs to the end.
        TraceWriter.WriteLine(TraceLevel.Info, "End of list of directories");
    }
}
