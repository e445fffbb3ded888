/*
 * Describes the available themes and the selected one. ThemesInfo starts with an empty name-keyed
 * Themes dictionary. Setting CurrentTheme goes through SetProperty with avoidDuplications set and
 * with OnCurrentThemeChanges as the new-value callback. That callback raises CurrentThemeChanges
 * with the old and new theme.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.EventArguments;

namespace DORLATO.Dashboard.Client.BusinessEntities
{
    public class ThemeInfo
    {
        public String Name { get; set; }
        public Uri Uri { get; set; }
        public ResourceDictionary ResourceDictionary { get; set; }
        public Boolean IsDefaultTheme { get; set; }
    }

    public class ThemesInfo : NotifyObject
    {
        private ThemeInfo _currentTheme;

        public ThemeInfo CurrentTheme
        {
            get { return _currentTheme; }
            set
            {
                SetProperty<ThemeInfo>("CurrentTheme", ref _currentTheme, value, onNewValue: OnCurrentThemeChanges, avoidDuplications: true);      
            }
        }
        public IDictionary<String, ThemeInfo> Themes { get; private set; }

        #region De/Constructors
        public ThemesInfo()
        {
            Themes = new Dictionary<String, ThemeInfo>();
        }
        #endregion

        public event EventHandler<ElementChangedEventArgs<ThemeInfo>> CurrentThemeChanges;

        /// <summary>
        /// With no subscribers nothing is raised; otherwise listeners get both the previous and the
        /// new ThemeInfo.
        /// </summary>
        private void OnCurrentThemeChanges(ThemeInfo oldValue, ThemeInfo newValue)
        {
            if (this.CurrentThemeChanges != null)
            {
                var args = new ElementChangedEventArgs<ThemeInfo>
                {
                    Old = oldValue,
                    New = newValue
                };

                CurrentThemeChanges(this, args);
            }
        }
    }
}
