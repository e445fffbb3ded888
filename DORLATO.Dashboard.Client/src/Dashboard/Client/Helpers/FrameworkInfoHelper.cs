/*
 * Reads the installed .NET Framework versions from the NDP setup key under HKEY_LOCAL_MACHINE, and
 * reports whether the operating system and the current process are 64-bit. GetVersions returns an
 * empty array when the key is missing.
 */
using System;
using System.Collections.Generic;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using Microsoft.Win32;

namespace DORLATO.Dashboard.Client.Helpers
{
    /// <summary>
    /// The .NET Framework versions installed (the NDP setup keys of the registry) and the
    /// machine's and process's architectures, written in the trace at start.
    /// </summary>
    internal class FrameworkInfoHelper : IFrameworkInfoHelper
    {
        private const string SetupKey = @"SOFTWARE\Microsoft\NET Framework Setup\NDP";

        public string[] GetVersions()
        {
            var versions = new List<string>();
            using (RegistryKey ndp = Registry.LocalMachine.OpenSubKey(SetupKey))
            {
                if (ndp != null)
                {
                    foreach (string name in ndp.GetSubKeyNames())
                    {
                        using (RegistryKey version = ndp.OpenSubKey(name))
                        {
                            // Each subkey adds at most one entry: its own Version value, else the
                            // Version value of its Full subkey. Subkeys with neither value are
                            // skipped.
                            object installed = version == null ? null : version.GetValue("Version") ?? ReadFullVersion(version);
                            if (installed != null)
                            {
                                versions.Add(installed.ToString());
                            }
                        }
                    }
                }
            }
            return versions.ToArray();
        }

        /// <summary>
        /// Returns null when there is no Full subkey or when it has no Version value.
        /// </summary>
        private static object ReadFullVersion(RegistryKey version)
        {
            using (RegistryKey full = version.OpenSubKey("Full"))
            {
                return full == null ? null : full.GetValue("Version");
            }
        }

        public PlatformArchitecture MachinePlatform
        {
            // Anything that is not 64-bit is reported as X86, here and in ProcessPlatform.
            get { return Environment.Is64BitOperatingSystem ? PlatformArchitecture.X64 : PlatformArchitecture.X86; }
        }

        public PlatformArchitecture ProcessPlatform
        {
            get { return Environment.Is64BitProcess ? PlatformArchitecture.X64 : PlatformArchitecture.X86; }
        }
    }
}
