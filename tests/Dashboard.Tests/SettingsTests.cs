/*
 * Checks how ClientSettings applies the administrator's restrictions and its defaults. A name in
 * LockedSettingsNames when an instance is built makes that setting changeable only in three ways:
 * through an approved AdminSettingsChanging challenge, by going back to the admin value, or after
 * the user lifts the lock. A name in DisabledSettingsNames keeps the admin value. CreateRestricted
 * adds a name only around the constructor call, and the shared SettingsLocked flag that such
 * construction turns on is reset in each test's finally.
 */
using System.Collections.Generic;
using System.Linq;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Settings.ApplicationScope;
using DORLATO.Dashboard.Settings.Helpers;
using DORLATO.Dashboard.Settings.UserScope;
using Xunit;
using Factory = DORLATO.DashBoard.Core.Factory;
using MainConnectionType = DORLATO.DashBoard.Core.BusinessEntities.MainConnectionType;

namespace Dashboard.Tests
{
    public class SettingsTests
    {
        // The admin restrictions are read once per settings instance, so each test lists its
        // setting names, then creates its own ClientSettings.
        static ClientSettings CreateRestricted(IList<string> names, string name)
        {
            // The list belongs to the shared LockedSettings.Default; the finally below takes the
            // name out again so later instances start unrestricted.
            names.Add(name);
            try
            {
                var settings = new ClientSettings();
                // The other tests rely on AllowsAbroadConnections starting false on a fresh
                // instance.
                Assert.False(settings.AllowsAbroadConnections);
                return settings;
            }
            finally
            {
                names.Remove(name);
            }
        }

        [Fact]
        public void LockedSettingChangesOnlyThroughTheChallengeOrBackToTheAdminValue()
        {
            var settings = CreateRestricted(LockedSettings.Default.LockedSettingsNames, "AutoSaveDrafts");
            // Building an instance with a locked setting turns the user's lock on.
            Assert.True(Factory.Instance.UserSettings.SettingsLocked);
            Assert.True(AdminConfigurationHelper.HasLockedSettings());
            try
            {
                settings.AutoSaveDrafts = true;
                Assert.False(settings.AutoSaveDrafts); // no handler: denied

                var asked = new List<SettingsChangesAction>();
                ActionStatus answer = ActionStatus.Failed;
                // The handler reads answer when raised, so changing the variable changes the
                // outcome of the next set.
                settings.AdminSettingsChanging += (s, e) => { asked.Add(e.Element); e.Result = answer; };
                settings.AutoSaveDrafts = true;
                Assert.False(settings.AutoSaveDrafts);
                answer = ActionStatus.Successful;
                settings.AutoSaveDrafts = true;
                Assert.True(settings.AutoSaveDrafts);
                // Both attempts were reported as challenges, the denied one and the approved one.
                Assert.Equal(new[] { SettingsChangesAction.Challenged, SettingsChangesAction.Challenged }, asked.ToArray());

                settings.AutoSaveDrafts = false; // the admin value: no challenge
                Assert.False(settings.AutoSaveDrafts);
                settings.AllowsAbroadConnections = true; // not locked
                Assert.True(settings.AllowsAbroadConnections);
                // Neither returning to the admin value nor changing an unlocked setting raised the
                // event.
                Assert.Equal(2, asked.Count);

                Factory.Instance.UserSettings.SettingsLocked = false; // the user lifted the lock
                answer = ActionStatus.Failed;
                settings.AutoSaveDrafts = true;
                // With the lock lifted, the change goes through without a challenge even though
                // the handler would refuse.
                Assert.True(settings.AutoSaveDrafts);
                Assert.Equal(2, asked.Count);
            }
            finally
            {
                Factory.Instance.UserSettings.SettingsLocked = false;
            }
        }

        [Fact]
        public void DisabledSettingKeepsTheAdminValueEvenWhenAlsoLocked()
        {
            // The setting is locked as well as disabled while the instance is built, to show which
            // rule takes precedence.
            LockedSettings.Default.LockedSettingsNames.Add("AllowsAbroadConnections");
            var settings = CreateRestricted(LockedSettings.Default.DisabledSettingsNames, "AllowsAbroadConnections");
            LockedSettings.Default.LockedSettingsNames.Remove("AllowsAbroadConnections");
            try
            {
                int asked = 0;
                settings.AdminSettingsChanging += (s, e) => { asked++; e.Result = ActionStatus.Successful; };
                settings.AllowsAbroadConnections = true;
                Assert.False(settings.AllowsAbroadConnections);
                Assert.Equal(0, asked); // disabled wins over locked: no challenge

                // A value stored before the administrator disabled the setting is not seen.
                settings.PropertyValues["AllowsAbroadConnections"].PropertyValue = true;
                Assert.False(settings.AllowsAbroadConnections);
            }
            finally
            {
                Factory.Instance.UserSettings.SettingsLocked = false;
            }
        }

        [Fact]
        public void DefaultsGiveDistinctPluginGroupsAndUsableLists()
        {
            var groups = PluginsGroups.Default.Properties.Cast<System.Configuration.SettingsProperty>()
                .Select(p => (string)PluginsGroups.Default[p.Name]).ToList();
            // The counts are equal only when every group is non-empty and unique. Values a, b, a
            // give 3 against 2, and a with an empty value gives 2 against 1.
            Assert.Equal(groups.Count, groups.Distinct().Count(g => !string.IsNullOrEmpty(g)));

            Assert.Empty(DORLATO.Dashboard.Settings.Const.ProductsIds.Balong);
            Assert.NotNull(DORLATO.Dashboard.Settings.Const.DevicesPaths.WebTrotter);
            Assert.Empty(ToolsSettings.Default.Assistance);
            // The arrays are compared in order, so the order in which connections are displayed is
            // checked too.
            Assert.Equal(
                new[] { MainConnectionType.Wifi, MainConnectionType.Mobile, MainConnectionType.Lan, MainConnectionType.Generic },
                new ClientSettings().DisplayedConnections.ToArray());
        }
    }
}
