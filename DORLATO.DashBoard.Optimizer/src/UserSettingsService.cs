/*
 * Edits user settings in a configuration file opened by path. Open must be called first. Select,
 * SelectOrCreate and Delete then find a setting by group, section and name and leave it in
 * Current. Save writes the changes back to the file, and Close drops the configuration.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Xml.Linq;
using System.Xml;

namespace DORLATO.DashBoard.Optimizer
{
    internal class UserSettingsService
    {
        public Configuration config { get; private set; }
        public SettingElement Current { get; set; }

        /// <summary>
        /// Maps the given file as the exe configuration file, so any path can be opened, not only
        /// the running program's own file.
        /// </summary>
        public void Open(string fileName)
        {
            var map = new ExeConfigurationFileMap();
            map.ExeConfigFilename = fileName;
            config = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
        }

        /// <summary>
        /// Creates any missing group, section or setting along the way, so Current is non-null
        /// afterwards; a new setting is serialized as XML.
        /// </summary>
        public void SelectOrCreate(string groupName, string sectionName, string settingName)
        {
            Current = null;
            var group = config.SectionGroups[groupName];
            if (group == null)
            {
                group = new UserSettingsGroup();
                config.SectionGroups.Add(groupName, group);
            }

            var realSection = group.Sections[sectionName] as ClientSettingsSection;
            if (realSection == null)
            {
                realSection = new ClientSettingsSection();
                // New sections allow definition down to the local user level and need no
                // permission check.
                realSection.SectionInformation.AllowExeDefinition = ConfigurationAllowExeDefinition.MachineToLocalUser;
                realSection.SectionInformation.RequirePermission = false;
                group.Sections.Add(sectionName, realSection);
            }

            Current = realSection.Settings.Get(settingName);
            if (Current == null)
            {
                Current = new SettingElement(settingName, SettingsSerializeAs.Xml);
                realSection.Settings.Add(Current);
            }
        }

        /// <summary>
        /// A read-only lookup: a missing group, section or setting leaves Current null and changes
        /// nothing.
        /// </summary>
        public void Select(string groupName, string sectionName, string settingName)
        {
            Current = null;
            var group = config.SectionGroups[groupName];
            if (group == null)
                return;

            var realSection = group.Sections[sectionName] as ClientSettingsSection;
            if (realSection == null)
                return;

            Current = realSection.Settings.Get(settingName);
        }

        public void Delete(string groupName, string sectionName, string settingName)
        {
            Current = null;
            var group = config.SectionGroups[groupName];
            if (group == null)
                return;

            var realSection = group.Sections[sectionName] as ClientSettingsSection;
            if (realSection == null)
                return;

            Current = realSection.Settings.Get(settingName);
            if (Current != null)
            {
                // Current is cleared after removal so it never points at a removed element.
                realSection.Settings.Remove(Current);
                Current = null;
            }
        }


        public void Save()
        {
            config.Save();
        }

        public void Close()
        {
            config = null;
        }
    }
}
