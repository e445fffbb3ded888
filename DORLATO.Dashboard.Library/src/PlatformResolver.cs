/*
 * Finds the installation platform that fits both a device and the running machine. The candidate
 * script directories are the immediate subdirectories of the install path under a folder named
 * after the device's VendorId. Each directory's configuration XML is deserialized and kept only if
 * its product ids or instance patterns match the device. The kept scripts are then searched for a
 * platform whose architecture flags and OS version pattern fit. The first match in enumeration
 * order wins and carries its script directory in Path. ResolvePlatform reads the install path set
 * through SetInstallPath, which the constructor does not set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Installation;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Helpers.Xml;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Library.Properties;
using Factory = DORLATO.DashBoard.Core.Factory;
using Utils = DORLATO.DashBoard.Core.Utils;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// Helps device launcher with device bound scripts and configurations
    /// </summary>
    internal sealed class PlatformResolver
    {
        private IDevicesHelper devicesHelper;
        private IFrameworkInfoHelper frameworkInfoHelper;
        private string installPath;

        public PlatformResolver()
        {
            // Only the framework helper is created here; the install path and the devices helper
            // stay unset until their setters are called.
            SetFrameworkInfoHelper(Factory.Instance.Helpers.CreateFrameworkInfosHelper());
        }

        public IDevicesHelper GetDevicesHelper()
        {
            return devicesHelper;
        }

        public void SetDevicesHelper(IDevicesHelper value)
        {
            devicesHelper = value;
        }

        public IFrameworkInfoHelper GetFrameworkInfoHelper()
        {
            return frameworkInfoHelper;
        }

        public void SetFrameworkInfoHelper(IFrameworkInfoHelper value)
        {
            frameworkInfoHelper = value;
        }

        public string GetInstallPath()
        {
            return installPath;
        }

        public void SetInstallPath(string value)
        {
            installPath = value;
        }

        public InstallationPlatform ResolvePlatform(CompositeDevice device)
        {
            // Scripts are produced lazily, so once a script yields a matching platform, the
            // remaining directories are never read.
            foreach (var script in EnumerateScripts(device))
            {
                var platform = ResolveScriptPlatform(script);
                if (platform != null)
                {
                    // The script directory, not the XML file path, is copied onto the platform.
                    platform.Path = script.Path;
                    return platform;
                }
            }

            TraceWriter.WriteLine(TraceWriterLevel.Error, DiagnosticSwitches.DiagnosticSwitch05,
                                  "Could not find installation platform");
            return null;
        }

        private IEnumerable<InstallationScript> EnumerateScripts(CompositeDevice device)
        {
            var paths = GetVendorDirectories(device);

            foreach (var path in paths)
            {
                var script = LoadInstallationScript(path);
                if (script != null && MatchesDevice(script, device))
                {
                    yield return script;
                }
            }
        }
        
        private bool MatchesDevice(InstallationScript script, CompositeDevice device)
        {
            // Product ids are compared first, ignoring case under the current culture. Instance
            // patterns are tried against DevicePath only when no id matches.
            foreach (var productId in script.ProductIds)
            {
                if(string.Equals(device.ProductId, productId, System.StringComparison.CurrentCultureIgnoreCase))
                    return true;
            }

            foreach (var instancePattern in script.InstancePatterns)
            {
                if(device.DevicePath.IsRegexMatch(instancePattern))
                    return true;
            }
            return false;
        }

        private IList<string> GetVendorDirectories(CompositeDevice device)
        {
            var scriptDirs = new List<string>();

            // A missing VendorId or vendor directory gives an empty list, so ResolvePlatform logs
            // an error and returns null.
            if (!string.IsNullOrEmpty(device.VendorId))
            {
                var vendorPath = Utils.CombinePaths(GetInstallPath(), device.VendorId);
                if (Directory.Exists(vendorPath))
                {
                    // Only immediate subdirectories are listed, in the order the file system
                    // returns them. Because the first match wins, that order decides between two
                    // scripts that both fit.
                    var vendorSubDirs = Directory.GetDirectories(vendorPath);
                    scriptDirs.AddRange(vendorSubDirs);
                }
            }

            return scriptDirs;
        }

        private InstallationPlatform ResolveScriptPlatform(InstallationScript script)
        {
            foreach (var platform in script.Platforms)
            {
                // Platforms are tried in the script's order, and the first one fitting both
                // architecture and OS version is returned.
                if (MatchesArchitecture(platform) && MatchesOsVersion(platform))
                {
                    return platform;
                }
            }
            return null;
        }

        private bool MatchesOsVersion(InstallationPlatform platform)
        {
            // A null or empty pattern accepts any OS. Otherwise the pattern is tested against the
            // version text in major.minor.build.revision form.
            return string.IsNullOrEmpty(platform.VersionPattern) ||
                   Environment.OSVersion.Version.ToString().IsRegexMatch(platform.VersionPattern);
        }


        private bool MatchesArchitecture(InstallationPlatform platform)
        {
            var machine = GetFrameworkInfoHelper().MachinePlatform;
            // Every bit of the machine value must be present in the platform's flags. Example:
            // flags 3 (binary 011) with machine 2 give 3 & 2 = 2, a match, while machine 4 gives
            // 0, no match. A machine value of 0 matches every platform.
            return (platform.Architecture & machine) == machine;
        }

        /// <summary>
        /// Gets the installation scipt
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private static InstallationScript LoadInstallationScript(string path)
        {
            var filePath = Utils.CombinePaths(path, InstallSettings.Default.ConfigurationFileName);
            // A directory without the configuration file yields null and is skipped by
            // EnumerateScripts.
            var script = File.Exists(filePath) ? ReadXmlFile<InstallationScript>(filePath) : null;
            if (script != null)
            {
                script.Path = path;
            }
            return script;
        }

        private static T ReadXmlFile<T>(string path)
        {
            // FileShare.ReadWrite lets the file be opened even while another process has it open
            // for writing. The finally block closes the stream even when deserialization throws.
            var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            try
            {
                return XmlSerializerHelper.Deserialize<T>(stream);
            }
            finally
            {
                stream.Dispose();
            }
        }
    }
}
