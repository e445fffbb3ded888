using System;
using System.Collections.Generic;
using System.IO;
using DORLATO.Dashboard.Core.Helpers.Xml;
using DORLATO.Dashboard.Library.Properties;
using DORLATO.DashBoard.Core.BusinessEntities.Installation;

/// <summary>
/// Where the scripts are: a list of directories, each holding the installation file.
/// </summary>
sealed internal partial class InstallationScriptLoader
{
    /// <summary>
    /// The list is separated by ';' as in PATH; blanks around a path are dropped and empty
    /// entries skipped: " a ; ;b" gives "a" and "b".
    /// </summary>
    private static IEnumerable<string> SplitInstallPaths(string listOfInstallPaths)
    {
        if (string.IsNullOrEmpty(listOfInstallPaths))
        {
            yield break;
        }

        foreach (string path in listOfInstallPaths.Split(';'))
        {
            string trimmed = path.Trim();
            if (trimmed.Length > 0)
            {
                yield return trimmed;
            }
        }
    }

    /// <summary>
    /// The script in the directory's installation file; null when the file is missing or is not
    /// a script.
    /// </summary>
    private static InstallationScript LoadInstallationScript(string path)
    {
        string fileName = Path.Combine(path, InstallSettings.Default.ConfigurationFileName);
        if (!File.Exists(fileName))
        {
            return null;
        }

        try
        {
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                return XmlSerializerHelper.Deserialize<InstallationScript>(stream);
            }
        }
        catch (InvalidOperationException)
        {
            return null;
        }
    }
}
