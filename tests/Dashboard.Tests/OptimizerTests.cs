/*
 * Runs one settings store through the Optimizer's services and then runs the backup those services
 * produced, checking that the first pass changes the registry and the client's user.config and the
 * second pass puts the old values back. The test method sends Mono's registry and local data
 * folder to a temporary folder, makes a separate application domain and runs ApplyAndRestore
 * there. ApplyAndRestore seeds the old values, builds the store and calls Apply twice. Apply
 * handles user settings and then registry settings, and collects each failure instead of stopping.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using DORLATO.DashBoard.Optimizer;
using Microsoft.Win32;
using Xunit;

namespace Dashboard.Tests
{
    /// <summary>
    /// The Optimizer's window does not run on Mono; its services do. Mono keeps the registry in
    /// files under MONO_REGISTRY_PATH (machine and users hives) and reads the local application
    /// data folder from XDG_DATA_HOME (HOME is read once, when Mono starts). Mono's registry keeps
    /// its root keys for the whole application domain, so the test runs in a domain of its own.
    /// </summary>
    public class OptimizerTests
    {
        const string MachineKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\DashboardTests\Tcpip\Parameters";
        const string UsersKey = @"HKEY_USERS\.DEFAULT\Software\DashboardTests\Internet Settings";
        const string ClientSettings = "DORLATO.DashBoard.Client.Properties.Settings";

        [Fact]
        public void StoreIsAppliedAndItsBackupRestoresTheOldValues()
        {
            // A new folder for each run keeps registry hives and user.config files from other runs
            // out of this test; the finally block deletes it.
            var folder = Path.Combine(Path.GetTempPath(), "dashboard-optimizer-" + Guid.NewGuid().ToString("N"));
            var names = new[] { "MONO_REGISTRY_PATH", "XDG_DATA_HOME" };
            // The previous values are kept, null where a variable was unset, so the loop in the
            // finally block can put the process environment back.
            var saved = Array.ConvertAll(names, Environment.GetEnvironmentVariable);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(folder, "registry"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(folder, "data"));
            // The domain is made after both variables are set, so its registry roots open under
            // the temporary folder. It reuses the current setup so it can load the test assembly.
            var domain = AppDomain.CreateDomain("optimizer", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // ApplyAndRestore is static, so the cross-domain delegate carries no test instance
                // with it.
                domain.DoCallBack(ApplyAndRestore);
                // A LocalMachine hive under the temporary registry folder shows that the writes
                // reached the redirected registry and not the real one.
                Assert.True(Directory.Exists(Path.Combine(folder, "registry", "LocalMachine")));
            }
            finally
            {
                // The domain is unloaded before the environment is restored and the folder
                // deleted, so nothing still runs against them.
                AppDomain.Unload(domain);
                for (int i = 0; i < names.Length; i++)
                    Environment.SetEnvironmentVariable(names[i], saved[i]);
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            }
        }

        static void ApplyAndRestore()
        {
            // What was there before: one registry value and the client's user.config.
            Registry.SetValue(MachineKey, "TcpWindowSize", 65535, RegistryValueKind.DWord);
            // The store never names "Other"; the check after the restore shows that removing the
            // added value leaves the rest of the key alone.
            Registry.SetValue(UsersKey, "Other", "kept");
            // This is the user.config file the user-settings helper reads and writes, placed under
            // the redirected XDG_DATA_HOME.
            var userConfig = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                @"DORLATO\DORLATO_Gestionnaire_connexio_StrongName_pz2vspwrov0lpxo002rakd0gh011qxy1\3.0.0.0\user.config");
            Directory.CreateDirectory(Path.GetDirectoryName(userConfig));
            // The file declares the client settings section so that AccessPointName can be read
            // with its old value, old.apn.
            File.WriteAllText(userConfig, @"<?xml version=""1.0"" encoding=""utf-8""?>
<configuration>
  <configSections>
    <sectionGroup name=""userSettings"" type=""System.Configuration.UserSettingsGroup, System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"">
      <section name=""" + ClientSettings + @""" type=""System.Configuration.ClientSettingsSection, System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"" allowExeDefinition=""MachineToLocalUser"" requirePermission=""false"" />
    </sectionGroup>
  </configSections>
  <userSettings>
    <" + ClientSettings + @">
      <setting name=""AccessPointName"" serializeAs=""String""><value>old.apn</value></setting>
    </" + ClientSettings + @">
  </userSettings>
</configuration>");

            var store = new SettingsStore { Name = "Test" };
            store.DashBoard.Add(new Setting<DashBoardUserValue> { Path = ClientSettings, Name = "AccessPointName", Value = new DashBoardUserValue { Kind = SettingsSerializeAs.String, StringValue = "slsfr" } });
            // The unknown root hive makes this entry throw. It comes first to show that the two
            // later entries are still applied.
            store.Registry.Add(Dword(@"HKEY_NOWHERE\Software\DashboardTests", "Lost", 1));
            store.Registry.Add(Dword(MachineKey, "TcpWindowSize", 483000));
            // MaxConnectionsPerServer does not exist yet, so its old value is recorded as null.
            store.Registry.Add(Dword(UsersKey, "MaxConnectionsPerServer", 8));

            var errors = new List<Exception>();
            var backup = Apply(store, errors, true);

            // The only error comes from the HKEY_NOWHERE entry.
            var error = Assert.Single(errors);
            Assert.IsType<ArgumentException>(error);
            Assert.Equal(483000, Registry.GetValue(MachineKey, "TcpWindowSize", null));
            Assert.Equal(8, Registry.GetValue(UsersKey, "MaxConnectionsPerServer", null));
            Assert.Equal("slsfr", ReadUserSetting("AccessPointName"));
            // That failing entry adds nothing to the backup, so two entries remain, in store
            // order: TcpWindowSize with old value 65535, then MaxConnectionsPerServer with null.
            Assert.Equal(2, backup.Registry.Count);
            Assert.Equal(65535, backup.Registry[0].Value.CurrentValue);
            Assert.Null(backup.Registry[1].Value);

            errors.Clear();
            // No backup of the backup is taken. Its null entry has to remove
            // MaxConnectionsPerServer, as the next checks expect.
            Apply(backup, errors, false);

            Assert.Empty(errors);
            Assert.Equal(65535, Registry.GetValue(MachineKey, "TcpWindowSize", null));
            Assert.Null(Registry.GetValue(UsersKey, "MaxConnectionsPerServer", null));
            Assert.Equal("kept", Registry.GetValue(UsersKey, "Other", null));
            Assert.Equal("old.apn", ReadUserSetting("AccessPointName"));
        }

        static Setting<RegistryValue> Dword(string path, string name, int value)
        {
            return new Setting<RegistryValue> { Path = path, Name = name, Value = new RegistryValue { Kind = RegistryValueKind.DWord, IntValue = value } };
        }

        /// <summary>
        /// A new helper is started and stopped around the single read, the same bracket Apply puts
        /// around each section.
        /// </summary>
        static string ReadUserSetting(string name)
        {
            var helper = new DashBoardUserSettingsHelper();
            helper.Start();
            var value = helper.Read(new Setting<DashBoardUserValue> { Path = ClientSettings, Name = name });
            helper.Stop();
            return value.StringValue;
        }

        /// <summary>
        /// What SettingsStoresControl.ApplyStore does (a WPF control, which Mono cannot create):
        /// user settings, then registry, one setting at a time; the replaced values make the backup.
        /// </summary>
        static SettingsStore Apply(SettingsStore store, List<Exception> errors, bool withBackup)
        {
            // Without a backup the target lists are null, and the ?. calls below skip adding to
            // them.
            var backup = withBackup ? new SettingsStore { Name = "Backup" } : null;
            Apply(store.DashBoard, new DashBoardUserSettingsService(), backup?.DashBoard, errors);
            Apply(store.Registry, new RegistrySettingsService(), backup?.Registry, errors);
            return backup;
        }

        /// <summary>
        /// The helper is started once for the whole list and stopped after it. Because each
        /// setting's exception is caught and recorded, one failure never skips the later settings
        /// or the Stop call.
        /// </summary>
        static void Apply<T>(List<Setting<T>> settings, SettingsUpdaterService<T> service, List<Setting<T>> backup, List<Exception> errors)
        {
            service.Helper.Start();
            foreach (var setting in settings)
            {
                try
                {
                    T oldValue;
                    // When CanChange returns false the setting is neither changed nor backed up.
                    if (service.CanChange(setting, out oldValue))
                    {
                        service.Change(setting);
                        // The backup entry is added only after Change returns, so a setting whose
                        // change throws leaves no entry to restore.
                        backup?.Add(new Setting<T> { Path = setting.Path, Name = setting.Name, Value = oldValue });
                    }
                }
                catch (Exception ex)
                {
                    errors.Add(ex);
                }
            }
            service.Helper.Stop();
        }
    }
}
