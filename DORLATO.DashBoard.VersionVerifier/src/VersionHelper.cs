/*
 * Passes if the named file in any search directory has at least the minimal version; a failure in
 * one directory just moves on to the next.
 */
using System;
using System.IO;

namespace DORLATO.DashBoard.VersionVerifier
{
    partial class VersionHelper
    {
        public String[] SearchDirectories { get; set; }

        public Boolean IsValid(String driverName, String minimalVersion)
        {
            foreach (var path in SearchDirectories)
            {
                try
                {
                    if (IsValid(path, driverName, minimalVersion))
                    {
                        return true;
                    }
                }
                catch
                {
                    //pass and continue;
                }
            }

            return false;
        }

        bool IsValid(String mainDirectory, String driverName, String minimalVersion) 
        {
            var path = Path.Combine(mainDirectory, driverName);
            var fileVersion = GetFileVersionInfo(path);
            // A malformed string throws and is swallowed by the caller's loop, giving false; unset
            // parts count as -1, so "1.2" accepts 1.2.0.0.
            var minVersion = new Version(minimalVersion);
            return minVersion <= fileVersion;        
        }
    }
}
